using System.Linq;
using System.Reflection;
using UnityEngine;

// What the tests share: a game started from empty PlayerPrefs, and a look at what it printed.
static class TestGame {

	public static Game Playing(RuntimePlatform platform = RuntimePlatform.Android) {
		Game game = new Game(platform);
		game.Do("press Play");
		return game;
	}

	public static int Count(this Game game, string printed) {
		return game.Printed.Count(line => line.StartsWith(printed));
	}

	public static bool Shows(this Game game, string name) {
		return game.Find(name).activeInHierarchy;
	}

	public static Rigidbody2D Torso {
		get { return GameMaster.GM.HeroScript.TorsoRB; }
	}

	// A private value of a script, for state that nothing on screen shows.
	public static T Field<T>(object script, string name) {
		return (T)script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);
	}

	public static Enemy PlaceMachete(this Game game, float x, float y) {
		GameMaster.GM.PlaceMacheteEnemy(new Vector2(x, y));
		return Object.FindObjectsOfType<Enemy>().Last(e => e.IsHooman && e.transform.position.x == x);
	}
}
