/*
 * Shared RGBA colours for star, audio-toggle and own-highscore states, and difficulty levels
 * numbered 1 to 3.
 */
using UnityEngine;

public abstract class Constants {
	
	public static Color32 COLOR_STAR_NORMAL = new Color32(255, 255, 255, 50);
	public static Color32 COLOR_STAR_SELECTED = new Color32(255, 255, 255, 255);
	public static Color32 COLOR_AUDIO_ON = new Color32(0, 255, 0, 255);
	public static Color32 COLOR_AUDIO_OFF = new Color32(255, 0, 0, 255);
	public static Color32 COLOR_HIGHSCORE_MYSELF = new Color32(0, 255, 0, 255);

	/// <summary>
	/// Highscore indexes its code arrays with level minus one, so these values must stay 1 to 3.
	/// </summary>
	public const int DIFFICULTY_LEVEL_EASY = 1;
	public const int DIFFICULTY_LEVEL_MEDIUM = 2;
	public const int DIFFICULTY_LEVEL_HARD = 3;
}
