/*
 * Drives the player through its save and load menus with scripted commands, then checks both what
 * it prints and the files it writes. Each test builds its own PlayerRun, so save files, the Saves
 * folder and the PlayerPrefs file live in a fresh temporary directory that is deleted when the
 * test ends. Commands are joined into one script and run in one process. Most tests split the
 * output on "> state", so index 0 is everything before the first state command and index n is the
 * text after the n-th one. Shipped presets are copied in from the repository by name.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UglyToad.PdfPig;
using Xunit;

namespace Program.Tests
{
    public class SaveLoadTests
    {
        const string Tools = "UI/UI_Tools/";
        /// <summary>
        /// Each menu command only opens its menu; the click that follows it names a control inside
        /// that menu.
        /// </summary>
        const string SaveMenu = "click " + Tools + "UI_Save\n";
        const string LoadMenu = "click " + Tools + "UI_Load\n";
        /// <summary>Load menu → presets → tile n (the presets shipped in player/Data/Presets, by name).</summary>
        static string Preset(int n) => LoadMenu + "click UI_ShowPresets\nclick " + Tools + $"UI_LoadMenu/UI_LoadMenuPresets/Viewport/Content/#{n}\nframes 3\n";
        /// <summary>
        /// The row a state command prints for one panel of the shelf preset; two tests look for it,
        /// so it pins the name, path, size text and position all at once.
        /// </summary>
        const string Theke = "  AV_Panel_1000x2500(Clone) | Aluvision/Panel_Gerade | Panel Gerade 1000 | 1000 x 2500 | pos (-1, 0, 1.5)";
        /// <summary>A 2 x 2 red PNG.</summary>
        const string RedPng = "iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAYAAABytg0kAAAAEUlEQVR4nGP4z8DwH4QZYAwAR8oH+WdZbrcAAAAASUVORK5CYII=";

        /// <summary>
        /// Reads the preset text from player/Data/Presets under the repository root, so a test can
        /// place a shipped stand in its run directory under any name; a missing preset throws
        /// before the player starts.
        /// </summary>
        static string PresetFile(string name) => File.ReadAllText(Path.Combine(PlayerRun.Root, "player", "Data", "Presets", name + ".efed"));

        [Fact]
        public void J41_SaveToChosenFileAndOverwriteIt()
        {
            using var p = new PlayerRun();
            // Places one element and saves it through the file dialog as Saves/stand, adds a
            // second element, then uses Overwrite, which writes to the same file without asking
            // for a name again.
            string o = p.Run(PlayerRun.OpenEditor + PlayerRun.Insert(1, 0, 0, 1, 1)
                + SaveMenu + "click UI_SaveLocal\nfile Saves/stand\nframes 3\n"
                + PlayerRun.Insert(2, 0, 0, -1, -1)
                + SaveMenu + "click UI_Overwrite\nframes 3\nstate");
            // The dialog was given no extension, so the file is expected as stand.efed; records
            // are separated by '|' and fields by '#', which is why the first record starts with
            // the panel name and the second follows a '|'.
            string saved = File.ReadAllText(p.File("Saves/stand.efed"));
            Assert.Contains("Save Path: " + p.File("Saves/stand.efed"), o);
            Assert.StartsWith("AV_Panel_1000x2500#", saved);
            Assert.Contains("|Counter_Konkav_1500#", saved);       // the second element came with the overwrite
            // The test never creates Saves, so a single file there shows the overwrite replaced
            // the first save rather than adding a second file.
            Assert.Single(Directory.GetFiles(p.File("Saves")));
            Assert.Contains("UI_Message_SaveDone", o);
        }

        [Fact]
        public void J42_LoadChosenFileAndFromSavesList()
        {
            using var p = new PlayerRun();
            // Saves is the folder the local saves list reads; Theke.efed is its only file, so row
            // #0 of that list is the shelf stand.
            Directory.CreateDirectory(p.File("Saves"));
            File.WriteAllText(p.File("Saves/Theke.efed"), PresetFile("Theke_mit_Rueckwand"));
            File.WriteAllText(p.File("eck.efed"), PresetFile("Eckstand_Bildschirm"));
            Directory.CreateDirectory(p.File("Models"));   // an old save file (no '§') with an imported model: colour at 7, scale at 10-12
            File.WriteAllText(p.File("Models/box.obj"), "o Box\nv 0 0 0\nv 1 0 0\nv 1 1 0\nf 1 2 3\n");
            // Field trace for this old record: name box, position 1, 0, 2 from fields 1 to 3,
            // rotation 0, 90, 0 from fields 4 to 6, colour 1,0,0,1, then scale 2, 2, 2 from fields
            // 10 to 12, which the third state expects back.
            File.WriteAllText(p.File("old.efed"), "box#1#0#2#0#90#0#1,0,0,1#6#4#2#2#2#1#0#0#none");
            // The newer layout keeps element fields before '§' and the booth after it, here 6 x 4;
            // scale is 1, 1, 1 and the same red colour sits in a later field.
            File.WriteAllText(p.File("new.efed"), "box#1#0#2#0#0#0#1#1#1#1#1,0,0,1#0#0#1#False#False#0.2#0#false#false#false#false#false#false#false#none#none#0¦0#42§6#4#0#empty#");
            // Four loads, each followed by a state command: eck.efed through the file dialog, row
            // #0 of the local saves list, then old.efed and new.efed.
            string o = p.Run(PlayerRun.OpenEditor + LoadMenu + "click UI_LoadFromFile\nfile eck.efed\nwait 1\nstate\n"
                + LoadMenu + "click UI_ShowLocalSaves\nclick " + Tools + "UI_LoadMenu/UI_LoadListLocal/UI_LocalSavesScroll/Viewport/Content/#0\nwait 1\nstate\n"
                + LoadMenu + "click UI_LoadFromFile\nfile old.efed\nwait 1\nstate\n" + LoadMenu + "click UI_LoadFromFile\nfile new.efed\nwait 1\nstate");
            // states[0] holds the output before the first state command, so the loads are checked
            // at indexes 1 to 4, in the order they were issued.
            string[] states = o.Split("> state");
            Assert.Contains("booth: 4 x 4\nelements: 2\n", states[1]);
            Assert.Contains("Deko_Screen_55(Clone) | Deko/Media", states[1]);
            Assert.Contains("booth: 6 x 4\nelements: 4\n", states[2]);
            Assert.Contains(Theke, states[2]);
            // The colour 1,0,0,1 prints as #FF0000FF, and the part name Box is the o line of the
            // model file.
            Assert.Contains("box | Deko/AV_HL | box | System-Grösse... | pos (1, 0, 2) rot (0, 90, 0) scale (2, 2, 2)\n    part Box: #FF0000FF", states[3]);
            Assert.Contains("scale (1, 1, 1)\n    part Box: #FF0000FF\n", states[4]);   // "none": no image saved, none put on
        }

        [Fact]
        public void J43_QuickSaveAndQuickLoadSlots()
        {
            using var p = new PlayerRun();
            // Quick save to slot 2, then the save menu is reopened so the slot button's state is
            // printed. Shift+Del confirmed with Enter empties the stand, and quick load 2 must
            // bring the counter back.
            string o = p.Run(PlayerRun.OpenEditor + PlayerRun.Insert(2, 0, 0, 1, -1)
                + SaveMenu + "click UI_SaveMore\nclick UI_QuickSave2\n" + SaveMenu + "click UI_SaveMore\nshow UI_QuickSave2\nkey shift del\nkey enter\nframes 3\nstate\n"
                + LoadMenu + "click UI_LoadMore\nclick UI_QuickLoad2\nframes 3\nstate");
            string[] states = o.Split("> state");
            // The show command's output comes before the first state command, so it lands in
            // states[0].
            Assert.Contains("UI_QuickSave2: shown | sprite EF-Red100", states[0]);   // the slot is marked
            Assert.Contains("elements: 0\n", states[1]);
            Assert.Contains("elements: 1\n  Counter_Konkav_1500(Clone) | Counter/Konkav | Konkav Counter | Konkav 1500 | pos (1, 0, -1)", states[2]);
            // Quick saves are kept in PlayerPrefs, which Run points at prefs.json in the run
            // directory, so the slot's key must appear in that file.
            Assert.Contains("EfEditorSaveString2", File.ReadAllText(p.File("prefs.json")));
        }

        [Fact]
        public void J44_PresetsAndStandArtLoadFromLoadMenu()
        {
            using var p = new PlayerRun();
            // Loads tile #1 of the presets view, then stand art 0 from the same load menu; the
            // second state shows the stand art's one element in place of the preset's four.
            string o = p.Run(PlayerRun.OpenEditor + Preset(1) + "state\n"
                + LoadMenu + "click UI_ShowStandArt\nclick UI_StandArt0\nframes 3\nstate");
            string[] states = o.Split("> state");
            Assert.Contains("elements: 4\n" + Theke, states[1]);
            Assert.Contains("Deko_Pflanze_Ficus(Clone) | Deko/Pflanzen | Ficus", states[1]);
            Assert.Contains("booth: 8 x 3\nelements: 1\n", states[2]);   // Reihenstand_8x3
        }

        [Fact]
        public void J47_PartListAsTextAndCsvCountsEqualElementsOnce()
        {
            using var p = new PlayerRun();
            // two panels, a counter and a plant, and a second plant: groups at the start, in the middle and at the end
            p.Run(PlayerRun.OpenEditor + Preset(1) + PlayerRun.Insert(3, 1, 0, -2, -1)
                + SaveMenu + "click UI_SaveListText\nfile list.txt\nframes 2\nclick UI_SaveListCsv\nfile list.csv\nframes 2");
            // Equal elements are counted once per group. Rows are separated by CRLF with no break
            // after the last row. Text rows hold the count with an x, then the system and the
            // size, tab separated; CSV rows hold a bare count and use ';'.
            Assert.Equal("2x\tAluvision\t1000 x 2500\r\n1x\tCounter\tKonkav 1500\r\n2x\tDeko\tFicus 1800", File.ReadAllText(p.File("list.txt")));
            Assert.Equal("2;Aluvision;1000 x 2500\r\n1;Counter;Konkav 1500\r\n2;Deko;Ficus 1800", File.ReadAllText(p.File("list.csv")));
        }

        [Fact]
        public void J48_ObjectListAsXml()
        {
            using var p = new PlayerRun();
            p.Run(PlayerRun.OpenEditor + Preset(1) + SaveMenu + "click UI_SaveXML\nfile objects.xml\nframes 2");
            // The objects sit under the root's Objects element, one Object element per element of
            // the stand, so the preset gives four.
            var objs = XDocument.Load(p.File("objects.xml")).Root.Element("Objects").Elements("Object").ToList();
            Assert.Equal(4, objs.Count);
            var counter = objs.Single(x => (string)x.Element("name") == "Counter_Konkav_1500");
            Assert.Equal("Counter", (string)counter.Element("system"));
            Assert.Equal("Konkav 1500", (string)counter.Element("size"));
            // The counter's z is rounded to three places before the comparison, so float noise in
            // the written value cannot fail the check.
            Assert.Equal(-0.5, Math.Round((double)counter.Element("position").Element("z"), 3));
        }

        [Fact]
        public void J49_PdfHoldsTheSummary()
        {
            using var p = new PlayerRun();
            // No file dialog is used for the PDF: the player prints the path it wrote to.
            string o = p.Run(PlayerRun.OpenEditor + SaveMenu + "click UI_SavePDF\nframes 2");
            Assert.Contains("PDF saved at: c:\\test.pdf", o);
            // Path.Combine keeps a rooted path as it is, so on Windows this opens c:\test.pdf
            // itself. On other systems the name is not rooted and resolves inside the run
            // directory, which is also the player's working directory.
            using var pdf = PdfDocument.Open(p.File("c:\\test.pdf"));
            Assert.Equal(1, pdf.NumberOfPages);
            Assert.Contains("Zusammenfassung...", pdf.GetPage(1).Text);
        }

        [Fact]
        public void SaveFileKeepsColoursTexturesGridFloorAndBoothWalls()
        {
            using var p = new PlayerRun();
            // The image the back face receives through the file dialog; only the decoded bytes are
            // written to disk.
            File.WriteAllBytes(p.File("red.png"), Convert.FromBase64String(RedPng));
            // front: built-in texture, back: own image, frame: colour; booth 7 x 4, head-stand walls, carpet floor
            p.Run(PlayerRun.OpenEditor + PlayerRun.Insert(1, 0, 0, 1, 1)
                + "point 1 1.2 1\nkey e\nclick UI_IncludedTexture0\nkey f\nclick UI_LoadImageButton\nfile red.png\nwait 1\nkey f\nset UI_WebColorInput 00FF00\n"
                + "click " + Tools + "UI_BoothSize\nclick UI_BoothPlusX\nclick UI_ToggleSymaKopf\n"
                + "click " + Tools + "UI_Floor\nclick UI_FloorToggle\nclick " + Tools + "UI_FloorMenu/UI_FloorMaterials/Viewport/Content/#1\n"
                + SaveMenu + "click UI_SaveLocal\nfile a.efed\nframes 3");
            string a = File.ReadAllText(p.File("a.efed"));
            // The booth part after '§' holds the 7 x 4 size and, by name, the floor material
            // chosen from the floor list.
            Assert.EndsWith("§7#4#1#Teppich_Grau#", a);

            // This is a second process on the same directory and prefs file, so nothing in memory
            // carries over from the first run; the stand must be rebuilt from what a.efed and the
            // run directory hold.
            string o = p.Run(PlayerRun.OpenEditor + LoadMenu + "click UI_LoadFromFile\nfile a.efed\nwait 1\nstate\nshow SymaPool\n"
                + SaveMenu + "click UI_SaveLocal\nfile b.efed\nframes 3");
            Assert.Contains("booth: 7 x 4\n", o);
            Assert.Contains("SymaPool: shown | children 7 (7 shown)", o);   // the head-stand wall along the 7 m back
            // The front keeps its built-in texture, the back reports the loaded image as a texture
            // of its own, and the frame has the colour typed in.
            Assert.Contains("part Front: #FFFFFFFF tex Holz\n    part Back: #D1D1D1FF tex EfSave_0&1\n    part Rahmen: #00FF00FF\n", o);
            // Saving the loaded stand again must give exactly the same text as a.efed.
            Assert.Equal(a, File.ReadAllText(p.File("b.efed")));   // the loaded stand saves as it was: walls, floor and image too
        }

        [Fact]
        public void LoadRejectsEmptyWrongAndMistypedFilesAndEmptySlots()
        {
            using var p = new PlayerRun();
            File.WriteAllText(p.File("empty.efed"), "");
            File.WriteAllText(p.File("wrong.efed"), "hello world");
            // A valid save under a .json name, so only the extension is wrong.
            File.WriteAllText(p.File("stand.json"), PresetFile("Eckstand_Bildschirm"));
            const string Open = "click UI_LoadFromFile\nfile ";
            // One element is placed first so each failed load can be checked against it. The load
            // menu is opened once, and the three file loads follow it directly.
            string o = p.Run(PlayerRun.OpenEditor + PlayerRun.Insert(1, 0, 0, 1, 1)
                + LoadMenu + Open + "empty.efed\nwait 1\nstate\n"
                + Open + "wrong.efed\nwait 1\nstate\n"
                + Open + "stand.json\nframes 3\nstate\n"
                + LoadMenu + "click UI_LoadMore\nclick UI_QuickLoad3\nframes 1\nstate");
            string[] states = o.Split("> state");
            Assert.Contains("elements: 1\n", states[1]);                                  // an empty file changes nothing
            // The unreadable text is reported with this message rather than loaded.
            Assert.Contains("Something is wrong with this file...", states[2]);
            Assert.Contains("Wrong Extension: json", states[3]);
            Assert.Contains("UI_Messages: UI_Message_WrongFileType", states[3]);
            Assert.Contains("elements: 0\n", states[3]);                                  // not loaded
            // Slot 3 was never written in this run's fresh prefs file, so quick load reports it as
            // missing.
            Assert.Contains("UI_Messages: UI_Message_SaveNotFound", states[4]);
        }
    }
}
