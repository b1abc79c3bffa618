/*
 * Creates popups from the templates held in PrefabPool. Each Load method copies its prefab under
 * the canvas popup holder, gives the loader its text or type and a display mode, and calls Init
 * last so that Init sees those values. Message popups use Fade and all others use Bubble. Each
 * method returns the new popup object.
 */
using UnityEngine;

public class PopupUtils {
	#region Message
	/// <summary>
	/// A message fades in and out by itself.
	/// </summary>
	public static GameObject LoadMessage(string message) {
		GameObject popup = InstantiatePopup(PrefabPool.Instance.PopupMessage);
		PopupMessageLoader loader = popup.GetComponent<PopupMessageLoader>();
		loader.MyMessage = message;
		loader.CurrentMode = PopupLoader.Mode.Fade;
		loader.Init();
		return popup;
	}
	#endregion

	#region Confirm
	public static GameObject LoadConfirm(string message) {
		GameObject popup = InstantiatePopup(PrefabPool.Instance.PopupConfirm);
		PopupConfirmLoader loader = popup.GetComponent<PopupConfirmLoader>();
		loader.MyMessage = message;
		loader.CurrentMode = PopupLoader.Mode.Bubble;
		loader.Init();
		return popup;
	}
	#endregion

	#region Settings
	public static GameObject LoadSettings(PopupSettingsLoader.InitType initType) {
		GameObject popup = InstantiatePopup(PrefabPool.Instance.PopupSettings);
		PopupSettingsLoader loader = popup.GetComponent<PopupSettingsLoader>();
		loader.MyInitType = initType;
		loader.CurrentMode = PopupLoader.Mode.Bubble;
		loader.Init();
		return popup;
	}
	#endregion

	#region Guide
	public static GameObject LoadGuide() {
		GameObject popup = InstantiatePopup(PrefabPool.Instance.PopupGuide);
		PopupGuideLoader loader = popup.GetComponent<PopupGuideLoader>();
		loader.CurrentMode = PopupLoader.Mode.Bubble;
		loader.Init();
		return popup;
	}
	#endregion

	/// <summary>
	/// The holder is shown first, so the popup is active when Init starts its coroutines.
	/// </summary>
	private static GameObject InstantiatePopup(GameObject prefab) {
		GameObject popup = MonoBehaviour.Instantiate(prefab);
		CanvasManager.Instance.PopupHolder.gameObject.SetActive(true);
		// Passing false keeps the prefab's own local layout instead of adjusting it to hold a
		// world position.
		popup.transform.SetParent(CanvasManager.Instance.PopupHolder, false);
		return popup;
	}
}
