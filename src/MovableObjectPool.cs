using UnityEngine;

/// <summary>
/// Round-robin pool built from the children present at Awake; each SetObject reuses the oldest
/// object, so placed objects get recycled once more than childCount are set.
/// </summary>
public class MovableObjectPool : MonoBehaviour {

	private GameObject[] MovableObjects;
	private int MovableObjectIndex;
	
	//Referenced by LevelController
	public RandomlyTurnIntoSupplyBox[] SupplyBoxScripts;

	void Awake(){
		SetStartVars ();
	}

	void SetStartVars(){

		MovableObjects = new GameObject[transform.childCount];

		int count = 0;
		foreach(Transform ObjectT in transform)
		{
			MovableObjects[count] = ObjectT.gameObject;
			count++;
		}

		// Every pooled child starts inactive until SetObject hands it out.
		for(int i = 0; i <= MovableObjects.Length - 1; i++)
		{
			MovableObjects[i].gameObject.SetActive(false);
		}

	}


	public void AddSupplyBoxOnLevelUp()
	{
		for(int i = 0; i < SupplyBoxScripts.Length; i++)
		{
			if(SupplyBoxScripts[i] != null)
			SupplyBoxScripts[i].AddLevelUpSupplyBox();
		}

	}

	/// <summary>
	/// Objects closer than explosionReach get a push away from the centre scaled by mass, so light
	/// and heavy bodies move about the same. Inactive pooled objects are checked too, since the
	/// loop does not test activeSelf.
	/// </summary>
	public void PushEachActiveObjectInVicinity(Vector2 explosionCentre, float explosionReach)
	{
		for(int i = 0; i < MovableObjects.Length; i++)
		{
			Vector2 objectXY = new Vector2(MovableObjects[i].transform.position.x, MovableObjects[i].transform.position.y);

			if(Vector2.Distance(objectXY, explosionCentre) < explosionReach)
			if(MovableObjects[i].GetComponent<Rigidbody2D>())
			{
				Vector3 explosionCentreV3 = new Vector3(explosionCentre.x, explosionCentre.y, 0);
				Rigidbody2D Rb = MovableObjects[i].GetComponent<Rigidbody2D>();
				Vector3 direction = (MovableObjects[i].transform.position - explosionCentreV3).normalized;
				Vector2 forceDirection = new Vector2(direction.x, direction.y);
				Rb.AddForce(forceDirection * 200 * Rb.mass); //500 too strong, 200 too weak
			}
		}
	}

	/// <summary>
	/// With randomizeRotation each placed object gets a random 0 or 90 degree rotation.
	/// </summary>
	public void SetObject(Vector2 objectPosition, bool randomizeRotation = true)
	{
		PlaceNextObject(objectPosition, randomizeRotation);
		SetNextIndex();
	}

	void PlaceNextObject(Vector2 objectPosition, bool randomizeRotation = true)
	{
		// An object already in play is pulled back and reused here, so the pool size limits how
		// many can exist at once.
		MovableObjects[MovableObjectIndex].gameObject.SetActive(false); //we turn off and on again so that the position can have some rigidbody-based smooth movement and roll just outside the level borders
		//all objects are destroyed when level is passed, so this is fine
		
		MovableObjects[MovableObjectIndex].gameObject.SetActive(true);

		//Randomize the boxes' rotations if they are supposed to be rotated
		if(randomizeRotation)
		{
			if(Random.Range(0, 2) == 1)
			MovableObjects[MovableObjectIndex].transform.eulerAngles = new Vector3(0, 0, 90);
			else
			MovableObjects[MovableObjectIndex].transform.eulerAngles = new Vector3(0, 0, 0);
		}

		//Place it where it should
		MovableObjects[MovableObjectIndex].transform.position = new Vector3(objectPosition.x, objectPosition.y, MovableObjects[MovableObjectIndex].transform.position.z);
	}

	/// <summary>
	/// Wraps to 0 after the last index; with 3 objects the order is 0,1,2,0.
	/// </summary>
	void SetNextIndex(){
		if(MovableObjectIndex < MovableObjects.Length - 1)
			MovableObjectIndex ++;
		else
			MovableObjectIndex = 0;
	}





	
}
