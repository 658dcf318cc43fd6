/*
 * Pushes and damages the hero when this object touches a collider tagged Player, and adds a burn
 * mark and a sound when set.
 */
using UnityEngine;

public class DamagePlayerOnCollision : MonoBehaviour 
{
	public bool FireDamage;

	public int DamageAmount = 1;
	
	private Hero HeroScript;
	
	private Transform PlayerTransform;

	private Rigidbody2D PlayerTorsoRB;

	public bool AlwaysPushUp;
	

	public bool UseSoundBladeSlash;
		
	private Transform Tr;
	
	
	void Awake()
	{
		Tr = transform;
		
		if ( GameObject.FindObjectOfType<Hero>() != null ) 
		{
			HeroScript = GameObject.FindObjectOfType<Hero>();
			PlayerTorsoRB = HeroScript.GetTorsoRigidBody();
			PlayerTransform = PlayerTorsoRB.transform;
		}
	}
	
	void OnCollisionEnter2D(Collision2D Other)
	{
		// If Awake found no hero, the hero and torso are fetched through GameMaster on the first
		// collision.
		if ( HeroScript == null || PlayerTorsoRB == null )
		{
			HeroScript = GameMaster.GM.GetHeroScript();
			PlayerTorsoRB = HeroScript.GetTorsoRigidBody();
			PlayerTransform = PlayerTorsoRB.transform;		
		}
		
		if( Other.collider.tag == "Player" && HeroScript != null ) 
		{
			// A dead hero is neither pushed nor damaged, but the sound below still plays.
			if ( HeroScript.GetIsDead() == false )
			{
				PushPlayer();
				
				HeroScript.TakeDamage( DamageAmount );

				if ( FireDamage )
				{
					GameMaster.GM.PlaceBurn( Other.contacts[0].point );
				}
			}
			
			if ( UseSoundBladeSlash )
			{
				AudioController.AC.PlayBladeSlashSound();
			}
			else if ( FireDamage )
			{
				AudioController.AC.PlayBurnSound();
			}
		}
	}
	
	
	void PushPlayer()
	{
		float pushAmount = GameMaster.GM.GetPushHeroAmountOnDamage();
		
		Vector2 pushVector;
		
		if ( AlwaysPushUp )
		{
			pushVector = new Vector2(0,1);
		}
		else
		{
			Vector2 p1 = new Vector2 (PlayerTransform.position.x, PlayerTransform.position.y);
			Vector2 p2 = new Vector2 (Tr.position.x, Tr.position.y);
	
			// The push points from this object to the torso: with this object at (0,0) and the
			// torso at (3,4), the unit vector (0.6,0.8) is scaled by GameMaster's push amount.
			pushVector = (p1 - p2).normalized;
		}
		
		PlayerTorsoRB.AddForce( pushAmount * pushVector  );
	}

}
