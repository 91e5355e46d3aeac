/*
 * Copies the second child's toggle into the global grid snap flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Menu_GridSnap : MonoBehaviour {

	public void GridSnapCheckboxChanged() {
		Global.gridSnap = transform.GetChild(1).GetComponent<Toggle>().isOn;
	}


}
