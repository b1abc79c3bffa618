/*
 * Reads pass straight through to Unity's PlayerPrefs and return the given default when a key is
 * missing. Each setter writes its value and then calls PlayerPrefs.Save, so every value is flushed
 * to storage on its own rather than in a batch.
 */
using UnityEngine;

/// <summary>
/// PlayerPrefs for the game and its services; every write is saved at once.
/// </summary>
public static class ExtendedPlayerPrefs {
	public static int GetInt(string key, int defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value) {
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	public static float GetFloat(string key, float defaultValue) {
		return PlayerPrefs.GetFloat(key, defaultValue);
	}

	public static void SetFloat(string key, float value) {
		PlayerPrefs.SetFloat(key, value);
		PlayerPrefs.Save();
	}

	public static string GetString(string key, string defaultValue) {
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value) {
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
	}
}
