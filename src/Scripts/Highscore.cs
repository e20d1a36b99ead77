/*
 * Talks to the dreamlo leaderboard over HTTP with WWW coroutines, using per-difficulty private
 * codes to add scores and public codes to read them. It uploads a finished game's new highscore,
 * retries scores stored while offline, and fetches the top ten for the highscore scene, passing
 * the text on through EventManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Highscore : MonoBehaviour {
	// Private codes for uploading highscores
	public static string[] privateCodes = new string[] { "YOUR_PRIVATE_CODE_EASY", "YOUR_PRIVATE_CODE_MEDIUM", "YOUR_PRIVATE_CODE_HARD" };
	public static string[] publicCodes = new string[] { "YOUR_PUBLIC_CODE_EASY", "YOUR_PUBLIC_CODE_MEDIUM", "YOUR_PUBLIC_CODE_HARD" };
	// URL to dreamlo
	public static string webUrl = "http://dreamlo.com/lb/";

	void OnEnable () {
		EventManager.newHighscoreEventHandler += OnUpload;
		EventManager.uploadOfflineHighscoresEventHandler += OnUploadOffline;
		EventManager.downloadHighscoresEventHandler += OnDownload;
	}

	void OnDisable () {
		EventManager.newHighscoreEventHandler -= OnUpload;
		EventManager.uploadOfflineHighscoresEventHandler -= OnUploadOffline;
		EventManager.downloadHighscoresEventHandler -= OnDownload;
	}

	private void OnUpload (object sender, NewHighscoreEventArgs e) {
		// Mid-game notices only drive the on-screen shake; the final score is uploaded at game
		// over.
		if (e.gameInProgress) {
			return;
		}
		string username = PreferencesManager.GetString(PreferencesManager.KEY_PLAYER, null);
		StartCoroutine(Upload(username, e.score));
	}

	private void OnUploadOffline (object sender, EventArgs e) {
		string username = PreferencesManager.GetString(PreferencesManager.KEY_PLAYER, null);
		// -1 means no score is waiting for that level.
		int[] scores = {
			PreferencesManager.GetInt(PreferencesManager.KEY_DIFFICULTY_LEVEL_NEW_HIGHSCORE_EASY, -1),
			PreferencesManager.GetInt(PreferencesManager.KEY_DIFFICULTY_LEVEL_NEW_HIGHSCORE_MEDIUM, -1),
			PreferencesManager.GetInt(PreferencesManager.KEY_DIFFICULTY_LEVEL_NEW_HIGHSCORE_HARD, -1)
		};

		// Each level uploads on its own coroutine, so one failure does not block the others.
		if (scores[0] != -1) {
			StartCoroutine(UploadOffline(username, scores[0], Constants.DIFFICULTY_LEVEL_EASY, PreferencesManager.KEY_DIFFICULTY_LEVEL_NEW_HIGHSCORE_EASY));
		}
		if (scores[1] != -1) {
			StartCoroutine(UploadOffline(username, scores[1], Constants.DIFFICULTY_LEVEL_MEDIUM, PreferencesManager.KEY_DIFFICULTY_LEVEL_NEW_HIGHSCORE_MEDIUM));
		}
		if (scores[2] != -1) {
			StartCoroutine(UploadOffline(username, scores[2], Constants.DIFFICULTY_LEVEL_HARD, PreferencesManager.KEY_DIFFICULTY_LEVEL_NEW_HIGHSCORE_HARD));
		}
	}

	private void OnDownload (object sender, EventArgs e) {
		StartCoroutine(Download());
	}

	IEnumerator Upload (string username, int score) {
		// The level comes from preferences, so it must still be set when the game ends.
		int level = PreferencesManager.GetInt(PreferencesManager.KEY_DIFFICULTY_LEVEL, Constants.DIFFICULTY_LEVEL_EASY);
		// Builds the web URL plus the code, then /add/, the escaped name and the score.
		WWW www = new WWW(string.Format("{0}{1}/add/{2}/{3}", webUrl, privateCodes[level - 1], WWW.EscapeURL(username), score));
		yield return www;

		// A failed online upload is only logged; the score is not saved for a retry.
		if (!string.IsNullOrEmpty(www.error)) {
			print(string.Format("Error uploading: {0}", www.error));
		}
	}

	IEnumerator UploadOffline (string username, int score, int level, string prefsKey) {
		WWW www = new WWW(string.Format("{0}{1}/add/{2}/{3}", webUrl, privateCodes[level - 1], WWW.EscapeURL(username), score));
		yield return www;
		
		// The pending key is deleted only on success, so a failed upload is retried on the next
		// menu load.
		if (string.IsNullOrEmpty(www.error)) {
			PreferencesManager.DeleteKey(prefsKey);
		}
	}

	IEnumerator Download () {
		int level = PreferencesManager.GetInt(PreferencesManager.KEY_DIFFICULTY_LEVEL, Constants.DIFFICULTY_LEVEL_EASY);
		// Asks for the top 10 as pipe-delimited text.
		WWW www = new WWW(string.Format("{0}{1}/pipe/10", webUrl, publicCodes[level - 1]));
		yield return www;

		if (string.IsNullOrEmpty(www.error)) {
			EventManager.OnHighscoresDownloaded(www.text);
		} else {
			print(string.Format("Error downloading: {0}", www.error));
		}
	}
}
