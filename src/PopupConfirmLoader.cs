/*
 * Yes/No confirmation popup. Callers set MyMessage before Init and then watch IsClosed and
 * IsConfirmed. Yes sets both flags, while No leaves IsConfirmed false.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupConfirmLoader : PopupLoader {
	public Text Message;
	public Button YesBtn;
	public Button NoBtn;
	public bool IsConfirmed {
		get; set;
	}
	public bool IsClosed {
		get; set;
	}
	public string MyMessage {
		get; set;
	}

	public override void Init () {
		Message.text = MyMessage;

		YesBtn.onClick.AddListener(() => {
			IsClosed = true;
			IsConfirmed = true;
			Unload();
		});

		NoBtn.onClick.AddListener(() => {
			IsClosed = true;
			Unload();
		});

		base.Init();
	}
}
