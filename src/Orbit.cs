/*
 * Turns the camera in place by mouse drag or by a second gamepad stick, without moving it.
 * LateUpdate adds input to the target angles rotationX (yaw) and rotationY (pitch, clamped to
 * ±60). Unless the pointer is over UI, SmoothRotation then eases the actual rotation toward those
 * targets. Mouse drag is ignored while preview mode, the inventory, a selection drag, or any
 * Global move, rotate, axis or copy key is active.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Orbit : MonoBehaviour
{
    float KameraAusrichtung;
    float xSpeed = 4.0f;
    float ySpeed = 3.0f;
    float smoothTime = 0.25f;
    float minimumY = -60f;
    float maximumY = 60f;
    float orbitSpeed = 4000;


    private float rotationX;
    private float rotationY;
    private float xSmooth;
    private float ySmooth;
    private float xVelocity = 0f;
    private float yVelocity = 0f;

    Quaternion rotation;

    // Use this for initialization
    void Awake()
    {
        // Target and smoothed yaw both start at the scene's yaw, so the first frames do not swing
        // sideways; pitch starts at 0 whatever the scene set.
        KameraAusrichtung = gameObject.transform.rotation.eulerAngles.y;
        rotationX = KameraAusrichtung;
        xSmooth = KameraAusrichtung;
    }

    void LateUpdate()
    {


        if ( (Input.GetMouseButton(0) && !EventSystem.current.IsPointerOverGameObject() && !Global.pocketUI2.previewMode && !Global.selectionManager.isSelectionDrag && !Global.selectionManager.isSelectionBoxDrag && !Input.GetKey(Global.moveKey1) && !Input.GetKey(Global.moveKey2) && !Input.GetKey(Global.rotateKey1) && !Input.GetKey(Global.rotateKey2) && !Input.GetKey(Global.moveXKey) && !Input.GetKey(Global.moveYKey) && !Input.GetKey(Global.moveZKey))&&(!Global.pocketUI2.inventoryVisible && !Input.GetKey(Global.copyKey1) && !Input.GetKey(Global.copyKey1)) )
        {

            rotationX += Input.GetAxis("Mouse X") * GetSpeedX();
            rotationY -= Input.GetAxis("Mouse Y") * GetSpeedY();

            Adjust360andClamp();
        }
        else if(Input.GetAxisRaw ("4th Axis") != 0 || Input.GetAxisRaw ("5th Axis") != 0 )
        {
            // Stick input is read raw and turns at half the mouse rate.
            rotationX += Input.GetAxisRaw ("4th Axis") * GetSpeedX()/2;
            rotationY -= Input.GetAxisRaw ("5th Axis") * GetSpeedY()/2;

            Adjust360andClamp();
        }



        if (!MouseOverUI.isOver)
        {
            SmoothRotation(rotationX, rotationY);
        }
    }

    float GetSpeedX()
    {
        // Scaled by frame time, so a given drag turns the same amount at any frame rate. With
        // sensitivity 1 at 60 fps this is 1 × 4000 / 100 × 0.0167 ≈ 0.67 degrees per unit of mouse
        // axis.
        return Global.mouseSensivity * orbitSpeed / 100.0f * Time.deltaTime;
    }
    float GetSpeedY()
    {
        return Global.mouseSensivity * orbitSpeed / 100.0f * Time.deltaTime;
    }

    private void SmoothRotation(float x, float y)
    {
        // SmoothDamp keeps xVelocity and yVelocity between frames, so the camera settles roughly
        // smoothTime (0.25 s) after input stops.
        xSmooth = Mathf.SmoothDamp(xSmooth, x, ref xVelocity, smoothTime);
        ySmooth = Mathf.SmoothDamp(ySmooth, y, ref yVelocity, smoothTime);

        rotation = Quaternion.Euler(ySmooth, xSmooth, 0);
        transform.rotation = rotation;
    }

    private void Adjust360andClamp()
    {
        // Wraps pitch by 360 once before clamping; with limits of ±60, the clamp decides the
        // result, so for example 75 becomes 60.
        if (rotationY < -360)
        {
            rotationY += 360;
        }
        else if (rotationY > 360)
        {
            rotationY -= 360;
        }


        rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
    }


}
