/*
 * Holds a fixed set of enemy objects, switches them all off in Start and hands them out in turn.
 * Each SetEnemy places the next one at a position and advances an index that wraps to 0, so once
 * all are out the oldest placed enemy is reused. It also applies area damage and a push to active
 * enemies near an explosion.
 */
using UnityEngine;

public class EnemyPool : MonoBehaviour 
{
	public GameObject[] EnemyObjects;
	public Rigidbody2D[] EnemyRigidBodies;
	
	private int EnemyObjectIndex = 0;

	private Transform Tr;


	void Awake()
	{
		Tr = transform;
	}

	void Start () 
	{
		for( int n = 0; n <= EnemyObjects.Length-1 ; n++ ) 
		{
			EnemyObjects[n].gameObject.SetActive( false );
		}
	}


	public void PushEachActiveEnemyInVicinity( Vector2 explosionCentre, float explosionReach )
	{
        for (int i = 0; i < EnemyObjects.Length; i++)
        {
            if (EnemyObjects[i].activeInHierarchy) 
            {
                Vector2 enemyPos = new Vector2(EnemyObjects[i].transform.position.x, EnemyObjects[i].transform.position.y);

                if (Vector2.Distance(enemyPos, explosionCentre) < explosionReach )
                { 
    				int enemyDamage = 0;

    				// amount of damage is in accordance to distance from explosion centre
    				if ( Vector2.Distance(enemyPos, explosionCentre) < explosionReach / 5 ) 
    				{
    					enemyDamage = 5;
    				}
    				else if ( Vector2.Distance(enemyPos, explosionCentre) < explosionReach / 4 ) 
    				{
    					enemyDamage = 4;
    				}
    				else if ( Vector2.Distance(enemyPos, explosionCentre) < explosionReach / 2.5f ) 
    				{
    					enemyDamage = 3;
    				}
    				else if ( Vector2.Distance(enemyPos, explosionCentre) < explosionReach / 1.25f ) 
    				{
    					enemyDamage = 2;
    				}

    				if ( enemyDamage > 0 )
    				{
        				EnemyObjects[i].GetComponent<Enemy>().DamageEnemy( enemyDamage, false );
    				}
				
    				if ( EnemyObjects[i].GetComponent<Rigidbody2D>() ) 
    				{
    					Vector3 explosionCentrePoint = new Vector3( explosionCentre.x, explosionCentre.y, 0f );
    					
    					// EnemyRigidBodies is read at the same index, so it must list the bodies
    					// in the same order as EnemyObjects.
    					Rigidbody2D relevantRb = EnemyRigidBodies[i];
    					
    					Vector3 direction = (EnemyObjects[i].transform.position - explosionCentrePoint).normalized;
    					Vector2 forceDirection = new Vector2(direction.x, direction.y);
    					
    					relevantRb.AddForce(forceDirection * 400 * relevantRb.mass );
    				}
				}
            }
        }
	}


	public void SetEnemy( Vector2 enemyPosition ) 
	{
		PlaceNextEnemy( enemyPosition );
		SetNextIndex();
	}



	private void PlaceNextEnemy( Vector2 enemyPosition )
	{
		// Turning the object off and on runs its OnEnable even when it was still active, which for
		// an Enemy calls ResetEnemy.
		EnemyObjects[EnemyObjectIndex].gameObject.SetActive( false );
		EnemyObjects[EnemyObjectIndex].gameObject.SetActive( true );
		EnemyObjects[EnemyObjectIndex].transform.position = new Vector3( enemyPosition.x, enemyPosition.y, EnemyObjects[EnemyObjectIndex].transform.position.z  );
	}
	
	private void SetNextIndex()
	{
		if (EnemyObjectIndex < EnemyObjects.Length - 1)
		{
			EnemyObjectIndex++;
		}
		else
		{
			EnemyObjectIndex = 0;
		}
	}
}
