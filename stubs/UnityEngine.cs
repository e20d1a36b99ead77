// Stand-in for the Unity engine (UnityEngine): a plain object model with scenes, time, invokes and
// coroutines, stepped by Engine.Update. It draws nothing and has no sound device; only what is called is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>
		/// Removes the object at once and sends OnDisable right away, whereas Unity's Destroy waits
		/// until the end of the current frame.
		/// </summary>
		public static void Destroy (GameObject obj) {
			Engine.Remove(obj);
		}

		public static void DontDestroyOnLoad (GameObject obj) {
			obj.kept = true;
		}
	}

	public class GameObject : Object {
		public string tag;
		public bool activeSelf = true;
		public bool kept;
		public bool destroyed;
		public Transform transform;
		public List<Component> components = new List<Component>();

		public GameObject (string name, GameObject parent = null) {
			this.name = name;
			transform = AddComponent<Transform>();
			if (parent != null) {
				transform.parent = parent.transform;
				parent.transform.children.Add(transform);
			}
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only sets the flag; Unity's SetActive also sends OnEnable or OnDisable to the object's
		/// behaviours.
		/// </summary>
		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		/// <summary>
		/// Includes inactive objects, while Unity returns only active ones.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.objects.Where(o => o.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component {
		public Transform parent;
		public List<Transform> children = new List<Transform>();

		public Transform GetChild (int index) {
			return children[index];
		}
	}

	public class MonoBehaviour : Component {

		public static void print (object message) {
			Debug.Log(message);
		}

		public void StartCoroutine (IEnumerator routine) {
			Engine.StartCoroutine(this, routine);
		}

		public void Invoke (string method, float time) {
			Engine.invokes.Add(new Engine.Call { owner = this, method = method, time = Time.time + time });
		}

		public void CancelInvoke (string method) {
			Engine.invokes.RemoveAll(i => i.owner == this && i.method == method);
		}
	}

	// The player loop: play/ registers the scenes' builders and calls Update every step.
	public static class Engine {
		public class Call {
			public MonoBehaviour owner;
			public string method;
			public float time;
		}

		class Routine {
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public int frame;
		}

		public static List<GameObject> objects = new List<GameObject>();
		public static List<Call> invokes = new List<Call>();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string scene;
		public static string pending;
		static List<Routine> routines = new List<Routine>();
		static int frame;

		/// <summary>
		/// The only messages sent are Awake, OnEnable, OnDisable and invoked methods; unlike Unity,
		/// no Start or Update is ever called.
		/// </summary>
		public static void Update (float seconds) {
			frame++;
			Time.time += seconds;
			foreach (Call call in invokes.Where(i => i.time <= Time.time).ToList()) {
				if (invokes.Remove(call)) {
					Run(() => Send(call.owner, call.method));
				}
			}
			foreach (Routine routine in routines.ToList()) {
				WaitForSeconds delay = routine.wait as WaitForSeconds;
				WWW www = routine.wait as WWW;
				bool ready = delay != null ? Time.time >= delay.time : www == null || www.isDone;
				if (ready && routine.frame < frame && routines.Contains(routine)) {
					Resume(routine);
				}
			}
			while (pending != null) {
				Load();
			}
		}

		public static bool Run (Action action) {
			try {
				action();
				return true;
			} catch (Exception e) {
				Debug.Log(e.InnerException ?? e);
				return false;
			}
		}

		public static void StartCoroutine (MonoBehaviour owner, IEnumerator enumerator) {
			Routine routine = new Routine { owner = owner };
			routine.stack.Push(enumerator);
			routines.Add(routine);
			Resume(routine);
		}

		static void Resume (Routine routine) {
			routine.frame = frame;
			bool ran = Run(() => {
				while (routine.stack.Count > 0 && !routine.stack.Peek().MoveNext()) {
					routine.stack.Pop();
				}
				if (routine.stack.Count > 0) {
					routine.wait = routine.stack.Peek().Current;
					if (routine.wait is IEnumerator) {
						routine.stack.Push((IEnumerator)routine.wait);
						Resume(routine);
					}
				}
			});
			if (!ran || routine.stack.Count == 0) {
				routines.Remove(routine);
			}
		}

		static void Send (MonoBehaviour behaviour, string method) {
			MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info != null) {
				info.Invoke(behaviour, null);
			}
		}

		static bool Kept (GameObject obj) {
			return obj.kept || (obj.transform.parent != null && Kept(obj.transform.parent.gameObject));
		}

		static void Load () {
			scene = pending;
			pending = null;
			foreach (GameObject obj in objects.Where(o => !Kept(o)).ToList()) {
				Remove(obj);
			}
			int first = objects.Count;
			scenes[scene]();
			foreach (GameObject obj in objects.Skip(first).ToList()) {
				foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>()) {
					foreach (string message in new[] { "Awake", "OnEnable" }) {
						if (!obj.destroyed) {
							Run(() => Send(behaviour, message));
						}
					}
				}
			}
		}

		public static void Remove (GameObject obj) {
			if (obj.destroyed) {
				return;
			}
			obj.destroyed = true;
			objects.Remove(obj);
			foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>()) {
				Run(() => Send(behaviour, "OnDisable"));
			}
			routines.RemoveAll(r => r.owner.gameObject == obj);
			invokes.RemoveAll(i => i.owner.gameObject == obj);
			foreach (Transform child in obj.transform.children) {
				Remove(child.gameObject);
			}
		}
	}

	public static class Time {
		public static float time;
	}

	public class WaitForSeconds {
		public float time;

		public WaitForSeconds (float seconds) {
			time = Time.time + seconds;
		}
	}

	public class WaitForEndOfFrame {
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine(message);
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range (int min, int max) {
			return random.Next(min, max);
		}
	}

	public enum SystemLanguage { English, Norwegian }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application {
		/// <summary>
		/// Checked once at start, while Unity reports reachability each time it is read.
		/// </summary>
		public static NetworkReachability internetReachability = NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

		public static SystemLanguage systemLanguage {
			// Any UI language but Norwegian is reported as English, unlike Unity, which names many
			// languages.
			get { return new[] { "nb", "nn", "no" }.Contains(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) ? SystemLanguage.Norwegian : SystemLanguage.English; }
		}
	}

	// Unity keeps these per user between runs; here a small file of key and value lines.
	public static class PlayerPrefs {
		static string file;
		static Dictionary<string, string> values;

		static PlayerPrefs () {
			path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TapTheStar", "prefs.txt");
		}

		public static string path {
			set {
				file = value;
				values = new Dictionary<string, string>();
				if (File.Exists(file)) {
					foreach (string line in File.ReadAllLines(file)) {
						string[] pair = line.Split('\t', 2);
						values[pair[0]] = pair[1];
					}
				}
			}
		}

		public static int GetInt (string key, int defaultValue) {
			string value;
			return values.TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
		}

		public static string GetString (string key, string defaultValue) {
			string value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value) {
			SetString(key, value.ToString());
		}

		/// <summary>
		/// Writes the file on every change, while Unity keeps changes in memory until Save or quit.
		/// </summary>
		public static void SetString (string key, string value) {
			values[key] = value;
			Save();
		}

		public static void DeleteKey (string key) {
			values.Remove(key);
			Save();
		}

		static void Save () {
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllLines(file, values.Select(pair => pair.Key + "\t" + pair.Value));
		}
	}

	// A real HTTP GET of the URL; a coroutine that yields it resumes once it is done.
	public class WWW {
		static HttpClient client = new HttpClient();
		public string text;
		public string error;
		Task task;

		public WWW (string url) {
			task = Get(url);
		}

		async Task Get (string url) {
			try {
				HttpResponseMessage response = await client.GetAsync(url);
				text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode) {
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.Message;
			}
		}

		public bool isDone {
			get { return task.IsCompleted; }
		}

		public static string EscapeURL (string s) {
			return WebUtility.UrlEncode(s);
		}

		public static string UnEscapeURL (string s) {
			return WebUtility.UrlDecode(s);
		}
	}

	public struct Color32 {
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32 (byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Vector3 {
		/// <summary>
		/// Keeps no coordinates, unlike Unity's Vector3 with its x, y and z.
		/// </summary>
		public Vector3 (float x, float y, float z) {
		}
	}

	public class CanvasGroup : Component {
		public float alpha = 1;
	}

	public class AudioClip : Object {
	}

	// No sound device here: it logs what it plays.
	public class AudioSource : Component {
		public AudioClip clip;
		public bool isPlaying;

		public void Play () {
			isPlaying = true;
			Debug.Log("♪ " + clip.name + " plays");
		}

		public void Pause () {
			isPlaying = false;
			Debug.Log("♪ " + clip.name + " paused");
		}

		public void PlayOneShot (AudioClip sound) {
			Debug.Log("♪ " + sound.name);
		}
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		// Takes effect at the end of the current step; the last call wins.
		public static void LoadScene (string sceneName) {
			Engine.pending = sceneName;
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text = "";
		public Color32 color = new Color32(255, 255, 255, 255);
	}

	public class Image : Component {
		public Color32 color = new Color32(255, 255, 255, 255);
	}

	public class Button : Component {
		/// <summary>
		/// A plain Action that is assigned, where Unity's onClick is a UnityEvent that takes
		/// listeners.
		/// </summary>
		public Action onClick;
	}

	public class InputField : Component {
		public string text = "";
		public Action onEndEdit;
	}
}

namespace UnityEngine.EventSystems {

	public class EventSystem {
		public static EventSystem current = new EventSystem();
		public GameObject currentSelectedGameObject;
	}
}
