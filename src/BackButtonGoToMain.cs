/*
 * Escape opens the main menu through GameMaster.GM: on mobile on every frame it is held, elsewhere
 * once per press.
 */
using UnityEngine;

public class BackButtonGoToMain : MonoBehaviour {

	// Update is called once per frame
	void Update () {

		if(Input.GetKey(KeyCode.Escape) && Application.isMobilePlatform ) {

			GameMaster.GM.ToMainMenu();
			
		}  else if (Input.GetKeyDown(KeyCode.Escape) && !(Application.isMobilePlatform) ){

			GameMaster.GM.ToMainMenu();

		}

		
	}

	
}
