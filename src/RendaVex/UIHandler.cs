/*
 * Turns a fixed canvas hierarchy into static references so other scripts can reach panels,
 * buttons, toggles, input fields and message boxes through UIHandler fields without searching the
 * scene themselves. Awake looks up every object by path or child index. It then builds one floor
 * button per material held by the Global component on the "World" object, collects the tutorial
 * step items, forwards colour-picker changes to Global.ui_manipulate, and sizes the two height
 * lists. Start runs after Awake has filled those fields. It builds the preset buttons in the load
 * menu and copies preset and stand texts into Global.saveAndLoad. A small helper attaches
 * callbacks to EventTrigger components.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RendaVex
{
    public class UIHandler : MonoBehaviour
    {
        /// <summary>
        /// Instance list set in the Inspector; unlike the static fields below it belongs to this
        /// component only.
        /// </summary>
        public List<Canvas> uiCanvasList = new List<Canvas>();
        /// <summary>
        /// Filled in Awake with the children of ui_tutorialStepsItemHolder in hierarchy order.
        /// Being static, it is shared by every instance and keeps its contents beyond this
        /// component's lifetime.
        /// </summary>
        public static List<GameObject> tutorialStepsItems = new List<GameObject>();
        /// <summary>
        /// Holds the same materials as global.floorMaterials, added in the same order as the floor
        /// buttons, so button n and entry n refer to the same material.
        /// </summary>
        public static List<Material> floorMaterialCollection = new List<Material>();

        /// <summary>
        /// Sprites for button states, loaded by resource name in Awake; Resources.Load leaves a
        /// field null when no sprite of that name exists.
        /// </summary>
        public static Sprite standardButtonSprite = null;
        public static Sprite standardButtonSpriteEdit = null;
        public static Sprite activeButtonSprite = null;

        /// <summary>
        /// The static GameObject fields from here on stay null until Awake assigns them, so other
        /// scripts must not read them before this component has woken.
        /// </summary>
        public static GameObject ui_logoBox = null;
        public static GameObject ui_exit = null;

        public static GameObject ui_menu = null;
        public static GameObject ui_menuSub = null;
        public static GameObject ui_menuButton = null;
        public static GameObject ui_menuOrbitButton = null;
        public static GameObject ui_menuTopViewButton = null;
        public static GameObject ui_menuFirstPersonButton = null;
        public static GameObject ui_Help = null;
        public static GameObject ui_headerTitle = null;
        public static GameObject ui_headerDescription = null;


        public static GameObject ui_tools = null;
        public static GameObject ui_boothSizeMenuButton = null;
        public static GameObject ui_boothSizeMenu = null;
        /// <summary>
        /// These four Toggle components sit together under one ToggleGroup object inside the booth
        /// size menu.
        /// </summary>
        public static Toggle ui_boothSymaKopfToggle = null;
        public static Toggle ui_boothSymaElToggle = null;
        public static Toggle ui_boothSymaErToggle = null;
        public static Toggle ui_boothSymaReihenToggle = null;

        public static GameObject ui_gridSnapMenuButton = null;
        public static GameObject ui_gridSnapMenu = null;

        public static GameObject ui_floorMenuButton = null;
        public static GameObject ui_floorMenu = null;

        public static Toggle ui_lampsToggle = null;
        public static GameObject ui_lightsMenuButton = null;
        public static GameObject ui_lightsMenu = null;

        public static GameObject ui_frontSideCountMenuButton = null;
        public static GameObject ui_frontSideCountMenu = null;

        public static GameObject ui_saveMenuButton = null;
        public static GameObject ui_saveMenu = null;

        public static GameObject ui_loadMenuButton = null;
        public static GameObject ui_loadMenu = null;

        public static GameObject ui_infoMenuButton = null;
        public static GameObject ui_loadListLocal = null;
        public static GameObject ui_infoText = null;
        public static GameObject ui_infoMenu = null;
        public static GameObject ui_inventarMenuButton = null;
        public static GameObject ui_inventarMenu = null;

        public static GameObject ui_effectsMenuButton = null;
        public static GameObject ui_effectsMenu = null;
        
        public static GameObject ui_settingsMenuButton = null;
        public static GameObject ui_settingsMenu = null;

        public static GameObject ui_perspectiveLightSliders = null;
        public static GameObject ui_topViewLightSliders = null;

        public static GameObject ui_loadMenuButtonHolder = null;
        public static GameObject ui_loadMenuPresets = null;
        public static GameObject ui_loadMenuStandART = null;
        public static Text ui_standArtTipText = null;
        public static GameObject ui_savemore = null;
        public static GameObject ui_saveless = null;
        public static GameObject ui_loadmore = null;
        public static GameObject ui_loadless = null;
        public static GameObject ui_quickLoad1 = null;
        public static GameObject ui_quickLoad2 = null;
        public static GameObject ui_quickLoad3 = null;
        public static GameObject ui_onlineSave1 = null;
        public static GameObject ui_onlineLoad1 = null;
        public static GameObject ui_saveButtonHolder = null;

        public static GameObject ui_tutorialRoot = null;
        public static GameObject ui_tutorialStep = null;
        public static GameObject ui_tutorialStart = null;
        public static GameObject ui_tutorialAdvanced = null;
        public static GameObject ui_tutorialNextStep = null;
        public static GameObject ui_tutorialPreviousStep = null;
        public static GameObject ui_tutorialStepsItemHolder = null;
        public static GameObject ui_tutorialCorrectFlash = null;
        public static GameObject ui_tutorialRestart = null;

        public static GameObject ui_edit = null;
        public static GameObject ui_editContent = null;
        public static Text ui_editTitle = null;
        public static GameObject ui_floorElement = null;

        public static GameObject ui_presetElement = null;

        public static GameObject ui_saveListElement = null;
        public static GameObject ui_editItem = null;

        public static GameObject ui_message_screenshotInProgress = null;
        public static GameObject ui_message_multiSelect = null;
        public static GameObject ui_message_pleaseWait = null;
        public static GameObject ui_message_saveDone = null;
        public static GameObject ui_message_loadDone = null;
        public static GameObject ui_message_deleteEverything = null;
        public static GameObject ui_message_noDatasheetAviable = null;
        public static GameObject ui_message_nothingToSave = null;
        public static GameObject ui_message_saveNotFound = null;
        public static GameObject ui_message_objNotFound = null;
        public static GameObject ui_message_exit = null;
        public static GameObject ui_message_wrongFileType = null;
        public static GameObject ui_message_wrongTutorialItem = null;
        public static GameObject ui_message_functionNotAviable = null;
        public static GameObject ui_message_webgl_clickagain = null;
        public static GameObject ui_message_imageToLarge = null;

        public static GameObject ui_BoothSizeXtext = null;
        public static GameObject ui_BoothSizeZtext = null;

        public static GameObject ui_manipulate = null;
        public static GameObject ui_colorSelector = null;
        /// <summary>
        /// Awake subscribes to this picker's onValueChanged, so every colour it reports is passed
        /// on to Global.ui_manipulate.ChangeColor.
        /// </summary>
        public static ColorPicker ui_colorPicker = null;
        public static GameObject ui_colorSelectorLoadImage = null;
        public static GameObject ui_colorSelectorLastImage = null;
        public static Text ui_colorTitle = null;
        public static GameObject ui_heightAV = null;
        public static Text ui_heightAVTitle = null;
        public static GameObject ui_heightScreen = null;
        public static Text ui_heightScreenTitle = null;
        public static GameObject ui_exponatEdit = null;
        public static Text ui_exponatEditTitle = null;
        public static GameObject ui_screenSize = null;
        public static GameObject ui_misc = null;
        public static GameObject ui_duo = null;
        public static GameObject ui_quickInsert = null;
        public static InputField ui_quickSearchBox = null;
        public static GameObject ui_keyTip = null;
        public static GameObject ui_variableSizes = null;
        /// <summary>
        /// Shared position values for the edit menu, starting at zero; this class never writes
        /// them.
        /// </summary>
        public static float editMenuPosX = 0;
        public static float editMenuPosY = 0;

        /// <summary>
        /// Component taken from the scene object named "Pocket", not from this canvas.
        /// </summary>
        public static PocketUI2 pocketUI2 = null;
        public static GameObject ui_importScaleDropdown = null;
        public static GameObject ui_inventarMoreButton = null;
        public static GameObject ui_inventarMoreMenu = null;
        public static GameObject ui_inventarLessButton = null;
        public static Text ui_consoleTextComponent = null;
        public static InputField ui_consoleInputField = null;

        public static InputField ui_exponatEditL = null;
        public static InputField ui_exponatEditB = null;
        public static InputField ui_exponatEditH = null;
        public static InputField ui_varSizeEditX = null;
        public static InputField ui_varSizeEditY = null;

        /// <summary>
        /// The three screenshot scale options and the three anti-aliasing options are found by name
        /// under the settings menu; Unity's " (1)" and " (2)" suffixes tell the copies apart.
        /// </summary>
        public static GameObject ui_ss_scale1 = null;
        public static GameObject ui_ss_scale2 = null;
        public static GameObject ui_ss_scale3 = null;

        public static GameObject ui_ss_aa8 = null;
        public static GameObject ui_ss_aa16 = null;
        public static GameObject ui_ss_aa24 = null;

        /// <summary>
        /// Scene-wide Global component, source of the floor materials, preset sprites and files,
        /// and stand files used in Awake and Start.
        /// </summary>
        Global global;

        void Awake()
        {
            // Needs an object named "World" carrying a Global component to exist when this Awake
            // runs; otherwise this line throws and none of the lookups below happen.
            global = GameObject.Find("World").GetComponent<Global>();

            standardButtonSprite = Resources.Load<Sprite>("black97");
            standardButtonSpriteEdit = Resources.Load<Sprite>("white10");
            activeButtonSprite = Resources.Load<Sprite>("EF-Red100");

            // transform.Find returns null for a path that does not exist, and .gameObject on that
            // null throws. Renaming or moving any of these children therefore stops Awake at that
            // lookup.
            ui_logoBox = transform.Find("UI_Header/UI_LogoBox").gameObject;

            ui_exit = transform.Find("UI_Header/UI_LogoBox/UI_EXIT").gameObject;
            ui_menu = transform.Find("UI_PerspectiveMenu/UI_Menu_Rotation/UI_Menu").gameObject;
            ui_menuSub = transform.Find("UI_PerspectiveMenu/UI_Menu_Rotation/UI_Menu/UI_SubMenu").gameObject;
            ui_menuButton = transform.Find("UI_Header/UI_MenuButtonAera/UI_ShowMenuButton").gameObject;

            ui_tutorialRoot = transform.Find("UI_Header/UI_LogoBox/UI_Tutorial").gameObject;
            // These lookups use child positions, not names, so they depend on sibling order.
            // Reordering children under UI_Tutorial, for example, changes which object becomes the
            // step or the correct flash, or throws if the index is out of range.
            ui_tutorialStep = ui_tutorialRoot.transform.GetChild(0).GetChild(0).gameObject;
            ui_tutorialCorrectFlash = ui_tutorialRoot.transform.GetChild(4).gameObject;

            ui_tutorialStart = transform.Find("UI_Header/UI_LogoBox/UI_Tutorial/UI_TutorialButtons/UI_TutorialStart").gameObject;
            ui_tutorialAdvanced = transform.Find("UI_Header/UI_LogoBox/UI_Tutorial/UI_TutorialButtons/UI_TutorialGotoAdvanced").gameObject;
            ui_tutorialNextStep = transform.Find("UI_Header/UI_LogoBox/UI_Tutorial/UI_TutorialButtons/UI_TutorialNextStep").gameObject;
            ui_tutorialPreviousStep = transform.Find("UI_Header/UI_LogoBox/UI_Tutorial/UI_TutorialButtons/UI_TutorialPreviousStep").gameObject;
            ui_tutorialStepsItemHolder = transform.Find("UI_Header/UI_LogoBox/UI_Tutorial/UI_TutorialStepsItems").gameObject;
            ui_tutorialRestart = transform.Find("UI_Header/UI_LogoBox/UI_Tutorial/UI_TutorialButtons/UI_TutorialRestart").gameObject;

            ui_menuOrbitButton = transform.Find("UI_PerspectiveMenu/UI_Menu_Rotation/UI_Menu/UI_MainMenu/UI_OrbitMenuButton").gameObject;
            ui_menuTopViewButton = transform.Find("UI_PerspectiveMenu/UI_Menu_Rotation/UI_Menu/UI_MainMenu/UI_TopViewMenuButton").gameObject;
            ui_menuFirstPersonButton = transform.Find("UI_PerspectiveMenu/UI_Menu_Rotation/UI_Menu/UI_MainMenu/UI_FirstPersonMenuButton").gameObject;
            ui_Help = transform.Find("UI_Tools/UI_Help").gameObject;
            ui_headerTitle = transform.Find("UI_Header/UI_LogoBox/UI_HeaderTitleGroup/UI_HeaderTitleText").gameObject;
            ui_headerDescription = transform.Find("UI_Header/UI_LogoBox/UI_HeaderTitleGroup/UI_HeaderDescriptionText").gameObject;

            ui_tools = transform.Find("UI_Tools").gameObject;
            ui_boothSizeMenuButton = transform.Find("UI_Tools/UI_BoothSize").gameObject;
            ui_boothSizeMenu = transform.Find("UI_Tools/UI_BoothSizeMenu").gameObject;

            // Children 1 and 5 of the booth size menu hold the X and Z size text; inserting a
            // sibling before them shifts these references.
            ui_BoothSizeXtext = ui_boothSizeMenu.transform.GetChild(1).gameObject;
            ui_BoothSizeZtext = ui_boothSizeMenu.transform.GetChild(5).gameObject;

            ui_boothSymaKopfToggle = ui_boothSizeMenu.transform.Find("SymaHolder/ToggleGroupSyma/UI_ToggleSymaKopf").gameObject.GetComponent<Toggle>();
            ui_boothSymaElToggle = ui_boothSizeMenu.transform.Find("SymaHolder/ToggleGroupSyma/UI_ToggleSymaEL").gameObject.GetComponent<Toggle>();
            ui_boothSymaErToggle = ui_boothSizeMenu.transform.Find("SymaHolder/ToggleGroupSyma/UI_ToggleSymaER").gameObject.GetComponent<Toggle>();
            ui_boothSymaReihenToggle = ui_boothSizeMenu.transform.Find("SymaHolder/ToggleGroupSyma/UI_ToggleSymaReihen").gameObject.GetComponent<Toggle>();

            ui_gridSnapMenuButton = transform.Find("UI_Tools/UI_GridSnap").gameObject;
            ui_gridSnapMenu = transform.Find("UI_Tools/UI_GridSnapMenu").gameObject;

            ui_floorMenuButton = transform.Find("UI_Tools/UI_Floor").gameObject;
            ui_floorMenu = transform.Find("UI_Tools/UI_FloorMenu").gameObject;

            ui_lightsMenuButton = transform.Find("UI_Tools/UI_Lights").gameObject;
            ui_lightsMenu = transform.Find("UI_Tools/UI_LightsMenu").gameObject;
            // Child 10 of the lights menu is taken as the lamps Toggle. If that child has no
            // Toggle, GetComponent returns null and the field stays null without an error here.
            ui_lampsToggle = ui_lightsMenu.transform.GetChild(10).gameObject.GetComponent<Toggle>();
            ui_perspectiveLightSliders = ui_lightsMenu.transform.GetChild(1).gameObject;
            ui_topViewLightSliders = ui_lightsMenu.transform.GetChild(2).gameObject;

            ui_frontSideCountMenuButton = transform.Find("UI_Tools/UI_FrontSideCount").gameObject;
            ui_frontSideCountMenu = transform.Find("UI_Tools/UI_FrontSideCountMenu").gameObject;

            ui_keyTip = transform.Find("UI_Tools/UI_Keys").gameObject;

            ui_effectsMenuButton = transform.Find("UI_Tools/UI_Effects").gameObject;
            ui_effectsMenu = transform.Find("UI_Tools/UI_EffectsMenu").gameObject;

            ui_settingsMenuButton = transform.Find("UI_Tools/UI_Settings").gameObject;
            ui_settingsMenu = transform.Find("UI_Tools/UI_SettingsMenu").gameObject;

            ui_saveMenuButton = transform.Find("UI_Tools/UI_Save").gameObject;
            ui_saveMenu = transform.Find("UI_Tools/UI_SaveMenu").gameObject;
            // The save and load menus are indexed by child position too. Several fields can
            // resolve to the same child, for example child 1 of the save menu, and then they share
            // one object.
            ui_saveButtonHolder = ui_saveMenu.transform.GetChild(1).gameObject;
            ui_savemore = ui_saveMenu.transform.GetChild(3).gameObject;
            ui_saveless = ui_saveMenu.transform.GetChild(1).gameObject;
            ui_onlineSave1 = ui_saveMenu.transform.GetChild(1).GetChild(9).gameObject;

            ui_loadMenuButton = transform.Find("UI_Tools/UI_Load").gameObject;
            ui_loadMenu = transform.Find("UI_Tools/UI_LoadMenu").gameObject;
            ui_loadListLocal = ui_loadMenu.transform.GetChild(3).gameObject;
            ui_loadmore = ui_loadMenu.transform.GetChild(4).gameObject;
            ui_loadless = ui_loadMenu.transform.GetChild(2).gameObject;
            // The three quick-load slots are the first three children of ui_loadmore, so they
            // depend on that object being found first.
            ui_quickLoad1 = ui_loadmore.transform.GetChild(0).gameObject;
            ui_quickLoad2 = ui_loadmore.transform.GetChild(1).gameObject;
            ui_quickLoad3 = ui_loadmore.transform.GetChild(2).gameObject;
            ui_onlineLoad1 = ui_loadless.transform.GetChild(5).gameObject;
            ui_loadMenuPresets = ui_loadMenu.transform.GetChild(1).gameObject;
            ui_loadMenuStandART = ui_loadMenu.transform.GetChild(8).gameObject;
            // The stand tip Text sits one level deeper, as the first child of the load menu's
            // child 9.
            ui_standArtTipText = ui_loadMenu.transform.GetChild(9).GetChild(0).gameObject.GetComponent<Text>();
            ui_loadMenuButtonHolder = ui_loadMenu.transform.GetChild(2).gameObject;

            ui_infoMenuButton = transform.Find("UI_Tools/UI_Infobar").gameObject;
            ui_infoText = ui_infoMenuButton.transform.GetChild(0).gameObject;
            ui_infoMenu = transform.Find("UI_Tools/UI_InfobarMenu").gameObject;
            
            ui_inventarMenuButton = transform.Find("UI_Tools/UI_Inventar").gameObject;
            ui_inventarMenu = transform.Find("UI_Tools/UI_InventarMenu").gameObject;

            


            ui_manipulate = transform.Find("UI_Manipulate").gameObject;

            ui_colorSelector = transform.Find("UI_Manipulate/UI_ColorSelector").gameObject;
            ui_colorPicker = transform.Find("UI_Manipulate/UI_ColorSelector/Picker 2.0").gameObject.GetComponent<ColorPicker>();
            ui_colorSelectorLoadImage = transform.Find("UI_Manipulate/UI_ColorSelector/UI_LoadImageButton").gameObject;
            ui_colorSelectorLastImage = transform.Find("UI_Manipulate/UI_ColorSelector/UI_LastLoadedImage").gameObject;
            // Each title below is a Text component reached by child index within its panel, so
            // editing a panel's layout can break its title reference.
            ui_colorTitle = ui_colorSelector.transform.GetChild(2).gameObject.GetComponent<Text>();

            ui_edit = transform.Find("UI_Manipulate/UI_Edit").gameObject;
            // Walks four levels down to the first descendant at each level, the content object of
            // the edit panel's scrolling list, into which edit items are placed.
            ui_editContent = ui_edit.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject;
            ui_editTitle = ui_edit.transform.GetChild(1).gameObject.GetComponent<Text>();

            ui_heightAV = transform.Find("UI_Manipulate/UI_Height_AV").gameObject;
            ui_heightAVTitle = ui_heightAV.transform.GetChild(1).gameObject.GetComponent<Text>();

            ui_heightScreen = transform.Find("UI_Manipulate/UI_Height_Screen").gameObject;
            ui_heightScreenTitle = ui_heightScreen.transform.GetChild(1).gameObject.GetComponent<Text>();

            ui_exponatEdit = transform.Find("UI_Manipulate/UI_Exponat_Edit").gameObject;
            ui_exponatEditTitle = ui_exponatEdit.transform.GetChild(0).gameObject.GetComponent<Text>();
            ui_exponatEditL = ui_exponatEdit.transform.GetChild(5).gameObject.GetComponent<InputField>();
            ui_exponatEditB = ui_exponatEdit.transform.GetChild(6).gameObject.GetComponent<InputField>();
            ui_exponatEditH = ui_exponatEdit.transform.GetChild(7).gameObject.GetComponent<InputField>();

            ui_screenSize = transform.Find("UI_Manipulate/UI_ScreenSize").gameObject;
            ui_misc = transform.Find("UI_Manipulate/UI_Misc").gameObject;
            ui_duo = transform.Find("UI_Manipulate/UI_Duo").gameObject;
            ui_quickInsert = transform.Find("UI_Manipulate/UI_QuickInsert").gameObject;
            ui_variableSizes = transform.Find("UI_Manipulate/UI_VariableElements").gameObject;
            ui_quickSearchBox = ui_quickInsert.transform.Find("UI_Search").gameObject.GetComponent<InputField>();

            ui_varSizeEditX = ui_variableSizes.transform.GetChild(3).gameObject.GetComponent<InputField>();
            ui_varSizeEditY = ui_variableSizes.transform.GetChild(4).gameObject.GetComponent<InputField>();

            // Prefabs loaded from Resources by name; the floor element is needed by the floor loop
            // below and the preset element by Start.
            ui_floorElement = (GameObject)Resources.Load("UI_FloorElement");
            ui_presetElement = (GameObject)Resources.Load("UI_PresetElement");
            ui_saveListElement = (GameObject)Resources.Load("UI_SaveListElement");
            ui_editItem = (GameObject)Resources.Load("UI_Edit_Item");

            // Found by global scene name like "World" above; a missing "Pocket" object throws
            // here.
            pocketUI2 = GameObject.Find("Pocket").gameObject.GetComponent<PocketUI2>();

            ui_importScaleDropdown = transform.Find("UI_Tools/UI_InventarMenu/UI_More/ObjImportScaleDropdown").gameObject;
            ui_inventarMoreButton = transform.Find("UI_Tools/UI_InventarMenu/MoreButton").gameObject;
            ui_inventarMoreMenu = transform.Find("UI_Tools/UI_InventarMenu/UI_More").gameObject;
            ui_inventarLessButton = transform.Find("UI_Tools/UI_InventarMenu/UI_More/LessButton").gameObject;

            ui_consoleTextComponent = transform.Find("UI_Tools/UI_InfobarMenu/UI_ConsoleScroller/Viewport/Content/ConsoleLog").gameObject.GetComponent<Text>();
            ui_consoleInputField = transform.Find("UI_Tools/UI_InfobarMenu/UI_BoothTitleGroup/UI_ConsoleInput").gameObject.GetComponent<InputField>();

            // Lookups under ui_settingsMenu need that field to have been assigned earlier in this
            // method.
            ui_ss_scale1 = ui_settingsMenu.transform.Find("UI_ScaleScreenshots/UI_SS_scale").gameObject;
            ui_ss_scale2 = ui_settingsMenu.transform.Find("UI_ScaleScreenshots/UI_SS_scale (1)").gameObject;
            ui_ss_scale3 = ui_settingsMenu.transform.Find("UI_ScaleScreenshots/UI_SS_scale (2)").gameObject;

            ui_ss_aa8 = ui_settingsMenu.transform.Find("UI_AAscreenshots/UI_AA_samples").gameObject;
            ui_ss_aa16 = ui_settingsMenu.transform.Find("UI_AAscreenshots/UI_AA_samples (1)").gameObject;
            ui_ss_aa24 = ui_settingsMenu.transform.Find("UI_AAscreenshots/UI_AA_samples (2)").gameObject;

            ui_message_screenshotInProgress = transform.Find("UI_Messages/UI_Message_ScreenshotInProgress").gameObject;
            ui_message_multiSelect = transform.Find("UI_Messages/UI_Message_MultiSelect").gameObject;
            ui_message_pleaseWait = transform.Find("UI_Messages/UI_Message_PleaseWait").gameObject;
            ui_message_saveDone = transform.Find("UI_Messages/UI_Message_SaveDone").gameObject;
            ui_message_loadDone = transform.Find("UI_Messages/UI_Message_LoadDone").gameObject;
            ui_message_deleteEverything = transform.Find("UI_Messages/UI_Message_DeleteEverything").gameObject;
            ui_message_noDatasheetAviable = transform.Find("UI_Messages/UI_Message_NoDatasheetAviable").gameObject;
            ui_message_nothingToSave = transform.Find("UI_Messages/UI_Message_NothingToSave").gameObject;
            ui_message_saveNotFound = transform.Find("UI_Messages/UI_Message_SaveNotFound").gameObject;
            ui_message_objNotFound = transform.Find("UI_Messages/UI_Message_ObjNotFound").gameObject;
            ui_message_exit = transform.Find("UI_Messages/UI_Message_Exit").gameObject;
            ui_message_wrongFileType = transform.Find("UI_Messages/UI_Message_WrongFileType").gameObject;
            ui_message_wrongTutorialItem = transform.Find("UI_Messages/UI_Message_WrongTutorialItem").gameObject;

            ui_message_functionNotAviable = transform.Find("UI_Messages/UI_Message_FunctionNotAviable").gameObject;
            ui_message_webgl_clickagain = transform.Find("UI_Messages/UI_Message_WebGL_ClickAgain").gameObject;

            ui_message_imageToLarge = transform.Find("UI_Messages/UI_Message_ToLargeImage").gameObject;

            // The floor buttons go under the menu's child 1, then its first child twice: the
            // content object whose width is set after the loop.
            Transform floorInsert = ui_floorMenu.transform.GetChild(1).GetChild(0).GetChild(0);
            // Each floor sprite is cut from the 140 by 140 pixel square at the texture's origin.
            // Textures must be at least that size and be Texture2D, otherwise the cast or
            // Sprite.Create fails.
            Rect customRect = new Rect(0.0f, 0.0f, 140, 140);
            int floorMatCount = 0;
            // One button per floor material, in list order. An empty list creates no buttons and
            // gives the content a width of zero.
            foreach (Material mat in global.floorMaterials)
            {
                floorMatCount++;
                GameObject floorElement = Instantiate(ui_floorElement, floorInsert);
                // The pivot (0.5, 0.5) centres the sprite and 50 pixels per unit sets its scale;
                // each button shows its own material's texture.
                floorElement.GetComponent<Image>().sprite = Sprite.Create((Texture2D)mat.mainTexture, customRect, new Vector2(.5f, .5f), 50);
                // With 3 materials, floorMatCount reaches 1, 2, 3, so lastOne is false, false,
                // true. Only the final material's button passes true.
                bool lastOne = global.floorMaterials.Count == floorMatCount;
                floorMaterialCollection.Add(mat);
                // mat and lastOne are new for each loop pass, so each listener keeps its own
                // material and flag rather than the last ones seen.
                floorElement.GetComponent<Button>().onClick.AddListener(() => { ui_floorMenu.GetComponent<UI_Menu_Floor>().SetNewFloorMaterial(mat, lastOne); });
            }

            // The content width grows by 142 units per material, for example 5 materials give 710,
            // so the scroll area fits every button.
            floorInsert.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2((float)global.floorMaterials.Count * 142, 0);


            // Collected in sibling order; tutorial code that indexes this list relies on that
            // order.
            foreach (Transform child in ui_tutorialStepsItemHolder.transform)
            {
                tutorialStepsItems.Add(child.gameObject);
            }

            // Every colour the picker reports goes straight to the manipulation handler on Global,
            // with no filtering here.
            ui_colorPicker.onValueChanged.AddListener(delegate (Color color)
            {
                Global.ui_manipulate.ChangeColor(color);
            });

            // The height list content is four levels below ui_heightAV's first child. The loop
            // only counts its children to set the height.
            Transform heightSelection = ui_heightAV.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0);
            float heightSelectionHeightSum = 0;
            foreach (Transform child in heightSelection)
            {
                // Each entry is counted as 40 units tall, whatever its real size; 6 entries give
                // 240.
                heightSelectionHeightSum += 40;
            }
            // The height goes on the parent of the counted object, so the scroll container fits
            // all entries.
            heightSelection.parent.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0, heightSelectionHeightSum);

            // The same sizing is repeated for the screen height list, with the sum reset first so
            // the two lists do not add together.
            heightSelection = ui_heightScreen.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0);
            heightSelectionHeightSum = 0;
            foreach (Transform child in heightSelection)
            {
                heightSelectionHeightSum += 40;
            }
            heightSelection.parent.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0, heightSelectionHeightSum);

            // The exit button is switched on at the end, after every lookup above has succeeded.
            ui_exit.SetActive(true);
        }
        // Start is called before the first frame update
        void Start()
        {
            //Preset-Liste 

            Transform presetInsert = ui_loadMenu.transform.GetChild(1).GetChild(0).GetChild(0);

            // Cleared so that its entries line up with the preset buttons built below. With
            // distinct sprites, entry n holds the text of presetFiles[n], and button n passes n to
            // LoadPreset.
            Global.saveAndLoad.presetContent.Clear();
            // One button per preset sprite, in list order; the content width is then set from the
            // sprite count.
            foreach (Sprite icon in global.presetSprites)
            {
                GameObject presetElement = Instantiate(ui_presetElement, presetInsert);
                presetElement.GetComponent<Image>().sprite = icon;
                // IndexOf searches for the first equal sprite, so a sprite listed twice gives both
                // buttons the first index. presetFiles needs at least as many entries as
                // presetSprites, or the lookup below throws.
                int i = global.presetSprites.IndexOf(icon);
                // The file's text is copied once here, so loading a preset later reads from
                // presetContent rather than from the TextAsset.
                Global.saveAndLoad.presetContent.Add(global.presetFiles[i].text);


                // i is declared inside the loop, so each listener captures its own index; with 3
                // presets the buttons call LoadPreset(0), (1) and (2).
                presetElement.GetComponent<Button>().onClick.AddListener(() => { ui_loadMenu.GetComponent<UI_Menu_Load>().LoadPreset(i); });

            }

            // Same layout rule as the floor menu: 142 units per preset, so 4 presets give a width
            // of 568.
            presetInsert.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2((float)global.presetSprites.Count * 142, 0);

            // Stand texts are appended to standArtContent in the order of global.standArtFiles.
            foreach (TextAsset file in global.standArtFiles)
            {
                Global.saveAndLoad.standArtContent.Add(file.text);
            }

        }

        /// <summary>
        /// Adds one entry to the trigger's list for the given event type. Calling it twice with the
        /// same type adds two entries, and both run.
        /// </summary>
        void AddEventTriggerListener(EventTrigger trigger, EventTriggerType eventType, Action<BaseEventData> callback)
        {
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = eventType;
            entry.callback = new EventTrigger.TriggerEvent();
            // Wraps the Action in a listener on the entry's new TriggerEvent. The callback
            // receives the event data that EventTrigger passes when the event fires.
            entry.callback.AddListener((eventData) => callback(eventData));
            // The entry takes effect only once it is in trigger.triggers; the trigger argument
            // must not be null.
            trigger.triggers.Add(entry);
        }





    }
}
