using UnityEngine;

/// <summary>
/// Pooled rocket that faces its velocity, steers toward an enemy that enters its trigger once
/// guided rockets are on, and hands its impact point to the spawner for the explosion.
/// </summary>
public class Rocket : MonoBehaviour {

	RocketSpawner RocketSpawnerScript;
	bool HasExploded;
	public Camera MainCam;
	Transform FollowedEnemyTransform;
	bool IsFollowingEnemy;
	Rigidbody2D rb;
	bool UsingGuidedRockets;
	Transform tr;
	Collider2D col;
	public MeshRenderer RocketSpriteRenderer;
	public MeshRenderer SANTARocketSpriteRenderer;


	void Awake () {

		rb = GetComponent<Rigidbody2D> ();
		col = GetComponent<Collider2D> ();
		tr = transform;

	}


	/// <summary>
	/// Rotation follows velocity, so a rocket at rest points along +x because Atan2(0, 0) is 0.
	/// </summary>
	void Update () {

		Vector2 v = rb.velocity;
		var angle = Mathf.Atan2 (v.y, v.x) * Mathf.Rad2Deg;

		tr.rotation = Quaternion.AngleAxis (angle, Vector3.forward);

		// The rocket is deactivated once it passes the right screen edge, which returns it to the
		// pool without an explosion.
		Vector3 vScreenPos = MainCam.ScreenToWorldPoint (new Vector3 (MainCam.pixelWidth, 0.0f, 0.0f));
		if (tr.position.x > vScreenPos.x)
			gameObject.SetActive (false);

	}
	
	void FixedUpdate () {

		// Steering needs both flags, because IsFollowingEnemy is only set while guided rockets are
		// active.
		if (IsFollowingEnemy && UsingGuidedRockets) {

			Vector2 FollowedEnemyPos = new Vector2 (FollowedEnemyTransform.position.x, FollowedEnemyTransform.position.y);
			Vector2 TransPos = new Vector2 (tr.position.x, tr.position.y);

			Vector2 VectorBetweenTheTwoObjects = (FollowedEnemyPos - TransPos).normalized;

			// The force is scaled by fixedDeltaTime, so 1050 gives about 21 per step at the
			// default 0.02 s step.
			rb.AddForce (VectorBetweenTheTwoObjects * 1050 * Time.fixedDeltaTime);

		}

	}


	public void SwitchToSantaRocket () {

		RocketSpriteRenderer.enabled = false;
		SANTARocketSpriteRenderer.enabled = true;

	}

	void OnTriggerEnter2D (Collider2D Other) {

		// Only the first enemy to enter is tracked; later enemies are ignored until the rocket
		// leaves a trigger.
		if (UsingGuidedRockets && !IsFollowingEnemy && Other.tag == "Enemy") {

			FollowedEnemyTransform = Other.transform;
			IsFollowingEnemy = true;
			rb.velocity *= 0.86f; // The rocket is slowed down a little, to give it more agility when the guided rockets update activates

		}

	}

	void OnTriggerExit2D (Collider2D Other) {

		if (UsingGuidedRockets && IsFollowingEnemy) { // IsFollowingEnemy is only checked, to avoid any derp in the system
			
			IsFollowingEnemy = false;

		}


	}

	void OnCollisionEnter2D (Collision2D Other) {

		if (!HasExploded) { // This block is just to make sure a rocket doesn't collide with more than one object

			// Only the Movable and Enemy layers get the damage check; the rocket explodes on any
			// collision.
			if (Other.gameObject.layer == LayerMask.NameToLayer("Movable") || Other.gameObject.layer == LayerMask.NameToLayer("Enemy")) {

				if (Other.gameObject.GetComponent<Enemy> ()) {

					Other.gameObject.GetComponent<Enemy> ().DamageEnemy (2, false);

				}

			}

			GameMaster.GM.CustomShake (0.05f, 0.05f, 0.02f); // Custom shake with closer distance

			// Going kinematic with the collider off stops further hits before the object is
			// deactivated.
			HasExploded = true;
			rb.isKinematic = true;
			col.enabled = false;

			if (RocketSpawnerScript) {
				RocketSpawnerScript.StartRocketExplosion (tr.position);
			}


			IsFollowingEnemy = false; // This has to be set, otherwise you can't get multiple guided rockets on enemies at a time. HasExploded is just set to not cause this check for guided rockets.

			gameObject.SetActive (false);

		}

	}
		

	public void ActivateGuidedRockets () {
		
		UsingGuidedRockets = true;

	}


	/// <summary>
	/// Called by the spawner on every launch to undo the explosion state, because pooled rockets
	/// are reused.
	/// </summary>
	public void ActivateRocket (RocketSpawner rs) {
		RocketSpawnerScript = rs;

		HasExploded = false;
		rb.isKinematic = false;
		col.enabled = true;

	}

}
