// Stand-in for the immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIContent, GUIUtility): nothing is
// drawn; each OnGUI pass records the labels and fields in order, the player types into the n-th text
// field and presses a button by its label (answered in the next pass).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GUILayoutOption { }
    public class GUIStyleState { public Color textColor = Color.black; public Texture2D background; }
    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { if (other != null) { fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap; fontStyle = other.fontStyle; richText = other.richText; normal = other.normal; } }
        public int fontSize;
        public TextAnchor alignment;
        public bool wordWrap, richText = true;
        public FontStyle fontStyle;
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
        public RectOffset padding = new RectOffset(), margin = new RectOffset();
        public static GUIStyle none => new GUIStyle();
    }
    public class GUIContent
    {
        public string text = ""; public Texture image; public string tooltip = "";
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
    }
    public sealed class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle(), textField = new GUIStyle(), window = new GUIStyle();
    }
    public static class GUIUtility
    {
        /// <summary>The clipboard (the player sets it).</summary>
        public static string systemCopyBuffer { get; set; } = "";
        public static int hotControl { get; set; }
        public static int keyboardControl { get; set; }
    }

    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }
        public static void Label(Rect r, string text) => GUILayout.Label(text);
        public static void Label(Rect r, string text, GUIStyle style) => GUILayout.Label(text);
        public static void Label(Rect r, GUIContent c) => GUILayout.Label(c.text);
        public static void Label(Rect r, GUIContent c, GUIStyle style) => GUILayout.Label(c.text);
        public static void Box(Rect r, string text) => GUILayout.Label(text);
        public static void Box(Rect r, string text, GUIStyle style) => GUILayout.Label(text);
        public static void Box(Rect r, GUIContent c) => GUILayout.Label(c.text);
        public static bool Button(Rect r, string text) => GUILayout.Button(text);
        public static bool Button(Rect r, string text, GUIStyle style) => GUILayout.Button(text);
        public static string TextField(Rect r, string text) => GUILayout.TextField(text);
        public static void DrawTexture(Rect r, Texture t) { }
        public static void DrawTexture(Rect r, Texture t, ScaleMode m) { }
    }
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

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

        public static GUILayoutOption Width(float w) => new GUILayoutOption();
        public static GUILayoutOption Height(float h) => new GUILayoutOption();
        public static GUILayoutOption MinWidth(float w) => new GUILayoutOption();
        public static GUILayoutOption MaxWidth(float w) => new GUILayoutOption();
        public static GUILayoutOption ExpandWidth(bool e) => new GUILayoutOption();
        public static void Label(string text, params GUILayoutOption[] o) => pass.Add(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] o) => pass.Add(text);
        public static void Label(Texture t, params GUILayoutOption[] o) { }
        public static void Box(string text, params GUILayoutOption[] o) => pass.Add(text);
        public static bool Button(string text, params GUILayoutOption[] o) => Button(text, null, o);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] o)
        {
            pass.Add("<" + text + ">");
            return clicked == text;
        }
        public static string TextField(string text, params GUILayoutOption[] o) => TextField(text, -1, null, o);
        public static string TextField(string text, int maxLength, params GUILayoutOption[] o) => TextField(text, maxLength, null, o);
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] o) => TextField(text, -1, style, o);
        public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] o)
        {
            int n = field++;
            if (typed.TryGetValue(n, out var t)) text = maxLength > 0 && t.Length > maxLength ? t.Substring(0, maxLength) : t;
            pass.Add("[" + text + "]");
            return text;
        }
        public static string PasswordField(string text, char mask, params GUILayoutOption[] o) => TextField(text, o);
        public static bool Toggle(bool value, string text, params GUILayoutOption[] o) { bool r = Button(text, o) ? !value : value; return r; }
        public static void Space(float px) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] o) { }
        public static void BeginHorizontal(GUIStyle s, params GUILayoutOption[] o) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] o) { }
        public static void BeginVertical(GUIStyle s, params GUILayoutOption[] o) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect r) { }
        public static void BeginArea(Rect r, GUIStyle s) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 p, params GUILayoutOption[] o) => p;
        public static void EndScrollView() { }
    }
}
