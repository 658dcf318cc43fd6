/*
 * Holds a body to whatever "Grab"-tagged trigger it touches by enabling a HingeJoint2D, then
 * briefly refuses pieces of the same rope. A grab stores the colliders of every child under the
 * grabbed collider's parent. Update clears that list 1.5 seconds later, and OnTriggerEnter2D skips
 * any collider still in it. Grabbers on enemies clear the list every frame and always grab.
 */
using UnityEngine;

public class Grabber : MonoBehaviour {

	public bool IsPartOfEnemy = false;
	public HingeJoint2D GrabbingJoint;
	Collider2D[] LastConnectedColliders;
	float TimeSinceSameRopeIgnored;
	float SameRopeIgnoreTime = 1.5f;
	public bool PresetGrabber;////Some grabbers are already attached at start

	void OnEnable () {
		LastConnectedColliders = new Collider2D[0];
		GrabbingJoint.enabled = false;
		TimeSinceSameRopeIgnored = 0;
	}

	void Update () {
		// Enemy grabbers go straight to the clearing branch, so their list never survives a frame.
		if(TimeSinceSameRopeIgnored < SameRopeIgnoreTime && !IsPartOfEnemy){
			TimeSinceSameRopeIgnored += Time.deltaTime;
		}else{
			if(LastConnectedColliders.Length > 0){
				LastConnectedColliders = new Collider2D[0];
			}
		}
	}

	public void GrabSpecific(Rigidbody2D rigidbodyToGrab){
		GrabbingJoint.enabled = true;
		GrabbingJoint.connectedBody = rigidbodyToGrab;
		// The connected anchor takes the joint's own anchor values, so the same local coordinates
		// are used on both bodies.
		GrabbingJoint.connectedAnchor = GrabbingJoint.anchor;
	}

	void OnTriggerEnter2D(Collider2D other){
		if(!PresetGrabber && other.tag == "Grab"){
			// While the joint is on, new triggers are ignored; ReleaseGrip must run before another
			// grab.
			if (!GrabbingJoint.enabled && LastConnectedColliders != null) {
				bool grabbingPreviousLink = false;
				if (LastConnectedColliders.Length > 0) {
					for (int i = 0; i < LastConnectedColliders.Length; i++) {
						if (other == LastConnectedColliders [i]) {
							grabbingPreviousLink = true;
						}
					}
				} 
				if (!grabbingPreviousLink || IsPartOfEnemy) {///If enemies have grabbers, always grab
					GrabbingJoint.enabled = true;
					GrabbingJoint.connectedBody = other.attachedRigidbody;
					GrabbingJoint.connectedAnchor = GrabbingJoint.anchor;
					// A child without a Collider2D leaves a null entry, which never matches a
					// trigger collider.
					LastConnectedColliders = new Collider2D[other.transform.parent.childCount];
					int aIndex = 0;
					foreach (Transform child in other.transform.parent.transform) {
						LastConnectedColliders [aIndex] = child.GetComponent<Collider2D> ();
						aIndex++;
					}
					TimeSinceSameRopeIgnored = 0;
				} 
			}
		}
	}

	public void ReleaseGrip () {
		GrabbingJoint.enabled = false;
	}

	public bool GetGrabbingJointEnabled () {
		return GrabbingJoint.enabled;
	}
}
