/*
 * These tests place enemies, level pieces and supply boxes into a running game, advance frames,
 * and check movement, damage, effects, pickups, camera placement and interface timing. The checks
 * read physics state, hit points, printed sound lines, screen text and PlayerPrefs. FromPool and
 * Piece put pooled enemies and named level pieces at chosen spots. Enemies are often made
 * kinematic, or have their steering switched off, so they stay where a check needs them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests {

	/// <summary>
	/// Asks the named pool for an enemy at (x, y) and returns the last enemy under that pool
	/// sitting at that x. Matching on x picks out the one just placed, and Last throws if the pool
	/// placed nothing there.
	/// </summary>
	static Enemy FromPool(string pool, float x, float y) {
		EnemyPool enemies = Object.FindObjectsOfType<EnemyPool>().First(p => p.name == pool);
		enemies.SetEnemy(new Vector2(x, y));
		return Object.FindObjectsOfType<Enemy>().Last(e => e.transform.parent == enemies.transform && e.transform.position.x == x);
	}

	// A level piece laid at x, with both its segments and its fixture switched on.
	static GameObject Piece(Game game, string name, float x) {
		// The piece is moved to y 0 at the given x and switched on, with its children left as they
		// are in the scene.
		GameObject piece = game.Find(name);
		piece.transform.position = new Vector3(x, 0, 0);
		piece.SetActive(true);
		return piece;
	}

	[Fact]
	public void PoolEnemiesChaseJumpAndPush() {
		Game game = TestGame.Playing();
		Enemy machete = FromPool("MachetePool", 15, 1);
		Enemy spider = FromPool("SpiderPool", 40, 1);
		Enemy bat = FromPool("BatPool", 10, 6);
		Enemy roller = FromPool("RollingPool", 25, 1);
		Enemy spiderling = FromPool("SpiderlingPool", -5, 1);
		// The spider stops steering toward the hero, so only its own jumping and gravity flipping
		// are left to observe.
		spider.GetComponent<AddJumpForceOccasionally>().MoveHorizontallyTowardsPlayer = false;
		game.Do("frames 50");
		Assert.True(machete.transform.position.x < 14);
		Assert.NotEqual(Vector2.zero, bat.GetComponent<Rigidbody2D>().velocity);
		Assert.NotEqual(0f, roller.GetComponent<Rigidbody2D>().angularVelocity);
		bool spiderlingJumped = false;
		bool spiderJumped = false;
		bool gravityFlipped = false;
		// Jumps and flips last only a few frames, so each frame is sampled for 200 frames and any
		// single hit is kept by OR-ing it into the flags.
		for (int i = 0; i < 200; i++) {
			game.Do("frames 1");
			spiderlingJumped |= spiderling.GetComponent<Rigidbody2D>().velocity.y > 5;
			spiderJumped |= spider.GetComponent<Rigidbody2D>().velocity.y > 5;
			gravityFlipped |= spider.GetComponent<Rigidbody2D>().gravityScale == -1 && spider.GetComponent<tk2dSprite>().FlipY;
		}
		Assert.True(spiderlingJumped);
		Assert.True(spiderJumped);
		Assert.True(gravityFlipped);
	}

	[Fact]
	public void FixturesHoverFollowRoutesSpawnAndLaunch() {
		Game game = TestGame.Playing();
		GameObject floater = Piece(game, "Dirt1Piece2", 30).GetComponentsInChildren<EnemyHoverer>()[0].gameObject;
		GameObject drone = Piece(game, "Dirt1Piece3", 20).GetComponentsInChildren<FollowWayPoints>()[0].gameObject;
		GameObject launcher = Piece(game, "Dirt1Piece4", -10).GetComponentsInChildren<ProjectileLauncher>()[0].gameObject;
		Piece(game, "Dirt2Piece1", 5);
		int batsBefore = Object.FindObjectsOfType<Enemy>().Count(e => e.IsBat);
		game.Do("frames 1");
		float floaterY = floater.transform.position.y;
		// After one frame the drone must sit within 0.05 of (0, 5) and have no parent, even though
		// its piece was laid at x 20.
		Assert.True((drone.transform.position - new Vector3(0, 5, 0)).magnitude < 0.05f);
		Assert.Null(drone.transform.parent);
		game.Do("frames 30");
		Assert.NotEqual(floaterY, floater.transform.position.y);
		Assert.True(drone.transform.position.x > 0.5f && drone.transform.position.y > 5.2f);
		// A force of 10 on a mass of 1 for one second, whatever the frame rate.
		Assert.Equal(10f, drone.GetComponent<Rigidbody2D>().velocity.magnitude, 0);
		// More bats after 31 frames means the fixture in the pieces has spawned some.
		Assert.True(Object.FindObjectsOfType<Enemy>().Count(e => e.IsBat) > batsBefore);
		game.Do("frames 40");
		// The launcher's first child is its shot, which must be active and moving left faster than
		// 1 unit per second.
		GameObject shot = launcher.transform.Cast<Transform>().First().gameObject;
		Assert.True(shot.activeSelf);
		Assert.True(shot.GetComponent<Rigidbody2D>().velocity.x < -1);
	}

	[Fact]
	public void EnemiesFarLeftOfTheScreenSwitchOff() {
		Game game = TestGame.Playing();
		// After one frame the bat at x -25 is switched off and the bat at x -15 is kept, so the
		// cut-off lies between them. Switching an enemy off gives no experience.
		Enemy gone = FromPool("BatPool", -25, 5);
		Enemy kept = FromPool("BatPool", -15, 5);
		game.Do("frames 1");
		Assert.False(gone.gameObject.activeSelf);
		Assert.True(kept.gameObject.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentExperience"));
	}

	[Fact]
	public void EnemiesAreHurtTintedBurnedAndKilled() {
		Game game = TestGame.Playing();
		Enemy machete = game.PlaceMachete(12, 1);
		// Hit points go 11, then 8 after 3 damage, then 5 after another 3, then 4 after 1 burn
		// damage, and 4 more damage brings them to 0. The waits of 12 and 20 frames lie between
		// hits.
		machete.DamageEnemy(3, false);
		Assert.Equal(8, machete.HitPoints);
		game.Do("frames 12");
		machete.DamageEnemy(3, false);
		Assert.Equal(5, machete.HitPoints);
		Assert.Equal(new Color(0.75f, 0.5f, 0.5f), machete.GetComponent<tk2dSprite>().color);
		// Only one HumanHurt line is expected after two hits.
		Assert.Equal(1, game.Count("sound: HumanHurt"));
		machete.DamageEnemy(1, true);
		Assert.True(game.Find("BurnPool").transform.Cast<Transform>().First().gameObject.activeSelf);
		Assert.Equal(1, game.Count("sound: Burn"));
		game.Do("frames 20");
		Assert.Equal(Color.white, machete.GetComponent<tk2dSprite>().color);
		machete.DamageEnemy(4, false);
		Assert.False(machete.gameObject.activeSelf);
		Assert.Equal(1, game.Count("sound: MonsterSplat"));
		Assert.True(game.Find("SplatterPool").transform.Cast<Transform>().First().gameObject.activeSelf);
		Assert.Contains("Bonus0: +100XP", game.Screen());
		Assert.Equal(100, PlayerPrefs.GetInt("CurrentExperience"));
		// The kill total reaches PlayerPrefs only once SaveLocalAchievementStats runs, so it is
		// called before the read.
		GameMaster.GM.SaveLocalAchievementStats();
		Assert.Equal(1, PlayerPrefs.GetInt("HoomansKilledTotal"));

		Enemy spider = FromPool("SpiderPool", 12, 1);
		game.Do("frames 12");
		// A spider taking 20 damage dies at once, leaves three spiderlings and plays no
		// MonsterHurt sound.
		spider.DamageEnemy(20, false);
		Assert.Equal(3, Object.FindObjectsOfType<Enemy>().Count(e => e.IsSpiderling));
		Assert.Equal(0, game.Count("sound: MonsterHurt"));
		GameMaster.GM.SaveLocalAchievementStats();
		Assert.Equal(1, PlayerPrefs.GetInt("SpidersKilledTotal"));
	}

	[Fact]
	public void KnifeSkatesAndSatellitesHurtOrKill() {
		Game game = TestGame.Playing();
		Hero hero = GameMaster.GM.HeroScript;
		game.Do("key L");
		Enemy machete = game.PlaceMachete(12, 1);
		Enemy roller = FromPool("RollingPool", 14, 1);
		Enemy bat = FromPool("BatPool", 16, 6);
		foreach (Enemy e in new[] { machete, roller, bat }) {
			// Kinematic bodies stay exactly where the test moves them, so each touch with the
			// knife, skate or satellite happens on the frame the test chooses.
			e.GetComponent<Rigidbody2D>().isKinematic = true;
		}
		game.Do("frames 12");
		machete.transform.position = hero.Knife.transform.position + new Vector3(1.2f, 0, 0);
		game.Do("frames 1");
		// The machete ends at 4 hit points, and one BladeSlash is printed, after the knife touch.
		// The hero's own health stays at 4/4.
		Assert.Equal(4, machete.HitPoints);
		Assert.Equal(1, game.Count("sound: BladeSlash"));
		Assert.Contains("hp 4/4", game.Screen());
		roller.transform.position = hero.Skate1.transform.position;
		game.Do("frames 1");
		Assert.False(roller.gameObject.activeSelf);
		bat.transform.position = hero.Satellites[0].transform.position;
		game.Do("frames 1");
		Assert.False(bat.gameObject.activeSelf);
		// The satellite that hit the bat is switched off with it.
		Assert.False(hero.Satellites[0].activeSelf);
	}

	[Fact]
	public void LevelIsLaidAheadOfTheCameraAndZonesSwitch() {
		Game game = TestGame.Playing();
		LevelCreator level = Object.FindObjectOfType<LevelCreator>();
		GameObject first = level.LevelPiecesDirt1.First(p => p.activeSelf);
		// The first active Dirt1 piece lies at x 70 and has one segment switched on. Its two enemy
		// placers have their renderers hidden, and the two enemies they placed lie beyond x 50.
		Assert.Equal(70f, first.transform.position.x);
		Assert.Equal(1, first.GetComponent<LevelPiece>().segmentOptions.Count(s => s.activeSelf));
		Assert.Equal(2, first.GetComponentsInChildren<EnemyPlacer>().Length);
		Assert.True(first.GetComponentsInChildren<EnemyPlacer>().All(p => !p.GetComponent<MeshRenderer>().enabled));
		Assert.Equal(2, Object.FindObjectsOfType<Enemy>().Count(e => e.transform.position.x > 50));
		Color start = game.Find("BackgroundColour").GetComponent<tk2dSprite>().color;
		TestGame.Torso.isKinematic = true;
		TestGame.Torso.transform.position = new Vector3(800, 5, 0);
		// Moving the torso to x 800 and running 13 frames must reach world part 2, with every
		// Dirt2 piece active. A further move to 830 changes the background colour.
		game.Do("frames 13");
		Assert.Equal(2, GameMaster.GM.GetWorldPartReached());
		Assert.True(level.LevelPiecesDirt2.All(p => p.activeSelf));
		TestGame.Torso.transform.position = new Vector3(830, 5, 0);
		game.Do("frames 1");
		Assert.NotEqual(start, game.Find("BackgroundColour").GetComponent<tk2dSprite>().color);
	}

	[Fact]
	public void GroundStaysUnderTheHeroWellPast200Metres() {
		Game game = TestGame.Playing();
		TestGame.Torso.isKinematic = true;
		// The hero is stepped by 0.5 from 0 to 299.5, one frame per step, 600 checks in all. At
		// each x some collider tagged Ground must span that x within half its width.
		for (float x = 0; x < 300; x += 0.5f) {
			TestGame.Torso.transform.position = new Vector3(x, 1, 0);
			game.Frames(1);
			Assert.Contains(Object.FindObjectsOfType<BoxCollider2D>(), c => c.tag == "Ground" && Mathf.Abs(c.transform.position.x - x) <= c.size.x / 2);
		}
	}

	[Fact]
	public void AnEnemyThatTouchesTheLavaBurns() {
		Game game = TestGame.Playing();
		GameObject lava = Piece(game, "Dirt2Piece3", 20).GetComponentsInChildren<KillPlayerOnCollision>()[0].gameObject;
		Enemy machete = game.PlaceMachete(lava.transform.position.x, 4);
		// With its steering off the machete only falls onto the lava below it. After 30 frames it
		// has 4 hit points, a burn effect and one Burn sound.
		machete.GetComponent<AddForceTowardsPlayerOccasionally>().enabled = false;
		game.Do("frames 30");
		Assert.Equal(4, machete.HitPoints);
		Assert.True(game.Find("BurnPool").transform.Cast<Transform>().First().gameObject.activeSelf);
		Assert.Equal(1, game.Count("sound: Burn"));
	}

	[Fact]
	public void SupplyBoxGivesItsItemToTheHero() {
		new Game();
		// The saved level of 16 is set between a game that clears the prefs and one that keeps
		// them, so play starts at that level.
		PlayerPrefs.SetInt("CurrentXPLevel", 16);
		Game game = new Game(keepPrefs: true);
		game.Do("press Play");
		MovableObjectPool pool = GameMaster.GM.SupplyBoxObjectPool;
		RandomlyTurnIntoSupplyBox box = null;
		// Placing up to 200 times at x 10 until a box shows any visual after the first. If none
		// appears, box stays null and the test fails on the next line.
		for (int i = 0; box == null && i < 200; i++) {
			pool.SetObject(new Vector2(10, 0.5f), false);
			box = pool.SupplyBoxScripts.FirstOrDefault(b => b.gameObject.activeSelf && b.transform.position.x == 10 && b.SupplyDropVisuals.Skip(1).Any(v => v.activeSelf));
		}
		int item = System.Array.FindIndex(box.SupplyDropVisuals, v => v.activeSelf);
		box.transform.position = TestGame.Torso.transform.position;
		string screen = game.Do("frames 2");
		Assert.False(box.gameObject.activeSelf);
		Assert.Contains("Bonus0: " + box.SupplyBoxMessages[item], screen);
		Assert.Equal(1, game.Count("sound: PickUp"));
		Hero hero = GameMaster.GM.HeroScript;
		// The entries line up with the box visuals 1 to 5, and entry 0 stays false for the plain
		// box. Only the item matching the shown visual may be given.
		bool[] given = { false, hero.LaserScope.activeSelf, hero.Knife.activeSelf, hero.Skate1.activeSelf,
			TestGame.Field<bool>(game.Find("Rocket").GetComponent<Rocket>(), "UsingGuidedRockets"), hero.Satellites[0].activeSelf };
		Assert.True(given[item]);
		Assert.Equal(1, given.Count(g => g));
	}

	[Fact]
	public void HealthBoxHealsAndPlainBoxesGiveNothing() {
		Game game = TestGame.Playing();
		MovableObjectPool pool = GameMaster.GM.SupplyBoxObjectPool;
		Hero hero = GameMaster.GM.HeroScript;
		hero.TakeDamage(2);
		game.Do("frames 40");
		// After taking 2 damage and waiting 40 frames, boxes are placed at the hero two frames
		// apart until health is back at 4. Exactly one PickUp sound must be printed, so only the
		// health box was collected.
		for (int i = 0; i < 60 && hero.GetHitPoints() < 4; i++) {
			pool.SetObject(new Vector2(TestGame.Torso.transform.position.x, 1), false);
			game.Do("frames 2");
		}
		Assert.Equal(4, hero.GetHitPoints());
		Assert.Equal(1, game.Count("sound: PickUp"));
		Assert.False(hero.Knife.activeSelf);
	}

	[Fact]
	public void CameraFollowsAheadWithItsWallMeterAndBackground() {
		Game game = TestGame.Playing();
		Transform cam = Camera.main.transform;
		TestGame.Torso.isKinematic = true;
		TestGame.Torso.transform.position = new Vector3(30, 3, 0);
		game.Do("frames 3");
		// With the hero at (30, 3) the camera sits at x 38 and y 3.3. The left wall is 10 * 1280 /
		// 720 ≈ 17.78 to the left of it, at about 20.22.
		Assert.Equal(38f, cam.position.x, 2);
		Assert.Equal(3.3f, cam.position.y, 2);
		Assert.Equal(38f - 10 * 1280 / 720f, game.Find("LeftWall").transform.position.x, 2);
		Assert.Contains("Distance: 30\n", game.Screen());
		Assert.Equal(25f, game.Find("Horizon").transform.position.x, 2);
		Assert.Equal(38f, game.Find("Sky").transform.position.x, 2);
		Assert.Equal(new Vector3(30, 3, 0).ToString(), game.Find("SatelliteOrbit").transform.position.ToString());
		Assert.NotEqual(0f, game.Find("SatelliteOrbit").transform.eulerAngles.z);
		Assert.NotEqual(0.85f, Object.FindObjectOfType<tk2dCamera>().ZoomFactor);
		TestGame.Torso.transform.position = new Vector3(20, 3, 0);
		game.Do("frames 2");
		// Moving the hero back to x 20 leaves the camera at 38, so it does not follow backward.
		Assert.Equal(38f, cam.position.x, 2);
		TestGame.Torso.transform.position = new Vector3(300, 50, 0);
		game.Do("frames 2");
		// With the hero at y 50 the camera stops at y 30.
		Assert.Equal(30f, cam.position.y, 2);
		Assert.Equal(80f, game.Find("Hill1").transform.localPosition.x);
		GameMaster.GM.CustomShake(0.5f, 0.1f, 0.1f);
		game.Do("frames 1");
		Assert.NotEqual(0f, cam.eulerAngles.z);
	}

	[Fact]
	public void InterfaceIsPlacedFromTheScreenEdgesOfTheUICamera() {
		Game game = TestGame.Playing();
		Camera ui = game.Find("UICamera").GetComponent<Camera>();
		// The UI camera draws at depth 3 without clearing, over the main camera. Hearts sit at y 9
		// and rocket icons at y -9.
		Assert.Equal(3f, ui.depth);
		Assert.Equal(CameraClearFlags.Nothing, ui.clearFlags);
		Assert.Equal(9f, game.Find("Hearts").transform.position.y, 3);
		Assert.Equal(-9f, game.Find("RocketIcons").transform.position.y, 3);
		Assert.True(Camera.main != ui);
	}

	[Fact]
	public void ScorePanelCountsUpInRealTime() {
		Game game = new Game();
		ScoreUI score = ScoreUI.SUI;
		score.AddScore(500);
		// Adding 500 shows 334 after one frame and the full 500 after the second.
		Assert.Contains("Score: 334\n", game.Do("frames 1"));
		Assert.Contains("Score: 500\n", game.Do("frames 1"));
		Assert.False(game.Shows("Multiplier"));
		score.AddToMultiplier();
		Assert.Equal(1.5f, PlayerPrefs.GetFloat("ScoreMultiplier"));
		game.Find("Multiplier").SetActive(true);
		// The multiplier object is switched on by hand before LoadMultiplier, and the shown value
		// is read from the 1.5 just saved.
		score.LoadMultiplier();
		Assert.Contains("Multiplier: X 1.5\n", game.Screen());
		score.DisableMultiplier();
		Assert.False(game.Shows("Multiplier"));
		score.SetLevelEndingScore();
		Assert.Equal(500, PlayerPrefs.GetInt("HighestScore"));
		Assert.True(game.Shows("ScoreHighScoreBanner"));
		// The enemies are placed without pressing Play first.
		GameMaster.GM.PlaceMacheteEnemy(new Vector2(40, 1));
		GameMaster.GM.PlaceBat(new Vector2(41, 5));
		Assert.Contains(Object.FindObjectsOfType<Enemy>(), e => e.IsHooman && e.transform.position.x == 40);
		Assert.Contains(Object.FindObjectsOfType<Enemy>(), e => e.IsBat && e.transform.position.x == 41);
	}

	[Fact]
	public void FloatingMessagesRiseAndHide() {
		Game game = new Game();
		BonusMessageHandler messages = BonusMessageHandler.BMH;
		messages.PlaceNewMessage("HELLO", new Vector3(1, 2, 0));
		messages.PlaceNewMessage("WOW", new Vector3(1, 2, 0), true);
		tk2dTextMesh basic = game.Find("Bonus0").GetComponent<tk2dTextMesh>();
		tk2dTextMesh special = game.Find("Bonus1").GetComponent<tk2dTextMesh>();
		Assert.Equal("HELLO", basic.text);
		Assert.Equal(messages.BasicColor, basic.color);
		Assert.Equal(messages.SpecialColor, special.color);
		Assert.Equal(new Color(0.8f, 0.65f, 0f).ToString(), special.color2.ToString());
		Assert.Equal(1.5f, special.transform.localScale.x);
		// The time scale is set to 1 here so the rise and hiding below depend only on frame count.
		Time.timeScale = 1;
		// After 10 frames the basic message has risen above y 2.5, and after 20 it is hidden. The
		// special message outlasts it and is hidden by frame 40.
		game.Do("frames 10");
		Assert.True(basic.transform.position.y > 2.5f);
		game.Do("frames 10");
		Assert.False(basic.gameObject.activeSelf);
		Assert.True(special.gameObject.activeSelf);
		game.Do("frames 20");
		Assert.False(special.gameObject.activeSelf);
	}

	[Fact]
	public void EffectsRunInRealTime() {
		Game game = TestGame.Playing();
		GameMaster.GM.PlaceSplatter(new Vector2(3, 1));
		GameMaster.GM.PlaceBurn(new Vector2(4, 1));
		ParticleSystem splatter = game.Find("Splatter").GetComponent<ParticleSystem>();
		ParticleSystem burn = game.Find("Burn").GetComponent<ParticleSystem>();
		Assert.True(splatter.isPlaying && splatter.enableEmission);
		Assert.Equal(3f, splatter.transform.position.x);
		Assert.True(burn.isPlaying);
		game.Do("press Pause");
		Assert.Equal("ForeGround", burn.GetComponent<Renderer>().sortingLayerName);
		float before = splatter.time;
		// The game is paused, yet 30 frames still advance the splatter by one second, so each
		// frame is 1/30 s of real time.
		game.Do("frames 30");
		Assert.Equal(before + 1f, splatter.time, 2);
		splatter.gameObject.SetActive(false);
		game.Do("frames 30");
		splatter.gameObject.SetActive(true);
		game.Do("frames 1");
		// The 30 frames spent switched off are not counted: switching it back on and running one
		// more frame adds only 1/30 s.
		Assert.Equal(before + 1f + 1 / 30f, splatter.time, 2);
		Transform resume = game.Find("ResumeButton").transform;
		float scale = resume.localScale.x;
		game.Do("frames 5");
		Assert.NotEqual(scale, resume.localScale.x);
		game.Do("press Resume");
		Assert.Contains("Timer: 00:00", game.Screen());
		// 1950 frames at 1/30 s each is 65 seconds, shown as 01:05.
		Assert.Contains("Timer: 01:05\n", game.Do("frames 1950"));
		ScaleUpEffect pop = game.Find("Hearts").GetComponent<ScaleUpEffect>();
		pop.StartScaleEffect();
		// The pop starts at 1.1 times height and is back to 1 within 15 frames.
		Assert.Equal(1.1f, pop.transform.localScale.y, 3);
		game.Do("frames 15");
		Assert.Equal(1f, pop.transform.localScale.y);
	}

	[Fact]
	public void ChopperSoundsByDistance() {
		Game game = TestGame.Playing();
		GameObject piece = Piece(game, "Dirt2Piece4", 20);
		AudioSource sound = piece.GetComponentsInChildren<Chopper>()[0].GetComponent<AudioSource>();
		game.Do("frames 2");
		Assert.True(sound.isPlaying);
		Assert.Equal(1, game.Count("sound: Chopper"));
		float distance = Vector2.Distance(sound.transform.position, TestGame.Torso.transform.position);
		// Volume is 1 minus the distance to the torso divided by 50. With the piece moved to x 80
		// the test expects the volume to be 0.
		Assert.Equal(1 - distance / 50, sound.volume, 2);
		piece.transform.position = new Vector3(80, 0, 0);
		game.Do("frames 1");
		Assert.Equal(0f, sound.volume);
	}
}
