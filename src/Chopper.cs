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
		// Full volume beside the hero, fading to silence at MaxHearingDistance and beyond.
		float distance = Vector2.Distance(transform.position, HeroTransform.position);
		ChopperSound.volume = Mathf.Clamp(1f - distance / MaxHearingDistance, 0f, 1f);
	}
}
