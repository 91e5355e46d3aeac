/*
 * Drives the player through PlayerRun scripts for the booth tools: booth size, grid, floor,
 * parquet, Syma walls, lights, effects, settings, tutorial, delete and exit, and the console. It
 * then checks the text the player prints. Each test builds one newline-separated command script
 * from the path constants and helpers below and runs it on its own PlayerRun; the settings test
 * runs twice on the same one, so the second run sees what the first kept. Assert.Contains searches
 * the whole output, so most checks do not fix the order of steps. Where order matters, the
 * expected text includes the echoed "> " command lines, or EndsWith is used on the output before
 * the final "> quit".
 */
using System;
using System.IO;
using Xunit;

namespace Program.Tests
{
    public class BoothToolTests
    {
        /// <summary>
        /// UI paths are slash-separated names from the root; a "#n" segment stands for the n-th
        /// child, as in ParkettPool/#0 showing Anpassung_0.
        /// </summary>
        const string T = "UI/UI_Tools/";
        const string Console = T + "UI_InfobarMenu/UI_BoothTitleGroup/UI_Console";
        const string Msgs = "UI/UI_Messages/UI_Message_";
        const string Booth = T + "UI_BoothSizeMenu/";
        const string Parkett = Booth + "UI_ParkettHolder/";
        const string Syma = Booth + "SymaHolder/ToggleGroupSyma/UI_ToggleSyma";
        /// <summary>
        /// Ends in "#" so that appending a number, as in Tiles + "2", picks that floor tile.
        /// </summary>
        const string Tiles = T + "UI_FloorMenu/#1/#0/#0/#";
        const string FloorToggle = T + "UI_FloorMenu/UI_FloorToggleHolder/UI_FloorToggle";
        const string Lights = T + "UI_LightsMenu/";
        const string Effects = T + "UI_EffectsMenu/";
        const string Settings = T + "UI_SettingsMenu/";
        const string Tut = "UI/UI_Header/UI_LogoBox/UI_Tutorial/";
        const string TB = Tut + "UI_TutorialButtons/UI_Tutorial";
        const string TutStep = "show " + Tut + "#0/#0\n";
        /// <summary>
        /// Shift+Delete as three commands: it opens the delete-everything question, except while
        /// the console input is typed in (J40).
        /// </summary>
        const string ShiftDel = "hold shift\nkey del\nrelease shift\n";
        const string Penguin = "Penguin_Standard_1000(Clone)/";

        /// <summary>
        /// Length and width go in as text, so invalid input such as "abc" can be sent; the result
        /// and the board pool are shown after each entry.
        /// </summary>
        static string Parquet(string l, string b) =>
            $"set {Parkett}UI_Parkett_L {l}\nset {Parkett}UI_Parkett_B {b}\nshow {Parkett}UI_ParkettResult\nshow ParkettPool\n";

        /// <summary>
        /// The default total of 13 is the basic tutorial; the advanced one counts to 56.
        /// </summary>
        static string Step(int n, int of = 13) => $"text \"Tutorial {n} / {of}\"";

        /// <summary>
        /// For example, Kids("Grid", 12) gives "Grid: shown | children 12 (12 shown)", which only
        /// matches when every child is shown.
        /// </summary>
        static string Kids(string name, int n) => $"{name}: shown | children {n} ({n} shown)";

        /// <summary>
        /// n full boards of l mm plus m cut pieces of rest mm, then the total and the leftovers
        /// along length and width; in every use total is n + m, e.g. 90 + 20 = 110.
        /// </summary>
        static string Result(int n, int l, int m, int rest, int total, int restL, int restT) =>
            $"text \"[  <color=#FF0000>{n} x </color>{l} mm  ]    +    [  <color=#FF0000>{m} x </color>{rest} mm  ]    Total: {total} / Rest L:  {restL} mm     Rest T:  {restT} mm\"";

        [Fact]
        public void J32_BoothSizeGridLinesFloorOnOffMaterialsAndOwnImage()
        {
            using var p = new PlayerRun();
            // The bytes are written into the folder that p.File points to; the later "file
            // own.png" command, after tile 4 is clicked, hands this image to the player.
            File.WriteAllBytes(p.File("own.png"), Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAEElEQVR4nGP4z8AARAwQCgAf7gP9i18U1AAAAABJRU5ErkJggg=="));
            // Booth grown on X and shrunk on Z, grid switched on, floor switched on, tiles 2 and 4
            // chosen, booth made deeper, floor switched off again.
            string o = p.Run(PlayerRun.OpenEditor + $"click {T}UI_BoothSize\n" +
                $"click {Booth}UI_BoothPlusX\nclick {Booth}UI_BoothMinusZ\nshow {Booth}UI_BoothSizeXText\nshow {Booth}UI_BoothSizeZText\nshow Grid\n" +
                $"click {Booth}UI_GridToggle\nshow Grid\nshow Grid/#0\n" +
                $"click {T}UI_Floor\nclick {FloorToggle}\nshow Standgrenze\nshow World\n" +
                $"click {Tiles}2\nshow Standgrenze\nclick {Tiles}4\nfile own.png\nwait 0.5\nshow Standgrenze\n" +
                $"click {T}UI_BoothSize\nclick {Booth}UI_BoothPlusZ\nshow Standgrenze\n" +
                $"click {T}UI_Floor\nclick {FloorToggle}\nshow Standgrenze\nshow World");
            // From the 6 x 4 m start (J33), PlusX and MinusZ give 7 x 3 m.
            Assert.Contains("UI_BoothSizeXText: shown | text \"7 m\"", o);
            Assert.Contains("UI_BoothSizeZText: shown | text \"3 m\"", o);
            Assert.Contains("Grid: shown\n", o);                       // no lines until the grid is switched on
            Assert.Contains(Kids("Grid", 12), o); // 8 lines across x, 4 across z
            Assert.Contains("GridLineX0: shown | renderer on", o);
            // The tiling follows the booth size: 7 x 3 m gives 0.7x0.3 and scale 7 1 3.
            Assert.Contains("Standgrenze: shown | renderer on mat Parkett_Eiche (Instance) #FFFFFF tex Parkett_Eiche tiling 0.7x0.3 | pos 0 0 0 | scale 7 1 3", o);
            Assert.Contains("World: shown | renderer on mat World (Instance) #E6E6E6 | pos 0 -0.02 0", o);
            // Tile 2 swaps the material but keeps the same size-based tiling.
            Assert.Contains("renderer on mat Teppich_Blau (Instance) #FFFFFF tex Teppich_Blau tiling 0.7x0.3", o);
            // the own image is laid once over the whole floor, also when the booth grows
            Assert.Contains("renderer on mat UserFloor #FFFFFF tex MyOwnFloorTexture tiling 1x1 | pos 0 0 0 | scale 7 1 3", o);
            // After PlusZ the one 1x1 image stretches to the new 4 m depth instead of repeating.
            Assert.Contains("renderer on mat UserFloor #FFFFFF tex MyOwnFloorTexture tiling 1x1 | pos 0 0 0 | scale 7 1 4", o);
            // Switching the floor off hides the renderer but leaves the UserFloor material on it.
            Assert.Contains("Standgrenze: shown | renderer off mat UserFloor", o);
            Assert.Contains("World: shown | renderer on mat World (Instance) #E6E6E6 | pos 0 0 0", o);
        }

        [Fact]
        public void J33_ParquetBoardsFillTheBoothWithHalfOffsetAndAreCounted()
        {
            using var p = new PlayerRun();
            // booth 6 x 4 m: 1200 mm boards fit 5 times, so every other row starts and ends with a half board
            string o = p.Run(PlayerRun.OpenEditor + $"click {T}UI_BoothSize\nclick {Booth}UI_ParkettToggle\n" +
                $"click {Parkett}UI_ParkettCalculate\nshow {Parkett}UI_ParkettResult\nshow ParkettPool\nshow {Parkett}UI_ParkettOnlyHalf\nshow ParkettPool/#0\n" +
                $"click {Booth}UI_ParkettToggle\nshow ParkettPool\nshow {Booth}UI_ParkettHolder");
            // 6000 / 1200 = 5 boards a row, and 4000 / 200 = 20 rows. The 10 offset rows hold 4
            // boards plus 2 halves of 600 mm, and the other 10 hold 5 boards. That gives 50 + 40 =
            // 90 boards, 20 halves and 110 in all, with nothing left over.
            Assert.Contains(Result(90, 1200, 20, 600, 110, 0, 0), o);
            Assert.Contains(Kids("ParkettPool", 110), o);
            Assert.Contains("UI_ParkettOnlyHalf: shown | on True", o);
            // A 600 x 200 mm half board whose centre lies 0.3 and 0.1 m in from the booth corner
            // (-3, -2), giving -2.7 and -1.9; the colour is not fixed by the pattern.
            Assert.Matches(@"Anpassung_0: shown \| renderer on mat Parkett \(Instance\) #\w+ \| pos -2.7 0 -1.9 \| scale 0.6 1 0.2", o);
            Assert.Contains("ParkettPool: shown\n", o);                     // switched off: boards gone
            Assert.Contains("UI_ParkettHolder: hidden", o);
        }

        [Fact]
        public void ParquetRestsWithAndWithoutHalfOffsetAndInvalidSizes()
        {
            using var p = new PlayerRun();
            string o = p.Run(PlayerRun.OpenEditor + $"click {T}UI_BoothSize\nclick {Booth}UI_ParkettToggle\n" +
                Parquet("1400", "200") +                                 // no offset: the rest 400 at alternating ends of the rows
                $"click {Parkett}UI_ParkettOnlyHalf\n" + Parquet("1600", "200") +   // half offset, rest 1200 >= 800: 800 at alternating ends, 400 left
                Parquet("1400", "300") +                                 // half offset, rest 400 < 700: half boards at both ends of every other row
                Parquet("1400", "abc"));
            // 6000 = 4 × 1400 + 400, so each of 20 rows has 4 boards and one 400 piece: 80 + 20 =
            // 100.
            Assert.Contains(Result(80, 1400, 20, 400, 100, 0, 0), o);
            Assert.Contains(Kids("ParkettPool", 100), o);
            // 6000 = 3 × 1600 + 1200, and one 800 cut per row leaves 400 as Rest L: 60 + 20 = 80.
            Assert.Contains(Result(60, 1600, 20, 800, 80, 400, 0), o);
            Assert.Contains(Kids("ParkettPool", 80), o);
            // 300 mm boards give 13 rows with 100 mm Rest T. Seven rows get 700 halves at both
            // ends plus 3 boards, and six rows get 4 boards. That is 7×3 + 6×4 = 45 boards and 7×2
            // = 14 halves, 59 in all.
            Assert.Contains(Result(45, 1400, 14, 700, 59, 400, 100), o);
            Assert.Contains(Kids("ParkettPool", 59), o);
            Assert.Contains("Ungültiges Parkettmass", o);
            Assert.Contains("UI_ParkettResult: shown | text \"\"", o);
            Assert.Contains("ParkettPool: shown\n", o);
        }

        [Fact]
        public void J34_BoothTypeTogglesBuildTheWalls()
        {
            using var p = new PlayerRun();
            string o = p.Run(PlayerRun.OpenEditor + $"click {T}UI_BoothSize\n" +
                $"click {Syma}Kopf\nshow SymaPool\nclick {Syma}EL\nshow SymaPool\nshow {Syma}Kopf\nshow SymaPool/#9\n" +
                $"click {Syma}ER\nshow SymaPool/#9\nclick {Syma}Reihen\nshow SymaPool\nclick {Booth}UI_BoothPlusZ\nshow SymaPool\n" +
                $"click {Syma}Reihen\nshow SymaPool");
            // booth 6 x 4 m: back wall 6 m (Kopfstand), plus one side of 4 m (Eckstand), plus both sides (Reihenstand)
            Assert.Contains(Kids("SymaPool", 6), o);
            Assert.Contains(Kids("SymaPool", 10), o);
            Assert.Contains("UI_ToggleSymaKopf: shown | on False", o);
            Assert.Contains("| pos 3 0 -1 |", o);      // Eckstand links: the side wall on the right
            Assert.Contains("| pos -3 0 -1 |", o);     // Eckstand rechts: on the left
            // Reihenstand: 6 + 4 + 4 = 14; after PlusZ the 5 m sides give 6 + 5 + 5 = 16.
            Assert.Contains(Kids("SymaPool", 14), o);
            Assert.Contains(Kids("SymaPool", 16), o);   // deeper booth, longer sides
            // Clicking Reihen again switches the type off, and the last show before quit lists no
            // walls.
            Assert.EndsWith("SymaPool: shown\n", o.Substring(0, o.LastIndexOf("> quit")));
        }

        [Fact]
        public void J35_LightSlidersSkinAndLightOnOffWithShiftL()
        {
            using var p = new PlayerRun();
            string o = p.Run(PlayerRun.OpenEditor + PlayerRun.Insert(5, 0, 0, 1, 1) + PlayerRun.Insert(1, 0, 2, -1, 1) +
                $"click {T}UI_Lights\nclick {Lights}UI_ShowLampsToggle\nclick {Lights}UI_LampsLightToggle\nset {Lights}UI_LampsSpotBrightness 4\nshow {Penguin}Lampe1\nshow {Penguin}Spot1\n" +
                $"click {Lights}UI_ShowLampsToggle\nclick {Lights}UI_LampsLightToggle\nshow {Penguin}Lampe1\nshow {Penguin}Spot1\nset {Lights}#1/#1/#0 2.5\nset {Lights}#1/#1/#1 1.5\nset {Lights}#1/#1/#2 3\nset {Lights}#1/#1/#3 90\n" +
                "show Brightness\nshow TerrainLight\nshow UserLight\n" +
                $"click {Lights}UI_SkinToggle\nshow World\nclick {Lights}UI_LightOnOffToggle\nshow {Penguin}Spot1\nshow AV_Panel_1000x2500_HL(Clone)/Front\n" +
                $"mouse 960 540\nhold shift\nkey l\nrelease shift\nshow {Lights}UI_LightOnOffToggle\nshow {Penguin}Spot1\nshow {Penguin}Lampe1\nshow AV_Panel_1000x2500_HL(Clone)/Front\n" +
                $"click {Lights}UI_LampsOnOffToggle\nhold shift\nkey l\nrelease shift\nshow {Penguin}Spot1\nshow {Penguin}Lampe1\n" +
                $"mouse 200 700\nhold shift\nkey l\nrelease shift\nshow {Lights}UI_LightOnOffToggle");
            Assert.Contains("Lampe1: shown | children 2 (2 shown)\n> show " + Penguin + "Spot1\nSpot1: shown | light 4 ", o);   // lamps shown, their spots lit
            Assert.Contains("Lampe1: hidden | children 2 (2 shown)\n> show " + Penguin + "Spot1\nSpot1: hidden | light 4 ", o);
            Assert.Contains("Brightness: shown | light 2.5", o);
            Assert.Contains("TerrainLight: shown | light 1.5", o);
            Assert.Contains("UserLight: shown | light 3 rot y 90", o);
            Assert.Contains("World: shown | renderer on mat World (Instance) #333333", o);   // dark skin
            // UI_LightOnOffToggle switched off: the spots drop to 0 and the panel front's emission
            // to 0.
            Assert.Contains("Spot1: hidden | light 0 ", o);
            Assert.Contains("emission 0 |", o);
            // Shift+L with the mouse over the scene (960, 540) switches the light back on: spots
            // and emission at 0.8.
            Assert.Contains("UI_LightOnOffToggle: shown | on True", o);
            Assert.Contains("Spot1: shown | light 0.8 ", o);
            Assert.Contains("Lampe1: shown", o);
            Assert.Contains("emission 0.8 |", o);
            // lamps not switched along: the spots go off, the lamps stay
            Assert.Contains("Spot1: hidden | light 0 rot y 0\n> show " + Penguin + "Lampe1\nLampe1: shown", o);
            // Shift+L over the menu does nothing
            Assert.EndsWith("UI_LightOnOffToggle: shown | on False | children 1 (1 shown)\n", o.Substring(0, o.LastIndexOf("> quit")));
        }

        [Fact]
        public void J36_EffectsTogglesAoSlidersResetAndOff()
        {
            using var p = new PlayerRun();
            string o = p.Run(PlayerRun.OpenEditor + $"click {T}UI_Effects\nset {Effects}UI_AOStrengthSlider 1.5\nset {Effects}UI_AOAeraSlider 2\n" +
                $"click {Effects}UI_BloomToggle\nclick {Effects}UI_DepthOfFieldToggle\nshow PostProcessing\n" +
                $"click {Effects}UI_ResetEffectValues\nshow PostProcessing\nshow {Effects}UI_AOStrengthSlider\n" +
                $"click {Effects}UI_EffectsToggle\nshow PostProcessing\nshow {T}UI_EffectsMenu\nclick {Effects}UI_EffectsToggle\nshow {Effects}UI_BloomToggle");
            // The slider values become the AO intensity and radius. The two clicks flip Bloom off
            // and DepthOfField on, and the other effects keep their starting state.
            Assert.Contains("PostProcessing: shown | effects on | AmbientOcclusion on intensity 1.5 radius 2 | Vignette on | ColorGrading on | Bloom off | MotionBlur off | DepthOfField on", o);
            Assert.Contains("PostProcessing: shown | effects on | AmbientOcclusion on intensity 0.2 radius 0.4 |", o);
            Assert.Contains("UI_AOStrengthSlider: shown | value 0.2", o);
            // The main effects toggle switches every effect off and folds the menu to 3 of its 14
            // children.
            Assert.Contains("PostProcessing: shown | effects off |", o);
            Assert.Contains("UI_EffectsMenu: shown | children 14 (3 shown)", o);
            Assert.Contains("UI_BloomToggle: shown | on False", o);   // back on, the toggles show the effects as they are
        }

        [Fact]
        public void J37_SettingsAreKeptForTheNextStart()
        {
            using var p = new PlayerRun();
            // Opens the settings and shows the quality, key-helper, sensitivity and two
            // screenshot-scale controls; both runs use it.
            const string Show = $"click {T}UI_Settings\nshow " + Settings + "UI_QualityDropdown\nshow " + Settings + "UI_KeyHelperToggle\nshow " + Settings +
                "UI_MouseSensivitySlider\nshow " + Settings + "UI_ScaleScreenshots/UI_SS_scale\nshow " + Settings + "UI_ScaleScreenshots/UI_SS_scale (2)\n";
            // Each shown setting is changed, the settings are closed, and the state is printed.
            string first = p.Run(PlayerRun.OpenEditor + Show + $"set {Settings}UI_QualityDropdown 0\nclick {Settings}UI_KeyHelperToggle\n" +
                $"set {Settings}UI_MouseSensivitySlider 12\nclick {Settings}UI_ScaleScreenshots/UI_SS_scale (2)\nclick {Settings}UI_Close\nstate");
            // The values of a first start, before any change.
            Assert.Contains("UI_QualityDropdown: shown | option 2", first);
            Assert.Contains("UI_KeyHelperToggle: shown | on True", first);
            Assert.Contains("UI_MouseSensivitySlider: shown | value 5", first);
            Assert.Contains("UI_SS_scale: shown | sprite EF-Red100", first);
            // A second Run on the same PlayerRun: the values set in the first run come back. An
            // element is inserted and pointed at to see whether a key tip appears.
            string second = p.Run(PlayerRun.OpenEditor + Show + PlayerRun.Insert(1, 0, 0, 1, 1) + "point 1 1 1\nstate");
            Assert.Contains("UI_QualityDropdown: shown | option 0", second);
            Assert.Contains("UI_KeyHelperToggle: shown | on False", second);
            Assert.Contains("UI_MouseSensivitySlider: shown | value 12", second);
            Assert.Contains("UI_SS_scale: shown | sprite black97", second);
            Assert.Contains("UI_SS_scale (2): shown | sprite EF-Red100", second);
            Assert.Contains("header: Panel Gerade 1000", second);   // over the element, but no key tip
            Assert.DoesNotContain("UI_Keys", second);
        }

        [Fact]
        public void J38_TutorialGuidedStepsMoveOnAsTheUserActs()
        {
            using var p = new PlayerRun();
            string o = p.Run(PlayerRun.OpenEditor + TutStep + $"click {TB}Start\n" + TutStep +
                PlayerRun.Insert(2, 0, 0, 1, 1) + TutStep + "state\nkey esc\n" +          // a counter is not what step 2 asks for
                PlayerRun.Insert(0, 0, 0, 1, 1) + TutStep +                                  // placed (3), the mouse on it (4)
                "point 1 0.5 1\nhold 1\ndown 0\npoint 1.5 0.5 1\npoint 2 0.5 1.2\nup 0\nrelease 1\n" + TutStep +
                "hold 2\ndown 0\nmouse 1400 500\nmouse 1500 520\nup 0\nrelease 2\n" + TutStep +
                "key KeypadDivide\nkey KeypadDivide\nkey KeypadDivide\nkey KeypadDivide\nkey KeypadDivide\nkey KeypadDivide\n" + TutStep + "key tab\nwait 1\nstate");
            Assert.Contains(Step(0), o);
            Assert.Contains(Step(1), o);
            // Step 1 wants another element, so inserting element 2 raises this message and the
            // step stays.
            Assert.Contains("Wrong element selected during tutorial", o);
            Assert.Contains("UI_Messages: UI_Message_WrongTutorialItem", o);
            Assert.Contains(Step(2), o);
            Assert.Contains(Step(4), o);
            Assert.Contains(Step(5), o);   // moved
            Assert.Contains(Step(6), o);   // turned
            // Six KeypadDivide presses go back from step 6 to 0. The search starts at the first
            // Step(0) after Step(6), so only the top view after Tab is matched.
            Assert.Contains("view: top", o.Substring(o.IndexOf(Step(0), o.IndexOf(Step(6)))));   // back at 0, Tab changes the view again
        }

        [Fact]
        public void TutorialButtonsAndKeypadShortcuts()
        {
            using var p = new PlayerRun();
            // NextStep and two KeypadMultiply presses move forward, KeypadDivide and PreviousStep
            // move back, and the later keypad keys and the Restart button are shown between
            // TutStep checks.
            string o = p.Run(PlayerRun.OpenEditor + $"click {TB}Start\nclick {TB}NextStep\n" + TutStep +
                "key KeypadMultiply\nkey KeypadMultiply\n" + TutStep + $"key KeypadDivide\nclick {TB}PreviousStep\n" + TutStep +
                "key Keypad0\n" + TutStep + $"show {TB}Restart\nkey KeypadPeriod\nkey KeypadMultiply\n" + TutStep +
                $"show {TB}NextStep\nkey KeypadMultiply\n" + TutStep +
                $"click {TB}Restart\n" + TutStep + $"show {TB}GotoAdvanced");
            Assert.Contains(Step(2), o);
            Assert.Contains(Step(4), o);
            Assert.Contains(Step(22, 56), o);
            Assert.Contains("UI_TutorialRestart: shown", o);
            Assert.Contains("text \"Tutorial 56 / 56\"\n> show " + TB + "NextStep\nUI_TutorialNextStep: hidden", o);
            Assert.DoesNotContain("57 / 56", o);
            // Restart returns to the basic 13-step count and offers the advanced tutorial.
            Assert.Contains("text \"Tutorial 1 / 13\"\n> show " + TB + "GotoAdvanced\nUI_TutorialGotoAdvanced: shown", o);
        }

        [Fact]
        public void J39_DeleteEverythingAndExitWithConfirmation()
        {
            using var p = new PlayerRun();
            // Two elements, a Syma wall and a floor are set up, then a quick save. The mouse is
            // moved to the top of the screen before the Shift+Delete question.
            string o = p.Run(PlayerRun.OpenEditor + PlayerRun.Insert(1, 0, 0, 1, 1) + PlayerRun.Insert(5, 0, 0, -1, 1) +
                $"click {T}UI_BoothSize\nclick {Syma}Kopf\nclick {T}UI_Floor\nclick {FloorToggle}\n" +
                $"click {T}UI_Save\nclick UI_SaveMore\nclick UI_QuickSave1\nmouse 960 100\n" +   // "saved" fades out, the question that follows stays
                ShiftDel + $"wait 2\nshow {Msgs}DeleteEverything\nkey enter\nstate\nshow SymaPool\nshow Standgrenze\n" +
                PlayerRun.Insert(1, 0, 0, 1, 1) + ShiftDel + $"click {Msgs}DeleteEverything/UI_Confirm\nstate\n" +
                $"click UI/UI_Header/UI_LogoBox/UI_EXIT\nshow {Msgs}Exit\nclick {Msgs}Exit/UI_Confirm\nstate");
            Assert.Contains("UI_Message_DeleteEverything: shown", o);
            // Split gives 3 pieces, so "elements: 0" appears exactly twice: after Enter confirms
            // and after UI_Confirm is clicked.
            Assert.Equal(3, o.Split("elements: 0").Length);
            Assert.Contains("SymaPool: shown\n", o);
            Assert.Contains("Standgrenze: shown | renderer off", o);
            Assert.Contains("UI_Message_Exit: shown", o);
            Assert.EndsWith("> click UI/UI_Messages/UI_Message_Exit/UI_Confirm\nApplication.Quit\n", o);   // the player ends
        }

        [Fact]
        public void CancelledDeleteAndExitKeepTheStand()
        {
            using var p = new PlayerRun();
            // Esc closes each question, so the Enter after it confirms nothing; Cancel does the
            // same by button.
            string o = p.Run(PlayerRun.OpenEditor + PlayerRun.Insert(1, 0, 0, 1, 1) + "mouse 960 100\n" + ShiftDel + "key esc\nkey enter\n" +
                ShiftDel + $"click {Msgs}DeleteEverything/UI_Cancel\n" +
                $"click UI/UI_Header/UI_LogoBox/UI_EXIT\nkey esc\nkey enter\nclick UI/UI_Header/UI_LogoBox/UI_EXIT\nclick {Msgs}Exit/UI_Cancel\nstate");
            Assert.Contains("elements: 1", o);
            // The last state follows only cancelled or closed questions, so no message is open.
            Assert.DoesNotContain("UI_Message_", o.Substring(o.LastIndexOf("> state")));
            Assert.DoesNotContain("Application.Quit", o);
        }

        [Fact]
        public void J40_ConsoleOpensWithCtrlShiftClickEchoesLinesAndPrintsNetworkInfo()
        {
            using var p = new PlayerRun();
            // A plain click, then Ctrl+Shift+click on UI_Infobar. Two lines are sent from the
            // console, Alt+9 is pressed, Shift+Delete is tried while the console is in use, and a
            // last plain click follows.
            string o = p.Run(PlayerRun.OpenEditor + $"click {T}UI_Infobar\nshow {T}UI_InfobarMenu\n" +
                $"hold ctrl\nhold shift\nclick {T}UI_Infobar\nrelease shift\nrelease ctrl\nshow {T}UI_InfobarMenu\n" +
                $"set {Console}Input hallo welt\nkey enter\nshow {Console}Input\n" +
                $"set {Console}Input zweite zeile\nkey enter\n" +
                "hold alt\nkey 9\nrelease alt\nstate\n" + ShiftDel + $"show {Msgs}DeleteEverything\nclick {T}UI_Infobar\nshow {T}UI_InfobarMenu");
            Assert.Contains("UI_InfobarMenu: hidden", o);     // a plain click does not open it
            Assert.Contains("UI_InfobarMenu: shown", o);
            // Enter sends the line and empties the input.
            Assert.Contains("UI_ConsoleInput: shown | input \"\"", o);
            Assert.Contains("console: NetworkInformations: Domain=", o);
            // After the network info from Alt+9, the console lists its lines newest first.
            Assert.Contains(" SELROTIX = False / zweite zeile / hallo welt / Editor Loaded...", o);
            Assert.Contains("UI_Message_DeleteEverything: hidden", o);   // typing in the console: Shift+Delete deletes nothing
            // A plain click closes the menu again.
            Assert.EndsWith("UI_InfobarMenu: hidden | children 2 (2 shown)\n", o.Substring(0, o.LastIndexOf("> quit")));
        }
    }
}
