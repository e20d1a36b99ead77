/*
 * Localises UI labels on wake from the system language, with Norwegian and English as the only
 * sets and English as the fallback. Every label field is optional, so the same component can sit
 * in scenes that show different subsets. Static getters supply the yes, no and no-network strings
 * to code without a scene reference, such as ModalController.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LanguageManager : MonoBehaviour {

	public Text easyText;
	public Text mediumText;
	public Text hardText;
	public Text scoreText;
	public Text bestText;
	public Text highscoreText;
	public Text menuText;
	public Text startText;
	public Text soundText;
	public Text musicText;
	public Text playerText;
	public Text playerPlaceholder;

	void Awake () {
		SystemLanguage language = Application.systemLanguage;
		// Matches on the enum's name, so only SystemLanguage.Norwegian selects Norwegian.
		switch (language.ToString()) {
			case "Norwegian" :
				TranslateNorwegian();
				break;
			// Any other language, including Unknown, falls back to English.
			default :
				TranslateEnglish();
				break;
		}
	}

	void TranslateEnglish () {
		// A null field is skipped, leaving that label's text as set in the scene.
		if (easyText != null) {
			easyText.text = "EASY";
		}
		if (mediumText != null) {
			mediumText.text = "MEDIUM";
		}
		if (hardText != null) {
			hardText.text = "HARD";
		}
		if (scoreText != null) {
			scoreText.text = "SCORE";
		}
		if (bestText != null) {
			bestText.text = "BEST";
		}
		if (highscoreText != null) {
			highscoreText.text = "TOP 10";
		}
		if (menuText != null) {
			menuText.text = "MENU";
		}
		if (startText != null) {
			startText.text = "START";
		}
		if (soundText != null) {
			soundText.text = "SOUND";
		}
		if (musicText != null) {
			musicText.text = "MUSIC";
		}
		if (playerText != null) {
			playerText.text = "PLAYER";
		}
		if (playerPlaceholder != null) {
			playerPlaceholder.text = "Name of your player...";
		}
	}

	/// <summary>
	/// Covers the same fields as TranslateEnglish; a label added to one method needs adding to the
	/// other.
	/// </summary>
	void TranslateNorwegian () {
		if (easyText != null) {
			easyText.text = "ENKELT";
		}
		if (mediumText != null) {
			mediumText.text = "MIDDELS";
		}
		if (hardText != null) {
			hardText.text = "VANSKELIG";
		}
		if (scoreText != null) {
			scoreText.text = "SCORE";
		}
		if (bestText != null) {
			bestText.text = "BEST";
		}
		if (highscoreText != null) {
			highscoreText.text = "TOPP 10";
		}
		if (menuText != null) {
			menuText.text = "MENY";
		}
		if (startText != null) {
			startText.text = "START";
		}
		if (soundText != null) {
			soundText.text = "LYD";
		}
		if (musicText != null) {
			musicText.text = "MUSIKK";
		}
		if (playerText != null) {
			playerText.text = "SPILLER";
		}
		if (playerPlaceholder != null) {
			playerPlaceholder.text = "Ditt spillernavn...";
		}
	}

	public static string GetYesText () {
		// The language is read on each call, not cached.
		SystemLanguage language = Application.systemLanguage;
		switch (language.ToString()) {
			case "Norwegian" :
				return "Ja";
			default :
				return "Yes";
		}
	}

	public static string GetNoText () {
		SystemLanguage language = Application.systemLanguage;
		switch (language.ToString()) {
			case "Norwegian" :
				return "Nei";
			default :
				return "No";
		}
	}

	/// <summary>
	/// Used for the offline modal shown when the highscore scene cannot be loaded.
	/// </summary>
	public static string GetNoNetworkText () {
		SystemLanguage language = Application.systemLanguage;
		switch (language.ToString()) {
			case "Norwegian" :
				return "Vennligst sjekk internettkoblingen og prøv igjen...";
			default :
				return "Please check your intenet connection and try again...";
		}
	}
}
