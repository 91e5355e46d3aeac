/*
 * Edits the object held in Global.pocket2.selectedObject through its Manipulate component. It
 * covers the current highlight's material (color, image texture, tiling, offset, texture rotation
 * and emission), the glass shader, and accessory toggles for lamps, spots, shelves, brochures and
 * feet. It also sets monitor scale, mounting heights and variable element sizes, and runs a
 * quick-insert search that spawns item buttons. Single-object paths reach the material through
 * highlights[currentHighlight]; multi-selection paths go through Global.selectionManager and, for
 * images, the CropImage component. Panel openers call CloseAll first, then fill their widgets from
 * the object's state. Images come from a file dialog or a pasted URL, are fetched by LoadTexture,
 * applied at once and kept in myMaterial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using RendaVex;
using EfSystemDB;
using Pocket;
using PygmyMonkey.FileBrowser;

public class UI_Manipulate : MonoBehaviour
{
	/// <summary>
	/// Material built by LoadTexture around the last loaded image (shader Custom/RotateTexture,
	/// color uniColor). ApplySavedUserImage copies it into each material slot, or hands its texture
	/// to CropImage when several objects are selected.
	/// </summary>
	public Material myMaterial;

	/// <summary>
	/// Set by FileSelected before a file load starts; LoadTexture clears it when the image is
	/// rejected as too large or once it has been applied.
	/// </summary>
	[NonSerialized]
	public bool pleaseWaitForTexture;

	[NonSerialized]
	public bool showUploadPanel;

	public GameObject SearchContent;

	/// <summary>
	/// Mirrors the integer shader property _isRotat of the current highlight; RotTextureSlider
	/// truncates its value to an int.
	/// </summary>
	public Slider rotateSlider;

	/// <summary>
	/// The two tiling sliders feed mainTextureScale x and y, and the two offset sliders feed
	/// mainTextureOffset x and y, of the material returned by GetMaterial.
	/// </summary>
	public Slider tilingSliderX;

	public Slider tilingSliderY;

	public Slider offsetSliderX;

	public Slider offsetSliderY;

	/// <summary>
	/// Drives the _EmissionLM float; SetColorSelector makes it interactable only for isHL objects
	/// whose material has that property.
	/// </summary>
	public Slider illuminationSlider;

	public Button illuminationButton;

	public InputField webColorInput;

	/// <summary>
	/// Shows the 1-based position of currentHighlight among the object's highlights.
	/// </summary>
	public Text subObjectCountText;

	/// <summary>
	/// Bound to the _Illum slot of user-image materials on isHL objects.
	/// </summary>
	public Texture illuminationTexture;

	public InputField pasteURL;

	/// <summary>
	/// Taken from this GameObject in Awake; the multi-selection texture paths call CalculateImages
	/// on it, so the component must sit on the same object.
	/// </summary>
	private CropImage cropImage;

	/// <summary>
	/// Reflects whether the first highlight uses the "Transparent/Reflective Specular" shader;
	/// SwitchGlassShader reads it to pick glassMaterial or rgbMaterial.
	/// </summary>
	public Toggle glassToggle;

	public Material rgbMaterial;

	public Material glassMaterial;

	public GameObject moreOptions;

	/// <summary>
	/// Shown together with the color selector and hidden again by CloseAll.
	/// </summary>
	public GameObject nextElements;

	/// <summary>
	/// Neutral light grey written to the color picker and to material colors whenever a texture is
	/// applied, removed or copied, so the image shows with a uniform tint.
	/// </summary>
	private Color uniColor = new Color(0.82f, 0.82f, 0.82f, 1f);

	/// <summary>
	/// Variant buttons built by SetEdit; destroyed and cleared at the start of the next SetEdit so
	/// the list never accumulates.
	/// </summary>
	private List<GameObject> items = new List<GameObject>();

	/// <summary>
	/// Result buttons built by UpdateSearch, rebuilt from scratch on each query change.
	/// </summary>
	private List<GameObject> searchItems = new List<GameObject>();

	/// <summary>
	/// Preset materials addressed by index from LoadIncludedTextures.
	/// </summary>
	public List<Material> includedTextures = new List<Material>();

	private void Awake()
	{
		cropImage = gameObject.GetComponent<CropImage>();
	}

	/// <summary>
	/// Handles two shortcuts each frame: Return for quick insert and Ctrl+V for loading an image
	/// from the URL field.
	/// </summary>
	private void Update()
	{
		// Return is ignored while any input field is marked active, the info menu or the web color
		// field is open, or a message is on screen, so typing Enter elsewhere never opens quick
		// insert.
		if (Input.GetKeyDown(KeyCode.Return) && !Global.isInputFieldActive && !UIHandler.ui_infoMenu.activeSelf && !webColorInput.isActiveAndEnabled && !Global.ui_messages.isMessageActive)
		{
			// Clears the selection and hides every edit panel, the quick-insert panel included,
			// before quick insert's state is set.
			CloseAll(true);
			SetQuickInsert(!UIHandler.ui_quickInsert.activeSelf);
		}
		// Either Control key counts; nothing is loaded unless the URL field has focus.
		if (Input.GetKeyDown(KeyCode.V) && (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)))
		{
			if (pasteURL.isFocused)
			{
				if (pasteURL.text == "")
				{
					Debug.Log("URL empty... " + pasteURL.text);
					return;
				}
				Debug.Log("Load " + pasteURL.text);
				// link = true makes LoadTexture empty the URL field as soon as the load starts.
				StartCoroutine(LoadTexture(pasteURL.text, true));
				return;
			}
			Debug.Log("No Focus...");
		}
	}

	private void Paste(string url)
	{
		if (url == "")
		{
			Global.ui_menu_tools.UpdateConsole("CopyPaste URL is empty: " + url);
			return;
		}
		Global.ui_menu_tools.UpdateConsole("CopyPaste URL: " + url);
		StartCoroutine(LoadTexture(url, true));
	}

	/// <summary>
	/// Puts a preset material from includedTextures on the current highlight, or spreads its
	/// texture over the multi-selection. Only the upper bound is checked: with three presets, index
	/// 3 just logs and leaves everything unchanged, so callers pass 0 or more.
	/// </summary>
	public void LoadIncludedTextures(int index)
	{
		if (includedTextures.Count > index)
		{
			UIHandler.ui_colorPicker.CurrentColor = uniColor;
			if (Global.selectionManager.isMultipleEditing)
			{
				// The cast expects the preset's mainTexture to be a Texture2D; CropImage then
				// distributes it over the selected objects with the neutral tint.
				cropImage.CalculateImages((Texture2D)includedTextures[index].mainTexture, uniColor);
			}
			else
			{
				Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
				Renderer highlightRenderer = manipulate.highlights[manipulate.currentHighlight].GetComponent<Renderer>();
				if (highlightRenderer != null)
				{
					try
					{
						// Renderer.materials hands back an array, so each slot is replaced in the
						// array and the whole array is assigned back; every slot then refers to
						// the same preset material.
						Material[] materials = highlightRenderer.materials;
						for (int i = 0; i < materials.Count(); i++)
						{
							materials[i] = includedTextures[index];
						}
						highlightRenderer.materials = materials;
					}
					catch
					{
						Debug.Log("Material apply error");
					}
				}
			}
			// Only the UI widgets return to defaults (offset 0, tiling 1, glass off); material
			// values are not touched here.
			ResetAllSliders();
			return;
		}
		Debug.Log("Material index not aviable");
	}

	/// <summary>
	/// Writes direction into _isRotat on every material of the current highlight and moves the
	/// rotate slider to match. Nothing happens during multi-editing, for the Pflanzen subsystem,
	/// for objects without highlights, or when the first material lacks _isRotat; exceptions inside
	/// are swallowed.
	/// </summary>
	public void RotTexture(int direction)
	{
		if (!Global.selectionManager.isMultipleEditing)
		{
			Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
			if (manipulate.subSystem != SystemSubTypeDB.Pflanzen)
			{
				Renderer highlightRenderer = manipulate.highlights.Count > 0 ? manipulate.highlights[manipulate.currentHighlight].GetComponent<Renderer>() : null;
				if (manipulate.highlights.Count > 0 && highlightRenderer.material.HasProperty("_isRotat"))
				{
					try
					{
						if (highlightRenderer != null)
						{
							Material[] materials = highlightRenderer.materials;
							foreach (Material material in materials)
							{
								material.SetInt("_isRotat", direction);
							}
						}
						rotateSlider.value = direction;
					}
					catch
					{
					}
				}
			}
		}
	}

	/// <summary>
	/// Same effect as RotTexture, but the direction comes from the slider and the slider is not
	/// written back. The float is truncated, e.g. a value of 2.7 becomes direction 2.
	/// </summary>
	public void RotTextureSlider()
	{
		if (!Global.selectionManager.isMultipleEditing)
		{
			int direction = 0;
			try
			{
				direction = (int)rotateSlider.value;
			}
			catch
			{
			}
			Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
			if (manipulate.subSystem != SystemSubTypeDB.Pflanzen)
			{
				Renderer highlightRenderer = manipulate.highlights.Count > 0 ? manipulate.highlights[manipulate.currentHighlight].GetComponent<Renderer>() : null;
				if (manipulate.highlights.Count > 0 && highlightRenderer.material.HasProperty("_isRotat"))
				{
					try
					{
						if (highlightRenderer != null)
						{
							Material[] materials = highlightRenderer.materials;
							foreach (Material material in materials)
							{
								material.SetInt("_isRotat", direction);
							}
						}
					}
					catch
					{
					}
				}
			}
		}
	}

	/// <summary>
	/// Restores _EmissionLM to 0.2, the same starting level ApplySavedUserImage gives illuminated
	/// objects, and moves the slider to match.
	/// </summary>
	public void ResetHL()
	{
		if (Global.pocket2.selectedObject != null)
		{
			GetMaterial().SetFloat("_EmissionLM", 0.2f);
			illuminationSlider.value = 0.2f;
		}
	}

	public void UpdateHL()
	{
		if (Global.pocket2.selectedObject != null)
		{
			GetMaterial().SetFloat("_EmissionLM", illuminationSlider.value);
		}
	}

	/// <summary>
	/// Only x is zeroed; the y offset is kept by rebuilding the vector from the current value.
	/// </summary>
	public void ResetOffsetX()
	{
		if (Global.pocket2.selectedObject != null)
		{
			Material material = GetMaterial();
			material.mainTextureOffset = new Vector2(0f, material.mainTextureOffset.y);
			offsetSliderX.value = 0f;
		}
	}

	/// <summary>
	/// Holding either Shift key halves the value written to the material while the slider keeps its
	/// own: a slider at 0.6 gives an x offset of 0.3.
	/// </summary>
	public void UpdateOffsetX()
	{
		if (Global.pocket2.selectedObject != null)
		{
			Material material = GetMaterial();
			if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift))
			{
				material.mainTextureOffset = new Vector2(offsetSliderX.value * 0.5f, material.mainTextureOffset.y);
			}
			else
			{
				material.mainTextureOffset = new Vector2(offsetSliderX.value, material.mainTextureOffset.y);
			}
		}
	}

	/// <summary>
	/// Mirror of ResetOffsetX for the y axis.
	/// </summary>
	public void ResetOffsetY()
	{
		if (Global.pocket2.selectedObject != null)
		{
			Material material = GetMaterial();
			material.mainTextureOffset = new Vector2(material.mainTextureOffset.x, 0f);
			offsetSliderY.value = 0f;
		}
	}

	/// <summary>
	/// Mirror of UpdateOffsetX for y, with the same Shift halving.
	/// </summary>
	public void UpdateOffsetY()
	{
		if (Global.pocket2.selectedObject != null)
		{
			Material material = GetMaterial();
			if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift))
			{
				material.mainTextureOffset = new Vector2(material.mainTextureOffset.x, offsetSliderY.value * 0.5f);
			}
			else
			{
				material.mainTextureOffset = new Vector2(material.mainTextureOffset.x, offsetSliderY.value);
			}
		}
	}

	/// <summary>
	/// Despite the name this flips between the two unit scales based on the sign of the current x
	/// tiling: 2.5 becomes -1 (mirrored), while -0.5 or 0 becomes 1. The slider follows the new
	/// value.
	/// </summary>
	public void ResetTilingX()
	{
		if (Global.pocket2.selectedObject != null)
		{
			Material material = GetMaterial();
			if (material.mainTextureScale.x <= 0f)
			{
				material.mainTextureScale = new Vector2(1f, material.mainTextureScale.y);
				tilingSliderX.value = 1f;
			}
			else
			{
				material.mainTextureScale = new Vector2(-1f, material.mainTextureScale.y);
				tilingSliderX.value = -1f;
			}
		}
	}

	/// <summary>
	/// Always sets x tiling to -1, mirroring the texture horizontally, whatever the current value.
	/// </summary>
	public void MirrorTilingX()
	{
		if (Global.pocket2.selectedObject != null)
		{
			Material material = GetMaterial();
			material.mainTextureScale = new Vector2(-1f, material.mainTextureScale.y);
			tilingSliderX.value = -1f;
		}
	}

	/// <summary>
	/// Shift halves the written scale as in UpdateOffsetX: slider 3 gives tiling 1.5.
	/// </summary>
	public void UpdateTilingX()
	{
		if (Global.pocket2.selectedObject != null)
		{
			Material material = GetMaterial();
			if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift))
			{
				material.mainTextureScale = new Vector2(tilingSliderX.value * 0.5f, material.mainTextureScale.y);
			}
			else
			{
				material.mainTextureScale = new Vector2(tilingSliderX.value, material.mainTextureScale.y);
			}
		}
	}

	/// <summary>
	/// Same sign flip as ResetTilingX on the y axis: a positive y tiling becomes -1, zero or
	/// negative becomes 1.
	/// </summary>
	public void ResetTilingY()
	{
		if (Global.pocket2.selectedObject != null)
		{
			Material material = GetMaterial();
			if (material.mainTextureScale.y <= 0f)
			{
				material.mainTextureScale = new Vector2(material.mainTextureScale.x, 1f);
				tilingSliderY.value = 1f;
			}
			else
			{
				material.mainTextureScale = new Vector2(material.mainTextureScale.x, -1f);
				tilingSliderY.value = -1f;
			}
		}
	}

	/// <summary>
	/// Always sets y tiling to -1.
	/// </summary>
	public void MirrorTilingY()
	{
		if (Global.pocket2.selectedObject != null)
		{
			Material material = GetMaterial();
			material.mainTextureScale = new Vector2(material.mainTextureScale.x, -1f);
			tilingSliderY.value = -1f;
		}
	}

	/// <summary>
	/// Shift halves the y tiling written to the material.
	/// </summary>
	public void UpdateTilingY()
	{
		if (Global.pocket2.selectedObject != null)
		{
			Material material = GetMaterial();
			if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift))
			{
				material.mainTextureScale = new Vector2(material.mainTextureScale.x, tilingSliderY.value * 0.5f);
			}
			else
			{
				material.mainTextureScale = new Vector2(material.mainTextureScale.x, tilingSliderY.value);
			}
		}
	}

	/// <summary>
	/// Returns the material of the current highlight through Renderer.material, which Unity gives
	/// as a per-renderer instance. Edits made through it therefore stay on this object. The
	/// selected object must carry Manipulate, a valid currentHighlight index and a Renderer on that
	/// highlight.
	/// </summary>
	private Material GetMaterial()
	{
		Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
		return manipulate.highlights[manipulate.currentHighlight].GetComponent<Renderer>().material;
	}

	/// <summary>
	/// Shows or hides the quick-insert panel after dropping the key tip, the object highlight and
	/// the header texts. Global.isInputFieldActive follows the panel so other keyboard handlers,
	/// such as the Return check in Update, stay quiet while the search box is in use.
	/// </summary>
	public void SetQuickInsert(bool active)
	{
		Global.SetKeyTip(false);
		Global.pocket2.HighlightObject(false);
		Global.ui_manipulate.ClearItemText();
		UIHandler.ui_quickInsert.SetActive(active);
		if (active)
		{
			// Focuses the search box so typing can start without a click.
			UIHandler.ui_quickSearchBox.ActivateInputField();
		}
		Global.isInputFieldActive = active;
	}

	/// <summary>
	/// Rebuilds the quick-insert result list for the text in the search box. The match is a
	/// case-insensitive substring test against title, size, system name and subsystem name. An
	/// empty query matches every visible item, because Contains("") is true.
	/// </summary>
	public void UpdateSearch()
	{
		foreach (GameObject searchItem in searchItems)
		{
			// Destroy only takes effect at frame end, but the list is cleared at once so the count
			// below reflects the new results only.
			Destroy(searchItem);
		}
		searchItems.Clear();
		string query = UIHandler.ui_quickSearchBox.text;
		foreach (GameObject item in Pocket2.getResources.myInventoryItems)
		{
			Manipulate g = item.GetComponent<Manipulate>();
			var tempGO = item;
			if (g.systemTitle.ToLower().Contains(query.ToLower()) || g.systemSize.ToLower().Contains(query.ToLower()) || g.system.ToString().ToLower().Contains(query.ToLower()) || g.subSystem.ToString().ToLower().Contains(query.ToLower()))
			{
				// Items flagged isInvisible never appear in search results even when they match.
				if (!g.isInvisible)
				{
					GameObject gameObject = Instantiate(UIHandler.ui_editItem);
					gameObject.transform.SetParent(SearchContent.transform, worldPositionStays: false);
					gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text = g.system.ToString() + "  |  " + g.subSystem.ToString() + "  |  " + g.systemSize;
					// Listeners run in the order added: the item is spawned at the world origin
					// with no rotation first, then all panels close while the new selection is
					// kept.
					gameObject.GetComponent<Button>().onClick.AddListener(() =>
					{
						Global.pocket2.CreateObject(tempGO, Vector3.zero, Quaternion.identity, false);
					});
					gameObject.GetComponent<Button>().onClick.AddListener(() =>
					{
						Global.ui_manipulate.CloseAll(resetActiveObject: false);
					});
					searchItems.Add(gameObject);
				}
			}
		}
		// Each result row is 40 units high, so 5 matches size the scroll content to 200.
		SearchContent.transform.parent.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, searchItems.Count * 40);
	}

	public void OpenLinkDatasheet()
	{
		// An empty datasheet string shows the no-datasheet message instead of opening a browser.
		string link = Global.pocket2.selectedObject.GetComponent<Manipulate>().datenblatt;
		if (link != "")
		{
			Application.OpenURL(link);
		}
		else
		{
			Global.ui_messages.ShowMessage(UIHandler.ui_message_noDatasheetAviable, false);
		}
	}

	public void OpenLinkImageEditorOnline(string link)
	{
		Application.OpenURL(link);
	}

	/// <summary>
	/// firstChild picks which panel under this transform holds the brightness slider at child 1 →
	/// child 1. SetMiscSpots syncs the one under child 6 and SetDuoItemSpot the one under child 7.
	/// The slider value is stored on the object and written to every spot's Light intensity.
	/// </summary>
	public void BrightnessObjectSpot(int firstChild)
	{
		Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
		Slider slider = transform.GetChild(firstChild).GetChild(1).GetChild(1).gameObject.GetComponent<Slider>();
		manipulate.brightness = slider.value;
		for (int i = 0; i < manipulate.Spots.Count; i++)
		{
			manipulate.Spots[i].GetComponent<Light>().intensity = slider.value;
		}
	}

	/// <summary>
	/// The duo panel is shown only for objects with a lamp group. Each refresh runs with change =
	/// false, which only syncs button sprites and visibility. Buttons in ui_duo: child 0 lamp
	/// group, 1 spots, 2 shelves, 3 onward feet, 8 brochures.
	/// </summary>
	public void SetDuoMenu()
	{
		if (Global.pocket2.selectedObject != null && Global.pocket2.selectedObject.GetComponent<Manipulate>().Lampengruppe != null)
		{
			UIHandler.ui_duo.SetActive(true);
			SetDuoItemLamps(false);
			SetDuoItemSpot(false);
			SetDuoItemShelf(false);
			SetDuoItemBrochure(false);
			SetDuoItemFeetsStart();
		}
		else
		{
			UIHandler.ui_duo.SetActive(false);
		}
	}

	/// <summary>
	/// Feet buttons live at ui_duo children 3 + i. With two feet, children 3 and 4 are shown with
	/// an active or standard sprite; slots past Feets.Count are left as they were. Without feet,
	/// children 3 to 6 are reset to the standard sprite and hidden.
	/// </summary>
	private void SetDuoItemFeetsStart()
	{
		Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
		if (manipulate.Feets.Count > 0)
		{
			for (int i = 0; i < manipulate.Feets.Count; i++)
			{
				int index = i + 3;
				UIHandler.ui_duo.transform.GetChild(index).gameObject.SetActive(true);
				if (manipulate.Feets[i].activeSelf)
				{
					UIHandler.ui_duo.transform.GetChild(index).GetComponent<Image>().sprite = UIHandler.activeButtonSprite;
				}
				else
				{
					UIHandler.ui_duo.transform.GetChild(index).GetComponent<Image>().sprite = UIHandler.standardButtonSprite;
				}
			}
			return;
		}
		for (int j = 0; j < 4; j++)
		{
			UIHandler.ui_duo.transform.GetChild(j + 3).GetComponent<Image>().sprite = UIHandler.standardButtonSprite;
			UIHandler.ui_duo.transform.GetChild(j + 3).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Toggles one foot and repaints its button at child feet + 3; feet = 1 toggles Feets[1] and
	/// repaints child 4.
	/// </summary>
	public void SetDuoItemFeets(int feet)
	{
		int index = feet + 3;
		Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
		if (manipulate.Feets.Count > 0)
		{
			manipulate.Feets[feet].SetActive(!manipulate.Feets[feet].activeSelf);
			if (manipulate.Feets[feet].activeSelf)
			{
				UIHandler.ui_duo.transform.GetChild(index).GetComponent<Image>().sprite = UIHandler.activeButtonSprite;
			}
			else
			{
				UIHandler.ui_duo.transform.GetChild(index).GetComponent<Image>().sprite = UIHandler.standardButtonSprite;
			}
		}
		else
		{
			for (int i = 0; i < manipulate.Feets.Count; i++)
			{
				UIHandler.ui_duo.transform.GetChild(i + 3).gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// change = true toggles the brochure group before the button is repainted; change = false only
	/// repaints. Objects without Prospekte get the button at child 8 hidden.
	/// </summary>
	public void SetDuoItemBrochure(bool change)
	{
		Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
		if (manipulate.Prospekte != null)
		{
			UIHandler.ui_duo.transform.GetChild(8).gameObject.SetActive(true);
			if (change)
			{
				manipulate.Prospekte.SetActive(!manipulate.Prospekte.activeSelf);
			}
			if (manipulate.Prospekte.activeSelf)
			{
				UIHandler.ui_duo.transform.GetChild(8).GetComponent<Image>().sprite = UIHandler.activeButtonSprite;
			}
			else
			{
				UIHandler.ui_duo.transform.GetChild(8).GetComponent<Image>().sprite = UIHandler.standardButtonSprite;
			}
		}
		else
		{
			UIHandler.ui_duo.transform.GetChild(8).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Same pattern as the brochure button, for the shelf group and the button at child 2.
	/// </summary>
	public void SetDuoItemShelf(bool change)
	{
		Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
		if (manipulate.Tablare != null)
		{
			UIHandler.ui_duo.transform.GetChild(2).gameObject.SetActive(true);
			if (change)
			{
				manipulate.Tablare.SetActive(!manipulate.Tablare.activeSelf);
			}
			if (manipulate.Tablare.activeSelf)
			{
				UIHandler.ui_duo.transform.GetChild(2).GetComponent<Image>().sprite = UIHandler.activeButtonSprite;
			}
			else
			{
				UIHandler.ui_duo.transform.GetChild(2).GetComponent<Image>().sprite = UIHandler.standardButtonSprite;
			}
		}
		else
		{
			UIHandler.ui_duo.transform.GetChild(2).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Cycles the two brochures at Prospekte children 1 and 2 through none → first → both → none.
	/// If only the second is on, a press turns the first on as well, and the next press clears
	/// both. Child 0 is not touched.
	/// </summary>
	public void AddBrochure()
	{
		Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
		if (manipulate.Prospekte != null)
		{
			GameObject firstBrochure = manipulate.Prospekte.transform.GetChild(1).gameObject;
			GameObject secondBrochure = manipulate.Prospekte.transform.GetChild(2).gameObject;
			if (firstBrochure.activeSelf)
			{
				if (secondBrochure.activeSelf)
				{
					firstBrochure.SetActive(false);
					secondBrochure.SetActive(false);
				}
				else
				{
					secondBrochure.SetActive(true);
				}
			}
			else
			{
				firstBrochure.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Same three-step cycle as AddBrochure for the shelves at Tablare children 1 and 2.
	/// </summary>
	public void AddShelf()
	{
		Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
		if (manipulate.Tablare != null)
		{
			GameObject firstShelf = manipulate.Tablare.transform.GetChild(1).gameObject;
			GameObject secondShelf = manipulate.Tablare.transform.GetChild(2).gameObject;
			if (firstShelf.activeSelf)
			{
				if (secondShelf.activeSelf)
				{
					firstShelf.SetActive(false);
					secondShelf.SetActive(false);
				}
				else
				{
					secondShelf.SetActive(true);
				}
			}
			else
			{
				firstShelf.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Copies the first spot's intensity into the slider under child 7 before any toggle. The
	/// manipulate.spots flag, not the spots' own active state, decides the button sprite. Does
	/// nothing for objects without spots.
	/// </summary>
	public void SetDuoItemSpot(bool change)
	{
		Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
		if (manipulate.Spots.Count > 0)
		{
			transform.GetChild(7).GetChild(1).GetChild(1).gameObject.GetComponent<Slider>().value = manipulate.Spots[0].GetComponent<Light>().intensity;
			if (change)
			{
				manipulate.spots = !manipulate.spots;
				for (int i = 0; i < manipulate.Spots.Count; i++)
				{
					manipulate.Spots[i].SetActive(manipulate.spots);
				}
			}
			if (manipulate.spots)
			{
				UIHandler.ui_duo.transform.GetChild(1).GetComponent<Image>().sprite = UIHandler.activeButtonSprite;
				// Switching spots on while the lamp group is hidden also switches the lamp group
				// on.
				if (Global.pocket2.selectedObject != null && manipulate.Lampengruppe != null && !manipulate.Lampengruppe.activeSelf)
				{
					SetDuoItemLamps(true);
				}
			}
			else
			{
				UIHandler.ui_duo.transform.GetChild(1).GetComponent<Image>().sprite = UIHandler.standardButtonSprite;
			}
		}
	}

	/// <summary>
	/// change = true toggles the lamp group; the button at ui_duo child 0 then shows its active
	/// state.
	/// </summary>
	public void SetDuoItemLamps(bool change)
	{
		Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
		if (Global.pocket2.selectedObject != null && manipulate.Lampengruppe != null)
		{
			if (change)
			{
				manipulate.Lampengruppe.SetActive(!manipulate.Lampengruppe.activeSelf);
			}
			if (manipulate.Lampengruppe.activeSelf)
			{
				UIHandler.ui_duo.transform.GetChild(0).GetComponent<Image>().sprite = UIHandler.activeButtonSprite;
			}
			else
			{
				UIHandler.ui_duo.transform.GetChild(0).GetComponent<Image>().sprite = UIHandler.standardButtonSprite;
			}
		}
	}

	/// <summary>
	/// The misc panel is shown only for objects with lamps; its child 0 button stands for lamps and
	/// child 1 for spots, both refreshed without toggling.
	/// </summary>
	public void SetMiscMenu()
	{
		if (Global.pocket2.selectedObject != null && Global.pocket2.selectedObject.GetComponent<Manipulate>().Lampen.Count > 0)
		{
			UIHandler.ui_misc.SetActive(true);
			SetMiscLamps(false);
			SetMiscSpots(false);
		}
		else
		{
			UIHandler.ui_misc.SetActive(false);
		}
	}

	/// <summary>
	/// manipulate.lamps is the single on/off state: a toggle flips it and sets every lamp to it,
	/// and the button sprite follows the flag. Without lamps the whole misc panel is hidden.
	/// </summary>
	public void SetMiscLamps(bool change)
	{
		Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
		if (manipulate.Lampen.Count > 0)
		{
			if (change)
			{
				manipulate.lamps = !manipulate.lamps;
				for (int i = 0; i < manipulate.Lampen.Count; i++)
				{
					manipulate.Lampen[i].SetActive(manipulate.lamps);
				}
			}
			if (manipulate.lamps)
			{
				UIHandler.ui_misc.transform.GetChild(0).GetComponent<Image>().sprite = UIHandler.activeButtonSprite;
			}
			else
			{
				UIHandler.ui_misc.transform.GetChild(0).GetComponent<Image>().sprite = UIHandler.standardButtonSprite;
			}
		}
		else
		{
			UIHandler.ui_misc.SetActive(false);
		}
	}

	/// <summary>
	/// Syncs the slider under child 6 with the first spot's intensity, then toggles the spots as
	/// SetDuoItemSpot does. Without spots the misc panel is hidden.
	/// </summary>
	public void SetMiscSpots(bool change)
	{
		Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
		if (manipulate.Spots.Count > 0)
		{
			transform.GetChild(6).GetChild(1).GetChild(1).gameObject.GetComponent<Slider>().value = manipulate.Spots[0].GetComponent<Light>().intensity;
			if (change)
			{
				manipulate.spots = !manipulate.spots;
				for (int i = 0; i < manipulate.Spots.Count; i++)
				{
					manipulate.Spots[i].SetActive(manipulate.spots);
				}
			}
			if (manipulate.spots)
			{
				UIHandler.ui_misc.transform.GetChild(1).GetComponent<Image>().sprite = UIHandler.activeButtonSprite;
				// When spots are on and the first lamp is inactive, the lamps are toggled through
				// SetMiscLamps.
				if (Global.pocket2.selectedObject != null && manipulate.Lampen.Count > 0 && !manipulate.Lampen[0].activeSelf)
				{
					SetMiscLamps(true);
				}
			}
			else
			{
				UIHandler.ui_misc.transform.GetChild(1).GetComponent<Image>().sprite = UIHandler.standardButtonSprite;
			}
		}
		else
		{
			UIHandler.ui_misc.SetActive(false);
		}
	}

	public void SetScreenSizeMenu()
	{
		if (Global.pocket2.selectedObject != null && Global.pocket2.selectedObject.GetComponent<Manipulate>().Monitor != null)
		{
			UIHandler.ui_screenSize.SetActive(true);
			Transform holder = UIHandler.ui_screenSize.transform;
			GetMonitorObjects(holder);
		}
		else
		{
			UIHandler.ui_screenSize.SetActive(false);
		}
	}

	/// <summary>
	/// Scales the monitor uniformly and re-marks the size buttons. During the tutorial, step 47
	/// advances to 48.
	/// </summary>
	public void SetScreenSize(float size)
	{
		if (Global.pocket2.selectedObject.GetComponent<Manipulate>().Monitor.gameObject != null)
		{
			Global.pocket2.selectedObject.GetComponent<Manipulate>().Monitor.gameObject.transform.localScale = new Vector3(size, size, size);
			Transform holder = UIHandler.ui_screenSize.transform;
			GetMonitorObjects(holder);
			if (Global.isTutorial && Global.tutorialStep == 47)
			{
				Global.ui_menu_tutorial.GotoStep(48);
			}
		}
	}

	/// <summary>
	/// Marks the size button whose GameObject name equals the monitor's x scale rounded to one
	/// decimal. A scale of 0.8 matches a button named "0.8". ToString follows the current culture's
	/// decimal separator, so button names must use the same format.
	/// </summary>
	private void GetMonitorObjects(Transform holder)
	{
		if (Global.pocket2.selectedObject.GetComponent<Manipulate>().Monitor != null)
		{
			UIHandler.ui_screenSize.SetActive(true);
			float screenSize = (float)Math.Round(Global.pocket2.selectedObject.GetComponent<Manipulate>().Monitor.transform.localScale.x, 1);
			foreach (Transform item in holder)
			{
				Transform current = item;
				if (current.gameObject.name == screenSize.ToString())
				{
					current.gameObject.GetComponent<Image>().sprite = UIHandler.activeButtonSprite;
				}
				else
				{
					current.gameObject.GetComponent<Image>().sprite = UIHandler.standardButtonSprite;
				}
			}
		}
		else
		{
			UIHandler.ui_screenSize.SetActive(false);
		}
	}

	/// <summary>
	/// Opens the AV height panel only when both an active and a selected object exist. The height
	/// buttons sit four levels down, under the panel's first child chain.
	/// </summary>
	public void SetAVHeightMenu()
	{
		CloseAll(resetActiveObject: false);
		if (Global.pocket2.activeObject != null && Global.pocket2.selectedObject != null)
		{
			UIHandler.ui_heightAV.SetActive(true);
			UIHandler.ui_heightAVTitle.text = Global.pocket2.selectedObject.GetComponent<Manipulate>().systemTitle;
			Transform holder = UIHandler.ui_heightAV.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0);
			GetChilds(holder);
		}
		else
		{
			UIHandler.ui_heightAV.SetActive(false);
		}
	}

	/// <summary>
	/// Fills the exhibit fields from the object's stored strings: length, graphic width and graphic
	/// height.
	/// </summary>
	public void SetExponatEditMenu()
	{
		CloseAll(resetActiveObject: false);
		if (Global.pocket2.activeObject != null && Global.pocket2.selectedObject != null)
		{
			UIHandler.ui_exponatEdit.SetActive(true);
			Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
			UIHandler.ui_exponatEditTitle.text = manipulate.systemTitle;
			UIHandler.ui_exponatEditL.text = manipulate.systemLength;
			UIHandler.ui_exponatEditB.text = manipulate.systemGraphicDimensionW;
			UIHandler.ui_exponatEditH.text = manipulate.systemGraphicDimensionH;
		}
		else
		{
			UIHandler.ui_exponatEdit.SetActive(false);
		}
	}

	/// <summary>
	/// Reads both size fields as integers; text that fails to parse becomes 0. Both sizes must be
	/// at least 62, otherwise nothing changes. Each is rounded down to a multiple of 62 and written
	/// back to its field: 200 has a remainder of 14 and becomes 186. The sizes are stored as
	/// numbers and as strings before Pocket2 resizes the element.
	/// </summary>
	public void ApplyVariableSizeButtonPressed()
	{
		if (Global.pocket2.selectedObject != null)
		{
			Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
			int sizeX = 0;
			int sizeY = 0;
			int.TryParse(UIHandler.ui_varSizeEditX.text, out sizeX);
			int.TryParse(UIHandler.ui_varSizeEditY.text, out sizeY);
			if (sizeX > 61 && sizeY > 61)
			{
				if (sizeX % 62 != 0)
				{
					Debug.Log("Rest X Teilbar: " + sizeX % 62);
					sizeX -= sizeX % 62;
					UIHandler.ui_varSizeEditX.text = sizeX.ToString();
				}
				if (sizeY % 62 != 0)
				{
					Debug.Log("Rest Y Teilbar: " + sizeY % 62);
					sizeY -= sizeY % 62;
					UIHandler.ui_varSizeEditY.text = sizeY.ToString();
				}
				manipulate.sizeX = sizeX;
				manipulate.sizeY = sizeY;
				manipulate.systemGraphicDimensionW = sizeX.ToString();
				manipulate.systemGraphicDimensionH = sizeY.ToString();
				Global.pocket2.SetVariableElementSize(Global.pocket2.selectedObject, manipulate);
			}
		}
		else
		{
			UIHandler.ui_colorSelector.SetActive(false);
		}
	}

	/// <summary>
	/// Hands the raw field texts to ApplyLBH as an existing, non-glass, non-showcase exhibit;
	/// without a selection the panel just closes.
	/// </summary>
	public void ApplyExponatButtonPressed()
	{
		if (Global.pocket2.selectedObject != null)
		{
			Global.exponat.ApplyLBH(UIHandler.ui_exponatEditL.text, UIHandler.ui_exponatEditB.text, UIHandler.ui_exponatEditH.text, existing: true, glass: false, showcase: false);
		}
		else
		{
			UIHandler.ui_exponatEdit.SetActive(false);
		}
	}

	/// <summary>
	/// Same as ApplyExponatButtonPressed except the showcase flag is true.
	/// </summary>
	public void ApplyShowcaseButtonPressed()
	{
		if (Global.pocket2.selectedObject != null)
		{
			Global.exponat.ApplyLBH(UIHandler.ui_exponatEditL.text, UIHandler.ui_exponatEditB.text, UIHandler.ui_exponatEditH.text, existing: true, glass: false, showcase: true);
		}
		else
		{
			UIHandler.ui_exponatEdit.SetActive(false);
		}
	}

	/// <summary>
	/// Screen counterpart of SetAVHeightMenu, with its own panel and title.
	/// </summary>
	public void SetScreenHeightMenu()
	{
		CloseAll(resetActiveObject: false);
		if (Global.pocket2.activeObject != null && Global.pocket2.selectedObject != null)
		{
			UIHandler.ui_heightScreen.SetActive(true);
			UIHandler.ui_heightScreenTitle.text = Global.pocket2.selectedObject.GetComponent<Manipulate>().systemTitle;
			Transform holder = UIHandler.ui_heightScreen.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0);
			GetChilds(holder);
		}
		else
		{
			UIHandler.ui_heightScreen.SetActive(false);
		}
	}

	/// <summary>
	/// h is in millimetres and becomes metres on the y axis with x and z unchanged: 1200 puts the
	/// object at y = 1.2. The AV panel's buttons are then re-marked. During the tutorial, step 45
	/// advances to 46.
	/// </summary>
	public void SetNewHeight(float h)
	{
		Global.pocket2.selectedObject.transform.position = new Vector3(Global.pocket2.selectedObject.transform.position.x, h * 0.001f, Global.pocket2.selectedObject.transform.position.z);
		Transform holder = UIHandler.ui_heightAV.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0);
		GetChilds(holder);
		if (Global.isTutorial && Global.tutorialStep == 45)
		{
			Global.ui_menu_tutorial.GotoStep(46);
		}
	}

	/// <summary>
	/// Same height change as SetNewHeight, but re-marks the buttons of the screen height panel and
	/// has no tutorial step.
	/// </summary>
	public void SetNewHeightScreen(float h)
	{
		Global.pocket2.selectedObject.transform.position = new Vector3(Global.pocket2.selectedObject.transform.position.x, h * 0.001f, Global.pocket2.selectedObject.transform.position.z);
		Transform holder = UIHandler.ui_heightScreen.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0);
		GetChilds(holder);
	}

	/// <summary>
	/// A height button is active when its name equals the object's y in millimetres rounded to one
	/// decimal: y = 1.2 gives "1200". Other buttons get the edit-style standard sprite.
	/// </summary>
	private void GetChilds(Transform holder)
	{
		foreach (Transform item in holder)
		{
			Transform current = item;
			if (current.gameObject.name == Math.Round(Global.pocket2.selectedObject.transform.position.y * 1000f, 1).ToString())
			{
				current.gameObject.GetComponent<Image>().sprite = UIHandler.activeButtonSprite;
			}
			else
			{
				current.gameObject.GetComponent<Image>().sprite = UIHandler.standardButtonSpriteEdit;
			}
		}
	}

	/// <summary>
	/// Opens the variant list: one button per inventory item sharing the selected object's system
	/// and subsystem. Each button is labelled with its size, and the current title is marked
	/// active. Clicking replaces the selected object with that item. Exhibits and graphics go to
	/// the exhibit editor instead.
	/// </summary>
	public void SetEdit()
	{
		CloseAll(resetActiveObject: false);
		if (Global.pocket2.selectedObject != null)
		{
			foreach (GameObject item in items)
			{
				Destroy(item);
			}
			items.Clear();
			UIHandler.ui_edit.SetActive(true);
			Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
			Transform parent = UIHandler.ui_edit.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0);
			UIHandler.ui_editTitle.text = manipulate.systemTitle;
			if (manipulate.system == SystemTypeDB.Exponat || manipulate.system == SystemTypeDB.Grafik)
			{
				// SetExponatEditMenu starts with CloseAll, which hides the edit panel shown just
				// above.
				SetExponatEditMenu();
				return;
			}
			if (manipulate.system == SystemTypeDB.Deko && manipulate.subSystem == SystemSubTypeDB.Media)
			{
				SetScreenSizeMenu();
			}
			if (manipulate.Lampen.Count > 0)
			{
				SetMiscMenu();
			}
			if (manipulate.Lampengruppe != null)
			{
				SetDuoMenu();
			}
			foreach (GameObject item in Pocket2.getResources.myInventoryItems)
			{
				Manipulate g = item.GetComponent<Manipulate>();
				if (g.system == manipulate.system && g.subSystem == manipulate.subSystem)
				{
					GameObject current = Instantiate(UIHandler.ui_editItem);
					// Assigning parent keeps the world position; UpdateSearch uses SetParent with
					// worldPositionStays false instead.
					current.transform.parent = parent;
					if (manipulate.systemTitle == g.systemTitle)
					{
						current.GetComponent<Image>().sprite = UIHandler.activeButtonSprite;
					}
					current.transform.GetChild(0).gameObject.GetComponent<Text>().text = g.systemSize;
					// The foreach variable is fresh per iteration in C#, so each button replaces
					// with its own item.
					current.GetComponent<Button>().onClick.AddListener(() =>
					{
						Global.pocket2.ReplaceObject(Global.pocket2.selectedObject, item);
					});
					items.Add(current);
				}
			}
			// 40 units per variant row, matching UpdateSearch.
			parent.parent.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, items.Count * 40);
		}
		else
		{
			Debug.Log("No Object Selected");
			UIHandler.ui_edit.SetActive(false);
		}
	}

	/// <summary>
	/// Opens the color panel and any accessory menus the object supports. The glass toggle is read
	/// from the first highlight's shader name. Variable-size fields appear only for variableSize
	/// objects. A second pass then loads the picker and sliders from the current highlight's
	/// material.
	/// </summary>
	public void SetColorSelector()
	{
		CloseAll(resetActiveObject: false);
		if (Global.pocket2.selectedObject != null)
		{
			UIHandler.ui_colorSelector.SetActive(true);
			nextElements.SetActive(true);
			Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
			UIHandler.ui_colorTitle.text = manipulate.systemTitle;
			if (manipulate.system == SystemTypeDB.Deko && manipulate.subSystem == SystemSubTypeDB.Media)
			{
				SetScreenSizeMenu();
			}
			if (manipulate.Lampen.Count > 0)
			{
				SetMiscMenu();
			}
			if (manipulate.Lampengruppe != null)
			{
				SetDuoMenu();
			}
			if (Global.pocket2.selectedObject.GetComponent<Manipulate>().highlights.Count() > 0)
			{
				if (Global.pocket2.selectedObject.GetComponent<Manipulate>().highlights[0].GetComponent<Renderer>().material.shader.name == "Transparent/Reflective Specular")
				{
					glassToggle.isOn = true;
				}
				else
				{
					glassToggle.isOn = false;
				}
			}
			else
			{
				glassToggle.isOn = false;
			}
			if (manipulate.variableSize)
			{
				UIHandler.ui_variableSizes.SetActive(true);
				UIHandler.ui_varSizeEditX.text = manipulate.sizeX.ToString();
				UIHandler.ui_varSizeEditY.text = manipulate.sizeY.ToString();
			}
			else
			{
				UIHandler.ui_variableSizes.SetActive(false);
			}
		}
		else
		{
			UIHandler.ui_colorSelector.SetActive(false);
		}
		// Runs only when the panel opened, so a missing selection never reaches the material
		// lookup.
		if (UIHandler.ui_colorSelector.activeSelf && Global.pocket2.selectedObject != null)
		{
			Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
			Material material = manipulate.highlights[manipulate.currentHighlight].GetComponent<Renderer>().material;
			UIHandler.ui_colorPicker.CurrentColor = material.color;
			tilingSliderX.value = material.mainTextureScale.x;
			tilingSliderY.value = material.mainTextureScale.y;
			offsetSliderX.value = material.mainTextureOffset.x;
			offsetSliderY.value = material.mainTextureOffset.y;
			if (material.HasProperty("_isRotat"))
			{
				rotateSlider.value = material.GetInt("_isRotat");
			}
			if (material.HasProperty("_EmissionLM") && manipulate.isHL)
			{
				illuminationSlider.value = material.GetFloat("_EmissionLM");
				illuminationSlider.interactable = true;
				illuminationButton.interactable = true;
			}
			else
			{
				illuminationSlider.interactable = false;
				illuminationButton.interactable = false;
			}
			// currentHighlight is zero-based, so the first of three highlights shows "Elemente:  1
			// / 3  [ F ]".
			subObjectCountText.text = "Elemente:  " + (manipulate.currentHighlight + 1) + " / " + manipulate.highlights.Count() + "  [ F ]";
		}
	}

	/// <summary>
	/// A single selection recolors its current highlight. During multi-editing each selected
	/// object's current highlight is recolored. Multi-editing with nothing selected, or no
	/// selection at all, returns without change.
	/// </summary>
	public void ChangeColor(Color color)
	{
		if (!Global.selectionManager.isMultipleEditing && Global.pocket2.selectedObject != null)
		{
			Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
			manipulate.highlights[manipulate.currentHighlight].GetComponent<Renderer>().material.color = color;
		}
		else
		{
			if (!Global.selectionManager.isMultipleEditing || Global.selectionManager.selectedObjects.Count <= 0)
			{
				return;
			}
			foreach (GameObject selectedObject in Global.selectionManager.selectedObjects)
			{
				Manipulate manipulate = selectedObject.GetComponent<Manipulate>();
				manipulate.highlights[manipulate.currentHighlight].GetComponent<Renderer>().material.color = color;
			}
		}
	}

	public void LoadImageAsTexture()
	{
		if (Global.pocket2.selectedObject != null)
		{
			string[] extensions = new string[3] { "jpg", "jpeg", "png" };
			// The dialog starts in the last used folder and lists only jpg, jpeg and png files. A
			// cancelled dialog leaves everything as it was.
			FileBrowser.OpenFilePanel("Open file Title", Global.lastLoadedImageLocation, extensions, null, delegate (bool canceled, string filePath)
			{
				if (!canceled)
				{
					// The folder is kept in Global and in PlayerPrefs under
					// EfEdLastLoadedImageLocation, so later dialogs open there.
					Global.lastLoadedImageLocation = Path.GetDirectoryName(filePath);
					PlayerPrefs.SetString("EfEdLastLoadedImageLocation", Path.GetDirectoryName(filePath));
					Global.ui_menu_tools.UpdateConsole("Open File: " + filePath);
					FileSelected(filePath);
				}
			});
		}
	}

	private void FileSelected(string url)
	{
		pleaseWaitForTexture = true;
		StartCoroutine(LoadTexture(url, false));
	}

	/// <summary>
	/// Fetches an image from a path or URL and applies it to the selection. The texture arrives
	/// through the callback of Global.UWR_GET_TEXTURE and stays null if none is delivered, in which
	/// case only a log line is written.
	/// </summary>
	private IEnumerator LoadTexture(string url, bool link)
	{
		if (link)
		{
			pasteURL.text = "";
		}
		Texture2D texture = null;
		yield return StartCoroutine(Global.UWR_GET_TEXTURE(url, delegate (Texture2D value)
		{
			texture = value;
		}));
		if (texture != null)
		{
			try
			{
				// Images wider or taller than 8192 pixels are destroyed and reported: 9000 × 4000
				// is rejected, 8192 × 8192 is accepted.
				if (texture.width > 8192 || texture.height > 8192)
				{
					Debug.Log("Please use a smaller image.");
					Global.ui_menu_tools.UpdateConsole("The image size is limited to 8192 pixels width and heigth.");
					Global.ui_messages.ShowMessage(UIHandler.ui_message_imageToLarge, false);
					Destroy(texture);
					pleaseWaitForTexture = false;
				}
				else
				{
					int width = texture.width;
					int height = texture.height;
					try
					{
						// Builds myMaterial and the preview sprite (center pivot, 50 pixels per
						// unit). A failure here only writes to the console; the raw texture is
						// still applied below.
						myMaterial = new Material(Shader.Find("Custom/RotateTexture"));
						myMaterial.mainTexture = texture;
						myMaterial.name = "UserTexture";
						myMaterial.color = uniColor;
						Rect rect = new Rect(0f, 0f, Mathf.Floor(myMaterial.mainTexture.width), Mathf.Floor(myMaterial.mainTexture.height));
						UIHandler.ui_colorSelectorLastImage.GetComponent<Image>().sprite = Sprite.Create((Texture2D)myMaterial.mainTexture, rect, new Vector2(0.5f, 0.5f), 50f);
					}
					catch
					{
						Global.ui_menu_tools.UpdateConsole("Shader not found and Material not saved.");
					}
					Debug.Log("Loaded image size: " + width + "x" + height);
					Global.ui_menu_tools.UpdateConsole("Loaded image size: " + width + "x" + height);
					pleaseWaitForTexture = false;
					// The raw texture is applied, not myMaterial; myMaterial only serves later
					// ApplySavedUserImage calls.
					ApplyNewTexture(texture);
					if (Global.isTutorial && Global.tutorialStep == 23)
					{
						Global.ui_menu_tutorial.GotoStep(24);
					}
				}
			}
			catch
			{
			}
		}
		else
		{
			Debug.Log("Error. Can not get the texture. (UWR_GET_TEXTURE)");
		}
	}

	/// <summary>
	/// A null texture takes ApplyNewTexture's clearing path, which strips the image and resets the
	/// tint.
	/// </summary>
	public void RemoveTexture()
	{
		ApplyNewTexture(null);
	}

	/// <summary>
	/// Assigns the glass or the plain material to every highlight of the selected object, not just
	/// the current one, so earlier colors and textures on them are replaced.
	/// </summary>
	public void SwitchGlassShader()
	{
		foreach (GameObject highlight in Global.pocket2.selectedObject.GetComponent<Manipulate>().highlights)
		{
			Renderer highlightRenderer = highlight.GetComponent<Renderer>();
			if (highlightRenderer != null)
			{
				if (glassToggle.isOn)
				{
					highlightRenderer.material = glassMaterial;
				}
				else
				{
					highlightRenderer.material = rgbMaterial;
				}
			}
		}
	}

	/// <summary>
	/// Sets the texture and the neutral tint on the current highlight, or on the multi-selection. A
	/// non-null texture is spread by CropImage across the selected objects. A null one clears each
	/// selected object's current highlight instead. Any exception is swallowed, and the sliders are
	/// reset either way.
	/// </summary>
	private void ApplyNewTexture(Texture2D texture)
	{
		UIHandler.ui_colorPicker.CurrentColor = uniColor;
		if (Global.pocket2.selectedObject.GetComponent<Manipulate>().highlights.Count > 0)
		{
			try
			{
				if (Global.selectionManager.isMultipleEditing)
				{
					if (texture != null)
					{
						cropImage.CalculateImages(texture, uniColor);
					}
					else
					{
						foreach (GameObject selectedObject in Global.selectionManager.selectedObjects)
						{
							MeshRenderer meshRenderer = selectedObject.GetComponent<Manipulate>().highlights[selectedObject.GetComponent<Manipulate>().currentHighlight].GetComponent<MeshRenderer>();
							if (meshRenderer != null)
							{
								// Every material of a MeshRenderer gets the texture.
								Material[] materials = meshRenderer.materials;
								foreach (Material material in materials)
								{
									material.color = uniColor;
									material.mainTexture = texture;
								}
							}
							else
							{
								SkinnedMeshRenderer skinnedMeshRenderer = selectedObject.GetComponent<Manipulate>().highlights[selectedObject.GetComponent<Manipulate>().currentHighlight].GetComponent<SkinnedMeshRenderer>();
								if (skinnedMeshRenderer != null)
								{
									// A SkinnedMeshRenderer only has its first material changed,
									// and _isRotat is set to 2 on it.
									skinnedMeshRenderer.material.color = uniColor;
									skinnedMeshRenderer.material.SetInt("_isRotat", 2);
									skinnedMeshRenderer.material.mainTexture = texture;
								}
							}
						}
					}
				}
				else
				{
					MeshRenderer meshRenderer = Global.pocket2.selectedObject.GetComponent<Manipulate>().highlights[Global.pocket2.selectedObject.GetComponent<Manipulate>().currentHighlight].GetComponent<MeshRenderer>();
					if (meshRenderer != null)
					{
						Material[] materials = meshRenderer.materials;
						foreach (Material material in materials)
						{
							material.color = uniColor;
							material.mainTexture = texture;
						}
					}
					else
					{
						SkinnedMeshRenderer skinnedMeshRenderer = Global.pocket2.selectedObject.GetComponent<Manipulate>().highlights[Global.pocket2.selectedObject.GetComponent<Manipulate>().currentHighlight].GetComponent<SkinnedMeshRenderer>();
						if (skinnedMeshRenderer != null)
						{
							skinnedMeshRenderer.material.color = uniColor;
							skinnedMeshRenderer.material.SetInt("_isRotat", 2);
							skinnedMeshRenderer.material.mainTexture = texture;
						}
					}
				}
			}
			catch
			{
			}
		}
		ResetAllSliders();
	}

	/// <summary>
	/// Reapplies the last loaded image from myMaterial without reloading it. Each mesh material
	/// slot gets its own copy, so later per-slot edits do not leak between slots.
	/// </summary>
	public void ApplySavedUserImage()
	{
		UIHandler.ui_colorPicker.CurrentColor = uniColor;
		if (Global.selectionManager.isMultipleEditing)
		{
			cropImage.CalculateImages((Texture2D)myMaterial.mainTexture, uniColor);
		}
		else
		{
			Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();
			MeshRenderer meshRenderer = manipulate.highlights[manipulate.currentHighlight].GetComponent<MeshRenderer>();
			if (meshRenderer != null)
			{
				try
				{
					Material[] materials = new Material[manipulate.highlights[manipulate.currentHighlight].GetComponent<MeshRenderer>().materials.Count()];
					for (int i = 0; i < materials.Count(); i++)
					{
						materials[i] = new Material(myMaterial);
						// BannerBow materials are mirrored on both axes and switched to the
						// two-sided shader.
						if (manipulate.subSystem == SystemSubTypeDB.BannerBow)
						{
							materials[i].mainTextureScale = new Vector2(-1f, -1f);
							materials[i].shader = Shader.Find("Custom/RotateTexture2Sided");
						}
						try
						{
							// Illuminated objects start at emission 0.2 with dynamic emission and
							// the illumination texture; others get emission 0 and dynamic emission
							// off.
							if (manipulate.isHL)
							{
								materials[i].SetFloat("_EmissionLM", 0.2f);
								materials[i].SetInt("_DynamicEmissionLM", 1);
								materials[i].SetTexture("_Illum", illuminationTexture);
							}
							else
							{
								materials[i].SetFloat("_EmissionLM", 0f);
								materials[i].SetInt("_DynamicEmissionLM", 0);
							}
						}
						catch
						{
							Debug.Log("material not found...");
						}
					}
					meshRenderer.materials = materials;
				}
				catch
				{
				}
			}
			else
			{
				try
				{
					SkinnedMeshRenderer skinnedMeshRenderer = manipulate.highlights[manipulate.currentHighlight].GetComponent<SkinnedMeshRenderer>();
					if (skinnedMeshRenderer != null)
					{
						// A skinned highlight gets one two-sided copy with _isRotat 2, matching
						// ApplyNewTexture's skinned path.
						Material material = new Material(myMaterial);
						material.shader = Shader.Find("Custom/RotateTexture2Sided");
						material.SetInt("_isRotat", 2);
						skinnedMeshRenderer.material = material;
					}
				}
				catch
				{
				}
			}
		}
		ResetAllSliders();
	}

	private void ResetAllSliders()
	{
		offsetSliderX.value = 0f;
		offsetSliderY.value = 0f;
		tilingSliderX.value = 1f;
		tilingSliderY.value = 1f;
		glassToggle.isOn = false;
	}

	/// <summary>
	/// The info text falls back to "-" rather than empty.
	/// </summary>
	public void ClearItemText()
	{
		UIHandler.ui_headerTitle.GetComponent<Text>().text = "";
		UIHandler.ui_headerDescription.GetComponent<Text>().text = "";
		UIHandler.ui_infoText.GetComponent<Text>().text = "-";
	}

	/// <summary>
	/// Hides every edit panel and the tool panels and clears the input-field flag;
	/// resetActiveObject = true also drops the selection. When single-object edit mode is on, it is
	/// left first: orbit zoom returns to tempZoom, the camera recenters and objects are re-enabled.
	/// </summary>
	public void CloseAll(bool resetActiveObject)
	{
		if (Global.pocket2.editOne)
		{
			// editOne is cleared before the nested CloseAll so that call does not enter this
			// branch again. That nested call passes true, so leaving edit mode always drops the
			// selection.
			Global.pocket2.editOne = false;
			OrbitCenterRotation.distance = OrbitCenterRotation.tempZoom;
			OrbitCenterRotation.resetCenter = true;
			Global.ui_manipulate.CloseAll(resetActiveObject: true);
			Global.pocket2.EnableObjects();
		}
		if (UIHandler.ui_colorSelector.activeSelf)
		{
			UIHandler.ui_colorSelector.SetActive(false);
			nextElements.SetActive(false);
		}
		if (UIHandler.ui_edit.activeSelf)
		{
			UIHandler.ui_edit.SetActive(false);
		}
		if (UIHandler.ui_heightAV.activeSelf)
		{
			UIHandler.ui_heightAV.SetActive(false);
		}
		if (UIHandler.ui_exponatEdit.activeSelf)
		{
			UIHandler.ui_exponatEdit.SetActive(false);
		}
		if (UIHandler.ui_heightScreen.activeSelf)
		{
			UIHandler.ui_heightScreen.SetActive(false);
		}
		if (UIHandler.ui_screenSize.activeSelf)
		{
			UIHandler.ui_screenSize.SetActive(false);
		}
		if (UIHandler.ui_misc.activeSelf)
		{
			UIHandler.ui_misc.SetActive(false);
		}
		if (UIHandler.ui_duo.activeSelf)
		{
			UIHandler.ui_duo.SetActive(false);
		}
		if (UIHandler.ui_quickInsert.activeSelf)
		{
			UIHandler.ui_quickInsert.SetActive(false);
		}
		if (UIHandler.ui_variableSizes.activeSelf)
		{
			UIHandler.ui_variableSizes.SetActive(false);
		}
		if (resetActiveObject)
		{
			Global.pocket2.selectedObject = null;
		}
		Global.ui_menu_tools.HideAllTools2();
		Global.isInputFieldActive = false;
	}

	private IEnumerator EnableImageButton()
	{
		yield return new WaitForSeconds(5f);
		UIHandler.ui_colorSelectorLoadImage.GetComponent<Button>().interactable = true;
	}
}
