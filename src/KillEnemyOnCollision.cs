/*
 * Destroys an enemy touched by this collider, passing the fire flag and the first contact point to
 * the Enemy on the hit object or its parent.
 */
using UnityEngine;

public class KillEnemyOnCollision : MonoBehaviour {

	public bool FireDamage = false;
	public bool UseSoundBladeSlash = false;

	void OnCollisionEnter2D (Collision2D Other) {
		if(Other.transform.tag == "Enemy"){
			if(Other.transform.gameObject.GetComponent<Enemy>() != null){
				Other.transform.gameObject.GetComponent<Enemy>().DestroyEnemy(FireDamage, Other.contacts[0].point);
			}else{
				if(Other.transform.parent.gameObject.GetComponent<Enemy>() != null){
					Other.transform.parent.gameObject.GetComponent<Enemy>().DestroyEnemy(FireDamage, Other.contacts[0].point);
				}
			}

			// The slash sound plays for any Enemy-tagged hit, even when neither object has an
			// Enemy.
			if(UseSoundBladeSlash){
				AudioController.AC.PlayBladeSlashSound();
			}
		}
	}
}
