/*
 * Gives a rigidbody a random push at jittered intervals while it is within 20 units past the
 * screen's right edge, flipping the push's sign at random at start and before each push.
 */
using UnityEngine;

public class AddRandomMovementForceOccasionally : MonoBehaviour {
	
	
	
	
	private float AddedForce = 500f;
	public float TimeBetweenAddedForce = .75f;
	
	private Rigidbody2D rb;
	private float TimeSinceLastAddedForce;
	private Transform Tr;	
	private Camera MainCam;
	
	
	// Use this for initialization
	void Start () {
		
		Tr = this.transform;
		MainCam = Camera.main;
		rb = this.GetComponent<Rigidbody2D>();
		
		TimeBetweenAddedForce += Random.Range(TimeBetweenAddedForce * -0.2f, TimeBetweenAddedForce);
		
		if(Random.Range(0,2) == 1) {
			
			
			AddedForce *= -1;
		}
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 rightmost = MainCam.ScreenToWorldPoint(new Vector3(MainCam.pixelWidth, 0, 0));
		if (Tr.position.x < rightmost.x + 20) {

			if (TimeSinceLastAddedForce < TimeBetweenAddedForce) {

				TimeSinceLastAddedForce += Time.deltaTime;
				
			} else {
				
				TimeSinceLastAddedForce = 0f;
				
				if(Random.Range(0,2) == 1) {
					
					
					AddedForce *= -1;
					
				}
				
				
				
				
				
				// Both components lie in 0 to 1, so pushes go up and right with a positive
				// AddedForce and down and left with a negative one, scaled by about 400 to 600.
				Vector2 RandomVector = new Vector2(Random.Range(0f,1f), Random.Range(0f,1f));
				
				
				

				
				rb.AddForce(RandomVector * (AddedForce + Random.Range(AddedForce * -0.2f, AddedForce * 0.2f)));
				
				
				
			}
			}
	}
	
}
