/*
 * Builds a parts list from every object tagged "Prefab" and saves it through a file dialog, either
 * as tab-separated text or as semicolon-separated CSV. Other code requests an export by setting
 * one of the static flags, and Update acts on it in the next frame. save sorts the objects by name
 * and folds neighbouring objects that share a Manipulate systemTitle into one counted line. It
 * then joins the lines with CRLF and writes them to the path the user picks.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using PygmyMonkey.FileBrowser;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CreateList : MonoBehaviour
{

    string saveString = "";
    string trennzeichen = "\t";
    string newline = "\r\n";
    string formatierung = "text";
    string fileName = "ObjectList.txt";
    public static bool downloadFormattedCsv = false;
    public static bool downloadFormattedText = false;

    [DllImport("__Internal")]
    private static extern void TextDownloader(string str, string fn);

    void Update()
    {
        if (downloadFormattedCsv == true) //Input from Cs-File
        {
            // The flag is cleared before save runs, so one request gives one export even though
            // Update polls every frame.
            downloadFormattedCsv = false; //input is reseted
            formatierung = "csv";
            save();
        }
        if (downloadFormattedText == true) //Input from Cs-File
        {
            downloadFormattedText = false; //input is reseted
            formatierung = "text";
            save();
        }
    }

    void save()
    {
        // Grouping below only merges neighbours, so objects with equal systemTitle values are
        // counted together only when the name sort places them next to each other.
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Prefab").OrderBy(go => go.name).ToArray();
        List<string> list = new List<string>();
        string[] attribute_systemName = new string[gameObjects.Length];
        string[] attribute_systemTitle = new string[gameObjects.Length];
        string[] attribute_systemSize = new string[gameObjects.Length];
        int count = 0;

        // These hold the system, title and size of the run being counted. A run's line is written
        // only when a different title appears or the list ends.
        string lastId = "";
        string lastName = "";
        string lastAttribute_systemSize = "";

        // Text uses a tab and appends "x" to the count, while CSV uses a semicolon and a bare
        // number, for example "2x\tA\tS" versus "2;A;S".
        if (formatierung == "text")
            trennzeichen = "\t";
        if (formatierung == "csv")
            trennzeichen = ";";


        for (int i = 0; i < gameObjects.Length; i++)
        {
            // The same title as the previous object extends the current run. Its line is written
            // here only when this is the last object, using this object's own values.
            if (gameObjects[i].gameObject.GetComponent<Manipulate>().systemTitle.ToString() == lastName)
            {
                count = count + 1;
                if (gameObjects.Length - 1 <= i)
                {
                    attribute_systemName[i] = (gameObjects[i].gameObject.GetComponent<Manipulate>().system).ToString();
                    attribute_systemTitle[i] = (gameObjects[i].gameObject.GetComponent<Manipulate>().systemTitle).ToString();
                    attribute_systemSize[i] = (gameObjects[i].gameObject.GetComponent<Manipulate>().systemSize).ToString();
                    if (formatierung == "text")
                        list.Add(count.ToString() + "x" + trennzeichen + attribute_systemName[i] + trennzeichen + attribute_systemSize[i]);
                    if (formatierung == "csv")
                        list.Add(count.ToString() + trennzeichen + attribute_systemName[i] + trennzeichen + attribute_systemSize[i]);
                }
            }
            else
            {
                // Worked case with titles A, A, B: at i=0 run A starts with count 1, and at i=1
                // the count becomes 2. At i=2 B differs and is last, so "2x" for A is written,
                // then B is written directly as "1x" because no later iteration will flush it.
                if (gameObjects.Length - 1 == i)
                {
                    if (i != 0)
                    {
                        if (formatierung == "text")
                            list.Add(count.ToString() + "x" + trennzeichen + lastId + trennzeichen + lastAttribute_systemSize);
                        if (formatierung == "csv")
                            list.Add(count.ToString() + trennzeichen + lastId + trennzeichen + lastAttribute_systemSize);
                    }
                    attribute_systemName[i] = (gameObjects[i].gameObject.GetComponent<Manipulate>().system).ToString();
                    attribute_systemTitle[i] = (gameObjects[i].gameObject.GetComponent<Manipulate>().systemTitle).ToString();
                    attribute_systemSize[i] = (gameObjects[i].gameObject.GetComponent<Manipulate>().systemSize).ToString();

                    if (formatierung == "text")
                        list.Add("1" + "x" + trennzeichen + attribute_systemName[i] + trennzeichen + attribute_systemSize[i]);
                    if (formatierung == "csv")
                        list.Add("1" + trennzeichen + attribute_systemName[i] + trennzeichen + attribute_systemSize[i]);
                }
                else if (i != 0)
                {
                    // A new title closes the previous run, so its stored count and values are
                    // written before they are overwritten below.
                    if (formatierung == "text")
                        list.Add(count.ToString() + "x" + trennzeichen + lastId + trennzeichen + lastAttribute_systemSize);
                    if (formatierung == "csv")
                        list.Add(count.ToString() + trennzeichen + lastId + trennzeichen + lastAttribute_systemSize);
                }

                count = 1;
                lastId = (gameObjects[i].gameObject.GetComponent<Manipulate>().system).ToString();
                lastName = (gameObjects[i].gameObject.GetComponent<Manipulate>().systemTitle).ToString();
                lastAttribute_systemSize = (gameObjects[i].gameObject.GetComponent<Manipulate>().systemSize).ToString();
            }
        }
        saveString = string.Join(newline, list);

        // The dialog offers only the extension that matches the chosen format and starts in the
        // last folder used.
        FileBrowser.SaveFilePanel("Save objectlist as Text", "Type here your message...", Global.lastSavedTextLocation, "ObjectList", new string[] { formatierung == "csv" ? "csv" : "txt"}, null, (bool canceled, string filePath) =>
        {
            if (canceled)
            {
                Debug.Log("[Save File] Canceled");
                return;
            }
            // The folder is kept in Global for this session and in PlayerPrefs so it persists
            // between runs.
            Global.lastSavedTextLocation = Path.GetDirectoryName(filePath);
            Debug.Log("Textfile Saved: " + Global.lastSavedTextLocation);
            PlayerPrefs.SetString("EfEdLastSavedTextLocation", Path.GetDirectoryName(filePath));

            if (File.Exists(filePath))
                File.Delete(filePath);
            File.WriteAllText(filePath, saveString);
        });

        // This runs whatever the callback's outcome, so the message also appears when the user
        // cancels.
        Global.ui_menu_tools.UpdateConsole("Download Part-List");
    }
}
