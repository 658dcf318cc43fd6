/*
 * Pushes the rigidbody toward the player's torso at jittered intervals while its x is less than
 * the camera's x plus 40. Update adds frame time until the interval passes, then resets the timer
 * and applies one force.
 */
using UnityEngine;

public class AddForceTowardsPlayerOccasionally : MonoBehaviour {
	
	
	
	
	private float AddedForce = 500f;
	public float TimeBetweenAddedForce = .25f;
	
	
	
	private Rigidbody2D rb;
	private float TimeSinceLastAddedForce;
	private Transform PlayerTransform;
	private Transform Tr;	
	private Camera MainCam;
	
	
	// Use this for initialization
	void Awake () {
		
		Tr = this.transform;
		MainCam = Camera.main;
		
		
		rb = this.GetComponent<Rigidbody2D>();
		
		PlayerTransform = FindObjectOfType<Hero>().TorsoRB.transform;
		
		// Offsets the interval by -20% to +100%, so the default 0.25 s becomes 0.2 to 0.5 s.
		TimeBetweenAddedForce += Random.Range(TimeBetweenAddedForce * -0.2f, TimeBetweenAddedForce);
		

		
	
	}
	
	// Update is called once per frame
	void Update () {

		if (Tr.position.x < MainCam.transform.position.x + 40) {
				

						if (TimeSinceLastAddedForce < TimeBetweenAddedForce) {

								TimeSinceLastAddedForce += Time.deltaTime;
				
						} else {

								TimeSinceLastAddedForce = 0f;



								Vector2 VectorToPlayer = new Vector2 (PlayerTransform.position.x, PlayerTransform.position.y);
								Vector2 ThisVector = new Vector2 (Tr.position.x, Tr.position.y);

				
				
				

				
								Vector2 NormalizedVectorToPlayer = (VectorToPlayer - ThisVector).normalized;
				
				
								// The magnitude is 500 plus or minus 20%, so 400 to 600 along the
								// unit direction.
								rb.AddForce (NormalizedVectorToPlayer * (AddedForce + Random.Range (AddedForce * -0.2f, AddedForce * 0.2f)));
				
				
				
						}
				}

	}
	
	
	
}
