/*
 * Keeps a ring of ten transform snapshots so that Ctrl+Z and Ctrl+Y can move a set of objects
 * backward and forward through recorded changes. A caller records each step with two calls.
 * SetUndoValues stores the objects and their state before a change in the slot named by
 * undoAction. SetRedoValues stores their state after it in the same slot's r lists and then
 * advances the pointer. Undo moves the pointer back one slot and writes that slot's before state;
 * Redo writes the current slot's after state and moves the pointer forward, while counters and
 * flags bound how far each can go.
 */
using System.Collections.Generic;
using UnityEngine;

//attach to your toolmaster object
public class CtrlZY : MonoBehaviour
{
    //number of undo steps avaliable
    int undoMax = 9;

    //undo state lists
    [System.NonSerialized] public List<GameObject> undoObjs0 = new List<GameObject>();
    /// <summary>
    /// Slot 0 of ten parallel sets: index i of the pos, rot and scale lists belongs to the object
    /// at index i of undoObjs0. Position and rotation are world space and scale is local.
    /// NonSerialized keeps Unity from saving these public lists or showing them in the Inspector,
    /// so each starts empty at runtime.
    /// </summary>
    [System.NonSerialized] public List<Vector3> transform0_pos = new List<Vector3>();
    [System.NonSerialized] public List<Quaternion> transform0_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform0_scale = new List<Vector3>();

    /// <summary>
    /// Slots 1 to 9 repeat the layout of slot 0. The number in each name is the value undoAction
    /// holds when that slot is written or read.
    /// </summary>
    [System.NonSerialized] public List<GameObject> undoObjs1 = new List<GameObject>();
    [System.NonSerialized] public List<Vector3> transform1_pos = new List<Vector3>();
    [System.NonSerialized] public List<Quaternion> transform1_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform1_scale = new List<Vector3>();
    [System.NonSerialized] public List<GameObject> undoObjs2 = new List<GameObject>();
    [System.NonSerialized] public List<Vector3> transform2_pos = new List<Vector3>();
    [System.NonSerialized] public List<Quaternion> transform2_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform2_scale = new List<Vector3>();

    [System.NonSerialized] public List<GameObject> undoObjs3 = new List<GameObject>();
    [System.NonSerialized] public List<Vector3> transform3_pos = new List<Vector3>();
    [System.NonSerialized] public List<Quaternion> transform3_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform3_scale = new List<Vector3>();

    [System.NonSerialized] public List<GameObject> undoObjs4 = new List<GameObject>();
    [System.NonSerialized] public List<Vector3> transform4_pos = new List<Vector3>();
    [System.NonSerialized] public List<Quaternion> transform4_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform4_scale = new List<Vector3>();

    [System.NonSerialized] public List<GameObject> undoObjs5 = new List<GameObject>();
    [System.NonSerialized] public List<Vector3> transform5_pos = new List<Vector3>();
    [System.NonSerialized] public List<Quaternion> transform5_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform5_scale = new List<Vector3>();

    [System.NonSerialized] public List<GameObject> undoObjs6 = new List<GameObject>();
    [System.NonSerialized] public List<Vector3> transform6_pos = new List<Vector3>();
    [System.NonSerialized] public List<Quaternion> transform6_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform6_scale = new List<Vector3>();

    [System.NonSerialized] public List<GameObject> undoObjs7 = new List<GameObject>();
    [System.NonSerialized] public List<Vector3> transform7_pos = new List<Vector3>();
    [System.NonSerialized] public List<Quaternion> transform7_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform7_scale = new List<Vector3>();

    [System.NonSerialized] public List<GameObject> undoObjs8 = new List<GameObject>();
    [System.NonSerialized] public List<Vector3> transform8_pos = new List<Vector3>();
    [System.NonSerialized] public List<Quaternion> transform8_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform8_scale = new List<Vector3>();

    [System.NonSerialized] public List<GameObject> undoObjs9 = new List<GameObject>();
    [System.NonSerialized] public List<Vector3> transform9_pos = new List<Vector3>();
    [System.NonSerialized] public List<Quaternion> transform9_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform9_scale = new List<Vector3>();

    //used during undo/redo
    [System.NonSerialized] public List<Vector3> transform0r_pos = new List<Vector3>();
    /// <summary>
    /// Post-change state for slot 0, filled by SetRedoValues and read by Redo. These lists store no
    /// objects of their own: entry i is applied to undoObjs0[i], so they only line up if the same
    /// objects, in the same order, were passed to both SetUndoValues and SetRedoValues.
    /// </summary>
    [System.NonSerialized] public List<Quaternion> transform0r_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform0r_scale = new List<Vector3>();

    /// <summary>
    /// Slots 1 to 9 follow the same pattern, each pairing with the undoObjs list that has the same
    /// number.
    /// </summary>
    [System.NonSerialized] public List<Vector3> transform1r_pos = new List<Vector3>();
    [System.NonSerialized] public List<Quaternion> transform1r_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform1r_scale = new List<Vector3>();
    [System.NonSerialized] public List<Vector3> transform2r_pos = new List<Vector3>();
    [System.NonSerialized] public List<Quaternion> transform2r_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform2r_scale = new List<Vector3>();

    [System.NonSerialized] public List<Vector3> transform3r_pos = new List<Vector3>();
    [System.NonSerialized] public List<Quaternion> transform3r_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform3r_scale = new List<Vector3>();

    [System.NonSerialized] public List<Vector3> transform4r_pos = new List<Vector3>();
    [System.NonSerialized] public List<Quaternion> transform4r_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform4r_scale = new List<Vector3>();

    [System.NonSerialized] public List<Vector3> transform5r_pos = new List<Vector3>();
    [System.NonSerialized] public List<Quaternion> transform5r_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform5r_scale = new List<Vector3>();

    [System.NonSerialized] public List<Vector3> transform6r_pos = new List<Vector3>();
    [System.NonSerialized] public List<Quaternion> transform6r_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform6r_scale = new List<Vector3>();

    [System.NonSerialized] public List<Vector3> transform7r_pos = new List<Vector3>();
    [System.NonSerialized] public List<Quaternion> transform7r_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform7r_scale = new List<Vector3>();

    [System.NonSerialized] public List<Vector3> transform8r_pos = new List<Vector3>();
    [System.NonSerialized] public List<Quaternion> transform8r_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform8r_scale = new List<Vector3>();

    [System.NonSerialized] public List<Vector3> transform9r_pos = new List<Vector3>();
    [System.NonSerialized] public List<Quaternion> transform9r_rot = new List<Quaternion>();
    [System.NonSerialized] public List<Vector3> transform9r_scale = new List<Vector3>();


    /// <summary>
    /// Number of recorded steps Undo may walk back through, from 0 up to undoMax. Only
    /// SetRedoValues raises it, and it falls back to 1 when a step is recorded right after an Undo
    /// or Redo. Because the cap of 9 is one below the ten slots, Undo reaches at most nine slots
    /// back and never the slot at the pointer, which holds the oldest recording and is the next one
    /// overwritten.
    /// </summary>
    int stepsAviable = 0;
    /// <summary>
    /// Undos taken since the last recorded step. Undo does nothing once this reaches stepsAviable.
    /// </summary>
    int undoCount = 0;
    /// <summary>
    /// Undos that can still be redone; Redo does nothing at 0. SetRedoValues sets both counters
    /// back to 0, and that reset is what discards the forward history.
    /// </summary>
    int redoCount = 0;
    /// <summary>
    /// Set by the latest Redo and cleared by Undo. SetRedoValues treats either this flag or undo
    /// being set as a sign that history is being rewritten.
    /// </summary>
    bool redo = false;
    /// <summary>
    /// Set by the latest Undo and cleared by Redo, for the same check in SetRedoValues.
    /// </summary>
    bool undo = false;
    /// <summary>
    /// Ring pointer into slots 0 to undoMax. It names the slot the next recorded step will use, so
    /// the last recorded or redone step sits one slot behind it. Example: after three steps
    /// recorded from the start it is 3, and the first Undo moves it to 2 and restores slot 2.
    /// </summary>
    int undoAction = 0;

    /// <summary>
    /// Polled every frame. GetKeyDown on Z makes one press give one step, while GetKey on
    /// LeftControl only requires the modifier to be held. Holding LeftShift blocks the action, and
    /// only the left-hand Control and Shift keys are checked.
    /// </summary>
    void Update()
    {
        //check for undo/redo inputs
        if (Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Z))
            Undo();

        // Redo is bound to Ctrl+Y only; the same LeftShift test means Ctrl+Shift+Y does nothing
        // here.
        if (Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Y))
            Redo();
    }

    /// <summary>
    /// Steps back one recorded change. The pointer is moved before the slot is read because
    /// undoAction points one past the last step, so reading first would use the slot the next step
    /// is meant to fill. Example with stepsAviable 3 and undoAction 3: the first call makes
    /// undoCount 1, redoCount 1 and undoAction 2, then writes slot 2's before state. A fourth call
    /// finds undoCount 3 equal to stepsAviable and does nothing.
    /// </summary>
    void Undo()
    {
        //check if theres undo steps aviable
        if (undoCount < stepsAviable)
        {
            //tick counters to track undo/redo steps above 0
            undoCount++;
            // The guard keeps redoCount within the number of recorded steps, since only those have
            // an after state to return to.
            if (redoCount < stepsAviable)
                redoCount++;

            //switch undo/redo states
            if (redo)
                redo = false;
            // Records that the latest action was an undo, so that recording a new step afterwards
            // drops the history that could have been redone.
            undo = true;

            //set undo step pointer
            UndoActionMinus();

            //perform undo step
            if (undoAction == 0)
            {
                // Writes the stored before state back onto each object, matched by index. An
                // exception for one entry, such as a destroyed object or lists of different
                // lengths, is caught and logged, and the loop carries on with the next entry.
                for (int i = 0; i < undoObjs0.Count; i++)
                {
                    try
                    {
                        // World position and rotation are written directly. When both a parent and
                        // its child are stored, a later write to the parent moves the already
                        // restored child, so list order decides the final result for nested
                        // objects.
                        undoObjs0[i].transform.position = transform0_pos[i];
                        undoObjs0[i].transform.rotation = transform0_rot[i];
                        // Scale is restored as localScale, matching how it was captured, so it is
                        // relative to whatever parent the object has now.
                        undoObjs0[i].transform.localScale = transform0_scale[i];
                    }
                    catch
                    {
                        // The catch has no filter, so the same message is logged whatever failed
                        // for that entry.
                        Debug.Log("Object not found!");
                    }
                }

            }
            else if (undoAction == 1)
            {
                // Slots 1 to 9 repeat the slot 0 restore against their own numbered lists.
                for (int i = 0; i < undoObjs1.Count; i++)
                {
                    try
                    {
                        undoObjs1[i].transform.position = transform1_pos[i];
                        undoObjs1[i].transform.rotation = transform1_rot[i];
                        undoObjs1[i].transform.localScale = transform1_scale[i];
                    }
                    catch
                    {
                        Debug.Log("Object not found!");
                    }
                }
            }
            else if (undoAction == 2)
            {
                for (int i = 0; i < undoObjs2.Count; i++)
                {
                    try
                    {
                        undoObjs2[i].transform.position = transform2_pos[i];
                        undoObjs2[i].transform.rotation = transform2_rot[i];
                        undoObjs2[i].transform.localScale = transform2_scale[i];
                    }
                    catch
                    {
                        Debug.Log("Object not found!");
                    }
                }
            }
            else if (undoAction == 3)
            {
                for (int i = 0; i < undoObjs3.Count; i++)
                {
                    try
                    {
                        undoObjs3[i].transform.position = transform3_pos[i];
                        undoObjs3[i].transform.rotation = transform3_rot[i];
                        undoObjs3[i].transform.localScale = transform3_scale[i];
                    }
                    catch
                    {
                        Debug.Log("Object not found!");
                    }
                }
            }
            else if (undoAction == 4)
            {
                for (int i = 0; i < undoObjs4.Count; i++)
                {
                    try
                    {
                        undoObjs4[i].transform.position = transform4_pos[i];
                        undoObjs4[i].transform.rotation = transform4_rot[i];
                        undoObjs4[i].transform.localScale = transform4_scale[i];
                    }
                    catch
                    {
                        Debug.Log("Object not found!");
                    }
                }
            }
            else if (undoAction == 5)
            {
                for (int i = 0; i < undoObjs5.Count; i++)
                {
                    try
                    {
                        undoObjs5[i].transform.position = transform5_pos[i];
                        undoObjs5[i].transform.rotation = transform5_rot[i];
                        undoObjs5[i].transform.localScale = transform5_scale[i];
                    }
                    catch
                    {
                        Debug.Log("Object not found!");
                    }
                }
            }
            else if (undoAction == 6)
            {
                for (int i = 0; i < undoObjs6.Count; i++)
                {
                    try
                    {
                        undoObjs6[i].transform.position = transform6_pos[i];
                        undoObjs6[i].transform.rotation = transform6_rot[i];
                        undoObjs6[i].transform.localScale = transform6_scale[i];
                    }
                    catch
                    {
                        Debug.Log("Object not found!");
                    }
                }
            }
            else if (undoAction == 7)
            {
                for (int i = 0; i < undoObjs7.Count; i++)
                {
                    try
                    {
                        undoObjs7[i].transform.position = transform7_pos[i];
                        undoObjs7[i].transform.rotation = transform7_rot[i];
                        undoObjs7[i].transform.localScale = transform7_scale[i];
                    }
                    catch
                    {
                        Debug.Log("Object not found!");
                    }
                }
            }
            else if (undoAction == 8)
            {
                for (int i = 0; i < undoObjs8.Count; i++)
                {
                    try
                    {
                        undoObjs8[i].transform.position = transform8_pos[i];
                        undoObjs8[i].transform.rotation = transform8_rot[i];
                        undoObjs8[i].transform.localScale = transform8_scale[i];
                    }
                    catch
                    {
                        Debug.Log("Object not found!");
                    }
                }
            }
            else if (undoAction == 9)
            {
                // Slot 9 is reached when UndoActionMinus wraps the pointer from 0 to undoMax.
                for (int i = 0; i < undoObjs9.Count; i++)
                {
                    try
                    {
                        undoObjs9[i].transform.position = transform9_pos[i];
                        undoObjs9[i].transform.rotation = transform9_rot[i];
                        undoObjs9[i].transform.localScale = transform9_scale[i];
                    }
                    catch
                    {
                        Debug.Log("Object not found!");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reapplies the step that the last Undo took back. It reads the slot at the current pointer
    /// first and advances afterwards, the reverse of Undo's order, so after a Redo the pointer is
    /// again one past the redone step. Example continuing from undoAction 2 after one Undo: Redo
    /// sets redoCount and undoCount to 0, writes slot 2's after lists onto undoObjs2, and moves the
    /// pointer to 3.
    /// </summary>
    void Redo()
    {
        //check if theres redo steps aviable
        if (redoCount > 0)
        {
            //iterate redo step counter
            redoCount--;
            // Lowering undoCount lets the redone step be undone again.
            if (undoCount > 0)
                undoCount--;

            //switch redo/undo states
            if (undo)
                undo = false;
            // Records redo as the latest action for the same history check in SetRedoValues.
            redo = true;

            //perform redo step
            if (undoAction == 0)
            {
                // The after state comes from the r lists but the objects come from the undoObjs
                // list of the same slot, paired only by index. If SetRedoValues received fewer
                // objects than SetUndoValues, the extra indices throw and are logged; if it
                // received more, the extra entries are never applied.
                for (int i = 0; i < undoObjs0.Count; i++)
                {
                    try
                    {
                        undoObjs0[i].transform.position = transform0r_pos[i];
                        undoObjs0[i].transform.rotation = transform0r_rot[i];
                        undoObjs0[i].transform.localScale = transform0r_scale[i];
                    }
                    catch
                    {
                        Debug.Log("Object not found!");
                    }
                }

            }
            else if (undoAction == 1)
            {
                // Slots 1 to 9 repeat the slot 0 redo with their own lists.
                for (int i = 0; i < undoObjs1.Count; i++)
                {
                    try
                    {
                        undoObjs1[i].transform.position = transform1r_pos[i];
                        undoObjs1[i].transform.rotation = transform1r_rot[i];
                        undoObjs1[i].transform.localScale = transform1r_scale[i];
                    }
                    catch
                    {
                        Debug.Log("Object not found!");
                    }
                }
            }
            else if (undoAction == 2)
            {
                for (int i = 0; i < undoObjs2.Count; i++)
                {
                    try
                    {
                        undoObjs2[i].transform.position = transform2r_pos[i];
                        undoObjs2[i].transform.rotation = transform2r_rot[i];
                        undoObjs2[i].transform.localScale = transform2r_scale[i];
                    }
                    catch
                    {
                        Debug.Log("Object not found!");
                    }
                }
            }
            else if (undoAction == 3)
            {
                for (int i = 0; i < undoObjs3.Count; i++)
                {
                    try
                    {
                        undoObjs3[i].transform.position = transform3r_pos[i];
                        undoObjs3[i].transform.rotation = transform3r_rot[i];
                        undoObjs3[i].transform.localScale = transform3r_scale[i];
                    }
                    catch
                    {
                        Debug.Log("Object not found!");
                    }
                }
            }
            else if (undoAction == 4)
            {
                for (int i = 0; i < undoObjs4.Count; i++)
                {
                    try
                    {
                        undoObjs4[i].transform.position = transform4r_pos[i];
                        undoObjs4[i].transform.rotation = transform4r_rot[i];
                        undoObjs4[i].transform.localScale = transform4r_scale[i];
                    }
                    catch
                    {
                        Debug.Log("Object not found!");
                    }
                }
            }
            else if (undoAction == 5)
            {
                for (int i = 0; i < undoObjs5.Count; i++)
                {
                    try
                    {
                        undoObjs5[i].transform.position = transform5r_pos[i];
                        undoObjs5[i].transform.rotation = transform5r_rot[i];
                        undoObjs5[i].transform.localScale = transform5r_scale[i];
                    }
                    catch
                    {
                        Debug.Log("Object not found!");
                    }
                }
            }
            else if (undoAction == 6)
            {
                for (int i = 0; i < undoObjs6.Count; i++)
                {
                    try
                    {
                        undoObjs6[i].transform.position = transform6r_pos[i];
                        undoObjs6[i].transform.rotation = transform6r_rot[i];
                        undoObjs6[i].transform.localScale = transform6r_scale[i];
                    }
                    catch
                    {
                        Debug.Log("Object not found!");
                    }
                }
            }
            else if (undoAction == 7)
            {
                for (int i = 0; i < undoObjs7.Count; i++)
                {
                    try
                    {
                        undoObjs7[i].transform.position = transform7r_pos[i];
                        undoObjs7[i].transform.rotation = transform7r_rot[i];
                        undoObjs7[i].transform.localScale = transform7r_scale[i];
                    }
                    catch
                    {
                        Debug.Log("Object not found!");
                    }
                }
            }
            else if (undoAction == 8)
            {
                for (int i = 0; i < undoObjs8.Count; i++)
                {
                    try
                    {
                        undoObjs8[i].transform.position = transform8r_pos[i];
                        undoObjs8[i].transform.rotation = transform8r_rot[i];
                        undoObjs8[i].transform.localScale = transform8r_scale[i];
                    }
                    catch
                    {
                        Debug.Log("Object not found!");
                    }
                }
            }
            else if (undoAction == 9)
            {
                // The pointer can be 9 here because UndoActionPlus only wraps to 0 after passing
                // undoMax.
                for (int i = 0; i < undoObjs9.Count; i++)
                {
                    try
                    {
                        undoObjs9[i].transform.position = transform9r_pos[i];
                        undoObjs9[i].transform.rotation = transform9r_rot[i];
                        undoObjs9[i].transform.localScale = transform9r_scale[i];
                    }
                    catch
                    {
                        Debug.Log("Object not found!");
                    }
                }
            }

            //set redo step pointer
            UndoActionPlus();
        }
    }

    //use when setting undo states (before changes are applied!)
    public void SetUndoValues(List<GameObject> objs)
    {
        // Records the before state in the slot the pointer names and replaces what that slot held,
        // which with ten slots is the step from ten recordings ago. The pointer does not move
        // here, so calling this twice without SetRedoValues in between overwrites the same slot.
        // The caller must pass every object it is about to change; an empty list records a step
        // that restores nothing.
        if (undoAction == 0)
        {
            // Clearing all four lists first keeps them the same length as the new object list.
            undoObjs0.Clear();
            transform0_pos.Clear();
            transform0_rot.Clear();
            transform0_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                // GameObject.gameObject returns the object itself, so the references are stored as
                // given and stay live, not copied.
                undoObjs0.Add(objs[i].gameObject);
                // Vector3 and Quaternion are value types, so the current values are copied. This
                // call must therefore come before the change is applied; if it came after, Undo
                // would restore the changed state.
                transform0_pos.Add(objs[i].gameObject.transform.position);
                transform0_rot.Add(objs[i].gameObject.transform.rotation);
                transform0_scale.Add(objs[i].gameObject.transform.localScale);
            }
            return;
        }
        else if (undoAction == 1)
        {
            // Slots 1 to 9 repeat this with their own lists.
            undoObjs1.Clear();
            transform1_pos.Clear();
            transform1_rot.Clear();
            transform1_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                undoObjs1.Add(objs[i].gameObject);
                transform1_pos.Add(objs[i].gameObject.transform.position);
                transform1_rot.Add(objs[i].gameObject.transform.rotation);
                transform1_scale.Add(objs[i].gameObject.transform.localScale);
            }
            return;
        }
        else if (undoAction == 2)
        {
            undoObjs2.Clear();
            transform2_pos.Clear();
            transform2_rot.Clear();
            transform2_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                undoObjs2.Add(objs[i].gameObject);
                transform2_pos.Add(objs[i].gameObject.transform.position);
                transform2_rot.Add(objs[i].gameObject.transform.rotation);
                transform2_scale.Add(objs[i].gameObject.transform.localScale);
            }
            return;
        }
        else if (undoAction == 3)
        {
            undoObjs3.Clear();
            transform3_pos.Clear();
            transform3_rot.Clear();
            transform3_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                undoObjs3.Add(objs[i].gameObject);
                transform3_pos.Add(objs[i].gameObject.transform.position);
                transform3_rot.Add(objs[i].gameObject.transform.rotation);
                transform3_scale.Add(objs[i].gameObject.transform.localScale);
            }
            return;
        }
        else if (undoAction == 4)
        {
            undoObjs4.Clear();
            transform4_pos.Clear();
            transform4_rot.Clear();
            transform4_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                undoObjs4.Add(objs[i].gameObject);
                transform4_pos.Add(objs[i].gameObject.transform.position);
                transform4_rot.Add(objs[i].gameObject.transform.rotation);
                transform4_scale.Add(objs[i].gameObject.transform.localScale);
            }
            return;
        }
        else if (undoAction == 5)
        {
            undoObjs5.Clear();
            transform5_pos.Clear();
            transform5_rot.Clear();
            transform5_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                undoObjs5.Add(objs[i].gameObject);
                transform5_pos.Add(objs[i].gameObject.transform.position);
                transform5_rot.Add(objs[i].gameObject.transform.rotation);
                transform5_scale.Add(objs[i].gameObject.transform.localScale);
            }
            return;
        }
        else if (undoAction == 6)
        {
            undoObjs6.Clear();
            transform6_pos.Clear();
            transform6_rot.Clear();
            transform6_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                undoObjs6.Add(objs[i].gameObject);
                transform6_pos.Add(objs[i].gameObject.transform.position);
                transform6_rot.Add(objs[i].gameObject.transform.rotation);
                transform6_scale.Add(objs[i].gameObject.transform.localScale);
            }
            return;
        }
        else if (undoAction == 7)
        {
            undoObjs7.Clear();
            transform7_pos.Clear();
            transform7_rot.Clear();
            transform7_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                undoObjs7.Add(objs[i].gameObject);
                transform7_pos.Add(objs[i].gameObject.transform.position);
                transform7_rot.Add(objs[i].gameObject.transform.rotation);
                transform7_scale.Add(objs[i].gameObject.transform.localScale);
            }
            return;
        }
        else if (undoAction == 8)
        {
            undoObjs8.Clear();
            transform8_pos.Clear();
            transform8_rot.Clear();
            transform8_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                undoObjs8.Add(objs[i].gameObject);
                transform8_pos.Add(objs[i].gameObject.transform.position);
                transform8_rot.Add(objs[i].gameObject.transform.rotation);
                transform8_scale.Add(objs[i].gameObject.transform.localScale);
            }
            return;
        }
        else if (undoAction == 9)
        {
            // Slot 9 is the last branch, so it needs no return to skip the others.
            undoObjs9.Clear();
            transform9_pos.Clear();
            transform9_rot.Clear();
            transform9_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                undoObjs9.Add(objs[i].gameObject);
                transform9_pos.Add(objs[i].gameObject.transform.position);
                transform9_rot.Add(objs[i].gameObject.transform.rotation);
                transform9_scale.Add(objs[i].gameObject.transform.localScale);
            }
        }
    }

    //use when setting redo states (after all changes have been made)
    public void SetRedoValues(List<GameObject> objs)
    {
        // Records the after state in the slot SetUndoValues just filled, so the pointer must not
        // move between the two calls. An Undo or Redo in between would put this after state in a
        // different slot from its before state. Only transforms are stored; the objects remain
        // those given to SetUndoValues, so objs must hold them in the same order.
        if (undoAction == 0)
        {
            // Clearing before adding leaves the r lists with exactly objs.Count entries.
            transform0r_pos.Clear();
            transform0r_rot.Clear();
            transform0r_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                // Values are read at call time, so all edits for the step must be finished first;
                // anything changed later is not part of this step.
                transform0r_pos.Add(objs[i].gameObject.transform.position);
                transform0r_rot.Add(objs[i].gameObject.transform.rotation);
                transform0r_scale.Add(objs[i].gameObject.transform.localScale);
            }
        }
        else if (undoAction == 1)
        {
            // Slots 1 to 9 repeat this with their own r lists.
            transform1r_pos.Clear();
            transform1r_rot.Clear();
            transform1r_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                transform1r_pos.Add(objs[i].gameObject.transform.position);
                transform1r_rot.Add(objs[i].gameObject.transform.rotation);
                transform1r_scale.Add(objs[i].gameObject.transform.localScale);
            }
        }
        else if (undoAction == 2)
        {
            transform2r_pos.Clear();
            transform2r_rot.Clear();
            transform2r_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                transform2r_pos.Add(objs[i].gameObject.transform.position);
                transform2r_rot.Add(objs[i].gameObject.transform.rotation);
                transform2r_scale.Add(objs[i].gameObject.transform.localScale);
            }
        }
        else if (undoAction == 3)
        {
            transform3r_pos.Clear();
            transform3r_rot.Clear();
            transform3r_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                transform3r_pos.Add(objs[i].gameObject.transform.position);
                transform3r_rot.Add(objs[i].gameObject.transform.rotation);
                transform3r_scale.Add(objs[i].gameObject.transform.localScale);
            }
        }
        else if (undoAction == 4)
        {
            transform4r_pos.Clear();
            transform4r_rot.Clear();
            transform4r_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                transform4r_pos.Add(objs[i].gameObject.transform.position);
                transform4r_rot.Add(objs[i].gameObject.transform.rotation);
                transform4r_scale.Add(objs[i].gameObject.transform.localScale);
            }
        }
        else if (undoAction == 5)
        {
            transform5r_pos.Clear();
            transform5r_rot.Clear();
            transform5r_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                transform5r_pos.Add(objs[i].gameObject.transform.position);
                transform5r_rot.Add(objs[i].gameObject.transform.rotation);
                transform5r_scale.Add(objs[i].gameObject.transform.localScale);
            }
        }
        else if (undoAction == 6)
        {
            transform6r_pos.Clear();
            transform6r_rot.Clear();
            transform6r_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                transform6r_pos.Add(objs[i].gameObject.transform.position);
                transform6r_rot.Add(objs[i].gameObject.transform.rotation);
                transform6r_scale.Add(objs[i].gameObject.transform.localScale);
            }
        }
        else if (undoAction == 7)
        {
            transform7r_pos.Clear();
            transform7r_rot.Clear();
            transform7r_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                transform7r_pos.Add(objs[i].gameObject.transform.position);
                transform7r_rot.Add(objs[i].gameObject.transform.rotation);
                transform7r_scale.Add(objs[i].gameObject.transform.localScale);
            }
        }
        else if (undoAction == 8)
        {
            transform8r_pos.Clear();
            transform8r_rot.Clear();
            transform8r_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                transform8r_pos.Add(objs[i].gameObject.transform.position);
                transform8r_rot.Add(objs[i].gameObject.transform.rotation);
                transform8r_scale.Add(objs[i].gameObject.transform.localScale);
            }
        }
        else if (undoAction == 9)
        {
            // Slot 9 is the last slot before UndoActionPlus below wraps the pointer back to 0.
            transform9r_pos.Clear();
            transform9r_rot.Clear();
            transform9r_scale.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                transform9r_pos.Add(objs[i].gameObject.transform.position);
                transform9r_rot.Add(objs[i].gameObject.transform.rotation);
                transform9r_scale.Add(objs[i].gameObject.transform.localScale);
            }
        }
        //set undo step pointer
        UndoActionPlus();

        //on undo step history diverge, clear step buffer
        if (redo || undo)
            stepsAviable = 0;

        //reset undo/redo trigger bools
        redo = false;
        // The flags are cleared only after the history check above has read them, so the next
        // recording keeps the full history unless another Undo or Redo happens first.
        undo = false;

        //reset undo/redo counters
        undoCount = 0;
        // Zeroing both counters drops any steps that were undone but not redone. Example: record 3
        // steps, undo 2, then record 1; stepsAviable goes from 3 to 0 and then to 1, and redoCount
        // becomes 0, so only the new step can be undone and neither earlier step can be redone.
        // Without an Undo or Redo first, stepsAviable instead climbs by one per call and stops at
        // 9.
        redoCount = 0;

        //limit max undo steps
        if (stepsAviable < undoMax)
            stepsAviable++;
    }


    //set undo action pointer
    void UndoActionPlus()
    {
        // Advances the pointer one slot and wraps after undoMax, giving ten slots numbered 0 to 9:
        // from 9 it returns to 0. SetRedoValues and Redo call it only after they have used the
        // current slot.
        if (undoAction < undoMax)
            undoAction++;
        else
            undoAction = 0;
    }
    /// <summary>
    /// Moves the pointer back one slot and wraps 0 to undoMax. For example, after the tenth
    /// recorded step the pointer has wrapped to 0, and the next Undo lands on slot 9 again.
    /// </summary>
    void UndoActionMinus()
    {
        if (undoAction > 0)
            undoAction--;
        else
            undoAction = undoMax;
    }
}
