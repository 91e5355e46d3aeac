// Stand-in for UnityEngine.Input (and KeyCode, Cursor, Screen): the state of keys, mouse buttons,
// mouse position and axes, set from outside (the player) for each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> oneFrameAxes = new HashSet<string>();
        static Vector3 mousePos = new Vector3(960, 540, 0), lastMousePos = new Vector3(960, 540, 0);
        public static string inputString { get; private set; } = "";
        public static Vector3 mousePosition => mousePos;
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetMouseButton(int b) => held.Contains(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => down.Contains(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => up.Contains(KeyCode.Mouse0 + b);
        /// <summary>
        /// Only these five button names are mapped, and any other name becomes KeyCode.None, so
        /// GetButtonDown returns false. Unity throws an ArgumentException for a button that is not
        /// set up in the Input Manager.
        /// </summary>
        static KeyCode Button(string name) => name == "Jump" ? KeyCode.Space : name == "Fire1" ? KeyCode.Mouse0 : name == "Fire2" ? KeyCode.Mouse1 : name == "Submit" ? KeyCode.Return : name == "Cancel" ? KeyCode.Escape : KeyCode.None;
        public static bool GetButtonDown(string name) => GetKeyDown(Button(name));
        /// <summary>
        /// No smoothing is applied in this stub, so a held key gives the full ±1 at once. Unity's
        /// GetAxis eases keyboard axes in and out using their gravity and sensitivity.
        /// </summary>
        public static float GetAxis(string name) => GetAxisRaw(name);
        public static float GetAxisRaw(string name)
        {
            if (axes.TryGetValue(name, out float v)) return v;
            switch (name)
            {
                case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
                case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
                case "Mouse X": return (mousePos.x - lastMousePos.x) * 0.1f;
                case "Mouse Y": return (mousePos.y - lastMousePos.y) * 0.1f;
                // An unknown axis name gives 0 in this stub. Unity throws an ArgumentException for
                // an axis that is not set up.
                default: return 0f;
            }
        }

        // ---- stand-in: set by the player ----
        public static void PressKey(KeyCode k) { if (held.Add(k)) down.Add(k); Type(k); }
        public static void ReleaseKey(KeyCode k) { if (held.Remove(k)) up.Add(k); }
        public static void SetMousePosition(Vector3 p) { mousePos = p; }
        public static void SetAxis(string name, float value, bool oneFrame = true) { axes[name] = value; if (oneFrame) oneFrameAxes.Add(name); else oneFrameAxes.Remove(name); }
        static void Type(KeyCode k)
        {
            if (k >= KeyCode.A && k <= KeyCode.Z) inputString += (char)('a' + (k - KeyCode.A));
            else if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) inputString += (char)('0' + (k - KeyCode.Alpha0));
            else if (k == KeyCode.Return) inputString += "\n";
            else if (k == KeyCode.Backspace) inputString += "\b";
            else if (k == KeyCode.Space) inputString += " ";
        }
        /// <summary>Called at the end of each frame: the key and button edges and one-frame axes end.</summary>
        public static void EndFrame()
        {
            down.Clear(); up.Clear(); inputString = "";
            foreach (var a in oneFrameAxes) axes.Remove(a);
            oneFrameAxes.Clear();
            lastMousePos = mousePos;
        }
    }

    public enum CursorMode { Auto = 0 }
    public static class Cursor
    {
        /// <summary>Stand-in: the name of the texture last set (the player shows it).</summary>
        public static string current { get; private set; } = "";
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { current = texture == null ? "" : texture.name; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Comma = 44, Period = 46,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Backslash = 92,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278,
        PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        RightShift = 303, LeftShift = 304,
        RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }
}
