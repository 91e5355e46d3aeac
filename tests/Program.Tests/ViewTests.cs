using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Program.Tests
{
    /// <summary>The camera views (J5-J9), read from the `camera:` line of each `state`.</summary>
    public class ViewTests
    {
        internal sealed class Cam
        {
            public string Name, Rest;
            public float[] Pos, Rot;
            public float Lens;   // fov, or orthographic size
        }

        static float[] Vec(string s) => s.Split(", ").Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();

        internal static Cam Camera(string state)
        {
            var m = Regex.Match(state, @"camera: (.+?) pos \(([^)]*)\) rot \(([^)]*)\) (?:fov|size) ([-\d.]+)(.*)");
            Assert.True(m.Success, state);
            return new Cam { Name = m.Groups[1].Value, Pos = Vec(m.Groups[2].Value), Rot = Vec(m.Groups[3].Value),
                Lens = float.Parse(m.Groups[4].Value, CultureInfo.InvariantCulture), Rest = m.Groups[5].Value };
        }

        static Cam[] Cams(string o) => PlayerRun.States(o).Select(Camera).ToArray();

        const string Menu = "UI/UI_PerspectiveMenu/UI_Menu_Rotation/UI_Menu/UI_MainMenu/";

        [Fact]
        public void J5_FKeysTabAndMenuButtonsSwitchViewsWithFadeLightsAndFloor()
        {
            using var p = new PlayerRun();
            var c = Cams(p.Run(PlayerRun.OpenEditor + "state\nkey F2\nframes 3\nstate\nwait 1\nstate\nkey F3\nwait 1\nstate\n"
                + "key tab\nwait 1\nstate\nhold shift\nkey tab\nrelease shift\nwait 1\nstate\n"
                + $"click {Menu}UI_TopViewMenuButton\nwait 1\nstate\nclick {Menu}UI_OrbitMenuButton\nwait 1\nstate\nclick {Menu}UI_FirstPersonMenuButton\nwait 1\nstate"));
            Assert.Equal("Camera", c[0].Name);
            Assert.Contains("floor #E6E6E6 | lights UserLight TerrainLight", c[0].Rest);
            // half-way: the screen fades to black, the old view still shows
            Assert.Equal("Camera", c[1].Name);
            Assert.Matches(@"fade 0\.[3-9]", c[1].Rest);
            Assert.Equal("CameraTop", c[2].Name);
            Assert.Contains("floor #FFFFFF | lights TopviewLight", c[2].Rest);
            Assert.Equal("Main Camera", c[3].Name);
            Assert.Contains("floor #E6E6E6 | lights UserLight TerrainLight", c[3].Rest);
            Assert.Equal(new[] { "Camera", "Main Camera", "CameraTop", "Camera", "Main Camera" }, c.Skip(4).Select(x => x.Name));
        }

        [Fact]
        public void J5_TabIsIgnoredWithInventoryOpenOrCtrlAndTheShownViewStartsNoFade()
        {
            using var p = new PlayerRun();
            var s = PlayerRun.States(p.Run(PlayerRun.OpenEditor + "wait 1\nkey F1\nframes 3\nstate\nhold ctrl\nkey tab\nrelease ctrl\nwait 1\nstate\n"
                + "key i\nkey tab\nwait 1\nstate"));
            Assert.Contains("fade off", Camera(s[0]).Rest);
            Assert.Equal("Camera", Camera(s[1]).Name);
            Assert.Contains("UI_InventarMenu", s[2]);
            Assert.Equal("Camera", Camera(s[2]).Name);
        }

        [Fact]
        public void J6_OrbitLeftDragRotatesRightDragPansWheelZoomsPageUpRaisesHomeRecentres()
        {
            using var p = new PlayerRun();
            var c = Cams(p.Run(PlayerRun.OpenEditor + "wait 1\nstate\n"
                + "mouse 900 540\ndown 0\nmouse 920 540\nmouse 940 540\nup 0\nwait 1\nstate\n"
                + "scroll -1\nwait 1\nstate\nkey PageUp\nkey PageUp\nwait 1\nstate\n"
                + "mouse 900 540\ndown 1\nmouse 920 540\nmouse 940 540\nup 1\nwait 1\nstate\nkey Home\nwait 1\nstate"));
            Assert.Equal(15f, c[0].Rot[1], 0);                    // the orbit starts turned 15° round the centre
            Assert.Equal(35f, c[1].Rot[1], 0);                    // left drag of 40 px: 4 units × 5°
            Assert.Equal(8f, Dist(c[1]), 1);
            Assert.Equal(10f, Dist(c[2]), 1);                    // wheel back: 2 m further out
            Assert.Equal(c[2].Pos[1] + 0.5f, c[3].Pos[1], 1);    // two PageUp: centre 0.5 m higher
            // right drag pans the centre along the camera's right, (cos 35°, 0, -sin 35°): 4 units × 0.25 m = 1 m to the left
            Assert.Equal(c[3].Pos[0] - 0.819f, c[4].Pos[0], 1);
            Assert.Equal(c[3].Pos[2] + 0.574f, c[4].Pos[2], 1);
            Assert.Equal(c[3].Pos[0], c[5].Pos[0], 1);            // Home: back over the centre
            Assert.Equal(c[3].Pos[2], c[5].Pos[2], 1);
        }

        /// <summary>Horizontal distance of the orbit camera from the centre axis (0, y, 0) and pitch-corrected: the camera's distance to (0, centre, 0).</summary>
        static float Dist(Cam c)
        {
            double pitch = c.Rot[0] > 180 ? c.Rot[0] - 360 : c.Rot[0];
            return (float)(Math.Sqrt(c.Pos[0] * c.Pos[0] + c.Pos[2] * c.Pos[2]) / Math.Cos(pitch * Math.PI / 180));
        }

        [Fact]
        public void J6_OrbitLimitsPitchZoomAndPanAndIgnoresDragsOverPanels()
        {
            using var p = new PlayerRun();
            var c = Cams(p.Run(PlayerRun.OpenEditor + "wait 1\n"
                + "mouse 960 400\ndown 0\nmouse 960 300\nmouse 960 200\nup 0\nwait 1\nstate\n"        // drag far down: pitch stops at 75°
                + "mouse 960 700\ndown 0\nmouse 960 800\nmouse 960 900\nup 0\nwait 1\nstate\n"        // far up: stops at -1°
                + "scroll -20\nwait 2\nstate\nscroll 40\nwait 2\nstate\n"                             // zoom stops at 30 m and 2 m
                + "mouse 500 540\ndown 1\n" + string.Concat(Enumerable.Range(1, 12).Select(i => $"mouse {500 + i * 100} 540\n")) + "up 1\nwait 1\nstate\n"
                + "mouse 20 540\ndown 0\nmouse 40 540\nmouse 60 540\nup 0\nwait 1\nstate"));          // over the tool bar: no turn
            Assert.Equal(75f, c[0].Rot[0], 0);
            Assert.Equal(359f, c[1].Rot[0], 0);
            Assert.Equal(30f, Dist(c[2]), 0);
            Assert.Equal(2f, Dist(c[3]), 0);
            // the pan stops short of the ±10 m square: the centre stays inside it
            Assert.InRange(Math.Abs(c[4].Pos[0]), 7f, 11.5f);
            Assert.Equal(c[4].Rot[1], c[5].Rot[1], 1);
        }

        [Fact]
        public void J7_TopViewKeysAndDragPanWheelZooms()
        {
            using var p = new PlayerRun();
            var c = Cams(p.Run(PlayerRun.OpenEditor + "key F2\nwait 1\nstate\nhold RightArrow\nframes 5\nrelease RightArrow\nwait 1\nstate\n"
                + "hold w\nframes 5\nrelease w\nwait 1\nstate\nmouse 900 540\ndown 0\nmouse 910 550\nup 0\nwait 1\nstate\nscroll 0.2\nwait 1\nstate"));
            Assert.Equal("CameraTop", c[0].Name);
            Assert.Equal(6f, c[0].Lens);
            Assert.True(c[1].Pos[0] < -0.5f, "right arrow moves the view: " + c[1].Pos[0]);
            Assert.Equal(c[0].Pos[2], c[1].Pos[2], 2);
            Assert.True(c[2].Pos[2] < -0.5f, "W moves the view: " + c[2].Pos[2]);
            Assert.Equal(c[1].Pos[0], c[2].Pos[0], 2);
            // drag 10 px right and up: 1 unit × the orthographic size 6, smoothed over the frame (× 1/6): 1 m
            Assert.Equal(c[2].Pos[0] - 1f, c[3].Pos[0], 1);
            Assert.Equal(c[2].Pos[2] - 1f, c[3].Pos[2], 1);
            Assert.True(c[4].Lens < 6f, "wheel forward zooms in: " + c[4].Lens);
        }

        [Fact]
        public void J7_TopViewZoomAndPanStopAtTheirLimitsAndTheCornerSliderDoesNotPan()
        {
            using var p = new PlayerRun();
            var c = Cams(p.Run(PlayerRun.OpenEditor + "key F2\nwait 1\nscroll 5\nwait 1\nstate\nhold a\nwait 5\nrelease a\nwait 1\nstate\n"
                + "mouse 1850 60\ndown 0\nmouse 1860 70\nmouse 1870 80\nup 0\nwait 1\nstate"));
            Assert.Equal(5.125f, c[0].Lens, 3);              // one smoothing step (1/6) towards the smallest size 0.75
            Assert.Equal(10f, c[1].Pos[0], 2);               // ±2 × the world's half-size 5
            Assert.Equal(c[1].Pos, c[2].Pos);               // the bottom-right 130 px square is the slider's
        }

        [Fact]
        public void J8_FirstPersonWalksRunsJumpsLooksAndChangesEyeHeight()
        {
            using var p = new PlayerRun();
            var c = Cams(p.Run(PlayerRun.OpenEditor + "key F3\nwait 1\nstate\nhold w\nwait 1\nrelease w\nframes 2\nstate\n"
                + "key Backslash\nhold w\nwait 1\nrelease w\nframes 2\nstate\nkey space\nframes 5\nstate\nwait 2\nstate\n"
                + "key PageUp\nkey PageUp\nframes 2\nstate\nkey PageDown\nframes 2\nstate\n"
                + "mouse 900 540\ndown 0\nmouse 920 540\nmouse 940 540\nup 0\nwait 1\nstate"));
            Assert.Equal("Main Camera", c[0].Name);
            Assert.Equal(1.95f, c[0].Pos[1], 2);
            float walk = c[1].Pos[2] - c[0].Pos[2], run = c[2].Pos[2] - c[1].Pos[2];
            Assert.InRange(walk, 4.5f, 6f);                          // about 5 m/s
            Assert.InRange(run, 2 * walk - 0.5f, 2 * walk + 0.5f);   // Backslash: twice as fast
            Assert.True(c[3].Pos[1] > c[2].Pos[1] + 1f, "jump");
            Assert.Equal(c[2].Pos[1], c[4].Pos[1], 2);               // and back on the floor
            Assert.Equal(c[4].Pos[1] + 0.1f, c[5].Pos[1], 2);        // PageUp twice: eye 2 × 5 cm higher
            Assert.Equal(c[5].Pos[1] - 0.05f, c[6].Pos[1], 2);
            Assert.InRange(c[7].Rot[1], 25f, 28f);                  // left drag of 4 units × 6.7°: the view turns
        }

        [Fact]
        public void J9_CtrlKeypadPlusMinusChangeFieldOfViewWithinLimitsAndStarResets()
        {
            using var p = new PlayerRun();
            var c = Cams(p.Run(PlayerRun.OpenEditor + "hold ctrl\nhold KeypadPlus\nwait 1\nrelease KeypadPlus\nstate\nkey KeypadMultiply\nstate\n"
                + "hold KeypadMinus\nwait 2\nrelease KeypadMinus\nstate\nhold KeypadMinus\nwait 3\nrelease KeypadMinus\nstate\n"
                + "key KeypadMultiply\nhold KeypadPlus\nwait 6\nrelease KeypadPlus\nstate\nrelease ctrl\nkey KeypadMultiply\nhold KeypadMinus\nframes 10\nstate"));
            Assert.InRange(c[0].Lens, 71f, 74f);     // 12° a second
            Assert.Equal(60f, c[1].Lens);
            Assert.InRange(c[2].Lens, 35f, 37f);
            Assert.InRange(c[3].Lens, 29.5f, 30f);   // stops at 30
            Assert.InRange(c[4].Lens, 120f, 120.5f); // stops at 120
            Assert.Equal(c[4].Lens, c[5].Lens);      // without Ctrl the keypad does nothing
        }
    }
}
