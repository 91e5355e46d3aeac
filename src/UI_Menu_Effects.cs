/*
 * Drives post-processing from the effects menu. On Awake it looks up six effect settings in one
 * profile, and each toggle handler turns its effect on or off only if the profile has it.
 * SetEffectState enables the whole volume and shows or hides the per-effect toggles and the two
 * ambient occlusion sliders, copying the profile's current state into them when shown. The sliders
 * write ambient occlusion intensity and radius back into the profile while effects are on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;
using System.Collections;

public class UI_Menu_Effects : MonoBehaviour {

	public PostProcessProfile ppProfile;
	public PostProcessVolume ppVolume;
	public Toggle effectsToggle;

	public GameObject aoStrengthText;
	public Slider aoStrengthSlider;
	public GameObject aoAeraText;
	public Slider aoAeraSlider;
	public GameObject resetEffectValuesButton;

	public Toggle aoToggle;
	public Toggle mbToggle;
	public Toggle vToggle;
	public Toggle bloomToggle;
	public Toggle colorGradingToggle;
	public Toggle dofToggle;

	/// <summary>
	/// Each has* flag records whether TryGetSettings found that effect, and guards the matching
	/// Set* handler.
	/// </summary>
	private bool hasAmbientOcclusion;
	private AmbientOcclusion ambientOcclusion;
	private bool hasVignette;
	private Vignette vignette;
	private bool hasColorGrading;
	private ColorGrading colorGrading;
	private bool hasBloom;
	private Bloom bloom;
	private bool hasMotionBlur;
	private MotionBlur motionBlur;
	private bool hasDepthOfField;
	private DepthOfField depthOfField;


	private void Awake() {
		hasAmbientOcclusion = ppProfile.TryGetSettings(out ambientOcclusion);
		hasVignette = ppProfile.TryGetSettings(out vignette);
		hasColorGrading = ppProfile.TryGetSettings(out colorGrading);
		hasBloom = ppProfile.TryGetSettings(out bloom);
		hasMotionBlur = ppProfile.TryGetSettings(out motionBlur);
		hasDepthOfField = ppProfile.TryGetSettings(out depthOfField);
	}

	public void SetColorGrading() {
		if (hasColorGrading)
			colorGrading.active = colorGradingToggle.isOn;
	}

	public void SetBloom() {
		if(hasBloom)
			bloom.active = bloomToggle.isOn;
	}

	public void SetAO() {
		if (hasAmbientOcclusion)
			ambientOcclusion.active = aoToggle.isOn;
	}

	public void SetMB() {
		if (hasMotionBlur)
			motionBlur.active = mbToggle.isOn;
	}

	public void SetV() {
		if (hasVignette)
			vignette.active = vToggle.isOn;
	}

	public void SetDOF() {
		if (hasDepthOfField)
			depthOfField.active = dofToggle.isOn;
	}

	/// <summary>
	/// Restores ambient occlusion to intensity 0.2 and radius 0.4, and moves both sliders to match.
	/// </summary>
	public void ResetEffectsSetttings() {
		ambientOcclusion.intensity.value = 0.2f;
		ambientOcclusion.radius.value = 0.4f;
		aoStrengthSlider.value = ambientOcclusion.intensity.value;
		aoAeraSlider.value = ambientOcclusion.radius.value;
	}

	/// <summary>
	/// Refreshes the sliders from the profile each time the menu is enabled, so they show its
	/// current values.
	/// </summary>
	public void OnEnable() {
		if (effectsToggle.isOn) {
			aoStrengthSlider.value = ambientOcclusion.intensity.value;
			aoAeraSlider.value = ambientOcclusion.radius.value;
			
		}
	}


	/// <summary>
	/// Each toggle is read back from its effect's active flag, so the menu mirrors the profile
	/// rather than the toggle's last state.
	/// </summary>
	public void SetEffectState() {

		ppVolume.enabled = effectsToggle.isOn;

		aoStrengthText.SetActive(effectsToggle.isOn);
		aoStrengthSlider.gameObject.SetActive(effectsToggle.isOn);
		aoAeraText.SetActive(effectsToggle.isOn);
		aoAeraSlider.gameObject.SetActive(effectsToggle.isOn);
		resetEffectValuesButton.SetActive(effectsToggle.isOn);

		if (effectsToggle.isOn) {
			aoStrengthSlider.value = ambientOcclusion.intensity.value;
			aoAeraSlider.value = ambientOcclusion.radius.value;
			aoToggle.gameObject.SetActive(true);
			mbToggle.gameObject.SetActive(true);
			vToggle.gameObject.SetActive(true);
			bloomToggle.gameObject.SetActive(true);
			colorGradingToggle.gameObject.SetActive(true);
			dofToggle.gameObject.SetActive(true);

			aoToggle.isOn = ambientOcclusion.active;
			mbToggle.isOn = motionBlur.active;
			vToggle.isOn = vignette.active;
			bloomToggle.isOn = bloom.active;
			colorGradingToggle.isOn = colorGrading.active;
			dofToggle.isOn = depthOfField.active;

		} else {

			aoToggle.gameObject.SetActive(false);
			mbToggle.gameObject.SetActive(false);
			vToggle.gameObject.SetActive(false);
			bloomToggle.gameObject.SetActive(false);
			colorGradingToggle.gameObject.SetActive(false);
			dofToggle.gameObject.SetActive(false);
		}
	}


	/// <summary>
	/// Slider changes are ignored while effects are off; the same holds for the radius slider
	/// below.
	/// </summary>
	public void ChangeAoStrength() {
		if (effectsToggle.isOn)
			ambientOcclusion.intensity.value = aoStrengthSlider.value;
	}

	public void ChangeAoAera() {
		if(effectsToggle.isOn)
			ambientOcclusion.radius.value = aoAeraSlider.value;
	}


    /// <summary>
    /// Waits t seconds and then ends, doing nothing else.
    /// </summary>
    private IEnumerator EffectTimer(float t)
    {
        yield return new WaitForSeconds(t);
    }
}
