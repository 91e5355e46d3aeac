/*
 * Keeps the settings menu controls in step with the stored settings and writes the player's
 * changes to Global, QualitySettings, UI_Menu_Sub and PlayerPrefs. CheckSettingsButtonsStates
 * pushes the current values into the controls and marks the screenshot scale button whose factor
 * matches UI_Menu_Sub.screenshotUpscale. The Set methods update the runtime value, and all but
 * mouse sensitivity save it at once.
 */
using UnityEngine;
using UnityEngine.UI;

//On UI/UI_Tools/UI_SettingsMenu.
//Controls (children of UI_SettingsMenu):
//  UI_KeyHelperToggle (Toggle, named by UI_Menu_Tools.SetSettingsMenu)  -> SetKeyInfo(bool)
//  UI_MouseSensivitySlider (Slider)                                     -> SetMouseSensivity(float)
//  UI_QualityDropdown (Dropdown, QualitySettings.names)  -> SetQuality(int)
//  UI_ScaleScreenshots/UI_SS_scale, (1), (2) = ui_ss_scale1-3 (Buttons)    -> SetScreenshotScale(1), (2), (3)
public class UI_Menu_Settings : MonoBehaviour
{
    public void CheckSettingsButtonsStates()
    {
        // The WithoutNotify setters keep any change handlers on these controls from running while
        // the menu is only being refreshed.
        RendaVex.UIHandler.ui_settingsMenu.transform.Find("UI_KeyHelperToggle").gameObject.GetComponent<Toggle>().SetIsOnWithoutNotify(Global.showKeyInfo);
        RendaVex.UIHandler.ui_settingsMenu.transform.Find("UI_MouseSensivitySlider").gameObject.GetComponent<Slider>().SetValueWithoutNotify(Global.mouseSensivity);
        RendaVex.UIHandler.ui_settingsMenu.transform.Find("UI_QualityDropdown").gameObject.GetComponent<Dropdown>().SetValueWithoutNotify(QualitySettings.GetQualityLevel());

        SetScaleButton(RendaVex.UIHandler.ui_ss_scale1, 1);
        SetScaleButton(RendaVex.UIHandler.ui_ss_scale2, 2);
        SetScaleButton(RendaVex.UIHandler.ui_ss_scale3, 3);
    }


    private void SetScaleButton(GameObject button, int scale)
    {
        if (UI_Menu_Sub.screenshotUpscale == scale)
            button.GetComponent<Image>().sprite = RendaVex.UIHandler.activeButtonSprite;
        else
            button.GetComponent<Image>().sprite = RendaVex.UIHandler.standardButtonSprite;
    }


    public void SetQuality(int level)
    {
        QualitySettings.SetQualityLevel(level, true);
        PlayerPrefs.SetInt("EfEdQuality", QualitySettings.GetQualityLevel());
    }


    public void SetKeyInfo(bool on)
    {
        Global.showKeyInfo = on;
        PlayerPrefs.SetInt("EfEdKeyInfo", on ? 1 : 0);

        // Turning the tip off hides it at once, while turning it on shows nothing here.
        if (!on)
            RendaVex.UIHandler.ui_keyTip.SetActive(false);
    }


    //PlayerPrefs "EfEdMouseSensivity" is written by UI_Menu_Tools when the settings menu closes
    public void SetMouseSensivity(float value)
    {
        Global.mouseSensivity = value;
    }


    //scale = 1, 2 or 3 (buttons ui_ss_scale1-3)
    public void SetScreenshotScale(int scale)
    {
        UI_Menu_Sub.screenshotUpscale = scale;
        PlayerPrefs.SetInt("EfEdScreenshotScale", scale);
        // Refreshes every control so the highlight follows the choice: scale 2 gives ui_ss_scale2
        // the active sprite and the other two buttons the standard one.
        CheckSettingsButtonsStates();
    }
}
