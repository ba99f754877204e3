/// <summary>
/// Static shortcuts that build lookup keys by joining a category prefix to an integer, then return
/// the matching text from the shared Global_Variable.langPack, or the built key when there is no
/// match. Global_Variable.langPack must be assigned before any call.
/// </summary>
public class LanguagePack
{
    private const string PR_GAME = "g_";
    private const string PR_GAME_ERROR = "g_e_";
    private const string PR_SMALLGAME = "sg_";
    private const string PR_SMALLGAME_ERROR = "sg_e_";
    private const string PR_ROLE = "r_";
    private const string PR_ROLE_ERROR = "r_e_";

    public static string Tips( string key)
    {
    return Global_Variable.langPack.GetString(key);
    }

    public static string TipsGame( int key)
    {
    return Global_Variable.langPack.GetString(LanguagePack.PR_GAME + key);
    }

    public static string TipsGameError( int key)
    {
    // The int is appended in decimal, so TipsGameError(12) looks up "g_e_12". Because digits
    // follow the full prefix, the game keys ("g_12") and game-error keys never collide.
    return Global_Variable.langPack.GetString(LanguagePack.PR_GAME_ERROR + key);

    }
    public static string TipsSmallGame( int key)
    {
    return Global_Variable.langPack.GetString(LanguagePack.PR_SMALLGAME + key);
    }

    public static string TipsSmallGameError( int key)
    {
    return Global_Variable.langPack.GetString(LanguagePack.PR_SMALLGAME_ERROR + key);
    }

    public static string TipsRole( int key)
    {
    return Global_Variable.langPack.GetString(LanguagePack.PR_ROLE + key);
    }

    public static string TipsRoleError( int key)
    {
        return Global_Variable.langPack.GetString(LanguagePack.PR_ROLE_ERROR + key);
    }
}
