/*
 * Builds the scene "Main" entirely in code. Make creates each GameObject, and Build wires
 * components and fields on it. Panel and Button also register their objects in the Game's Panels
 * and Buttons lists, which Game.Do and Game.Screen read. Build works in a fixed order: cameras,
 * pools, level, hero, GameMaster, HUD, menus, audio and background. Later steps take components
 * made earlier, such as the spiderling pool given to spiders or the camera controller given to the
 * level. Bumpers collects the bumpers laid while level pieces are built, so the hero's torso body
 * can be handed to them once the torso exists.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// The scene "Main", built in code out of the game's own classes with their fields filled as a
/// Unity scene would fill them. Art is a blank placeholder. Creation order is the order of Awake and
/// Start: the pools, then the level, then the hero, then GameMaster.
/// </summary>
public class MainScene {

	readonly Game Game;
	/// <summary>
	/// Filled by Fixture for kind 5 during the level loop, and read once the hero's torso body has
	/// been made.
	/// </summary>
	readonly System.Collections.Generic.List<PushPlayerRightOnCollision> Bumpers = new System.Collections.Generic.List<PushPlayerRightOnCollision>();

	public MainScene(Game game) {
		Game = game;
	}

	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to the parent; with no
	/// parent they are world coordinates with z 0. The layer is looked up by name, and active false
	/// leaves the object inactive from the moment it is made.
	/// </summary>
	GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null, string layer = null, bool active = true) {
		GameObject g = new GameObject(name);
		if (parent != null) {
			g.transform.parent = parent.transform;
		}
		g.transform.localPosition = new Vector3(x, y, 0);
		if (tag != null) {
			g.tag = tag;
		}
		if (layer != null) {
			g.layer = LayerMask.NameToLayer(layer);
		}
		g.SetActive(active);
		return g;
	}

	GameObject Panel(string name, GameObject parent = null, bool active = true) {
		GameObject g = Make(name, parent, 0, 0, null, null, active);
		// Registering the panel makes it appear in Screen's "showing" line when it is active.
		Game.Panels.Add(g);
		return g;
	}

	tk2dTextMesh Text(string name, GameObject parent, string text = "") {
		tk2dTextMesh mesh = Make(name, parent).AddComponent<tk2dTextMesh>();
		mesh.text = text;
		return mesh;
	}

	GameObject Button(string name, GameObject panel, MonoBehaviour target, string method, params GameObject[] toggles) {
		// The object is named name + "Button", but it is registered under the bare name, which is
		// what the "press" command matches.
		GameObject button = Make(name + "Button", panel);
		Game.Buttons.Add(new Game.ButtonInfo { Name = name, Object = button, Target = target, Method = method, Toggles = toggles });
		return button;
	}

	AudioSource Sound(GameObject g, string clip) {
		AudioSource source = g.AddComponent<AudioSource>();
		// Each source gets a new clip named after the sound, which lets sources be told apart.
		source.clip = new AudioClip(clip);
		return source;
	}

	/// <summary>
	/// Adds the Rigidbody2D before the collider of type T and returns the collider, so callers can
	/// go on to set its radius or size.
	/// </summary>
	T Body<T>(GameObject g, float mass, float gravityScale = 1f) where T : Collider2D, new() {
		Rigidbody2D rb = g.AddComponent<Rigidbody2D>();
		rb.mass = mass;
		rb.gravityScale = gravityScale;
		return g.AddComponent<T>();
	}

	CircleCollider2D Circle(GameObject g, float radius, bool trigger = false) {
		CircleCollider2D c = g.AddComponent<CircleCollider2D>();
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	BoxCollider2D Box(GameObject g, float width, float height, bool trigger = false) {
		BoxCollider2D c = g.AddComponent<BoxCollider2D>();
		c.size = new Vector2(width, height);
		c.isTrigger = trigger;
		return c;
	}

	GameObject[] Many(int count, Func<int, GameObject> make) {
		// Calls make with indices 0 to count - 1 in order and builds the array at once, so a make
		// that reads outside variables sees their current values.
		return Enumerable.Range(0, count).Select(make).ToArray();
	}

	// An enemy of a pool: tagged body, collider, sprite, the Enemy script and what it does.
	GameObject EnemyObject(string name, GameObject parent, int hitPoints, int exp, float gravityScale = 1f) {
		// Both the tag and the layer are "Enemy".
		GameObject g = Make(name, parent, 0, 0, "Enemy", "Enemy");
		Body<CircleCollider2D>(g, 1f, gravityScale).radius = 0.8f;
		g.AddComponent<tk2dSprite>();
		Enemy enemy = g.AddComponent<Enemy>();
		enemy.HitPoints = hitPoints;
		enemy.ExpPerKill = exp;
		g.AddComponent<DamagePlayerOnCollision>();
		return g;
	}

	EnemyPool Pool(string name, int count, Func<GameObject, GameObject> make) {
		GameObject g = Make(name);
		EnemyPool pool = g.AddComponent<EnemyPool>();
		// The index is ignored; each enemy is made under the pool's own object g.
		pool.EnemyObjects = Many(count, i => make(g));
		// EnemyRigidBodies lines up index for index with EnemyObjects.
		pool.EnemyRigidBodies = pool.EnemyObjects.Select(e => e.GetComponent<Rigidbody2D>()).ToArray();
		return pool;
	}

	public void Build() {
		// Cameras
		GameObject camObject = Make("MainCamera", null, 8, 1.3f, "MainCamera");
		// Make only sets a local position with z 0, so the camera is placed again at z -10.
		camObject.transform.position = new Vector3(8, 1.3f, -10);
		Camera cam = camObject.AddComponent<Camera>();
		cam.orthographicSize = 10;
		tk2dCamera tkCam = camObject.AddComponent<tk2dCamera>();
		CameraShake shake = camObject.AddComponent<CameraShake>();
		shake.CamScript = tkCam;
		CameraController camControl = camObject.AddComponent<CameraController>();
		camControl.CamScript = tkCam;
		camControl.Cam = cam;
		// The camera limits are at y 30 and y 0, both at x 0.
		camControl.CameraLimitUpRight = Make("CameraLimitUpRight", null, 0, 30);
		camControl.CameraLimitDownLeft = Make("CameraLimitDownLeft", null, 0, 0);
		GameObject leftWall = Make("LeftWall", null, 0, 0, null, "LeftWall");
		// A tall box, 1 wide and 200 high, on the "LeftWall" layer.
		Box(leftWall, 1, 200);
		camControl.LeftWall = leftWall.transform;
		camControl.ColorShiftSprite = Make("BackgroundColour", camObject).AddComponent<tk2dSprite>();
		camControl.ColorShiftSprite.color = new Color(0.55f, 0.75f, 0.95f);

		GameObject uiCamObject = Make("UICamera");
		uiCamObject.transform.position = new Vector3(0, 0, -10);
		uiCamObject.AddComponent<Camera>().orthographicSize = 10;
		uiCamObject.AddComponent<UICamera>();

		// Pools, placed before the level so their Start comes first
		EnemyPool spiderlings = Pool("SpiderlingPool", 4, p => {
			GameObject e = EnemyObject("Spiderling", p, 2, 25);
			e.GetComponent<Enemy>().IsSpiderling = true;
			e.AddComponent<EnemyJumper>();
			return e;
		});
		EnemyPool machetes = Pool("MachetePool", 3, p => {
			GameObject e = EnemyObject("Machete", p, 8, 100);
			e.GetComponent<Enemy>().IsHooman = true;
			e.GetComponent<Enemy>().UseHumanSound = true;
			e.GetComponent<DamagePlayerOnCollision>().UseSoundBladeSlash = true;
			e.AddComponent<AddForceTowardsPlayerOccasionally>();
			return e;
		});
		EnemyPool bats = Pool("BatPool", 3, p => {
			GameObject e = EnemyObject("Bat", p, 4, 50, 0f);
			e.GetComponent<Enemy>().IsBat = true;
			e.AddComponent<AddRandomMovementForceOccasionally>();
			return e;
		});
		EnemyPool spiders = Pool("SpiderPool", 3, p => {
			GameObject e = EnemyObject("Spider", p, 12, 300);
			e.GetComponent<Enemy>().IsSpiderMom = true;
			e.GetComponent<Enemy>().SoundPitchDifference = 0.7f;
			AddJumpForceOccasionally jump = e.AddComponent<AddJumpForceOccasionally>();
			jump.ReverseGravityOccasionally = true;
			jump.MoveHorizontallyTowardsPlayer = true;
			jump.SpriteReversedWithGravity = e.GetComponent<tk2dSprite>();
			SpawnEnemiesOnDeath spawn = e.AddComponent<SpawnEnemiesOnDeath>();
			spawn.EnemyPoolToUse = spiderlings;
			spawn.EnemiesToSpawn = 3;
			return e;
		});
		EnemyPool rollers = Pool("RollingPool", 3, p => {
			GameObject e = EnemyObject("RollingTerror", p, 10, 200);
			e.GetComponent<Enemy>().IsRollingTerror = true;
			e.GetComponent<DamagePlayerOnCollision>().FireDamage = true;
			e.AddComponent<AddRotationForceOccasionally>().RandomDirection = true;
			return e;
		});

		GameObject boxPoolObject = Make("SupplyBoxPool");
		MovableObjectPool boxPool = boxPoolObject.AddComponent<MovableObjectPool>();
		string[] items = { "MedKit", "LaserScope", "Knife", "Skates", "GuidedRockets", "Satellites" };
		boxPool.SupplyBoxScripts = Many(4, i => {
			GameObject box = Make("SupplyBox", boxPoolObject, 0, 0, null, "Movable");
			Body<BoxCollider2D>(box, 2f);
			RandomlyTurnIntoSupplyBox supply = box.AddComponent<RandomlyTurnIntoSupplyBox>();
			// Each box gets six visuals in the same order as the six messages below, so index 0
			// pairs "MedKitBox" with "MED KIT".
			supply.SupplyDropVisuals = items.Select(item => Make(item + "Box", box)).ToArray();
			supply.SupplyBoxMessages = new[] { "MED KIT", "LASER SCOPE", "KNIFE", "ICE SKATES", "GUIDED ROCKETS", "SATELLITES" };
			return box;
		}).Select(b => b.GetComponent<RandomlyTurnIntoSupplyBox>()).ToArray();

		PlaceParticles splatter = Make("SplatterPool").AddComponent<PlaceParticles>();
		PlaceParticles burn = Make("BurnPool").AddComponent<PlaceParticles>();
		// Each pass adds one splatter and one burn child, three of each in all.
		for (int i = 0; i < 3; i++) {
			GameObject s = Make("Splatter", splatter.gameObject);
			s.AddComponent<ParticleSystem>();
			s.AddComponent<ParticlesPlayOnEnable>();
			GameObject b = Make("Burn", burn.gameObject);
			b.AddComponent<ParticleSystem>();
			b.AddComponent<Renderer>();
			b.AddComponent<SortingLayerForeGround>();
		}

		// The level: four pieces a zone, so that no piece in view is moved on, each with a ground, two
		// segments and one fixture
		GameObject levelObject = Make("LevelCreator");
		LevelCreator level = levelObject.AddComponent<LevelCreator>();
		level.CamControllerScript = camControl;
		level.CamT = camObject.transform;
		level.Dirt2BGColor = new Color(0.6f, 0.5f, 0.35f);
		level.Cavern1BGColor = new Color(0.35f, 0.35f, 0.4f);
		level.Cavern2BGColor = new Color(0.25f, 0.25f, 0.3f);
		level.Rlyeh1BGColor = new Color(0.2f, 0.35f, 0.3f);
		level.Rlyeh2BGColor = new Color(0.15f, 0.25f, 0.2f);
		// The starting ground is 70 wide and centred at x 4, one unit below the origin.
		GameObject startGround = Make("StartGround", null, 4, -1, "Ground", "Ground");
		Box(startGround, 70, 2);
		Collider2D firstRopeLink = null;
		GameObject[][] zones = new GameObject[6][];
		string[] zoneNames = { "Dirt1", "Dirt2", "Stone1", "Stone2", "Rlyeh1", "Rlyeh2" };
		for (int z = 0; z < 6; z++) {
			// Many runs the lambda at once, so the loop variable z it reads is this zone's value.
			// Each zone gets four pieces, named like "Dirt1Piece1".
			zones[z] = Many(4, p => {
				GameObject piece = Make(zoneNames[z] + "Piece" + (p + 1), levelObject);
				// Each piece's ground is 63.5 wide.
				Box(Make("Ground", piece, 0, -1, "Ground", "Ground"), 63.5f, 2);
				LevelPiece levelPiece = piece.AddComponent<LevelPiece>();
				GameObject segments = Make("Segments", piece);
				levelPiece.SegmentParents = new[] { segments };
				GameObject a = Make("SegmentA", segments);
				Placer(a, -15, 1.5f, machetes);
				Placer(a, 0, 7, bats);
				BoxPlacer(a, 10, 0.5f, boxPool);
				GameObject b = Make("SegmentB", segments);
				Placer(b, -10, 1.5f, spiders);
				Placer(b, 5, 1.5f, rollers);
				BoxPlacer(b, 15, 0.5f, boxPool);
				// The same two segments are both the segment parent's children and the choices
				// offered to LevelPiece.
				levelPiece.segmentOptions = new[] { a, b };
				// The fixture kind is (4z + p) % 8, so zone 0 gets kinds 0 to 3, zone 1 gets 4 to
				// 7, zone 2 gets 0 to 3 again, and so on. Only kind 0 returns a link, so
				// firstRopeLink ends up as the rope in Dirt1Piece1 (z 0, p 0).
				Collider2D link = Fixture((4 * z + p) % 8, piece, bats);
				if (firstRopeLink == null) {
					firstRopeLink = link;
				}
				return piece;
			});
		}
		level.LevelPiecesDirt1 = zones[0];
		level.LevelPiecesDirt2 = zones[1];
		level.LevelPiecesStone1 = zones[2];
		level.LevelPiecesStone2 = zones[3];
		level.LevelPiecesRlyeh1 = zones[4];
		level.LevelPiecesRlyeh2 = zones[5];

		// The hero, after the level so the level's first piece is laid while the hero can still be found
		GameObject heroObject = Make("Hero");
		GameObject torso = Make("Torso", heroObject, 0, 1, "Player", "Hero");
		// The torso has mass 20. Body returns the collider, so the Rigidbody2D is fetched from it.
		Rigidbody2D torsoRB = Body<CircleCollider2D>(torso, 20f).GetComponent<Rigidbody2D>();
		torso.GetComponent<CircleCollider2D>().radius = 1f;
		camControl.ObjectToFollow = torso;
		// The level was built earlier, so every bumper already exists and now gets the torso body.
		foreach (PushPlayerRightOnCollision bumper in Bumpers) {
			bumper.PlayerTorsoRB = torsoRB;
		}
		Hero hero = heroObject.AddComponent<Hero>();
		hero.TorsoRB = torsoRB;
		// Makes ten sprites under the torso; only the first five (i < 5) start active.
		hero.Sprites = Many(10, i => Make("HeroSprite" + i, torso, 0, 0, null, null, i < 5)).Select(s => s.AddComponent<tk2dSprite>()).ToArray();
		// The first two hero sprites make up the normal look, and the two holiday hats start
		// disabled.
		MeshRenderer[] normalLook = hero.Sprites.Take(2).Select(s => s.gameObject.AddComponent<MeshRenderer>()).ToArray();
		MeshRenderer[] holidayLook = Many(2, i => Make("HolidayHat" + i, torso)).Select(h => h.AddComponent<MeshRenderer>()).ToArray();
		foreach (MeshRenderer r in holidayLook) {
			r.enabled = false;
		}
		hero.BleedParticles = Make("BleedParticles", torso).AddComponent<ParticleSystem>();
		GameObject arm = Make("Arm", torso, 0.5f, 0.3f);
		HingeJoint2D armJoint = arm.AddComponent<HingeJoint2D>();
		armJoint.useLimits = true;
		// The arm hinge is limited to -30 to 30 degrees.
		armJoint.limits = new JointAngleLimits2D { min = -30, max = 30 };
		hero.HingeJointsArray = new[] { armJoint };

		GameObject weaponObject = Make("Weapon", torso, 0, 0.5f, null, "HeroWeapon");
		HeroWeapon weapon = weaponObject.AddComponent<HeroWeapon>();
		// Rockets start 1.5 units ahead of the weapon.
		GameObject muzzle = Make("RocketSpawnPoint", weaponObject, 1.5f, 0);
		weapon.RocketSpawnPoint = muzzle;
		RocketSpawner spawner = muzzle.AddComponent<RocketSpawner>();
		weapon.RocketSpawnerScript = spawner;
		hero.LaserScope = Make("LaserScope", weaponObject, 3, 0);
		hero.LaserScope.AddComponent<MeshRenderer>();

		GameObject hand = Make("Hand", torso, 0.8f, 0.8f, null, "HeroWeapon");
		Circle(hand, 0.5f, true);
		Grabber grabber = hand.AddComponent<Grabber>();
		grabber.GrabbingJoint = hand.AddComponent<HingeJoint2D>();
		// The hand ignores the first rope's first link, the one found by the level loop.
		hand.AddComponent<IgnoreColliders>().IgnoredColliders = new[] { firstRopeLink };
		hero.GrabberScript = grabber;
		spawner.HeroScript = hero;
		spawner.GrabLadderScript = grabber;

		hero.Knife = Make("Knife", torso, 1f, -0.3f, null, "HeroWeapon");
		Box(hero.Knife, 1f, 0.3f);
		DamageEnemyOnCollision knife = hero.Knife.AddComponent<DamageEnemyOnCollision>();
		knife.Damage = 4;
		knife.IsHeroWeapon = true;
		knife.UseSoundBladeSlash = true;
		hero.Skate1 = Make("Skate1", torso, -0.4f, -0.9f, null, "HeroWeapon");
		hero.Skate2 = Make("Skate2", torso, 0.4f, -0.9f, null, "HeroWeapon");
		foreach (GameObject skate in new[] { hero.Skate1, hero.Skate2 }) {
			Box(skate, 0.8f, 0.2f);
			skate.AddComponent<KillEnemyOnCollision>().UseSoundBladeSlash = true;
		}
		GameObject orbit = Make("SatelliteOrbit", heroObject);
		RotateObject rotate = orbit.AddComponent<RotateObject>();
		rotate.RotationSpeed = 180;
		rotate.RotateAroundTransform = torso.transform;
		// The two satellites sit at x 2.5 and -2.5 on an orbit that turns 180 degrees a second
		// around the torso.
		hero.Satellites = Many(2, i => Make("Satellite" + (i + 1), orbit, i == 0 ? 2.5f : -2.5f, 0, null, "HeroWeapon"));
		foreach (GameObject satellite in hero.Satellites) {
			Circle(satellite, 0.5f, true);
			satellite.AddComponent<Satellite>();
		}

		spawner.RocketsParent = Make("RocketPool");
		// Six rockets with no gravity, each with a trigger sensor of radius 6 on the same layer.
		GameObject[] rockets = Many(6, i => Make("Rocket", spawner.RocketsParent, 0, 0, null, "HeroRockets"));
		foreach (GameObject r in rockets) {
			Body<CircleCollider2D>(r, 0.1f, 0f).radius = 0.3f;
			Circle(Make("GuidanceSensor", r, 0, 0, null, "HeroRockets"), 6f, true);
			Rocket rocket = r.AddComponent<Rocket>();
			rocket.MainCam = cam;
			rocket.RocketSpriteRenderer = Make("RocketSprite", r).AddComponent<MeshRenderer>();
			rocket.SANTARocketSpriteRenderer = Make("SantaRocketSprite", r).AddComponent<MeshRenderer>();
			// Only the normal rocket sprite starts enabled.
			rocket.SANTARocketSpriteRenderer.enabled = false;
		}
		spawner.RocketExplosionsParent = Make("RocketExplosionPool");
		// Four explosions, each with a sparks child.
		for (int i = 0; i < 4; i++) {
			GameObject explosion = Make("Explosion", spawner.RocketExplosionsParent);
			explosion.AddComponent<RocketExplosion>().PlayerTorsoTransform = torso.transform;
			GameObject sparks = Make("Sparks", explosion);
			sparks.AddComponent<ParticleSystem>();
			sparks.AddComponent<StartParticles>();
		}

		// GameMaster and the services beside it
		GameObject gmObject = Make("GameMaster");
		GameMaster gm = gmObject.AddComponent<GameMaster>();
		gm.TimeScaleNormally = 1f;
		gm.HeroScript = hero;
		gm.HeroWeaponScript = weapon;
		gm.RocketSpawnerScript = spawner;
		gm.CamMovementScript = camControl;
		gm.CamShakeScript = shake;
		gm.SplatterScript = splatter;
		gm.BurnScript = burn;
		gm.MacheteEnemiesScript = machetes;
		gm.BatEnemiesScript = bats;
		gm.SupplyBoxObjectPool = boxPool;
		gm.NormalModeSpriteRenderes = normalLook;
		gm.XmasModeSpriteRenderers = holidayLook;
		Achievements achievements = gmObject.AddComponent<Achievements>();
		gmObject.AddComponent<AdsByUnity>();

		// The HUD, shown during play
		GameObject hud = Panel("HUD");
		hud.AddComponent<BackButtonPauseGame>();
		// The HUD is the one object made inactive at game over.
		gm.InactiveAtGameOver = new[] { hud };
		GameObject hearts = Make("Hearts", hud, -15, 0);
		HeartCounter heartCounter = hearts.AddComponent<HeartCounter>();
		heartCounter.HeroScript = hero;
		heartCounter.HeartIcons = Many(16, i => Make("Heart" + i, hearts));
		// 16 full hearts start active and 16 empty hearts start inactive.
		heartCounter.EmptyHeartIcons = Many(16, i => Make("EmptyHeart" + i, hearts, 0, 0, null, null, false));
		heartCounter.ScaleUpper = hearts.AddComponent<ScaleUpEffect>();
		hearts.AddComponent<UIPositionOnScreen>().PosFromTopOrBottom = 1f;
		hero.HeartCounterScript = heartCounter;
		GameObject rocketIcons = Make("RocketIcons", hud, -15, 0);
		RocketCounter rocketCounter = rocketIcons.AddComponent<RocketCounter>();
		rocketCounter.RocketIcons = Many(8, i => Make("RocketIcon" + i, rocketIcons));
		// Rocket and empty-rocket icons, eight each, all start active.
		rocketCounter.EmptyRocketIcons = Many(8, i => Make("EmptyRocketIcon" + i, rocketIcons));
		rocketCounter.ScaleUpper = rocketIcons.AddComponent<ScaleUpEffect>();
		UIPositionOnScreen rocketsPlace = rocketIcons.AddComponent<UIPositionOnScreen>();
		rocketsPlace.PosFromTopOrBottom = 1f;
		rocketsPlace.UseBottom = true;
		gm.RocketCounterScript = rocketCounter;
		weapon.RocketCounterScript = rocketCounter;
		tk2dTextMesh distanceText = Text("Distance", hud, "0");
		DistanceMeter distance = distanceText.gameObject.AddComponent<DistanceMeter>();
		distance.TextUsed = distanceText;
		distance.MainCamTransform = camObject.transform;
		distanceText.gameObject.AddComponent<UIPositionOnScreen>().PosFromTopOrBottom = 1f;
		gm.DistanceMeterScript = distance;
		achievements.DistanceMeterScript = distance;
		Text("Timer", hud).gameObject.AddComponent<Timer>();
		Button("Pause", hud, gm, "PauseGame");
		weapon.JoystickLeftScript = Make("JoystickLeft", hud).AddComponent<Joystick>();
		weapon.JoystickRightScript = Make("JoystickRight", hud).AddComponent<Joystick>();
		weapon.JoystickRightScript.UseRightHalfOfScreen = true;
		// Index 0 is Controls2 and Controls1 comes last.
		gm.ControlOptions = new[] { Panel("Controls2", hud), Panel("Controls3", hud), Panel("Controls4", hud), Panel("Controls1", hud) };

		GameObject expFrame = Make("ExperienceBarFrame");
		expFrame.AddComponent<ScaleUpEffect>();
		gm.ExperienceBar = Make("ExperienceBar", expFrame).AddComponent<tk2dClippedSprite>();
		gm.ExpLevelTextMesh = Text("ExpLevel", expFrame);
		// These three screens are panels, so Screen lists them when they show.
		gm.RedScreenFX = Panel("RedScreen");
		gm.HaveToRocketJumpTextAtStart = Panel("RocketJumpHint");
		gm.LoadingScreen = Panel("Loading");

		// Menus
		GameObject mainMenu = Panel("MainMenu");
		gm.MainMenuScreen = mainMenu;
		mainMenu.AddComponent<BackButtonExitApp>();
		Button("Play", mainMenu, gm, "StartLevel");
		Button("Options", mainMenu, gm, "ToOptionsMenu");
		Button("Character", mainMenu, gm, "ToCharacterOptionsMenu");
		Button("Leaderboard", mainMenu, gm, "OpenGameCenter");
		Button("MoreGames", mainMenu, gm, "MoreGamesByMeOpenLink");
		tk2dTextMesh hint = Text("Hint", mainMenu);
		hint.gameObject.AddComponent<TutorialTexts>().TutorialTipsTextMesh = hint;

		gm.OptionsMenuScreen = Panel("OptionsMenuIOS");
		GameObject options = Panel("OptionsMenu");
		gm.OptionsMenuScreenANDROID = options;
		options.AddComponent<BackButtonGoToMain>();
		// Each pair below is a panel pair that the Sounds or Music button flips after calling
		// GameMaster.
		OptionsMenu toggles = options.AddComponent<OptionsMenu>();
		toggles.SoundsStartActive = Panel("SoundsOn", options);
		toggles.SoundsStartInactive = Panel("SoundsOff", options);
		toggles.MusicStartActive = Panel("MusicOn", options);
		toggles.MusicStartInactive = Panel("MusicOff", options);
		Button("Sounds", options, gm, "TurnSoundsOnOff", toggles.SoundsStartActive, toggles.SoundsStartInactive);
		Button("Music", options, gm, "TurnMusicOnOff", toggles.MusicStartActive, toggles.MusicStartInactive);
		Button("Controls", options, gm, "ToControlsMenu");
		Button("Back", options, gm, "ToMainMenu");

		GameObject controls = Panel("ControlsMenu");
		gm.ControlsMenuScreen = controls;
		controls.AddComponent<BackButtonGoToOptions>();
		gm.ControlsOptionText = Text("ControlsTitle", controls, "CONTROLS");
		Button("NextControls", controls, gm, "SwitchControlsToNextOption");
		// This is one of several "Back" buttons; press picks whichever one is on the showing
		// panel.
		Button("Back", controls, gm, "ToOptionsMenu");

		GameObject character = Panel("CharacterMenu");
		gm.CharacterOptionsScreen = character;
		character.AddComponent<BackButtonGoToMain>();
		CharacterStatsScreen stats = character.AddComponent<CharacterStatsScreen>();
		stats.XPLevelTextMesh = Text("StatsLevel", character);
		stats.ExperienceTextMesh = Text("StatsExperience", character);
		stats.HighScoreTextMesh = Text("StatsHighScore", character);
		// Eighteen level visuals, named LevelVisual1 to LevelVisual18.
		stats.LevelVisuals = Many(18, i => Make("LevelVisual" + (i + 1), character));
		gm.CharStatsScreenScript = stats;
		Button("Back", character, gm, "ToMainMenu");

		GameObject pause = Panel("PauseMenu");
		gm.PauseMenu = pause;
		Button("Resume", pause, gm, "ResumeGame").AddComponent<PingPongScaleWithRealTime>();
		Button("Retry", pause, gm, "RestartGameWithoutMainMenu");
		Button("Menu", pause, gm, "RestartGame");

		GameObject gameOver = Panel("GameOver");
		gm.GameOverScreen = gameOver;
		GameOverMenu gameOverMenu = gameOver.AddComponent<GameOverMenu>();
		gameOverMenu.ScoreText = Text("GameOverScore", gameOver);
		gameOverMenu.ExpText = Text("GameOverExp", gameOver);
		gameOverMenu.CommentText = Text("GameOverComment", gameOver);
		gameOverMenu.DMScript = distance;
		gameOverMenu.UnlockedParent = Panel("Unlocked", gameOver);
		// Seventeen unlocked panels, named UnlockedAtLevel2 to UnlockedAtLevel18, all inside the
		// Unlocked panel.
		gameOverMenu.UnlockedObjects = Many(17, i => Panel("UnlockedAtLevel" + (i + 2), gameOverMenu.UnlockedParent));
		gm.NewHighScoreObject = Panel("NewHighScore", gameOver);
		Button("Retry", gameOver, gm, "RestartGameWithoutMainMenu");
		Button("Menu", gameOver, gm, "RestartGame");

		// Audio, in the order the scripts read their sources
		GameObject audio = Make("AudioController");
		foreach (string clip in new[] { "RocketLaunch", "RocketExplosion", "ButtonDown", "ButtonUp", "Ambience", "Hurt1", "Hurt2", "Hurt3", "Hurt4", "Hurt5",
			"Happy1", "Happy2", "Happy3", "BladeSlash", "MonsterHurt1", "MonsterHurt2", "MonsterHurt3", "MonsterHurt4", "MonsterHurt5",
			"Burn1", "Burn2", "Burn3", "PickUp", "MonsterSplat1", "MonsterSplat2", "MonsterSplat3", "MonsterSplat4",
			"HumanHurt1", "HumanHurt2", "HumanHurt3", "HumanHurt4", "LevelUp" }) {
			Sound(audio, clip);
		}
		// The controller is added after all 32 sources, so they are already on the object when it
		// is attached.
		audio.AddComponent<AudioController>();
		GameObject voices = Make("AudioBetweenScenes");
		foreach (string clip in new[] { "StartVoice1", "StartVoice2", "EndVoice1", "EndVoice2", "EndVoice3", "EndVoice4", "ComputerAmbience" }) {
			Sound(voices, clip);
		}
		voices.AddComponent<AudioBetweenScenes>();
		GameObject musicObject = Make("MusicPlayer");
		// One mixer is shared by the music group and all three snapshots, and its current snapshot
		// starts as Normal.
		AudioMixer mixer = new AudioMixer { name = "MusicMixer" };
		AudioSource musicSource = Sound(musicObject, "Music");
		musicSource.outputAudioMixerGroup = new AudioMixerGroup { name = "Music", audioMixer = mixer };
		musicSource.playOnAwake = true;
		MusicPlayer music = musicObject.AddComponent<MusicPlayer>();
		music.NormalMusicSnapshot = new AudioMixerSnapshot { name = "Normal", audioMixer = mixer };
		music.LevelEndingSnapshot = new AudioMixerSnapshot { name = "LevelEnding", audioMixer = mixer };
		music.SnapshotLowVol = new AudioMixerSnapshot { name = "LowVolume", audioMixer = mixer };
		mixer.currentSnapshot = music.NormalMusicSnapshot;

		// Score panel, bonus messages, background
		GameObject scorePanel = Make("ScorePanel");
		scorePanel.AddComponent<ScaleUpEffect>();
		ScoreUI score = scorePanel.AddComponent<ScoreUI>();
		score.ScoreText = Text("Score", scorePanel, "0");
		score.MultiplierTextMesh = Text("Multiplier", scorePanel);
		score.MultiplierTextMesh.gameObject.AddComponent<ScaleUpEffect>();
		score.LevelEndingScore = Text("LevelEndingScore", scorePanel);
		score.NewHighScoreObject = Panel("ScoreHighScoreBanner", scorePanel);

		GameObject bonus = Make("BonusMessages");
		BonusMessageHandler messages = bonus.AddComponent<BonusMessageHandler>();
		messages.BasicColor = new Color(1f, 1f, 1f);
		messages.SpecialColor = new Color(1f, 0.85f, 0.2f);
		// Four bonus text meshes are made and taken back from their objects.
		messages.BonusTextMeshes = Many(4, i => Text("Bonus" + i, bonus).gameObject).Select(g => g.GetComponent<tk2dTextMesh>()).ToArray();

		GameObject horizon = Make("Horizon", null, 0, 0);
		MoveHorizonBG parallax = horizon.AddComponent<MoveHorizonBG>();
		parallax.CamT = camObject.transform;
		// The move-ahead amount of 40 matches the 40-unit gap between Hill1 and Hill2.
		parallax.MoveAheadAmount = 40;
		Make("Hill1", horizon, 0, 0);
		Make("Hill2", horizon, 40, 0);
		// The sky sits at (8, 10) and copies the camera's x.
		Make("Sky", null, 8, 10).AddComponent<CopyXPosFromCam>();
	}

	void Placer(GameObject segment, float x, float y, EnemyPool pool) {
		// Placed relative to the segment, so the piece's own position moves it too.
		GameObject g = Make("EnemyPlacer", segment, x, y);
		g.AddComponent<MeshRenderer>();
		g.AddComponent<EnemyPlacer>().EnemyPoolToUse = pool;
	}

	void BoxPlacer(GameObject segment, float x, float y, MovableObjectPool pool) {
		GameObject g = Make("BoxPlacer", segment, x, y);
		g.AddComponent<MeshRenderer>();
		g.AddComponent<BoxPlacer>().MovableObjectPoolToUse = pool;
	}

	// One of the level's other kinds, by number; returns a rope's first link.
	Collider2D Fixture(int kind, GameObject piece, EnemyPool bats) {
		if (kind == 0) {
			GameObject ropeObject = Make("Rope", piece, 20, 12);
			Rope rope = ropeObject.AddComponent<Rope>();
			// Four links hang under the rope at (20, 12), at local y -1, -3, -5 and -7.
			GameObject[] links = Many(4, i => Make("RopeLink", ropeObject, 0, -1 - 2 * i, "Grab", "Rope"));
			foreach (GameObject link in links) {
				// The links are kinematic triggers tagged "Grab", each with its own hinge.
				Body<BoxCollider2D>(link, 0.2f).size = new Vector2(0.4f, 2f);
				link.GetComponent<BoxCollider2D>().isTrigger = true;
				link.GetComponent<Rigidbody2D>().isKinematic = true;
				link.AddComponent<HingeJoint2D>();
			}
			// The last hinge is the one on the fourth, lowest link.
			rope.LastHinge = links[3].GetComponent<HingeJoint2D>();
			return links[0].GetComponent<Collider2D>();
		}
		if (kind == 1) {
			// The floater is made inside an anchor at (-20, 6) and is kinematic with no gravity.
			GameObject floater = Make("Floater", Make("FloaterAnchor", piece, -20, 6), 0, 0, "Enemy", "Enemy");
			Body<CircleCollider2D>(floater, 1f, 0f).radius = 0.8f;
			floater.GetComponent<Rigidbody2D>().isKinematic = true;
			floater.AddComponent<tk2dSprite>();
			Enemy enemy = floater.AddComponent<Enemy>();
			enemy.IsFloatingHorror = true;
			enemy.ExpPerKill = 150;
			floater.AddComponent<EnemyHoverer>();
		}
		else if (kind == 2) {
			GameObject drone = Make("Drone", piece, -20, 5, "Enemy", "Enemy");
			Body<CircleCollider2D>(drone, 1f, 0f).radius = 0.6f;
			drone.AddComponent<tk2dSprite>();
			Enemy enemy = drone.AddComponent<Enemy>();
			enemy.IsBee = true;
			enemy.HitPoints = 3;
			FollowWayPoints route = drone.AddComponent<FollowWayPoints>();
			// The waypoints are at (-20, 5), (-14, 8) and (-8, 5); the drone starts on the first
			// one.
			route.WayPoints = Many(3, i => Make("WayPoint", piece, -20 + 6 * i, 5 + 3 * (i % 2)));
			foreach (GameObject point in route.WayPoints) {
				Circle(point, 0.5f, true);
			}
		}
		else if (kind == 3) {
			GameObject launcher = Make("ProjectileLauncher", piece, 25, 3);
			// The launcher is turned 180 degrees about z.
			launcher.transform.eulerAngles = new Vector3(0, 0, 180);
			launcher.AddComponent<ProjectileLauncher>().ProjectileLaunchForce = 300;
			// Two projectiles with no gravity, each dealing fire damage to the hero.
			for (int i = 0; i < 2; i++) {
				GameObject shot = Make("Projectile", launcher, 0, 0, null, "EnemyWeapon");
				Body<CircleCollider2D>(shot, 0.5f, 0f).radius = 0.3f;
				shot.AddComponent<DamagePlayerOnCollision>().FireDamage = true;
			}
		}
		else if (kind == 4) {
			SpawnEnemiesOccasionally nest = Make("BatNest", piece, 0, 8).AddComponent<SpawnEnemiesOccasionally>();
			nest.EnemyPoolToUse = bats;
			// A bat is spawned from the bat pool every 3 seconds.
			nest.TimeBetweenSpawns = 3f;
		}
		else if (kind == 5) {
			GameObject bumper = Make("Bumper", piece, 25, 1);
			Box(bumper, 1, 2);
			// The bumper is kept in Bumpers so it can be handed the torso body after the hero is
			// built.
			Bumpers.Add(bumper.AddComponent<PushPlayerRightOnCollision>());
		}
		else if (kind == 6) {
			// The lava is on the "Ground" layer. It kills the hero with fire and deals 4 fire
			// damage to enemies.
			GameObject lava = Make("Lava", piece, 25, 0.25f, null, "Ground");
			Box(lava, 6, 0.5f);
			lava.AddComponent<KillPlayerOnCollision>().FireDamage = true;
			DamageEnemyOnCollision burn = lava.AddComponent<DamageEnemyOnCollision>();
			burn.Damage = 4;
			burn.FireDamage = true;
		}
		else {
			GameObject chopper = Make("Chopper", piece, 0, 12);
			// The chopper's own sound plays on awake.
			Sound(chopper, "Chopper").playOnAwake = true;
			chopper.AddComponent<Chopper>();
		}
		return null;
	}
}
