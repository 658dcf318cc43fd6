/*
 * Spawns EnemiesToSpawn pooled enemies every TimeBetweenSpawns seconds once the spawner is less
 * than 40 units right of the camera. Each enemy is placed within one unit of the spawner
 * horizontally.
 */
using UnityEngine;

public class SpawnEnemiesOccasionally : MonoBehaviour {

	public EnemyPool EnemyPoolToUse;

	float SpawnSpreadX; // The Mini Spread
	float SpawnSpreadY;

	public int EnemiesToSpawn = 1;

	float TimeSinceLastSpawn;
	public float TimeBetweenSpawns = 0.25f;

	Transform Tr;
	Camera MainCam;


	void Start () {

		Tr = transform;

		MainCam = Camera.main;

	}

	void OnEnable () {
	
		// Starting at 90% of the interval makes the first batch come soon after enabling. With the
		// default 0.25 seconds, it comes after about 0.025 seconds.
		TimeSinceLastSpawn = TimeBetweenSpawns * 0.9f;

	}

	void Update () {

		if (Tr.position.x < MainCam.transform.position.x + 40.0f) {
		
			if (TimeSinceLastSpawn < TimeBetweenSpawns) {
			
				TimeSinceLastSpawn += Time.deltaTime;
			
			} else {
			
				// The counter resets to 0 rather than subtracting the interval, so any time past
				// the interval is dropped.
				TimeSinceLastSpawn = 0.0f;
				SpawnEnemies ();
			
			}

		}

	}

	public void SpawnEnemies () {

		if (EnemyPoolToUse) {

			for (int i = 0; i < EnemiesToSpawn; i++) {

				SpawnSpreadX = Random.Range (-1.0f, 1.0f);

				if (Tr.rotation.z < 90.0f) {
			
					if (Tr.rotation.z > 90.0f) {

						SpawnSpreadY = Random.Range (0.0f, 1.0f);

					} else {
					
						SpawnSpreadY = Random.Range (-1.0f, 0.0f);

					}

				} else {

					SpawnSpreadY = Random.Range (-1.0f, 0.0f);

				}

				EnemyPoolToUse.SetEnemy (new Vector2(Tr.position.x + SpawnSpreadX, Tr.position.y + SpawnSpreadY));

			}

		}

	}

}
