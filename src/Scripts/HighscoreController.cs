/*
 * Highscore scene: requests the leaderboard on wake and fills the rank, player and score rows from
 * the reply, tinting rows that match the stored player name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class HighscoreController : MonoBehaviour {

	public GameObject canvas;
	public GameObject blockInput;
	public GameObject loading;
	public Text[] ranks;
	public Text[] players;
	public Text[] scores;

	void Awake () {
		// Awake runs before OnEnable, but the download is asynchronous, so the handler is
		// subscribed before the reply arrives.
		EventManager.OnDownloadHighscores();
	}

	void OnEnable () {
		EventManager.highscoresDownloadedEventHandler += OnHighscoresDownloaded;
	}

	void OnDisable () {
		EventManager.highscoresDownloadedEventHandler -= OnHighscoresDownloaded;
	}

    public void OnBack () {
        EventManager.OnButtonClicked();
        StartCoroutine(SceneController.LoadPreviousScene(canvas, blockInput));
    }

    private void OnHighscoresDownloaded (object sender, HighscoresDownloadedEventArgs e) {
		// RemoveEmptyEntries drops the empty piece after a trailing newline.
		var entries = e.highscores.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		string currentPlayer = PreferencesManager.GetString(PreferencesManager.KEY_PLAYER, null);

		loading.SetActive(false);
		for (int i = 0; i < entries.Length; i++) {
			var entity = entries[i].Split(new char[] { '|' });
			string player = WWW.UnEscapeURL(entity[0]);
			string score = entity[1];
			// Entry i fills row i, so the arrays need at least as many rows as entries returned.
			players[i].text = player;
			scores[i].text = score;

			if (currentPlayer == player) {
				ranks[i].color = Constants.COLOR_HIGHSCORE_MYSELF;
				players[i].color = Constants.COLOR_HIGHSCORE_MYSELF;
				scores[i].color = Constants.COLOR_HIGHSCORE_MYSELF;
			}
		}
	}
}
