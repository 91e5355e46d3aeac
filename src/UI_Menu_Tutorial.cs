/*
 * Steps through a tutorial whose pages are the GameObjects in
 * RendaVex.UIHandler.tutorialStepsItems, with Global.tutorialStep holding the index of the visible
 * page. All navigation funnels into SetNewValues: the start, next and previous buttons, GotoStep,
 * and the keypad shortcuts in Update. SetNewValues hides the current page, stores the new index,
 * rearranges the surrounding controls and rewrites the step counter. Step 0 is the idle page and
 * clears Global.isTutorial. A flash image is made opaque on a step change while isCorrect is set,
 * and Update fades it out.
 */
using UnityEngine;

public class UI_Menu_Tutorial : MonoBehaviour
{
    [System.NonSerialized] public bool wrongAction = false;

    private bool isCorrect = true;
    /// <summary>
    /// Alpha of the flash image. SetNewValues sets it to 1 and Update lowers it by flashSpeed per
    /// second until it is no longer above zero.
    /// </summary>
    [System.NonSerialized] public float flashAlpha = 1f;
    /// <summary>
    /// At 3 per second, a flash fades from 1 to 0 in about a third of a second.
    /// </summary>
    private float flashSpeed = 3f;
    private UnityEngine.UI.Image flashImage;
    /// <summary>
    /// Last beginner step. It sets the counter's denominator and the point where the advanced
    /// button gives way to the restart button.
    /// </summary>
    private int beginnerSteps = 13;
    private bool useStepButtons = true;

    public GameObject prevTip;
    public GameObject nextTip;


    void OnEnable()
    {
        // Each time the tutorial is enabled, the controller is switched with modeClickMainMenu(0)
        // and the orbit center is flagged for reset.
        Global.controllerHandler.modeClickMainMenu(0);
        OrbitCenterRotation.resetCenter = true;
    }


    void Start()
    {
        // The image must be cached before Update runs the fade, because Update writes to
        // flashImage.
        flashImage = RendaVex.UIHandler.ui_tutorialCorrectFlash.GetComponent<UnityEngine.UI.Image>();
        OrbitCenterRotation.resetCenter = true;
        // Shows the idle page 0. This first deactivates whatever page Global.tutorialStep
        // currently indexes, so that value must be a valid index.
        SetNewValues(0);
    }


    void Update()
    {
        if (flashAlpha > 0f)
        {
            // Alpha can end slightly below zero. The check above then stops further writes.
            flashAlpha -= Time.deltaTime * flashSpeed;
            flashImage.color = new Color(flashImage.color.r, flashImage.color.g, flashImage.color.b, flashAlpha);
        }


        // Keypad shortcuts: 0 jumps to step 22, period jumps to step 55, divide goes back and
        // multiply goes forward. The jumps need the list to have those indices.
        if (Input.GetKeyDown(KeyCode.Keypad0)) GotoStep(22);
        if (Input.GetKeyDown(KeyCode.KeypadPeriod)) GotoStep(55);
        if (Input.GetKeyDown(KeyCode.KeypadDivide)) SetPreviousStep();
        if (Input.GetKeyDown(KeyCode.KeypadMultiply)) SetNextStep();
    }


    public void StartTutorial()
    {
        // Starts at step 1. The flag is set before SetNewValues because only step 0 clears it.
        Global.isTutorial = true;
        SetNewValues(1);
    }


    public void GotoStep(int step)
    {
        // No range check is made, so step must index tutorialStepsItems. isCorrect is set after
        // the change, so it affects the flash on the following step change.
        SetNewValues(step);
        isCorrect = true;
    }


    public void SetNextStep()
    {
        // Stops at the last index, Count - 1.
        if (Global.tutorialStep < RendaVex.UIHandler.tutorialStepsItems.Count - 1)
            SetNewValues(Global.tutorialStep + 1);
    }


    public void SetPreviousStep()
    {
        // Stops at step 0, which returns to the idle page.
        if (Global.tutorialStep > 0)
            SetNewValues(Global.tutorialStep - 1);
    }


    private void SetNewValues(int newTutorialStep)
    {
        // The old page is hidden before the index changes, so exactly the previous page is
        // switched off.
        RendaVex.UIHandler.tutorialStepsItems[Global.tutorialStep].SetActive(false);
        Global.tutorialStep = newTutorialStep;
        if (Global.tutorialStep == 0) Global.isTutorial = false;
        if (isCorrect) flashAlpha = 1f;


        // Middle steps, 1 to Count - 2: hide start and show both step buttons. Near step 13 the
        // advanced and restart buttons swap, and at exactly 13 both are left as they are.
        if (Global.tutorialStep > 0 && Global.tutorialStep < RendaVex.UIHandler.tutorialStepsItems.Count - 1)
        {
            RendaVex.UIHandler.ui_tutorialStart.SetActive(false);
            if (useStepButtons)
            {
                if (Global.tutorialStep < RendaVex.UIHandler.tutorialStepsItems.Count)
                    RendaVex.UIHandler.ui_tutorialNextStep.SetActive(true);

                if (Global.tutorialStep > 0)
                    RendaVex.UIHandler.ui_tutorialPreviousStep.SetActive(true);
            }

            if (Global.tutorialStep > beginnerSteps && RendaVex.UIHandler.ui_tutorialAdvanced.activeSelf)
            {
                RendaVex.UIHandler.ui_tutorialAdvanced.SetActive(false);
                RendaVex.UIHandler.ui_tutorialRestart.SetActive(true);
            }
            else if (Global.tutorialStep < beginnerSteps && !RendaVex.UIHandler.ui_tutorialAdvanced.activeSelf)
            {
                RendaVex.UIHandler.ui_tutorialAdvanced.SetActive(true);
                RendaVex.UIHandler.ui_tutorialRestart.SetActive(false);
            }
        }
        else if (Global.tutorialStep == RendaVex.UIHandler.tutorialStepsItems.Count - 1)
        {
            if (useStepButtons)
            {
                if (Global.tutorialStep < RendaVex.UIHandler.tutorialStepsItems.Count)
                {
                    RendaVex.UIHandler.ui_tutorialNextStep.SetActive(false);
                    nextTip.SetActive(false);
                    prevTip.SetActive(false);
                }

                if (Global.tutorialStep > 0)
                {
                    prevTip.SetActive(false);
                    nextTip.SetActive(false);
                }
            }

            if (RendaVex.UIHandler.ui_tutorialStart.activeSelf)
                RendaVex.UIHandler.ui_tutorialStart.SetActive(false);

            if (RendaVex.UIHandler.ui_tutorialAdvanced.activeSelf)
            {
                RendaVex.UIHandler.ui_tutorialAdvanced.SetActive(false);
                RendaVex.UIHandler.ui_tutorialRestart.SetActive(true);
            }
        }
        else
        {
            // Step 0, or any index not matched above: restores the idle controls with start and
            // advanced shown and the step buttons, restart and tips hidden.
            RendaVex.UIHandler.ui_tutorialStart.SetActive(true);
            RendaVex.UIHandler.ui_tutorialNextStep.SetActive(false);
            RendaVex.UIHandler.ui_tutorialPreviousStep.SetActive(false);
            RendaVex.UIHandler.ui_tutorialRestart.SetActive(false);
            RendaVex.UIHandler.ui_tutorialAdvanced.SetActive(true);

            nextTip.SetActive(false);
            prevTip.SetActive(false);
        }


        // Counter denominator. With Count = 60, step 5 shows "Tutorial 5 / 13", while step 13 and
        // above show "13 / 59" and so on.
        int helpStepsMax = RendaVex.UIHandler.tutorialStepsItems.Count - 1;
        if (Global.tutorialStep < beginnerSteps)
            helpStepsMax = beginnerSteps;

        RendaVex.UIHandler.ui_tutorialStep.GetComponent<UnityEngine.UI.Text>().text =
            "Tutorial " + Global.tutorialStep.ToString() + " / " + helpStepsMax.ToString();
        RendaVex.UIHandler.tutorialStepsItems[Global.tutorialStep].SetActive(true);
    }
}
