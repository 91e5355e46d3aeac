// The start: does the Unity player's part. It registers the resources and the two scenes (built in
// code), loads the start menu, runs the frame loop and takes typed commands as the user's input,
// from standard input or from a command file (--commands FILE, or a file argument that is no save).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            string commandFile = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--commands" && i + 1 < args.Length) commandFile = args[++i];
                else if (!args[i].Contains(".efed") && File.Exists(args[i])) commandFile = args[i];
            }

            Catalogue.Register();
            EditorUI.RegisterPrefabs();
            SceneManager.RegisterScene("Startmenu", 0, StartMenu.Build);
            SceneManager.RegisterScene("Start", 1, EditorScene.Build);
            SceneManager.LoadNow("Startmenu");

            var commands = new Commands();
            // The start menu preloads the catalogue and then shows its start button.
            commands.RunUntil(() => GameObject.Find("StartButton") != null || SceneManager.GetActiveScene().name == "Start", 20f);
            Console.WriteLine(SceneManager.GetActiveScene().name == "Start" ? "editor ready" : "start menu ready");

            TextReader input = commandFile != null ? new StreamReader(commandFile) : Console.In;
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "" || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (line == "quit") break;
                try { commands.Run(line); }
                catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            }
            Console.Out.Flush();
            return 0;
        }
    }
}
