/*
 * Aims the hero's weapon with one on-screen joystick and fires rockets while a touch is held on
 * the shooting half of the screen. SetControlOption picks which stick aims and which half fires
 * from a stored preference. Update, only while a level runs unpaused and not over, turns the
 * weapon towards the stick and runs the fire timer. Emptying a magazine sets the game master's
 * reload time to 0.8 s, the next shot sets it back to 0.1 s, and the rocket counter shows the
 * rockets left.
 */
using UnityEngine;

public class HeroWeapon : MonoBehaviour {

	public GameObject  RocketSpawnPoint;
	private float SecondsBetweenRockets= 0.5f;
	int RocketsFiredFromCurrentMagazine= 0;
	float SecondsSinceLastRocket = 0;
	public RocketSpawner RocketSpawnerScript;
	public Joystick JoystickLeftScript;
	public Joystick JoystickRightScript;
	private Joystick JoystickScript;
	private Joystick JoystickScriptAsButton;
	bool ReloadPauseOn = false;
	public RocketCounter RocketCounterScript;

	//TESTING
	public bool TESTWithRemoteMODE = false;

	//WEAPON CONTROLS
	private int DirectionMultiplier = 1;
	private bool ShootButtonDown = false;

	private Transform Tr;
	private Camera MainCam;
	
	void Awake () {
		Tr = transform;
		MainCam = Camera.main;
	}
	
	void Start () {
		SetControlOption();
	}
	
	void Update () {
		if(GameMaster.GM.GetLevelStarted() && !GameMaster.GM.GetIsPaused() && !GameMaster.GM.GetGameIsOver()){
			if(JoystickScript.tapCount > 0){
				PointTowardsJoystickDirection();
			}
			RocketLaunchCounter();
		}
	}

	public void SetControlOption () {
		// Options 1 and 2 split aiming and firing between the two sticks, while 3 and 4 put both
		// on one stick; only these four values assign the joysticks used by the two calls at the
		// end.
		int option = PlayerPrefs.GetInt("ControlsOption");
		if(option == 1){
			JoystickScript = JoystickRightScript;
			JoystickScriptAsButton = JoystickLeftScript;
			JoystickLeftScript.gameObject.SetActive(true);
			JoystickRightScript.gameObject.SetActive(true);
		}else if(option == 2){
			JoystickScript = JoystickLeftScript;
			JoystickScriptAsButton = JoystickRightScript;
			JoystickLeftScript.gameObject.SetActive(true);
			JoystickRightScript.gameObject.SetActive(true);
		}else if(option == 3){
			JoystickScript = JoystickLeftScript;
			JoystickScriptAsButton = JoystickLeftScript;
			JoystickLeftScript.gameObject.SetActive(true);
			JoystickRightScript.gameObject.SetActive(false);
		}else if(option == 4){
			JoystickScript = JoystickRightScript;
			JoystickScriptAsButton = JoystickRightScript;
			JoystickLeftScript.gameObject.SetActive(false);
			JoystickRightScript.gameObject.SetActive(true);
		}
		JoystickScriptAsButton.SetShootingButton();
		JoystickScript.SetAimJoystick();
	}

	void RocketLaunchCounter () {
		// The timer stops growing at the reload time and is zeroed only by a shot, so a touch
		// after a long wait fires on that same frame.
		if(SecondsSinceLastRocket < GameMaster.GM.GetReloadTime()){
			SecondsSinceLastRocket += Time.deltaTime;
		}else{
			bool shootingTouchFound = false;
			foreach (Touch touch in Input.touches) {
				// The fire side is judged by screen half, not by which stick was touched; with
				// option 1 a touch at x 300 on a 1080-wide screen fires.
				if (JoystickScriptAsButton == JoystickLeftScript){ 
					if (touch.position.x < Screen.width / 2){
						shootingTouchFound = true;
						continue;
					}
				}
				if (JoystickScriptAsButton == JoystickRightScript) { 
					if (touch.position.x > Screen.width / 2){
						shootingTouchFound = true;
					}
				}
			}

			if (shootingTouchFound) {
				if(ReloadPauseOn){
					ReloadPauseOn = false;
					GameMaster.GM.SetReloadTime(0.1f);
				}
				RocketSpawnerScript.LaunchRocket(transform.right);
				SecondsSinceLastRocket = 0;
				RocketsFiredFromCurrentMagazine ++;
				// E.g. with a magazine of 3, the third shot resets the count and starts the 0.8 s
				// pause.
				if(RocketsFiredFromCurrentMagazine == GameMaster.GM.GetRocketsInMagazine()){
					RocketsFiredFromCurrentMagazine = 0;
					ReloadPauseOn = true;
					GameMaster.GM.SetReloadTime(0.8f);
				}
				if(ReloadPauseOn){
					RocketCounterScript.SetVisibleRocketIcons(0);
				}else{
					RocketCounterScript.SetVisibleRocketIcons(GameMaster.GM.GetRocketsInMagazine()-RocketsFiredFromCurrentMagazine);
				}
			}else if(ReloadPauseOn && RocketsFiredFromCurrentMagazine == 0){
				RocketCounterScript.SetVisibleRocketIcons(GameMaster.GM.GetRocketsInMagazine());
			}
		}
	}

	public void ShootButtonIsDown () {
		ShootButtonDown = true;
	}

	public void ShootButtonIsUp () {
		ShootButtonDown = false;
	}

	private void PointTowardsJoystickDirection () {
		// A centred stick keeps the previous aim.
		if(JoystickScript.position.x != 0 || JoystickScript.position.y != 0){
			// Adds 90 degrees to atan2(-x, y); a stick at (1,0) gives 0, so the right axis points
			// right, and (0,1) gives 90, pointing up.
			Tr.eulerAngles = new Vector3(0,0,Mathf.Atan2(-JoystickScript.position.x, JoystickScript.position.y) * Mathf.Rad2Deg + 90);
		}
	}

	private void PointTowardsMouse () {
		Vector3 theScreenPoint = Input.mousePosition;
		theScreenPoint.z = Tr.position.z;
		Vector3 targetSpot= MainCam.ScreenToWorldPoint(theScreenPoint);
		Tr.LookAt(targetSpot,new Vector3(0,0,1));
		// LookAt turns the forward axis towards the mouse; this line keeps only a z rotation
		// derived from it.
		Tr.eulerAngles = new Vector3(0,0,-Tr.eulerAngles.z+90);
	}
}
