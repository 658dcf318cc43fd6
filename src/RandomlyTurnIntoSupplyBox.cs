/*
 * Each time the object is enabled, it rolls to become a supply box, a health box or stay plain,
 * and shows the matching child visual. The unlocked count comes from PlayerPrefs, defaulting to 1.
 * It raises the supply chance and caps which drop indices can be picked. While the object is a
 * box, touching the player shows the box's message, applies the chosen effect and disables the
 * object.
 */
using UnityEngine;

public class RandomlyTurnIntoSupplyBox : MonoBehaviour
{
	private int 		SupplyDropsUnlocked;
	public GameObject[] SupplyDropVisuals;
	public string[] 	SupplyBoxMessages;
	private int			SupplyDropNumberActive;
	private bool		IsSupplyBox;
	private int			ChosenSupplyBoxIndex;
	
	Hero HeroScript;
	private float ChanceForSupplyDrop;
	
	private Transform Tr;
	private RocketSpawner rocketSpawnerScript;
	
	void Awake()
	{
		if ( !PlayerPrefs.HasKey( "SupplyDropsUnlocked" ) )
		{
			PlayerPrefs.SetInt("SupplyDropsUnlocked", 1);
			SupplyDropsUnlocked = 1;
		}
		else
			SupplyDropsUnlocked = PlayerPrefs.GetInt("SupplyDropsUnlocked");
		
		// With 1 unlocked: 0.05 + 0.0125 = 0.0625; with 4: 0.1.
		ChanceForSupplyDrop = 0.05f + SupplyDropsUnlocked * 0.0125f;
		
		HeroScript 	= FindObjectOfType<Hero>();		
		Tr			= transform;
		rocketSpawnerScript = FindObjectOfType<RocketSpawner>();
	}
	
	void OnEnable()
	{
		// With no GameMaster, nothing is rerolled and the previous box state stays.
		if ( GameMaster.GM != null )
		{
			if ( Random.Range(0f, 1f) < ChanceForSupplyDrop && SupplyDropsUnlocked > 0 )
			{
				TurnIntoSupplyDrop();
			}
			else if ( Random.Range(0f, 1f) < 0.075f && SupplyDropsUnlocked > 0 )
			{
				TurnIntoHealthBox();
			}
			else
				HideSupplyDropVisuals();
		}
	}
	
	void OnCollisionEnter2D(Collision2D Other)
	{
		if ( Other.transform.tag == "Player" && IsSupplyBox )
		{
			BonusMessageHandler.BMH.PlaceNewMessage(SupplyBoxMessages[ChosenSupplyBoxIndex], transform.position, false);
        	AudioController.AC.PlayPickUpCollectSound();	
		
			
			if ( ChosenSupplyBoxIndex == 0 )
				HeroScript.AddTwoHPUnlessFull();
			else if ( ChosenSupplyBoxIndex == 1 )
				HeroScript.EquipLaserScope();
			else if ( ChosenSupplyBoxIndex == 2 )
				HeroScript.EquipKnife();
			else if ( ChosenSupplyBoxIndex == 3 )
				HeroScript.EquipSkates();
			else if ( ChosenSupplyBoxIndex == 4 )
				rocketSpawnerScript.ActivateGuidedRockets();
			else if ( ChosenSupplyBoxIndex == 5 )
				HeroScript.EquipSatellites();
			
			// Disabling means the next OnEnable rolls the box type again.
			gameObject.SetActive(false); 
		}
	}
	
	public void AddLevelUpSupplyBox()
	{
		SupplyDropsUnlocked++;
		// Same formula as Awake, so a level-up raises the chance as the next load will.
		ChanceForSupplyDrop = 0.05f + SupplyDropsUnlocked * 0.0125f;
	}
	
	void TurnIntoHealthBox()
	{
		Tr.localRotation = Quaternion.Euler(0f, 0f, 0f);
		ChosenSupplyBoxIndex = 0;
		for ( int i = 0; i < SupplyDropVisuals.Length; i++ )
			SupplyDropVisuals[i].SetActive(false);
		      
		SupplyDropVisuals[ChosenSupplyBoxIndex].SetActive(true);
		
		IsSupplyBox = true;
	}
	void TurnIntoSupplyDrop()
	{
		Tr.localRotation = Quaternion.Euler(0f, 0f, 0f);
		
		// The integer upper bound is exclusive, so 3 unlocked picks 0–2. Index 0 is the health
		// effect, so a supply drop can also heal.
		ChosenSupplyBoxIndex = Random.Range(0, SupplyDropsUnlocked);
	
		for ( int i = 0; i < SupplyDropVisuals.Length; i++ )
			SupplyDropVisuals[i].SetActive(false);
		      
		SupplyDropVisuals[ChosenSupplyBoxIndex].SetActive(true);
		
		IsSupplyBox = true;
	}
	void HideSupplyDropVisuals()
	{
		for ( int i = 0; i < SupplyDropVisuals.Length; i++ )
			SupplyDropVisuals[i].SetActive(false);
		
		IsSupplyBox = false;
	}
}
