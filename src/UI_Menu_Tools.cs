/*
 * Drives the editor's toolbar panels and its scrolling console. Most Set...Menu methods are button
 * handlers that do nothing while the left mouse button is held. Otherwise they record whether
 * their panel was closed, call HideAllTools to deactivate every panel and reset every button
 * sprite, and then open (state 1) or toggle (state 2) their own panel before closing the inventory
 * through pocketUI2. Because Hide clears all panels first, these handlers leave at most one of
 * those panels open. Console text is kept newest-first and capped at maxConsoleStringLength
 * characters.
 */
using UnityEngine;

public class UI_Menu_Tools : MonoBehaviour
{
    /// <summary>
    /// Upper bound on the console text length in characters. UpdateConsole cuts anything past this
    /// from the end, which holds the oldest lines.
    /// </summary>
    private int maxConsoleStringLength = 16000;

    /// <summary>
    /// Start-up hint object. Hide deactivates it, so it disappears the first time any tool panel
    /// handler runs.
    /// </summary>
    public GameObject startTipElement;

    void Start()
    {
        // Replaces any text the console component held, so the console starts with this single
        // line.
        RendaVex.UIHandler.ui_consoleTextComponent.text = "Editor Loaded...";
    }


    /// <summary>
    /// Return key handling for the console input field.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            // A non-empty, active field is submitted. Otherwise, if the field is not focused,
            // Return focuses it so the next key presses type into it. An empty field that is
            // already focused does nothing.
            if (RendaVex.UIHandler.ui_consoleInputField.isActiveAndEnabled && RendaVex.UIHandler.ui_consoleInputField.text != "")
                ConsoleInputConfirmed(RendaVex.UIHandler.ui_consoleInputField.text);
            else if (RendaVex.UIHandler.ui_consoleInputField.isFocused == false)
                RendaVex.UIHandler.ui_consoleInputField.ActivateInputField();
        }
    }


    /// <summary>
    /// Prepends a line so the newest entry is on top, then trims the text to
    /// maxConsoleStringLength.
    /// </summary>
    public void UpdateConsole(string txt)
    {
        // Each call adds the message plus one newline, so an empty txt still adds a blank line.
        RendaVex.UIHandler.ui_consoleTextComponent.text =
            txt + "\n" + RendaVex.UIHandler.ui_consoleTextComponent.text;

        // Number of characters over the cap. It is zero or negative while the text still fits.
        int rest =
            RendaVex.UIHandler.ui_consoleTextComponent.text.Length - maxConsoleStringLength;

        // Substring keeps the first 16000 characters, dropping the tail where the oldest lines
        // are. For example, at a length of 16010, rest is 10 and the last 10 characters are cut,
        // which can split an old line in the middle.
        if (rest > 0)
            RendaVex.UIHandler.ui_consoleTextComponent.text =
                RendaVex.UIHandler.ui_consoleTextComponent.text.Substring(0, maxConsoleStringLength);
    }


    /// <summary>
    /// Echoes the submitted text into the console and then empties the field, so the same text is
    /// not submitted again on the next Return.
    /// </summary>
    public void ConsoleInputConfirmed(string msg)
    {
        UpdateConsole(msg);
        RendaVex.UIHandler.ui_consoleInputField.text = "";
    }


    /// <summary>
    /// Handler for the booth size panel. state 1 always opens it, state 2 toggles it, and any other
    /// value only hides all panels. The same layout is repeated by the grid snap, floor, lights,
    /// front side count, save, load and effects handlers.
    /// </summary>
    public void SetBoothMenu(int state)
    {
        // While the left mouse button is held the call is ignored entirely, including the
        // inventory close.
        if (Input.GetMouseButton(0) == false)
        {
            // Read before HideAllTools, because Hide deactivates this panel and activeSelf would
            // read false afterwards, which would break the toggle.
            bool wasClosed = !RendaVex.UIHandler.ui_boothSizeMenu.activeSelf;
            HideAllTools();

            // Opening always follows a full hide, so the button sprite is set to the active sprite
            // after all other buttons were reset to standard.
            if (state == 1)
            {
                RendaVex.UIHandler.ui_boothSizeMenu.SetActive(true);
                if (RendaVex.UIHandler.ui_boothSizeMenu.activeSelf)
                    RendaVex.UIHandler.ui_boothSizeMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.activeButtonSprite;
                else
                    RendaVex.UIHandler.ui_boothSizeMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.standardButtonSprite;
            }


            // Toggle: a panel that was open stays closed after the hide, and a panel that was
            // closed is reopened. The button sprite follows the resulting activeSelf.
            if (state == 2)
            {
                RendaVex.UIHandler.ui_boothSizeMenu.SetActive(wasClosed);
                if (RendaVex.UIHandler.ui_boothSizeMenu.activeSelf)
                    RendaVex.UIHandler.ui_boothSizeMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.activeButtonSprite;
                else
                    RendaVex.UIHandler.ui_boothSizeMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.standardButtonSprite;
            }

            // Any tool menu click also closes the inventory, regardless of state.
            RendaVex.UIHandler.pocketUI2.CloseInventory();
        }
    }


    /// <summary>
    /// Same open/toggle pattern as SetBoothMenu, applied to the grid snap panel and its button.
    /// </summary>
    public void SetGridSnapMenu(int state)
    {
        if (Input.GetMouseButton(0) == false)
        {
            bool wasClosed = !RendaVex.UIHandler.ui_gridSnapMenu.activeSelf;
            HideAllTools();

            if (state == 1)
            {
                RendaVex.UIHandler.ui_gridSnapMenu.SetActive(true);
                if (RendaVex.UIHandler.ui_gridSnapMenu.activeSelf)
                    RendaVex.UIHandler.ui_gridSnapMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.activeButtonSprite;
                else
                    RendaVex.UIHandler.ui_gridSnapMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.standardButtonSprite;
            }


            if (state == 2)
            {
                RendaVex.UIHandler.ui_gridSnapMenu.SetActive(wasClosed);
                if (RendaVex.UIHandler.ui_gridSnapMenu.activeSelf)
                    RendaVex.UIHandler.ui_gridSnapMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.activeButtonSprite;
                else
                    RendaVex.UIHandler.ui_gridSnapMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.standardButtonSprite;
            }

            RendaVex.UIHandler.pocketUI2.CloseInventory();
        }
    }


    /// <summary>
    /// Same open/toggle pattern as SetBoothMenu, applied to the floor panel and its button.
    /// </summary>
    public void SetFloorMenu(int state)
    {
        if (Input.GetMouseButton(0) == false)
        {
            bool wasClosed = !RendaVex.UIHandler.ui_floorMenu.activeSelf;
            HideAllTools();

            if (state == 1)
            {
                RendaVex.UIHandler.ui_floorMenu.SetActive(true);
                if (RendaVex.UIHandler.ui_floorMenu.activeSelf)
                    RendaVex.UIHandler.ui_floorMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.activeButtonSprite;
                else
                    RendaVex.UIHandler.ui_floorMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.standardButtonSprite;
            }


            if (state == 2)
            {
                RendaVex.UIHandler.ui_floorMenu.SetActive(wasClosed);
                if (RendaVex.UIHandler.ui_floorMenu.activeSelf)
                    RendaVex.UIHandler.ui_floorMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.activeButtonSprite;
                else
                    RendaVex.UIHandler.ui_floorMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.standardButtonSprite;
            }

            RendaVex.UIHandler.pocketUI2.CloseInventory();
        }
    }


    /// <summary>
    /// Same open/toggle pattern as SetBoothMenu for the lights panel, plus a choice of slider set
    /// based on the current camera.
    /// </summary>
    public void SetLightMenu(int state)
    {
        if (Input.GetMouseButton(0) == false)
        {
            bool wasClosed = !RendaVex.UIHandler.ui_lightsMenu.activeSelf;
            HideAllTools();

            if (state == 1)
            {
                RendaVex.UIHandler.ui_lightsMenu.SetActive(true);
                if (RendaVex.UIHandler.ui_lightsMenu.activeSelf)
                    RendaVex.UIHandler.ui_lightsMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.activeButtonSprite;
                else
                    RendaVex.UIHandler.ui_lightsMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.standardButtonSprite;
            }


            if (state == 2)
            {
                RendaVex.UIHandler.ui_lightsMenu.SetActive(wasClosed);
                if (RendaVex.UIHandler.ui_lightsMenu.activeSelf)
                    RendaVex.UIHandler.ui_lightsMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.activeButtonSprite;
                else
                    RendaVex.UIHandler.ui_lightsMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.standardButtonSprite;
            }

            // currentCam equal to 1 shows the top-view sliders, and any other value shows the
            // perspective sliders. This runs even when the lights panel ends up closed.
            if (ControllerHandler.currentCam == 1)
            {
                RendaVex.UIHandler.ui_topViewLightSliders.SetActive(true);
                RendaVex.UIHandler.ui_perspectiveLightSliders.SetActive(false);
            }
            else
            {
                RendaVex.UIHandler.ui_topViewLightSliders.SetActive(false);
                RendaVex.UIHandler.ui_perspectiveLightSliders.SetActive(true);
            }

            RendaVex.UIHandler.pocketUI2.CloseInventory();
        }
    }


    /// <summary>
    /// Same open/toggle pattern as SetBoothMenu, applied to the front side count panel and its
    /// button.
    /// </summary>
    public void SetFrontSideCountMenu(int state)
    {
        if (Input.GetMouseButton(0) == false)
        {
            bool wasClosed = !RendaVex.UIHandler.ui_frontSideCountMenu.activeSelf;
            HideAllTools();

            if (state == 1)
            {
                RendaVex.UIHandler.ui_frontSideCountMenu.SetActive(true);
                if (RendaVex.UIHandler.ui_frontSideCountMenu.activeSelf)
                    RendaVex.UIHandler.ui_frontSideCountMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.activeButtonSprite;
                else
                    RendaVex.UIHandler.ui_frontSideCountMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.standardButtonSprite;
            }


            if (state == 2)
            {
                RendaVex.UIHandler.ui_frontSideCountMenu.SetActive(wasClosed);
                if (RendaVex.UIHandler.ui_frontSideCountMenu.activeSelf)
                    RendaVex.UIHandler.ui_frontSideCountMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.activeButtonSprite;
                else
                    RendaVex.UIHandler.ui_frontSideCountMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.standardButtonSprite;
            }

            RendaVex.UIHandler.pocketUI2.CloseInventory();
        }
    }


    /// <summary>
    /// Same open/toggle pattern as SetBoothMenu for the save panel. It then marks whether the
    /// online save slot already holds data.
    /// </summary>
    public void SetSaveMenu(int state)
    {
        if (Input.GetMouseButton(0) == false)
        {
            bool wasClosed = !RendaVex.UIHandler.ui_saveMenu.activeSelf;
            HideAllTools();

            if (state == 1)
            {
                RendaVex.UIHandler.ui_saveMenu.SetActive(true);
                if (RendaVex.UIHandler.ui_saveMenu.activeSelf)
                    RendaVex.UIHandler.ui_saveMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.activeButtonSprite;
                else
                    RendaVex.UIHandler.ui_saveMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.standardButtonSprite;
            }


            if (state == 2)
            {
                RendaVex.UIHandler.ui_saveMenu.SetActive(wasClosed);
                if (RendaVex.UIHandler.ui_saveMenu.activeSelf)
                    RendaVex.UIHandler.ui_saveMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.activeButtonSprite;
                else
                    RendaVex.UIHandler.ui_saveMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.standardButtonSprite;
            }

            RendaVex.UIHandler.pocketUI2.CloseInventory();
        }

        // This check sits outside the mouse guard, so it runs even when the click itself is
        // ignored. The slot button shows the active sprite when PlayerPrefs holds the key
        // Global.onlineSave1.
        if (PlayerPrefs.HasKey(Global.onlineSave1))
            RendaVex.UIHandler.ui_onlineSave1.GetComponent<UnityEngine.UI.Image>().sprite =
                RendaVex.UIHandler.activeButtonSprite;
        else
            RendaVex.UIHandler.ui_onlineSave1.GetComponent<UnityEngine.UI.Image>().sprite =
                RendaVex.UIHandler.standardButtonSprite;
    }


    /// <summary>
    /// Same open/toggle pattern as SetBoothMenu for the load panel. It then marks which load slots
    /// have stored data.
    /// </summary>
    public void SetLoadMenu(int state)
    {
        if (Input.GetMouseButton(0) == false)
        {
            bool wasClosed = !RendaVex.UIHandler.ui_loadMenu.activeSelf;
            HideAllTools();

            if (state == 1)
            {
                RendaVex.UIHandler.ui_loadMenu.SetActive(true);
                if (RendaVex.UIHandler.ui_loadMenu.activeSelf)
                    RendaVex.UIHandler.ui_loadMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.activeButtonSprite;
                else
                    RendaVex.UIHandler.ui_loadMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.standardButtonSprite;
            }


            if (state == 2)
            {
                RendaVex.UIHandler.ui_loadMenu.SetActive(wasClosed);
                if (RendaVex.UIHandler.ui_loadMenu.activeSelf)
                    RendaVex.UIHandler.ui_loadMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.activeButtonSprite;
                else
                    RendaVex.UIHandler.ui_loadMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.standardButtonSprite;
            }

            RendaVex.UIHandler.pocketUI2.CloseInventory();
        }

        // Each slot button shows the active sprite only when its PlayerPrefs key exists. These
        // checks run outside the mouse guard.
        if (PlayerPrefs.HasKey(Global.quickSave1))
            RendaVex.UIHandler.ui_quickLoad1.GetComponent<UnityEngine.UI.Image>().sprite =
                RendaVex.UIHandler.activeButtonSprite;
        else
            RendaVex.UIHandler.ui_quickLoad1.GetComponent<UnityEngine.UI.Image>().sprite =
                RendaVex.UIHandler.standardButtonSprite;

        if (PlayerPrefs.HasKey(Global.quickSave2))
            RendaVex.UIHandler.ui_quickLoad2.GetComponent<UnityEngine.UI.Image>().sprite =
                RendaVex.UIHandler.activeButtonSprite;
        else
            RendaVex.UIHandler.ui_quickLoad2.GetComponent<UnityEngine.UI.Image>().sprite =
                RendaVex.UIHandler.standardButtonSprite;

        if (PlayerPrefs.HasKey(Global.quickSave3))
            RendaVex.UIHandler.ui_quickLoad3.GetComponent<UnityEngine.UI.Image>().sprite =
                RendaVex.UIHandler.activeButtonSprite;
        else
            RendaVex.UIHandler.ui_quickLoad3.GetComponent<UnityEngine.UI.Image>().sprite =
                RendaVex.UIHandler.standardButtonSprite;

        if (PlayerPrefs.HasKey(Global.onlineSave1))
            RendaVex.UIHandler.ui_onlineLoad1.GetComponent<UnityEngine.UI.Image>().sprite =
                RendaVex.UIHandler.activeButtonSprite;
        else
            RendaVex.UIHandler.ui_onlineLoad1.GetComponent<UnityEngine.UI.Image>().sprite =
                RendaVex.UIHandler.standardButtonSprite;
    }


    /// <summary>
    /// Info bar handler. Opening requires LeftShift and LeftControl to be held, and
    /// Global.isInputFieldActive is set while the panel is open.
    /// </summary>
    public void SetInfobarMenu(int state)
    {
        if (Input.GetMouseButton(0) == false)
        {
            bool wasClosed = !RendaVex.UIHandler.ui_infoMenu.activeSelf;
            HideAllTools();


            if (state == 1)
            {
                // Without both modifier keys, state 1 only hides everything and the info panel
                // stays closed.
                if (Input.GetKey(KeyCode.LeftShift) == true && Input.GetKey(KeyCode.LeftControl) == true)
                {
                    RendaVex.UIHandler.ui_infoMenu.SetActive(true);
                    if (RendaVex.UIHandler.ui_infoMenu.activeSelf)
                        RendaVex.UIHandler.ui_infoMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                            RendaVex.UIHandler.activeButtonSprite;
                    else
                        RendaVex.UIHandler.ui_infoMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                            RendaVex.UIHandler.standardButtonSprite;

                    Global.isInputFieldActive = true;
                }
            }

            // Toggle: an open panel always closes, but a closed panel reopens only with both
            // modifier keys held.
            if (state == 2)
            {
                // wasClosed is false here, so SetActive(false) keeps the panel hidden after
                // HideAllTools and the button gets the standard sprite.
                if (wasClosed == false)
                {
                    RendaVex.UIHandler.ui_infoMenu.SetActive(wasClosed);
                    if (RendaVex.UIHandler.ui_infoMenu.activeSelf)
                        RendaVex.UIHandler.ui_infoMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                            RendaVex.UIHandler.activeButtonSprite;
                    else
                        RendaVex.UIHandler.ui_infoMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                            RendaVex.UIHandler.standardButtonSprite;

                    // Clears the input-field flag only on this close path. Closing the panel
                    // through another handler's Hide leaves the flag unchanged.
                    Global.isInputFieldActive = false;
                }
                else
                {
                    // With wasClosed true, SetActive(wasClosed) reopens the panel and the
                    // input-field flag is set again.
                    if (Input.GetKey(KeyCode.LeftShift) == true && Input.GetKey(KeyCode.LeftControl) == true)
                    {
                        RendaVex.UIHandler.ui_infoMenu.SetActive(wasClosed);
                        if (RendaVex.UIHandler.ui_infoMenu.activeSelf)
                            RendaVex.UIHandler.ui_infoMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                                RendaVex.UIHandler.activeButtonSprite;
                        else
                            RendaVex.UIHandler.ui_infoMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                                RendaVex.UIHandler.standardButtonSprite;

                        Global.isInputFieldActive = true;
                    }
                }
            }

            RendaVex.UIHandler.pocketUI2.CloseInventory();
        }
    }


    /// <summary>
    /// Inventory handler. It takes no wasClosed snapshot and does not call CloseInventory at the
    /// end, unlike the other handlers. state 0 closes, 1 shows and 2 calls SetInventoryState.
    /// </summary>
    public void SetInventarMenu(int state)
    {
        if (Input.GetMouseButton(0) == false)
        {
            // Closes every tool panel first so the inventory is never shown alongside one of them.
            HideAllTools();


            if (state == 0)
            {
                RendaVex.UIHandler.pocketUI2.CloseInventory();
            }

            if (state == 1)
            {
                // Visibility is read from Global.pocketUI2, while ShowInventory is called on
                // RendaVex.UIHandler.pocketUI2.
                if (Global.pocketUI2.inventoryVisible == false)
                {
                    RendaVex.UIHandler.pocketUI2.ShowInventory();
                }
            }

            // The resulting inventory state after this call is decided by SetInventoryState.
            if (state == 2)
            {
                RendaVex.UIHandler.pocketUI2.SetInventoryState();
            }
        }
    }


    public void SetEffectsMenu(int state)
    {
        if (Input.GetMouseButton(0) == false)
        {
            bool wasClosed = !RendaVex.UIHandler.ui_effectsMenu.activeSelf;
            HideAllTools();


            if (state == 1)
            {
                RendaVex.UIHandler.ui_effectsMenu.SetActive(true);
                if (RendaVex.UIHandler.ui_effectsMenu.activeSelf)
                    RendaVex.UIHandler.ui_effectsMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.activeButtonSprite;
                else
                    RendaVex.UIHandler.ui_effectsMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.standardButtonSprite;
            }

            if (state == 2)
            {
                RendaVex.UIHandler.ui_effectsMenu.SetActive(wasClosed);
                if (RendaVex.UIHandler.ui_effectsMenu.activeSelf)
                    RendaVex.UIHandler.ui_effectsMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.activeButtonSprite;
                else
                    RendaVex.UIHandler.ui_effectsMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.standardButtonSprite;
            }

            RendaVex.UIHandler.pocketUI2.CloseInventory();
        }
    }

    /// <summary>
    /// Same open/toggle pattern as SetBoothMenu for the settings panel. It also stores the mouse
    /// sensitivity and refreshes the settings controls.
    /// </summary>
    public void SetSettingsMenu(int state)
    {
        if (Input.GetMouseButton(0) == false)
        {
            bool wasClosed = !RendaVex.UIHandler.ui_settingsMenu.activeSelf;
            HideAllTools();


            if (state == 1)
            {
                RendaVex.UIHandler.ui_settingsMenu.SetActive(true);
                if (RendaVex.UIHandler.ui_settingsMenu.activeSelf)
                    RendaVex.UIHandler.ui_settingsMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.activeButtonSprite;
                else
                    RendaVex.UIHandler.ui_settingsMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.standardButtonSprite;
            }

            // If the panel was open, Hide inside HideAllTools has already stored the sensitivity.
            // This write also runs when the toggle reopens a closed panel.
            if (state == 2)
            {
                try
                {
                    // Any exception from the write is swallowed, so a failed store never stops the
                    // panel from toggling.
                    PlayerPrefs.SetFloat("EfEdMouseSensivity", Global.mouseSensivity);
                }
                catch
                {
                }

                RendaVex.UIHandler.ui_settingsMenu.SetActive(wasClosed);
                if (RendaVex.UIHandler.ui_settingsMenu.activeSelf)
                    RendaVex.UIHandler.ui_settingsMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.activeButtonSprite;
                else
                    RendaVex.UIHandler.ui_settingsMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
                        RendaVex.UIHandler.standardButtonSprite;
            }

            RendaVex.UIHandler.pocketUI2.CloseInventory();
            // Refreshes the settings buttons after the panel state changed, even when the panel
            // ended closed.
            Global.ui_settings.CheckSettingsButtonsStates();

            // Looks the toggle up by a child path under this object, so the hierarchy must contain
            // UI_SettingsMenu/UI_KeyHelperToggle or this line throws. It sets the toggle to match
            // Global.showKeyInfo.
            gameObject.transform.Find("UI_SettingsMenu/UI_KeyHelperToggle").gameObject.GetComponent<UnityEngine.UI.Toggle>().isOn =
                Global.showKeyInfo;
        }
    }


    /// <summary>
    /// Hides every panel and then calls Global.ui_manipulate.CloseAll(true). This is the variant
    /// the menu handlers use.
    /// </summary>
    public void HideAllTools()
    {
        Hide();
        Global.ui_manipulate.CloseAll(true);
    }


    /// <summary>
    /// Hides the panels and button highlights without the CloseAll call made by HideAllTools.
    /// </summary>
    public void HideAllTools2()
    {
        Hide();
    }


    /// <summary>
    /// Shared reset that deactivates all tool panels and sets every tool button sprite to the
    /// standard sprite.
    /// </summary>
    private void Hide()
    {
        // Hides the start hint, so it is cleared on the first panel interaction.
        startTipElement.SetActive(false);

        RendaVex.UIHandler.ui_boothSizeMenu.SetActive(false);
        RendaVex.UIHandler.ui_gridSnapMenu.SetActive(false);
        RendaVex.UIHandler.ui_floorMenu.SetActive(false);
        RendaVex.UIHandler.ui_lightsMenu.SetActive(false);
        RendaVex.UIHandler.ui_frontSideCountMenu.SetActive(false);
        RendaVex.UIHandler.ui_saveMenu.SetActive(false);
        RendaVex.UIHandler.ui_loadMenu.SetActive(false);
        RendaVex.UIHandler.ui_infoMenu.SetActive(false);
        RendaVex.UIHandler.ui_effectsMenu.SetActive(false);


        // Leaving the settings panel stores the mouse sensitivity first, with any exception
        // swallowed, so the value is written whichever way the panel closes.
        if (RendaVex.UIHandler.ui_settingsMenu.activeSelf)
        {
            try
            {
                PlayerPrefs.SetFloat("EfEdMouseSensivity", Global.mouseSensivity);
            }
            catch
            {
            }

            RendaVex.UIHandler.ui_settingsMenu.SetActive(false);
        }


        RendaVex.UIHandler.ui_Help.SetActive(false);


        // If the load menu was showing its presets or local list sub-view, the sub-view is closed
        // and the button holder is restored, so the load menu reopens on its buttons.
        if (RendaVex.UIHandler.ui_loadMenuPresets.activeSelf)
        {
            RendaVex.UIHandler.ui_loadMenuPresets.SetActive(false);
            RendaVex.UIHandler.ui_loadMenuButtonHolder.SetActive(true);
        }


        if (RendaVex.UIHandler.ui_loadListLocal.activeSelf)
        {
            RendaVex.UIHandler.ui_loadListLocal.SetActive(false);
            RendaVex.UIHandler.ui_loadMenuButtonHolder.SetActive(true);
        }


        // Resets all ten tool buttons, including the settings button, so only the handler that
        // reopens a panel sets an active sprite.
        RendaVex.UIHandler.ui_boothSizeMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
            RendaVex.UIHandler.standardButtonSprite;
        RendaVex.UIHandler.ui_gridSnapMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
            RendaVex.UIHandler.standardButtonSprite;
        RendaVex.UIHandler.ui_floorMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
            RendaVex.UIHandler.standardButtonSprite;
        RendaVex.UIHandler.ui_lightsMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
            RendaVex.UIHandler.standardButtonSprite;
        RendaVex.UIHandler.ui_frontSideCountMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
            RendaVex.UIHandler.standardButtonSprite;
        RendaVex.UIHandler.ui_saveMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
            RendaVex.UIHandler.standardButtonSprite;
        RendaVex.UIHandler.ui_loadMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
            RendaVex.UIHandler.standardButtonSprite;
        RendaVex.UIHandler.ui_infoMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
            RendaVex.UIHandler.standardButtonSprite;
        RendaVex.UIHandler.ui_effectsMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
            RendaVex.UIHandler.standardButtonSprite;
        RendaVex.UIHandler.ui_settingsMenuButton.GetComponent<UnityEngine.UI.Image>().sprite =
            RendaVex.UIHandler.standardButtonSprite;
    }
}
