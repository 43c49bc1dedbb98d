// Stand-in for the game's server: the console start (`dotnet run --project stubs/GameServer -- --port N [--data file] [--match-speed N]`).
using System;
using System.Threading;

static class Program
{
    public static void Main(string[] args)
    {
        int port = 9000;
        string dataFile = "stubs/GameServer/players.json";
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            if (args[i] == "--data") dataFile = args[i + 1];
            if (args[i] == "--match-speed") Match.Speed = int.Parse(args[i + 1]);
        }
        GameServer server = GameServer.Start(port, dataFile);
        Console.WriteLine("[GameServer] listening on 127.0.0.1:" + server.Port + ", players in " + dataFile);
        ManualResetEvent stop = new ManualResetEvent(false);
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
        stop.WaitOne();
        server.Stop();
    }
}
