/*
 * Keeps one object alive across scene loads and fills its inventory lists: prefabs tagged "Prefab"
 * under the "SystemObjects" resources folder, then one asset bundle per system name. Awake builds
 * a zeroed counter for each name in the SystemTypeDB enum. It starts the loading itself only when
 * no "LoadingButton" object exists; otherwise another component must run GetAllResources. When
 * loading finishes, the items are sorted by their Manipulate.system value, indexed by name in
 * elementNames, and one inventory sprite is picked per system. assetsLeftToLoad counts down as
 * bundles start loading, so other components can poll it for progress.
 */
using System.IO;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class GetResources : MonoBehaviour {

    /// <summary>
    /// Stands in for any system master whose Manipulate.sprite is null, so each system found still
    /// adds an entry to myInventoryTypeSprites.
    /// </summary>
    public Sprite emptySprite;

    [System.NonSerialized]
    public List<GameObject> myInventoryItems = new List<GameObject>();

    [System.NonSerialized]
    public List<Sprite> myInventoryTypeSprites = new List<Sprite>();

    /// <summary>
    /// Holds the enum names in declaration order; statisticCounter holds a counter at the same
    /// index for each name.
    /// </summary>
    [System.NonSerialized]
    public List<string> statisticNames = new List<string>();
    [System.NonSerialized]
    public List<int> statisticCounter = new List<int>();
    [System.NonSerialized]
    public Dictionary<int, string> elementNames = new Dictionary<int, string>();

    private Button loadingButton = null;
    private int assetCount;
    [System.NonSerialized]
    public int assetsLeftToLoad;

    /// <summary>
    /// Set in Awake, so Instance returns null for any caller that runs before this object's Awake.
    /// </summary>
    private static GetResources instance;

    public static GetResources Instance
    {
        get
        {
            return instance;
        }
    }

    static public string loadingCode = "";
    static public string loadingFile = "";

    void Awake() {
        // GameObject.Find returns null when the button is absent, so GetComponent throws and the
        // catch block starts loading right away.
        instance = this;
        DontDestroyOnLoad(gameObject);
        string[] fromEnumArray = System.Enum.GetNames(typeof(EfSystemDB.SystemTypeDB));
        for (int i = 0; i < fromEnumArray.Length; i++)
        {
            statisticNames.Add(fromEnumArray[i]);
            statisticCounter.Add(0);
        }
        //-Exponat/ -Grafik
        assetCount = statisticNames.Count - 2;
        assetsLeftToLoad = assetCount;

        try{
            loadingButton = GameObject.Find("LoadingButton").GetComponent<Button>();
        }
        catch{
            //if not finding Loadingbutton assets will be loaded at startup
            StartCoroutine("GetAllResources");
        }
    }

    public IEnumerator GetAllResources() {
        
        // Only objects tagged "Prefab" count as inventory items; other objects in the folder are
        // ignored.
        foreach (GameObject aniitem in Resources.LoadAll("SystemObjects",typeof(GameObject)).Cast<GameObject>())
        {
            if (aniitem.tag == "Prefab")
                myInventoryItems.Add(aniitem);
        }

        yield return new WaitForSeconds(1);

        //Add Biene etc. at the moment Exponate and Grafik is empty....
        foreach (string name in statisticNames)
        {
            // Each name gives one bundle file name in lower case, e.g. a name "Biene" loads the
            // bundle "biene". The counter drops before the load starts, so it reaches 0 while the
            // last bundle is still loading.
            if (name != "Exponat" && name != "Grafik") {
                assetsLeftToLoad--;
                // The label update is skipped when Awake found no loading button.
                if(loadingButton)
                    loadingButton.transform.GetChild (0).GetComponent<Text> ().text = "Loading Assets... " + name;
                // Waiting on the nested coroutine loads the bundles one after another, never in
                // parallel.
                yield return StartCoroutine(GetAssetBundle(name.ToLower()));
            }
        }

        //Sort for typeroleEditor in inventory (arrowbuttons)
        myInventoryItems = myInventoryItems.OrderBy(x => x.GetComponent<Manipulate>().system.ToString()).ToList();

        // Keys follow the sorted order, so key 0 is the first item after sorting by system.
        int number = 0;
        foreach (GameObject b in myInventoryItems) {
            elementNames.Add(number, b.name);
            number++;
        }

        //Loop through EfSystems
        foreach (EfSystemDB.SystemTypeDB type in System.Enum.GetValues(typeof(EfSystemDB.SystemTypeDB)))
        {
            //Loop through myInventoryItems for specific system
            foreach (GameObject myItems in myInventoryItems) {

                // For each system, the first master item in sorted order supplies the sprite. A
                // system with no master adds nothing, so sprite indexes can be fewer than the enum
                // values.
                Manipulate items_Manipulate = myItems.gameObject.GetComponent<Manipulate>();
                //Take the sprite from the exponat/grafik from the exponat/grafik category for inventory
                if (items_Manipulate.system.ToString() == type.ToString() && items_Manipulate.isInventorySystemMaster)
                {
                    AddSpriteToList(myInventoryTypeSprites, items_Manipulate);
                    break;
                }
            }
        }
    }

    private void AddSpriteToList(List<Sprite> list, Manipulate manipulate) {
        if (manipulate.sprite != null)
        {
            list.Add(manipulate.sprite);
        }
        else
        {
            list.Add(emptySprite);
        }
    }

    /// <summary>
    /// Returns a key whose name equals value, or -1 when no item has that name. If names repeat,
    /// the key returned is the first one met while iterating the dictionary.
    /// </summary>
    public int FindFirstKeyByValue(string value) {
        if (elementNames.ContainsValue(value)) {
            foreach (int fkey in elementNames.Keys) {
                if (elementNames[fkey].Equals(value)) {
                    return fkey;
                }
            }
        }
        return -1;
    }

    IEnumerator GetAssetBundle(string assetBundleName)
    {
        // This default path with the file scheme serves platforms other than the three checked
        // below, such as the editor.
        string path = "file:///" + Application.dataPath + "/AssetBundlesWin64/" + assetBundleName;
        if(Application.platform == RuntimePlatform.WindowsPlayer) {
            path = Directory.GetParent(Application.dataPath).ToString() + "/AssetBundlesWin64/" + assetBundleName;

        }else if(Application.platform == RuntimePlatform.OSXPlayer){
            // On macOS players dataPath points inside the .app bundle, so two parent steps reach
            // the folder that holds the app.
            path = Directory.GetParent(Application.dataPath).ToString();
            path = "file:///" + Directory.GetParent(path).ToString() + "/AssetBundlesOSX/" + assetBundleName;

        }else if(Application.platform==RuntimePlatform.WebGLPlayer){
            path = Application.dataPath + "/AssetBundlesWebGL/" + assetBundleName;
        }
        
        using (UnityWebRequest uwr = new UnityWebRequest(path, "GET"))
        {
            // A CRC of 0 turns off the checksum check on the downloaded bundle.
            uwr.downloadHandler = new DownloadHandlerAssetBundle(path, 0);
            yield return uwr.SendWebRequest();

            // A failed bundle is only logged and the loading sequence goes on to the next name.
            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debug.Log("Loading assetbundle error: " + assetBundleName + " , " + uwr.error);
            }
            else
            {
                Debug.Log("Load assatbundle: " + assetBundleName);

                Object[] loadedAssets = DownloadHandlerAssetBundle.GetContent(uwr).LoadAllAssets();
                
                foreach (Object goParent in loadedAssets)
                {
                    foreach (Renderer renderer in ((GameObject)goParent).GetComponentsInChildren<Renderer>() )
                    {
                        foreach (Material material in renderer.sharedMaterials)
                        {
                            // Looks the shader up again by name, so the materials use the shader
                            // found in the running player instead of the instance stored in the
                            // bundle.
                            material.shader = Shader.Find (material.shader.name);
                        }
                    }
                    myInventoryItems.Add((GameObject)goParent);
                }
            }
        }
    }   

}
