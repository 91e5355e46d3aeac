/*
 * Uploads the current save data to an online save folder named by a generated code, then stores
 * the code in a save slot and offers it as an HTML redirect file. StartSaving starts the chain:
 * the folder code is built from two random characters and the Base64 form of the current time, and
 * an MD5 hex digest of the code plus a fixed suffix is sent with the form. When the upload
 * succeeds, the code goes to PlayerPrefs under the slot key and the save menu buttons are
 * refreshed. ResizeTexture is a separate static helper that scales a texture by nearest, bilinear
 * or average filtering.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

using sharpPDF;
using sharpPDF.Enumerators;

using System.Security.Cryptography;

public class SaveOnline : MonoBehaviour
{
    public bool saveOnline = false;

    private string currentSaveFolderName = "";
    private string uploadURL = "uploadgrab.php";
    public static string onlineSaveName = "";
    /// <summary>
    /// The save code is appended after "/?"; on WebGL the start menu reads the text after the "?"
    /// as the code to load.
    /// </summary>
    public static string saveInfoText = "Use this link to reload your work: " + Global.onlineSaveRootFolder + "/?"; //Root link for the save.
    private string saveName = "EfSave"; //save-name for the save-code file.
    static public string saveScriptCode1 = "<script>window.location.href = \"";
    static public string saveScriptCode2 = "\";</script>";

    /// <summary>
    /// Pool for the two random characters used to build the folder code.
    /// </summary>
    string chars = "1234567890ABCDEFGHIJKLMNOPQRSTUVWXYZ";

    private UI_Menu_Save ui_menu_save;

    public GameObject pleaseWaitForImages;
    public Text waitForImagesText;

    void Awake()
    {
        onlineSaveName = saveName + "." + Global.saveExtension; //Save-code-file with link and save-code.
    }

    void Start()
    {
        ui_menu_save = RendaVex.UIHandler.ui_saveMenu.GetComponent<UI_Menu_Save>();
    }

    public void StartSaving(string onlineSaveSlot)
    {
        StartCoroutine(StartSavingOnline(onlineSaveSlot));
    }

    IEnumerator StartSavingOnline(string onlineSaveSlot)
    {
        string timeProgramStarted = DateTime.Now.ToString();
        char[] delimiterChars = { ' ', ':', '.',',',';','-' };
        // Separators are removed so that mainly the digits of the local time remain; the exact
        // text depends on the culture's date format.
        string[] wordsTimeProgramStarted = timeProgramStarted.Split(delimiterChars,StringSplitOptions.RemoveEmptyEntries);
        timeProgramStarted = string.Join("",wordsTimeProgramStarted);

        System.Random rndSaveIntro = new System.Random();
        String randomsTwoLetters = Get2RandomCharacter(chars, rndSaveIntro);

        // The first random character starts the code. Base64 padding "=" is then replaced by the
        // second random character in lower case. Example: a 14-character time string gives 20
        // Base64 characters ending in one "=", which becomes that letter.
        currentSaveFolderName = (randomsTwoLetters[0]) + GetB64String(timeProgramStarted);
        currentSaveFolderName = currentSaveFolderName.Replace("=", (randomsTwoLetters[1]).ToString().ToLower());
        Debug.Log(currentSaveFolderName);

        string base64string = Global.saveAndLoad.GetSaveString();

        // A null save string means there is nothing to save, so only a message is shown and no
        // upload starts.
        if (base64string != null)
        {  
            string md5sum = GetHash(currentSaveFolderName+"_SALT_PLACEHOLDER");

            //Call web-upload; the save slot gets the code once the upload is done
            StartCoroutine(UploadSave(base64string, md5sum, onlineSaveSlot));
        }
        else
            Global.ui_messages.ShowMessage(RendaVex.UIHandler.ui_message_nothingToSave, false);

        // The upload runs as its own coroutine, so this one finishes before the upload completes.
        yield return "done";
    }

    private string GetHash(string usedString)
    {
        MD5 md5 = MD5.Create();
        byte[] md5Bytes = System.Text.Encoding.UTF8.GetBytes(usedString);
        // The 16-byte MD5 digest becomes a 32-character lowercase hex string.
        byte[] hash = md5.ComputeHash(md5Bytes);
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            builder.Append(hash[i].ToString("x2"));// For lower-case
        }
        return builder.ToString();
    }

    public static string GetB64String(string plainText)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
    }

    /// <summary>
    /// The two picks are independent, so both characters may be the same.
    /// </summary>
    public static string Get2RandomCharacter(string text, System.Random rng)
    {
        int randomPos1 = rng.Next(text.Length);
        int randomPos2 = rng.Next(text.Length);
        return (text[randomPos1]+""+text[randomPos2]);
    }

    IEnumerator UploadSave(string data, string md5, string onlineSaveSlot)
    {
        string saveCode = currentSaveFolderName; //a later save may change the field while this one uploads
        WWWForm form = new WWWForm();
        form.AddField("action", "save efed");
        form.AddField("sec", md5);
        form.AddField("folder", saveCode);
        form.AddField("data", data);
        form.AddField("filename", saveName + ".efed");

        UnityWebRequest uwr = UnityWebRequest.Post(Global.onlineSaveRootFolder+"/" + uploadURL, form);
        uwr.chunkedTransfer = false;
        yield return uwr.SendWebRequest();
        if (uwr.isNetworkError || uwr.isHttpError)
        {
            Debug.Log("Error While Sending: " + uwr.error);
            Global.ui_menu_tools.UpdateConsole("Error While Sending: " + uwr.error);
        }
        else
        {
            Global.ui_menu_tools.UpdateConsole("Save CODE: " + saveCode);

            // An empty slot name uploads without storing the code in PlayerPrefs or refreshing the
            // menu.
            if (onlineSaveSlot != "")
            {
                PlayerPrefs.SetString(onlineSaveSlot, saveCode); //Set Save-code.
                ui_menu_save.UpdateButtons();
            }

            Global.saveAndLoad.SetOverwriteButtonState(false);

            Global.ui_messages.ShowMessage(RendaVex.UIHandler.ui_message_saveDone, false);

            if (uwr.isDone)
            {
                string scriptURL = saveScriptCode1 + Global.onlineSaveRootFolder+"/?" + saveCode + saveScriptCode2;
                Global.ui_menu_tools.UpdateConsole("HTML content: " + scriptURL);

                yield return new WaitForEndOfFrame();
                
                // The callback writes a small HTML page whose script sends the browser to the save
                // link; a cancelled dialog writes nothing.
                PygmyMonkey.FileBrowser.FileBrowser.SaveFilePanel("Save Online-Save-Info", "Save Online...", Global.lastSavedTextLocation, "Online-Save-Code.html", new string[]{"html"}, null, (canceled, filePath) =>
                    {
                        if (canceled) return;
                        File.WriteAllText(filePath, saveScriptCode1+Global.onlineSaveRootFolder+"/?"+saveCode+saveScriptCode2);
                    }
                );
            }
        }
        uwr.Dispose();
    }

    //Convert texture with the given filter...
    public enum ImageFilterMode : int
    {
        Nearest = 0,
        Biliner = 1, // linear interpolation
        Average = 2, // average color in radius
    }
    /// <summary>
    /// Returns a new ARGB32 texture without mipmaps, sized to the source times pScale, rounded.
    /// Unity requires the source to be readable for GetPixels.
    /// </summary>
    public static Texture2D ResizeTexture(Texture2D pSource, ImageFilterMode pFilterMode, float pScale)
    {
        //*** Variables
        int i;

        //*** Get All the source pixels
        Color[] aSourceColor = pSource.GetPixels(0);
        Vector2 vSourceSize = new Vector2(pSource.width, pSource.height);

        //*** Calculate New Size
        float xWidth = Mathf.RoundToInt((float)pSource.width * pScale);
        float xHeight = Mathf.RoundToInt((float)pSource.height * pScale);

        //*** Make New
        Texture2D oNewTex = new Texture2D((int)xWidth, (int)xHeight, TextureFormat.ARGB32, false);

        //*** Make destination array
        int xLength = (int)xWidth * (int)xHeight;
        Color[] aColor = new Color[xLength];

        // Size of one destination pixel in source pixels, e.g. 2 by 2 when a 100x50 texture is
        // scaled by 0.5 to 50x25.
        Vector2 vPixelSize = new Vector2(vSourceSize.x / xWidth, vSourceSize.y / xHeight);

        //*** Loop through destination pixels and process
        Vector2 vCenter = new Vector2();
        // Destination pixels are walked row by row. In the 50x25 example, i = 51 gives x 1 and y
        // 1, whose source point is (2, 2).
        for (i = 0; i < xLength; i++)
        {
            //*** Figure out x&y
            float xX = (float)i % xWidth;
            float xY = Mathf.Floor((float)i / xWidth);

            //*** Calculate Center
            vCenter.x = (xX / xWidth) * vSourceSize.x;
            vCenter.y = (xY / xHeight) * vSourceSize.y;

            //*** Do Based on mode
            //*** Nearest neighbour (testing)
            if (pFilterMode == ImageFilterMode.Nearest)
            {

                //*** Nearest neighbour (testing)
                vCenter.x = Mathf.Min(Mathf.Round(vCenter.x), vSourceSize.x - 1);
                // Rounding can reach the source width or height, so the coordinate is clamped to
                // the last pixel. The point (2, 2) then reads source index 2*100+2 = 202.
                vCenter.y = Mathf.Min(Mathf.Round(vCenter.y), vSourceSize.y - 1);

                //*** Calculate source index
                int xSourceIndex = (int)((vCenter.y * vSourceSize.x) + vCenter.x);

                //*** Copy Pixel
                aColor[i] = aSourceColor[xSourceIndex];
            }

            //*** Bilinear
            else if (pFilterMode == ImageFilterMode.Biliner)
            {

                //*** Get Ratios
                float xRatioX = vCenter.x - Mathf.Floor(vCenter.x);
                // The fractional parts weight the four neighbours; an integer source point gives
                // ratios of 0 and copies the top-left pixel.
                float xRatioY = vCenter.y - Mathf.Floor(vCenter.y);

                //*** Get Pixel index's
                int xIndexTL = (int)((Mathf.Floor(vCenter.y) * vSourceSize.x) + Mathf.Floor(vCenter.x));
                int xIndexTR = (int)((Mathf.Floor(vCenter.y) * vSourceSize.x) + Mathf.Min(Mathf.Ceil(vCenter.x), vSourceSize.x - 1));
                int xIndexBL = (int)((Mathf.Min(Mathf.Ceil(vCenter.y), vSourceSize.y - 1) * vSourceSize.x) + Mathf.Floor(vCenter.x));
                // Ceil is clamped at the last row or column, so edge pixels blend with themselves
                // instead of reading past the array.
                int xIndexBR = (int)((Mathf.Min(Mathf.Ceil(vCenter.y), vSourceSize.y - 1) * vSourceSize.x) + Mathf.Min(Mathf.Ceil(vCenter.x), vSourceSize.x - 1));

                //*** Calculate Color
                aColor[i] = Color.Lerp(
                    Color.Lerp(aSourceColor[xIndexTL], aSourceColor[xIndexTR], xRatioX),
                    Color.Lerp(aSourceColor[xIndexBL], aSourceColor[xIndexBR], xRatioX),
                    xRatioY
                );
            }

            //*** Average
            else if (pFilterMode == ImageFilterMode.Average)
            {

                //*** Calculate grid around point
                int xXFrom = (int)Mathf.Max(Mathf.Floor(vCenter.x - (vPixelSize.x * 0.5f)), 0);
                int xXTo = (int)Mathf.Min(Mathf.Ceil(vCenter.x + (vPixelSize.x * 0.5f)), vSourceSize.x);
                int xYFrom = (int)Mathf.Max(Mathf.Floor(vCenter.y - (vPixelSize.y * 0.5f)), 0);
                // For point (2, 2) with a pixel size of 2, the window covers x and y from 1 up to,
                // not including, 3: four source pixels.
                int xYTo = (int)Mathf.Min(Mathf.Ceil(vCenter.y + (vPixelSize.y * 0.5f)), vSourceSize.y);

                //*** Average color
                Color oColorTemp = new Color();
                float xGridCount = 0;
                for (int iy = xYFrom; iy < xYTo; iy++)
                {
                    for (int ix = xXFrom; ix < xXTo; ix++)
                    {

                        //*** Get color
                        oColorTemp += aSourceColor[(int)(((float)iy * vSourceSize.x) + ix)];

                        //*** Sum
                        xGridCount++;
                    }
                }

                //*** Average Color
                aColor[i] = oColorTemp / (float)xGridCount;
            }
        }

        //*** Set Pixels
        oNewTex.SetPixels(aColor);
        oNewTex.Apply();
        return oNewTex;
    }    
}
