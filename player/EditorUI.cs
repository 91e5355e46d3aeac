// The editor scene's UI half, built in code as the scene file would hold it: the root "UI" (Canvas,
// RendaVex.UIHandler) and the whole tree of names, paths and child indices that the scripts look up
// (UIHandler.Awake/Start, UI_Menu_*, UI_Manipulate, UI_Messages, PocketUI2, OnlineSaveList,
// SaveAndLoad, SaveOnline, WebGlMemory, FadeScreenInOut), with the components they read, each UI
// script's inspector values, and every public UI handler wired to a control (a button calls its
// handler with its argument, a toggle, slider, input field or dropdown calls it when its value
// changes). Handlers on world objects are found when the control is used, since the world half
// (EditorWorld) builds those objects. Panels get screen rectangles at the screen edges (1920 x 1080,
// origin bottom left) and the groups carry MouseOverUI, so the pointer over a panel counts as over
// the UI; the middle of the screen stays free for the 3D view.
using System;
using System.Collections.Generic;
using System.Linq;
using RendaVex;
using SunCubeStudio.Localization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Build's order matters. BuildHeader must run before BuildPerspectiveMenu, which finds
    /// UI_ShowMenuButton under EditorRefs.uiRoot. The world entries of EditorRefs (ppProfile,
    /// ppVolume, world, the board and wall prefabs and pools) must be set before Build, since the
    /// booth, effects and load menus read them while building. Most panels get no rectangle when
    /// created; Layout and Place give them one afterwards, sized from their children.
    /// </summary>
    public static class EditorUI
    {
        /// <summary>
        /// RowH is the height of one auto-laid row and Pad the margin around laid-out rows. Rows
        /// are drawn RowH - 2 high, so neighbours keep a 2 px gap, and a scroll area counts as 5
        /// rows, 160 px.
        /// </summary>
        const float RowH = 32f, Pad = 4f;

        // ---- assets, built once (prefabs inside Engine.AssetScope, materials and textures) ----
        static GameObject folderItemPrefab, inventoryItemPrefab;
        /// <summary>
        /// The four built-in texture materials; BuildManipulate gives UI_Manipulate a new list
        /// holding them, not this list itself.
        /// </summary>
        static List<Material> includedTextures;
        static Material glassMaterial, rgbMaterial, userMaterial;
        static Texture2D illuminationTexture;

        /// <summary>Containers whose children are laid out in N columns instead of one per row.</summary>
        static readonly Dictionary<Transform, int> columns = new Dictionary<Transform, int>();

        // =====================================================================================
        // Resources: the UI prefabs the scripts load by name and the localisation table
        // =====================================================================================

        public static void RegisterPrefabs()
        {
            // Objects built inside AssetScope become assets, as Tile's summary says. The
            // Localization TextAsset is registered after the scope has closed.
            using (Engine.AssetScope())
            {
                // UIHandler.Awake: one tile per Global.floorMaterials (Image sprite, Button -> UI_Menu_Floor.SetNewFloorMaterial)
                Resources.Register("UI_FloorElement", Tile("UI_FloorElement", 140, 140));
                // UIHandler.Start: one tile per Global.presetSprites (Image sprite, Button -> UI_Menu_Load.LoadPreset)
                Resources.Register("UI_PresetElement", Tile("UI_PresetElement", 140, 140));
                // UI_Menu_Load.ShowLocalSaves: a row per local save (Button, child 0 Text = file name)
                var row = Tile("UI_SaveListElement", 330, 40);
                // The save list reads the file name from child 0, so this Text is the row's first
                // and only child.
                B.Text("Text", row, "");
                Resources.Register("UI_SaveListElement", row);
                // UI_Manipulate.SetEdit / UpdateSearch: a row per variant or search hit (Image, Button, child 0 Text)
                var item = Tile("UI_Edit_Item", 400, 38);
                B.Text("Text", item, "");
                Resources.Register("UI_Edit_Item", item);
            }
            // The localization table is generated text, one "key=text" entry per line, built by
            // LocalizationText.
            Resources.Register("Localization", new TextAsset(LocalizationText()) { name = "Localization" });
        }

        /// <summary>A clickable tile: RectTransform, Image, Button (an asset when built in an AssetScope).</summary>
        static GameObject Tile(string name, float w, float h)
        {
            // A null parent makes the tile a root object, and its size is set through sizeDelta
            // alone.
            var g = B.UI(name, (Transform)null, typeof(Image), typeof(Button));
            ((RectTransform)g.transform).sizeDelta = new Vector2(w, h);
            return g;
        }

        /// <summary>
        /// Keys missing from this table get their label and description made from the key itself in
        /// LocalizationText.
        /// </summary>
        static readonly Dictionary<string, string[]> labels = new Dictionary<string, string[]>
        {
            // key: { label, description }
            { "None", new[] { "Sonstiges", "Weitere Elemente" } },
            { "Aluvision", new[] { "Aluvision", "Rahmensystem für Wände, Rückwände und Leuchtrahmen" } },
            { "Counter", new[] { "Theken", "Empfangs- und Bartheken" } },
            { "Deko", new[] { "Dekoration", "Pflanzen, Bildschirme, Personen und Accessoires" } },
            { "Exponat", new[] { "Exponate", "Eigene Exponate und Vitrinen" } },
            { "Grafik", new[] { "Grafik", "Grafiken und Bilder" } },
            { "Mobiliar", new[] { "Mobiliar", "Tische, Stühle und Regale" } },
            { "Penguin", new[] { "Penguin", "Leichtbauwände und Displays" } },
            { "Popup", new[] { "Pop-up", "Faltdisplays und Pop-up-Wände" } },
            { "AV_HL", new[] { "Leuchtrahmen", "Aluvision mit Hinterleuchtung" } },
            { "Accessoires", new[] { "Accessoires", "Zubehör" } },
            { "BannerBow", new[] { "Banner Bow", "Gebogene Bannerdisplays" } },
            { "Konkav", new[] { "Konkav", "Konkav gebogene Wände" } },
            { "Media", new[] { "Bildschirme", "Monitore und Medienstelen" } },
            { "Menschen", new[] { "Personen", "Figuren für den Massstab" } },
            { "Panel_Gerade", new[] { "Gerade Wände", "Gerade Wandelemente" } },
            { "Panel_Rund", new[] { "Runde Wände", "Gebogene Wandelemente" } },
            { "Pflanzen", new[] { "Pflanzen", "Grünpflanzen" } },
            { "Raumtrenner", new[] { "Raumtrenner", "Freistehende Trennwände" } },
            { "Spezial", new[] { "Spezial", "Besondere Elemente" } },
            { "Standard", new[] { "Standard", "Standardelemente" } },
            { "Theken", new[] { "Theken", "Thekenelemente" } },
        };

        /// <summary>"key=text" lines for the keys PocketUI2 sets: each SystemTypeDB and SystemSubTypeDB name and "NAME_desc".</summary>
        static string LocalizationText()
        {
            // The first line starts with "#"; after it, each name gets two lines.
            var sb = new System.Text.StringBuilder("# Stand-Editor: inventory categories (SystemTypeDB) and subtypes (SystemSubTypeDB)\n");
            // Names of both enums are joined, and Distinct drops a name the second enum shares
            // with the first, so each key is written once. A name found in labels uses its label
            // and description. Any other uses the name with underscores turned to spaces for both,
            // so a name "A_B" writes "A_B=A B" and "A_B_desc=A B".
            foreach (var name in Enum.GetNames(typeof(EfSystemDB.SystemTypeDB)).Concat(Enum.GetNames(typeof(EfSystemDB.SystemSubTypeDB))).Distinct())
            {
                string[] l = labels.TryGetValue(name, out var v) ? v : new[] { name.Replace('_', ' '), name.Replace('_', ' ') };
                sb.Append(name).Append('=').Append(l[0]).Append('\n');
                sb.Append(name).Append("_desc=").Append(l[1]).Append('\n');
            }
            return sb.ToString();
        }

        static void EnsureAssets()
        {
            // folderItemPrefab marks everything below as built, so later Build calls reuse the
            // prefabs, materials and texture instead of making new ones.
            if (folderItemPrefab != null) return;
            using (Engine.AssetScope())
            {
                // OnlineSaveList.folderItem: Button, child 0 Text
                folderItemPrefab = Tile("UI_OnlineFolderItem", 330, 30);
                // The online folder list reads its row text from child 0.
                B.Text("Text", folderItemPrefab, "");

                // PocketUI2.inventoryItem: Button + InventarItemAttachedObjects; children 0 Image, 1 and 2 Text with
                // UILocalization (title, description), 3 and 4 markers (unavailable, replaced)
                inventoryItemPrefab = Tile("UI_InventoryItem", 300, 128);
                // Children are made in the order the scripts index them: 0 Icon, 1 Title, 2
                // Description, 3 Unavailable, 4 Replaced. Adding or moving one shifts these
                // indices.
                inventoryItemPrefab.AddComponent<InventarItemAttachedObjects>();
                // The icon is not a raycast target, so it never takes the pointer.
                B.Image("Icon", inventoryItemPrefab).raycastTarget = false;
                B.Text("Title", inventoryItemPrefab).gameObject.AddComponent<UILocalization>();
                B.Text("Description", inventoryItemPrefab).gameObject.AddComponent<UILocalization>();
                // Both markers start hidden.
                B.Text("Unavailable", inventoryItemPrefab, "nicht mehr lieferbar").gameObject.SetActive(false);
                B.Text("Replaced", inventoryItemPrefab, "ersetzt").gameObject.SetActive(false);
            }
            // UI_Manipulate inspector: built-in textures, glass, plain and user materials, illumination texture
            includedTextures = new List<Material>();
            // Four plain-coloured 64 x 64 textures, each wrapped in a white Custom/RotateTexture
            // material. The included-texture buttons take their labels from each material's
            // mainTexture name.
            var tex = new (string name, Color color)[] { ("Holz", new Color(0.6f, 0.42f, 0.25f)), ("Beton", new Color(0.6f, 0.6f, 0.58f)), ("Stoff", new Color(0.3f, 0.35f, 0.5f)), ("Metall", new Color(0.75f, 0.76f, 0.8f)) };
            foreach (var t in tex)
                includedTextures.Add(B.Mat("Included_" + t.name, "Custom/RotateTexture", Color.white, B.Tex(t.name, t.color, 64, 64)));
            glassMaterial = B.Mat("Glass", "Transparent/Reflective Specular", new Color(0.8f, 0.9f, 1f, 0.3f));
            rgbMaterial = B.Mat("RGB", "Standard", Color.white);
            userMaterial = B.Mat("UserTexture", "Custom/RotateTexture", Color.white);
            illuminationTexture = B.Tex("Illumination", Color.white, 64, 64);
        }

        // =====================================================================================
        // The scene's UI
        // =====================================================================================

        public static void Build()
        {
            // EnsureAssets runs first because the inventory and folder prefabs and the
            // UI_Manipulate materials are handed out while the sections are built.
            EnsureAssets();
            // columns is keyed by Transforms of a single build, so each Build starts it empty.
            columns.Clear();

            var ui = B.UI("UI", (Transform)null, typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster), typeof(UIHandler));
            Stretch(ui);
            // The root Canvas goes into UIHandler's canvas list.
            ui.GetComponent<UIHandler>().uiCanvasList.Add(ui.GetComponent<Canvas>());
            // uiRoot is set before the sections, since BuildPerspectiveMenu looks up the header's
            // menu button through it.
            EditorRefs.uiRoot = ui;

            BuildHeader(ui);
            BuildPerspectiveMenu(ui);
            BuildTools(ui);
            BuildManipulate(ui);
            BuildMessages(ui);
            BuildOnlineSaveList(ui);

            // FadeScreenInOut.FadeObject: a full-screen Image (never catches the pointer)
            var fade = B.Image("UI_FadeScreen", ui);
            // The fade image is created last, so as the last child of the root it draws over every
            // other panel. With no raycast target, it never blocks a click.
            Stretch(fade.gameObject);
            fade.color = Color.black;
            fade.raycastTarget = false;
            EditorRefs.fadeObject = fade.gameObject;
        }

        // ---- world components, looked up when a control is used ----
        static T World<T>(string objectName) where T : Component => GameObject.Find(objectName).GetComponent<T>();
        /// <summary>
        /// These find the world object by name when a control is used, not at build time.
        /// GameObject.Find sees only active objects, so if the object is absent or inactive, the
        /// handler throws NullReferenceException.
        /// </summary>
        static Global GlobalComp => World<Global>("World");
        static SaveAndLoad Vorlage => World<SaveAndLoad>("_Vorlage");
        static PocketUI2 PocketUI => World<PocketUI2>("Pocket");
        static ControllerHandler Controllers => World<ControllerHandler>("Controller Handler");

        // ---------------------------------------------------------------- header
        static void BuildHeader(GameObject ui)
        {
            var header = Group("UI_Header", ui, typeof(MouseOverUI));
            // Rect takes x, y, width and height from the parent's bottom left. The logo box at y
            // 1010 with height 70 meets the top of the 1080-high screen.
            var logo = Panel("UI_LogoBox", header).Rect(0, 1010, 700, 70);
            B.Text("UI_Logo", logo, "Stand-Editor").gameObject.Rect(10, 20, 200, 40);
            var titleGroup = B.UI("UI_HeaderTitleGroup", logo).Rect(220, 0, 400, 70);
            B.Text("UI_HeaderTitleText", titleGroup, "").gameObject.Rect(0, 35, 400, 35);
            B.Text("UI_HeaderDescriptionText", titleGroup, "").gameObject.Rect(0, 0, 400, 35);
            // shown by UIHandler.Awake
            B.Button("UI_EXIT", logo, () => GlobalComp.ShowExitMessage(), "Beenden").gameObject.Rect(620, 10, 75, 50).Inactive();
            BuildTutorial(logo);

            var area = B.UI("UI_MenuButtonAera", header).Rect(710, 1010, 80, 70);
            // its handler (show/hide UI_SubMenu) is added by BuildPerspectiveMenu
            B.Button("UI_ShowMenuButton", area, null, "Menü").gameObject.Rect(0, 0, 80, 70);

            // SaveAndLoad.sceneTitle, WebGlMemory.memoryText
            EditorRefs.sceneTitle = B.Text("UI_SceneTitle", header, "...");
            // The scene title and the memory text share x 800 right of the menu button, the title
            // above.
            EditorRefs.sceneTitle.gameObject.Rect(800, 1045, 600, 30);
            EditorRefs.memoryText = B.Text("UI_MemoryText", header, "");
            EditorRefs.memoryText.gameObject.Rect(800, 1012, 600, 30);
        }

        // UI_Header/UI_LogoBox/UI_Tutorial: child 0/child 0 step text, child 4 correct flash; named buttons and steps
        static void BuildTutorial(GameObject logo)
        {
            // Negative y puts the tutorial outside its parent: it spans -165 to -5, so its top
            // edge lies 5 px under the logo box.
            var tut = Panel("UI_Tutorial", logo, typeof(UI_Menu_Tutorial)).Rect(100, -165, 460, 160);
            var t = tut.GetComponent<UI_Menu_Tutorial>();

            // The trailing numbers are the child indices UI_Menu_Tutorial reads, so the order of
            // these creations has to stay.
            var head = B.UI("UI_TutorialHeader", tut).Rect(0, 125, 460, 35);                        // 0
            B.Text("UI_TutorialStepText", head, "Tutorial 0 / 13").gameObject.Rect(5, 0, 450, 35);  // 0/0

            var buttons = B.UI("UI_TutorialButtons", tut).Rect(0, 0, 460, 36);                      // 1
            B.Button("UI_TutorialStart", buttons, t.StartTutorial, "Tutorial starten").gameObject.Rect(0, 0, 150, 36);
            var adv = B.Button("UI_TutorialGotoAdvanced", buttons, t.StartTutorial, "Fortgeschritten");
            adv.onClick.AddListener(() => t.GotoStep(14));   // the first step after the 13 beginner steps
            adv.gameObject.Rect(155, 0, 150, 36);
            // Restart uses the same rectangle as UI_TutorialGotoAdvanced and starts inactive, as
            // do the previous and next buttons.
            B.Button("UI_TutorialRestart", buttons, t.StartTutorial, "Neu beginnen").gameObject.Rect(155, 0, 150, 36).Inactive();
            B.Button("UI_TutorialPreviousStep", buttons, t.SetPreviousStep, "<").gameObject.Rect(310, 0, 70, 36).Inactive();
            B.Button("UI_TutorialNextStep", buttons, t.SetNextStep, ">").gameObject.Rect(385, 0, 70, 36).Inactive();

            var steps = B.UI("UI_TutorialStepsItems", tut).Rect(0, 40, 460, 85);                    // 2
            // Steps 0 through 56, 57 in all. Each is inactive and fills UI_TutorialStepsItems;
            // step i is child i of that holder and shows TutorialText(i).
            for (int i = 0; i <= 56; i++)
            {
                var s = Stretch(B.UI("UI_TutorialStep" + i, steps)).Inactive();
                Stretch(B.Text("Text", s, TutorialText(i)).gameObject);
            }
            Stretch(B.Text("UI_TutorialInfo", tut, "").gameObject);                                    // 3
            var flash = B.Image("UI_TutorialCorrectFlash", tut);                                       // 4
            Stretch(flash.gameObject);
            flash.raycastTarget = false;
            // Alpha 0 keeps the flash invisible until its colour is changed.
            flash.color = new Color(0.3f, 0.9f, 0.3f, 0f);
            t.prevTip = B.Text("UI_PrevTip", tut, "Zurück: Ziffernblock /").gameObject.Rect(310, -30, 150, 28).Inactive();  // 5
            t.nextTip = B.Text("UI_NextTip", tut, "Weiter: Ziffernblock *").gameObject.Rect(310, -30, 150, 28).Inactive();  // 6
        }

        /// <summary>
        /// Only steps 0, 1, 2, 13 and 56 have their own text; every other step gets a numbered
        /// default, so step 7 reads "Tutorial Schritt 7.".
        /// </summary>
        static string TutorialText(int i)
        {
            switch (i)
            {
                case 0: return "Willkommen! Starte das Tutorial, um den Editor kennenzulernen.";
                case 1: return "Öffne das Inventar mit I oder dem Knopf Inventar.";
                case 2: return "Wähle eine Kategorie, dann einen Typ und ein Element.";
                case 13: return "Die Grundlagen sind geschafft. Weiter mit den Fortgeschrittenen.";
                case 56: return "Das Tutorial ist beendet. Viel Erfolg mit deinem Stand!";
                default: return "Tutorial Schritt " + i + ".";
            }
        }

        // ---------------------------------------------------------------- view menu
        static void BuildPerspectiveMenu(GameObject ui)
        {
            var pm = Group("UI_PerspectiveMenu", ui, typeof(MouseOverUI));
            var rotation = Group("UI_Menu_Rotation", pm);
            // The view menu's right edge is 1560 + 360 = 1920, the screen's right edge.
            var menu = Panel("UI_Menu", rotation).Rect(1560, 1010, 360, 70);
            var main = B.UI("UI_MainMenu", menu).Rect(0, 0, 360, 70);
            // Mode numbers 0, 1 and 2 are the indices the state report names orbit, top view and
            // first person.
            B.Button("UI_OrbitMenuButton", main, () => Controllers.modeClickMainMenu(0), "Orbit").gameObject.Rect(0, 0, 118, 70);
            B.Button("UI_TopViewMenuButton", main, () => Controllers.modeClickMainMenu(1), "Draufsicht").gameObject.Rect(121, 0, 118, 70);
            B.Button("UI_FirstPersonMenuButton", main, () => Controllers.modeClickMainMenu(2), "Ich-Perspektive").gameObject.Rect(242, 0, 118, 70);

            var sub = Panel("UI_SubMenu", menu);
            B.Button("UI_HomepageButton", sub, () => PocketUI.OpenHomepage(), "Homepage");
            B.Button("UI_YoutubeButton", sub, () => PocketUI.OpenYoutube(), "YouTube");
            // Help flips UIHandler.ui_Help between shown and hidden.
            B.Button("UI_HelpButton", sub, () => { var h = UIHandler.ui_Help; h.SetActive(!h.activeSelf); }, "Hilfe");
            // Three buttons measure 3 x 32 + 4 = 100, and Layout adds 4 for a height of 104. The
            // rectangle is (0, -109, 360, 104), so its top sits 5 px under UI_Menu.
            Layout(sub, 0, -5, 360);   // below UI_Menu (coordinates in its rectangle)
            sub.SetActive(false);

            // Found by path, so BuildHeader must already have made it; it was created with no
            // handler, and this toggle becomes its only one.
            var show = EditorRefs.uiRoot.transform.Find("UI_Header/UI_MenuButtonAera/UI_ShowMenuButton").GetComponent<Button>();
            show.onClick.AddListener(() => sub.SetActive(!sub.activeSelf));
        }

        // ---------------------------------------------------------------- tools
        static void BuildTools(GameObject ui)
        {
            // The tools group holds the bar, the tool menus, help, tips, the info bar and the
            // inventory.
            var toolsGo = Group("UI_Tools", ui, typeof(UI_Menu_Tools), typeof(MouseOverUI));
            var tools = toolsGo.GetComponent<UI_Menu_Tools>();

            // tool bar at the left edge: each button opens or closes its menu (state 2)
            var bar = new (string name, string label, Action click)[]
            {
                ("UI_BoothSize", "Stand", () => tools.SetBoothMenu(2)),
                ("UI_GridSnap", "Raster", () => tools.SetGridSnapMenu(2)),
                ("UI_Floor", "Boden", () => tools.SetFloorMenu(2)),
                ("UI_Lights", "Licht", () => tools.SetLightMenu(2)),
                ("UI_FrontSideCount", "Seiten", () => tools.SetFrontSideCountMenu(2)),
                ("UI_Effects", "Effekte", () => tools.SetEffectsMenu(2)),
                ("UI_Settings", "Optionen", () => tools.SetSettingsMenu(2)),
                ("UI_Save", "Speichern", () => tools.SetSaveMenu(2)),
                ("UI_Load", "Laden", () => tools.SetLoadMenu(2)),
                ("UI_Inventar", "Inventar", () => tools.SetInventarMenu(2)),
            };
            // Ten buttons from y 950 downwards, 62 px apart and 58 high, so the last, UI_Inventar,
            // sits at y 392.
            for (int i = 0; i < bar.Length; i++)
                B.Button(bar[i].name, toolsGo, bar[i].click, bar[i].label).gameObject.Rect(0, 950 - i * 62, 90, 58);

            // All tool menus share one slot right of the bar, at x 100 with top edge 840 and width
            // 440. Each is laid out and then hidden.
            const float mx = 100, top = 840, mw = 440;
            var booth = BuildBoothMenu(toolsGo, tools); Layout(booth, mx, top, mw); booth.SetActive(false);
            var snap = BuildGridSnapMenu(toolsGo, tools); Layout(snap, mx, top, mw); snap.SetActive(false);
            // The floor menu is handed the booth menu's UI_Menu_Booth, so the booth menu is built
            // first.
            var floor = BuildFloorMenu(toolsGo, tools, booth.GetComponent<UI_Menu_Booth>()); Layout(floor, mx, top, mw); floor.SetActive(false);
            var lights = BuildLightsMenu(toolsGo, tools); Layout(lights, mx, top, mw); lights.SetActive(false);
            var front = BuildFrontSideCountMenu(toolsGo, tools); Layout(front, mx, top, mw); front.SetActive(false);
            var effects = BuildEffectsMenu(toolsGo, tools); Layout(effects, mx, top, mw); effects.SetActive(false);
            var settings = BuildSettingsMenu(toolsGo, tools); Layout(settings, mx, top, mw); settings.SetActive(false);
            var save = BuildSaveMenu(toolsGo, tools); Layout(save, mx, top, mw); save.SetActive(false);
            // BuildLoadMenu gives its parts fixed rectangles, so Layout is not called for it.
            var load = BuildLoadMenu(toolsGo, tools); load.SetActive(false);   // laid out in BuildLoadMenu

            // help panel (UI_Menu_Tools.Hide closes it; Manipulate ignores the world while it is open)
            var help = Panel("UI_Help", toolsGo).Rect(460, 140, 1000, 760);
            Stretch(B.Text("UI_HelpText", help, HelpText).gameObject);
            B.Button("UI_Close", help, tools.HideAllTools, "Schliessen").gameObject.Rect(880, 10, 110, 40);
            help.SetActive(false);

            // key tip next to the element under the mouse (Global.SetKeyTip)
            var keys = Panel("UI_Keys", toolsGo).Rect(1500, 40, 410, 230);
            // Raycasting is off for the key tip and the start tip, so neither ever takes the
            // pointer.
            keys.GetComponent<Image>().raycastTarget = false;
            Stretch(B.Text("UI_KeysText", keys, KeyTipText).gameObject);
            keys.SetActive(false);

            // UI_Menu_Tools.startTipElement: the first hint, hidden when any tool is used
            var tip = Panel("UI_StartTip", toolsGo).Rect(660, 60, 600, 60);
            tip.GetComponent<Image>().raycastTarget = false;
            Stretch(B.Text("Text", tip, "Drücke I oder klicke auf Inventar, um Elemente in den Stand zu stellen.").gameObject);
            tools.startTipElement = tip;

            // info bar (child 0 = ui_infoText) and the console it opens with Ctrl+Shift+click
            B.Button("UI_Infobar", toolsGo, () => tools.SetInfobarMenu(2), "-").gameObject.Rect(0, 0, 500, 30);
            var info = Panel("UI_InfobarMenu", toolsGo).Rect(0, 30, 700, 330);
            var scroller = B.Scroll("UI_ConsoleScroller", info, out var consoleContent).Rect(5, 46, 690, 280);
            // FillScroll stretches the console's viewport and content; the console log then fills
            // the content.
            FillScroll(scroller.transform);
            Stretch(B.Text("ConsoleLog", consoleContent, "").gameObject);
            var titleGroup = B.UI("UI_BoothTitleGroup", info).Rect(5, 5, 690, 36);
            B.Input("UI_ConsoleInput", titleGroup).gameObject.Rect(0, 0, 490, 36);
            B.Button("UI_Close", titleGroup, () => tools.SetInfobarMenu(2), "X").gameObject.Rect(595, 0, 95, 36);
            info.SetActive(false);

            BuildInventory(toolsGo);
        }

        const string HelpText =
            "Maus: links ziehen drehen, rechts ziehen verschieben, Rad zoomen.  F1 Orbit, F2 Draufsicht, F3 Ich-Perspektive, Tab wechselt.\n" +
            "Element unter der Maus: 1/X/Z verschieben, Y Höhe, 2 drehen, 3 skalieren, E/4 Farbe und Bild, R/5 Varianten, H Höhe,\n" +
            "F Seiten, M spiegeln, C kopieren, Shift+D duplizieren, Entf löschen, Strg+Z/Y rückgängig/wiederholen.\n" +
            "I Inventar, Enter Schnellsuche, Shift+Entf alles löschen, Shift+L Licht an/aus, Esc schliesst Menüs.";
        const string KeyTipText =
            "1 / X / Z  verschieben\nY  Höhe\n2  drehen\nE / 4  Farbe und Bild\nR / 5  Varianten\nH  Höhe wählen\nEntf  löschen";

        // UI_Tools/UI_BoothSizeMenu: child 1 / 5 size texts, child 9 grid toggle, SymaHolder/ToggleGroupSyma/...
        static GameObject BuildBoothMenu(GameObject toolsGo, UI_Menu_Tools tools)
        {
            // The trailing child indices are what UI_Menu_Booth reads, so creation order fixes
            // them. In Layout, SymaHolder and UI_ParkettHolder are containers and get one row per
            // child.
            var menu = Panel("UI_BoothSizeMenu", toolsGo, typeof(UI_Menu_Booth));
            var mb = menu.GetComponent<UI_Menu_Booth>();
            B.Text("UI_BoothSizeXLabel", menu, "Breite (X)");                                    // 0
            B.Text("UI_BoothSizeXText", menu, "5 m");                                            // 1
            B.Button("UI_BoothPlusX", menu, mb.BoothPlusX, "+ 1 m");                             // 2
            B.Button("UI_BoothMinusX", menu, mb.BoothMinusX, "- 1 m");                           // 3
            B.Text("UI_BoothSizeZLabel", menu, "Tiefe (Z)");                                     // 4
            B.Text("UI_BoothSizeZText", menu, "5 m");                                            // 5
            B.Button("UI_BoothPlusZ", menu, mb.BoothPlusZ, "+ 1 m");                             // 6
            B.Button("UI_BoothMinusZ", menu, mb.BoothMinusZ, "- 1 m");                           // 7
            B.Text("UI_GridLabel", menu, "Raster");                                              // 8
            B.Toggle("UI_GridToggle", menu, false, _ => mb.GridDisplayCheckboxChanged(), "Raster anzeigen");  // 9

            var symaHolder = B.UI("SymaHolder", menu);                                           // 10
            B.Text("UI_SymaLabel", symaHolder, "Standtyp (Wände)");
            var groupGo = B.UI("ToggleGroupSyma", symaHolder, typeof(ToggleGroup));
            var group = groupGo.GetComponent<ToggleGroup>();
            // allowSwitchOff lets all four wall-type toggles be off at once; sharing the group
            // keeps at most one on.
            group.allowSwitchOff = true;
            foreach (var (name, label) in new[] { ("UI_ToggleSymaKopf", "Kopfstand"), ("UI_ToggleSymaEL", "Eckstand links"), ("UI_ToggleSymaER", "Eckstand rechts"), ("UI_ToggleSymaReihen", "Reihenstand") })
                B.Toggle(name, groupGo, false, _ => mb.recalculateSyma(), label).group = group;

            mb.parkettToggle = B.Toggle("UI_ParkettToggle", menu, false, _ => mb.SetParkettUi(), "Parkett verlegen");   // 11
            var holder = B.UI("UI_ParkettHolder", menu);                                         // 12
            mb.parkettUiHolder = holder;
            B.Text("UI_ParkettLabel", holder, "Brettlänge / Brettbreite (mm)");
            mb.parkett_L_Input = B.Input("UI_Parkett_L", holder, "1200");
            // Both board-size fields recalculate on every change, so typing a number digit by
            // digit recalculates each time.
            mb.parkett_L_Input.onValueChanged.AddListener(_ => mb.CalculateParkett());
            mb.parkett_B_Input = B.Input("UI_Parkett_B", holder, "200");
            mb.parkett_B_Input.onValueChanged.AddListener(_ => mb.CalculateParkett());
            // CalculateParkett reads onlyHalf (and turns it on itself when the boards fill the booth exactly)
            mb.onlyHalf = B.Toggle("UI_ParkettOnlyHalf", holder, false, null, "Halber Versatz");
            B.Button("UI_ParkettCalculate", holder, mb.CalculateParkett, "Berechnen");
            mb.parkettResult = B.Text("UI_ParkettResult", holder, "");
            B.Button("UI_Close", menu, tools.HideAllTools2, "Schliessen");                       // 13

            // world references: the board and wall prefabs and their pools
            mb.parkettElement = EditorRefs.parkettElement;
            mb.symaElement = EditorRefs.symaElement;
            mb.parkettPool = EditorRefs.parkettPool;
            mb.symaPool = EditorRefs.symaPool;

            // The parquet holder is hidden here, but Layout runs after this returns and Place does
            // not check activeness, so its rows still get rectangles.
            holder.SetActive(false);
            return menu;
        }

        // UI_Tools/UI_GridSnapMenu: child 1 toggle
        static GameObject BuildGridSnapMenu(GameObject toolsGo, UI_Menu_Tools tools)
        {
            // Three rows make this menu 104 high in Layout: the label sits at y 70, the toggle at
            // 38 and Close at 6, each 432 wide and 30 high.
            var menu = Panel("UI_GridSnapMenu", toolsGo, typeof(UI_Menu_GridSnap));
            var gs = menu.GetComponent<UI_Menu_GridSnap>();
            B.Text("UI_GridSnapLabel", menu, "Rasterfang");                                      // 0
            B.Toggle("UI_GridSnapToggle", menu, false, _ => gs.GridSnapCheckboxChanged(), "Am Raster einrasten");  // 1
            B.Button("UI_Close", menu, tools.HideAllTools2, "Schliessen");
            return menu;
        }

        // UI_Tools/UI_FloorMenu: child 0/child 0 floor toggle, child 1/0/0 tile holder (UIHandler.Awake)
        static GameObject BuildFloorMenu(GameObject toolsGo, UI_Menu_Tools tools, UI_Menu_Booth booth)
        {
            var menu = Panel("UI_FloorMenu", toolsGo, typeof(UI_Menu_Floor));
            var fl = menu.GetComponent<UI_Menu_Floor>();
            // The floor menu keeps a reference to the booth menu.
            fl.ui_menu_booth = booth;
            var holder = B.UI("UI_FloorToggleHolder", menu);                                     // 0
            B.Toggle("UI_FloorToggle", holder, false, _ => fl.FloorCheckboxChanged(), "Boden anzeigen");  // 0/0
            // UIHandler.Awake fills child 1/0/0 (Viewport/Content) with one tile per floor
            // material; in Layout, this scroll takes 5 rows, 160 px.
            B.Scroll("UI_FloorMaterials", menu, out _);                                          // 1 (Viewport/Content)
            B.Button("UI_Close", menu, tools.HideAllTools2, "Schliessen");
            return menu;
        }

        // UI_Tools/UI_LightsMenu: 1/1/0-3 and 2/1/0 sliders, 3 4 5 toggles, 7 slider, 9 light on/off, 10 lamps toggle
        static GameObject BuildLightsMenu(GameObject toolsGo, UI_Menu_Tools tools)
        {
            var menu = Panel("UI_LightsMenu", toolsGo, typeof(UI_Menu_Lights));
            var li = menu.GetComponent<UI_Menu_Lights>();
            B.Text("UI_LightsTitle", menu, "Licht");                                             // 0
            var persp = B.UI("UI_PerspectiveLightSliders", menu);                                 // 1
            B.Text("Label", persp, "Helligkeit Objekte, Boden, Spot; Spot-Richtung");
            var ps = B.UI("Sliders", persp);
            // The arguments are min, max, start value and handler. The brightness sliders run 0 to
            // 8 starting at 1; the spot direction runs 0 to 360.
            B.Slider("UI_BrightnessObjects", ps, 0, 8, 1, _ => li.BrightnessObjectsSliderValueChanged());
            B.Slider("UI_BrightnessFloor", ps, 0, 8, 1, _ => li.BrightnessFloorSliderValueChanged());
            B.Slider("UI_BrightnessSpot", ps, 0, 8, 1, _ => li.BrightnessSpotSliderValueChanged());
            B.Slider("UI_RotationSpot", ps, 0, 360, 0, _ => li.RotationSpotSliderValueChanged());
            var topView = B.UI("UI_TopViewLightSliders", menu);                                   // 2
            B.Text("Label", topView, "Helligkeit Draufsicht");
            var ts = B.UI("Sliders", topView);
            B.Slider("UI_BrightnessTopView", ts, 0, 8, 1, _ => li.BrightnessTopViewSliderValueChanged());
            // The top-view sliders start hidden.
            topView.SetActive(false);
            B.Toggle("UI_ShowLampsToggle", menu, false, _ => li.ShowLampsCheckboxChanged(), "Lampen anzeigen");          // 3
            B.Toggle("UI_LampsLightToggle", menu, false, _ => li.LampsLightCheckboxChanged(), "Licht der Lampen");       // 4
            B.Toggle("UI_SkinToggle", menu, true, _ => li.SetSkin(), "Heller Hintergrund");                               // 5
            B.Text("UI_LampsSpotLabel", menu, "Helligkeit der Lampen-Spots");                                              // 6
            B.Slider("UI_LampsSpotBrightness", menu, 0, 8, 0.2f, _ => li.BrightnessLampsSpotSliderValueChanged());       // 7
            B.Text("UI_LightOnOffLabel", menu, "Beleuchtung der Elemente (Shift+L)");                                    // 8
            B.Toggle("UI_LightOnOffToggle", menu, true, _ => GlobalComp.LightOnOff(), "Licht an");                       // 9
            // This toggle has no handler; its value is only read.
            B.Toggle("UI_LampsOnOffToggle", menu, true, null, "Lampen mitschalten");                                      // 10
            B.Button("UI_Close", menu, tools.HideAllTools2, "Schliessen");                                                // 11
            return menu;
        }

        static GameObject BuildFrontSideCountMenu(GameObject toolsGo, UI_Menu_Tools tools)
        {
            var menu = Panel("UI_FrontSideCountMenu", toolsGo, typeof(UI_Menu_FrontSideCount));
            var fc = menu.GetComponent<UI_Menu_FrontSideCount>();
            B.Text("UI_FrontSideCountLabel", menu, "Seiten des Elements (F, Shift+F)");
            B.Button("UI_PreviousSubElement", menu, fc.PreviousSubElement, "< Vorherige Seite");
            B.Button("UI_NextSubElement", menu, fc.NextSubElement, "Nächste Seite >");
            B.Button("UI_Close", menu, tools.HideAllTools2, "Schliessen");
            return menu;
        }

        static GameObject BuildEffectsMenu(GameObject toolsGo, UI_Menu_Tools tools)
        {
            var menu = Panel("UI_EffectsMenu", toolsGo, typeof(UI_Menu_Effects));
            var e = menu.GetComponent<UI_Menu_Effects>();
            e.ppProfile = EditorRefs.ppProfile;
            e.ppVolume = EditorRefs.ppVolume;
            // The controls start from the volume's state and the profile's current settings, so
            // the profile has to hold all six effects. An effect absent from it leaves its
            // variable null, and the first line reading it throws.
            bool on = e.ppVolume.enabled;
            AmbientOcclusion ao = null; MotionBlur mbl = null; Vignette v = null; Bloom bl = null; ColorGrading cg = null; DepthOfField dof = null;
            e.ppProfile.TryGetSettings(out ao); e.ppProfile.TryGetSettings(out mbl); e.ppProfile.TryGetSettings(out v);
            e.ppProfile.TryGetSettings(out bl); e.ppProfile.TryGetSettings(out cg); e.ppProfile.TryGetSettings(out dof);
            B.Text("UI_EffectsTitle", menu, "Effekte");
            e.effectsToggle = B.Toggle("UI_EffectsToggle", menu, on, _ => e.SetEffectState(), "Effekte an");
            e.aoStrengthText = B.Text("UI_AOStrengthText", menu, "Ambient Occlusion: Stärke").gameObject;
            e.aoStrengthSlider = B.Slider("UI_AOStrengthSlider", menu, 0, 4, ao.intensity.value, _ => e.ChangeAoStrength());
            e.aoAeraText = B.Text("UI_AOAeraText", menu, "Ambient Occlusion: Radius").gameObject;
            e.aoAeraSlider = B.Slider("UI_AOAeraSlider", menu, 0, 3, ao.radius.value, _ => e.ChangeAoAera());
            e.resetEffectValuesButton = B.Button("UI_ResetEffectValues", menu, e.ResetEffectsSetttings, "Werte zurücksetzen").gameObject;
            e.aoToggle = B.Toggle("UI_AOToggle", menu, ao.active, _ => e.SetAO(), "Ambient Occlusion");
            e.mbToggle = B.Toggle("UI_MotionBlurToggle", menu, mbl.active, _ => e.SetMB(), "Bewegungsunschärfe");
            e.vToggle = B.Toggle("UI_VignetteToggle", menu, v.active, _ => e.SetV(), "Vignette");
            e.bloomToggle = B.Toggle("UI_BloomToggle", menu, bl.active, _ => e.SetBloom(), "Bloom");
            e.colorGradingToggle = B.Toggle("UI_ColorGradingToggle", menu, cg.active, _ => e.SetColorGrading(), "Farbkorrektur");
            e.dofToggle = B.Toggle("UI_DepthOfFieldToggle", menu, dof.active, _ => e.SetDOF(), "Tiefenschärfe");
            B.Button("UI_Close", menu, tools.HideAllTools2, "Schliessen");
            // With effects off at build, every detail control is hidden, and only the title, the
            // master toggle and Close stay visible.
            if (!on)
                foreach (var g in new[] { e.aoStrengthText, e.aoStrengthSlider.gameObject, e.aoAeraText, e.aoAeraSlider.gameObject, e.resetEffectValuesButton,
                                          e.aoToggle.gameObject, e.mbToggle.gameObject, e.vToggle.gameObject, e.bloomToggle.gameObject, e.colorGradingToggle.gameObject, e.dofToggle.gameObject })
                    g.SetActive(false);
            return menu;
        }

        // UI_Tools/UI_SettingsMenu: UI_KeyHelperToggle, UI_ScaleScreenshots/UI_SS_scale (n), UI_AAscreenshots/UI_AA_samples (n)
        static GameObject BuildSettingsMenu(GameObject toolsGo, UI_Menu_Tools tools)
        {
            var menu = Panel("UI_SettingsMenu", toolsGo, typeof(UI_Menu_Settings));
            var s = menu.GetComponent<UI_Menu_Settings>();
            B.Text("UI_SettingsTitle", menu, "Optionen");
            B.Text("UI_QualityLabel", menu, "Grafikqualität");
            var quality = B.Dropdown("UI_QualityDropdown", menu, QualitySettings.names, s.SetQuality);
            // SetValueWithoutNotify shows the current quality level without calling SetQuality.
            quality.SetValueWithoutNotify(QualitySettings.GetQualityLevel());
            B.Toggle("UI_KeyHelperToggle", menu, Global.showKeyInfo, s.SetKeyInfo, "Tastenhilfe anzeigen");
            B.Text("UI_MouseSensivityLabel", menu, "Mausempfindlichkeit");
            B.Slider("UI_MouseSensivitySlider", menu, 1, 20, Global.mouseSensivity, s.SetMouseSensivity);
            B.Text("UI_ScaleScreenshotsLabel", menu, "Bildschirmfoto-Grösse");
            var scale = B.UI("UI_ScaleScreenshots", menu);
            // A 3-column container: Place puts the three scale buttons side by side in one row of
            // the menu.
            columns[scale.transform] = 3;
            B.Button("UI_SS_scale", scale, () => s.SetScreenshotScale(1), "100 %");
            B.Button("UI_SS_scale (1)", scale, () => s.SetScreenshotScale(2), "200 %");
            B.Button("UI_SS_scale (2)", scale, () => s.SetScreenshotScale(3), "300 %");
            B.Text("UI_AAscreenshotsLabel", menu, "Kantenglättung der Bildschirmfotos");
            var aa = B.UI("UI_AAscreenshots", menu);
            columns[aa.transform] = 3;
            // UIHandler reads these three (ui_ss_aa8/16/24); no script has a handler for them
            B.Button("UI_AA_samples", aa, null, "8x");
            B.Button("UI_AA_samples (1)", aa, null, "16x");
            B.Button("UI_AA_samples (2)", aa, null, "24x");
            B.Button("UI_Close", menu, tools.HideAllTools2, "Schliessen");
            return menu;
        }

        // UI_Tools/UI_SaveMenu: child 1 = button holder (ui_saveless) with child 9 = online slot, child 3 = ui_savemore (quick slots 0-2)
        static GameObject BuildSaveMenu(GameObject toolsGo, UI_Menu_Tools tools)
        {
            var menu = Panel("UI_SaveMenu", toolsGo, typeof(UI_Menu_Save));
            var s = menu.GetComponent<UI_Menu_Save>();
            B.Text("UI_SaveTitle", menu, "Speichern");                                              // 0
            var holder = B.UI("UI_SaveButtonHolder", menu);                                         // 1
            B.Button("UI_SaveLocal", holder, s.SaveLocal, "Speichern unter...");                    // 1/0
            var overwrite = B.Button("UI_Overwrite", holder, s.Overwrite, "Überschreiben");        // 1/1
            // Overwrite starts non-interactable; EditorRefs.overwriteButton hands it to the world
            // half.
            overwrite.interactable = false;
            B.Button("UI_SaveXML", holder, () => Vorlage.DownloadXMLSheet(), "Objektliste als XML");   // 1/2
            B.Button("UI_SavePDF", holder, () => World<PdfGenerator>("_Vorlage").MakePdf(), "PDF erstellen");  // 1/3
            B.Button("UI_SaveListText", holder, s.DownloadPartListText, "Stückliste als Text");    // 1/4
            B.Button("UI_SaveListCsv", holder, s.DownloadPartListCsv, "Stückliste als CSV");       // 1/5
            B.Button("UI_SaveMore", holder, s.ShowMore, "Schnellspeicher...");                     // 1/6
            B.Text("UI_SaveInfo", holder, "Online speichern: der Code kommt in den Online-Platz"); // 1/7
            B.Text("UI_OnlineSaveLabel", holder, "Online");                                        // 1/8
            B.Button("UI_OnlineSave1", holder, s.SaveOnlineSlot, "Online speichern");              // 1/9 = ui_onlineSave1
            var temp = B.Text("UI_OverwriteTempText", menu, "Überschreiben");                      // 2 (SaveAndLoad.overwriteTempText)
            // The overwrite text starts hidden and reaches the world half through
            // EditorRefs.overwriteTempText.
            temp.gameObject.SetActive(false);
            var more = B.UI("UI_SaveMoreHolder", menu);                                             // 3 = ui_savemore
            B.Button("UI_QuickSave1", more, () => s.QuickSave(1), "Schnellspeicher 1");
            B.Button("UI_QuickSave2", more, () => s.QuickSave(2), "Schnellspeicher 2");
            B.Button("UI_QuickSave3", more, () => s.QuickSave(3), "Schnellspeicher 3");
            B.Button("UI_SaveLess", more, s.ShowLess, "Zurück");
            B.Button("UI_Close", menu, tools.HideAllTools2, "Schliessen");                          // 4
            // The quick-save panel starts hidden, but Layout still places its rows.
            more.SetActive(false);

            EditorRefs.overwriteButton = overwrite;
            EditorRefs.overwriteTempText = temp.gameObject;
            return menu;
        }

        // UI_Tools/UI_LoadMenu: 1 presets (Viewport/Content), 2 button holder (5 = online slot), 3 local list,
        // 4 more (quick loads 0-2), 8 stand-art tiles, 9/0 stand-art tip text
        static GameObject BuildLoadMenu(GameObject toolsGo, UI_Menu_Tools tools)
        {
            // the button holder, presets, local list, more panel and stand-art tiles take turns in one area
            var menu = Panel("UI_LoadMenu", toolsGo, typeof(UI_Menu_Load)).Rect(100, 300, 440, 540);
            var l = menu.GetComponent<UI_Menu_Load>();
            B.Text("UI_LoadTitle", menu, "Laden").gameObject.Rect(4, 500, 432, 36);                // 0
            var presets = B.Scroll("UI_LoadMenuPresets", menu, out _).Rect(4, 100, 432, 396);       // 1
            FillScroll(presets.transform);
            // The presets' back button lies inside the scroll area, at its bottom left.
            B.Button("UI_PresetsBack", presets, l.ShowLess, "Zurück").gameObject.Rect(4, 4, 120, 30);
            var holder = B.UI("UI_LoadButtonHolder", menu).Rect(4, 100, 432, 396);                 // 2
            B.Button("UI_LoadFromFile", holder, l.LoadFromFile, "Datei laden...");                  // 2/0
            B.Button("UI_ShowLocalSaves", holder, l.ShowLocalSaves, "Gespeicherte Stände");        // 2/1
            B.Button("UI_ShowPresets", holder, l.ShowPresets, "Vorlagen");                          // 2/2
            B.Button("UI_ShowStandArt", holder, () => l.ShowStandArt(true), "Standarten");  // 2/3
            B.Button("UI_LoadLinkFile", holder, () => World<LoadOnline>("_Vorlage").LoadLinkFile(), "Link-Datei laden...");  // 2/4
            B.Button("UI_OnlineLoad1", holder, l.LoadOnlineSlot, "Online laden");                   // 2/5 = ui_onlineLoad1
            B.Button("UI_LoadMore", holder, l.ShowMore, "Schnellspeicher...");                      // 2/6
            var local = B.UI("UI_LoadListLocal", menu).Rect(4, 100, 432, 396);                     // 3
            // The local list's scroll leaves a 40 px strip at the bottom for its back button.
            FillScroll(B.Scroll("UI_LocalSavesScroll", local, out _).Rect(0, 40, 432, 356).transform);
            B.Button("UI_LocalBack", local, l.ShowLess, "Zurück").gameObject.Rect(0, 0, 120, 36);
            var more = B.UI("UI_LoadMoreHolder", menu).Rect(4, 100, 432, 396);                     // 4 = ui_loadmore
            B.Button("UI_QuickLoad1", more, () => l.QuickLoad(1), "Schnellspeicher 1");
            B.Button("UI_QuickLoad2", more, () => l.QuickLoad(2), "Schnellspeicher 2");
            B.Button("UI_QuickLoad3", more, () => l.QuickLoad(3), "Schnellspeicher 3");
            B.Button("UI_LoadLess", more, l.ShowLess, "Zurück");
            B.Button("UI_Close", menu, tools.HideAllTools2, "Schliessen").gameObject.Rect(4, 4, 200, 36);  // 5
            B.Text("UI_LoadInfo", menu, "Vorlagen und Standarten ersetzen den aktuellen Stand.").gameObject.Rect(4, 44, 432, 50);  // 6
            var separator = B.Image("UI_LoadSeparator", menu);                                      // 7
            separator.raycastTarget = false;
            separator.gameObject.Rect(4, 97, 432, 2);
            var standArt = B.UI("UI_LoadMenuStandART", menu).Rect(4, 100, 432, 396);               // 8
            columns[standArt.transform] = 3;
            B.Button("UI_StandArtBack", standArt, () => l.ShowStandArt(false), "Zurück");
            var tipHolder = B.UI("UI_StandArtTip", menu).Rect(210, 4, 226, 36);                    // 9
            Stretch(B.Text("UI_StandArtTipText", tipHolder, "").gameObject);                        // 9/0
            // Place lays out only the button holder, the quick-load panel and the stand-art area;
            // the other parts have fixed rectangles. At this point the stand-art area holds only
            // its back button, which takes the first cell of a 3-column grid.
            foreach (var area in new[] { holder, more, standArt }) Place(area.transform);
            // The tiles are added after Place, so EnsureStandArtTiles gives them rectangles
            // itself.
            EnsureStandArtTiles(l);

            presets.SetActive(false);
            local.SetActive(false);
            more.SetActive(false);
            standArt.SetActive(false);
            return menu;
        }

        /// <summary>One tile per Global.standArtFiles in UI_LoadMenuStandART (click loads it, pointer shows its name).</summary>
        static void EnsureStandArtTiles(UI_Menu_Load l)
        {
            // Child 8 of the load menu is UI_LoadMenuStandART; adding or removing an earlier child
            // of the menu breaks this lookup.
            var holder = l.transform.GetChild(8);
            // The file list comes from the world object's Global, so EditorRefs.world has to be
            // set.
            var global = EditorRefs.world.GetComponent<Global>();
            for (int i = 0; i < global.standArtFiles.Count; i++)
            {
                // n copies i so each lambda keeps its own index rather than the loop's shared
                // variable.
                int n = i;
                var b = B.Button("UI_StandArt" + n, holder.gameObject, () => l.LoadStandArt(n), global.standArtFiles[n].name);
                var trigger = b.gameObject.AddComponent<EventTrigger>();
                AddTrigger(trigger, EventTriggerType.PointerEnter, () => l.ShowStandArtTip(n));
                AddTrigger(trigger, EventTriggerType.PointerExit, l.HideStandArtTip);
                var rt = (RectTransform)holder;
                // Slot n + 1 leaves slot 0 for the back button, with 144 px columns and 40 px rows
                // counted down from the top. Tile 0 lands at x 148, y 396 - 40 = 356; tile 2 at x
                // 4, y 316; tile 3 at x 148, y 316.
                b.gameObject.Rect(Pad + (n + 1) % 3 * 144, rt.sizeDelta.y - ((n + 1) / 3 + 1) * 40, 140, 36);
            }
        }

        static void AddTrigger(EventTrigger trigger, EventTriggerType type, Action action)
        {
            // The entry ignores the event data and just runs the action; entries are appended, so
            // a trigger keeps several.
            var entry = new EventTrigger.Entry { eventID = type };
            entry.callback.AddListener(_ => action());
            trigger.triggers.Add(entry);
        }

        // UI_Tools/UI_InventarMenu: the three level panels (ScrollRect, child 0/child 0 GridLayoutGroup), MoreButton, UI_More
        static void BuildInventory(GameObject toolsGo)
        {
            // The inventory reaches the right edge, 1140 + 780 = 1920.
            var inv = Panel("UI_InventarMenu", toolsGo).Rect(1140, 40, 780, 960);
            var levels = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // Three level scrolls side by side, 258 px apart, each 255 wide and 845 high above
                // the button strip at the bottom.
                levels[i] = B.Scroll("UI_InventarLevel" + (i + 1), inv, out _).Rect(5 + i * 258, 60, 255, 845);
                FillScroll(levels[i].transform);
            }
            // The state report reads the three level panels through these fields.
            EditorRefs.lvlPanel1 = levels[0];
            EditorRefs.lvlPanel2 = levels[1];
            EditorRefs.lvlPanel3 = levels[2];
            EditorRefs.inventoryItemPrefab = inventoryItemPrefab;

            B.Text("UI_InventarTitle", inv, "Inventar").gameObject.Rect(10, 910, 400, 45);
            B.Button("UI_InventarClose", inv, () => PocketUI.SetInventoryState(), "X").gameObject.Rect(720, 910, 55, 45);
            B.Button("MoreButton", inv, () => PocketUI.MoreOptions(), "Eigenes Exponat, Vitrine, OBJ-Import...").gameObject.Rect(5, 5, 400, 48);

            // UI_More has 13 children in 2 columns. Place makes cells (770 - 8) / 2 = 381 px wide
            // in seven rows from y 298 down, so each label pairs with the field to its right. The
            // last row, UI_ImportObj, ends up at y 74.
            var more = Panel("UI_More", inv).Rect(5, 5, 770, 300);
            columns[more.transform] = 2;
            B.Text("UI_MoreTitle", more, "Eigenes Exponat / Vitrine (mm)");
            B.Button("LessButton", more, () => PocketUI.LessOptions(), "Weniger");
            B.Text("UI_Label_L", more, "Länge");
            B.Input("InputField_L", more, "1000");
            B.Text("UI_Label_B", more, "Breite");
            B.Input("InputField_B", more, "600");
            B.Text("UI_Label_H", more, "Höhe");
            B.Input("InputField_H", more, "900");
            B.Button("UI_InsertExponat", more, () => PocketUI.InsertExponat(), "Exponat einfügen");
            B.Button("UI_InsertGlass", more, () => PocketUI.InsertGlass(), "Vitrine einfügen");
            B.Text("UI_ImportScaleLabel", more, "OBJ-Import: Massstab");
            var scale = B.Dropdown("ObjImportScaleDropdown", more, new[] { "0.001", "0.01", "0.1", "1", "10", "100" }, _ => PocketUI.ImportScaleChanged());
            // Index 3 is the "1" option, set without calling ImportScaleChanged.
            scale.SetValueWithoutNotify(3);
            B.Button("UI_ImportObj", more, () => PocketUI.ImportObj(), "OBJ-Modell importieren...");
            // Place is called directly because UI_More already has a fixed rectangle; only its
            // children need laying out.
            Place(more.transform);
            more.SetActive(false);
            inv.SetActive(false);
        }

        // ---------------------------------------------------------------- element editing (UI_Manipulate)
        // children by index: 6 = UI_Misc, 7 = UI_Duo (UI_Manipulate.SetMiscSpots/SetDuoItemSpot read child 1/child 1 sliders)
        static void BuildManipulate(GameObject ui)
        {
            // The trailing numbers in this method give each panel's child index in UI_Manipulate,
            // so the creation order has to stay.
            var man = Group("UI_Manipulate", ui, typeof(UI_Manipulate), typeof(Pocket.CropImage), typeof(MouseOverUI));
            var um = man.GetComponent<UI_Manipulate>();
            // UI_Manipulate gets its own list holding the four included materials.
            um.includedTextures = new List<Material>(includedTextures);
            um.glassMaterial = glassMaterial;
            um.rgbMaterial = rgbMaterial;
            um.myMaterial = userMaterial;
            um.illuminationTexture = illuminationTexture;
            // Looks the front-side menu up at each call, not at build time.
            UI_Menu_FrontSideCount Front() => UIHandler.ui_frontSideCountMenu.GetComponent<UI_Menu_FrontSideCount>();

            // 0 colour selector: 0 picker, 2 title, named load/last image buttons
            var cs = Panel("UI_ColorSelector", man, typeof(ColorSelector));
            var picker = B.UI("Picker 2.0", cs, typeof(Image), typeof(ColorPicker));
            var pickerComp = picker.GetComponent<ColorPicker>();
            // the picker's hex field (UIHandler wires the picker itself to UI_Manipulate.ChangeColor)
            um.webColorInput = B.Input("UI_WebColorInput", picker, "");
            // Takes 6 or 8 hex digits with or without "#" and surrounding spaces; any other length
            // is ignored, so a half-typed code leaves the colour alone. " #ff8000" trims to
            // "ff8000" and sets the picker's colour.
            um.webColorInput.onValueChanged.AddListener(hex =>
            {
                hex = hex.Trim().TrimStart('#');
                if ((hex.Length == 6 || hex.Length == 8) && ColorUtility.TryParseHtmlString("#" + hex, out var c)) pickerComp.CurrentColor = c;
            });
            B.Text("UI_ColorHeader", cs, "Farbe und Bild");                                        // 1
            B.Text("UI_ColorTitle", cs, "");                                                        // 2
            B.Button("UI_LoadImageButton", cs, um.LoadImageAsTexture, "Bild laden...");             // 3
            B.Button("UI_LastLoadedImage", cs, um.ApplySavedUserImage, "Letztes Bild");             // 4
            B.Button("UI_RemoveTexture", cs, um.RemoveTexture, "Bild entfernen");                   // 5
            um.pasteURL = B.Input("UI_PasteURL", cs, "");                                           // 6 (Ctrl+V loads the URL)
            var inc = B.UI("UI_IncludedTextures", cs);                                              // 7
            // Two columns: the four texture buttons fill two rows.
            columns[inc.transform] = 2;
            for (int i = 0; i < includedTextures.Count; i++)
            {
                int n = i;
                // Each button passes its index and is labelled with that material's mainTexture
                // name.
                B.Button("UI_IncludedTexture" + n, inc, () => um.LoadIncludedTextures(n), includedTextures[n].mainTexture.name);
            }
            var more = B.UI("UI_MoreOptions", cs);                                                  // 8
            um.moreOptions = more;
            // Row defaults to 3 columns, so the slider and its two buttons share one row.
            var tx = Row(more, "UI_TilingXRow");
            um.tilingSliderX = B.Slider("UI_TilingX", tx, -20, 20, 1, _ => um.UpdateTilingX());
            B.Button("UI_TilingXReset", tx, um.ResetTilingX, "X 1/-1");
            B.Button("UI_TilingXMirror", tx, um.MirrorTilingX, "X spiegeln");
            var ty = Row(more, "UI_TilingYRow");
            um.tilingSliderY = B.Slider("UI_TilingY", ty, -20, 20, 1, _ => um.UpdateTilingY());
            B.Button("UI_TilingYReset", ty, um.ResetTilingY, "Y 1/-1");
            B.Button("UI_TilingYMirror", ty, um.MirrorTilingY, "Y spiegeln");
            var ox = Row(more, "UI_OffsetXRow");
            um.offsetSliderX = B.Slider("UI_OffsetX", ox, -5, 5, 0, _ => um.UpdateOffsetX());
            B.Button("UI_OffsetXReset", ox, um.ResetOffsetX, "X 0");
            var oy = Row(more, "UI_OffsetYRow");
            um.offsetSliderY = B.Slider("UI_OffsetY", oy, -5, 5, 0, _ => um.UpdateOffsetY());
            B.Button("UI_OffsetYReset", oy, um.ResetOffsetY, "Y 0");
            // Five columns: the slider and the four rotation buttons.
            var rot = Row(more, "UI_RotateRow", 5);
            um.rotateSlider = B.Slider("UI_RotateTexture", rot, 0, 3, 0, _ => um.RotTextureSlider());
            // wholeNumbers keeps the slider on 0..3, the quarter turns the 0°..270° buttons set.
            um.rotateSlider.wholeNumbers = true;
            for (int i = 0; i < 4; i++) { int n = i; B.Button("UI_RotateTexture" + n, rot, () => um.RotTexture(n), (n * 90) + "°"); }
            // Two columns: the illumination slider and its reset button.
            var hl = Row(more, "UI_IlluminationRow", 2);
            um.illuminationSlider = B.Slider("UI_Illumination", hl, 0, 1, 0.2f, _ => um.UpdateHL());
            um.illuminationButton = B.Button("UI_IlluminationReset", hl, um.ResetHL, "Licht 0.2");
            // SetColorSelector shows the element's glass state on this toggle, so the shader switch
            // answers the user's click on it, not its value changes
            um.glassToggle = B.Toggle("UI_GlassToggle", more, false, null, "Glas");
            AddTrigger(um.glassToggle.gameObject.AddComponent<EventTrigger>(), EventTriggerType.PointerClick, um.SwitchGlassShader);
            var edit = B.UI("UI_EditButtons", cs);                                                  // 9
            // Nine buttons in 3 columns make three rows.
            columns[edit.transform] = 3;
            B.Button("UI_OpenEdit", edit, um.SetEdit, "Varianten");
            B.Button("UI_OpenHeightAV", edit, um.SetAVHeightMenu, "Höhe");
            B.Button("UI_OpenHeightScreen", edit, um.SetScreenHeightMenu, "Höhe Bildschirm");
            B.Button("UI_OpenExponatEdit", edit, um.SetExponatEditMenu, "Exponatmasse");
            B.Button("UI_OpenScreenSize", edit, um.SetScreenSizeMenu, "Bildschirmgrösse");
            B.Button("UI_OpenMisc", edit, um.SetMiscMenu, "Lampen");
            B.Button("UI_OpenDuo", edit, um.SetDuoMenu, "Zubehör");
            B.Button("UI_Datasheet", edit, um.OpenLinkDatasheet, "Datenblatt");
            B.Button("UI_ImageEditorOnline", edit, () => um.OpenLinkImageEditorOnline("https://www.photopea.com/"), "Bildeditor online");
            B.Button("UI_Close", cs, () => um.CloseAll(true), "Schliessen");                        // 10
            // The selector's top is at 1000 and it reaches the right edge (1480 + 440 = 1920).
            // UI_MoreOptions measures 6 x 36 + 32 + 4 = 252: six one-row grids plus the glass
            // toggle.
            Layout(cs, 1480, 1000, 440);
            cs.SetActive(false);

            // 1 variants: 0/0/0/0 item holder, 1 title
            var ed = Panel("UI_Edit", man).Rect(1480, 300, 440, 600);
            var edScroll = B.Scroll("UI_EditScroll", ed, out var edContent).Rect(5, 5, 430, 540);
            FillScroll(edScroll.transform);
            Stretch(B.UI("UI_EditItems", edContent));
            B.Text("UI_EditTitle", ed, "").gameObject.Rect(5, 550, 260, 45);
            B.Button("UI_OpenColorSelector", ed, um.SetColorSelector, "Farbe").gameObject.Rect(270, 550, 80, 45);
            B.Button("UI_Close", ed, () => um.CloseAll(true), "X").gameObject.Rect(355, 550, 80, 45);
            ed.SetActive(false);

            // 2, 3 heights: 0/0/0/0 buttons named by the height in mm, 1 title
            HeightMenu(man, "UI_Height_AV", new float[] { 0, 100, 248, 496, 744, 992, 1240, 1488, 1736, 1984, 2232, 2480 }, um.SetNewHeight, um);
            HeightMenu(man, "UI_Height_Screen", new float[] { 800, 1000, 1200, 1400, 1600, 1800, 2000 }, um.SetNewHeightScreen, um);

            // 4 exhibit size: 0 title, 5-7 L B H fields
            var ex = Panel("UI_Exponat_Edit", man);
            B.Text("UI_ExponatTitle", ex, "");                                                      // 0
            B.Text("UI_ExponatLabel_L", ex, "Länge (mm)");                                          // 1
            B.Text("UI_ExponatLabel_B", ex, "Breite (mm)");                                         // 2
            B.Text("UI_ExponatLabel_H", ex, "Höhe (mm)");                                           // 3
            B.Text("UI_ExponatHint", ex, "Masse ändern und übernehmen");                            // 4
            B.Input("UI_ExponatL", ex, "");                                                         // 5
            B.Input("UI_ExponatB", ex, "");                                                         // 6
            B.Input("UI_ExponatH", ex, "");                                                         // 7
            B.Button("UI_ApplyExponat", ex, um.ApplyExponatButtonPressed, "Exponat übernehmen");    // 8
            B.Button("UI_ApplyShowcase", ex, um.ApplyShowcaseButtonPressed, "Vitrine darauf");      // 9
            B.Button("UI_Close", ex, () => um.CloseAll(true), "Schliessen");                        // 10
            Layout(ex, 1480, 1000, 440);
            ex.SetActive(false);

            // 5 screen sizes: every child is a button named by the monitor scale
            var ss = Panel("UI_ScreenSize", man);
            columns[ss.transform] = 3;
            foreach (var size in new[] { 0.6f, 0.8f, 1f, 1.2f, 1.5f, 2f })
                B.Button(size.ToString(System.Globalization.CultureInfo.InvariantCulture), ss, () => um.SetScreenSize(size), "Grösse " + size.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Six buttons in 3 columns measure 2 x 32 + 4 = 68. Layout makes the panel 72 high at
            // y 928, left of the colour selector (1230 + 245 = 1475).
            Layout(ss, 1230, 1000, 245);
            ss.SetActive(false);

            // 6 lamps and spots
            var misc = Panel("UI_Misc", man);
            B.Button("UI_MiscLamps", misc, () => um.SetMiscLamps(true), "Lampen an/aus");           // 0
            var miscSpots = B.Button("UI_MiscSpots", misc, () => um.SetMiscSpots(true), "Spots an/aus");  // 1 (child 1 = slider)
            // The slider is a child of the spots button, its child 1 as the comment above says.
            // The argument 6 (7 for the duo panel) is that panel's child index in UI_Manipulate.
            B.Slider("UI_MiscSpotBrightness", miscSpots.gameObject, 0, 8, 0.8f, _ => um.BrightnessObjectSpot(6));
            B.Button("UI_Close", misc, () => um.CloseAll(false), "Schliessen");
            Layout(misc, 1230, 900, 245);
            misc.SetActive(false);

            // 7 lamp group, spots, shelves, feet, brochures
            var duo = Panel("UI_Duo", man);
            B.Button("UI_DuoLamps", duo, () => um.SetDuoItemLamps(true), "Lampen an/aus");                       // 0
            var duoSpots = B.Button("UI_DuoSpots", duo, () => um.SetDuoItemSpot(true), "Spots an/aus");         // 1 (child 1 = slider)
            B.Slider("UI_DuoSpotBrightness", duoSpots.gameObject, 0, 8, 0.8f, _ => um.BrightnessObjectSpot(7));
            B.Button("UI_DuoShelf", duo, () => um.SetDuoItemShelf(true), "Tablare an/aus");                      // 2
            // Four feet buttons, children 3 to 6, pass 0..3 and are labelled 1 to 4.
            for (int i = 0; i < 4; i++) { int n = i; B.Button("UI_DuoFeet" + n, duo, () => um.SetDuoItemFeets(n), "Fuss " + (n + 1)); }  // 3-6
            B.Button("UI_DuoAddShelf", duo, um.AddShelf, "Tablar +");                                             // 7
            B.Button("UI_DuoBrochure", duo, () => um.SetDuoItemBrochure(true), "Prospekte an/aus");              // 8
            B.Button("UI_DuoAddBrochure", duo, um.AddBrochure, "Prospekt +");                                     // 9
            B.Button("UI_Close", duo, () => um.CloseAll(false), "Schliessen");                                    // 10
            Layout(duo, 1230, 900, 245);
            duo.SetActive(false);

            // 8 quick insert: UI_Search, results holder (UI_Manipulate.SearchContent)
            var qi = Panel("UI_QuickInsert", man).Rect(660, 500, 600, 450);
            B.Text("UI_SearchLabel", qi, "Schnellsuche: Name, Grösse oder Kategorie").gameObject.Rect(5, 405, 590, 40);
            // Every change of the search text reruns the search.
            B.Input("UI_Search", qi, "").onValueChanged.AddListener(_ => um.UpdateSearch());
            // The field itself was not kept, so it is found again by name to get its rectangle.
            qi.transform.Find("UI_Search").gameObject.Rect(5, 360, 590, 40);
            var results = B.Scroll("UI_SearchResults", qi, out var resultsContent).Rect(5, 50, 590, 305);
            FillScroll(results.transform);
            // Results are added under UI_SearchItems, which fills the scroll's content.
            um.SearchContent = Stretch(B.UI("UI_SearchItems", resultsContent));
            B.Button("UI_Close", qi, () => um.SetQuickInsert(false), "Schliessen").gameObject.Rect(5, 5, 150, 40);
            qi.SetActive(false);

            // 9 variable size: 3, 4 size fields
            var vs = Panel("UI_VariableElements", man);
            B.Text("UI_VariableTitle", vs, "Variable Grösse (Vielfache von 62 mm)");                // 0
            B.Text("UI_VariableLabel_X", vs, "Breite (mm)");                                        // 1
            B.Text("UI_VariableLabel_Y", vs, "Höhe (mm)");                                          // 2
            B.Input("UI_VariableX", vs, "");                                                        // 3
            B.Input("UI_VariableY", vs, "");                                                        // 4
            B.Button("UI_ApplyVariableSize", vs, um.ApplyVariableSizeButtonPressed, "Übernehmen");  // 5
            // The variable-size panel's top sits at 540, under the lamp and duo panels.
            Layout(vs, 1230, 540, 245);
            vs.SetActive(false);

            // 10 UI_Manipulate.nextElements: the current part and its neighbours (shown with the colour selector)
            var next = Panel("UI_NextElements", man);
            // UI_Manipulate shows and hides this panel itself.
            um.nextElements = next;
            columns[next.transform] = 3;
            B.Button("UI_PreviousPart", next, () => Front().PreviousSubElement(), "<");
            um.subObjectCountText = B.Text("UI_SubObjectCount", next, "Elemente:  1 / 1  [ F ]");
            B.Button("UI_NextPart", next, () => Front().NextSubElement(), ">");
            Layout(next, 1230, 330, 245);
            next.SetActive(false);
        }

        /// <summary>
        /// Each height becomes a button named by the invariant text of the number, 40 px apart from
        /// the top of a 540-high column: the first at y 500, the twelfth of the AV list at y 60.
        /// Clicking it passes the height to set.
        /// </summary>
        static void HeightMenu(GameObject man, string name, float[] heights, Action<float> set, UI_Manipulate um)
        {
            var panel = Panel(name, man).Rect(1480, 300, 440, 600);
            var scroll = B.Scroll("UI_HeightScroll", panel, out var content).Rect(5, 5, 430, 540);   // 0
            FillScroll(scroll.transform);
            var holder = Stretch(B.UI("UI_Heights", content));
            for (int i = 0; i < heights.Length; i++)
            {
                // h is copied per iteration so each button keeps its own height.
                float h = heights[i];
                B.Button(h.ToString(System.Globalization.CultureInfo.InvariantCulture), holder, () => set(h), h + " mm").gameObject.Rect(0, 540 - (i + 1) * 40, 430, 38);
            }
            B.Text("UI_HeightTitle", panel, "").gameObject.Rect(5, 550, 340, 45);                  // 1
            B.Button("UI_Close", panel, () => um.CloseAll(false), "X").gameObject.Rect(355, 550, 80, 45);
            panel.SetActive(false);
        }

        // ---------------------------------------------------------------- messages
        static void BuildMessages(GameObject ui)
        {
            // All messages are built hidden; the UI_Messages component shows them.
            var msgs = Group("UI_Messages", ui, typeof(UI_Messages), typeof(MouseOverUI));
            var um = msgs.GetComponent<UI_Messages>();
            var list = new (string name, string text)[]
            {
                ("UI_Message_ScreenshotInProgress", "Bildschirmfoto wird erstellt..."),
                ("UI_Message_MultiSelect", "Mehrfachauswahl: Shift malt, Strg zieht einen Rahmen. Esc hebt sie auf."),
                ("UI_Message_PleaseWait", "Bitte warten..."),
                ("UI_Message_SaveDone", "Gespeichert."),
                ("UI_Message_LoadDone", "Geladen."),
                ("UI_Message_DeleteEverything", "Alles löschen? Enter bestätigt, Esc bricht ab."),
                ("UI_Message_NoDatasheetAviable", "Für dieses Element gibt es kein Datenblatt."),
                ("UI_Message_NothingToSave", "Es gibt nichts zu speichern."),
                ("UI_Message_SaveNotFound", "Kein Speicherstand gefunden."),
                ("UI_Message_ObjNotFound", "Die OBJ-Datei wurde nicht gefunden."),
                ("UI_Message_Exit", "Editor beenden? Enter bestätigt, Esc bricht ab."),
                ("UI_Message_WrongFileType", "Nur .efed- und .txt-Dateien können geladen werden."),
                ("UI_Message_WrongTutorialItem", "Das ist nicht das Element, das das Tutorial verlangt."),
                ("UI_Message_FunctionNotAviable", "Diese Funktion ist hier nicht verfügbar."),
                ("UI_Message_WebGL_ClickAgain", "Bitte noch einmal klicken."),
                ("UI_Message_ToLargeImage", "Das Bild ist zu gross (höchstens 8192 Pixel)."),
            };
            foreach (var (name, text) in list)
            {
                // UI_Messages.ShowMessage: Image, child 0 Text; the message itself never catches the pointer
                var m = Panel(name, msgs).Rect(660, 940, 600, 50);
                m.GetComponent<Image>().raycastTarget = false;
                Stretch(B.Text("Text", m, text).gameObject);
                m.SetActive(false);
            }
            var delete = msgs.transform.Find("UI_Message_DeleteEverything").gameObject;
            // Confirm and cancel sit under the message, outside its rectangle at y -45. Confirm on
            // the delete message calls Confirmed and then DeleteEverything; cancel calls only
            // Confirmed.
            B.Button("UI_Confirm", delete, () => { um.Confirmed(); GlobalComp.DeleteEverything(); }, "Alles löschen").gameObject.Rect(0, -45, 295, 40);
            B.Button("UI_Cancel", delete, um.Confirmed, "Abbrechen").gameObject.Rect(305, -45, 295, 40);
            var exit = msgs.transform.Find("UI_Message_Exit").gameObject;
            // Confirm on the exit message calls only ExitUI.
            B.Button("UI_Confirm", exit, () => GlobalComp.ExitUI(), "Beenden").gameObject.Rect(0, -45, 295, 40);
            B.Button("UI_Cancel", exit, um.Confirmed, "Abbrechen").gameObject.Rect(305, -45, 295, 40);
            var multi = msgs.transform.Find("UI_Message_MultiSelect").gameObject;
            B.Button("UI_RemoveSelection", multi, () => World<SelectionManager>("Pocket").RemoveSelectionButtonPressed(), "Auswahl aufheben").gameObject.Rect(0, -45, 295, 40);

            // SaveOnline.pleaseWaitForImages / waitForImagesText
            var wait = Panel("UI_PleaseWaitForImages", msgs).Rect(660, 880, 600, 50);
            wait.GetComponent<Image>().raycastTarget = false;
            EditorRefs.waitForImagesText = B.Text("Text", wait, "Bitte warten, die Bilder werden hochgeladen...");
            Stretch(EditorRefs.waitForImagesText.gameObject);
            wait.SetActive(false);
            EditorRefs.pleaseWaitForImages = wait;

            // SaveAndLoad.fileNameBox / fileNameText: the file name dialog of the download save (Return or OK saves, Esc closes)
            var box = Panel("UI_FileNameBox", msgs).Rect(660, 480, 600, 150);
            B.Text("UI_FileNameLabel", box, "Dateiname").gameObject.Rect(10, 105, 580, 40);
            EditorRefs.fileNameText = B.Input("UI_FileNameInput", box, "");
            EditorRefs.fileNameText.gameObject.Rect(10, 55, 580, 40);
            B.Button("UI_FileNameOK", box, () => Vorlage.startSaveDownload(), "Speichern").gameObject.Rect(10, 8, 200, 40);
            box.SetActive(false);
            EditorRefs.fileNameBox = box;
        }

        // ---------------------------------------------------------------- online save list (OnlineSaveList.UiItem)
        static void BuildOnlineSaveList(GameObject ui)
        {
            // Viewport and Content are built here by hand, and the content is assigned so the
            // ScrollRect moves the folder rows added into it.
            var panel = Panel("UI_OnlineSaveList", ui, typeof(ScrollRect), typeof(MouseOverUI)).Rect(1480, 100, 440, 800);
            var vp = Stretch(B.UI("Viewport", panel, typeof(Image)));                              // 0
            var content = Stretch(B.UI("Content", vp));                                             // 0/0 (folder rows)
            panel.GetComponent<ScrollRect>().content = (RectTransform)content.transform;
            // The viewport image does not take the pointer, so the rows and the close button get
            // it.
            vp.GetComponent<Image>().raycastTarget = false;
            B.Button("UI_Close", panel, () => World<OnlineSaveList>("_Vorlage").HideFolderList(), "Schliessen").gameObject.Rect(5, 5, 150, 36);
            panel.SetActive(false);
            EditorRefs.onlineSaveListPanel = panel;
            // The folder row prefab reaches the world half through EditorRefs.
            EditorRefs.onlineFolderItemPrefab = folderItemPrefab;
        }

        // =====================================================================================
        // building helpers
        // =====================================================================================

        /// <summary>A panel: RectTransform and Image (it catches the pointer once it has a rectangle).</summary>
        static GameObject Panel(string name, GameObject parent, params Type[] components)
            => B.UI(name, parent, new[] { typeof(Image) }.Concat(components).ToArray());

        /// <summary>A full-screen group (no graphic of its own).</summary>
        static GameObject Group(string name, GameObject parent, params Type[] components) => Stretch(B.UI(name, parent, components));

        /// <summary>A container laid out as one row with N columns.</summary>
        static GameObject Row(GameObject parent, string name, int n = 3)
        {
            // Registers its column count, so Measure and Place treat it as a grid.
            var g = B.UI(name, parent);
            columns[g.transform] = n;
            return g;
        }

        /// <summary>
        /// Anchors the object to its parent's corners with zero offsets, so it fills the parent and
        /// HasRect counts it as placed.
        /// </summary>
        static GameObject Stretch(GameObject g)
        {
            var rt = (RectTransform)g.transform;
            rt.anchorMin = Vector2.zero; rt.anchorMax = Vector2.one; rt.pivot = new Vector2(0.5f, 0.5f);
            rt.anchoredPosition = Vector2.zero; rt.sizeDelta = Vector2.zero;
            return g;
        }

        /// <summary>
        /// Child 0 is the viewport and its child 0 the content; a scroll with an empty viewport
        /// gets only the viewport stretched.
        /// </summary>
        static void FillScroll(Transform scroll)
        {
            Stretch(scroll.GetChild(0).gameObject);
            if (scroll.GetChild(0).childCount > 0) Stretch(scroll.GetChild(0).GetChild(0).gameObject);
        }

        static bool HasRect(Transform t)
        {
            // Anything that is not a RectTransform counts as placed. A RectTransform counts as
            // unplaced only while both anchors are at the centre and its size is zero, so Place
            // skips any child that has already had Rect or Stretch.
            if (!(t is RectTransform rt)) return true;
            var mid = new Vector2(0.5f, 0.5f);
            return rt.anchorMin != mid || rt.anchorMax != mid || rt.sizeDelta != Vector2.zero;
        }

        /// <summary>
        /// Only objects with children that are not Selectable, ScrollRect or Text are containers.
        /// Buttons, toggles, sliders and fields count as single rows even though they have
        /// children.
        /// </summary>
        static bool IsContainer(Transform t) =>
            t.childCount > 0 && t.GetComponent<Selectable>() == null && t.GetComponent<ScrollRect>() == null && t.GetComponent<Text>() == null;

        static float Measure(Transform t)
        {
            // A scroll measures 5 rows, a single control one row, and a grid ceil(count / n) rows
            // plus Pad. Any other container is the sum of its unplaced children plus Pad.
            // SymaHolder measures 32 + (4 x 32 + 4) + 4 = 168.
            if (t.GetComponent<ScrollRect>() != null) return RowH * 5;
            if (!IsContainer(t)) return RowH;
            var kids = t.Cast<Transform>().Where(c => !HasRect(c)).ToList();
            if (columns.TryGetValue(t, out int n) && n > 1) return Mathf.Ceil(kids.Count / (float)n) * RowH + Pad;
            return kids.Sum(Measure) + Pad;
        }

        /// <summary>Gives every child of T without a rectangle one: rows from the top (or a grid of N columns).</summary>
        static void Place(Transform t)
        {
            var rt = (RectTransform)t;
            // Rows start Pad / 2 below the top edge.
            float w = rt.sizeDelta.x, top = rt.sizeDelta.y - Pad / 2;
            var kids = t.Cast<Transform>().Where(c => !HasRect(c)).ToList();
            if (columns.TryGetValue(t, out int n) && n > 1)
            {
                // In a grid, cells are (w - 2 Pad) / n wide, one row per n children from the top,
                // each drawn 2 px smaller. Children inside a cell are not laid out further.
                float cw = (w - 2 * Pad) / n;
                for (int k = 0; k < kids.Count; k++)
                    kids[k].gameObject.Rect(Pad + (k % n) * cw, top - (k / n + 1) * RowH, cw - 2, RowH - 2);
                return;
            }
            float y = top;
            foreach (var c in kids)
            {
                float h = Measure(c);
                // Each row takes its measured height minus 2 and the full width minus 2 Pad. A
                // scroll then has its viewport and content stretched, and a container is laid out
                // in turn.
                c.gameObject.Rect(Pad, y - h, w - 2 * Pad, h - 2);
                y -= h;
                if (c.GetComponent<ScrollRect>() != null) FillScroll(c);
                else if (IsContainer(c)) Place(c);
            }
        }

        /// <summary>Sizes PANEL to its rows (top edge at TOP) and lays its children out.</summary>
        static void Layout(GameObject panel, float x, float top, float w)
        {
            // The panel height is the measured rows plus another Pad. Three single rows measure
            // 100, so the panel is 104 high with its bottom at top - 104.
            float h = Measure(panel.transform) + Pad;
            panel.Rect(x, top - h, w, h);
            Place(panel.transform);
        }
    }
}
