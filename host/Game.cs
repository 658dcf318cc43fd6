/*
 * Drives the scene "Main" from typed commands. The constructor resets Engine, sends its printed
 * lines into Printed and an optional echo, picks the prefs file and platform, then registers,
 * loads and runs one frame of a level whose builder is MainScene. Do splits a command into words
 * and turns it into a button press, a key, a touch, a pause broadcast or a number of frames. After
 * an input command it runs one frame, then returns the text of Screen. Buttons and Panels are
 * filled each time the level is built, so Do and Screen only see objects from the latest build.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The engine's part: builds the scene "Main", runs its frames, takes the typed commands and tells
/// what the screen shows.
/// </summary>
public class Game {

	public class ButtonInfo {
		public string Name;
		public GameObject Object;
		public MonoBehaviour Target;
		public string Method;
		public GameObject[] Toggles;
	}

	public readonly List<ButtonInfo> Buttons = new List<ButtonInfo>();
	public readonly List<GameObject> Panels = new List<GameObject>();
	public readonly List<string> Printed = new List<string>();

	// A fresh engine. With no prefs file, PlayerPrefs start empty unless keepPrefs is set.
	public Game(RuntimePlatform platform = RuntimePlatform.Android, string prefsFile = null, bool keepPrefs = false, Action<string> echo = null) {
		Engine.Reset();
		Engine.Output = line => {
			Printed.Add(line);
			echo?.Invoke(line);
		};
		// With prefsFile null and keepPrefs false, UseFile(null) runs. With a file given, that
		// file is used. With no file and keepPrefs true, PlayerPrefs are left as they are.
		if (prefsFile != null || !keepPrefs) {
			PlayerPrefs.UseFile(prefsFile);
		}
		Application.platform = platform;
		Engine.RegisterLevel("Main", () => {
			// Each build adds its buttons again, so the old ones are cleared first. Panels keeps
			// only entries that still test true, and a destroyed Unity object tests false.
			Buttons.Clear();
			Panels.RemoveAll(p => !p);
			new MainScene(this).Build();
		});
		Engine.LoadLevel("Main");
		// This runs the first frame before anything can ask for Screen.
		Engine.Frame();
	}

	public bool Quit {
		get { return Engine.QuitRequested; }
	}

	public void Frames(int count) {
		// Stops early once quit is requested: Frames(10) with quit set during the third frame runs
		// only three.
		for (int i = 0; i < count && !Quit; i++) {
			Engine.Frame();
		}
	}

	// Any object of the scene by name, shown or not.
	public GameObject Find(string name) {
		return Engine.Objects.FirstOrDefault(g => g.name == name);
	}

	// Runs one command and returns what the screen then shows.
	public string Do(string command) {
		// Spaces repeated or at the ends give no empty words, so "  press   Play " becomes
		// ["press", "Play"]. A blank command shows the screen without running a frame.
		string[] word = command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0) {
			return Screen();
		}
		switch (word[0]) {
			case "frames":
				Frames(int.Parse(word[1]));
				// Returns here, so "frames 5" runs exactly five frames, not six.
				return Screen();
			case "press":
				// Several buttons share a name, such as "Back". Matching only objects active in
				// the hierarchy picks the one on the panel that is showing; if more than one
				// shows, the first built wins.
				ButtonInfo button = Buttons.FirstOrDefault(b => b.Name == word[1] && b.Object.activeInHierarchy);
				if (button == null) {
					Engine.Print("no button " + word[1] + " showing");
					return Screen();
				}
				Engine.Call(button.Target, "PlayButtonDownSound");
				Engine.Call(button.Target, button.Method);
				// A toggle button flips which of its on/off pair shows.
				foreach (GameObject state in button.Toggles) {
					// For an on/off pair where exactly one is active, flipping both swaps which
					// one shows.
					state.SetActive(!state.activeSelf);
				}
				break;
			case "key":
				Engine.PressKey(Key(word[1]));
				break;
			case "hold":
				Engine.HoldKey(Key(word[1]));
				break;
			case "up":
				Engine.ReleaseKey(Key(word[1]));
				break;
			case "touch":
				Engine.SetTouch(int.Parse(word[1]), Number(word[2]), Number(word[3]));
				break;
			case "lift":
				Engine.LiftTouch(int.Parse(word[1]));
				break;
			case "background":
			case "foreground":
				// Sends true for "background" and false for "foreground".
				Engine.Broadcast("OnApplicationPause", word[0] == "background");
				break;
			default:
				// An unknown command runs no frame.
				Engine.Print("unknown command: " + word[0]);
				return Screen();
		}
		Frames(1);
		return Screen();
	}

	static KeyCode Key(string name) {
		// The match ignores case, so "space" gives KeyCode.Space; an unknown name throws.
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	static float Number(string text) {
		// The invariant culture makes "1.5" parse with a dot whatever the system locale is.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	public string Screen() {
		StringBuilder view = new StringBuilder();
		view.AppendLine(string.Format(CultureInfo.InvariantCulture, "-- frame {0}, time {1:F2} --", Engine.FrameCount, Time.time));
		// Destroyed panels are skipped, and so are panels hidden by an inactive parent.
		view.AppendLine("showing: " + string.Join(", ", Panels.Where(p => p && p.activeInHierarchy).Select(p => p.name)));
		foreach (tk2dTextMesh mesh in UnityEngine.Object.FindObjectsOfType<tk2dTextMesh>()) {
			view.AppendLine(mesh.name + ": " + mesh.text.Replace("\n", " "));
		}
		Hero hero = UnityEngine.Object.FindObjectOfType<Hero>();
		HeartCounter hearts = UnityEngine.Object.FindObjectOfType<HeartCounter>();
		RocketCounter rockets = UnityEngine.Object.FindObjectOfType<RocketCounter>();
		if (hero != null) {
			view.AppendLine("hero: " + hero.TorsoRB.transform.position + " hp " + hero.GetHitPoints() + "/" + hero.GetMaxHitPoints());
		}
		if (hearts != null) {
			// Counts the heart icons showing against the empty-heart icons showing.
			view.AppendLine("hearts: " + hearts.HeartIcons.Count(h => h.activeInHierarchy) + " of " + hearts.EmptyHeartIcons.Count(h => h.activeInHierarchy)
				+ ", rocket icons: " + rockets.RocketIcons.Count(r => r.activeInHierarchy));
		}
		if (GameMaster.GM != null) {
			// Prints the bar's fill, clipTopRight.x, with two decimals.
			view.AppendLine(string.Format(CultureInfo.InvariantCulture, "experience bar: {0:F2}", GameMaster.GM.ExperienceBar.clipTopRight.x));
		}
		return view.ToString();
	}
}
