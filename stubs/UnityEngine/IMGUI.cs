// Stand-in for the immediate-mode GUI (GUILayout, GUIStyle): nothing is drawn; each OnGUI pass
// records the labels and fields in order, the player types into the n-th text field and presses a
// button by its label (answered in the next pass).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GUILayoutOption { }
    public class GUIStyle
    {
    }

    public static class GUILayout
    {
        static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
        static string clicked;
        static int field;
        static List<string> pass = new List<string>();
        /// <summary>What the last OnGUI pass showed: labels, fields ("[text]") and buttons ("<label>").</summary>
        public static IReadOnlyList<string> LastPass { get; private set; } = new List<string>();

        /// <summary>Stand-in: the user types TEXT into the n-th text field of the next pass (0 = first).</summary>
        public static void Type(int n, string text) => typed[n] = text;
        /// <summary>Stand-in: the user presses the button with this label in the next pass.</summary>
        public static void Click(string label) => clicked = label;

        internal static void RunPass(IList<MonoBehaviour> behaviours)
        {
            field = 0; pass = new List<string>();
            foreach (var mb in behaviours) if (!mb.destroyed && mb.isActiveAndEnabled) Engine.Call(mb, "OnGUI");
            if (pass.Count > 0 || behaviours.Count == 0) { typed.Clear(); clicked = null; }
            LastPass = pass;
        }

        public static void Label(string text, params GUILayoutOption[] o) => pass.Add(text);
        public static bool Button(string text, params GUILayoutOption[] o) => Button(text, null, o);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] o)
        {
            pass.Add("<" + text + ">");
            return clicked == text;
        }
        public static string TextField(string text, params GUILayoutOption[] o) => TextField(text, -1, null, o);
        public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] o)
        {
            int n = field++;
            if (typed.TryGetValue(n, out var t)) text = maxLength > 0 && t.Length > maxLength ? t.Substring(0, maxLength) : t;
            pass.Add("[" + text + "]");
            return text;
        }
        public static void Space(float px) { }
    }
}
