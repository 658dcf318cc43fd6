/*
 * Runs one pooled rocket blast. ActivateTrigger plays the child particle systems and, in that same
 * call, pushes the player, each active pooled enemy and each movable object in range once. Update
 * then adds up frame time and, after SecondsToLast seconds, stops the particles and deactivates
 * the object so the spawner can reuse it.
 */
using UnityEngine;

public class RocketExplosion : MonoBehaviour {

	float SecondsSinceActivated;
	float SecondsToLast = 0.5f; // This is the amount of seconds until the explosion has "run out of gas".
	bool IsActive;
	float SecondsToLastCollider = 0.025f;

	public Transform PlayerTorsoTransform;

	EnemyPool[] EnemyPoolScripts;
	MovableObjectPool[] MovableObjectPoolScripts;

	void Awake () {

		// Pools are looked up only once, so only pools that are active when this object awakes
		// receive pushes.
		EnemyPoolScripts = FindObjectsOfType<EnemyPool> ();
		MovableObjectPoolScripts = FindObjectsOfType<MovableObjectPool> ();

	}


	void Update () {

		if (IsActive) {

			SecondsSinceActivated += Time.deltaTime;
			if (SecondsSinceActivated >= SecondsToLast) {

				ParticleSystem[] tempPS = GetComponentsInChildren<ParticleSystem> ();
				foreach (ParticleSystem ps in tempPS) {
					ps.Stop ();
				}

				gameObject.SetActive (false);
				IsActive = false;

			}

		}

	}

	void PushPlayer () {
		
		Vector2 PlayerPos = new Vector2 (PlayerTorsoTransform.position.x, PlayerTorsoTransform.position.y);
		Vector2 RocketPos = new Vector2 (transform.position.x, transform.position.y);

		if (Vector2.Distance (PlayerPos, RocketPos) <= GameMaster.GM.GetRocketBlastRadius ()) {
		
			float tempForce = GameMaster.GM.GetRocketExplosionForce ();
			float tempRocketBlastRadius = GameMaster.GM.GetRocketBlastRadius ();

			// Example with a blast radius of 10: at distance 2 the gap of 8 exceeds 6, so the
			// force is scaled by 6. At distance 7 it is scaled by 3. At distance 10 the scale is 0
			// and no force is added. The push grows as the player gets closer but stops growing
			// inside 4 units.
			if (tempRocketBlastRadius - Vector2.Distance (PlayerPos, RocketPos) > tempRocketBlastRadius - 4.0f) {

				tempForce *= tempRocketBlastRadius - 4.0f;

			}
			else {

				tempForce *= tempRocketBlastRadius - Vector2.Distance (PlayerPos, RocketPos); // This basically makes the force stronger when the Player is closer

			}

			tempForce = Mathf.Abs (tempForce); // This is for making SURE nothing random and evil is done

			// The direction runs from the blast to the player, so together with the Abs above the
			// push always points away from the centre.
			Vector2 VectorBetweenTheTwoObjects = (PlayerPos - RocketPos).normalized;

			if (tempForce > 0.0f)
				PlayerTorsoTransform.GetComponent<Rigidbody2D>().AddForce(tempForce * VectorBetweenTheTwoObjects);


		}

	}


	void PushEnemies () {
	
		for (int i = 0; i < EnemyPoolScripts.Length; i++) {
		
			EnemyPoolScripts [i].PushEachActiveEnemyInVicinity (new Vector2 (transform.position.x, transform.position.y), GameMaster.GM.GetRocketBlastRadius ());
		
		}
	
	}


	void PushMovableObjects () {

		for (int i = 0; i < MovableObjectPoolScripts.Length; i++) {

			MovableObjectPoolScripts [i].PushEachActiveObjectInVicinity (new Vector2 (transform.position.x, transform.position.y), GameMaster.GM.GetRocketBlastRadius ());

		}

	}


	public void ActivateTrigger () {

		IsActive = true;

		ParticleSystem[] tempPS = GetComponentsInChildren<ParticleSystem> ();
		foreach (ParticleSystem ps in tempPS) {
			ps.Play ();
		}

		// Resetting the counter lets a reused explosion run its full SecondsToLast again. The
		// spawner activates the object before calling this method.
		SecondsSinceActivated = 0;

		PushPlayer ();
		PushEnemies ();
		PushMovableObjects ();

	}

}
