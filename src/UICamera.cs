/*
 * Draws the attached camera at depth 3, over lower-depth cameras, without clearing.
 */
using UnityEngine;

public class UICamera : MonoBehaviour {

	void Start () {

		GetComponent<Camera> ().depth = 3.0f;
		GetComponent<Camera> ().clearFlags = CameraClearFlags.Nothing;

	}
		
}
