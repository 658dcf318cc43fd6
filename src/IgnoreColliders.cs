/*
 * At start, stops this object's 2D collider from colliding with every listed collider.
 */
using UnityEngine;
public class IgnoreColliders : MonoBehaviour {
	public Collider2D[] IgnoredColliders;
	private void Start () {
		for ( int i = 0; i < this.IgnoredColliders.Length; i++ ) {
			// Each call needs a Collider2D on this object to pair with.
			Physics2D.IgnoreCollision(GetComponent<Collider2D>(),this.IgnoredColliders[i]);
		}
	}
}
