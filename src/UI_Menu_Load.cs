using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using PygmyMonkey.FileBrowser;

//On UI/UI_Tools/UI_LoadMenu.
//Children used (from RendaVex.UIHandler):
//  child 1 = ui_loadMenuPresets (tiles made by UIHandler.Start, they call LoadPreset)
//  child 2 = ui_loadMenuButtonHolder = ui_loadless, its child 5 = ui_onlineLoad1
//  child 3 = ui_loadListLocal: rows go to its ScrollRect.content
//  child 4 = ui_loadmore, its children 0-2 = ui_quickLoad1-3
//  child 8 = ui_loadMenuStandART, child 9/child 0 = ui_standArtTipText
//Local saves are the *.efed/*.txt files in <working directory>/Saves, as SaveAndLoad.GetAllLocalSaves and GetFileContentAsString read them.
public class UI_Menu_Load : MonoBehaviour
{
    private List<GameObject> localSaveRows = new List<GameObject>();
    private float localSaveRowHeight = 40;


    public void LoadPreset(int i)
    {
        Global.saveAndLoad.LoadFile(Global.saveAndLoad.presetContent[i], true, false, "");
    }


    //load a save file chosen in the open dialog
    public void LoadFromFile()
    {
        string startPath = Global.lastLoadedSaveLocation;
        if (startPath == "")
            startPath = Path.Combine(Directory.GetCurrentDirectory(), "Saves");

        FileBrowser.OpenFilePanel("Load", startPath, new string[] { Global.saveExtension, "txt" }, null, (bool canceled, string filePath) =>
        {
            if (canceled)
            {
                Global.ui_menu_tools.UpdateConsole("Open File Canceled");
                return;
            }

            Global.ui_menu_tools.UpdateConsole("Open File: " + filePath);
            Global.lastLoadedSaveLocation = Path.GetDirectoryName(filePath);
            PlayerPrefs.SetString("EfEdLastLoadedSaveLocation", Global.lastLoadedSaveLocation);
            SaveAndLoad.lastDownloadName = Path.GetFileNameWithoutExtension(filePath);
            Global.isLocalDialog = true;
            Global.saveAndLoad.SavedFileSelected(filePath);
        });
    }


    //list the saves of the Saves folder
    public void ShowLocalSaves()
    {
        foreach (GameObject row in localSaveRows)
            Destroy(row);
        localSaveRows.Clear();

        Global.saveAndLoad.GetAllLocalSaves();

        Transform listContent = RendaVex.UIHandler.ui_loadListLocal.GetComponentInChildren<ScrollRect>(true).content;
        foreach (string saveName in Global.saveAndLoad.textSaves)
        {
            string fileName = saveName;
            GameObject row = Instantiate(RendaVex.UIHandler.ui_saveListElement, listContent);
            row.transform.GetChild(0).gameObject.GetComponent<Text>().text = fileName;
            row.GetComponent<Button>().onClick.AddListener(() => { LoadLocalSave(fileName); });
            localSaveRows.Add(row);
        }

        RectTransform contentRect = listContent.gameObject.GetComponent<RectTransform>();
        contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, localSaveRows.Count * localSaveRowHeight);

        RendaVex.UIHandler.ui_loadMenuButtonHolder.SetActive(false);
        RendaVex.UIHandler.ui_loadListLocal.SetActive(true);
    }


    private void LoadLocalSave(string fileName)
    {
        SaveAndLoad.lastDownloadName = fileName;
        Global.saveAndLoad.GetFileContentAsString(fileName);
    }


    //slot = 1, 2 or 3
    public void QuickLoad(int slot)
    {
        string key = UI_Menu_Save.QuickSaveKey(slot);

        if (key != null && PlayerPrefs.HasKey(key) && PlayerPrefs.GetString(key) != "")
        {
            Global.saveAndLoad.LoadFile(PlayerPrefs.GetString(key), false, false, "");
        }
        else
        {
            Global.ui_messages.ShowMessage(RendaVex.UIHandler.ui_message_saveNotFound);
        }
    }


    public void LoadOnlineSlot()
    {
        if (PlayerPrefs.HasKey(Global.onlineSave1) && PlayerPrefs.GetString(Global.onlineSave1) != "")
        {
            Global.saveAndLoad.GetComponent<LoadOnline>().LoadSaveCodeFromPrefs(PlayerPrefs.GetString(Global.onlineSave1));
        }
        else
        {
            Global.ui_messages.ShowMessage(RendaVex.UIHandler.ui_message_saveNotFound);
        }
    }


    public void LoadStandArt(int i)
    {
        Global.saveAndLoad.LoadFile(Global.saveAndLoad.standArtContent[i], true, false, "");
    }


    //pointer enter on a stand-art tile: its file name as tip
    public void ShowStandArtTip(int i)
    {
        List<TextAsset> standArtFiles = Global.worldObj.GetComponent<Global>().standArtFiles;
        if (i >= 0 && i < standArtFiles.Count)
            RendaVex.UIHandler.ui_standArtTipText.text = standArtFiles[i].name;
    }


    //pointer exit on a stand-art tile
    public void HideStandArtTip()
    {
        RendaVex.UIHandler.ui_standArtTipText.text = "";
    }


    public void ShowStandArt(bool show)
    {
        RendaVex.UIHandler.ui_loadMenuStandART.SetActive(show);
        if (!show)
            HideStandArtTip();
    }


    public void ShowPresets()
    {
        RendaVex.UIHandler.ui_loadMenuButtonHolder.SetActive(false);
        RendaVex.UIHandler.ui_loadMenuPresets.SetActive(true);
    }


    public void ShowMore()
    {
        RendaVex.UIHandler.ui_loadless.SetActive(false);
        RendaVex.UIHandler.ui_loadmore.SetActive(true);
    }


    //back to the buttons (ui_loadless = ui_loadMenuButtonHolder) from the more panel, the presets or the local list
    public void ShowLess()
    {
        RendaVex.UIHandler.ui_loadmore.SetActive(false);
        RendaVex.UIHandler.ui_loadMenuPresets.SetActive(false);
        RendaVex.UIHandler.ui_loadListLocal.SetActive(false);
        RendaVex.UIHandler.ui_loadless.SetActive(true);
    }
}
