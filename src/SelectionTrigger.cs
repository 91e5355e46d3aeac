/*
 * Marks objects tagged "Prefab" as selected while they are inside this trigger. It tints their
 * highlight objects by setting each material's "_Metallic" float to 0.8 on enter and 0 on exit.
 * The tint runs only when the object's Manipulate has highlights and the one at currentHighlight
 * has a Renderer. The selected flag is set either way.
 */
using UnityEngine;

public class SelectionTrigger : MonoBehaviour
{
    
    void OnTriggerEnter(Collider col)
    {
        
        if (col.tag == "Prefab")
        {
            #region HIGHLIGHTS

                     if (col.gameObject.GetComponent<Manipulate>().highlights.Count > 0 &&
                   col.gameObject.GetComponent<Manipulate>().highlights[col.gameObject.GetComponent<Manipulate>().currentHighlight].gameObject.GetComponent<Renderer>() != null)
            {
                foreach (GameObject hl in col.gameObject.GetComponent<Manipulate>().highlights)
                {
                    // Highlight objects without a Renderer are skipped rather than stopping the
                    // loop.
                    if (hl.GetComponent<Renderer>() == null)
                        continue;
                    foreach (Material m in hl.GetComponent<Renderer>().materials)
                    {
                        // Any exception from SetFloat is swallowed, so one failing material does
                        // not stop the rest.
                        try
                        {
                            m.SetFloat("_Metallic", 0.8f);
                        }
                        catch { }
                    }

                }

            }


            #endregion
            col.gameObject.GetComponent<Manipulate>().selected = true;

        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Prefab")
        {
            #region HIGHLIGHTS

                     if (col.gameObject.GetComponent<Manipulate>().highlights.Count > 0 &&
                   col.gameObject.GetComponent<Manipulate>().highlights[col.gameObject.GetComponent<Manipulate>().currentHighlight].gameObject.GetComponent<Renderer>() != null)
            {
                foreach (GameObject hl in col.gameObject.GetComponent<Manipulate>().highlights)
                {
                    if (hl.GetComponent<Renderer>() == null)
                        continue;
                    foreach (Material m in hl.GetComponent<Renderer>().materials)
                    {
                        try
                        {
                            // Exit resets to 0, not to whatever value the material had before
                            // entering.
                            m.SetFloat("_Metallic", 0f);
                        }
                        catch { }
                    }

                }

            }


            #endregion
            col.gameObject.GetComponent<Manipulate>().selected = false;

        }
    }
}
