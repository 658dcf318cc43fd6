using UnityEngine;

/// <summary>
/// Round-robin pool built from the children present at Awake; each SetObject reuses the oldest
/// object, so placed objects get recycled once more than childCount are set.
/// </summary>
public class MovableObjectPool : MonoBehaviour {

	private GameObject[] MovebleObjects;
	private int MovebleObjectIndex;
	
	//Referenced by LevelController
	public RandomlyTurnIntoSupplyBox[] SupplyBoxScripts;

	void Awake(){
		SetStartVars ();
	}

	void SetStartVars(){

		MovebleObjects = new GameObject[transform.childCount];

		int count = 0;
		foreach(Transform ObjectT in transform)
		{
			MovebleObjects[count] = ObjectT.gameObject;
			count++;
		}

		// Every pooled child starts inactive until SetObject hands it out.
		for(int i = 0; i <= MovebleObjects.Length - 1; i++)
		{
			MovebleObjects[i].gameObject.SetActive(false);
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
		for(int i = 0; i < MovebleObjects.Length; i++)
		{
			Vector2 objectXY = new Vector2(MovebleObjects[i].transform.position.x, MovebleObjects[i].transform.position.y);

			if(Vector2.Distance(objectXY, explosionCentre) < explosionReach)
			if(MovebleObjects[i].GetComponent<Rigidbody2D>())
			{
				Vector3 explosionCentreV3 = new Vector3(explosionCentre.x, explosionCentre.y, 0);
				Rigidbody2D Rb = MovebleObjects[i].GetComponent<Rigidbody2D>();
				Vector3 direction = (MovebleObjects[i].transform.position - explosionCentreV3).normalized;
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
		MovebleObjects[MovebleObjectIndex].gameObject.SetActive(false); //we turn off and on again so that the position can have some rigidbody-based smooth movement and roll just outside the level borders
		//all objects are destroyed when level is passed, so this is fine
		
		MovebleObjects[MovebleObjectIndex].gameObject.SetActive(true);

		//Randomize the boxes' rotations if they are supposed to be rotated
		if(randomizeRotation)
		{
			if(Random.Range(0, 2) == 1)
			MovebleObjects[MovebleObjectIndex].transform.eulerAngles = new Vector3(0, 0, 90);
			else
			MovebleObjects[MovebleObjectIndex].transform.eulerAngles = new Vector3(0, 0, 0);
		}

		//Place it where it should
		MovebleObjects[MovebleObjectIndex].transform.position = new Vector3(objectPosition.x, objectPosition.y, MovebleObjects[MovebleObjectIndex].transform.position.z);
	}

	/// <summary>
	/// Wraps to 0 after the last index; with 3 objects the order is 0,1,2,0.
	/// </summary>
	void SetNextIndex(){
		if(MovebleObjectIndex < MovebleObjects.Length - 1)
			MovebleObjectIndex ++;
		else
			MovebleObjectIndex = 0;
	}





	
}
