/*
 * Keeps the level score and a persisted score multiplier and shows both on text meshes. AddScore
 * raises the real total at once, while Update counts the displayed number up toward it at 10000
 * points per real-time second. The multiplier and the best score are stored in PlayerPrefs, and
 * SetLevelEndingScore compares the level total against the stored best. One instance survives
 * scene loads, and later copies destroy their own game object in Awake.
 */
using UnityEngine;

public class ScoreUI : MonoBehaviour {

	public tk2dTextMesh LevelEndingScore;
	public tk2dTextMesh ScoreText;
	public tk2dTextMesh MultiplierTextMesh;

	int ScoreDuringLevel;
	int ScoreAllLevels;
	int ScoreVisible;

	float ScoreMultiplier = 1.0f;

	int ScorePerSecond = 10000;

	ScaleUpEffect ScaleUpEffectScript;

	float PreviousFrameTimeReal;
	float DeltaTimeReal;

	int PreviousHighScore;
	bool NewHighScoreFXDone;

	public GameObject NewHighScoreObject;

	public static ScoreUI SUI = null;


	private static ScoreUI instance;
	
	public static ScoreUI Instance
	{
		get {return instance;}
	}


	void Awake ()
	{
		if(instance != null && instance != this)
		{
			Destroy(this.gameObject); // Only destroys gameobject this script is attached to
			return;
		}
		instance = this;
		DontDestroyOnLoad(this.gameObject);

		if (SUI != null) {

			Destroy (SUI);

		} else {

			SUI = this;

		}

		NewHighScoreObject.SetActive (false);

	}


	void Start () {

		ScaleUpEffectScript = GetComponent<ScaleUpEffect> ();

		// The total comes from the ScoreInSet key, or zero when that key is absent. ScoreVisible
		// still starts at 0, so the display counts up from zero to this value.
		if (PlayerPrefs.HasKey("ScoreInSet")) {

			ScoreDuringLevel = PlayerPrefs.GetInt ("ScoreInSet");

		} else {
			
			ScoreDuringLevel = 0;

		}


		ScoreText.text = "" + ScoreDuringLevel;

		LoadMultiplier ();

	}


	void Update () {

		HandleFrameTimeWithRealtime ();
		AddScoreGraduallyIfNeeded ();

	}


	void AddScoreGraduallyIfNeeded () {
	
		if (ScoreVisible < ScoreDuringLevel) {
			
			// Example: at 60 frames per second DeltaTimeReal is about 0.0167, so each frame adds
			// CeilToInt(166.7) = 167. The clamp below removes the overshoot on the last step.
			ScoreVisible += Mathf.CeilToInt (ScorePerSecond * DeltaTimeReal);

			if (ScoreVisible > ScoreDuringLevel) {
			
				ScoreVisible = ScoreDuringLevel;
			
			}

			ScoreText.text = "" + ScoreVisible;
		
		}
	
	}


	public void LoadMultiplier () {
	
		if (PlayerPrefs.HasKey("ScoreMultiplier")) {

			ScoreMultiplier = PlayerPrefs.GetFloat ("ScoreMultiplier");

		} else {
		
			ScoreMultiplier = 1.0f;

		}
	
		MultiplierTextMesh.text = "X " + ScoreMultiplier.ToString ();

		// A multiplier of exactly 1 hides the text and writes 1 back to PlayerPrefs.
		if (ScoreMultiplier == 1.0f)
			DisableMultiplier ();

	}


	public void AddToMultiplier () {
	
		// Each call adds 0.5 and saves the result, so the multiplier goes from 1 to 1.5 and then
		// to 2.0.
		ScoreMultiplier += 0.5f;
	
		MultiplierTextMesh.text = "X " + ScoreMultiplier.ToString ();
		MultiplierTextMesh.gameObject.GetComponent<ScaleUpEffect> ().StartScaleEffect ();
		PlayerPrefs.SetFloat ("ScoreMultiplier", ScoreMultiplier);

	}

	public void DisableMultiplier () { // Used in GM, when a new game is started instead of 'LoadMultiplier' is used again, as that would add a multiplier.
		
		ScoreMultiplier = 1.0f;
		MultiplierTextMesh.gameObject.SetActive (false);
		PlayerPrefs.SetFloat ("ScoreMultiplier", ScoreMultiplier);

	}


	public float GetMultiplier () {
	
		return ScoreMultiplier;
	}


	public void SetLevelEndingScore () {

		if (PlayerPrefs.HasKey ("HighestScore")) {
		
			// Only a strictly greater total counts as a new best. A tie leaves both the stored
			// value and the banner unchanged.
			if (PlayerPrefs.GetInt ("HighestScore") < ScoreDuringLevel) {
			
				PlayerPrefs.SetInt ("HighestScore", ScoreDuringLevel);

				NewHighScoreObject.SetActive (true);

			}
		
		} else {
		
			PlayerPrefs.SetInt ("HighestScore", ScoreDuringLevel);

			NewHighScoreObject.SetActive (true);
		}
	
	}
		

	void HandleFrameTimeWithRealtime () {

		// Real time is used so the count-up keeps going while Time.timeScale is 0.
		float CurrentFrameTimeReal = Time.realtimeSinceStartup;
		DeltaTimeReal = CurrentFrameTimeReal - PreviousFrameTimeReal;
		PreviousFrameTimeReal = CurrentFrameTimeReal;

	}


	public int GetScoreDuringLevel () {
	
		return ScoreDuringLevel;
	
	}


	public void AddScore (int addedScore) {

		ScoreDuringLevel += addedScore;
		ScaleUpEffectScript.StartScaleEffect ();

	}
}
