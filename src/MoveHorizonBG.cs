/*
 * Moves a background group in parallax with the camera and loops its children. Each frame the
 * group is offset by the camera's movement since Awake divided by the parallax factors; then the
 * child with the smallest local x, once it falls more than MoveAheadAmount behind the camera,
 * jumps forward and the next leftmost child is found.
 */
using UnityEngine;

public class MoveHorizonBG : MonoBehaviour {

	private GameObject[] BGObjects;
	private int NextObjectToMoveIndex;
	private float OriginalPosX;
	private float OriginalPosY;
	private Transform t;

	public float ParallaxOffsetX = 1.2f;
	public float ParallaxOffsetY = 1.2f;
	public Transform CamT;
	public float MoveAheadAmount;
	private float CurrentLeftLimit;



	void Awake()
	{
		SetStartVars();
		CurrentLeftLimit = MoveAheadAmount * -1;

	}

	// Update is called once per frame
	void Update () 
	{
		MoveBGObjects();
		MoveBGObjectsAhead();
	}


	void SetStartVars()
	{
		t = transform;
		// The camera's start position is the zero point, so axes that follow the camera start at
		// world 0.
		OriginalPosX = CamT.position.x;
		OriginalPosY = CamT.position.y;

		BGObjects = new GameObject[transform.childCount];

		int count = 0;
		foreach(Transform ObjectT in transform)
		{
			BGObjects[count] = ObjectT.gameObject;
			count++;
		}

		SetNextObjectToMove();

	}

	void MoveBGObjects()
	{
		//move the entire BG group from here
		


		if(ParallaxOffsetX == 0 && ParallaxOffsetY != 0)
		{
			t.position = new Vector3(t.position.x, 
			                         (CamT.position.y - OriginalPosY) / ParallaxOffsetY,
			                         t.position.z);
		}
		else if(ParallaxOffsetY != 0)
		{
			// With factor 1.2, a camera move of 12 units moves the group 10, so it lags behind.
			t.position = new Vector3((CamT.position.x - OriginalPosX) / ParallaxOffsetX, 
			                         (CamT.position.y - OriginalPosY) / ParallaxOffsetY,
			                         t.position.z);
		}
		// With both offsets zero the group stays where it is.
		else if(ParallaxOffsetX != 0)
		{
			t.position = new Vector3((CamT.position.x - OriginalPosX) / ParallaxOffsetX,
			                         t.position.y,
			                         t.position.z);		
		}

	}

	void MoveBGObjectsAhead()
	{
		if(BGObjects[NextObjectToMoveIndex].transform.position.x < CamT.position.x - MoveAheadAmount)
		{
			// With MoveAheadAmount 10 the child moves 20 units right.
			BGObjects[NextObjectToMoveIndex].transform.localPosition = 
				new Vector3(BGObjects[NextObjectToMoveIndex].transform.localPosition.x + (MoveAheadAmount * 2),
			                         BGObjects[NextObjectToMoveIndex].transform.localPosition.y,
			                         BGObjects[NextObjectToMoveIndex].transform.localPosition.z);

			SetNextObjectToMove();
		}
	}

	void SetNextObjectToMove()
	{
		for(int i = 0; i < BGObjects.Length; i++)
		{
			// Strict less-than keeps the current index on ties, so the loop ends on the child with
			// the smallest local x.
			if(BGObjects[i].transform.localPosition.x < 
			   BGObjects [NextObjectToMoveIndex].transform.localPosition.x)
			   NextObjectToMoveIndex = i;
		}

	}
}
