/*
 * Runs the floor menu: showing or hiding the floor mesh, switching to a built-in material, or
 * loading an image file as the floor texture. A file load opens a browser panel, then a coroutine
 * fetches the texture and wraps it in a Standard material. waitForUpload stops a second panel from
 * opening while one is pending. The booth menu's isUserFloor flag is set here, so its floor
 * rescaling keeps or resets the texture tiling.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using PygmyMonkey.FileBrowser;

public class UI_Menu_Floor : MonoBehaviour {

	private bool waitForUpload;
	private Material tmpMaterial;

	public UI_Menu_Booth ui_menu_booth;

	/// <summary>
	/// The floor toggle is the first child of the first child; these helpers and
	/// FloorCheckboxChanged all depend on that layout.
	/// </summary>
	public void DisableFloorCheckbox() {
		transform.GetChild(0).GetChild(0).gameObject.GetComponent<Toggle>().isOn = false;
	}

	public void EnableFloorCheckbox() {
		transform.GetChild(0).GetChild(0).gameObject.GetComponent<Toggle>().isOn = true;
	}

    public void FloorCheckboxChanged()
    {
        Global.showFloor = transform.GetChild(0).GetChild(0).gameObject.GetComponent<Toggle>().isOn;

        // When the floor is shown, the world object is lowered by 0.02 and the floor is resized to
        // the grid; when hidden, the world returns to y = 0.
        if (Global.showFloor)
        {
            Global.worldObj.transform.position = new Vector3(0, -0.02f, 0);
            Global.floorObj.gameObject.GetComponent<MeshRenderer>().enabled = Global.showFloor;

            ui_menu_booth.ApplyFloorDimension();
        }
        else
        {
            Global.worldObj.transform.position = new Vector3(0, 0f, 0);
            Global.floorObj.gameObject.GetComponent<MeshRenderer>().enabled = Global.showFloor;
        }
    }

    /// <summary>
    /// With upload set, a call while a panel is pending only clears the flag instead of opening
    /// another. In every case the floor is switched on, and FloorCheckboxChanged is called directly
    /// because setting a toggle to the value it already has raises no change event.
    /// </summary>
    public void SetNewFloorMaterial(Material mat, bool upload)
    {
        if (upload)
        {
            if (!waitForUpload)
            {
                waitForUpload = true;
                FileBrowser.OpenFilePanel("Open file Title", Global.lastLoadedImageLocation, null, null, (bool canceled, string filePath) =>
				{
					if(canceled) {
						waitForUpload = false;
						return;
					}

					Global.lastLoadedImageLocation = filePath;
					FileFloorSelected(filePath);
                });
            }
            else
                waitForUpload = false;
		} else {
			ui_menu_booth.isUserFloor = false;
			Global.floorObj.gameObject.GetComponent<MeshRenderer>().material = mat;
			ui_menu_booth.ApplyFloorDimension();
		}

		EnableFloorCheckbox();
		FloorCheckboxChanged();
	}		
		

	private void FileFloorSelected(string url) {
		StartCoroutine(LoadFloorTexture(url));
	}


	private IEnumerator LoadFloorTexture(string url) {
	
		Texture2D texture = null;

		yield return StartCoroutine(Global.UWR_GET_TEXTURE(url, value => texture = value));
		// Cleared whether or not the load succeeded, so a new upload can be started.
		waitForUpload = false;

		if (texture != null) {

			texture.name = "MyOwnFloorTexture";
			// The previous user material and its texture are destroyed first, so repeated loads
			// keep only one copy. The 1×1 tiling stays because isUserFloor stops
			// ApplyFloorDimension from rescaling it.
			if (tmpMaterial != null) {
				Destroy(tmpMaterial.mainTexture);
				Destroy(tmpMaterial);
			}
			tmpMaterial = new Material(Shader.Find("Standard"));
			tmpMaterial.mainTexture = texture;
			tmpMaterial.name = Global.saveAndLoad.userFloorName;
			tmpMaterial.SetTextureScale("_MainTex", new Vector2(1,1));
			Global.floorObj.gameObject.GetComponent<MeshRenderer>().material = tmpMaterial;
			ui_menu_booth.isUserFloor = true;

		} else
			Debug.Log("Error. Can not get the texture. (UWR_GET_TEXTURE)");
	}
}
