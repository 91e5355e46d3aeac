// The world half of the editor scene "Start": every non-UI object, component, inspector value, name,
// child order and tag that the scripts look up (GAPS.md section 5), as the Unity scene file would
// hold them. Build() runs inside the scene load before EditorUI.Build(); Wire() runs after it and
// sets the inspector references that point into the UI (EditorRefs). Roots, in this order:
//   World            MeshFilter (10 x 10 m plane), MeshRenderer (Standard), MeshCollider, Global, Skins, WorldSize
//   Standgrenze      the booth floor: 1 x 1 m plane scaled to the booth, MeshRenderer (off until shown)
//   Pocket           Pocket2, PocketUI2, SelectionManager, Exponat, CtrlZY
//   Grid             GridController
//   Network          Lobby
//   _Vorlage         SaveAndLoad, WebGlMemory, FPSDisplay, LoadOnline, SaveOnline, OnlineSaveList, CreateList, PdfGenerator
//   Controller Handler  ControllerHandler (Controllers: 0 orbit, 1 top view, 2 first person)
//     Orbit Center Controller / Camera   Camera, AudioListener, OrbitCenterRotation   (MainCamera)
//     CameraTop                          orthographic Camera, AudioListener, TopViewController (MainCamera)
//     First Person Controller            CharacterController, Movement, Orbit, CameraSettings
//       Main Camera                      Camera, AudioListener (MainCamera)
//     Orbit Drag Center                  OrbitCenterRotation.newDragCenter
//   UserLight, Brightness, TopviewLight, TerrainLight   Light
//   PostProcessing   PostProcessVolume (profile: AO, Vignette, ColorGrading, Bloom, MotionBlur, DepthOfField)
//   EventSystem      EventSystem, StandaloneInputModule
//   FadeScreenInOut  FadeScreenInOut (FadeObject: the UI's full-screen Image, set in Wire)
//   BrowserCheck     BrowserCheck (the page's SendMessage("BrowserCheck", "SetChrome", "true") …)
//   DatabaseHandler  DatabaseHandler (IMGUI)
//   ParkettPool, SymaPool   parents of the parquet boards and booth walls (UI_Menu_Booth)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;

namespace Player
{
    public static class EditorWorld
    {
        // components whose inspector references point into the UI (set in Wire)
        static SaveAndLoad saveAndLoad;
        static SaveOnline saveOnline;
        static WebGlMemory webGlMemory;
        static OnlineSaveList onlineSaveList;
        static PocketUI2 pocketUI2;
        static FadeScreenInOut fade;

        // asset prefabs of the scene (built once)
        static GameObject selectionBoxPrefab, parkettPrefab, symaPrefab;

        /// <summary>Booth size at start (GridController.gridX / gridZ, metres).</summary>
        public const int BoothX = 6, BoothZ = 4;

        public static void Build()
        {
            BuildAssets();

            // ---- World: the ground (WorldSize reads its bounds: x-extent 5), skins, Global's lists
            var floorMaterials = FloorMaterials();
            var world = B.Go("World", (Transform)null, typeof(MeshFilter), typeof(MeshRenderer));
            world.GetComponent<MeshFilter>().sharedMesh = Catalogue.PlaneMesh(10f);
            world.GetComponent<MeshRenderer>().sharedMaterial = B.Mat("World", "Standard", new Color(0.9f, 0.9f, 0.9f, 1f));
            world.AddComponent<MeshCollider>();
            var global = world.AddComponent<Global>();
            world.AddComponent<Skins>();
            world.AddComponent<WorldSize>();
            global.bgDark = B.Tex("bgDark", new Color(0.1f, 0.1f, 0.1f, 0.9f));
            global.bgOpak = B.Tex("bgOpak", new Color(1f, 1f, 1f, 0.9f));
            global.floorMaterials = floorMaterials;
            global.presetFiles = LoadEfed("Presets");
            global.presetSprites = global.presetFiles.Select((f, i) => B.Sprite(f.name, PresetColour(i))).ToList();
            global.standArtFiles = LoadEfed("StandArt");
            EditorRefs.world = world;

            // ---- Standgrenze: the booth floor, scaled to the booth (UI_Menu_Booth.ApplyFloorDimension)
            var floor = B.Go("Standgrenze", (Transform)null, typeof(MeshFilter), typeof(MeshRenderer));
            floor.GetComponent<MeshFilter>().sharedMesh = Catalogue.PlaneMesh(1f);
            floor.GetComponent<MeshRenderer>().sharedMaterial = floorMaterials[0];
            floor.GetComponent<MeshRenderer>().enabled = false;          // Global.showFloor starts false
            floor.transform.localScale = new Vector3(BoothX, 1f, BoothZ);

            // ---- Pocket
            var pocket = B.Go("Pocket", (Transform)null, typeof(Pocket2), typeof(PocketUI2), typeof(SelectionManager), typeof(Exponat), typeof(CtrlZY));
            pocket.GetComponent<Pocket2>().emptySprite = B.Sprite("emptySprite", new Color(1f, 1f, 1f, 0f));
            pocketUI2 = pocket.GetComponent<PocketUI2>();
            var selection = pocket.GetComponent<SelectionManager>();
            selection.grafik = Catalogue.Get("Grafik");
            selection.SelectionBox = selectionBoxPrefab;
            var exponat = pocket.GetComponent<Exponat>();
            exponat.exponat = Catalogue.Get("Exponat");
            exponat.exponatGlass = Catalogue.Get("Exponat_Glas");

            // ---- Grid, Network
            var grid = B.Go("Grid", (Transform)null, typeof(GridController)).GetComponent<GridController>();
            grid.gridX = BoothX;
            grid.gridZ = BoothZ;
            grid.showGrid1 = false;
            B.Go("Network", (Transform)null, typeof(Lobby));

            // ---- _Vorlage
            var vorlage = B.Go("_Vorlage", (Transform)null, typeof(SaveAndLoad), typeof(WebGlMemory), typeof(FPSDisplay), typeof(LoadOnline),
                typeof(SaveOnline), typeof(OnlineSaveList), typeof(CreateList), typeof(PdfGenerator));
            saveAndLoad = vorlage.GetComponent<SaveAndLoad>();
            saveAndLoad.bgImage = B.Tex("bgImage", new Color(0.2f, 0.2f, 0.2f, 1f));
            saveAndLoad.bgDark = B.Tex("bgDark", new Color(0.1f, 0.1f, 0.1f, 0.9f));
            saveAndLoad.presetFilter = B.Tex("presetFilter", new Color(0f, 0f, 0f, 0.5f));
            webGlMemory = vorlage.GetComponent<WebGlMemory>();
            vorlage.GetComponent<FPSDisplay>().showFPS = Environment.GetEnvironmentVariable("UNITY_SHOWFPS") == "1";   // inspector value; nothing in the scripts sets it
            vorlage.GetComponent<LoadOnline>().loadOnline = false;
            saveOnline = vorlage.GetComponent<SaveOnline>();
            saveOnline.saveOnline = false;
            onlineSaveList = vorlage.GetComponent<OnlineSaveList>();

            BuildControllers();
            BuildLights();

            // ---- PostProcessing: one global volume; UI_Menu_Effects gets profile and volume from EditorRefs
            var profile = ScriptableObject.CreateInstance<PostProcessProfile>();
            profile.name = "EditorPostProcessing";
            profile.AddSettings<AmbientOcclusion>();
            profile.AddSettings<Vignette>();
            profile.AddSettings<ColorGrading>();
            profile.AddSettings<Bloom>();
            profile.AddSettings<MotionBlur>().active = false;
            profile.AddSettings<DepthOfField>().active = false;
            var volume = B.Go("PostProcessing", (Transform)null, typeof(PostProcessVolume)).GetComponent<PostProcessVolume>();
            volume.profile = profile;
            EditorRefs.ppProfile = profile;
            EditorRefs.ppVolume = volume;

            B.Go("EventSystem", (Transform)null, typeof(EventSystem), typeof(StandaloneInputModule));
            fade = B.Go("FadeScreenInOut", (Transform)null, typeof(FadeScreenInOut)).GetComponent<FadeScreenInOut>();
            B.Go("BrowserCheck", (Transform)null, typeof(BrowserCheck));
            B.Go("DatabaseHandler", (Transform)null, typeof(DatabaseHandler));

            // ---- parquet boards and booth walls: pools in the world, prefabs as assets (UI_Menu_Booth on the UI)
            EditorRefs.parkettPool = B.Go("ParkettPool", (Transform)null).transform;
            EditorRefs.symaPool = B.Go("SymaPool", (Transform)null).transform;
            EditorRefs.parkettElement = parkettPrefab;
            EditorRefs.symaElement = symaPrefab;
        }

        /// <summary>The inspector references from the world into the UI half (EditorRefs, set by EditorUI.Build).</summary>
        public static void Wire()
        {
            saveAndLoad.overwriteButton = EditorRefs.overwriteButton;
            saveAndLoad.overwriteTempText = EditorRefs.overwriteTempText;
            saveAndLoad.sceneTitle = EditorRefs.sceneTitle;
            saveAndLoad.fileNameBox = EditorRefs.fileNameBox;
            saveAndLoad.fileNameText = EditorRefs.fileNameText;

            saveOnline.pleaseWaitForImages = EditorRefs.pleaseWaitForImages;
            saveOnline.waitForImagesText = EditorRefs.waitForImagesText;

            webGlMemory.memoryText = EditorRefs.memoryText;

            onlineSaveList.folderItem = EditorRefs.onlineFolderItemPrefab;
            onlineSaveList.UiItem = EditorRefs.onlineSaveListPanel;

            pocketUI2.inventoryItem = EditorRefs.inventoryItemPrefab;
            pocketUI2.lvlPanel1 = EditorRefs.lvlPanel1;
            pocketUI2.lvlPanel2 = EditorRefs.lvlPanel2;
            pocketUI2.lvlPanel3 = EditorRefs.lvlPanel3;

            fade.FadeObject = EditorRefs.fadeObject;
        }

        // ---------------------------------------------------------------- cameras and controllers
        static void BuildControllers()
        {
            var handlerGo = B.Go("Controller Handler", (Transform)null, typeof(ControllerHandler));
            var handler = handlerGo.GetComponent<ControllerHandler>();

            // 0: orbit camera around the centre (the only one enabled at start; ControllerHandler.Start switches the rest off too)
            var orbitCenter = B.Go("Orbit Center Controller", handlerGo);
            var orbitCam = B.Go("Camera", orbitCenter, typeof(Camera), typeof(AudioListener), typeof(OrbitCenterRotation));
            orbitCam.tag = "MainCamera";
            orbitCam.transform.localPosition = new Vector3(0f, 4.4f, -7.3f);
            orbitCam.transform.localRotation = Quaternion.Euler(25f, 0f, 0f);
            orbitCam.GetComponent<Camera>().fieldOfView = 60f;

            // 1: top view, orthographic, looking straight down
            var topCam = B.Go("CameraTop", handlerGo, typeof(Camera), typeof(AudioListener), typeof(TopViewController));
            topCam.tag = "MainCamera";
            topCam.transform.localPosition = new Vector3(0f, 20f, 0f);
            topCam.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
            var top = topCam.GetComponent<Camera>();
            top.orthographic = true;
            top.orthographicSize = 6f;
            top.enabled = false;
            topCam.GetComponent<AudioListener>().enabled = false;
            var topController = topCam.GetComponent<TopViewController>();
            topController.controllerHandler = handlerGo;
            topController.enabled = false;

            // 2: first person: the character walks on y = 0 (height 2 m, centre 1 m above its feet)
            var fpc = B.Go("First Person Controller", handlerGo, typeof(CharacterController), typeof(Movement), typeof(Orbit), typeof(CameraSettings));
            fpc.transform.localPosition = new Vector3(0f, 1f, -5f);
            var cc = fpc.GetComponent<CharacterController>();
            cc.height = 2f;
            cc.radius = 0.4f;
            cc.center = Vector3.zero;
            fpc.GetComponent<Movement>().enabled = false;
            fpc.GetComponent<Orbit>().enabled = false;
            fpc.GetComponent<CameraSettings>().enabled = false;
            var fpsCam = B.Go("Main Camera", fpc, typeof(Camera), typeof(AudioListener));
            fpsCam.tag = "MainCamera";
            fpsCam.transform.localPosition = new Vector3(0f, 0.8f, 0f);
            fpsCam.GetComponent<Camera>().fieldOfView = 60f;
            fpsCam.GetComponent<Camera>().enabled = false;
            fpsCam.GetComponent<AudioListener>().enabled = false;

            var dragCenter = B.Go("Orbit Drag Center", handlerGo);

            var orbit = orbitCam.GetComponent<OrbitCenterRotation>();
            orbit.target = orbitCenter.transform;
            orbit.newDragCenter = dragCenter.transform;
            orbit.CenterHeight = 1f;
            orbit.distanceMin = 2f;
            orbit.distanceMax = 30f;
            orbit.minimumY = -1f;
            orbit.maximumY = 75f;
            orbit.WaitTimeTillAutoOrbitRotation = 8f;
            orbit.AutoOrbitSpeed = 1f;
            orbit.startStopRotation = KeyCode.None;

            handler.Controllers = new[] { orbitCenter, topCam, fpc };
        }

        static void BuildLights()
        {
            SetLight(B.Go("UserLight", (Transform)null, typeof(Light)), LightType.Spot, 1f, new Vector3(0f, 5f, -4f), Quaternion.Euler(50f, 0f, 0f));
            SetLight(B.Go("Brightness", (Transform)null, typeof(Light)), LightType.Directional, 0.8f, new Vector3(0f, 10f, 0f), Quaternion.Euler(50f, -30f, 0f));
            SetLight(B.Go("TopviewLight", (Transform)null, typeof(Light)), LightType.Directional, 1f, new Vector3(0f, 10f, 0f), Quaternion.Euler(90f, 0f, 0f));
            SetLight(B.Go("TerrainLight", (Transform)null, typeof(Light)), LightType.Directional, 0.5f, new Vector3(0f, 10f, 0f), Quaternion.Euler(60f, 150f, 0f));
        }

        static void SetLight(GameObject g, LightType type, float intensity, Vector3 pos, Quaternion rot)
        {
            var l = g.GetComponent<Light>();
            l.type = type;
            l.intensity = intensity;
            if (type == LightType.Spot) { l.range = 20f; l.spotAngle = 70f; }
            g.transform.localPosition = pos;
            g.transform.localRotation = rot;
        }

        // ---------------------------------------------------------------- assets of the scene
        static void BuildAssets()
        {
            if (selectionBoxPrefab != null && parkettPrefab != null && symaPrefab != null) return;
            using (Engine.AssetScope())
            {
                // the box of Ctrl+drag selection (SelectionManager scales it): a trigger with a body, out of the raycasts
                var box = B.Go("SelectionBox", (Transform)null, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(Rigidbody), typeof(SelectionTrigger));
                box.tag = "Selectionbox";
                box.layer = 2;
                box.GetComponent<MeshFilter>().sharedMesh = Catalogue.BoxMesh(Vector3.one);
                box.GetComponent<MeshRenderer>().sharedMaterial = B.Mat("SelectionBox", "Standard", new Color(0.3f, 0.6f, 1f, 0.25f));
                var bc = box.GetComponent<BoxCollider>();
                bc.isTrigger = true;
                bc.center = Vector3.zero;
                bc.size = Vector3.one;
                var rb = box.GetComponent<Rigidbody>();
                rb.isKinematic = true;
                rb.useGravity = false;
                selectionBoxPrefab = box;

                // a parquet board: 1 x 1 m, 1 cm thick, lying on y = 0 (UI_Menu_Booth scales x and z, colours it)
                var board = B.Go("ParkettElement", (Transform)null, typeof(MeshFilter), typeof(MeshRenderer));
                board.GetComponent<MeshFilter>().sharedMesh = Catalogue.BoxMesh(new Vector3(1f, 0.01f, 1f), new Vector3(0f, 0.005f, 0f));
                board.GetComponent<MeshRenderer>().sharedMaterial = B.Mat("Parkett", "Standard", new Color(0.6f, 0.45f, 0.3f, 1f));
                parkettPrefab = board;

                // a booth wall segment, 1 m long towards -x from its pivot, 2.5 m high (UI_Menu_Booth.recalculateSyma)
                var wall = B.Go("SymaElement", (Transform)null, typeof(MeshFilter), typeof(MeshRenderer));
                wall.GetComponent<MeshFilter>().sharedMesh = Catalogue.BoxMesh(new Vector3(1f, 2.5f, 0.05f), new Vector3(-0.5f, 1.25f, 0.025f));
                wall.GetComponent<MeshRenderer>().sharedMaterial = B.Mat("Syma", "Standard", new Color(0.95f, 0.95f, 0.95f, 1f));
                symaPrefab = wall;
            }
        }

        /// <summary>Global.floorMaterials: Standard materials with a 140 x 140 px texture each (UIHandler makes the
        /// tiles' sprites from Rect(0, 0, 140, 140)); the last tile is the "own image" upload.</summary>
        static List<Material> FloorMaterials()
        {
            var list = new List<Material>();
            foreach (var (name, a, b) in new[]
            {
                ("Parkett_Eiche", new Color(0.70f, 0.52f, 0.33f), new Color(0.62f, 0.45f, 0.28f)),
                ("Teppich_Grau", new Color(0.45f, 0.45f, 0.47f), new Color(0.40f, 0.40f, 0.42f)),
                ("Teppich_Blau", new Color(0.15f, 0.25f, 0.55f), new Color(0.12f, 0.20f, 0.48f)),
                ("Fliese_Weiss", new Color(0.95f, 0.95f, 0.95f), new Color(0.85f, 0.85f, 0.85f)),
                ("EigenesBild", new Color(1f, 1f, 1f), new Color(0.8f, 0.8f, 0.8f)),
            })
                list.Add(B.Mat(name, "Standard", Color.white, Checker(name, a, b)));
            return list;
        }

        static Texture2D Checker(string name, Color a, Color b, int size = 140, int cell = 20)
        {
            var t = new Texture2D(size, size) { name = name };
            var px = new Color[size * size];
            for (int y = 0; y < size; y++)
                for (int x = 0; x < size; x++)
                    px[y * size + x] = ((x / cell + y / cell) & 1) == 0 ? a : b;
            t.SetPixels(px);
            t.Apply();
            return t;
        }

        static Color PresetColour(int i)
        {
            Color[] c = { new Color(0.8f, 0.3f, 0.3f), new Color(0.3f, 0.6f, 0.8f), new Color(0.4f, 0.7f, 0.4f), new Color(0.8f, 0.7f, 0.3f) };
            return c[i % c.Length];
        }

        /// <summary>The .efed files of Data/SUB next to the executable as TextAssets (sorted by name), else none.</summary>
        static List<TextAsset> LoadEfed(string sub)
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Data", sub);
            if (!Directory.Exists(dir)) return new List<TextAsset>();
            return Directory.GetFiles(dir, "*.efed").OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) }).ToList();
        }
    }
}
