/*
 * Pins this object to another transform's position every frame and spins it about z at
 * RotationSpeed degrees per second.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {

	public float RotationSpeed;
	public Transform RotateAroundTransform;
	Transform Tr;

	void Awake () {

		Tr = transform;

	}


	void Update () {
		
		Tr.position = RotateAroundTransform.position;
		Tr.Rotate (Vector3.forward * Time.deltaTime * RotationSpeed, Space.Self);

	}
}
