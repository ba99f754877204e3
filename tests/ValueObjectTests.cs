/*
 * Checks that VoBase value objects survive Serialized followed by Unserialized. It also checks how
 * Unserialized treats missing keys, null values, null entries and repeated ShareData types.
 * RoundTrip writes an object to text and reads it into a fresh instance, so any field the pair
 * loses shows up as a default.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class ValueObjectTests
{
    static T RoundTrip<T>(T vo) where T : VoBase, new()
    {
        T back = new T();
        back.Unserialized(vo.Serialized().ToString());
        return back;
    }

    [Fact]
    public void ValueObjectsWriteAndReadBack()
    {
        Bonus bonus = RoundTrip(new Bonus { etype = 1, id = 2, val = 3, ele = 4 });
        Assert.Equal((1, 2, 3, 4), (bonus.etype, bonus.id, bonus.val, bonus.ele));

        LangPack lang = RoundTrip(new LangPack { lang = "zh", dict = new Dictionary<string, string> { ["k"] = "值\"" } });
        Assert.Equal(("zh", "值\""), (lang.lang, lang.GetString("k")));
        Assert.Equal("x", RoundTrip(new LoadingTips { dict = new Dictionary<string, string> { ["1"] = "x" } }).dict["1"]);

        MatchTabInfo tabs = RoundTrip(new MatchTabInfo { dict = new List<MatchTab> { new MatchTab { id = 1, info = "a" }, null, new MatchTab { id = 3, icon = 5 } } });
        // The null entry is dropped on the way back, so the tab with id 3 moves to index 1, and
        // its unset info stays null.
        Assert.Equal(2, tabs.dict.Count);
        Assert.Equal((3, 5, null), (tabs.dict[1].id, tabs.dict[1].icon, tabs.dict[1].info));

        GameServerOther other = RoundTrip(new GameServerOther
        {
            dict = new Dictionary<string, CongfigItem> { ["1"] = new CongfigItem { pnum = 3, dll = "ddz", pic = "p" }, ["2"] = null },
        });
        // A dictionary entry with a null value is dropped too, and dict_smallGame, never set,
        // stays null.
        Assert.Equal(new[] { "1" }, other.dict.Keys);
        Assert.Equal((3, "ddz", "p"), (other.dict["1"].pnum, other.dict["1"].dll, other.dict["1"].pic));
        Assert.Null(other.dict_smallGame);

        ShareData share = RoundTrip(new ShareData { list = new Dictionary<int, ShareItem>
        {
            [2] = new ShareItem { id = 1, apkid = 78, type = 2, title = "t", tips = "{0}", icon = "i", link = "l", state = 1, stype = 2, jump = "j" },
        } });
        // Read back, the list is keyed by each item's type, which here matches the key 2 it was
        // written under.
        ShareItem item = share.list[2];
        Assert.Equal((1, 78, 2, "t", "{0}", "i", "l", 1, 2, "j"),
            (item.id, item.apkid, item.type, item.title, item.tips, item.icon, item.link, item.state, item.stype, item.jump));

        UserAccountSys.modifynick nick = RoundTrip(new UserAccountSys.modifynick { unick = "n", bonus = new[] { new Bonus { id = 9 }, null } });
        Assert.Equal(("n", 2, 9), (nick.unick, nick.bonus.Length, nick.bonus[0].id));
        // Unlike the tab list, a null array element keeps its slot.
        Assert.Null(nick.bonus[1]);
        UserAccountSys.accountinit init = RoundTrip(new UserAccountSys.accountinit { tel = 1, card = 1 });
        Assert.Equal((1, 1), (init.tel, init.card));
        Assert.Equal("138", RoundTrip(new UserAccountSys.bindingphone { utel = "138" }).utel);
        UserAccountSys.realnameauthentication real = RoundTrip(new UserAccountSys.realnameauthentication { utname = "张三", ucard = "110" });
        Assert.Equal(("张三", "110"), (real.utname, real.ucard));
        Assert.Equal("md5", RoundTrip(new UserAccountSys.changepwd { upwd = "md5" }).upwd);

        Links_List links = RoundTrip(new Links_List
        {
            HttpUrl = new[] { "h" }, TcpLinks = new[] { new tcpLinks { url = "u", port = 7 }, null },
            PayUrl = "p", CdnUrl = "c", WebUrl = "w", heartupdate = 1, hearttimeovershort = 2, hearttimeoverlong = 3,
        });
        Assert.Equal(new[] { "h" }, links.HttpUrl);
        Assert.Equal((2, "u", 7), (links.TcpLinks.Length, links.TcpLinks[0].url, links.TcpLinks[0].port));
        Assert.Null(links.TcpLinks[1]);
        Assert.Equal(("p", "c", "w", 1, 2, 3), (links.PayUrl, links.CdnUrl, links.WebUrl, links.heartupdate, links.hearttimeovershort, links.hearttimeoverlong));
    }

    [Fact]
    public void MissingAndNullKeysKeepWhatIsThere()
    {
        HttpData data = new HttpData();
        data.Unserialized("{\"status\":2,\"data\":{\"a\":[1,\"b\",null]}}");
        // A nested object under "data" is kept as its raw JSON text.
        Assert.Equal((2, "{\"a\":[1,\"b\",null]}"), (data.status, data.data));
        data = new HttpData();
        data.Unserialized("{\"status\":null}");
        // A null status leaves the default 0.
        Assert.Equal((0, null), (data.status, data.data));

        Bonus bonus = new Bonus { id = 5 };
        bonus.Unserialized("{\"id\":null}");
        // Neither a null value nor empty input changes the existing id.
        bonus.Unserialized("");
        Assert.Equal(5, bonus.id);

        LangPack lang = new LangPack { dict = new Dictionary<string, string> { ["k"] = "v" } };
        lang.Unserialized("{\"lang\":\"en\"}");
        // Keys missing from the text keep their values, so the old dictionary survives.
        Assert.Equal(("en", "v"), (lang.lang, lang.GetString("k")));
        lang.Unserialized("{\"dict\":{}}");
        // An empty dict replaces the old one, and GetString then falls back to the key itself, as
        // it does for a LangPack with no dict.
        Assert.Equal("k", lang.GetString("k"));
        Assert.Equal("k", new LangPack().GetString("k"));

        Links_List links = new Links_List { HttpUrl = new[] { "old" } };
        // A null array leaves the old one in place, while an array holding null gives one null
        // slot.
        links.Unserialized("{\"HttpUrl\":null,\"TcpLinks\":[null]}");
        Assert.Equal(new[] { "old" }, links.HttpUrl);
        Assert.Null(links.TcpLinks[0]);
    }

    /// <summary>
    /// The null middle entry is skipped, and adding the second type 0 item throws
    /// ArgumentException.
    /// </summary>
    [Fact]
    public void ShareDataThrowsOnARepeatedType()
    {
        // Both items lack "type", so both count as type 0.
        Assert.Throws<ArgumentException>(() => new ShareData().Unserialized("{\"list\":[{\"title\":\"a\"},null,{\"title\":\"b\"}]}"));
    }
}
