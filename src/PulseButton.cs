/*
 * Animates a UI element: it first flies in from fifteen times its size and offset, then, if pulse
 * is set, grows and turns briefly at random, growing intervals. Update drives both phases, and the
 * Pulse coroutine only sets nextPulse once its delay has passed. With startScaleSpeed 40 the intro
 * shrinks from 15 to 1 in about 0.35 seconds. Each pulse grows at 4 per second up to 1.4 while
 * turning 60 degrees per second, then plays back to scale 1 and no rotation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PulseButton : MonoBehaviour {

    private bool nextPulse = false;
    private bool back = false;
    private float scaleSpeed = 4f;
    private float rotationSpeed = 60;

    /// <summary>
    /// Extra delay added before each later pulse. It starts at 0 and rises by 2 per pulse to a cap
    /// of 30.
    /// </summary>
    private float minMaxAddValue = 0f;
    private bool startAnimation = true;

    private float posX;
    private float posY;

    public bool pulse = true;
    private float startScaleValue = 15f;
    public float startScaleSpeed = 40;
    public float PulseTime = 2f;

    void Start() {
        // The intro starts at scale 15, and posX/posY keep the resting anchored position so it can
        // be scaled the same way.
        transform.GetComponent<RectTransform>().localScale = new Vector3(startScaleValue, startScaleValue, 1);
        posX = this.transform.GetComponent<RectTransform> ().anchoredPosition.x;
        posY = this.transform.GetComponent<RectTransform> ().anchoredPosition.y;
    }

	void Update () {
        if (nextPulse) {
            // Growth phase: runs until scale x reaches 1.4, about 0.1 seconds at speed 4.
            if (transform.localScale.x < 1.4f && !back)
            {
                transform.localScale = new Vector3(transform.localScale.x + Time.deltaTime * scaleSpeed, transform.localScale.y + Time.deltaTime * scaleSpeed, transform.localScale.z);
                transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + Time.deltaTime * rotationSpeed);
            }
            else
            {
                // Once back is set, the else branch runs on later frames even after the scale
                // falls under 1.4 again, so the pulse shrinks instead of growing again.
                if (!back)
                    back = true;

                if (transform.localScale.x > 1)
                {
                    transform.localScale = new Vector3(transform.localScale.x - Time.deltaTime * scaleSpeed, transform.localScale.y - Time.deltaTime * scaleSpeed, transform.localScale.z);
                    transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z - Time.deltaTime * rotationSpeed);
                }
                else
                {
                    nextPulse = false;
                    back = false;
                    // Scale and rotation snap back exactly, which clears any overshoot from
                    // frame-sized steps.
                    transform.localScale = new Vector3(1, 1, 1);
                    transform.rotation = Quaternion.Euler(0, 0, 0);
                    if (minMaxAddValue < 30f)//Darf höchstens bis 30 erhöht werden. Sonst läuft das Objekt aus dem Bild.
                    {
                        minMaxAddValue += 2;
                    }
                    // Example with PulseTime 2: after the first pulse the extra delay is 2, so the
                    // next wait is between 4 and 6 seconds. After fifteen pulses it stays between
                    // 32 and 34.
                    StartCoroutine("Pulse", Random.Range(PulseTime + minMaxAddValue, PulseTime * 2 + minMaxAddValue));
                }
            }
        }

        if (startAnimation) {
            startScaleValue -= Time.deltaTime * startScaleSpeed;
            if (startScaleValue > 1) {
                transform.GetComponent<RectTransform>().localScale = new Vector3(startScaleValue, startScaleValue, 1);
                // Multiplying the resting position by the current scale makes the element slide in
                // toward its place while it shrinks.
                transform.GetComponent<RectTransform> ().anchoredPosition = new Vector2(posX * startScaleValue, posY * startScaleValue);
            } else {
                startScaleValue = 1;
                transform.GetComponent<RectTransform>().localScale = new Vector3(startScaleValue, startScaleValue, 1);
                transform.GetComponent<RectTransform> ().anchoredPosition = new Vector2(posX, posY);
                if (pulse) {
                    // The first pulse waits exactly PulseTime. When pulse is false, nextPulse is
                    // never set and the element stays still.
                    StartCoroutine ("Pulse", PulseTime);
                }
                startAnimation = false;
            }
        }

    }

    IEnumerator Pulse(float t)
    {
        yield return new WaitForSeconds(t);
        nextPulse = true;
    }

}
