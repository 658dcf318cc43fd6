/*
 * Holds the player character's hit points, death, equipment and sprite sets. Damage tints the
 * sprites, drops the grip and updates the heart row. It then either kills the hero or starts one
 * second of invulnerability, which Update counts down before clearing the tint. Die runs once: it
 * loosens limited joints, ends the level through the game master, disables the grabber and starts
 * bleeding. Keys read in Update add health, equip every item, switch sprite sets and save
 * screenshots.
 */
using UnityEngine;

public class Hero : MonoBehaviour {

	private float RunningForce = 9000f;
	private float MaxSpeed =10;
	private float MaxSpeedReverse =10;
	private bool IsInvulnerable = false;
	private float InvulnerabilityCounter = 0;
	public HeartCounter HeartCounterScript;
	public tk2dSprite[] Sprites;
	int SpriteStartIndex = 0;
	int AmountOfSpritesPerSet = 5;
	int ScreenShotNumber = 0;
	public Rigidbody2D TorsoRB;
	private float InvulnerabilityCounterMax = 1;
	int HitPoints= 12;
	int MaxHitPoints= 12;
	bool IsDead= false;
	public ParticleSystem BleedParticles;
	public GameObject Knife;
	bool IsKnifeUnlocked = true;
	public GameObject LaserScope;
	public GameObject Skate1;
	public GameObject Skate2;
	public GameObject[] Satellites;
	public Grabber GrabberScript;
	public HingeJoint2D[] HingeJointsArray;

	void Awake(){
		// Overwrites the public field with the first HeartCounter found in the scene.
		HeartCounterScript = FindObjectOfType<HeartCounter> ();
		BleedParticles.Stop ();
		Knife.SetActive (false);
		LaserScope.SetActive (false);
		Skate1.SetActive (false);
		Skate2.SetActive (false);
		for(int i = 0; i < Satellites.Length; i++){
			Satellites[i].SetActive(false);
		}
		for(int i = 0; i < HingeJointsArray.Length; i++){
			HingeJointsArray[i].enabled = true;
		}
	}

	void Start () {
		BleedParticles.Stop ();
		BleedParticles.enableEmission = false;
		// Turns the whole hero off; it stays inactive unless other code enables it again.
		gameObject.SetActive (false);

	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.F)){
			AddTwoHPUnlessFull();
		}
		if(Input.GetKeyDown(KeyCode.L)){
			EquipKnife();
			EquipLaserScope();
			EquipSatellites();
			EquipSkates();
			FindObjectOfType<RocketSpawner>().ActivateGuidedRockets();
		}
		KeyboardControls ();
		// Falling below y -25 counts as death; Die's own guard stops the following frames from
		// running it again.
		if(TorsoRB.transform.position.y < -25){
			Die();
		}
		// The counter runs down from InvulnerabilityCounterMax, and the first frame it is at or
		// below zero ends invulnerability and restores white sprites.
		if(InvulnerabilityCounter > 0){
			InvulnerabilityCounter -= Time.deltaTime;
		}else if(IsInvulnerable){
			IsInvulnerable = false;
			for(int i = 0; i < Sprites.Length; i++){
				Sprites[i].color = new Color(1,1,1);
			}
		}
	}

	public void EquipSatellites () {
		for(int i = 0; i < Satellites.Length; i++){
			Satellites[i].SetActive(true);
		}
	}

	public void EquipKnife () {
		Knife.SetActive (true);
	}

	public void EquipLaserScope () {
		LaserScope.SetActive (true);
	}

	public void EquipSkates () {
		Skate1.SetActive (true);
		Skate2.SetActive (true);
	}

	public void AddTwoHPUnlessFull () {
		if(!IsDead){
			HitPoints+=2;
			// Healing is capped at the max, e.g. 11 of 12 becomes 12, not 13.
			if(HitPoints > MaxHitPoints){
				HitPoints = MaxHitPoints;
			}
			HeartCounterScript.SetVisibleHeartIcons (HitPoints, MaxHitPoints);
			HeartCounterScript.ScaleUpHPCounter();
		}
	}

	///Load
	public void SetHP (int hp) {
		// SetHP and SetMaxHP change only the numbers; the heart row changes on the next
		// SetVisibleHeartIcons call.
		HitPoints = hp;
	}

	public int GetHitPoints (){
		return HitPoints;
	}

	public void SetMaxHP (int hp) {
		MaxHitPoints = hp;
	}

	public void AddLevelHP () {
		// Raises max and current by two with no cap, which matches the pair of outlines
		// HeartCounter adds for a growth of two.
		MaxHitPoints += 2;
		HitPoints += 2;
		HeartCounterScript.SetVisibleHeartIcons (HitPoints, MaxHitPoints);
	}

	public int GetMaxHitPoints (){
		return MaxHitPoints;
	}

	public bool GetIsDead (){
		return IsDead;
	}

	public Rigidbody2D GetTorsoRigidBody () {
		return TorsoRB;
	}

	void KeyboardControls () {
		if(Input.GetKeyDown(KeyCode.UpArrow)){
			ChangeCharacter();
		}
		if(Input.GetKeyDown(KeyCode.Q)){
			Application.CaptureScreenshot("RJ_screenshot" + ScreenShotNumber + ".png");
			ScreenShotNumber++;
		}
	}

	public void ChangeCharacter(){
		// Sprites holds the sets one after another; the next set is shown, wrapping to the first.
		for(int i = SpriteStartIndex; i < SpriteStartIndex + AmountOfSpritesPerSet; i++){
			Sprites[i].gameObject.SetActive(false);
		}
		SpriteStartIndex += AmountOfSpritesPerSet;
		// Sprites.Length must be a multiple of AmountOfSpritesPerSet, or the loops index past the
		// end.
		if(SpriteStartIndex >= Sprites.Length){
			SpriteStartIndex = 0;
		}
		for(int i = SpriteStartIndex; i < SpriteStartIndex + AmountOfSpritesPerSet; i++){
			Sprites[i].gameObject.SetActive(true);
		}
	}

	public void TakeDamage (int damageAmount) {
		// Hits during invulnerability are ignored entirely, sound and screen effects included.
		if(!IsInvulnerable){
			for(int i = 0; i < Sprites.Length; i++){
				Sprites[i].color = new Color(0.75f,0.5f,0.5f);
			}
			GrabberScript.ReleaseGrip();
			HitPoints-=damageAmount;
			HeartCounterScript.SetVisibleHeartIcons (HitPoints, MaxHitPoints);
			if(HitPoints <= 0){
				Die();
			}else{
				IsInvulnerable = true;
				InvulnerabilityCounter = InvulnerabilityCounterMax;
			}
			AudioController.AC.PlayHurtSound();
			StartCoroutine(GameMaster.GM.RedScreenFXCoroutine(0.15f));
			GameMaster.GM.CustomShake (0.05f, 0.05f, 0.02f);
		}
	}

	public void Die () {
		if(!IsDead){
			for(int i = 0; i < Sprites.Length; i++){
				Sprites[i].color = new Color(0.75f,0.5f,0.5f);
			}
			for(int i = 0; i < HingeJointsArray.Length; i++){
				// Widens each limited joint's range by 30%, e.g. limits -40 to 60 become -52 to
				// 78.
				if(HingeJointsArray[i].useLimits){
					JointAngleLimits2D angleLimit = HingeJointsArray[i].limits;
					angleLimit.max*=1.3f;
					angleLimit.min*=1.3f;
					HingeJointsArray[i].limits = angleLimit;
				}
			}
			StartCoroutine(GameMaster.GM.StartLevelEnding(0.6f));
		GameMaster.GM.SetGameIsOver(true);
		IsDead = true;
		GrabberScript.ReleaseGrip();
		// The grabber object is turned off after its grip is released, so it stops receiving
		// triggers.
		GrabberScript.gameObject.SetActive(false);
		BleedParticles.Play ();
		BleedParticles.enableEmission = true;
		Achievements.ACH.ReportScoreToGameCenter();
		}
	}
}
