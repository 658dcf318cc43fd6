/*
 * Runs one scene's game session. It publishes itself through the static GM, restores saved
 * progress, the control choice and lifetime counters from PlayerPrefs, and holds the game frozen
 * at time scale zero behind the main menu until StartLevel. Experience feeds a table of thresholds
 * that sets the level, and each level decides max HP, magazine size and the bonus given on level
 * up; every level change is written back to PlayerPrefs straight away. A run ends through the
 * StartLevelEnding coroutine, which slows time, stores stats and the high score, then either loads
 * the next round or shows the game-over screen while the same scene preloads. Restarting reloads
 * this scene, so each run gets a fresh instance and only PlayerPrefs and the global Time and
 * Physics2D settings carry over.
 */
using System;
using UnityEngine;
using System.Collections;

public class GameMaster : MonoBehaviour {

	/// <summary>
	/// Static handle that other scripts use to reach the current instance; Awake reassigns it, so
	/// after a scene reload it points at the new copy.
	/// </summary>
	public static GameMaster GM;

	/// <summary>
	/// Pending reload of this scene, created by StartLevelReload with activation held back until
	/// AllowLevelReload releases it.
	/// </summary>
	private AsyncOperation async;
	/// <summary>
	/// Stops a second background load of the same scene from being started within one instance.
	/// </summary>
	private bool AsyncInProgress=false;

	/// <summary>
	/// Time scale used during play; pause, menus and game over set the scale to zero, and the
	/// ending slow motion uses a fifth of this value.
	/// </summary>
	public float TimeScaleNormally;

	public GameObject RedScreenFX;
	public GameObject HaveToRocketJumpTextAtStart;

	public GameObject[] InactiveAtGameOver;

	/// <summary>
	/// Rocket and damage tuning that other scripts read through the getters below; only magazine
	/// size and reload time have setters, and SetLevel overwrites the magazine size.
	/// </summary>
	private float RocketBlastRadius = 10f;
	private float RocketRecoil = 2200f;
	private float RocketExplosionForce = 2800f;
	private float RocketSpeed = 420f;
	private float ReloadTime = 0.12f;
	private int RocketsInMagazine = 5;
	private float PushHeroAmountOnDamage = 2500f;

	public Hero HeroScript;
	public CharacterStatsScreen CharStatsScreenScript;
	public CameraController CamMovementScript;
	public CameraShake CamShakeScript;
	public PlaceParticles SplatterScript;
	public PlaceParticles BurnScript;
	public EnemyPool MacheteEnemiesScript;
	public EnemyPool BatEnemiesScript;
	public RocketCounter RocketCounterScript;
	public MovableObjectPool SupplyBoxObjectPool;
	
	/// <summary>
	/// Set only by PauseGame and cleared only by ResumeGame.
	/// </summary>
	private bool Paused=false;

	/// <summary>
	/// Becomes true once StartLevel has hidden the main menu; pausing, including pausing from the
	/// platform, depends on it.
	/// </summary>
	private bool LevelStarted=false;

	public GameObject LoadingScreen;
	public GameObject MainMenuScreen;
	public GameObject PauseMenu;
	public GameObject GameOverScreen;
	public GameObject OptionsMenuScreen;
	public GameObject OptionsMenuScreenANDROID;
	public GameObject CharacterOptionsScreen;
	public GameObject ControlsMenuScreen;
	public tk2dTextMesh ControlsOptionText;

	private bool GameIsOver = false;
	private bool LevelWon = false;

	private int ScreenshotNumber = 0;

	/// <summary>
	/// CurrentXPLevel runs from 1 to 18 and is mirrored in the CurrentXPLevel key;
	/// CurrentExperience is the lifetime total, not the progress within one level.
	/// </summary>
	private int CurrentXPLevel;
	private int CurrentExperience;
	/// <summary>
	/// Counts only what this instance has added, so it starts again at zero after each scene
	/// reload.
	/// </summary>
	private int ExperienceDuringLevel=0;
	private int ExpLevelAtLevelStart;
	public tk2dClippedSprite ExperienceBar;
	private ScaleUpEffect ExperienceBarScaleUpper;
	/// <summary>
	/// Entry i holds the total experience needed to reach level i+2, so the 17 entries cover levels
	/// 2 to 18.
	/// </summary>
	private int[] LevelExperienceLimits = new int[17];

	private Camera MainCam;

	public GameObject[] ControlOptions;

	public tk2dTextMesh ExpLevelTextMesh;

	public HeroWeapon HeroWeaponScript;
	public RocketSpawner RocketSpawnerScript;

	private float TimeAtGameStart;

	/// <summary>
	/// Read in Awake; when true, Start calls StartLevel and the main menu is skipped.
	/// </summary>
	private bool RetryWithoutMenu = false;

	/// <summary>
	/// Lifetime counters loaded in Start and kept in memory; the Add...Stat methods only change
	/// these fields, and the values reach PlayerPrefs only when SaveLocalAchievementStats runs on
	/// pause or at the end of a level.
	/// </summary>
	private int EnemiesSlashedTotal = 0;
	private int BoxesCollectedTotal = 0;
	private bool CavernsReached = false;
	private bool OtherWorldReached = false;
	private int BatsKilledTotal = 0;
	private int SpiderlingsKilledTotal = 0;
	private int SpidersKilledTotal = 0;
	private int BeesKilledTotal = 0;
	private int HoomansKilledTotal = 0;
	private int FloatingHorrorsKilledTotal = 0;
	private int RollingHorrorsKilledTotal = 0;
	private int SlugsKilledTotal = 0;
	private bool Level18Reached = false;

	/// <summary>
	/// The two arrays are paired by index: SwitchXmasSpritesOn hides entry i of the first and shows
	/// entry i of the second, so the second must be at least as long as the first.
	/// </summary>
	public MeshRenderer[] NormalModeSpriteRenderes;
	public MeshRenderer[] XmasModeSpriteRenderers;
	private bool XmasModeIsOn = false;

	public GameObject NewHighScoreObject;

	public DistanceMeter DistanceMeterScript;

	/// <summary>
	/// Minimum play time, in scaled seconds summed across sessions, between two ads.
	/// </summary>
	private float SecondsBetweenAds = 240f;

	private int WorldPartReached=1;
	
	private void Awake () {
		if (GM != null)
		{
			// The newer copy takes over from the older one.
			GameObject.Destroy (GM);
		}
		GM = this;
		if (PlayerPrefs.HasKey("RetryWithoutMenu")) {
			RetryWithoutMenu = PlayerPrefsX.GetBool("RetryWithoutMenu");
		}
		// Worked thresholds: entry 0 is round(3^3.2 × 100), about 3363, and entry 1 is round(4^3.2
		// × 100), about 8445, so a new save reaches level 2 at about 3363 total experience and
		// level 3 at about 8445.
		for (int i=0; i<17; i++) {
			LevelExperienceLimits[i]= Mathf.RoundToInt(Mathf.Pow(i+3, 3.2f)*100);
		}
		MainCam = Camera.main;
		// Stored control choices 1, 2, 3 and 4 show ControlOptions index 3, 0, 1 and 2
		// respectively; a fresh install stores 1 and shows index 3. A stored value outside 1 to 4
		// leaves every object as it was placed in the scene.
		if (!PlayerPrefs.HasKey("ControlsOption")) {
			PlayerPrefs.SetInt("ControlsOption",1);
			for (int i=0; i<ControlOptions.Length;i++){
				if (i==3){
					ControlOptions[i].SetActive(true);
				}
				else {
					ControlOptions[i].SetActive(false);
				}
				
			}
		}
		else {
			int ControllingOption = PlayerPrefs.GetInt("ControlsOption");
			if (ControllingOption==2){
				for (int i=0; i<ControlOptions.Length;i++){
					if (i==0){
						ControlOptions[i].SetActive(true);
					}
					else {
						ControlOptions[i].SetActive(false);
					}
					
				}
			}
			else if (ControllingOption==3){
				for (int i=0; i<ControlOptions.Length;i++){
					if (i==1){
						ControlOptions[i].SetActive(true);
					}
					else {
						ControlOptions[i].SetActive(false);
					}
					
				}
			}
			else if (ControllingOption==4){
				for (int i=0; i<ControlOptions.Length;i++){
					if (i==2){
						ControlOptions[i].SetActive(true);
					}
					else {
						ControlOptions[i].SetActive(false);
					}
					
				}
			}
			else if (ControllingOption==1){
				for (int i=0; i<ControlOptions.Length;i++){
					if (i==3){
						ControlOptions[i].SetActive(true);
					}
					else {
						ControlOptions[i].SetActive(false);
					}
					
				}
			}
			
		}
		
		if (!PlayerPrefs.HasKey("CurrentXPLevel")) {
			PlayerPrefs.SetInt("CurrentXPLevel",1);
			CurrentXPLevel=1;
		}
		else {
			CurrentXPLevel = PlayerPrefs.GetInt("CurrentXPLevel");
		}
		// SetLevel runs in Awake and calls HeroScript and CharStatsScreenScript, so both must be
		// assigned in the scene; it also refills the hero's HP to the new maximum.
		SetLevel(CurrentXPLevel);
		ExpLevelAtLevelStart = CurrentXPLevel;
		// Level 18 is the top level and the only one whose label gets the MAX prefix.
		if (CurrentXPLevel==18) {
			ExpLevelTextMesh.text = "MAX LVL" + CurrentXPLevel;
		}
		else{
			ExpLevelTextMesh.text = "LVL" + CurrentXPLevel;
		}
		if (!PlayerPrefs.HasKey("CurrentExperience")) {
			PlayerPrefs.SetInt("CurrentExperience",0);
			CurrentExperience=0;
		}
		else {
			CurrentExperience = PlayerPrefs.GetInt("CurrentExperience");
		}
		// Has to come after CurrentExperience is loaded, because the bar fraction is computed from
		// it.
		UpdateExperienceBar();
		Application.targetFrameRate = 30;
		OptionsMenuScreen.SetActive(false);
		OptionsMenuScreenANDROID.SetActive(false);
		// Both options panels are hidden first, then the Android panel replaces the reference, so
		// every later menu method shows and hides only that panel.
		OptionsMenuScreen = OptionsMenuScreenANDROID;
		// SetStartVars sets the time scale to zero, so nothing moves until StartLevel or
		// ResumeGame restores TimeScaleNormally.
		SetStartVars();
		ToMainMenu();
		LoadingScreen.SetActive(false);
		HaveToRocketJumpTextAtStart.SetActive(false);
		MainMenuScreen.SetActive(true);
		// PauseMenu and GameOverScreen are switched on here and switched off again in Start.
		PauseMenu.SetActive(true);
		GameOverScreen.SetActive(true);
		// Xmas mode can only start on day-of-year values above 320 or below 15, only for players
		// above level 3, and with a 3.5% chance each time the scene loads; its sprites are applied
		// later, in StartLevel.
		int Today_DayNumber = System.DateTime.Today.DayOfYear;
		if (Today_DayNumber>320 || Today_DayNumber<15) {
			if(UnityEngine.Random.value<0.035f && CurrentXPLevel>3){
				XmasModeIsOn = true;
			}
		}
	}
	private void Start () {
		LoadingScreen.SetActive(false);
		MainMenuScreen.SetActive(true);
		PauseMenu.SetActive(false);
		GameOverScreen.SetActive(false);
		for (int i=0; i<InactiveAtGameOver.Length; i++) {
			InactiveAtGameOver[i].SetActive(false);
		}
		// The bar's parent carries the scale effect that AddExperience plays on each level up.
		ExperienceBarScaleUpper = ExperienceBar.transform.parent.GetComponent<ScaleUpEffect>();

		// Each counter is loaded if its key exists; otherwise the key is created with 0 and the
		// field keeps its initial 0, so every key exists after the first run.
		if (PlayerPrefs.HasKey("EnemiesSlashedTotal")) {
			EnemiesSlashedTotal=PlayerPrefs.GetInt("EnemiesSlashedTotal");
		}
		else {
			PlayerPrefs.SetInt("EnemiesSlashedTotal",0);
		}
		if (PlayerPrefs.HasKey("BoxesCollectedTotal")) {
			BoxesCollectedTotal=PlayerPrefs.GetInt("BoxesCollectedTotal");
		}
		else {
			PlayerPrefs.SetInt("BoxesCollectedTotal",0);
		}
		if (PlayerPrefs.HasKey("BatsKilledTotal")) {
			BatsKilledTotal=PlayerPrefs.GetInt("BatsKilledTotal");
		}
		else {
			PlayerPrefs.SetInt("BatsKilledTotal",0);
		}
		if (PlayerPrefs.HasKey("SpiderlingsKilledTotal")) {
			SpiderlingsKilledTotal=PlayerPrefs.GetInt("SpiderlingsKilledTotal");
		}
		else {
			PlayerPrefs.SetInt("SpiderlingsKilledTotal",0);
		}
		if (PlayerPrefs.HasKey("SpidersKilledTotal")) {
			SpidersKilledTotal=PlayerPrefs.GetInt("SpidersKilledTotal");
		}
		else {
			PlayerPrefs.SetInt("SpidersKilledTotal",0);
		}
		if (PlayerPrefs.HasKey("BeesKilledTotal")) {
			BeesKilledTotal=PlayerPrefs.GetInt("BeesKilledTotal");
		}
		else {
			PlayerPrefs.SetInt("BeesKilledTotal",0);
		}
		if (PlayerPrefs.HasKey("HoomansKilledTotal")) {
			HoomansKilledTotal=PlayerPrefs.GetInt("HoomansKilledTotal");
		}
		else {
			PlayerPrefs.SetInt("HoomansKilledTotal",0);
		}
		if (PlayerPrefs.HasKey("FloatingHorrorsKilledTotal")) {
			FloatingHorrorsKilledTotal=PlayerPrefs.GetInt("FloatingHorrorsKilledTotal");
		}
		else {
			PlayerPrefs.SetInt("FloatingHorrorsKilledTotal",0);
		}
		if (PlayerPrefs.HasKey("RollingHorrorsKilledTotal")) {
			RollingHorrorsKilledTotal=PlayerPrefs.GetInt("RollingHorrorsKilledTotal");
		}
		else {
			PlayerPrefs.SetInt("RollingHorrorsKilledTotal",0);
		}
		if (PlayerPrefs.HasKey("SlugsKilledTotal")) {
			SlugsKilledTotal=PlayerPrefs.GetInt("SlugsKilledTotal");
		}
		else {
			PlayerPrefs.SetInt("SlugsKilledTotal",0);
		}
		
		// The reached flags are stored through PlayerPrefsX, but the presence check uses plain
		// PlayerPrefs.HasKey with the same key name.
		if (PlayerPrefs.HasKey("CavernsReached")) {
			CavernsReached=PlayerPrefsX.GetBool("CavernsReached");
		}
		else {
			PlayerPrefsX.SetBool("CavernsReached",false);
		}
		if (PlayerPrefs.HasKey("OtherWorldReached")) {
			OtherWorldReached=PlayerPrefsX.GetBool("OtherWorldReached");
		}
		else {
			PlayerPrefsX.SetBool("OtherWorldReached",false);
		}
		if (PlayerPrefs.HasKey("Level18Reached")) {
			Level18Reached=PlayerPrefsX.GetBool("Level18Reached");
		}
		else {
			PlayerPrefsX.SetBool("Level18Reached",false);
		}

		// Runs after the main menu has been activated above, because StartLevel proceeds only
		// while MainMenuScreen is active.
		if (RetryWithoutMenu) {
			StartLevel();
		}
		// Start point of the ad timer. Time.time is scaled time, so it does not advance while the
		// scale is zero, and seconds spent in menus or paused do not count toward an ad.
		TimeAtGameStart = Time.time;
		if (!PlayerPrefs.HasKey("TimeAfterLatestAd")) {
			PlayerPrefs.SetFloat("TimeAfterLatestAd",0f);
		}
	}
	private void Update () {
		// Keyboard shortcuts: E saves a numbered screenshot and stores the counter, so the next
		// session continues the numbering; O adds 4000 experience; K switches to the Xmas sprites
		// and rockets.
		if (Input.GetKeyDown(KeyCode.E)) {
			Application.CaptureScreenshot("Screenshot_" + ScreenshotNumber + ".png");
			ScreenshotNumber++;
			PlayerPrefs.SetInt("ScreenshotNumber", ScreenshotNumber);
		}
		if (Input.GetKeyDown(KeyCode.O)) {
			// From zero experience, 4000 passes the level 2 threshold (about 3363) but not the
			// level 3 threshold (about 8445), so one press on a fresh save gives exactly one
			// level.
			AddExperience(4000);
		}
		if (Input.GetKeyDown(KeyCode.K)) {
			SwitchXmasSpritesOn();
			RocketSpawnerScript.SwitchSantaRocketsOn();
		}
	}
	private void SetStartVars () {
		// fixedDeltaTime is global and survives scene loads, so it has to be reset here after
		// StartEndingSlomo shrank it in the previous run.
		Time.fixedDeltaTime = FixedDeltaTimeNormal;
		// Layer collision settings are global to Physics2D. These pairs keep the hero, its weapon
		// and its rockets from hitting each other, and keep enemies from hitting each other or
		// their own weapons.
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("Hero"));
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("HeroRockets"));
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("HeroWeapon"), LayerMask.NameToLayer("HeroRockets"));
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("HeroWeapon"));
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("HeroWeapon"), LayerMask.NameToLayer("HeroWeapon"));
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Rope"), LayerMask.NameToLayer("Rope"));
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Enemy"), LayerMask.NameToLayer("Enemy"));
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Enemy"), LayerMask.NameToLayer("EnemyWeapon"));
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("LeftWall"), LayerMask.NameToLayer("Enemy"));
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("LeftWall"), LayerMask.NameToLayer("EnemyWeapon"));
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("LeftWall"), LayerMask.NameToLayer("Movable"));
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("LeftWall"), LayerMask.NameToLayer("NoCollisonWithLeftWall"));
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("LeftWall"), LayerMask.NameToLayer("Ground"));
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("EnemyWeapon"), LayerMask.NameToLayer("HeroRockets"));
		// The game starts frozen behind the main menu.
		Time.timeScale = 0f;
		if (PlayerPrefs.HasKey("ScreenshotNumber")) {
			ScreenshotNumber=PlayerPrefs.GetInt("ScreenshotNumber");
		}
		RedScreenFX.SetActive(false);
	}
	private void CheckIfTimeForAnAd(string levelToLoadAfterAd) {
		// Play time builds up across sessions. This run's seconds are added to the stored
		// remainder, and only once the total reaches SecondsBetweenAds (240 s) is an ad shown and
		// the counter reset to zero.
		float timeOverallInGame = Time.time-TimeAtGameStart+PlayerPrefs.GetFloat("TimeAfterLatestAd");
		if (timeOverallInGame>=SecondsBetweenAds) {
			PlayerPrefs.SetFloat("TimeAfterLatestAd",0);
			AdsByUnity.ABU.ShowAd(levelToLoadAfterAd);
		}
		else {
			PlayerPrefs.SetFloat("TimeAfterLatestAd",timeOverallInGame);
		}
		Debug.Log(PlayerPrefs.GetFloat("TimeAfterLatestAd"));
	}
	private void StoreTimeSinceLatestAd() {
		// Adds this session's scaled play time to the stored remainder and writes it back, the
		// same sum CheckIfTimeForAnAd builds, but without the ad check or the reset.
		float timeOverallInGame = Time.time-TimeAtGameStart+PlayerPrefs.GetFloat("TimeAfterLatestAd");
		PlayerPrefs.SetFloat("TimeAfterLatestAd",timeOverallInGame);
	}

	public bool GetXmasModeIsOn() {
		return XmasModeIsOn;
	}

	/// <summary>
	/// Returns a total-experience threshold, not the amount still missing: at level 1 it gives
	/// entry 0 (about 3363), and at level 17 it gives entry 16.
	/// </summary>
	public int GetExperienceNeededForNextLevel() {
		// The top level has no next threshold, so it gives the last one.
		if (CurrentXPLevel>LevelExperienceLimits.Length) {
			return LevelExperienceLimits[LevelExperienceLimits.Length-1];
		}
		return LevelExperienceLimits[CurrentXPLevel-1];
	}
	/// <summary>
	/// The bar shows the fraction of the way through the current level. At level 2 with 5000 total,
	/// it is (5000 − 3363) / (8445 − 3363), about 0.32. Level 1 measures from zero, and level 18
	/// shows a full bar.
	/// </summary>
	private void UpdateExperienceBar() {
		float expBarScale = 0;
		if (CurrentXPLevel>LevelExperienceLimits.Length) {
			expBarScale =1f;
		} 
		else if (CurrentXPLevel>1) {
			expBarScale = ((float)CurrentExperience-LevelExperienceLimits[CurrentXPLevel-2])/(LevelExperienceLimits[CurrentXPLevel-1]-LevelExperienceLimits[CurrentXPLevel-2]);
		}
		else {
			expBarScale = (float)CurrentExperience/LevelExperienceLimits[0];
		}
		ExperienceBar.clipTopRight = new Vector2(expBarScale,1); 
	}

	/// <summary>
	/// Wipes every PlayerPrefs key and reloads, so the next instance's Awake and Start recreate the
	/// defaults: level 1, zero experience and control option 1.
	/// </summary>
	public void DeleteAllSavedInfo() {
		PlayerPrefs.DeleteAll();
		RestartGame();
	}

	/// <summary>
	/// Does nothing unless the main menu is showing, so a repeated call is ignored. The button
	/// sound is skipped on an automatic retry, and the retry flag is cleared so that the next
	/// reload opens the menu unless RestartGameWithoutMainMenu sets the flag again.
	/// </summary>
	public void StartLevel() {
		if (MainMenuScreen.activeInHierarchy) {
			if (!RetryWithoutMenu) {
				PlayButtonUpSound();
			}
			Time.timeScale=TimeScaleNormally;
			MainMenuScreen.SetActive(false);
			LevelStarted = true;
			for (int i=0; i<InactiveAtGameOver.Length; i++) {
				InactiveAtGameOver[i].SetActive(true);
			}
			StartCoroutine("StartTutorialText");
			HeroScript.gameObject.SetActive(true);
			PlayerPrefsX.SetBool("RetryWithoutMenu", false);
			if (XmasModeIsOn) {
				SwitchXmasSpritesOn();
				RocketSpawnerScript.SwitchSantaRocketsOn();
			}

		}
	}
	private void SwitchXmasSpritesOn() {
		for (int i=0; i<NormalModeSpriteRenderes.Length; i++) {
			NormalModeSpriteRenderes[i].enabled=false;
			XmasModeSpriteRenderers[i].enabled=true;
		}
	}

	public void NextWorldPartReached(int newWorldNumber) {
		WorldPartReached = newWorldNumber;
	}
	public int GetWorldPartReached() {
		return WorldPartReached;
	}

	public void MoreGamesByMeOpenLink() {
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Lanledex+Melmeno");
	}

	public void AddSlugsKilledStat(int amount=1) {
		SlugsKilledTotal+=amount;
	}
	public void AddBatsKilledStat(int amount=1) {
		BatsKilledTotal+=amount;
	}
	public void AddBeesKilledStat(int amount=1) {
		BeesKilledTotal+=amount;
	}
	public void AddFloatingHorrorsKilledStat(int amount=1) {
		FloatingHorrorsKilledTotal+=amount;
	}
	public void AddHoomansKilledStat(int amount=1) {
		HoomansKilledTotal+=amount;
	}
	public void AddRollingHorrorsKilledStat(int amount=1) {
		RollingHorrorsKilledTotal+=amount;
	}
	public void AddSpiderlingsKilledStat(int amount=1) {
		SpiderlingsKilledTotal+=amount;
	}
	public void AddSpidersKilledStat(int amount=1) {
		SpidersKilledTotal+=amount;
	}
	public void AddBoxesCollectedStat(int amount=1) {
		BoxesCollectedTotal+=amount;
	}
	public void AddEnemiesSlashedStat(int amount=1) {
		EnemiesSlashedTotal+=amount;
	}
	/// <summary>
	/// Cycles the stored option 1→2→3→4→1 and shows index 0, 1, 2 or 3 for the new value, the same
	/// mapping Awake uses. A value outside 1 to 4 is left unchanged, but
	/// HeroWeaponScript.SetControlOption is still called.
	/// </summary>
	public void SwitchControlsToNextOption() {
		int ControlOption = PlayerPrefs.GetInt("ControlsOption");
		if (ControlOption==1){
			PlayerPrefs.SetInt("ControlsOption",2);
			for (int i=0; i<ControlOptions.Length;i++){
				if (i==0){
					ControlOptions[i].SetActive(true);
				}
				else {
					ControlOptions[i].SetActive(false);
				}
				
			}
		}
		else if (ControlOption==2){
			PlayerPrefs.SetInt("ControlsOption",3);
			for (int i=0; i<ControlOptions.Length;i++){
				if (i==1){
					ControlOptions[i].SetActive(true);
				}
				else {
					ControlOptions[i].SetActive(false);
				}
				
			}
		}
		else if (ControlOption==3){
			PlayerPrefs.SetInt("ControlsOption",4);
			for (int i=0; i<ControlOptions.Length;i++){
				if (i==2){
					ControlOptions[i].SetActive(true);
				}
				else {
					ControlOptions[i].SetActive(false);
				}
				
			}
		}
		else if (ControlOption==4){
			PlayerPrefs.SetInt("ControlsOption",1);
			for (int i=0; i<ControlOptions.Length;i++){
				if (i==3){
					ControlOptions[i].SetActive(true);
				}
				else {
					ControlOptions[i].SetActive(false);
				}
				
			}
		}
		HeroWeaponScript.SetControlOption();
	}
	/// <summary>
	/// The paused argument is ignored: any call while a level runs and the game is not paused opens
	/// the pause menu. The call made on return finds Paused already true and does nothing, so the
	/// player comes back to the pause menu.
	/// </summary>
	private void OnApplicationPause(bool paused)
	{
		if (!Paused && LevelStarted) {
			PauseGame();
		}
	}

	public float GetRocketRecoil() {
		return RocketRecoil;
	}
	public float GetRocketExplosionForce() {
		return RocketExplosionForce;
	}
	public float GetRocketSpeed() {
		return RocketSpeed;
	}
	public bool GetLevelStarted() {
		return LevelStarted;
	}
	public float GetReloadTime() {
		return ReloadTime;
	}
	public float GetRocketBlastRadius() {
		return RocketBlastRadius;
	}
	public bool GetGameIsOver() {
		return GameIsOver;
	}
	public int GetRocketsInMagazine() {
		return RocketsInMagazine;
	}
	public float GetPushHeroAmountOnDamage() {
		return PushHeroAmountOnDamage;
	}

	public void SetRocketsInMagazine(int rocketsInMagazine) {
		RocketsInMagazine = rocketsInMagazine;
	}
	public void SetReloadTime(float reloadTime) {
		ReloadTime = reloadTime;
	}
	public void SetGameIsOver(bool isOver) {
		GameIsOver = isOver;
	}
	public int GetExpLevelAtLevelStart(){
		return ExpLevelAtLevelStart;
	}
	public int GetCurrentXPLevel() {
		return CurrentXPLevel;
	}
	public int GetExperienceDuringLevel() {
		return ExperienceDuringLevel;
	}
	public Hero GetHeroScript() {
		return HeroScript;
	}
	/// <summary>
	/// The target level is the highest i+2 whose threshold is met; for example, 9000 total clears
	/// entries 0 and 1 (about 3363 and 8445), giving level 3. The level is never lowered here. If
	/// several levels are crossed in one call, the level jumps straight to the target and only the
	/// final level's bonus is applied.
	/// </summary>
	public void AddExperience(int exp) {
		CurrentExperience+=exp;
		ExperienceDuringLevel+=exp;
		PlayerPrefs.SetInt("CurrentExperience",CurrentExperience);
		int TargetLevelAccordingToExperience = 1;
		for (int i=0;i<LevelExperienceLimits.Length;i++) {
			if (CurrentExperience>=LevelExperienceLimits[i] && TargetLevelAccordingToExperience<(i+2)) {
				TargetLevelAccordingToExperience=i+2;
			}
		}
		// A level up here does not call SetLevel; HP, rockets and boxes grow through the bonus
		// calls below, and SetLevel's table is applied on the next scene load from Awake.
		if (CurrentXPLevel<TargetLevelAccordingToExperience) {
			AudioController.AC.PlayLevelUpSound();
			AudioController.AC.PlayHappySound();
			ExperienceBarScaleUpper.StartScaleEffect();
			PlayerPrefs.SetInt("CurrentXPLevel",TargetLevelAccordingToExperience);
			CurrentXPLevel = TargetLevelAccordingToExperience;
			// The message is placed at the camera position moved 10 units along z.
			BonusMessageHandler.BMH.PlaceNewMessage("LEVEL UP!",MainCam.transform.position+new Vector3(0,0,10),true);
			if (GetLevelUpType(CurrentXPLevel)==1) {
				HeroScript.AddLevelHP();
			}
			else if (GetLevelUpType(CurrentXPLevel)==2) {
				SetRocketsInMagazine(RocketsInMagazine+1);
				RocketCounterScript.SetLevelUpRockets();
			}
			else if (GetLevelUpType(CurrentXPLevel)==3) {
				SupplyBoxObjectPool.AddSupplyBoxOnLevelUp();
			}
		}
		if (CurrentXPLevel==18) {
			ExpLevelTextMesh.text = "MAX LVL" + CurrentXPLevel;
		}
		else{
			ExpLevelTextMesh.text = "LVL" + CurrentXPLevel;
		}
		UpdateExperienceBar();
	}
	/// <summary>
	/// Starting at level 2, the types cycle 1, 2, 3 every three levels up to 18. Level 1, or any
	/// value outside 2 to 18, gives 0, which AddExperience treats as no bonus.
	/// </summary>
	private int GetLevelUpType(int lvl) {
		int typeOfLvlUp=0;
		//Lvl up types: 1=HP up, 2=Rockets up, 3=Supplybox up
		if (lvl==2) {
			typeOfLvlUp=1;
		}
		else if (lvl==3) {
			typeOfLvlUp=2;
		}
		else if (lvl==4) {
			typeOfLvlUp=3;
		}
		else if (lvl==5) {
			typeOfLvlUp=1;
		}
		else if (lvl==6) {
			typeOfLvlUp=2;
		}
		else if (lvl==7) {
			typeOfLvlUp=3;
		}
		else if (lvl==8) {
			typeOfLvlUp=1;
		}
		else if (lvl==9) {
			typeOfLvlUp=2;
		}
		else if (lvl==10) {
			typeOfLvlUp=3;
		}
		else if (lvl==11) {
			typeOfLvlUp=1;
		}
		else if (lvl==12) {
			typeOfLvlUp=2;
		}
		else if (lvl==13) {
			typeOfLvlUp=3;
		}
		else if (lvl==14) {
			typeOfLvlUp=1;
		}
		else if (lvl==15) {
			typeOfLvlUp=2;
		}
		else if (lvl==16) {
			typeOfLvlUp=3;
		}
		else if (lvl==17) {
			typeOfLvlUp=1;
		}
		else if (lvl==18) {
			typeOfLvlUp=2;
		}
		return typeOfLvlUp;
	}
	/// <summary>
	/// Max HP starts at 4 and rises by 2 at levels 2, 5, 8, 11, 14 and 17, reaching 16. Magazine
	/// size starts at 2 and rises by 1 at levels 3, 6, 9, 12, 15 and 18, reaching 8.
	/// SupplyDropsUnlocked is written as 1 at level 1 and rises by one at levels 4, 7, 10, 13 and
	/// 16. Zero or less takes the level 1 values; above 18 no branch matches and the earlier values
	/// stay.
	/// </summary>
	public void SetLevel(int lvl, bool ChangeExperienceForTesting=false) {
		PlayerPrefs.SetInt("CurrentXPLevel",lvl);
		CurrentXPLevel=lvl;
		//set stats
		CharStatsScreenScript.SetLevel(lvl);
		if (lvl<=1) {
			HeroScript.SetMaxHP(4);
			RocketsInMagazine=2;
			PlayerPrefs.SetInt("SupplyDropsUnlocked",1);
		}
		else if (lvl==2) {
			HeroScript.SetMaxHP(6);
			RocketsInMagazine=2;
		
		}
		else if (lvl==3) {
			HeroScript.SetMaxHP(6);
			RocketsInMagazine=3;
		
		}
		else if (lvl==4) {
			HeroScript.SetMaxHP(6);
			RocketsInMagazine=3;
			PlayerPrefs.SetInt("SupplyDropsUnlocked",2);
		
		}
		else if (lvl==5) {
			HeroScript.SetMaxHP(8);
			RocketsInMagazine=3;
		
		}
		else if (lvl==6) {
			HeroScript.SetMaxHP(8);
			RocketsInMagazine=4;
		
		}
		else if (lvl==7) {
			HeroScript.SetMaxHP(8);
			RocketsInMagazine=4;
			PlayerPrefs.SetInt("SupplyDropsUnlocked",3);

		}
		else if (lvl==8) {
			HeroScript.SetMaxHP(10);
			RocketsInMagazine=4;
		
		}
		else if (lvl==9) {
			HeroScript.SetMaxHP(10);
			RocketsInMagazine=5;
		
		}
		else if (lvl==10) {
			HeroScript.SetMaxHP(10);
			RocketsInMagazine=5;
			PlayerPrefs.SetInt("SupplyDropsUnlocked",4);
		
		}
		else if (lvl==11) {
			HeroScript.SetMaxHP(12);
			RocketsInMagazine=5;
			
		}
		else if (lvl==12) {
			HeroScript.SetMaxHP(12);
			RocketsInMagazine=6;
			
		}
		else if (lvl==13) {
			HeroScript.SetMaxHP(12);
			RocketsInMagazine=6;
			PlayerPrefs.SetInt("SupplyDropsUnlocked",5);
			
		}
		else if (lvl==14) {
			HeroScript.SetMaxHP(14);
			RocketsInMagazine=6;
			
		}
		else if (lvl==15) {
			HeroScript.SetMaxHP(14);
			RocketsInMagazine=7;
			
		}
		else if (lvl==16) {
			HeroScript.SetMaxHP(14);
			RocketsInMagazine=7;
			PlayerPrefs.SetInt("SupplyDropsUnlocked",6);
			
		}
		else if (lvl==17) {
			HeroScript.SetMaxHP(16);
			RocketsInMagazine=7;
			
		}
		else if (lvl==18) {
			HeroScript.SetMaxHP(16);
			RocketsInMagazine=8;
			
		}

		// Every call refills the hero to the new maximum HP.
		HeroScript.SetHP(HeroScript.GetMaxHitPoints());

		// Only the saved key is written, for example entry 1 (about 8445) for level 3; the
		// CurrentExperience field is unchanged, so the bar and the level checks see the new value
		// only after the next load.
		if (ChangeExperienceForTesting) {
			if (lvl<=1) {
				PlayerPrefs.SetInt("CurrentExperience",0);
			}
			else {
				PlayerPrefs.SetInt("CurrentExperience",LevelExperienceLimits[lvl-2]);
			}
		}
		
	}

	public void PlaceSplatter(Vector2 positionVector) {
		SplatterScript.SetParticleEffect(positionVector);
	}
	public void PlaceBurn(Vector2 positionVector) {
		BurnScript.SetParticleEffect(positionVector);
	}
	public void PlaceMacheteEnemy(Vector2 positionVector) {
		MacheteEnemiesScript.SetEnemy(positionVector);
	}
	public void PlaceBat(Vector2 positionVector) {
		BatEnemiesScript.SetEnemy(positionVector);
	}
	public void CustomShake(float shakeIntensity, float shakeDecay, float zoomAmount) {
		CamShakeScript.CustomShake(shakeIntensity,shakeDecay,zoomAmount);
	}
	public void TurnSoundsOnOff() {
		if (!AudioController.AC.GetSoundFXAreMuted()) {
			AudioController.AC.MuteSoundFX(true);
		}
		else {
			AudioController.AC.MuteSoundFX(false);
		}
	}
	public void TurnMusicOnOff() {
		if (!MusicPlayer.Instance.GetMusicIsMuted()) {
			MusicPlayer.Instance.MuteMusic(true);
		}
		else {
			MusicPlayer.Instance.MuteMusic(false);
		}
	}

	/// <summary>
	/// Hides every menu, shows the loading screen and clears the retry flag, so the reloaded scene
	/// opens on the main menu.
	/// </summary>
	public void RestartGame() {
		GameOverScreen.SetActive(false);
		PauseMenu.SetActive(false);
		MainMenuScreen.SetActive(false);
		CharacterOptionsScreen.SetActive(false);
		OptionsMenuScreen.SetActive(false);
		ControlsMenuScreen.SetActive(false);
		LoadingScreen.SetActive(true);
		PlayButtonUpSound();
		MusicPlayer.Instance.NormalizeMusicMixer();
		PlayerPrefsX.SetBool("RetryWithoutMenu", false);
		AllowLevelReload();
	}
	/// <summary>
	/// With allowSceneActivation false, the scene loads in the background but does not replace the
	/// current one until activation is allowed.
	/// </summary>
	private IEnumerator StartLevelReload() {
		AsyncInProgress = true;
		async = Application.LoadLevelAsync(Application.loadedLevelName);
		async.allowSceneActivation = false;
		yield return async;
	}
	/// <summary>
	/// StartCoroutine runs StartLevelReload up to its first yield before returning, so async is
	/// already assigned when activation is allowed on the next line. If the game-over path has
	/// already preloaded, only the release remains.
	/// </summary>
	public void AllowLevelReload() {
		CheckIfTimeForAnAd(Application.loadedLevelName);

		if (!AsyncInProgress) {
			StartCoroutine("StartLevelReload");
		}
		async.allowSceneActivation = true;
	}
	/// <summary>
	/// Same as RestartGame, but with the retry flag set, so the new instance's Start skips the main
	/// menu; the button sound is not played.
	/// </summary>
	public void RestartGameWithoutMainMenu() {
		GameOverScreen.SetActive(false);
		PauseMenu.SetActive(false);
		MainMenuScreen.SetActive(false);
		CharacterOptionsScreen.SetActive(false);
		OptionsMenuScreen.SetActive(false);
		ControlsMenuScreen.SetActive(false);
		LoadingScreen.SetActive(true);
		MusicPlayer.Instance.NormalizeMusicMixer();
		PlayerPrefsX.SetBool("RetryWithoutMenu", true);
		AllowLevelReload();
	}

	public void SaveLocalAchievementStats() {
		PlayerPrefs.SetInt("EnemiesSlashedTotal",EnemiesSlashedTotal);
		PlayerPrefs.SetInt("BoxesCollectedTotal",BoxesCollectedTotal);
		PlayerPrefs.SetInt("BatsKilledTotal",BatsKilledTotal);
		PlayerPrefs.SetInt("SpiderlingsKilledTotal",SpiderlingsKilledTotal);
		PlayerPrefs.SetInt("SpidersKilledTotal",SpidersKilledTotal);
		PlayerPrefs.SetInt("BeesKilledTotal",BeesKilledTotal);
		PlayerPrefs.SetInt("HoomansKilledTotal",HoomansKilledTotal);
		PlayerPrefs.SetInt("FloatingHorrorsKilledTotal",FloatingHorrorsKilledTotal);
		PlayerPrefs.SetInt("RollingHorrorsKilledTotal",RollingHorrorsKilledTotal);
		PlayerPrefs.SetInt("SlugsKilledTotal",SlugsKilledTotal);
		PlayerPrefsX.SetBool("CavernsReached",CavernsReached);
		PlayerPrefsX.SetBool("OtherWorldReached",OtherWorldReached);
		PlayerPrefsX.SetBool("Level18Reached",Level18Reached);
	}

	/// <summary>
	/// Works as a toggle while a level runs and the hero is alive. The first call freezes time,
	/// shows the menu and saves the counters; the next call resumes, unless the game-over screen is
	/// showing.
	/// </summary>
	public void PauseGame() {
		if (LevelStarted && !HeroScript.GetIsDead()) {
			if (!Paused) {
				Time.timeScale=0;
				PauseMenu.SetActive(true);
				Paused=true;
				SaveLocalAchievementStats();
			}
			else if (!GameOverScreen.activeInHierarchy) {
				ResumeGame();
			}
		}
	}
	public void ResumeGame() {
		if (Paused) {
			PlayButtonUpSound();
			Time.timeScale=TimeScaleNormally;
			PauseMenu.SetActive(false);
			Paused=false;
		}
	}
	public bool GetIsPaused() {
		return Paused;
	}

	/// <summary>
	/// With TimeScaleNormally at 1, time runs at 0.2 and the physics step becomes 0.002 game
	/// seconds. Physics then runs 0.2 / 0.002 = 100 times per real second instead of 50.
	/// </summary>
	public void StartEndingSlomo() {
		Time.timeScale = TimeScaleNormally*0.2f;
		Time.fixedDeltaTime = FixedDeltaTimeNormal*0.1f;
		MusicPlayer.Instance.PitchShiftLevelEnding();
		CamMovementScript.StartEndOfLevelZoom(HeroWeaponScript.gameObject);
	}
	/// <summary>
	/// Waits in scaled time, so while the scale is zero the red overlay stays on.
	/// </summary>
	public IEnumerator RedScreenFXCoroutine(float SecondsBeforeEnd) {
		RedScreenFX.SetActive(true);
		float StartTime = Time.time;
		while(Time.time<StartTime+SecondsBeforeEnd) {
			yield return null;
		}
		RedScreenFX.SetActive(false);
	}

	public IEnumerator StartTutorialText() {
		HaveToRocketJumpTextAtStart.SetActive(true);
		float StartTime = Time.time;
		while(Time.time<StartTime+3.5f) {
			yield return null;
		}
		HaveToRocketJumpTextAtStart.SetActive(false);
	}
	/// <summary>
	/// Marks the game as over, shakes the camera, waits 0.05 game seconds, then starts the slow
	/// motion and waits SecondsBeforeEnd game seconds. At a fifth of a normal scale of 1, a wait of
	/// 1 takes about 5 real seconds.
	/// </summary>
	public IEnumerator StartLevelEnding(float SecondsBeforeEnd) {
		GameIsOver = true;
		CustomShake(0.02f,0.15f,0.02f);
		float StartTime = Time.time;
		while(Time.time<StartTime+0.05f) {
			yield return null;
		}
		StartTime = Time.time;
		//Level ending stuff should be put here
		StartEndingSlomo();

		while(Time.time<StartTime+SecondsBeforeEnd) {
			yield return null;
		}
		
		SaveLocalAchievementStats();
		Achievements.ACH.ReportScoreToGameCenter();
		
		// Only a strictly greater distance replaces the stored best; an equal score hides the
		// marker, and the first score ever saved always counts as new.
		int ScoreDuringLevel = DistanceMeterScript.GetDistanceTravelled();
		if (PlayerPrefs.HasKey("HighestScore")) {
			if (PlayerPrefs.GetInt("HighestScore")<ScoreDuringLevel) {
				PlayerPrefs.SetInt("HighestScore",ScoreDuringLevel);
				NewHighScoreObject.SetActive(true);
			}
			else {
				NewHighScoreObject.SetActive(false);
			}
		}
		else {
			PlayerPrefs.SetInt("HighestScore",ScoreDuringLevel);
			NewHighScoreObject.SetActive(true);
		}

		if (LevelWon) {
			NextRound();
		}
		else {
			Time.timeScale=0;
			GameOverScreen.SetActive(true);
			FindObjectOfType<GameOverMenu>().ShowLevelStats();
			for (int i=0; i<InactiveAtGameOver.Length; i++) {
				InactiveAtGameOver[i].SetActive(false);
			}
			StartCoroutine("StartLevelReload");
		}
	}

	public void PlayButtonDownSound() {
		AudioController.AC.PlayButtonDownSound();
	}
	public void PlayButtonUpSound() {
		AudioController.AC.PlayButtonUpSound();
	}
	public void OpenGameCenter() {
		Achievements.ACH.OpenGameCenter();
	}
	/// <summary>
	/// Each menu method shows exactly one of the four panels and hides the other three.
	/// </summary>
	public void ToMainMenu() {
		MainMenuScreen.SetActive(true);
		CharacterOptionsScreen.SetActive(false);
		OptionsMenuScreen.SetActive(false);
		ControlsMenuScreen.SetActive(false);
	}
	public void ToOptionsMenu() {
		MainMenuScreen.SetActive(false);
		CharacterOptionsScreen.SetActive(false);
		OptionsMenuScreen.SetActive(true);
		ControlsMenuScreen.SetActive(false);
	}
	public void ToCharacterOptionsMenu() {
		MainMenuScreen.SetActive(false);
		CharacterOptionsScreen.SetActive(true);
		OptionsMenuScreen.SetActive(false);
		ControlsMenuScreen.SetActive(false);
	}
	public void ToControlsMenu() {
		MainMenuScreen.SetActive(false);
		CharacterOptionsScreen.SetActive(false);
		OptionsMenuScreen.SetActive(false);
		ControlsMenuScreen.SetActive(true);
	}
	
	/// <summary>
	/// This load keeps the default activation, so the scene switches as soon as loading finishes;
	/// EndOfLevel restores the normal time scale first.
	/// </summary>
	public void NextRound() {
		MusicPlayer.Instance.NormalizeMusicMixer();
		EndOfLevel();
		Application.LoadLevelAsync(Application.loadedLevelName);
	}
	private void EndOfLevel() {
		ScoreUI.SUI.SetLevelEndingScore();
		Achievements.ACH.ReportScoreToGameCenter();
		Time.timeScale=TimeScaleNormally;
	}
	/// <summary>
	/// Physics step restored by SetStartVars and scaled by 0.1 in StartEndingSlomo; the field is
	/// public, so the scene can replace the default of 0.02.
	/// </summary>
	public float FixedDeltaTimeNormal = 0.02f;
}
