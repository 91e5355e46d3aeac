/*
 * Acts as a scene-wide registry and input hub. Awake looks up scene objects by name and caches
 * their components in static fields so other scripts can reach them directly. It also restores
 * last-used paths and editor settings from PlayerPrefs, loads cursor textures from Resources and
 * records local network details. Start then pulls menu components from UIHandler's static fields
 * and collects included texture names. Update handles global shortcuts, while static helpers clear
 * the booth, switch lamp emission on or off, and wrap UnityWebRequest GET calls as coroutines that
 * report through callbacks and log to the tools console.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Linq;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System;
using RendaVex;

/// <summary>
/// Almost every static reference below stays null until Awake or Start has run, so a script that
/// reads one earlier gets null.
/// </summary>
public class Global : MonoBehaviour
{

    public bool EnableGUI = true;

    public Texture2D bgDark;
    public Texture2D bgOpak;

    /// <summary>
    /// Filled in Awake with Resources.Load, which returns null when no asset has the given name, so
    /// any of these can be null.
    /// </summary>
    public static Texture2D cursorTexture;
    public static Texture2D dragTexture;
    public static Texture2D rotateTexture;
    public static Texture2D selectTexture;
    public static Texture2D regionTexture;
    public static Texture2D dragXTexture;
    public static Texture2D dragZTexture;
    public static Texture2D heightTexture;
    public static Texture2D scaleTexture;
    public static Texture2D verbotTexture;
    public static Texture2D copyTexture;

    public List<Material> floorMaterials = new List<Material>();
    public List<Sprite> presetSprites = new List<Sprite>();
    public List<TextAsset> presetFiles = new List<TextAsset>();
    public List<TextAsset> standArtFiles = new List<TextAsset>();

    public static bool showResetWarning = false;
    public static bool showQualitySettings = false;
    public static bool resetOptionsFlag = false;
    public static bool showKeyInfo = true;
    public static bool isLocalDialog = false;
    /// <summary>
    /// Update checks this flag before acting on shortcuts, so keys typed into a text field do not
    /// also trigger editor actions.
    /// </summary>
    public static bool isInputFieldActive = false;
    /// <summary>
    /// Awake sets this to true only when both the local IPv4 prefix and the machine's domain name
    /// match fixed values; otherwise it stays false.
    /// </summary>
    public static bool isSelrotixUser = false;
    /// <summary>
    /// These defaults are replaced in Awake, either by stored PlayerPrefs values or by system
    /// folders.
    /// </summary>
    static public string lastLoadedImageLocation = "";
    public static string lastLoadedSaveLocation = "";
    public static string lastSavedTextLocation = "";
    public static string lastLoadedHTMLfileLocation = "";
    public static string saveExtension = "efed";
    public static string onlineSaveRootFolder = "https://standeditor.example/static/wp/standeditor";

    /// <summary>
    /// Awake overwrites this with the stored "EfEdMouseSensivity" value when one exists.
    /// </summary>
    public static float mouseSensivity = 5f;

    //SHORTCUTS
    public static KeyCode FeetKey1 = KeyCode.Alpha6;
    /// <summary>
    /// Most actions have a top-row digit and a keypad digit bound, so either key triggers the same
    /// action; Update here reads the material-selector, edit, height and front keys.
    /// </summary>
    public static KeyCode FeetKey2 = KeyCode.Keypad6;
    public static KeyCode MatSelectorKey1 = KeyCode.Alpha4;
    public static KeyCode MatSelectorKey2 = KeyCode.Keypad4;
    public static KeyCode MatSelectorKey3 = KeyCode.E;
    public static KeyCode editKey1 = KeyCode.Alpha5;
    public static KeyCode editKey2 = KeyCode.Keypad5;
    public static KeyCode editKey3 = KeyCode.R;
    public static KeyCode moveKey1 = KeyCode.Alpha1;
    public static KeyCode moveKey2 = KeyCode.Keypad1;
    public static KeyCode rotateKey1 = KeyCode.Alpha2;
    public static KeyCode rotateKey2 = KeyCode.Keypad2;
    public static KeyCode scaleKey1 = KeyCode.Alpha3;
    public static KeyCode scaleKey2 = KeyCode.Keypad3;
    public static KeyCode moveXKey = KeyCode.X;
    public static KeyCode moveYKey = KeyCode.Y;
    public static KeyCode moveZKey = KeyCode.Z;
    public static KeyCode mirrorKey = KeyCode.M;
    public static KeyCode mirrorTextureKey = KeyCode.Comma;
    public static KeyCode rotateTextureKey = KeyCode.Period;
    public static KeyCode gridKey1 = KeyCode.G;
    public static KeyCode frontKey = KeyCode.F;
    public static KeyCode lampsKey = KeyCode.L;
    public static KeyCode heightKey = KeyCode.H;
    public static KeyCode selectKey1 = KeyCode.LeftShift;
    public static KeyCode selectKey2 = KeyCode.RightShift;
    public static KeyCode copyKey1 = KeyCode.C;
    public static KeyCode copyKey2 = KeyCode.None;
    public static KeyCode duplicateKey = KeyCode.D;
    public static KeyCode deleteKey = KeyCode.Delete;
    public static KeyCode bodenKey = KeyCode.B;
    public static KeyCode inventarKey = KeyCode.I;
    //SHORTCUTS
    public static float floorMaterialScaleFactor = 0.1f;

    public static bool isTutorial = false;
    /// <summary>
    /// DestroyAllObjects advances the tutorial when this is 28, 33 or 55.
    /// </summary>
    public static int tutorialStep = 0;

    //quick access to objects and scripts
    public static Pocket2 pocket2 = null;
    /// <summary>
    /// Quick-access references: Awake assigns the scene lookups and Start assigns the UI menu
    /// components.
    /// </summary>
    public static PocketUI2 pocketUI2 = null;
    public static Skins skins = null;
    public static GridController gridController = null;
    public static UI_Menu_Tutorial ui_menu_tutorial = null;
    public static UI_Menu_Tools ui_menu_tools = null;
    public static UI_Manipulate ui_manipulate = null;
    public static UI_Menu_Floor ui_menu_floor = null;
    public static UI_Menu_Booth ui_menu_booth = null;
    public static SelectionManager selectionManager = null;
    public static Exponat exponat = null;
    public static UI_Messages ui_messages = null;
    public static Lobby lobby = null;
    public static UI_Menu_Settings ui_settings = null;
    public static SaveAndLoad saveAndLoad = null;
    public static ControllerHandler controllerHandler = null;
    public static WebGlMemory webglmemory = null;
    public static FPSDisplay fpsDisplay = null;
    public static UIHandler uiHandler = null;
    public static GetResources getResources = null;
    /// <summary>
    /// The three cameras and four lights are found by GameObject name in Awake.
    /// </summary>
    public static Camera orbitCam = null;
    public static Camera fpsCam = null;
    public static Camera topCam = null;
    public static GameObject worldObj = null;
    public static GameObject floorObj = null;
    public static Light spotLight = null;
    public static Light objectLight = null;
    public static Light topViewLight = null;
    public static Light terrainLight = null;
    public static bool showFloor = false;
    public static bool gridSnap = false;
    public static bool gridSnapTemp = false;
    public static float gridSnapSizeMove = 0.1f;
    public static float gridSnapSizeMoveAv = 0.062f;
    public static float gridSnapSizeRotate = 15f;
    /// <summary>
    /// Holds the lights-menu toggle state as last read by LightOnOff.
    /// </summary>
    private bool isLightOnOrOff;

    public static string quickSave1 = "EfEditorSaveString1";
    public static string quickSave2 = "EfEditorSaveString2";
    public static string quickSave3 = "EfEditorSaveString3";
    public static string onlineSave1 = "EfEditorOnlineSave1";

    /// <summary>
    /// Start fills this with the main-texture name of each material in
    /// ui_manipulate.includedTextures.
    /// </summary>
    public static List<string> includedTexturNames = new List<string>();

    /// <summary>
    /// GameObject.Find returns null for a missing name, and calling GetComponent on that throws, so
    /// every object named here must exist in the scene under exactly that name; only the
    /// ResourcesCollector lookup is guarded.
    /// </summary>
    void Awake()
    {
        worldObj = GameObject.Find("World");
        floorObj = GameObject.Find("Standgrenze");
        skins = worldObj.GetComponent<Skins>();
        pocket2 = GameObject.Find("Pocket").GetComponent<Pocket2>();
        pocketUI2 = GameObject.Find("Pocket").GetComponent<PocketUI2>();
        gridController = GameObject.Find("Grid").GetComponent<GridController>();
        selectionManager = GameObject.Find("Pocket").GetComponent<SelectionManager>();
        exponat = GameObject.Find("Pocket").GetComponent<Exponat>();
        ui_messages = GameObject.Find("UI_Messages").GetComponent<UI_Messages>();
        lobby = GameObject.Find("Network").GetComponent<Lobby>();
        saveAndLoad = GameObject.Find("_Vorlage").GetComponent<SaveAndLoad>();
        controllerHandler = GameObject.Find("Controller Handler").GetComponent<ControllerHandler>();
        webglmemory = GameObject.Find("_Vorlage").GetComponent<WebGlMemory>();
        fpsDisplay = GameObject.Find("_Vorlage").GetComponent<FPSDisplay>();
        uiHandler = GameObject.Find("UI").GetComponent<UIHandler>();
        try
        {
            getResources = GameObject.Find("ResourcesCollector").GetComponent<GetResources>();
        }
        catch
        {
            Debug.Log("Resourced not Loaded. Start with the main Scene!!!");
        }

        //LAST PATHS
        if (PlayerPrefs.HasKey("EfEdLastLoadedImageLocation"))
        {
            lastLoadedImageLocation = PlayerPrefs.GetString("EfEdLastLoadedImageLocation");
        }
        else lastLoadedImageLocation = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
        if (PlayerPrefs.HasKey("EfEdLastLoadedSaveLocation"))
        {
            lastLoadedSaveLocation = PlayerPrefs.GetString("EfEdLastLoadedSaveLocation");
        }
        else lastLoadedSaveLocation = "";
        if (PlayerPrefs.HasKey("EfEdLastSavedTextLocation"))
        {
            lastSavedTextLocation = PlayerPrefs.GetString("EfEdLastSavedTextLocation");
        }
        else lastSavedTextLocation = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        if (PlayerPrefs.HasKey("lastLoadedHTMLfileLocation"))
        {
            lastLoadedHTMLfileLocation = PlayerPrefs.GetString("lastLoadedHTMLfileLocation");
        }
        else lastLoadedHTMLfileLocation = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        //LAST PATHS

        //LAST USED EDITOR SETTINGS

        //QUALITY, DEFAULT = 2 (High)
        if (PlayerPrefs.HasKey("EfEdQuality"))
        {
            // The stored index is applied with expensive changes allowed; without a stored value,
            // level 2 is used.
            QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("EfEdQuality"), true);
        }
        else QualitySettings.SetQualityLevel(2, true);

        //KEY TIPS, DEFAULT = TRUE
        int temp_keyInfo = 1;
        // The setting is stored as an int: 1 shows key tips and any other value hides them, and a
        // missing key counts as 1.
        if (PlayerPrefs.HasKey("EfEdKeyInfo"))
        {
            temp_keyInfo = PlayerPrefs.GetInt("EfEdKeyInfo");
        }
        else temp_keyInfo = 1;
        if (temp_keyInfo == 1)
        {
            showKeyInfo = true;
        }
        else showKeyInfo = false;
        //MOUSE SENSIVITY, DEFAULT = 5
        if (PlayerPrefs.HasKey("EfEdMouseSensivity"))
        {
            mouseSensivity = PlayerPrefs.GetFloat("EfEdMouseSensivity");
        }
        else mouseSensivity = 5f;
        //SCREENSHOT UPSCALE, DEFAULT = 1 (100%)
        if (PlayerPrefs.HasKey("EfEdScreenshotScale"))
        {
            // The stored screenshot scale goes into a static field on UI_Menu_Sub; the default is
            // 1.
            UI_Menu_Sub.screenshotUpscale = PlayerPrefs.GetInt("EfEdScreenshotScale");
        }
        else UI_Menu_Sub.screenshotUpscale = 1;
        //LAST USED EDITOR SETTINGS

        orbitCam = GameObject.Find("Camera").GetComponent<Camera>();
        fpsCam = GameObject.Find("Main Camera").GetComponent<Camera>();
        topCam = GameObject.Find("CameraTop").GetComponent<Camera>();
        spotLight = GameObject.Find("UserLight").GetComponent<Light>();
        objectLight = GameObject.Find("Brightness").GetComponent<Light>();
        topViewLight = GameObject.Find("TopviewLight").GetComponent<Light>();
        terrainLight = GameObject.Find("TerrainLight").GetComponent<Light>();
        // Cursor icons are loaded by resource name; each needs a Texture2D asset under a Resources
        // folder, or the field stays null.
        cursorTexture = (Texture2D)Resources.Load("Grab");
        dragTexture = (Texture2D)Resources.Load("move");
        rotateTexture = (Texture2D)Resources.Load("rotate");
        selectTexture = (Texture2D)Resources.Load("Select");
        regionTexture = (Texture2D)Resources.Load("Region");
        dragXTexture = (Texture2D)Resources.Load("moveX");
        dragZTexture = (Texture2D)Resources.Load("moveZ");
        heightTexture = (Texture2D)Resources.Load("height");
        scaleTexture = (Texture2D)Resources.Load("Scale");
        verbotTexture = (Texture2D)Resources.Load("Verbot");
        copyTexture = (Texture2D)Resources.Load("copy");

        //Networking
        try
        {
            // Takes the first IPv4 address of this host and keeps its full form for diagnostics.
            // Any exception anywhere in this block is swallowed, leaving the fields empty and
            // isSelrotixUser false.
            foreach (IPAddress ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    localIP = ip.ToString();
                    localFullIP = localIP;
                    break;
                }
            }
            domain = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            if (localIP.Contains("."))
            {
                localIP = localIP.Substring(0, localIP.LastIndexOf("."));
            }
            if (localIP == "172.16.60" && domain == "corp.example")
            {
                isSelrotixUser = true;
            }
        }
        catch { }
        //Networking
    }

    /// <summary>
    /// Set in Awake and read only by the Alt+9 diagnostic output in Update.
    /// </summary>
    private string domain = "";
    private string localIP = "";
    private string localFullIP = "";

    /// <summary>
    /// Start runs after every Awake, and these UIHandler static fields must already hold their menu
    /// objects; a null one throws here.
    /// </summary>
    void Start()
    {
        ui_menu_tutorial = UIHandler.ui_tutorialRoot.GetComponent<UI_Menu_Tutorial>();
        ui_menu_tools = UIHandler.ui_tools.GetComponent<UI_Menu_Tools>();
        ui_manipulate = UIHandler.ui_manipulate.GetComponent<UI_Manipulate>();
        ui_settings = UIHandler.ui_settingsMenu.GetComponent<UI_Menu_Settings>();
        ui_menu_floor = UIHandler.ui_floorMenu.GetComponent<UI_Menu_Floor>();
        ui_menu_booth = UIHandler.ui_boothSizeMenu.GetComponent<UI_Menu_Booth>();

        // Brings the settings buttons in line with the values Awake loaded from PlayerPrefs.
        ui_settings.CheckSettingsButtonsStates();

        // A material without a main texture throws here and stops the rest of Start.
        foreach (Material mItem in ui_manipulate.includedTextures)
        {
            includedTexturNames.Add(mItem.mainTexture.name);
        }
    }

    void Update()
    {
        // Shift+Delete, while no input field is active, opens the delete-everything confirmation
        // and prints the three remembered paths to the console; Delete without Shift does nothing
        // here.
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                if (!isInputFieldActive)
                {
                    ui_messages.ShowMessage(UIHandler.ui_message_deleteEverything, true);
                    ui_menu_tools.UpdateConsole("Bilder Laden von: " + lastLoadedImageLocation);
                    ui_menu_tools.UpdateConsole("Sicherungen Laden von: " + lastLoadedSaveLocation);
                    ui_menu_tools.UpdateConsole("Text Sichern nach: " + lastSavedTextLocation);
                }
            }

        }

        // Escape closes all manipulation panels and hides every tool panel.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ui_manipulate.CloseAll(true);
            ui_menu_tools.HideAllTools();
        }

        // The material-selector, edit and height keys close the manipulation panels only when the
        // pointer is off the UI, no text or web-colour field is in use, and pocket2 has no active
        // object.
        if (Input.GetKeyDown(MatSelectorKey1) || Input.GetKeyDown(MatSelectorKey2) || Input.GetKeyDown(MatSelectorKey3)
            || Input.GetKeyDown(editKey1) || Input.GetKeyDown(editKey2) || Input.GetKeyDown(editKey3)
            || Input.GetKeyDown(heightKey))
        {
            if (!EventSystem.current.IsPointerOverGameObject() && !isInputFieldActive && !ui_manipulate.webColorInput.isActiveAndEnabled && pocket2.activeObject == null)
            {
                ui_manipulate.CloseAll(true);
            }
        }

        // With the colour selector open, nothing typed into a field, no message shown, no
        // multi-edit and one selected object, the front key steps forward through sub-elements, or
        // back when Shift is held.
        if (Input.GetKeyDown(frontKey) && UIHandler.ui_colorSelector.activeSelf && !isInputFieldActive && !ui_messages.isMessageActive && !selectionManager.isMultipleEditing && pocket2.selectedObject != null)
        {
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                UIHandler.ui_frontSideCountMenu.GetComponent<UI_Menu_FrontSideCount>().PreviousSubElement();
            }
            else UIHandler.ui_frontSideCountMenu.GetComponent<UI_Menu_FrontSideCount>().NextSubElement();
        }
        // The left and right arrows step back and forward under the same conditions as the front
        // key.
        if (Input.GetKeyDown(KeyCode.LeftArrow) && UIHandler.ui_colorSelector.activeSelf && !isInputFieldActive && !ui_messages.isMessageActive && !selectionManager.isMultipleEditing && pocket2.selectedObject != null)
        {
            UIHandler.ui_frontSideCountMenu.GetComponent<UI_Menu_FrontSideCount>().PreviousSubElement();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow) && UIHandler.ui_colorSelector.activeSelf && !isInputFieldActive && !ui_messages.isMessageActive && !selectionManager.isMultipleEditing && pocket2.selectedObject != null)
        {
            UIHandler.ui_frontSideCountMenu.GetComponent<UI_Menu_FrontSideCount>().NextSubElement();
        }

        // Alt+9 prints the domain, the full local IP and the isSelrotixUser result to the tools
        // console.
        if (Input.GetKeyDown(KeyCode.Alpha9) && (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt)))
        {
            ui_menu_tools.UpdateConsole("NetworkInformations: Domain="+domain+" IP="+localFullIP+" SELROTIX = "+isSelrotixUser);
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                // Shift+L flips the lights-menu toggle at child index 9, the same toggle
                // LightOnOff reads, but only while the mouse is not over UI.
                if (!MouseOverUI.isOver)
                {
                    var tog = UIHandler.ui_lightsMenu.transform.GetChild(9).gameObject.GetComponent<Toggle>();
                    tog.isOn = tog.isOn ? false : true;
                }
            }
        }


    }

    public void ShowExitMessage()
    {
        // Shows the exit confirmation dialog; quitting happens through Exit or ExitUI.
        ui_messages.ShowMessage(UIHandler.ui_message_exit, true);
    }

    public static void Exit()
    {
        // Application.Quit has no effect inside the Unity Editor; it only ends a built player.
        Application.Quit();
    }

    public void ExitUI()
    {
        // Same as Exit, but as an instance method so a UI event in the Inspector can bind to it.
        Application.Quit();
    }

    void Reset()
    {
        // Destroys every GameObject in the scene and then reloads the active scene by its build
        // index.
        foreach (GameObject go in FindObjectsOfType<GameObject>())
            Destroy(go);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void DeleteEverything()
    {
        // Clears the booth through DestroyAllObjects, then turns the overwrite button off.
        DestroyAllObjects();
        saveAndLoad.SetOverwriteButtonState(false);
    }

    public static void DestroyAllObjects()
    {
        // Only objects tagged "Prefab" are removed. Destroy is deferred to the end of the frame,
        // so these objects can still be found for the rest of the frame; a failing element is
        // logged and the loop moves on.
        GameObject[] prefabs = GameObject.FindGameObjectsWithTag("Prefab");
        for (var i = 0; i < prefabs.Length; i += 1)
        {
            try
            {
                GameObject.Destroy(prefabs[i]);
            }
            catch
            {
                Debug.Log("Error while deleting element: " + prefabs[i].name);
            }
        }

        //RESET SOME GLOBAL SETTINGS
        UIHandler.ui_floorMenu.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Toggle>().isOn = false;
        ui_menu_floor.FloorCheckboxChanged();
        UIHandler.ui_boothSymaKopfToggle.isOn = false;
        UIHandler.ui_boothSymaElToggle.isOn = false;
        UIHandler.ui_boothSymaErToggle.isOn = false;
        UIHandler.ui_boothSymaReihenToggle.isOn = false;

        // Recalculates after all four toggles are cleared, so the booth layout matches the reset
        // state.
        ui_menu_booth.recalculateSyma();

        //Activate tutorial
        if(tutorialStep == 28)
        {
            // Tutorial steps 28, 33 and 55 each move on to the next step; any other step is left
            // unchanged.
            ui_menu_tutorial.GotoStep(29);
        }else if (tutorialStep == 33)
        {
            ui_menu_tutorial.GotoStep(34);
        }
        else if (tutorialStep == 55)
        {
            ui_menu_tutorial.GotoStep(56);
        }

        // A null texture restores the system default cursor.
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        SetKeyTip(false);
        saveAndLoad.SetOverwriteButtonState(false);

        // Frees memory after the scene is cleared: unused assets are unloaded, the garbage
        // collector runs, the cache is cleared, and the WebGL memory figure updates at once.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        Caching.ClearCache();
        webglmemory.UpdateMemoryUsedWithoutDelay();
    }

    public static void SetKeyTip(bool state)
    {
        // The key tip changes only when key tips are enabled and pocket2.editOne is false;
        // otherwise the call does nothing and the tip keeps its current state.
        if (showKeyInfo && !pocket2.editOne)
        {
            UIHandler.ui_keyTip.SetActive(state);
        }
    }

    public void LightOnOff()
    {
        // Reads the lights-menu toggle at child index 9; on gives intensity and emission 0.8, off
        // gives 0.
        isLightOnOrOff = UIHandler.ui_lightsMenu.transform.GetChild(9).gameObject.GetComponent<Toggle>().isOn;
        float light = 0f;
        if (isLightOnOrOff)
        {
            light = 0.8f;
        }

        GameObject[] prefabs = GameObject.FindGameObjectsWithTag("Prefab");
        foreach (var p in prefabs)
        {
            // Every object tagged "Prefab" must carry a Manipulate component, or this loop throws.
            Manipulate man = p.GetComponent<Manipulate>();

            if (man.isHL)
            {
                foreach (var hl in man.highlights)
                {
                    var hlMat = hl.GetComponent<Renderer>().material;
                    // The emission value is set only on highlight materials whose shader has the
                    // _EmissionLM property.
                    if (hlMat.HasProperty("_EmissionLM"))
                        hlMat.SetFloat("_EmissionLM", light);
                }
            }

            // Lampen and Spots are indexed together with the same i, so Spots needs at least as
            // many entries as Lampen.
            if (man.Spots.Count > 0 && man.Lampen.Count > 0)
            {
                for (int i = 0; i < man.Lampen.Count; i++)
                {
                    //global on/off
                    if (UIHandler.ui_lampsToggle.isOn)
                    {
                        man.Lampen[i].SetActive(isLightOnOrOff);
                        man.lamps = isLightOnOrOff;
                    }
                    

                    man.Spots[i].SetActive(isLightOnOrOff);
                    man.Spots[i].GetComponent<Light>().intensity = light;

                    // Emission is switched on each child named "Lampenglas" under the lamp; a
                    // shader without the keyword is logged instead of stopping the loop.
                    foreach (var tr in man.Lampen[i].GetComponentsInChildren<Transform>().Where(t => t.name == "Lampenglas").ToArray())
                    {
                        Material lampMat = tr.gameObject.GetComponent<Renderer>().material;
                        if (lampMat)
                        {

                            try
                            {
                                if (isLightOnOrOff)
                                {
                                    lampMat.EnableKeyword("_EMISSION");
                                }
                                else
                                {
                                    lampMat.DisableKeyword("_EMISSION");
                                }
                            }
                            catch
                            {
                                Debug.Log("_Emission keyword on this shader not found");
                            }
                        }

                    }
                }
                // Records the new spot state on the object after all its spots have been switched.
                man.spots = isLightOnOrOff;
            }
        }
    }
    /// www requests
    public static IEnumerator UWR_GET_TEXTURE(string url, System.Action<Texture2D> result)
    {
        url = CheckUrlForWebRequest(url);

        using (UnityWebRequest uwr = UnityWebRequest.Get(url))
        {
            yield return uwr.SendWebRequest();

            if (uwr.isNetworkError || uwr.isHttpError)
            {
                ui_menu_tools.UpdateConsole("Try to load texture from: " + url);
                ui_menu_tools.UpdateConsole("UWR streaming error: " + uwr.error);
                ui_manipulate.pleaseWaitForTexture = false;
                result(null);

            }
            else if (uwr.isDone)
            {
                Texture2D texture = null;
                try
                {
                    // The 1×1 size is a placeholder; LoadImage resizes the texture to the decoded
                    // image.
                    texture = new Texture2D(1,1);
                    if (!texture.LoadImage(uwr.downloadHandler.data)) throw new System.FormatException("not an image");
                }
                catch
                {
                    texture = null;
                    ui_menu_tools.UpdateConsole("Can not load the selected file into texture: " + url);
                    ui_menu_tools.UpdateConsole("The image size is limited to 8192 pixels width and heigth.");
                    ui_manipulate.pleaseWaitForTexture = false;
                }
                result(texture);
                // Memory usage is updated after the callback, whether the texture decoded or not.
                webglmemory.UpdateMemoryUsed();
            }
        }
    }




    /// <summary>
    /// Same URL conversion as the texture loader. On any error the callback gets an empty string,
    /// so callers cannot tell a failed request from an empty file.
    /// </summary>
    public static IEnumerator UWR_GET_STRING(string url, System.Action<string> result)
    {
        url = CheckUrlForWebRequest(url);
        ui_menu_tools.UpdateConsole("Try to load string from: " + url);
        using (UnityWebRequest uwr = UnityWebRequest.Get(url))
        {
            yield return uwr.SendWebRequest();

            if (uwr.isNetworkError || uwr.isHttpError)
            {
                if (uwr.isNetworkError)
                {
                    ui_menu_tools.UpdateConsole("UWR network error: " + uwr.error);
                }
                else if (uwr.isHttpError)
                {
                    ui_menu_tools.UpdateConsole("UWR http error: " + uwr.error);
                }
                else
                {
                    ui_menu_tools.UpdateConsole("UWR streaming error: " + uwr.error);
                }
                result("");

            }
            else if (uwr.isDone)
            {
                result(uwr.downloadHandler.text);
            }
        }
    }

    /// <summary>
    /// Skips CheckUrlForWebRequest and uses the URL exactly as given; otherwise it behaves like
    /// UWR_GET_STRING, including the empty-string result on error.
    /// </summary>
    public static IEnumerator UWR_GET_URL(string url, System.Action<string> result)
    {
        ui_menu_tools.UpdateConsole("Try to load from url: " + url);
        using (UnityWebRequest uwr = UnityWebRequest.Get(url))
        {
            yield return uwr.SendWebRequest();

            if (uwr.isNetworkError || uwr.isHttpError)
            {
                if (uwr.isNetworkError)
                {
                    ui_menu_tools.UpdateConsole("UWR network error: " + uwr.error);
                }
                else if (uwr.isHttpError)
                {
                    ui_menu_tools.UpdateConsole("UWR http error: " + uwr.error);
                }
                else
                {
                    ui_menu_tools.UpdateConsole("UWR streaming error: " + uwr.error);
                }
                result("");

            }
            else if (uwr.isDone)
            {
                result(uwr.downloadHandler.text);
            }
        }
    }

    public static string CheckUrlForWebRequest(string url)
    {
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            if (url.Substring(0, 2) != @"\\") {
                url = "file:///" + url;
            }
            else
            {
                url = "file://" + url;
            }
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            url = "file://" + url;
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            url = "file://" + url;
        }
        url = url.Replace("\\", "/");
        ui_menu_tools.UpdateConsole("Checked URL: " + url);
        return url;
    }
    //ENDWWWRQUESTS

}
