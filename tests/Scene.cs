/*
 * Sets up a fresh program state for each test and tears it down afterwards. The constructor stops
 * the player loop and clears the program's static singletons and value objects. It then points the
 * persistent path at a new temporary folder, seeds the served data folder with hall.dll, starts
 * the local HTTP server on a free port and sends console output into log. Tests call Host() to
 * build the scene, Write() to add served files and RunUntil() to drive frames. Dispose() undoes
 * the setup.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh program state for one test: the program's statics cleared, a new persistent data path,
/// the game-server stand-in on a free loopback port over a new data folder holding hall version 1.
/// Host() adds the launcher's components as the example host does.
/// </summary>
public class Scene : IDisposable
{
    public string persistent = TempDir();
    public string data = TempDir();
    public int port = FreePort();
    public StandInServer server;
    /// <summary>
    /// Host() adds one line per update event, either "group type" or "group done/all".
    /// </summary>
    public List<string> events = new List<string>();
    public StringWriter log = new StringWriter();
    /// <summary>
    /// Kept so that Dispose can put the real console back after the constructor swaps in log.
    /// </summary>
    private TextWriter console = Console.Out;

    public Scene()
    {
        // Stops the loop first, so nothing an earlier test left running acts on the state being
        // reset.
        PlayerLoop.Quit();
        foreach (Type t in new[] { typeof(ResManage), typeof(ShareManage), typeof(Global_Variable) })
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            {
                // Only three kinds of field are cleared: fields typed as the class itself, which
                // are set to null; DateTime fields, which go back to default; and VoBase value
                // objects, which are set to null. Other private statics keep their values.
                if (f.FieldType == t || f.FieldType == typeof(DateTime) || typeof(VoBase).IsAssignableFrom(f.FieldType))
                {
                    f.SetValue(null, f.FieldType == typeof(DateTime) ? new DateTime() : null);
                }
            }
        }
        // Reset on its own, because the scan above only visits non-public fields.
        ShareManage.ShareData = null;
        Application.persistentDataPath = persistent;
        Directory.CreateDirectory(HotVersionData.GameDataPath);
        // Copies the hall assembly built beside the tests to the path from which the server offers
        // hall version 1.
        Write("res/cartoon/hall/hall_1/dll/hall.dll", File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "hall.dll")));
        server = new StandInServer(port, data);
        // The update code fills in the four placeholders, so update checks go to this test's
        // server.
        HotVersionData.UpdateUrl = Url("hot_ver.php?packetid={0}&hottype={1}&version={2}&math={3}");
        LayerMask.names[8] = "GameUI";
        // From here on, tests can search log for lines such as PacketInfo.CallShare.
        Console.SetOut(log);
    }

    public string Url(string path)
    {
        return "http://127.0.0.1:" + port + "/" + path;
    }

    public void Write(string path, byte[] bytes, string root = null)
    {
        // Paths are relative to the served data folder unless another root is given, and missing
        // parent folders are created.
        string file = Path.Combine(root ?? data, path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, bytes);
    }

    public static byte[] Png(int w, int h, byte r, byte g, byte b)
    {
        // Gives a w by h image filled with one colour, encoded as PNG bytes.
        using (SkiaSharp.SKBitmap bmp = new SkiaSharp.SKBitmap(w, h))
        {
            bmp.Erase(new SkiaSharp.SKColor(r, g, b));
            return bmp.Encode(SkiaSharp.SKEncodedImageFormat.Png, 100).ToArray();
        }
    }

    /// <summary>
    /// The example host's scene; the launch begins at the first frame.
    /// </summary>
    public VelnetraRes Host()
    {
        VelnetraRes res = ExampleHost.BuildScene();
        res.updateOver += (g, type) => events.Add(g + " " + type);
        res.updateProgress += (g, d, all) => events.Add(g + " " + d + "/" + all);
        // Set after the scene is built but before any frame runs, so the launch, which begins on
        // the first frame, talks to the local server.
        Global_Variable.links_list.HttpUrl = new[] { Url("") };
        return res;
    }

    /// <summary>
    /// Runs frames until done is true, for at most 10 seconds.
    /// </summary>
    public static bool RunUntil(Func<bool> done)
    {
        Stopwatch time = Stopwatch.StartNew();
        while (!done() && time.Elapsed.TotalSeconds < 10)
        {
            PlayerLoop.RunFrame();
            Thread.Sleep(2);
        }
        // Checked once more after the loop, so a condition met on the last frame still counts;
        // false means the ten seconds ran out.
        return done();
    }

    public static int FreePort()
    {
        // Port 0 lets the OS choose an unused loopback port, which is read back and then released.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    private static string TempDir()
    {
        return Directory.CreateTempSubdirectory("velnetra").FullName;
    }

    public void Dispose()
    {
        // The loop is stopped before the server and folders go away, and UseUpdate goes back to
        // true for the next test.
        PlayerLoop.Quit();
        HotVersionData.UseUpdate = true;
        Console.SetOut(console);
        server.Stop();
        Directory.Delete(persistent, true);
        Directory.Delete(data, true);
    }
}
