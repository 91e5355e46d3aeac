// Runs the program as its users do: the player (dotnet player.dll) in its own working directory with
// its own PlayerPrefs file, commands on standard input, everything it prints as the result.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Servers;

namespace Program.Tests
{
    public sealed class PlayerRun : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly string Dir = Directory.CreateTempSubdirectory("player-").FullName;
        public readonly Dictionary<string, string> Env = new Dictionary<string, string>();
        StandInServers servers;

        static string FindRoot()
        {
            var d = new DirectoryInfo(AppContext.BaseDirectory);
            while (!System.IO.File.Exists(Path.Combine(d.FullName, "Program.sln"))) d = d.Parent;
            return d.FullName;
        }
        static string PlayerDll()
        {
            string config = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name;
            return Path.Combine(Root, "player", "bin", config, "net10.0", "player.dll");
        }

        public string File(string name) => Path.Combine(Dir, name);

        /// <summary>Starts the stand-in servers on a free loopback port and points the player at them.</summary>
        public StandInServers Servers(string version = "1")
        {
            servers = new StandInServers();
            servers.Start(0, File("serverdata"), version);
            Env["UNITY_HOSTS"] = servers.HostsValue;
            return servers;
        }

        /// <summary>The editor, reached as a user does: the start button, then a few frames.</summary>
        public const string OpenEditor = "click StartButton\nwait 1\n";

        public const string Level = "UI/UI_Tools/UI_InventarMenu/UI_InventarLevel";

        /// <summary>Inserts an element as a user does: inventory (I), category, subtype and element rows
        /// by position, then a click on the floor at X, Z places it.</summary>
        public static string Insert(int category, int subtype, int element, float x, float z) =>
            $"key i\nclick {Level}1/Viewport/Content/#{category}\nclick {Level}2/Viewport/Content/#{subtype}\n" +
            $"click {Level}3/Viewport/Content/#{element}\npoint {x} 0 {z}\ndown 0\nup 0\nframes 3\n";

        /// <summary>The text printed by each `state` command, in order.</summary>
        public static string[] States(string output) =>
            output.Split("> state\n").Skip(1).Select(s => { int i = s.IndexOf("\n> "); return i < 0 ? s : s.Substring(0, i); }).ToArray();

        public string Run(string commands, params string[] args)
        {
            var psi = new ProcessStartInfo("dotnet") { WorkingDirectory = Dir, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            psi.ArgumentList.Add(PlayerDll());
            foreach (var a in args) psi.ArgumentList.Add(a);
            psi.Environment["UNITY_PLAYERPREFS"] = File("prefs.json");
            foreach (var e in Env) psi.Environment[e.Key] = e.Value;
            using var p = Process.Start(psi);
            var err = p.StandardError.ReadToEndAsync();
            p.StandardInput.Write(commands + "\nquit\n");
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            if (!p.WaitForExit(180000)) { p.Kill(true); throw new TimeoutException(output); }
            return output + err.Result;
        }

        public void Dispose()
        {
            servers?.Dispose();
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
