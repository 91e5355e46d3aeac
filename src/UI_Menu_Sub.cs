using UnityEngine;

public class UI_Menu_Sub : MonoBehaviour
{
    //factor for screenshots (1 = 100%), read by Global.Awake from PlayerPrefs "EfEdScreenshotScale"
    public static int screenshotUpscale = 1;
}
