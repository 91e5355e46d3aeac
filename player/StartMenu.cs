// The start-menu scene (build index 0), built in code: what Startmenu, GetResources, OrbitStartCam,
// PulseButton and PulseArrow look up or use.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Builds the start-menu scene for build index 0, creating objects under the names the menu
    /// scripts look up and filling in their fields.
    /// </summary>
    public static class StartMenu
    {
        /// <summary>The local version number the start menu compares with the version file.</summary>
        public const string LocalVersion = "12";

        public static void Build()
        {
            // The EventSystem lets the canvas buttons receive pointer clicks.
            B.Go("EventSystem", (Transform)null, typeof(EventSystem));

            var target = B.Go("CamTarget");
            var cam = B.Go("StartCamera", (Transform)null, typeof(Camera), typeof(AudioListener), typeof(OrbitStartCam));
            // The MainCamera tag lets Camera.main return this camera; the orbit component gets the
            // empty CamTarget at the origin as its target.
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 3, -6);
            cam.GetComponent<OrbitStartCam>().target = target.transform;

            var boden = B.Go("Boden", (Transform)null, typeof(MeshFilter), typeof(MeshRenderer));
            boden.GetComponent<MeshFilter>().sharedMesh = Catalogue.BoxMesh(Vector3.one);
            boden.GetComponent<MeshRenderer>().sharedMaterial = B.Mat("Boden", "Standard", new Color(0.5f, 0.5f, 0.5f));
            // The unit box is flattened to 10 x 0.01 x 10, a thin floor ten units square.
            boden.transform.localScale = new Vector3(10, 0.01f, 10);

            var resources = B.Go("ResourcesCollector", (Transform)null, typeof(GetResources));
            // The resources collector gets a plain white sprite named "empty".
            resources.GetComponent<GetResources>().emptySprite = B.Sprite("empty", Color.white);

            var canvas = B.UI("StartCanvas", (Transform)null, typeof(Canvas));
            var menu = B.Go("Startmenu", (Transform)null, typeof(Startmenu)).GetComponent<Startmenu>();

            // The blend image is made inactive at once, so it does not cover the menu until
            // something activates it.
            menu.blendImage = B.Image("BlendImage", canvas).gameObject.Inactive().GetComponent<Image>();
            menu.boden = boden;
            menu.BrowserPopupInfo = B.UI("BrowserPopupInfo", canvas).Inactive();
            menu.startButton = B.Button("StartButton", canvas, menu.LoadEditor, "Start");
            // The start button begins hidden. Program waits for GameObject.Find("StartButton"),
            // which finds only active objects, so that wait ends once the menu shows the button or
            // the editor scene is active.
            menu.startButton.gameObject.SetActive(false);
            menu.tutorialButton = B.Button("TutorialButton", canvas, menu.LoadEditorWithTutorial, "Tutorial");
            // The loading button gets no click handler.
            menu.loadingButton = B.Button("LoadingButton", canvas, null, "Loading...");
            B.Button("ExitButton", canvas, menu.ExitEditor, "Exit");
            // UpdateState starts out showing the local version text.
            menu.updateState = B.Text("UpdateState", canvas, LocalVersion);
            menu.DownloadButtonWindows = B.Button("DownloadButtonWindows", canvas, menu.updateLinkWin, "Download").gameObject.Inactive();
            menu.DownloadButtonOSX = B.Button("DownloadButtonOSX", canvas, menu.updateLinkOsx, "Download").gameObject.Inactive();
            menu.NewVersionText = B.Text("NewVersionText", canvas).gameObject.Inactive();
            menu.aktuellText = B.Text("aktuellText", canvas, "Aktuell").gameObject.Inactive();
            menu.checkErrorText = B.Text("checkErrorText", canvas, "Update check failed").gameObject.Inactive();
            // Both progress sliders run from 0 to 100 and start at 0.
            menu.progressSlider = B.Slider("ProgressSlider", canvas, 0, 100, 0);
            menu.progressSliderAssets = B.Slider("ProgressSliderAssets", canvas, 0, 100, 0);
            menu.RestartInfoUi = B.Text("RestartInfoUi", canvas, "Restart after the update").gameObject.Inactive();
            menu.SaveCodeInfo = B.Text("SaveCodeInfo", canvas).gameObject.Inactive();

            B.UI("PulseButton", canvas, typeof(Image), typeof(PulseButton));
            // The PulseArrow holds an Arrow image and a TextHolder with the text "Start here". Its
            // component is added last and is given both.
            var pulseArrow = B.UI("PulseArrow", canvas);
            var arrow = B.Image("Arrow", pulseArrow).gameObject;
            var tip = B.UI("TextHolder", pulseArrow);
            B.Text("Text", tip, "Start here");
            var pa = pulseArrow.AddComponent<PulseArrow>();
            pa.arrow = arrow;
            pa.textHolder = tip;
        }
    }
}
