/*
 * Makes the body jump with an upward force of 750 once it has spent 2 seconds of physics steps
 * grounded after touching Ground; after each jump it waits for a new ground contact.
 */
using UnityEngine;

public class EnemyJumper : MonoBehaviour 
{
	private float HP = 1f;
	
	private Vector2 JumpForce = new Vector2(0, 750f);
	private float SecondsBetweenJumps = 2f;
	private float SecondsSinceJump = 0f;
	private bool HasTouchedGround = false;
	
	private Rigidbody2D Rb;
	

	void Start () 
	{
		Rb = GetComponent<Rigidbody2D>();
	}
	
	
	void FixedUpdate () 
	{
		if (HasTouchedGround == true)
		{
			if (SecondsSinceJump < SecondsBetweenJumps)
			{
				SecondsSinceJump += Time.fixedDeltaTime;
			}
			else
			{
				Rb.AddForce(JumpForce);
				
				SecondsSinceJump = 0f;
				HasTouchedGround = false;
			}
		}
	}
	
	void OnCollisionEnter2D(Collision2D Other)
	{
		if ( Other.gameObject.tag == "Ground") 
		{
			HasTouchedGround = true;
		}
	}
}
