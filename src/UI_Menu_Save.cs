/*
 * Runs the save menu: saving to a chosen file, overwriting the last file, three quick-save slots
 * and one online slot kept under PlayerPrefs keys, and part-list downloads. File saving writes
 * nothing here; it sets the file name and raises savingConfirmed on the shared save object. Slot
 * buttons show the active sprite when their key exists. They are refreshed at Start, after a quick
 * save and whenever the more panel opens.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using PygmyMonkey.FileBrowser;

//On UI/UI_Tools/UI_SaveMenu.
//Children used (from RendaVex.UIHandler):
//  child 1 = ui_saveButtonHolder = ui_saveless, its child 9 = ui_onlineSave1
//  child 3 = ui_savemore
//Quick-save slot buttons:
//  ui_savemore child 0 = quick save 1, child 1 = quick save 2, child 2 = quick save 3
public class UI_Menu_Save : MonoBehaviour
{
    void Start()
    {
        UpdateButtons();
    }


    public void UpdateButtons()
    {
        SetSlotButton(RendaVex.UIHandler.ui_onlineSave1, Global.onlineSave1);

        for (int i = 0; i < 3; i++)
        {
            // Children 0 to 2 of the more panel stand for slots 1 to 3.
            SetSlotButton(RendaVex.UIHandler.ui_savemore.transform.GetChild(i).gameObject, QuickSaveKey(i + 1));
        }
    }


    private void SetSlotButton(GameObject button, string key)
    {
        Image image = button.GetComponent<Image>();
        // Only whether the key exists matters here, not what it holds.
        if (PlayerPrefs.HasKey(key))
            image.sprite = RendaVex.UIHandler.activeButtonSprite;
        else
            image.sprite = RendaVex.UIHandler.standardButtonSprite;
    }


    //save the scene to a file chosen in the save dialog
    public void SaveLocal()
    {
        string startPath = Global.lastLoadedSaveLocation;
        // The dialog opens in the last folder used, or in Saves under the working directory when
        // no folder is remembered.
        if (startPath == "")
            startPath = Path.Combine(Directory.GetCurrentDirectory(), "Saves");

        FileBrowser.SaveFilePanel("Save", "Save your stand...", startPath, SaveAndLoad.lastDownloadName, new string[] { Global.saveExtension }, null, (bool canceled, string filePath) =>
        {
            if (canceled)
            {
                Global.ui_menu_tools.UpdateConsole("Save File Canceled");
                return;
            }

            Global.ui_menu_tools.UpdateConsole("Save File: " + filePath);
            Global.lastLoadedSaveLocation = Path.GetDirectoryName(filePath);
            // The folder is kept in PlayerPrefs under the same key the load menu writes, so it
            // carries over to the next session.
            PlayerPrefs.SetString("EfEdLastLoadedSaveLocation", Global.lastLoadedSaveLocation);

            // Only the file name without extension is kept; the folder was stored separately
            // above.
            SaveAndLoad.downloadName = Path.GetFileNameWithoutExtension(filePath);
            SaveAndLoad.lastDownloadName = SaveAndLoad.downloadName;
            Global.saveAndLoad.savingConfirmed = true;
        });
    }


    //save again to the last saved or loaded file (SaveAndLoad.overwriteButton)
    public void Overwrite()
    {
        // Folder and extension are both stripped, so "Saves/stand.efed" becomes "stand".
        SaveAndLoad.downloadName = Path.GetFileNameWithoutExtension(SaveAndLoad.lastDownloadName);
        Global.saveAndLoad.savingConfirmed = true;
    }


    //slot = 1, 2 or 3
    public void QuickSave(int slot)
    {
        string key = QuickSaveKey(slot);
        string saveString = Global.saveAndLoad.GetSaveString();
        // A null save string means there is nothing to save; the slot then keeps its old content.
        if (saveString == null)
        {
            Global.ui_messages.ShowMessage(RendaVex.UIHandler.ui_message_nothingToSave);
            return;
        }

        // The whole save string goes into PlayerPrefs and replaces any earlier save in that slot.
        PlayerPrefs.SetString(key, saveString);
        UpdateButtons();
        Global.ui_messages.ShowMessage(RendaVex.UIHandler.ui_message_saveDone);
    }


    //the PlayerPrefs key of quick-save slot 1, 2 or 3 (UI_Menu_Load's quick load reads the same)
    public static string QuickSaveKey(int slot)
    {
        if (slot == 1)
            return Global.quickSave1;
        if (slot == 2)
            return Global.quickSave2;
        if (slot == 3)
            return Global.quickSave3;
        // Any slot number other than 1, 2 or 3 gives null.
        return null;
    }


    public void SaveOnlineSlot()
    {
        Global.saveAndLoad.GetComponent<SaveOnline>().StartSaving(Global.onlineSave1);
    }


    public void DownloadPartListText()
    {
        // This only raises the static flag on CreateList; nothing is written here.
        CreateList.downloadFormattedText = true;
    }


    public void DownloadPartListCsv()
    {
        CreateList.downloadFormattedCsv = true;
    }


    public void ShowMore()
    {
        RendaVex.UIHandler.ui_saveless.SetActive(false);
        RendaVex.UIHandler.ui_savemore.SetActive(true);
        // Refreshing on open makes the slot sprites match PlayerPrefs at that moment.
        UpdateButtons();
    }


    public void ShowLess()
    {
        RendaVex.UIHandler.ui_savemore.SetActive(false);
        RendaVex.UIHandler.ui_saveless.SetActive(true);
    }
}
