/*
 * Pulses x and y scale on unscaled real time, so it still animates while timeScale is zero.
 */
using UnityEngine;

public class PingPongScaleWithRealTime : MonoBehaviour {

	Vector3 OriginalScale;
	float ScaleAmount = 1;
	public float ScaleAmountMax = 0.1f;
	public float TimeScale = 0.1f;

	// Use this for initialization
	void Start () {
		OriginalScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
	
		ScaleAmount = Hermite (Mathf.PingPong (Time.realtimeSinceStartup * TimeScale, ScaleAmountMax));
	
		transform.localScale = new Vector3 (OriginalScale.x + ScaleAmount, OriginalScale.y + ScaleAmount, OriginalScale.z);

	}
	
	float Hermite(float t)
	{
		// Smoothstep 3t² − 2t³; t of 0.1 gives 0.03 − 0.002 = 0.028.
		return (-t * t * t * 2 + t * t * 3);
	}
}
