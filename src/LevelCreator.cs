/*
 * Builds the ground ahead of the camera from pooled level pieces, one world section at a time.
 * Awake hides and shuffles each section's pieces. Pieces of the current section are then placed in
 * turn, 63.5 units apart, at most one per frame, while the next spot is less than 120 units past
 * the camera. As the count of placed pieces grows, the current array switches to the next section,
 * and a couple of pieces later the camera colour and the game master's world part follow.
 */
using UnityEngine;

public class LevelCreator : MonoBehaviour {

	public CameraController CamControllerScript;
	/// <summary>
	/// X position for the next piece; it only ever grows.
	/// </summary>
	Vector3 NextGroundPos;
	GameObject[] LevelPiecesCurrentlyInUse;
	/// <summary>
	/// Cycles through the current array and carries over when the array switches.
	/// </summary>
	int LevelPiecesCurrentlyInUseIndex;
	Vector3 StartingPos = new Vector3(70,0,0);
	int StartingBlocksAmount = 1;
	/// <summary>
	/// Set but never read.
	/// </summary>
	int[] RecentlyUsedPiecesIndexes = {10,10,10};
	float BuildAheadLimit = 120;
	float GridBlockWidth = 63.5f;

	public GameObject[] LevelPiecesDirt1;
	public GameObject LevelPieceParentDirt1;
	public GameObject[] LevelPiecesDirt2;
	public GameObject LevelPieceParentDirt2;
	public GameObject[] LevelPiecesStone1;
	public GameObject LevelPieceParentStone1;
	public GameObject[] LevelPiecesStone2;
	public GameObject LevelPieceParentStone2;
	public GameObject[] LevelPiecesRlyeh1;
	public GameObject LevelPieceParentRlyeh1;
	public GameObject[] LevelPiecesRlyeh2;
	public GameObject LevelPieceParentRlyeh2;
	public Color Dirt2BGColor;
	public Color Cavern1BGColor;
	public Color Cavern2BGColor;
	public Color Rlyeh1BGColor;
	public Color Rlyeh2BGColor;
	int LevelPiecesPlacedTotal = 0;
	public Transform CamT;

	void Awake () {
		for(int i = 0; i < LevelPiecesDirt1.Length; i ++){
			LevelPiecesDirt1[i].SetActive(false);
		}
		for(int i = 0; i < LevelPiecesDirt2.Length; i ++){
			LevelPiecesDirt2[i].SetActive(false);
		}
		for(int i = 0; i < LevelPiecesStone1.Length; i ++){
			LevelPiecesStone1[i].SetActive(false);
		}
		for(int i = 0; i < LevelPiecesStone2.Length; i ++){
			LevelPiecesStone2[i].SetActive(false);
		}
		for(int i = 0; i < LevelPiecesRlyeh1.Length; i ++){
			LevelPiecesRlyeh1[i].SetActive(false);
		}
		for(int i = 0; i < LevelPiecesRlyeh2.Length; i ++){
			LevelPiecesRlyeh2[i].SetActive(false);
		}

		// Shuffled once, so each section repeats the same order for the whole run.
		ReshuffleGameObjectArray(LevelPiecesDirt1);
		ReshuffleGameObjectArray(LevelPiecesDirt2);
		ReshuffleGameObjectArray(LevelPiecesStone1);
		ReshuffleGameObjectArray(LevelPiecesStone2);
		ReshuffleGameObjectArray(LevelPiecesRlyeh1);
		ReshuffleGameObjectArray(LevelPiecesRlyeh2);

		LevelPiecesCurrentlyInUse = LevelPiecesDirt1;
		LevelPiecesCurrentlyInUseIndex = 0;
	}
	// Use this for initialization
	void Start () {
		PlaceStartingPieces();
	}
	
	// Update is called once per frame
	void Update () {
		BuildWorldAhead ();
	}

	void PlaceStartingPieces () {
		NextGroundPos = StartingPos;
		for (int i = 0; i < StartingBlocksAmount; i ++) {
			// Starting pieces do not add to LevelPiecesPlacedTotal, so section switches count only
			// pieces placed by BuildWorldAhead.
			LevelPiecesCurrentlyInUse[LevelPiecesCurrentlyInUseIndex].transform.position = NextGroundPos;
			LevelPiecesCurrentlyInUse[LevelPiecesCurrentlyInUseIndex].gameObject.SetActive(true);
			LevelPiece[] level = LevelPiecesCurrentlyInUse[LevelPiecesCurrentlyInUseIndex].GetComponentsInChildren<LevelPiece>();
			foreach(LevelPiece piece in level){
				piece.RandomizePiece();
			}
			NextGroundPos += new Vector3(GridBlockWidth,0,0);
			if(LevelPiecesCurrentlyInUseIndex < LevelPiecesCurrentlyInUse.Length-1){
				LevelPiecesCurrentlyInUseIndex++;
			}else{
				LevelPiecesCurrentlyInUseIndex = 0;
			}
		}
	}

	void BuildWorldAhead () {
		if (NextGroundPos.x < CamT.position.x + BuildAheadLimit) {
			// Reuses the object, so a piece coming round again leaves its earlier spot and a
			// section of n pieces keeps at most n laid out; turning it off and on runs its disable
			// and enable callbacks for the new spot.
			LevelPiecesCurrentlyInUse[LevelPiecesCurrentlyInUseIndex].gameObject.SetActive(false);
			LevelPiecesCurrentlyInUse[LevelPiecesCurrentlyInUseIndex].transform.position = NextGroundPos;
			LevelPiecesCurrentlyInUse[LevelPiecesCurrentlyInUseIndex].gameObject.SetActive(true);
			LevelPiece[] level = LevelPiecesCurrentlyInUse[LevelPiecesCurrentlyInUseIndex].GetComponentsInChildren<LevelPiece>();
			foreach(LevelPiece piece in level){
				piece.RandomizePiece();
			}

			// Runs after this piece is placed and before the index moves, so a switch applies from
			// the next piece; e.g. the piece placed with total 8 still comes from Dirt1, and the
			// one after it from Dirt2.
			CheckIfNeedsToSwitchToNextWorld();
			// After a switch the old index is tested against the new array; e.g. index 4 with a
			// new array of 3 goes back to 0.
			if(LevelPiecesCurrentlyInUseIndex < LevelPiecesCurrentlyInUse.Length-1){
				LevelPiecesCurrentlyInUseIndex++;
			}else{
				LevelPiecesCurrentlyInUseIndex = 0;
			}
			LevelPiecesPlacedTotal++;
			NextGroundPos += new Vector3(GridBlockWidth,0,0);
		}
	}

	void CheckIfNeedsToSwitchToNextWorld () {
		// Bands are tested from the top, and each band's calls repeat for every piece placed in
		// it; e.g. StartColorShift and NextWorldPartReached(2) run for each total from 10 to 17,
		// and part 6 repeats for the rest of the run.
		if(LevelPiecesPlacedTotal > 58){//58
			CamControllerScript.StartColorShift(Rlyeh2BGColor);
			GameMaster.GM.NextWorldPartReached(6);
		}else if(LevelPiecesPlacedTotal > 56){//56
			LevelPiecesCurrentlyInUse = LevelPiecesRlyeh2;
		}else	if(LevelPiecesPlacedTotal > 44){//44
			CamControllerScript.StartColorShift(Rlyeh1BGColor);
			GameMaster.GM.NextWorldPartReached(5);
		}else if(LevelPiecesPlacedTotal > 42){//42
			LevelPiecesCurrentlyInUse = LevelPiecesRlyeh1;
		}else	if(LevelPiecesPlacedTotal > 31){//31
			CamControllerScript.StartColorShift(Cavern2BGColor);
			GameMaster.GM.NextWorldPartReached(4);
		}else if(LevelPiecesPlacedTotal > 29){//29
			LevelPiecesCurrentlyInUse = LevelPiecesStone2;
		}else	if(LevelPiecesPlacedTotal > 19){//19
			CamControllerScript.StartColorShift(Cavern1BGColor);
			GameMaster.GM.NextWorldPartReached(3);
		}else if(LevelPiecesPlacedTotal > 17){//17
			LevelPiecesCurrentlyInUse = LevelPiecesStone1;
		}else if(LevelPiecesPlacedTotal > 9){//9
			CamControllerScript.StartColorShift(Dirt2BGColor);
			GameMaster.GM.NextWorldPartReached(2);
		}else if(LevelPiecesPlacedTotal > 7){//7
			LevelPiecesCurrentlyInUse = LevelPiecesDirt2;
		}
	}

	/// <summary>
	/// An in-place Fisher–Yates shuffle; the int Random.Range excludes its upper bound, so r runs
	/// from i to the last index and every order is equally likely.
	/// </summary>
	void ReshuffleGameObjectArray(GameObject[] gos){
		for (int i = 0; i < gos.Length; i++){
			GameObject tmp = gos[i];
			int r = Random.Range(i, gos.Length);
			gos[i] = gos[r];
			gos[r] = tmp;
		}
	}
}
