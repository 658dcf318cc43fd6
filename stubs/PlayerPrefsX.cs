// Stand-in for the PlayerPrefsX add-on: GetBool and SetBool, kept as ints (1 or 0) in PlayerPrefs.
using UnityEngine;

public static class PlayerPrefsX {
	public static void SetBool(string name, bool value) {
		PlayerPrefs.SetInt(name, value ? 1 : 0);
	}
	public static bool GetBool(string name) {
		return PlayerPrefs.GetInt(name) == 1;
	}
}
