/*
 * Settings popup with music and sound toggles, a guide, a quit confirmation and resume or close
 * buttons. Button handlers are wired once in Awake. Init refreshes the labels and picks which
 * buttons show based on MyInitType, which must be set before Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupSettingsLoader : PopupLoader {
	public enum InitType {
		Home,
		InGame
	}
	public Button ResumeBtn;
	public Text ResumeBtnText;
	public Button MusicBtn;
	public Text MusicBtnText;
	public Button SoundBtn;
	public Text SoundBtnText;
	public Button GuideBtn;
	public Text GuideBtnText;
	public Button QuitBtn;
	public Text QuitBtnText;

	public InitType MyInitType {
		get; set;
	}

	public override void Awake() {
		base.Awake();

		ResumeBtn.onClick.AddListener(() => {
			EventManager.UnloadPopup();
		});

		MusicBtn.onClick.AddListener(() => {
			// The stored setting is an object, so it is cast to bool, negated and written back.
			// The label is then refreshed.
			Settings.Local.IsMusicOn.Value = !(bool) Settings.Local.IsMusicOn.Value;
			UpdateMusicBtn();
		});

		SoundBtn.onClick.AddListener(() => {
			Settings.Local.IsSoundOn.Value = !(bool) Settings.Local.IsSoundOn.Value;
			UpdateSoundBtn();
		});
		GuideBtn.onClick.AddListener(() => {
			PopupUtils.LoadGuide();
		});
		QuitBtn.onClick.AddListener(() => {
			ConfirmQuit();
		});
	}
		
	public override void Init() {
		base.Init();
		UpdateMusicBtn();
		UpdateSoundBtn();

		// Home hides Quit and Resume and offers only Close. InGame hides Close, so the popup is
		// left through Resume or Quit.
		switch(MyInitType) {
		case InitType.Home:
			QuitBtn.gameObject.SetActive(false);
			ResumeBtn.gameObject.SetActive(false);
			CloseButton.gameObject.SetActive(true);
			break;
		case InitType.InGame:
			CloseButton.gameObject.SetActive(false);
			break;
		}
	}

	private void UpdateMusicBtn() {
		if ((bool) Settings.Local.IsMusicOn.Value) {
			MusicBtnText.text = "Music: ON";
		} else {
			MusicBtnText.text = "Music: OFF";
		}
	}

	private void UpdateSoundBtn() {
		if ((bool) Settings.Local.IsSoundOn.Value) {
			SoundBtnText.text = "Sound: ON";
		} else {
			SoundBtnText.text = "Sound: OFF";
		}
	}
	/// <summary>
	/// Starts at 1. The first ConfirmQuit only shows the message and raises the count to 2. The
	/// second also unloads the popups and quits the match.
	/// </summary>
	private int _confirmQuitCount = 1;
	private void ConfirmQuit() {
		GameObject popup = PopupUtils.LoadMessage(LanguageManager.Instance.SelectedLanguageModel.MessageConfirmQuitMatch);

		if (_confirmQuitCount == 2) {		
			EventManager.UnloadPopup();
			MatchLoader.Instance.QuitMatch();
		}

		_confirmQuitCount++;
	}
}
