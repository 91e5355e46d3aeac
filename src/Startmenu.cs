/*
 * Runs the start screen. It reads an optional .efed file path from the command line, checks the
 * build's version number against an online version file (or, on WebGL, reads a save code from the
 * page URL), then loads the "Start" scene in the background with activation held back. After the
 * scene is ready it waits for GetResources to load all assets and sets ready. Update then either
 * opens the editor at once, when a file was given, or swaps the loading button for the start
 * button. Until then Update feeds both progress sliders. LoadEditor lets the held scene activate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class Startmenu : MonoBehaviour {

    public Image blendImage;
    public GameObject boden;
    public GameObject BrowserPopupInfo;
    public Button startButton;
    public Button tutorialButton;
    public Button loadingButton;
    public Text updateState;

    public GameObject DownloadButtonWindows;
    public GameObject DownloadButtonOSX;
    public GameObject NewVersionText;
    public GameObject aktuellText;

    public GameObject checkErrorText;
    public Slider progressSlider;
    public Slider progressSliderAssets;
    public GameObject RestartInfoUi;
    public GameObject SaveCodeInfo;

    private string versionCheckPath = "https://downloads.example/download/version.txt";
    private string downloadWindowsBuild = "https://downloads.example/download/StandeditorStandaloneWinX64.zip";
    private string downloadOsxBuild = "https://downloads.example/download/StandeditorStandaloneMacOSXx64.zip";

    /// <summary>
    /// Other code can set this flag to make Update start the loading sequence again on the next
    /// frame.
    /// </summary>
    static public bool startLoadingEditor = false;
    static public bool showStartmenuGui = true;
    static public bool ready = false;

    bool loadWithCode = false;
    bool loadWithFile = false;
    AsyncOperation async;
    int versionNumber;
    int newVersionNumberAviable;
    bool updateCheckFailed=false;
    GetResources getResouces;

    IEnumerator VersionCheck()
    {
        UnityWebRequest uwr = UnityWebRequest.Get(versionCheckPath);
        yield return uwr.SendWebRequest();

        if (uwr.isNetworkError || uwr.isHttpError)
        {
            Debug.Log("Error .. " + uwr.error);
            updateCheckFailed = true;
        }
        else
        {
            Debug.Log("Found ... ==>" + uwr.downloadHandler.text + "<==");
            // TryParse leaves 0 when the text is not a number, so 0 is treated as a failed check.
            int.TryParse(uwr.downloadHandler.text , out newVersionNumberAviable);
            if (newVersionNumberAviable == 0) {
                updateCheckFailed = true;
                Debug.Log("Tryparse Failed");
            } else {
                Debug.Log("MyVersion="+versionNumber+" | OnlineVersion="+newVersionNumberAviable);
                // A higher online number shows it and the download button for the current desktop
                // platform; other platforms only get the number text.
                if (versionNumber < newVersionNumberAviable) {
                    NewVersionText.SetActive(true);
                    NewVersionText.GetComponent<Text>().text = newVersionNumberAviable.ToString();
                    if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
                        DownloadButtonWindows.SetActive(true);
                    }else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer) {
                        DownloadButtonOSX.SetActive(true);
                    }
                }
                else
                {
                    aktuellText.SetActive(true);
                }
            }
        }
        uwr.Dispose();
        if (updateCheckFailed)
        {
            checkErrorText.SetActive(true);
        }
    }

    public void updateLinkWin() {
        RestartInfoUi.SetActive(true);
        Application.OpenURL(downloadWindowsBuild);
    }

    public void updateLinkOsx() {
        RestartInfoUi.SetActive(true);
        Application.OpenURL(downloadOsxBuild);
    }

    void Start () {
        getResouces = GetResources.Instance;

        // The first argument is the program itself, so args[1] is the first user argument, e.g. a
        // file opened with the program.
        string[] args = System.Environment.GetCommandLineArgs();
        Debug.Log("args.length: " +args.Length);
        if (args.Length> 1) {
            if (args[1] != "" && args[1].Contains(".efed")) {
                GetResources.loadingFile = args[1];
                loadWithFile = true;
            } else {
                GetResources.loadingFile = "";
                loadWithFile = false;
            }
        }

        // The version number is read from the text of the updateState label.
        int.TryParse(updateState.text, out versionNumber);
        if (versionNumber == 0)
        {
            updateCheckFailed = true;
            checkErrorText.SetActive(true);
        }
        else
        {
            if (Application.platform != RuntimePlatform.WebGLPlayer)
            {
                StartCoroutine(VersionCheck());
            }
            else
            {
                if (Application.absoluteURL.IndexOf("?") != -1)
                {
                    // "?"[0] is the '?' char; the text between the first and a possible second "?"
                    // becomes the save code, e.g. ".../?AB12" gives "AB12".
                    GetResources.loadingCode = Application.absoluteURL.Split("?"[0])[1];
                    if (GetResources.loadingCode != "")
                    {
                        SaveCodeInfo.SetActive(true);
                        SaveCodeInfo.GetComponent<Text>().text = GetResources.loadingCode;
                        loadWithCode = true;
                    }
                    else
                    {
                        loadWithCode = false;
                    }
                }
            }
        }

        ((MeshRenderer)boden.GetComponent<MeshRenderer>()).materials[0].color = new Color(1,1,1,1);
        StartCoroutine(StartLoading());
    }

    IEnumerator LoadLevelWithBar(string sceneName)
    {
       async = SceneManager.LoadSceneAsync(sceneName);
       // With activation held back, Unity stops async progress at 0.9, which is why 0.9 counts as
       // loaded here.
       async.allowSceneActivation = false;
       
        while (async.progress < 0.9f)
        {
            yield return null;
        }

        // Asset loading starts only once the scene data is ready, so the two loads run one after
        // the other.
        StartCoroutine(ShowStartButton());

        yield return async;
    }

    IEnumerator Blend(int level)
    {
        yield return null;
        // Waits one frame after the blend image is shown, then lets the preloaded scene activate.
        async.allowSceneActivation = true;
    }

    IEnumerator StartLoading()
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer)
            yield return new WaitForSeconds(2);
        else
            yield return new WaitForSeconds(0.2f);
        StartCoroutine(LoadLevelWithBar("Start"));
    }

    IEnumerator ShowStartButton()
    {
        yield return StartCoroutine(getResouces.GetAllResources());
        ready = true;
    }

    public void LoadEditor()
    {
        blendImage.gameObject.SetActive(true);
        int nextLevel = SceneManager.GetActiveScene().buildIndex + 1;
        StartCoroutine(Blend(nextLevel));

        showStartmenuGui = false;
    }

    public void LoadEditorWithTutorial()
    {
        blendImage.gameObject.SetActive(true);
        int nextLevel = SceneManager.GetActiveScene().buildIndex + 1;
        StartCoroutine(Blend(nextLevel));

        showStartmenuGui = false;
    }

    void Update()
    {
        // ready is consumed here once and then cleared, so this branch runs once per loading
        // sequence.
        if (ready) {
            if (loadWithFile)
            {
                LoadEditor();
            } else {
                loadingButton.gameObject.SetActive(false);
                startButton.gameObject.SetActive(true);
                progressSliderAssets.gameObject.SetActive(false);
                progressSlider.gameObject.SetActive(false);
            }
            ready = false;
        } else {

            if (async != null)
            {
                if (async.progress < 0.9f)
                {
                    // Maps the 0 to 0.9 scene progress onto 0 to 100, e.g. progress 0.45 shows 50.
                    progressSlider.value = async.progress * 100f / 0.9f;
                }
                else
                {
                    progressSlider.value = 100f;
                }
            }

            if (progressSliderAssets && progressSliderAssets.gameObject.activeSelf)
            {
                if (getResouces.assetsLeftToLoad > 0)
                {
                    float percent = 100f / getResouces.assetsLeftToLoad;
                    progressSliderAssets.value = percent;
                }
                else
                {
                    progressSliderAssets.value = 100;
                }
            }

        }

        if (startLoadingEditor) {
            startLoadingEditor = false;
            StartCoroutine(StartLoading());
        }

    }

    public void  ExitEditor()
    {
        Application.Quit();
    }

}
