/*
 * Shows scaled elapsed time as two-digit minutes and seconds. TimeSpan.Minutes wraps at 60, so
 * hours are not shown, and the timer stops while Time.timeScale is 0.
 */
using UnityEngine;
using System;

public class Timer : MonoBehaviour {

	tk2dTextMesh TimerText;
	
	double timer;
	
	void Start () {
		
		TimerText = GetComponent<tk2dTextMesh> ();
		
		TimeSpan time = TimeSpan.FromSeconds (timer);
		TimerText.text = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);

	}
	
	void Update () {
		
		timer += Time.deltaTime;
		
		TimeSpan time = TimeSpan.FromSeconds (timer);
		TimerText.text = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);

	}

}
