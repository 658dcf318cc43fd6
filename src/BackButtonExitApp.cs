using UnityEngine;

public class BackButtonExitApp : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		
		// GetKey is true on every frame the key is held, so holding back quits the app.
		if(Input.GetKey(KeyCode.Escape)) {
			
			Application.Quit();
		}
		
	}
	
	
}
