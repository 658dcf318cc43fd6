using UnityEngine;

/// <summary>
/// On-screen touch control for one half of the screen. As the aim stick it gives the finger's push
/// from where it went down, a full push having length 1; as the shooting button it only gives taps.
/// </summary>
public class Joystick : MonoBehaviour {

	public bool UseRightHalfOfScreen;
	public float FullPushInPixels = 100f;
	public int tapCount;
	public Vector2 position;
	bool IsAimJoystick;
	int FingerIdFollowed = -1;
	Vector2 FingerDownPosition;

	void Update () {
		tapCount = 0;
		position = Vector2.zero;
		bool followedFingerFound = false;
		foreach (Touch touch in Input.touches) {
			if (touch.fingerId == FingerIdFollowed) {
				followedFingerFound = true;
				FollowTouch(touch);
			}
		}
		if (!followedFingerFound) {
			FingerIdFollowed = -1;
			foreach (Touch touch in Input.touches) {
				// A new finger is taken only on this joystick's own half of the screen.
				if (FingerIdFollowed == -1 && (touch.position.x > Screen.width / 2) == UseRightHalfOfScreen) {
					FingerIdFollowed = touch.fingerId;
					FingerDownPosition = touch.position;
					FollowTouch(touch);
				}
			}
		}
	}

	void FollowTouch (Touch touch) {
		tapCount = touch.tapCount;
		if (IsAimJoystick) {
			position = (touch.position - FingerDownPosition) / FullPushInPixels;
			if (position.magnitude > 1) {
				position = position.normalized;
			}
		}
	}

	public void SetAimJoystick () {
		IsAimJoystick = true;
	}

	public void SetShootingButton () {
		IsAimJoystick = false;
	}
}
