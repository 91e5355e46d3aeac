/*
 * Ties the lights menu's sliders and toggles to scene lights and to the lamps inside placed
 * objects. Start copies the current intensities, spot rotation and lamp brightness into the
 * sliders, and each handler writes its control back. The lamp handlers also store the setting in
 * Global.pocket2 and push it to every object tagged Prefab through its Manipulate component.
 * Controls are found by fixed child indices, so the menu hierarchy must keep its order.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Menu_Lights : MonoBehaviour {

	private Skins skins;

	/// <summary>
	/// Sets the sliders from the scene so they start at the live values rather than their editor
	/// defaults.
	/// </summary>
	void Start() {
		skins = Global.worldObj.GetComponent<Skins>();

		transform.GetChild(1).GetChild(1).GetChild(0).gameObject.GetComponent<Slider>().value = Global.objectLight.intensity;
		transform.GetChild(1).GetChild(1).GetChild(1).gameObject.GetComponent<Slider>().value = Global.terrainLight.intensity;
		transform.GetChild(1).GetChild(1).GetChild(2).gameObject.GetComponent<Slider>().value = Global.spotLight.intensity;
		transform.GetChild(2).GetChild(1).GetChild(0).gameObject.GetComponent<Slider>().value = Global.topViewLight.intensity;
		transform.GetChild(7).gameObject.GetComponent<Slider>().value = Global.pocket2.lampsSpotBrightness;
		transform.GetChild(1).GetChild(1).GetChild(3).gameObject.GetComponent<Slider>().value = Global.spotLight.gameObject.transform.rotation.eulerAngles.y;

	}
		

    public void BrightnessObjectsSliderValueChanged()
    {
		Global.objectLight.intensity = transform.GetChild(1).GetChild(1).GetChild(0).gameObject.GetComponent<Slider>().value;
        
    }

	public void BrightnessFloorSliderValueChanged() {
		Global.terrainLight.intensity = transform.GetChild(1).GetChild(1).GetChild(1).gameObject.GetComponent<Slider>().value;
	}

	public void BrightnessSpotSliderValueChanged() {
		Global.spotLight.intensity = transform.GetChild(1).GetChild(1).GetChild(2).gameObject.GetComponent<Slider>().value;
	}

	/// <summary>
	/// Only the Y angle comes from the slider; X and Z keep the current rotation.
	/// </summary>
	public void RotationSpotSliderValueChanged() {
		Global.spotLight.gameObject.transform.rotation = Quaternion.Euler(Global.spotLight.gameObject.transform.rotation.eulerAngles.x, transform.GetChild(1).GetChild(1).GetChild(3).gameObject.GetComponent<Slider>().value, Global.spotLight.gameObject.transform.rotation.eulerAngles.z);
	}
        
	public void BrightnessTopViewSliderValueChanged() {
		Global.topViewLight.intensity = transform.GetChild(2).GetChild(1).GetChild(0).gameObject.GetComponent<Slider>().value;
	}
        
    public void SetSkin()
    {
        skins.SetSkin(RendaVex.UIHandler.ui_lightsMenu.transform.GetChild(5).GetComponent<Toggle>().isOn);        
	} 

    /// <summary>
    /// Each object tagged Prefab gets its Lampen shown or hidden and its lamps flag set, so the
    /// state is kept per object as well as globally.
    /// </summary>
    public void ShowLampsCheckboxChanged()
    {
		Global.pocket2.showLamps = RendaVex.UIHandler.ui_lightsMenu.transform.GetChild(3).GetComponent<Toggle>().isOn;
		foreach (GameObject p in GameObject.FindGameObjectsWithTag("Prefab")) {
			Manipulate man = p.GetComponent<Manipulate>();
			for (int i = 0; i < man.Lampen.Count; i++) man.Lampen[i].SetActive(Global.pocket2.showLamps);
			man.lamps = Global.pocket2.showLamps;
		}
    }

	/// <summary>
	/// Same pattern as the lamps, applied to each object's Spots and its spots flag.
	/// </summary>
	public void LampsLightCheckboxChanged() {
		Global.pocket2.lampsLightEnabled = RendaVex.UIHandler.ui_lightsMenu.transform.GetChild(4).GetComponent<Toggle>().isOn;
		foreach (GameObject p in GameObject.FindGameObjectsWithTag("Prefab")) {
			Manipulate man = p.GetComponent<Manipulate>();
			for (int i = 0; i < man.Spots.Count; i++) man.Spots[i].SetActive(Global.pocket2.lampsLightEnabled);
			man.spots = Global.pocket2.lampsLightEnabled;
		}
	}

	/// <summary>
	/// Sets the Light intensity of every spot in every tagged object and records it in each
	/// object's brightness.
	/// </summary>
	public void BrightnessLampsSpotSliderValueChanged() {
		Global.pocket2.lampsSpotBrightness = transform.GetChild(7).gameObject.GetComponent<Slider>().value;
		foreach (GameObject p in GameObject.FindGameObjectsWithTag("Prefab")) {
			Manipulate man = p.GetComponent<Manipulate>();
			for (int i = 0; i < man.Spots.Count; i++) man.Spots[i].GetComponent<Light>().intensity = Global.pocket2.lampsSpotBrightness;
			man.brightness = Global.pocket2.lampsSpotBrightness;
		}

	}
}
