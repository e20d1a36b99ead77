/*
 * Static event hub that decouples scripts: each On method raises its matching static event with a
 * fixed sender string, and subscribers attach in OnEnable and detach in OnDisable. Because the
 * events are static, a handler stays registered across scene loads until it removes itself.
 */
using System;
using UnityEngine;

/// <summary>
/// Carries a score; gameInProgress is true when raised mid-game, and Highscore's upload handler
/// ignores those.
/// </summary>
public class NewHighscoreEventArgs : EventArgs {

	public int score { get; set; }
	public bool gameInProgress { get; set; }
}

public class HighscoresDownloadedEventArgs : EventArgs {

	/// <summary>
	/// Raw leaderboard text that HighscoreController splits into lines and '|' fields.
	/// </summary>
	public string highscores { get; set; }
}

public class EventManager : MonoBehaviour {

	/// <summary>
	/// Static methods have no instance to pass, so this string is sent as the sender.
	/// </summary>
	private const string SENDER = "EventManager";

	#region Events

	public static event EventHandler buttonClickedEventHandler;
	public static event EventHandler starButtonClickedEventHandler;
	public static event EventHandler jokerButtonClickedEventHandler;
	public static event EventHandler gameOverEventHandler;

	public static event EventHandler offlineEventHandler;

	public static event EventHandler<NewHighscoreEventArgs> newHighscoreEventHandler;
	public static event EventHandler downloadHighscoresEventHandler;
	public static event EventHandler uploadOfflineHighscoresEventHandler;
	public static event EventHandler<HighscoresDownloadedEventArgs> highscoresDownloadedEventHandler;
	#endregion

	#region Buttons

	public static void OnButtonClicked () {
		// Raising an event with no subscribers would throw a NullReferenceException, so each
		// raiser checks for null first.
		if (buttonClickedEventHandler != null) {
			buttonClickedEventHandler(SENDER, EventArgs.Empty);
		}
	}

	public static void OnStarButtonClicked () {
		if (starButtonClickedEventHandler != null) {
			starButtonClickedEventHandler(SENDER, EventArgs.Empty);
		}
	}

	public static void OnJokerButtonClicked () {
		if (jokerButtonClickedEventHandler != null) {
			jokerButtonClickedEventHandler(SENDER, EventArgs.Empty);
		}
	}
	#endregion

	#region GameStates

	public static void OnGameOver() {
		if (gameOverEventHandler != null) {
			gameOverEventHandler(SENDER, EventArgs.Empty);
		}
	}

	public static void OnOffline () {
		if (offlineEventHandler != null) {
			offlineEventHandler(SENDER, EventArgs.Empty);
		}
	}
	#endregion

	#region Highscores

	public static void OnNewHighscore (int score, bool gameInProgress) {
		if (newHighscoreEventHandler != null) {
			// Builds fresh args on each call, so handlers never share one instance.
			newHighscoreEventHandler(SENDER, new NewHighscoreEventArgs() { score = score, gameInProgress = gameInProgress});
		}
	}

	public static void OnDownloadHighscores () {
		if (downloadHighscoresEventHandler != null) {
			downloadHighscoresEventHandler(SENDER, EventArgs.Empty);
		}
	}

	public static void OnUploadOfflineHighscores () {
		if (uploadOfflineHighscoresEventHandler != null) {
			uploadOfflineHighscoresEventHandler(SENDER, EventArgs.Empty);
		}
	}

	public static void OnHighscoresDownloaded (string highscores) {
		if (highscoresDownloadedEventHandler != null) {
			highscoresDownloadedEventHandler(SENDER, new HighscoresDownloadedEventArgs() { highscores = highscores });
		}
	}
	#endregion
}
