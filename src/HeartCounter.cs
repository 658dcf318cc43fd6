/*
 * Draws the hero's hit points as paired half-heart icons, full ones over a row of empty outlines.
 * Start lays out outlines for the max hit points and fills them. SetVisibleHeartIcons refreshes
 * the full icons and, when the max has grown, adds two outlines and plays the scale effect.
 */
using UnityEngine;

public class HeartCounter : MonoBehaviour {

	public Hero HeroScript;
	public GameObject[] HeartIcons;
	public GameObject[] EmptyHeartIcons;
	int MaxHitPoints;
	int AmountOfHeartsVisible;
	public ScaleUpEffect ScaleUpper;

	float PositionChangeBetweenIcons  =1f;
	// Use this for initialization
	void Start () {
		MaxHitPoints = HeroScript.GetMaxHitPoints ();
		// MaxHitPoints is set just before, so the level-up branch is skipped on this call.
		SetVisibleHeartIcons (MaxHitPoints, MaxHitPoints);
		Vector3 tempVector = Vector3.zero;
		for(int i = 0; i < EmptyHeartIcons.Length; i++){
			if(i < MaxHitPoints){
				EmptyHeartIcons [i].SetActive (true);
				// Each even index is mirrored and opens a new slot at x = i; the odd index after
				// it reuses that slot unmirrored, so indices 0 and 1 share x 0 and indices 2 and 3
				// share x 2.
				if(i % 2 != 0){
					EmptyHeartIcons[i].transform.localScale = new Vector3(1,1,1);
				}else{
					EmptyHeartIcons[i].transform.localScale = new Vector3(-1,1,1);
					tempVector = new Vector3(PositionChangeBetweenIcons*i,0,0);
				}
				EmptyHeartIcons [i].transform.localPosition = tempVector;
			}else{
				EmptyHeartIcons [i].SetActive (false);
			}
		}
	}

	public void ScaleUpHPCounter () {
		ScaleUpper.StartScaleEffect ();
	}

	public void SetVisibleHeartIcons (int hitPointsLeft, int hpMax) {
		Vector3 tempVector = Vector3.zero;
		// Lays out a growth of exactly two: indices hpMax-2 and hpMax-1 are turned on.
		if(hpMax > MaxHitPoints){ ///Level up
			EmptyHeartIcons[hpMax-2].SetActive(true);
			EmptyHeartIcons[hpMax-1].SetActive(true);
			EmptyHeartIcons[hpMax-1].transform.localScale = new Vector3(-1,1,1);
			// Multiplication binds first, so with the spacing of 1, hpMax 14 gives x = 12, the
			// even slot of the new pair.
			tempVector= new Vector3(PositionChangeBetweenIcons*hpMax-2,0,0);
			EmptyHeartIcons [hpMax-2].transform.localPosition = tempVector;
			EmptyHeartIcons [hpMax-1].transform.localPosition = tempVector;
			MaxHitPoints = hpMax;
			ScaleUpper.StartScaleEffect ();
		}
		// Uses the same pairing as the outlines; hitPointsLeft at or below zero hides every full
		// icon.
		for(int i = 0; i < HeartIcons.Length; i++){
			if(i < hitPointsLeft){
				HeartIcons [i].SetActive (true);
				if(i % 2 != 0){
					HeartIcons[i].transform.localScale = new Vector3(1,1,1);
				}else{
					HeartIcons[i].transform.localScale = new Vector3(-1,1,1);
					tempVector= new Vector3(PositionChangeBetweenIcons*i,0,0);
				}
				HeartIcons [i].transform.localPosition = tempVector;
			}else{
				HeartIcons [i].SetActive (false);
			}
		}
	}
}
