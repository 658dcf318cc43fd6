/*
 * Makes a rigidbody hop at jittered intervals once it is within 20 units past the screen's right
 * edge, optionally drifting toward the player and flipping its gravity on a separate timer. Update
 * advances both timers, but a jump fires only while IsOnGround is true; the jump clears that flag,
 * and a collision with ground or movable objects sets it again. ReverseGravity negates
 * gravityScale and AddedForce together, so with a positive starting force each jump pushes away
 * from the current gravity.
 */
using UnityEngine;

public class AddJumpForceOccasionally : MonoBehaviour {
	

	
	
	public float AddedForce = 1000f;
	public float TimeBetweenAddedForce = 2f;
	public bool MoveHorizontallyTowardsPlayer;
	
	public bool ReverseGravityOccasionally;
	private bool GravityReversed;
	public float TimeBetweenGravitySwitch = 6f;
	private float TimeSinceLastGravitySwitch;
	
	private Rigidbody2D rb;
	private float TimeSinceLastAddedForce;
	private Transform PlayerTransform;
	
	public tk2dSprite SpriteReversedWithGravity;
	private bool IsOnGround = true;
	private Camera MainCam;
	private Transform Tr;
	
	// Use this for initialization
	void Awake () {
		
		rb = this.GetComponent<Rigidbody2D>();
		PlayerTransform = FindObjectOfType<Hero>().GetTorsoRigidBody().transform;
		MainCam = Camera.main;
		Tr = this.transform;
		
		// Each instance gets its own interval within plus or minus 20%, so the default 2 seconds
		// becomes 1.6 to 2.4.
		TimeBetweenAddedForce += Random.Range(TimeBetweenAddedForce * -0.2f, TimeBetweenAddedForce * 0.2f);
		
		TimeBetweenGravitySwitch += Random.Range(TimeBetweenGravitySwitch * -0.2f, TimeBetweenGravitySwitch * 0.2f);
		
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 rightmost = MainCam.ScreenToWorldPoint(new Vector3(MainCam.pixelWidth, 0, 0));
		if (Tr.position.x < rightmost.x + 20) {
			if(ReverseGravityOccasionally) {
					if ( TimeSinceLastGravitySwitch < TimeBetweenGravitySwitch) {
					TimeSinceLastGravitySwitch += Time.deltaTime;
					} else {
					ReverseGravity();					
				
					}		
		}
						
					
					
				
				
			
		
			
			
			if ( TimeSinceLastAddedForce < TimeBetweenAddedForce ) {
				
				TimeSinceLastAddedForce += Time.deltaTime;

			} else if ( IsOnGround == true) {
				
				TimeSinceLastAddedForce = 0f;

				
			

				// Each jump varies by up to 10% from the set force, which is put back after it.
				float SetForce = AddedForce;
				AddedForce *= Random.Range(0.9f, 1.1f);
				
				// The upward push is AddedForce times mass plus jitter of up to 20% of AddedForce;
				// with AddedForce at 1000 after the variation above and mass 2, that is 1800 to
				// 2200.
				rb.AddForce( Vector3.up * (AddedForce * rb.mass + Random.Range(AddedForce * -0.2f, AddedForce * 0.2f)));
				
				if(MoveHorizontallyTowardsPlayer) {
					
						// Under reversed gravity AddedForce is negative, so the swapped left and
						// right still push toward the player's x, at half the jump force times
						// mass.
						if(GravityReversed == true) {
							
							
							if(	PlayerTransform.position.x > this.transform.position.x ) {
								

								rb.AddForce( Vector3.left * AddedForce * rb.mass / 2);			
								
								
								} else {
								
									rb.AddForce(Vector3.right * AddedForce * rb.mass / 2 );		
							
							}
						
						} else {	 
							
							
							if(	PlayerTransform.position.x > this.transform.position.x ) {
								

								rb.AddForce( Vector3.right * AddedForce * rb.mass / 2);			
								
								
								} else {
								
									rb.AddForce(Vector3.left * AddedForce * rb.mass / 2 );		
							
							} }
						
					}
				
				
				AddedForce = SetForce;
				IsOnGround = false;
					
							
				
		}
		}
	}
	
	
	
	void ReverseGravity () {
		
		if(SpriteReversedWithGravity) {
			
			
			SpriteReversedWithGravity.FlipY = !SpriteReversedWithGravity.FlipY;
		}
		
		
		
		AddedForce *= -1f;
		
		
		rb.gravityScale *= -1f;
		
		
		
		
		
		GravityReversed = !GravityReversed;
		
		
		TimeSinceLastGravitySwitch = 0f;
		
	}
	
	void OnCollisionEnter2D (Collision2D Other) {
		
		
		if(LayerMask.LayerToName(Other.gameObject.layer) == "Ground" || LayerMask.LayerToName(Other.gameObject.layer) == "Movable" || Other.transform.tag == "Ground" ) {
			
			IsOnGround = true;
			
		}
		
		
	}
	
}
