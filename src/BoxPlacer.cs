using UnityEngine;

public class BoxPlacer : MonoBehaviour 
{
	public MovableObjectPool MovableObjectPoolToUse;
	
	
	/// <summary>
	/// Hides this placeholder's own mesh and takes an object from the pool at its 2D position.
	/// </summary>
	public void PlaceBox()
	{
		if (MovableObjectPoolToUse)  // if we have assigned an item pool in the inspector
		{
			GetComponent<MeshRenderer>().enabled = false;
            MovableObjectPoolToUse.SetObject(new Vector2(transform.position.x, transform.position.y), true);
		}
	}
}
