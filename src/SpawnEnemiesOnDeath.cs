/*
 * Each call places EnemiesToSpawn pooled enemies around this object, up to 2 units to either side
 * and up to 2 units above or below, depending on SpawnAbove.
 */
using UnityEngine;

public class SpawnEnemiesOnDeath : MonoBehaviour {

	public EnemyPool EnemyPoolToUse;

	float SpawnSpreadX; // The Mini Spread
	float SpawnSpreadY;

	public bool SpawnAbove;

	public int EnemiesToSpawn = 6;


	public void SpawnEnemies () {
	
		if (EnemyPoolToUse) {
	
			for (int i = 0; i < EnemiesToSpawn; i++) {
	
				SpawnSpreadX = Random.Range (-2.0f, 2.0f);

				if (SpawnAbove) {

					SpawnSpreadY = Random.Range (0.0f, 2.0f);

				} else {
				
					SpawnSpreadY = Random.Range (-2.0f, 0.0f);

				}

				EnemyPoolToUse.SetEnemy (new Vector2(transform.position.x + SpawnSpreadX, transform.position.y + SpawnSpreadY));
	
			}

		}

	}

}
