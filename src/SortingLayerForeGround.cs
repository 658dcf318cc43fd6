/*
 * Moves this object's particle renderer to the ForeGround sorting layer at start.
 */
using UnityEngine;

public class SortingLayerForeGround : MonoBehaviour {

	void Start () {
	
		GetComponent<ParticleSystem> ().GetComponent<Renderer> ().sortingLayerName = "ForeGround";
	
	}
}
