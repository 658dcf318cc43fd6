/*
 * Applies a torque of AddedTorgue plus or minus 20% each time the interval elapses; with
 * RandomDirection set, the torque's sign may flip at start and after each impulse.
 */
using UnityEngine;

public class AddRotationForceOccasionally : MonoBehaviour {
	
	
	
	
	public float AddedTorgue = 1000f;
	public float TimeBetweenAddedTorgue = .75f;
	public bool RandomDirection;
	
	private Rigidbody2D rb;
	private float TimeSinceLastAddedTorgue;
	
	// Use this for initialization
	void Start () {
		
		rb = this.GetComponent<Rigidbody2D>();
		
		
		if(RandomDirection == true && Random.Range(0,2) == 1) {
			
			
			AddedTorgue *= -1;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if (TimeSinceLastAddedTorgue < TimeBetweenAddedTorgue) {
			
			TimeSinceLastAddedTorgue += Time.deltaTime;
			
		} else {
			

			
			// With the default 1000 the impulse is 800 to 1200, carrying the current sign.
			rb.AddTorque(AddedTorgue + Random.Range(AddedTorgue * -0.2f, AddedTorgue * 0.2f));
			TimeSinceLastAddedTorgue = 0f;
			
			if(RandomDirection == true && Random.Range(0,2) == 1) {
				
				
				AddedTorgue *= -1;
				
				
			}
			
			
			
		}
		

	}
	
}
