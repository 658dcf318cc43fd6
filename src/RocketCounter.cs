using UnityEngine;
using UnityEngine.UI;

public class RocketCounter : MonoBehaviour {

	/// <summary>
	/// The counter starts from GameMaster's magazine size; both arrays must hold at least as many
	/// icons as that.
	/// </summary>
	public GameObject[] RocketIcons; // Only has same number as GM.RocketsInMagazine
	public GameObject[] EmptyRocketIcons; // Has ALL icons regardless of GM.RocketsInMagazine // Checked as a sprite is put here, when leveling up - FunctionWhereThisMightChange: SetLevelUpRockets
	int MaxRockets;
	public ScaleUpEffect ScaleUpper;

	Vector3 PositionChangeBetweenIcons = new Vector3 (2.0f, 0.0f, 0.0f);


	void Start () {

		// MaxRockets is read once here and afterwards only grows in SetLevelUpRockets.
		MaxRockets = GameMaster.GM.GetRocketsInMagazine ();
		
		SetVisibleRocketIcons (MaxRockets);


		for (int i = 0; i < EmptyRocketIcons.Length; i++) { // This checks EmptyRocketIcons which is an array of all 7 possible rocket icons. if the level of rockets is below, some empty icons will be deactivated.
			
			if (i < MaxRockets) {

				EmptyRocketIcons [i].SetActive (true);
				// Icons sit 2 units apart, so icon 3 ends up at x = 6.
				EmptyRocketIcons [i].transform.localPosition = PositionChangeBetweenIcons * i;

			}
			else
				EmptyRocketIcons [i].SetActive (false);

		}

	}

		
	/// <summary>
	/// Values above RocketIcons.Length show every icon, and values of zero or below hide them all.
	/// </summary>
	public void SetVisibleRocketIcons (int rocketsLeftInMagazine) {

		for (int i = 0; i < RocketIcons.Length; i++) { // RocketIcons is an array of all the possible rocket icons including ones from level up
		
			if (i < rocketsLeftInMagazine) {

				RocketIcons [i].SetActive (true);
				RocketIcons [i].transform.localPosition = PositionChangeBetweenIcons * i;

			}
			else
				RocketIcons [i].SetActive (false);
		}

	}


	/// <summary>
	/// MaxRockets is used as the index before it is incremented, so it must stay below
	/// EmptyRocketIcons.Length.
	/// </summary>
	public void SetLevelUpRockets () {

		EmptyRocketIcons [MaxRockets].SetActive (true);
		EmptyRocketIcons [MaxRockets].transform.localPosition = PositionChangeBetweenIcons * MaxRockets;
		MaxRockets++;
		
		
		ScaleUpper.StartScaleEffect ();

	}
}
