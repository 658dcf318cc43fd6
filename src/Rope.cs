/*
 * Resets a hinged rope each time it is enabled. Child pieces, cached in hierarchy order in Awake,
 * lose all velocity. The first piece's hinge is anchored at this object's position and tilted 5
 * degrees. When AttachedFormBothEnds is set, LastHinge is anchored 14.5 units to the right.
 */
using UnityEngine;

public class Rope : MonoBehaviour {

	GameObject[] RopePieces;

	public bool AttachedFormBothEnds;
	public HingeJoint2D LastHinge;

	void Awake () {

		RopePieces = new GameObject[transform.childCount];

		int i = 0;
		foreach (Transform ts in transform) {
			RopePieces[i] = ts.gameObject;
			i++;
		}

	}

	void OnEnable () {

		for (int i = 0; i < RopePieces.Length; i++) {

			RopePieces[i].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			RopePieces[i].GetComponent<Rigidbody2D>().angularVelocity = 0.0f;

		}

		RopePieces [0].GetComponent<HingeJoint2D> ().connectedAnchor = transform.position;
		RopePieces [0].transform.eulerAngles = new Vector3 (0.0f, 0.0f, 5.0f);

		if (AttachedFormBothEnds)
			LastHinge.connectedAnchor = transform.position + new Vector3 (14.5f, 0.0f, 0.0f);

	}

}
