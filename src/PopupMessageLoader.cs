/*
 * Popup that shows the MyMessage string, which must be set before Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupMessageLoader : PopupLoader {
	public Text Message;

	public string MyMessage {
		get; set;
	}

	public override void Init() {
		Message.text = MyMessage;
		base.Init();
	}
}
