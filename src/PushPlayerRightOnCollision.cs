/*
 * Shoves the assigned torso rightward when anything tagged Player collides with this object.
 */
using UnityEngine;

public class PushPlayerRightOnCollision : MonoBehaviour
{
	public Rigidbody2D PlayerTorsoRB;
	
	void OnCollisionEnter2D(Collision2D Other)
	{
		if ( Other.transform.tag == "Player" )
		{
			PlayerTorsoRB.AddForce(new Vector2(2500f, 0f));
		}
	}
}
