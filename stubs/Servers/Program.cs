// Stand-in for the web servers the scripts call (online saves, version file, material database):
// command-line entry point. Usage: Servers --port N --data DIR [--version V] [--salt S]
using System;
using System.Threading;

namespace Servers;
public static class Program
{
    public static int Main(string[] args)
    {
        int port = 0;
        string data = null, version = "1", salt = StandInServers.DefaultSalt;
        for (int i = 0; i + 1 < args.Length; i += 2)
            switch (args[i])
            {
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--data": data = args[i + 1]; break;
                case "--version": version = args[i + 1]; break;
                case "--salt": salt = args[i + 1]; break;
                default: data = null; i = args.Length; break;
            }
        if (data == null || args.Length % 2 != 0)
        { Console.Error.WriteLine("usage: Servers --port N --data DIR [--version V] [--salt S]"); return 2; }
        using var servers = new StandInServers();
        servers.Start(port, data, version, salt);
        Console.Out.WriteLine("UNITY_HOSTS=" + servers.HostsValue);
        Console.Out.Flush();
        if (Console.IsInputRedirected)   // stop when stdin closes or a line "quit" is read
            for (string line; (line = Console.In.ReadLine()) != null && !line.Trim().Equals("quit", StringComparison.OrdinalIgnoreCase);) { }
        else Thread.Sleep(Timeout.Infinite);   // interactive: run until killed
        return 0;
    }
}
