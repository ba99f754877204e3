// The host's part of the example: plays Unity for the launcher. It builds the scene objects, adds
// the launcher's components, runs frames until the hall has loaded, then quits.
// Example PORT: the game-server stand-in listens on 127.0.0.1:PORT.
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public class ExampleHost
{
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8700;
		WaitForServer(port);
		LayerMask.names[8] = "GameUI";
		HotVersionData.UpdateUrl = "http://127.0.0.1:" + port + "/hot_ver.php?packetid={0}&hottype={1}&version={2}&math={3}";
		Global_Variable.links_list.HttpUrl = new string[] { "http://127.0.0.1:" + port + "/" };
		Console.WriteLine("host: data path " + HotVersionData.GameDataPath);

		VelnetraRes res = BuildScene();
		res.updateCheck += (gname, step) => Console.WriteLine("updateCheck " + gname + " step " + step);
		res.updateProgress += (gname, d, all) => Console.WriteLine("updateProgress " + gname + " " + d + "/" + all);
		bool hallLoaded = false;
		res.updateOver += (gname, type) =>
		{
			Console.WriteLine("updateOver " + gname + " " + type);
			hallLoaded = hallLoaded || gname == "hall";
		};

		Stopwatch time = Stopwatch.StartNew();
		int framesAfter = 0;
		while (framesAfter < 3 && time.Elapsed.TotalSeconds < 30)
		{
			PlayerLoop.RunFrame();
			framesAfter += hallLoaded ? 1 : 0;
			Thread.Sleep(10);
		}
		PlayerLoop.Quit();
		Console.WriteLine(hallLoaded ? "host: quit" : "host: the hall did not load in 30 s");
	}

	/// <summary>
	/// The scene that Unity would load: the UI root and the launcher's components.
	/// </summary>
	public static VelnetraRes BuildScene()
	{
		GameObject uiHall = new GameObject("UIHall");
		new GameObject("Camera").transform.parent = uiHall.transform;
		GameObject sdk = new GameObject("VelnetraSDK");
		sdk.AddComponent<HttpHelper>();
		sdk.AddComponent<MessageHelper>();
		sdk.AddComponent<VelnetraSDK>();
		return sdk.AddComponent<VelnetraRes>();
	}

	static void WaitForServer(int port)
	{
		for (int i = 0; i < 100; i++)
		{
			try
			{
				using (new TcpClient("127.0.0.1", port))
				{
					return;
				}
			}
			catch (SocketException)
			{
				Thread.Sleep(100);
			}
		}
	}
}
