/*
 * Plays one clip for each of four EventManager events, while the Sound preference is 1. Handlers
 * are attached in OnEnable and removed in OnDisable, so the manager hears events only while
 * enabled, and the AudioSource they play through is looked up on the same object in Awake.
 */
using System;
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioClip clickSound;
	public AudioClip starSound;
	public AudioClip jokerSound;
	public AudioClip gameOverSound;

	private AudioSource audioSource;

	void Awake () {
		audioSource = GetComponent<AudioSource>();
	}

	void OnEnable () {
		EventManager.buttonClickedEventHandler += OnButtonClicked;
		EventManager.starButtonClickedEventHandler += OnStarButtonClicked;
		EventManager.jokerButtonClickedEventHandler += OnJokerButtonClicked;
		EventManager.gameOverEventHandler += OnGameOver;
	}

	void OnDisable () {
		EventManager.buttonClickedEventHandler -= OnButtonClicked;
		EventManager.starButtonClickedEventHandler -= OnStarButtonClicked;
		EventManager.jokerButtonClickedEventHandler -= OnJokerButtonClicked;
		EventManager.gameOverEventHandler -= OnGameOver;
	}

	private void OnButtonClicked (object sender, EventArgs e) {
		Play(clickSound);
	}

	private void OnStarButtonClicked (object sender, EventArgs e) {
		Play(starSound);
	}

	private void OnJokerButtonClicked (object sender, EventArgs e) {
		Play(jokerSound);
	}

	private void OnGameOver (object sender, EventArgs e) {
		Play(gameOverSound);
	}

	private void Play (AudioClip clip) {
		// An unset Sound key counts as 1, so sound is on by default; any other stored value, such
		// as 0, mutes it.
		if (PreferencesManager.GetInt(PreferencesManager.KEY_SOUND, 1) == 1) {
			audioSource.PlayOneShot(clip);
		}
	}
}
