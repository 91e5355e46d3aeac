// The typed commands (the user's input) and the `state` report (what the user sees).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using PygmyMonkey.FileBrowser;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Most commands end with Step, so the game sees the input in a frame before the next line is
    /// read. "state" and "show" only print. "frames" and "wait" step as often as their argument
    /// asks, which can be not at all.
    /// </summary>
    public sealed class Commands
    {
        /// <summary>
        /// Invariant culture for every number parsed or printed here, so "0.5" means one half and
        /// output uses a dot whatever the machine's locale.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>One frame: the file dialog gets its answer, the engine runs, web requests get real time.</summary>
        public void Step()
        {
            // The dialog is pumped before the engine frame, so an answer given by "file" or
            // "cancel" is in place for the scripts that run in that same frame.
            FileBrowser.Pump();
            Engine.Frame();
            // The 2 ms sleep happens only while Engine.Busy, giving web requests under way real
            // time between frames; idle frames run back to back.
            if (Engine.Busy) Thread.Sleep(2);
        }

        /// <summary>
        /// Steps until done() returns true, the given seconds of game time have passed, or the game
        /// asks to quit. done() is tested before every frame, so if it already holds no frame runs.
        /// Starting at Time.time 10 with seconds 2, the loop stops by game time 12.
        /// </summary>
        public void RunUntil(Func<bool> done, float seconds)
        {
            float end = Time.time + seconds;
            while (!done() && Time.time < end && !Engine.QuitRequested) Step();
        }

        /// <summary>
        /// Splits the line at its first space: cmd is the word before it and rest the trimmed
        /// remainder (empty when there is no space). a holds the words of rest with repeated spaces
        /// dropped, so "mouse 100  200" gives cmd "mouse", rest "100  200" and a ["100", "200"].
        /// Commands that take names or free text read rest whole, so spaces inside it survive. An
        /// unknown word throws ArgumentException; too few arguments throw from parsing or indexing.
        /// </summary>
        public void Run(string line)
        {
            var parts = line.Split(' ', 2);
            string cmd = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : "";
            string[] a = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (cmd)
            {
                case "click": Click(Resolve(rest)); Step(); break;
                case "set": Set(rest); Step(); break;
                case "key":
                    // Every key name is resolved before any key is pressed, so an unknown name
                    // throws with nothing held down. All keys go down in one frame and come up
                    // together in the next, so "key ctrl z" is a chord: Ctrl is held while Z is
                    // pressed.
                    var keys = a.Select(Key).ToList();
                    foreach (var k in keys) Input.PressKey(k);
                    Step();
                    foreach (var k in keys) Input.ReleaseKey(k);
                    Step();
                    break;
                // hold and release press or lift a single key and leave it that way across later
                // commands, for keys held over several frames.
                case "hold": Input.PressKey(Key(rest)); Step(); break;
                case "release": Input.ReleaseKey(Key(rest)); Step(); break;
                // Puts the pointer at screen pixels, x then y, with z 0.
                case "mouse": Input.SetMousePosition(new Vector3(F(a[0]), F(a[1]), 0)); Step(); break;
                case "point":
                    // Projects a world point (x y z) through the main camera and puts the pointer
                    // there, dropping the depth; throws when no camera is tagged main.
                    var cam = Camera.main ?? throw new InvalidOperationException("no camera");
                    var sp = cam.WorldToScreenPoint(new Vector3(F(a[0]), F(a[1]), F(a[2])));
                    Input.SetMousePosition(new Vector3(sp.x, sp.y, 0));
                    Step();
                    break;
                // The button is left, right, middle or a number added to Mouse0: "down right"
                // presses Mouse1 and "down 3" presses Mouse3. It stays down until "up" names the
                // same button.
                case "down": Input.PressKey(KeyCode.Mouse0 + Button(rest)); Step(); break;
                case "up": Input.ReleaseKey(KeyCode.Mouse0 + Button(rest)); Step(); break;
                // Sets the scroll wheel axis to the one signed number given.
                case "scroll": Input.SetAxis("Mouse ScrollWheel", F(rest)); Step(); break;
                // Steps the given count of frames; zero or a negative count steps none.
                case "frames": for (int i = int.Parse(rest, Inv); i > 0; i--) Step(); break;
                case "wait":   // SECONDS of game time; a web request under way holds it on till SECONDS after its answer (30 s at most)
                    // span is game seconds, and end and until start equal. Each frame in which
                    // Engine.Busy is set moves until to span after that frame. The loop keeps
                    // going past end while game time is below until and the wall clock is under
                    // settle, 30 s after the command began. "wait 1" at game time 5 with a request
                    // busy until 5.8 runs to about 6.8; with no request it stops at 6, and "wait
                    // 0" runs no frame.
                    float span = F(rest), end = Time.time + span, until = end;
                    var settle = DateTime.UtcNow.AddSeconds(30);
                    while (Time.time < end || (Time.time < until && DateTime.UtcNow < settle)) { Step(); if (Engine.Busy) until = Time.time + span; }
                    break;
                // Answers the open file dialog with the path made absolute against the process's
                // working directory.
                case "file": FileBrowser.Answer(Path.GetFullPath(rest)); Step(); break;
                case "cancel": FileBrowser.Cancel(); Step(); break;
                // The first word is a control number, and the text is everything after that word
                // and one space, inner spaces kept. "gui 2 hello world" types "hello world" into
                // control 2; "gui 2" types the empty string.
                case "gui": GUILayout.Type(int.Parse(a[0], Inv), rest.Length > a[0].Length ? rest.Substring(a[0].Length + 1) : ""); Step(); break;
                case "guiclick": GUILayout.Click(rest); Step(); break;
                case "send":
                    // send takes an object path, a method name and an optional argument that is
                    // the rest of the line with its spaces; with no argument, null is passed. With
                    // DontRequireReceiver, an object with no such method is not an error.
                    var sa = rest.Split(' ', 3);
                    Resolve(sa[0]).SendMessage(sa[1], sa.Length > 2 ? sa[2] : null, SendMessageOptions.DontRequireReceiver);
                    Step();
                    break;
                // state and show print without stepping, so reading them does not advance the
                // game.
                case "state": Console.Write(State()); break;
                case "show": Console.WriteLine(Show.Describe(Resolve(rest))); break;
                default: throw new ArgumentException("unknown command " + cmd);
            }
        }

        /// <summary>
        /// Parses with the invariant culture; text that is not a number throws FormatException.
        /// </summary>
        static float F(string s) => float.Parse(s, Inv);
        /// <summary>
        /// left 0, right 1, middle 2; any other text must be an integer index.
        /// </summary>
        static int Button(string s) => s == "left" ? 0 : s == "right" ? 1 : s == "middle" ? 2 : int.Parse(s, Inv);

        /// <summary>
        /// Maps a name to a KeyCode: the six aliases come first, in any letter case. A single digit
        /// means the top-row digit key, so "5" gives Alpha5, not a keypad key. Anything else is
        /// matched as a KeyCode name ignoring case, so "f1" gives F1; a name that matches nothing
        /// throws ArgumentException.
        /// </summary>
        public static KeyCode Key(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "ctrl": return KeyCode.LeftControl;
                case "shift": return KeyCode.LeftShift;
                case "alt": return KeyCode.LeftAlt;
                case "enter": return KeyCode.Return;
                case "esc": return KeyCode.Escape;
                case "del": return KeyCode.Delete;
            }
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            if (Enum.TryParse(name, true, out KeyCode k)) return k;
            throw new ArgumentException("unknown key " + name);
        }

        /// <summary>An object by its path from a root ("UI/UI_Tools/UI_Save", "#n" picks child n), else by its name.</summary>
        public static GameObject Resolve(string path)
        {
            // Tries each root object named like the first segment, in turn, walking the later
            // segments. A "#n" segment takes child n only when n is below the child count; any
            // other segment is looked up by name among the children. The first root whose whole
            // walk succeeds wins, so roots sharing a name are all tried. "UI/#3" gives the fourth
            // child of root "UI".
            var parts = path.Split('/');
            foreach (var root in Engine.SceneObjects(true).Where(g => g.transform.parent == null && g.name == parts[0]))
            {
                Transform t = root.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                    t = parts[i].StartsWith("#") ? (int.Parse(parts[i].Substring(1)) < t.childCount ? t.GetChild(int.Parse(parts[i].Substring(1))) : null) : t.Find(parts[i]);
                if (t != null) return t.gameObject;
            }
            // The fallback compares the whole text, so a slash path whose walk failed only matches
            // an object literally named with slashes. Active objects come before inactive ones,
            // and no match throws ArgumentException.
            var named = Engine.SceneObjects(true).Where(g => g.name == path).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
            return named ?? throw new ArgumentException("no object " + path);
        }

        /// <summary>
        /// Refuses an object that is inactive in the hierarchy and selects it in the current
        /// EventSystem if there is one. It refuses a Button that is not interactable, then calls
        /// every IPointerClickHandler on the object itself, not its parents or children, at the
        /// pointer's current position. Clicking a button's label child therefore throws "is not
        /// clickable"; Selectables other than Button are not tested for interactable.
        /// </summary>
        static void Click(GameObject g)
        {
            if (!g.activeInHierarchy) throw new InvalidOperationException(g.name + " is not visible");
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(g);
            var b = g.GetComponent<UnityEngine.UI.Button>();
            if (b != null && !b.IsInteractable()) throw new InvalidOperationException(g.name + " is not interactable");
            var handlers = g.GetComponents<IPointerClickHandler>();
            if (handlers.Length == 0) throw new InvalidOperationException(g.name + " is not clickable");
            foreach (var h in handlers) h.OnPointerClick(new PointerEventData(EventSystem.current) { position = Input.mousePosition });
        }

        /// <summary>
        /// The first word names the object, and the rest is the value, spaces kept and possibly
        /// empty. The first of these components found takes the value, in this order: Slider,
        /// InputField, Toggle, Dropdown, ColorPicker. With none of them, it throws "takes no
        /// value".
        /// </summary>
        static void Set(string rest)
        {
            int sp = rest.IndexOf(' ');
            var g = Resolve(sp < 0 ? rest : rest.Substring(0, sp));
            string v = sp < 0 ? "" : rest.Substring(sp + 1);
            if (!g.activeInHierarchy) throw new InvalidOperationException(g.name + " is not visible");
            var slider = g.GetComponent<Slider>();
            if (slider != null) { slider.value = F(v); return; }
            var field = g.GetComponent<InputField>();
            if (field != null) { field.ActivateInputField(); field.text = v; return; }
            var toggle = g.GetComponent<Toggle>();
            // On only for "1", "true" or "on" in any letter case; any other value, the empty one
            // included, turns it off.
            if (toggle != null) { toggle.isOn = v == "1" || v.ToLowerInvariant() == "true" || v.ToLowerInvariant() == "on"; return; }
            var dropdown = g.GetComponent<Dropdown>();
            if (dropdown != null)
            {
                // An option whose text equals the value wins, and only otherwise is the value read
                // as an index. A dropdown with an option labelled "2" therefore selects that
                // option for "2", not index 2.
                int idx = dropdown.options.FindIndex(o => o.text == v);
                dropdown.value = idx >= 0 ? idx : int.Parse(v, Inv);
                return;
            }
            var picker = g.GetComponent<ColorPicker>();
            if (picker != null) { picker.CurrentColor = ParseColor(v); return; }
            throw new InvalidOperationException(g.name + " takes no value");
        }

        /// <summary>
        /// Tries HTML colour syntax first, such as "#FF8000". Otherwise it reads comma-separated
        /// floats in 0..1: "1,0.5,0" is opaque orange, and a fourth number sets alpha, which
        /// defaults to 1. Fewer than three numbers throw.
        /// </summary>
        static Color ParseColor(string v)
        {
            if (ColorUtility.TryParseHtmlString(v, out var c)) return c;
            var n = v.Split(',').Select(F).ToArray();
            return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
        }

        /// <summary>
        /// Up to three decimals with trailing zeros dropped: (1.5, 0, -2.25) prints as "(1.5, 0,
        /// -2.25)".
        /// </summary>
        static string V(Vector3 v) => string.Format(Inv, "({0:0.###}, {1:0.###}, {2:0.###})", v.x, v.y, v.z);

        /// <summary>What the user sees: placed elements, view, menus, messages, selection, console.</summary>
        public static string State()
        {
            // The scene name always comes first, then either the start menu, the editor world or
            // neither. The dialog, cursor and gui lines close the report in every scene.
            var sb = new StringBuilder();
            var scene = SceneManager.GetActiveScene();
            sb.AppendLine("scene: " + scene.name);
            // On the start menu, each child of StartCanvas that is itself active is listed with
            // its label text.
            if (scene.name == "Startmenu")
            {
                var canvas = GameObject.Find("StartCanvas");
                if (canvas != null)
                    foreach (Transform c in canvas.transform)
                        if (c.gameObject.activeSelf) sb.AppendLine("  shown: " + c.name + Label(c.gameObject));
            }
            else if (Global.worldObj != null)
            {
                // currentCam is clamped to 0..2 and names the view. The order matches the mode
                // numbers the view buttons pass: 0 orbit, 1 top view, 2 first person.
                sb.AppendLine("view: " + new[] { "orbit", "top view", "first person" }[Mathf.Clamp(ControllerHandler.currentCam, 0, 2)]);
                var cm = Camera.main;
                // One line: camera pose, orthographic size or field of view, and the fade
                // overlay's alpha ("off" when it has none or it is disabled). Then come the floor
                // colour from the world object's MeshRenderer and the names of those of the three
                // lights that exist and are active.
                if (cm != null) sb.AppendLine("camera: " + cm.name + " pos " + V(cm.transform.position) + " rot " + V(cm.transform.eulerAngles)
                    + (cm.orthographic ? " size " + cm.orthographicSize.ToString("0.###", Inv) : " fov " + cm.fieldOfView.ToString("0.###", Inv))
                    + " | fade " + (FadeScreenInOut.GuiFadeTexture != null && FadeScreenInOut.GuiFadeTexture.enabled ? FadeScreenInOut.GuiFadeTexture.color.a.ToString("0.##", Inv) : "off")
                    + " | floor #" + ColorUtility.ToHtmlStringRGB(Global.worldObj.GetComponent<MeshRenderer>().sharedMaterial.color)
                    + " | lights " + string.Join(" ", new[] { Global.spotLight, Global.topViewLight, Global.terrainLight }.Where(l => l != null && l.gameObject.activeInHierarchy).Select(l => l.name)));
                if (Global.gridController != null) sb.AppendLine("booth: " + Global.gridController.gridX + " x " + Global.gridController.gridZ);
                // Placed elements are objects tagged "Prefab" that carry a Manipulate; tagged
                // objects without one are left out, and FindGameObjectsWithTag finds only active
                // objects.
                var placed = GameObject.FindGameObjectsWithTag("Prefab").Where(g => g.GetComponent<Manipulate>() != null).ToList();
                sb.AppendLine("elements: " + placed.Count);
                foreach (var g in placed)
                {
                    var m = g.GetComponent<Manipulate>();
                    sb.AppendLine("  " + g.name + " | " + m.system + "/" + m.subSystem + " | " + m.systemTitle + " | " + m.systemSize
                        + " | pos " + V(g.transform.position) + " rot " + V(g.transform.eulerAngles) + " scale " + V(g.transform.localScale));
                    if (m.Monitor != null) sb.AppendLine("    monitor scale " + V(m.Monitor.transform.localScale));
                    foreach (var part in m.highlights.Where(p => p != null))
                    {
                        var r = part.GetComponent<Renderer>();
                        if (r == null) continue;
                        // For each highlighted part with a renderer, every non-null shared
                        // material prints as RGBA hex. Its texture name is added when it has one,
                        // and its _Metallic value as "flash" only when above zero.
                        var mats = r.sharedMaterials.Where(x => x != null).Select(x => "#" + ColorUtility.ToHtmlStringRGBA(x.color) + (x.mainTexture != null ? " tex " + x.mainTexture.name : "") + (x.GetFloat("_Metallic") > 0 ? " flash " + x.GetFloat("_Metallic").ToString("0.##", Inv) : ""));
                        sb.AppendLine("    part " + part.name + ": " + string.Join(", ", mats));
                    }
                }
                if (Global.pocket2 != null) sb.AppendLine("selected: " + (Global.pocket2.selectedObject != null ? Global.pocket2.selectedObject.name : "-"));
                if (Global.selectionManager != null && Global.selectionManager.selectedObjects.Count > 0)
                    sb.AppendLine("multi-selection: " + string.Join(", ", Global.selectionManager.selectedObjects.Where(o => o != null).Select(o => o.name)));
                var ui = GameObject.Find("UI");
                if (ui != null)
                {
                    foreach (Transform group in ui.transform)
                    {
                        // For each direct child of UI, the names of its own active children are
                        // listed, but only when the group itself is active and at least one child
                        // is open.
                        var open = group.Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => c.name).ToList();
                        if (group.gameObject.activeSelf && open.Count > 0) sb.AppendLine(group.name + ": " + string.Join(", ", open));
                    }
                }
                // Each open inventory level prints the text of child 1 of every row found under
                // its child 0/child 0.
                foreach (var panel in new[] { EditorRefs.lvlPanel1, EditorRefs.lvlPanel2, EditorRefs.lvlPanel3 })
                    if (panel != null && panel.activeInHierarchy)
                        sb.AppendLine("inventory " + panel.name + ": " + string.Join(", ", panel.transform.GetChild(0).GetChild(0).Cast<Transform>().Select(r => r.GetChild(1).GetComponent<Text>().text)));
                // the rows of the edit list (R/5) and of the quick-insert search
                foreach (var rows in Engine.SceneObjects(false).Where(g => g.name == "UI_Edit_Item(Clone)" && g.activeInHierarchy).GroupBy(g => g.transform.parent.name))
                    sb.AppendLine("rows " + rows.Key + ": " + string.Join(", ", rows.Select(r => r.transform.GetChild(0).GetComponent<Text>().text)));
                // The header line appears only when the title text is not empty.
                var header = RendaVex.UIHandler.ui_headerTitle != null ? RendaVex.UIHandler.ui_headerTitle.GetComponent<Text>() : null;
                if (header != null && header.text != "") sb.AppendLine("header: " + header.text + " | " + RendaVex.UIHandler.ui_headerDescription.GetComponent<Text>()?.text);
                // Console newlines become " / " so the whole console fits on one report line.
                if (RendaVex.UIHandler.ui_consoleTextComponent != null) sb.AppendLine("console: " + RendaVex.UIHandler.ui_consoleTextComponent.text.Replace("\n", " / "));
            }
            if (FileBrowser.IsOpen) sb.AppendLine("file dialog: " + FileBrowser.OpenTitle);
            // An empty Cursor.current means no special cursor, and no line is written.
            if (Cursor.current != "") sb.AppendLine("cursor: " + Cursor.current);
            if (GUILayout.LastPass.Count > 0) sb.AppendLine("gui: " + string.Join(" ", GUILayout.LastPass));
            return sb.ToString();
        }

        static string Label(GameObject g)
        {
            // Uses the object's own Text, else one among its children. An empty text gives
            // nothing; otherwise the text comes back quoted, with a leading space.
            var t = g.GetComponent<Text>() ?? g.GetComponentInChildren<Text>();
            return t != null && t.text != "" ? " \"" + t.text + "\"" : "";
        }
    }
}
