/*
 * Creates and manages the objects placed in the booth. CreateObject instantiates a prefab either
 * as a temporary preview in front of the camera (when LeftControl is held) or as a real object,
 * which is then selected for editing, mirrored, or flagged for interactive insertion. Update turns
 * the preview with the mouse and removes it once LeftShift, LeftControl or Escape is released.
 * During the tutorial, CheckForTutorialStep decides which prefabs may be created and may advance
 * or repeat the step. The highlight methods and DisableObjects/EnableObjects act on activeObject.
 * pocketUI2 and getResources are static and are assigned in Start, so Update and CreateObject rely
 * on Start having run.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;

public class Pocket2 : MonoBehaviour
{
    ////Verwaltet das Erstellen von Objekten im Stand



    [NonSerialized]
    public float lampsSpotBrightness = 0.2f;
    [NonSerialized]
    public int tutorialInsertCounter = 3;

    public Sprite emptySprite;
    [NonSerialized]
    public float brightness = 0.2f;
    [NonSerialized]
    public GameObject newestObject;
    /// <summary>
    /// The single preview instance. CreateObject builds a preview only while this is null, and
    /// Update rotates and destroys it.
    /// </summary>
    private GameObject previewObject;
    [NonSerialized]
    public GameObject activeObject, activeSubObject, selectedObject;

    /// <summary>
    /// Yaw added during the current frame only, not a running total. It is reset to 0 when the
    /// preview ends.
    /// </summary>
    private float previewRotation;
    [NonSerialized]
    public List<GameObject> disabledGameobjects = new List<GameObject>();
    [NonSerialized]
    public Vector3 mirrorVector = Vector3.zero;
    [NonSerialized]
    public Quaternion mirrorQuat = Quaternion.identity;
    public static PocketUI2 pocketUI2;

    /// <summary>
    /// Stays null when no object named ResourcesCollector exists at Start.
    /// </summary>
    public static GetResources getResources;

    /// <summary>
    /// While true, DisableObjects does nothing.
    /// </summary>
    [NonSerialized]
    public bool editOne = false;
    [NonSerialized]
    public bool showLamps = false;
    [NonSerialized]
    public bool lampsLightEnabled = false;
    [NonSerialized]
    public bool lampen = false;
    [NonSerialized]
    public bool spots = false;
    [NonSerialized]
    public bool placeObjectActive = false;
    /// <summary>
    /// One-shot flag. The next non-edit CreateObject call mirrors its new object and then clears
    /// this.
    /// </summary>
    [NonSerialized]
    public bool mirror = false;
    [NonSerialized]
    public GameObject copyObject;


    void Start()
    {
        pocketUI2 = gameObject.GetComponent<PocketUI2>();
        GameObject go = GameObject.Find("ResourcesCollector");
        if (go != null)
            getResources = go.GetComponent<GetResources>();
    }

    void Update()
    {
        //Vorschau Holo auf dem Tisch darstellen
        if (pocketUI2.previewMode)
        {
            // GetKeyUp is true only on the frame a key is released. Letting go of LeftControl,
            // which turned preview on in CreateObject, therefore ends the preview.
            if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(KeyCode.Escape))
            {
                pocketUI2.previewMode = false;
                previewRotation = 0;
                try
                {
                    Destroy(previewObject);
                }
                catch { }
                // Restores the inventory menu that was hidden when the preview was created.
                RendaVex.UIHandler.ui_inventarMenu.SetActive(true);
            }
        }
        // previewMode is read again so that a preview closed earlier in this same frame is not
        // rotated.
        if (pocketUI2.previewMode)
        {
            if(previewObject != null) { 
            // Example: Mouse X 0.5 and Mouse Y 0.25 give (0.5 - 0.25) * 8 = 2 degrees of extra yaw
            // this frame. Moving the mouse right or down turns the object one way, and left or up
            // turns it the other way.
            previewRotation = (Input.GetAxis("Mouse X") - Input.GetAxis("Mouse Y")) * 8f;
            // Keeps the x and z Euler angles and changes only the yaw.
            previewObject.transform.rotation = Quaternion.Euler(previewObject.transform.rotation.eulerAngles.x, previewObject.transform.rotation.eulerAngles.y + previewRotation, previewObject.transform.rotation.eulerAngles.z);
            }
        }
    }

    /// <summary>
    /// Reflects the object across the world plane x = 0. It negates position.x, maps yaw y to 360 -
    /// y, and flips the sign of localScale.x. Example: position (2, 0, 5) with yaw 30 becomes (-2,
    /// 0, 5) with yaw 330. A scale x of exactly -1 becomes 1, and any other value v becomes -v.
    /// </summary>
    private void MirrorOverBoothCenter(GameObject newObj)
    {
        //Spiegelung des Objektes & Beachtung des Mirror-Shaders anhand der X-Scale
        float rotation = newObj.transform.rotation.eulerAngles.y;
        // Exact float comparison, so only a scale x of exactly -1 counts as already mirrored.
        if (newObj.transform.localScale.x == -1)
        {

            newObj.transform.localScale = new Vector3(1, newObj.transform.localScale.y, newObj.transform.localScale.z);
            newObj.transform.position = new Vector3(-newObj.transform.position.x, newObj.transform.position.y, newObj.transform.position.z);
            rotation = 360f - rotation;
            newObj.transform.rotation = Quaternion.Euler(newObj.transform.rotation.eulerAngles.x, rotation, newObj.transform.rotation.eulerAngles.z);
        }
        else
        {
            newObj.transform.localScale = new Vector3(-newObj.transform.localScale.x, newObj.transform.localScale.y, newObj.transform.localScale.z);
            newObj.transform.position = new Vector3(-newObj.transform.position.x, newObj.transform.position.y, newObj.transform.position.z);
            rotation = 360 - rotation;
            newObj.transform.rotation = Quaternion.Euler(newObj.transform.rotation.eulerAngles.x, rotation, newObj.transform.rotation.eulerAngles.z);
        }

        // Deko objects skip this. For other objects, the texture of the current highlight renderer
        // is flipped back so its graphic does not read mirrored. The test reads the first
        // material's scale, but every material is then set. BannerBow keeps a y scale of -1 in
        // both branches.
        if (newObj.GetComponent<Manipulate>().system.ToString() != "Deko")
        {
            if (newObj.GetComponent<Manipulate>().highlights[newObj.GetComponent<Manipulate>().currentHighlight].GetComponent<MeshRenderer>().material.mainTextureScale.x == -1f || newObj.GetComponent<Manipulate>().highlights[newObj.GetComponent<Manipulate>().currentHighlight].GetComponent<MeshRenderer>().material.mainTextureScale.x == -2F)
            {
                foreach (Material mat in newObj.GetComponent<Manipulate>().highlights[newObj.GetComponent<Manipulate>().currentHighlight].GetComponent<MeshRenderer>().materials)
                {
                    if (newObj.GetComponent<Manipulate>().subSystem == EfSystemDB.SystemSubTypeDB.BannerBow)
                    {
                        mat.mainTextureScale = new Vector2(1, -1);
                    }
                    else
                    {
                        mat.mainTextureScale = new Vector2(1, 1);
                    }
                    mat.mainTextureOffset = new Vector2(0, 0);
                }
            }
            else
            {
                foreach (Material mat in newObj.GetComponent<Manipulate>().highlights[newObj.GetComponent<Manipulate>().currentHighlight].GetComponent<MeshRenderer>().materials)
                {
                    if (newObj.GetComponent<Manipulate>().subSystem == EfSystemDB.SystemSubTypeDB.BannerBow)
                    {
                        mat.mainTextureScale = new Vector2(-1, -1);
                    }
                    else
                    {
                        mat.mainTextureScale = new Vector2(-1, 1);
                    }
                    // A u scale of -1 with a u offset of 1 maps each texture coordinate u to 1 -
                    // u, which mirrors the image horizontally within the 0..1 range.
                    mat.mainTextureOffset = new Vector2(1, 0);
                }
            }
        }
        // Mirroring an object is what moves the tutorial from step 32 to step 33.
        if (Global.isTutorial)
        {
            if (Global.tutorialStep == 32)
            {
                Global.ui_menu_tutorial.GotoStep(33);
            }
        }
    }

    /// <summary>
    /// Returns true when a preview or a real object was created. It returns false when the tutorial
    /// rejects the prefab or when any exception is thrown in the block. Holding LeftControl at call
    /// time switches preview mode on, and nothing in this method switches it off.
    /// </summary>
    public bool CreateObject(GameObject go, Vector3 position, Quaternion quat, bool isEdit)
    {
        //Prefab als Kopie instanzieren, wenn es die Tutorialvoraussetzungen erfüllt

        //Preview Mode
        if (Input.GetKey(KeyCode.LeftControl))
        {
            pocketUI2.previewMode = true;
        }

        try
        {
            bool fitsTutorialStep = false;
            if (Global.isTutorial)
            {
                // This check can itself advance or repeat the tutorial step as a side effect.
                fitsTutorialStep = CheckForTutorialStep(go);
            }

            if (!Global.isTutorial || fitsTutorialStep)
            {
                //Preview Mode
                if (pocketUI2.previewMode && previewObject == null && !isEdit)
                {
                    Vector3 pos = Camera.main.transform.position + Camera.main.transform.forward * 4;
                    pos -= new Vector3(0, 1.5f, 0);
                    if (pos.y < 0)
                        pos = new Vector3(pos.x, 0, pos.z);
                    // Keeps only the y and w components of the camera rotation. This drops most of
                    // the pitch and roll, so the preview roughly follows the camera's heading.
                    Quaternion cameraYaw = new Quaternion(0, Camera.main.transform.rotation.y, 0, Camera.main.transform.rotation.w);
                    previewObject = Instantiate(go, pos, cameraYaw);
                    RendaVex.UIHandler.ui_inventarMenu.SetActive(false);
                    // Returns before the real instance is made, so a preview call places nothing,
                    // counts no statistics and leaves the inventory hidden.
                    return true;
                }

                newestObject = Instantiate(go, position, quat);
                Manipulate manipulate = newestObject.GetComponent<Manipulate>();

                // Placement statistics are counted only outside the tutorial.
                if (!Global.isTutorial)
                    UpdateStatisticLists(newestObject);

                // Edit path, used by ReplaceObject. The new object becomes the selected one and
                // the edit UI is filled. It is neither flagged for insertion nor does it close the
                // inventory.
                if (isEdit)
                {
                    Global.pocket2.selectedObject = newestObject;
                    RendaVex.UIHandler.ui_editTitle.text = manipulate.systemTitle;
                    Global.ui_manipulate.SetEdit();
                }
                else
                {
                    // A mirrored copy keeps the caller's position after reflection and is not
                    // flagged for insertion. Clearing the flag here limits mirroring to a single
                    // creation.
                    if (mirror && newestObject != null)
                    {
                        MirrorOverBoothCenter(newestObject);
                        mirror = false;
                    }
                    else
                    {
                        //normales instanzieren für neue objects
                        manipulate.insertObject = true;
                        Global.pocket2.placeObjectActive = true;
                    }

                    // Copies the source's localScale onto the new Exponat object, after any
                    // mirroring above.
                    if (manipulate.system == EfSystemDB.SystemTypeDB.Exponat)
                    {
                        newestObject.transform.localScale = go.transform.localScale;
                    }
                    pocketUI2.CloseInventory();
                }

                // Applied in both the edit path and the new-object path.
                if (manipulate.variableSize)
                {
                    SetVariableElementSize(newestObject, manipulate);

                }
                return true;
            }
            else
            {
                Debug.Log("Wrong element selected during tutorial");
                return false;
            }
        }
        catch
        {
            Debug.Log("Object not found...");
            return false;
        }

    }


    /// <summary>
    /// Sizes in Manipulate are in millimetres and become metres through the 0.001 factor. The
    /// thickness dicke is 1.75 mm. Nothing happens unless there are more than five variableObjects.
    /// Elements 0 to 5 are laid out as follows: bars along x at the bottom and top, posts along y
    /// at the left and right, and panels at z = 0 and z = sizeZ. Any further elements are left
    /// untouched.
    /// </summary>
    public void SetVariableElementSize(GameObject go, Manipulate manipulate)
    {
        float dicke = 1.75f / 1000f;
        float sizeX = manipulate.sizeX * 0.001f;
        float sizeY = manipulate.sizeY * 0.001f;
        float sizeZ = manipulate.sizeZ * 0.001f;

        if (manipulate.variableObjects.Count > 5)
        {

            for (int i = 0; i < manipulate.variableObjects.Count; i++)
            {
                switch (i)
                {
                    case 0:
                    {
                        // Example: sizeX 1000, sizeY 2500 and sizeZ 500 give 1, 2.5 and 0.5 m.
                        // Element 0 then sits at (0.5, 0.00175, 0.25) with an x scale of 1.
                        manipulate.variableObjects[i].transform.localPosition = new Vector3(sizeX / 2, dicke, sizeZ / 2);
                        manipulate.variableObjects[i].transform.localScale = new Vector3(sizeX, 1, 1);
                        break;
                    }
                    case 1:
                    {
                        manipulate.variableObjects[i].transform.localPosition = new Vector3(dicke, sizeY / 2, sizeZ / 2);
                        // The posts are shortened by four thicknesses. Example: 2.5 - 0.007 =
                        // 2.493 in y, placed at (0.00175, 1.25, 0.25).
                        manipulate.variableObjects[i].transform.localScale = new Vector3(1, sizeY - dicke * 4, 1);
                        break;
                    }
                    case 2:
                    {
                        manipulate.variableObjects[i].transform.localPosition = new Vector3(sizeX - dicke, sizeY / 2, sizeZ / 2);
                        manipulate.variableObjects[i].transform.localScale = new Vector3(1, sizeY - dicke * 4, 1);
                        break;
                    }
                    case 3:
                    {
                        manipulate.variableObjects[i].transform.localPosition = new Vector3(sizeX / 2, sizeY - dicke, sizeZ / 2);
                        manipulate.variableObjects[i].transform.localScale = new Vector3(sizeX, 1, 1);
                        break;
                    }
                    case 4:
                    {
                        manipulate.variableObjects[i].transform.localPosition = new Vector3(sizeX / 2, sizeY / 2, 0);
                        // The panels are inset by 0.007 in both x and y, the same amount as the
                        // posts are shortened.
                        manipulate.variableObjects[i].transform.localScale = new Vector3(sizeX - 0.007f, sizeY - 0.007f, 1);
                        break;
                    }
                    case 5:
                    {
                        manipulate.variableObjects[i].transform.localPosition = new Vector3(sizeX / 2, sizeY / 2, sizeZ);
                        manipulate.variableObjects[i].transform.localScale = new Vector3(sizeX - 0.007f, sizeY - 0.007f, 1);
                        break;
                    }

                }
            }


            // The dimension strings keep the raw millimetre values, not the metre values.
            manipulate.systemGraphicDimensionH = manipulate.sizeY.ToString();
            manipulate.systemGraphicDimensionW = manipulate.sizeX.ToString();

            //Collider
            BoxCollider bc = go.GetComponent<BoxCollider>();
            // The collider spans from the local origin to (sizeX, sizeY, sizeZ), so the local
            // origin is one corner of the box.
            bc.center = new Vector3(sizeX / 2, sizeY / 2, sizeZ / 2);
            bc.size = new Vector3(sizeX, sizeY, sizeZ);

            //snappoints
            for (int i = 0; i < manipulate.snapPointList.Count; i++)
            {

                // Snap points 0 to 7 are moved to the eight corners of that same box. Any further
                // points are left where they are.
                switch (i)
                {
                    case 0:
                    {
                        manipulate.snapPointList[i].localPosition = new Vector3(0, 0, 0);
                        break;
                    }
                    case 1:
                    {
                        manipulate.snapPointList[i].localPosition = new Vector3(sizeX, 0, 0);
                        break;
                    }
                    case 2:
                    {
                        manipulate.snapPointList[i].transform.localPosition = new Vector3(0, 0, sizeZ);
                        break;
                    }
                    case 3:
                    {
                        manipulate.snapPointList[i].transform.localPosition = new Vector3(sizeX, 0, sizeZ);
                        break;
                    }
                    case 4:
                    {
                        manipulate.snapPointList[i].transform.localPosition = new Vector3(0, sizeY, 0);
                        break;
                    }
                    case 5:
                    {
                        manipulate.snapPointList[i].transform.localPosition = new Vector3(sizeX, sizeY, 0);
                        break;
                    }
                    case 6:
                    {
                        manipulate.snapPointList[i].transform.localPosition = new Vector3(0, sizeY, sizeZ);
                        break;
                    }
                    case 7:
                    {
                        manipulate.snapPointList[i].transform.localPosition = new Vector3(sizeX, sizeY, sizeZ);
                        break;
                    }
                }
            }
        }
    }


    void UpdateStatisticLists(GameObject go)
    {
        // The system enum value serves as an index into statisticCounter, and -1 is skipped. Every
        // other value must be a valid index.
        int x = (int)go.GetComponent<Manipulate>().system;

        if (x != -1)
        {
            getResources.statisticCounter[x] = getResources.statisticCounter[x] + 1;
        }
    }


    /// <summary>
    /// The replacement takes the old x and z, the new prefab's insertPointY as height, and the old
    /// rotation. Aluvision keeps the old position entirely. It is created in edit mode, and the old
    /// object is destroyed only when creation succeeds, so a tutorial rejection leaves the old
    /// object in place.
    /// </summary>
    public void ReplaceObject(GameObject oldObj, GameObject newObj)
    {
        //search for type (system)
        Manipulate manipulate = newObj.GetComponent<Manipulate>();
        Vector3 pos = new Vector3(oldObj.transform.position.x, manipulate.insertPointY, oldObj.transform.position.z);
        if (manipulate.system == EfSystemDB.SystemTypeDB.Aluvision)
        {
            pos = oldObj.transform.position;
        }
        if (CreateObject(newObj, pos, oldObj.transform.rotation, true))
        {
            Destroy(oldObj);
        }
    }


    /// <summary>
    /// The accept rules are checked first. If none matches, steps 2, 10, 20, 29, 34 and 46 reject
    /// the prefab. Any other step falls through and accepts, so for example a wrong item at step 6
    /// or 12 is still allowed.
    /// </summary>
    bool CheckForTutorialStep(GameObject go)
    {
        // Reset on every call so that wrongAction reflects only this attempt.
        Global.ui_menu_tutorial.wrongAction = false;
        //step 2 - konvex platzieren
        Manipulate m = go.GetComponent<Manipulate>();
        if (Global.tutorialStep == 2 && m.system == EfSystemDB.SystemTypeDB.None)
        {
            if (m.subSystem == EfSystemDB.SystemSubTypeDB.Konkav)
            {
                return true;
            }
        }

        if (Global.tutorialStep == 6 && m.system == EfSystemDB.SystemTypeDB.Counter)
        {
            if (m.subSystem == EfSystemDB.SystemSubTypeDB.Konkav)
            {
                // Steps 6, 10 and 12 both accept the prefab and move the tutorial to the next
                // step.
                Global.ui_menu_tutorial.GotoStep(7);
                return true;
            }
        }

        if (Global.tutorialStep == 10 && m.system == EfSystemDB.SystemTypeDB.Penguin)
        {
            if (m.subSystem == EfSystemDB.SystemSubTypeDB.Standard)
            {
                Global.ui_menu_tutorial.GotoStep(11);
                return true;
            }

        }
        if (Global.tutorialStep == 12 && m.system == EfSystemDB.SystemTypeDB.Penguin)
        {
            if (m.subSystem == EfSystemDB.SystemSubTypeDB.Standard)
            {
                Global.ui_menu_tutorial.GotoStep(13);
                return true;
            }
        }

        // Steps 14, 32 and 48 accept any prefab.
        if (Global.tutorialStep == 14)
        {
            return true;
        }

        if (Global.tutorialStep == 20 && m.system == EfSystemDB.SystemTypeDB.Penguin && m.subSystem == EfSystemDB.SystemSubTypeDB.Standard)
        {
            return true;
        }

        if (Global.tutorialStep == 32)
        {
            return true;
        }

        if (Global.tutorialStep == 29 && m.system == EfSystemDB.SystemTypeDB.Mobiliar && m.subSystem == EfSystemDB.SystemSubTypeDB.Theken)
        {
            return true;
        }

        if (Global.tutorialStep == 34 && m.system == EfSystemDB.SystemTypeDB.Aluvision && m.subSystem == EfSystemDB.SystemSubTypeDB.Panel_Gerade)
        {
            return true;
        }

        // The title is compared case-insensitively through ToLower.
        if (Global.tutorialStep == 46 && m.system == EfSystemDB.SystemTypeDB.Deko && m.subSystem == EfSystemDB.SystemSubTypeDB.Media && m.systemTitle.ToLower() == "screen")
        {
            return true;
        }

        if (Global.tutorialStep == 48)
        {
            return true;
        }



        if (Global.tutorialStep == 2)
        {
            // Going to the current step again shows it anew. The step is then marked as a wrong
            // action and the message is shown.
            Global.ui_menu_tutorial.GotoStep(2);
            Global.ui_menu_tutorial.wrongAction = true;
            Msg();
            return false;
        }

        if (Global.tutorialStep == 10)
        {
            Global.ui_menu_tutorial.GotoStep(10);
            Global.ui_menu_tutorial.wrongAction = true;
            Msg();
            return false;
        }

        if (Global.tutorialStep == 20)
        {
            Global.ui_menu_tutorial.GotoStep(20);
            Global.ui_menu_tutorial.wrongAction = true;
            Msg();
            return false;
        }

        if (Global.tutorialStep == 29)
        {
            Global.ui_menu_tutorial.GotoStep(29);
            Global.ui_menu_tutorial.wrongAction = true;
            Msg();
            return false;
        }

        if (Global.tutorialStep == 34)
        {
            Global.ui_menu_tutorial.GotoStep(34);
            Global.ui_menu_tutorial.wrongAction = true;
            Msg();
            return false;
        }

        if (Global.tutorialStep == 46)
        {
            Global.ui_menu_tutorial.GotoStep(46);
            Global.ui_menu_tutorial.wrongAction = true;
            Msg();
            return false;
        }


        return true;
    }

    void Msg()
    {
        Global.ui_messages.ShowMessage(RendaVex.UIHandler.ui_message_wrongTutorialItem, false);
    }

    /// <summary>
    /// On true, sets _Metallic to 0.9 on every material of the current highlight renderer. It
    /// starts one fade coroutine per material, and each coroutine fades all of them. On false, it
    /// only clears activeObject and activeSubObject, and the running fades restore the look.
    /// </summary>
    public void HighlightObject(bool highlight)
    {
        if (activeObject != null && activeObject.GetComponent<Manipulate>().highlights.Count > 0)
        {
            Renderer mr = activeObject.GetComponent<Manipulate>().highlights[activeObject.GetComponent<Manipulate>().currentHighlight].GetComponent<Renderer>();
            if (mr != null)
            {
                foreach (Material mat in mr.materials)
                {
                    if (highlight)
                    {
                        mat.SetFloat("_Metallic", 0.9f );
                        StartCoroutine(fadeHighlightBack(mr, 0.9f));
                    
                    }
                }
            }
        }
        // Runs whether or not a highlight renderer was found.
        if (!highlight)
        {
            activeObject = null;
            activeSubObject = null;
        }
    }

    /// <summary>
    /// Lowers value by the frame time each frame, so a fade from 0.9 lasts about 0.9 s (about 54
    /// frames at 60 fps). The last step can overshoot below zero, for example 0.01 - 0.0167, which
    /// is why every material is set to exactly 0 at the end.
    /// </summary>
    IEnumerator fadeHighlightBack(Renderer mr, float value)
    {
        while (value > 0)
        {
            // A destroyed renderer compares equal to null here, which ends the fade early.
            if(mr != null) {
            value -= Time.deltaTime;
            try
            {
                foreach (Material mat in mr.materials)
                {
                    mat.SetFloat("_Metallic", value);
                }
            }
            catch { break; }
            yield return new WaitForEndOfFrame();
            }
            else
            {
                break;
            }
        }
        if(mr != null)
        foreach (Material mat in mr.materials)
        {
            try
            {
                mat.SetFloat("_Metallic", 0f);
            }
            catch { break; }
        }
    }


    /// <summary>
    /// Sets _Metallic to 0.5 or 0 at once, with no fade. When the highlight has no MeshRenderer, it
    /// falls back to a SkinnedMeshRenderer and changes only that renderer's first material.
    /// </summary>
    public void OldHighlightObject(bool highlight)
    {
        //Highlights active Object
        if (activeObject != null && activeObject.GetComponent<Manipulate>().highlights.Count > 0)
        {
            MeshRenderer mr = activeObject.GetComponent<Manipulate>().highlights[activeObject.GetComponent<Manipulate>().currentHighlight].GetComponent<MeshRenderer>();

            if (mr != null)
            {
                foreach (Material mat in mr.materials)
                {
                    if (highlight)
                    {
                        mat.SetFloat("_Metallic", 0.5f);
                    }
                    else
                    {
                        mat.SetFloat("_Metallic", 0f);
                    }
                }
            }
            else
            {
                SkinnedMeshRenderer smr = activeObject.GetComponent<Manipulate>().highlights[activeObject.GetComponent<Manipulate>().currentHighlight].GetComponent<SkinnedMeshRenderer>();
                if (smr != null)
                {
                    if (highlight)
                    {
                        smr.material.SetFloat("_Metallic", 0.5f);
                    }
                    else
                    {
                        smr.material.SetFloat("_Metallic", 0f);
                    }
                }
            }
        }

        if (!highlight)
        {
            activeObject = null;
            activeSubObject = null;
        }
    }

    public void DisableObjects()
    {
        if (!editOne)
        {
            GameObject[] gos;
            // FindGameObjectsWithTag returns only active objects. Objects that are already
            // inactive are therefore not stored and will not be re-enabled by EnableObjects.
            gos = GameObject.FindGameObjectsWithTag("Prefab");

            disabledGameobjects = gos.ToList();
            foreach (GameObject go in disabledGameobjects)
            {
                // When activeObject is null, every found object is deactivated.
                if (go != activeObject)
                {
                    go.SetActive(false);
                }
                else
                {
                    go.SetActive(true);
                }
            }
        }
    }

    public void EnableObjects()
    {
        // Reactivates every object from the last DisableObjects call, including activeObject. The
        // list is not cleared, so a repeated call activates the same set again.
        foreach (GameObject go in disabledGameobjects)
        {
            go.SetActive(true);
        }
    }
}
