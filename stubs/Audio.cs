// Stand-in for the Unity engine's audio (AudioSource, AudioClip, and UnityEngine.Audio's mixer,
// groups and snapshots): plain. There is no sound device: a source is printed by its clip's name
// when it starts to be heard, played unmuted or unmuted while playing.
using UnityEngine.Audio;

namespace UnityEngine {

	// A blank placeholder with a name.
	public class AudioClip : Object {
		public AudioClip(string name) {
			this.name = name;
		}
	}

	public class AudioSource : Behaviour {
		float vol = 1f;
		bool muted;
		public AudioClip clip;
		public float pitch = 1f;
		// Starts the source when its object wakes; the engine prints it once that object's Starts have run.
		public bool playOnAwake;
		public AudioMixerGroup outputAudioMixerGroup;
		public bool isPlaying { get; internal set; }

		public float volume {
			get { return vol; }
			set { vol = Mathf.Clamp(value, 0, 1); }
		}
		public bool mute {
			get { return muted; }
			set {
				bool heard = isPlaying && !muted;
				muted = value;
				if (!heard && isPlaying && !muted) {
					Heard();
				}
			}
		}
		public void Play() {
			isPlaying = true;
			if (!muted) {
				Heard();
			}
		}
		internal void Heard() {
			Engine.Print("sound: " + (clip != null ? clip.name : name));
		}
		public void Stop() {
			isPlaying = false;
		}
	}
}

namespace UnityEngine.Audio {

	public class AudioMixer : Object {
		public AudioMixerSnapshot currentSnapshot;
	}

	public class AudioMixerGroup : Object {
		public AudioMixer audioMixer;
	}

	public class AudioMixerSnapshot : Object {
		public AudioMixer audioMixer;

		// The snapshot becomes its mixer's current one; the fade itself is not simulated.
		public void TransitionTo(float timeToReach) {
			audioMixer.currentSnapshot = this;
		}
	}
}
