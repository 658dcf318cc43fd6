/*
 * Plays runs of the game through scripted touches, keys and frames, and checks the hero, rockets,
 * enemies, experience and game-over flow against the printed screen, sound counts, PlayerPrefs and
 * the physics bodies. Most tests start from TestGame.Playing, already in a run, aim with a finger
 * on the right half and fire with one on the left, as the Aim helper shows. Thresholds holds the
 * experience at which each level from 2 to 18 begins.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class PlayTests {

	// The right-hand stick pushed by dx, dy pixels from where its finger went down.
	static void Aim(Game game, int dx, int dy) {
		game.Do("touch 2 1000 400");
		game.Do("touch 2 " + (1000 + dx) + " " + (400 + dy));
		game.Do("frames 1");
	}

	[Fact]
	public void PlayStartsTheLevel() {
		Game game = new Game();
		// Before Play, time is stopped and the hero is switched off.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(GameMaster.GM.HeroScript.gameObject.activeSelf);
		string screen = game.Do("press Play");
		Assert.Contains("showing: HUD, Controls1, RocketJumpHint\n", screen);
		Assert.Contains("hearts: 4 of 4, rocket icons: 2", screen);
		Assert.True(GameMaster.GM.HeroScript.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("Timer: 00:02\n", game.Do("frames 60"));
		// After aiming down and left and firing for three frames, the distance reads above 2
		// thirty frames later.
		Aim(game, -70, -70);
		game.Do("touch 1 300 300");
		game.Do("frames 3");
		game.Do("lift 1");
		game.Do("frames 30");
		Assert.True(int.Parse(game.Find("Distance").GetComponent<tk2dTextMesh>().text) > 2);
		Assert.DoesNotContain("RocketJumpHint", game.Do("frames 10"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AimStickTurnsTheLauncherAndAHeldFingerFiresByMagazine() {
		Game game = TestGame.Playing();
		HeroWeapon weapon = GameMaster.GM.HeroWeaponScript;
		// 100 pixels left aims the launcher at 180 degrees.
		Aim(game, -100, 0);
		Assert.Equal(180f, weapon.transform.eulerAngles.z, 1);
		game.Do("frames 5");
		// A finger going down fires at once. Held, it fires a second rocket five frames later and
		// empties the two-rocket magazine, and the third waits for the refill, between 20 and 28
		// frames on.
		game.Do("touch 1 300 300");
		Assert.Equal(1, game.Count("sound: RocketLaunch"));
		Assert.Contains("rocket icons: 1", game.Screen());
		game.Do("frames 2");
		Assert.True(TestGame.Torso.velocity.x > 1f);
		game.Do("frames 3");
		Assert.Equal(2, game.Count("sound: RocketLaunch"));
		Assert.Contains("rocket icons: 0", game.Screen());
		game.Do("frames 20");
		Assert.Equal(2, game.Count("sound: RocketLaunch"));
		game.Do("frames 8");
		Assert.Equal(3, game.Count("sound: RocketLaunch"));
	}

	[Fact]
	public void RocketBlastJumpsTheHeroAndShakesTheCamera() {
		Game game = TestGame.Playing();
		tk2dCamera zoom = Object.FindObjectOfType<tk2dCamera>();
		Aim(game, 0, -100);
		Assert.Equal(270f, GameMaster.GM.HeroWeaponScript.transform.eulerAngles.z, 1);
		game.Do("frames 5");
		game.Do("touch 1 300 300");
		// The zoom is read before the finger lifts. After lifting, the camera is tilted by the
		// shake, and a frame later the explosion has raised the zoom and the tilt is gone.
		float zoomBefore = zoom.ZoomFactor;
		game.Do("lift 1");
		Assert.NotEqual(0f, zoom.transform.eulerAngles.z);
		game.Do("frames 1");
		Assert.Equal(1, game.Count("sound: RocketExplosion"));
		Assert.True(zoom.ZoomFactor > zoomBefore);
		Assert.Equal(0f, zoom.transform.eulerAngles.z);
		game.Do("frames 10");
		// Firing straight down lifts the torso above y = 4 within ten frames.
		Assert.True(TestGame.Torso.transform.position.y > 4);
	}

	[Fact]
	public void BlastDamagesAndPushesEnemiesByDistanceAndPushesBoxes() {
		Game game = TestGame.Playing();
		Enemy near = game.PlaceMachete(2.5f, 1);
		GameMaster.GM.PlaceBat(new Vector2(6f, 3));
		Enemy far = Object.FindObjectsOfType<Enemy>().First(e => e.IsBat && e.transform.position.x == 6f);
		GameMaster.GM.SupplyBoxObjectPool.SetObject(new Vector2(-3, 0.5f), false);
		GameObject box = GameMaster.GM.SupplyBoxObjectPool.SupplyBoxScripts.First(b => b.transform.position.x == -3).gameObject;
		// The machete's pull toward the hero is turned off and the bat is kinematic, so neither
		// moves before the blast.
		near.GetComponent<AddForceTowardsPlayerOccasionally>().enabled = false;
		far.GetComponent<Rigidbody2D>().isKinematic = true;
		game.Do("frames 15");
		GameMaster.GM.RocketSpawnerScript.StartRocketExplosion(new Vector3(0, 0.5f, 0));
		// The machete 2.5 from the blast is left with 5 hit points, and the bat, farther off, with
		// 2.
		Assert.Equal(5, near.HitPoints);
		Assert.Equal(2, far.HitPoints);
		game.Do("frames 1");
		// Each body is pushed away from the blast: the machete to the right, the box on the left
		// further left, and the hero up.
		Assert.True(near.GetComponent<Rigidbody2D>().velocity.x > 0);
		Assert.True(box.GetComponent<Rigidbody2D>().velocity.x < 0);
		Assert.True(TestGame.Torso.velocity.y > 0);
		GameMaster.GM.RocketSpawnerScript.StartRocketExplosion(new Vector3(-2, 0.5f, 0));
		// A box 22 away from the second blast stays at rest.
		GameMaster.GM.SupplyBoxObjectPool.SetObject(new Vector2(20, 0.5f), false);
		game.Do("frames 5");
		Rigidbody2D waited = GameMaster.GM.SupplyBoxObjectPool.SupplyBoxScripts.First(b => b.transform.position.x == 20).GetComponent<Rigidbody2D>();
		Assert.Equal(Vector2.zero, waited.velocity);
	}

	[Fact]
	public void RocketsPastTheScreenEdgeGoBackToThePool() {
		Game game = TestGame.Playing();
		Aim(game, 100, 0);
		game.Do("frames 5");
		game.Do("touch 1 300 300");
		game.Do("lift 1");
		GameObject rocket = Object.FindObjectOfType<Rocket>().gameObject;
		game.Do("frames 15");
		Assert.False(rocket.activeSelf);
		Assert.Equal(0, game.Count("sound: RocketExplosion"));
	}

	[Fact]
	public void GuidedRocketsSteerToAnEnemy() {
		Game game = TestGame.Playing();
		// Key L turns on the extras, and the rocket aimed right climbs toward the bat placed above
		// its path.
		game.Do("key L");
		Aim(game, 100, 0);
		game.Do("frames 5");
		GameMaster.GM.PlaceBat(new Vector2(9, 6));
		Enemy bat = Object.FindObjectsOfType<Enemy>().First(e => e.IsBat);
		bat.GetComponent<Rigidbody2D>().isKinematic = true;
		game.Do("touch 1 300 300");
		game.Do("lift 1");
		Rocket rocket = Object.FindObjectOfType<Rocket>();
		game.Do("frames 3");
		Assert.True(rocket.GetComponent<Rigidbody2D>().velocity.y > 1);
	}

	[Fact]
	public void HeroHurtByContact() {
		Game game = TestGame.Playing();
		game.Do("frames 2");
		Rigidbody2D torso = TestGame.Torso;
		// A machete at the hero takes one hit point, shows the red screen and knocks the torso
		// right.
		Enemy first = game.PlaceMachete(-0.5f, 1);
		string screen = game.Do("frames 1");
		Assert.Contains("hp 3/4", screen);
		Assert.Contains("hearts: 3 of 4", screen);
		Assert.Contains("RedScreen", screen);
		game.Do("frames 1");
		Assert.True(torso.velocity.x > 0);
		Assert.Equal(1, game.Count("sound: Hurt"));
		Assert.Equal(1, game.Count("sound: BladeSlash"));
		Assert.Equal(new Color(0.75f, 0.5f, 0.5f), GameMaster.GM.HeroScript.Sprites[0].color);
		// A second machete straight after deals no damage, since the first hit leaves a spell in
		// which no more damage is taken.
		Enemy second = game.PlaceMachete(torso.transform.position.x + 0.5f, 1);
		Assert.Contains("hp 3/4", game.Do("frames 1"));
		first.gameObject.SetActive(false);
		second.gameObject.SetActive(false);
		// With both enemies gone, the red screen clears within four frames and the tint within 30
		// more.
		Assert.DoesNotContain("RedScreen", game.Do("frames 4"));
		game.Do("frames 30");
		Assert.Equal(Color.white, GameMaster.GM.HeroScript.Sprites[0].color);
		GameObject burn = game.Find("BurnPool").transform.Cast<Transform>().First().gameObject;
		// A rolling enemy at the hero burns it: one more hit point lost, a burn effect from the
		// pool and the Burn sound.
		Object.FindObjectsOfType<EnemyPool>().First(p => p.name == "RollingPool").SetEnemy(torso.transform.position);
		game.Do("frames 1");
		Assert.Contains("hp 2/4", game.Screen());
		Assert.True(burn.activeSelf);
		Assert.Equal(1, game.Count("sound: Burn"));
	}

	[Fact]
	public void BumperPushesTheHeroRight() {
		Game game = TestGame.Playing();
		GameObject piece = game.Find("Dirt2Piece2");
		piece.transform.position = new Vector3(-26.5f, 0, 0);
		piece.SetActive(true);
		game.Do("frames 2");
		Assert.True(TestGame.Torso.velocity.x > 1);
	}

	[Fact]
	public void LavaKillsAndTheGameEndsInSlowMotion() {
		Game game = TestGame.Playing();
		// Key O first takes the hero to level 2, so the level-2 unlock shows at game over and 4000
		// experience counts as gained.
		game.Do("key O");
		GameMaster.GM.AddBeesKilledStat(2);
		GameObject piece = game.Find("Dirt2Piece3");
		piece.transform.position = new Vector3(-25, 0, 0);
		piece.SetActive(true);
		// The lava piece kills within five frames: the hero burns, time slows to 0.2 and the music
		// mixer switches to its LevelEnding snapshot.
		game.Do("frames 5");
		Assert.True(GameMaster.GM.HeroScript.GetIsDead());
		Assert.True(game.Find("BurnPool").transform.Cast<Transform>().First().gameObject.activeSelf);
		Assert.Equal(0.2f, Time.timeScale, 3);
		Assert.Equal("LevelEnding", MusicPlayer.Instance.GetComponent<AudioSource>().outputAudioMixerGroup.audioMixer.currentSnapshot.name);
		game.Do("frames 100");
		string screen = game.Screen();
		Assert.Contains("GameOver", screen);
		Assert.Contains("NewHighScore", screen);
		Assert.Contains("UnlockedAtLevel2", screen);
		Assert.DoesNotContain("HUD", screen);
		Assert.Equal(0, PlayerPrefs.GetInt("HighestScore"));
		Assert.Equal(2, PlayerPrefs.GetInt("BeesKilledTotal"));
		Assert.Contains(game.Find("GameOverComment").GetComponent<tk2dTextMesh>().text, new[] { "YOU TRIED.", "MEH.", ": (" });
		screen = game.Do("frames 60");
		Assert.Contains("GameOverExp: EXP GAINED: 4000\n", screen);
		game.Do("press Retry");
		Assert.Equal(1, game.Count("scene load: Main"));
	}

	[Fact]
	public void FallingOrLosingAllHitPointsEndsTheRun() {
		Game game = TestGame.Playing(RuntimePlatform.IPhonePlayer);
		// Moving the torso to y = -26 kills in one frame; on iPhone the score is reported at once
		// and again within 100 frames.
		TestGame.Torso.transform.position = new Vector3(0, -26, 0);
		game.Do("frames 1");
		Assert.True(GameMaster.GM.HeroScript.GetIsDead());
		Assert.Equal(1, game.Count("score reported: 0 to HooahHighScore"));
		game.Do("frames 100");
		Assert.Equal(2, game.Count("score reported: 0 to HooahHighScore"));
		Assert.True(game.Shows("GameOver"));

		game = TestGame.Playing();
		// At 4 of 4 hit points, 4 damage kills, and the stored best of 5 stays unbeaten: no new
		// high score shows, and nothing is reported on this platform.
		PlayerPrefs.SetInt("HighestScore", 5);
		GameMaster.GM.HeroScript.TakeDamage(4);
		Assert.True(GameMaster.GM.HeroScript.GetIsDead());
		game.Do("frames 100");
		Assert.True(game.Shows("GameOver"));
		Assert.False(game.Shows("NewHighScore"));
		Assert.Equal(0, game.Count("score reported"));
	}

	[Fact]
	public void ExperienceGivesLevelsAndTheirRewardsInTurn() {
		Game game = TestGame.Playing();
		MusicPlayer music = MusicPlayer.Instance;
		AudioMixer mixer = music.GetComponent<AudioSource>().outputAudioMixerGroup.audioMixer;
		// Key O adds 4000 experience, which is level 2 (starting at 3363), and 637 of the 5082
		// needed for level 3 gives a bar of 0.13.
		string screen = game.Do("key O");
		Assert.Contains("ExpLevel: LVL2\n", screen);
		Assert.Contains("experience bar: 0.13", screen);
		Assert.Contains("hp 6/6", screen);
		Assert.Contains("hearts: 6 of 6", screen);
		Assert.Contains("Bonus0: LEVEL UP!", screen);
		Assert.Equal(1, game.Count("sound: LevelUp"));
		Assert.Equal(1, game.Count("sound: Happy"));
		Assert.Equal("LowVolume", mixer.currentSnapshot.name);
		game.Do("frames 31");
		Assert.Equal("Normal", mixer.currentSnapshot.name);
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentXPLevel"));
		Assert.Equal(4000, PlayerPrefs.GetInt("CurrentExperience"));

		// 8000 is still short of 8445, so there is no second level-up sound; the third O reaches
		// 12000 and level 3, with three rockets.
		game.Do("key O");
		Assert.Equal(1, game.Count("sound: LevelUp"));
		game.Do("key O");
		Assert.Equal(3, GameMaster.GM.GetRocketsInMagazine());
		Assert.True(game.Find("EmptyRocketIcon2").activeSelf);
		RandomlyTurnIntoSupplyBox box = GameMaster.GM.SupplyBoxObjectPool.SupplyBoxScripts[0];
		// 12000 + 8000 = 20000 is past 17247, so the level is 4, with two supply drops unlocked
		// and 6 maximum hit points.
		GameMaster.GM.AddExperience(8000);
		Assert.Equal(4, GameMaster.GM.GetCurrentXPLevel());
		Assert.Equal(2, TestGame.Field<int>(box, "SupplyDropsUnlocked"));
		Assert.Equal(6, GameMaster.GM.HeroScript.GetMaxHitPoints());

		// Past the last threshold, 1235980, the level stops at 18 and the bar stays full.
		GameMaster.GM.AddExperience(2000000);
		screen = game.Screen();
		Assert.Contains("ExpLevel: MAX LVL18\n", screen);
		Assert.Contains("experience bar: 1.00", screen);
		Assert.Equal(4, GameMaster.GM.GetRocketsInMagazine());
	}

	static readonly int[] Thresholds = { 3363, 8445, 17247, 30909, 50619, 77605, 113130, 158489, 215009, 284040, 366960, 465168, 580086, 713155, 865838, 1039614, 1235980 };

	[Fact]
	public void LevelTableSetsHitPointsRocketsAndSupplyDrops() {
		new Game();
		int[] hp = { 4, 6, 6, 6, 8, 8, 8, 10, 10, 10, 12, 12, 12, 14, 14, 14, 16, 16 };
		int[] rockets = { 2, 2, 3, 3, 3, 4, 4, 4, 5, 5, 5, 6, 6, 6, 7, 7, 7, 8 };
		// Each level sets hit points, magazine and experience from the table, and supply drops
		// unlock one every three levels, (level + 2) / 3: levels 1 to 3 give 1, and level 18 gives
		// 6.
		for (int level = 1; level <= 18; level++) {
			GameMaster.GM.SetLevel(level, true);
			Assert.Equal(hp[level - 1], GameMaster.GM.HeroScript.GetHitPoints());
			Assert.Equal(rockets[level - 1], GameMaster.GM.GetRocketsInMagazine());
			Assert.Equal((level + 2) / 3, PlayerPrefs.GetInt("SupplyDropsUnlocked"));
			Assert.Equal(level == 1 ? 0 : Thresholds[level - 2], PlayerPrefs.GetInt("CurrentExperience"));
		}
		GameMaster.GM.SetLevel(1, true);
		// Reaching a threshold exactly is enough: 3362 stays at level 1, and one more gives level
		// 2.
		GameMaster.GM.AddExperience(3362);
		Assert.Equal(1, GameMaster.GM.GetCurrentXPLevel());
		GameMaster.GM.AddExperience(1);
		Assert.Equal(2, GameMaster.GM.GetCurrentXPLevel());
		// A single gain can skip a level: landing on 17247 goes from 2 straight to 4.
		GameMaster.GM.AddExperience(17247 - 3363);
		Assert.Equal(4, GameMaster.GM.GetCurrentXPLevel());
		Assert.Equal(6, GameMaster.GM.HeroScript.GetMaxHitPoints());
		Assert.Equal(2, GameMaster.GM.GetRocketsInMagazine());
	}

	[Fact]
	public void RopeResetsAndTheHandGrabsIt() {
		Game game = TestGame.Playing();
		GameObject piece = game.Find("Dirt1Piece1");
		piece.SetActive(false);
		piece.transform.position = new Vector3(0, 0, 0);
		piece.SetActive(true);
		Rope rope = piece.GetComponentsInChildren<Rope>()[0];
		Transform[] links = rope.transform.Cast<Transform>().ToArray();
		// Reactivating the piece resets the rope, with its first link back at 5 degrees and its
		// anchor at 20, 12.
		Assert.Equal(5f, links[0].eulerAngles.z, 2);
		Assert.Equal(new Vector2(20, 12), links[0].GetComponent<HingeJoint2D>().connectedAnchor);
		Grabber hand = GameMaster.GM.HeroScript.GrabberScript;
		TestGame.Torso.isKinematic = true;
		// The torso is made kinematic so it can be moved straight to each link; the first link is
		// not grabbed, and the third is.
		TestGame.Torso.transform.position = links[0].position - hand.transform.localPosition;
		game.Do("frames 2");
		Assert.False(hand.GetGrabbingJointEnabled());
		TestGame.Torso.transform.position = links[2].position - hand.transform.localPosition;
		game.Do("frames 2");
		Assert.True(hand.GetGrabbingJointEnabled());
		Assert.True(hand.GrabbingJoint.connectedBody == links[2].GetComponent<Rigidbody2D>());

		game.Do("frames 5");
		TestGame.Torso.isKinematic = false;
		TestGame.Torso.velocity = Vector2.zero;
		// A tap lets go of the rope and flings the torso left.
		game.Do("touch 1 300 300");
		game.Do("lift 1");
		Assert.False(hand.GetGrabbingJointEnabled());
		Assert.Equal(-7 * 2200 / 20f * 0.02f, TestGame.Torso.velocity.x, 1);
		TestGame.Torso.isKinematic = true;
		// Straight after letting go, the hand won't grab again; after 50 frames away it does, and
		// taking damage makes it let go.
		TestGame.Torso.transform.position = links[3].position - hand.transform.localPosition;
		game.Do("frames 2");
		Assert.False(hand.GetGrabbingJointEnabled());
		TestGame.Torso.transform.position = new Vector3(0, 20, 0);
		game.Do("frames 50");
		TestGame.Torso.transform.position = links[3].position - hand.transform.localPosition;
		game.Do("frames 2");
		Assert.True(hand.GetGrabbingJointEnabled());
		GameMaster.GM.HeroScript.TakeDamage(1);
		Assert.False(hand.GetGrabbingJointEnabled());
	}

	[Fact]
	public void TestingKeys() {
		Game game = new Game();
		game.Do("key E");
		game.Do("key E");
		Assert.Equal(1, game.Count("screenshot: Screenshot_1.png"));
		game = new Game(keepPrefs: true);
		game.Do("key E");
		Assert.Equal(1, game.Count("screenshot: Screenshot_2.png"));
		game.Do("press Play");
		game.Do("key Q");
		Assert.Equal(1, game.Count("screenshot: RJ_screenshot0.png"));
		Hero hero = GameMaster.GM.HeroScript;
		// K puts on the holiday look: a hat, a hidden first sprite and the Santa rocket.
		game.Do("key K");
		Assert.True(game.Find("HolidayHat0").GetComponent<MeshRenderer>().enabled);
		Assert.False(hero.Sprites[0].GetComponent<MeshRenderer>().enabled);
		Assert.True(game.Find("SantaRocketSprite").GetComponent<MeshRenderer>().enabled);
		game.Do("key L");
		Assert.True(hero.Knife.activeSelf && hero.LaserScope.activeSelf && hero.Skate1.activeSelf && hero.Skate2.activeSelf);
		Assert.True(hero.Satellites.All(s => s.activeSelf));
		hero.TakeDamage(3);
		Assert.Contains("hp 3/4", game.Do("key F"));
		Assert.Contains("hp 4/4", game.Do("key F"));
		game.Do("key UpArrow");
		Assert.False(hero.Sprites[4].gameObject.activeSelf);
		Assert.True(hero.Sprites[5].gameObject.activeSelf && hero.Sprites[9].gameObject.activeSelf);
		game.Do("key UpArrow");
		Assert.True(hero.Sprites[0].gameObject.activeSelf);
		Assert.False(hero.Sprites[5].gameObject.activeSelf);
	}
}
