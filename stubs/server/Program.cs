// The game-server stand-in as a console program: GameServer PORT DATA_FOLDER.
using System;
using System.Threading;

public class Program
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8700;
        string data = args.Length > 1 ? args[1] : "data";
        new StandInServer(port, data);
        Console.WriteLine("server: listening on http://127.0.0.1:" + port + "/, data folder " + data);
        Thread.Sleep(Timeout.Infinite);
    }
}
