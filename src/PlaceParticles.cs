/*
 * Pools the particle systems on this object's children and reuses them in turn: each
 * SetParticleEffect call moves the next one to a position, activates it and plays it. Start
 * switches them all off first.
 */
using UnityEngine;

public class PlaceParticles : MonoBehaviour {

	private ParticleSystem[] ParticleSystems;
	private int ParticlesIndex;

	void Start () 
	{
		SetStartVars ();	
	}


	void SetStartVars()
	{
		ParticleSystems = new ParticleSystem[transform.childCount];

		int count = 0;
		foreach(Transform PSystemT in transform)
		{
			ParticleSystems[count] = PSystemT.GetComponent<ParticleSystem>();
			count++;
		}

		for(int i = 0; i <= ParticleSystems.Length - 1; i++)
		{
			ParticleSystems[i].enableEmission = false;
			ParticleSystems[i].Stop();
			ParticleSystems[i].gameObject.SetActive(false);
		}

	}

	public void SetParticleEffect(Vector2 particlesPosition)
	{
		PlaceNextParticles(particlesPosition);
		SetNextIndex();
	}

	void PlaceNextParticles(Vector2 particlesPosition)
	{
		ParticleSystems[ParticlesIndex].gameObject.SetActive(true);

		ParticleSystems[ParticlesIndex].transform.position = new Vector3(particlesPosition.x, particlesPosition.y, ParticleSystems[ParticlesIndex].transform.position.z);

		ParticleSystems[ParticlesIndex].enableEmission = true;
		ParticleSystems[ParticlesIndex].Play();
	}

	void SetNextIndex(){
		// With three systems the index runs 0, 1, 2, 0, so the oldest effect restarts once all are
		// in use.
		if(ParticlesIndex < ParticleSystems.Length - 1)
			ParticlesIndex ++;
		else
			ParticlesIndex = 0;
	}
}
