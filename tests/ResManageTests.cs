/*
 * Exercises ResManage, HttpHelper and VelnetraRes directly on files written under GameDataPath or
 * served by StandInServer. The checks cover the download queue limit, config and dll reading with
 * caching, UI layout loading, atlases and textures, match configs, the HTTP texture cache, and
 * version files with their hashes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

public class ResManageTests : IDisposable
{
    private Scene scene = new Scene();
    private string gameData = HotVersionData.GameDataPath;

    public void Dispose()
    {
        scene.Dispose();
    }

    private HttpHelper Helper()
    {
        return new GameObject("http").AddComponent<HttpHelper>();
    }

    [Fact]
    public void GetHttpResRunsAtMostFiveDownloadsAndAFailingCallbackDoesNotStopTheQueue()
    {
        HttpHelper helper = Helper();
        // Nothing ever accepts on this listener, so its connections open but never get an answer,
        // and every request stays pending until Stop.
        TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/";
        List<string> done = new List<string>();
        for (int i = 0; i < 7; i++)
        {
            HttpHelper.Self.GetHttpRes(url + i, "t" + i, (www, tag) =>
            {
                done.Add(tag + (www.error != null ? " error" : ""));
                if (tag == "t0") throw new InvalidOperationException();
            });
        }
        for (int i = 0; i < 20; i++) PlayerLoop.RunFrame();
        // currTask is private, so it is read by reflection: after 20 frames, 5 of the 7 requests
        // are running and none has finished.
        IList running = (IList)typeof(HttpHelper).GetField("currTask", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(helper);
        Assert.Equal(5, running.Count);
        Assert.Empty(done);
        // Stopping the listener drops the pending connections, so all 7 requests must end with an
        // error. The exception thrown in t0's callback must not keep the other callbacks from
        // running.
        silent.Stop();
        Assert.True(Scene.RunUntil(() => done.Count == 7));
        Assert.All(done, d => Assert.EndsWith(" error", d));

        scene.Write("a.txt", Encoding.UTF8.GetBytes("hello"));
        string text = null;
        HttpHelper.Self.GetHttpRes(scene.Url("a.txt"), "a", (www, tag) => text = tag + ":" + www.text);
        Assert.True(Scene.RunUntil(() => text != null));
        Assert.Equal("a:hello", text);
    }

    [Fact]
    public void FilesUnderGameDataPathWinOverResourcesAndAreCached()
    {
        scene.Write("config/vip.json", Encoding.UTF8.GetBytes("{\"exp\":[1]}"), gameData);
        scene.Write("dll/game.dll", new byte[] { 1, 2, 3 }, gameData);
        MyJson.JsonNode_Object vip = ResManage.Self.GetConfig("vip");
        Assert.Single(vip["exp"] as MyJson.JsonNode_Array);
        File.Delete(Path.Combine(gameData, "config/vip.json"));
        // The file is deleted before the second read, so getting the same object proves the config
        // is cached.
        Assert.Same(vip, ResManage.Self.GetConfig("vip"));
        Assert.Equal(new byte[] { 1, 2, 3 }, ResManage.Self.GetDll("game"));
    }

    [Fact]
    public void LoadUIPutsTheLayoutUnderTheCameraOnTheGameUILayer()
    {
        GameObject camera = new GameObject("Camera");
        camera.transform.parent = new GameObject("UIHall").transform;
        VelnetraRes res = new GameObject("res").AddComponent<VelnetraRes>();
        scene.Write("layout/main.layout.txt", Encoding.UTF8.GetBytes(
            "{\"name\":\"Main\",\"children\":[{\"name\":\"Panel\",\"children\":[{\"name\":\"Icon\",\"components\":[\"UIAtlas\"]}]}]}"), gameData);
        // A second LoadUI on a root scaled to 2 returns a root with scale 1 and x 0, parented
        // under the Camera that sits below UIHall.
        GameObject root = res.LoadUI("hall", "main");
        root.transform.localScale = new Vector3(2, 2, 2);
        root = res.LoadUI("hall", "main");
        Assert.Same(camera.transform, root.transform.parent);
        Assert.Equal((1f, 0f), (root.transform.localScale.x, root.transform.localPosition.x));
        GameObject icon = GameObject.Find("UIHall/Camera/Main/Panel/Icon");
        Assert.NotNull(icon.GetComponent<UIAtlas>());
        // Layer 8 is set on the root and also on the nested Icon.
        Assert.Equal((8, 8), (root.layer, icon.layer));
    }

    [Fact]
    public void AtlasesAndTextures()
    {
        scene.Write("nguiatlas/ui.atlas.txt", Encoding.UTF8.GetBytes(
            "{\"sprites\":[{\"name\":\"btn\",\"x\":0,\"y\":0,\"width\":2,\"height\":1}]}"), gameData);
        // The r texture (red, 4×2) becomes the material's _MainTex and the a texture becomes
        // _alpha; both files carry the .0 suffix.
        scene.Write("nguitex/ui.r.png.0", Scene.Png(4, 2, 255, 0, 0), gameData);
        scene.Write("nguitex/ui.a.png.0", Scene.Png(4, 2, 255, 255, 255), gameData);
        UIAtlas atlas = ResManage.Self.GetAtlas("ui");
        Assert.Equal("btn", atlas.spriteList.Single().name);
        Texture2D main = atlas.spriteMaterial.GetTexture("_MainTex");
        Assert.Equal((4, 2, 1f, 0f), (main.width, main.height, main.GetPixels()[0].r, main.GetPixels()[0].g));
        Assert.Equal(4, atlas.spriteMaterial.GetTexture("_alpha").width);
        Assert.Same(atlas, ResManage.Self.GetAtlas("ui"));
        // The loaded texture is cached under its name without the .0 suffix.
        Assert.Same(main, ResManage.Self.GetTexture("ui.r.png"));

        UIAtlas prefab = ResManage.Self.GetAtlasFromPrefb("atlas/TestAtlas", "common");
        Assert.Equal("TestAtlas", prefab.gameObject.name);
        // A different path with the same second argument returns the first atlas.
        Assert.Same(prefab, ResManage.Self.GetAtlasFromPrefb("atlas/Other", "common"));

        Texture2D added = new Texture2D(1, 1);
        ResManage.Self.AddTexture("added", added);
        // A duplicate name keeps the first texture, and an unknown name gives null.
        ResManage.Self.AddTexture("added", new Texture2D(2, 2));
        Assert.Same(added, ResManage.Self.GetTexture("added"));
        Assert.Null(ResManage.Self.GetTexture("missing.png"));
    }

    [Fact]
    public void MatchConfigReadsBackWhatWasSaved()
    {
        MyJson.JsonNode_Object config = new MyJson.JsonNode_Object();
        config["ver"] = new MyJson.JsonNode_ValueString("7");
        ResManage.Self.SaveMatchConfig("matchConfig_3", config);
        Assert.Equal("7", ResManage.Self.GetMatchConfig(3).ver);
        // An id that was never saved still gives an object, with a null ver.
        Assert.Null(ResManage.Self.GetMatchConfig(4).ver);
    }

    [Fact]
    public void GetHttpTextureDownloadsOnceAndServesTheCache()
    {
        Helper();
        scene.Write("icon.png", Scene.Png(3, 2, 0, 0, 255));
        scene.Write("tiny.png", new byte[19]);
        int acts = 0;
        List<string> got = new List<string>();
        onTextureDownload onload = (tex, tag) => got.Add(tex == null ? "null " + tag : tex.width + " " + tag);

        ResManage.Self.GetHttpTexture(scene.Url("icon.png"), () => acts++, onload);
        Assert.True(Scene.RunUntil(() => got.Count == 1));
        // The cache file is named by the MD5 of the URL plus .0 under download, and the callback's
        // tag is that name.
        string name = GameMath.getMd5Hash(scene.Url("icon.png"));
        Assert.Equal("3 " + name, got[0]);
        Assert.True(File.Exists(Path.Combine(gameData, "download", name + ".0")));
        // The cached texture is delivered within the call, with no frames run, and the action runs
        // once over the two calls.
        ResManage.Self.GetHttpTexture(scene.Url("icon.png"), () => acts++, onload);
        Assert.Equal(("3 " + name, 1), (got[1], acts));

        // An empty URL, a 404, and 19 zero bytes that cannot be decoded each deliver a null
        // texture with an empty tag; the empty URL does not run its action.
        ResManage.Self.GetHttpTexture("", () => acts++, onload);
        ResManage.Self.GetHttpTexture(scene.Url("missing.png"), null, onload);
        ResManage.Self.GetHttpTexture(scene.Url("tiny.png"), null, onload);
        Assert.True(Scene.RunUntil(() => got.Count == 5));
        Assert.Equal(new[] { "null ", "null ", "null " }, got.Skip(2));
        Assert.Equal(1, acts);
    }

    [Fact]
    public void VersionFiles()
    {
        VersionInfo ver = new VersionInfo { v = 3 };
        ver.r["b.txt"] = new ResInfo { h = "2", s = 1 };
        ver.r["a/x.txt"] = new ResInfo { h = "1", s = 1 };
        // Keys are sorted and joined with their hashes, "a/x.txt1" then "b.txt2", and the SHA-1 of
        // that text is base64-encoded, the same way the server builds "h" in its listing.
        Assert.Equal(Convert.ToBase64String(SHA1.HashData(Encoding.UTF8.GetBytes("a/x.txt1b.txt2"))), ResManage.Self.GetSha1Code(ver));
        ResManage.Self.SaveVerJson("g", ver);
        VersionInfo back = ResManage.Self.GetLocalVersion("g");
        Assert.Equal((3, "2", 1), (back.v, back.r["b.txt"].h, back.r["b.txt"].s));
        Assert.Empty(ResManage.Self.GetLocalVersion("none").r);

        // DelectFile removes the listed files and skips gone.txt, which does not exist.
        // ClearVersion removes the version's files and g_ver.json. DeleteCache removes the
        // download folder.
        foreach (string f in new[] { "a/x.txt", "b.txt", "c.txt", "download/d.0" }) scene.Write(f, new byte[1], gameData);
        ResManage.Self.DelectFile("g", new List<string> { "c.txt", "gone.txt" });
        Assert.False(File.Exists(Path.Combine(gameData, "c.txt")));
        ResManage.Self.ClearVersion("g", back);
        Assert.False(File.Exists(Path.Combine(gameData, "a/x.txt")) || File.Exists(Path.Combine(gameData, "b.txt")) || File.Exists(Path.Combine(gameData, "g_ver.json")));
        ResManage.Self.DeleteCache();
        Assert.False(Directory.Exists(Path.Combine(gameData, "download")));
    }
}
