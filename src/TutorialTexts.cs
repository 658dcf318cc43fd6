/*
 * Shows the hint whose index is stored in PlayerPrefs and then stores the following index, so each
 * new instance shows the next hint in turn.
 */
using UnityEngine;

public class TutorialTexts : MonoBehaviour {

	string[] TutorialTips = new string[] {"THE CONTROLS CAN BE CHANGED IN THE OPTIONS MENU.",
		"ROCKETS DEAL MORE DAMAGE CLOSER TO THE IMPACT.",
		"MOVING FAST GIVES YOU LESS TIME TO REACT TO WHAT'S AHEAD.",
		"EXPERIENCE CAN MAKE THE TOUGH MOMENTS IN LIFE EASIER.",
		"KILL STRONGER ENEMIES TO GAIN MORE EXPERIENCE.",
		"YOU CAN UNLOCK MORE ITEMS FOR SUPPLY BOXES AS YOU LEVEL UP.",
		"THE SECRET TO LONG LIFE IS MED KITS.",
		"CHARGING ENEMIES WITH AN EMPTY LAUNCHER MIGHT GET YOU IN TROUBLE.",
		"THE KNIFE AND ICE SKATES CAN BE USED AS WEAPONS IF AN ENEMY GETS TOO CLOSE.",
		"SOME SAY YOU MIGHT BE ABLE TO SKATE ON LAVA UNHARMED WHEN WEARING ICE SKATES.",
		"GUIDED ROCKETS CAN DETECT OTHER WORLDLY CREATURES NEARBY AND SPEED TOWARDS THEM."};

	int TutTipsIndex;

	int LastIndexUsed;

	public tk2dTextMesh TutorialTipsTextMesh;


	void Start () {

		if (PlayerPrefs.HasKey("TutorialTipsIndex")) {
			
			TutTipsIndex = PlayerPrefs.GetInt ("TutorialTipsIndex");

		} else {

			PlayerPrefs.SetInt ("TutorialTipsIndex", 0);
		}

		// A stored index outside the array, for example after tips are removed, throws an
		// exception here.
		TutorialTipsTextMesh.text = "HINT:\n" + TutorialTips [TutTipsIndex];

		SetNextTip ();

	}

		
	public void SetNextTip() {

		// With 11 tips, index 10 is the last one. The stored value then wraps to 0 while the field
		// keeps 10.
		if (TutTipsIndex < TutorialTips.Length - 1) {
		
			TutTipsIndex++;
			PlayerPrefs.SetInt ("TutorialTipsIndex", TutTipsIndex);
		
		} else {

			PlayerPrefs.SetInt ("TutorialTipsIndex", 0);
		}
	
	}
}
