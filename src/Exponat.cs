/*
 * Creates or resizes box-shaped exhibit objects from length, width and height strings, scaling
 * each value by 0.001 for the scene. ApplyLBH either edits the object held in
 * Global.pocket2.selectedObject or instantiates a new prefab at the origin. Editing can stack a
 * glass case on the selection, resize an exhibit or resize a graphic. The input strings are
 * written back to the object's Manipulate component.
 */
using UnityEngine;

public class Exponat : MonoBehaviour
{
    public GameObject exponat;
    /// <summary>
    /// Instantiated both for new glass objects and for showcases stacked on a selection.
    /// </summary>
    public GameObject exponatGlass;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void ApplyLBH(string L, string B, string H, bool existing, bool glass, bool showcase)
    {
        // Empty or "0" values fall back to 100 × 1 × 100, but any other non-numeric string still
        // parses to 0 below.
        if (L == "" || L == "0")
            L = "100";

        if (B == "" || B == "0")
            B = "1";

        if (H == "" || H == "0")
            H = "100";


        float lf;
        float bf;
        float hf;

        // The TryParse results are ignored, so a failed parse leaves 0.
        float.TryParse(L, out lf);
        float.TryParse(B, out bf);
        float.TryParse(H, out hf);

        GameObject go = null;

        if (existing)
        {
            try
            {
                // A missing selection or Manipulate component throws here, and the catch then
                // routes to creating a new object.
                Manipulate manipulate = Global.pocket2.selectedObject.GetComponent<Manipulate>();

                if (showcase)
                {
                    float height = 100;
                    if (!float.TryParse(manipulate.systemGraphicDimensionH, out height))
                        height = 100;
                    float systemHeight = manipulate.gameObject.transform.position.y;

                    // This gives the selection's top: its centre y plus half its stored height.
                    // For example, H "800" at y 0.4 gives 0.8, so a 300-high case is centred at
                    // 0.95 and sits on top.
                    float y = height * 0.5f * 0.001f;
                    systemHeight += y;

                    go = Instantiate(exponatGlass, new Vector3(manipulate.gameObject.transform.position.x, systemHeight + hf * 0.5f * 0.001f, manipulate.gameObject.transform.position.z), Quaternion.identity);

                    // L maps to x, H to y and B to z, while B is stored as the W dimension.
                    go.transform.localScale = new Vector3(lf * 0.001f, hf * 0.001f, bf * 0.001f);
                    Manipulate man = go.GetComponent<Manipulate>();
                    man.system = EfSystemDB.SystemTypeDB.Exponat;
                    man.systemGraphicDimensionW = B;
                    man.systemGraphicDimensionH = H;
                    man.systemLength = L;
                    // Stacked showcases get false here, whereas fresh objects get true.
                    man.insertObject = false;

                    Global.pocket2.selectedObject = go;
                }
                
                else if (manipulate.system == EfSystemDB.SystemTypeDB.Exponat)
                {
                    float height = 100;
                    if (!float.TryParse(manipulate.systemGraphicDimensionH, out height))
                        height = 100;

                    float systemHeight = manipulate.gameObject.transform.position.y;

                    float y = height * 0.5f * 0.001f;
                    // Subtracting gives the base, so the base stays fixed while the height
                    // changes. For example, old H 1000 at y 0.5 has its base at 0, and a new H 600
                    // puts the centre at 0.3.
                    systemHeight -= y;

                    Global.pocket2.selectedObject.transform.position = new Vector3(Global.pocket2.selectedObject.transform.position.x, systemHeight + hf * 0.5f * 0.001f, Global.pocket2.selectedObject.transform.position.z);

                    Global.pocket2.selectedObject.transform.localScale = new Vector3(lf * 0.001f, hf * 0.001f, bf * 0.001f);

                    manipulate.systemGraphicDimensionW = B;
                    manipulate.systemGraphicDimensionH = H;
                    manipulate.systemLength = L;
                }
                else if (manipulate.system == EfSystemDB.SystemTypeDB.Grafik)
                {
                    // Graphics keep their position and scale about their centre.
                    Global.pocket2.selectedObject.transform.position = new Vector3(Global.pocket2.selectedObject.transform.position.x, Global.pocket2.selectedObject.transform.position.y, Global.pocket2.selectedObject.transform.position.z);
                    Global.pocket2.selectedObject.transform.localScale = new Vector3(lf * 0.001f, hf * 0.001f, bf * 0.001f);

                    manipulate.systemGraphicDimensionW = B;
                    manipulate.systemGraphicDimensionH = H;
                    manipulate.systemLength = L;
                }
            }
            catch
            {  
                // Clearing this sends control into the creation block below.
                existing = false;
                Debug.Log("Konnte Exponat nicht ändern...");
            }

        }
        if (!existing)
        {
            if (glass)
                go = Instantiate(exponatGlass, new Vector3(0, hf * 0.5f * 0.001f, 0), Quaternion.identity);
            else
                go = Instantiate(exponat, new Vector3(0, hf * 0.5f * 0.001f, 0), Quaternion.identity);

            go.transform.localScale = new Vector3(lf * 0.001f, hf * 0.001f, bf * 0.001f);


            Manipulate manipulate = go.GetComponent<Manipulate>();

            // Any dimension under 5 marks the object as a graphic. The default B of 1 therefore
            // makes 100 × 1 × 100 a Grafik.
            if (lf < 5f || bf < 5f || hf < 5)
                manipulate.system = EfSystemDB.SystemTypeDB.Grafik;
            else
                manipulate.system = EfSystemDB.SystemTypeDB.Exponat;

            manipulate.systemGraphicDimensionW = B;
            manipulate.systemGraphicDimensionH = H;
            manipulate.systemLength = L;
            manipulate.insertObject = true;
        }

    }
}
