/*
 * Keeps one music player across scene loads, restores the saved mute setting and switches mixer
 * snapshots for level endings and timed volume dips. The first instance becomes Instance and
 * survives loads; later copies destroy themselves in Awake. LowerVolumeFor starts a countdown that
 * Update runs down before returning to the normal snapshot.
 */
using UnityEngine;
using UnityEngine.Audio;

using UnityEngine.UI;

public class MusicPlayer : MonoBehaviour {

	private AudioSource MusicSource;
	private AudioMixer MusicMixer;

	public AudioMixerSnapshot NormalMusicSnapshot;
	public AudioMixerSnapshot LevelEndingSnapshot; //just raised pitch a little
	public AudioMixerSnapshot SnapshotLowVol;

	private bool MusicIsMuted = false;
	private bool VolLowered = false;
	private float VolLoweredTimeLeft = 0;

	private static MusicPlayer instance = null;
	public static MusicPlayer Instance
	{
		get { return instance; }
	}
	void Awake()
	{
		if(instance != null && instance != this)
		{
			Destroy (gameObject);
			return;
		}
		else
		{
			instance = this;
		}
		DontDestroyOnLoad (gameObject);

		MusicSource = GetComponent<AudioSource> (); 
		MusicMixer = MusicSource.outputAudioMixerGroup.audioMixer;
	}


	
	// Use this for initialization
	void Start () 
	{
	
		// On first run the key is missing, so music starts unmuted and false is saved.
		if(!PlayerPrefs.HasKey("MusicMuted"))
		{
			PlayerPrefsX.SetBool("MusicMuted", false);
			MuteMusic(false);
		}
		else
		{
			MuteMusic(PlayerPrefsX.GetBool("MusicMuted"));
		}

		if(MusicIsMuted)
		{
			GetComponent<AudioSource>().mute = true;
		}
		else
		{
			if(!GetComponent<AudioSource>().isPlaying)
				GetComponent<AudioSource>().Play();

			GetComponent<AudioSource>().mute = false;
		}


    }

	void Update()
	{
		if(VolLowered)
		{
			if(VolLoweredTimeLeft > 0)
			{
				// Time.deltaTime is scaled, so with timeScale 0 the volume stays lowered.
				VolLoweredTimeLeft -= Time.deltaTime;
			}
			else
			{
				VolLoweredTimeLeft = 0;
				VolLowered = false;
				NormalMusicSnapshot.TransitionTo(.05f);
			}
		}
	}

	public void DestroyMusicPlayer()
	{
		Destroy (gameObject);
	}

	public void PitchShiftLevelEnding()
	{
		LevelEndingSnapshot.TransitionTo (.3f);
	}

	public void LowerVolumeFor(float seconds)
	{
		SnapshotLowVol.TransitionTo (.05f);
		VolLowered = true;
		VolLoweredTimeLeft = seconds;

	}

	public void NormalizeMusicMixer()
	{
		NormalMusicSnapshot.TransitionTo (0);
	}

	public void MuteMusic(bool iWantItMuted)
	{
		GetComponent<AudioSource>().mute = iWantItMuted;
		MusicIsMuted = iWantItMuted;
		// OptionsMenu reads this saved value to set its music toggle.
		PlayerPrefsX.SetBool("MusicMuted", iWantItMuted);

	}

	public bool GetMusicIsMuted()
	{
		return MusicIsMuted;
	}

}
