/*
 * Tests placing elements from the inventory, custom exhibits, OBJ import and quick search, then
 * editing a placed element with keys over it. The editing cases cover snapping, mirroring,
 * copying, deleting, variant cycling and isolating it. Each test runs one script and reads the
 * printed states through States, which prints negative zeros as 0 so that positions compare as
 * text. Insert and Drag end with Pause, because a click closer than the double-click time to the
 * previous one would open view mode and change what later clicks do.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Program.Tests
{
    /// <summary>Placing elements (J10-J15) and editing one element with keys over it (J19-J23).</summary>
    public class PlacingTests
    {
        /// <summary>
        /// Rows is the path prefix for the inventory rows; the scripts append level number 1, 2 or
        /// 3 to it.
        /// </summary>
        const string Rows = PlayerRun.Level;
        // a click shorter than the double-click time (0.3 s) after the last one would open the view mode
        const string Pause = "wait 0.5\n";

        /// <summary>Inserts by inventory position and waits out the double-click time.</summary>
        static string Insert(int category, int subtype, int element, float x, float z) =>
            PlayerRun.Insert(category, subtype, element, x, z) + Pause;

        /// <summary>Drags with the move key from one point on an element to another point.</summary>
        internal static string Drag(string from, string to, string key = "1") =>
            $"point {from}\nhold {key}\ndown 0\npoint {to}\nup 0\nrelease {key}\n" + Pause;

        /// <summary>The printed states, in order (a negative zero printed as 0).</summary>
        internal static List<string> States(string output) =>
            PlayerRun.States(output).Select(s => Regex.Replace(s, @"(?<=[(, ])-0(?=[,)])", "0")).ToList();

        /// <summary>
        /// The start of the state line for the counter reached by inventory rows #2, #0, #0, which
        /// is also Insert(2, 0, 0, ...).
        /// </summary>
        const string Counter = "Counter_Konkav_1500(Clone) | Counter/Konkav | Konkav Counter | Konkav 1500 | pos ";

        [Fact]
        public void J10_InventoryShowsCategoriesSubtypesAndElementRows()
        {
            using var p = new PlayerRun();
            // Six states: the inventory opened, after picking category #5, after the first subtype
            // row, closed by the button, opened again, and closed by Escape.
            var s = States(p.Run(PlayerRun.OpenEditor + "key i\nstate\n" + $"click {Rows}1/Viewport/Content/#5\nstate\n"
                + $"click {Rows}2/Viewport/Content/#0\nstate\nclick UI/UI_Tools/UI_Inventar\nstate\nclick UI/UI_Tools/UI_Inventar\nstate\nkey esc\nstate"));
            Assert.Contains("inventory UI_InventarLevel1: Sonstiges, Aluvision, Theken, Dekoration, Mobiliar, Penguin, Pop-up", s[0]);
            Assert.Contains("inventory UI_InventarLevel2: Standard", s[1]);
            Assert.Contains("inventory UI_InventarLevel3: 1000 x 2000, 500 x 2000", s[2]);
            Assert.DoesNotContain("inventory", s[3]);   // the inventory button closes it
            Assert.Contains("inventory UI_InventarLevel1:", s[4]);
            Assert.DoesNotContain("inventory", s[5]);   // Escape closes it
        }

        [Fact]
        public void J11_InsertedElementFollowsTheMouseUntilTheClick()
        {
            using var p = new PlayerRun();
            var s = States(p.Run(PlayerRun.OpenEditor + $"key i\nclick {Rows}1/Viewport/Content/#2\nclick {Rows}2/Viewport/Content/#0\n"
                + $"click {Rows}3/Viewport/Content/#0\npoint 1 0 1\nstate\npoint 2 0 -1\nstate\ndown 0\nup 0\n{Pause}point -2 0 1\nstate"));
            Assert.Contains(Counter + "(1, 0, 1)", s[0]);
            Assert.DoesNotContain("inventory", s[0]);
            Assert.Contains(Counter + "(2, 0, -1)", s[1]);
            Assert.Contains(Counter + "(2, 0, -1)", s[2]);   // placed: it no longer follows
        }

        [Fact]
        public void J12_CtrlClickPreviewsTheElementTurnsWithTheMouseAndEndsOnReleasingCtrl()
        {
            using var p = new PlayerRun();
            var s = States(p.Run(PlayerRun.OpenEditor + $"key i\nclick {Rows}1/Viewport/Content/#5\nclick {Rows}2/Viewport/Content/#0\n"
                + $"hold LeftControl\nclick {Rows}3/Viewport/Content/#0\nstate\nmouse 900 500\nmouse 1000 500\nstate\nrelease LeftControl\nstate"));
            Assert.Contains("elements: 1", s[0]);
            Assert.DoesNotContain("inventory", s[0]);
            Assert.Contains("Penguin Wand 1000 | 1000 x 2000 | pos ", s[0]);
            Assert.DoesNotContain("pos (0, 0, 0)", s[0]);   // in front of the camera, not at the insert point
            string Rot(string state) => Regex.Match(state, @"rot \([^)]*\)").Value;
            Assert.NotEqual(Rot(s[0]), Rot(s[1]));           // turned by the mouse
            // Releasing ctrl removes the preview and returns to the element rows.
            Assert.Contains("elements: 0", s[2]);
            Assert.Contains("inventory UI_InventarLevel3: 1000 x 2000, 500 x 2000", s[2]);
        }

        [Fact]
        public void J13_CustomExhibitAndGlassCaseBySize()
        {
            using var p = new PlayerRun();
            string more = "key i\nclick MoreButton\n";
            // Sizes are in millimetres: 800, 400 and 1200 give the scale (0.8, 1.2, 0.4) asserted
            // below.
            var s = States(p.Run(PlayerRun.OpenEditor + more + "set InputField_L 800\nset InputField_B 400\nset InputField_H 1200\nclick UI_InsertExponat\n"
                + "point 1 0 -1\ndown 0\nup 0\n" + Pause + "key i\nset InputField_L 500\nset InputField_B 500\nset InputField_H 300\nclick UI_InsertGlass\n"
                + "point -1 0 1\ndown 0\nup 0\n" + Pause + "state"));
            // y 0.6 is half of the 1.2 m height, so the exhibit stands on the floor; the case's y
            // 0.15 is half of its 0.3 m height.
            Assert.Contains("Exponat(Clone) | Exponat/Spezial | Exponat | Exponat | pos (1, 0.6, -1) rot (0, 0, 0) scale (0.8, 1.2, 0.4)", s[0]);
            Assert.Contains("Exponat_Glas(Clone) | Exponat/Spezial | Vitrine | Vitrine | pos (-1, 0.15, 1) rot (0, 0, 0) scale (0.5, 0.3, 0.5)", s[0]);
        }

        [Fact]
        public void ExhibitBelowFiveMillimetresIsAGraphicAndEmptySizesTakeDefaults()
        {
            using var p = new PlayerRun();
            // The first exhibit is 3 mm deep. The second has L and H left empty and B set to 0.
            var s = States(p.Run(PlayerRun.OpenEditor + "key i\nclick MoreButton\nset InputField_L 2000\nset InputField_B 3\nset InputField_H 1000\n"
                + "click UI_InsertExponat\npoint 1 0 -1\ndown 0\nup 0\n" + Pause
                + "key i\nset InputField_L \nset InputField_B 0\nset InputField_H \nclick UI_InsertExponat\npoint -1 0 1\ndown 0\nup 0\n" + Pause + "state"));
            // The depth of 3 mm gives scale z 0.003 and the Grafik category instead of Exponat.
            Assert.Contains("Exponat(Clone) | Grafik/Spezial | Exponat | Exponat | pos (1, 0.5, -1) rot (0, 0, 0) scale (2, 1, 0.003)", s[0]);
            // L and H default to 100, B to 1 (so it is a graphic too)
            Assert.Contains("Exponat(Clone) | Grafik/Spezial | Exponat | Exponat | pos (-1, 0.05, 1) rot (0, 0, 0) scale (0.1, 0.1, 0.001)", s[0]);
        }

        [Fact]
        public void J14_ImportObjModelThroughTheFileDialog()
        {
            using var p = new PlayerRun();
            // An OBJ with one object named Box, six vertices and three triangles.
            File.WriteAllText(p.File("box.obj"), "o Box\nv 0 0 0\nv 1 0 0\nv 1 1 0\nv 0 1 0\nv 0 0 0.5\nv 1 1 0.5\nf 1 2 3\nf 1 3 4\nf 1 5 6\n");
            // Scale option 2 is chosen before the import. The state after the file dialog opens,
            // the file answer and the placement follow.
            var s = States(p.Run(PlayerRun.OpenEditor + "key i\nclick MoreButton\nset ObjImportScaleDropdown 2\nclick UI_ImportObj\nstate\nfile box.obj\nframes 3\n"
                + "point 1 0 1\ndown 0\nup 0\n" + Pause + "state\npoint 0.5 0.5 1.2\nframes 2\nstate\npoint 0.95 0.05 1.02\nframes 2\nstate"));
            Assert.Contains("file dialog: Import OBJ", s[0]);
            Assert.DoesNotContain("inventory", s[0]);
            // The asserted scale of 0.1 comes from scale option 2.
            Assert.Contains("box | Deko/AV_HL | box | System-Grösse... | pos (1, 0, 1) rot (0, 0, 0) scale (0.1, 0.1, 0.1)", s[1]);
            // At this point the pointer is off the scaled model, so no header is shown.
            Assert.DoesNotContain("header:", s[2]);             // the hover box is scaled with the model
            Assert.Contains("header: box", s[3]);
            Assert.Contains("part Box:", s[1]);
            Assert.Contains("3D-Model imported / Open File: " + p.File("box.obj"), s[1]);
        }

        [Fact]
        public void CancelledObjImportInsertsNothing()
        {
            using var p = new PlayerRun();
            // cancel answers the file dialog without a file.
            var s = States(p.Run(PlayerRun.OpenEditor + "key i\nclick MoreButton\nclick UI_ImportObj\ncancel\nframes 3\nstate"));
            Assert.Contains("elements: 0", s[0]);
            Assert.Contains("console: Open File Canceled", s[0]);
        }

        [Fact]
        public void J15_QuickInsertSearchListsMatchesAndARowInserts()
        {
            using var p = new PlayerRun();
            // Enter opens quick insert. "wand" matches both Penguin walls, while "WAND 5" leaves
            // only the 500 wall.
            var s = States(p.Run(PlayerRun.OpenEditor + "key enter\nstate\nset UI_Search wand\nstate\nset UI_Search WAND 5\nstate\n"
                + "click UI/UI_Manipulate/UI_QuickInsert/UI_SearchResults/Viewport/Content/UI_SearchItems/#0\npoint 2 0 -1\ndown 0\nup 0\n" + Pause + "state"));
            Assert.Contains("UI_Manipulate: UI_QuickInsert", s[0]);
            Assert.Contains("rows UI_SearchItems: Penguin  |  Standard  |  1000 x 2000, Penguin  |  Standard  |  500 x 2000", s[1]);
            Assert.Contains("rows UI_SearchItems: Penguin  |  Standard  |  500 x 2000\n", s[2]);
            Assert.Contains("Penguin_Standard_500(Clone) | Penguin/Standard | Penguin Wand 500 | 500 x 2000 | pos (2, 0, -1)", s[3]);
            Assert.DoesNotContain("UI_QuickInsert", s[3]);
        }

        // two Penguin walls 1000: A at the origin, B dragged by its front face (z -0.025) towards A's right edge
        static string TwoWalls => PlayerRun.OpenEditor + Insert(5, 0, 0, 0, 0) + Insert(5, 0, 0, 2.5f, 0)
            + "point 2.6 1 -0.025\nhold 1\ndown 0\npoint 2 1 -0.025\npoint 1.15 1 -0.025\nstate\nframes 1\nstate\n";
        /// <summary>
        /// The state line prefix of a Penguin wall 1000, as inserted by Insert(5, 0, 0, ...).
        /// </summary>
        const string Wall = "Penguin_Standard_1000(Clone) | Penguin/Standard | Penguin Wand 1000 | 1000 x 2000 | pos ";

        [Fact]
        public void J19_SnapPointsJoinWallsWhileDragging()
        {
            using var p = new PlayerRun();
            var s = States(p.Run(TwoWalls + "up 0\nrelease 1\nstate"));
            // Without snapping, B moves by the pointer delta: 2.5 + (1.15 - 2.6) = 1.05.
            Assert.Contains(Wall + "(1.05, 0, 0)", s[0]);
            // One frame later, the snap has moved it to 1.
            Assert.Contains(Wall + "(1, 0, 0)", s[1]);   // its S1 sits on A's S2
            Assert.Contains(Wall + "(1, 0, 0)", s[2]);
        }

        [Fact]
        public void SnappedWallHoldsSmallMovesAndLetsGoAfterALargerOne()
        {
            using var p = new PlayerRun();
            // The drag continues: a 0.02 step to 1.17 is held by the snap, while the step to 2.5
            // frees it.
            var s = States(p.Run(TwoWalls + "point 1.17 1 -0.025\nstate\npoint 2.5 1 -0.025\nframes 1\nstate\nup 0\nrelease 1"));
            // s[2] is the first new state, after the small move.
            Assert.Contains(Wall + "(1, 0, 0)", s[2]);
            // Freed, B follows the pointer again: 2.5 + (2.5 - 2.6) = 2.4.
            Assert.Contains(Wall + "(2.4, 0, 0)", s[3]);
        }

        [Fact]
        public void J20_ResetMirrorAndMirroredCopyAcrossTheBoothCentre()
        {
            using var p = new PlayerRun();
            // m mirrors the counter, shift m adds a mirrored copy, and ctrl + shift + z resets the
            // original.
            var s = States(p.Run(PlayerRun.OpenEditor + Insert(2, 0, 0, 1.5f, 1) + "point 1.5 0.5 0.7\nkey m\nstate\nkey shift m\nstate\n"
                + "hold LeftControl\nhold LeftShift\nkey z\nrelease LeftShift\nrelease LeftControl\nstate\n"
                // a Deko cube scaled with 3, then mirrored and copied mirrored
                + Insert(3, 2, 0, -2, -1) + Pause + "point -2 0.25 -1.25\nhold 3\ndown 0\npoint -2 0.6 -1.25\nup 0\nrelease 3\npoint -2 0.25 -1.3\nkey m\nstate\nkey shift m\nstate"));
            // The mirror shows as a negative x scale.
            Assert.Contains(Counter + "(1.5, 0, 1) rot (0, 0, 0) scale (-1, 1, 1)", s[0]);
            // The copy sits at the opposite x, 1.5 becoming -1.5, with a plain scale.
            Assert.Contains("Counter_Konkav_1500(Clone)(Clone) | Counter/Konkav | Konkav Counter | Konkav 1500 | pos (-1.5, 0, 1) rot (0, 0, 0) scale (1, 1, 1)", s[1]);
            Assert.Contains(Counter + "(0, 0, 0) rot (0, 0, 0) scale (1, 1, 1)", s[2]);
            const string Cube = "Deko_Wuerfel_500(Clone) | Deko/Accessoires | Deko-Würfel | 500 x 500 x 500 | pos ";
            // The drag with key 3 scaled the cube to 1.811; mirroring keeps that size and only
            // flips the sign of x.
            Assert.Contains(Cube + "(-2, 0, -1) rot (0, 0, 0) scale (-1.811, 1.811, 1.811)", s[3]);      // mirrored, its size kept
            // Its copy lands at x 2, mirrored across x 0 from -2.
            Assert.Contains(Cube.Replace("(Clone)", "(Clone)(Clone)") + "(2, 0, -1) rot (0, 0, 0) scale (1.811, 1.811, 1.811)", s[4]);
        }

        [Fact]
        public void J21_CopyDragDuplicateAndDelete()
        {
            using var p = new PlayerRun();
            // Dragging with c leaves the original and moves a copy by the pointer delta: 1 + (-1 -
            // 0.7) = -0.7.
            var s = States(p.Run(PlayerRun.OpenEditor + Insert(2, 0, 0, 1.5f, 1) + Drag("1.5 0.5 0.7", "1.5 0.5 -1", "c") + "state\n"
                + "point 1.5 0.5 0.7\nkey shift d\npoint -2 0 -1\nstate\ndown 0\nup 0\n" + Pause + "point 1.5 0.5 -1.3\nkey del\nframes 2\nstate"));
            Assert.Contains("elements: 2", s[0]);
            Assert.Contains(Counter + "(1.5, 0, 1)", s[0]);
            Assert.Contains(Counter + "(1.5, 0, -0.7)", s[0]);
            Assert.Contains("Counter_Konkav_1500(Clone)(Clone) | Counter/Konkav | Konkav Counter | Konkav 1500 | pos (-2, 0, -1)", s[1]);
            // The original and the duplicate remain.
            Assert.Contains("elements: 2", s[2]);
            Assert.DoesNotContain(Counter + "(1.5, 0, -0.7)", s[2]);
        }

        [Fact]
        public void J22_QCyclesPanelVariantsAndTheEditListSwapsTheElement()
        {
            using var p = new PlayerRun();
            string q = "key q\nframes 2\nstate\n";
            // Three q presses with a state after each, then r opens the edit list, and its second
            // row is clicked.
            var s = States(p.Run(PlayerRun.OpenEditor + Insert(1, 0, 0, 1, 1) + "point 1.3 1 0.969\n" + q + q + q + "key r\nstate\n"
                + "click UI/UI_Manipulate/UI_Edit/#0/#0/#0/#0/#1\nframes 2\nstate"));
            Assert.Contains("AV_Panel_500x2500(Clone) | Aluvision/Panel_Gerade | Panel Gerade 500 | 500 x 2500 | pos (1, 0, 1)", s[0]);
            Assert.Contains("AV_Panel_1000x2500_HL(Clone) | Aluvision/Panel_Gerade | Panel Gerade 1000 HL", s[1]);
            // The third q returns to the first variant.
            Assert.Contains("AV_Panel_1000x2500(Clone) | Aluvision/Panel_Gerade | Panel Gerade 1000 | 1000 x 2500 | pos (1, 0, 1)", s[2]);   // wraps
            Assert.Contains("elements: 1", s[2]);
            Assert.Contains("UI_Manipulate: UI_Edit", s[3]);
            // The edit list shows the same three variants in the order that q steps through them.
            Assert.Contains("rows UI_EditItems: 1000 x 2500, 500 x 2500, 1000 x 2500 HL", s[3]);
            Assert.Contains("AV_Panel_500x2500(Clone) | Aluvision/Panel_Gerade | Panel Gerade 500 | 500 x 2500 | pos (1, 0, 1)", s[4]);
            Assert.Contains("elements: 1", s[4]);
        }

        [Fact]
        public void J23_DoubleClickIsolatesTheElementAndAgainEndsIt()
        {
            using var p = new PlayerRun();
            string click = "down 0\nup 0\n";
            var s = States(p.Run(PlayerRun.OpenEditor + Insert(4, 0, 0, 1, 1) + Insert(2, 0, 0, -1.5f, -1) + "point 1 0.5 0.7\n"
                + click + Pause + click + "frames 3\nstate\n" + Pause + click + click + "frames 3\nstate\n" + Pause + click + click + "frames 3\nstate"));
            Assert.Contains("elements: 2", s[0]);   // two clicks 0.5 s apart: no double click
            // The quick pair over the bar isolates it: only it remains shown and the colour
            // selector opens.
            Assert.Contains("elements: 1", s[1]);
            Assert.Contains("Mobiliar_Theke_2erAsyBar(Clone)", s[1]);
            Assert.Contains("UI_ColorSelector", s[1]);
            // Another quick pair ends the isolation, and both elements are back.
            Assert.Contains("elements: 2", s[2]);
            Assert.DoesNotContain("UI_ColorSelector", s[2]);
        }
    }
}
