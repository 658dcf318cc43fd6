using UnityEngine;

public class Satellite : MonoBehaviour {

	Transform Tr;

	void Start () {

		Tr = transform;

	}

	/// <summary>
	/// The enemy component is looked up on the hit object first, then on its parent.
	/// </summary>
	void OnTriggerEnter2D (Collider2D Other) {

		if (Other.transform.tag == "Enemy") { // Tested on Bomber and Acid Drone successfully, only tested on the enemy that the logic itself was implemented on

		if (Other.transform.gameObject.GetComponent<Enemy> () != null) {
		
			Other.transform.gameObject.GetComponent<Enemy> ().DamageEnemy (50, false);

		} else if (Other.transform.parent.gameObject.GetComponent<Enemy> () != null) {
		
			Other.transform.parent.gameObject.GetComponent<Enemy> ().DamageEnemy (50, false);

		}

			// The satellite disappears on any object tagged "Enemy", even when no Enemy component
			// was found.
			gameObject.SetActive (false);



		}

	}

}
