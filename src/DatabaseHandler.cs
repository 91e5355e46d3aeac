using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class DatabaseHandler : MonoBehaviour
{
    private string userLoginFile = "http://materials.example:81/materialplaner/unity_connect.php";
    private string username = "demo_user";
    private string password = "<PASSWORD>";

    private string typ = "";
    private string artikelnummer = "";
    private string bezeichnung = "";
    private string infos = "";
    private string bestand = "";
    private string farbe = "";

    /// <summary>
    /// Text shown in the form; ReadMySQL sets it to "Logged In!" as soon as a successful reply is
    /// parsed.
    /// </summary>
    private string status = "";

    private string querystring = "";
    /// <summary>
    /// Selects the server action and is set before each request built in OnGUI.
    /// </summary>
    private string todo = "read";

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Runs several times per frame, so each TextField result must be assigned back or the typed
    /// text is lost on the next call.
    /// </summary>
    void OnGUI()
    {
        username = GUILayout.TextField(username);
        password = GUILayout.TextField(password);

        if (GUILayout.Button("Log In"))
        {

            todo = "read";

            // The request is handed to the coroutine, which sends it and disposes it after the
            // reply.
            UnityWebRequest www = UnityWebRequest.Get(userLoginFile + "?todo=" + todo);

            StartCoroutine(ReadMySQL(www));

        }

        GUILayout.Label("Your status is: " + status);
        GUILayout.Label("Your name is: ");

        GUILayout.Space(20);
        GUILayout.Label("Typ"); typ = GUILayout.TextField(typ);
        GUILayout.Label("Artikelnummer"); artikelnummer = GUILayout.TextField(artikelnummer);
        GUILayout.Label("Bezeichnung"); bezeichnung = GUILayout.TextField(bezeichnung);
        GUILayout.Label("Infos"); infos = GUILayout.TextField(infos);
        GUILayout.Label("Bestand"); bestand = GUILayout.TextField(bestand);
        GUILayout.Label("Farbe"); farbe = GUILayout.TextField(farbe);

        if (GUILayout.Button("Create"))
        {



            todo = "write";

            // Local time on a 24-hour clock, year first, down to seconds.
            string currentTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            //the values only: the server inserts them into the material table as parameters
            querystring = "&typ=" + EscapeValue(typ) + "&artikelnummer=" + EscapeValue(artikelnummer) + "&bezeichnung=" + EscapeValue(bezeichnung);
            // Every value goes through EscapeValue, so an & or = inside a field cannot break the
            // key=value pairs; for example "red & blue" is sent as red%20%26%20blue.
            querystring += "&infos=" + EscapeValue(infos) + "&bestand=" + EscapeValue(bestand) + "&farbe=" + EscapeValue(farbe) + "&erfassungsdatum=" + EscapeValue(currentTime);

            UnityWebRequest www = UnityWebRequest.Get(userLoginFile + "?todo=" + todo + querystring);

            StartCoroutine(WriteMySQL(www));
        }
    }

    /// <summary>
    /// Null becomes an empty string instead of reaching Uri.EscapeDataString, which throws on null.
    /// </summary>
    string EscapeValue(string value)
    {
        if (value == null)
        {
            return "";
        }
        return System.Uri.EscapeDataString(value);
    }

    IEnumerator ReadMySQL(UnityWebRequest uwr)
    {
        // Request and wait for the desired page.
        yield return uwr.SendWebRequest();

        // Collects the text of one ';'-separated record and is emptied after that record is
        // logged.
        string t = "";
        if (uwr.error == null)
        {
            //String wird durch ; gesplittet - jeder block ein array
            foreach (string s in uwr.downloadHandler.text.Split(';'))
            {
                //jeder teil an dem |-Zeichen splitten
                foreach (string o in s.Split('|'))
                {
                    // Each '|'-separated field is split on '='. When a known name is found, it is
                    // printed with the element after it, and the i + 1 check skips a name with
                    // nothing after it. For example, "typ=Holz|farbe=rot" gives "typ: Holz |
                    // farbe: rot | ". Unknown names are ignored, and erfassungsdatum is the only
                    // one added without a trailing " | ".
                    string[] id = o.Split('=');
                    for (int i = 0; i < id.Length; i++)
                    {
                        if (id.GetValue(i).ToString() == "typ" && i + 1 < id.Length)
                        {
                            t += id.GetValue(i) + ": " + id.GetValue(i + 1) + " | ";

                        }
                        if (id.GetValue(i).ToString() == "artikelnummer" && i + 1 < id.Length)
                        {
                            t += id.GetValue(i) + ": " + id.GetValue(i + 1) + " | ";

                        }
                        if (id.GetValue(i).ToString() == "bezeichnung" && i + 1 < id.Length)
                        {
                            t += id.GetValue(i) + ": " + id.GetValue(i + 1) + " | ";
                        }
                        if (id.GetValue(i).ToString() == "infos" && i + 1 < id.Length)
                        {
                            t += id.GetValue(i) + ": " + id.GetValue(i + 1) + " | ";
                        }
                        if (id.GetValue(i).ToString() == "bestand" && i + 1 < id.Length)
                        {
                            t += id.GetValue(i) + ": " + id.GetValue(i + 1) + " | ";
                        }
                        if (id.GetValue(i).ToString() == "farbe" && i + 1 < id.Length)
                        {
                            t += id.GetValue(i) + ": " + id.GetValue(i + 1) + " | ";
                        }
                        if (id.GetValue(i).ToString() == "erfassungsdatum" && i + 1 < id.Length)
                        {
                            t += id.GetValue(i) + ": " + id.GetValue(i + 1);
                        }
                        status = "Logged In!";
                    }
                }
                // Logs once per ';' block, so a reply ending in ';' also logs an empty line.
                Debug.Log(t);

                t = "";

            }
        }
        // Disposed whether or not the request succeeded; on error nothing is parsed and status
        // keeps its previous text.
        uwr.Dispose();
    }

    IEnumerator WriteMySQL(UnityWebRequest uwr)
    {

        // Request and wait for the desired page.
        yield return uwr.SendWebRequest();

        // The response body is logged in both the success and the failure case.
        if (uwr.error == null)
        {
            Debug.Log("Object created: " + uwr.downloadHandler.text);
        }
        else
        {
            Debug.Log("Failed: " + uwr.downloadHandler.text);
        }
        uwr.Dispose();
    }

}
