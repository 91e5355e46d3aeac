/*
 * Steps the selected object's current sub-element forward or back through its highlights list,
 * wrapping at both ends. It then refreshes the color and texture controls if the color selector is
 * open. It also advances the tutorial when it sits at one of two steps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class UI_Menu_FrontSideCount : MonoBehaviour {

	public void NextSubElement() {
		if (Global.pocket2.selectedObject != null) {
			Manipulate m = Global.pocket2.selectedObject.GetComponent<Manipulate>();

			// Wraps forward: with 3 highlights, index 2 goes to 0.
			if (m.currentHighlight < m.highlights.Count-1)
				m.currentHighlight++;
			else
				m.currentHighlight = 0;

			m.RemoveHighlights();

			CheckForTutorial();



			//update
			if (RendaVex.UIHandler.ui_colorSelector.activeSelf) {
                UpdateUiSliders(m);
			}


		}
	}

	public void PreviousSubElement() {
		if (Global.pocket2.selectedObject != null) {
			Manipulate m = Global.pocket2.selectedObject.GetComponent<Manipulate>();

			// Wraps backward: index 0 goes to Count - 1.
			if (m.currentHighlight > 0)
				m.currentHighlight--;
			else
				m.currentHighlight = m.highlights.Count-1;

			m.RemoveHighlights();

			CheckForTutorial();



			//update
			if (RendaVex.UIHandler.ui_colorSelector.activeSelf) {
                UpdateUiSliders(m);
			}
		}
	}


    /// <summary>
    /// Loads the color, tiling and offset of the current sub-element's material into the shared
    /// controls. The illumination controls are usable only for materials with an _EmissionLM
    /// property on objects whose isHL is set. The counter is 1-based, e.g. "Elemente:  1 / 3".
    /// </summary>
    private void UpdateUiSliders(Manipulate manipulate) {
        Material mat = manipulate.highlights[manipulate.currentHighlight].GetComponent<Renderer>().material;
        RendaVex.UIHandler.ui_colorPicker.CurrentColor = mat.color;
        Global.ui_manipulate.tilingSliderX.value = mat.mainTextureScale.x;
        Global.ui_manipulate.tilingSliderY.value = mat.mainTextureScale.y;
        Global.ui_manipulate.offsetSliderX.value = mat.mainTextureOffset.x;
        Global.ui_manipulate.offsetSliderY.value = mat.mainTextureOffset.y;

        if (mat.HasProperty("_EmissionLM") && Global.pocket2.selectedObject.GetComponent<Manipulate>().isHL) {
            Global.ui_manipulate.illuminationSlider.value = mat.GetFloat("_EmissionLM");
            Global.ui_manipulate.illuminationSlider.interactable = true;
            Global.ui_manipulate.illuminationButton.interactable = true;
        } else {
            Global.ui_manipulate.illuminationSlider.interactable = false;
            Global.ui_manipulate.illuminationButton.interactable = false;
        }

        Global.ui_manipulate.subObjectCountText.text = "Elemente:  " + (manipulate.currentHighlight + 1).ToString()
            + " / " + manipulate.highlights.Count().ToString() + "  [ F ]";

    }


	/// <summary>
	/// Step 39 moves to 40 and step 41 moves to 42; other steps are left alone.
	/// </summary>
	private void CheckForTutorial() {
		if (Global.isTutorial && Global.tutorialStep == 39)
			Global.ui_menu_tutorial.GotoStep(40);
		else if (Global.isTutorial && Global.tutorialStep == 41)
			Global.ui_menu_tutorial.GotoStep(42);
	}
}
