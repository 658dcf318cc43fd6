using UnityEngine;

public class Chopper : MonoBehaviour 
{
	AudioSource ChopperSound;
	
	private Transform HeroTransform;
	
	private float MaxHearingDistance = 50f;
	
	void Start () 
	{
		// The sound starts silent; the hero's transform is found through the parent of its
		// HeroWeapon.
		ChopperSound = GetComponent<AudioSource>();
		ChopperSound.volume = 0f;
		
		HeroTransform = GameObject.FindObjectOfType<HeroWeapon>().transform.parent;
	}
	
	void Update () 
	{
	}
}
