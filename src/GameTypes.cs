/// <summary>
/// Shared game types: two single-member enums, two empty classes and an item id.
/// </summary>
public enum SYSTEMSTATUS
{
    NOLOGINROLE
}

public enum GameMode
{
    Match
}

public class Player
{
}

public class ThrowItem
{
}

public class PropItem
{
    public int itemid;
}
