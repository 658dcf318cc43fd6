/*
 * Runs one pooled enemy. It counts down hit points, tints its sprites while hurt, ignores damage
 * for 0.35 seconds after each enable, and switches itself off once it is more than 10 units left
 * of the screen. On death it records a kill stat, grants experience and shows a bonus message.
 * Each enable resets it through ResetEnemy, so the same object can be placed again after being
 * switched off.
 */
using UnityEngine;

public class Enemy : MonoBehaviour 
{
	public int HitPoints = 8;

	private int MaxHitPoints;

	private bool IsGettingHurt = false;
	private float GettingHurtCounter = 0f;
	private float GettingHurtCounterMax = 0.5f;
    private tk2dSprite[] Sprites;

	private bool IsDead = false;
	
// The Enemy script is used for the BloodSplatter
	
	public int ExpPerKill = 100;
	
	private bool InvulnerabilityActive = false;
    private float SpawnInvulnerabilityTime = 0.35f;
    private float TimeSinceSpawn = 0f;

    private Rigidbody2D[] RBsInEnemy;

    public bool UseHumanSound = false;

    private Camera MainCam;

    public bool IsBat = false;
    public bool IsBee = false;
    public bool IsSpiderling = false;
    public bool IsSpiderMom = false;
    public bool IsHooman = false;
    public bool IsFloatingHorror = false;
    public bool IsRollingTerror = false;
    public bool IsSlug = false;

    public float SoundPitchDifference = 1f;

    void Awake()
    {
        MainCam = Camera.main;

        Sprites = GetComponentsInChildren<tk2dSprite>();

        // The first pass counts the Enemy-tagged child rigidbodies and the second fills them in,
        // so the array has exactly that size.
        int i=0;
        foreach (Rigidbody2D r in GetComponentsInChildren<Rigidbody2D>())
        {
            if ( r.tag == "Enemy" )
            {
                i++;
            }
        }

        RBsInEnemy = new Rigidbody2D[i];
        i = 0;

        foreach (Rigidbody2D r in GetComponentsInChildren<Rigidbody2D>())
        {
            if (r.tag == "Enemy")
            {
                RBsInEnemy[i] = r;
                i++;
            }
        }

        // Captured before any damage, so ResetEnemy can restore the inspector value.
        MaxHitPoints = HitPoints;
    }

	void OnEnable()
	{
        ResetEnemy();
	}

	void Update () 
	{
		// After a hit the tint lasts GettingHurtCounterMax, 0.5 seconds, and then all sprites
		// return to white.
		if (GettingHurtCounter > 0f) 
		{
			GettingHurtCounter -= Time.deltaTime;
		}
		else if ( IsGettingHurt == true ) 
		{
			IsGettingHurt = false;

            for (int i = 0; i < Sprites.Length; i++)
            {
                Sprites[i].color = new Color(1f, 1f, 1f);
            }
		}

        // The world point at the bottom-left screen corner; only its x is used, as the left edge
        // of the view.
        Vector3 enemyScreenPoint = MainCam.ScreenToWorldPoint(new Vector3(0, 0, 0));

        if (Sprites[0].transform.position.x < enemyScreenPoint.x - 10f)
        {
            gameObject.SetActive(false);
        }

        if (InvulnerabilityActive == true)
        {
            TimeSinceSpawn += Time.deltaTime;

            if (TimeSinceSpawn > SpawnInvulnerabilityTime)
            {
                TimeSinceSpawn = 0f;
                InvulnerabilityActive = false;
            }
        }
	}


	public void DamageEnemy( int damage, bool firedamage ) 
	{		
        // During spawn invulnerability the whole call is skipped: no damage, sound, tint or burn.
        if (InvulnerabilityActive == false)
        {
            Vector2 positionOfEnemy = new Vector2(transform.position.x, transform.position.y);

            HitPoints -= damage;

            // Handle Destruction
            if (HitPoints <= 0)
            {
                AudioController.AC.PlayMonsterSplatSound();
                GameMaster.GM.PlaceSplatter(positionOfEnemy);
                DestroyEnemy(firedamage, new Vector2(transform.position.x, transform.position.y));
            }
            else
            {
                if (UseHumanSound == true)
                {
                    AudioController.AC.PlayHumanEnemyHurtSound();
                }
                else
                {
                    AudioController.AC.PlayMonsterHurtSound(SoundPitchDifference);
                }
            }


            // Start GetMeHurt();
            if (IsGettingHurt == false)
            {
                // The tint and timer are only set when the enemy is not already hurt, so hits
                // within the 0.5 seconds don't extend it.
                for (int i = 0; i < Sprites.Length; i++)
                {
                    Sprites[i].color = new Color(0.75f, 0.5f, 0.5f);
                }

                IsGettingHurt = true;
                GettingHurtCounter = GettingHurtCounterMax;
            }


            if (firedamage == true)
            {
                GameMaster.GM.PlaceBurn(positionOfEnemy);
                AudioController.AC.PlayBurnSound();
            }
        }
	}


	
	public void DestroyEnemy( bool fireDamage, Vector2 position ) 
	{
		// IsDead makes a second lethal hit do nothing, so a kill is counted and rewarded once
		// until ResetEnemy clears it.
		if ( IsDead == false ) 
		{
			// Only the first set flag in this order gets its stat.
			if ( IsBat == true )
			{
				GameMaster.GM.AddBatsKilledStat(1);
			}
			else if ( IsBee == true )
			{
				GameMaster.GM.AddBeesKilledStat(1);
			}
			else if ( IsFloatingHorror == true )
			{
				GameMaster.GM.AddFloatingHorrorsKilledStat(1);
			}
			else if ( IsHooman == true )
			{
				GameMaster.GM.AddHoomansKilledStat(1);
			}
			else if ( IsRollingTerror == true )
			{
				GameMaster.GM.AddRollingHorrorsKilledStat(1);
			}
			else if ( IsSlug == true )
			{
				GameMaster.GM.AddSlugsKilledStat(1);
			}
			else if ( IsSpiderling == true )
			{
                GameMaster.GM.AddSpiderlingsKilledStat(1);
			}
            else if (IsSpiderMom == true)
			{
				GameMaster.GM.AddSpidersKilledStat(1);
			}

            if (GetComponent<SpawnEnemiesOnDeath>() != null)
            {
                GetComponent<SpawnEnemiesOnDeath>().SpawnEnemies();
            }

            BonusMessageHandler.BMH.PlaceNewMessage("+" + ExpPerKill.ToString() + "XP", transform.position);

            GameMaster.GM.AddExperience(ExpPerKill);

			IsDead = true;
			
			// Switching off stops Update; enabling the object again runs OnEnable and ResetEnemy.
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Zeroes the motion and local position of each Enemy-tagged rigidbody, clears the death flag,
	/// refills hit points and restarts spawn invulnerability.
	/// </summary>
	public void ResetEnemy()
	{
        for (int i = 0; i < RBsInEnemy.Length; i++)
        {
            if (RBsInEnemy[i].tag == "Enemy")
            {
                RBsInEnemy[i].velocity = new Vector2(0, 0);
                RBsInEnemy[i].angularVelocity = 0;
                RBsInEnemy[i].transform.localPosition = new Vector3(0, 0, 0);
            }
        }

        IsDead = false;
        InvulnerabilityActive = true;
        HitPoints = MaxHitPoints;
	}

}
