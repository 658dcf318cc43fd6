using UnityEngine;

/// <summary>
/// Steps the particles with real time, so they still animate when Time.timeScale is 0, as in a
/// paused game.
/// </summary>
public class ParticlesPlayOnEnable : MonoBehaviour {

	private ParticleSystem ParticleSystemObject;
	private float LastTime;
	private int Frames;

	void Awake()
	{
		ParticleSystemObject = GetComponent<ParticleSystem> ();

		if(ParticleSystemObject)
		{
			// Emission stays off until OnEnable, so pooled effects do not emit on load.
			ParticleSystemObject.enableEmission = false;
		}
	}

	void Update() {
		if(ParticleSystemObject)
		{
			// Real elapsed time since the last frame, which ignores timeScale.
			float delta = Time.realtimeSinceStartup - LastTime;
			ParticleSystemObject.Simulate(delta, true, false); //the last false parameter keeps the particle system from restarting
			LastTime = Time.realtimeSinceStartup;
		}
	}
	
	void OnEnable()
	{
		// Time spent switched off is not simulated.
		LastTime = Time.realtimeSinceStartup;
		if(ParticleSystemObject)
		{
			ParticleSystemObject.enableEmission = true;
		}
	}

}
