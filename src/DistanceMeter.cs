/*
 * Shows how far the camera has got right of its start, floored to whole units, updating the text
 * only on a new maximum, so 12.7 units shows as 12.
 */
using UnityEngine;

public class DistanceMeter : MonoBehaviour 
{
	private float Distance;
	private Vector3 CamPosAtStart;
	public tk2dTextMesh TextUsed;
	
	public Transform MainCamTransform;

	void Start () 
	{
		CamPosAtStart = MainCamTransform.position;
	}
	
	void Update () 
	{
		if ( MainCamTransform.position.x - CamPosAtStart.x > Distance ) 
		{
			Distance =	MainCamTransform.position.x - CamPosAtStart.x;
			int dist = Mathf.FloorToInt(Distance);
			
			TextUsed.text = dist.ToString();
		}
	}
	
	public int GetDistanceTravelled()
	{
		return Mathf.FloorToInt(Distance);
	}
}
