/*
 * Shows the end-of-run screen: distance in meters, experience gained, newly unlocked items and a
 * random remark chosen by how far into the world the run got. ShowLevelStats reads the goal values
 * and switches the display on. Update then counts the shown numbers up towards those goals, and
 * once the score count reaches its goal both texts snap to the exact goal values.
 */
using UnityEngine;

public class GameOverMenu : MonoBehaviour {

	public tk2dTextMesh ScoreText;
	public tk2dTextMesh ExpText;
	public GameObject UnlockedParent;
	public DistanceMeter DMScript;
	public GameObject[] UnlockedObjects;
	/// <summary>
	/// Stays false until ShowLevelStats runs, so the texts are not touched before then, though the
	/// hidden counters already climb.
	/// </summary>
	bool ShowingLevelStats = false;
	int VisibleScore = 0;
	int VisibleExp = 0;
	int GoalScore = 0;
	int GoalExp = 0;

	public tk2dTextMesh CommentText;
	string[] CommentsDirt1 = new string[3] { "YOU TRIED.", "MEH.", ": (" };
	string[] CommentsDirt2 = new string[3] { "A FOR EFFORT.", "MAYBE NEXT TIME.", "NEAT." };
	string[] CommentsCavern1= new string[3] { "PRETTY COOL!", "MEDIOCRE!", "QUITE NICE!" };
	string[] CommentsCavern2= new string[3] { "AWESOME!", "RIGHT ON!", "COOL!" };
	string[] CommentsRlyeh1=  new string[3] { "IMPRESSIVE!", "WOW!", "THAT'S HOW IT'S DONE!" };
	string[] CommentsRlyeh2=  new string[3] { "GODLIKE!", "FATALITY!", "ALL OUTTA GUM!" };

	void Awake () {
		for(int i = 0 ; i < UnlockedObjects.Length; i++){
			UnlockedObjects[i].SetActive(false);
		}
		GoalScore = DMScript.GetDistanceTravelled();
		GoalExp = GameMaster.GM.GetExperienceDuringLevel();
	}

	void Update () {
		if(ShowingLevelStats){
			// The experience text follows the score comparison, so with GoalScore 0 it shows
			// GoalExp at once.
			if(VisibleScore < GoalScore){
				ScoreText.text = VisibleScore + " METERS";
				ExpText.text = "EXP GAINED: " + VisibleExp;
			}else{
				ScoreText.text = GoalScore+ " METERS";
				ExpText.text = "EXP GAINED: " + GoalExp;
			}
		}
		// Each frame adds 2% of the goal, rounded up so the count always moves, so the count-up takes
		// at most 50 frames; e.g. GoalScore 37 adds CeilToInt(0.74) = 1 per frame.
		VisibleScore+= Mathf.CeilToInt(GoalScore*0.02f);
		VisibleExp += Mathf.CeilToInt(GoalExp*0.02f);
	}

	public void ShowLevelStats () {
		GoalScore = DMScript.GetDistanceTravelled();
		GoalExp = GameMaster.GM.GetExperienceDuringLevel();
		ShowingLevelStats = true;
		int currentLevel = GameMaster.GM.GetCurrentXPLevel ();
		int levelAtLevelStart= GameMaster.GM.GetExpLevelAtLevelStart ();
		if(currentLevel > levelAtLevelStart){
			UnlockedParent.SetActive(true);
			float pos = 0;
			for(int i = 0 ; i < UnlockedObjects.Length; i++){
				// Picks unlocks for the levels gained this run, offset by two; e.g. level 3 at the
				// start and 5 now picks indices 2 and 3.
				if(i > levelAtLevelStart-2 && i <= currentLevel-2){
					UnlockedObjects[i].SetActive(true);
					UnlockedObjects[i].transform.position+= new Vector3(pos,0,0);
					// Each item after the first sits 3.5 further right and moves its parent 1.75
					// left, half the spacing, so the row stays centred on the parent's first
					// position.
					if(pos > 0){
						UnlockedObjects[i].transform.parent.position-= new Vector3(1.75f,0,0);
					}
					pos += 3.5f;
				}else{
					UnlockedObjects[i].SetActive(false);
				}
			}
		}else{
			UnlockedParent.SetActive(false);
		}

		// Any part outside 1 to 6 keeps this first set.
		string[] comments = CommentsDirt1;
		int part = GameMaster.GM.GetWorldPartReached ();
		if(part == 1){
			comments = CommentsDirt1;
		}else if(part == 2){
			comments = CommentsDirt2;
		}else if(part == 3){
			comments = CommentsCavern1;
		}else if(part == 4){
			comments = CommentsCavern2;
		}else if(part == 5){
			comments = CommentsRlyeh1;
		}else if(part == 6){
			comments = CommentsRlyeh2;
		}
		CommentText.text = comments[Random.Range(0,comments.Length)];
	}



}
