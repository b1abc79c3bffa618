// Stand-in for Unity's UI: UnityEvents, Button, Text, Image, Slider, CanvasGroup, the pointer
// handler interfaces and the immediate-mode GUI.Button. Nothing is drawn; the host reads the state.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { _listeners.Add(call); }
		public void RemoveAllListeners() { _listeners.Clear(); }
		public void Invoke() {
			foreach (UnityAction call in _listeners.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
		public TextAnchor alignment { get; set; }
	}

	public class Image : Graphic { }

	public class Slider : Behaviour
	{
		public float value { get; set; }
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent { }

		[NonSerialized] ButtonClickedEvent _onClick = new ButtonClickedEvent();

		public bool interactable { get; set; } = true;
		public ButtonClickedEvent onClick {
			get { return _onClick; }
			set { _onClick = value; }
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }

	public class PointerEventData
	{
		public Vector2 position { get; set; }
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft,
		MiddleLeft
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1;
		public bool blocksRaycasts { get; set; } = true;
	}

	/// <summary>
	/// GUI.Button draws nothing: it records its label for the frame and reports a click that the
	/// host asked for on that label.
	/// </summary>
	public static class GUI
	{
		static readonly List<string> _drawn = new List<string>();
		static string _click;

		/// <summary>
		/// The labels of the buttons drawn in the last OnGUI pass.
		/// </summary>
		public static IReadOnlyList<string> Drawn { get; private set; } = new List<string>();

		public static void Click(string label) { _click = label; }

		public static bool Button(Rect position, string text) {
			_drawn.Add(text);
			if (_click != text)
				return false;
			_click = null;
			return true;
		}

		internal static void BeginFrame() { _drawn.Clear(); }

		internal static void EndFrame() {
			Drawn = _drawn.ToArray();
			_click = null;
		}
	}
}
