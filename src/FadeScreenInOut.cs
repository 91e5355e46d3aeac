/*
 * Drives a full-screen black Image that fades the view in and out. Awake makes the image opaque
 * black. Each frame, Update then eases it toward black while fadeOut is set and toward transparent
 * otherwise.
 */
using UnityEngine;
using PygmyMonkey.FileBrowser;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FadeScreenInOut : MonoBehaviour
{
    public GameObject FadeObject;

    public static Image GuiFadeTexture = null;
    public static float FadeSpeed = 6.5f;
    public static bool fadeOut = false;

    void Awake()
    {
        GuiFadeTexture = FadeObject.GetComponent<Image>();
        GuiFadeTexture.enabled = true;
        GuiFadeTexture.color = Color.black;
    }

    public static void FadeToClear()
    {
        // Each frame the lerp closes the fraction FadeSpeed*deltaTime of the remaining gap, about
        // 11% at 60 fps. Because alpha only approaches zero this way, StartFadeToClear snaps it to
        // clear.
        GuiFadeTexture.color = Color.Lerp(GuiFadeTexture.color, new Color(0f, 0f, 0f, 0f), FadeSpeed * Time.deltaTime);
    }

    public static void FadeToBlack()
    {
        GuiFadeTexture.color = Color.Lerp(GuiFadeTexture.color, new Color(0f, 0f, 0f, 1f), FadeSpeed * Time.deltaTime);
    }

    // Fade in to clear the screen
    public static void StartFadeToClear()
    {
        FadeToClear();
        if (GuiFadeTexture.color.a <= 0.01f)
        {
            GuiFadeTexture.color = Color.clear;
            GuiFadeTexture.enabled = false; //otherwise the black screen would be still active
        }
    }

    // Fade in to black the screen
    public static void StartFadeToBlack()
    {
        GuiFadeTexture.enabled = true;
        FadeToBlack();
    }

    void Update() {
        if(fadeOut == true)
        {
            StartFadeToBlack();
        }
        else 
        {
            StartFadeToClear();
        }
    }
}
