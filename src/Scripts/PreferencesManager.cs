/*
 * Holds the preference key names and passes each read and write straight through to PlayerPrefs.
 */
using UnityEngine;

public abstract class PreferencesManager {

	public const string KEY_PLAYER = "Player";
	public const string KEY_SOUND = "Sound";
	public const string KEY_MUSIC = "Music";
	public const string KEY_DIFFICULTY_LEVEL = "DifficultyLevel";
	/// <summary>
	/// The per-difficulty highscore and new-highscore keys are the ones Scenes hands to each
	/// GameScene, for example the Easy pair to GameEasy.
	/// </summary>
	public const string KEY_DIFFICULTY_LEVEL_HIGHSCORE_EASY = "DifficultyLevelHighscoreEasy";
	public const string KEY_DIFFICULTY_LEVEL_HIGHSCORE_MEDIUM = "DifficultyLevelHighscoreMedium";
	public const string KEY_DIFFICULTY_LEVEL_HIGHSCORE_HARD = "DifficultyLevelHighscoreHard";
	public const string KEY_DIFFICULTY_LEVEL_NEW_HIGHSCORE_EASY = "DifficultyLevelNewHighscoreEasy";
	public const string KEY_DIFFICULTY_LEVEL_NEW_HIGHSCORE_MEDIUM = "DifficultyLevelNewHighscoreMedium";
	public const string KEY_DIFFICULTY_LEVEL_NEW_HIGHSCORE_HARD = "DifficultyLevelNewHighscoreHard";

	/// <summary>
	/// defaultValue comes back only when the key is absent; SoundManager passes 1, so sound counts
	/// as on before anything is saved.
	/// </summary>
	public static int GetInt (string key, int defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt (string key, int value) {
		PlayerPrefs.SetInt(key, value);
	}

	public static string GetString (string key, string defaultValue) {
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString (string key, string value) {
		PlayerPrefs.SetString(key, value);
	}

	public static void DeleteKey (string key) {
		PlayerPrefs.DeleteKey(key);
	}
}
