/*
 * Lists the save folders on the server as clickable buttons, opened with Alt+0 for users whose
 * Global.isSelrotixUser is set. GetOnlineSaveDirs posts a form to listdir.php under the online
 * save root. ProcessResult splits the comma-separated reply into one button per folder. Each
 * button passes its folder name to LoadOnline.LoadSaveCodeFromPrefs on the "_Vorlage" object. Old
 * buttons are destroyed before a new list is built, so repeated requests do not stack entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class OnlineSaveList : MonoBehaviour
{


	public GameObject folderItem;
	public GameObject UiItem;

	Transform itemHolder;



	GameObject vorlage; // for loading script




	string listURL = "listdir.php";
	string saveFolder = "Saves";

	List<GameObject> folderObjs = new List<GameObject>();


    void Start()
    {
		// The buttons are parented to the first child of UiItem's first child.
		itemHolder = UiItem.transform.GetChild(0).GetChild(0);

		// GameObject.Find returns null when no active object has this name; a later click would
		// then throw.
		vorlage = GameObject.Find("_Vorlage");

	}

	void Update()
	{

		// GetKeyDown is true only on the frame 0 is pressed, so holding the keys sends one
		// request.
		if (Input.GetKeyDown(KeyCode.Alpha0) && (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt)))
		{
            if (Global.isSelrotixUser)
            {
                StartCoroutine(GetOnlineSaveDirs());
            }
            else
            {
                Global.ui_menu_tools.UpdateConsole("Acces denied... SELROTIX's only.");
                Debug.Log("Acces denied... SELROTIX's only.");
            }

		}

	}



	void DeleteFolderObjects()
	{
		if (folderObjs.Count > 0)
		{
			
			foreach (GameObject go in folderObjs)
			{
				Destroy(go);

			}
		
		}

		folderObjs.Clear();
	}




	void ProcessResult(string result)
	{

		UiItem.SetActive(true);

		DeleteFolderObjects();

		// An empty reply splits into one empty string, so a single button with no name is still
		// made.
		string[] singleFolder = result.Split(',');

		int c = 0;


		foreach (string s in singleFolder)
		{

			c++;

			GameObject go = Instantiate(folderItem, itemHolder);
			// c counts from 1, giving labels like "[ 1 ]  folderName".
			go.transform.GetChild(0).gameObject.GetComponent<Text>().text = "[ " + c.ToString() + " ]  " + s;




			//button events

			go.GetComponent<Button>().onClick.AddListener(() => {

				// s is the foreach variable, which each iteration gets fresh, so every listener
				// keeps its own folder name.
				string file = s;

				vorlage.GetComponent<LoadOnline>().LoadSaveCodeFromPrefs(file);
				

			});



			folderObjs.Add(go);
		}


		// The list height grows 31 units per entry at a fixed width of 330; for example, 10
		// folders give 310.
		itemHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(330, folderObjs.Count*31);

	}








	//buttons

	public void HideFolderList()
	{
		UiItem.SetActive(false);
	}



	//server communication



	IEnumerator GetOnlineSaveDirs()
	{


        Global.ui_menu_tools.UpdateConsole("Get the saves-list...");

        WWWForm form = new WWWForm();        
        form.AddField("action", "GET-EFED-ONLINE-SAVES-FOLDERS");
		form.AddField("folder", saveFolder);        

        
        UnityWebRequest uwr = UnityWebRequest.Post(Global.onlineSaveRootFolder + "/" + listURL  , form);
        uwr.chunkedTransfer = false;
        yield return uwr.SendWebRequest();




        if (uwr.isNetworkError || uwr.isHttpError)
        {
            Debug.Log("Error - can't get the folder-list: " + uwr.error);
            Global.ui_menu_tools.UpdateConsole("Error - can't get the folder-list: " + uwr.error);
            
        }
        else if (uwr.isDone)
        {


            yield return new WaitForSeconds(0.1f);

			string result = uwr.downloadHandler.text;
			if (result.Length > 0) result = result.Remove(result.Length - 1); //each folder name ends with ','; no saves: an empty answer
            ProcessResult(result);



        }
        // Dispose runs whether the request failed or succeeded.
        uwr.Dispose();
    }



	




}
