/*
 * Loads a saved scene from a web server using a save code. The code can come from
 * GetResources.loadingCode at Start, from a local HTML link file, or be passed in directly, as the
 * OnlineSaveList buttons do. Each path builds the folder Global.onlineSaveRootFolder + "/Saves/" +
 * code + "/" and appends SaveOnline.onlineSaveName. LoadFromServer then downloads that text and
 * hands it, with the folder path, to Global.saveAndLoad.LoadFile. The link-file path first
 * downloads the HTML through Global.UWR_GET_URL and cuts the code out of the first quoted string
 * in it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using System.Runtime.InteropServices;
using System.IO;
using PygmyMonkey.FileBrowser;

public class LoadOnline : MonoBehaviour
{


    /// <summary>
    /// Bound through DllImport("__Internal"), so it resolves to a function in the WebGL build's
    /// JavaScript plugin rather than to managed code.
    /// </summary>
    [DllImport("__Internal")]
    public static extern void SaveCodeUploader();



    public bool loadOnline;




    void Start()
    {

        // An empty loadingCode means no save was requested at launch, so Start loads nothing.
        if (GetResources.loadingCode != "")
        {
           
            string dirPath = Global.onlineSaveRootFolder + "/Saves/" + GetResources.loadingCode + "/";
            StartCoroutine(LoadFromServer(dirPath, SaveOnline.onlineSaveName));
            
            
        }
        
        return;
    }


    public void LoadLinkFile()
    {
        string[] filters = new string[] { "html"};
        // The callback runs when the panel closes; on cancel nothing is stored and nothing is
        // loaded.
        FileBrowser.OpenFilePanel("Load a HTML link file", Global.lastLoadedHTMLfileLocation, filters, null, (canceled, filePath) =>
        {
            if (!canceled)
            {
                string directory = Path.GetDirectoryName(filePath);

                // The chosen folder is kept in PlayerPrefs and in Global so the next panel opens
                // there again.
                PlayerPrefs.SetString("lastLoadedHTMLfileLocation", directory);
                Global.lastLoadedHTMLfileLocation = directory;



                SaveCodeSelected(filePath);
            }
        });
        
    }



    public void SaveCodeSelected(string url)
    {


        url = Global.CheckUrlForWebRequest(url);
        StartCoroutine(LoadSaveCode(url));
        
    }



    IEnumerator LoadSaveCode(string code)
    {
        
        Global.ui_menu_tools.HideAllTools();

        string HTMLcontent = "";


        // Yielding on the started coroutine waits until the download finishes; HTMLcontent changes
        // only if the callback is invoked.
        yield return StartCoroutine(Global.UWR_GET_URL(code, value =>
        {
            HTMLcontent = value;
        }));







        // Empty content ends the coroutine without any console message.
        if (HTMLcontent != "")
        {
            string HTMLstring = "";


            try
            {
                // Example: for a file holding href="<root>/x.html?abc123", splitting on '"' makes
                // qarr[1] the URL, and the text after its first '?' (up to any second '?') is the
                // code "abc123".
                if (HTMLcontent.Contains(Global.onlineSaveRootFolder + "/"))
                {
                    string[] qarr = HTMLcontent.Split('"');

                    if (qarr.Length > 1)
                    {
                        if (qarr[1].Contains("?"))
                        {
                            HTMLstring = qarr[1].Split('?')[1];
                            Global.ui_menu_tools.UpdateConsole("Save CODE: " + HTMLstring);
                        }
                        else
                        {
                            Global.ui_menu_tools.UpdateConsole("Invalid file(?)...: " + code);
                        }

                    }
                    else
                    {
                        Global.ui_menu_tools.UpdateConsole("Invalid file(\")...: " + code);
                    }
                }
                else
                {
                    Global.ui_menu_tools.UpdateConsole("Invalid file(check link url)...: " + code);
                }

               
            }
            catch
            {
                Global.ui_menu_tools.UpdateConsole("Error split text: " + code);
            }




            


            if (HTMLstring == "") yield break; //no save code in the file: nothing to load

            string efedFile = "";
            string dirPath = "";
            try
            {
                dirPath = Global.onlineSaveRootFolder + "/Saves/" + HTMLstring + "/";
                efedFile = SaveOnline.onlineSaveName;
            }
            catch {
                Global.ui_menu_tools.UpdateConsole("Error creating path: " + HTMLstring);
            }
            

            // The try only covers starting the coroutine; exceptions thrown after its first yield
            // are not caught here.
            try
            {
                StartCoroutine(LoadFromServer(dirPath, efedFile));
            }

            catch
            {
                Global.ui_menu_tools.UpdateConsole("Load from server failed: " + HTMLstring);
            }


                    
           
        }

    }

    /// <summary>
    /// Unlike LoadSaveCode, this takes the folder name directly and skips reading an HTML file.
    /// </summary>
    public void LoadSaveCodeFromPrefs(string code)
    {


        string dirPath = Global.onlineSaveRootFolder + "/Saves/" + code + "/";
        string efedFile = SaveOnline.onlineSaveName;                        
        Global.ui_menu_tools.HideAllTools();
        StartCoroutine(LoadFromServer(dirPath, efedFile));

    }

    IEnumerator LoadFromServer(string path, string efedFile)
    {

        string fullPath = path + efedFile;

        Debug.Log("Load: " + fullPath);

        string EFEDContent = "";


        // Waits for the download to finish; if the callback never runs, EFEDContent stays empty
        // and the else branch logs.
        yield return StartCoroutine(Global.UWR_GET_URL(fullPath, value =>
        {
            EFEDContent = value;
        }));






        if (EFEDContent != "")
        {
            Global.saveAndLoad.LoadFile(EFEDContent, false, true, path);
        }
        else
        {
            Debug.Log("File is empty.... you tried to load a bad file.");
        }
    }



}
