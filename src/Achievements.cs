using UnityEngine;
using GooglePlayGames;
#if UNITY_ANDROID || UNITY_IPHONE
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
#endif

public class Achievements : MonoBehaviour {

	public static Achievements ACH;
	public  DistanceMeter DistanceMeterScript;

	void Awake () {

		if(ACH != null) {

			// The newer copy takes over from the older one.
			Destroy(ACH);

		}
		ACH = this;

	}

	void Start () {

		if(!Social.localUser.authenticated) {

			Social.localUser.Authenticate(ProcessAuthentication);

		}
	}


	void ProcessAuthentication (bool success) {

		if (success) {

			Debug.Log ("Authenticated");
		

				} else {


			Debug.Log ("Failed to authenticate");
				


				}
	
	}


	void UnlockAchievement (string achievementIDName) {

		if(Application.platform == RuntimePlatform.IPhonePlayer) {

			Social.ReportProgress(achievementIDName, 100.0f, DidAchievementUnlock);

		}



	}

	public void ReportScoreToGameCenter() {

		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			Social.ReportScore((long) DistanceMeterScript.GetDistanceTravelled(), "HooahHighScore", DidAchievementUnlock);
			
		}


		
	}




	public void OpenGameCenter () {

		Social.ShowLeaderboardUI();

	}



	void DidAchievementUnlock (bool isTrue) {

	}


}
