using UnityEngine;
using UnityEngine.Advertisements;
using System.Net;
using System.IO;
public class AdsByUnity : MonoBehaviour {

	public static AdsByUnity ABU;
	private bool TriedToShowAdDuringLevel;

	void Awake () {
		
		// A second copy destroys the existing instance's component and takes over from it.
		if(ABU != null) {
			
			Destroy(ABU);
			
		}
		ABU = this;
		
		
		// Precaching and the game ID setup only run where ads are supported, and the ID is only
		// passed on Android.
		if (Advertisement.isSupported) {
						Advertisement.allowPrecache = true;

						if (Application.platform == RuntimePlatform.Android) {
								Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
						}
				} else {
 
						//Platform is not supported
						Debug.Log ("Platform not supported");
				}
 
		
	}



		
	/// <summary>
	/// Loads the given level after the ad ends, whatever the result, or at once when no ad can be
	/// shown.
	/// </summary>
	public void ShowAd ( string levelToLoadAfterAd ) {

			if (Advertisement.isReady () == true && Advertisement.isSupported == true) {
						
			
			
				ShowOptions options = new ShowOptions();
				options.pause = true;
				options.resultCallback = result => { 
					
					Application.LoadLevel(levelToLoadAfterAd);
					
				};
				// A null zone shows the default placement; options.pause pauses the game while the
				// ad plays.
				Advertisement.Show(null, options);
				
				// If Show did not start anything, the level is loaded here so the player is not
				// stuck.
				if(Advertisement.isInitialized == false && Advertisement.isShowing == false){

					Application.LoadLevel(levelToLoadAfterAd);
				}

			}else {
				
				Application.LoadLevel(levelToLoadAfterAd);
				
			}


	}



/// <summary>
/// Returns up to the first 80 characters of a 2xx response, or an empty string on any exception or
/// non-2xx status.
/// </summary>
public string GetHtmlFromUrl(string resource)
    {
        string html = string.Empty;
 
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
 
        try
        {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                bool isSuccess = (int)resp.StatusCode <= 299 && (int)resp.StatusCode >= 200;
                if (isSuccess)
                {
                    using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                    {
                        //We are limiting the array to 80 so we don't have
                        //to parse the entire html document feel free to 
                        //adjust (probably stay under 300)
                        char[] cs = new char[80];
                        // One Read may return fewer than 80 characters; only those read are
                        // appended.
                        int charsRead = reader.Read(cs, 0, cs.Length);
                        for (int i = 0; i < charsRead; i++)
                        {
                            html +=cs[i];
                        }
                    }
                }
            }
        }catch{
		return string.Empty;
	}
        return html;
}
}
