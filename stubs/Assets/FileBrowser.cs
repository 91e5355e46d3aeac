// Stand-in for the PygmyMonkey FileBrowser asset: the native open/save file panels. Here the user is
// the player: a panel opened by the scripts stays open (IsOpen, OpenTitle) until the player answers it
// with Answer(path) or Cancel(); the answer is handed to the script's callback by Pump(), which the
// player calls once a frame, so the callback runs later on the main loop as with a real dialog.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace PygmyMonkey.FileBrowser
{
    public static class FileBrowser
    {
        sealed class Dialog
        {
            public string title, startPath, defaultName;
            public string[] extensions;
            public bool save;
            public Action<bool, string> onDone;
        }

        static readonly List<Dialog> open = new List<Dialog>();
        static readonly Queue<string> answers = new Queue<string>();   // null = cancel

        /// <summary>The scripts' open panel: onDone(canceled, path) once the user has chosen.</summary>
        public static void OpenFilePanel(string title, string startPath, string[] extensions, string buttonName, Action<bool, string> onDone)
            => open.Add(new Dialog { title = title, startPath = startPath, extensions = extensions, onDone = onDone });

        /// <summary>The scripts' save panel: onDone(canceled, path) once the user has chosen.</summary>
        public static void SaveFilePanel(string title, string message, string startPath, string defaultName, string[] extensions, string buttonName, Action<bool, string> onDone)
            => open.Add(new Dialog { title = title, startPath = startPath, defaultName = defaultName, extensions = extensions, save = true, onDone = onDone });

        // ---- the player's side ----
        /// <summary>A panel is waiting for the user.</summary>
        public static bool IsOpen => open.Count > 0;
        /// <summary>Title of the panel waiting for the user (null when none).</summary>
        public static string OpenTitle => open.Count > 0 ? open[0].title : null;

        /// <summary>Queue the user's choice for the next panel. A relative path is taken in the panel's start
        /// folder; for a save panel an empty path takes the panel's default name.</summary>
        public static void Answer(string path) => answers.Enqueue(path ?? "");
        /// <summary>Queue the user's cancel for the next panel.</summary>
        public static void Cancel() => answers.Enqueue(null);

        /// <summary>Called by the player once a frame: hands one queued answer to the oldest open panel.</summary>
        public static void Pump()
        {
            if (open.Count == 0 || answers.Count == 0) return;
            var d = open[0];
            open.RemoveAt(0);
            string answer = answers.Dequeue();
            string path = answer == null ? null : Resolve(d, answer);
            try { d.onDone?.Invoke(path == null, path); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static string Resolve(Dialog d, string answer)
        {
            if (answer.Length == 0)
            {
                if (!d.save || string.IsNullOrEmpty(d.defaultName)) return null;   // nothing chosen: canceled
                answer = d.defaultName;
            }
            string folder = string.IsNullOrEmpty(d.startPath) ? Directory.GetCurrentDirectory() : d.startPath;
            string path = Path.GetFullPath(Path.Combine(folder, answer));
            var exts = d.extensions?.Where(e => !string.IsNullOrEmpty(e)).ToArray();
            if (d.save && exts != null && exts.Length > 0 && Path.GetExtension(path).Length == 0)
                path += "." + exts[0].TrimStart('.');
            return path;
        }
    }
}
