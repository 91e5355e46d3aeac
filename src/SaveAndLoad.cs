using System.Collections.Generic;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System;
using System.Globalization;
using PygmyMonkey.FileBrowser;
using System.Linq;
using System.Runtime.InteropServices;

public class SaveAndLoad : MonoBehaviour {
	public static bool selectObjFile = false;

	public Texture2D bgImage;
	public Texture2D bgDark;
	public Texture2D presetFilter;
	public Button overwriteButton;
	public GameObject overwriteTempText;

	[NonSerialized]
	public List<string> presetContent = new List<string>();
	[NonSerialized]
	public List<string> standArtContent = new List<string>();
	[NonSerialized]
	public string saveFolderName = "";
	[NonSerialized]
	public List<string> textSaves = new List<string>();

	private Rect scrollSaveListRect = new Rect(0, 0, 0, 0);
	private Vector2 scrollPosition = Vector2.zero;
	private float scrollSpeed = 0.2f;
	public Text sceneTitle;

	private string SaveFileName = "EfEditorSave.efed";

	[NonSerialized]
	public bool savingConfirmed;

	private Texture2D mytexture;
	private byte[] bytes;
	[NonSerialized]
	public bool imagesFromApplicationLocation;

	private bool showSaveList;
	private bool insertObj;

	private bool savingPleaseWait;

	private float loadRectHeightStandard = 275;

	private float loadRectHeight = 275;

	private string objPath = "";

	private UI_Menu_Save ui_menu_save;
	private UI_Menu_Booth ui_menu_booth;
	private List<GameObject> objectsToSave = new List<GameObject>();
	private string saveName = "EfSave";
	private string imagePerObjectSplitter = "&";
	public GameObject fileNameBox;
	public InputField fileNameText;
	private GetResources getResources;

	[NonSerialized]
	public string userFloorName = "UserFloor";

	void Start() {
		getResources = GetResources.Instance;
		selectedSave = Global.quickSave1;
		ui_menu_save = RendaVex.UIHandler.ui_saveMenu.GetComponent<UI_Menu_Save>();
		ui_menu_booth = RendaVex.UIHandler.ui_boothSizeMenu.GetComponent<UI_Menu_Booth>();
		Global.saveAndLoad.overwriteButton.transform.GetChild(0).gameObject.GetComponent<Text>().text = Global.saveAndLoad.overwriteTempText.GetComponent<Text>().text;

		if(GetResources.loadingFile != "") {
			SavedFileSelected(GetResources.loadingFile);
		}
	}

	void Update() {
		//Get File Stuff
		if(selectObjFile) {
			selectObjFile = false;
			string path = Path.Combine(Directory.GetCurrentDirectory(), "Models");
			FileBrowser.OpenFilePanel("Import OBJ", path, null, null, (bool canceled, string filePath) =>
			{
				if(canceled) {
					Global.ui_menu_tools.UpdateConsole("Open File Canceled");
					return;
				} else {
					Global.ui_menu_tools.UpdateConsole("Open File: " + filePath);
					objPath = filePath;
					insertObj = true;
				}
			});
		}

		if(insertObj) {
			insertObj = false;
			StartCoroutine("ImportObjLoader", objPath);
		}

		if(savingConfirmed) {
			savingConfirmed = false;
			StartCoroutine(StartSavingLocal());
		}

		if(Input.GetKeyDown(KeyCode.Return) && fileNameBox.activeSelf) {
			startSaveDownload();
		}

		if(Input.GetKeyDown(KeyCode.Escape) && fileNameBox.activeSelf) {
			fileNameBox.SetActive(false);
			Global.isInputFieldActive = false;
			ss = "";

		}
	}

	public void startSaveDownload() {
		string newfileName = lastDownloadName.Replace("." + Global.saveExtension, "");
		if(fileNameText.text != "" && fileNameText.text != " " && fileNameText.text.Length > 2) {
			newfileName = fileNameText.text;
		}
		Global.ui_menu_tools.UpdateConsole("Download file: " + newfileName);
		EfedDownloader(ss, newfileName + "." + Global.saveExtension);
		fileNameBox.SetActive(false);
		Global.isInputFieldActive = false;
		Global.ui_messages.ShowMessage(RendaVex.UIHandler.ui_message_saveDone);
		Global.isLocalDialog = false;
		savingPleaseWait = false;
	}


	IEnumerator StartSavingLocal() {

		string hours = DateTime.Now.ToString("hh-mm-ss");
		string date = DateTime.Now.ToString("MM-dd-yyyy");

		ss = GetSaveString();
		if(ss != null) {

			if(downloadName == "") {
				downloadName = "EFsave-" + date + "-" + hours + "." + Global.saveExtension;
			} else {
				downloadName = downloadName + "." + Global.saveExtension;
			}

			if(ssCopy) {
				//Copy NEW SAVE to background Server folder for offline editor
				if(Directory.Exists(ImageDownload.serverPath)) {
					File.WriteAllText(ImageDownload.copyFileName + "." + Global.saveExtension, ss);
				}
				ssCopy = false;
				Global.isLocalDialog = false;
				savingPleaseWait = false;
			} else {
				string _path = "";
				string _pathBackup = "";

				_path = Global.lastLoadedSaveLocation;
				_pathBackup = Path.Combine(Global.lastLoadedSaveLocation, downloadName);

				Global.ui_menu_tools.UpdateConsole("DownloadName: " + downloadName);
				Global.ui_menu_tools.UpdateConsole("StartPath: " + _path);
				Global.ui_menu_tools.UpdateConsole("Save Path: " + _pathBackup);
				Debug.Log("Save Path: " + _pathBackup);

				try {
					// Determine whether the directory exists.
					if(Directory.Exists(_path)) {
						Debug.Log("Path already exist.");
					} else {
						// Try to create the directory.
						Directory.CreateDirectory(_path);
					}

				} catch(Exception e) {
					Global.ui_menu_tools.UpdateConsole("Create/Check directory failed: {0}" + e.ToString());
				}

				File.WriteAllText(_pathBackup, ss);

				Global.saveAndLoad.SetOverwriteButtonState(true);

				Global.ui_messages.ShowMessage(RendaVex.UIHandler.ui_message_saveDone);
				Global.isLocalDialog = false;
				Global.isInputFieldActive = false;
				savingPleaseWait = false;
			}
		} else {
			if(!ssCopy) {
				Global.ui_messages.ShowMessage(RendaVex.UIHandler.ui_message_nothingToSave);
			}
			ssCopy = false;
			Global.isInputFieldActive = false;
			savingPleaseWait = false;
		}
		downloadName = "";
		yield return "done";
	}

	[DllImport("__Internal", EntryPoint = "TextUploaderCaptureClick")]
	public static extern void TextUploaderCaptureClick();

	[DllImport("__Internal", EntryPoint = "TextDownloader")]
	public static extern void TextDownloader(string str, string fn);

	[DllImport("__Internal", EntryPoint = "EfedDownloader")]
	public static extern void EfedDownloader(string str, string fn);

	[DllImport("__Internal", EntryPoint = "XmlDownloader")]
	public static extern void XmlDownloader(string str, string fn);

	[DllImport("__Internal", EntryPoint = "DownloadFile")]
	private static extern void DownloadFile(byte[] array, int byteLength, string fileName);

	[NonSerialized]
	public static string selectedSave = "";
	private string ss = "";
	public static string downloadName = "";
	public static string lastDownloadName = "EfEdSave";

	IEnumerator saveWithDelay() {
		savingPleaseWait = true;
		yield return new WaitForSeconds(0.1f);
		savingConfirmed = true;
	}

	public void GetAllLocalSaves() {
		textSaves.Clear();
		DirectoryInfo dir = new DirectoryInfo(Path.Combine(Directory.GetCurrentDirectory(), "Saves"));
		FileInfo[] txtFileInfo = dir.GetFiles("*.txt");
		FileInfo[] efedFileInfo = dir.GetFiles("*." + Global.saveExtension);
		foreach(FileInfo file in txtFileInfo) {
			textSaves.Add(Path.GetFileNameWithoutExtension(file.ToString()));
		}
		foreach(FileInfo file in efedFileInfo) {
			textSaves.Add(Path.GetFileNameWithoutExtension(file.ToString()));
		}
	}

	public void DownloadXMLSheet() {
		SceneSerializer.Collection.objs.Clear();
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Prefab");
		foreach(GameObject obj in objs) {
			SceneSerializer.AddObj(obj);
		}
		// Serialize  to XML formatted string
		string serializedData = SceneSerializer.Serialize();

#if UNITY_STANDALONE || UNITY_EDITOR
		FileBrowser.SaveFilePanel("Save objectlist as XML", "Type here your message...", Global.lastSavedTextLocation, "ObjectListAsXML", new string[] { "xml" }, null, (bool canceled, string filePath) =>
		{
			if(canceled) {

			} else {
				Global.lastSavedTextLocation = Path.GetDirectoryName(filePath);
				Debug.Log("XML Saved: " + Global.lastSavedTextLocation);
				PlayerPrefs.SetString("EfEdLastSavedTextLocation", Path.GetDirectoryName(filePath));

				// Write file
				if(File.Exists(filePath)) {
					File.Delete(filePath);
				}
				File.WriteAllText(filePath, serializedData);
			}
		});
#endif
	}

	public string GetSaveString() {
		GameObject[] holz = GameObject.FindGameObjectsWithTag("Prefab");
		objectsToSave = holz.ToList();
		string ssString = "";

		List<string> imagesConvertedToBase64 = new List<string>();

		string[] myDataStrings = new string[objectsToSave.Count];
		string[] myValue_Asset = new string[objectsToSave.Count];
		string[] myValue_Pos_x = new string[objectsToSave.Count];
		string[] myValue_Pos_y = new string[objectsToSave.Count];
		string[] myValue_Pos_z = new string[objectsToSave.Count];
		string[] myValue__Rot_x = new string[objectsToSave.Count];
		string[] myValue__Rot_y = new string[objectsToSave.Count];
		string[] myValue__Rot_z = new string[objectsToSave.Count];
		string[] myValue__Sca_x = new string[objectsToSave.Count];
		string[] myValue__Sca_y = new string[objectsToSave.Count];
		string[] myValue__Sca_z = new string[objectsToSave.Count];

		string[] myValue__lamps = new string[objectsToSave.Count];
		string[] myValue__spots = new string[objectsToSave.Count];
		string[] myValue__brightness = new string[objectsToSave.Count];
		string[] myValue__Color = new string[objectsToSave.Count];
		string[] myValue__TexRotation = new string[objectsToSave.Count];
		string[] myValue__TextureName = new string[objectsToSave.Count];
		string[] myValue__TextureScale = new string[objectsToSave.Count];
		string[] myValue__TextureOffset = new string[objectsToSave.Count];

		string[] myValue__Feets = new string[objectsToSave.Count];
		string[] myValue__Feets2 = new string[objectsToSave.Count];
		string[] myValue__Feets3 = new string[objectsToSave.Count];
		string[] myValue__Feets4 = new string[objectsToSave.Count];
		string[] myValue__Lamp = new string[objectsToSave.Count];
		string[] myValue__Tablare = new string[objectsToSave.Count];
		string[] myValue__Prospekte = new string[objectsToSave.Count];

		string[] myValue__Images = new string[objectsToSave.Count];
		string[] myValue__highlightIntensity = new string[objectsToSave.Count];
		string[] myValue__variableSystemSize = new string[objectsToSave.Count];

		string usedFloor = "empty";
		string customFloorBase64 = "";

		if(Global.showFloor) {
			Material matFloor = Global.floorObj.gameObject.GetComponent<Renderer>().material;
			usedFloor = matFloor.name.Replace(" (Instance)", "");
			if(ui_menu_booth.isUserFloor && usedFloor == userFloorName) {
				Debug.Log("Main Texture Name: " + matFloor.mainTexture.name);
				Texture2D TextureForSave = matFloor.mainTexture as Texture2D;
				try {
					float myWi = TextureForSave.width;
					float myHe = TextureForSave.height;

					if(myWi > 800 || myHe > 800) {
						float myFactor = 1;
						if(myWi > myHe) {
							myFactor = 800f / myWi;
						} else {
							myFactor = 800f / myHe;
						}
						TextureForSave = ResizeTexture(TextureForSave, ImageFilterMode.Biliner, myFactor);
					}
					customFloorBase64 = System.Convert.ToBase64String(TextureForSave.EncodeToPNG());
				} catch {
					Global.ui_menu_tools.UpdateConsole("Error EncodeToJPG: Floor");
				}
			}
		}

		//Boothtype
		string usedBooth = "0";
		if(RendaVex.UIHandler.ui_boothSymaKopfToggle.isOn) usedBooth = "1";
		else if(RendaVex.UIHandler.ui_boothSymaElToggle.isOn) usedBooth = "2";
		else if(RendaVex.UIHandler.ui_boothSymaErToggle.isOn) usedBooth = "3";
		else if(RendaVex.UIHandler.ui_boothSymaReihenToggle.isOn) usedBooth = "4";

		//STEP THROUGH OBJECTS
		for(int i = 0; i < objectsToSave.Count; i++) {

			string myTextureName = "";
			string customRotation = "";

			string customScale = "";
			string customOffset = "";

			string customLight = "";
			string customColor = "";

			//Light for Monitor
			string customLightScale = "42";

			Manipulate manipulate = objectsToSave[i].gameObject.GetComponent<Manipulate>();

			myValue_Asset[i] = objectsToSave[i].gameObject.name.ToString().Replace("(Clone)", "");

			myValue_Pos_x[i] = objectsToSave[i].gameObject.transform.position.x.ToString();
			myValue_Pos_y[i] = objectsToSave[i].gameObject.transform.position.y.ToString();
			myValue_Pos_z[i] = objectsToSave[i].gameObject.transform.position.z.ToString();

			myValue__Rot_x[i] = objectsToSave[i].gameObject.transform.rotation.eulerAngles.x.ToString();
			myValue__Rot_y[i] = objectsToSave[i].gameObject.transform.rotation.eulerAngles.y.ToString();
			myValue__Rot_z[i] = objectsToSave[i].gameObject.transform.rotation.eulerAngles.z.ToString();

			myValue__Sca_x[i] = objectsToSave[i].gameObject.transform.localScale.x.ToString();
			myValue__Sca_y[i] = objectsToSave[i].gameObject.transform.localScale.y.ToString();
			myValue__Sca_z[i] = objectsToSave[i].gameObject.transform.localScale.z.ToString();

			myValue__lamps[i] = manipulate.lamps.ToString();
			myValue__spots[i] = manipulate.spots.ToString();
			myValue__brightness[i] = manipulate.brightness.ToString();

			//Get textures from highlight elements (multiple texture support)
			try {
				string customHighlightColors = "";
				for(int myC = 0; myC < manipulate.highlights.Count; myC++) {
					Renderer r = manipulate.highlights[myC].GetComponent<Renderer>();
					Material mat = r != null ? r.material : null;

					//if not the first use spliter to seperate values
					if(customColor != "") customColor += "¦";
					if(customLight != "") customLight += "¦";
					if(customScale != "") customScale += "¦";
					if(customOffset != "") customOffset += "¦";
					if(customRotation != "") customRotation += "¦";
					if(myTextureName != "") myTextureName += "¦";

					if(r != null) {
						//Color (with a decimal point whatever the system's culture: ParseColor splits at the commas)
						customColor += mat.color.r.ToString(CultureInfo.InvariantCulture) + "," + mat.color.g.ToString(CultureInfo.InvariantCulture) + "," + mat.color.b.ToString(CultureInfo.InvariantCulture) + "," + mat.color.a.ToString(CultureInfo.InvariantCulture);

						if(mat.HasProperty("_EmissionLM") && manipulate.isHL == true) {
							customLight += mat.GetFloat("_EmissionLM").ToString();
						} else {
							customLight += "0";
						}
						if(customHighlightColors != "") customHighlightColors += "¦";

						//check if it is a special object with no texture, like plnats, persons and system dividers or so..
						if(manipulate.subSystem != EfSystemDB.SystemSubTypeDB.Pflanzen && manipulate.subSystem != EfSystemDB.SystemSubTypeDB.Menschen && manipulate.subSystem != EfSystemDB.SystemSubTypeDB.Raumtrenner && mat.shader.name != "Solrivio/Solrivio_mat_metal_3") {

							//Texture
							if(mat.mainTexture != null) {
								//TEXTURE NAME
								if(Global.includedTexturNames.Contains(mat.mainTexture.name)) {
									//included textures will be saved without their image data.
									myTextureName += mat.mainTexture.name;
									customHighlightColors += "none";
								} else {
									try {
										Texture2D TextureForSave = mat.mainTexture as Texture2D;
										string textureName;
										try {
											float myWi = TextureForSave.width;
											float myHe = TextureForSave.height;

											if(myWi > 600 || myHe > 600) {
												float myFactor = 1;
												if(myWi > myHe) {
													myFactor = 600 / myWi;
												} else {
													myFactor = 600 / myHe;
												}
												TextureForSave = ResizeTexture(TextureForSave, ImageFilterMode.Biliner, myFactor);
											}

											customHighlightColors += System.Convert.ToBase64String(TextureForSave.EncodeToPNG());
										} catch {
											Global.ui_menu_tools.UpdateConsole("Error EncodeToJPG: " + objectsToSave[i].name);
										}

										textureName = saveName + "_" + i + imagePerObjectSplitter + myC.ToString();

										myTextureName += textureName;
										imagesConvertedToBase64.Add(textureName);
									} catch {
										Global.ui_menu_tools.UpdateConsole("Error saving a texture");
									}
								}
								try {
									customScale += mat.mainTextureScale.x.ToString() + imagePerObjectSplitter + mat.mainTextureScale.y.ToString();
									customOffset += mat.mainTextureOffset.x.ToString() + imagePerObjectSplitter + mat.mainTextureOffset.y.ToString();

									if(mat.HasProperty("_isRotat")) {
										customRotation += mat.GetInt("_isRotat").ToString();
									} else {
										customRotation += "0";
									}
								} catch {
									Global.ui_menu_tools.UpdateConsole("Error saving texture rotation, scale or offset");
								}
							} else {
								myTextureName += "none";
								customScale += "1";
								customOffset += "0";
								customRotation += "0";
								customHighlightColors += "none";
							}
						} else {

							myTextureName += "none";
							customScale += "1";
							customOffset += "0";
							customRotation += "0";
							customHighlightColors += "none";
						}
					}
				}
				//Color
				myValue__Color[i] = customColor;
				myValue__highlightIntensity[i] = customLight;
				myValue__TextureName[i] = myTextureName;
				myValue__TextureScale[i] = customScale;
				myValue__TextureOffset[i] = customOffset;
				myValue__TexRotation[i] = customRotation;
				myValue__Images[i] = customHighlightColors;

			} catch {
				Global.ui_menu_tools.UpdateConsole("Error finding highlight elements");
			}

			//get state of special components
			try {
				if(manipulate.Feets.Count > 3) {
					if(manipulate.Feets[0] != null) {
						myValue__Feets[i] = manipulate.Feets[0].activeSelf.ToString();
					} else {
						myValue__Feets[i] = "false";
					}
					if(manipulate.Feets[1] != null) {
						myValue__Feets2[i] = manipulate.Feets[1].activeSelf.ToString();
					} else {
						myValue__Feets2[i] = "false";
					}
					if(manipulate.Feets[2] != null) {
						myValue__Feets3[i] = manipulate.Feets[2].activeSelf.ToString();
					} else {
						myValue__Feets3[i] = "false";
					}
					if(manipulate.Feets[3] != null) {
						myValue__Feets4[i] = manipulate.Feets[3].activeSelf.ToString();
					} else {
						myValue__Feets4[i] = "false";
					}
				} else {
					myValue__Feets[i] = "false";
					myValue__Feets2[i] = "false";
					myValue__Feets3[i] = "false";
					myValue__Feets4[i] = "false";
				}

				if(manipulate.Lampengruppe != null) {
					myValue__Lamp[i] = manipulate.Lampengruppe.activeSelf.ToString();
				} else {
					myValue__Lamp[i] = "false";
				}

				if(manipulate.Tablare != null) {
					myValue__Tablare[i] = manipulate.Tablare.activeSelf.ToString();
				} else {
					myValue__Tablare[i] = "false";
				}

				if(manipulate.Prospekte != null) {
					myValue__Prospekte[i] = manipulate.Prospekte.activeSelf.ToString();
				} else {
					myValue__Prospekte[i] = "false";
				}
			} catch {
				Global.ui_menu_tools.UpdateConsole("Error finding special components");
			}

			//Variable Elements Size X and Y
			try {
				myValue__variableSystemSize[i] = manipulate.sizeX.ToString() + "¦" + manipulate.sizeY.ToString();
			} catch {
				Global.ui_menu_tools.UpdateConsole("Error finding variable elements");
			}

			//Monitor Light
			if(manipulate.Monitor != null) {
				customLightScale = manipulate.Monitor.gameObject.transform.localScale.x.ToString();
			}

			string objString =

			myValue_Asset[i] + "#" +

			myValue_Pos_x[i] + "#" +
			myValue_Pos_y[i] + "#" +
			myValue_Pos_z[i] + "#" +
			myValue__Rot_x[i] + "#" +
			myValue__Rot_y[i] + "#" +
			myValue__Rot_z[i] + "#" +

			myValue__Sca_x[i] + "#" +
			myValue__Sca_y[i] + "#" +
			myValue__Sca_z[i] + "#" +

			myValue__TextureScale[i] + "#" +
			myValue__Color[i] + "#" +
			myValue__TextureOffset[i] + "#" +
			myValue__TexRotation[i] + "#" +
			myValue__TextureScale[i] + "#" +

			myValue__lamps[i] + "#" +
			myValue__spots[i] + "#" +
			myValue__brightness[i] + "#" +
			myValue__highlightIntensity[i] + "#" +

			myValue__Feets[i] + "#" +
			myValue__Feets2[i] + "#" +
			myValue__Feets3[i] + "#" +
			myValue__Feets4[i] + "#" +
			myValue__Lamp[i] + "#" +
			myValue__Tablare[i] + "#" +
			myValue__Prospekte[i] + "#" +

			myValue__TextureName[i] + "#" +
			myValue__Images[i] + "#" +

			myValue__variableSystemSize[i] + "#" +

			 customLightScale;

			myDataStrings[i] = objString;
		}

		ssString = string.Join("|", myDataStrings);

		//at save time (explicit: URL) also push then grid values to string
		ssString = ssString + "§" + Global.gridController.gridX.ToString() + "#" + Global.gridController.gridZ.ToString() + "#" + usedBooth + "#" + usedFloor + "#" + customFloorBase64;

		if(objectsToSave.Count > 0) {
			return ssString;
		} else
			return null;
	}

	public void LoadFile(string mySave, bool isPreset, bool isOnline, string onlinePath) {
		try {
			Global.DestroyAllObjects();  //clear scene

			bool globalsplit = true;

			if(!mySave.Contains("§")) {
				globalsplit = false;
			}
			Debug.Log("globalsplit " + globalsplit);

			string[] saveLines = null;

			try {
				saveLines = mySave.Split('§');
			} catch {
				Debug.Log("ERROR: mySave.split('§')");
				Global.ui_menu_tools.UpdateConsole("ERROR: mySave.split('§')");
			}

			string[] myDataStrings = null;
			try {
				myDataStrings = saveLines[0].Split('|');
			} catch {
				Debug.Log("ERROR: mySave.split('|')");
				Global.ui_menu_tools.UpdateConsole("ERROR: mySave.split('|')");
			}


			string gridLine = "";
			try {
				if(saveLines.Length > 1) {
					gridLine = saveLines[1];
				}
			} catch {
				Debug.Log("ERROR: mySave.split('|')");
				Global.ui_menu_tools.UpdateConsole("ERROR: mySave.split('|')");
			}


			if(globalsplit) {
				//Get Values for Grid and Telsalix
				string[] temparray = gridLine.Split('#');
				//grid
				int w = 0;
				int.TryParse(temparray[0], out w);
				int h = 0;
				int.TryParse(temparray[1], out h);
				if(w != 0 && h != 0) {
					applyGrid(w, h);
				}
				//Telsalix
				string setTelsalix = temparray[2];
				applyTelsalix(setTelsalix);

				string loadedFloor = temparray[3];
				string customFloorTexture = temparray[4];
				if(loadedFloor == userFloorName && customFloorTexture != "") {
					try {
						Texture2D temFloorTex = new Texture2D(2, 2);
						ImageConversion.LoadImage(temFloorTex, System.Convert.FromBase64String(customFloorTexture));

						Material newMat = new Material(Shader.Find("Standard"));
						newMat.mainTexture = temFloorTex;
						newMat.name = userFloorName;

						newMat.SetTextureScale("_MainTex", new Vector2(1, 1));

						Global.floorObj.gameObject.GetComponent<Renderer>().material = newMat;

						ui_menu_booth.isUserFloor = true;
						ui_menu_booth.ApplyFloorDimension();

						RendaVex.UIHandler.ui_floorMenu.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Toggle>().isOn = true;

					} catch(Exception ex) {
						Debug.Log("Error loading floor texture. Original error: " + ex.Message);
					}

				} else if(loadedFloor != "" && loadedFloor != "empty") {
					foreach(Material mat in RendaVex.UIHandler.floorMaterialCollection) {
						if(mat.name == loadedFloor) {
							ui_menu_booth.isUserFloor = false;
							Global.floorObj.gameObject.GetComponent<MeshRenderer>().material = mat;
							ui_menu_booth.ApplyFloorDimension();

							RendaVex.UIHandler.ui_floorMenu.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Toggle>().isOn = true;
						}
					}
				} else {
					RendaVex.UIHandler.ui_floorMenu.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Toggle>().isOn = false;
				}

				Global.ui_menu_floor.FloorCheckboxChanged();

				foreach(string curLine in myDataStrings) {
					string[] temp = curLine.Split('#');

					GameObject loadedPrefab = null;

					try {
						//using a custom (getResources) function (FindFirstKeyByValue) to iterate getResources.myObjects.Key-Value pairs
						int myKeyInfo = getResources.FindFirstKeyByValue(temp[0]);

						if(myKeyInfo >= 0) {
							Debug.Log("Found Key: " + myKeyInfo + " from value: " + temp[0]);
							loadedPrefab = getResources.myInventoryItems[myKeyInfo];
						}
					} catch {
						Debug.Log("Error FindFirstKeyByValue (getResources)");
					}

					float pos_x = 0;
					float pos_y = 0;
					float pos_z = 0;

					float rot_x = 0;
					float rot_y = 0;
					float rot_z = 0;

					float sca_x = 1;
					float sca_y = 1;
					float sca_z = 1;

					float.TryParse(temp[1], out pos_x);
					float.TryParse(temp[2], out pos_y);
					float.TryParse(temp[3], out pos_z);
					float.TryParse(temp[4], out rot_x);
					float.TryParse(temp[5], out rot_y);
					float.TryParse(temp[6], out rot_z);
					float.TryParse(temp[7], out sca_x);
					float.TryParse(temp[8], out sca_y);
					float.TryParse(temp[9], out sca_z);

					Vector3 pos = new Vector3((float)pos_x, (float)pos_y, (float)pos_z);
					Vector3 rot = new Vector3((float)rot_x, (float)rot_y, (float)rot_z);
					Vector3 scale = new Vector3((float)sca_x, (float)sca_y, (float)sca_z);

					string[] myTextureColors = temp[11].Split('¦');
					string[] myTextureOffsets = temp[12].Split('¦');
					string[] texRotation = temp[13].Split('¦');
					string[] textureScales = temp[14].Split('¦');

					bool lamps = false;
					if(temp[15].ToLower() == "true") lamps = true;
					bool spots = false;
					if(temp[16].ToLower() == "true") spots = true;
					float highlightIntensity = 0.2f;
					float.TryParse(temp[17], out highlightIntensity);
					string[] emissions = temp[18].Split('¦');
					bool feets = false;
					if(temp[19].ToLower() == "true") feets = true;
					bool feets2 = false;
					if(temp[20].ToLower() == "true") feets2 = true;
					bool feets3 = false;
					if(temp[21].ToLower() == "true") feets3 = true;
					bool feets4 = false;
					if(temp[22].ToLower() == "true") feets4 = true;
					bool lampengruppe = false;
					if(temp[23].ToLower() == "true") lampengruppe = true;
					bool tablare = false;
					if(temp[24].ToLower() == "true") tablare = true;
					bool prospekte = false;
					if(temp[25].ToLower() == "true") prospekte = true;

					string[] myTextureNames = temp[26].Split('¦');
					string[] imagesBase64 = null;
					try {
						imagesBase64 = temp[27].Split('¦');
					} catch {
						//might not exist in old and stand alone save files.
					}
					string[] variableSize = new string[] { "0", "0" };
					if(temp.Length > 28) {
						variableSize = temp[28].Split('¦');
					}

					float monitorLight = 42;
					if(temp.Length > 29) {
						float.TryParse(temp[29], out monitorLight);
					}

					//IF IS KNOWN OBJECT
					if(loadedPrefab != null) {
						GameObject go = Instantiate(loadedPrefab);
						Manipulate manipulate = null;

						try {
							manipulate = go.GetComponent<Manipulate>();
						} catch {
							Global.ui_menu_tools.UpdateConsole("Component (manipulate) not found. prefab name: " + loadedPrefab.name);
						}

						if(manipulate != null) {
							//restore variable element size
							if(manipulate.variableSize && variableSize.Length > 1 && variableSize[0] != "0" && variableSize[1] != "0") {

								int vsX = 0;
								int vsY = 0;

								int.TryParse(variableSize[0], out vsX);
								int.TryParse(variableSize[1], out vsY);

								if(vsX > 61 && vsY > 61) {
									manipulate.sizeX = vsX;
									manipulate.sizeY = vsY;

									manipulate.systemGraphicDimensionW = vsX.ToString();
									manipulate.systemGraphicDimensionH = vsY.ToString();

									//transfer size values to new object
									Global.pocket2.SetVariableElementSize(go, manipulate);
								}
							}

							go.transform.position = pos;
							go.transform.rotation = Quaternion.Euler(rot);
							go.transform.localScale = scale;

							//Highlight-Elements
							for(int myC = 0; myC < manipulate.highlights.Count; myC++) {
								try {
									Renderer rend = manipulate.highlights[myC].gameObject.GetComponent<Renderer>();

									if(rend != null) {
										foreach(Material mat in rend.materials) {
											mat.color = ParseColor(myTextureColors[myC]);

											if(manipulate.subSystem != EfSystemDB.SystemSubTypeDB.Pflanzen && manipulate.subSystem != EfSystemDB.SystemSubTypeDB.Menschen && manipulate.subSystem != EfSystemDB.SystemSubTypeDB.Raumtrenner) {

												string myShaderName = "";
												try {
													myShaderName = rend.material.shader.name.ToString();
												} catch {
													Global.ui_menu_tools.UpdateConsole("catch: can't get shader name from: " + go.name + " -> " + manipulate.highlights[myC].name);
												}

												if(myShaderName != "Transparent/Reflective Specular" && myShaderName != "Solrivio/Solrivio_mat_metal_3") {
													Texture2D loadTexture = new Texture2D(2, 2);
													float scaleX = 1;
													float offsetX = 0;
													float scaleY = 1;
													float offsetY = 0;

													float emismax = 0;
													int rotation = 0;

													string[] savedScale = textureScales[myC].Split('&');
													string[] savedOffset = myTextureOffsets[myC].Split('&');

													if(Global.includedTexturNames.Contains(myTextureNames[myC])) {
														foreach(Material testMat in Global.ui_manipulate.includedTextures) {
															if(testMat.mainTexture.name == myTextureNames[myC]) {
																loadTexture.name = myTextureNames[myC];
																mat.mainTexture = testMat.mainTexture;

																if(savedScale.Count() > 1) {
																	float.TryParse(savedScale[0], out scaleX);
																	float.TryParse(savedOffset[0], out offsetX);
																	float.TryParse(savedScale[1], out scaleY);
																	float.TryParse(savedOffset[1], out offsetY);
																	mat.mainTextureScale = new Vector2(scaleX, scaleY);
																	mat.mainTextureOffset = new Vector2(offsetX, offsetY);
																} else {
																	float.TryParse(textureScales[myC], out scaleX);
																	float.TryParse(myTextureOffsets[myC], out offsetX);
																	mat.mainTextureScale = new Vector2(scaleX, 1);
																	mat.mainTextureOffset = new Vector2(offsetX, 0);
																}

																break;
															}
														}
													} else {

														if(imagesBase64 != null) {
															if(imagesBase64[myC] != "" && imagesBase64[myC] != "none") {

																ImageConversion.LoadImage(loadTexture, System.Convert.FromBase64String(imagesBase64[myC]));  //Automatically resizes the texture dimensions
																loadTexture.name = myTextureNames[myC];
																mat.mainTexture = loadTexture;

																if(savedScale.Count() > 1) {
																	float.TryParse(savedScale[0], out scaleX);
																	float.TryParse(savedOffset[0], out offsetX);
																	float.TryParse(savedScale[1], out scaleY);
																	float.TryParse(savedOffset[1], out offsetY);
																	mat.mainTextureScale = new Vector2(scaleX, scaleY);
																	mat.mainTextureOffset = new Vector2(offsetX, offsetY);
																} else {
																	float.TryParse(textureScales[myC], out scaleX);
																	float.TryParse(myTextureOffsets[myC], out offsetX);
																	mat.mainTextureScale = new Vector2(scaleX, 1);
																	mat.mainTextureOffset = new Vector2(offsetX, 0);
																}
															}
														}
													}

													float.TryParse(emissions[myC], out emismax);
													int.TryParse(texRotation[myC], out rotation);

													if(mat.HasProperty("_EmissionLM")) {
														mat.SetFloat("_EmissionLM", emismax);
													}
													if(mat.HasProperty("_isRotat")) {
														mat.SetInt("_isRotat", rotation);
													}
												}
											}
										}
									} else {
										Debug.Log("No renderer component found on the object: " + manipulate.highlights[myC].gameObject.name);
									}
								} catch {
									Global.ui_menu_tools.UpdateConsole("Error changing highlight object" + go.name + "[" + myC + "]");
								}
							}

							try {
								manipulate.lamps = lamps;
								manipulate.spots = spots;
								manipulate.brightness = highlightIntensity;
								if(lamps) {
									foreach(GameObject childObject in manipulate.Lampen) {
										childObject.SetActive(true);
									}
								}
								if(spots) {
									foreach(GameObject childObject in manipulate.Spots) {
										childObject.SetActive(true);
										childObject.GetComponent<Light>().intensity = highlightIntensity;
									}
								}
							} catch {
								Debug.Log("Error setting lamp state");
							}

							try {
								if(manipulate.Feets.Count > 3) {
									manipulate.Feets[0].SetActive(feets);
									manipulate.Feets[1].SetActive(feets2);
									manipulate.Feets[2].SetActive(feets3);
									manipulate.Feets[3].SetActive(feets4);
								}
								if(manipulate.Lampengruppe != null) {
									manipulate.Lampengruppe.SetActive(lampengruppe);
								}
								if(manipulate.Tablare != null) {
									manipulate.Tablare.SetActive(tablare);
								}
								if(manipulate.Prospekte != null) {
									manipulate.Prospekte.SetActive(prospekte);
								}
							} catch {
								Debug.Log("Error setting accesoires state");
							}

							if(manipulate.Monitor != null) {
								manipulate.Monitor.gameObject.transform.localScale = new Vector3(monitorLight, monitorLight, monitorLight);
							}
						}
					} else {
						Debug.Log("Object not Found");
						//try to load obj file else return
						try {
							Debug.Log("Try to load external obj file...");
							objPath = Path.Combine("Models", temp[0] + ".obj");
							StartCoroutine(ImportObjLoaderFromSave(objPath, temp, false));
						} catch {
							Debug.Log("Loading OBJ file failed...");
							Global.ui_menu_tools.UpdateConsole("Catch: tried to load OBJ file");
						}
					}

				}
			} else {
				//This part loads old save files
				foreach(string curLine in myDataStrings) {
					string[] temp = curLine.Split('#');

					string[] myTextureColors = temp[7].Split('¦');
					string[] myTextureScales = temp[13].Split('¦');
					string[] myTextureOffsets = temp[14].Split('¦');
					string[] myTexRotations = temp[15].Split('¦');
					string[] myTextureNames = temp[16].Split('¦');
					string[] myEmissions = null;
					if(temp.Length >= 21) {
						myEmissions = temp[20].Split('¦');
					}

					bool feets = false;
					bool feets2 = false;
					float hightlighIntensity = 0.2f;
					try {
						if(temp.Length >= 20) {

							if(temp[17].ToLower() == "true") feets = true;
							if(temp[18].ToLower() == "true") feets2 = true;
							try {
								hightlighIntensity = (float)Convert.ToDouble(temp[19]);
							} catch {

							}
						}
					} catch {

					}

					bool feets3 = false;
					bool feets4 = false;
					bool lampengruppe = false;
					bool tablare = false;
					bool prospekte = false;
					bool emitter = false;
					bool highlightChannel = false;
					if(temp.Length > 29) {
						bool.TryParse(temp[23], out feets3);
						bool.TryParse(temp[24], out feets4);
						bool.TryParse(temp[25], out lampengruppe);
						bool.TryParse(temp[26], out tablare);
						bool.TryParse(temp[27], out prospekte);
						bool.TryParse(temp[28], out emitter);
						bool.TryParse(temp[29], out highlightChannel);
					}
					string[] myBase64Images = null;
					if(temp.Length > 30) {
						myBase64Images = temp[30].Split('¦');
					}

					GameObject loadedPrefab = null;
					//using a custom (getResources) function (FindFirstKeyByValue) to iterate getResources.myObjects.Key-Value pairs
					int myKeyInfo = getResources.FindFirstKeyByValue(temp[0]);

					if(myKeyInfo >= 0) {
						loadedPrefab = getResources.myInventoryItems[myKeyInfo];
					}


					//IF IS KNOWN OBJECT
					if(loadedPrefab == null) {
						Debug.Log("Object not Found");
						//try to load obj file else return
						try {
							Debug.Log("Try to load external obj file...");
							objPath = Path.Combine("Models", temp[0] + ".obj");
							StartCoroutine(ImportObjLoaderFromSave(objPath, temp, true));
						} catch {
							Debug.Log("Loading OBJ file failed...");
							Global.ui_menu_tools.UpdateConsole("Catch: tried to load OBJ file");
						}
						continue;
					}

					GameObject go = Instantiate(loadedPrefab);
					Manipulate manipulate = go.GetComponent<Manipulate>();
					try {
						go.transform.position = new Vector3(float.Parse(temp[1]), float.Parse(temp[2]), float.Parse(temp[3]));
						go.transform.rotation = Quaternion.Euler(float.Parse(temp[4]), float.Parse(temp[5]), float.Parse(temp[6]));
						go.transform.localScale = new Vector3(float.Parse(temp[10]), float.Parse(temp[11]), float.Parse(temp[12]));
					} catch {
					}
					try {
						for(int myC = 0; myC < manipulate.highlights.Count; myC++) {
							//MESHRENDERER - normal Shader
							MeshRenderer originalRend = manipulate.highlights[myC].gameObject.GetComponent<MeshRenderer>();

							if(originalRend != null) {
								try {
									foreach(Material orMat in originalRend.materials) {
										orMat.color = ParseColor(myTextureColors[myC]);

										//Some objects need to be skipped - 
										if(orMat.shader.name != "Transparent/Reflective Specular") {
											//Texture scales and offset
											orMat.mainTextureScale = new Vector2(float.Parse(myTextureScales[myC]), 1);
											orMat.mainTextureOffset = new Vector2(float.Parse(myTextureOffsets[myC]), 0);
											//Emission
											if(myEmissions != null) {
												if(orMat.HasProperty("_EmissionLM")) {
													try {
														orMat.SetFloat("_EmissionLM", float.Parse(myEmissions[myC]));
													} catch {

													}
												}
											}

											if(orMat.HasProperty("_isRotat")) {
												orMat.SetInt("_isRotat", int.Parse(myTexRotations[myC]));
											}
										}
									}
								} catch {

								}
							} else {
								//SKINNEDMESH - alphaTrans
								SkinnedMeshRenderer SkinnedRend = manipulate.highlights[myC].gameObject.GetComponent<SkinnedMeshRenderer>();
								if(SkinnedRend != null) {
									try {
										SkinnedRend.material.color = ParseColor(myTextureColors[myC]);
										//Some objects need to be skipped for now as shader makes troubles (e.g: vitrine "Reflective")
										if(SkinnedRend.material.shader.name != "Transparent/Reflective Specular") {
											//Texture scales and offset
											SkinnedRend.material.mainTextureScale = new Vector2(float.Parse(myTextureScales[myC]), 1);
											SkinnedRend.material.mainTextureOffset = new Vector2(float.Parse(myTextureOffsets[myC]), 0);
											if(SkinnedRend.material.HasProperty("_isRotat")) {
												SkinnedRend.material.SetInt("_isRotat", int.Parse(myTexRotations[myC]));
											}
										}
									} catch {

									}
								}
							}

						}
					} catch {
						Global.ui_menu_tools.UpdateConsole("catch: Can't find MeshRenderer or SkinnedMeshRenderer to apply [Color, TextureScale, TextureOffset and TextureRotation]");
					}

					if(temp.Length > 30) {
						try {
							if(!isPreset && temp.Length > 16) {

								//Use Image Data from save
								//Only for high end models
								if(manipulate.subSystem != EfSystemDB.SystemSubTypeDB.Pflanzen && manipulate.subSystem != EfSystemDB.SystemSubTypeDB.Menschen && manipulate.subSystem != EfSystemDB.SystemSubTypeDB.Raumtrenner) {

									//only if it is not the refl shader (glass)
									if(manipulate.highlights[0].GetComponent<Renderer>().material.shader.name != "Transparent/Reflective Specular") {

										for(int myC = 0; myC < manipulate.highlights.Count; myC++) {
											if(myTextureNames != null && myTextureNames[myC] != "" && myTextureNames[myC] != "none") {

												string myShaderNameLocal = "";
												Renderer highlightRenderer = manipulate.highlights[myC].GetComponent<Renderer>();
												try {
													myShaderNameLocal = highlightRenderer.material.shader.name.ToString();
												} catch {
													Global.ui_menu_tools.UpdateConsole("catch: can't get shader name from: " + go.name + " -> " + manipulate.highlights[myC].name);
												}

												try {
													if(myShaderNameLocal != "Solrivio/Solrivio_mat_metal_3") {
														Texture2D loadTexture = new Texture2D(2, 2);
														ImageConversion.LoadImage(loadTexture, System.Convert.FromBase64String(myBase64Images[myC]));
														myBase64Images[myC] = null;
														foreach(Material mat in highlightRenderer.materials) {
															mat.mainTexture = loadTexture;
														}
													} else {
														myBase64Images[myC] = null;
													}
												} catch {
													Global.ui_menu_tools.UpdateConsole("catch: load images [23] : " + myTextureNames[myC].ToString());
													myBase64Images[myC] = null;
												}
											}
										}
									}
								}
							}
						} catch {

						}
					} else {
						try {
							if(!isPreset && temp.Length > 16) {

								//Use Image Data from save
								//Only for high end models
								if(manipulate.subSystem != EfSystemDB.SystemSubTypeDB.Pflanzen && manipulate.subSystem != EfSystemDB.SystemSubTypeDB.Menschen && manipulate.subSystem != EfSystemDB.SystemSubTypeDB.Raumtrenner) {

									//only if it is not the refl shader (glass)
									if(manipulate.highlights[0].GetComponent<Renderer>().material.shader.name != "Transparent/Reflective Specular") {

										for(int myC = 0; myC < manipulate.highlights.Count; myC++) {
											if(myTextureNames[myC] != "" && myTextureNames[myC] != "none") {
												if(isOnline) {
													try {
														StartCoroutine(LoadImageFromServer(manipulate.highlights[myC].GetComponent<Renderer>(), myC, myTextureNames[myC], onlinePath));
													} catch {
														Global.ui_menu_tools.UpdateConsole("catch: load images [16] : " + myTextureNames[myC]);
													}
												} else {

													string myShaderNameLocal = "";
													try {
														myShaderNameLocal = manipulate.highlights[myC].GetComponent<Renderer>().material.shader.name.ToString();
													} catch {
														Global.ui_menu_tools.UpdateConsole("catch: can't get shader name from: " + go.name + " -> " + manipulate.highlights[myC].name);
													}

													try {
														if(myShaderNameLocal != "Solrivio/Solrivio_mat_metal_3") {
															StartCoroutine(LoadTexture(go, myC, myTextureNames[myC]));
														}
													} catch {
														Global.ui_menu_tools.UpdateConsole("catch: load images [16] : " + myTextureNames[myC]);
													}
												}
											}
										}
									}
								}
							}
						} catch {

						}
					}


					if(temp.Length >= 20) {
						try {
							manipulate.lamps = feets;
							manipulate.spots = feets2;
							manipulate.brightness = hightlighIntensity;
							if(feets) {
								foreach(GameObject childObject in manipulate.Lampen) {
									childObject.SetActive(true);
								}
							}
							if(feets2) {
								foreach(GameObject childObject in manipulate.Spots) {
									childObject.SetActive(true);
									childObject.GetComponent<Light>().intensity = hightlighIntensity;
								}
							}
						} catch {

						}
					}
				}



				//OLD- SAVE FILES
				//at load time, also set the grid and telsalix according to give url (if set)
				try {

					//WORKS ONLY FOR VERY FIRST OBJECT
					string[] temparray = myDataStrings[0].Split('#');
					applyGrid(int.Parse(temparray[8]), int.Parse(temparray[9]));

					Global.gridController.ChangeGrid(int.Parse(temparray[8]), int.Parse(temparray[9]));
					string feetHighlightObject = "";
					string feetHighlightColor = "0";
					if(temparray.Length >= 23) {
						feetHighlightObject = temparray[21];
						feetHighlightColor = temparray[22];

						if(feetHighlightObject != "" && feetHighlightObject != "empty") {
							foreach(Material mat in RendaVex.UIHandler.floorMaterialCollection) {
								if(mat.name == feetHighlightObject) {
									ui_menu_booth.isUserFloor = false;
									Global.floorObj.gameObject.GetComponent<MeshRenderer>().material = mat;
									ui_menu_booth.ApplyFloorDimension();

									RendaVex.UIHandler.ui_floorMenu.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Toggle>().isOn = true;
								}
							}
						} else {
							RendaVex.UIHandler.ui_floorMenu.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Toggle>().isOn = false;
						}

						//For Telsalix
						if(feetHighlightColor == "1") {
							RendaVex.UIHandler.ui_boothSymaKopfToggle.isOn = true;
						} else if(feetHighlightColor == "2") {
							RendaVex.UIHandler.ui_boothSymaElToggle.isOn = true;
						} else if(feetHighlightColor == "3") {
							RendaVex.UIHandler.ui_boothSymaErToggle.isOn = true;
						} else if(feetHighlightColor == "4") {
							RendaVex.UIHandler.ui_boothSymaReihenToggle.isOn = true;
						} else if(RendaVex.UIHandler.ui_boothSymaKopfToggle.isOn) {
							RendaVex.UIHandler.ui_boothSymaKopfToggle.isOn = false;
						} else if(RendaVex.UIHandler.ui_boothSymaElToggle.isOn) {
							RendaVex.UIHandler.ui_boothSymaElToggle.isOn = false;
						} else if(RendaVex.UIHandler.ui_boothSymaErToggle.isOn) {
							RendaVex.UIHandler.ui_boothSymaErToggle.isOn = false;
						} else if(RendaVex.UIHandler.ui_boothSymaReihenToggle.isOn) {
							RendaVex.UIHandler.ui_boothSymaReihenToggle.isOn = false;
						}

						RendaVex.UIHandler.ui_boothSizeMenu.GetComponent<UI_Menu_Booth>().recalculateSyma();
					} else {
						//close Telsalix
						if(RendaVex.UIHandler.ui_boothSymaKopfToggle.isOn) {
							RendaVex.UIHandler.ui_boothSymaKopfToggle.isOn = false;
						} else if(RendaVex.UIHandler.ui_boothSymaElToggle.isOn) {
							RendaVex.UIHandler.ui_boothSymaElToggle.isOn = false;
						} else if(RendaVex.UIHandler.ui_boothSymaErToggle.isOn) {
							RendaVex.UIHandler.ui_boothSymaErToggle.isOn = false;
						} else if(RendaVex.UIHandler.ui_boothSymaReihenToggle.isOn) {
							RendaVex.UIHandler.ui_boothSymaReihenToggle.isOn = false;
						}

						//close Floor
						RendaVex.UIHandler.ui_floorMenu.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Toggle>().isOn = false;
					}

					Global.ui_menu_floor.FloorCheckboxChanged();
				} catch {
					Global.ui_menu_tools.UpdateConsole("catch: apply grid values [8+9]");
				}
			}

			showSaveList = false;
			Global.isLocalDialog = false;
			Global.ui_messages.ShowMessage(RendaVex.UIHandler.ui_message_loadDone);
			Global.ui_menu_tools.UpdateConsole("Save Loaded!");
			Debug.Log("Save Loaded!");

			if(isPreset | isOnline) {
				Global.saveAndLoad.SetOverwriteButtonState(false);
			} else {
				Global.saveAndLoad.SetOverwriteButtonState(true);
			}

		} catch(Exception ex) {
			showSaveList = false;
			Global.isLocalDialog = false;
			Global.ui_menu_tools.UpdateConsole("Something is wrong with this file...: " + ex);

			Debug.Log("Something is wrong with this file...: " + ex);
			Debug.Log("mySave.Length: " + mySave.Length + " characters found in this save.");
			return;
		}

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		Global.webglmemory.UpdateMemoryUsedWithoutDelay();

	}

	//LOAD STANDALONE: taking the save from file, local saves
	public void GetFileContentAsString(String fileName) {
		try {
			String contentString = "";
			bool fileExist = false;
			String url = Path.Combine(Directory.GetCurrentDirectory(), "Saves");
			Global.lastLoadedSaveLocation = url;

			//search for any extension, but prefer *.efed files
			String url_efed = Path.Combine(url, fileName + ".efed");
			String url_txt = Path.Combine(url, fileName + ".txt");
			if(File.Exists(url_efed)) {
				url = url_efed;
				fileExist = true;
			} else if(File.Exists(url_txt)) {
				url = url_txt;
				fileExist = true;
			} else {
				fileExist = false;
			}

			if(fileExist) {
				StreamReader reader = new StreamReader(url);
				contentString = reader.ReadToEnd();
				reader.Close();

				LoadFile(contentString, false, false, "");
			} else {
				Global.ui_menu_tools.UpdateConsole("efed-file not found: " + url_efed);
				Global.ui_menu_tools.UpdateConsole("txt-file not found: " + url_txt);
			}
		} catch(Exception ex) {
			Global.ui_menu_tools.UpdateConsole("Can not read the save file: " + fileName + " (" + ex.Message + ")");
		}
	}

	//convert strings (e.g from a save text file) into floats etc..
	public Color ParseColor(string col) {
		string[] temp = col.Split(","[0]);
		Color output;
		output = new Color();

		for(int i = 0; i < 4; i++) {
			output[i] = float.Parse(temp[i], CultureInfo.InvariantCulture);
		}

		return output;
	}

	public void SavedFileSelected(string url) {
		StartCoroutine(LoadText(url));
	}

	IEnumerator LoadText(string url) {
		yield return new WaitForEndOfFrame();
		string fileExt = url.GetLast(Global.saveExtension.Length);

		//it gets the string and sends it off to LoadFile()
		if(fileExt == ".txt" || fileExt == Global.saveExtension || Application.platform == RuntimePlatform.WebGLPlayer) {
			string content = "";
			yield return StartCoroutine(Global.UWR_GET_STRING(url, value => content = value));

			if(content != "") {
				if(Application.platform == RuntimePlatform.WebGLPlayer) {
					LoadFile(content, false, true, "");
				} else {
					LoadFile(content, false, false, "");
				}
			}
		} else {
			Debug.Log("only txt and efed files allowed. Wrong Extension: " + fileExt);
			Global.ui_menu_tools.UpdateConsole("only txt and efed files allowed. Wrong Extension: " + fileExt);
			Global.ui_messages.ShowMessage(RendaVex.UIHandler.ui_message_wrongFileType);
		}
	}

	IEnumerator LoadTexture(GameObject inst, int index, string fn) {
		var filePath = "";
		try {
			if(Global.isLocalDialog) {
				if(imagesFromApplicationLocation) {
					filePath = Path.Combine(Directory.GetCurrentDirectory(), "Saves");
					filePath = Path.Combine(filePath, fn + ".png");
				} else {
					filePath = Path.Combine(Global.lastLoadedSaveLocation, fn + ".png");
				}
			} else {
				filePath = Path.Combine("Saves", fn + ".png");
				filePath = Path.Combine(Directory.GetCurrentDirectory(), filePath);
			}
		} catch {

		}

		Texture2D texture = null;
		Debug.Log(filePath);
		yield return StartCoroutine(Global.UWR_GET_TEXTURE(filePath, value => texture = value));
		if(texture != null) {
			try {
				Renderer r = inst.gameObject.GetComponent<Manipulate>().highlights[index].gameObject.GetComponent<Renderer>();
				if(r != null) {
					foreach(Material mat in r.materials) {
						mat.mainTexture = texture;
					}
				}
			} catch {
			}
		} else {
			Debug.Log("Error. Can not get the texture. (UWR_GET_TEXTURE)");
		}
	}

	IEnumerator ImportObjLoader(string startpath) {
		GameObject obj = new Dummiesman.OBJLoader().Load(startpath);
		obj.tag = "Prefab";
		// Needed for manipulate.cs raycast
		obj.AddComponent<BoxCollider>();
		obj.GetComponent<BoxCollider>().isTrigger = true;
		obj.AddComponent<Manipulate>();
		Manipulate manipulate = obj.GetComponent<Manipulate>();
		manipulate.system = EfSystemDB.SystemTypeDB.Deko;
		manipulate.systemSize = "System-Grösse...";
		manipulate.systemTitle = Path.GetFileNameWithoutExtension(startpath);
		manipulate.isHL = true;

		//multiple highlight elements are used now
		foreach(Transform child in obj.transform) {
			if(child.name == "Highlight" || child.name == "Highlight_1" || child.name == "Highlight_2" || child.name == "Highlight_3" || child.name == "Highlight_4") {
				manipulate.highlights.Add(child.gameObject);

				//Allow Multi Highlight color preservation
				if(child.gameObject.GetComponent<Renderer>().materials[0].HasProperty("_DynamicEmissionLM")) {
					child.gameObject.GetComponent<Renderer>().materials[0].SetInt("_DynamicEmissionLM", 1);
				} else {
					Debug.Log("_DynamicEmissionLM property not found");
				}
			}
		}

		//backup-save
		if(manipulate.highlights.Count <= 0) {
			manipulate.highlights.Add(obj.transform.GetChild(0).gameObject);
		}

		Global.ui_menu_tools.UpdateConsole("3D-Model imported");

		bool hasBounds = false;
		Bounds combinedBounds = new Bounds(Vector3.zero, Vector3.zero);

		for(int i = 0; i < obj.transform.childCount; i++) {
			Renderer rend = obj.transform.GetChild(i).GetComponent<Renderer>();
			if(rend != null) {
				if(hasBounds) {
					combinedBounds.Encapsulate(rend.bounds);
				} else {
					combinedBounds = rend.bounds;
					hasBounds = true;
				}
			}
		}

		BoxCollider collider = (BoxCollider)obj.GetComponent<Collider>();
		collider.center = combinedBounds.center;
		collider.size = combinedBounds.size;
		obj.transform.localScale = Vector3.one * Global.pocketUI2.objImportScale;

		//instead of having an object follow the mouse pointer, insert object to scene at mouse position
		obj.GetComponent<Manipulate>().insertObject = true;

		yield return null;
	}

	IEnumerator ImportObjLoaderFromSave(string startpath, string[] myDataStrings, bool oldFormat) {
		startpath = Path.Combine(Directory.GetCurrentDirectory(), startpath);
		if(File.Exists(startpath)) {
			GameObject obj = new Dummiesman.OBJLoader().Load(startpath);
			obj.tag = "Prefab";
			// Needed for manipulate.cs raycast
			obj.AddComponent<BoxCollider>();
			obj.GetComponent<BoxCollider>().isTrigger = true;
			obj.AddComponent<Manipulate>();
			Manipulate manipulate = obj.GetComponent<Manipulate>();
			manipulate.system = EfSystemDB.SystemTypeDB.Deko;
			manipulate.systemSize = "System-Grösse...";
			manipulate.systemTitle = Path.GetFileNameWithoutExtension(startpath);
			manipulate.isHL = true;

			float pos_x = 0;
			float pos_y = 0;
			float pos_z = 0;

			float rot_x = 0;
			float rot_y = 0;
			float rot_z = 0;

			float sca_x = 1;
			float sca_y = 1;
			float sca_z = 1;

			float.TryParse(myDataStrings[1], out pos_x);
			float.TryParse(myDataStrings[2], out pos_y);
			float.TryParse(myDataStrings[3], out pos_z);
			float.TryParse(myDataStrings[4], out rot_x);
			float.TryParse(myDataStrings[5], out rot_y);
			float.TryParse(myDataStrings[6], out rot_z);
			float.TryParse(myDataStrings[oldFormat ? 10 : 7], out sca_x);
			float.TryParse(myDataStrings[oldFormat ? 11 : 8], out sca_y);
			float.TryParse(myDataStrings[oldFormat ? 12 : 9], out sca_z);

			Vector3 pos = new Vector3(pos_x, pos_y, pos_z);
			Vector3 rot = new Vector3(rot_x, rot_y, rot_z);
			Vector3 scale = new Vector3(sca_x, sca_y, sca_z);

			//old save files keep the colour at 7, the scale at 10-12 and the textures at 13-16 and 30
			string[] myTextureColors = myDataStrings[oldFormat ? 7 : 11].Split('¦');
			string[] myTextureOffsets = myDataStrings[oldFormat ? 14 : 12].Split('¦');
			string[] texRotation = myDataStrings[oldFormat ? 15 : 13].Split('¦');
			string[] textureScales = myDataStrings[oldFormat ? 13 : 14].Split('¦');
			string[] myTextures = myDataStrings[oldFormat ? 16 : 26].Split('¦');
			string[] myImages = null;
			try {
				myImages = myDataStrings[oldFormat ? 30 : 27].Split('¦');
			} catch {

			}

			//multiple
			foreach(Transform child in obj.transform) {
				if(child.name == "Highlight" || child.name == "Highlight_1" || child.name == "Highlight_2" || child.name == "Highlight_3" || child.name == "Highlight_4") {
					manipulate.highlights.Add(child.gameObject);

					//Allow Multi Highlight color preservation
					if(child.gameObject.GetComponent<Renderer>().materials[0].HasProperty("_DynamicEmissionLM")) {
						child.gameObject.GetComponent<Renderer>().materials[0].SetInt("_DynamicEmissionLM", 1);
					} else {
						Debug.Log("_DynamicEmissionLM property not found");
					}
				}
			}

			//backup-save
			if(manipulate.highlights.Count <= 0) {
				manipulate.highlights.Add(obj.transform.GetChild(0).gameObject);
			}

			bool hasBounds = false;
			Bounds combinedBounds = new Bounds(Vector3.zero, Vector3.zero);

			for(int i = 0; i < obj.transform.childCount; i++) {
				Renderer rend = obj.transform.GetChild(i).GetComponent<Renderer>();
				if(rend != null) {
					if(hasBounds) {
						combinedBounds.Encapsulate(rend.bounds);
					} else {
						combinedBounds = rend.bounds;
						hasBounds = true;
					}
				}
			}

			BoxCollider collider = (BoxCollider)obj.GetComponent<Collider>();
			collider.center = combinedBounds.center;
			collider.size = combinedBounds.size;

			try {
				obj.transform.position = pos;
				obj.transform.rotation = Quaternion.Euler(rot);
				obj.transform.localScale = scale;
			} catch {
				Global.ui_menu_tools.UpdateConsole("catch: apply transform [1,2,3,4,5,6,10,11,12]");
			}

			Renderer renderer = obj.gameObject.GetComponent<Manipulate>().highlights[0].gameObject.GetComponent<Renderer>();
			if(renderer != null) {
				try {
					renderer.material.color = ParseColor(myTextureColors[0]);

					if(myImages != null) {
						if(myImages[0] != "" && myImages[0] != "none") {
							Texture2D mytexture = new Texture2D(2, 2);
							ImageConversion.LoadImage(mytexture, System.Convert.FromBase64String(myImages[0]));
							mytexture.name = myTextures[0];
							foreach(Material mat in renderer.materials) {
								mat.mainTexture = mytexture;
							}
						}
					}
					renderer.material.mainTextureScale = new Vector2(float.Parse(textureScales[0]), 1);
					renderer.material.mainTextureOffset = new Vector2(float.Parse(myTextureOffsets[0]), 0);
					if(renderer.material.HasProperty("_isRotat")) {
						renderer.material.SetInt("_isRotat", int.Parse(texRotation[0]));
					}
				} catch {
					Global.ui_menu_tools.UpdateConsole("catch: apply (front) color [7] ... texture scale and offset [13+14+15] ignored ... Set TextureRotation failed.");
				}
			}
		} else {
			Global.ui_menu_tools.UpdateConsole("File not found:  " + startpath);
			Global.ui_messages.ShowMessage(RendaVex.UIHandler.ui_message_objNotFound);
		}

		yield return null;
	}

	public enum ImageFilterMode : int {
		Nearest = 0,
		Biliner = 1,
		Average = 2
	}

	public static Texture2D ResizeTexture(Texture2D pSource, ImageFilterMode pFilterMode, float pScale) {

		//*** Variables
		int i;

		//*** Get All the source pixels
		Color[] aSourceColor = pSource.GetPixels(0);
		Vector2 vSourceSize = new Vector2(pSource.width, pSource.height);

		//*** Calculate New Size
		float xWidth = Mathf.RoundToInt((float)pSource.width * pScale);
		float xHeight = Mathf.RoundToInt((float)pSource.height * pScale);

		//*** Make New
		Texture2D oNewTex = new Texture2D((int)xWidth, (int)xHeight, TextureFormat.RGBA32, false);

		//*** Make destination array
		int xLength = (int)xWidth * (int)xHeight;
		Color[] aColor = new Color[xLength];

		Vector2 vPixelSize = new Vector2(vSourceSize.x / xWidth, vSourceSize.y / xHeight);

		//*** Loop through destination pixels and process
		Vector2 vCenter = new Vector2();
		for(i = 0; i < xLength; ++i) {

			//*** Figure out x&y
			float xX = (float)i % xWidth;
			float xY = Mathf.Floor((float)i / xWidth);

			//*** Calculate Center
			vCenter.x = (xX / xWidth) * vSourceSize.x;
			vCenter.y = (xY / xHeight) * vSourceSize.y;

			//*** Do Based on mode
			//*** Nearest neighbour (testing)
			if(pFilterMode == ImageFilterMode.Nearest) {

				//*** Nearest neighbour (testing)
				vCenter.x = Mathf.Min(Mathf.Round(vCenter.x), vSourceSize.x - 1);
				vCenter.y = Mathf.Min(Mathf.Round(vCenter.y), vSourceSize.y - 1);

				//*** Calculate source index
				int xSourceIndex = (int)((vCenter.y * vSourceSize.x) + vCenter.x);

				//*** Copy Pixel
				aColor[i] = aSourceColor[xSourceIndex];
			}

			//*** Bilinear
			else if(pFilterMode == ImageFilterMode.Biliner) {

				//*** Get Ratios
				float xRatioX = vCenter.x - Mathf.Floor(vCenter.x);
				float xRatioY = vCenter.y - Mathf.Floor(vCenter.y);

				//*** Get Pixel index's
				int xIndexTL = (int)((Mathf.Floor(vCenter.y) * vSourceSize.x) + Mathf.Floor(vCenter.x));
				int xIndexTR = (int)((Mathf.Floor(vCenter.y) * vSourceSize.x) + Mathf.Min(Mathf.Ceil(vCenter.x), vSourceSize.x - 1));
				int xIndexBL = (int)((Mathf.Min(Mathf.Ceil(vCenter.y), vSourceSize.y - 1) * vSourceSize.x) + Mathf.Floor(vCenter.x));
				int xIndexBR = (int)((Mathf.Min(Mathf.Ceil(vCenter.y), vSourceSize.y - 1) * vSourceSize.x) + Mathf.Min(Mathf.Ceil(vCenter.x), vSourceSize.x - 1));

				//*** Calculate Color
				aColor[i] = Color.Lerp(
					Color.Lerp(aSourceColor[xIndexTL], aSourceColor[xIndexTR], xRatioX),
					Color.Lerp(aSourceColor[xIndexBL], aSourceColor[xIndexBR], xRatioX),
					xRatioY
				);
			}

			//*** Average
			else if(pFilterMode == ImageFilterMode.Average) {

				//*** Calculate grid around point
				int xXFrom = (int)Mathf.Max(Mathf.Floor(vCenter.x - (vPixelSize.x * 0.5f)), 0);
				int xXTo = (int)Mathf.Min(Mathf.Ceil(vCenter.x + (vPixelSize.x * 0.5f)), vSourceSize.x);
				int xYFrom = (int)Mathf.Max(Mathf.Floor(vCenter.y - (vPixelSize.y * 0.5f)), 0);
				int xYTo = (int)Mathf.Min(Mathf.Ceil(vCenter.y + (vPixelSize.y * 0.5f)), vSourceSize.y);

				//*** Loop and accumulate
				Color oColorTemp = new Color();
				float xGridCount = 0;
				for(int iy = xYFrom; iy < xYTo; iy++) {
					for(int ix = xXFrom; ix < xXTo; ix++) {

						//*** Get Color
						oColorTemp += aSourceColor[(int)(((float)iy * vSourceSize.x) + ix)];

						//*** Sum
						++xGridCount;
					}
				}

				//*** Average Color
				aColor[i] = oColorTemp / (float)xGridCount;
			}
		}

		//*** Set Pixels
		oNewTex.SetPixels(aColor);
		oNewTex.Apply();

		//*** Return
		return oNewTex;
	}

	public void applyGrid(int gx, int gz) {
		Global.gridController.gridX = gx;
		Global.gridController.gridZ = gz;
		Global.gridController.ChangeGrid(gx, gz);
		ui_menu_booth.ApplyFloorDimension();
	}

	public void applyTelsalix(string telsalixTyp) {
		if(telsalixTyp == "1") {
			RendaVex.UIHandler.ui_boothSymaKopfToggle.isOn = true;
		} else if(telsalixTyp == "2") {
			RendaVex.UIHandler.ui_boothSymaElToggle.isOn = true;
		} else if(telsalixTyp == "3") {
			RendaVex.UIHandler.ui_boothSymaErToggle.isOn = true;
		} else if(telsalixTyp == "4") {
			RendaVex.UIHandler.ui_boothSymaReihenToggle.isOn = true;
		} else if(RendaVex.UIHandler.ui_boothSymaKopfToggle.isOn) {
			RendaVex.UIHandler.ui_boothSymaKopfToggle.isOn = false;
		} else if(RendaVex.UIHandler.ui_boothSymaElToggle.isOn) {
			RendaVex.UIHandler.ui_boothSymaElToggle.isOn = false;
		} else if(RendaVex.UIHandler.ui_boothSymaErToggle.isOn) {
			RendaVex.UIHandler.ui_boothSymaErToggle.isOn = false;
		} else if(RendaVex.UIHandler.ui_boothSymaReihenToggle.isOn) {
			RendaVex.UIHandler.ui_boothSymaReihenToggle.isOn = false;
		}
		RendaVex.UIHandler.ui_boothSizeMenu.GetComponent<UI_Menu_Booth>().recalculateSyma();
	}

	public void SetOverwriteButtonState(bool updateOverwrite)
	{
		if(UnityEngine.Application.platform != RuntimePlatform.WebGLPlayer) {
			if(updateOverwrite) {
				Global.saveAndLoad.overwriteButton.transform.GetChild(0).gameObject.GetComponent<Text>().text = Global.saveAndLoad.overwriteTempText.GetComponent<Text>().text + "\n" + lastDownloadName;
				Global.saveAndLoad.overwriteButton.interactable = true;
				Global.saveAndLoad.sceneTitle.text = lastDownloadName;
			} else {
				Global.saveAndLoad.overwriteButton.transform.GetChild(0).gameObject.GetComponent<Text>().text = Global.saveAndLoad.overwriteTempText.GetComponent<Text>().text;
				Global.saveAndLoad.overwriteButton.interactable = false;
				Global.saveAndLoad.sceneTitle.text = "...";
			}
		} else {
			Global.saveAndLoad.overwriteButton.transform.GetChild(0).gameObject.GetComponent<Text>().text = Global.saveAndLoad.overwriteTempText.GetComponent<Text>().text;

		}
	}

	public static bool ssCopy = false;

	IEnumerator LoadImageFromServer(Renderer renderer, int index, string jpgFile, string path) {
		Texture2D texture = null;
		Debug.Log(path + jpgFile + ".jpg");
		yield return StartCoroutine(Global.UWR_GET_TEXTURE(path + jpgFile + ".jpg", value => texture = value));
		if(texture != null) {
			try {
				if(renderer != null) {
					foreach(Material mat in renderer.materials) {
						mat.mainTexture = texture;
					}
				}
			} catch {
			}
		} else {
			Debug.Log("Error. Can not get the texture. (UWR_GET_TEXTURE)");
		}
	}
}
