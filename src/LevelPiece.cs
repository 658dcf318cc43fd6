/*
 * Randomly turns on one of segmentOptions, turns the rest off, and has each EnemyPlacer and
 * BoxPlacer under the chosen option place its enemy or box.
 */
using UnityEngine;

public class LevelPiece : MonoBehaviour {

	public GameObject[] SegmentParents;
	public GameObject[] segmentOptions;

	void Awake()
	{


	}

	// Use this for initialization
	void Start () 
	{

	}

	public void RandomizePiece()
	{

		for(int i = 0; i < SegmentParents.Length; i++)
		{	
			
			// Integer Random.Range excludes the max, so three options give 0, 1 or 2; each
			// SegmentParents pass draws again, leaving the last draw active.
			int RandomIndex = Random.Range(0, segmentOptions.Length);
			
			for(int j = 0; j < segmentOptions.Length; j++)
			{
				if(RandomIndex == j)
				{
					segmentOptions[j].SetActive(true);

					foreach(EnemyPlacer ep in segmentOptions[j].GetComponentsInChildren<EnemyPlacer>())
					{
						ep.PlaceEnemy();
					}

					foreach(BoxPlacer bp in segmentOptions[j].GetComponentsInChildren<BoxPlacer>())
					{
						bp.PlaceBox();
					}

				}
				else
				{
					segmentOptions[j].SetActive(false);

				}
			}
		}
	}
}
