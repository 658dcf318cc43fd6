using UnityEngine;

public class EnemyPlacer : MonoBehaviour 
{
	public EnemyPool EnemyPoolToUse;
	
	
	/// <summary>
	/// Hides this placeholder's mesh and places the next pooled enemy at its position.
	/// </summary>
	public void PlaceEnemy()
	{
		if (EnemyPoolToUse)  // if we have assigned an enemy pool in the inspector
		{
			GetComponent<MeshRenderer>().enabled = false;
			EnemyPoolToUse.SetEnemy( new Vector2( transform.position.x, transform.position.y ) );
		}
	}
}
