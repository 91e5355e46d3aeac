/*
 * Builds and clears scene objects that follow the booth's grid size. These are a parquet layout of
 * plank objects, with a cut list shown in a text field, and rows of symaElement copies along the
 * back and sides. The grid in Global.gridController is in meters, while plank sizes are typed in
 * millimeters, so CalculateParkett converts between the two. Each BoothPlus/Minus handler resizes
 * the grid first, then rescales the floor, lays out the parquet again and rebuilds the symaElement
 * rows, because all three read the new size. Spawned objects are kept in two lists so each rebuild
 * can destroy the previous set first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_Menu_Booth : MonoBehaviour {

	/// <summary>
	/// Set by UI_Menu_Floor when a loaded image is used as the floor; while true,
	/// ApplyFloorDimension leaves the texture tiling alone.
	/// </summary>
	[System.NonSerialized] public bool isUserFloor;
	/// <summary>
	/// Every plank and cut piece spawned by CalculateParkett; the objects and their material copies
	/// are destroyed before each new layout and when the parquet toggle goes off.
	/// </summary>
	private List<GameObject> parkettElementList = new List<GameObject>();
	/// <summary>
	/// symaElement copies spawned by the last recalculateSyma call.
	/// </summary>
	private List<GameObject> symaElementList = new List<GameObject>();

	public Toggle parkettToggle;
	public GameObject parkettUiHolder;
	public InputField parkett_L_Input;
	public InputField parkett_B_Input;
	public GameObject parkettElement;
	public Transform parkettPool;
	public Text parkettResult;
	public Toggle onlyHalf;
	public Transform symaPool;
	public GameObject symaElement;

	/// <summary>
	/// Smallest cut piece, in millimeters, that is laid and listed; a shorter remainder is left
	/// empty.
	/// </summary>
	private float minSize = 20f;
	/// <summary>
	/// Gray level for the next plank; it rises with each plank and is pulled back near
	/// parkettStartColor once it passes 0.8.
	/// </summary>
	private float parkettColor = 0.4f;
	private float parkettStartColor = 0.4f;
	private float colorIncrement = 0.05f;
	/// <summary>
	/// Joint width in millimeters, subtracted from each plank and added to each step; at 0 the
	/// planks touch.
	/// </summary>
	private float fuge = 0;



    /// <summary>
    /// When the parquet toggle is on, lays out the whole parquet again: clears the old planks,
    /// reads length and width in mm, fills the grid row by row and writes counts and leftovers to
    /// parkettResult. Even rows start with a cut piece and odd rows end with one, which staggers
    /// the joints.
    /// </summary>
    public void CalculateParkett() {
        if (parkettToggle.isOn)
        {
            foreach (GameObject go in parkettElementList)
            {
                // Renderer.material hands each plank its own material copy, which ParkettColor
                // creates, so the copy is destroyed along with the object.
                Destroy(go.GetComponent<Renderer>().material);
                Destroy(go);
            }
            parkettElementList.Clear();

            // Grid size is in meters; multiplying by 1000 gives millimeters to match the inputs.
            int gridX = Global.gridController.gridX * 1000;
            int gridZ = Global.gridController.gridZ * 1000;

            int l = 0;
            int b = 0;
            // Text that does not parse leaves 0, which the check below treats as invalid; the old
            // planks are already gone by then, so invalid input leaves an empty floor.
            int.TryParse(parkett_L_Input.text, out l);
            int.TryParse(parkett_B_Input.text, out b);
            if (l > 0 && b > 0 && parkettElement != null)
            {
                // Both operands are int, so this is integer division; for example 3000 / 700 gives
                // 4 full planks and a 200 mm remainder.
                int anzahl_L = (int)Mathf.Floor(gridX / l);
                int anzahl_B = (int)Mathf.Floor(gridZ / b);
                float resultRestL = gridX - anzahl_L * l;
                float resultRestB = gridZ - anzahl_B * b;

                // Plank size in world units (meters), less the joint.
                float parkett_L = (l / 1000.0f) - (fuge / 1000.0f);
                float parkett_B = (b / 1000.0f) - (fuge / 1000.0f);

                float resultRestLRight = 0.0f;
                float resultRestBRight = resultRestB;

                // With no remainder, half-plank mode is forced on so the rows can still be offset.
                if (gridX == (anzahl_L * l))
                    onlyHalf.isOn = true;

                bool isHalfLeft = false;
                // In half mode every cut piece becomes half a plank. If the remainder is under
                // half a plank, even rows drop one full plank and take a half at each end;
                // otherwise they gain a half at the start. Example: 3000 mm with l = 700 leaves
                // 200 < 350, so even rows are 350 + 3×700 + 350 = 2800 mm and 200 mm stays open.
                if (onlyHalf.isOn)
                {
                    float halfL = l / 2.0f;
                    if (resultRestL < halfL)
                    {
                        isHalfLeft = true;
                        resultRestLRight = gridX - anzahl_L * l;
                    }
                    else
                    {
                        isHalfLeft = false;
                        resultRestLRight = gridX - (anzahl_L * l + halfL);
                    }

                    resultRestL = halfL;
                }

                // Spreads the gray steps over a row. The else branch covers anzahl_L = 3, where
                // anzahl_L - 3 would divide by zero. Examples: 4 planks give 0.4 / 8 = 0.05, and
                // 10 planks give 0.4 / 7 ≈ 0.057.
                if (anzahl_L > 5)
                    colorIncrement = parkettStartColor/(anzahl_L-3);
                else
                    colorIncrement = parkettStartColor / (anzahl_L + 4);
                

                // Center of the first plank at the grid's corner; the grid is centered on the
                // origin.
                float pos_X = -(Global.gridController.gridX/2.0f) + parkett_L/2.0f + fuge / 1000.0f;
                float pos_Z = -(Global.gridController.gridZ/2.0f) + parkett_B/2.0f + fuge / 1000.0f;
                // X of a row's start, restored after each row's last plank.
                float posLcopy = pos_X;

                int anzahlParkettBrett = 0;
                int anzahlParkettBrettSpecial = 0;
                int anzahlAll = 0;

                parkettColor = parkettStartColor;

                for (int y = 0; y < anzahl_B; y++)
                {
                    for (int x = 0; x < anzahl_L; x++)
                    {
                        // Keeps the gray from drifting to white: above 0.8 it restarts near the
                        // start value, and every plank gets a random nudge before ParkettColor
                        // adds colorIncrement.
                        if (parkettColor > 0.8f)
                            parkettColor = parkettStartColor + Random.Range(-0.1f,0.1f);
                        parkettColor += Random.Range(0f, 0.1f);

                        // An even row opens with a cut piece flush with the grid edge. pos_X moves
                        // first from the full-plank center to the cut piece's center, then past
                        // the cut piece to the next full plank.
                        if (x == 0 && y % 2 == 0 && resultRestL > minSize)
                        {
                            pos_X += (- (parkett_L / 2.0f) + resultRestL / 1000.0f / 2.0f);
                            GameObject goResult = Instantiate(parkettElement, new Vector3(pos_X, 0, pos_Z), Quaternion.identity, parkettPool);
                            goResult.transform.localScale = new Vector3((resultRestL / 1000.0f - fuge / 1000.0f), goResult.transform.localScale.y, parkett_B);
                            goResult.name = "Anpassung_" + y.ToString();
                            ParkettColor(goResult);
                            parkettElementList.Add(goResult);
                            
                            pos_X += ( parkett_L / 2.0f + resultRestL / 1000.0f / 2.0f) + fuge / 1000.0f;
                            anzahlParkettBrettSpecial++;

                            // In half-left mode the leading half replaces one full plank, so the
                            // row still ends inside the grid.
                            if (onlyHalf.isOn && isHalfLeft)
                                x++;

                            anzahlAll++;
                        }else if(x == 0 && y % 2 == 0 && onlyHalf.isOn && isHalfLeft)
                                x++;

                        GameObject go = Instantiate(parkettElement,new Vector3(pos_X,0,pos_Z),Quaternion.identity, parkettPool);
                        go.transform.localScale = new Vector3(parkett_L, go.transform.localScale.y, parkett_B);
                        ParkettColor(go);
                        parkettElementList.Add(go);
                        
                        anzahlParkettBrett++;
                        anzahlAll++;

                        // Odd rows outside half-left mode, and even rows in half-left mode, close
                        // with a cut piece after the last full plank.
                        if (x == anzahl_L -1)
                        {
                            if ((y % 2 != 0 && resultRestL > minSize && !isHalfLeft) ||  (onlyHalf.isOn && isHalfLeft && y % 2 == 0))
                            {
                                pos_X += (parkett_L/2.0f + resultRestL/1000.0f/2.0f) + fuge / 1000.0f;
                                GameObject goResult = Instantiate(parkettElement, new Vector3(pos_X,0,pos_Z), Quaternion.identity, parkettPool);
                                goResult.transform.localScale = new Vector3((resultRestL/1000.0f - fuge / 1000.0f), goResult.transform.localScale.y, parkett_B);
                                goResult.name = "Anpassung_" + y.ToString();
                                ParkettColor(goResult);
                                parkettElementList.Add(goResult);
                                pos_X = posLcopy;
                                anzahlParkettBrettSpecial++;
                                anzahlAll++;
                            }
                        }

                        // After the last column X goes back to the row start; otherwise it steps
                        // one plank plus the joint.
                        if(x >= anzahl_L-1)
                            pos_X = posLcopy;
                        else
                            pos_X = pos_X + parkett_L + fuge / 1000.0f;
                    }

                    // Rows stop at anzahl_B; the leftover in Z (resultRestBRight) is only
                    // reported, not filled.
                    pos_Z = pos_Z + parkett_B + fuge / 1000.0f;
                }

                // Rich-text cut list: the full planks by length, then the cut pieces by length if
                // any were laid, the total, and the open strips in X and Z in mm.
                parkettResult.text = "[  <color=#FF0000>" + anzahlParkettBrett.ToString() + " x </color>" + l.ToString() + " mm  ]" ;
                if (resultRestL > minSize)
                    parkettResult.text += "    +    [  <color=#FF0000>" + anzahlParkettBrettSpecial.ToString() + " x </color>" + resultRestL.ToString() + " mm  ]";
                
                parkettResult.text += "    Total: " + anzahlAll.ToString() + "\n";
                parkettResult.text += "Rest L:  " + resultRestLRight.ToString() + " mm     Rest T:  " + resultRestBRight.ToString() + " mm" ;
            }
            else
            {
                Debug.Log("Ungültiges Parkettmass");
                parkettResult.text = "";
            }
        }
    }


    /// <summary>
    /// Adds colorIncrement to the running gray before tinting, so planks in a row get lighter;
    /// reading material gives the object its own copy.
    /// </summary>
    private void ParkettColor(GameObject go) {

        parkettColor += colorIncrement;
        Color col = new Color(parkettColor,parkettColor,parkettColor,1);
        go.GetComponent<Renderer>().material.color = col;
    }



	
    /// <summary>
    /// Shows the parquet panel to match the toggle; switching off also removes all planks and
    /// resets the result text and half mode.
    /// </summary>
    public void SetParkettUi() {
        parkettUiHolder.SetActive(parkettToggle.isOn);

        if (!parkettToggle.isOn)
        {
            foreach (GameObject go in parkettElementList)
            {
                Destroy(go.GetComponent<Renderer>().material);
                Destroy(go);
            }
            parkettElementList.Clear();

            parkettResult.text = "";
            onlyHalf.isOn = false;
        }
    }
		

	/// <summary>
	/// Rebuilds the symaElement rows from four UIHandler toggles, with HL and HR as the back-left
	/// and back-right grid corners. Kopf adds the back row, El adds back and right, Er adds back
	/// and left, and Reihen adds all three.
	/// </summary>
	public void recalculateSyma() {

		if(symaElementList.Count > 0) {

			foreach(GameObject go in symaElementList) {
				Destroy(go);
			}

			symaElementList.Clear();
		}
	

		if(RendaVex.UIHandler.ui_boothSymaKopfToggle.isOn || 
			RendaVex.UIHandler.ui_boothSymaElToggle.isOn ||
			RendaVex.UIHandler.ui_boothSymaErToggle.isOn ||
			RendaVex.UIHandler.ui_boothSymaReihenToggle.isOn) {


			Vector3 HL = new Vector3(-(Global.gridController.gridX*0.5f),0,(Global.gridController.gridZ*0.5f));
			Vector3 HR = new Vector3((Global.gridController.gridX*0.5f),0,(Global.gridController.gridZ*0.5f));

			if(RendaVex.UIHandler.ui_boothSymaKopfToggle.isOn)
				symaBack(HR);
			
			if(RendaVex.UIHandler.ui_boothSymaElToggle.isOn) {
				symaBack(HR);
				symaRight(HR);
			}

			if(RendaVex.UIHandler.ui_boothSymaErToggle.isOn) {
				symaBack(HR);
				symaLeft(HL);
			}

			if(RendaVex.UIHandler.ui_boothSymaReihenToggle.isOn) {
				symaBack(HR);
				symaLeft(HL);
				symaRight(HR);
			}
		}
	}

    // leftSide of the Booth
    private void symaLeft(Vector3 HL) {
		// Places gridZ elements one meter apart, from the back corner toward the front, each
		// turned 270° about Y.
		for(int i=0; i<Global.gridController.gridZ; i++) {
			GameObject go = Instantiate(symaElement,new Vector3(HL.x,HL.y,HL.z-i), Quaternion.Euler(0,270,0) ,symaPool);
			symaElementList.Add(go);
		}
	}

    // rightSide of the Booth
    private void symaRight(Vector3 HR) {
		// Same row as symaLeft, but at the right corner's X.
		for(int i=0; i<Global.gridController.gridZ; i++) {
			GameObject go = Instantiate(symaElement,new Vector3(HR.x,HR.y,HR.z-i), Quaternion.Euler(0,270,0) ,symaPool);
			symaElementList.Add(go);
		}
	}

    // backside of the Booth
    private void symaBack(Vector3 HR) {
		// Places gridX elements from the back-right corner, stepping one meter to the left,
		// unrotated.
		for(int i=0; i<Global.gridController.gridX; i++) {
			GameObject go = Instantiate(symaElement,new Vector3(HR.x-i,HR.y,HR.z), Quaternion.identity ,symaPool);
			symaElementList.Add(go);
		}
	}



	/// <summary>
	/// Reads the toggle at child index 9 of the booth size menu, so reordering that menu's children
	/// changes which toggle is read; reapplying the current size redraws the grid with the new
	/// flag.
	/// </summary>
	public void GridDisplayCheckboxChanged() {
        if(RendaVex.UIHandler.ui_boothSizeMenu.transform.GetChild(9).GetComponent<Toggle>().isOn)
            Global.gridController.showGrid1 = true;
        else
            Global.gridController.showGrid1 = false;

        Global.gridController.ChangeGrid(Global.gridController.gridX, Global.gridController.gridZ);
	}

	/// <summary>
	/// Each resize handler changes the grid first because the three calls after it read the new
	/// gridX and gridZ; CalculateParkett does nothing while the parquet toggle is off.
	/// </summary>
	public void BoothPlusX() {
        Global.gridController.ChangeGrid(Global.gridController.gridX+1, Global.gridController.gridZ);
		ApplyFloorDimension();
		CalculateParkett();
		recalculateSyma();
	}

	public void BoothPlusZ() {
        Global.gridController.ChangeGrid(Global.gridController.gridX, Global.gridController.gridZ+1);
		ApplyFloorDimension();
		CalculateParkett();
		recalculateSyma();
	}

	public void BoothMinusX() {
        Global.gridController.ChangeGrid(Global.gridController.gridX-1, Global.gridController.gridZ);
		ApplyFloorDimension();
		CalculateParkett();
		recalculateSyma();
	}

	public void BoothMinusZ() {
        Global.gridController.ChangeGrid(Global.gridController.gridX, Global.gridController.gridZ-1);
		ApplyFloorDimension();
		CalculateParkett();
		recalculateSyma();
	}

	/// <summary>
	/// Scales the floor to one unit per grid meter. Built-in materials get tiling equal to grid
	/// size × floorMaterialScaleFactor; a user image keeps the tiling set when it was loaded.
	/// </summary>
	public void ApplyFloorDimension() {

		// scale floor		
        Global.floorObj.transform.localScale = new Vector3(Global.gridController.gridX, Global.floorObj.transform.localScale.y, Global.gridController.gridZ);

        if (!isUserFloor)
        {
            // scale texture
            Global.floorObj.GetComponent<MeshRenderer>().material.mainTextureScale = new Vector2((Global.gridController.gridX*Global.floorMaterialScaleFactor), (Global.gridController.gridZ*Global.floorMaterialScaleFactor));
        }
	}
}
