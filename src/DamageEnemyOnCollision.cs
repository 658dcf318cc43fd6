/*
 * On contact with an Enemy-tagged collider, deals Damage to the Enemy script on that object or
 * else on its parent, then plays the slash sound if set, even when no Enemy script was found.
 */
using UnityEngine;

public class DamageEnemyOnCollision : MonoBehaviour 
{
	public bool FireDamage;
	
	public int Damage;

	public bool UseSoundBladeSlash;
	
	public bool IsHeroWeapon;

	void OnCollisionEnter2D(Collision2D Other)
	{
		if ( Other.transform.tag == "Enemy" ) 
		{
			if ( Other.transform.gameObject.GetComponent<Enemy>() != null ) 
			{
				Other.transform.gameObject.GetComponent<Enemy>().DamageEnemy( Damage, FireDamage );
			} 
			else if ( Other.transform.parent.gameObject.GetComponent<Enemy>() != null ) 
			{
				Other.transform.parent.gameObject.GetComponent<Enemy>().DamageEnemy( Damage, FireDamage );
			} 
			
			if ( UseSoundBladeSlash )
			{
				AudioController.AC.PlayBladeSlashSound();
			}
		}
	}
}
