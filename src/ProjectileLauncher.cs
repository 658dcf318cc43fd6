/*
 * Fires this object's child objects one at a time from its own position, cycling through them in
 * order. Start gathers the children into a pool and hides them. Update then counts a timer down
 * each frame. When it runs out, the next child is reactivated at the launcher and pushed along the
 * launcher's right axis.
 */
using UnityEngine;

public class ProjectileLauncher : MonoBehaviour
{

	private GameObject[] Projectiles;
	private bool[]       ProjectilesActivated;
	private int    ProjectileIndexToLaunch;
	public  float  ProjectileLaunchForce;
	
	private bool			IsActivated    = true;
	/// <summary>
	/// Starting below LaunchCounterMax makes the first shot come after about 2 seconds and later
	/// ones about 4 apart.
	/// </summary>
	private float			LaunchCounter    = 2f;
	private float			LaunchCounterMax = 4f;
	
	// Use this for initialization
	void Start()
	{
		SetStartVars();
	}
	
	// Update is called once per frame
	void Update()
	{
		if ( IsActivated )
			LaunchCounterHandler();
	}
	
	void SetStartVars()
	{
		Projectiles = new GameObject[transform.childCount];
		
		int index = 0;
		foreach ( Transform child in transform )
		{
			Projectiles[index] = child.gameObject;
			child.gameObject.SetActive(false);
			index++;
		}
	}
	
	void LaunchCounterHandler()
	{
		if ( LaunchCounter <= 0f )
		{
			LaunchProjectile(Projectiles[ProjectileIndexToLaunch]);
			// The timer is reset rather than reduced by the overshoot, so each interval runs
			// slightly past 4 seconds.
			LaunchCounter = LaunchCounterMax;
			SetNextProjectileIndexToLaunch();
		}
		else
			LaunchCounter -= Time.deltaTime;
	}
	
	void LaunchProjectile(GameObject CurrentProjectile)
	{
		CurrentProjectile.SetActive(true);
		CurrentProjectile.transform.position = transform.position;
		
		if ( CurrentProjectile.GetComponent<Rigidbody2D>() )
		{
			// Zeroing velocity first lets a reused projectile start each flight fresh.
			CurrentProjectile.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			CurrentProjectile.GetComponent<Rigidbody2D>().AddForce( transform.right * ProjectileLaunchForce );
		}
	}
	
	void SetNextProjectileIndexToLaunch()
	{
		// Wraps after the last child, e.g. with 3 children: 0, 1, 2, 0.
		if ( ProjectileIndexToLaunch + 1 >= Projectiles.Length )
			ProjectileIndexToLaunch = 0;
		else
			ProjectileIndexToLaunch++;
	}
}
