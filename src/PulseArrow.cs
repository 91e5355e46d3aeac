/*
 * Animates an arrow and a text tip. Two seconds after Start the arrow appears at scale 15 and
 * shrinks to 1, and a second after it appears the tip widens from zero. When the shrink ends, the
 * arrow pulses repeatedly if pulse is set. Update runs three flag-driven animations
 * (startAnimation, setStartTip, nextPulse), and the coroutines only flip those flags after a
 * delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PulseArrow : MonoBehaviour{
	private float scaleSpeed=4;
	private float rotationSpeed=60;
	public bool pulse=true;
	private bool nextPulse=false;
	private bool back=false;
	/// <summary>
	/// Current arrow scale during the intro shrink. It starts at 15 and is clamped to 1 at the end.
	/// </summary>
	private float startScaleValue=15;
	public float startScaleSpeed=40;
	public float PulseTime=2;
	public GameObject arrow;
	public GameObject textHolder;
	private bool firstRun=true;
	/// <summary>
	/// Grows by 2 after each pulse until it reaches 30, lengthening the wait. With PulseTime 2, the
	/// second wait is 4 to 6 s and the wait tops out at 32 to 34 s.
	/// </summary>
	private float minMaxAddValue;
	private bool startAnimation=false;
	private float posX;
	private float posY;
	private bool setStartTip=false;
	
	void Start() {
		arrow.transform.GetComponent<RectTransform>().localScale=new Vector3(startScaleValue,startScaleValue,1);
		// The anchored position is stored so the intro can scale it along with the arrow and
		// restore it exactly.
		posX=arrow.transform.GetComponent<RectTransform>().anchoredPosition.x;
		posY=arrow.transform.GetComponent<RectTransform>().anchoredPosition.y;
		// Tip starts with x scale 0, which keeps it invisible until ShowTip sets setStartTip.
		textHolder.GetComponent<RectTransform>().localScale=new Vector3(0,1,1);
		arrow.SetActive(false);
		StartCoroutine(ShowArrow());
	}
	void Update(){
		//Pulse Arrow
		if (nextPulse) {
			// Grow phase: scale rises by 4 per second and the arrow rotates 60 degrees per second
			// until x reaches 1.4, about 0.1 s. The shrink phase then undoes both.
			if (arrow.transform.localScale.x<1.4f && !back) {
				arrow.transform.localScale=new Vector3(arrow.transform.localScale.x+Time.deltaTime*scaleSpeed,arrow.transform.localScale.y+Time.deltaTime*scaleSpeed,arrow.transform.localScale.z);
				arrow.transform.rotation=Quaternion.Euler(arrow.transform.eulerAngles.x,arrow.transform.eulerAngles.y,arrow.transform.eulerAngles.z+Time.deltaTime*rotationSpeed);
			}else{
				if (!back) {
					back=true;
					if (firstRun) {
						firstRun=false;
					}
				}
				if (arrow.transform.localScale.x>1) {
					arrow.transform.localScale=new Vector3(arrow.transform.localScale.x-Time.deltaTime*scaleSpeed,arrow.transform.localScale.y-Time.deltaTime*scaleSpeed,arrow.transform.localScale.z);
					arrow.transform.rotation=Quaternion.Euler(arrow.transform.eulerAngles.x,arrow.transform.eulerAngles.y,arrow.transform.eulerAngles.z-Time.deltaTime*rotationSpeed);
				}else{
					// Snaps to exact scale 1 and zero rotation so per-frame overshoot never builds
					// up between pulses.
					nextPulse=false;
					back=false;
					arrow.transform.localScale=new Vector3(1,1,1);
					arrow.transform.rotation=Quaternion.Euler(0,0,0);
					if (minMaxAddValue<30) {minMaxAddValue+=2;}
					// Starts Pulse by name with a random float delay; Pulse sets nextPulse again
					// after that time.
					StartCoroutine("Pulse",Random.Range(PulseTime+minMaxAddValue,(PulseTime*2)+minMaxAddValue));
				}
			}
		}

		if (startAnimation) {
			// At the default 40 per second, going from 15 to 1 takes 14 / 40 = 0.35 s.
			startScaleValue-=Time.deltaTime*startScaleSpeed;
			if (startScaleValue>1) {
				arrow.transform.GetComponent<RectTransform>().localScale=new Vector3(startScaleValue,startScaleValue,1);
				//Hotfix wegen ScaleFaktor Problem
				arrow.transform.GetComponent<RectTransform>().anchoredPosition=new Vector2(posX*startScaleValue,posY*startScaleValue);
			}else{
				startScaleValue=1;
				arrow.transform.GetComponent<RectTransform>().localScale=new Vector3(startScaleValue,startScaleValue,1);
				//Hotfix wegen ScaleFaktor Problem
				arrow.transform.GetComponent<RectTransform>().anchoredPosition=new Vector2(posX,posY);
				// Pulsing begins only after the intro and only if pulse is true at that moment.
				if (pulse) {StartCoroutine("Pulse",PulseTime);}
				startAnimation=false;
			}
		}

		if (setStartTip) {
			// The tip widens by 3 per second and snaps to 1 once the next step would reach 0.98,
			// after about a third of a second.
			float newScale=textHolder.GetComponent<RectTransform>().localScale.x+Time.deltaTime*3;
			if (newScale<0.98f) {
				textHolder.GetComponent<RectTransform>().localScale=new Vector3(newScale,1,1);
			}else{
				textHolder.GetComponent<RectTransform>().localScale=new Vector3(1,1,1);
				setStartTip=false;
			}
		}
	}
	IEnumerator Pulse(float t)  {
		yield return new WaitForSeconds(t);
		nextPulse=true;
	}
	IEnumerator ShowArrow()  {
		// Sequence: wait 2 s, show the arrow and start the intro shrink, then 1 s later start the
		// tip.
		yield return new WaitForSeconds(2);
		arrow.SetActive(true);
		startAnimation=true;
		StartCoroutine(ShowTip());
	}
	IEnumerator ShowTip()  {
		yield return new WaitForSeconds(1);
		setStartTip=true;
	}
}
