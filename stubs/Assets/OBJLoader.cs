// Stand-in for the Dummiesman OBJLoader asset: reads a Wavefront .obj file into a GameObject named
// after the file, with one child per object/group (o/g; "default" for faces before any), each with a
// MeshFilter and a MeshRenderer using the Standard shader. Like Unity's importer it flips X (OBJ is
// right-handed) and reverses the winding; polygons are fan-triangulated; negative indices count back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Dummiesman
{
    public class OBJLoader
    {
        sealed class Group
        {
            public string name, material;
            public readonly List<(int v, int t, int n)> corners = new List<(int, int, int)>();
            public readonly Dictionary<(int, int, int), int> index = new Dictionary<(int, int, int), int>();
            public readonly List<int> triangles = new List<int>();
        }

        public GameObject Load(string path)
        {
            if (!File.Exists(path)) throw new FileNotFoundException("File not found: " + path, path);
            var v = new List<Vector3>(); var vt = new List<Vector2>(); var vn = new List<Vector3>();
            var groups = new List<Group>();
            Group current = null;
            string pendingName = "default", material = null;
            int lineNo = 0;
            foreach (string raw in File.ReadLines(path))
            {
                lineNo++;
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == '#') continue;
                string[] p = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                switch (p[0])
                {
                    case "v": v.Add(new Vector3(-F(p, 1, lineNo), F(p, 2, lineNo), F(p, 3, lineNo))); break;
                    case "vn": vn.Add(new Vector3(-F(p, 1, lineNo), F(p, 2, lineNo), F(p, 3, lineNo))); break;
                    case "vt": vt.Add(new Vector2(F(p, 1, lineNo), p.Length > 2 ? F(p, 2, lineNo) : 0f)); break;
                    case "o":
                    case "g":
                        pendingName = p.Length > 1 ? string.Join(" ", p.Skip(1)) : "default";
                        current = null;
                        break;
                    case "usemtl":
                        material = p.Length > 1 ? p[1] : null;
                        if (current != null && current.material == null) current.material = material;
                        break;
                    case "f":
                        if (current == null)
                        {
                            current = groups.FirstOrDefault(g => g.name == pendingName);
                            if (current == null) groups.Add(current = new Group { name = pendingName, material = material });
                        }
                        var face = new List<int>();
                        for (int i = 1; i < p.Length; i++) face.Add(Corner(current, p[i], v.Count, vt.Count, vn.Count, lineNo));
                        for (int i = 1; i + 1 < face.Count; i++)   // fan, winding reversed for the X flip
                        {
                            current.triangles.Add(face[0]); current.triangles.Add(face[i + 1]); current.triangles.Add(face[i]);
                        }
                        break;
                }
            }

            var root = new GameObject(Path.GetFileNameWithoutExtension(path));
            foreach (var g in groups)
            {
                var mesh = new Mesh { name = g.name };
                mesh.vertices = g.corners.Select(c => v[c.v]).ToArray();
                mesh.uv = g.corners.Select(c => c.t >= 0 ? vt[c.t] : Vector2.zero).ToArray();
                mesh.triangles = g.triangles.ToArray();
                if (g.corners.All(c => c.n >= 0)) mesh.normals = g.corners.Select(c => vn[c.n]).ToArray();
                else mesh.RecalculateNormals();
                mesh.RecalculateBounds();

                var child = new GameObject(g.name);
                child.transform.SetParent(root.transform, false);
                child.AddComponent<MeshFilter>().sharedMesh = mesh;
                // Nothing here reads an mtllib file, so each material is a bare Standard-shader
                // material that carries only its usemtl name. The Dummiesman loader loads the .mtl
                // file and takes colours and textures from it.
                var mat = new Material(Shader.Find("Standard")) { name = g.material ?? "default" };
                child.AddComponent<MeshRenderer>().sharedMaterial = mat;
            }
            return root;
        }

        // "v", "v/vt", "v//vn" or "v/vt/vn": the group's vertex for that corner (shared when repeated).
        static int Corner(Group g, string s, int nv, int nt, int nn, int lineNo)
        {
            string[] k = s.Split('/');
            int vi = Index(k[0], nv, lineNo);
            int ti = k.Length > 1 && k[1].Length > 0 ? Index(k[1], nt, lineNo) : -1;
            int ni = k.Length > 2 && k[2].Length > 0 ? Index(k[2], nn, lineNo) : -1;
            var key = (vi, ti, ni);
            if (!g.index.TryGetValue(key, out int at)) { at = g.corners.Count; g.corners.Add(key); g.index[key] = at; }
            return at;
        }

        static int Index(string s, int count, int lineNo)
        {
            if (!int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) || i == 0)
                throw new FormatException("OBJ line " + lineNo + ": bad index '" + s + "'");
            int at = i > 0 ? i - 1 : count + i;
            if (at < 0 || at >= count) throw new FormatException("OBJ line " + lineNo + ": index " + s + " out of range (" + count + " defined)");
            return at;
        }

        static float F(string[] p, int i, int lineNo)
        {
            if (i < p.Length && float.TryParse(p[i], NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
            throw new FormatException("OBJ line " + lineNo + ": number expected");
        }
    }
}
