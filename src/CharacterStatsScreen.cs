/*
 * Shows the saved experience level, total experience and high score from PlayerPrefs, lighting one
 * visual per level. The arrow keys step the level through GameMaster, and Return deletes saved
 * info.
 */
using UnityEngine;

public class CharacterStatsScreen : MonoBehaviour 
{
	public tk2dTextMesh XPLevelTextMesh;
	public tk2dTextMesh ExperienceTextMesh;

	public GameObject[] LevelVisuals;

	private int CurrentXPLevel;

	public tk2dTextMesh HighScoreTextMesh;

	void Start()
	{
		// set defaults
		
		// xp level
		if (!PlayerPrefs.HasKey("CurrentXPLevel")) 
		{
			PlayerPrefs.SetInt("CurrentXPLevel", 1);
			CurrentXPLevel = 1;
		}
		else
		{
			CurrentXPLevel = PlayerPrefs.GetInt("CurrentXPLevel");
		}
		
		ExperienceTextMesh.text = "TOTAL EXP " + PlayerPrefs.GetInt("CurrentExperience") + " / " + GameMaster.GM.GetExperienceNeededForNextLevel();
				
		SetLevel(CurrentXPLevel);
		
		
		if (PlayerPrefs.HasKey("HighestScore"))
		{
			HighScoreTextMesh.text = "HIGH SCORE: " + PlayerPrefs.GetInt("HighestScore") + " M";
		}
		else
		{
			// With no saved score the text shows 0 without the M suffix.
			HighScoreTextMesh.text = "HIGH SCORE: " + 0;
		}
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.UpArrow)) 
		{
			AddLevel();
		}

		if (Input.GetKeyDown(KeyCode.DownArrow)) 
		{
			ReduceLevel();
		}
		
		if (Input.GetKeyDown(KeyCode.Return)) 
		{
			GameMaster.GM.DeleteAllSavedInfo();
		}
		
	}
	
	/// <summary>
	/// Out-of-range values are ignored; otherwise the level is saved and only the first lvl visuals
	/// are shown, so level 3 of 5 lights visuals 0 to 2 and hides 3 and 4.
	/// </summary>
	public void SetLevel( int lvl )
	{
		if (lvl >= 1 && lvl <= LevelVisuals.Length)
		{
			XPLevelTextMesh.text = "LVL " + lvl;
			PlayerPrefs.SetInt("CurrentXPLevel", lvl);
			CurrentXPLevel = lvl;
			
			
			for (int i = 0; i < LevelVisuals.Length; i++)
			{
				if ( i < CurrentXPLevel )
				{
					LevelVisuals[i].SetActive(true);
				}
				else
				{
					LevelVisuals[i].SetActive(false);
				}
			}
		}
	}	
	
	
	public void AddLevel()
	{
		// The level stays between 1 and LevelVisuals.Length.
		if (CurrentXPLevel < LevelVisuals.Length)
		{
			GameMaster.GM.SetLevel( CurrentXPLevel + 1, true );
		}
	}
	

	public void ReduceLevel()
	{
		if (CurrentXPLevel > 1)
		{
			GameMaster.GM.SetLevel( CurrentXPLevel - 1, true );
		}
	}

}
