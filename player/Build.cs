// Helpers that build scene objects in code, as the Unity editor's scene files would hold them.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Static builders that return what they create, so calls can be nested. The GameObject
    /// overloads read parent.transform at once, so a null GameObject parent throws instead of
    /// giving a root object.
    /// </summary>
    public static class B
    {
        /// <summary>A plain object under PARENT (or a root), with the components named.</summary>
        public static GameObject Go(string name, Transform parent = null, params Type[] components)
        {
            var g = new GameObject(name, components);
            // With worldPositionStays false, the child keeps its local values (zero position, no
            // rotation, unit scale), so it sits at the parent's origin.
            if (parent != null) g.transform.SetParent(parent, false);
            return g;
        }
        /// <summary>A UI object (RectTransform) under PARENT.</summary>
        public static GameObject UI(string name, Transform parent, params Type[] components)
        {
            // The array is one slot longer so that RectTransform comes first; for example, {Image,
            // Button} becomes {RectTransform, Image, Button}.
            var types = new Type[components.Length + 1];
            types[0] = typeof(RectTransform);
            components.CopyTo(types, 1);
            var g = new GameObject(name, types);
            if (parent != null) g.transform.SetParent(parent, false);
            return g;
        }
        /// <summary>
        /// These overloads let GameObjects be passed where the main methods take Transforms.
        /// </summary>
        public static GameObject UI(string name, GameObject parent, params Type[] components) => UI(name, parent.transform, components);
        public static GameObject Go(string name, GameObject parent, params Type[] components) => Go(name, parent.transform, components);

        /// <summary>Places a UI object on the screen: X, Y of its lower left corner and its size, in pixels of the parent.</summary>
        public static GameObject Rect(this GameObject g, float x, float y, float w, float h)
        {
            // The cast needs an object built by UI(); on a plain Transform it throws
            // InvalidCastException.
            var rt = (RectTransform)g.transform;
            // With both anchors and the pivot at the parent's lower-left corner, anchoredPosition
            // is the object's own lower-left corner and sizeDelta is its real size. For example,
            // Rect(10, 20, 100, 30) spans x 10 to 110 and y 20 to 50.
            rt.anchorMin = rt.anchorMax = Vector2.zero; rt.pivot = Vector2.zero;
            rt.anchoredPosition = new Vector2(x, y); rt.sizeDelta = new Vector2(w, h);
            return g;
        }
        /// <summary>
        /// Returns the same object so this can be chained after Rect().
        /// </summary>
        public static GameObject Inactive(this GameObject g) { g.SetActive(false); return g; }

        public static Text Text(string name, GameObject parent, string text = "")
        {
            var t = UI(name, parent, typeof(Text)).GetComponent<Text>();
            t.text = text;
            // Labels ignore raycasts, so clicks reach the button, toggle or field beneath them.
            t.raycastTarget = false;
            return t;
        }
        public static Image Image(string name, GameObject parent)
        {
            var i = UI(name, parent, typeof(Image)).GetComponent<Image>();
            return i;
        }
        /// <summary>A button (Image + Button + child 0 Text) that calls ONCLICK.</summary>
        public static Button Button(string name, GameObject parent, Action onClick = null, string label = "")
        {
            var g = UI(name, parent, typeof(Image), typeof(Button));
            var b = g.GetComponent<Button>();
            // The button has no children yet, so this label becomes its child 0.
            Text("Text", g, label);
            if (onClick != null) b.onClick.AddListener(new UnityAction(onClick));
            return b;
        }
        public static Toggle Toggle(string name, GameObject parent, bool isOn = false, Action<bool> onChange = null, string label = "")
        {
            var g = UI(name, parent, typeof(Image), typeof(Toggle));
            var t = g.GetComponent<Toggle>();
            Text("Label", g, label);
            // The start state is set without notify, before any listener is added, so building the
            // toggle reports no change.
            t.SetIsOnWithoutNotify(isOn);
            if (onChange != null) t.onValueChanged.AddListener(new UnityAction<bool>(onChange));
            return t;
        }
        public static Slider Slider(string name, GameObject parent, float min, float max, float value, Action<float> onChange = null)
        {
            var g = UI(name, parent, typeof(Slider));
            var s = g.GetComponent<Slider>();
            // The range is set before the value so the value is clamped to the new range. With min
            // 0, max 10 and value 5, the value stays 5; set first, it would be clamped to the old
            // maximum.
            s.minValue = min; s.maxValue = max; s.SetValueWithoutNotify(value);
            if (onChange != null) s.onValueChanged.AddListener(new UnityAction<float>(onChange));
            return s;
        }
        public static InputField Input(string name, GameObject parent, string text = "")
        {
            var g = UI(name, parent, typeof(Image), typeof(InputField));
            var f = g.GetComponent<InputField>();
            // The field shows its text through this child Text, so it is linked before the text is
            // filled in without events.
            f.textComponent = Text("Text", g);
            f.SetTextWithoutNotify(text);
            return f;
        }
        public static Dropdown Dropdown(string name, GameObject parent, string[] options, Action<int> onChange = null)
        {
            var g = UI(name, parent, typeof(Image), typeof(Dropdown));
            var d = g.GetComponent<Dropdown>();
            d.captionText = Text("Label", g);
            // The options are copied into a new list, so later changes to the array don't reach
            // the dropdown.
            d.AddOptions(new System.Collections.Generic.List<string>(options));
            if (onChange != null) d.onValueChanged.AddListener(new UnityAction<int>(onChange));
            return d;
        }
        /// <summary>A ScrollRect with Viewport/Content (child 0 / child 0), the content holding a GridLayoutGroup.</summary>
        public static GameObject Scroll(string name, GameObject parent, out GameObject content)
        {
            var g = UI(name, parent, typeof(Image), typeof(ScrollRect));
            var vp = UI("Viewport", g, typeof(Image));
            content = UI("Content", vp, typeof(GridLayoutGroup));
            // Only the content rect is assigned here. Callers add items to content, which comes
            // back through the out parameter and is laid out by its GridLayoutGroup.
            g.GetComponent<ScrollRect>().content = (RectTransform)content.transform;
            return g;
        }

        /// <summary>A material of SHADER with a colour (and a texture).</summary>
        public static Material Mat(string name, string shader = "Standard", Color? color = null, Texture2D tex = null)
        {
            // If Shader.Find returns null, Shader.Named is tried with the same name.
            var m = new Material(Shader.Find(shader) ?? Shader.Named(shader)) { name = name };
            // A missing colour defaults to white.
            m.color = color ?? UnityEngine.Color.white;
            if (tex != null) m.mainTexture = tex;
            return m;
        }
        /// <summary>A blank placeholder texture of one colour.</summary>
        public static Texture2D Tex(string name, Color color, int w = 8, int h = 8)
        {
            var t = new Texture2D(w, h) { name = name };
            // One entry per pixel: the default 8 x 8 gives 64.
            var px = new Color[w * h];
            for (int i = 0; i < px.Length; i++) px[i] = color;
            t.SetPixels(px);
            return t;
        }
        public static Sprite Sprite(string name, Color color)
        {
            // The 8 x 8 rect matches Tex's default size, so the sprite covers the whole texture
            // with its pivot at the centre.
            var s = UnityEngine.Sprite.Create(Tex(name, color), new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
        /// <summary>A box-shaped part: MeshFilter (unit cube), MeshRenderer with MATERIAL.</summary>
        public static GameObject Box(string name, Transform parent, Vector3 localPos, Vector3 size, Material material)
        {
            var g = Go(name, parent, typeof(MeshFilter), typeof(MeshRenderer));
            // The mesh is a unit cube centred on the origin, so localScale alone gives the part
            // its size. For example, size (1, 2.5, 0.06) gives a box of 1 x 2.5 x 0.06 centred on
            // localPos.
            g.GetComponent<MeshFilter>().sharedMesh = Catalogue.BoxMesh(Vector3.one);
            g.GetComponent<MeshRenderer>().sharedMaterial = material;
            g.transform.localPosition = localPos;
            g.transform.localScale = size;
            return g;
        }
    }
}
