/*
 * Calls GameMaster.GM.PauseGame when Escape is used while unpaused; because && binds before ||,
 * pressing P calls it even when the game is already paused.
 */
using UnityEngine;

public class BackButtonPauseGame : MonoBehaviour {

	// Update is called once per frame
	void Update () {

		if(Input.GetKey(KeyCode.Escape) && GameMaster.GM.GetIsPaused() == false && Application.isMobilePlatform ) {

				GameMaster.GM.PauseGame();

		}  else if (Input.GetKeyDown(KeyCode.P) || Input.GetKeyDown(KeyCode.Escape) && GameMaster.GM.GetIsPaused() == false ){

				GameMaster.GM.PauseGame();
		}

		
	}

	
}
