using MyJson;

/// <summary>
/// The current game's settings and the vip table of config "vip".
/// </summary>
public class Config
{
    public static GameConfig currGameConfig = null;

    /// <summary>
    /// The number of thresholds in the ascending "exp" array of config "vip" that vipExp has
    /// reached.
    /// </summary>
    public static int GetVipLevel(int vipExp)
    {
        JsonNode_Array exp = ResManage.Self.GetConfig("vip")["exp"] as JsonNode_Array;
        int level = 0;
        while (level < exp.Count && vipExp >= (int)(exp[level] as JsonNode_ValueNumber))
        {
            level++;
        }
        return level;
    }
}

public class GameConfig
{
    public string gameName;
}
