/*
 * Checks multi-selection and undo/redo by scripting mouse and key input against concave counters
 * on the floor, then reading their positions back from the state output. Each test places counters
 * at known points and selects them by painting with Shift or boxing with Ctrl. It then moves,
 * turns, copies or deletes them, or undoes and redoes steps. Drag and States come in through the
 * static import, and each States index is one state command's own text, in order.
 */
using Xunit;
using static Program.Tests.PlacingTests;

namespace Program.Tests
{
    /// <summary>Multi-selection (J24) and undo/redo (J25).</summary>
    public class SelectionTests
    {
        const string Pause = "wait 0.5\n";
        /// <summary>
        /// Every counter's state row starts with this text; the tests append the expected position,
        /// and also the rotation where they check it.
        /// </summary>
        const string Counter = "Counter_Konkav_1500(Clone) | Counter/Konkav | Konkav Counter | Konkav 1500 | pos ";

        /// <summary>Konkav counters (1.5 m wide, 0.6 m deep, front face at z - 0.3) at the given floor points.</summary>
        static string Counters(params (float x, float z)[] at)
        {
            // Starts in the editor, so a test only adds its selection and move commands after the
            // counters.
            string s = PlayerRun.OpenEditor;
            // Each counter is the first element of category 2. For a counter at (1.5, 1) the front
            // face is at z 0.7, which is where the selection and drag points aim.
            foreach (var (x, z) in at) s += PlayerRun.Insert(2, 0, 0, x, z) + Pause;
            return s;
        }

        // Shift held: a press on A starts the paint-selection, the mouse passes over B, release ends it
        const string PaintAB = "hold LeftShift\npoint 1.5 0.5 0.7\ndown 0\npoint 0 0.5 0.7\npoint -1.5 0.5 0.7\nup 0\nrelease LeftShift\n";

        [Fact]
        public void J24_ShiftPaintSelectsTheGroupMovesTogetherAndEscapeCancels()
        {
            using var p = new PlayerRun();
            // Three counters: the two at z 1 are painted, and the one at (0, -1.5) is not. The
            // drag goes from A's front face at z 0.7 to z -0.3, so the group moves 1 m towards -Z
            // and (1.5, 0, 1) becomes (1.5, 0, 0).
            var s = States(p.Run(Counters((1.5f, 1), (-1.5f, 1), (0, -1.5f)) + PaintAB + "state\n"
                + Drag("1.5 0.5 0.7", "1.5 0.5 -0.3") + "state\nkey esc\nstate"));
            Assert.Contains("multi-selection: Counter_Konkav_1500(Clone), Counter_Konkav_1500(Clone)\n", s[0]);
            Assert.Contains("UI_Messages: UI_Message_MultiSelect", s[0]);
            Assert.Contains(Counter + "(1.5, 0, 0)", s[1]);
            Assert.Contains(Counter + "(-1.5, 0, 0)", s[1]);
            Assert.Contains(Counter + "(0, 0, -1.5)", s[1]);   // not selected: stays
            // Escape clears both the selection line and its message.
            Assert.DoesNotContain("multi-selection", s[2]);
            Assert.DoesNotContain("UI_Message_MultiSelect", s[2]);
        }

        [Fact]
        public void CtrlBoxSelectsWhatItCoversAndTheGroupRotatesAboutItsCentre()
        {
            using var p = new PlayerRun();
            // The Ctrl box runs on the floor from (-2.8, -0.5) to (2.8, 1.8), so it covers both
            // counters at z 1 but not the one at z -1.5. Then, with key 2 held, three mouse steps
            // turn the group.
            var s = States(p.Run(Counters((1.5f, 1), (-1.5f, 1), (0, -1.5f))
                + "hold LeftControl\npoint -2.8 0 -0.5\ndown 0\npoint 0 0 1.8\npoint 2.8 0 1.8\nframes 2\nup 0\nrelease LeftControl\nstate\n"
                + "point 1.5 0.5 0.7\nhold 2\ndown 0\nmouse 900 500\nmouse 800 500\nmouse 700 500\nup 0\nrelease 2\nstate"));
            Assert.Contains("multi-selection: Counter_Konkav_1500(Clone), Counter_Konkav_1500(Clone)\n", s[0]);
            // 15° steps about the group's centre (0, 0, 1); the third counter stays
            Assert.Contains(Counter + "(1.061, 0, -0.061) rot (0, 45, 0)", s[1]);
            Assert.Contains(Counter + "(-1.061, 0, 2.061) rot (0, 45, 0)", s[1]);
            Assert.Contains(Counter + "(0, 0, -1.5) rot (0, 0, 0)", s[1]);
        }

        [Fact]
        public void GroupRotationEndsWhicheverIsReleasedFirstAndAGridDragKeepsItsAxisLock()
        {
            using var p = new PlayerRun();
            // a right-button turn with the rotate key released before the button, then a move; then on the grid, Z held, the mouse towards -X
            var s = States(p.Run(Counters((1.5f, 1), (-1.5f, 1)) + PaintAB + "point 1.5 0.5 0.7\nhold 2\ndown 1\nframes 2\nrelease 2\nup 1\n" + Pause
                + Drag("1.5 0.5 0.7", "1.73 0.5 0.7") + "state\n" + EditTests.GridSnapOn
                + "point 1.73 0.5 0.7\nhold z\ndown 0\npoint 1.43 0.5 0.72\npoint 1.13 0.5 0.76\nup 0\nrelease z\nstate"));
            // Both counters moved by the drag's 0.23 m in X: 1.5 became 1.73 and -1.5 became
            // -1.27.
            Assert.Contains(Counter + "(1.73, 0, 1)", s[0]);   // the turn ended: the grid snap it switched on is off again
            Assert.Contains(Counter + "(-1.27, 0, 1)", s[0]);
            // With Z held, the pointer moves 0.6 m towards -X but only 0.06 m along Z.
            Assert.Contains(Counter + "(1.73, 0, 1)", s[1]);   // Z held and less than a grid step along Z: nothing moves
            Assert.Contains(Counter + "(-1.27, 0, 1)", s[1]);
        }

        [Fact]
        public void GroupCopyColourSelectorDeleteAndTheRemoveButton()
        {
            using var p = new PlayerRun();
            // A Drag with "c" copies instead of moving: the originals stay at z 1, the copies land
            // at z 0 and become the selection. Then E opens the colour selector for the group, Del
            // removes the selected copies, and the two originals are painted again and released
            // with the remove button.
            var s = States(p.Run(Counters((1.5f, 1), (-1.5f, 1)) + PaintAB + Drag("1.5 0.5 0.7", "1.5 0.5 -0.3", "c") + "state\n"
                + "key e\nstate\nkey del\nframes 2\nstate\n" + PaintAB + "click UI_RemoveSelection\nstate"));
            Assert.Contains("elements: 4", s[0]);
            Assert.Contains(Counter + "(1.5, 0, 1)", s[0]);
            Assert.Contains(Counter + "(1.5, 0, 0)", s[0]);
            Assert.Contains(Counter + "(-1.5, 0, 0)", s[0]);
            Assert.Contains("multi-selection: Counter_Konkav_1500(Clone), Counter_Konkav_1500(Clone)\n", s[0]);   // the copies
            Assert.Contains("UI_Manipulate: UI_ColorSelector", s[1]);
            Assert.Contains("elements: 2", s[2]);   // the selected copies deleted
            Assert.Contains(Counter + "(1.5, 0, 1)", s[2]);
            Assert.Contains(Counter + "(-1.5, 0, 1)", s[2]);
            // The remove button ends the selection but keeps both elements.
            Assert.Contains("elements: 2", s[3]);
            Assert.DoesNotContain("multi-selection", s[3]);
            Assert.DoesNotContain("UI_Message_MultiSelect", s[3]);
        }

        [Fact]
        public void ShiftRightDragRemovesFromTheSelection()
        {
            using var p = new PlayerRun();
            // After A and B were painted, a Shift right-click on B takes it out of the selection
            // and leaves only A.
            var s = States(p.Run(Counters((1.5f, 1), (-1.5f, 1)) + PaintAB
                + "hold LeftShift\npoint -1.5 0.5 0.7\ndown 1\nup 1\nrelease LeftShift\nstate"));
            Assert.Contains("multi-selection: Counter_Konkav_1500(Clone)\n", s[0]);
        }

        // the counter at the origin: its front face is at z -0.3
        [Fact]
        public void J25_UndoAndRedoStepThroughTheMoves()
        {
            using var p = new PlayerRun();
            // The first drag moves the counter 1 m in X; the second moves it 1 m towards -Z,
            // starting from its front face at x 1. Ctrl stays held for every undo and redo key.
            var s = States(p.Run(Counters((0, 0)) + Drag("0 0.5 -0.3", "1 0.5 -0.3") + Drag("1 0.5 -0.3", "1 0.5 -1.3")
                + "hold LeftControl\nkey z\nstate\nkey z\nstate\nkey y\nstate\nkey y\nstate\nkey y\nstate"));
            Assert.Contains(Counter + "(1, 0, 0)", s[0]);
            Assert.Contains(Counter + "(0, 0, 0)", s[1]);
            Assert.Contains(Counter + "(1, 0, 0)", s[2]);
            Assert.Contains(Counter + "(1, 0, -1)", s[3]);
            Assert.Contains(Counter + "(1, 0, -1)", s[4]);   // nothing left to redo
        }

        [Fact]
        public void NewActionAfterUndoDropsTheRedoStepsAndOnlyItIsUndone()
        {
            using var p = new PlayerRun();
            // The counter moves to x 1 and x 2, then one undo takes it back to x 1. Ctrl is
            // released so the third drag is a plain move from x 1 to z -1. Then come a redo, an
            // undo and a second undo.
            var s = States(p.Run(Counters((0, 0)) + Drag("0 0.5 -0.3", "1 0.5 -0.3") + Drag("1 0.5 -0.3", "2 0.5 -0.3")
                + "hold LeftControl\nkey z\nrelease LeftControl\n" + Drag("1 0.5 -0.3", "1 0.5 -1.3")
                + "hold LeftControl\nkey y\nstate\nkey z\nstate\nkey z\nstate"));
            Assert.Contains(Counter + "(1, 0, -1)", s[0]);   // no redo after the new move
            Assert.Contains(Counter + "(1, 0, 0)", s[1]);
            Assert.Contains(Counter + "(1, 0, 0)", s[2]);    // the steps before it are gone
        }

        [Fact]
        public void UndoGoesBackAtMostNineSteps()
        {
            using var p = new PlayerRun();
            string moves = "";
            // Ten moves of 0.2 m each take the counter from x 0 to x 2; each drag starts at the
            // counter's current front face.
            for (int i = 0; i < 10; i++) moves += Drag($"{i * 0.2f} 0.5 -0.3", $"{(i + 1) * 0.2f} 0.5 -0.3");
            string undo = "";
            for (int i = 0; i < 10; i++) undo += "key z\n";
            // Ten undos with Ctrl held, of which only nine take effect: x goes from 2 back to 0.2,
            // and one redo brings it to 0.4.
            var s = States(p.Run(Counters((0, 0)) + moves + "state\nhold LeftControl\n" + undo + "state\nkey y\nstate"));
            Assert.Contains(Counter + "(2, 0, 0)", s[0]);
            Assert.Contains(Counter + "(0.2, 0, 0)", s[1]);
            Assert.Contains(Counter + "(0.4, 0, 0)", s[2]);
        }

        [Fact]
        public void UndoRestoresAGroupMove()
        {
            using var p = new PlayerRun();
            // Escape ends the selection before the undo, yet the group move is still undone as one
            // step and both counters return to z 1.
            var s = States(p.Run(Counters((1.5f, 1), (-1.5f, 1)) + PaintAB + Drag("1.5 0.5 0.7", "1.5 0.5 -0.3")
                + "key esc\nhold LeftControl\nkey z\nstate"));
            Assert.Contains(Counter + "(1.5, 0, 1)", s[0]);
            Assert.Contains(Counter + "(-1.5, 0, 1)", s[0]);
        }
    }
}
