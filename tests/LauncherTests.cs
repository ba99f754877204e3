/*
 * Runs full launches of the hot update against StandInServer. Tests write version folders
 * res/cartoon/G/G_N into the server's data folder, and the server reports the highest N and lists
 * that folder's files with their SHA-1 hashes and sizes. Each launch returns the events it raised:
 * a "G verX" result and "G done/total" download counts. Local files are checked under
 * GameDataPath.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

public class LauncherTests : IDisposable
{
    private Scene scene = new Scene();
    private string gameData = HotVersionData.GameDataPath;
    private VelnetraRes res;

    public void Dispose()
    {
        scene.Dispose();
    }

    private int HallStarts()
    {
        // This counts across the whole log, so Launch compares it with the count taken before the
        // launch.
        return Regex.Matches(scene.log.ToString(), "hall: started").Count;
    }

    /// <summary>
    /// A launch in a new scene, as a new start of the program: runs until the hall has started.
    /// </summary>
    private string[] Launch()
    {
        // The loop is quit and the events cleared first, so the returned events belong to this
        // launch only.
        UnityEngine.PlayerLoop.Quit();
        scene.events.Clear();
        int starts = HallStarts();
        res = scene.Host();
        // The log is passed as the failure message, which shows where a launch stalled.
        Assert.True(Scene.RunUntil(() => scene.events.Any(e => e.StartsWith("hall ver")) && HallStarts() > starts), scene.log.ToString());
        return scene.events.ToArray();
    }

    private bool Local(string file)
    {
        return File.Exists(Path.Combine(gameData, file));
    }

    [Fact]
    public void UpdatesDownloadWhatChangedDeleteWhatIsGoneAndLoadTheHall()
    {
        scene.Write("res/cartoon/config/config_1/config/prompt.json", Encoding.UTF8.GetBytes("{\"dict\":{\"r_37\":\"W\"}}"));
        // config_1 holds one file, so config downloads 1 of 1; hall also downloads one file, its
        // dll.
        Assert.Equal(new[] { "config verUpdate", "config 1/1", "hall verUpdate", "hall 1/1" }, Launch());
        Assert.True(Local("config/prompt.json") && Local("dll/hall.dll"));
        // The downloaded prompt.json now supplies the key r_37, so TipsRole(37) gives "W".
        Assert.Equal("W", LanguagePack.TipsRole(37));
        VersionInfo hall = ResManage.Self.GetLocalVersion("hall");
        Assert.Equal(1, hall.v);
        Assert.Equal(new[] { "dll/hall.dll" }, hall.r.Keys);

        // Unchanged server versions give verSame and no downloads.
        Assert.Equal(new[] { "config verSame", "hall verSame" }, Launch());

        scene.Write("res/cartoon/config/config_2/config/prompt.json", Encoding.UTF8.GetBytes("{\"dict\":{\"r_37\":\"M\"}}"));
        scene.Write("res/cartoon/hall/hall_2/dll/hall.dll", File.ReadAllBytes(Path.Combine(gameData, "dll/hall.dll")));
        scene.Write("res/cartoon/hall/hall_2/dll/extra.txt", new byte[] { 1 });
        // hall_2 keeps the same hall.dll bytes and adds extra.txt, so only extra.txt differs by
        // hash and hall counts 1 of 1.
        Assert.Equal(new[] { "config verUpdate", "config 1/1", "hall verUpdate", "hall 1/1" }, Launch());
        Assert.True(Local("dll/extra.txt"));
        Assert.Equal(2, ResManage.Self.GetLocalVersion("hall").v);

        // Both new versions drop files: config_3 is empty and hall_3 lacks extra.txt. Removed
        // files are deleted as verDel, and no download counts are reported.
        Directory.CreateDirectory(Path.Combine(scene.data, "res/cartoon/config/config_3"));
        scene.Write("res/cartoon/hall/hall_3/dll/hall.dll", File.ReadAllBytes(Path.Combine(gameData, "dll/hall.dll")));
        Assert.Equal(new[] { "config verDel", "hall verDel" }, Launch());
        Assert.False(Local("dll/extra.txt") || Local("config/prompt.json"));
        Assert.Equal(3, ResManage.Self.GetLocalVersion("hall").v);
    }

    [Fact]
    public void AFileThatFailsOrDoesNotMatchItsHashIsNotTakenAndTheUpdateFails()
    {
        Launch();
        byte[] hall1 = File.ReadAllBytes(Path.Combine(gameData, "dll/hall.dll"));
        string other = Convert.ToBase64String(System.Security.Cryptography.SHA1.HashData(new byte[] { 3, 4 }));
        scene.Write("res/cartoon/hall/hall_2/dll/hall.dll", new byte[] { 1, 2 });
        // An explicit hall_2.json is served before any generated listing. Its hash for hall.dll is
        // the SHA-1 of {3, 4}, while the server sends {1, 2}, and missing.txt gives 404. Both
        // files are counted, yet the update fails and version 1 stays.
        scene.Write("res/cartoon/hall/hall_2.json", Encoding.UTF8.GetBytes("{\"v\":2,\"h\":\"x\",\"r\":{\"dll/hall.dll\":{\"h\":\"" + other
            + "\",\"s\":2},\"dll/missing.txt\":{\"h\":\"m\",\"s\":1}}}"));
        scene.Write("res/cartoon/config/config_1/config/prompt.json", Encoding.UTF8.GetBytes("{}"));
        // A folder at the local path config/prompt.json blocks the write, so config reports verErr
        // and keeps an empty file list.
        Directory.CreateDirectory(Path.Combine(gameData, "config/prompt.json"));
        Assert.Equal(new[] { "config verErr", "config 1/1", "hall 1/2", "hall verErr", "hall 2/2" }, Launch());
        Assert.Equal(hall1, File.ReadAllBytes(Path.Combine(gameData, "dll/hall.dll")));
        Assert.Empty(ResManage.Self.GetLocalVersion("config").r);
        VersionInfo hall = ResManage.Self.GetLocalVersion("hall");
        Assert.Equal(1, hall.v);
        Assert.Equal(new[] { "dll/hall.dll" }, hall.r.Keys);
    }

    [Fact]
    public void VersionZeroClearsAndAFailingServerStillLoadsTheLocalHall()
    {
        scene.Write("res/cartoon/config/config_1/config/prompt.json", Encoding.UTF8.GetBytes("{}"));
        Launch();
        // With the config folder gone, the server reports version 0. The client then removes the
        // local config files and config_ver.json.
        Directory.Delete(Path.Combine(scene.data, "res/cartoon/config"), true);
        Assert.Equal(new[] { "config verZero", "hall verSame" }, Launch());
        Assert.False(Local("config/prompt.json") || Local("config_ver.json"));

        // With the server stopped, the version query fails for both, yet the launch still ends
        // with the hall started from local files.
        scene.server.Stop();
        Assert.Equal(new[] { "config verHotErr", "hall verHotErr" }, Launch());
    }

    [Fact]
    public void AFailingListingNoUpdateAndARecentUpdate()
    {
        // A local hall.dll lets the hall start even though hall_1.json cannot be parsed, which
        // gives hall verErr; config has no server folder, which gives verZero.
        scene.Write("dll/hall.dll", File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "hall.dll")), gameData);
        scene.Write("res/cartoon/hall/hall_1.json", Encoding.UTF8.GetBytes("not json"));
        Assert.Equal(new[] { "config verZero", "hall verErr" }, Launch());

        HotVersionData.UseUpdate = false;
        Assert.Equal(new[] { "config verNone", "hall verNone" }, Launch());
        HotVersionData.UseUpdate = true;
        res.Update_Folder("config", true);
        // A single Update_Folder call on the last launch's VelnetraRes appends verHaveUpdate for
        // config and for hall.
        Assert.Equal(new[] { "config verNone", "hall verNone", "config verHaveUpdate", "hall verHaveUpdate" }, scene.events);

        scene.Write("hot_config.txt", new byte[0]);
        scene.Write("hot_hall.txt", Encoding.UTF8.GetBytes("not json"));
        // {1} takes the folder name, so config reads the empty hot_config.txt and hall reads the
        // unparseable hot_hall.txt; both give verHotErr.
        HotVersionData.UpdateUrl = scene.Url("hot_{1}.txt?{0}{2}{3}");
        Assert.Equal(new[] { "config verHotErr", "hall verHotErr" }, Launch());
    }
}
