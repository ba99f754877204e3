/*
 * Checks Global_Variable and related helpers against the shipped config and fixed inputs. The
 * checks cover the config caches, VIP levels, language keys, number formatting, IP text, rounding,
 * day changes, the stores for nicknames, props and accounts, the common-JSON event and the QR code
 * texture. Each test gets its own Scene, which is disposed afterwards.
 */
using System;
using System.Linq;
using MyJson;
using UnityEngine;
using Xunit;
using ZXing;

public class GlobalVariableTests : IDisposable
{
    private Scene scene = new Scene();

    public void Dispose()
    {
        scene.Dispose();
    }

    [Fact]
    public void CachesReadTheShippedConfig()
    {
        Assert.Equal(("127.0.0.1", 8701, 5), (Global_Variable.links_list.TcpLinks[0].url, Global_Variable.links_list.TcpLinks[0].port, Global_Variable.links_list.heartupdate));
        // Two reads must give the same object, so the config is parsed once and then cached.
        Assert.Same(Global_Variable.links_list, Global_Variable.links_list);
        // Game 101 is a small game, so only the small-game lookup finds it; game 1 is the reverse.
        Assert.True(Global_Variable.IsSmallGame(101));
        Assert.False(Global_Variable.IsSmallGame(1));
        Assert.Equal("ddz", Global_Variable.GetGameExtraInfoByGameID(1).dll);
        Assert.Null(Global_Variable.GetGameExtraInfoByGameID(101));
        Assert.Equal("fish", Global_Variable.GetSmallGameExtraInfoByGameID(101).dll);
        Assert.Null(Global_Variable.GetSmallGameExtraInfoByGameID(1));
        Assert.Equal(2, Global_Variable.loadingTips.dict.Count);
        Assert.Equal("zh", Global_Variable.langPack.lang);
        Assert.Equal(new[] { 1, 2 }, Global_Variable.matchTabInfo.dict.Select(t => t.id));
    }

    [Fact]
    public void VipLevelCountsTheThresholdsReached()
    {
        // Both level functions are checked. A value of 99 reaches no threshold and 100 reaches the
        // first. At the top end, int.MaxValue reaches level 6, the highest level in the shipped
        // config.
        Assert.Equal(0, Global_Variable.SGameAndSGHallExchangeInfo.GetVipLevel(99));
        Assert.Equal(1, Config.GetVipLevel(100));
        Assert.Equal(3, Config.GetVipLevel(4999));
        Assert.Equal(6, Config.GetVipLevel(int.MaxValue));
    }

    [Fact]
    public void LanguagePackBuildsKeysAndFallsBackToTheKey()
    {
        // Each helper builds a key from a prefix and the id and then looks it up in the language
        // pack.
        Assert.Equal("游戏开始", LanguagePack.TipsGame(1));
        Assert.Equal("游戏出错", LanguagePack.TipsGameError(1));
        Assert.Equal("小游戏开始", LanguagePack.TipsSmallGame(1));
        Assert.Equal("小游戏出错", LanguagePack.TipsSmallGameError(1));
        Assert.Equal("登录成功", LanguagePack.TipsRole(1));
        Assert.Equal("登录失败", LanguagePack.TipsRoleError(1));
        Assert.Equal("万", LanguagePack.Tips("r_37"));
        // Id 5 has no entry, so the key itself, "g_5", comes back; this also shows that TipsGame
        // uses the prefix "g_".
        Assert.Equal("g_5", LanguagePack.TipsGame(5));
    }

    [Fact]
    public void Int2StrShowsLargeValuesInUnits()
    {
        // Int2Str leaves values below 100000 plain and shows larger ones in 万 with one decimal, so
        // 123456 becomes "12.3万"; negative values stay plain. Int2Str2 switches at 10000 instead,
        // and shows 150000000 as "1.5亿".
        Assert.Equal("99999", Global_Variable.Int2Str(99999));
        Assert.Equal("10万", Global_Variable.Int2Str(100000));
        Assert.Equal("12.3万", Global_Variable.Int2Str(123456));
        Assert.Equal("1亿", Global_Variable.Int2Str(100000000));
        Assert.Equal("-200000", Global_Variable.Int2Str(-200000));
        Assert.Equal("9999", Global_Variable.Int2Str2(9999));
        Assert.Equal("1万", Global_Variable.Int2Str2(10000));
        Assert.Equal("1.5亿", Global_Variable.Int2Str2(150000000));
    }

    [Fact]
    public void NumbersAndDays()
    {
        Assert.Equal("1.2.3.4", Global_Variable.IntToIp(0x01020304));
        Assert.Equal("255.0.0.1", Global_Variable.IntToIp(0xFF000001));
        // Halves round away from zero on both sides: 2.25 gives 2.3 and -2.25 gives -2.3. NaN
        // throws OverflowException.
        Assert.Equal(2.3f, Global_Variable.SuperRound(2.25f, 1));
        Assert.Equal(-2.3f, Global_Variable.SuperRound(-2.25f, 1));
        Assert.Throws<OverflowException>(() => Global_Variable.SuperRound(float.NaN, 1));

        int noon = 1767960000; // 12:00 UTC
        // Each call is compared with the day of the call before it. A minute later on the same day
        // gives false, the next day gives true, and going back to the first day also gives true.
        Assert.False(Global_Variable.IsAnotherDay(noon));
        Assert.False(Global_Variable.IsAnotherDay(noon + 60));
        Assert.True(Global_Variable.IsAnotherDay(noon + 86400));
        Assert.True(Global_Variable.IsAnotherDay(noon));
    }

    [Fact]
    public void StoresAndLookups()
    {
        // A second save for the same id overwrites the first, and an unknown id gives "" rather
        // than null.
        Global_Variable.SaveNickName("1", "a");
        Global_Variable.SaveNickName("1", "b");
        Assert.Equal("b", Global_Variable.GetNickName("1"));
        Assert.Equal("", Global_Variable.GetNickName("unknown"));

        // CurrMatchInfo is set to null and then used at once, so the getter must supply a usable
        // object.
        Global_Variable.CurrMatchInfo = null;
        Global_Variable.CurrMatchInfo.SaveThrowNum(7, 3);
        Global_Variable.SavePropItem(0, new PropItem { itemid = 7 });
        Assert.Equal(7, Global_Variable.GetPropItemByIndex(0).itemid);
        Assert.Equal(0, Global_Variable.CurrMatchInfo.throwNum[7]);
        Assert.Null(Global_Variable.GetPropItemByIndex(9));

        Global_Variable.account = null;
        // With no account list, there is no guest account, and UUID falls back to the device
        // identifier.
        Assert.Null(Global_Variable.GetGuestAccount());
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, Global_Variable.UUID);
        Account a = new Account { uname = "x", lqd = 0 }, b = new Account { uname = "y", lqd = 1 }, c = new Account { uname = "y", lqd = 1 };
        Global_Variable.account = new AccountList { onlystr = "only" };
        Global_Variable.account.accountlist.AddRange(new[] { a, b, c });
        // The lookup is case-sensitive and returns the first match, b, although c is equal to it.
        // The guest account is the first entry with lqd 1. Once a list is set, UUID comes from its
        // onlystr.
        Assert.Same(b, Global_Variable.GetAccountByUname("y"));
        Assert.Null(Global_Variable.GetAccountByUname("Y"));
        Assert.Same(b, Global_Variable.GetGuestAccount());
        Assert.Equal("only", Global_Variable.UUID);

        Global_Variable.Curr_Account = new Account { uid = 5 };
        // The notice flag starts true for this uid and keeps each value written to it.
        Assert.True(Global_Variable.NeedShowNotice);
        Global_Variable.NeedShowNotice = false;
        Assert.False(Global_Variable.NeedShowNotice);
        Global_Variable.NeedShowNotice = true;
        Assert.True(Global_Variable.NeedShowNotice);
    }

    [Fact]
    public void OnCommonJsonWrapsCmdScmdAndData()
    {
        string got = null;
        Global_Variable.Event_CommonJson handler = json => got = json;
        Global_Variable.event_OnCommonJson += handler;
        Global_Variable.OnCommonJson(10001, 3, "{\"a\":1}");
        Global_Variable.event_OnCommonJson -= handler;
        JsonNode_Object obj = MyJson.MyJson.Parse(got) as JsonNode_Object;
        // cmd and scmd arrive as JSON numbers, while data stays a string that holds the raw JSON
        // text.
        Assert.Equal((10001, 3, "{\"a\":1}"), ((int)(obj["cmd"] as JsonNode_ValueNumber), (int)(obj["scmd"] as JsonNode_ValueNumber), (string)(obj["data"] as JsonNode_ValueString)));
    }

    [Fact]
    public void QRCodeDecodesBackToItsText()
    {
        Texture2D tex = Global_Variable.GetQRCode("invite:room=42");
        Color[] pixels = tex.GetPixels();
        byte[] gray = new byte[pixels.Length];
        for (int y = 0; y < tex.height; y++)
        {
            for (int x = 0; x < tex.width; x++)
            {
                // Texture rows run from the bottom; the reader wants them from the top.
                gray[y * tex.width + x] = (byte)(pixels[(tex.height - 1 - y) * tex.width + x].r * 255);
            }
        }
        // The gray bytes are taken from the red channel and read with ZXing; the decoded text must
        // match what was encoded.
        Result result = new BarcodeReaderGeneric().Decode(new RGBLuminanceSource(gray, tex.width, tex.height, RGBLuminanceSource.BitmapFormat.Gray8));
        Assert.Equal("invite:room=42", result.Text);
        // A different text still returns the same Texture2D instance.
        Assert.Same(tex, Global_Variable.GetQRCode("other"));
    }
}
