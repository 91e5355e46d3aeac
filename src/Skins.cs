/*
 * Colours the first material of this object's renderer. Camera index 1 gets the top-view colour;
 * otherwise the white or dark preset applies, as chosen by SetSkin's argument, which is stored in
 * preset_white either way.
 */
using UnityEngine;

public class Skins : MonoBehaviour
{
    public bool preset_white = true;
    public Color whitePresetFloorColor = new Color(0.9f, 0.9f, 0.9f, 1f);
    public Color darkPresetFloorColor = new Color(0.2f, 0.2f, 0.2f, 1f);
    public Color topviewPresetFloorColor = new Color(1f, 1f, 1f, 1f);

    public void SetSkin(bool white)
    {
        preset_white = white;

        if (ControllerHandler.currentCam == 1)
            GetComponent<MeshRenderer>().materials[0].color = topviewPresetFloorColor;
        else if (preset_white)
            GetComponent<MeshRenderer>().materials[0].color = whitePresetFloorColor;
        else
            GetComponent<MeshRenderer>().materials[0].color = darkPresetFloorColor;
    }
}
