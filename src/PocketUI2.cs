/*
 * Builds and drives a three-level inventory menu in Unity UI. Level one has one button per value
 * of EfSystemDB.SystemTypeDB except Exponat and Grafik. Clicking a type fills level two with one
 * button per distinct sub-system among the inventory-master prefabs of that type. Clicking a
 * sub-system fills level three with each visible prefab of that pair, whose button calls
 * Global.pocket2.CreateObject. Each level keeps a list of its spawned buttons, and a level and all
 * deeper levels are destroyed before it is rebuilt, so no stale entries remain from an earlier
 * choice. Update handles keys, LateUpdate keeps grid cells as wide as their panels, and a delayed
 * coroutine scrolls a rebuilt level to its top.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PocketUI2 : MonoBehaviour {
	public GameObject inventoryItem;
	/// <summary>
	/// Set only by ShowInventory and CloseInventory; NonSerialized keeps it out of the Inspector,
	/// so each run starts with it false.
	/// </summary>
	[System.NonSerialized]public bool inventoryVisible=false;
	private ScrollRect scrollLevel1,scrollLevel2,scrollLevel3;
	/// <summary>
	/// Each list holds the buttons spawned for one level so the Clear methods can destroy them. An
	/// empty level1Items is what makes ShowInventory build level one.
	/// </summary>
	private List<GameObject> level1Items=new List<GameObject>();
	private List<GameObject> level2Items=new List<GameObject>();
	private List<GameObject> level3Items=new List<GameObject>();
	public GameObject lvlPanel1,lvlPanel2,lvlPanel3;
	/// <summary>
	/// Row height and icon side length in pixels; text labels are placed 22 beyond it, so with 128
	/// they sit at x = 150.
	/// </summary>
	private float inventoryItemHeight=128f;
	/// <summary>
	/// While true, Escape does not close the inventory.
	/// </summary>
	[System.NonSerialized]public bool previewMode=false;
	private string homepageLink= "https://www.exhibit-builder.example/";
	private string youtubeLink= "https://www.youtube.com/user/exhibitbuilder/";
	/// <summary>
	/// Stays 1 until ImportScaleChanged parses a dropdown entry.
	/// </summary>
	[System.NonSerialized]public float objImportScale=1;
	
	void Start () {
		// Each panel must carry a ScrollRect, because Reposition uses these cached references.
		scrollLevel1=lvlPanel1.GetComponent<ScrollRect>();
		scrollLevel2=lvlPanel2.GetComponent<ScrollRect>();
		scrollLevel3=lvlPanel3.GetComponent<ScrollRect>();
	}
	
	void LateUpdate () {
		//KeepPositions
		if (lvlPanel1!=null && lvlPanel1.activeSelf) {
			// Each panel is expected to hold its GridLayoutGroup two children deep (child 0 of
			// child 0). Each frame the cell width is reset to the panel's sizeDelta.x, so rows
			// follow panel resizing, but only for active panels.
			lvlPanel1.transform.GetChild(0).GetChild(0).GetComponent<GridLayoutGroup>().cellSize=new Vector2(lvlPanel1.GetComponent<RectTransform>().sizeDelta.x,inventoryItemHeight);
		}
		//KeepPositions
		if (lvlPanel2!=null && lvlPanel2.activeSelf) {
			lvlPanel2.transform.GetChild(0).GetChild(0).GetComponent<GridLayoutGroup>().cellSize=new Vector2(lvlPanel2.GetComponent<RectTransform>().sizeDelta.x,inventoryItemHeight);
		}
		//KeepPositions
		if (lvlPanel3!=null && lvlPanel3.activeSelf) {
			lvlPanel3.transform.GetChild(0).GetChild(0).GetComponent<GridLayoutGroup>().cellSize=new Vector2(lvlPanel3.GetComponent<RectTransform>().sizeDelta.x,inventoryItemHeight);
		}
	}
	// ############ WEITERE LINKS ############
	public void OpenHomepage() {
		Application.OpenURL(homepageLink);
	}
	public void OpenYoutube() {
		Application.OpenURL(youtubeLink);
	}
	// ############ UI MENU USER INPUT ############
	public void InsertExponat() {
		// The three fields are found by name under the more-options menu, and their raw text is
		// passed on unparsed.
		string l=RendaVex.UIHandler.ui_inventarMoreMenu.transform.Find("InputField_L").gameObject.GetComponent<InputField>().text;
		string b=RendaVex.UIHandler.ui_inventarMoreMenu.transform.Find("InputField_B").gameObject.GetComponent<InputField>().text;
		string h=RendaVex.UIHandler.ui_inventarMoreMenu.transform.Find("InputField_H").gameObject.GetComponent<InputField>().text;
		Global.exponat.ApplyLBH(l,b,h,false,false,false);
		if (inventoryVisible) {CloseInventory();}
	}
	public void InsertGlass() {
		string l=RendaVex.UIHandler.ui_inventarMoreMenu.transform.Find("InputField_L").gameObject.GetComponent<InputField>().text;
		string b=RendaVex.UIHandler.ui_inventarMoreMenu.transform.Find("InputField_B").gameObject.GetComponent<InputField>().text;
		string h=RendaVex.UIHandler.ui_inventarMoreMenu.transform.Find("InputField_H").gameObject.GetComponent<InputField>().text;
		// Same as InsertExponat except that the second flag passed to ApplyLBH is true.
		Global.exponat.ApplyLBH(l,b,h,false,true,false);
		if (inventoryVisible) {CloseInventory();}
	}
	public void ImportObj() {
		if (inventoryVisible) {CloseInventory();}
		//jetzt native Filebrowser waehlen anzeigen fuer .obj File
		SaveAndLoad.selectObjFile=true;
	}
	public void ImportScaleChanged() {
		float tmp=1;
		// Parses the label of the selected dropdown option using the current culture's number
		// format. If the label does not parse, objImportScale keeps its previous value.
		if (float.TryParse(RendaVex.UIHandler.ui_importScaleDropdown.GetComponent<Dropdown>().options[RendaVex.UIHandler.ui_importScaleDropdown.GetComponent<Dropdown>().value].text, out tmp)) {
			objImportScale=tmp;
		}
	}
	// -------- Detailed Insert Options
	public void MoreOptions() {
		// The more button and the more menu are always toggled as an opposite pair.
		RendaVex.UIHandler.ui_inventarMoreButton.SetActive(false);
		RendaVex.UIHandler.ui_inventarMoreMenu.SetActive(true);
	}
	public void LessOptions() {
		RendaVex.UIHandler.ui_inventarMoreButton.SetActive(true);
		RendaVex.UIHandler.ui_inventarMoreMenu.SetActive(false);
	}
	void Update() {
		// Escape is ignored while an input field is active, so typing in a field never closes the
		// menu.
		if (Input.GetKeyDown(KeyCode.Escape) && inventoryVisible && !previewMode && !Global.isInputFieldActive) {
			CloseInventory();
		}
		// The inventory key is ignored with either Shift held, while typing, or while the info
		// menu is open. It does not toggle directly but hides the key tip and defers to
		// SetInventarMenu(2).
		if (Input.GetKeyDown(Global.inventarKey) && !Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift)  && !Global.isInputFieldActive && !RendaVex.UIHandler.ui_infoMenu.activeSelf) {
			RendaVex.UIHandler.ui_keyTip.SetActive(false);
			Global.ui_menu_tools.SetInventarMenu(2);
		}
		//TAB
		if (Input.GetKeyDown(KeyCode.Tab) && inventoryVisible && RendaVex.UIHandler.ui_inventarMoreMenu.activeSelf) {
			if (RendaVex.UIHandler.ui_inventarMoreMenu.transform.Find("InputField_L").gameObject.GetComponent<InputField>().isFocused) {
				RendaVex.UIHandler.ui_inventarMoreMenu.transform.Find("InputField_B").gameObject.GetComponent<InputField>().Select();
			}else if (RendaVex.UIHandler.ui_inventarMoreMenu.transform.Find("InputField_B").gameObject.GetComponent<InputField>().isFocused) {
				RendaVex.UIHandler.ui_inventarMoreMenu.transform.Find("InputField_H").gameObject.GetComponent<InputField>().Select();
			}else if (RendaVex.UIHandler.ui_inventarMoreMenu.transform.Find("InputField_H").gameObject.GetComponent<InputField>().isFocused) {
				RendaVex.UIHandler.ui_inventarMoreMenu.transform.Find("InputField_L").gameObject.GetComponent<InputField>().Select();
			}
		}
	}
	
	public void SetInventoryState() {
		if (inventoryVisible) {
			CloseInventory();
		}else{
			ShowInventory();
		}
	}
	public void ShowInventory() {
		// Raises the selection manager's clearSelectionFlag each time the inventory opens.
		Global.selectionManager.clearSelectionFlag=true;
		//Wenn Tutorial Step 1 und öffnen, dann zu Step2 springen
		if (Global.isTutorial) {
			// Tutorial handling: opening at step 0 or 1 jumps to step 2, and opening at step 9
			// jumps to step 10. Closing at step 2 goes back to step 1.
			if (Global.tutorialStep == 1 || Global.tutorialStep == 0) {
				Global.ui_menu_tutorial.GotoStep(2);
			}
		}
		//Wenn getauscht (step9) aber nochmal in Inventar CurrentObj (step 10)
		if (Global.isTutorial && Global.tutorialStep == 9) {
			Global.ui_menu_tutorial.GotoStep(10);
		}
		// Closes the manipulation UI before the inventory is shown.
		Global.ui_manipulate.CloseAll(true);
		inventoryVisible=true;
		RendaVex.UIHandler.ui_inventarMenu.gameObject.SetActive(true);
		// Level one is built only when empty. Later openings keep the previous tree, including any
		// open level two and three, until ClearInventory or SetPocketLevelOne runs.
		if (level1Items.Count==0) {SetPocketLevelOne();}
		RendaVex.UIHandler.ui_inventarMenuButton.GetComponent<Image>().sprite=RendaVex.UIHandler.activeButtonSprite;
	}
	public void CloseInventory() {
		inventoryVisible=false;
		RendaVex.UIHandler.ui_inventarMenu.gameObject.SetActive(false);
		//Wenn Tutorial Step 2 und schliessen bekommen, dann wieder zu Step1
		if (Global.isTutorial && Global.tutorialStep == 2 && !Global.pocket2.placeObjectActive) {
			Global.ui_menu_tutorial.GotoStep(1);
		}
		RendaVex.UIHandler.ui_inventarMenuButton.GetComponent<Image>().sprite=RendaVex.UIHandler.standardButtonSprite;
	}
	public void SetPocketLevelOne() {
		// Counts only the enum values not skipped, so myInventoryTypeSprites must follow enum
		// order with Exponat and Grafik removed. For example, with values A, Exponat, B, type B
		// gets sprite 1.
		int childCounter=0;
		// All three levels are cleared because level two and level three content derives from a
		// level-one choice.
		ClearLevel1();
		ClearLevel2();
		ClearLevel3();
		foreach (EfSystemDB.SystemTypeDB systemType in System.Enum.GetValues(typeof(EfSystemDB.SystemTypeDB))){
			if (systemType != EfSystemDB.SystemTypeDB.Exponat && systemType != EfSystemDB.SystemTypeDB.Grafik) {
				// A fresh local on each iteration, so every button's listener captures its own
				// type name.
				string systemTypeStr = systemType.ToString();
				GameObject item=Instantiate(inventoryItem);
				item.transform.SetParent(lvlPanel1.transform.GetChild(0).GetChild(0),true);
				item.transform.GetComponent<RectTransform>().sizeDelta=new Vector2(lvlPanel1.GetComponent<RectTransform>().sizeDelta.x,inventoryItemHeight);
				item.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta=new Vector2(inventoryItemHeight,inventoryItemHeight);
				item.transform.GetChild(0).GetComponent<Image>().sprite=Pocket2.getResources.myInventoryTypeSprites[childCounter];
				// Title at y 64 and description at y 50, both at x = 128 + 22 = 150, set through
				// world position.
				item.transform.GetChild(1).GetComponent<RectTransform>().position=new Vector3(inventoryItemHeight+22,64,0f);
				// Localization keys are the enum name and the enum name plus "_desc".
				item.transform.GetChild(1).GetComponent<SunCubeStudio.Localization.UILocalization>().Key=systemTypeStr;
				item.transform.GetChild(2).GetComponent<RectTransform>().position=new Vector3(inventoryItemHeight+22,50,0f);
				item.transform.GetChild(2).GetComponent<SunCubeStudio.Localization.UILocalization>().Key=systemTypeStr+"_desc";
				item.GetComponent<InventarItemAttachedObjects>().systemType=systemTypeStr;
				item.GetComponent<Button>().onClick.AddListener(()=>{ SetPocketLevelTwo(systemTypeStr); });
				level1Items.Add(item);
                childCounter++;
			}
		}
		StartCoroutine(Reposition(1));
	}
	public void SetPocketLevelTwo(string currentType) {
		int childCounter=0;
		// Dedupes by sub-system: the first inventory-master prefab found for a sub-system, in
		// myInventoryItems order, stands for it and supplies its icon.
		List<string> ExistingSubTypes=new List<string>();
		ClearLevel2();
		ClearLevel3();
		List<GameObject> itemListSort=new List<GameObject>();
		foreach (GameObject item in Pocket2.getResources.myInventoryItems) {
			Manipulate manipulate=item.gameObject.GetComponent<Manipulate>();
			if (manipulate.system.ToString()==currentType && manipulate.isInventoryMaster && !ExistingSubTypes.Contains(manipulate.subSystem.ToString())) {
				itemListSort.Add(item);
				ExistingSubTypes.Add(manipulate.subSystem.ToString());
			}
		}
		// Higher inventorySortOrder comes first. OrderByDescending is stable, so ties keep their
		// myInventoryItems order.
		itemListSort=itemListSort.OrderByDescending(x=>x.GetComponent<Manipulate>().inventorySortOrder).ToList();
		foreach (GameObject item in itemListSort) {
			Manipulate manipulate=item.gameObject.GetComponent<Manipulate>();
				string subType=manipulate.subSystem.ToString();
				GameObject itemLvl2=Instantiate(inventoryItem);
				itemLvl2.transform.SetParent(lvlPanel2.transform.GetChild(0).GetChild(0),true);
				itemLvl2.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta=new Vector2(inventoryItemHeight,inventoryItemHeight);
				itemLvl2.transform.GetChild(0).GetComponent<Image>().sprite=manipulate.sprite;
				itemLvl2.transform.GetChild(1).GetComponent<RectTransform>().position=new Vector3(inventoryItemHeight+22,0,0f);
				itemLvl2.transform.GetChild(1).GetComponent<SunCubeStudio.Localization.UILocalization>().Key=subType;
				// Levels two and three hide the description, and their title sits at y 0.
				itemLvl2.transform.GetChild(2).gameObject.SetActive(false);
				itemLvl2.GetComponent<InventarItemAttachedObjects>().systemType=currentType;
				itemLvl2.GetComponent<InventarItemAttachedObjects>().systemSubType=subType;
				itemLvl2.GetComponent<Button>().onClick.AddListener(()=>{ SetPocketLevelThree(currentType,subType); });
				level2Items.Add(itemLvl2);
				childCounter++;
		}
		StartCoroutine(Reposition(2));
	}
	public void SetPocketLevelThree(string currentType, string currentSubType) {
		ClearLevel3();
		List<GameObject> itemListSort=new List<GameObject>();
		foreach (GameObject item in Pocket2.getResources.myInventoryItems) {
			Manipulate manipulate=item.gameObject.GetComponent<Manipulate>();
			// Unlike level two, this takes every matching prefab, not just masters, but leaves out
			// those marked isInvisible.
			if (manipulate.system.ToString()==currentType && currentSubType==manipulate.subSystem.ToString() && !manipulate.isInvisible) {
				itemListSort.Add(item);
			}
		}
		itemListSort=itemListSort.OrderByDescending(x=>x.GetComponent<Manipulate>().inventorySortOrder).ToList();
		foreach (GameObject item in itemListSort) {
			Manipulate manipulate=item.gameObject.GetComponent<Manipulate>();
				GameObject itemLvl3=Instantiate(inventoryItem);
				itemLvl3.transform.SetParent(lvlPanel3.transform.GetChild(0).GetChild(0),true);
				itemLvl3.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta=new Vector2(inventoryItemHeight,inventoryItemHeight);
				itemLvl3.transform.GetChild(0).GetComponent<Image>().sprite=manipulate.sprite;
				itemLvl3.transform.GetChild(1).GetComponent<RectTransform>().position=new Vector3(inventoryItemHeight+22,0,0f);
				// Localization is turned off so the title shows the literal systemSize text
				// instead of a key.
				itemLvl3.transform.GetChild(1).GetComponent<SunCubeStudio.Localization.UILocalization>().enabled=false;
				itemLvl3.transform.GetChild(1).GetComponent<Text>().text=manipulate.systemSize;
				itemLvl3.transform.GetChild(2).gameObject.SetActive(false);
				// Child 3 marks unavailable and child 4 marks replaced, and unavailable wins. Both
				// are only switched on here, so their default state comes from the inventoryItem
				// prefab.
				if (manipulate.unavailable) {itemLvl3.transform.GetChild(3).gameObject.SetActive(true);}
				else if (manipulate.replaced) {itemLvl3.transform.GetChild(4).gameObject.SetActive(true);}
				itemLvl3.GetComponent<InventarItemAttachedObjects>().attachedPrefab=item;
				itemLvl3.GetComponent<InventarItemAttachedObjects>().systemType=currentType;
				itemLvl3.GetComponent<InventarItemAttachedObjects>().systemSubType=currentSubType;
				// Spawns the prefab at (0, insertPointY, 0) with no rotation. insertPointY is read
				// when the button is clicked, not when it is built.
				itemLvl3.GetComponent<Button>().onClick.AddListener(()=>{Global.pocket2.CreateObject(item,new Vector3(0f,item.GetComponent<Manipulate>().insertPointY,0f),Quaternion.identity,false);});
				level3Items.Add(itemLvl3);
		}
		StartCoroutine(Reposition(3));
	}
	public void SetInsertItem(GameObject selectedGameObject) {
		Debug.Log("Insert: "+selectedGameObject.GetComponent<Manipulate>().systemTitle);
	}
	private void ClearLevel1() {
		foreach (GameObject item in level1Items) {
			// Unity's Destroy takes effect at the end of the frame, so old buttons linger in the
			// hierarchy until then.
			Destroy(item.gameObject);
		}
		level1Items.Clear();
	}
	private void ClearLevel2() {
		foreach (GameObject item in level2Items) {
			Destroy(item.gameObject);
		}
		level2Items.Clear();
	}
	private void ClearLevel3() {
		foreach (GameObject item in level3Items) {
			Destroy(item.gameObject);
		}
		level3Items.Clear();
	}
	/// <summary>
	/// Leaves level1Items empty, so the next ShowInventory rebuilds level one.
	/// </summary>
	public void ClearInventory() {
		ClearLevel1();
		ClearLevel2();
		ClearLevel3();
	}
	/// <summary>
	/// After 0.05 s sets the level's vertical position to 1, the top of a ScrollRect. Any lvl other
	/// than 1 to 3 does nothing.
	/// </summary>
	public IEnumerator Reposition(int lvl){
		yield return new WaitForSeconds(0.05f);
		if (lvl==1) {
			scrollLevel1.verticalNormalizedPosition = 1;
		}else if (lvl==2) {
			scrollLevel2.verticalNormalizedPosition = 1;
		}else if (lvl==3) {
			scrollLevel3.verticalNormalizedPosition = 1;
		}
	}
	
}
