/*
 * Runs an idle orbit around a fixed point above target, which the user can take over by left-drag.
 * Without a drag, LateUpdate's auto-rotation speeds up, then slows through zero into reverse and
 * back, drawing new random speeds at each turning point. Update steps the centre height with
 * PageUp/PageDown. SmoothRotation eases rotation and distance and places the camera behind the
 * eased rotation, facing the centre.
 */
using UnityEngine;

public class OrbitStartCam : MonoBehaviour
{
    public Transform target;

    public float CenterHeight;

    float xSpeed = 2f;
    float ySpeed = 1.5f;
    float autoXSpeed = 2f;
    float autoYSpeed = 1.5f;

    public float minimumY = -1;
    public float maximumY = 75;

    public float distance = 6.0f;
    public float distanceMin = 5f;
    public float distanceMax = 20.0f;

    float smoothTime = 0.25f;
    Vector3 posDiff = Vector3.zero;

    float orbitSpeed = 3000f;

    float ZoomSpeed = 0.02f;


    public float AutoOrbitSpeed = 1f;
    /// <summary>
    /// True while tmpSpeed climbs toward AutoOrbitSpeed, false while it falls toward the negative
    /// of it.
    /// </summary>
    bool faster = true;
    bool EnableAutorotation = true;

    private float rotationX;
    private float rotationY;
    private float xSmooth;
    private float ySmooth;
    private float xVelocity = 0f;
    private float yVelocity = 0f;

    Vector2 pos;
    float tmpDistance = 0f;

    float tmpSpeed;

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

        posDiff = new Vector3(target.position.x, target.position.y + CenterHeight, target.position.z);

        // A yaw target of 15 against a smoothed yaw of 0 gives a short opening swing.
        rotationX = 15;
        xSmooth = 0;

    }

    void Update()
    {


        // No Shift check here; each press moves the centre straight to the new height, with no
        // glide.
        if ((Input.GetKeyDown(KeyCode.PageUp)) && heightUserValue < 1)
        {
            //heighUserValue going up
            heightUserValue += 0.25f;
            posDiff = new Vector3(target.position.x, target.position.y + CenterHeight + heightUserValue, target.position.z);
        }


        if ((Input.GetKeyDown(KeyCode.PageDown)) && heightUserValue > -1)
        {
            //heighUserValue going down
            heightUserValue -= 0.25f;
            posDiff = new Vector3(target.position.x, target.position.y + CenterHeight + heightUserValue, target.position.z);
        }
    }

    void LateUpdate()
    {
        if (target)
        {
            
            if (Input.GetMouseButton(0))
            {

                rotationX += Input.GetAxis("Mouse X") * GetSpeedX();
                rotationY -= Input.GetAxis("Mouse Y") * GetSpeedY();
                
                // A drag resets auto speed to 0, so after release the auto orbit restarts from
                // standstill.
                tmpSpeed = 0;

                Adjust360andClamp();
            }
            else
            {
                if (EnableAutorotation)
                {

                    if (AutoOrbitSpeed > tmpSpeed && faster)
                    {
                        tmpSpeed += Time.deltaTime / 2;
                    }
                    else
                    {
                        if (faster)
                        {
                            // At the top of a swing, a new peak of 0.5–1.5, a yaw factor of
                            // 1.5–3.5 and a pitch factor of -3 to 3 are drawn, so the pitch drift
                            // can change direction on each swing.
                            faster = false;
                            AutoOrbitSpeed = Random.Range(0.5f, 1.5f);
                            autoXSpeed = Random.Range(1.5f, 3.5f);
                            autoYSpeed = Random.Range(-3f, 3f);
                        }

                        // Reverses once speed reaches the negative of the current AutoOrbitSpeed.
                        // For example, the peak is reached at 1.0 and 0.7 is drawn, so speed falls
                        // to -0.7; a new draw of 1.3 then becomes the next peak.
                        if (tmpSpeed <= (-AutoOrbitSpeed))
                        {
                            faster = true;
                            AutoOrbitSpeed = Random.Range(0.5f, 1.5f);
                            autoXSpeed = Random.Range(1.5f, 3.5f);
                            autoYSpeed = Random.Range(-3f, 3f);
                        }
                        tmpSpeed -= Time.deltaTime / 2;

                    }

                    // Pitch drift is clamped to -1..75 by Adjust360andClamp, so downward swings
                    // stop at -1.
                    rotationX += (tmpSpeed * autoXSpeed * Time.deltaTime);
                    rotationY += (tmpSpeed * autoYSpeed * Time.deltaTime);
                    Adjust360andClamp();
                }

            }

            SmoothRotation(rotationX, rotationY);
        }

        // Runs every frame, even without a target, and the scroll axis is subtracted unscaled.
        distance = Mathf.Clamp(distance - Input.GetAxisRaw("Vertical") * ZoomSpeed - Input.GetAxis("Mouse ScrollWheel"), distanceMin, distanceMax);
    }


    float GetSpeedX()
    {
        // xSpeed 2 × 3000 / 100 = 60 per axis unit per second, about 1 degree per unit at 60 fps;
        // ySpeed 1.5 gives 45.
        return xSpeed * orbitSpeed / 100.0f * Time.deltaTime;
    }
    float GetSpeedY()
    {
        return ySpeed * orbitSpeed / 100.0f * Time.deltaTime;
    }

    private void SmoothRotation(float x1, float y1)
    {
        xSmooth = Mathf.SmoothDamp(xSmooth, x1, ref xVelocity, smoothTime);
        ySmooth = Mathf.SmoothDamp(ySmooth, y1, ref yVelocity, smoothTime);

        Quaternion rotation = Quaternion.Euler(ySmooth, xSmooth, 0);
        transform.rotation = rotation;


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


        // Keeps pitch between the inspector limits, by default -1 to 75.
        rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
    }

}
