/*
 * Sets this object's x to the main camera's x each frame, keeping its own y and z.
 */
using UnityEngine;

public class CopyXPosFromCam : MonoBehaviour 
{
	Transform CamT;


	void Start () 
	{
		CamT = Camera.main.transform;
	}


	void Update () 
	{
		transform.position = new Vector3( CamT.position.x, transform.position.y, transform.position.z );
	}
}
