using UnityEngine;

/// <summary>
/// Pops the scale up by ScaleChangeAmount, then shrinks it each frame by ScaleChangeSpeed until it
/// reaches the original height.
/// </summary>
public class ScaleUpEffect : MonoBehaviour {

	Vector3 OriginalScale;
	bool ScaleEffectActive;
	bool ScaleDirectionChanged;
	public float ScaleChangeAmount = 1.1f;
	public float ScaleChangeSpeed = 0.99f;

	public bool UseOnlyYAxis; // E.g. For the Music icon, as it pings like crazy otherwise.
	bool PingPongAfterThisEffect;

	void Start () {

		// Original scale is captured in Start, so a StartScaleEffect call before Start would have
		// no baseline.
		OriginalScale = transform.localScale;

	}


	void Update () {

		if (ScaleEffectActive) {

			ScaleEffect ();

		}

	}


	public void StartScaleEffect () {

		ScaleEffectActive = true;

		if (UseOnlyYAxis) {
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y * ScaleChangeAmount, transform.localScale.z);
		}
		else
			transform.localScale *= ScaleChangeAmount;

	}

	public void ActivateRelatedPingPongRealTimeAfterScaleEffect () {

		PingPongAfterThisEffect = true;

	}


	void ScaleEffect () {

		// Only y is compared, so with uniform scaling the x and z axes follow the same curve.
		if (transform.localScale.y > OriginalScale.y) { // If Current scale is higher than Original Scale, make it smaller

			if (UseOnlyYAxis) {

				transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y * ScaleChangeSpeed, transform.localScale.z);

			}

			else
				transform.localScale *= ScaleChangeSpeed;

		} else { // When Current Scale is close to where it should be, just set it to where it should be

			// The final frame snaps back exactly, because multiplying never lands on the original
			// value.
			transform.localScale = OriginalScale; // So there is no weirdness remaining on Size afterwards.

			ScaleEffectActive = false;

			if (PingPongAfterThisEffect && GetComponent<PingPongScaleWithRealTime> ()) {

				GetComponent<PingPongScaleWithRealTime> ().enabled = true;

			}
		}

	}

}
