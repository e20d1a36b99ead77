/*
 * Menu scene: on wake it shows the player name and each level's best, applies the stored sound and
 * music toggles to the shared Music audio source, and uploads scores saved offline when online. It
 * then redirects to the Player scene if no name is stored, or to a game scene if a difficulty
 * level is still stored. Level buttons store the chosen level before loading its game scene, and
 * the audio buttons flip stored 1/0 flags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour {

	public Text playerName;
    public Text easyScoreText;
    public Text mediumScoreText;
	public Text hardScoreText;
	public Text soundText;
	public Text musicText;
    public GameObject canvas;
    public GameObject blockInput;

	private AudioSource audioSource;

	void Awake () {
		playerName.text = PreferencesManager.GetString(PreferencesManager.KEY_PLAYER, "");
		easyScoreText.text = PreferencesManager.GetInt(PreferencesManager.KEY_DIFFICULTY_LEVEL_HIGHSCORE_EASY, 0).ToString();
        mediumScoreText.text = PreferencesManager.GetInt(PreferencesManager.KEY_DIFFICULTY_LEVEL_HIGHSCORE_MEDIUM, 0).ToString();
		hardScoreText.text = PreferencesManager.GetInt(PreferencesManager.KEY_DIFFICULTY_LEVEL_HIGHSCORE_HARD, 0).ToString();

		int sound = PreferencesManager.GetInt(PreferencesManager.KEY_SOUND, 1);
		soundText.color = sound == 1 ? Constants.COLOR_AUDIO_ON : Constants.COLOR_AUDIO_OFF;

		int music = PreferencesManager.GetInt(PreferencesManager.KEY_MUSIC, 1);
		// DontDestroy keeps the Music-tagged object across scenes, so this source persists.
		audioSource = GameObject.FindGameObjectWithTag("Music").GetComponent<AudioSource>();
		// Pausing first makes playback follow the stored flag; values other than 0 or 1 leave it
		// paused.
		audioSource.Pause();
		switch (music) {
			case 0 :
				musicText.color = Constants.COLOR_AUDIO_OFF;
				break;
			case 1 :
				musicText.color = Constants.COLOR_AUDIO_ON;
				audioSource.Play();
				break;
		}

		if (Application.internetReachability != NetworkReachability.NotReachable) {
			EventManager.OnUploadOfflineHighscores();
		}

		// With no stored name, the player goes to the Player scene first.
		if (PreferencesManager.GetString(PreferencesManager.KEY_PLAYER, "").Length == 0) {
			SceneManager.LoadScene("Player");
		}

		// -1 is the no-level default; a stored level is cleared only by GameController.OnMenu.
		switch (PreferencesManager.GetInt(PreferencesManager.KEY_DIFFICULTY_LEVEL, -1)) {
			case Constants.DIFFICULTY_LEVEL_EASY :
				SceneManager.LoadScene("GameEasy");
				break;
			case Constants.DIFFICULTY_LEVEL_MEDIUM :
				SceneManager.LoadScene("GameMedium");
				break;
			case Constants.DIFFICULTY_LEVEL_HARD :
				SceneManager.LoadScene("GameHard");
				break;
			default:
				break;
		}
	}

	public void OnEasy () {
		EventManager.OnButtonClicked();
		// Stored before loading, so the game scene and Highscore read this level.
		PreferencesManager.SetInt(PreferencesManager.KEY_DIFFICULTY_LEVEL, Constants.DIFFICULTY_LEVEL_EASY);
        StartCoroutine(SceneController.LoadScene("GameEasy", "Menu", canvas, blockInput));
    }

	public void OnMedium () {
		EventManager.OnButtonClicked();
		PreferencesManager.SetInt(PreferencesManager.KEY_DIFFICULTY_LEVEL, Constants.DIFFICULTY_LEVEL_MEDIUM);
        StartCoroutine(SceneController.LoadScene("GameMedium", "Menu", canvas, blockInput));
    }

	public void OnHard () {
		EventManager.OnButtonClicked();
		PreferencesManager.SetInt(PreferencesManager.KEY_DIFFICULTY_LEVEL, Constants.DIFFICULTY_LEVEL_HARD);
        StartCoroutine(SceneController.LoadScene("GameHard", "Menu", canvas, blockInput));
    }

	public void OnSound () {
		EventManager.OnButtonClicked();
		// Any stored value other than 1 counts as off and becomes 1.
		int value = PreferencesManager.GetInt(PreferencesManager.KEY_SOUND, 1) == 1 ? 0 : 1;
		soundText.color = value == 1 ? Constants.COLOR_AUDIO_ON : Constants.COLOR_AUDIO_OFF;
		PreferencesManager.SetInt(PreferencesManager.KEY_SOUND, value);
    }

	public void OnMusic () {
		EventManager.OnButtonClicked();
		int value = PreferencesManager.GetInt(PreferencesManager.KEY_MUSIC, 1) == 1 ? 0 : 1;
		// Uses the same pause-then-play order as Awake, and the flag is saved after the change.
		audioSource.Pause();
		switch (value) {
			case 0 :
				musicText.color = Constants.COLOR_AUDIO_OFF;
				break;
			case 1 :
				musicText.color = Constants.COLOR_AUDIO_ON;
				audioSource.Play();
				break;
		}
		PreferencesManager.SetInt(PreferencesManager.KEY_MUSIC, value);
	}
}
