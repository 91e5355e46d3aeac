/*
 * Records which browser is in use from string flags. Each Set method turns its static flag on only
 * when passed the exact string "true". It then writes its display name into browser whenever that
 * flag is set, so a later call overwrites an earlier name. SetBlink has to come last: it names
 * "Blink" only when no other method has set a name, and it is the one that writes the result to
 * the console.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrowserCheck : MonoBehaviour
{
    /// <summary>
    /// Static flags, shared by every instance and readable without a reference; once true, none of
    /// them is reset in this class.
    /// </summary>
    public static bool isOpera;
    public static bool isFirefox;
    public static bool isSafari;
    public static bool isIE;
    public static bool isEdge; //Microsoft
    public static bool isChrome;//Google
    public static bool isBlink; //Google ; also all blinks except microsoft

    // Start is called before the first frame update
    void Start()
    {
    }

    void SetOpera(string fromBrowser)
    {
        if(fromBrowser == "true")
        {
            isOpera = true;
        }

        if(isOpera == true)
        {
            browser = "Opera";
        }
    }

    void SetFirefox(string fromBrowser)
    {
        if (fromBrowser == "true")
        {
            isFirefox = true;
        }

        if (isFirefox == true)
        {
            browser = "Firefox";
        }
    }
    void SetSafari(string fromBrowser)
    {
        if (fromBrowser == "true")
        {
            isSafari = true;
        }

        if (isSafari == true)
        {
            browser = "Safari";
        }
    }
    void SetIE(string fromBrowser)
    {
        if (fromBrowser == "true")
        {
            isIE = true;
        }

        if (isIE == true)
        {
            browser = "Internet Explorer";
        }
    }
    void SetEdge(string fromBrowser)
    {
        if (fromBrowser == "true")
        {
            isEdge = true;
        }

        if (isEdge == true)
        {
            browser = "Edge";
        }
    }
    void SetChrome(string fromBrowser)
    {
        if (fromBrowser == "true")
        {
            isChrome = true;
        }

        if (isChrome == true)
        {
            browser = "Chrome";
        }
    }
    void SetBlink(string fromBrowser)
    {
        if (fromBrowser == "true")
        {
            isBlink = true;
        }

        // Blink is only a fallback. With isBlink true but browser already "Chrome", the name stays
        // "Chrome".
        if ((isBlink == true) && (browser == ""))
        {
            browser = "Blink";
        }

        Global.ui_menu_tools.UpdateConsole("Broser: " + browser);
    }
    /// <summary>
    /// Starts empty so the fallback test in SetBlink can tell whether any earlier Set method
    /// matched.
    /// </summary>
    string browser = "";
}
