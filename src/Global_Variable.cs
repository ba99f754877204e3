/*
 * Static hub shared by the whole client: it holds login, account and match state,
 * platform-dependent storage paths, and helpers for numbers, timestamps, IP strings and QR
 * textures. Several config objects (links, extra game-server data, loading tips, prompts, match
 * tabs) are built from ResManage on first read and then cached for the rest of the process. Most
 * remaining members are static events paired with an On… or throw… method that raises them only
 * when a handler is attached, so senders and listeners meet here without referencing each other.
 * Links_List and tcpLinks convert the "links" config to and from JsonNode trees, and absent or
 * null keys leave their fields at defaults.
 */
using UnityEngine;
using ZXing;
using ZXing.QrCode;
using System;
using System.Text;
using System.Collections.Generic;
using MyJson;


/// <summary>
/// Every member is static, so each value here is one process-wide copy shared by all callers.
/// </summary>
public class Global_Variable {
    public static int HeartType = 1;

    private static bool needShowNotice = true;

    /*
     * 是否过滤脏话
     */
    public static bool filterMessage = false;

	//Tcp连接最大重试次数	
	public static int remindTime0 = 180;

	//网络状态变化重连最大次数
	public static int remindTime1 = 20;

	public static SYSTEMSTATUS sys_status = SYSTEMSTATUS.NOLOGINROLE;

	public static GameMode game_mode = GameMode.Match;

	public static bool NeedShowNotice {
		// The getter reads PlayerPrefs under the current account's uid, so Curr_Account must be
		// set first. GetInt gives 0 when nothing is stored under that key, so an account with no
		// stored value counts as needing the notice. The setter stores under the same key (0 = show,
		// 1 = don't), so what is set is what is read.
		get { return PlayerPrefs.GetInt(Curr_Account.uid.ToString()) == 0 ? true : false; }
		set { PlayerPrefs.SetInt(Curr_Account.uid.ToString(), value ? 0 : 1); }
	}

	/// <summary>
	/// While this is null, GetAccountByUname and GetGuestAccount return null and UUID falls back to
	/// the device identifier.
	/// </summary>
	public static AccountList account = null;

    public static Account curr_Account = null;
	
	public static bool curr_account_isTel = false;
	
	public static bool curr_account_isCard = false;
	
	/// <summary>
	/// Day last recorded by IsAnotherDay. The default DateTime has Year 1, which IsAnotherDay reads
	/// as "no day recorded yet".
	/// </summary>
	private static DateTime currDateTime = new DateTime();

    // 0:海外     1:国内
    public static int GameArea = 1;

    // 正版sp 78    61-webplayer  25-古尔丹
    public static string Apkid = "78";
    // 游戏id 0-大厅
    public static string Gameid = "0";
    // 平台id 25-古尔丹 61-webplayer 78-正版
    public static string GameSP = "25";
    // 渠道id 61-webplayer  38-android双端 78-国内正版
    public static string Gameqd = "38";

    public static int bfversion = 0;

    // 推广员标志 0-是  1-否
    public static int lqd = 1;

    /// <summary>
    /// Linear scan in list order that returns the first entry whose uname matches exactly (ordinal
    /// ==). It returns null when no list is loaded or nothing matches, and it expects accountlist
    /// to be non-null whenever account is set.
    /// </summary>
    public static Account GetAccountByUname(string uname)
    {
        if (account != null)
        {
            for (int i = 0; i < account.accountlist.Count; i++)
            {
                if (account.accountlist[i].uname == uname)
                {
                    return account.accountlist[i];
                }
            }
        }
        return null;
    }


    /// <summary>
    /// Returns the first entry in list order whose lqd field equals 1, or null when the list is
    /// absent or has no such entry.
    /// </summary>
    public static Account GetGuestAccount()
    {
        if (account != null)
        {
            for (int i = 0; i < account.accountlist.Count; i++)
            {
                if (account.accountlist[i].lqd == 1)
                {
                    return account.accountlist[i];
                }
            }
        }
        return null;
    }


    /// <summary>
    /// 登陆到游戏,成功后保存玩家信息,
    /// 游戏大厅登陆链接成功时发送
    /// </summary>
    public static Account Curr_Account
    {
        get
        {
            return curr_Account;
        }
        set
        {
            curr_Account = value;
        }
    }

    /// <summary>
    /// Backing value for Token; it stays 0 until something assigns it.
    /// </summary>
    private static ulong token = 0;


    /// <summary>
    /// 本地标示符
    /// </summary>
    public static string UUID
    {
        get
        {
            // Null and empty onlystr both count as missing, so a list loaded without that value
            // still yields the device identifier.
            if (account == null || account.onlystr == null || account.onlystr == string.Empty)
            {
                return SystemInfo.deviceUniqueIdentifier;
            }
            else
            {
                return account.onlystr;
            }
        }
    }

    /// <summary>
    /// Mach
    /// </summary>
    public static int Mach
    {
        get
        {
            // The OSX editor reports IPhonePlayer instead of its own enum value. Every other
            // platform sends the RuntimePlatform value as an int.
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                return (int)RuntimePlatform.IPhonePlayer;
            }
            else
            {
                return (int)Application.platform;
            }
        }
    }

    #region ip
    public static string IntToIp(long ipInt)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append((ipInt >> 24) & 0xFF).Append(".");
        sb.Append((ipInt >> 16) & 0xFF).Append(".");
        sb.Append((ipInt >> 8) & 0xFF).Append(".");
        sb.Append((ipInt & 0xFF));
        return sb.ToString();
    }
    #endregion

    #region 数据处理
    /// <summary>
    /// Going through decimal applies AwayFromZero to the decimal digits rather than to the binary
    /// float, so 2.25f with dec 1 gives 2.3 and -2.25f gives -2.3.
    /// </summary>
    public static float SuperRound(float org, int dec)
    {
        decimal d = (decimal)org;
        return (float)(System.Math.Round(d, dec, System.MidpointRounding.AwayFromZero));
    }
    /// <summary>
    /// From 100000 up, the value is shown in units of 10000 with one decimal and the TipsRole(37)
    /// suffix. From 100000000 up, it is shown in units of 100000000 with TipsRole(38). For example,
    /// 123456 → 12.3456 → "12.3" plus suffix. A whole result prints without ".0", so 120000 gives
    /// "12" plus suffix. Below 100000, including negatives, the plain digits are returned.
    /// </summary>
    public static string Int2Str(long val)
    {
        if (val >= 100000000)
        {
            return SuperRound((val * 1f / 100000000f), 1) + LanguagePack.TipsRole(38);
        }
        else if (val >= 100000)
        {
            return SuperRound((val * 1f / 10000f), 1) + LanguagePack.TipsRole(37);
        }
        else
        {
            return val.ToString();
        }
    }
    /// <summary>
    /// Same as Int2Str except that the 10000-unit form starts at 10000, so 12345 → 1.2345 → "1.2"
    /// plus the TipsRole(37) suffix. Only values below 10000 print as plain digits.
    /// </summary>
    public static string Int2Str2(long val)
    {
        if (val >= 100000000)
        {
            return SuperRound((val * 1f / 100000000f), 1) + LanguagePack.TipsRole(38);
        }
        else if (val >= 10000)
        {
            return SuperRound((val * 1f / 10000f), 1) + LanguagePack.TipsRole(37);
        }
        else
        {
            return val.ToString();
        }
    }
    #endregion

    #region 时间
    /// <summary>
    /// The epoch is treated as UTC and shifted to the device's zone before the seconds are added,
    /// so the result is local clock time. For example, in UTC+8, stamp 3600 gives 1970-01-01 09:00.
    /// </summary>
    public static System.DateTime StampToDateTime(int timeStamp)
    {
        DateTime dateTimeStart;
        DateTime targetTime = DateTime.MinValue;
        // 指定时区为本地时区
        dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // 添加时间戳的秒数,得到本地时间
        targetTime = dateTimeStart.AddSeconds(timeStamp);
        return targetTime;
    }
    /// <summary>
    /// The first call only records the day and returns false. Each later call compares the local
    /// calendar date with the recorded one and stores the new value either way. If the recorded day
    /// is the 3rd and currUnix falls on the 4th, the result is true; a second call on the 4th
    /// returns false. A stamp on an earlier day also returns true, because only inequality is
    /// checked.
    /// </summary>
    public static bool IsAnotherDay(int currUnix)
    {
        if (currDateTime.Year == 1)
        {
            currDateTime = StampToDateTime(currUnix);
            return false;
        }
        DateTime now = StampToDateTime(currUnix);
        if (currDateTime.Year != now.Year ||
            currDateTime.Month != now.Month ||
            currDateTime.Day != now.Day)
        {
            currDateTime = now;
            return true;
        }
        else
        {
            currDateTime = now;
            return false;
        }
    }
    #endregion

    /// <summary>
    /// 登陆大厅成功时,其验证码
    /// </summary>
    public static ulong Token
    {
        get
        {
            return token;
        }
        set
        {
            token = value;
        }
    }

    /// <summary>
    /// 账号本地玩家信息路径
    /// </summary>
    public static string AccountPath
    {
        get
        {
            // Path already ends in "/", so this gives a file path such as
            // ".../jalrevexdata25/account/Account".
            return Path + "account/Account";
        }
    }

    #region Links_List

    private static Links_List _linksList = null;
    public static Links_List links_list
    {
        get
        {
            // Built once from the "links" config on first read; later reads return the same
            // instance even if the config changes. Keys missing from the config leave their fields
            // at defaults.
            if (_linksList == null)
            {
                JsonNode_Object jno = ResManage.Self.GetConfig("links");
                _linksList = new Links_List();
                _linksList.Unserialized(jno);
            }
            return _linksList;
        }
    }

    #endregion

    #region
    private static GameServerOther _gameServerOther = null;

    public static GameServerOther gServerOther
    {
        get
        {
            // Same lazy pattern as links_list, using the "g_serv_other" config. IsSmallGame and
            // the GetGame…ByGameID lookups trigger this load.
            if (_gameServerOther == null)
            {
                JsonNode_Object jno = ResManage.Self.GetConfig("g_serv_other");
                _gameServerOther = new GameServerOther();
                _gameServerOther.Unserialized(jno);
            }
            return _gameServerOther;
        }
    }
    #endregion

    #region
    private static LoadingTips _loadingTips = null;

    public static LoadingTips loadingTips
    {
        get
        {
            if (_loadingTips == null)
            {
                JsonNode_Object jno = ResManage.Self.GetConfig("loadingtips");
                _loadingTips = new LoadingTips();
                _loadingTips.Unserialized(jno);
            }
            return _loadingTips;
        }
    }
    #endregion

    /// <summary>
    /// 已下载图片存储文件夹路径
    /// </summary>
    public static string DLTexturePath
    {
        get
        {
            // Unlike AccountPath, this is rooted at HotVersionData.GameDataPath, not at Path.
            return HotVersionData.GameDataPath + "downloadRes/";
        }
    }


    #region language
    private static LangPack _langPack = null;

    public static LangPack langPack
    {
        get
        {
            if (_langPack == null)
            {
                JsonNode_Object jno = ResManage.Self.GetConfig("prompt");
                _langPack = new LangPack();
                _langPack.Unserialized(jno);
            }
            return _langPack;
        }

    }
    #endregion

    public static bool NeedContinueGame = false;

    #region MatchTabInfo
    private static MatchTabInfo _matchTabInfo = null;

    public static MatchTabInfo matchTabInfo
    {
        get
        {
            if (_matchTabInfo == null)
            {
                // Same lazy, build-once pattern, using the "race_tab" config.
                JsonNode_Object jno = ResManage.Self.GetConfig("race_tab");
                _matchTabInfo = new MatchTabInfo();
                _matchTabInfo.Unserialized(jno);
            }
            return _matchTabInfo;
        }
    }
    #endregion

    public static DateTime OrigTime = new DateTime(1970, 1, 1, 8, 0, 0);

    private static int serverTime = 0;

    /// <summary>
    /// If nothing has set a value, the first read stores the current Unix seconds computed from the
    /// device clock. After that, the stored number is returned unchanged until the setter replaces
    /// it, and the getter does not advance it with time. Setting 0 makes the next read recompute it
    /// from the clock.
    /// </summary>
    public static int Time_Server
    {
        get
        {
            if (serverTime == 0)
            {
                DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                DateTime now = DateTime.Now;
                serverTime = (int)((now - dt).TotalSeconds);
            }
            return serverTime;
        }
        set
        {
            serverTime = value;
        }
    }

    /// <summary>
    /// 是否正在下载支付包
    /// </summary>
    public static bool DownloadPay = false;

    /// <summary>
    /// 返回不同平台平台下的存储路径
    /// </summary>
    public static string Path
    {
        get
        {
            // Each branch ends in "jalrevexdata" + GameSP + "/", so changing GameSP moves the
            // whole storage folder. Android uses a fixed external-storage path, Windows editor and
            // player use LocalApplicationData, and every other platform uses persistentDataPath.
            if (Application.platform == RuntimePlatform.Android)
            {
                return "/mnt/sdcard/jalrevexdata" + GameSP + "/";
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                return System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "/jalrevexdata" + GameSP + "/";
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return Application.persistentDataPath + "/jalrevexdata" + GameSP + "/";
            }
            else
            {
                return Application.persistentDataPath + "/jalrevexdata" + GameSP + "/";
            }
        }
    }



    /// <summary>
    /// 用户是否已经连接服务器并且登录成功游戏大厅
    /// </summary>
    public static bool isLoginGame = false;

    public static bool isInDesk = false;

    /// <summary>
    /// 通用保存 提供给lua
    /// </summary>
    public static Dictionary<string, string> DicSaveCommJson = new Dictionary<string, string>();


    #region AllPlayersInfo
    private static MatchInfo currMatchInfo = null;
    public static MatchInfo CurrMatchInfo
    {
        get
        {
            // Creates an empty MatchInfo when none is held, so this getter never returns null.
            // Assigning null just makes the next read create a fresh one.
            if (currMatchInfo == null)
            {
                currMatchInfo = new MatchInfo();
            }
            return currMatchInfo;
        }
        set
        {
            currMatchInfo = value;
        }
    }
    #endregion

    public delegate void Event_HttpGetPlayerData();

    public static event Event_HttpGetPlayerData event_HttpGetPlayerData;

    /// <summary>
    /// Each raise method checks for null first, because invoking an event with no handlers would
    /// throw NullReferenceException.
    /// </summary>
    public static void onHttpGetPlayerData()
    {
        if (event_HttpGetPlayerData != null)
        {
            event_HttpGetPlayerData();
        }
    }

    public delegate void Event_HttpGetUserNick(Dictionary<string, string> dic, int type);

    public static event Event_HttpGetUserNick event_HttpGetUserNick;

    /// <summary>
    /// Handlers receive the live userNickDic instance, so whatever they change in it shows up in
    /// GetNickName.
    /// </summary>
    public static void onHttpGetNick(int type)
    {
        if (event_HttpGetUserNick != null)
        {
            event_HttpGetUserNick(userNickDic, type);
        }
    }

    /// <summary>
    /// Shared by six events: PlayerInfoReady, UpdatePlayerInfo, PlayerInfoReconnect,
    /// UpdatePlayerRank, UpdatePlayerRankInGame and UpdatePlayerCrit. Each event passes the Player
    /// through unchanged.
    /// </summary>
    public delegate void Event_UpdatePlayerInfo(Player p);

    public static event Event_UpdatePlayerInfo event_PlayerInfoReady;

    public static void OnPlayerInfoReady(Player p)
    {
        if (event_PlayerInfoReady != null)
        {
            event_PlayerInfoReady(p);
        }
    }

    public static event Event_UpdatePlayerInfo event_UpdatePlayerInfo;

    public static void OnUpdatePlayerInfo(Player p)
    {
        if (event_UpdatePlayerInfo != null)
        {
            event_UpdatePlayerInfo(p);
        }
    }
    public static event Event_UpdatePlayerInfo event_PlayerInfoReconnect;

    public static void OnPlayerInfoReconnect(Player p)
    {
        if (event_PlayerInfoReconnect != null)
        {
            event_PlayerInfoReconnect(p);
        }
    }

    public static event Event_UpdatePlayerInfo event_UpdatePlayerRank;

    public static void OnUpdatePlayerRank(Player p)
    {
        if (event_UpdatePlayerRank != null)
        {
            event_UpdatePlayerRank(p);
        }
    }

    //比赛场的排名实时刷新,actor从player取数据
    public static event Event_UpdatePlayerInfo event_UpdatePlayerRankInGame;

    public static void OnUpdatePlayerRankInGame(Player p)
    {
        if (event_UpdatePlayerRankInGame != null)
        {
            event_UpdatePlayerRankInGame(p);
        }
    }

    public static event Event_UpdatePlayerInfo event_UpdatePlayerCrit;

    public static void OnUpdatePlayerCrit(Player p)
    {
        if (event_UpdatePlayerCrit != null)
        {
            event_UpdatePlayerCrit(p);
        }
    }

    public delegate void Event_ShowRole(int index);

    public static event Event_ShowRole event_ShowRole;

    public static void OnShowRole(int index)
    {
        if (event_ShowRole != null)
        {
            event_ShowRole(index);
        }
    }



    public delegate void Event_ShowPrzieUI();
    public static event Event_ShowPrzieUI event_ShowPrzieUI;

    public static void OnShowPrzieUI()
    {
        if (event_ShowPrzieUI != null)
        {
            event_ShowPrzieUI();
        }
    }

    public delegate void Event_MatchOver(int type);
    public static event Event_MatchOver event_MatchOver;

    public static void OnMatchOver(int type)
    {
        if (event_MatchOver != null)
        {
            event_MatchOver(type);
        }
    }

    //比赛场游戏点击返回,请求退出房间
    public delegate void Event_QuitDesk(int type);

    /// <summary>
    /// Event_QuitDesk is also the type of event_OnGetNewbieProgress, where its int carries a step
    /// instead of a type.
    /// </summary>
    public static event Event_QuitDesk event_RequertQuitDesk;

    //比赛场游戏点击返回,请求退出房间
    public static void OnRequertQuitDesk(int type)
    {
        if (event_RequertQuitDesk != null)
        {
            event_RequertQuitDesk(type);
        }
    }

    //比赛场游戏点击返回,确定退出房间,大厅返回比赛
    public static event Event_QuitDesk event_ConfirmQuitDesk;

    public static void OnConfirmQuitDesk(int type)
    {
        if (event_ConfirmQuitDesk != null)
        {
            event_ConfirmQuitDesk(type);
        }
    }


    /// <summary>
    /// Parameterless delegate behind many events below. Their raise methods only forward the call.
    /// </summary>
    public delegate void Event_Common();

    public static event Event_Common event_MatcToRole;

    public static void OnMatchToRole()
    {
        if (event_MatcToRole != null)
        {
            event_MatcToRole();
        }
    }

    public delegate void Event_UsePropItem(ThrowItem item);
    public static event Event_UsePropItem event_usePropItem;
    public static void OnUsePropItem(ThrowItem item)
    {
        if (event_usePropItem != null)
        {
            event_usePropItem(item);
        }
    }

    public static event Event_Common event_SendMsg_4_1;
    public static void OnSendMsg_4_1()

    {
        if (event_SendMsg_4_1 != null)
        {
            event_SendMsg_4_1();
        }
    }


    public static event Event_Common event_OnUnLoadGame;

    public static void OnUnLoadGame()
    {
        if (event_OnUnLoadGame != null)
        {
            event_OnUnLoadGame();
        }
    }

    public static event Event_Common event_OnBFHostQuit;
    public static void OnBFHostQuit()
    {
        if (event_OnBFHostQuit != null)
        {
            event_OnBFHostQuit();
        }
    }

    public delegate void Event_BFKick(int uid, short deskid, byte siteid, int uindex);

    public static event Event_BFKick event_OnBFKick;
    /// <summary>
    /// Forwards all four values to handlers exactly as received.
    /// </summary>
    public static void OnBFKick(int uid, short deskid, byte siteid, int uindex)
    {
        if (event_OnBFKick != null)
        {
            event_OnBFKick(uid, deskid, siteid, uindex);
        }
    }

    public static event Event_Common event_OnKickedByBFHost;

    public static void OnKickedByBFHost()
    {
        if (event_OnKickedByBFHost != null)
        {
            event_OnKickedByBFHost();
        }
    }

    public delegate void Event_CheckBFItemInfo(int ret);
    public static event Event_CheckBFItemInfo event_OnCheckBFItemInfo;
    public static void OnCheckBFItemInfo(int ret)
    {
        if (event_OnCheckBFItemInfo != null)
        {
            event_OnCheckBFItemInfo(ret);
        }
    }

    public delegate void Event_CommonString(string str);

    public static event Event_CommonString event_OnReconncetMatchInfo;

    public static void OnReconncetMatchInfo(string str)
    {
        if (event_OnReconncetMatchInfo != null)
        {
            event_OnReconncetMatchInfo(str);
        }
    }

    public static event Event_Common event_OnReconncetOver;

    public static void OnReconncetOver()
    {
        if (event_OnReconncetOver != null)
        {
            event_OnReconncetOver();
        }
    }

    public static event Event_Common event_OnGameReconnectOK;

    public static void OnGameReconnectOK()
    {
        if (event_OnGameReconnectOK != null)
        {
            event_OnGameReconnectOK();
        }
    }

    public static event Event_Common event_OnRequestRank;

    public static void OnRequestRank()
    {
        if (event_OnRequestRank != null)
        {
            event_OnRequestRank();
        }
    }

    public static event Event_Common event_OnChangeDesk;

    public static void OnChangeDesk()
    {
        if (event_OnChangeDesk != null)
        {
            event_OnChangeDesk();
        }
    }

    public static event Event_Common event_OnResetThrowItem;

    public static void OnResetThrowItem()
    {
        if (event_OnResetThrowItem != null)
        {
            event_OnResetThrowItem();
        }
    }

    public static event Event_Common event_OnGetRankList;

    public static void OnGetRankList()
    {
        if (event_OnGetRankList != null)
        {
            event_OnGetRankList();
        }
    }

    private static Texture2D _QRCode = null;
    /// <summary>
    /// One 256x256 texture is created on the first call and reused afterwards. Each call overwrites
    /// its pixels and returns the same instance, so a texture obtained earlier changes to show the
    /// newest code.
    /// </summary>
    public static Texture2D GetQRCode(string str)
    {
        if (_QRCode == null)
        {
            _QRCode = new Texture2D(256, 256);
        }

        // Width and height come from the texture so that the Color32 array from Write has exactly
        // 256*256 entries, which SetPixels32 needs to cover the texture.
        var writer = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new QrCodeEncodingOptions
            {
                Height = _QRCode.height,
                Width = _QRCode.width
            }
        };

        var color32 = writer.Write(str);
        _QRCode.SetPixels32(color32);
        // Apply uploads the new pixels to the GPU; without it, the texture would still render its
        // old content.
        _QRCode.Apply();
        return _QRCode;
    }

    #region new user simple game and normal game
    /// <summary>
    /// Keys are the decimal string of the game id, so gid 12 is looked up as "12".
    /// </summary>
    public static bool IsSmallGame(int gid)
    {
        return gServerOther.dict_smallGame.ContainsKey(gid.ToString());
    }

    public static CongfigItem GetGameExtraInfoByGameID(int gid)
    {
        // Unlike IsSmallGame, this guards against a null dict and returns null for an unknown id.
        if (gServerOther.dict != null && gServerOther.dict.ContainsKey(gid.ToString()))
        {
            return Global_Variable.gServerOther.dict[gid.ToString()];
        }
        return null;
    }

    public static CongfigItem GetSmallGameExtraInfoByGameID(int gid)
    {
        CongfigItem item = null;
        // TryGetValue leaves item null when gid is not present.
        gServerOther.dict_smallGame.TryGetValue(gid.ToString(), out item);
        return item;
    }
    #endregion

    #region nick name

    /// <summary>
    /// Nicknames keyed by id string. SaveNickName overwrites an existing key instead of throwing on
    /// a duplicate.
    /// </summary>
    public static Dictionary<string, string> userNickDic = new Dictionary<string, string>();

    public static void SaveNickName(string id, string item)
    {
        if (userNickDic.ContainsKey(id))
        {
            userNickDic[id] = item;
        }
        else
        {
            userNickDic.Add(id, item);
        }
    }

    /// <summary>
    /// Returns string.Empty rather than null for an unknown id.
    /// </summary>
    public static string GetNickName(string id)
    {
        if (userNickDic.ContainsKey(id))
        {
            return userNickDic[id];
        }
        return string.Empty;
    }
    #endregion


    //比赛场实时信息
    public static Dictionary<int, PropItem> propItemDic = new Dictionary<int, PropItem>();
    /// <summary>
    /// Inserts or replaces the item at index, then registers its itemid with the current match.
    /// </summary>
    public static void SavePropItem(int index, PropItem item)
    {
        if (propItemDic.ContainsKey(index))
        {
            propItemDic[index] = item;
        }
        else
        {
            propItemDic.Add(index, item);
        }

        //用Dic初始化用户拥有的道具
        if (Global_Variable.CurrMatchInfo != null)
        {
            Global_Variable.CurrMatchInfo.SaveThrowNum(item.itemid, 0);
        }
    }

    /// <summary>
    /// Returns null when no item is stored at index.
    /// </summary>
    public static PropItem GetPropItemByIndex(int index)
    {
        if (propItemDic.ContainsKey(index))
        {
            return propItemDic[index];
        }
        return null;
    }

    /// <summary>
    /// Static relay between the SGHall and SGame sides. Each side subscribes to what the other
    /// raises, so neither needs a reference to the other.
    /// </summary>
    public class SGameAndSGHallExchangeInfo
    {
        #region common
        public delegate void Del_CommonByStringKeyAndVal(string key, string val);
        /// <summary>
        /// These are plain delegate fields, not events. Any code can replace or clear all handlers
        /// with a single assignment, and the throw… methods invoke whatever is assigned at that
        /// moment.
        /// </summary>
        public static Del_CommonByStringKeyAndVal Event_CommonSGHallToSGame = null;
        public static Del_CommonByStringKeyAndVal Event_CommonSGameToSGHall = null;
        #endregion

        #region message exchange
        public delegate void Del_MsgDelivery(string gameName, MessageDate msg);

        /// <summary>
        /// These two are events, so outside code can only add or remove handlers. Sending and
        /// receiving are raised through the two methods below.
        /// </summary>
        public static event Del_MsgDelivery Event_SendMsgBySGHall;
        public static event Del_MsgDelivery Event_ReciveMsgFromSGHall;

        public static void SendMsgBySGHall(string gameName, MessageDate msg)
        {
            if (Event_SendMsgBySGHall != null)
            {
                Event_SendMsgBySGHall(gameName, msg);
            }
        }

        public static void ReceiveMsgFromSGHall(string gameName, MessageDate msg)
        {
            if (Event_ReciveMsgFromSGHall != null)
            {
                Event_ReciveMsgFromSGHall(gameName, msg);
            }
        }

        public static void throwCommonSGHallToSGame(string key, string val)
        {
            if (Event_CommonSGHallToSGame != null)
            {
                Event_CommonSGHallToSGame(key, val);
            }
        }

        public static void throwCommonSGameToSGHall(string key, string val)
        {
            if (Event_CommonSGameToSGHall != null)
            {
                Event_CommonSGameToSGHall(key, val);
            }
        }

        /// <summary>
        /// Forwards directly to Config.GetVipLevel.
        /// </summary>
        public static int GetVipLevel(int vipExp)
        {
            return Config.GetVipLevel(vipExp);
        }




        #endregion
    }


    public delegate void Event_CommonJson(string json);

    public static event Event_CommonJson event_OnCommonJson;

    public static void OnCommonJson(string json)
    {
        if (event_OnCommonJson != null)
        {
            event_OnCommonJson(json);
        }
    }

    /// <summary>
    /// Wraps cmd, scmd and data into an object with those three keys and passes its string form to
    /// the same event as the one-argument overload. The object is built even when no handler is
    /// attached.
    /// </summary>
    public static void OnCommonJson(int cmd, int scmd, string data)
    {
        JsonNode_Object joj = new JsonNode_Object();
        joj["cmd"] = new JsonNode_ValueNumber(cmd);
        joj["scmd"] = new JsonNode_ValueNumber(scmd);
        joj["data"] = new JsonNode_ValueString(data);

        if (event_OnCommonJson != null)
        {
            event_OnCommonJson(joj.ToString());
        }
    }

    public static event Event_QuitDesk event_OnGetNewbieProgress;
    public static void OnGetNewbieProgress(int step)
    {
        if (event_OnGetNewbieProgress != null)
        {
            event_OnGetNewbieProgress(step);
        }
    }


}

/// <summary>
/// Holds the connection endpoints and heartbeat numbers read from the "links" config, as loaded by
/// Global_Variable.links_list.
/// </summary>
public class Links_List : VoBase
{
    public string[] HttpUrl;

    public tcpLinks[] TcpLinks;

    public string PayUrl;

    public string CdnUrl;

    public string WebUrl;
    /// <summary>
    /// 心跳包时常分开数据
    /// </summary>
    public int heartupdate;
    public int hearttimeovershort;
    public int hearttimeoverlong;
    public Links_List()
    {

    }
    /// <summary>
    /// Null arrays are written as JSON null, and a null element inside TcpLinks becomes a null
    /// entry. This keeps array positions, so a round trip through Unserialized returns the same
    /// layout.
    /// </summary>
    public override IJsonNode Serialized()
    {
        JsonNode_Object joj = new JsonNode_Object();

        if (HttpUrl != null)
        {
            JsonNode_Array jsonNode_Array_HttpUrl = new JsonNode_Array();
            foreach (var item in HttpUrl)
            {
                jsonNode_Array_HttpUrl.Add(new JsonNode_ValueString(item));
            }
            joj["HttpUrl"] = jsonNode_Array_HttpUrl;
        }
        else
        {
            joj["HttpUrl"] = jsonNull();
        }

        if (TcpLinks != null)
        {
            JsonNode_Array jsonNode_Array_TcpLinks = new JsonNode_Array();
            foreach (var item in TcpLinks)
            {
                jsonNode_Array_TcpLinks.Add(item == null ? jsonNull() : item.Serialized());
            }
            joj["TcpLinks"] = jsonNode_Array_TcpLinks;
        }
        else
        {
            joj["TcpLinks"] = jsonNull();
        }
        joj["PayUrl"] = new JsonNode_ValueString(this.PayUrl);
        joj["CdnUrl"] = new JsonNode_ValueString(this.CdnUrl);
        joj["WebUrl"] = new JsonNode_ValueString(this.WebUrl);
        joj["heartupdate"] = new JsonNode_ValueNumber(this.heartupdate);
        joj["hearttimeovershort"] = new JsonNode_ValueNumber(this.hearttimeovershort);
        joj["hearttimeoverlong"] = new JsonNode_ValueNumber(this.hearttimeoverlong);
        return joj;

    }
    /// <summary>
    /// Each key is read only when present and non-null, so a missing key leaves the current field
    /// value in place. A fresh instance therefore keeps null arrays and 0 for the three heartbeat
    /// numbers.
    /// </summary>
    public override void Unserialized(IJsonNode json)
    {
        JsonNode_Object joj = json as JsonNode_Object;

        if (joj.ContainsKey("HttpUrl") && !joj["HttpUrl"].IsNull())
        {
            JsonNode_Array tempHttpUrl = joj["HttpUrl"] as JsonNode_Array;

            // The array is sized to the JSON array, so an empty JSON array gives an empty,
            // non-null HttpUrl.
            HttpUrl = new string[tempHttpUrl.Count];
            for (int i = 0; i < HttpUrl.Length; i++)
            {
                HttpUrl[i] = tempHttpUrl[i] as JsonNode_ValueString;
            }
        }


        if (joj.ContainsKey("TcpLinks") && !joj["TcpLinks"].IsNull())
        {
            JsonNode_Array tempTcpLinks = joj["TcpLinks"] as JsonNode_Array;

            TcpLinks = new tcpLinks[tempTcpLinks.Count];
            for (int i = 0; i < TcpLinks.Length; i++)
            {
                // A null entry stays null at its index. For example, [ {...}, null ] gives a
                // two-element array whose second slot is null.
                if (tempTcpLinks[i].IsNull())
                {
                    continue;
                }

                var link = new tcpLinks();
                link.Unserialized(tempTcpLinks[i] as JsonNode_Object);
                TcpLinks[i] = link;
            }

        }

        if (joj.ContainsKey("PayUrl") && !joj["PayUrl"].IsNull())
        {
            this.PayUrl = joj["PayUrl"] as JsonNode_ValueString;
        }

        if (joj.ContainsKey("CdnUrl") && !joj["CdnUrl"].IsNull())
        {
            this.CdnUrl = joj["CdnUrl"] as JsonNode_ValueString;
        }

        if (joj.ContainsKey("WebUrl") && !joj["WebUrl"].IsNull())
        {
            this.WebUrl = joj["WebUrl"] as JsonNode_ValueString;
        }
        // The number nodes are converted explicitly to int.
        if (joj.ContainsKey("heartupdate") && !joj["heartupdate"].IsNull())
        {
            this.heartupdate = (int)(joj["heartupdate"] as JsonNode_ValueNumber);
        }
        if (joj.ContainsKey("hearttimeovershort") && !joj["hearttimeovershort"].IsNull())
        {
            this.hearttimeovershort = (int)(joj["hearttimeovershort"] as JsonNode_ValueNumber);
        }
        if (joj.ContainsKey("hearttimeoverlong") && !joj["hearttimeoverlong"].IsNull())
        {
            this.hearttimeoverlong = (int)(joj["hearttimeoverlong"] as JsonNode_ValueNumber);
        }

    }

}

/// <summary>
/// One TCP endpoint, a url and a port, as stored inside Links_List.TcpLinks.
/// </summary>
public class tcpLinks : VoBase
{
    public string url;
    public int port;

    public tcpLinks()
    {

    }

    public override IJsonNode Serialized()
    {
        JsonNode_Object joj = new JsonNode_Object();
        joj["url"] = new JsonNode_ValueString(this.url);
        joj["port"] = new JsonNode_ValueNumber(this.port);
        return joj;
    }
    /// <summary>
    /// Missing or null keys leave url as null and port as 0 on a fresh instance.
    /// </summary>
    public override void Unserialized(IJsonNode json)
    {
        JsonNode_Object joj = json as JsonNode_Object;
        if (joj.ContainsKey("url") && !joj["url"].IsNull())
        {
            this.url = joj["url"] as JsonNode_ValueString;
        }
        if (joj.ContainsKey("port") && !joj["port"].IsNull())
        {
            this.port = (int)(joj["port"] as JsonNode_ValueNumber);
        }
    }
}
