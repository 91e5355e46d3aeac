using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Program.Tests
{
    /// <summary>Editing one element with the mouse and keys (J16-J18). The orbit camera looks at (0, 1, 0) from
    /// the front: the middle of the screen (960, 540) lies on an element placed at the origin.</summary>
    public class EditTests
    {
        /// <summary>A 1 m wide Aluvision panel from x -0.5 to 0.5 (its pivot at the left), the mouse on it.</summary>
        const string Panel = PlayerRun.OpenEditor + "wait 1\n";
        static readonly string PanelAtOrigin = Panel + PlayerRun.Insert(1, 0, 0, -0.5f, 0) + "wait 0.5\nmouse 960 540\nframes 2\n";
        internal const string GridSnapOn = "click UI/UI_Tools/UI_GridSnap\nclick UI/UI_Tools/UI_GridSnapMenu/UI_GridSnapToggle\nclick UI/UI_Tools/UI_GridSnap\nmouse 960 540\nwait 0.5\n";

        static string Pos(string state, string element)
        {
            var m = Regex.Match(state, Regex.Escape(element) + @".*? (pos \([^)]*\) rot \([^)]*\) scale \([^)]*\))");
            Assert.True(m.Success, state);
            return m.Groups[1].Value;
        }

        const string AV = "AV_Panel_1000x2500(Clone)";

        [Fact]
        public void J16_HoverShowsTitleDimensionsFlashAndCursorPerKeyLeavingClearsThem()
        {
            using var p = new PlayerRun();
            var s = PlayerRun.States(p.Run(PanelAtOrigin + "state\nhold 2\nstate\nrelease 2\nhold z\nstate\nrelease z\nhold y\nstate\nrelease y\nframes 30\nstate\nmouse 1300 700\nframes 2\nstate"));
            Assert.Contains("header: Panel Gerade 1000 | Masse:  1000 x 2500 x 62 mm", s[0]);
            Assert.Matches(@"part Front: #\w+ flash 0\.\d", s[0]);
            Assert.Contains("cursor: Grab", s[0]);
            Assert.Contains("cursor: rotate", s[1]);
            Assert.Contains("cursor: moveZ", s[2]);
            Assert.Contains("cursor: height", s[3]);
            Assert.DoesNotContain("flash", s[4]);          // the flash fades within a second
            Assert.Contains("cursor: Grab", s[4]);
            Assert.DoesNotContain("header:", s[5]);
            Assert.DoesNotContain("cursor:", s[5]);
        }

        [Fact]
        public void J17_DragOnFloorWithXAndZLocksAndGridSnap()
        {
            using var p = new PlayerRun();
            var s = PlayerRun.States(p.Run(PanelAtOrigin
                + "hold 1\ndown 0\npoint 0.5 1 0.5\npoint 1 1 1\nup 0\nrelease 1\nstate\nwait 0.5\n"
                + "point 1 1 1\nhold x\ndown 0\npoint 1.7 1 0\nup 0\nrelease x\nstate\nwait 0.5\n"
                + "point 1.7 1 1\nhold z\ndown 0\npoint 0.5 1 2.3\nup 0\nrelease z\nstate\nwait 0.5\n"
                + GridSnapOn + "point 1.7 1 2.3\nhold 1\ndown 0\npoint 0.93 1 1.44\npoint -0.37 1 -1.26\nup 0\nrelease 1\nstate"));
            var a = Vec(s[0]); var b = Vec(s[1]); var c = Vec(s[2]); var d = Vec(s[3]);
            Assert.InRange(a[0], 0.4f, 0.6f);              // from x -0.5 by 1 m
            Assert.InRange(a[2], 0.9f, 1.1f);
            Assert.InRange(b[0], 1.1f, 1.3f);              // X held: only x follows
            Assert.Equal(a[2], b[2]);
            Assert.Equal(b[0], c[0]);                       // Z held: only z follows
            Assert.InRange(c[2], 2.2f, 2.4f);
            // grid snap: both lie on the 10 cm grid
            Assert.Matches(@"^-?\d+(\.\d)?$", d[0].ToString(System.Globalization.CultureInfo.InvariantCulture));
            Assert.Matches(@"^-?\d+(\.\d)?$", d[2].ToString(System.Globalization.CultureInfo.InvariantCulture));
            Assert.InRange(d[0], -1f, -0.7f);              // the grabbed point follows the mouse: about (-0.86, -1.23)
            Assert.InRange(d[2], -1.4f, -1.1f);
        }

        static float[] Vec(string state) =>
            System.Array.ConvertAll(Regex.Match(Pos(state, AV), @"pos \(([^)]*)\)").Groups[1].Value.Split(", "), x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture));

        [Fact]
        public void J17_TopViewStaysPutWhileAnElementIsDragged()
        {
            using var p = new PlayerRun();
            // in top view a new element follows the mouse; pressing, dragging and releasing places it
            string L = PlayerRun.Level;
            var s = PlayerRun.States(p.Run(Panel + "key F2\nwait 1\nstate\n"
                + $"key i\nclick {L}1/Viewport/Content/#1\nclick {L}2/Viewport/Content/#0\nclick {L}3/Viewport/Content/#0\n"
                + "point 0 0 0\ndown 0\nmouse 980 540\nmouse 1000 540\nup 0\nwait 1\nstate\n"
                + "wait 0.5\nmouse 1010 540\nframes 2\nhold 1\ndown 0\nmouse 1030 540\nmouse 1050 540\nup 0\nrelease 1\nwait 1\nstate"));
            Assert.Equal("CameraTop", ViewTests.Camera(s[1]).Name);
            Assert.Equal(ViewTests.Camera(s[0]).Pos, ViewTests.Camera(s[1]).Pos);
            Assert.InRange(Vec(s[1])[0], 0.4f, 0.5f);      // 40 px of the 12 m high view: 0.44 m
            Assert.Equal(ViewTests.Camera(s[0]).Pos, ViewTests.Camera(s[2]).Pos);
            Assert.InRange(Vec(s[2])[0], 0.85f, 0.95f);    // dragged with key 1: 0.44 m further
        }

        [Fact]
        public void J18_HeightLandsOnTheGridRotateStepsBy15OrFreely()
        {
            using var p = new PlayerRun();
            var s = PlayerRun.States(p.Run(PanelAtOrigin
                + "hold y\ndown 0\nmouse 960 547\nmouse 960 554\nup 0\nrelease y\nstate\nwait 0.5\n"
                + GridSnapOn + "hold y\ndown 0\nmouse 960 547\nmouse 960 554\nup 0\nrelease y\nstate\nwait 0.5\n"
                + "hold y\ndown 0\n" + string.Concat(Enumerable.Range(1, 6).Select(i => $"mouse 960 {554 + i * 2}\n")) + "up 0\nrelease y\nstate\nwait 0.5\n"
                + "mouse 960 540\nhold 2\ndown 0\nmouse 960 530\nmouse 960 520\nup 0\nrelease 2\nstate\nwait 0.5\n"
                + "mouse 960 540\nhold 2\ndown 1\nmouse 960 537\nup 1\nrelease 2\nstate"));
            Assert.Contains("pos (-0.5, 0.28, 0) rot (0, 0, 0)", Pos(s[0], AV));   // free: 2 × 0.7 units × 0.2 m
            Assert.Contains("pos (-0.5, 0.5, 0) rot (0, 0, 0)", Pos(s[1], AV));    // on the 10 cm grid: 0.28 → 0.4 → 0.5
            Assert.Contains("pos (-0.5, 0.7, 0) rot (0, 0, 0)", Pos(s[2], AV));    // slow, 0.04 m a frame: a step each time the motion adds up past 0.1
            Assert.Contains("rot (0, 30, 0)", Pos(s[3], AV));                      // left button: two 15° steps
            Assert.Contains("rot (0, 36, 0)", Pos(s[4], AV));                      // right button: 0.3 units × 20°
        }

        [Fact]
        public void J18_ScaleWorksOnDekoOnlyAndHeightStaysWithinZeroToFourMetres()
        {
            using var p = new PlayerRun();
            // a Deko cube at the origin, a panel beside it; the orbit centre lowered to the floor so the middle of the screen is on the cube
            var s = PlayerRun.States(p.Run(Panel + PlayerRun.Insert(3, 2, 0, 0, 0) + PlayerRun.Insert(1, 0, 0, 2, 2)
                + "wait 0.5\nkey PageDown\nkey PageDown\nkey PageDown\nkey PageDown\nwait 1\nmouse 960 540\nframes 2\n"
                + "hold 3\nstate\ndown 0\nmouse 960 550\nmouse 960 560\nup 0\nrelease 3\nstate\n"
                + "point 2.5 1 2\nframes 2\nhold 3\nstate\ndown 0\nframes 2\nup 0\nrelease 3\nstate\nwait 0.5\n"
                + "hold y\ndown 0\n" + string.Concat(System.Linq.Enumerable.Range(1, 30).Select(i => $"mouse 960 {540 + i * 20}\n")) + "up 0\nrelease y\nstate"));
            Assert.Contains("cursor: Scale", s[0]);
            Assert.Contains("scale (1.4, 1.4, 1.4)", Pos(s[1], "Deko_Wuerfel_500(Clone)"));   // 2 units × 0.2
            Assert.Contains("cursor: Verbot", s[2]);
            Assert.Contains("scale (1, 1, 1)", Pos(s[3], AV));
            Assert.InRange(Vec(s[4])[1], 3.5f, 4f);        // 30 × 0.4 m up, stopped below 4 m
        }
    }
}
