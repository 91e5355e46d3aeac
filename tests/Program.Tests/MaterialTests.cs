/*
 * Drives the editor through text command scripts and checks what it prints and saves. The areas
 * covered are the colour selector, images, texture settings, stepping between parts, the height
 * and accessory menus, and sizes. Each test builds one script from the constants and helpers
 * below, such as Start, Pick, BoxSelect and Save, and passes it once to Run, which fails on any
 * rejected command. Results are then read from the printed states with Parts, or from the saved
 * file with Saved. Parts counts states from the end with negative indices, so the order of "state"
 * commands in a script decides which index each assertion reads. Saved only works after Save has
 * written s.efed earlier in the same script.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Program.Tests
{
    // J26-J31: colours, images, texture settings, parts, height and accessory menus, sizes (UI_Manipulate).
    public class MaterialTests
    {
        /// <summary>
        /// A script adds a colour and a newline after Pick. For example, Pick + "#FF0000\n" becomes
        /// "set UI/UI_Manipulate/UI_ColorSelector/#0 #FF0000".
        /// </summary>
        const string CS = "UI/UI_Manipulate/UI_ColorSelector", MO = CS + "/UI_MoreOptions", Pick = "set " + CS + "/#0 ";
        const string M = "UI/UI_Manipulate", Heights = "UI_HeightScroll/Viewport/Content/UI_Heights";
        /// <summary>
        /// Save clicks the save button and the local-save entry, answers the file dialog with
        /// s.efed, and waits one second so that Saved can read the file afterwards.
        /// </summary>
        const string Save = "click UI/UI_Tools/UI_Save\nclick UI/UI_Tools/UI_SaveMenu/UI_SaveButtonHolder/UI_SaveLocal\nfile s.efed\nwait 1\n";
        /// <summary>
        /// Holds ctrl and drags mouse button 0 from (-1, 0, 0) to (3, 0, 2), with frames between
        /// the steps. Elements placed at x 0 and x 1.5 with z 1 lie inside that rectangle, so both
        /// end up selected.
        /// </summary>
        const string BoxSelect = "hold ctrl\npoint -1 0 0\ndown 0\nframes 2\npoint 3 0 2\nframes 2\nup 0\nframes 2\nrelease ctrl\nframes 2\n";
        /// <summary>
        /// The colour every part reports while the glass toggle is on, as J28 asserts.
        /// </summary>
        const string Glass = "#CCE6FF4C";

        /// <summary>
        /// Opens the editor and appends one Insert command per tuple, in the given order; with no
        /// tuples it only opens the editor.
        /// </summary>
        static string Start(params (int c, int s, int e, float x, float z)[] items) =>
            PlayerRun.OpenEditor + string.Concat(items.Select(i => PlayerRun.Insert(i.c, i.s, i.e, i.x, i.z)));

        /// <summary>Runs the commands; every command must have been taken (no "error: " reply).</summary>
        static string Run(PlayerRun p, string commands)
        {
            // The whole script runs in one player session, and its output is returned as a single
            // string.
            string o = p.Run(commands);
            // Failing here makes a test stop at the first command the player rejected, instead of
            // at a later state assertion that would be harder to trace.
            Assert.DoesNotContain("\nerror: ", o);
            return o;
        }

        /// <summary>The part lines ("Front: #RRGGBBAA tex …") of the state printed after the N-th "> state" (from the end: -1 = last).</summary>
        static string[] Parts(string o, int n = -1)
        {
            // Splitting leaves the text before the first state at index 0, so state n (counting
            // from 0) sits at index n + 1.
            var states = o.Split("> state\n");
            // Example: two states give three pieces; n = 0 reads piece 1, and n = -1 reads piece 3
            // + (-1) = 2, the last state.
            string s = states[n < 0 ? states.Length + n : n + 1];
            // Keeps only the part lines, drops a trailing carriage return, cuts the nine
            // characters of "    part ", and strips " flash <number>" so that hovering does not
            // change the compared text.
            return s.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith("    part ")).Select(l => System.Text.RegularExpressions.Regex.Replace(l.Substring(9), " flash [0-9.]+", "")).ToArray();   // the hover flash is J16's
        }

        /// <summary>One saved element's fields (SaveAndLoad's '#'-joined record), by its x position.</summary>
        static string[] Saved(PlayerRun p, float x) =>
            System.IO.File.ReadAllText(p.File("s.efed")).Split('§')[0].Split('|').Select(r => r.Split('#'))
                .First(f => Math.Abs(float.Parse(f[1], System.Globalization.CultureInfo.InvariantCulture) - x) < 0.01f);

        /// <summary>A PNG written with the engine stand-in: its left half red, its right half blue.</summary>
        static void Png(string path, int w, int h)
        {
            // A texture of the requested size, filled pixel by pixel below.
            var t = new UnityEngine.Texture2D(w, h);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++) t.SetPixel(x, y, x < w / 2 ? UnityEngine.Color.red : UnityEngine.Color.blue);
            // Written as PNG bytes so that the file dialog and the URL loader can read it from
            // disk.
            System.IO.File.WriteAllBytes(path, t.EncodeToPNG());
        }

        [Fact]
        public void J26_ColourSelectorColoursCurrentPartOfOneOrAllSelected()
        {
            using var p = new PlayerRun();
            // Red and then green go on the element at x 1.5, with f between them. Blue is picked
            // after both elements have been box-selected and the pointer is over the one at x 0.
            string o = Run(p, Start((1, 0, 0, 0, 1), (1, 0, 0, 1.5f, 1)) +
                "point 1.7 1.2 0.95\nkey e\nstate\n" + Pick + "#FF0000\nkey f\n" + Pick + "#00FF00\nkey e\n" +
                BoxSelect + "point 0.2 1.2 0.95\nkey 4\n" + Pick + "#0000FF\nstate");
            Assert.Contains("UI_Manipulate: UI_ColorSelector, UI_NextElements", o);
            // Blue replaces the green on the back of the second element and also colours the front
            // of the first, so with a selection each selected element's current part takes the
            // colour.
            Assert.Equal(new[] { "Front: #0000FFFF", "Back: #F2F2F2FF", "Rahmen: #C7C7CCFF", "Front: #FF0000FF", "Back: #0000FFFF", "Rahmen: #C7C7CCFF" }, Parts(o));
        }

        [Fact]
        public void J27_ImageFromFileDialogUrlLastImageBuiltInAndRemove()
        {
            using var p = new PlayerRun();
            Png(p.File("img.png"), 4, 2);
            // Loads one image per source (file dialog, last loaded image, built-in texture #1,
            // pasted file URL), with rightarrow moving to the next part between them and three
            // states printed along the way.
            string o = Run(p, Start((1, 0, 0, 1, 1)) +
                $"point 1.2 1.2 0.95\nkey e\nclick {CS}/UI_LoadImageButton\nfile img.png\nwait 1\nstate\n" +
                $"click {CS}/UI_RemoveTexture\nkey rightarrow\nclick {CS}/UI_LastLoadedImage\nkey rightarrow\nclick {CS}/UI_IncludedTextures/#1\nstate\n" +
                $"click {CS}/UI_RemoveTexture\nkey rightarrow\nset {CS}/UI_PasteURL file://{p.File("img.png")}\nkey ctrl v\nwait 1\nstate");
            // The 4x2 size is the one Png wrote above.
            Assert.Contains("Loaded image size: 4x2", o);
            Assert.Equal(new[] { "Front: #D1D1D1FF tex ", "Back: #F2F2F2FF", "Rahmen: #C7C7CCFF" }, Parts(o, 0));
            // After the texture is removed, Front keeps its colour. The last loaded image goes on
            // Back, and the built-in texture on Rahmen turns that part's colour to white.
            Assert.Equal(new[] { "Front: #D1D1D1FF", "Back: #D1D1D1FF tex ", "Rahmen: #FFFFFFFF tex Beton" }, Parts(o, 1));
            // The URL load puts the image back on Front, while Rahmen's texture was removed before
            // the URL step.
            Assert.Equal(new[] { "Front: #D1D1D1FF tex ", "Back: #D1D1D1FF tex ", "Rahmen: #D1D1D1FF" }, Parts(o));
        }

        [Fact]
        public void J27_OneImageIsCutIntoSideBySidePiecesOverTheSelection()
        {
            using var p = new PlayerRun();
            Png(p.File("img.png"), 4, 2);
            // One image is loaded while both elements are selected. Escape then closes the
            // selector, and Save writes the file the loop below reads.
            string o = Run(p, Start((1, 0, 0, 0, 1), (1, 0, 0, 1.5f, 1)) + BoxSelect +
                $"point 0.2 1.2 0.95\nkey e\nclick {CS}/UI_LoadImageButton\nfile img.png\nwait 1\nstate\nkey esc\n" + Save);
            // The suffixes _0 and _1 name the piece each element received, in placement order.
            Assert.Equal(new[] { "Front: #D1D1D1FF tex _0", "Back: #F2F2F2FF", "Rahmen: #C7C7CCFF", "Front: #D1D1D1FF tex _1", "Back: #F2F2F2FF", "Rahmen: #C7C7CCFF" }, Parts(o));
            foreach (var (x, colour) in new[] { (0f, UnityEngine.Color.red), (1.5f, UnityEngine.Color.blue) })
            {
                var piece = new UnityEngine.Texture2D(1, 1);
                // Field 27 of the saved record holds the piece as base64 PNG text before the first
                // '¦'.
                Assert.True(piece.LoadImage(Convert.FromBase64String(Saved(p, x)[27].Split('¦')[0])));
                // The 4 pixel width is split over two elements, 2 pixels each, at the full height
                // of 2.
                Assert.Equal((2, 2), (piece.width, piece.height));
                // The element at x 0 gets the red left half, and the one at x 1.5 gets the blue
                // right half.
                Assert.Equal(colour, piece.GetPixel(0, 0));
                Assert.Equal(colour, piece.GetPixel(1, 1));
            }
        }

        [Fact]
        public void J27_UrlAndImageErrorsLeaveThePartAsItWas()
        {
            using var p = new PlayerRun();
            // 8193 pixels is one more than the 8192 limit named in the expected message.
            Png(p.File("big.png"), 8193, 1);
            string o = Run(p, Start((1, 0, 0, 1, 1)) +
                $"point 1.2 1.2 0.95\nkey e\nkey ctrl v\nset {CS}/UI_PasteURL \nkey ctrl v\nset {CS}/UI_PasteURL file://{p.File("none.png")}\nkey ctrl v\nwait 1\n" +
                $"click {CS}/UI_LoadImageButton\nfile big.png\nwait 1\nstate\nkey esc\nframes 2\nstate\nkey e\nstate");
            Assert.Contains("No Focus...", o);
            Assert.Contains("URL empty...", o);
            Assert.Contains("UWR streaming error", o);
            Assert.Contains("The image size is limited to 8192 pixels", o);
            Assert.Contains("UI_Messages: UI_Message_ToLargeImage", o);
            // The first state still shows the default colours, with no texture on any part.
            Assert.Equal(new[] { "Front: #F2F2F2FF", "Back: #F2F2F2FF", "Rahmen: #C7C7CCFF" }, Parts(o, 0));
            Assert.DoesNotContain("UI_ColorSelector", PlayerRun.States(o)[1]);
            Assert.Contains("UI_Manipulate: UI_ColorSelector", PlayerRun.States(o)[2]);   // after the refusal E opens the selector again
        }

        [Fact]
        public void J28_TilingOffsetRotationMirrorBacklightAndGlass()
        {
            using var p = new PlayerRun();
            string o = Run(p, Start((1, 0, 2, 1, 1)) +
                $"point 1.2 1.2 0.95\nkey e\nclick {CS}/UI_IncludedTextures/#1\nset {MO}/UI_TilingXRow/UI_TilingX 3\nset {MO}/UI_OffsetYRow/UI_OffsetY 0.5\n" +
                $"set {MO}/UI_RotateRow/UI_RotateTexture 2\nset {MO}/UI_IlluminationRow/UI_Illumination 0.7\nkey rightarrow\nclick {CS}/UI_IncludedTextures/#0\nkey e\n" +
                "key comma\nkey period\nkey period\nkey period\n" + Save +
                $"key e\nclick {MO}/UI_GlassToggle\nstate\nclick {MO}/UI_GlassToggle\nstate");
            // The record for the element at x 1 lists the per-part values separated by '¦', and
            // the x and y values separated by '&'.
            var f = Saved(p, 1);
            Assert.Equal("3&1¦-1&1¦1", f[10]);      // tiling x&y per part (Back mirrored by Comma)
            Assert.Equal("0&0.5¦1&0¦0", f[12]);     // offset
            Assert.Equal("2¦3¦0", f[13]);             // rotation: slider 2, Period three times
            Assert.StartsWith("0.7¦", f[18]);         // backlight of the HL panel
            // The texture names per part. Built-in #1 went on Front and #0 on Back.
            Assert.Equal("Beton¦Holz¦none", f[26]);
            // Parts(o, -2) is the state taken with glass on; the last one, after glass is switched
            // off again, shows white on every part.
            Assert.Equal(new[] { "Front: " + Glass, "Back: " + Glass, "Rahmen: " + Glass }, Parts(o, -2));
            Assert.Equal(new[] { "Front: #FFFFFFFF", "Back: #FFFFFFFF", "Rahmen: #FFFFFFFF" }, Parts(o));
        }

        [Fact]
        public void J29_FrontSidesStepWithFShiftFAndArrows()
        {
            using var p = new PlayerRun();
            // The front-side count menu opens first, so its Next and Previous buttons can be
            // clicked.
            string o = Run(p, Start((1, 0, 0, 1, 1)) +
                $"click UI/UI_Tools/UI_FrontSideCount\npoint 1.2 1.2 0.95\nframes 2\nclick UI/UI_Tools/UI_FrontSideCountMenu/UI_NextSubElement\n" +   // hovered, none selected yet: nothing to step
                $"click UI/UI_Tools/UI_FrontSideCountMenu/UI_PreviousSubElement\nkey f\nclick UI/UI_Tools/UI_FrontSideCountMenu/UI_NextSubElement\n" +
                $"key e\n{Pick}#FF0000\nkey shift f\n{Pick}#00FF00\nkey leftarrow\n{Pick}#0000FF\nkey rightarrow\nkey rightarrow\n{Pick}#FFFF00\nstate");
            // The expected list shows yellow as the last colour on Rahmen, blue on Front after
            // leftarrow, and green on Back after shift f.
            Assert.Equal(new[] { "Front: #0000FFFF", "Back: #00FF00FF", "Rahmen: #FFFF00FF" }, Parts(o));
        }

        [Fact]
        public void J30_HeightMenusScreenSizeLampsAccessoriesAndDatasheet()
        {
            using var p = new PlayerRun();
            // Four elements from categories 1, 3, 5 and 4, at x -1, 1, 3 and -3, so each later
            // point lands on one of them.
            string o = Run(p, Start((1, 0, 0, -1, 1), (3, 0, 0, 1, 1), (5, 0, 0, 3, 1), (4, 0, 0, -3, 1)) +
                $"point -0.8 1.2 0.95\nkey h\nclick {M}/UI_Height_AV/{Heights}/992\nkey e\nclick {CS}/UI_EditButtons/UI_Datasheet\nkey e\n" +
                $"point 1 1.5 0.96\nkey h\nclick {M}/UI_Height_Screen/{Heights}/1400\nkey e\nclick {M}/UI_ScreenSize/1.5\nkey e\n" +
                $"point 3.2 1.2 0.97\nkey e\nclick {M}/UI_Misc/UI_MiscLamps\nclick {M}/UI_Misc/UI_MiscSpots\nset {M}/UI_Misc/UI_MiscSpots/UI_MiscSpotBrightness 3\nkey e\n" +
                $"point -3 0.5 0.65\nkey e\nclick {M}/UI_Duo/UI_DuoLamps\nclick {M}/UI_Duo/UI_DuoShelf\nclick {M}/UI_Duo/UI_DuoFeet1\nclick {M}/UI_Duo/UI_DuoBrochure\nkey e\n" +
                "state\n" + Save);
            Assert.Contains("OpenURL: https://standeditor.example/datenblatt/AV-PG-1000-2500.pdf", o);
            Assert.Contains("Panel Gerade 1000 | 1000 x 2500 | pos (-1, 0.992, 1)", o);
            Assert.Contains("Screen | Screen | pos (1, 1.4, 1)", o);
            Assert.Contains("monitor scale (1.5, 1.5, 1.5)", o);
            // The range end is exclusive, so fields 15, 16 and 17 are read.
            Assert.Equal(new[] { "True", "True", "3" }, Saved(p, 3)[15..18]);                                     // lamps, spots, brightness
            // Fields 19 to 25, seven values in all.
            Assert.Equal(new[] { "True", "False", "True", "True", "True", "True", "True" }, Saved(p, -3)[19..26]);  // feet 1-4, lamp group, shelves, brochures
        }

        [Fact]
        public void J30_HeightAndDatasheetRefusedWhereTheElementHasNone()
        {
            using var p = new PlayerRun();
            // The element from category 2 gets h and the datasheet button, with a state printed
            // after each.
            string o = Run(p, Start((2, 0, 0, 1, 1)) + "point 1 0.5 0.65\nkey h\nstate\nkey e\n" + $"click {CS}/UI_EditButtons/UI_Datasheet\nstate");
            // Split without the newline, index 0 is the text before the first state, so [1] and
            // [2] are the two states.
            Assert.Contains("UI_Messages: UI_Message_FunctionNotAviable", o.Split("> state")[1]);
            Assert.Contains("UI_Messages: UI_Message_NoDatasheetAviable", o.Split("> state")[2]);
            Assert.DoesNotContain("OpenURL", o);
        }

        [Fact]
        public void J31_ExhibitSizeShowcaseOnTopAndVariableSize()
        {
            using var p = new PlayerRun();
            // E and V are the paths of the exhibit edit panel and the variable-size panel.
            const string E = M + "/UI_Exponat_Edit", V = M + "/UI_VariableElements";
            // Inserts a custom exhibit at (0, 0, 1), then r over it opens the exhibit edit panel.
            string o = Run(p, PlayerRun.OpenEditor + "key i\nclick MoreButton\nclick UI_InsertExponat\npoint 0 0 1\ndown 0\nup 0\nframes 3\n" +
                $"point 0 0.5 0.69\nkey r\nset {E}/UI_ExponatL 500\nset {E}/UI_ExponatH 1200\nclick {E}/UI_ApplyExponat\n" +
                $"set {E}/UI_ExponatL 400\nset {E}/UI_ExponatB 400\nset {E}/UI_ExponatH 300\nclick {E}/UI_ApplyShowcase\nframes 3\nkey esc\n" +
                PlayerRun.Insert(6, 0, 0, 2, 1) +
                $"point 2.5 1 0.99\nkey e\nset {V}/UI_VariableX 1000\nset {V}/UI_VariableY 1240\nclick {V}/UI_ApplyVariableSize\n" +
                $"set {V}/UI_VariableX 40\nclick {V}/UI_ApplyVariableSize\nkey e\npoint -4 0 -2\npoint 2.5 1 0.99\nstate");
            // Replace turns printed negative zeros into 0. The scale (0.5, 1.2) follows from 500
            // and 1200 mm, and y 0.6 is half of 1.2.
            Assert.Contains("Exponat(Clone) | Exponat/Spezial | Exponat | Exponat | pos (0, 0.6, 1) rot (0, 0, 0) scale (0.5, 1.2, 0.6)", o.Replace("(-0", "(0"));
            // 1.35 is the exhibit top at 1.2 plus half the 0.3 m showcase height.
            Assert.Contains("Exponat_Glas(Clone) | Exponat/Spezial | Vitrine | Vitrine | pos (0, 1.35, 1) rot (0, 0, 0) scale (0.4, 0.3, 0.4)", o.Replace("(-0", "(0"));
            Assert.Contains("header: Variabler Rahmen | Masse:  992 x 1240 x 100 mm", o);
        }
    }
}
