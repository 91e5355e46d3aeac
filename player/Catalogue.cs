// The element catalogue and the other resources the scripts load by path (Resources.Load): button
// sprites, cursor textures and the placeholder prefabs under "SystemObjects/<name>", as the Unity
// project's Resources folder and asset bundles would hold them. Blank placeholder art: plain colours.
//
// Each element is one row of the table below; one builder turns a row into a prefab (an asset: built
// inside Engine.AssetScope(), so it has no lifecycle and lives in no scene):
//   root "<name>"  tag Prefab, layer 0: Manipulate (inspector values from the row), BoxCollider sized to
//                  the element, kinematic Rigidbody (so the trigger rules of the snap points and of the
//                  selection box apply: a trigger pair needs a body on one side and different bodies)
//     <parts>      MeshFilter + MeshRenderer with the part's own material ("Custom/RotateTexture" for
//                  printable surfaces, so _isRotat/_EmissionLM exist, "Standard" elsewhere); in this
//                  order they are Manipulate.highlights (the save file and Q/copy match them by index)
//     Monitor      (screens) holding the screen parts; Manipulate.Monitor
//     Snappoints/S1..Sn  layer 2, tag Snap, SphereCollider (trigger) + SnapCollision: two levels below
//                  the root, as SnapCollision's transform.parent.parent expects; S1 sits at the root's
//                  pivot (SnapCollision moves the root to where S1 has to go, as SetVariableElementSize
//                  puts S1 at 0,0,0), so snap-able walls have their pivot at the left bottom corner
//     Lampe1..n    tag Lampe, each with a "Lampenglas" part (Global.LightOnOff); Spot1..n tag Spot + Light
//     Lampengruppe (Spots inside), Tablare (3 children), Prospekte (3 children), Fuss1..4 (Feets)
using System;
using System.Collections.Generic;
using System.Linq;
using EfSystemDB;
using UnityEngine;

namespace Player
{
    public static class Catalogue
    {
        /// <summary>The Resources folder of the element catalogue (GetResources loads all of it).</summary>
        public const string Folder = "SystemObjects";

        const string RT = "Custom/RotateTexture";
        const string STD = "Standard";
        const string GLASS = "Transparent/Reflective Specular";

        // ---------------------------------------------------------------- the table
        enum Feature { None = 0, Snaps = 1, Lamps = 2, Duo = 4, Monitor = 8, Variable = 16 }

        sealed class Part
        {
            public string name, shader, under;
            public Color color;
            public Vector3 pos, size;
        }

        sealed class Row
        {
            public string name, title, size;
            public SystemTypeDB sys;
            public SystemSubTypeDB sub;
            public float w, h, d;               // metres: BoxCollider size; pivot at the bottom centre (at S1 with snaps) unless centred
            public bool centred, systemMaster, inventoryMaster, invisible, hl;
            public float sort, insertY;
            public Color color = Color.white;   // the inventory sprite
            public Feature features;
            public string[] panel;              // Q variants (names of rows)
            public string artikelNr = "", datenblatt = "";
            public List<Part> parts = new List<Part>();
        }

        static Part P(string name, string shader, Color color, float x, float y, float z, float sx, float sy, float sz, string under = null) =>
            new Part { name = name, shader = shader, color = color, pos = new Vector3(x, y, z), size = new Vector3(sx, sy, sz), under = under };

        static readonly Color White = new Color(0.95f, 0.95f, 0.95f, 1f);
        static readonly Color Grey = new Color(0.6f, 0.6f, 0.62f, 1f);
        static readonly Color Alu = new Color(0.78f, 0.78f, 0.8f, 1f);
        static readonly Color Dark = new Color(0.15f, 0.15f, 0.15f, 1f);

        // A wall-like element: front and back print, a profile/frame between them.
        static List<Part> Wall(float w, float h, float d, string frame) => new List<Part>
        {
            P("Front", RT, White, 0, h / 2, -d / 2 + 0.001f, w - 0.02f, h - 0.02f, 0.002f),
            P("Back", RT, White, 0, h / 2, d / 2 - 0.001f, w - 0.02f, h - 0.02f, 0.002f),
            P(frame, STD, Alu, 0, h / 2, 0, w, h, d - 0.004f),
        };
        // A counter: front print, top, body.
        static List<Part> Counter(float w, float h, float d) => new List<Part>
        {
            P("Front", RT, White, 0, (h - 0.05f) / 2, -d / 2 + 0.01f, w, h - 0.05f, 0.02f),
            P("Platte", STD, Grey, 0, h - 0.025f, 0, w, 0.05f, d),
            P("Korpus", STD, White, 0, (h - 0.05f) / 2, 0.01f, w - 0.04f, h - 0.05f, d - 0.04f),
        };

        static readonly string[] AvPanels = { "AV_Panel_1000x2500", "AV_Panel_500x2500", "AV_Panel_1000x2500_HL" };

        static List<Row> Table() => new List<Row>
        {
            // None: the tutorial's first element (Manipulate checks None/Konkav) and a column (None/Spezial: Y height).
            new Row { name = "None_Konkav_1000", sys = SystemTypeDB.None, sub = SystemSubTypeDB.Konkav, title = "Konkav", size = "Konkav 1000",
                w = 1.0f, h = 1.0f, d = 0.5f, systemMaster = true, inventoryMaster = true, sort = 10, color = new Color(0.9f, 0.9f, 0.9f),
                parts = { P("Front", RT, White, 0, 0.5f, -0.24f, 1.0f, 1.0f, 0.02f), P("Korpus", STD, Grey, 0, 0.5f, 0.01f, 0.98f, 1.0f, 0.48f) } },
            new Row { name = "None_Spezial_Saeule", sys = SystemTypeDB.None, sub = SystemSubTypeDB.Spezial, title = "Säule", size = "Säule 400 x 2500",
                w = 0.4f, h = 2.5f, d = 0.4f, inventoryMaster = true, color = new Color(0.8f, 0.8f, 0.7f),
                parts = { P("Mantel", RT, White, 0, 1.25f, 0, 0.4f, 2.5f, 0.4f), P("Deckel", STD, Grey, 0, 2.51f, 0, 0.42f, 0.02f, 0.42f) } },

            // Aluvision: straight panels, Q cycles the three variants, H opens the height menu; datasheet link.
            new Row { name = "AV_Panel_1000x2500", sys = SystemTypeDB.Aluvision, sub = SystemSubTypeDB.Panel_Gerade, title = "Panel Gerade 1000", size = "1000 x 2500",
                w = 1.0f, h = 2.5f, d = 0.062f, systemMaster = true, inventoryMaster = true, sort = 10, color = new Color(0.7f, 0.75f, 0.85f),
                features = Feature.Snaps, panel = AvPanels, artikelNr = "AV-PG-1000-2500",
                datenblatt = "https://standeditor.example/datenblatt/AV-PG-1000-2500.pdf", parts = Wall(1.0f, 2.5f, 0.062f, "Rahmen") },
            new Row { name = "AV_Panel_500x2500", sys = SystemTypeDB.Aluvision, sub = SystemSubTypeDB.Panel_Gerade, title = "Panel Gerade 500", size = "500 x 2500",
                w = 0.5f, h = 2.5f, d = 0.062f, sort = 5, color = new Color(0.7f, 0.75f, 0.85f), features = Feature.Snaps, panel = AvPanels,
                artikelNr = "AV-PG-500-2500", parts = Wall(0.5f, 2.5f, 0.062f, "Rahmen") },
            new Row { name = "AV_Panel_1000x2500_HL", sys = SystemTypeDB.Aluvision, sub = SystemSubTypeDB.Panel_Gerade, title = "Panel Gerade 1000 HL", size = "1000 x 2500 HL",
                w = 1.0f, h = 2.5f, d = 0.062f, hl = true, color = new Color(0.95f, 0.95f, 0.7f), features = Feature.Snaps, panel = AvPanels,
                artikelNr = "AV-PG-1000-2500-HL", parts = Wall(1.0f, 2.5f, 0.062f, "Rahmen") },

            // Counter: the tutorial's counter (Pocket2 accepts Counter/Konkav at step 6; step 2 takes None/Konkav).
            new Row { name = "Counter_Konkav_1500", sys = SystemTypeDB.Counter, sub = SystemSubTypeDB.Konkav, title = "Konkav Counter", size = "Konkav 1500",
                w = 1.5f, h = 1.05f, d = 0.6f, systemMaster = true, inventoryMaster = true, sort = 10, color = new Color(0.85f, 0.7f, 0.6f),
                parts = Counter(1.5f, 1.05f, 0.6f) },

            // Deko: a screen (Media, title and size "Screen": H height menu, screen size menu, Monitor),
            // a plant (Pflanzen), a cube with a printable surface (Accessoires; scale with 3).
            new Row { name = "Deko_Screen_55", sys = SystemTypeDB.Deko, sub = SystemSubTypeDB.Media, title = "Screen", size = "Screen",
                w = 1.22f, h = 0.69f, d = 0.06f, centred = true, insertY = 1.5f, systemMaster = true, inventoryMaster = true, sort = 10,
                color = new Color(0.2f, 0.2f, 0.25f), features = Feature.Monitor,
                parts = { P("Display", RT, new Color(0.1f, 0.1f, 0.12f), 0, 0, -0.031f, 1.2f, 0.67f, 0.002f, "Monitor"),
                          P("Gehaeuse", STD, Dark, 0, 0, 0, 1.22f, 0.69f, 0.06f, "Monitor") } },
            new Row { name = "Deko_Pflanze_Ficus", sys = SystemTypeDB.Deko, sub = SystemSubTypeDB.Pflanzen, title = "Ficus", size = "Ficus 1800",
                w = 0.6f, h = 1.8f, d = 0.6f, inventoryMaster = true, color = new Color(0.3f, 0.6f, 0.3f),
                parts = { P("Topf", STD, new Color(0.5f, 0.3f, 0.2f), 0, 0.2f, 0, 0.4f, 0.4f, 0.4f),
                          P("Blaetter", STD, new Color(0.2f, 0.55f, 0.2f), 0, 1.1f, 0, 0.6f, 1.4f, 0.6f) } },
            new Row { name = "Deko_Wuerfel_500", sys = SystemTypeDB.Deko, sub = SystemSubTypeDB.Accessoires, title = "Deko-Würfel", size = "500 x 500 x 500",
                w = 0.5f, h = 0.5f, d = 0.5f, inventoryMaster = true, color = new Color(0.9f, 0.6f, 0.2f),
                parts = { P("Seiten", RT, White, 0, 0.25f, 0, 0.5f, 0.5f, 0.5f) } },

            // Mobiliar: the tutorial's "2er AsyBar" with lamp group (spots), shelves, brochures and feet
            // (the duo menu), and a second bar so the edit list (R/5) has a row to swap to.
            new Row { name = "Mobiliar_Theke_2erAsyBar", sys = SystemTypeDB.Mobiliar, sub = SystemSubTypeDB.Theken, title = "AsyBar", size = "2er AsyBar",
                w = 2.0f, h = 1.1f, d = 0.6f, systemMaster = true, inventoryMaster = true, sort = 10, color = new Color(0.6f, 0.5f, 0.4f),
                features = Feature.Duo, parts = Counter(2.0f, 1.1f, 0.6f) },
            new Row { name = "Mobiliar_Theke_1erBar", sys = SystemTypeDB.Mobiliar, sub = SystemSubTypeDB.Theken, title = "Bar", size = "1er Bar",
                w = 1.0f, h = 1.1f, d = 0.6f, color = new Color(0.6f, 0.5f, 0.4f), parts = Counter(1.0f, 1.1f, 0.6f) },

            // Penguin: walls with snap points S1-S4 (two of them snap side by side); the 1000 one carries lamps and spots.
            new Row { name = "Penguin_Standard_1000", sys = SystemTypeDB.Penguin, sub = SystemSubTypeDB.Standard, title = "Penguin Wand 1000", size = "1000 x 2000",
                w = 1.0f, h = 2.0f, d = 0.05f, systemMaster = true, inventoryMaster = true, sort = 10, color = new Color(0.3f, 0.3f, 0.35f),
                features = Feature.Snaps | Feature.Lamps, parts = Wall(1.0f, 2.0f, 0.05f, "Profil") },
            new Row { name = "Penguin_Standard_500", sys = SystemTypeDB.Penguin, sub = SystemSubTypeDB.Standard, title = "Penguin Wand 500", size = "500 x 2000",
                w = 0.5f, h = 2.0f, d = 0.05f, color = new Color(0.3f, 0.3f, 0.35f), features = Feature.Snaps, parts = Wall(0.5f, 2.0f, 0.05f, "Profil") },

            // Popup: the variable-size frame (pivot at a corner, six variableObjects, eight snap points).
            new Row { name = "Popup_Variabel", sys = SystemTypeDB.Popup, sub = SystemSubTypeDB.Spezial, title = "Variabler Rahmen", size = "Variabel",
                w = VarX * 0.001f, h = VarY * 0.001f, d = VarZ * 0.001f, systemMaster = true, inventoryMaster = true, sort = 10,
                color = new Color(0.9f, 0.3f, 0.3f), features = Feature.Variable },

            // Not in the inventory (isInvisible, no master): Exponat's and SelectionManager's prefabs,
            // listed here too so that a saved exhibit, glass case or graphic is found again on load.
            new Row { name = "Exponat", sys = SystemTypeDB.Exponat, sub = SystemSubTypeDB.Spezial, title = "Exponat", size = "Exponat",
                w = 1, h = 1, d = 1, centred = true, invisible = true, color = Grey,
                parts = { P("Korpus", STD, Grey, 0, 0, 0, 1, 1, 1) } },
            new Row { name = "Exponat_Glas", sys = SystemTypeDB.Exponat, sub = SystemSubTypeDB.Spezial, title = "Vitrine", size = "Vitrine",
                w = 1, h = 1, d = 1, centred = true, invisible = true, color = new Color(0.8f, 0.9f, 1f),
                parts = { P("Glas", GLASS, new Color(0.85f, 0.92f, 1f, 0.3f), 0, 0, 0, 1, 1, 1) } },
            new Row { name = "Grafik", sys = SystemTypeDB.Grafik, sub = SystemSubTypeDB.Spezial, title = "Grafik", size = "Grafik",
                w = 1, h = 1, d = 1, centred = true, invisible = true, color = White,
                parts = { P("Flaeche", RT, White, 0, 0, 0, 1, 1, 1) } },
        };

        // The variable element's start size in millimetres (multiples of 62, as ApplyVariableSizeButtonPressed rounds).
        const int VarX = 992, VarY = 1984, VarZ = 100;

        // ---------------------------------------------------------------- registration
        /// <summary>A catalogue prefab by name, or null.</summary>
        public static GameObject Get(string name) => Resources.Load<GameObject>(Folder + "/" + name);

        /// <summary>Registers the resources.</summary>
        public static void Register()
        {
            Resources.Register("black97", B.Sprite("black97", new Color(0f, 0f, 0f, 0.97f)));
            Resources.Register("white10", B.Sprite("white10", new Color(1f, 1f, 1f, 0.1f)));
            Resources.Register("EF-Red100", B.Sprite("EF-Red100", new Color(0.914f, 0.188f, 0.169f, 1f)));

            foreach (var c in new[] { "Grab", "move", "rotate", "Select", "Region", "moveX", "moveZ", "height", "Scale", "Verbot", "copy" })
                Resources.Register(c, B.Tex(c, Color.white, 32, 32));

            var built = new Dictionary<string, GameObject>();
            var rows = Table();
            using (Engine.AssetScope())
            {
                foreach (var r in rows) built[r.name] = BuildElement(r);
                foreach (var r in rows.Where(r => r.panel != null))
                    built[r.name].GetComponent<Manipulate>().Panel = r.panel.Select(n => built[n]).ToList();
            }
            foreach (var r in rows)
                Resources.Register(Folder + "/" + r.name, built[r.name]);
        }

        // ---------------------------------------------------------------- the builder
        static GameObject BuildElement(Row r)
        {
            var root = new GameObject(r.name) { tag = "Prefab" };
            var m = root.AddComponent<Manipulate>();
            m.system = r.sys;
            m.subSystem = r.sub;
            m.systemTitle = r.title;
            m.systemSize = r.size;
            m.systemGraphicDimensionW = Mm(r.w);
            m.systemGraphicDimensionH = Mm(r.h);
            m.systemLength = Mm(r.d);
            m.isInventorySystemMaster = r.systemMaster;
            m.isInventoryMaster = r.inventoryMaster;
            m.isInvisible = r.invisible;
            m.inventorySortOrder = r.sort;
            m.insertPointY = r.insertY;
            m.isHL = r.hl;
            m.artikelNr = r.artikelNr;
            m.datenblatt = r.datenblatt;
            m.sprite = B.Sprite(r.name, r.color);

            // snap-able elements have their pivot at S1 (left, bottom): SnapCollision moves the root to where S1 must go
            var o = (r.features & Feature.Snaps) != 0 ? new Vector3(r.w / 2, 0, 0) : Vector3.zero;
            var box = root.AddComponent<BoxCollider>();
            box.center = r.centred ? Vector3.zero : new Vector3(0, r.h / 2, 0) + o;
            box.size = new Vector3(r.w, r.h, r.d);
            var body = root.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;

            Transform monitor = null;
            if ((r.features & Feature.Monitor) != 0)
            {
                var mon = B.Go("Monitor", root.transform);
                m.Monitor = mon;
                monitor = mon.transform;
            }
            foreach (var p in r.parts)
            {
                var parent = p.under == "Monitor" ? monitor : root.transform;
                m.highlights.Add(B.Box(p.name, parent, p.pos + o, p.size, PartMat(r.name + "_" + p.name, p.shader, p.color, r.hl)));
            }

            if ((r.features & Feature.Snaps) != 0)
                AddSnaps(root, new[] { new Vector3(0, 0, 0), new Vector3(r.w, 0, 0), new Vector3(0, r.h, 0), new Vector3(r.w, r.h, 0) });
            if ((r.features & Feature.Lamps) != 0) AddLamps(root, r, o);
            if ((r.features & Feature.Duo) != 0) AddDuo(root, m, r);
            if ((r.features & Feature.Variable) != 0) AddVariable(root, m, r);
            return root;
        }

        static string Mm(float metres) => Mathf.RoundToInt(metres * 1000f).ToString();

        static Material PartMat(string name, string shader, Color color, bool hl)
        {
            var mat = B.Mat(name, shader, color);
            mat.SetFloat("_Metallic", 0f);
            if (shader == RT)
            {
                mat.SetInt("_isRotat", 0);
                mat.SetFloat("_EmissionLM", hl ? 0.2f : 0f);
                mat.SetInt("_DynamicEmissionLM", hl ? 1 : 0);
            }
            return mat;
        }

        /// <summary>Snap points S1.. under root/Snappoints: layer 2 (Ignore Raycast), tag Snap, trigger sphere, SnapCollision.</summary>
        static void AddSnaps(GameObject root, Vector3[] points)
        {
            var holder = B.Go("Snappoints", root.transform);
            for (int i = 0; i < points.Length; i++)
            {
                var s = B.Go("S" + (i + 1), holder.transform, typeof(SphereCollider), typeof(SnapCollision));
                s.layer = 2;
                s.tag = "Snap";
                s.transform.localPosition = points[i];
                var sphere = s.GetComponent<SphereCollider>();
                sphere.isTrigger = true;
                sphere.radius = 0.04f;
            }
        }

        /// <summary>Two lamps on top (tag Lampe, with "Lampenglas") and as many spots (tag Spot, Light).</summary>
        static void AddLamps(GameObject root, Row r, Vector3 o)
        {
            for (int i = 0; i < 2; i++)
            {
                float x = (i == 0 ? -0.25f : 0.25f) * r.w;
                var lamp = B.Go("Lampe" + (i + 1), root.transform);
                lamp.tag = "Lampe";
                lamp.transform.localPosition = o + new Vector3(x, r.h, -0.1f);
                B.Box("Arm", lamp.transform, new Vector3(0, 0.02f, 0.05f), new Vector3(0.02f, 0.02f, 0.2f), B.Mat(r.name + "_Arm", STD, Dark));
                B.Box("Lampenglas", lamp.transform, new Vector3(0, 0, -0.06f), new Vector3(0.08f, 0.04f, 0.08f), B.Mat(r.name + "_Lampenglas", STD, new Color(1f, 1f, 0.9f)));
            }
            for (int i = 0; i < 2; i++)
                AddSpot(root.transform, i + 1, o + new Vector3((i == 0 ? -0.25f : 0.25f) * r.w, r.h - 0.05f, -0.16f), Quaternion.Euler(60f, 0, 0));
        }

        static void AddSpot(Transform parent, int n, Vector3 pos, Quaternion rot)
        {
            var spot = B.Go("Spot" + n, parent, typeof(Light));
            spot.tag = "Spot";
            spot.transform.localPosition = pos;
            spot.transform.localRotation = rot;
            var light = spot.GetComponent<Light>();
            light.type = LightType.Spot;
            light.intensity = 0.2f;
            light.range = 5f;
            light.spotAngle = 60f;
        }

        /// <summary>The duo menu's parts: Lampengruppe with spots, Tablare and Prospekte (child 0 always, 1 and 2 added), four feet.</summary>
        static void AddDuo(GameObject root, Manipulate m, Row r)
        {
            var group = B.Go("Lampengruppe", root.transform);
            B.Box("Ausleger", group.transform, new Vector3(0, 1.6f, 0.2f), new Vector3(r.w * 0.9f, 0.03f, 0.03f), B.Mat(r.name + "_Ausleger", STD, Dark));
            AddSpot(group.transform, 1, new Vector3(-r.w * 0.25f, 1.58f, 0.2f), Quaternion.Euler(90f, 0, 0));
            AddSpot(group.transform, 2, new Vector3(r.w * 0.25f, 1.58f, 0.2f), Quaternion.Euler(90f, 0, 0));
            group.SetActive(false);
            m.Lampengruppe = group;

            m.Tablare = Stack(root, "Tablare", new[] { "Boden", "Tablar1", "Tablar2" }, r, y => new Vector3(0, 0.3f + y * 0.3f, r.d / 2 - 0.15f), new Vector3(r.w * 0.9f, 0.02f, 0.26f));
            m.Prospekte = Stack(root, "Prospekte", new[] { "Halter", "Prospekt1", "Prospekt2" }, r, y => new Vector3(r.w * 0.4f, r.h + 0.02f + y * 0.01f, -r.d / 2 + 0.1f), new Vector3(0.21f, 0.01f, 0.3f));

            for (int i = 0; i < 4; i++)
            {
                var foot = B.Box("Fuss" + (i + 1), root.transform,
                    new Vector3((i % 2 == 0 ? -1 : 1) * (r.w / 2 - 0.05f), 0.01f, (i < 2 ? -1 : 1) * (r.d / 2 - 0.05f)),
                    new Vector3(0.06f, 0.02f, 0.06f), B.Mat(r.name + "_Fuss", STD, Dark));
                m.Feets.Add(foot);
            }
        }

        static GameObject Stack(GameObject root, string name, string[] children, Row r, Func<int, Vector3> pos, Vector3 size)
        {
            var holder = B.Go(name, root.transform);
            for (int i = 0; i < children.Length; i++)
            {
                var c = B.Box(children[i], holder.transform, pos(i), size, B.Mat(r.name + "_" + children[i], STD, i == 0 ? Grey : White));
                if (i > 0) c.SetActive(false);
            }
            holder.SetActive(false);
            return holder;
        }

        /// <summary>The variable-size frame, laid out as Pocket2.SetVariableElementSize lays it out for sizeX/Y/Z.</summary>
        static void AddVariable(GameObject root, Manipulate m, Row r)
        {
            m.variableSize = true;
            m.sizeX = VarX; m.sizeY = VarY; m.sizeZ = VarZ;
            float sx = VarX * 0.001f, sy = VarY * 0.001f, sz = VarZ * 0.001f, dicke = 1.75f / 1000f, bar = 0.02f;
            var frame = B.Mat(r.name + "_Rahmen", STD, Alu);
            // meshes carry the cross-section; the scripts scale them along their length
            var parts = new (string name, Mesh mesh, Vector3 pos, Vector3 scale, Material mat)[]
            {
                ("Unten", BoxMesh(new Vector3(1, bar, sz)), new Vector3(sx / 2, dicke, sz / 2), new Vector3(sx, 1, 1), frame),
                ("Links", BoxMesh(new Vector3(bar, 1, sz)), new Vector3(dicke, sy / 2, sz / 2), new Vector3(1, sy - dicke * 4, 1), frame),
                ("Rechts", BoxMesh(new Vector3(bar, 1, sz)), new Vector3(sx - dicke, sy / 2, sz / 2), new Vector3(1, sy - dicke * 4, 1), frame),
                ("Oben", BoxMesh(new Vector3(1, bar, sz)), new Vector3(sx / 2, sy - dicke, sz / 2), new Vector3(sx, 1, 1), frame),
                ("Front", BoxMesh(new Vector3(1, 1, 0.002f)), new Vector3(sx / 2, sy / 2, 0), new Vector3(sx - 0.007f, sy - 0.007f, 1), PartMat(r.name + "_Front", RT, White, false)),
                ("Back", BoxMesh(new Vector3(1, 1, 0.002f)), new Vector3(sx / 2, sy / 2, sz), new Vector3(sx - 0.007f, sy - 0.007f, 1), PartMat(r.name + "_Back", RT, White, false)),
            };
            foreach (var p in parts)
            {
                var g = B.Go(p.name, root.transform, typeof(MeshFilter), typeof(MeshRenderer));
                g.GetComponent<MeshFilter>().sharedMesh = p.mesh;
                g.GetComponent<MeshRenderer>().sharedMaterial = p.mat;
                g.transform.localPosition = p.pos;
                g.transform.localScale = p.scale;
                m.variableObjects.Add(g);
            }
            m.highlights.Add(m.variableObjects[4]);
            m.highlights.Add(m.variableObjects[5]);
            var box = root.GetComponent<BoxCollider>();
            box.center = new Vector3(sx / 2, sy / 2, sz / 2);
            box.size = new Vector3(sx, sy, sz);
            AddSnaps(root, new[]
            {
                new Vector3(0, 0, 0), new Vector3(sx, 0, 0), new Vector3(0, 0, sz), new Vector3(sx, 0, sz),
                new Vector3(0, sy, 0), new Vector3(sx, sy, 0), new Vector3(0, sy, sz), new Vector3(sx, sy, sz),
            });
        }

        // ---------------------------------------------------------------- meshes
        /// <summary>A box mesh of SIZE around CENTER (8 corners, bounds set).</summary>
        public static Mesh BoxMesh(Vector3 size, Vector3 center = default)
        {
            var v = new Vector3[8];
            for (int i = 0; i < 8; i++)
                v[i] = center + Vector3.Scale(size, new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f));
            var mesh = new Mesh { name = "Box", vertices = v };
            mesh.RecalculateBounds();
            return mesh;
        }

        /// <summary>A flat plane mesh in XZ of SIZE x SIZE metres around the origin.</summary>
        public static Mesh PlaneMesh(float size)
        {
            float e = size / 2;
            var mesh = new Mesh
            {
                name = "Plane",
                vertices = new[] { new Vector3(-e, 0, -e), new Vector3(e, 0, -e), new Vector3(e, 0, e), new Vector3(-e, 0, e) },
                uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) },
                triangles = new[] { 0, 2, 1, 0, 3, 2 },
            };
            mesh.RecalculateBounds();
            return mesh;
        }
    }
}
