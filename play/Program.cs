// The start: does the Unity player's part. It steps the engine in real time, clicks the button that each
// input line names (or types the line into the open name field) and prints the screen whenever it changes.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public static class Program {

	/// <summary>
	/// Highscore.webUrl points at the same local port that is given to Dreamlo, which is made
	/// inside Engine.Run so an error while making it is only logged.
	/// </summary>
	public static void Main () {
		Scenes.Register();
		Highscore.webUrl = "http://127.0.0.1:8780/lb/";
		Engine.Run(() => new Dreamlo(8780, Highscore.privateCodes, Highscore.publicCodes));
		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		// ReadLine blocks, so input is read on its own task and handed to the loop through the
		// concurrent queue.
		Task input = Task.Run(() => {
			string line;
			while ((line = Console.ReadLine()) != null) {
				lines.Enqueue(line);
			}
		});
		SceneManager.LoadScene("Menu");
		Stopwatch clock = Stopwatch.StartNew();
		string shown = null;
		while (!input.IsCompleted || !lines.IsEmpty) {
			// Steps by the gap between wall clock and Time.time, so engine time keeps up with real
			// time: at 1.20 s elapsed and Time.time 1.15, the step is 0.05.
			Engine.Update((float)clock.Elapsed.TotalSeconds - Time.time);
			string line;
			if (lines.TryDequeue(out line)) {
				Type(line);
			}
			string screen = Screen();
			if (screen != shown) {
				Console.Write(shown = screen);
			}
			Thread.Sleep(33);
		}
	}

	/// <summary>
	/// A line naming an active button, in any letter case, clicks it; otherwise the whole line goes
	/// into the first active input field, if there is one.
	/// </summary>
	public static void Type (string line) {
		// A line that comes while Block Input is active, as during a fade, is logged and dropped,
		// not retried.
		if (GameObject.Find("Block Input") != null) {
			Debug.Log("(input is blocked)");
			return;
		}
		GameObject button = Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.GetComponent<Button>() != null && string.Equals(o.name, line, StringComparison.OrdinalIgnoreCase));
		InputField field = Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<InputField>()).FirstOrDefault(f => f != null);
		if (button != null) {
			// Selected first, so a handler shared by several buttons, like OnStar on all nine
			// stars, can tell which one was pressed.
			EventSystem.current.currentSelectedGameObject = button;
			Engine.Run(button.GetComponent<Button>().onClick);
		} else if (field != null) {
			field.text = line;
			Engine.Run(field.onEndEdit);
		} else {
			Debug.Log("(no button " + line + ")");
		}
	}

	/// <summary>
	/// Lists each active object that is a button, image or field or has non-empty text, in creation
	/// order, so a child label prints right after its button.
	/// </summary>
	static string Screen () {
		StringBuilder screen = new StringBuilder("\n--- " + Engine.scene + " ---\n");
		foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy)) {
			Text text = o.GetComponent<Text>();
			Image image = o.GetComponent<Image>();
			InputField field = o.GetComponent<InputField>();
			bool button = o.GetComponent<Button>() != null;
			if (button || image != null || field != null || (text != null && text.text.Length > 0)) {
				screen.Append(button ? "[" + o.name + "]" : o.name);
				screen.Append(text != null ? ": " + text.text + Colour(text.color, false) : "");
				screen.Append(field != null ? ": " + field.text + "_" : "");
				screen.AppendLine(image != null ? Colour(image.color, button) : "");
			}
		}
		return screen.ToString();
	}

	// Names the colours that carry meaning: on, off and own row green or red; a star lit or dim.
	static string Colour (Color32 colour, bool star) {
		if (colour.r == 0 && colour.g == 255) {
			return " (green)";
		}
		if (colour.r == 255 && colour.g == 0) {
			return " (red)";
		}
		return star ? (colour.a == 255 ? " (lit)" : " (dim)") : "";
	}
}
