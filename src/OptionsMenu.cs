/*
 * Each time the menu is enabled, shows the sound and music toggle objects matching the saved mute
 * flags, showing each Inactive object when muted.
 */
using UnityEngine;

public class OptionsMenu : MonoBehaviour {

	public GameObject SoundsStartActive;
	public GameObject SoundsStartInactive;
	public GameObject MusicStartActive;
	public GameObject MusicStartInactive;

	void OnEnable()
	{
		//Set the toggles to what they were in PlayerPrefs

		if(PlayerPrefsX.GetBool("SoundsMuted"))
		{
			SoundsStartActive.SetActive(false);
			SoundsStartInactive.SetActive(true);
		}
		else
		{
			SoundsStartActive.SetActive(true);
			SoundsStartInactive.SetActive(false);
		}


		// This key is the one MusicPlayer writes.
		if(PlayerPrefsX.GetBool("MusicMuted"))
		{
			MusicStartActive.SetActive(false);
			MusicStartInactive.SetActive(true);
		}
		else
		{
			MusicStartActive.SetActive(true);
			MusicStartInactive.SetActive(false);
		}

	}
}
