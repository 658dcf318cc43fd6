/*
 * Escape opens the options menu through GameMaster.GM, repeating on each frame it is held on
 * mobile and once per press elsewhere.
 */
using UnityEngine;

public class BackButtonGoToOptions : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetKey(KeyCode.Escape) && Application.isMobilePlatform ) {
			
			GameMaster.GM.ToOptionsMenu();
			
		}  else if (Input.GetKeyDown(KeyCode.Escape) && !(Application.isMobilePlatform) ){
			
			GameMaster.GM.ToOptionsMenu();
			
		}
		
		
		
		
	}
	
	
}
