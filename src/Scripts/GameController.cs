/*
 * Runs rounds of the star game: a random star lights up and a timer of speed seconds starts.
 * Tapping the lit star scores and lights another, and tapping a wrong star ends the game. On
 * non-easy levels a lit star may show a joker child that must be left alone: tapping it ends the
 * game, while letting the timer run out scores. Game over saves the score and best under keys set
 * on the component, then either raises a new-highscore event or stores the score for a later
 * upload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour {

	/// <summary>
	/// Must equal the number of objects named "Star 1" to "Star N", since it bounds the random
	/// index.
	/// </summary>
	public int numStars;
	public float speed;
	public string prefsScoreKey;
	public string prefsHighscoreKey;
	/// <summary>
	/// Written only when a new highscore is made while offline.
	/// </summary>
	public string prefsNewHighscoreKey;
	public string SceneName;
	public Text scoreText;
	public Text highscoreText;
	public GameObject canvas;
	public GameObject buttonsMenu;
	public GameObject gameOver;
	public GameObject gameOverText;
	public GameObject blockInput;

	private int score;
	private int highscore;
	private int level;
	private List<GameObject> stars = new List<GameObject>();
	private GameObject currentStar;
	private GameObject selectedStar;
	/// <summary>
	/// Must match the TimerElapsed method name, since Invoke calls the method by string.
	/// </summary>
	private const string TIMER_ELAPSED = "TimerElapsed";

	void Awake () {
		score = 0;
		scoreText.text = score.ToString();
		highscore = PreferencesManager.GetInt(prefsHighscoreKey, 0);
		level = PreferencesManager.GetInt(PreferencesManager.KEY_DIFFICULTY_LEVEL, Constants.DIFFICULTY_LEVEL_EASY);
		highscoreText.text = highscore.ToString();

		// Find all game objects with name "Star {0}"
		for (int i = 1; i <= numStars; i++) {
			// GameObject.Find only returns active objects, so every star must be active when Awake
			// runs.
			stars.Add(GameObject.Find(string.Format("Star {0}", i)));
		}
    }

    private void StartGame () {
        score = 0;
        scoreText.text = score.ToString();
        StartCoroutine(StartGameWithDelay());
    }

    private IEnumerator StartGameWithDelay() {
        yield return new WaitForSeconds(0.2f);
        buttonsMenu.SetActive(false);
		ActivateStar();
	}

	private void ActivateStar () {
		// Deactivate current star
		DeactivateStar();
		// Select new star and activate it
		currentStar = stars[UnityEngine.Random.Range(0, numStars)];
		currentStar.GetComponent<Image>().color = Constants.COLOR_STAR_SELECTED;

		// Sometime activate joker object for new current star
		if (level != Constants.DIFFICULTY_LEVEL_EASY && UnityEngine.Random.Range(1, 100) <= 10) {
			currentStar.transform.GetChild(0).gameObject.SetActive(true);
		}

		// Invoke new timer for new current game object
		CancelInvoke(TIMER_ELAPSED);
		Invoke(TIMER_ELAPSED, speed);
	}

	private void DeactivateStar () {
		if (currentStar == null) {
			return;
		}
		// Deactivate joker object in case it's active
		currentStar.transform.GetChild(0).gameObject.SetActive(false);
		// Deactivate game object
		currentStar.GetComponent<Image>().color = Constants.COLOR_STAR_NORMAL;
	}

	private void TimerElapsed () {
		// Timer ran out: without a joker the star was missed; with one, ignoring it was correct
		// and scores.
		if (!currentStar.transform.GetChild(0).gameObject.activeSelf) {
			GameOver();
		} else {
			EventManager.OnStarButtonClicked();
			score++;
			scoreText.text = score.ToString();

			// Fires once per game, when the score first passes a nonzero stored best: with a best
			// of 7 it fires at 8 only.
			if (highscore != 0 && score - highscore == 1) {
				EventManager.OnNewHighscore(score, true);
				iTween.ShakePosition(highscoreText.gameObject, new Vector3(2, 2, 2), 2);
			}

            // Activate new star
            ActivateStar();
		}
	}

    private void GameOver () {
        // Stops any pending timer from firing after the game ends.
        CancelInvoke(TIMER_ELAPSED);
        EventManager.OnGameOver();

        if (currentStar.transform.GetChild(0).gameObject.activeSelf) {
            EventManager.OnJokerButtonClicked();
        }

        PreferencesManager.SetInt(prefsScoreKey, score);

        if (score > highscore) {
            highscore = score;
            PreferencesManager.SetInt(prefsHighscoreKey, highscore);
            highscoreText.text = highscore.ToString();

            // When online, the event triggers the upload; when offline, the score is stored for
            // the menu to upload later.
            if (Application.internetReachability != NetworkReachability.NotReachable) {
                EventManager.OnNewHighscore(score, false);
            } else {
                PreferencesManager.SetInt(prefsNewHighscoreKey, highscore);
            }
        }

        DeactivateStar();
        StartCoroutine(GameOverWithDelay());
    }

    private IEnumerator GameOverWithDelay() {
        gameOver.SetActive(true);
        iTween.ShakePosition(gameOverText, new Vector3(2, 2, 2), 2);
        yield return new WaitForSeconds(3.0f);
        gameOver.SetActive(false);
        buttonsMenu.SetActive(true);
    }

    public void OnStar () {
		// Kill the timer for current star
		CancelInvoke(TIMER_ELAPSED);

		// Get selected star
		selectedStar = EventSystem.current.currentSelectedGameObject;

		// The clicked button is the selected object, so a wrong star or a joker star ends the
		// game.
		if (selectedStar != currentStar || currentStar.transform.GetChild(0).gameObject.activeSelf) {
			GameOver();
		} else {
			EventManager.OnStarButtonClicked();
			score++;
			scoreText.text = score.ToString();

			if (highscore != 0 && score - highscore == 1) {
				EventManager.OnNewHighscore(score, true);
                iTween.ShakePosition(highscoreText.gameObject, new Vector3(2, 2, 2), 2);
            }

			// Activate new star
			StartCoroutine(ActivateStarWithDelay());
		}
	}

	IEnumerator ActivateStarWithDelay() {
		// Briefly tints the hit star green before the next star lights.
		currentStar.GetComponent<Image>().color = Constants.COLOR_AUDIO_ON;
		yield return new WaitForSeconds(0.05f);
		ActivateStar();
	}

	public void OnHighscore () {
		EventManager.OnButtonClicked();

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			EventManager.OnOffline();
		} else {
            StartCoroutine(SceneController.LoadScene(SceneName, "Highscore", canvas, blockInput));
		}
	}

	public void OnMenu () {
		EventManager.OnButtonClicked();
		// Deleting the level stops MenuController.Awake from jumping straight back into a game
		// scene.
		PreferencesManager.DeleteKey(PreferencesManager.KEY_DIFFICULTY_LEVEL);
		StartCoroutine(SceneController.LoadScene("", "Menu", canvas, blockInput));
	}

	public void OnStart () {
		EventManager.OnButtonClicked();
		StartGame();
	}
}
