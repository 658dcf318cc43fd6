/*
 * Drives the game's menus through scripted presses, keys, touches and frames, then checks the
 * printed screen, the log, sound and scene-load counts, and the stored PlayerPrefs. Tests that
 * need saved values set them after one Game and launch a second with keepPrefs: true, which starts
 * from them. Frames run at 30 to the second, as the timers show: 60 frames read as 00:02.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests {

	[Fact]
	public void LaunchShowsTheMainMenuAsLastSaved() {
		// The values set next are read by the second Game, which is started with keepPrefs.
		new Game();
		PlayerPrefs.SetInt("CurrentXPLevel", 3);
		PlayerPrefs.SetInt("CurrentExperience", 10000);
		PlayerPrefs.SetInt("ControlsOption", 2);
		PlayerPrefs.SetInt("SoundsMuted", 1);
		PlayerPrefs.SetInt("TutorialTipsIndex", 2);
		PlayerPrefs.SetInt("BatsKilledTotal", 5);
		Game game = new Game(keepPrefs: true);
		string screen = game.Screen();
		Assert.Contains("showing: MainMenu\n", screen);
		Assert.Contains("ExpLevel: LVL3\n", screen);
		// Level 3 runs from 8445 to 17247 experience, so 10000 fills (10000 - 8445) / (17247 -
		// 8445) = 0.18 of the bar.
		Assert.Contains("experience bar: 0.18", screen);
		Assert.Contains("Hint: HINT: MOVING FAST GIVES YOU LESS TIME TO REACT TO WHAT'S AHEAD.", screen);
		Assert.True(game.Find("Controls2").activeSelf);
		Assert.False(game.Find("Controls1").activeSelf);
		Assert.Contains("log: Failed to authenticate", game.Printed);
		Assert.True(Advertisement.isInitialized);
		// At the menu the music has started once and the ambience not at all.
		Assert.Equal(0, game.Count("sound: Ambience"));
		Assert.Equal(1, game.Count("sound: Music"));
		GameMaster.GM.AddBatsKilledStat();
		GameMaster.GM.SaveLocalAchievementStats();
		// Saving adds the one bat counted here to the five already stored.
		Assert.Equal(6, PlayerPrefs.GetInt("BatsKilledTotal"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HintsComeInTurnOverRuns() {
		new Game();
		// Each launch shows the hint at the stored index, and the next launch shows the one after
		// it, as the three runs below check.
		PlayerPrefs.SetInt("TutorialTipsIndex", 10);
		Assert.Contains("GUIDED ROCKETS CAN DETECT", new Game(keepPrefs: true).Screen());
		Assert.Contains("Hint: HINT: THE CONTROLS CAN BE CHANGED", new Game(keepPrefs: true).Screen());
		Assert.Contains("Hint: HINT: ROCKETS DEAL MORE DAMAGE", new Game(keepPrefs: true).Screen());
	}

	[Fact]
	public void MenusAndBackKeys() {
		Game game = new Game();
		Assert.Contains("showing: OptionsMenu, SoundsOn, MusicOn\n", game.Do("press Options"));
		Assert.Contains("showing: ControlsMenu\n", game.Do("press Controls"));
		Assert.Contains("showing: OptionsMenu", game.Do("key Escape"));
		Assert.Contains("showing: MainMenu\n", game.Do("key Escape"));
		Assert.Contains("showing: CharacterMenu\n", game.Do("press Character"));
		Assert.Contains("showing: MainMenu\n", game.Do("key Escape"));
		Assert.False(game.Quit);
		// During play Escape pauses rather than quits; back on the main menu after Menu, with two
		// frames for the reloaded scene, Escape quits.
		game.Do("press Play");
		game.Do("key Escape");
		Assert.False(game.Quit);
		game.Do("press Menu");
		game.Do("frames 2");
		game.Do("key Escape");
		Assert.True(game.Quit);
	}

	[Fact]
	public void BackKeyOnADesktopActsOnlyOnTheFrameItGoesDown() {
		Game game = new Game(RuntimePlatform.WindowsPlayer);
		game.Do("press Options");
		// Held down past its first frame, Escape goes back only one menu and never reaches
		// quitting.
		game.Do("hold Escape");
		Assert.Contains("showing: MainMenu\n", game.Screen());
		Assert.False(game.Quit);
	}

	[Fact]
	public void SoundAndMusicSettingsLastFromRunToRun() {
		Game game = new Game();
		game.Do("press Options");
		Assert.Contains("showing: OptionsMenu, SoundsOff, MusicOn\n", game.Do("press Sounds"));
		Assert.Contains("showing: OptionsMenu, SoundsOff, MusicOff\n", game.Do("press Music"));
		Assert.True(PlayerPrefsX.GetBool("SoundsMuted"));
		Assert.True(PlayerPrefsX.GetBool("MusicMuted"));
		game.Do("press Play");
		Assert.Equal(0, game.Count("sound: ButtonUp"));
		game = new Game(keepPrefs: true);
		// A new run with both settings saved as muted starts no sound at all.
		Assert.Equal(0, game.Count("sound: "));
		Assert.Contains("showing: OptionsMenu, SoundsOff, MusicOff\n", game.Do("press Options"));
		Assert.Contains("showing: OptionsMenu, SoundsOff, MusicOn\n", game.Do("press Music"));
		Assert.False(PlayerPrefsX.GetBool("MusicMuted"));
		Assert.Equal(1, game.Count("sound: Music"));
		AudioController.AC.SetSoundFXVolume(0.3f);
		Assert.All(AudioController.AC.GetComponents<AudioSource>(), s => Assert.Equal(0.3f, s.volume));
		// The second controller is built on an inactive object so that all 32 sources are in place
		// before it wakes; once active, it takes over AudioController.AC within a frame.
		GameObject copy = new GameObject("AudioControllerCopy");
		copy.SetActive(false);
		for (int i = 0; i < 32; i++) {
			copy.AddComponent<AudioSource>();
		}
		AudioController newer = copy.AddComponent<AudioController>();
		copy.SetActive(true);
		game.Do("frames 1");
		Assert.True(AudioController.AC == newer);
	}

	[Fact]
	public void VoicesAndMusicOutliveASceneLoad() {
		Game game = new Game();
		AudioBetweenScenes voices = AudioBetweenScenes.Instance;
		MusicPlayer music = MusicPlayer.Instance;
		game.Do("press Play");
		game.Do("press Pause");
		game.Do("press Menu");
		Assert.Equal(1, game.Count("scene load: Main"));
		game.Do("frames 2");
		// The voice player and the music player are the same objects after the load, and no second
		// MusicPlayer appears.
		Assert.True(voices == AudioBetweenScenes.Instance);
		Assert.True(music == MusicPlayer.Instance);
		Assert.Single(Object.FindObjectsOfType<MusicPlayer>());
		voices.PlayGameStartingVoice();
		voices.PlayGameStartingVoice();
		voices.PlayGameEndngVoice();
		// Two start calls give the first and then the second start voice, each once.
		Assert.Equal(1, game.Count("sound: StartVoice1"));
		Assert.Equal(1, game.Count("sound: StartVoice2"));
		Assert.Equal(1, game.Count("sound: EndVoice"));
	}

	[Fact]
	public void ControlsOptionCyclesAndSwapsTheJoysticks() {
		Game game = new Game();
		game.Do("press Options");
		game.Do("press Controls");
		// Each press moves to the next option, wrapping from 4 back to 1, and saves its number.
		string[] shown = { "Controls2", "Controls3", "Controls4", "Controls1" };
		for (int i = 0; i < 4; i++) {
			game.Do("press NextControls");
			Assert.Equal(shown[i], System.Array.Find(GameMaster.GM.ControlOptions, o => o.activeSelf).name);
			Assert.Equal(i == 3 ? 1 : i + 2, PlayerPrefs.GetInt("ControlsOption"));
		}
		game.Do("press NextControls");
		game.Do("press Back");
		game.Do("press Back");
		game.Do("press Play");
		HeroWeapon weapon = GameMaster.GM.HeroWeaponScript;
		// After five presses option 2 is in use, and under it the left-side finger aims: dragging
		// it 100 pixels up turns the launcher to 90 degrees, while the right-side finger fires.
		game.Do("touch 1 300 400");
		game.Do("touch 1 300 500");
		game.Do("frames 1");
		Assert.Equal(90f, weapon.transform.eulerAngles.z, 1);
		game.Do("touch 2 1000 400");
		game.Do("frames 5");
		Assert.True(game.Count("sound: RocketLaunch") > 0);
		GameMaster.GM.SwitchControlsToNextOption();
		Assert.False(weapon.JoystickRightScript.gameObject.activeSelf);
		Assert.True(weapon.JoystickLeftScript.gameObject.activeSelf);
	}

	[Fact]
	public void CharacterScreenShowsStatsAndItsTestingKeys() {
		Game game = new Game();
		PlayerPrefs.SetInt("HighestScore", 42);
		string screen = game.Do("press Character");
		Assert.Contains("StatsLevel: LVL 1\n", screen);
		// Level 1 needs 3363 experience, the first entry of the level table.
		Assert.Contains("StatsExperience: TOTAL EXP 0 / 3363\n", screen);
		Assert.Contains("StatsHighScore: HIGH SCORE: 42 M\n", screen);
		Assert.True(game.Shows("LevelVisual1"));
		Assert.False(game.Shows("LevelVisual2"));
		// UpArrow raises the level here, setting experience to the new level's start and the
		// hero's maximum hit points to 6.
		screen = game.Do("key UpArrow");
		Assert.Contains("StatsLevel: LVL 2\n", screen);
		Assert.True(game.Shows("LevelVisual2"));
		Assert.Equal(3363, PlayerPrefs.GetInt("CurrentExperience"));
		Assert.Equal(6, GameMaster.GM.HeroScript.GetMaxHitPoints());
		game.Do("key DownArrow");
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentXPLevel"));
		// Return deletes HighestScore and reloads the Main scene, which opens on the main menu a
		// frame later.
		game.Do("key Return");
		Assert.Equal(1, game.Count("scene load: Main"));
		Assert.False(PlayerPrefs.HasKey("HighestScore"));
		Assert.Contains("showing: MainMenu\n", game.Do("frames 1"));
	}

	[Fact]
	public void PauseButtonKeysAndFocusLoss() {
		Game game = TestGame.Playing();
		GameMaster.GM.AddSlugsKilledStat(3);
		// Pausing stops time and saves the kill stats counted so far.
		Assert.Contains("showing: HUD, Controls1, RocketJumpHint, PauseMenu\n", game.Do("press Pause"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(3, PlayerPrefs.GetInt("SlugsKilledTotal"));
		game.Do("press Resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(game.Shows("PauseMenu"));
		// P toggles the pause, but Escape only pauses, so a second Escape leaves the game paused.
		game.Do("key P");
		Assert.True(GameMaster.GM.GetIsPaused());
		game.Do("key P");
		Assert.False(GameMaster.GM.GetIsPaused());
		game.Do("key Escape");
		Assert.True(GameMaster.GM.GetIsPaused());
		game.Do("key Escape");
		Assert.True(GameMaster.GM.GetIsPaused());
		game.Do("press Resume");
		// Going to the background pauses, and coming back does not resume.
		game.Do("background");
		Assert.True(GameMaster.GM.GetIsPaused());
		game.Do("foreground");
		Assert.True(GameMaster.GM.GetIsPaused());
	}

	[Fact]
	public void PauseDoesNothingBeforeTheLevelOrAfterDeath() {
		Game game = new Game();
		// Neither focus loss nor a direct PauseGame call pauses before Play, and P does nothing
		// once the hero is dead.
		game.Do("background");
		GameMaster.GM.PauseGame();
		Assert.False(GameMaster.GM.GetIsPaused());
		game.Do("press Play");
		GameMaster.GM.HeroScript.Die();
		game.Do("key P");
		Assert.False(GameMaster.GM.GetIsPaused());
	}

	[Fact]
	public void RestartGoesToTheMenuOrStraightIntoPlay() {
		Game game = TestGame.Playing();
		game.Do("press Pause");
		// Retry reloads the scene and starts the level straight away, leaving RetryWithoutMenu
		// false.
		Assert.Contains("showing: HUD, Controls1, RocketJumpHint\n", game.Do("press Retry"));
		Assert.Equal(1, game.Count("scene load: Main"));
		Assert.True(GameMaster.GM.GetLevelStarted());
		Assert.False(PlayerPrefsX.GetBool("RetryWithoutMenu"));
		game.Do("press Pause");
		Assert.Contains("showing: MainMenu\n", game.Do("press Menu"));
		Assert.False(GameMaster.GM.GetLevelStarted());
		Assert.Equal(0, game.Count("ad shown"));
		Assert.Contains("showing: HUD, Controls1, RocketJumpHint\n", game.Do("press Play"));
		Assert.True(GameMaster.GM.HeroScript.gameObject.activeSelf);
		Assert.Contains("Timer: 00:02\n", game.Do("frames 60"));
	}

	[Fact]
	public void AnAdComesOnceTwoHundredFortySecondsOfPlayBuildUpOverRuns() {
		Game game = TestGame.Playing();
		game.Do("frames 4500");
		game.Do("press Pause");
		game.Do("press Menu");
		Assert.Equal(0, game.Count("ad shown"));
		// 4500 frames at 30 a second give the 150 seconds stored.
		Assert.Equal(150f, PlayerPrefs.GetFloat("TimeAfterLatestAd"), 0);
		game = new Game(keepPrefs: true);
		game.Do("press Play");
		// 2700 more frames add 90 seconds and reach 240, so the ad is shown on Retry, the count
		// goes back to 0, and the scene still reloads and starts the level.
		game.Do("frames 2700");
		game.Do("press Pause");
		game.Do("press Retry");
		Assert.Equal(1, game.Count("ad shown"));
		Assert.Equal(1, game.Count("scene load: Main"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("TimeAfterLatestAd"));
		game.Do("frames 1");
		Assert.True(GameMaster.GM.GetLevelStarted());
	}

	[Fact]
	public void NoAdWhereAdsAreNotSupported() {
		new Game();
		PlayerPrefs.SetFloat("TimeAfterLatestAd", 500f);
		// 500 stored seconds are past the ad mark, but ads are not supported on Windows, so the
		// game logs that and only reloads.
		Game game = new Game(RuntimePlatform.WindowsPlayer, keepPrefs: true);
		game.Do("press Play");
		game.Do("press Pause");
		game.Do("press Menu");
		Assert.Equal(0, game.Count("ad shown"));
		Assert.Contains("log: Platform not supported", game.Printed);
		Assert.Equal(1, game.Count("scene load: Main"));
	}

	[Fact]
	public void LeaderboardAndMoreGames() {
		Game game = new Game();
		game.Do("press Leaderboard");
		game.Do("press MoreGames");
		Assert.Contains("leaderboard asked for", game.Printed);
		Assert.Equal(1, game.Count("open URL: https://play.google.com/store/apps/developer?id="));
		game.Do("press Options");
		// With the options menu up, the Leaderboard button is hidden and the press is refused.
		game.Do("press Leaderboard");
		Assert.Contains("no button Leaderboard showing", game.Printed);
	}
}
