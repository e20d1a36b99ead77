/*
 * Drives the game end to end through its scenes and checks what it shows, plays, stores and sends.
 * The constructor clears every engine object, points PlayerPrefs at a new temp file, sets the
 * network online and the UI culture to en-GB, and captures the console, where sounds appear as "♪
 * …" lines. Dispose puts the console, culture and prefs file back. Helpers open scenes, step
 * Engine.Update in 0.1 second ticks, poll with Until, find the lit star and start a local Dreamlo
 * server that Highscore.webUrl is pointed at. Parallel test runs are turned off for the assembly
 * because all of this is static state shared by the tests.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program as play/ does, on prefs of its own, and plays it through Program.Type and Engine.Update.
public class GameTests : IDisposable {
	/// <summary>
	/// One static client reused by Get to read the local leaderboard directly.
	/// </summary>
	static HttpClient http = new HttpClient();
	StringWriter output = new StringWriter();
	TextWriter console = Console.Out;
	CultureInfo culture = CultureInfo.CurrentUICulture;
	/// <summary>
	/// GetTempFileName creates an empty file, so each test starts with no saved name, scores or
	/// audio settings.
	/// </summary>
	string prefs = Path.GetTempFileName();

	static GameTests () {
		Scenes.Register();
	}

	public GameTests () {
		// Walks a copy of the list, so destroying objects cannot change the collection being
		// looped over.
		foreach (GameObject obj in Engine.objects.ToList()) {
			Object.Destroy(obj);
		}
		PlayerPrefs.path = prefs;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// A fixed culture keeps English labels such as "EASY" stable, whatever the machine's
		// language.
		CultureInfo.CurrentUICulture = new CultureInfo("en-GB");
		Console.SetOut(output);
	}

	public void Dispose () {
		Console.SetOut(console);
		CultureInfo.CurrentUICulture = culture;
		File.Delete(prefs);
	}

	/// <summary>
	/// The zero-length update lets the new scene's objects start before a test asserts on them.
	/// </summary>
	static void Open (string scene) {
		SceneManager.LoadScene(scene);
		Engine.Update(0);
	}

	static void Game (int level) {
		PreferencesManager.SetString(PreferencesManager.KEY_PLAYER, "Bob");
		PreferencesManager.SetInt(PreferencesManager.KEY_DIFFICULTY_LEVEL, level);
		Open("Menu");
	}

	/// <summary>
	/// Polls up to 300 ticks of 0.1 seconds, sleeping 5 ms each so server and upload threads can
	/// run, and fails through the final assert on timeout.
	/// </summary>
	static void Until (Func<bool> done) {
		for (int i = 0; i < 300 && !done(); i++) {
			Engine.Update(0.1f);
			Thread.Sleep(5);
		}
		Assert.True(done());
	}

	/// <summary>
	/// Adds 0.1 per step in float, so rounding can give one tick more than seconds/0.1.
	/// </summary>
	static void Wait (float seconds) {
		for (float time = 0; time < seconds; time += 0.1f) {
			Engine.Update(0.1f);
		}
	}

	static Text Text (string name) {
		return GameObject.Find(name).GetComponent<Text>();
	}

	/// <summary>
	/// Gives null while no star has the selected colour.
	/// </summary>
	static GameObject LitStar () {
		return Engine.objects.FirstOrDefault(o => o.name.StartsWith("Star ") && o.GetComponent<Image>().color.Equals(Constants.COLOR_STAR_SELECTED));
	}

	static void TapLitStar () {
		Until(() => LitStar() != null);
		Program.Type(LitStar().name);
	}

	static void TapWrongStar () {
		Until(() => LitStar() != null);
		// Picks the first star object that is not the lit one.
		Program.Type(Engine.objects.First(o => o.name.StartsWith("Star ") && o != LitStar()).name);
	}

	/// <summary>
	/// The server is never stopped, so each test that serves uses a port of its own (8781, 8782,
	/// 8783).
	/// </summary>
	static string Serve (int port) {
		new Dreamlo(port, Highscore.privateCodes, Highscore.publicCodes);
		// Dreamlo reads the code, verb and arguments from the end of the path, so the "lb" segment
		// is ignored.
		return Highscore.webUrl = string.Format("http://127.0.0.1:{0}/lb/", port);
	}

	static string Get (string path) {
		return http.GetStringAsync(Highscore.webUrl + path).Result;
	}

	static string Board (int level) {
		// Levels count from 1, so level 1 reads publicCodes[0]; "pipe/10" asks for the top ten.
		return Get(Highscore.publicCodes[level - 1] + "/pipe/10");
	}

	[Fact]
	public void FirstStartAsksForTheNameUntilOneIsGiven () {
		Open("Menu");
		Assert.Equal("Player", Engine.scene);
		// An empty name neither starts the scene change nor shows Block Input.
		Program.Type("");
		Assert.Null(GameObject.Find("Block Input"));
		Assert.Equal("Player", Engine.scene);
		Program.Type("Bob Smith");
		Until(() => Engine.scene == "Menu");
		Assert.Equal("Bob Smith", Text("Player Name").text);
	}

	[Fact]
	public void MenuShowsTheNameAndBestScoresInTheSystemLanguage () {
		PreferencesManager.SetString(PreferencesManager.KEY_PLAYER, "Bob");
		PreferencesManager.SetInt(PreferencesManager.KEY_DIFFICULTY_LEVEL_HIGHSCORE_HARD, 12);
		Open("Menu");
		Assert.Equal("Bob", Text("Player Name").text);
		Assert.Equal("0", Text("Easy Best").text);
		Assert.Equal("12", Text("Hard Best").text);
		Assert.Equal("EASY", Text("Easy Label").text);
		CultureInfo.CurrentUICulture = new CultureInfo("nb-NO");
		Open("Menu");
		Assert.Equal("ENKELT", Text("Easy Label").text);
		Assert.Equal("LYD", Text("Sound Label").text);
	}

	[Fact]
	public void SoundSwitchFlipsAndSoundsPlayOnlyWhileItIsOn () {
		PreferencesManager.SetString(PreferencesManager.KEY_PLAYER, "Bob");
		Open("Menu");
		Program.Type("Sound");
		Assert.Contains("♪ click", output.ToString());
		Assert.Equal(Constants.COLOR_AUDIO_OFF, Text("Sound Label").color);
		// Clearing the capture makes the next check see only what the Music tap plays.
		output.GetStringBuilder().Clear();
		Program.Type("Music");
		Assert.DoesNotContain("♪ click", output.ToString());
		// Reopening the menu must keep the sound setting off, so the switches read saved state.
		Open("Menu");
		Assert.Equal(Constants.COLOR_AUDIO_OFF, Text("Sound Label").color);
		Program.Type("Sound");
		Program.Type("Music");
		Assert.Contains("♪ click", output.ToString());
		Assert.Equal(Constants.COLOR_AUDIO_ON, Text("Sound Label").color);
	}

	[Fact]
	public void MusicSwitchPausesAndPlaysTheOneMusicObject () {
		PreferencesManager.SetString(PreferencesManager.KEY_PLAYER, "Bob");
		Open("Menu");
		AudioSource music = GameObject.FindGameObjectWithTag("Music").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Program.Type("Music");
		Assert.False(music.isPlaying);
		Assert.Equal(Constants.COLOR_AUDIO_OFF, Text("Music Label").color);
		Open("Menu");
		// Reopening must not add a second music object, and the one left keeps its paused state.
		Assert.Single(GameObject.FindGameObjectsWithTag("Music"));
		Assert.False(music.isPlaying);
		Program.Type("Music");
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void LevelOpensAfterTheFadeIsResumedAndMenuForgetsIt () {
		PreferencesManager.SetString(PreferencesManager.KEY_PLAYER, "Bob");
		Open("Menu");
		Program.Type("Medium");
		Assert.NotNull(GameObject.Find("Block Input"));
		// A tap while Block Input is up does not replace the pending Medium load.
		Program.Type("Easy");
		Until(() => Engine.scene == "GameMedium");
		Open("Menu");
		// Opening the menu right after a level leads straight back into that level.
		Assert.Equal("GameMedium", Engine.scene);
		Program.Type("Menu");
		Until(() => Engine.scene == "Menu");
		Open("Menu");
		Assert.Equal("Menu", Engine.scene);
	}

	[Fact]
	public void TappingTheLitStarScoresAndAWrongStarEndsTheGame () {
		Game(Constants.DIFFICULTY_LEVEL_EASY);
		Program.Type("Start");
		TapLitStar();
		TapLitStar();
		Assert.Equal("2", Text("Score").text);
		Assert.Null(GameObject.Find("Game Over"));
		TapWrongStar();
		Assert.NotNull(GameObject.Find("Game Over"));
		Assert.Contains("♪ star", output.ToString());
		Assert.Contains("♪ game over", output.ToString());
	}

	[Fact]
	public void TimersAndJokers () {
		// A plain star whose time runs out ends the game.
		Game(Constants.DIFFICULTY_LEVEL_EASY);
		Program.Type("Start");
		Until(() => LitStar() != null);
		// Just over three seconds without a tap lets the easy star's time run out.
		Wait(3.1f);
		Assert.NotNull(GameObject.Find("Game Over"));

		// On Medium a joker whose time runs out scores; a tapped joker ends the game.
		Game(Constants.DIFFICULTY_LEVEL_MEDIUM);
		Program.Type("Start");
		for (int turn = 0; turn < 2; turn++) {
			// Taps lit stars until a joker appears, for at most 500 stars.
			for (int i = 0; i < 500; i++) {
				Until(() => LitStar() != null);
				if (GameObject.Find("Joker") != null) {
					break;
				}
				Program.Type(LitStar().name);
			}
			int score = int.Parse(Text("Score").text);
			if (turn == 0) {
				// Letting the joker run out adds exactly one point and keeps the game going.
				Wait(2.6f);
				Assert.Equal(score + 1, int.Parse(Text("Score").text));
				Assert.Null(GameObject.Find("Game Over"));
			} else {
				// The joker is a child of a star, so the tap goes to its parent star's name.
				Program.Type(GameObject.Find("Joker").transform.parent.gameObject.name);
				Assert.NotNull(GameObject.Find("Game Over"));
				Assert.Contains("♪ joker", output.ToString());
			}
		}
	}

	[Fact]
	public void GameOverShowsThenTheButtonsAndSendsANewBestOnlineButNotDuringPlay () {
		Serve(8781);
		PreferencesManager.SetInt(PreferencesManager.KEY_DIFFICULTY_LEVEL_HIGHSCORE_EASY, 1);
		Game(Constants.DIFFICULTY_LEVEL_EASY);
		Program.Type("Start");
		TapLitStar();
		TapLitStar();
		// Sleep and ticks give any upload time to arrive; the empty board then shows nothing is
		// sent while playing.
		Thread.Sleep(300);
		Wait(0.2f);
		Assert.Equal("", Board(Constants.DIFFICULTY_LEVEL_EASY));
		TapWrongStar();
		Assert.NotNull(GameObject.Find("Game Over"));
		Assert.Null(GameObject.Find("Buttons"));
		// After just over three seconds the game-over panel gives way to the buttons.
		Wait(3.1f);
		Assert.Null(GameObject.Find("Game Over"));
		Assert.NotNull(GameObject.Find("Buttons"));
		Assert.Equal("2", Text("Best").text);
		// The score of 2 beats the stored best of 1, so it is saved and then shows up online.
		Assert.Equal(2, PreferencesManager.GetInt(PreferencesManager.KEY_DIFFICULTY_LEVEL_HIGHSCORE_EASY, 0));
		Until(() => Board(Constants.DIFFICULTY_LEVEL_EASY) == "Bob|2\n");
	}

	[Fact]
	public void AnAdvertEveryFifthGameOver () {
		Game(Constants.DIFFICULTY_LEVEL_EASY);
		int shown = Advertisement.shown;
		for (int i = 0; i < 5; i++) {
			Program.Type("Start");
			// With no taps each game ends by timeout within four seconds; the next Start is
			// awaited before looping.
			Wait(4);
			Until(() => GameObject.Find("Start") != null);
		}
		// Five game overs give one advert.
		Assert.Equal(shown + 1, Advertisement.shown);
	}

	[Fact]
	public void TopTenListsTheLevelsBoardAndOfflineSaysSo () {
		Serve(8782);
		foreach (string entry in new[] { "1/add/Alice/50", "1/add/Bob/7", "1/add/Carol/9", "0/add/Dave/99" }) {
			// The leading digit indexes privateCodes, so Dave's 99 lands on a board the Medium
			// list must not show.
			Get(Highscore.privateCodes[entry[0] - '0'] + entry.Substring(1));
		}
		Game(Constants.DIFFICULTY_LEVEL_MEDIUM);
		Program.Type("Highscore");
		Until(() => Engine.scene == "Highscore" && GameObject.Find("Loading") == null);
		// Sorted by score: Alice 50, Carol 9, Bob 7; the fourth row stays empty with three
		// entries.
		Assert.Equal(new[] { "Alice", "Carol", "Bob", "" }, Enumerable.Range(1, 4).Select(i => Text("Player " + i).text));
		Assert.Equal("7", Text("Score 3").text);
		// Bob is the player, so only his row, third, gets the own-entry colour.
		Assert.Equal(Constants.COLOR_HIGHSCORE_MYSELF, Text("Rank 3").color);
		Assert.NotEqual(Constants.COLOR_HIGHSCORE_MYSELF, Text("Player 1").color);
		Program.Type("Back");
		Until(() => Engine.scene == "GameMedium");

		// Offline, Highscore opens a modal instead of leaving the level.
		Application.internetReachability = NetworkReachability.NotReachable;
		Program.Type("Highscore");
		Assert.Equal(LanguageManager.GetNoNetworkText(), Text("Modal Text").text);
		Program.Type("Ok");
		Assert.Null(GameObject.Find("Modal"));
		Assert.Equal("GameMedium", Engine.scene);
	}

	[Fact]
	public void BestKeptOfflineIsSentWhenTheMenuOpensOnline () {
		Serve(8783);
		Application.internetReachability = NetworkReachability.NotReachable;
		Game(Constants.DIFFICULTY_LEVEL_EASY);
		Program.Type("Start");
		TapLitStar();
		TapWrongStar();
		// The offline best of 1 waits under the pending key; -1 as default means nothing pending.
		Assert.Equal(1, PreferencesManager.GetInt(PreferencesManager.KEY_DIFFICULTY_LEVEL_NEW_HIGHSCORE_EASY, -1));
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Open("Menu");
		// Opening the menu online sends the pending score and removes the key.
		Until(() => PreferencesManager.GetInt(PreferencesManager.KEY_DIFFICULTY_LEVEL_NEW_HIGHSCORE_EASY, -1) == -1);
		Assert.Equal("Bob|1\n", Board(Constants.DIFFICULTY_LEVEL_EASY));
	}
}
