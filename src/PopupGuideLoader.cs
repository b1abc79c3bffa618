/*
 * Popup with no content logic of its own; it only logs and runs the base setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupGuideLoader : PopupLoader {
	public override void Init() {
		print("here");
		base.Init();
	}
}
