/*
 * Checks how ShareManage.OnClickShare turns a share type and its arguments into the six values it
 * records in PacketInfo.LastShare. It uses a three-entry ShareData list, a config game name and a
 * match, all set up in the constructor. A screenshot share fetches its icon over HTTP from the
 * scene's server, so that test runs frames until the share lands and then reads the saved image.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using SkiaSharp;
using UnityEngine;
using Xunit;

public class ShareTests : IDisposable
{
    private Scene scene = new Scene();

    public ShareTests()
    {
        // A plain red 32 by 16 icon, served for the type 2 item.
        scene.Write("icon.png", Scene.Png(32, 16, 255, 0, 0));
        scene.Host();
        ShareManage.ShareData = new ShareData();
        // Type 1 fills its title and tips from placeholders. Type 2 fetches its icon by URL. Type
        // 5 has no icon, so it records null there.
        ShareManage.ShareData.Unserialized("{\"list\":["
            + "{\"type\":1,\"stype\":1,\"title\":\"{0}·{1}\",\"tips\":\"{2}|{3}|{4}|{5}|{6}\",\"icon\":\"ic\",\"link\":\"L1\"},"
            + "{\"type\":2,\"stype\":2,\"title\":\"shot\",\"tips\":\"t\",\"icon\":\"" + scene.Url("icon.png") + "\",\"link\":\"L2\"},"
            + "{\"type\":5,\"stype\":1,\"title\":\"{4}\",\"tips\":\"{5}局 {6}\",\"link\":\"L5\"}]}");
        Config.currGameConfig = new GameConfig { gameName = "斗地主" };
        Global_Variable.CurrMatchInfo = new MatchInfo { matchName = "周赛", BF_max_ju = 8, BF_coin_type = 2, BF_dijin = 20000 };
        PacketInfo.LastShare = null;
    }

    public void Dispose()
    {
        scene.Dispose();
    }

    [Fact]
    public void AShareFormatsItsTitleAndTextFromTheList()
    {
        // With an empty fifth argument, {0} becomes the config game name and {1} the match name.
        // {2} to {6} take the other arguments in order.
        ShareManage.OnClickShare(1, "3", "7", "room9", "", "", 2, "5");
        Assert.Equal(new object[] { 1, 1, "斗地主·周赛", "3|7|room9|2|5", "ic", "L1" }, PacketInfo.LastShare);
        // A given game name and link replace the defaults, and the arguments left out give 0 and
        // an empty string.
        ShareManage.OnClickShare(1, "3", "7", "room9", "麻将", "U");
        Assert.Equal(new object[] { 1, 1, "麻将·周赛", "3|7|room9|0|", "ic", "U" }, PacketInfo.LastShare);

        PacketInfo.LastShare = null;
        // Type 9 has no list entry, so nothing is shared.
        ShareManage.OnClickShare(9, "", "", "");
        Assert.Null(PacketInfo.LastShare);
    }

    [Fact]
    public void AnInviteTakesRoundsAndBaseFromTheMatch()
    {
        // With no base argument, the rounds come from BF_max_ju and the base from BF_dijin. 20000
        // gives "2万", and coin type 2 adds 金币.
        ShareManage.OnClickShare(5, "", "", "r1");
        Assert.Equal(new object[] { 5, 1, "r1", "8局 2万金币", null, "L5" }, PacketInfo.LastShare);
        Global_Variable.CurrMatchInfo.BF_coin_type = 3;
        // A round count alone is ignored; only when a base is passed as well do both replace the
        // match values.
        ShareManage.OnClickShare(5, "", "", "r1", "", "", 4);
        Assert.Equal("8局 2万积分", PacketInfo.LastShare[3]);
        ShareManage.OnClickShare(5, "", "", "r1", "", "", 4, "9");
        Assert.Equal("4局 9", PacketInfo.LastShare[3]);
    }

    private void AssertIconAtTheBottomRight(string jpeg)
    {
        using (SKBitmap shot = SKBitmap.Decode(jpeg))
        {
            Assert.Equal((Screen.width, Screen.height), (shot.Width, shot.Height));
            // The icon sits 20 pixels in from the bottom-right corner. Its rows run from height-36
            // to height-21, so (width-36, height-29) is its middle. The second sample, at
            // height-45, lies above its top.
            SKColor inIcon = shot.GetPixel(Screen.width - 20 - 16, Screen.height - 1 - 20 - 8);
            SKColor outside = shot.GetPixel(Screen.width - 20 - 16, Screen.height - 1 - 20 - 24);
            // The loose colour limits allow for JPEG compression.
            Assert.True(inIcon.Red > 200 && inIcon.Green < 60, inIcon.ToString());
            Assert.True(outside.Red < 60, outside.ToString());
        }
    }

    [Fact]
    public void AScreenshotShareDrawsTheIconAndSavesAJpeg()
    {
        ShareManage.OnClickShare(2, "", "", "");
        // Two clicks before any frame runs; the log check below shows they lead to a single share.
        ShareManage.OnClickShare(2, "", "", "");
        Assert.True(Scene.RunUntil(() => PacketInfo.LastShare != null));
        string img = Path.Combine(scene.persistent, "shareImg.png");
        Assert.Equal(new object[] { 2, 2, "shot", "t", img, "L2" }, PacketInfo.LastShare);
        AssertIconAtTheBottomRight(img);
        for (int i = 0; i < 10; i++) PlayerLoop.RunFrame();
        Assert.Single(Regex.Matches(scene.log.ToString(), "PacketInfo.CallShare"));

        // With the server down and the file deleted, the icon has to come from what the first
        // share already fetched.
        scene.server.Stop();
        File.Delete(img);
        PacketInfo.LastShare = null;
        ShareManage.OnClickShare(2, "", "", "");
        Assert.True(Scene.RunUntil(() => PacketInfo.LastShare != null));
        AssertIconAtTheBottomRight(img);
    }
}
