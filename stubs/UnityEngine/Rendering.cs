// Stand-in for Unity's rendering data (no renderer): Shader, Material, Texture/Texture2D (pixels,
// PNG/JPG through StbImageSharp and StbImageWriteSharp), Sprite, Mesh, MeshFilter, Renderer with
// Unity's material instance rules, Light, Camera (projection maths), AudioListener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
        internal readonly HashSet<string> properties;
        Shader(string name, params string[] props) { this.name = name; properties = new HashSet<string>(props); }
        static Shader()
        {
            string[] std = { "_Color", "_MainTex", "_Metallic", "_Glossiness", "_EmissionColor", "_EmissionMap", "_BumpMap", "_Mode", "_Cutoff" };
            Add(new Shader("Standard", std));
            string[] rot = std.Concat(new[] { "_isRotat", "_EmissionLM", "_DynamicEmissionLM", "_Illum" }).ToArray();
            Add(new Shader("Custom/RotateTexture", rot));
            Add(new Shader("Custom/RotateTexture2Sided", rot));
            Add(new Shader("Transparent/Reflective Specular", "_Color", "_SpecColor", "_Shininess", "_ReflectColor", "_MainTex", "_Cube"));
        }
        static void Add(Shader s) => known[s.name] = s;
        /// <summary>Stand-in: a shader only compared by name (a material asset's own shader).</summary>
        public static Shader Named(string name) => known.TryGetValue(name, out var s) ? s : new Shader(name, "_Color", "_MainTex");
        /// <summary>
        /// Only the four shaders registered above can be found here; any other name gives null,
        /// where Unity finds any shader that is in the build.
        /// </summary>
        public static Shader Find(string name) => known.TryGetValue(name, out var s) ? s : null;
    }

    public class Material : Object
    {
        Shader sh;
        internal Dictionary<string, float> floats = new Dictionary<string, float>();
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        internal Dictionary<string, Vector4> st = new Dictionary<string, Vector4>();
        internal HashSet<string> keywords = new HashSet<string>();
        public int renderQueue { get; set; } = 2000;
        public Material(Shader shader) { sh = shader ?? Shader.Find("Standard"); name = ""; }
        public Material(Material source) { CopyFrom(source); name = source.name; }
        void CopyFrom(Material s)
        {
            sh = s.sh;
            floats = new Dictionary<string, float>(s.floats);
            colors = new Dictionary<string, Color>(s.colors);
            textures = new Dictionary<string, Texture>(s.textures);
            st = new Dictionary<string, Vector4>(s.st);
            keywords = new HashSet<string>(s.keywords);
            renderQueue = s.renderQueue;
        }
        internal override Object CloneAsset() { var m = new Material(this); return m; }

        public Shader shader { get => sh; set => sh = value; }
        /// <summary>
        /// HasProperty is also true here for any name set through SetFloat, SetInt, SetColor or
        /// SetTexture, even if the shader lacks that property; Unity checks only the shader's
        /// properties.
        /// </summary>
        public bool HasProperty(string n) => sh.properties.Contains(n) || floats.ContainsKey(n) || colors.ContainsKey(n) || textures.ContainsKey(n);
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public float GetFloat(string n) => floats.TryGetValue(n, out var f) ? f : 0f;
        public void SetFloat(string n, float v) => floats[n] = v;
        public int GetInt(string n) => (int)GetFloat(n);
        public void SetInt(string n, int v) => floats[n] = v;
        public Color GetColor(string n) => colors.TryGetValue(n, out var c) ? c : Color.white;
        public void SetColor(string n, Color c) => colors[n] = c;
        public Texture GetTexture(string n) => textures.TryGetValue(n, out var t) ? t : null;
        public void SetTexture(string n, Texture t) => textures[n] = t;
        public Vector2 GetTextureScale(string n) => st.TryGetValue(n, out var v) ? new Vector2(v.x, v.y) : Vector2.one;
        public Vector2 GetTextureOffset(string n) => st.TryGetValue(n, out var v) ? new Vector2(v.z, v.w) : Vector2.zero;
        public void SetTextureScale(string n, Vector2 s) { var o = GetTextureOffset(n); st[n] = new Vector4(s.x, s.y, o.x, o.y); }
        public void SetTextureOffset(string n, Vector2 o) { var s = GetTextureScale(n); st[n] = new Vector4(s.x, s.y, o.x, o.y); }
        public void EnableKeyword(string k) => keywords.Add(k);
        public void DisableKeyword(string k) => keywords.Remove(k);
    }

    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        // Rows run bottom to top, as in Unity.
        Color[] pixels;
        int w, h;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { w = width; h = height; pixels = Enumerable.Repeat(new Color(1, 1, 1, 1), w * h).ToArray(); }
        internal override Object CloneAsset() { var t = (Texture2D)base.CloneAsset(); t.pixels = (Color[])pixels.Clone(); return t; }
        public override int width { get => w; set { } }
        public override int height { get => h; set { } }
        public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, h - 1) * w + Math.Clamp(x, 0, w - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        /// <summary>
        /// The mip level is ignored, so every level returns the full-size pixels; in Unity a level
        /// above zero returns that smaller mip.
        /// </summary>
        public Color[] GetPixels(int miplevel) => GetPixels();
        public Color[] GetPixels(int x, int y, int bw, int bh)
        {
            var r = new Color[bw * bh];
            for (int j = 0; j < bh; j++) for (int i = 0; i < bw; i++) r[j * bw + i] = GetPixel(x + i, y + j);
            return r;
        }
        public void SetPixels(Color[] c) { if (c.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height"); pixels = (Color[])c.Clone(); }
        /// <summary>
        /// Apply does nothing here, because pixels are read straight from the array; in Unity it
        /// uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        internal bool Load(byte[] data)
        {
            ImageResult img;
            try { img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            if (img == null) return false;
            w = img.Width; h = img.Height;
            pixels = new Color[w * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int s = ((h - 1 - y) * w + x) * 4;
                    pixels[y * w + x] = new Color32(img.Data[s], img.Data[s + 1], img.Data[s + 2], img.Data[s + 3]);
                }
            return true;
        }
        byte[] Rgba()
        {
            var d = new byte[w * h * 4];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    Color32 c = pixels[y * w + x];
                    int s = ((h - 1 - y) * w + x) * 4;
                    d[s] = c.r; d[s + 1] = c.g; d[s + 2] = c.b; d[s + 3] = c.a;
                }
            return d;
        }
        public byte[] EncodeToPNG()
        {
            using var ms = new MemoryStream();
            new ImageWriter().WritePng(Rgba(), w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }
        public bool LoadImage(byte[] data) => Load(data);
    }

    public static class ImageConversion
    {
        public static bool LoadImage(Texture2D tex, byte[] data) => tex.Load(data);
    }

    public sealed class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        /// <summary>
        /// The sprite made here keeps only the texture's name and ignores the texture, rect, pivot
        /// and pixelsPerUnit, unlike a Unity sprite, which holds them all.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { name = texture != null ? texture.name : "" };
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default; return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                var f = Vector3.Cross(vertices[triangles[i + 1]] - vertices[triangles[i]], vertices[triangles[i + 2]] - vertices[triangles[i]]);
                n[triangles[i]] += f; n[triangles[i + 1]] += f; n[triangles[i + 2]] += f;
            }
            normals = n.Select(v => v.normalized).ToArray();
        }
        internal static Mesh Primitive(PrimitiveType t)
        {
            var m = new Mesh { name = t.ToString() };
            float e = t == PrimitiveType.Plane ? 5f : 0.5f;
            // A primitive here has only vertices and bounds, with no triangles, normals or UVs: a
            // plane gets 4 corners spanning 10 units, and every other type gets the 8 corners of a
            // unit cube. Unity builds full meshes for each primitive type.
            m.vertices = t == PrimitiveType.Plane
                ? new[] { new Vector3(-e, 0, -e), new Vector3(e, 0, -e), new Vector3(e, 0, e), new Vector3(-e, 0, e) }
                : new[] { new Vector3(-e, -e, -e), new Vector3(e, -e, -e), new Vector3(e, e, -e), new Vector3(-e, e, -e), new Vector3(-e, -e, e), new Vector3(e, -e, e), new Vector3(e, e, e), new Vector3(-e, e, e) };
            m.RecalculateBounds();
            return m;
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    namespace Rendering
    {
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        [NonSerialized] HashSet<Material> owned = new HashSet<Material>(ReferenceEqualityComparer.Instance);
        public bool enabled { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; } }
        public Material[] sharedMaterials { get => (Material[])shared.Clone(); set => shared = (Material[])(value ?? new Material[0]).Clone(); }
        Material Own(int i)
        {
            var m = shared[i];
            if (m == null || owned.Contains(m)) return m;
            var inst = new Material(m) { name = m.name + " (Instance)" };
            owned.Add(inst);
            shared[i] = inst;
            return inst;
        }
        public Material material { get => shared.Length > 0 ? Own(0) : null; set => sharedMaterial = value; }
        public Material[] materials
        {
            get { for (int i = 0; i < shared.Length; i++) Own(i); return (Material[])shared.Clone(); }
            set => shared = (Material[])(value ?? new Material[0]).Clone();
        }
        public virtual Bounds bounds
        {
            get
            {
                var mf = GetComponent<MeshFilter>();
                var mesh = mf != null ? mf.sharedMesh : null;
                Bounds local = mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
                return Bounds.Transformed(local, transform);
            }
        }
    }
    public sealed class MeshRenderer : Renderer { }
    public sealed class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public override Bounds bounds => Bounds.Transformed(sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one), transform);
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2 }
    public sealed class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public LightType type { get; set; } = LightType.Point;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float aspect => (float)Screen.width / Screen.height;
        public static Camera main => Engine.SceneObjects(false).Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, 0));
        public Ray ViewportPointToRay(Vector3 v)
        {
            float x = v.x * 2f - 1f, y = v.y * 2f - 1f;
            var t = transform;
            if (orthographic)
            {
                var o = t.position + t.rotation * new Vector3(x * orthographicSize * aspect, y * orthographicSize, nearClipPlane);
                return new Ray(o, t.forward);
            }
            float th = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var dir = (t.rotation * new Vector3(x * th * aspect, y * th, 1f)).normalized;
            return new Ray(t.position + dir * nearClipPlane, dir);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var t = transform;
            var c = Quaternion.Inverse(t.rotation) * (p - t.position);
            if (orthographic) return new Vector3((c.x / (orthographicSize * aspect) + 1f) / 2f, (c.y / orthographicSize + 1f) / 2f, c.z);
            float th = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (Mathf.Abs(c.z) < 1e-6f) c.z = 1e-6f;
            return new Vector3((c.x / (c.z * th * aspect) + 1f) / 2f, (c.y / (c.z * th) + 1f) / 2f, c.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
    }
}
