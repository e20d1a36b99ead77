// The scenes that the Unity editor would hold, built in code with the public fields set as the editor sets them.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

	/// <summary>
	/// Maps each scene name to a builder that Engine.Load calls; the three game scenes share
	/// GameScene and differ only in name, speed and their two highscore keys.
	/// </summary>
	public static void Register () {
		Engine.scenes["Menu"] = MenuScene;
		Engine.scenes["Player"] = PlayerScene;
		Engine.scenes["GameEasy"] = () => GameScene("GameEasy", 3.0f, PreferencesManager.KEY_DIFFICULTY_LEVEL_HIGHSCORE_EASY, PreferencesManager.KEY_DIFFICULTY_LEVEL_NEW_HIGHSCORE_EASY);
		Engine.scenes["GameMedium"] = () => GameScene("GameMedium", 2.5f, PreferencesManager.KEY_DIFFICULTY_LEVEL_HIGHSCORE_MEDIUM, PreferencesManager.KEY_DIFFICULTY_LEVEL_NEW_HIGHSCORE_MEDIUM);
		Engine.scenes["GameHard"] = () => GameScene("GameHard", 2.0f, PreferencesManager.KEY_DIFFICULTY_LEVEL_HIGHSCORE_HARD, PreferencesManager.KEY_DIFFICULTY_LEVEL_NEW_HIGHSCORE_HARD);
		Engine.scenes["Highscore"] = HighscoreScene;
	}

	/// <summary>
	/// Parented under the given object, so it drops out of the printed screen whenever that object
	/// is inactive; an empty text keeps it off the screen until it is filled.
	/// </summary>
	static Text Label (string name, GameObject parent, string text = "") {
		Text label = new GameObject(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Assigns onClick rather than adding to it, so the button has exactly this one handler.
	/// </summary>
	static GameObject Button (string name, GameObject parent, Action click) {
		GameObject button = new GameObject(name, parent);
		button.AddComponent<Button>().onClick = click;
		return button;
	}

	/// <summary>
	/// The CanvasGroup is what SceneController.LoadScene fades before each scene change; without it
	/// that lookup gives null.
	/// </summary>
	static GameObject Canvas () {
		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<CanvasGroup>();
		return canvas;
	}

	/// <summary>
	/// Starts inactive; SceneController.LoadScene turns it on, and while it is active Program.Type
	/// refuses every line. Its Image makes it show on the screen while it is active.
	/// </summary>
	static GameObject BlockInput (GameObject canvas) {
		GameObject block = new GameObject("Block Input", canvas);
		block.AddComponent<Image>();
		block.SetActive(false);
		return block;
	}

	static AudioClip Clip (string name) {
		return new AudioClip { name = name };
	}

	/// <summary>
	/// Awake and OnEnable are sent only after the whole builder returns, so every field set here is
	/// in place when they run.
	/// </summary>
	static void MenuScene () {
		GameObject music = new GameObject("Music") { tag = "Music" };
		music.AddComponent<AudioSource>().clip = Clip("music");
		music.AddComponent<DontDestroy>();
		music.AddComponent<Highscore>();
		music.AddComponent<AdManager>();
		// Sounds is a child of Music, so it survives a scene load whenever Music does, because the
		// engine keeps the children of kept objects.
		GameObject sounds = new GameObject("Sounds", music);
		sounds.AddComponent<AudioSource>();
		SoundManager sound = sounds.AddComponent<SoundManager>();
		sound.clickSound = Clip("click");
		sound.starSound = Clip("star");
		sound.jokerSound = Clip("joker");
		sound.gameOverSound = Clip("game over");

		GameObject canvas = Canvas();
		MenuController menu = canvas.AddComponent<MenuController>();
		LanguageManager language = canvas.AddComponent<LanguageManager>();
		menu.canvas = canvas;
		menu.playerName = Label("Player Name", canvas);
		GameObject easy = Button("Easy", canvas, menu.OnEasy);
		language.easyText = Label("Easy Label", easy);
		menu.easyScoreText = Label("Easy Best", easy);
		GameObject medium = Button("Medium", canvas, menu.OnMedium);
		language.mediumText = Label("Medium Label", medium);
		menu.mediumScoreText = Label("Medium Best", medium);
		GameObject hard = Button("Hard", canvas, menu.OnHard);
		language.hardText = Label("Hard Label", hard);
		menu.hardScoreText = Label("Hard Best", hard);
		// The Sound and Music labels are the same Text objects in both MenuController and
		// LanguageManager.
		menu.soundText = language.soundText = Label("Sound Label", Button("Sound", canvas, menu.OnSound));
		menu.musicText = language.musicText = Label("Music Label", Button("Music", canvas, menu.OnMusic));
		menu.blockInput = BlockInput(canvas);
	}

	static void PlayerScene () {
		GameObject canvas = Canvas();
		PlayerController player = canvas.AddComponent<PlayerController>();
		LanguageManager language = canvas.AddComponent<LanguageManager>();
		language.playerText = Label("Player Label", canvas);
		GameObject field = new GameObject("Name", canvas);
		player.playerName = field.AddComponent<InputField>();
		// Ending the edit runs OnEndEdit; Program.Type sets the text and calls this when no button
		// name matches, since the field has no button.
		player.playerName.onEndEdit = player.OnEndEdit;
		language.playerPlaceholder = Label("Placeholder", field);
		player.canvas = canvas;
		player.blockInput = BlockInput(canvas);
	}

	static void GameScene (string sceneName, float speed, string highscoreKey, string newHighscoreKey) {
		GameObject canvas = Canvas();
		GameController game = canvas.AddComponent<GameController>();
		LanguageManager language = canvas.AddComponent<LanguageManager>();
		ModalController modal = canvas.AddComponent<ModalController>();
		game.SceneName = sceneName;
		game.speed = speed;
		game.numStars = 9;
		// The score key is built from the scene name, for example GameEasyScore, while the
		// highscore keys come from PreferencesManager.
		game.prefsScoreKey = sceneName + "Score";
		game.prefsHighscoreKey = highscoreKey;
		game.prefsNewHighscoreKey = newHighscoreKey;
		game.canvas = canvas;
		// One star per number up to numStars, named Star 1 to Star 9, all calling OnStar; each has
		// a Joker image child that stays hidden until activated.
		for (int i = 1; i <= game.numStars; i++) {
			GameObject star = Button("Star " + i, canvas, game.OnStar);
			star.AddComponent<Image>().color = Constants.COLOR_STAR_NORMAL;
			GameObject joker = new GameObject("Joker", star);
			joker.AddComponent<Image>();
			joker.SetActive(false);
		}
		language.scoreText = Label("Score Label", canvas);
		game.scoreText = Label("Score", canvas);
		language.bestText = Label("Best Label", canvas);
		game.highscoreText = Label("Best", canvas);
		// Start, Menu and Highscore sit under one object, so hiding buttonsMenu hides all three.
		game.buttonsMenu = new GameObject("Buttons", canvas);
		language.startText = Label("Start Label", Button("Start", game.buttonsMenu, game.OnStart));
		language.menuText = Label("Menu Label", Button("Menu", game.buttonsMenu, game.OnMenu));
		language.highscoreText = Label("Highscore Label", Button("Highscore", game.buttonsMenu, game.OnHighscore));
		game.gameOver = new GameObject("Game Over", canvas);
		// gameOverText holds the label's GameObject, not the Text; the label and its parent start
		// hidden.
		game.gameOverText = Label("Game Over Text", game.gameOver, "GAME OVER").gameObject;
		game.gameOver.SetActive(false);
		modal.modal = new GameObject("Modal", canvas);
		modal.modalText = Label("Modal Text", modal.modal);
		Button("Ok", modal.modal, modal.OnOk);
		modal.modal.SetActive(false);
		game.blockInput = BlockInput(canvas);
	}

	static void HighscoreScene () {
		GameObject canvas = Canvas();
		HighscoreController top = canvas.AddComponent<HighscoreController>();
		canvas.AddComponent<LanguageManager>().highscoreText = Label("Title", canvas);
		top.loading = Label("Loading", canvas, "...").gameObject;
		// Three parallel arrays of ten rows: index 0 is rank 1, with rank text "1.", and so on up
		// to index 9 with "10.".
		top.ranks = new Text[10];
		top.players = new Text[10];
		top.scores = new Text[10];
		for (int i = 0; i < 10; i++) {
			top.ranks[i] = Label("Rank " + (i + 1), canvas, (i + 1) + ".");
			top.players[i] = Label("Player " + (i + 1), canvas);
			top.scores[i] = Label("Score " + (i + 1), canvas);
		}
		Button("Back", canvas, top.OnBack);
		top.canvas = canvas;
		top.blockInput = BlockInput(canvas);
	}
}
