// Stand-in for Unity's player loop and its services: one frame step (Start and OnApplicationPause(false), fixed steps with
// physics, Update, coroutines, OnAnimatorMove, OnGUI, end-of-frame destroys), Time, Screen, Input,
// Application, Debug, PlayerPrefs (saved to a file), Resources (files under Resources/ beside the build).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace UnityEngine
{
	/// <summary>
	/// What the Unity player does each frame, driven by the host and the tests.
	/// </summary>
	public static class PlayerLoop
	{
		static readonly List<(Object obj, float time)> _destroys = new List<(Object, float)>();
		static float _fixedAccumulator;

		/// <summary>
		/// Exceptions thrown by scripts; they are logged and the frame goes on, as in Unity.
		/// </summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		public const float FrameTime = 1f / 60f;

		public static void ReportException(Exception e) {
			Errors.Add(e);
			Debug.LogError(e.ToString());
		}

		internal static void ScheduleDestroy(Object obj, float time) { _destroys.Add((obj, time)); }

		static List<MonoBehaviour> Behaviours() {
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.All.ToList())
				if (go.activeInHierarchy)
					list.AddRange(go._components.OfType<MonoBehaviour>());
			return list;
		}

		static void SendToEnabled(List<MonoBehaviour> behaviours, string message, params object[] args) {
			foreach (MonoBehaviour b in behaviours)
				if (!b._destroyed && b.isActiveAndEnabled && b._started)
					Messages.Send(b, message, args);
		}

		/// <summary>
		/// Plays frames until the given unscaled time has passed.
		/// </summary>
		public static void Run(float seconds) {
			for (float t = 0; t < seconds - 1e-4f; t += FrameTime)
				Step(FrameTime);
		}

		public static void Step(float dt = FrameTime) {
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			float scaled = Math.Min(dt, Time.maximumDeltaTime) * Time.timeScale;
			Time.deltaTime = scaled;
			Time.time += scaled;

			foreach (MonoBehaviour b in Behaviours())
				if (!b._started && !b._destroyed && b.isActiveAndEnabled) {
					b._started = true;
					Messages.Send(b, "Start");
					Messages.Send(b, "OnApplicationPause", false);
				}

			_fixedAccumulator += scaled;
			while (_fixedAccumulator >= Time.fixedDeltaTime) {
				_fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				SendToEnabled(Behaviours(), "FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				foreach (Coroutine co in AllCoroutines())
					if (co.wait == Coroutine.Wait.Fixed) {
						co.wait = Coroutine.Wait.None;
						co.Advance();
					}
				Time.deltaTime = scaled;
			}

			SendToEnabled(Behaviours(), "Update");
			foreach (Coroutine co in AllCoroutines()) {
				bool frame = co.wait == Coroutine.Wait.Frame && Time.frameCount >= co.resumeFrame;
				bool time = co.wait == Coroutine.Wait.Time && Time.frameCount >= co.resumeFrame && Time.time >= co.resumeTime;
				if (frame || time) {
					co.wait = Coroutine.Wait.None;
					co.Advance();
				}
			}
			foreach (Animator animator in Object.FindObjectsOfType<Animator>())
				if (animator.isActiveAndEnabled)
					SendToEnabled(animator.gameObject._components.OfType<MonoBehaviour>().ToList(), "OnAnimatorMove");
			GUI.BeginFrame();
			SendToEnabled(Behaviours(), "OnGUI");
			GUI.EndFrame();
			Input.EndFrame();
			DestroyDue();
		}

		static List<Coroutine> AllCoroutines() {
			var list = new List<Coroutine>();
			foreach (MonoBehaviour b in Behaviours())
				list.AddRange(b._coroutines);
			return list;
		}

		static void DestroyDue() {
			var due = _destroys.Where(d => d.time <= Time.time).ToList();
			_destroys.RemoveAll(d => d.time <= Time.time);
			foreach (var d in due)
				DestroyNow(d.obj);
		}

		static void DestroyNow(Object obj) {
			if (obj._destroyed)
				return;
			if (obj is GameObject go) {
				var all = go.SelfAndDescendants().ToList();
				if (go.transform.parent != null)
					go.transform.parent._children.Remove(go.transform);
				foreach (GameObject g in all)
					foreach (Component c in g._components.ToList())
						DestroyComponent(c, g.activeInHierarchy);
				foreach (GameObject g in all) {
					g._destroyed = true;
					GameObject.All.Remove(g);
				}
			}
			else if (obj is Component c) {
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.RemoveComponent(c);
			}
			else {
				obj._destroyed = true;
			}
		}

		static void DestroyComponent(Component c, bool active) {
			if (c._destroyed)
				return;
			if (active)
				c.OnBecameInactive();
			if (c is MonoBehaviour b)
				b.StopAllCoroutines();
			if (c._awoken)
				Messages.Send(c, "OnDestroy");
			c._destroyed = true;
		}

		/// <summary>
		/// OnApplicationPause(paused) to every active script.
		/// </summary>
		public static void SendApplicationPause(bool paused) {
			foreach (MonoBehaviour b in Behaviours())
				if (!b._destroyed)
					Messages.Send(b, "OnApplicationPause", paused);
		}

		public static void SendApplicationQuit() {
			foreach (MonoBehaviour b in Behaviours())
				if (!b._destroyed)
					Messages.Send(b, "OnApplicationQuit");
		}

		/// <summary>
		/// Destroys every object at once, as when the player stops, and sets time and input back.
		/// </summary>
		public static void Reset() {
			foreach (GameObject go in GameObject.All.Where(g => g.transform.parent == null).ToList())
				DestroyNow(go);
			GameObject.All.Clear();
			_destroys.Clear();
			_fixedAccumulator = 0;
			Errors.Clear();
			Time.Reset();
			Input.Reset();
			GUI.BeginFrame();
			GUI.EndFrame();
			Application.quitRequested = false;
			Physics.Reset();
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 0.3333333f;

		internal static void Reset() {
			deltaTime = unscaledDeltaTime = time = 0;
			frameCount = 0;
			timeScale = 1;
			fixedDeltaTime = 0.02f;
			maximumDeltaTime = 0.3333333f;
		}
	}

	public static class Screen
	{
		public static int width => 1920;
		public static int height => 1080;
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; set; }
		public static bool multiTouchEnabled { get; set; } = true;

		/// <summary>
		/// The key counts as pressed during the next frame.
		/// </summary>
		public static void PressKey(KeyCode key) { _down.Add(key); }
		public static bool GetKeyDown(KeyCode key) => _down.Contains(key);

		internal static void EndFrame() { _down.Clear(); }
		internal static void Reset() {
			_down.Clear();
			mousePosition = Vector3.zero;
			multiTouchEnabled = true;
		}
	}

	public static class Application
	{
		/// <summary>
		/// Set by Quit; the player (host) ends when it sees it.
		/// </summary>
		public static bool quitRequested { get; internal set; }

		public static void Quit() { quitRequested = true; }
	}

	public static class Debug
	{
		static readonly Regex RichText = new Regex("</?color[^>]*>");

		/// <summary>
		/// Every line logged, for whoever plays the game to read back.
		/// </summary>
		public static event Action<string> Logged;

		public static void Log(object message) { Write(message); }
		public static void LogError(object message) { Write(message); }

		static void Write(object message) {
			string text = RichText.Replace(message?.ToString() ?? "Null", "");
			Console.WriteLine(text);
			Logged?.Invoke(text);
		}
	}

	/// <summary>
	/// Kept in a JSON file at Path; every change is written at once.
	/// </summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints = new Dictionary<string, int>();
			public Dictionary<string, float> Floats = new Dictionary<string, float>();
			public Dictionary<string, string> Strings = new Dictionary<string, string>();
		}

		static string _path;
		static Store _store;

		public static string Path {
			get {
				return _path ?? Environment.GetEnvironmentVariable("PLAYERPREFS_PATH")
					?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "penalty-shootout", "playerprefs.json");
			}
			set {
				_path = value;
				_store = null;
			}
		}

		static Store Data {
			get {
				if (_store == null)
					_store = File.Exists(Path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(Path)) : new Store();
				return _store;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => Data.Ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Data.Floats.TryGetValue(key, out float v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out string v) ? v : defaultValue;

		public static void SetInt(string key, int value) { DeleteKey(key); Data.Ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { DeleteKey(key); Data.Floats[key] = value; Save(); }
		public static void SetString(string key, string value) { DeleteKey(key); Data.Strings[key] = value; Save(); }

		public static void DeleteKey(string key) {
			Data.Ints.Remove(key);
			Data.Floats.Remove(key);
			Data.Strings.Remove(key);
		}

		public static void Save() {
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)));
			File.WriteAllText(Path, JsonConvert.SerializeObject(Data, Formatting.Indented));
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; }
	}

	public static class Resources
	{
		/// <summary>
		/// The folder the game's Resources are copied to beside the build.
		/// </summary>
		public static string Root { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object {
			if (typeof(T) != typeof(TextAsset))
				return null;
			string dir = System.IO.Path.Combine(Root, System.IO.Path.GetDirectoryName(path) ?? "");
			string file = Directory.Exists(dir)
				? Directory.GetFiles(dir).FirstOrDefault(f => System.IO.Path.GetFileNameWithoutExtension(f) == System.IO.Path.GetFileName(path))
				: null;
			if (file == null)
				return null;
			return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = System.IO.Path.GetFileName(path) };
		}

		public static void UnloadUnusedAssets() { }
	}
}
