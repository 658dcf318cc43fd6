/*
 * Kills the hero on contact and leaves a burn or splatter mark at the first contact point.
 */
using UnityEngine;

public class KillPlayerOnCollision : MonoBehaviour {

	private Hero HeroScript;
	public bool FireDamage = false;

	void Start () {
		HeroScript = FindObjectOfType<Hero> ();
	}

	void OnCollisionEnter2D (Collision2D Other) {
		// The death check stops marks on an already dead hero.
		if(Other.transform.tag == "Player" && !HeroScript.GetIsDead()){
			HeroScript.Die ();
			if(FireDamage){
				GameMaster.GM.PlaceBurn(Other.contacts[0].point);
			}else{
				GameMaster.GM.PlaceSplatter(Other.contacts[0].point);
			}
		}
	}
}
