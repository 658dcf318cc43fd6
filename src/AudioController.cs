/*
 * Plays the game's sound effects by mapping the object's AudioSource components, by index, to
 * named sounds and exposing a Play method per event. Awake registers the static AC and fills the
 * fields; Start then applies the saved mute flag from PlayerPrefs and starts the ambience loop.
 * Many Play methods randomize pitch between 0.9 and 1.1 and pick among variants with Random.Range,
 * and the happy and hurt families reroll to avoid the last variant played. The mute and volume
 * setters loop over every component, so they reach ambience and effects alike.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {
		
		/// <summary>
		/// Static access point for other scripts; a newer copy destroys the older component and
		/// takes over as AC.
		/// </summary>
		public static AudioController AC;
		/// <summary>
		/// Copy of the last mute state; MuteSoundFX updates it together with the saved preference.
		/// </summary>
		private bool SoundFXAreMuted;
		
		
		
		/// <summary>
		/// Pitch jitter bounds: Random.Range(0.9f, 1.1f) shifts pitch up to 10% either way, e.g.
		/// 1.07 plays slightly higher.
		/// </summary>
		private float PitchRandomMin = .9f;
		private float PitchRandomMax = 1.1f;
		
		
		
		/// <summary>
		/// Last variant index per sound family; each starts at 0, which Random.Range(1, n) never
		/// returns, so the first pick is never rerolled.
		/// </summary>
		private int HappySoundLastIndex;
		private int HurtSoundLastIndex;
		private int MonsterHurtSoundLastIndex;
		private int HumanEnemyHurtSoundLastIndex;
		
		//SOUNDS
		AudioSource RocketLaunch = new AudioSource ();
		AudioSource RocketExplosion = new AudioSource ();
		AudioSource ButtonDown = new AudioSource ();
		AudioSource ButtonUp = new AudioSource ();
		AudioSource AmbienceSound = new AudioSource ();
		
		AudioSource HurtSound01 = new AudioSource ();
		AudioSource HurtSound02 = new AudioSource ();
		AudioSource HurtSound03 = new AudioSource ();
		AudioSource HurtSound04 = new AudioSource ();
		AudioSource HurtSound05 = new AudioSource ();
		
		AudioSource HappySound01 = new AudioSource ();
		AudioSource HappySound02 = new AudioSource ();
		AudioSource HappySound03 = new AudioSource ();
		
		AudioSource BladeSlash = new AudioSource ();
		
		AudioSource MonsterHurtSound01 = new AudioSource ();
		AudioSource MonsterHurtSound02 = new AudioSource ();
		AudioSource MonsterHurtSound03 = new AudioSource ();
		AudioSource MonsterHurtSound04 = new AudioSource ();
		AudioSource MonsterHurtSound05 = new AudioSource ();
		
		AudioSource BurnSound01 = new AudioSource ();
		AudioSource BurnSound02 = new AudioSource ();
		AudioSource BurnSound03 = new AudioSource ();
		
		AudioSource PickUpCollectSound = new AudioSource ();
		
		AudioSource MonsterSplatSound01 = new AudioSource ();
		AudioSource MonsterSplatSound02 = new AudioSource ();
		AudioSource MonsterSplatSound03 = new AudioSource ();
		AudioSource MonsterSplatSound04 = new AudioSource ();
		
		
		AudioSource HumanEnemyHurt01 = new AudioSource ();
		AudioSource HumanEnemyHurt02 = new AudioSource ();
		AudioSource HumanEnemyHurt03 = new AudioSource ();
		AudioSource HumanEnemyHurt04 = new AudioSource ();
		
		AudioSource LevelUpSound = new AudioSource ();
		
		
		private AudioSource[] AudioSources;
		
		void Awake () {
				
				
				if(AC != null) {
						
						// The newer copy takes over from the older one.
						Destroy(AC);
						
				}
				AC = this;
				
				// Filling the fields here, before Start, means MuteSoundFX in Start finds
				// AudioSources already set and can mute them.
				SetStartAudioVariables();
				
		}
		
	void Start () {



		// On first launch no key exists, so effects start unmuted; on later launches the stored
		// flag is applied.
		if(!PlayerPrefs.HasKey("SoundsMuted")) {
			
			PlayerPrefsX.SetBool("SoundsMuted", false);
			
			MuteSoundFX(false);
			
		} else {
			
			
			MuteSoundFX(PlayerPrefsX.GetBool("SoundsMuted"));
			
			
		}

		AmbienceSound.Play();

	}
		
		/// <summary>
		/// Assigns by position in GetComponents order, so the object needs at least 32 AudioSource
		/// components arranged exactly as below; fewer throws IndexOutOfRangeException, and
		/// reordering them on the object changes which clip each method plays.
		/// </summary>
		private void SetStartAudioVariables () {
				#region GetAudioSources
				AudioSources = GetComponents<AudioSource> ();
				
				RocketLaunch = AudioSources [0];
				RocketExplosion = AudioSources [1];
				ButtonDown = AudioSources [2];
				ButtonUp = AudioSources [3];
				AmbienceSound = AudioSources [4];
				
				HurtSound01 = AudioSources [5];
				HurtSound02 = AudioSources [6];
				HurtSound03 = AudioSources [7];
				HurtSound04 = AudioSources [8];
				HurtSound05 = AudioSources [9];
				
				HappySound01 = AudioSources [10];
				HappySound02 = AudioSources [11];
				HappySound03 = AudioSources [12];
				
				BladeSlash = AudioSources [13];
				
				MonsterHurtSound01 = AudioSources [14];
				MonsterHurtSound02 = AudioSources [15];
				MonsterHurtSound03 = AudioSources [16];
				MonsterHurtSound04 = AudioSources [17];
				MonsterHurtSound05 = AudioSources [18];
				
				BurnSound01 = AudioSources [19];
				BurnSound02 = AudioSources [20];
				BurnSound03 = AudioSources [21];
				
				PickUpCollectSound = AudioSources [22];
				
				MonsterSplatSound01 = AudioSources [23];
				MonsterSplatSound02 = AudioSources [24];
				MonsterSplatSound03 = AudioSources [25];
				MonsterSplatSound04 = AudioSources [26];
				
				HumanEnemyHurt01 = AudioSources [27];
				HumanEnemyHurt02 = AudioSources [28];
				HumanEnemyHurt03 = AudioSources [29];
				HumanEnemyHurt04 = AudioSources [30];
				
				LevelUpSound = AudioSources [31];
				#endregion
		}
		
		public bool GetSoundFXAreMuted () {
				
				return SoundFXAreMuted;
		}
		
		public void PlayMonsterSplatSound () {
				
				
				float RandomPitch = Random.Range(PitchRandomMin, PitchRandomMax);
				// Integer Random.Range excludes the upper bound, so 1 to 4 map to the four splat
				// variants.
				int RandomIndex = Random.Range(1,5);
				
				
				if(RandomIndex == 1) {
						
						
						// Volume is set back to 0.2 on every play, overriding whatever
						// SetSoundFXVolume gave this source.
						MonsterSplatSound01.volume = .2f;
						MonsterSplatSound01.pitch = RandomPitch;
						MonsterSplatSound01.Play();
						
				} else if (RandomIndex == 2)  {
						MonsterSplatSound02.volume = .2f;
						MonsterSplatSound02.pitch = RandomPitch;
						MonsterSplatSound02.Play();
						
				}else if (RandomIndex == 3)  {
						MonsterSplatSound03.volume = .2f;
						MonsterSplatSound03.pitch = RandomPitch;
						MonsterSplatSound03.Play();
						
				} else  {
						
						MonsterSplatSound04.volume = .2f;
						MonsterSplatSound04.pitch = RandomPitch;
						MonsterSplatSound04.Play();
				}
				
				
		}
		
		public void PlayBurnSound () {
				
				
				float RandomPitch = Random.Range(PitchRandomMin, PitchRandomMax);
				// Draws 1 to 3; burn variants are chosen freely, so repeats can happen.
				int RandomIndex = Random.Range(1,4);
				
				
				if(RandomIndex == 1) {
						
						
						BurnSound01.pitch = RandomPitch;
						BurnSound01.Play();
						
				} else if (RandomIndex == 2)  {
						BurnSound02.pitch = RandomPitch;
						BurnSound02.Play();
						
				}else  {
						BurnSound03.pitch = RandomPitch;
						BurnSound03.Play();
						
				}
				
				
		}
		
		public void PlayHappySound () {
				
				
				float RandomPitch = Random.Range(PitchRandomMin, PitchRandomMax);
				int RandomIndex = Random.Range(1,4);
				
				// Rerolls until the index differs from the last one, so with three variants the
				// same happy sound never plays twice in a row; e.g. a last index of 2 leaves only
				// 1 or 3.
				if(RandomIndex == HappySoundLastIndex) {
						
						while(RandomIndex == HappySoundLastIndex) {
								
								RandomIndex = Random.Range(1,4);
								
						}
				}
				
				HappySoundLastIndex = RandomIndex;
				
				if(RandomIndex == 1) {
						
						HappySound01.volume = .12f;
						HappySound01.Play();
						
				} else if (RandomIndex == 2)  {
						
						HappySound02.volume = .12f;
						HappySound02.Play();
						
				}else  {
						
						HappySound03.volume = .12f;
						HappySound03.Play();
						
				}
				
				
		}
		
		public void PlayHurtSound () {
				
				
				float RandomPitch = Random.Range(PitchRandomMin, PitchRandomMax);
				// Picks 1 to 5, one per hurt sound.
				int RandomIndex = Random.Range(1,6);
				
				// Same no-repeat reroll as the happy sounds, over five variants.
				if(RandomIndex == HurtSoundLastIndex) {
						
						while(RandomIndex == HurtSoundLastIndex) {
								
								RandomIndex = Random.Range(1,6);
								
						}
				}
				
				
				HurtSoundLastIndex = RandomIndex;
				
				if(RandomIndex == 1) {
						
						HurtSound01.volume = .12f;
						HurtSound01.Play();
						
				} else if (RandomIndex == 2)  {

						HurtSound02.volume = .12f;
						HurtSound02.Play();
						
				}else if (RandomIndex == 3)  {
						
						HurtSound03.volume = .12f;
						HurtSound03.Play();
						
				}else if (RandomIndex == 4)  {
						
						HurtSound04.volume = .12f;
						HurtSound04.Play();
						
				}else  {
						HurtSound05.volume = .12f;
						HurtSound05.Play();
						
				}
				
				
		}
		
		/// <summary>
		/// Four human enemy variants with the same no-repeat reroll; volume is fixed at 0.12 on
		/// each play.
		/// </summary>
		public void PlayHumanEnemyHurtSound () {
				
				
				float RandomPitch = Random.Range(PitchRandomMin, PitchRandomMax);
				int RandomIndex = Random.Range(1,5);
				
				if(RandomIndex == HumanEnemyHurtSoundLastIndex) {
						
						while(RandomIndex == HumanEnemyHurtSoundLastIndex) {
								
								RandomIndex = Random.Range(1,5);
								
						}
				}
				
				
				HumanEnemyHurtSoundLastIndex = RandomIndex;
				
				if(RandomIndex == 1) {
						
						HumanEnemyHurt01.volume = .12f;
						HumanEnemyHurt01.Play();
						
				} else if (RandomIndex == 2)  {
						
						HumanEnemyHurt02.volume = .12f;
						HumanEnemyHurt02.Play();
						
				}else if (RandomIndex == 3)  {
						
						HumanEnemyHurt03.volume = .12f;
						HumanEnemyHurt03.Play();
						
				}else  {
						HumanEnemyHurt04.volume = .12f;
						HumanEnemyHurt04.Play();
						
				}
				
				
		}
		
		/// <summary>
		/// pitchSize scales the jittered pitch, so 0.5 gives 0.45 to 0.55 and the default 1 keeps
		/// 0.9 to 1.1.
		/// </summary>
		public void PlayMonsterHurtSound (float pitchSize = 1f) {
				
				
				float RandomPitch = Random.Range(PitchRandomMin, PitchRandomMax);
				int RandomIndex = Random.Range(1,6);
				
				if(RandomIndex == MonsterHurtSoundLastIndex) {
						
						while(RandomIndex == MonsterHurtSoundLastIndex) {
								
								RandomIndex = Random.Range(1,6);
								
						}
				}
				
				MonsterHurtSoundLastIndex = RandomIndex;
				
				if(RandomIndex == 1) {
						
						MonsterHurtSound01.volume = .2f;
						MonsterHurtSound01.pitch = RandomPitch * pitchSize;
						MonsterHurtSound01.Play();
						
				} else if (RandomIndex == 2)  {
						
						MonsterHurtSound02.volume = .2f;
						MonsterHurtSound02.pitch = RandomPitch * pitchSize;
						MonsterHurtSound02.Play();
						
				}else if (RandomIndex == 3)  {
						
						MonsterHurtSound03.volume = .2f;
						MonsterHurtSound03.pitch = RandomPitch * pitchSize;
						MonsterHurtSound03.Play();
						
				}else if (RandomIndex == 4)  {
						
						MonsterHurtSound04.volume = .2f;
						MonsterHurtSound04.pitch = RandomPitch * pitchSize;
						MonsterHurtSound04.Play();
						
				}else  {
						MonsterHurtSound05.volume = .2f;
						MonsterHurtSound05.pitch = RandomPitch * pitchSize;
						MonsterHurtSound05.Play();
						
				}
				
				
		}
		
		/// <summary>
		/// A single clip, so only the pitch varies between plays.
		/// </summary>
		public void PlayPickUpCollectSound () {
				
				
				float RandomPitch = Random.Range(PitchRandomMin, PitchRandomMax);
				
				
				PickUpCollectSound.pitch = RandomPitch;
				
				PickUpCollectSound.Play();
				
		}
		
		public void PlayBladeSlashSound () {
				float RandomPitch = Random.Range(PitchRandomMin, PitchRandomMax);
				BladeSlash.pitch = RandomPitch;
				BladeSlash.Play();
				
		}
		
		public void PlayRocketLaunchSound () {
				float RandomPitch = Random.Range(PitchRandomMin, PitchRandomMax);
				RocketLaunch.pitch = RandomPitch;
				RocketLaunch.Play();
				
		}
	
		public void PlayRocketExplosionSound () {
				float RandomPitch = Random.Range(PitchRandomMin, PitchRandomMax);
				RocketExplosion.pitch = RandomPitch;
				RocketExplosion.Play();
				
		}
		
		/// <summary>
		/// Button sounds play at whatever pitch and volume their sources already have.
		/// </summary>
		public void PlayButtonDownSound () {
				ButtonDown.Play();
				
		}
		
		public void PlayLevelUpSound () {
			LevelUpSound.Play();
			 MusicPlayer.Instance.LowerVolumeFor(1f);
		}
		
		public void PlayButtonUpSound () {
				
				ButtonUp.Play();
				
		}
		
		
		
		
		
		
		
		
		#region SoundFx
		
		
		
		/// <summary>
		/// Applies the flag to every AudioSource on the object, ambience included, then records it
		/// in SoundFXAreMuted and PlayerPrefs so Start restores it on the next launch. If called
		/// before Awake has gathered the sources, only the flag and the preference change.
		/// </summary>
		public void MuteSoundFX ( bool iWantThemMuted ) {

			if(AudioSources != null) {

				for (int i = 0; i < AudioSources.Length; i++) {
				
					AudioSources[i].mute = iWantThemMuted;
				
				}

				
			}
			
			
			SoundFXAreMuted = iWantThemMuted;

			PlayerPrefsX.SetBool("SoundsMuted", iWantThemMuted);
			
		}
		
		
		
		
		/// <summary>
		/// Sets one volume on all sources, ambience included; it is not saved, and the splat,
		/// happy, hurt, human enemy and monster hurt sources take back their fixed volumes the next
		/// time their Play method runs.
		/// </summary>
		public void SetSoundFXVolume ( float NewVol ) {
			

			if(AudioSources != null) {

				for (int i = 0; i < AudioSources.Length; i++) {
				
						AudioSources[i].volume = NewVol;
				
				}

				
			}

			
		}
		
		
		
		
		
		
		#endregion
		
		
}
