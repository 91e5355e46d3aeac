/*
 * Pans and zooms an orthographic top-down camera. Calculate runs each frame unless left Shift is
 * held or the pointer is over UI. It turns keys, left-drag and the scroll wheel into a target
 * position and orthographic size, and Update eases the camera toward both at a rate set by
 * Global.mouseSensivity. A 130-pixel square in the lower-right corner is excluded from drag.
 */
using UnityEngine;

public class TopViewController : MonoBehaviour
{
    public GameObject controllerHandler;
    Camera TopCam;
    float newPosX, newPosZ, newOrthoSize;
    Vector3 newPos = Vector3.zero;
    public static bool setTopView;
    /// <summary>
    /// Rebuilt every Update so it follows screen resizes; it uses GUI coordinates, with y measured
    /// from the top.
    /// </summary>
    Rect GuiSliderRect = new Rect(0f, 0f, 0f, 0f);

    void Start()
    {
        TopCam = gameObject.GetComponent<Camera>();
        GuiSliderRect = new Rect(Screen.width - 130, Screen.height - 130, 130, 130);
        newPos = transform.position;
        newOrthoSize = TopCam.orthographicSize;
    }

    void Update()
    {
        GuiSliderRect = new Rect(Screen.width - 130, Screen.height - 130, 130, 130);

        if (!Input.GetKey(KeyCode.LeftShift) && !MouseOverUI.isOver)
            Calculate();

        if (!MouseOverUI.isOver)//mengelt das CamLag
        {
            // The factor is deltaTime × sensitivity, and Lerp caps it at 1, so a large sensitivity
            // makes the camera jump straight to the target.
            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, newPos, Time.deltaTime * Global.mouseSensivity);
            TopCam.orthographicSize = Mathf.Lerp(TopCam.orthographicSize, newOrthoSize, Time.deltaTime * Global.mouseSensivity);

        }
    }
    void Calculate()
    {



        float mov_Horizontal = -Input.GetAxis("Horizontal");//A - D
        float mov_Vertical = -Input.GetAxis("Vertical");//W - S

        // Input.mousePosition counts y from the bottom, so it is flipped to match the GUI
        // rectangle.
        Vector2 pos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);


        if (Input.GetMouseButton(0) && !GuiSliderRect.Contains(pos) && !Global.pocketUI2.previewMode && !Global.selectionManager.isSelectionDrag && !Global.selectionManager.isSelectionBoxDrag && !Input.GetKey(Global.moveKey1) && !Input.GetKey(Global.moveKey2) && !Input.GetKey(Global.rotateKey1) && !Input.GetKey(Global.rotateKey2) && !Input.GetKey(Global.moveXKey) && !Input.GetKey(Global.moveYKey) && !Input.GetKey(Global.moveZKey) && !Global.pocketUI2.inventoryVisible && !Input.GetKey(Global.copyKey1) && !Input.GetKey(Global.copyKey2))
        {
            // Drag distance scales with orthographic size, so a drag covers about the same share
            // of the view at any zoom; it replaces keyboard movement for that frame.
            mov_Horizontal = -Input.GetAxis("Mouse X") * TopCam.orthographicSize;
            mov_Vertical = -Input.GetAxis("Mouse Y") * TopCam.orthographicSize;
        }

        float zoom = 0;
        if (!Global.pocketUI2.inventoryVisible)
        {
            // One scroll unit changes the size by 20; the result is then clamped to 0.75–15.
            zoom = Input.GetAxis("Mouse ScrollWheel") * 20f;
        }

        // Panning is limited to twice WorldSize.worldSize on each side; for example, worldSize 5
        // allows x from -10 to 10.
        newPosX = Mathf.Clamp(transform.position.x + mov_Horizontal, -WorldSize.worldSize * 2f, WorldSize.worldSize * 2f);
        newPosZ = Mathf.Clamp(transform.position.z + mov_Vertical, -WorldSize.worldSize * 2f, WorldSize.worldSize * 2f);

        newOrthoSize = Mathf.Clamp(TopCam.orthographicSize - zoom, 0.75f, 15f);


        newPos = new Vector3(newPosX, transform.position.y, newPosZ);
    }
}
