/*
 * Orbits the camera around a movable centre at a smoothed distance. Update handles the
 * auto-rotation toggle key, PageUp/PageDown height steps, and centre requests that arrive through
 * the static resetCenter, applyCenter and xzPos fields. LateUpdate turns mouse or stick input into
 * target yaw and pitch, counts idle time for auto-rotation, drags the centre with the right
 * button, and zooms. SmoothRotation then places the camera distance units behind the eased
 * rotation from posDiff. While enablePositionDrag is on, newDiff is the target centre and posDiff
 * follows it by Lerp, so centre changes glide instead of jumping.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OrbitCenterRotation : MonoBehaviour
{
    float xSpeed = 6.0f;
    float ySpeed = 5.0f;

    public float minimumY = -1;
    public float maximumY = 75;

    float smoothTime = 0.25f;
    /// <summary>
    /// Target centre, static so other code can read it; ReCenter, the height keys and right-drag
    /// set it.
    /// </summary>
    public static Vector3 newDiff = Vector3.zero;
    Vector3 posDiff = Vector3.zero;

    /// <summary>
    /// A requested centre given as world x and z, with the vector's y holding z; it takes effect on
    /// the next Update only when applyCenter is set.
    /// </summary>
    public static Vector2 xzPos = new Vector2(0f,0f);
    public static bool applyCenter = false;

    float orbitSpeed = 3000f;

    bool invertX = true;
    bool invertY = true;


    /// <summary>
    /// Seconds without mouse or stick input before auto-rotation starts.
    /// </summary>
    public float WaitTimeTillAutoOrbitRotation = 8;
    public float AutoOrbitSpeed = 1;
    public static float tempZoom = 0f;

    private float rotationX;
    private float rotationY;
    private float xSmooth;
    private float ySmooth;
    private float xVelocity = 0f;
    private float yVelocity = 0f;

    private Vector2 pos;



    /// <summary>
    /// Static target zoom distance, clamped in LateUpdate to distanceMin..distanceMax; tmpDistance
    /// eases toward it.
    /// </summary>
    public static float distance = 8.0f;
    public static bool EnableAutorotation = false;
    public float distanceMax = 30.0f;

    public static bool enablePositionDrag = true;

    public static bool resetCenter = false;


    /// <summary>
    /// Idle-time counter; it advances only while auto-rotation is enabled and no input arrives.
    /// </summary>
    float LastMouseTime;

    float ZoomSpeed = 0.02f;

    float tmpDistance = 0f;
    public float distanceMin;

    public Transform target;

    public float CenterHeight;

    public KeyCode startStopRotation;

    public Transform newDragCenter;

    public static KeyCode meineTaste2;

    float tmpSpeed;

    /// <summary>
    /// Height offset added to the centre, stepped by 0.25 and kept within -1 to 1.
    /// </summary>
    float heightUserValue;

    // Use this for initialization
    void Start()
    {

        //Init default Rotation
        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.z);

        Vector3 angles = transform.eulerAngles;
        rotationX = angles.x;
        rotationY = angles.y;


        xSmooth = rotationX;
        ySmooth = rotationY;

        tmpDistance = distance;

        // The centre starts CenterHeight above target, and newDiff matches it, so nothing glides
        // at start.
        posDiff = new Vector3(target.position.x, target.position.y + CenterHeight, target.position.z);

        newDiff = posDiff;



        // Copies the inspector key into a static so it can be read without a reference.
        meineTaste2 = startStopRotation;

        // A yaw target of 15 against a smoothed yaw of -180 makes the camera swing through 195
        // degrees on start, eased by SmoothDamp.
        rotationX = 15;
        xSmooth = -180;


        tempZoom = distance;

    }

    void Update ()
    {
        if (Input.GetKeyDown(startStopRotation))
        {
            //first stop or force manual
            if (WaitTimeTillAutoOrbitRotation > LastMouseTime)
            {
                // While idle time is below the wait, the key jumps it to the wait and turns
                // auto-rotation on, so rotation starts at once. Past the wait, the key just
                // toggles. Resetting tmpSpeed makes rotation ramp up from standstill.
                LastMouseTime = WaitTimeTillAutoOrbitRotation;
                EnableAutorotation = true;
                tmpSpeed = 0;
            }
            else
            {
                EnableAutorotation = !EnableAutorotation;
                tmpSpeed = 0;
            }
        }

        // Ignored while either Shift is held. With position drag on, only newDiff's height changes
        // and posDiff glides there; otherwise posDiff jumps to the target's x and z at the new
        // height.
        if (!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift) && Input.GetKeyDown(KeyCode.PageUp) && heightUserValue < 1)
        {
            //heighUserValue going up
            heightUserValue += 0.25f;

            if (enablePositionDrag)
            {
                newDiff = new Vector3(posDiff.x, target.position.y + CenterHeight + heightUserValue, posDiff.z);
            }
            else
            {
                posDiff = new Vector3(target.position.x, target.position.y + CenterHeight + heightUserValue, target.position.z);
            }

        }


        if (!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift) && Input.GetKeyDown(KeyCode.PageDown) && heightUserValue > -1)
        {
            //heighUserValue going down
            heightUserValue -= 0.25f;

            if (enablePositionDrag)
            {
                newDiff = new Vector3(posDiff.x, target.position.y + CenterHeight + heightUserValue, posDiff.z);
            }
            else
            {
                posDiff = new Vector3(target.position.x, target.position.y + CenterHeight + heightUserValue, target.position.z);
            }

        }

        // The static flags are one-shot requests, cleared before ReCenter so each request
        // recentres once.
        if (resetCenter)
        {
            resetCenter = false;
            ReCenter(target.position.x, target.position.z);
        }


        if (applyCenter)
        {
            applyCenter = false;


            // xzPos.y is used as world z.
            ReCenter(xzPos.x, xzPos.y);
        }


    }

    void LateUpdate()
    {
        // Without an assigned target nothing happens here, not even smoothing.
        if(target)
        {
            if (!MouseOverUI.isOver)//if mouse is not over ui elements
            {
                // A left click resets idle time and auto speed, so auto-rotation halts until the
                // wait time passes again.
                if(Input.GetMouseButtonDown( 0)){
                    LastMouseTime= 0;
                    tmpSpeed=0;
                }

                if ((Input.GetMouseButton(0) && !EventSystem.current.IsPointerOverGameObject() && !Pocket2.pocketUI2.previewMode && !Global.selectionManager.isSelectionDrag && !Global.selectionManager.isSelectionBoxDrag && !Input.GetKey(Global.moveKey1) && !Input.GetKey(Global.moveKey2) && !Input.GetKey(Global.rotateKey1) && !Input.GetKey(Global.rotateKey2) && !Input.GetKey(Global.moveXKey) && !Input.GetKey(Global.moveYKey) && !Input.GetKey(Global.moveZKey)) && (!Input.GetKey(Global.copyKey1) && !Input.GetKey(Global.copyKey1)) )
                {
                    
                    rotationX += Input.GetAxis("Mouse X") * GetSpeedX();
                    rotationY -= Input.GetAxis("Mouse Y") * GetSpeedY();

                    LastMouseTime = 0;
                    tmpSpeed=0;

                    Adjust360andClamp();
                }
                else if(Input.GetAxisRaw ("4th Axis") != 0 || Input.GetAxisRaw ("5th Axis") != 0 )
                {
                    // With invertX true (the default), stick yaw has the same sign as mouse yaw;
                    // likewise invertY true matches mouse pitch.
                    if(invertX){
                        rotationX += Input.GetAxisRaw ("4th Axis") * GetSpeedX()/2;
                    }else{
                        rotationX -= Input.GetAxisRaw ("4th Axis") * GetSpeedX()/2;
                    }

                    if (invertY)
                    {
                        rotationY -= Input.GetAxisRaw("5th Axis") * GetSpeedY() / 2;
                    }
                    else
                    {
                        rotationY += Input.GetAxisRaw("5th Axis") * GetSpeedY() / 2;
                    }

                    LastMouseTime = 0;
                    tmpSpeed=0;
                    Adjust360andClamp();

                }
                else
                {
                    if (EnableAutorotation)
                    {

                        LastMouseTime += Time.deltaTime;

                        if (LastMouseTime > WaitTimeTillAutoOrbitRotation)
                        {
                            if (AutoOrbitSpeed > tmpSpeed)
                            {
                                // Auto speed ramps up by 0.5 per second until it reaches
                                // AutoOrbitSpeed, about two seconds at the default 1. Yaw then
                                // changes by tmpSpeed × 6 degrees per second.
                                tmpSpeed += Time.deltaTime / 2;
                            }

                            rotationX += (tmpSpeed * xSpeed * Time.deltaTime);
                            Adjust360andClamp();
                        }

                    }
                }

                //  Drag Object with position and only cut Y rot
                if (enablePositionDrag)
                {
                    // Right-drag moves a helper transform from the target centre along the
                    // camera's right and forward axes; forward includes the camera's tilt, but the
                    // height is then replaced by the fixed centre height.
                    if (!Global.isTutorial && Input.GetMouseButton(1) && Global.selectionManager.isMultipleEditing == false)
                    {
                        float wSize = 10;

                        // mouse drag
                        float mouseDragSpeed = 0.25f;

                        newDragCenter.position = newDiff;

                        newDragCenter.Translate(transform.right * (-Input.GetAxis("Mouse X")) * mouseDragSpeed, Space.World);
                        newDragCenter.Translate(transform.forward * (-Input.GetAxis("Mouse Y")) * mouseDragSpeed, Space.World);

                        Vector3 checkPos = new Vector3(newDragCenter.position.x, (target.position.y + CenterHeight + heightUserValue), newDragCenter.position.z);

                        // A move is kept only if x and z stay strictly inside ±10. A step that
                        // would cross the edge is dropped whole, so the centre stops at the edge
                        // instead of sliding along it.
                        if (checkPos.x < wSize && checkPos.x > -wSize && checkPos.z < wSize && checkPos.z > -wSize)
                        {
                            newDiff = checkPos;
                        }
                    }
                    // keyboard position
                    if (Input.GetKeyDown(KeyCode.Home))
                    {
                        ReCenter(target.position.x, target.position.z);
                    }

                    // A factor of 10 × deltaTime closes about a sixth of the gap per frame at 60
                    // fps.
                    posDiff = Vector3.Lerp(posDiff, newDiff, (10 * Time.deltaTime));
                }
                
                 if (!Input.GetKey(KeyCode.LeftShift) && !Global.pocketUI2.inventoryVisible && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() == false)
                 {
                        // The scroll step grows with mouse sensitivity but never falls below 2:
                        // sensitivity 5 gives 1, raised to 2, while sensitivity 20 gives 4.
                        float zoom = Global.mouseSensivity * 0.2f;

                        if(zoom < 2)
                        {
                            zoom = 2;
                        }

                        // The Vertical axis also zooms, at 0.02 per frame and not scaled by frame
                        // time; the clamp keeps distance within its limits.
                        distance = Mathf.Clamp(distance - Input.GetAxisRaw("Vertical") * ZoomSpeed - Input.GetAxis("Mouse ScrollWheel") * zoom, distanceMin, distanceMax);
                    }

            }

            // Runs even while the pointer is over UI, so the camera keeps easing toward the last
            // targets.
            SmoothRotation(rotationX, rotationY);
        }
        
    }


    float GetSpeedX()
    {
        return Global.mouseSensivity * orbitSpeed / 100.0f * Time.deltaTime;
    }
    float GetSpeedY()
    {
        return Global.mouseSensivity * orbitSpeed / 100.0f * Time.deltaTime;
    }

    private void SmoothRotation(float x1, float y1)
    {
        xSmooth = Mathf.SmoothDamp(xSmooth, x1, ref xVelocity, smoothTime);
        ySmooth = Mathf.SmoothDamp(ySmooth, y1, ref yVelocity, smoothTime);

        Quaternion rotation = Quaternion.Euler(ySmooth, xSmooth, 0);
        transform.rotation = rotation;

        // Distance eases with a factor of 6 × deltaTime, slower than the centre's 10.
        tmpDistance = Mathf.Lerp(tmpDistance, distance, (Time.deltaTime * 6));

        // The camera sits tmpDistance back along its own forward axis from posDiff, so it always
        // faces the centre.
        transform.position = rotation * new Vector3(0, 0, -tmpDistance) + posDiff;
    }

    private void Adjust360andClamp()
    {
        if (rotationY < -360)
        {
            rotationY += 360;
        }
        else if (rotationY > 360)
        {
            rotationY -= 360;
        }


        // With the default limits of -1 to 75, the camera cannot go much below the centre or over
        // the top.
        rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
    }

    /// <summary>
    /// Keeps the current height offset and takes only x and z from the caller. It has a visible
    /// effect only while enablePositionDrag is on, through the Lerp in LateUpdate.
    /// </summary>
    public void ReCenter(float x, float z)
    {
        newDiff = new Vector3(x, target.position.y + CenterHeight + heightUserValue, z);
    }


}
