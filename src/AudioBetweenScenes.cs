/*
 * Keeps one persistent voice-line player across scene loads and plays randomized start and end
 * voice clips. Awake destroys any later duplicate object, marks the first one DontDestroyOnLoad
 * and maps the object's first seven AudioSource components to the named fields. Each Play method
 * picks a different clip than last time and gives it a pitch between 0.95 and 1.05 before
 * restarting it.
 */
using UnityEngine;

public class AudioBetweenScenes : MonoBehaviour {

		
		private static  AudioBetweenScenes instance; 
		
		
		private float PitchRandomMin = .95f;
		private float PitchRandomMax = 1.05f;
		
		
		
		
		//SOUNDS
		AudioSource StartingVoice1 = new AudioSource ();
		AudioSource StartingVoice2 = new AudioSource ();

		AudioSource EndingVoice1 = new AudioSource ();
		AudioSource EndingVoice2 = new AudioSource ();
		AudioSource EndingVoice3 = new AudioSource ();
		AudioSource EndingVoice4 = new AudioSource ();
		AudioSource ComputerAmbience = new AudioSource ();

		private int LatestStartVoiceNumber;
		private int LatestEndVoiceNumber;
		private AudioSource[] AudioSources;


	public static AudioBetweenScenes ABS = null;

	public static AudioBetweenScenes Instance {
		get {
						return instance;
				}
		}


		void Awake () {



		// A second copy arriving with a new scene destroys its whole GameObject and returns before
		// touching ABS or the sources, so only the first copy survives.
		if( instance != null && instance != this) {

			Destroy(gameObject);

						return;
								} else {

						instance = this; 
			
						DontDestroyOnLoad(gameObject); 


				}




		if(ABS != null) {
				
			Destroy(ABS);
				
		} else {
			
			ABS = this;
			

		}

		// Indexes 0 to 6 must be arranged on the object in this order; fewer than seven
		// AudioSource components throws here.
		AudioSources = GetComponents<AudioSource>();
	
		StartingVoice1 = AudioSources[0]; 
		 StartingVoice2  = AudioSources[1];

		EndingVoice1 = AudioSources[2];
		 EndingVoice2  = AudioSources[3];
		 EndingVoice3  = AudioSources[4];
		 EndingVoice4  = AudioSources[5];
		 ComputerAmbience  = AudioSources[6];


	}



		public void PlayGameStartingVoice () {

		// Two choices plus the reroll mean the clips strictly alternate; since
		// LatestStartVoiceNumber starts at 0, the first call always plays StartingVoice2.
		int RandomVoice = Random.Range(0,2);

				if(RandomVoice == LatestStartVoiceNumber) {
						while(RandomVoice == LatestStartVoiceNumber) {
								RandomVoice = Random.Range(0,2);
						}
				}

		float RandomPitch = Random.Range(PitchRandomMin, PitchRandomMax);


		if ( RandomVoice == 1) {
		StartingVoice2.Stop();
		StartingVoice2.pitch = RandomPitch;
		StartingVoice2.Play();
			
		} else {
					StartingVoice1.Stop();
					StartingVoice1.pitch = RandomPitch;
					StartingVoice1.Play();
				
				
				
		}

				LatestStartVoiceNumber = RandomVoice;
	}
	
	public void PlayGameEndngVoice () {

			// Draws 0 to 3 and rerolls a repeat; 1, 2, 3 and 0 map to EndingVoice1, EndingVoice3,
			// EndingVoice4 and EndingVoice2, and the first call never picks 0.
			int RandomVoice = Random.Range (0, 4);

			if (RandomVoice == LatestEndVoiceNumber) {
					while (RandomVoice == LatestEndVoiceNumber) {
							RandomVoice = Random.Range (0, 4);
					}
			}


			float RandomPitch = Random.Range (PitchRandomMin, PitchRandomMax);

			if (RandomVoice == 1) {
					EndingVoice1.Stop ();
					EndingVoice1.pitch = RandomPitch;
					EndingVoice1.Play ();
		
			} else if (RandomVoice == 2) {
					EndingVoice3.Stop ();
					EndingVoice3.pitch = RandomPitch;
					EndingVoice3.Play ();
		
			} else if (RandomVoice == 3) {
					EndingVoice4.Stop ();
					EndingVoice4.pitch = RandomPitch;
					EndingVoice4.Play ();
		
			} else {
					EndingVoice2.Stop ();
					EndingVoice2.pitch = RandomPitch;
					EndingVoice2.Play ();
		
			}

				LatestEndVoiceNumber = RandomVoice;
	}
}
