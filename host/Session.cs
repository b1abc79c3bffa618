// Stand-in for the Unity player's input and screen: plays frames and turns typed commands into
// clicks, pointer gestures, keys and application events; `screen` prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Session
{
	public bool IsOver { get; private set; }

	/// <summary>
	/// Builds the game's scene, or the ads test screen, and plays its first frame.
	/// </summary>
	public Session(bool adsTestScreen = false) {
		PlayerLoop.Reset();
		if (adsTestScreen)
			Scene.BuildAdsTest();
		else
			Scene.Build();
		PlayerLoop.Step();
	}

	/// <summary>
	/// Runs one command line and returns what it prints.
	/// </summary>
	public string Execute(string line) {
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || IsOver)
			return "";
		string result = "";
		switch (words[0]) {
		case "screen":
			return Screen();
		case "click":
			result = Handle(() => Click(string.Join(" ", words.Skip(1))));
			break;
		case "drag":
			result = Handle(() => Pointer(Number(words, 1), Number(words, 2), Number(words, 3), Number(words, 4)));
			break;
		case "tap":
			result = Handle(() => Pointer(Number(words, 1), Number(words, 2), Number(words, 1), Number(words, 2)));
			break;
		case "key" when words.Length > 1 && words[1] == "escape":
			Input.PressKey(KeyCode.Escape);
			break;
		case "wait":
			PlayerLoop.Run(Number(words, 1));
			return Ended();
		case "background":
			PlayerLoop.SendApplicationPause(true);
			break;
		case "foreground":
			PlayerLoop.SendApplicationPause(false);
			break;
		case "quit":
			Quit();
			return "";
		default:
			return "unknown command: " + line + "\n";
		}
		PlayerLoop.Step();
		return result + Ended();
	}

	static float Number(string[] words, int index) =>
		words.Length > index && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;

	/// <summary>
	/// The game asked to quit: the player sends OnApplicationQuit and stops.
	/// </summary>
	string Ended() {
		if (!Application.quitRequested)
			return "";
		Quit();
		return "the game has quit\n";
	}

	public void Quit() {
		if (IsOver)
			return;
		IsOver = true;
		PlayerLoop.SendApplicationQuit();
	}

	#region Input
	static bool IsBlocked {
		get {
			CanvasManager canvas = CanvasManager.Instance;
			return canvas != null && (canvas.WhiteMask.gameObject.activeInHierarchy || canvas.MaskCanvasGroup.blocksRaycasts);
		}
	}

	static bool IsPopupOpen => CanvasManager.Instance != null && CanvasManager.Instance.PopupHolder.gameObject.activeInHierarchy;

	/// <summary>
	/// Buttons a player can press now: none while a mask blocks the screen, only the popup's
	/// (and its backdrop) while a popup is open.
	/// </summary>
	static List<Button> Clickable() {
		if (IsBlocked)
			return new List<Button>();
		Transform popupHolder = IsPopupOpen ? CanvasManager.Instance.PopupHolder : null;
		return UnityEngine.Object.FindObjectsOfType<Button>()
			.Where(b => b.isActiveAndEnabled && b.interactable && (popupHolder == null || IsUnder(b.transform, popupHolder)))
			.ToList();
	}

	static bool IsUnder(Transform t, Transform holder) {
		for (; t != null; t = t.parent)
			if (t == holder)
				return true;
		return false;
	}

	/// <summary>
	/// As Unity's event system does, an exception thrown by a handler is logged and play goes on.
	/// </summary>
	static string Handle(Func<string> input) {
		try {
			return input();
		}
		catch (Exception e) {
			PlayerLoop.ReportException(e);
			return "";
		}
	}

	string Click(string name) {
		Button button = Clickable().LastOrDefault(b => b.name == name);
		if (button != null) {
			button.onClick.Invoke();
			return "";
		}
		if (GUI.Drawn.Contains(name)) {
			GUI.Click(name);
			return "";
		}
		return "nothing to click named " + name + (IsBlocked ? " (the screen is busy)" : "") + "\n";
	}

	/// <summary>
	/// Press at the first point and release at the second on the match's control area.
	/// </summary>
	string Pointer(float x1, float y1, float x2, float y2) {
		ControlAreaLoader area = ControlAreaLoader.Instance;
		if (area == null || !area.isActiveAndEnabled || IsBlocked || IsPopupOpen)
			return "the control area does not take input now\n";
		Input.mousePosition = new Vector3(x1, y1);
		area.OnPointerDown(new PointerEventData { position = new Vector2(x1, y1) });
		Input.mousePosition = new Vector3(x2, y2);
		area.OnPointerUp(new PointerEventData { position = new Vector2(x2, y2) });
		return "";
	}
	#endregion

	#region Screen
	/// <summary>
	/// Active texts in screen order, the buttons that can be pressed, GUI buttons, the music, and
	/// during a match where the ball, the aim area and the hint are on the screen.
	/// </summary>
	public string Screen() {
		var sb = new StringBuilder();
		foreach (Transform root in Roots())
			AddTexts(root, sb);
		sb.Append("buttons:");
		foreach (Button b in Clickable())
			sb.Append(' ').Append(b.name);
		sb.AppendLine();
		if (IsBlocked)
			sb.AppendLine("(the screen is busy)");
		if (GUI.Drawn.Count > 0)
			sb.AppendLine("gui buttons: " + string.Join(" | ", GUI.Drawn));
		if (Time.timeScale < 0.01f)
			sb.AppendLine("(paused)");
		AudioManager audio = AudioManager.Instance;
		if (audio != null) {
			sb.AppendLine("music: " + (audio.MusicSource.isPlaying ? audio.MusicSource.clip.name : "off"));
			if (audio.SoundSource.clip != null)
				sb.AppendLine("last sound: " + audio.SoundSource.clip.name);
		}
		AddMatch(sb);
		return sb.ToString();
	}

	static IEnumerable<Transform> Roots() =>
		UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null);

	static void AddTexts(Transform t, StringBuilder sb) {
		if (!t.gameObject.activeInHierarchy)
			return;
		Text text = t.GetComponent<Text>();
		if (text != null && text.enabled && text.text.Length > 0)
			sb.AppendLine(t.name + ": " + text.text.Replace("\n", " / "));
		foreach (Transform child in t)
			AddTexts(child, sb);
	}

	static void AddMatch(StringBuilder sb) {
		MatchLoader match = MatchLoader.Instance;
		Camera cam = CameraManager.Instance == null ? null : CameraManager.Instance.MainCamera;
		if (match == null || cam == null || match.CurrentBall == null || !CanvasManager.Instance.BotMenuInGame.gameObject.activeInHierarchy)
			return;
		sb.AppendLine("turn: " + (match.CurrentState == MatchLoader.State.SMKeeper ? "keeper" : "shooter"));
		sb.AppendLine("ball: " + Pixel(cam, match.CurrentBall.transform.position));
		Bounds aim = Goal.Instance.AimAreaCollider.GetComponent<Renderer>().bounds;
		sb.AppendLine("aim area: " + Pixel(cam, aim.min) + " to " + Pixel(cam, aim.max));
		Transform hint = Goal.Instance.AimArea.Cast<Transform>().FirstOrDefault(c => c.name == "Hint");
		if (hint != null)
			sb.AppendLine("hint: " + Pixel(cam, hint.position));
	}

	static string Pixel(Camera cam, Vector3 world) {
		Vector3 p = cam.WorldToScreenPoint(world);
		return string.Format(CultureInfo.InvariantCulture, "({0:F0}, {1:F0})", p.x, p.y);
	}
	#endregion
}
