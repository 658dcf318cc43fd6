/*
 * Owns the rocket and explosion pools, which Awake fills from the children of two parent objects
 * and deactivates. LaunchRocket takes the next rocket in round-robin order, resets it, fires it
 * along weaponForward and kicks the hero's torso the opposite way. StartRocketExplosion, which a
 * rocket calls on impact, places the next pooled explosion. Each index wraps to 0 after the last
 * child, so a rocket that is still flying is taken again once every rocket has been fired. Each
 * parent needs at least one child.
 */
using UnityEngine;

public class RocketSpawner : MonoBehaviour {

	public Hero HeroScript;
	public Grabber GrabLadderScript;

	public GameObject RocketsParent;
	GameObject[] Rockets;
	public GameObject RocketExplosionsParent;
	GameObject[] RocketExplosions;

	int RocketsIndex;
	int RocketExplosionIndex;

	Rocket[] RocketScripts;


	void Awake () {

		Rockets = new GameObject[RocketsParent.transform.childCount];
		RocketExplosions = new GameObject[RocketExplosionsParent.transform.childCount];
		RocketScripts = new Rocket[RocketsParent.transform.childCount];

		int i = 0;
		foreach (Transform ts in RocketsParent.transform) {
			Rockets[i] = ts.gameObject;
			RocketScripts[i] = ts.gameObject.GetComponent<Rocket> ();
			ts.gameObject.SetActive (false);

			i++;
		}

		i = 0;
		foreach (Transform ts in RocketExplosionsParent.transform) {
			RocketExplosions[i] = ts.gameObject;
			ts.gameObject.SetActive (false);

			i++;
		}

	}


	public void SwitchSantaRocketsOn () {
		
		for (int i = 0; i < RocketScripts.Length; i++) {
		
			RocketScripts [i].SwitchToSantaRocket ();

		}
	
	}


	public void LaunchRocket (Vector3 weaponForward) {
	
	// Velocity is cleared before activation so a reused rocket loses its old motion.
	// ActivateRocket then re-enables its physics and collider before the new force is added.
	Rockets[RocketsIndex].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
	Rockets[RocketsIndex].SetActive(true);

	RocketScripts[RocketsIndex].ActivateRocket (this);
	


	Rockets[RocketsIndex].transform.position = transform.position;
	Rockets[RocketsIndex].transform.rotation = transform.rotation;
	Rockets[RocketsIndex].GetComponent<Rigidbody2D>().AddForce(GameMaster.GM.GetRocketSpeed() * weaponForward);

	float tempUnGripForceMultipl = 1.0f;
	// The grip is read before ReleaseGrip clears it. The recoil multiplier is 1 normally and 7
	// when firing while holding a ladder.
	if (GrabLadderScript.GetGrabbingJointEnabled ()) { // If Grabbing Ladder -> go forward to get more force
		tempUnGripForceMultipl = 7.0f;
	}
	GrabLadderScript.ReleaseGrip ();

		HeroScript.GetTorsoRigidBody().AddForce(GameMaster.GM.GetRocketRecoil() * weaponForward * -1.0f * tempUnGripForceMultipl);

	// Example: with 5 pooled rockets, index 4 wraps back to 0.
	if (RocketsIndex < Rockets.Length - 1)
		RocketsIndex++;
	else
		RocketsIndex = 0;

		AudioController.AC.PlayRocketLaunchSound ();

	}


	public void StartRocketExplosion (Vector3 explosionPos) {
		
	RocketExplosions [RocketExplosionIndex].SetActive (true);

	// The position must be set before ActivateTrigger, because the pushes measure distances from
	// it.
	RocketExplosions [RocketExplosionIndex].transform.position = explosionPos;


		RocketExplosions[RocketExplosionIndex].GetComponent<RocketExplosion>().ActivateTrigger ();

	if (RocketExplosionIndex < RocketExplosions.Length - 1)
			RocketExplosionIndex++;
	else
			RocketExplosionIndex = 0;

		AudioController.AC.PlayRocketExplosionSound ();

	}


	public void ActivateGuidedRockets () {
	
		for (int i = 0; i < RocketScripts.Length; i++) {

			RocketScripts [i].ActivateGuidedRockets ();

		}
	

	}
	
}
