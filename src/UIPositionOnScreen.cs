using UnityEngine;

/// <summary>
/// Places the object a world distance from the top or bottom screen edge of the UI camera; x and z
/// are left unchanged.
/// </summary>
public class UIPositionOnScreen : MonoBehaviour {

	public bool UseBottom;
	public float PosFromTopOrBottom;
	public UnityEngine.Camera CameraToUse;

	void Start () {

		if (!CameraToUse) {

			// When no camera is assigned, an object named "UICamera" must exist with a Camera
			// component.
			CameraToUse = GameObject.Find ("UICamera").GetComponent<Camera> ();

		}

		if (UseBottom) {

			Vector3 ScreenBottom = CameraToUse.ScreenToWorldPoint (new Vector3 (0, 0, 10)); // 10 = Planedistance = the camera distance from the gameobject that this script is attached to
			transform.position = new Vector3 (transform.position.x, ScreenBottom.y + PosFromTopOrBottom, transform.position.z);
		
		} else {

			// Screen.height is the top edge in screen space, so the offset is subtracted to move
			// the object downward.
			Vector3 ScreenTop = CameraToUse.ScreenToWorldPoint (new Vector3 (0, Screen.height, 10)); // 10 = Planedistance = the camera distance from the gameobject that this script is attached to
			transform.position = new Vector3 (transform.position.x, ScreenTop.y - PosFromTopOrBottom, transform.position.z);
		
		}

	}

	/// <summary>
	/// Repositions at once using the camera resolved in Start, so it must not be called before
	/// Start.
	/// </summary>
	public void SetNewValue(float newPos)
	{
		PosFromTopOrBottom = newPos;

		if (UseBottom) {

			Vector3 ScreenBottom = CameraToUse.ScreenToWorldPoint (new Vector3 (0, 0, 10)); // 10 = Planedistance = the camera distance from the gameobject that this script is attached to
			transform.position = new Vector3 (transform.position.x, ScreenBottom.y + PosFromTopOrBottom, transform.position.z);

		} else {

			Vector3 ScreenTop = CameraToUse.ScreenToWorldPoint (new Vector3 (0, Screen.height, 10)); // 10 = Planedistance = the camera distance from the gameobject that this script is attached to
			transform.position = new Vector3 (transform.position.x, ScreenTop.y - PosFromTopOrBottom, transform.position.z);

		}

	}

}
