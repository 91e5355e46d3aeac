/*
 * Turns mouse and key input on one placed product into edits of its transform, its materials and
 * the editor's UI state. A press with a mode key over the active object sets a mode flag
 * (isDragging, isEditHeight, isEditScale or isRotate). Update then applies that mode every frame
 * until the button is released. Each mode start stores undo values through ctrlzy and each release
 * stores redo values. The active camera controller is switched off by DisableControls while a mode
 * runs and switched back on by EnableControls. OnMouseEnter, OnMouseExit and OnMouseOver handle
 * hover highlighting, cursor images and single-key commands, and several branches also move
 * Global.tutorialStep forward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The raycast checks compare the hit's root with this transform, so the component is expected on
/// the root object of a product, and shared editor state is read from and written to the static
/// Global.
/// </summary>
public class Manipulate : MonoBehaviour
{
	/// <summary>
	/// Rotation mode flag: set when a mouse button goes down with a rotate key held over this
	/// object, and cleared when either button is released.
	/// </summary>
	private bool isRotate;
	/// <summary>
	/// Target position worked out each frame during dragging or height editing, then written to the
	/// transform.
	/// </summary>
	private Vector3 moveTo;
	/// <summary>
	/// Mouse delta for this frame during rotation: the negated Y axis plus the negated X axis, so
	/// moving up or left both give positive values.
	/// </summary>
	private float x;
	/// <summary>
	/// Camera objects found by name in Awake; ControllerHandler.currentCam 0, 1 or 2 picks which
	/// one's controller is toggled.
	/// </summary>
	private GameObject orbitCamera;
	private GameObject firstPersonController;
	private GameObject topCamera;
	/// <summary>
	/// Half-width of the allowed floor area: dragged X and Z positions are clamped to the range
	/// [-newsize, newsize].
	/// </summary>
	private float newsize;
	private Color tmpColor;
	/// <summary>
	/// Accumulates scaled mouse motion for grid-snapped rotation until it reaches one rotation
	/// step; it is reset after each step and on release.
	/// </summary>
	private float mouseInputTemp;
	/// <summary>
	/// Accumulates mouse height motion for grid-snapped height editing until it carries the object
	/// more than one grid step; it is reset after each step and on release.
	/// </summary>
	private float heightInputTemp;
	/// <summary>
	/// Sum of absolute mouse-axis motion used by the tutorial; it is reset when a mode starts and
	/// again when a threshold moves the tutorial on.
	/// </summary>
	private float tmpTutorialMouseValue;
	/// <summary>
	/// Left at its default value and passed to every Cursor.SetCursor call.
	/// </summary>
	private CursorMode cursorMode;
	/// <summary>
	/// Assigned only in the "Start" scene; every undo and redo record made by this component goes
	/// through it.
	/// </summary>
	private CtrlZY ctrlzy;
	/// <summary>
	/// Scratch ray and hit shared by the mode-start checks in Update.
	/// </summary>
	private Ray ray;
	private RaycastHit hit;

	[System.NonSerialized]
	public bool isDragging = false;
	[System.NonSerialized]
	public bool isEditHeight = false;
	[System.NonSerialized]
	public bool isEditScale = false;
	[System.NonSerialized]
	public Plane dragPlane;
	[System.NonSerialized]
	public float differenzX;
	[System.NonSerialized]
	public float differenzZ;
	[System.NonSerialized]
	public float differenzY;
	/// <summary>
	/// Degrees per unit of mouse axis in free rotation, and the scale factor for the grid-rotation
	/// accumulator.
	/// </summary>
	private float rotateSpeed = 20f;
	/// <summary>
	/// Raycast length; Plane.Raycast also writes its hit distance into it through the out
	/// parameter, which is why it is set to 1000 before each cast.
	/// </summary>
	private float distance = 1000f;
	[System.NonSerialized]
	public float brightness = 0.2f;
	/// <summary>
	/// Pixel offset of the click point inside every custom cursor texture.
	/// </summary>
	private Vector2 hotSpot = new Vector2(16, 16);
	
	[System.NonSerialized]
	public int currentHighlight = 0;


	public bool isInvisible = false;

	public bool isInventorySystemMaster = false;
	public bool isInventoryMaster = false;
	public float inventorySortOrder = 0f;
	public Sprite sprite;

	[System.NonSerialized]
	public Vector3 refVector = Vector3.zero;
	public string artikelNr = "";
	/// <summary>
	/// Child objects whose materials receive the _Metallic highlight and texture edits; copies and
	/// panel swaps copy their materials index by index, so both objects need matching order.
	/// </summary>
	public List<GameObject> highlights = new List<GameObject>();
	/// <summary>
	/// Product category values that decide which edits are allowed, such as height editing only for
	/// certain system and sub-system combinations.
	/// </summary>
	public EfSystemDB.SystemTypeDB system;
	public EfSystemDB.SystemSubTypeDB subSystem;
	public string systemSize = "";
	/// <summary>
	/// Compared against "Screen", "Exponat" and "Grafik" to allow or block edits, and shown as the
	/// hover header title.
	/// </summary>
	public string systemTitle = "";
	/// <summary>
	/// Dimension strings joined into the hover text; empty or "0" values are left out.
	/// </summary>
	public string systemGraphicDimensionW = "";
	public string systemGraphicDimensionH = "";
	public string systemLength = "";

	/// <summary>
	/// When the object is copied, the copy's Monitor gets this Monitor's X scale rounded to one
	/// decimal, applied on all three axes.
	/// </summary>
	public GameObject Monitor;

	/// <summary>
	/// Threshold for snapTolerance: once it is reached, the object counts as no longer snapped.
	/// </summary>
	private float snapToleranceValue = 5f;
	/// <summary>
	/// Base radius for the snap point colliders, reduced by each point's position in the list in
	/// Awake.
	/// </summary>
	private float snapRadius = 0.04f;

	[System.NonSerialized]
	public bool snaped = false;
	[System.NonSerialized]
	public bool insertObject = false;
	[System.NonSerialized]
	public bool selected = false;
	[System.NonSerialized]
	public bool snapAble = false;
	[System.NonSerialized]
	public List<Transform> snapPointList = new List<Transform>();
	[System.NonSerialized]
	public float snapTolerance = 5f;

	/// <summary>
	/// Optional part groups whose active state is copied to copies; Lampengruppe or any entry in
	/// Feets also lets the feet key select this object.
	/// </summary>
	public GameObject Lampengruppe;
	public GameObject Tablare;
	public GameObject Prospekte;

	[System.NonSerialized]
	public List<GameObject> Lampen = new List<GameObject>();
	[System.NonSerialized]
	public List<GameObject> Spots = new List<GameObject>();
	/// <summary>
	/// Prefab variants for the Q key: curPanel indexes the variant in use, and Q creates the next
	/// variant in place of this object.
	/// </summary>
	public List<GameObject> Panel = new List<GameObject>();
	[System.NonSerialized]
	public int curPanel = 0;
	public List<GameObject> Feets = new List<GameObject>();
	[System.NonSerialized]
	public List<GameObject> verbundeneFronten = new List<GameObject>();

	/// <summary>
	/// Starting active state for the lamp and spot children gathered in Awake.
	/// </summary>
	public bool lamps = false;
	public bool spots = false;
	public bool isHL = false;
	public string datenblatt = "";

	[System.NonSerialized]
	public int index = 0;

	public float insertPointY = 0f;

	//Variable size
	public bool variableSize = false;
	/// <summary>
	/// Size values passed on to copies, which Global.pocket2.SetVariableElementSize then uses when
	/// variableSize is set.
	/// </summary>
	public int sizeX = 0;
	public int sizeY = 0;
	public int sizeZ = 0;

	public List<GameObject> variableObjects = new List<GameObject>();

	//UI 2.0
	public bool unavailable = false;
	/// <summary>
	/// Running hover fade, kept so OnMouseExit can stop it.
	/// </summary>
	private Coroutine cor;
	public bool replaced = false;

	//View mode state of object
	private bool one_click = false;
	private float timer_for_double_click;
	private float delay = 0.3f;



	/// <summary>
	/// Finds the undo manager and cameras, gathers snap points, lamps and spots, and sets the panel
	/// index before any Update runs.
	/// </summary>
	private void Awake ()
	{
		// Outside the "Start" scene ctrlzy stays unassigned; the mouse handlers also act only in
		// that scene.
		if (SceneManager.GetActiveScene().name == "Start") {
			ctrlzy = GameObject.Find ("Pocket").GetComponent<CtrlZY>();
		}
		//Camera in East_V2
		orbitCamera = GameObject.Find ("Camera");
		//Camera in Start
		firstPersonController = GameObject.Find("First Person Controller");
		//Camera Top i Start
		topCamera = GameObject.Find("CameraTop");
            
		// Example: a worldSize of 5 gives newsize 20, so dragging is limited to X and Z between
		// -20 and 20.
		newsize = WorldSize.worldSize * 4;
			
		// An exception from any lookup skips the rest of the S1 to S8 search without an error.
		try{
		Transform snapParent 	= FindTransform (gameObject.transform, "S1");
		if(snapParent!=null){
			snapPointList.Add (snapParent);
		}
		snapParent 				= FindTransform (gameObject.transform, "S2");
		if(snapParent!=null){
			snapPointList.Add (snapParent);
		}
		snapParent 				= FindTransform (gameObject.transform, "S3");
		if(snapParent!=null){
			snapPointList.Add (snapParent);
		}
		snapParent 				= FindTransform (gameObject.transform, "S4");
		if(snapParent!=null){
			snapPointList.Add (snapParent);
		}
		snapParent 				= FindTransform (gameObject.transform, "S5");
		if(snapParent!=null){
			snapPointList.Add (snapParent);
		}
		snapParent 				= FindTransform (gameObject.transform, "S6");
		if(snapParent!=null){
			snapPointList.Add (snapParent);
		}
		snapParent 				= FindTransform (gameObject.transform, "S7");
		if(snapParent!=null){
			snapPointList.Add (snapParent);
		}
		snapParent 				= FindTransform (gameObject.transform, "S8");
		if(snapParent!=null){
			snapPointList.Add (snapParent);
		}
		}catch{
		}
		// Earlier snap points get larger trigger spheres: with snapRadius 0.04 the radii are S1
		// 0.04, S2 0.03, S3 0.025, S4 0.02, and 0.015 for every later point. Each snap point needs
		// a SphereCollider.
		for(int i=0;i<snapPointList.Count;i++){
			if (i == 0)
				snapPointList [i].GetComponent<SphereCollider> ().radius = snapRadius - 0.0f;
			else if (i == 1)
				snapPointList [i].GetComponent<SphereCollider> ().radius = snapRadius - 0.01f;
			else if (i == 2)
				snapPointList [i].GetComponent<SphereCollider> ().radius = snapRadius - 0.015f;
			else if (i == 3)
				snapPointList [i].GetComponent<SphereCollider> ().radius = snapRadius - 0.02f;
			else
				snapPointList [i].GetComponent<SphereCollider> ().radius = snapRadius - 0.025f;
		}

		if (snapPointList.Count > 0) {
			snapAble = true;
		}
			

		// Passing true includes inactive children, so lamps and spots that start hidden are still
		// gathered.
		foreach (Transform child in transform.GetComponentsInChildren<Transform>(true))
		{
			if (child.tag == "Lampe") {
				child.gameObject.SetActive (lamps);
				Lampen.Add (child.gameObject);
			}
			if (child.tag == "Spot") {
				child.gameObject.GetComponent<Light> ().intensity = brightness;
				child.gameObject.SetActive (spots);
				Spots.Add (child.gameObject);
			}

		}
		// When a Panel entry has the same name as this object, curPanel is set and Awake returns
		// at once, which skips the lamp and spot loops below.
		if (Panel.Count > 0) {
			for (int i = 0; i < Panel.Count; i++) {
				if (Panel [i].name == gameObject.name) {
					curPanel = i;
					return;
				} 
			}

		} 
		if (lamps) {
			for (int i = 0; i < Lampen.Count; i++) {
				Lampen [i].SetActive (lamps);
			}
		}
		if (spots) {
			for (int i = 0; i < Spots.Count; i++) {
				Spots [i].SetActive (spots);
			}
		}
	}

	/// <summary>
	/// Returns the parent itself if its name matches, otherwise the first matching active
	/// descendant in GetComponentsInChildren order, or null when none matches.
	/// </summary>
	private Transform FindTransform (Transform parent, string name) {
		if (parent.name == name) {
			return parent;
		}
		foreach (Transform comp in parent.GetComponentsInChildren<Transform>()) {
			if (comp.name == name) {
				return comp;
			}
		}
		return null;
	}

	/// <summary>
	/// Each frame: starts modes on mouse down, applies the active mode, ends modes on mouse up, and
	/// handles snap release and the double-click timer. Checks are ordered so that a mode started
	/// in a frame is applied in that same frame.
	/// </summary>
	void Update ()
	{
		// All editing is skipped while the inventory is open or several objects are being edited
		// together; only the double-click timer below still runs.
		if (!Global.pocketUI2.inventoryVisible && !Global.selectionManager.isMultipleEditing) {
			// die Fangtoleranz ggf. erhöhen, falls sich das Pocket-Objekt vom Snappoint wegbewegt
			if (snaped && snapTolerance < snapToleranceValue) {
				// Example: with snapToleranceValue 5 and tolerance at 0, five units of combined
				// absolute mouse motion bring it to 5, and the check near the end of Update then
				// releases the snap.
				snapTolerance += Mathf.Abs (Input.GetAxis ("Mouse X"));
				snapTolerance += Mathf.Abs (Input.GetAxis ("Mouse Y"));
			}


			//MoveY
			//Checkt ob e Objekt selectiert ist und beim drücken der linken Maustaste
			if (Global.pocket2.activeObject == gameObject && Input.GetMouseButtonDown (0) && Input.GetKey (Global.moveYKey)) {
				ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				distance = 1000;
				if (Physics.Raycast (ray, out hit, distance)) {
					if (hit.transform.root.transform == transform) {
						if (gameObject.GetComponent<Manipulate> ().system == EfSystemDB.SystemTypeDB.Deko) {
							// Deko Media items other than "Screen" fall into this empty branch, so
							// height editing does not start for them.
							if (gameObject.GetComponent<Manipulate> ().subSystem == EfSystemDB.SystemSubTypeDB.Media && gameObject.GetComponent<Manipulate>().systemTitle.ToString() != "Screen") {
							} else {
								tmpTutorialMouseValue = 0;
								// gridSnapTemp keeps the user's grid setting so the release
								// handler can restore Global.gridSnap.
								Global.gridSnapTemp = Global.gridSnap;
								isEditHeight = true;
								DisableControls ();
								List<GameObject> tmp = new List<GameObject>();
								tmp.Add(gameObject);
								// Undo values are stored before any change; the matching redo
								// values are stored when the left button is released.
								ctrlzy.SetUndoValues(tmp);
							}
						} else if (Global.pocket2.activeObject != null && Global.pocket2.activeObject.GetComponent<Manipulate> ().system == EfSystemDB.SystemTypeDB.Aluvision && (Global.pocket2.activeObject.GetComponent<Manipulate> ().subSystem == EfSystemDB.SystemSubTypeDB.Panel_Gerade || Global.pocket2.activeObject.GetComponent<Manipulate> ().subSystem == EfSystemDB.SystemSubTypeDB.Panel_Rund || Global.pocket2.activeObject.GetComponent<Manipulate> ().subSystem == EfSystemDB.SystemSubTypeDB.Accessoires || Global.pocket2.activeObject.GetComponent<Manipulate> ().subSystem == EfSystemDB.SystemSubTypeDB.AV_HL) ) {
							tmpTutorialMouseValue = 0;
							Global.gridSnapTemp = Global.gridSnap;
							isEditHeight = true;
							DisableControls ();
							List<GameObject> tmp = new List<GameObject>();
							tmp.Add(gameObject);
							ctrlzy.SetUndoValues(tmp);
						} else if (Global.pocket2.activeObject != null && Global.pocket2.activeObject.GetComponent<Manipulate> ().subSystem == EfSystemDB.SystemSubTypeDB.Spezial && (Global.pocket2.activeObject.GetComponent<Manipulate> ().system == EfSystemDB.SystemTypeDB.None || Global.pocket2.activeObject.GetComponent<Manipulate> ().system == EfSystemDB.SystemTypeDB.Popup) ) {
							tmpTutorialMouseValue = 0;
							Global.gridSnapTemp = Global.gridSnap;
							isEditHeight = true;
							DisableControls ();
							List<GameObject> tmp = new List<GameObject>();
							tmp.Add(gameObject);
							ctrlzy.SetUndoValues(tmp);
						} else if (Global.pocket2.activeObject != null && Global.pocket2.activeObject.GetComponent<Manipulate> ().system == EfSystemDB.SystemTypeDB.Exponat) {
							tmpTutorialMouseValue = 0;
							Global.gridSnapTemp = Global.gridSnap;
							isEditHeight = true;
							DisableControls ();
							List<GameObject> tmp = new List<GameObject>();
							tmp.Add(gameObject);
							ctrlzy.SetUndoValues(tmp);
						}
					}
				}
			}

			//hier wird der Wert für isEditScale auf True gesetzt wenn ein Dekoprodukt mit der Skalierungstaste angefasst wird
			if (Global.pocket2.activeObject == gameObject) {
				if (Input.GetMouseButtonDown (0)) {
					if (Input.GetKey (Global.scaleKey1) || Input.GetKey (Global.scaleKey2)) {
						ray = Camera.main.ScreenPointToRay (Input.mousePosition);
						distance = 1000f;
						if (Physics.Raycast (ray, out hit, distance)) {
							if (hit.transform.root.transform == transform) {
								if (gameObject.GetComponent<Manipulate> ().system == EfSystemDB.SystemTypeDB.Deko) {
									if (gameObject.GetComponent<Manipulate> ().subSystem != EfSystemDB.SystemSubTypeDB.Media || gameObject.GetComponent<Manipulate>().systemTitle.ToString() == "Screen") {
										tmpTutorialMouseValue = 0;
										Global.gridSnapTemp = Global.gridSnap;
										isEditScale = true;
										DisableControls ();
										List<GameObject> tmp = new List<GameObject>();
										tmp.Add(gameObject);
										ctrlzy.SetUndoValues(tmp);
									}
								}
							}
						}
					}
				}
			}


			//veränder die Skalierung wenn isEditScale aktiv ist
			if(isEditScale){
				// Scale is uniform and driven by mouse Y at 0.2 per axis unit, based on the
				// current Y scale. A frame whose result falls outside 0.1 to 10 is ignored: at
				// 9.95 a step of +0.1 gives 10.05, so the scale stays at 9.95.
				float tmp = transform.localScale.y + (Input.GetAxis ("Mouse Y") *0.2f);
				if (tmp >= 0.1f && tmp <= 10.0f) {
					transform.localScale = new Vector3 (tmp, tmp, tmp);
				}
			}

				

			//MoveXZ
			//wie das moveY nur das dieses gebraucht wird bei bewegen von Objekten
			if (Global.pocket2.activeObject == gameObject) {
				if (Input.GetMouseButtonDown (0)) {
					if (Input.GetKey (Global.moveKey1) || Input.GetKey (Global.moveKey2) || Input.GetKey (Global.moveXKey) || Input.GetKey (Global.moveZKey)) {
						ray = Camera.main.ScreenPointToRay (Input.mousePosition);
						distance = 1000f;
						if (Physics.Raycast (ray, out hit, distance)) {
							if (hit.transform.root.transform == transform) {
								tmpTutorialMouseValue = 0;
								Global.gridSnapTemp = Global.gridSnap;
								isDragging = true;
								differenzX = hit.point.x - transform.position.x;
								differenzZ = hit.point.z - transform.position.z;
								differenzY = hit.point.y - transform.position.y;
								// Putting the plane at the clicked point's height keeps the point
								// under the cursor while the object slides.
								dragPlane = new Plane (Vector3.up, hit.point);
								DisableControls ();
								List<GameObject> tmp = new List<GameObject>();
								tmp.Add(gameObject);
								ctrlzy.SetUndoValues(tmp);
							}
						}
					}
				}
			}

				
			//Roate
			//Ähnlich zu move nur das bei roate anstatt dem der bewegete objekt an die position auf den Ebene springt hier eine rotation Variable aufmacht Y da sich ein Objekt um das Y wenn es Lieg, (Einfügen)
			if (Global.pocket2.activeObject == gameObject) {
				if (Input.GetMouseButtonDown (0) || Input.GetMouseButtonDown (1)) {
					if (Input.GetKey (Global.rotateKey1) || Input.GetKey (Global.rotateKey2)) {
						ray = Camera.main.ScreenPointToRay (Input.mousePosition);
						distance = 1000f;
						if (Physics.Raycast (ray, out hit, distance)) {
							if (hit.transform.root.transform == transform) {
								tmpTutorialMouseValue = 0;
								isRotate = true;
								dragPlane = new Plane (Vector3.up, transform.position + Vector3.up);
								DisableControls ();
								Global.gridSnapTemp = Global.gridSnap;
								Global.gridSnap = true;
								List<GameObject> tmp = new List<GameObject>();
								tmp.Add(gameObject);
								ctrlzy.SetUndoValues(tmp);
							}
						}
					}
				}
			}



			//Heighmove
			//Ähnlich wie das MoveXZ nur verändert sich nur das Y

			if (isEditHeight) {
				// Height follows mouse Y at 0.2 per axis unit, plus the motion still held back by grid
				// snapping. Frames that would leave the range 0 to 4 are ignored.
				float newy = transform.position.y + heightInputTemp + (Input.GetAxis ("Mouse Y") *0.2f);
				if (newy >= 0 && newy <= 4.0f) {
					// While snapped, height editing does nothing, so a snap connection is not
					// pulled apart vertically.
					if (!snapAble || !snaped) {
						if (Global.gridSnap) {
							if (Input.GetKey (Global.moveYKey)) {
								moveTo = new Vector3 (transform.position.x, newy, transform.position.z);
							}
							// With grid snapping, the object only moves once the proposed height
							// is more than one gridSnapSizeMove step away from the current height;
							// until then the motion is kept in heightInputTemp.
							heightInputTemp = newy - transform.position.y;
							if (newy > transform.position.y + Global.gridSnapSizeMove || newy < transform.position.y - Global.gridSnapSizeMove) {
								if (newy % Global.gridSnapSizeMove != 0) {
									if (newy >= 0)
										newy = Mathf.Round (Mathf.Abs (newy) / Global.gridSnapSizeMove) * Global.gridSnapSizeMove;
									else
										newy = -Mathf.Round (Mathf.Abs (newy) / Global.gridSnapSizeMove) * Global.gridSnapSizeMove;
								}
								moveTo = new Vector3 (transform.position.x, newy, transform.position.z);
								transform.position = moveTo;
								heightInputTemp = 0;
							}
						} else
							transform.position = new Vector3 (transform.position.x, newy, transform.position.z);
						
						// Tutorial step 44 moves on to 45 after two units of absolute mouse motion
						// while moveYKey is held.
						if (Global.isTutorial && Global.tutorialStep == 44 && Input.GetKey (Global.moveYKey)) {
							tmpTutorialMouseValue = tmpTutorialMouseValue + Mathf.Abs (Input.GetAxis ("Mouse X"));
							tmpTutorialMouseValue = tmpTutorialMouseValue + Mathf.Abs (Input.GetAxis ("Mouse Y"));
							if (tmpTutorialMouseValue >= 2) {
								Global.ui_menu_tutorial.GotoStep (45);
								tmpTutorialMouseValue = 0;
							} 
						} 
					}
				} 
			}



			//Draggig 
			//moveXZ
			if (isDragging) {
				// The mouse ray is intersected with the drag plane each frame; if the ray misses
				// the plane (parallel), the object stays where it is this frame.
				ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				distance = 1000f;
				if (dragPlane.Raycast (ray, out distance)) {
					Vector3 pos = ray.GetPoint (distance);
					pos.y = transform.position.y;
					// moveXKey locks movement to X and moveZKey locks it to Z; otherwise both
					// follow. Example: clicked at x 2.3 on an object at x 2.0 gives differenzX
					// 0.3, so a cursor at x 3.3 gives a target x of 3.0.
					if (Input.GetKey (Global.moveXKey))
						moveTo = new Vector3 (pos.x - differenzX, transform.position.y, transform.position.z);
					else if (Input.GetKey (Global.moveZKey))
						moveTo = new Vector3 (transform.position.x, transform.position.y, pos.z - differenzZ);
					
					else
						moveTo = new Vector3 (pos.x - differenzX, transform.position.y, pos.z - differenzZ);
					// Clamps the target into the square from -newsize to newsize before any
					// snapping.
					if (moveTo.x < -newsize)
						moveTo = new Vector3 (-newsize, moveTo.y, moveTo.z);
					if (moveTo.x > newsize)
						moveTo = new Vector3 (newsize, moveTo.y, moveTo.z);
					if (moveTo.z < -newsize)
						moveTo = new Vector3 (moveTo.x, moveTo.y, -newsize);
					if (moveTo.z > newsize)
						moveTo = new Vector3 (moveTo.x, moveTo.y, newsize);
					if (!snapAble || !snaped) {
						
						if (Global.gridSnap) {
							// X snaps only after the target is more than one grid step from the
							// current X, then rounds to the nearest multiple. Example: step 0.5,
							// current 1.0, target 1.62 exceeds 1.5; 1.62 / 0.5 = 3.24 rounds to 3,
							// giving 1.5. Negative values round their magnitude and restore the
							// sign, so -1.62 becomes -1.5.
							if (moveTo.x > transform.position.x + Global.gridSnapSizeMove || moveTo.x < transform.position.x - Global.gridSnapSizeMove) {
								if (moveTo.x % Global.gridSnapSizeMove != 0) {
									if (moveTo.x >= 0)
										moveTo.x = Mathf.Round (Mathf.Abs (moveTo.x) / Global.gridSnapSizeMove) * Global.gridSnapSizeMove;
									else
										moveTo.x = -Mathf.Round (Mathf.Abs (moveTo.x) / Global.gridSnapSizeMove) * Global.gridSnapSizeMove;
								}
								// The X move keeps the current Z, so the Z check below compares
								// against the position just written.
								moveTo = new Vector3 (moveTo.x, moveTo.y, transform.position.z);
								transform.position = moveTo;
  							}
							if (moveTo.z > transform.position.z + Global.gridSnapSizeMove || moveTo.z < transform.position.z - Global.gridSnapSizeMove) {
								if (moveTo.z % Global.gridSnapSizeMove != 0) {
									if (moveTo.z >= 0)
										moveTo.z = Mathf.Round (Mathf.Abs (moveTo.z) / Global.gridSnapSizeMove) * Global.gridSnapSizeMove;
									else
										moveTo.z = -Mathf.Round (Mathf.Abs (moveTo.z) / Global.gridSnapSizeMove) * Global.gridSnapSizeMove;
								}
								moveTo = new Vector3 (transform.position.x, moveTo.y, moveTo.z);
								transform.position = moveTo;
							}
						} else
							transform.position = moveTo;
					}
					// Tutorial steps 4, 42 and 43 each move on after two units of absolute mouse
					// motion; 42 needs moveXKey held and 43 needs moveZKey held.
					if(Global.isTutorial && Global.tutorialStep == 4){
						tmpTutorialMouseValue = tmpTutorialMouseValue + Mathf.Abs(Input.GetAxis("Mouse X"));
						tmpTutorialMouseValue = tmpTutorialMouseValue + Mathf.Abs(Input.GetAxis("Mouse Y"));
						if(tmpTutorialMouseValue >= 2){
							Global.ui_menu_tutorial.GotoStep(5);
							tmpTutorialMouseValue = 0;
						}
					}else if(Global.isTutorial && Global.tutorialStep == 42 && Input.GetKey(Global.moveXKey)){
						tmpTutorialMouseValue = tmpTutorialMouseValue + Mathf.Abs(Input.GetAxis("Mouse X"));
						tmpTutorialMouseValue = tmpTutorialMouseValue + Mathf.Abs(Input.GetAxis("Mouse Y"));
						if(tmpTutorialMouseValue >= 2){
							Global.ui_menu_tutorial.GotoStep(43);
							tmpTutorialMouseValue = 0;
						}
					}else if(Global.isTutorial && Global.tutorialStep == 43 && Input.GetKey(Global.moveZKey)){
						tmpTutorialMouseValue = tmpTutorialMouseValue + Mathf.Abs(Input.GetAxis("Mouse X"));
						tmpTutorialMouseValue = tmpTutorialMouseValue + Mathf.Abs(Input.GetAxis("Mouse Y"));
						if(tmpTutorialMouseValue >= 2){
							Global.ui_menu_tutorial.GotoStep(44);
							tmpTutorialMouseValue = 0;
						}
					}
					if(Global.pocket2.activeObject != null){
						// For the "2er AsyBar" tutorial item, dragging past x -0.6 moves step 31
						// on to 32, and dragging back moves 32 back to 31 with wrongAction set.
						if (Global.isTutorial && Global.tutorialStep == 31 && Global.pocket2.activeObject.GetComponent<Manipulate>().systemSize.ToString() == "2er AsyBar") {
							if (Global.pocket2.activeObject.transform.position.x < -0.6f) {
								Global.ui_menu_tutorial.wrongAction = false;
								Global.ui_menu_tutorial.GotoStep (32);
							}
						} else if (Global.isTutorial && Global.tutorialStep == 32 && Global.pocket2.activeObject.GetComponent<Manipulate>().systemSize.ToString() == "2er AsyBar") {
							if (Global.pocket2.activeObject.transform.position.x >= -0.6f) {
								Global.ui_menu_tutorial.wrongAction = true;
								Global.ui_menu_tutorial.GotoStep (31);
							}
						}
					}
				}


				//Insert in Empty Worldspace
				if (insertObject) {
					distance = 1000;
					if (dragPlane.Raycast (ray, out distance)) {
						Vector3 pos = ray.GetPoint (distance);
						pos.y = transform.position.y;
						if (Input.GetKey (Global.moveXKey))
							moveTo = new Vector3 (pos.x - differenzX, transform.position.y, transform.position.z);
						else if (Input.GetKey (Global.moveZKey))
							moveTo = new Vector3 (transform.position.x, transform.position.y, pos.z - differenzZ);
						else
							moveTo = new Vector3 (pos.x - differenzX, transform.position.y, pos.z - differenzZ);

						if (moveTo.x < -newsize)
							moveTo = new Vector3 (-newsize, moveTo.y, moveTo.z);
						if (moveTo.x > newsize)
							moveTo = new Vector3 (newsize, moveTo.y, moveTo.z);
						if (moveTo.z < -newsize)
							moveTo = new Vector3 (moveTo.x, moveTo.y, -newsize);
						if (moveTo.z > newsize)
							moveTo = new Vector3 (moveTo.x, moveTo.y, newsize);
						if (!snapAble || !snaped) {
							if (Global.gridSnap) {
								if (moveTo.x > transform.position.x + Global.gridSnapSizeMove || moveTo.x < transform.position.x - Global.gridSnapSizeMove) {
									if (moveTo.x % Global.gridSnapSizeMove != 0) {
										if (moveTo.x >= 0)
											moveTo.x = Mathf.Round (Mathf.Abs (moveTo.x) / Global.gridSnapSizeMove) * Global.gridSnapSizeMove;

										else
											moveTo.x = -Mathf.Round (Mathf.Abs (moveTo.x) / Global.gridSnapSizeMove) * Global.gridSnapSizeMove;
									}
									moveTo = new Vector3 (moveTo.x, moveTo.y, transform.position.z);
									transform.position = moveTo;
								}
								if (moveTo.z > transform.position.z + Global.gridSnapSizeMove || moveTo.z < transform.position.z - Global.gridSnapSizeMove) {
									if (moveTo.z % Global.gridSnapSizeMove != 0) {
										if (moveTo.z >= 0)
											moveTo.z = Mathf.Round (Mathf.Abs (moveTo.z) / Global.gridSnapSizeMove) * Global.gridSnapSizeMove;
										else
											moveTo.z = -Mathf.Round (Mathf.Abs (moveTo.z) / Global.gridSnapSizeMove) * Global.gridSnapSizeMove;
									}
									moveTo = new Vector3 (transform.position.x, moveTo.y, moveTo.z);
									transform.position = moveTo;
								}
							} else
								transform.position = moveTo;
						}
					}
				}
			}
			//Roate
			if (isRotate) {
				// Mouse Y and X are combined, so any diagonal motion adds to the rotation.
				x = -Input.GetAxis ("Mouse Y");
				x += -Input.GetAxis ("Mouse X");

				//rotate with grid snapping
				if (Global.gridSnap && !Input.GetMouseButton (1) && !Input.GetMouseButtonUp (1)) {
					mouseInputTemp += x * rotateSpeed;
					if (mouseInputTemp >= Global.gridSnapSizeRotate || mouseInputTemp <= -Global.gridSnapSizeRotate) {
						if (mouseInputTemp > 0) {
							// eulerAngles.x lies in 0 to 360, so any value of 90 or more (such as
							// 270) counts as lying down. The step is then applied around local
							// forward instead of local up, since multiplying the rotation works in
							// local space.
							if (gameObject.transform.rotation.eulerAngles.x >= 90)
								gameObject.transform.rotation *= Quaternion.AngleAxis (Global.gridSnapSizeRotate, Vector3.forward);
							else
								gameObject.transform.rotation *= Quaternion.AngleAxis (Global.gridSnapSizeRotate, Vector3.up);
						}
						if (mouseInputTemp < 0) {
							if (gameObject.transform.rotation.eulerAngles.x >= 90)
								gameObject.transform.rotation *= Quaternion.AngleAxis (-Global.gridSnapSizeRotate, Vector3.forward);
							else
								gameObject.transform.rotation *= Quaternion.AngleAxis (-Global.gridSnapSizeRotate, Vector3.up);
						}
				
						mouseInputTemp = 0;
					} else {
						// Between steps the yaw is rounded to the nearest grid multiple, keeping X
						// and Z, so the object stays aligned. Example: yaw 47 with step 15 rounds
						// to 45.
						gameObject.transform.rotation = Quaternion.Euler (gameObject.transform.rotation.eulerAngles.x, Mathf.Round (gameObject.transform.rotation.eulerAngles.y / (Global.gridSnapSizeRotate)) * Global.gridSnapSizeRotate, gameObject.transform.rotation.eulerAngles.z);
					}
				
				} else {
					if (gameObject.transform.rotation.eulerAngles.x >= 90)
						gameObject.transform.rotation *= Quaternion.AngleAxis (x * rotateSpeed, Vector3.forward);
					else
						gameObject.transform.rotation *= Quaternion.AngleAxis (x * rotateSpeed, Vector3.up);
				}

				// Tutorial step 5 needs two units of mouse motion; 52 needs four, and 53 needs
				// four with the right button held.
				if(Global.isTutorial && Global.tutorialStep == 5){
					tmpTutorialMouseValue = tmpTutorialMouseValue + Mathf.Abs(Input.GetAxis("Mouse X"));
					tmpTutorialMouseValue = tmpTutorialMouseValue + Mathf.Abs(Input.GetAxis("Mouse Y"));
					if(tmpTutorialMouseValue >= 2){
						Global.ui_menu_tutorial.GotoStep(6);
						tmpTutorialMouseValue = 0;
					}
				}else if(Global.isTutorial && Global.tutorialStep == 52 ){
					tmpTutorialMouseValue = tmpTutorialMouseValue + Mathf.Abs(Input.GetAxis("Mouse X"));
					tmpTutorialMouseValue = tmpTutorialMouseValue + Mathf.Abs(Input.GetAxis("Mouse Y"));
					if(tmpTutorialMouseValue >= 4){
						Global.ui_menu_tutorial.GotoStep(53);
						tmpTutorialMouseValue = 0;
					}
				}else if(Global.isTutorial && Global.tutorialStep == 53 && Input.GetMouseButton(1)){
					tmpTutorialMouseValue = tmpTutorialMouseValue + Mathf.Abs(Input.GetAxis("Mouse X"));
					tmpTutorialMouseValue = tmpTutorialMouseValue + Mathf.Abs(Input.GetAxis("Mouse Y"));
					if(tmpTutorialMouseValue >= 4){
						Global.ui_menu_tutorial.GotoStep(54);
						tmpTutorialMouseValue = 0;
					}
				}
			}


			//MouseUP
			//hier werden die auf jedem game object drauf liegenden true werte auf false umgesetzt
			//also sobald man z.b. den Moveschlüssel los lässt das man das objekt nicht weiter verschieben kann
			if (isDragging && Input.GetMouseButtonUp (0)) {
				isDragging = false;
				Global.gridSnap = Global.gridSnapTemp;
				EnableControls ();
				if (Global.pocket2.newestObject != null) {
					try {
						// Any exception while reading the newest object's component is swallowed,
						// so the tutorial simply does not advance.
						Manipulate script = Global.pocket2.newestObject.GetComponent<Manipulate> ();
						if (Global.isTutorial && Global.tutorialStep == 2 && script.system == EfSystemDB.SystemTypeDB.None && script.subSystem == EfSystemDB.SystemSubTypeDB.Konkav) {
							Debug.Log ("Tutorial Step should be 3 now");
							Global.ui_menu_tutorial.wrongAction = false;
							Global.ui_menu_tutorial.GotoStep (3);
						} else if(Global.isTutorial && Global.tutorialStep == 10 && script.system == EfSystemDB.SystemTypeDB.Penguin && script.subSystem == EfSystemDB.SystemSubTypeDB.Standard){
							Global.ui_menu_tutorial.wrongAction = false;
							Global.ui_menu_tutorial.GotoStep(11);
						}else if(Global.isTutorial && Global.tutorialStep == 29 && script.system == EfSystemDB.SystemTypeDB.Mobiliar && script.subSystem == EfSystemDB.SystemSubTypeDB.Theken){
							Global.ui_menu_tutorial.wrongAction = false;
							Global.ui_menu_tutorial.GotoStep(30);
						}else if(Global.isTutorial && Global.tutorialStep == 34 && script.system == EfSystemDB.SystemTypeDB.Aluvision && script.subSystem == EfSystemDB.SystemSubTypeDB.Panel_Gerade){
							Global.ui_menu_tutorial.wrongAction = false;
							Global.ui_menu_tutorial.GotoStep(35);
						}else if(Global.isTutorial && Global.tutorialStep == 46 && script.system == EfSystemDB.SystemTypeDB.Deko && script.subSystem == EfSystemDB.SystemSubTypeDB.Media){
							Global.ui_menu_tutorial.wrongAction = false;
							Global.ui_menu_tutorial.GotoStep(47);
						}else if(Global.isTutorial && Global.tutorialStep == 48){
							// Step 48 needs three drops: the counter counts down from 3, and at 0
							// the tutorial moves to 49 and the counter is reset to 3.
							Global.pocket2.tutorialInsertCounter--;
							if(Global.pocket2.tutorialInsertCounter == 0){
								Global.ui_menu_tutorial.wrongAction = false;
								Global.ui_menu_tutorial.GotoStep(49);
								Global.pocket2.tutorialInsertCounter = 3;
							}
						}
					} catch {
					}
				}
				if (Global.pocket2.placeObjectActive) {
					Global.pocket2.placeObjectActive = false;
				}
				List<GameObject> tmp = new List<GameObject>();
				tmp.Add(gameObject);
				ctrlzy.SetRedoValues(tmp);
			}
			// Ending height editing follows the same restore order as dragging, without the
			// tutorial checks.
			if (isEditHeight && Input.GetMouseButtonUp (0)) {
				isEditHeight = false;
				heightInputTemp = 0;
				Global.gridSnap = Global.gridSnapTemp;
				EnableControls ();

				if (Global.pocket2.placeObjectActive) {
					Global.pocket2.placeObjectActive = false;
				}
				List<GameObject> tmp = new List<GameObject>();
				tmp.Add(gameObject);
				ctrlzy.SetRedoValues(tmp);
			}
			if (isEditScale && Input.GetMouseButtonUp (0)) {
				isEditScale = false;
				Global.gridSnap = Global.gridSnapTemp;
				EnableControls ();
				List<GameObject> tmp = new List<GameObject>();
				tmp.Add(gameObject);
				ctrlzy.SetRedoValues(tmp);
			}
			if (isRotate) {
				if (Input.GetMouseButtonUp (0) || Input.GetMouseButtonUp (1)) {
					isRotate = false;
					Global.gridSnap = Global.gridSnapTemp;
					EnableControls ();
					// Clearing the accumulator makes the next rotation start from zero rather than
					// from a partial step.
					mouseInputTemp = 0;
					List<GameObject> tmp = new List<GameObject>();
					tmp.Add(gameObject);
					ctrlzy.SetRedoValues(tmp);
				}
			}

			// Starts dragging a newly placed object on a plane through the world origin from its
			// current position. No undo values are stored here, but the release still stores redo
			// values.
			if (insertObject) {
				insertObject = false;
				tmpTutorialMouseValue = 0;
				Global.gridSnapTemp = Global.gridSnap;
				isDragging = true;
				dragPlane = new Plane (Vector3.up, Vector3.zero);
				DisableControls ();
				Global.pocket2.placeObjectActive = true;
				moveTo = new Vector3 (transform.position.x, transform.position.y, transform.position.z);
			}
			// Once mouse motion has built the tolerance up to the threshold, the object counts as
			// unsnapped and grid or free movement takes over.
			if (snaped) {
				if (snapTolerance >= snapToleranceValue) {
					snaped = false;
				}
			}

			// Releasing the mouse always ends the snap, and setting the tolerance to the threshold
			// stops further growth until the snap is set again.
			if (Input.GetMouseButtonUp (0) && snaped) {
				snaped = false;
				snapTolerance = snapToleranceValue;
			}

            
		}
		// After 0.3 seconds without a second click, the first click is forgotten, so OnMouseOver
		// treats the next click as a new first click.
		if (one_click && Time.time - timer_for_double_click > delay) {
			one_click = false;
		}
	}


		
	/// <summary>
	/// Hover start in the "Start" scene when no UI is under the pointer: makes this the active
	/// object, fades in the highlight, fills the header texts and chooses a cursor for the keys
	/// held.
	/// </summary>
	void OnMouseEnter ()
	{
		if (SceneManager.GetActiveScene().name == "Start" && !Global.pocketUI2.inventoryVisible && !Global.selectionManager.isMultipleEditing && !RendaVex.UIHandler.ui_Help.activeSelf && !MouseOverUI.isOver) {

			try{
				if (!Global.pocket2.editOne) {
					Global.SetKeyTip (true);

				}

				Global.pocket2.activeObject = gameObject;
				if (Panel.Count > 0) {
					// The first Panel variant becomes the active sub-object; objects without
					// variants clear it.
					Global.pocket2.activeSubObject = Panel [0];
				} else {
					Global.pocket2.activeSubObject = null;
				}

				//highlight
				Renderer mr = highlights[currentHighlight].GetComponent<Renderer>();
				// fadeHighlightBack starts _Metallic at 0.9 and lowers it to 0 over about 0.9
				// seconds.
				cor = StartCoroutine (fadeHighlightBack (mr, 0.9f));

				//UI Info Text
				RendaVex.UIHandler.ui_headerTitle.GetComponent<Text>().text = systemTitle;
				// Joins the non-empty, non-"0" dimensions with " x " and adds " mm". Example:
				// width "1000", height "2000" and an empty length give "1000 x 2000 mm"; no usable
				// values give "...".
				string radius = "";
				if(systemGraphicDimensionW != "" && systemGraphicDimensionW != "0")
					radius += systemGraphicDimensionW;
				if(systemGraphicDimensionH != "" && systemGraphicDimensionH != "0"){
					if(radius != "") radius += " x ";
					radius += systemGraphicDimensionH;
				}
				if(systemLength != "" && systemLength != "0"){
					if(radius != "") radius += " x ";
					radius += systemLength;
				}
				if(radius != "") radius += " mm";
				else radius = "...";
				RendaVex.UIHandler.ui_headerDescription.GetComponent<Text>().text = "Masse:  " + radius;

				RendaVex.UIHandler.ui_infoText.GetComponent<Text>().text = highlights.Count.ToString();
			}catch{
				Debug.Log("Active Object Error: Manipulate.cs->OnMouseEnter()");
			}

			// With a select key held the cursor is not changed. Otherwise the priority is move,
			// rotate, scale, X, Z, Y, copy, then the default cursor, and blocked edits show
			// verbotTexture.
			if (!Input.GetKey(Global.selectKey1) && !Input.GetKey(Global.selectKey2)) {
				if (Input.GetKey(Global.moveKey1) || Input.GetKey(Global.moveKey2)) {
					Cursor.SetCursor(Global.dragTexture, hotSpot, cursorMode);
				} else if (Input.GetKey(Global.rotateKey1) || Input.GetKey(Global.rotateKey2)) {
					Cursor.SetCursor(Global.rotateTexture, hotSpot, cursorMode);
				} else if (Input.GetKey(Global.scaleKey1) || Input.GetKey(Global.scaleKey2)) {
					if (gameObject.GetComponent<Manipulate>().system == EfSystemDB.SystemTypeDB.Deko) {
						if (gameObject.GetComponent<Manipulate>().subSystem != EfSystemDB.SystemSubTypeDB.Media || gameObject.GetComponent<Manipulate>().systemTitle.ToString() == "Screen") {
							Cursor.SetCursor(Global.scaleTexture, hotSpot, cursorMode);
						} else {
							Cursor.SetCursor(Global.verbotTexture, hotSpot, cursorMode);
						}
					} else {
						Cursor.SetCursor(Global.verbotTexture, hotSpot, cursorMode);
					}
				} else if (Input.GetKey(Global.moveXKey)) {
					Cursor.SetCursor(Global.dragXTexture, hotSpot, cursorMode);
				} else if (Input.GetKey(Global.moveZKey)) {
					Cursor.SetCursor(Global.dragZTexture, hotSpot, cursorMode);
				} else if (Input.GetKey(Global.moveYKey)) {
					if (gameObject.GetComponent<Manipulate>().system == EfSystemDB.SystemTypeDB.Deko) {
						if (gameObject.GetComponent<Manipulate>().subSystem != EfSystemDB.SystemSubTypeDB.Media || gameObject.GetComponent<Manipulate>().systemTitle.ToString() == "Screen") {
							Cursor.SetCursor(Global.heightTexture, hotSpot, cursorMode);
						} else {
							Cursor.SetCursor(Global.verbotTexture, hotSpot, cursorMode);
						}
					} else if (gameObject.GetComponent<Manipulate>().system == EfSystemDB.SystemTypeDB.Aluvision && (gameObject.GetComponent<Manipulate>().subSystem == EfSystemDB.SystemSubTypeDB.Panel_Gerade || gameObject.GetComponent<Manipulate>().subSystem == EfSystemDB.SystemSubTypeDB.Panel_Rund || gameObject.GetComponent<Manipulate>().subSystem == EfSystemDB.SystemSubTypeDB.Accessoires || gameObject.GetComponent<Manipulate>().subSystem == EfSystemDB.SystemSubTypeDB.AV_HL )) {
						Cursor.SetCursor(Global.heightTexture, hotSpot, cursorMode);
					} else {
						Cursor.SetCursor(Global.verbotTexture, hotSpot, cursorMode);
					}
				} else if (Input.GetKey(Global.copyKey1)) {
					Cursor.SetCursor(Global.copyTexture, hotSpot, cursorMode);
				} else {
					Cursor.SetCursor(Global.cursorTexture, hotSpot, cursorMode);
				}
			}
		}
	}

	/// <summary>
	/// Hover end: clears the key tip, pocket highlight and item text, rolls hover-based tutorial
	/// steps back (4 to 3, 12 to 11), resets the cursor unless a select key is held, and stops the
	/// highlight fade.
	/// </summary>
	void OnMouseExit ()
	{
		if (SceneManager.GetActiveScene().name == "Start" && !Global.pocketUI2.inventoryVisible && !Global.selectionManager.isMultipleEditing) {
			Global.SetKeyTip(false);
			Global.pocket2.HighlightObject (false);
			Global.ui_manipulate.ClearItemText();
			if(Global.isTutorial && Global.tutorialStep == 4 && system == EfSystemDB.SystemTypeDB.None && subSystem == EfSystemDB.SystemSubTypeDB.Konkav){
				Global.ui_menu_tutorial.GotoStep(3); 
			}
			if(Global.isTutorial && Global.tutorialStep == 12 && system == EfSystemDB.SystemTypeDB.Penguin && subSystem == EfSystemDB.SystemSubTypeDB.Standard){
				Global.ui_menu_tutorial.GotoStep(11); 
			}
			if (!Input.GetKey(Global.selectKey1) && !Input.GetKey(Global.selectKey2)) {
				Cursor.SetCursor(null, Vector2.zero, cursorMode);
			}

			if (cor != null) {
				StopCoroutine (cor);
				cor = null;
			}

			if (highlights.Count > 0) {
				// Zeroes _Metallic on the current highlight's materials; the first material that
				// throws ends the loop.
				foreach (Material mat in highlights[currentHighlight].GetComponent<Renderer>().materials) {
					try{
						mat.SetFloat ("_Metallic", 0.0f);
					}catch{
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs every frame while the cursor is over the collider and no UI element or input field has
	/// focus. It handles the single-key commands, the copy gesture and double-click view mode.
	/// </summary>
	void OnMouseOver ()
	{
		if (SceneManager.GetActiveScene().name == "Start" && !Global.pocketUI2.inventoryVisible && !EventSystem.current.IsPointerOverGameObject () && !Global.isInputFieldActive && !MouseOverUI.isOver)
        {
            // Ctrl+Shift+Z puts the object back at the world origin with no rotation and scale 1,
            // with undo stored before and redo after.
            if (!Global.selectionManager.isMultipleEditing && Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Z))
            {
                List<GameObject> outTMP = new List<GameObject>();
                outTMP.Add(gameObject);
                ctrlzy.SetUndoValues(outTMP);
                transform.position = Vector3.zero;
                transform.rotation = Quaternion.identity;
                transform.localScale = new Vector3(1, 1, 1);
                ctrlzy.SetRedoValues(outTMP);
            }
            // The mirror key without Shift flips the sign of the X scale, so 1 becomes -1 and a
            // uniform scale of 1.5 becomes -1.5. getObj first makes whatever is under the cursor
            // the active object.
            if (!Global.selectionManager.isMultipleEditing && !Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift) &&Input.GetKeyDown(Global.mirrorKey) && systemTitle != "Exponat" && systemTitle != "Grafik")
            {
                getObj();
                List<GameObject> tmpMirror = new List<GameObject>();
                tmpMirror.Add(gameObject);
                ctrlzy.SetUndoValues(tmpMirror);

                if (transform.localScale.x == -1)
                    transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
                else
                    transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);

                //fix texture drehung fehler
                ctrlzy.SetRedoValues(tmpMirror);
                // For items other than Deko the current highlight's texture is flipped too. A
                // first-material X tiling of -1 or -2 counts as flipped and is set back to (1,1)
                // with offset 0; otherwise every material gets (-1,1) with offset (1,0).
                if (system.ToString() != "Deko")
                {
                    if (highlights.Count > 0)
                    {
                        try
                        {
                            if (highlights[currentHighlight].GetComponent<MeshRenderer>().material.mainTextureScale.x == -1 || highlights[currentHighlight].GetComponent<MeshRenderer>().material.mainTextureScale.x == -2)
                            {
                                foreach (Material lr in highlights[currentHighlight].GetComponent<MeshRenderer>().materials)
                                {
                                    lr.mainTextureScale = new Vector2(1, 1);
                                    lr.mainTextureOffset = new Vector2(0, 0);
                                }
                            }
                            else
                            {
                                foreach (Material lr in highlights[currentHighlight].GetComponent<MeshRenderer>().materials)
                                {
                                    lr.mainTextureScale = new Vector2(-1, 1);
                                    lr.mainTextureOffset = new Vector2(1, 0);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                if (Global.isTutorial && Global.tutorialStep == 30 && system == EfSystemDB.SystemTypeDB.Mobiliar && subSystem == EfSystemDB.SystemSubTypeDB.Theken && systemSize.ToString() == "2er AsyBar")
                {
                    Global.ui_menu_tutorial.GotoStep(31);
                }
            }

			// Shift with the mirror key asks Global.pocket2 for a mirrored copy at this position
			// and rotation; not allowed in single-object view mode.
			if(!Global.selectionManager.isMultipleEditing && !Global.pocket2.editOne){
				if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)){
					if(Input.GetKeyDown(Global.mirrorKey)){
						getObj();
						Global.pocket2.mirror = true;
						Global.pocket2.mirrorVector = transform.position;
						Global.pocket2.mirrorQuat = transform.rotation;
						Global.pocket2.CreateObject(gameObject, transform.position, transform.rotation, false); 
					}
				}
			}
				
			// The feet key only makes the object under the cursor active, and only for objects
			// with feet or a lamp group.
			if(!Global.selectionManager.isMultipleEditing && (Input.GetKeyDown(Global.FeetKey1) || Input.GetKeyDown(Global.FeetKey2))){
				if (Feets.Count > 0 || Lampengruppe != null)
					getObj ();
			}
			//hier wird gecheckt ob das aktuelle Objekt doch nicht ein einzelnes Produkt wie z.b. ein Sofa ist
			//wenn es ein Sofa ist wird sich die Funktion im einzelnen Skript angeschaut da dort keine Weitere Funktion mehr durchlaufen wird
			//danach wird es durchgecheckt ob unter allen Highlight switched die _isRoatate einstellung auf True liegt oder eine vorhandene Textur überhaupt exestriert
			//gibt es dieses nicht stürzt das Programm in einer Fehlermeldung ab 
			//danach wird mit einer If else schleife die textur durchgerotatet
			//sobald die letzte texture Durchgerotatet ist wird wieder die erste geladen 
			//danach kommt im Lied bei vorhandenerem Muster noch die Frage ob das Objekt die _isRotation eigenschaften besitzt
			//wenn es diese eigenschaft besitzt wird an der Texture gedreht wenn nicht wird am Objekt gedreht
			//Die Funktion wird Global für beedes verwendet und zum drehen der Textur bei z.b. Umklappstühlen die sich zusammenklappen mit den Stuhllehnen zusammen auf der Textur
			if(!Global.selectionManager.isMultipleEditing && Input.GetKeyDown(Global.rotateTextureKey)){
				getObj();
				if (subSystem != EfSystemDB.SystemSubTypeDB.Pflanzen) {
					if (highlights.Count > 0 && highlights [currentHighlight].GetComponent<Renderer> ().material.HasProperty ("_isRotat")) {
						try {
							if (highlights [currentHighlight].GetComponent<MeshRenderer> () != null) {
								foreach (Material tmpLR in highlights [currentHighlight].GetComponent<MeshRenderer> ().materials) {
									if (tmpLR.GetInt ("_isRotat") == 0) {
										tmpLR.SetInt ("_isRotat", 1);
									} else if (tmpLR.GetInt ("_isRotat") == 1) {
										tmpLR.SetInt ("_isRotat", 2);
									} else if (tmpLR.GetInt ("_isRotat") == 2) {
										tmpLR.SetInt ("_isRotat", 3);
									} else {
										tmpLR.SetInt ("_isRotat", 0);
									}
								}
							} else if (highlights [currentHighlight].GetComponent<SkinnedMeshRenderer> () != null) {
								if (highlights [currentHighlight].GetComponent<SkinnedMeshRenderer> ().material.GetInt ("_isRotat") == 0) {
									highlights [currentHighlight].GetComponent<SkinnedMeshRenderer> ().material.SetInt ("_isRotat", 1);
								} else if (highlights [currentHighlight].GetComponent<SkinnedMeshRenderer> ().material.GetInt ("_isRotat") == 1) {
									highlights [currentHighlight].GetComponent<SkinnedMeshRenderer> ().material.SetInt ("_isRotat", 2);
								} else if (highlights [currentHighlight].GetComponent<SkinnedMeshRenderer> ().material.GetInt ("_isRotat") == 2) {
									highlights [currentHighlight].GetComponent<SkinnedMeshRenderer> ().material.SetInt ("_isRotat", 3);
								} else {
									highlights [currentHighlight].GetComponent<SkinnedMeshRenderer> ().material.SetInt ("_isRotat", 0);
								}
							}
						} catch {
						}
					}
				
					// The tutorial moves from 26 to 27 or 27 to 28 even when no material had the
					// property.
					if(Global.isTutorial && Global.tutorialStep == 26){
						Global.ui_menu_tutorial.GotoStep(27);
					}else if(Global.isTutorial && Global.tutorialStep == 27){
						Global.ui_menu_tutorial.GotoStep(28);
					}
				}
			}
							



			//gleiche schleife wie das Durchrotatieren des Musters nur wird hier die Textur einfach nur Geflippt

			if(!Global.selectionManager.isMultipleEditing && Input.GetKeyDown(Global.mirrorTextureKey)){
				getObj ();
				if(subSystem != EfSystemDB.SystemSubTypeDB.Pflanzen){

				
					if (highlights.Count > 0) {
						try {
						if (highlights[currentHighlight].GetComponent<MeshRenderer>() != null){
							foreach(Material tmpLR in highlights[currentHighlight].GetComponent<MeshRenderer>().materials){

							if (tmpLR.mainTextureScale.x == -1 || tmpLR.mainTextureScale.x == -2) {
								tmpLR.mainTextureScale = new Vector2 (1, 1);
								tmpLR.mainTextureOffset = new Vector2 (0, 0);
							} else {
								tmpLR.mainTextureScale = new Vector2 (-1, 1);
								tmpLR.mainTextureOffset = new Vector2 (1, 0);
							}
							}
						}else if (highlights[currentHighlight].GetComponent<SkinnedMeshRenderer>() != null ){
							if (highlights[currentHighlight].GetComponent<SkinnedMeshRenderer> ().material.mainTextureScale.x == -1) {
								highlights[currentHighlight].GetComponent<SkinnedMeshRenderer> ().material.mainTextureScale = new Vector2 (1, 1);
								highlights[currentHighlight].GetComponent<SkinnedMeshRenderer> ().material.mainTextureOffset = new Vector2 (0, 0);
							} else {
								highlights[currentHighlight].GetComponent<SkinnedMeshRenderer> ().material.mainTextureScale = new Vector2 (-1, 1);
								highlights[currentHighlight].GetComponent<SkinnedMeshRenderer> ().material.mainTextureOffset = new Vector2 (1, 0);
							}
						}
						} catch {
						}
					}

					if(Global.isTutorial && Global.tutorialStep == 25){
						Global.ui_menu_tutorial.GotoStep(26);
					}
				}
			}
			//hier wird abgefragt ob das obektgewählt ist beim drücken der h taste sich ein Dropdown menu neben dem Produkt aufmacht
			// wo auf die entsprechende Höhe geändert werden kann.
			if(!Global.selectionManager.isMultipleEditing && Input.GetKeyDown(Global.heightKey)){
				//Wenn E-Mode aktiv ist und also im Zoom auf das Produkt
				if(Global.pocket2.editOne){
					Global.pocket2.editOne = false;
					OrbitCenterRotation.distance = OrbitCenterRotation.tempZoom;
					OrbitCenterRotation.resetCenter = true;
					Global.ui_manipulate.CloseAll(true);
					Global.pocket2.EnableObjects();
				}

				getObj();
				// The height key toggles the height menu that fits the type: Aluvision gets the AV
				// menu, and Deko Media with systemSize "Screen" gets the screen menu. Other Deko
				// Media items do nothing; all other types show the "not available" message.
				if(Global.pocket2.activeObject != null && system == EfSystemDB.SystemTypeDB.Aluvision){
					// Pressing the key again on the same selected object with its menu open closes
					// the menus instead of reopening them.
					if(Global.pocket2.selectedObject == gameObject && RendaVex.UIHandler.ui_heightAV.activeSelf){ 
						Global.ui_manipulate.CloseAll(true);
					} else {
						Global.pocket2.selectedObject = gameObject;
						Global.ui_manipulate.SetAVHeightMenu();
					}
				}else if(Global.pocket2.activeObject != null && system == EfSystemDB.SystemTypeDB.Deko && subSystem == EfSystemDB.SystemSubTypeDB.Media){
					if(systemSize == "Screen"){
						if(Global.pocket2.selectedObject == gameObject && RendaVex.UIHandler.ui_heightScreen.activeSelf){ 
							Global.ui_manipulate.CloseAll(true);
						} else {
							Global.pocket2.selectedObject = gameObject;
							Global.ui_manipulate.SetScreenHeightMenu();
						}
					}
				} else {
					Global.ui_messages.ShowMessage(RendaVex.UIHandler.ui_message_functionNotAviable, false);
					Global.ui_manipulate.CloseAll(true);
				}
			}

			//hier wird abgefragt ob das obejekt gewählt ist beim drücken der q taste die tabszahl um 1  nach oben erhöht 
			//wenn das rechteek sein limit von z.b. 4 erreicht wird die Zahl wieder auf 1 zurückgesetzt
			if(!Global.selectionManager.isMultipleEditing  && !Global.pocket2.editOne && Input.GetKeyDown(KeyCode.Q)){ 
				getObj();


				// Q cycles Aluvision straight and round panels through their Panel variants,
				// wrapping at the end. Example: with three variants and curPanel 2 it goes to 0.
				if(Global.pocket2.activeObject != null && system.ToString() == "Aluvision"){
					if(subSystem == EfSystemDB.SystemSubTypeDB.Panel_Gerade || subSystem == EfSystemDB.SystemSubTypeDB.Panel_Rund){
						if(Panel.Count > 0){
							if(curPanel < Panel.Count-1){
								curPanel++;
							} else {
								curPanel = 0;
							}
							// The new variant takes this pose, and each highlight index gets this
							// object's color, texture, _isRotat and tiling, so the new object
							// needs at least as many highlights.
							GameObject tmp = Instantiate(Panel[curPanel], gameObject.transform.position, gameObject.transform.rotation);
							// The new instance's Awake has already run during Instantiate, so the
							// index is written afterwards.
							tmp.GetComponent<Manipulate>().curPanel = curPanel;

							for(int i=0; i<highlights.Count; i++){
								tmp.GetComponent<Manipulate>().highlights[i].gameObject.GetComponent<Renderer>().material.color = highlights[i].gameObject.GetComponent<Renderer>().material.color;
								if(highlights[i].gameObject.GetComponent<Renderer>().material.mainTexture != null){
									tmp.GetComponent<Manipulate>().highlights[i].gameObject.GetComponent<Renderer>().material.mainTexture = highlights[i].gameObject.GetComponent<Renderer>().material.mainTexture;
									if( tmp.GetComponent<Manipulate>().highlights[i].gameObject.GetComponent<Renderer>().material.HasProperty("_isRotat")){
										tmp.GetComponent<Manipulate>().highlights[i].gameObject.GetComponent<Renderer>().material.SetInt( "_isRotat", highlights[i].gameObject.GetComponent<Renderer>().material.GetInt("_isRotat") );
									}
									tmp.GetComponent<Manipulate>().highlights[i].gameObject.GetComponent<Renderer>().material.mainTextureScale =  highlights[i].gameObject.GetComponent<Renderer>().material.mainTextureScale;
								}
							}
							Global.pocket2.selectedObject = tmp;
							if (RendaVex.UIHandler.ui_edit.activeSelf)
								Global.ui_manipulate.SetEdit ();

							Cursor.SetCursor(null, Vector2.zero, cursorMode);
							// Destroy takes effect at the end of the frame, so the tutorial check
							// below still runs.
							Destroy(gameObject);
							if(Global.isTutorial){
								if(Global.tutorialStep == 35 || Global.tutorialStep == 36 || Global.tutorialStep == 37){
									Global.ui_menu_tutorial.GotoStep(Global.tutorialStep+1);
								}
							}
						}
					}
				}
			}

			//hier wird auf das objekt Gewählt mit der L taste das Dropdwon Menu aufgemacht und die Edit Funktion als erlaubt gesetzt bei diesem Produkt
			if(Global.isTutorial && Global.tutorialStep == 3 && system == EfSystemDB.SystemTypeDB.None && subSystem == EfSystemDB.SystemSubTypeDB.Konkav){
				Global.ui_menu_tutorial.GotoStep(4);
			}
			if(Global.isTutorial && Global.tutorialStep == 11 && system == EfSystemDB.SystemTypeDB.Penguin && subSystem == EfSystemDB.SystemSubTypeDB.Standard){
				Global.ui_menu_tutorial.GotoStep(12);
			}
			if(!Global.selectionManager.isMultipleEditing){
				// The edit keys toggle the edit menu for this object, leaving single-object view
				// first, and hide the key tip.
				if(Input.GetKeyDown(Global.editKey1) || Input.GetKeyDown(Global.editKey2) || Input.GetKeyDown(Global.editKey3)){

					if(Global.pocket2.editOne){
						Global.pocket2.editOne = false;
						OrbitCenterRotation.distance = OrbitCenterRotation.tempZoom;
						OrbitCenterRotation.resetCenter = true;
						Global.ui_manipulate.CloseAll(true);
						Global.pocket2.EnableObjects();
		 			}
		 			
					getObj();

					if(Global.pocket2.selectedObject == gameObject && RendaVex.UIHandler.ui_edit.activeSelf){ 
						Global.ui_manipulate.CloseAll(true);
					} else {
						Global.pocket2.selectedObject = gameObject;
						Global.ui_manipulate.SetEdit();
					}
					Global.SetKeyTip(false);
				}
			}

			//drücken der M taste auf ein objekt öfnnet die Textu Datenbnak 
			if(!Global.selectionManager.isMultipleEditing && !Global.pocket2.editOne){
				// The material selector opens for MeshRenderers with one of three accepted
				// shaders, or for any SkinnedMeshRenderer, and nothing opens while a texture is
				// still loading. Pressing again on the same object with the selector open closes
				// it.
				if(Input.GetKeyDown(Global.MatSelectorKey1) || Input.GetKeyDown(Global.MatSelectorKey2) || Input.GetKeyDown(Global.MatSelectorKey3)){

					MeshRenderer tmpMR = highlights.Count > 0 ? highlights[currentHighlight].GetComponent<MeshRenderer>() : null;
					SkinnedMeshRenderer tmpSM = highlights.Count > 0 ? highlights[currentHighlight].GetComponent<SkinnedMeshRenderer>() : null;
					//Safty Check to avoid null changes.
					if(!Global.ui_manipulate.pleaseWaitForTexture && tmpMR != null){
						if(highlights[currentHighlight].GetComponent<MeshRenderer>().material.shader.name == "Custom/RotateTexture" || highlights[currentHighlight].GetComponent<MeshRenderer>().material.shader.name == "Custom/RotateTexture2Sided" || highlights[currentHighlight].GetComponent<MeshRenderer>().material.shader.name == "Standard" ){
							if(Global.pocket2.selectedObject == gameObject && RendaVex.UIHandler.ui_colorSelector.activeSelf){
								Global.ui_manipulate.CloseAll(true);
							}else{
								Global.pocket2.selectedObject = gameObject;
								Global.ui_manipulate.SetColorSelector();
							}
						}
					}else if(!Global.ui_manipulate.pleaseWaitForTexture && tmpSM != null){
						if(Global.pocket2.selectedObject == gameObject && RendaVex.UIHandler.ui_colorSelector.activeSelf){
							Global.ui_manipulate.CloseAll(true);
						}else{
							Global.pocket2.selectedObject = gameObject;
							Global.ui_manipulate.SetColorSelector();
						}
					}
					Global.SetKeyTip(false);
				}
			}
		
			//hier wird gecheckt ob das Objekt sowsie die Shift + Duplizieren-Taste gedrückt ist
			// wird ein objekt Kopiert und sofort verschiebbar im Pocket 
			if(!Global.selectionManager.isMultipleEditing && !Global.pocket2.editOne){
				// Shift with the duplicate key asks Global.pocket2 for a copy at the same pose and
				// clears this original's highlight. In tutorial step 20 the counter counts down,
				// and reaching 1 (two copies from 3) moves on to 21 and resets it to 3.
				if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)){
					if(Input.GetKeyDown(Global.duplicateKey)){
						Global.pocket2.CreateObject(gameObject, transform.position, transform.rotation, false); 
						RemoveHighlightsOnly();
						if(Global.isTutorial && Global.tutorialStep == 20 && system == EfSystemDB.SystemTypeDB.Penguin && subSystem == EfSystemDB.SystemSubTypeDB.Standard){
							Global.pocket2.tutorialInsertCounter -= 1;
							if(Global.pocket2.tutorialInsertCounter == 1){
								Global.ui_menu_tutorial.wrongAction = false;
								Global.ui_menu_tutorial.GotoStep(21);
								Global.pocket2.tutorialInsertCounter = 3;
							}
						}
					}
				}
			}
				
			//einmalkurz mit der linken Mistaste drauftappen
			if(!Global.pocket2.editOne && Input.GetMouseButtonDown(0)){
				getObj();		
			}

			//hier wird wenn ein Objekt selectiert ist und man die del taste drückt das Objekt gelöscht
			if(!Global.selectionManager.isMultipleEditing && Input.GetKeyDown(Global.deleteKey)){
                // Tutorial step 8 has its own delete path that moves to step 9. Both paths show
                // the linked fronts again, clear the active object, reset the cursor and destroy
                // the object at the end of the frame.
                if(Global.isTutorial && Global.tutorialStep == 8){
					//HLs Anzeigen
					for(int i=0; i<verbundeneFronten.Count; i++){
						try{
							verbundeneFronten[i].GetComponent<Renderer>().enabled = true;
						}catch{
						}
					}
					Global.ui_menu_tutorial.GotoStep(9);
					Destroy(gameObject);
					Global.pocket2.activeObject = null;
				Cursor.SetCursor(null, Vector2.zero, cursorMode);
				} else {
					if(verbundeneFronten.Count > 0 && Global.isTutorial && Global.tutorialStep == 27){
						Global.ui_menu_tutorial.GotoStep(28); 
					}
					//HLs Anzeigen
					for(int i=0; i<verbundeneFronten.Count; i++){
						try{
							verbundeneFronten[i].GetComponent<Renderer>().enabled = true;
						}catch{
						}
					}
					// The active object is cleared before Destroy so later code does not keep
					// pointing at a removed object.
					Global.pocket2.activeObject = null;
				Cursor.SetCursor(null, Vector2.zero, cursorMode);
					Destroy(gameObject);
					if(Global.pocket2.editOne){
						Global.pocket2.editOne = false;
						OrbitCenterRotation.distance = OrbitCenterRotation.tempZoom;
						OrbitCenterRotation.resetCenter = true;
						Global.ui_manipulate.CloseAll(true);
						Global.pocket2.EnableObjects();
					}
				}
				// Both delete paths end by clearing the item text, closing menus and hiding the
				// key tip.
				Global.ui_manipulate.ClearItemText();
				Global.ui_manipulate.CloseAll(true);
				Global.SetKeyTip(false);
			}
				
			//Änderung der Mauszeiger wenn auf die Jeweilige Tasten gedrückt wird
			if(Input.GetKeyDown(Global.moveKey1) || Input.GetKeyDown(Global.moveKey2)){
				Cursor.SetCursor(Global.dragTexture, hotSpot, cursorMode);
			}else if(Input.GetKeyDown(Global.rotateKey1) || Input.GetKeyDown(Global.rotateKey2)){
				Cursor.SetCursor(Global.rotateTexture, hotSpot, cursorMode);
			}else if(Input.GetKeyDown(Global.scaleKey1) || Input.GetKeyDown(Global.scaleKey2)){
				if (gameObject.GetComponent<Manipulate>().system == EfSystemDB.SystemTypeDB.Deko) {
					if (gameObject.GetComponent<Manipulate>().subSystem != EfSystemDB.SystemSubTypeDB.Media || gameObject.GetComponent<Manipulate>().systemTitle.ToString() == "Screen") {
						Cursor.SetCursor(Global.scaleTexture, hotSpot, cursorMode);
					} else {
						Cursor.SetCursor(Global.verbotTexture, hotSpot, cursorMode);
					}
				} else {
					Cursor.SetCursor(Global.verbotTexture, hotSpot, cursorMode);
				}
			}else if(Input.GetKeyDown(Global.copyKey1)){
				Cursor.SetCursor(Global.copyTexture, hotSpot, cursorMode);
			}else if(Input.GetKeyDown(Global.moveXKey)){
				Cursor.SetCursor(Global.dragXTexture, hotSpot, cursorMode);
			}else if(Input.GetKeyDown(Global.moveZKey)){
				Cursor.SetCursor(Global.dragZTexture, hotSpot, cursorMode);
				
			}else if(Input.GetKeyDown(Global.moveYKey)){
				if (gameObject.GetComponent<Manipulate>().system == EfSystemDB.SystemTypeDB.Deko) {
					if (gameObject.GetComponent<Manipulate>().subSystem != EfSystemDB.SystemSubTypeDB.Media || gameObject.GetComponent<Manipulate>().systemTitle.ToString() == "Screen") {
						Cursor.SetCursor(Global.heightTexture, hotSpot, cursorMode);
					} else {
						Cursor.SetCursor(Global.verbotTexture, hotSpot, cursorMode);
					}
				} else if (gameObject.GetComponent<Manipulate>().system == EfSystemDB.SystemTypeDB.Aluvision && (gameObject.GetComponent<Manipulate>().subSystem == EfSystemDB.SystemSubTypeDB.Panel_Gerade || gameObject.GetComponent<Manipulate>().subSystem == EfSystemDB.SystemSubTypeDB.Panel_Rund || gameObject.GetComponent<Manipulate>().subSystem == EfSystemDB.SystemSubTypeDB.Accessoires || gameObject.GetComponent<Manipulate>().subSystem == EfSystemDB.SystemSubTypeDB.AV_HL )) {
					Cursor.SetCursor(Global.heightTexture, hotSpot, cursorMode);
				} else if (gameObject.GetComponent<Manipulate>().subSystem == EfSystemDB.SystemSubTypeDB.Spezial && (gameObject.GetComponent<Manipulate>().system == EfSystemDB.SystemTypeDB.None || gameObject.GetComponent<Manipulate>().system == EfSystemDB.SystemTypeDB.Popup)) {
					Cursor.SetCursor(Global.heightTexture, hotSpot, cursorMode);
				} else if (gameObject.GetComponent<Manipulate>().system == EfSystemDB.SystemTypeDB.Exponat ) {
					Cursor.SetCursor(Global.heightTexture, hotSpot, cursorMode);
				} else {
					Cursor.SetCursor(Global.verbotTexture, hotSpot, cursorMode);
				}
			}
			//hier wird der Maucursor anderst wieder zurückgesetzt wenn das aktuelle Objekt nicht gewählt ist
			if(Input.GetKeyUp(Global.moveKey1) || Input.GetKeyUp(Global.moveKey2) || Input.GetKeyUp(Global.rotateKey1) || Input.GetKeyUp(Global.rotateKey2) || Input.GetKeyUp(Global.moveXKey) || Input.GetKeyUp(Global.moveZKey) || Input.GetKeyUp(Global.moveYKey) || Input.GetKeyUp(Global.scaleKey1) || Input.GetKeyUp(Global.scaleKey2) || Input.GetKeyUp(Global.copyKey1)){
				if(Input.GetKey(Global.moveKey1) || Input.GetKey(Global.moveKey2)){
					Cursor.SetCursor(Global.dragTexture, hotSpot, cursorMode);
				}else if(Input.GetKey(Global.rotateKey1) || Input.GetKey(Global.rotateKey2)){
					Cursor.SetCursor(Global.rotateTexture, hotSpot, cursorMode);
				}else{
					Cursor.SetCursor(Global.cursorTexture, hotSpot, cursorMode);
				}
			}

			//hier wird das Objekt von vorne gerechnet ob es 2 Seitig verwendet wird oder nicht ( bei Stühlen )
			//wenn es noch eine Andere funktion checkt wie Move oder Rotate gibt dann stürzt das Programm ab dann muss man das Objekt nochmal neu ins Pocket ziehen
			if(!Global.pocket2.editOne && Input.GetKeyDown(Global.frontKey) && !Global.selectionManager.isMultipleEditing && !RendaVex.UIHandler.ui_colorSelector.activeSelf && !Global.ui_manipulate.webColorInput.isActiveAndEnabled) {
				Global.pocket2.selectedObject = gameObject;
				if (Input.GetKey (KeyCode.LeftShift) || Input.GetKey (KeyCode.RightShift)) {
					RendaVex.UIHandler.ui_frontSideCountMenu.GetComponent<UI_Menu_FrontSideCount> ().PreviousSubElement ();
				} else {
					RendaVex.UIHandler.ui_frontSideCountMenu.GetComponent<UI_Menu_FrontSideCount> ().NextSubElement ();
				}
			}
			//copy Features
			//hier wird gechecked unter Selectionmanager ob das Objekt selected ist und wenn die maus taste gedrückt ist ob sich der ausgewählte ort auf diesem Objekte überhaupt befindet.
			//danach wird am ende abgecheckt ob irgendwo auf das Objeekt gedrückt werden ist wenn ja kommt ein vielzahl von Möglichen Boolien zum einsatz
			//das Objekt wird dann gecloned wenn alle Boolien erfüllt sind und wenn ja wird das Objekt da wo man drauf gepresst hat sofort verschiebbar im Pocket reingezogen
			if(!Global.selectionManager.isMultipleEditing && !Global.pocket2.editOne){
				// Copy gesture: a left click with a copy key on this object creates a new instance
				// and starts dragging it straight away under the cursor.
				if(Input.GetKey(Global.copyKey1) || Input.GetKey(Global.copyKey2)){
					if(Input.GetMouseButtonDown(0)){
						//raycast to check hitDif
						distance = 1000f;
						RaycastHit hit;
						if (Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit, distance)) {
							if (hit.transform.root.transform == transform) {
								Vector3 tmpVector = transform.position;
								Quaternion tmpQuat = transform.rotation;
								//addobject
								GameObject go = null;
								// The inventory prefab is found by this object's name with
								// "(Clone)" removed; only a non-negative index is used, so an
								// unknown name creates nothing.
								string prefabName = this.name.ToString().Replace("(Clone)","");
								try{
									int t = Global.getResources.FindFirstKeyByValue (prefabName);
									if (t >= 0) {
										go = Instantiate(Global.getResources.myInventoryItems[t], tmpVector, tmpQuat);
									}
								}catch{
									Debug.Log ("Error FindFirstKeyByValue (getResources)");
								}
								//copy features
								if (go != null) {
									// Scale, feet, lamp group, shelves and materials are copied
									// inside one try block, so the first exception skips the rest
									// of that block.
									go.transform.localScale = gameObject.transform.localScale;

									Manipulate manipulateScript;
									try{
										if(Feets.Count > 0){
											for(int i=0; i<Feets.Count; i++){
												go.GetComponent<Manipulate>().Feets[i].SetActive(Feets[i].activeSelf);
											}
										}
										if(Lampengruppe != null){
											go.GetComponent<Manipulate>().Lampengruppe.SetActive (Lampengruppe.activeSelf);
										}
										if(Tablare != null){
											go.GetComponent<Manipulate>().Tablare.SetActive (Tablare.activeSelf);
										}

										// Glass items get the shared glass material and then this
										// object's color on each highlight; the other branch
										// copies color, texture, _isRotat and tiling.
										if (highlights [0].GetComponent<Renderer> ().material.shader.name == "Transparent/Reflective Specular") {
											for (int i = 0; i < highlights.Count; i++) {
												go.GetComponent<Manipulate>().highlights[i].gameObject.GetComponent<Renderer>().material = Global.ui_manipulate.glassMaterial;
												go.GetComponent<Manipulate>().highlights[i].gameObject.GetComponent<Renderer>().material.color = highlights[i].gameObject.GetComponent<Renderer>().material.color;
											}
										} else { 
											for(int i=0; i<highlights.Count; i++){
												go.GetComponent<Manipulate>().highlights[i].gameObject.GetComponent<Renderer>().material.color = highlights[i].gameObject.GetComponent<Renderer>().material.color;
												if(highlights[i].gameObject.GetComponent<Renderer>().material.mainTexture != null){
													go.GetComponent<Manipulate>().highlights[i].gameObject.GetComponent<Renderer>().material.mainTexture = highlights[i].gameObject.GetComponent<Renderer>().material.mainTexture;
													if( go.GetComponent<Manipulate>().highlights[i].gameObject.GetComponent<Renderer>().material.HasProperty("_isRotat")){
														go.GetComponent<Manipulate>().highlights[i].gameObject.GetComponent<Renderer>().material.SetInt( "_isRotat", highlights[i].gameObject.GetComponent<Renderer>().material.GetInt("_isRotat") );
													}
													go.GetComponent<Manipulate>().highlights[i].gameObject.GetComponent<Renderer>().material.mainTextureScale =  highlights[i].gameObject.GetComponent<Renderer>().material.mainTextureScale;
												}
											}
										}
									}catch{
									}
									manipulateScript = go.GetComponent<Manipulate>();

									if(manipulateScript.Monitor != null && Monitor != null){
										// Example: a Monitor X scale of 1.26 becomes 1.3 on all
										// three axes of the copy's Monitor.
										float x = (float)System.Math.Round(Monitor.transform.localScale.x,1);
										manipulateScript.Monitor.gameObject.transform.localScale = new Vector3(x,x,x);
									}

									manipulateScript.spots = spots;
									
									// Spots are matched by index; a spot the copy lacks throws
									// inside the per-spot try and is skipped.
									if (Spots.Count > 0 && manipulateScript.Spots.Count > 0) {
										for (int i = 0; i < Spots.Count; i++) {
											try {
												manipulateScript.Spots [i].SetActive (Spots [i].activeSelf);
												manipulateScript.Spots [i].GetComponent<Light>().intensity = Spots [i].GetComponent<Light>().intensity;
											} catch {
											}
										}
									}

									manipulateScript.systemGraphicDimensionH = systemGraphicDimensionH;
									manipulateScript.systemGraphicDimensionW = systemGraphicDimensionW;
									manipulateScript.systemLength = systemLength;

									manipulateScript.sizeX = sizeX;
									manipulateScript.sizeY = sizeY;
									manipulateScript.sizeZ = sizeZ;
									
									if(manipulateScript.variableSize){
										Global.pocket2.SetVariableElementSize(go, manipulateScript);	
									}
									///copy Features ende



									//DragFunktionen von vorhin im neuen Objekt anwenden
									manipulateScript.differenzX = hit.point.x - transform.position.x;
									manipulateScript.differenzZ = hit.point.z - transform.position.z;
									manipulateScript.dragPlane = new Plane (Vector3.up, hit.point);

									//Panel einstellung übernehmen
									manipulateScript.curPanel = curPanel;

									//dragdrop
									if (Input.GetKey (Global.moveYKey)) {
										manipulateScript.isEditHeight = true;
									} else {
										manipulateScript.isDragging = true;
									}


									// The copy becomes the active object. No undo values are
									// stored for it, while its release stores redo values.
									Global.pocket2.activeObject = go;
									Global.gridSnapTemp = Global.gridSnap;
									DisableControls ();
									if(Global.isTutorial && Global.tutorialStep == 14){
										Global.ui_menu_tutorial.GotoStep(15);
									}else if(Global.isTutorial && Global.tutorialStep == 20 && system == EfSystemDB.SystemTypeDB.Penguin && subSystem == EfSystemDB.SystemSubTypeDB.Standard){
										Global.pocket2.tutorialInsertCounter -= 1;
										if(Global.pocket2.tutorialInsertCounter == 1){
											Global.ui_menu_tutorial.wrongAction = false;
											Global.ui_menu_tutorial.GotoStep(21);
											Global.pocket2.tutorialInsertCounter = 3;
										}
									}else if(Global.isTutorial && Global.tutorialStep == 54 && Input.GetKey(Global.moveXKey) ){
										Global.ui_menu_tutorial.GotoStep(55);
									}
									// Clears the original's highlight so only the new copy looks
									// active.
									RemoveHighlightsOnly();
								}
							}
						}
					}
				}
			}



			// Doppelklick auf ein Objekt und es geht im sich automatisch ein neues passendes Produkt im pocket auf 
			// Neues Objekt Passend anordnen
			if(!Global.selectionManager.isMultipleEditing && Input.GetMouseButtonDown(0) && ControllerHandler.currentCam == 0){

				if(!one_click){ //first click no count
					one_click = true;
					timer_for_double_click = Time.time;
				}else{
					if(Global.pocket2.editOne){
						Global.pocket2.editOne = false;
						OrbitCenterRotation.distance = OrbitCenterRotation.tempZoom;
						OrbitCenterRotation.resetCenter = true;
						Global.ui_manipulate.CloseAll(true);
						Global.pocket2.EnableObjects();
					}else{
						one_click = false; //found a double click, now reset
						getObj();

						// Entering view mode hides other objects, saves the zoom, moves to
						// distance 5 and centers on this object's X and Z.
						Global.pocket2.DisableObjects();

						OrbitCenterRotation.tempZoom = OrbitCenterRotation.distance;
						OrbitCenterRotation.distance = 5;
						OrbitCenterRotation.xzPos = new Vector2(transform.position.x, transform.position.z);
						OrbitCenterRotation.applyCenter = true;

						//Safty Check to avoid null changes.
						MeshRenderer tmpMR = gameObject.GetComponent<Manipulate>().highlights[currentHighlight].GetComponent<MeshRenderer>();
						SkinnedMeshRenderer tmpSM = gameObject.GetComponent<Manipulate>().highlights[currentHighlight].GetComponent<SkinnedMeshRenderer>();

						Global.pocket2.selectedObject = gameObject;
					
						// The color selector opens only when the current highlight's MeshRenderer
						// uses one of four accepted shaders or the highlight has a
						// SkinnedMeshRenderer, and not while a texture is loading.
						if(!Global.ui_manipulate.pleaseWaitForTexture && tmpMR != null){
							if(gameObject.GetComponent<Manipulate>().highlights[currentHighlight].GetComponent<MeshRenderer>().material.shader.name == "Custom/RotateTexture" || gameObject.GetComponent<Manipulate>().highlights[currentHighlight].GetComponent<MeshRenderer>().material.shader.name == "Custom/RotateTexture2Sided" || gameObject.GetComponent<Manipulate>().highlights[currentHighlight].GetComponent<MeshRenderer>().material.shader.name == "Standard" || gameObject.GetComponent<Manipulate>().highlights[currentHighlight].GetComponent<MeshRenderer>().material.shader.name == "Transparent/Reflective Specular" ){
								Global.ui_manipulate.SetColorSelector();
							}
						}else if(!Global.ui_manipulate.pleaseWaitForTexture && tmpSM != null){
							Global.ui_manipulate.SetColorSelector();
						}
						Global.pocket2.editOne = true;
						RendaVex.UIHandler.ui_keyTip.SetActive (false);

					}
				}
			}
		}
	}

	/// <summary>
	/// Casts 1000 units from the mouse and makes the hit collider's object active, which may be a
	/// child rather than the product root; a miss leaves the active object unchanged.
	/// </summary>
	void getObj(){
		RaycastHit hit;
		if (Physics.Raycast (Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000)) {
			Global.pocket2.activeObject = hit.transform.gameObject;
		}
	}

	/// <summary>
	/// Disables the controller of the camera picked by ControllerHandler.currentCam; EnableControls
	/// switches the same one back on, so the two calls need the same camera index.
	/// </summary>
	void DisableControls ()
	{
		if (ControllerHandler.currentCam == 0) {
			orbitCamera.GetComponent<OrbitCenterRotation> ().enabled = false;
		}
		if (ControllerHandler.currentCam == 2) {
			firstPersonController.GetComponent<Movement> ().enabled = false;
			firstPersonController.GetComponent<Orbit> ().enabled = false;
		}
		if (ControllerHandler.currentCam == 1) {
			topCamera.GetComponent<TopViewController> ().enabled = false;
		}
	}

	void EnableControls ()
	{
		if (ControllerHandler.currentCam == 0) {
			orbitCamera.GetComponent<OrbitCenterRotation> ().enabled = true;
		}
		if (ControllerHandler.currentCam == 2) {
			firstPersonController.GetComponent<Movement> ().enabled = true;
			firstPersonController.GetComponent<Orbit> ().enabled = true;
		}
		if (ControllerHandler.currentCam == 1) {
			topCamera.GetComponent<TopViewController> ().enabled = true;
		}
	
	}

	/// <summary>
	/// Sets _Metallic to 0.9 on the current highlight's materials, then fades it back to 0 through
	/// fadeHighlightBack, which gives a short flash.
	/// </summary>
	public void RemoveHighlights ()
	{
		// Für Hover- and View-Modus
		if (!Global.selectionManager.isMultipleEditing) {
			if (gameObject.GetComponent<Manipulate> ().highlights.Count > 0) {
				try{
					Renderer mr = gameObject.GetComponent<Manipulate>().highlights[gameObject.GetComponent<Manipulate>().currentHighlight].GetComponent<Renderer>();
					if(mr!=null){
						foreach (Material mat in mr.materials) {
							mat.SetFloat ("_Metallic", 0.9f);
							StartCoroutine (fadeHighlightBack (mr, 0.9f));
						}
					}
				}catch{
				}
			} else {
				Debug.Log("No highlight objects found. -> " + gameObject.name);
			}
		}
	}

	/// <summary>
	/// Clears _Metallic on all highlights, then sets the current highlight to 0.5;
	/// SkinnedMeshRenderers only get their main material changed.
	/// </summary>
	public void OldRemoveHighlights ()
	{
		// Für Hover- and View-Modus
		if (!Global.selectionManager.isMultipleEditing) {
			try{
				foreach (GameObject hl in gameObject.GetComponent<Manipulate> ().highlights) {
					MeshRenderer mr = hl.GetComponent<MeshRenderer> ();
					if (mr != null) {
						foreach (Material mat in mr.materials) {
							mat.SetFloat ("_Metallic", 0.0f);
						}
					} else {
						SkinnedMeshRenderer smr = hl.GetComponent<SkinnedMeshRenderer> ();
						if (smr != null) {
							smr.material.SetFloat ("_Metallic", 0.0f);
						}
					}
				}	
			}catch{
			}
			if (gameObject.GetComponent<Manipulate> ().highlights.Count > 0) {
				try{
					MeshRenderer mr = gameObject.GetComponent<Manipulate>().highlights[gameObject.GetComponent<Manipulate>().currentHighlight].GetComponent<MeshRenderer>();
					if(mr!=null){
						mr.material.SetFloat ("_Metallic", 0.5f);
					}else{
						SkinnedMeshRenderer smr = gameObject.GetComponent<Manipulate>().highlights[gameObject.GetComponent<Manipulate>().currentHighlight].GetComponent<SkinnedMeshRenderer>();
						if(smr!=null){
							smr.material.SetFloat ("_Metallic", 0.5f);
						}
					}
				}catch{
				}
			}
		}
	}

	/// <summary>
	/// Lowers value by the frame time each frame and writes it to every material, so 0.9 lasts
	/// about 0.9 seconds (roughly 54 frames at 60 fps). A destroyed renderer or an exception ends
	/// the loop early.
	/// </summary>
	private IEnumerator fadeHighlightBack (Renderer mr, float value)
	{
		while(value > 0) {
			if(mr==null){
				break;
			}
			value -= Time.deltaTime;
			try{
				foreach (Material mat in mr.materials) {
					mat.SetFloat ("_Metallic", value);
				}
			}catch{
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		// A final pass sets exactly 0, because the last step can leave a small negative or
		// unwritten value.
		if(mr != null){
			foreach (Material mat in mr.materials) {
				try{
					mat.SetFloat ("_Metallic", 0.0f);
				}catch{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Clears _Metallic on every highlight without any fade; used on originals after a copy is
	/// made.
	/// </summary>
	public void RemoveHighlightsOnly ()
	{
		// Für Insert of Copies
		try{
			foreach (GameObject hl in highlights) {
				MeshRenderer mr = hl.GetComponent<MeshRenderer> ();
				if (mr != null) {
					foreach (Material mat in mr.materials) {
						mat.SetFloat ("_Metallic", 0.0f);
					}
				} else {
					SkinnedMeshRenderer smr = hl.GetComponent<SkinnedMeshRenderer> ();
					if (smr != null) {
						smr.material.SetFloat ("_Metallic", 0.0f);
					}
				}
			}	
		}catch{
		}
	}
}
