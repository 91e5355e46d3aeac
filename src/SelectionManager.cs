/*
 * Handles multi-object editing in the scene. Each frame while Global.pocket2.editOne is false,
 * Update reads mouse and key state and runs a fixed sequence of blocks. These blocks pick objects
 * by hovering (select key plus a mouse button) or by dragging a box (Ctrl plus left click), then
 * move, copy, rotate, delete or recolor the picked objects together. The picked set lives in
 * selectedObjects, and the blocks coordinate through flags such as isSelectionDrag,
 * isMultipleEditing, drag, rot and clearSelectionFlag rather than by calling each other. Moves and
 * rotations record undo state through CtrlZY when they start and redo state when they end. A
 * pending clear is raised with clearSelectionFlag and carried out late in Update by
 * ClearSelection; tutorial steps advance as side effects when counts or actions match the current
 * step.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using System.Linq;

public class SelectionManager : MonoBehaviour
{

    /// <summary>
    /// Objects in the multi-selection, in the order they were added. refVecs is built index by
    /// index against this list when a drag starts, so the two must stay aligned while dragging.
    /// </summary>
    [NonSerialized]
    public List<GameObject> selectedObjects = new List<GameObject>();
    /// <summary>
    /// True from a select-key click until a mouse release with a non-empty selection, Escape, or a
    /// clear; while set, hovering adds or removes objects.
    /// </summary>
    [NonSerialized]
    public bool isSelectionDrag;
    /// <summary>
    /// True from a Ctrl+left click that hit a collider until the left button is released; while
    /// set, the selection box follows the pointer.
    /// </summary>
    [NonSerialized]
    public bool isSelectionBoxDrag;
    /// <summary>
    /// Marks an active selection mode; the move, copy, delete, rotate and material-selector
    /// shortcuts act only while it is true.
    /// </summary>
    [NonSerialized]
    public bool isMultipleEditing;
    /// <summary>
    /// Deferred clear request, set by empty selections, deletion, grouping or the UI button, and
    /// consumed by the clear block near the end of Update.
    /// </summary>
    [NonSerialized]
    public bool clearSelectionFlag;
    /// <summary>
    /// Set by CalculateLocalBounds when the selection exceeds 0.01 in all three axes; reset only by
    /// Escape or Return.
    /// </summary>
    [NonSerialized]
    public bool tooThick;

    /// <summary>
    /// Serves both as the ray length for Physics.Raycast and as the out parameter of Plane.Raycast,
    /// so blocks reset it to 1000 before casting because a plane cast may have left a hit distance
    /// in it.
    /// </summary>
    private float distance = 1000f;
    /// <summary>
    /// Scales mouse rotation: snapped mode adds mouse delta times this to mouseInputTemp, and free
    /// mode turns by delta × deltaTime × this × 8 degrees.
    /// </summary>
    private float rotateSpeed = 20f;
    /// <summary>
    /// World anchor shared by the box drag (the box's fixed corner) and the move drag (the click
    /// point that refVecs are measured from).
    /// </summary>
    private Vector3 startPoint = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Pivot for RotateAround; set to the mean object position when rotation starts and to the
    /// combined bounds center by CalculateLocalBounds.
    /// </summary>
    private Vector3 center = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Per object, startPoint minus its position at drag start; during a drag each object goes to
    /// the pointer point minus its offset, so the group keeps its layout.
    /// </summary>
    private List<Vector3> refVecs = new List<Vector3>();
    /// <summary>
    /// Pixel offset of the active point inside the custom cursor textures.
    /// </summary>
    private Vector2 hotSpot = new Vector2(16f, 16f);
    /// <summary>
    /// Fixed Y size of the selection box; the box center is placed at half this height plus 0.01,
    /// so its base sits just above y = 0.
    /// </summary>
    private float SelectionBoxHeight = 3f;

    /// <summary>
    /// Prefab instantiated by CalculateLocalBounds as the grouped object; it must carry a
    /// Manipulate component.
    /// </summary>
    public GameObject grafik;
    /// <summary>
    /// Prefab cloned at the box-drag start point; activeSelectionBox holds the live instance until
    /// release.
    /// </summary>
    public GameObject SelectionBox;
    private GameObject activeSelectionBox;

    /// <summary>
    /// Combined mouse delta used for this frame's rotation.
    /// </summary>
    float x;
    /// <summary>
    /// Accumulated rotation input in snapped mode; one snap step is applied and the value is zeroed
    /// once its magnitude reaches Global.gridSnapSizeRotate.
    /// </summary>
    float mouseInputTemp;

    /// <summary>
    /// True between a move or copy click that hit a collider and the release of the left button or
    /// a move key.
    /// </summary>
    bool drag;
    /// <summary>
    /// Guards the rotation-start block so center, undo values and gridSnapTemp are captured once
    /// per rotation, not on every frame the trigger holds.
    /// </summary>
    bool rot;
    /// <summary>
    /// Horizontal plane through the drag start; pointer rays are intersected with it, so dragging
    /// stays at the height of the first hit.
    /// </summary>
    Plane dragPlane;

    /// <summary>
    /// Never assigned, so every Cursor.SetCursor call uses the enum's default value.
    /// </summary>
    CursorMode cursorMode;

    /// <summary>
    /// Chooses between adding (false) and removing (true) objects during a hover selection.
    /// </summary>
    bool removeObj;

    /// <summary>
    /// Undo/redo recorder found in Start; Update uses it from the first move or rotation on.
    /// </summary>
    CtrlZY ctrlzy;

    /// <summary>
    /// Selection count captured at tutorial step 50, so that a later removal can advance to step
    /// 51.
    /// </summary>
    int tutorialTempCount;

    // Use this for initialization
    void Start ()
    {
        // Looks up the recorder once, by the scene object name, and keeps it for every move and
        // rotation.
        ctrlzy = GameObject.Find("Pocket").GetComponent<CtrlZY>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // All multi-edit handling is skipped while single-object editing is active; pending flags
        // such as clearSelectionFlag wait until it ends.
        if (Global.pocket2.editOne == false)
        {
            #region if mousebutton and multiselection key get pressed left -> selection
            if (Input.GetMouseButtonDown(0))
            {
                if (Input.GetKey(Global.selectKey1) || Input.GetKey(Global.selectKey2))
                {
                    // Clicks over UI elements or in preview mode are ignored, so a UI click never
                    // starts a selection.
                    if (!EventSystem.current.IsPointerOverGameObject() && Global.pocketUI2.previewMode == false)
                    {
                        // Resets the ray length, which a plane cast may have shortened, before
                        // hover picking starts casting with it.
                        distance = 1000f;
                        removeObj = false;

                        isMultipleEditing = true;
                        isSelectionDrag = true;

                        Global.SetKeyTip(false);
                    }
                }
            }
            #endregion

            #region if mousebutton and multiselection key get pressed right -> deselection
            if (Input.GetMouseButtonDown(1))
            {
                // Removal also accepts Ctrl with the right button, whereas Ctrl with the left
                // button starts a box instead.
                if (Input.GetKey(Global.selectKey1) || Input.GetKey(Global.selectKey2) || Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
                {
                    if (!EventSystem.current.IsPointerOverGameObject() && Global.pocketUI2.previewMode == false)
                    {
                        distance = 1000f;
                        removeObj = true;

                        // With nothing selected there is nothing to remove, so the right click
                        // only sets removeObj and the ray length.
                        if (selectedObjects.Count > 0)
                        {
                            isMultipleEditing = true;
                            isSelectionDrag = true;

                            Global.SetKeyTip(false);
                        }
                    }
                }
            }
            #endregion

            #region if mousebutton and selectionbox key get pressed -> selectionbox
            if (Input.GetMouseButtonDown(0))
            {
                if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
                {
                    if (!EventSystem.current.IsPointerOverGameObject() && Global.pocketUI2.previewMode == false)
                    {
                        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                        distance = 1000f;

                        // The box starts only when the click hits a collider; the hit point
                        // becomes both the box's fixed corner and the height of the drag plane.
                        if (Physics.Raycast(ray, out RaycastHit hit, distance))
                        {
                            dragPlane = new Plane(Vector3.up, hit.point);

                            startPoint = hit.point;

                            // Spawned at the corner with no rotation; its scale and position are
                            // rewritten every frame while dragging.
                            activeSelectionBox = Instantiate(SelectionBox, startPoint, Quaternion.identity);

                            isMultipleEditing = true;
                            isSelectionBoxDrag = true;

                            Global.SetKeyTip(false);
                        }
                    }
                }
            }
            #endregion

            #region drag updater selectionbox
            if (isSelectionBoxDrag)
            {
                Ray MouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                // Plane.Raycast writes the hit distance into the shared distance field, which is
                // why the later raycast blocks reset it.
                if (dragPlane.Raycast(MouseRay, out distance))
                {
                    if (activeSelectionBox != null)
                    {
                        Vector3 temp = MouseRay.GetPoint(distance);
                        temp.y = this.transform.position.y;
                        // The box spans from the fixed corner to the pointer: start (0,0,0) and
                        // pointer (4,0,2) give scale (-4, 3, -2), with negative sizes coming from
                        // the subtraction order.
                        Vector3 scale = new Vector3(startPoint.x - temp.x, SelectionBoxHeight, startPoint.z - temp.z);

                        activeSelectionBox.transform.localScale = scale;
                        // Corner minus half the scale is the midpoint between corner and pointer;
                        // the example above gives (2, 1.51, 1).
                        Vector3 point = new Vector3(startPoint.x - scale.x * 0.5f, SelectionBoxHeight * 0.5f + 0.01f, startPoint.z - scale.z * 0.5f);

                        activeSelectionBox.transform.position = point;
                    }
                }
            }
            #endregion

            #region selectionbox selectionsystem end
            if (Input.GetMouseButtonUp(0) && isSelectionBoxDrag)
            {
                // Collects every Prefab-tagged object whose Manipulate.selected flag is set and
                // that is not listed yet; each such object is expected to carry Manipulate.
                foreach (GameObject g in GameObject.FindGameObjectsWithTag("Prefab"))
                {
                    if (g.GetComponent<Manipulate>().selected == true && !selectedObjects.Contains(g))
                    {
                        selectedObjects.Add(g);
                    }
                }
                // An empty result only raises the flag; the clear itself runs near the end of this
                // same Update.
                if (selectedObjects.Count == 0)
                {
                    clearSelectionFlag = true;
                }
                else if (RendaVex.UIHandler.ui_message_multiSelect.activeSelf == false)
                {
                    SetSelectionUI(true);
                }
                isSelectionBoxDrag = false;

                // The box object is destroyed on release, whatever was picked.
                Destroy(activeSelectionBox);

                if (Global.isTutorial)
                {
                    // At steps 49/50, a box selection of three or more objects moves to step 50
                    // and stores the count that later removals are compared against.
                    if (Global.tutorialStep == 49 || Global.tutorialStep == 50)
                    {
                        if (selectedObjects.Count > 2)
                        {
                            Global.ui_menu_tutorial.GotoStep(50);
                            tutorialTempCount = selectedObjects.Count;
                        }
                    }
                }
            }
            #endregion

            #region if escape get pressed -> cancel multieditmode
            // Escape during multi-edit clears immediately through ClearSelection instead of
            // raising clearSelectionFlag.
            if (Input.GetKeyDown(KeyCode.Escape) && isMultipleEditing)
            {
                isSelectionDrag = false;
                isMultipleEditing = false;
                ClearSelection();
            }
            #endregion

            #region if escape or enter get pressed -> reset tooThick flag
            // Either key dismisses the tooThick state set by CalculateLocalBounds.
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return))
            {
                if (tooThick)
                {
                    tooThick = false;
                }
            }
            #endregion

            #region if escape get pressed -> cancel SelectionMode
            // Because the block above already clears isSelectionDrag when multi-edit is active,
            // this block runs only for a selection drag without multi-edit; it also destroys any
            // objects tagged Selectionbox.
            if (Input.GetKeyDown(KeyCode.Escape) && isSelectionDrag)
            {
                isSelectionDrag = false;
                GameObject[] selectionBoxes = GameObject.FindGameObjectsWithTag("Selectionbox");
                foreach (GameObject g in selectionBoxes)
                {
                    Destroy(g);
                }
                // Drops any pending clear request, since ClearSelection runs right here.
                clearSelectionFlag = false;
                isMultipleEditing = false;
                ClearSelection();
            }
            #endregion

            #region Cursor grafik change on key get pressed
            // Fires on key-down only, so the cursor changes once per press; an open inventory
            // keeps the current cursor.
            if (Input.GetKeyDown(Global.selectKey1) || Input.GetKeyDown(Global.selectKey2))
            {
                if (!Global.pocketUI2.inventoryVisible)
                {
                    Cursor.SetCursor(Global.selectTexture, hotSpot, cursorMode);
                }
            }

            if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl))
            {
                if (!Global.pocketUI2.inventoryVisible)
                {
                    Cursor.SetCursor(Global.regionTexture, hotSpot, cursorMode);
                }
            }
            #endregion

            #region Reset Cursor if Key isn't pressed
            // Releasing any of the four selection keys resets the cursor, even if another one is
            // still held; the multi-edit cursor block below may set it again in the same frame.
            if (Input.GetKeyUp(Global.selectKey1) || Input.GetKeyUp(Global.selectKey2) || Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(KeyCode.RightControl))
            {
                Cursor.SetCursor(null, Vector2.zero, cursorMode);
            }
            #endregion

            #region if SelectionMode - add/remove objectss on mouseclick
            // Runs every frame while hover-selecting, not only on clicks, so sweeping the pointer
            // adds or removes each object it passes over; the ray length is whatever distance
            // holds, normally 1000 from the click.
            if (isSelectionDrag)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out RaycastHit hit, distance))
                {
                    // Only colliders tagged Prefab count, and the collider's own GameObject is
                    // used, so Manipulate must sit on the same object as the collider.
                    if (hit.collider.tag == "Prefab")
                    {
                        GameObject hitObject = hit.collider.gameObject;
                        if (removeObj == false && !selectedObjects.Contains(hitObject))
                        {
                            // Adding marks the object selected, lists it, stops its Manipulate
                            // coroutines and sets _Metallic to 0.8 on every material of each
                            // highlight renderer; removal clears the flag and sets _Metallic back
                            // to 0.
                            hitObject.GetComponent<Manipulate>().selected = true;
                            selectedObjects.Add(hitObject);
                            hitObject.GetComponent<Manipulate>().StopAllCoroutines();
                            // An exception while highlighting is swallowed, so the object stays
                            // selected even if some highlights were not changed.
                            try
                            {
                                foreach (GameObject g in hitObject.GetComponent<Manipulate>().highlights)
                                {
                                    if (g.GetComponent<Renderer>() != null)
                                    {
                                        foreach (Material m in g.GetComponent<Renderer>().materials)
                                        {
                                            m.SetFloat("_Metallic", .8f);
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                        else if (removeObj == true && selectedObjects.Contains(hitObject))
                        {
                            hitObject.GetComponent<Manipulate>().selected = false;
                            
                            try
                            {
                                foreach (GameObject g in hitObject.GetComponent<Manipulate>().highlights)
                                {
                                    if (g.GetComponent<Renderer>() != null)
                                    {
                                        foreach (Material m in g.GetComponent<Renderer>().materials)
                                        {
                                            m.SetFloat("_Metallic", 0f);
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                            selectedObjects.Remove(hitObject);

                            // At step 50, any removal that brings the count below the one stored
                            // from the box selection advances the tutorial to step 51.
                            if (Global.isTutorial)
                            {
                                if (Global.tutorialStep == 50)
                                {
                                    if (selectedObjects.Count < tutorialTempCount)
                                    {
                                        Global.ui_menu_tutorial.GotoStep(51);
                                    }
                                }
                            }
                        }
                    }
                }

                // Steps 15/16 and 21/22 switch back and forth depending on whether at least two
                // objects are selected, checked on every frame of hover selection.
                if (Global.isTutorial)
                {
                    if (Global.tutorialStep == 15)
                    {
                        if (selectedObjects.Count > 1)
                        {
                            Global.ui_menu_tutorial.GotoStep(16);
                        }
                    }
                    else if (Global.tutorialStep == 16)
                    {
                        if (selectedObjects.Count < 2)
                        {
                            Global.ui_menu_tutorial.GotoStep(15);
                        }
                    }
                    else if (Global.tutorialStep == 21)
                    {
                        if (selectedObjects.Count > 1)
                        {
                            Global.ui_menu_tutorial.GotoStep(22);
                        }
                    }
                    else if (Global.tutorialStep == 22)
                    {
                        if (selectedObjects.Count < 2)
                        {
                            Global.ui_menu_tutorial.GotoStep(21);
                        }
                    }
                }
            }
            #endregion

            #region saves rotation center on rotation start
            if (isMultipleEditing)
            {
                // Triggers when a rotate key goes down while a mouse button is held, or when a
                // mouse button goes down while a rotate key is held, so either press order starts
                // a rotation.
                if ((Input.GetKeyDown(Global.rotateKey1) || Input.GetKeyDown(Global.rotateKey2)) && (Input.GetMouseButton(0) || Input.GetMouseButton(1)) || (Input.GetKey(Global.rotateKey1) || Input.GetKey(Global.rotateKey2)) && (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)))
                {
                    // Captured once per rotation: the pivot is the mean of object positions, so
                    // objects at (0,0,0) and (4,0,2) rotate around (2,0,1). With an empty
                    // selection the division yields NaN, but the update block only rotates when
                    // objects exist.
                    if (!rot)
                    {
                        center = new Vector3(0f, 0f, 0f);
                        for (int i = 0; i < selectedObjects.Count; i++)
                        {
                            center += selectedObjects[i].transform.position;
                        }
                        center /= selectedObjects.Count;

                        ctrlzy.SetUndoValues(selectedObjects); 

                        // The user's gridSnap setting is saved and snapping is forced on; the
                        // rotation-end block and the clear block restore it from gridSnapTemp.
                        Global.gridSnapTemp = Global.gridSnap;
                        Global.gridSnap = true;
                    }

                    //das rot aktivieren
                    rot = true;

                }
            }
            #endregion

            #region objektselection finish if mouse button get released
            // Releasing either button ends hover selection only if something is selected; with
            // nothing selected, the clear request raised here resets the mode later this frame.
            if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
            {
                if (isSelectionDrag)
                {
                    if (selectedObjects.Count == 0)
                    {
                        clearSelectionFlag = true;
                    }
                    else
                    {
                        if (RendaVex.UIHandler.ui_message_multiSelect.activeSelf == false)
                        {
                            SetSelectionUI(true);
                        }
                        isSelectionDrag = false;
                        removeObj = false;
                    }
                }
            }
            #endregion

            #region drag start
            // Left click with any move key begins a group move; the click must hit a collider,
            // whose point (grid-snapped when enabled) becomes the anchor.
            if (isMultipleEditing && Input.GetMouseButtonDown(0))
            {
                if (Input.GetKey(Global.moveKey1) || Input.GetKey(Global.moveKey2) || Input.GetKey(Global.moveXKey) || Input.GetKey(Global.moveZKey))
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                    distance = 1000f;
                    refVecs.Clear();

                    if (Physics.Raycast(ray, out RaycastHit hit, distance))
                    {
                        startPoint = hit.point;

                        if (Global.gridSnap)
                        {
                            // With grid 0.5, a hit at x = 1.3 snaps to 1.5 (1.3 / 0.5 = 2.6,
                            // rounded to 3).
                            startPoint.x = Mathf.Round(startPoint.x / Global.gridSnapSizeMove) * Global.gridSnapSizeMove;
                            startPoint.z = Mathf.Round(startPoint.z / Global.gridSnapSizeMove) * Global.gridSnapSizeMove;
                        }

                        dragPlane = new Plane(Vector3.up, startPoint);

                        // Offsets are stored in selection order, so the updater can index refVecs
                        // and selectedObjects together.
                        foreach (GameObject o in selectedObjects)
                        {
                            refVecs.Add(startPoint - o.transform.position);
                        }

                        // Undo state is recorded before any object moves; the matching redo is
                        // recorded when the drag ends.
                        ctrlzy.SetUndoValues(selectedObjects);

                        drag = true;
                    }
                }
            }
            #endregion

            #region copy on key and mouse button press while in multiedit mode
            // Copy runs after the drag-start block in the same frame, so when both apply, its own
            // drag setup replaces the one above.
            if (isMultipleEditing && Input.GetMouseButtonDown(0))
            {
                if (Input.GetKey(Global.copyKey1) || Input.GetKey(Global.copyKey2))
                {
                    List<GameObject> temporaryHolder = new List<GameObject>();

                    foreach (GameObject g in selectedObjects)
                    {
                        // Stripping and then re-adding the suffix keeps names from growing:
                        // copying "Box(Clone)" gives "Box(Clone)", not "Box(Clone)(Clone)".
                        string name = g.name.ToString().Replace("(Clone)", "");

                        // Copies appear exactly on top of the originals and are then dragged away
                        // from them.
                        GameObject instance = Instantiate(
                            g,
                            g.transform.position,
                            g.transform.rotation);

                        temporaryHolder.Add(instance);

                        instance.name = name + "(Clone)";

                        instance.GetComponent<Manipulate>().RemoveHighlightsOnly();
                    }
                    // ClearSelection releases the originals, so afterwards only the copies are
                    // selected and highlighted, and the originals stay where they were.
                    ClearSelection();

                    foreach (GameObject g in temporaryHolder)
                    {
                        selectedObjects.Add(g);
                        try
                        {
                            foreach (GameObject h in g.GetComponent<Manipulate>().highlights)
                            {
                                Renderer rends = h.GetComponent<Renderer>();
                                if (rends != null)
                                {
                                    foreach (Material m in rends.materials)
                                    {
                                        m.SetFloat("_Metallic", .8f);
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    temporaryHolder.Clear();

                    // The count now reflects the copies; with an empty selection no copies exist
                    // and the UI is left as it is.
                    if (selectedObjects.Count > 0)
                    {
                        if (RendaVex.UIHandler.ui_message_multiSelect.activeSelf == false)
                        {
                            SetSelectionUI(true);
                        }
                    }

                    {
                        // Same drag setup as a move, but the anchor is not grid-snapped and no
                        // undo values are recorded here.
                        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                        distance = 1000f;
                        refVecs.Clear();
                        if (Physics.Raycast(ray, out RaycastHit hit, distance))
                        {
                            startPoint = hit.point;

                            dragPlane = new Plane(Vector3.up, startPoint);

                            foreach (GameObject o in selectedObjects)
                            {
                                refVecs.Add(startPoint - o.transform.position);
                            }

                            drag = true;
                        }

                        // Copying at step 16 advances the tutorial to step 17.
                        if (Global.isTutorial)
                        {
                            if (Global.tutorialStep == 16)
                            {
                                Global.ui_menu_tutorial.GotoStep(17);
                            }
                        }
                    }
                }
            }
            #endregion

            #region deletes objects on keydown
            // Object.Destroy takes effect after the current Update, so ClearSelection, run by the
            // clear block later this frame, can still reach the deleted objects' Manipulate
            // components.
            if (isMultipleEditing && Input.GetKeyDown(Global.deleteKey))
            {
                foreach (GameObject g in selectedObjects)
                {
                    Destroy(g);
                }

                clearSelectionFlag = true;

                // Deleting at step 19 advances to 20, while deleting at steps 49/50 returns to 49
                // and forgets the stored count.
                if (Global.isTutorial)
                {
                    if (Global.tutorialStep == 19)
                    {
                        Global.ui_menu_tutorial.GotoStep(20);
                    }
                }

                if (Global.isTutorial)
                {
                    if (Global.tutorialStep == 49 || Global.tutorialStep == 50)
                    {
                        Global.ui_menu_tutorial.GotoStep(49);
                        tutorialTempCount = 0;
                    }
                }
            }
            #endregion

            #region drag deaktivieren
            //das dragging deaktivieren
            if (drag)
            {
                // Ends the move on left-button release or on release of any move key, and records
                // redo state for the selection as it is at that moment.
                if (Input.GetMouseButtonUp(0) || Input.GetKeyUp(Global.moveKey1) || Input.GetKeyUp(Global.moveKey2) || Input.GetKeyUp(Global.moveXKey) || Input.GetKeyUp(Global.moveZKey))
                {
                    drag = false;
                    ctrlzy.SetRedoValues(selectedObjects);
                }
            }
            #endregion

            #region drag updater
            // The pointer ray meets the horizontal drag plane; the hit point minus each object's
            // stored offset gives its new spot, and object heights are never changed.
            if (drag && selectedObjects.Count > 0)
            {
                //hier die position ändern

                Ray MouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                distance = 1000f;
                if (dragPlane.Raycast(MouseRay, out distance))
                {
                    Vector3 point = MouseRay.GetPoint(distance);

                    // In snap mode nothing moves until the pointer is more than one grid step from
                    // startPoint along that axis; beyond that, the pointer coordinate is rounded
                    // to the nearest grid multiple before offsets are applied.
                    if (Global.gridSnap)
                    {
                        // Drag on the grid; a held moveZKey blocks the X direction, a held moveXKey the Z direction

                        if (!Input.GetKey(Global.moveZKey) && (point.x > startPoint.x + Global.gridSnapSizeMove || point.x < startPoint.x - Global.gridSnapSizeMove))
                        {
                            // Round point.x value if it doesn't match the grid
                            if (point.x % Global.gridSnapSizeMove != 0)
                            {
                                // The sign is split off so both sides round the same way: with
                                // grid 0.5, x = 1.3 becomes round(2.6) × 0.5 = 1.5, and x = -1.3
                                // becomes -1.5.
                                if (point.x >= 0)
                                {
                                    point.x = Mathf.Round(Mathf.Abs(point.x) / Global.gridSnapSizeMove) * Global.gridSnapSizeMove;
                                }
                                else
                                {
                                    point.x = -Mathf.Round(Mathf.Abs(point.x) / Global.gridSnapSizeMove) * Global.gridSnapSizeMove;
                                }
                            }

                            // A held axis key keeps the other horizontal coordinate: moveXKey
                            // changes only x and moveZKey only z; with neither held, both follow
                            // the pointer.
                            for (int i = 0; i < selectedObjects.Count; i++)
                            {
                                Vector3 temp = point - refVecs[i];

                                Vector3 newPosition = Vector3.zero;

                                if (Input.GetKey(Global.moveXKey))
                                {
                                    newPosition = new Vector3(temp.x, selectedObjects[i].transform.position.y, selectedObjects[i].transform.position.z);
                                }
                                else if (Input.GetKey(Global.moveZKey))
                                {
                                    newPosition = new Vector3(selectedObjects[i].transform.position.x, selectedObjects[i].transform.position.y, temp.z);
                                }
                                else
                                {
                                    newPosition = new Vector3(temp.x, selectedObjects[i].transform.position.y, temp.z);
                                }

                                selectedObjects[i].transform.position = newPosition;
                            }

                        }
                        // The z pass runs after the x pass, so when both axes are past the
                        // threshold the objects are written twice and the z pass, which also sees
                        // the rounded x, decides the final position.
                        if (!Input.GetKey(Global.moveXKey) && (point.z > startPoint.z + Global.gridSnapSizeMove || point.z < startPoint.z - Global.gridSnapSizeMove))
                        {
                            // Round point.z value if it doesn't match the grid
                            if (point.z % Global.gridSnapSizeMove != 0)
                            {
                                if (point.z >= 0)
                                {
                                    point.z = Mathf.Round(Mathf.Abs(point.z) / Global.gridSnapSizeMove) * Global.gridSnapSizeMove;
                                }
                                else
                                {
                                    point.z = -Mathf.Round(Mathf.Abs(point.z) / Global.gridSnapSizeMove) * Global.gridSnapSizeMove;
                                }
                            }

                            for (int i = 0; i < selectedObjects.Count; i++)
                            {
                                Vector3 temp = point - refVecs[i];

                                Vector3 newPosition = Vector3.zero;

                                if (Input.GetKey(Global.moveXKey))
                                {
                                    newPosition = new Vector3(temp.x, selectedObjects[i].transform.position.y, selectedObjects[i].transform.position.z);
                                }
                                else if (Input.GetKey(Global.moveZKey))
                                {
                                    newPosition = new Vector3(selectedObjects[i].transform.position.x, selectedObjects[i].transform.position.y, temp.z);
                                }
                                else
                                {
                                    newPosition = new Vector3(temp.x, selectedObjects[i].transform.position.y, temp.z);
                                }

                                selectedObjects[i].transform.position = newPosition;
                            }
                        }
                    }

                    // Drag without gridSnap and blocking
                    else
                    {
                        // Without snapping, positions follow the pointer continuously.
                        for (int i = 0; i < selectedObjects.Count; i++)
                        {
                            Vector3 temp = point - refVecs[i];

                            Vector3 newPosition = Vector3.zero;

                            if (Input.GetKey(Global.moveXKey))
                            {
                                newPosition = new Vector3(temp.x, selectedObjects[i].transform.position.y, selectedObjects[i].transform.position.z);
                            }
                            else if (Input.GetKey(Global.moveZKey))
                            {
                                newPosition = new Vector3(selectedObjects[i].transform.position.x, selectedObjects[i].transform.position.y, temp.z);
                            }
                            else
                            {
                                newPosition = new Vector3(temp.x, selectedObjects[i].transform.position.y, temp.z);
                            }

                            selectedObjects[i].transform.position = newPosition;
                        }
                    }
                }

                // Step 17 advances only while a plain move key is held, not an axis key.
                if (Global.isTutorial)
                {
                    if (Global.tutorialStep == 17)
                    {
                        if (Input.GetKey(Global.moveKey1) || Input.GetKey(Global.moveKey2))
                        {
                            Global.ui_menu_tutorial.GotoStep(18);
                        }
                    }
                }
            }
            #endregion

            #region rot beendet
            //das rot deaktivieren
            if (isMultipleEditing)
            {
                // Mirror of the start trigger: releasing either the rotate key or the mouse button
                // ends the rotation, records redo state and restores the saved gridSnap.
                if ((Input.GetKeyUp(Global.rotateKey1) || Input.GetKeyUp(Global.rotateKey2)) && (Input.GetMouseButton(0) || Input.GetMouseButton(1)) || (Input.GetKey(Global.rotateKey1) || Input.GetKey(Global.rotateKey2)) && (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)))
                {
                    ctrlzy.SetRedoValues(selectedObjects);

                    Global.gridSnap = Global.gridSnapTemp;

                    rot = false;
                }
            }
            #endregion

            #region rot aktualisieren
            if (isMultipleEditing)
            {
                if (Input.GetKey(Global.rotateKey1) || Input.GetKey(Global.rotateKey2))
                {
                    if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
                    {
                        if (selectedObjects.Count > 0)
                        {
                            // Both mouse axes are added and negated, so moving the mouse down or
                            // left gives a positive turn amount.
                            x = -Input.GetAxis("Mouse Y");
                            x += -Input.GetAxis("Mouse X");

                            // Snapped steps apply only with the left button; holding the right
                            // button rotates freely even though gridSnap was forced on at rotation
                            // start.
                            if (Global.gridSnap && !Input.GetMouseButton(1) && !Input.GetMouseButtonUp(1))
                            {
                                mouseInputTemp += x * rotateSpeed;

                                // With rotateSpeed 20 and gridSnapSizeRotate 15, a Mouse Y delta
                                // of -0.5 adds 10 per frame; after two frames 20 ≥ 15, the group
                                // turns one 15° step and the whole accumulator, including the
                                // extra 5, is reset.
                                if (mouseInputTemp >= Global.gridSnapSizeRotate || mouseInputTemp <= -Global.gridSnapSizeRotate)
                                {
                                    if (mouseInputTemp > 0)
                                    {
                                        foreach (GameObject g in selectedObjects)
                                        {
                                            // RotateAround turns both position and orientation
                                            // about the shared pivot, so the group keeps its
                                            // layout.
                                            g.transform.RotateAround(center, Vector3.up, Global.gridSnapSizeRotate);
                                        }
                                    }
                                    if (mouseInputTemp < 0)
                                    {
                                        foreach (GameObject g in selectedObjects)
                                        {
                                            g.transform.RotateAround(center, Vector3.up, -Global.gridSnapSizeRotate);
                                        }
                                    }

                                    mouseInputTemp = 0f;
                                }
                            }
                            else
                            {
                                // Free rotation scales with frame time: x = 0.5 at 60 fps turns
                                // 0.5 × (1/60) × 160 ≈ 1.33° per frame.
                                foreach (GameObject g in selectedObjects)
                                {
                                    g.transform.RotateAround(center, Vector3.up, x * Time.deltaTime * rotateSpeed * 8);
                                }
                            }

                            if (Global.isTutorial)
                            {
                                if (Global.tutorialStep == 18)
                                {
                                    Global.ui_menu_tutorial.GotoStep(19);
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            #region update toggle clearselection
            // Single place where deferred clears happen; running late in Update lets the blocks
            // above request a clear in the same frame, while the UI button's request waits for the
            // next Update.
            if (clearSelectionFlag)
            {
                clearSelectionFlag = false;

                isMultipleEditing = false;
                drag = false;
                isSelectionDrag = false;
                ClearSelection();

                // Restores the gridSnap value saved at the last rotation start, since gridSnapTemp
                // is written only there.
                Global.gridSnap = Global.gridSnapTemp;
            }
            #endregion

            #region Cursor grafik change when rotate and drag
            // Checked in priority order; the scale keys and moveYKey show the verbot cursor, and
            // no block in this component acts on those keys.
            if (isMultipleEditing)
            {
                if (Input.GetKey(Global.moveKey1) || Input.GetKey(Global.moveKey2))
                {
                    Cursor.SetCursor(Global.dragTexture, hotSpot, cursorMode);
                }
                else if (Input.GetKey(Global.rotateKey1) || Input.GetKey(Global.rotateKey2))
                {
                    Cursor.SetCursor(Global.rotateTexture, hotSpot, cursorMode);
                }
                else if (Input.GetKey(Global.scaleKey1) || Input.GetKey(Global.scaleKey2))
                {
                    Cursor.SetCursor(Global.verbotTexture, hotSpot, cursorMode);
                }
                else if (Input.GetKey(Global.moveXKey))
                {
                    Cursor.SetCursor(Global.dragXTexture, hotSpot, cursorMode);
                }
                else if (Input.GetKey(Global.moveZKey))
                {
                    Cursor.SetCursor(Global.dragZTexture, hotSpot, cursorMode);
                }
                else if (Input.GetKey(Global.moveYKey))
                {
                    Cursor.SetCursor(Global.verbotTexture, hotSpot, cursorMode);
                }
                else
                {
                    // Falls back to the default cursor only if no selection key is held, so the
                    // select and region cursors stay visible.
                    if (!Input.GetKey(Global.selectKey1) && !Input.GetKey(Global.selectKey2) && !Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.RightControl))
                    {
                       Cursor.SetCursor(null, Vector2.zero, cursorMode);
                    }
                }
            }

            #endregion

            #region if SHIFT or an edit key is pressed don't allow to use matselector - color change if neccessary
            if (isMultipleEditing)
            {
                // A material-selector key toggles the color selector: if it is open, everything
                // closes; otherwise it opens for the first selected object. Shift, any edit key or
                // a pending texture load blocks the toggle.
                if (Input.GetKeyDown(Global.MatSelectorKey1) || Input.GetKeyDown(Global.MatSelectorKey2) || Input.GetKeyDown(Global.MatSelectorKey3))
                {
                    if (!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift) && !Input.GetKey(Global.editKey1) && !Input.GetKey(Global.editKey2) && !Input.GetKey(Global.editKey3) && !Global.ui_manipulate.pleaseWaitForTexture)
                    {
                        if (RendaVex.UIHandler.ui_colorSelector.activeSelf == true)
                        {
                            Global.ui_manipulate.CloseAll(true);
                        }
                        else if (selectedObjects.Count > 0)
                        {
                            Global.pocket2.selectedObject = selectedObjects[0];  //is set in selectionmanager.selectedObjects[0]

                            Global.ui_manipulate.SetColorSelector();  
                        }
                    }
                }
            }

            #endregion
        }
    }

    #region functions
    /// <summary>
    /// Deselects and un-highlights each listed object, empties the list, hides the multi-select
    /// message and closes manipulation panels. It does not reset isMultipleEditing, drag or the
    /// other flags; callers do that. Tutorial steps move only when something was selected.
    /// </summary>
    void ClearSelection()
    {
        if (selectedObjects.Count > 0)
        {
            foreach (GameObject g in selectedObjects)
            {
                g.GetComponent<Manipulate>().selected = false;
                foreach (GameObject h in g.GetComponent<Manipulate>().highlights)
                {
                    // Here a failure skips only that one highlight, whereas in the hover block one
                    // failure stops the remaining highlights of that object.
                    try
                    {
                        if (h.GetComponent<Renderer>() != null)
                        {
                            foreach (Material m in h.GetComponent<Renderer>().materials)
                            {
                                m.SetFloat("_Metallic", 0f);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            
            // Step 24 advances to 25, steps 49/50 fall back to 49 and drop the stored count, and
            // step 51 advances to 52.
            if (Global.isTutorial)
            {
                if (Global.tutorialStep == 24)
                {
                    Global.ui_menu_tutorial.GotoStep(25);
                }
                else
                {
                    if (Global.tutorialStep == 49 || Global.tutorialStep == 50)
                    {
                        Global.ui_menu_tutorial.GotoStep(49);
                        tutorialTempCount = 0;
                    }
                    else
                    {
                        if (Global.isTutorial)
                        {
                            if (Global.tutorialStep == 51)
                            {
                                Global.ui_menu_tutorial.GotoStep(52);
                            }
                        }
                    }
                }
            }
        }
        selectedObjects.Clear();
        SetSelectionUI(false);
        Global.ui_manipulate.CloseAll(true);

        // Same rule as in Update: the default cursor returns only when no selection key is held.
        if (!Input.GetKey(Global.selectKey1) && !Input.GetKey(Global.selectKey2) && !Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.RightControl))
        {
            Cursor.SetCursor(null, Vector2.zero, cursorMode);
        }

    }

    /// <summary>
    /// Tests whether the selection is thin enough to group and, if so, spawns one grafik object
    /// sized to it. Each object's current highlight renderer supplies the bounds, so every selected
    /// object needs a Manipulate with a valid currentHighlight and a Renderer on that highlight.
    /// </summary>
    void CalculateLocalBounds()
    {
        if (selectedObjects.Count > 0)
        {
            if (RendaVex.UIHandler.ui_message_multiSelect.activeSelf == false)
            {
                SetSelectionUI(true);
            }

            Vector3 combCenter = new Vector3(0f, 0f, 0f);
            // World bounds of the first highlight seed the union, and the loop below skips index 0
            // so it is not added twice; the union's center becomes center and the group's
            // position.
            Bounds combBounds = selectedObjects[0].GetComponent<Manipulate>().highlights[selectedObjects[0].GetComponent<Manipulate>().currentHighlight].gameObject.GetComponent<Renderer>().bounds;

            List<GameObject> highlightBoxes = new List<GameObject>();

            List<Quaternion> rotations = new List<Quaternion>();
            List<Vector3> positions = new List<Vector3>();

            float sizeX = 0f;
            float sizeY = 0f;
            float sizeZ = 0f;

            for (int i = 0; i < selectedObjects.Count; i++)
            {
                highlightBoxes.Add(selectedObjects[i].GetComponent<Manipulate>().highlights[selectedObjects[i].GetComponent<Manipulate>().currentHighlight].gameObject);
                if (i != 0)
                {
                    combBounds.Encapsulate(highlightBoxes[i].GetComponent<Renderer>().bounds);
                }

                rotations.Add(selectedObjects[i].transform.rotation);
                positions.Add(selectedObjects[i].transform.position);

                // Turning each object about the world origin by minus its Y angle removes its yaw,
                // so its bounds are measured unrotated; because this also moves the object,
                // rotation and position are saved first and restored below.
                selectedObjects[i].transform.RotateAround(Vector3.zero, Vector3.up, -selectedObjects[i].transform.rotation.eulerAngles.y);

                // Sums the highlight centers in the unrotated pose; divided by the count, the sum
                // seeds localBounds.
                combCenter = combCenter + selectedObjects[i].GetComponent<Manipulate>().highlights[selectedObjects[i].GetComponent<Manipulate>().currentHighlight].gameObject.GetComponent<Renderer>().bounds.center;
            }

            center = combBounds.center;
            combCenter /= highlightBoxes.Count;

            // Starting from a zero-size box at the mean center adds no extra size, because the
            // mean of the box centers lies inside their combined axis-aligned box.
            Bounds localBounds = new Bounds(combCenter, new Vector3(0, 0, 0));


            for (int i = 0; i < highlightBoxes.Count; i++)
            {
                // Each object's bounds are read before its transform is restored in the same pass,
                // and its highlight renderer is then hidden.
                localBounds.Encapsulate(highlightBoxes[i].GetComponent<Renderer>().bounds);

                highlightBoxes[i].GetComponent<Renderer>().enabled = false;

                selectedObjects[i].transform.rotation = rotations[i];
                selectedObjects[i].transform.position = positions[i];  
            }

            // A selection larger than 0.01 in every axis is not grouped: tooThick is set and the
            // highlights are shown again. Being thin in any one axis is enough to continue.
            if (localBounds.size.x > .01f && localBounds.size.y > .01f && localBounds.size.z > .01f)
            {
                tooThick = true;
                for (int i = 0; i < highlightBoxes.Count; i++)
                {
                    highlightBoxes[i].GetComponent<Renderer>().enabled = true;
                }
            }
            else
            {
                GameObject grouped = Instantiate(grafik, new Vector3(center.x, center.y, center.z), selectedObjects[0].transform.rotation);

                // Sizes under 0.004 get 0.0001 added so no scale axis is exactly zero; a flat
                // panel with y size 0 gets 0.0001.
                if (localBounds.size.x < 0.004f)
                {
                    sizeX = localBounds.size.x + 0.0001f;
                }
                else
                {
                    sizeX = localBounds.size.x;
                }

                if (localBounds.size.y < 0.004f)
                {
                    sizeY = localBounds.size.y + 0.0001f;
                }
                else
                {
                    sizeY = localBounds.size.y;
                }

                if (localBounds.size.z < 0.004f)
                {
                    sizeZ = localBounds.size.z + 0.0001f;
                }
                else
                {
                    sizeZ = localBounds.size.z;
                }

                grouped.transform.localScale = new Vector3(sizeX, sizeY, sizeZ);

                Manipulate manip = grouped.GetComponent<Manipulate>();

                // Dimensions are rounded thousandths of the sizes, with height taken from z and
                // width from y: size (1.2, 0.0021, 0.8) gives length 1200, width 2 and height 800.
                float height = Mathf.Round(sizeZ * 1000f);
                float width = Mathf.Round(sizeY * 1000f);
                float length = Mathf.Round(sizeX * 1000f);

                // Any dimension under 5 selects the Grafik type, otherwise Exponat; the example
                // above picks Grafik, while a thinnest axis between 0.005 and 0.01 gives Exponat.
                if (height < 5f || width < 5f || length < 5f)
                {
                    Manipulate manipulate = grouped.GetComponent<Manipulate>();
                    manipulate.system = EfSystemDB.SystemTypeDB.Grafik;
                }
                else
                {
                    Manipulate manipulate = grouped.GetComponent<Manipulate>();
                    manipulate.system = EfSystemDB.SystemTypeDB.Exponat;
                 }

                manip.systemGraphicDimensionW = height.ToString();
                manip.systemGraphicDimensionH = width.ToString();
                manip.systemLength = length.ToString();
                manip.systemTitle = "Grafik";
                manip.systemSize = "Grafik";

                // The group keeps the highlight objects, whose renderers stay hidden, and a clear
                // is requested so the originals drop out of the selection.
                manip.verbundeneFronten = highlightBoxes;

                clearSelectionFlag = true;

                if (Global.isTutorial)
                {
                    if (Global.tutorialStep == 22)
                    {
                        Global.ui_menu_tutorial.GotoStep(23);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides the multi-select message, and closes manipulation panels unless the color
    /// selector is currently open.
    /// </summary>
    void SetSelectionUI(bool visible)
    {
        RendaVex.UIHandler.ui_message_multiSelect.SetActive(visible);

        if (RendaVex.UIHandler.ui_colorSelector.activeSelf == false)
        {
            Global.ui_manipulate.CloseAll(true);
        }
    }

    //funktionen für die UI

    public void RemoveSelectionButtonPressed()
    {
        // Only raises the flag; the clear runs in the next Update, and only once single-object
        // editing is off.
        clearSelectionFlag = true;
    }

    #endregion
}
