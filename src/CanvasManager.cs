/*
 * Runs the main UI canvas as a scene-wide singleton. Awake sets which panels and buttons start
 * visible and wires their click handlers, and OnEnable/OnDisable pair every EventManager
 * subscription so that score, cup and stage events drive icon animations, counters and button
 * swaps. Coroutines tween UI with iTween: a black mask fade, sliding elements and a test panel,
 * and a bot shot slider. Several of these show WhiteMask while a tween runs and hide it once the
 * tween reports completion. A coroutine started in Awake shows PopupHolder whenever it has any
 * child, so popups and effects only need to be parented there.
 */
using UnityEngine;
using System.Collections;
using Parse;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class CanvasManager : MonoBehaviour {
	#region Init parameter
	public Transform PopupHolder;
	public Button PopupHolderBtn;
	public Transform TestHolder;
	public Transform MessageHolder;
	public Transform Mask;
	public CanvasGroup MaskCanvasGroup;

	public RuntimeAnimatorController ButtonAnimatorController;
	public RuntimeAnimatorController PopupAnimatorController;
	public Transform Background;
	public Transform TournamentsHolder;
	public Transform TeamsHolder;
	public Transform ScheduleHolder;

	public TopMenuLoader MyTopMenuLoader;

	public Button TestBtn;
	private TestPanelLoader _testPanelLoader;
	private Vector2 _inactivePosTestPanel = new Vector2(-1000, 0);
	private Vector2 _activePosTestPanel = new Vector2(0, 0);

	public Button StartBtn;
	public Slider AIShootSlider;
	public Transform BotMenu;
	public Button BackBtn;
	public Button MatchBtn;
	public Text MatchBtnText;
	public Button NextStageBtn;
	public Text NextStageBtnText;
	public Button PlayBtn;
	public Button SettingsBtn;
	public Button RetryBtn;
	public Animation StarIconAnimation;
	public Animation CupIconAnimation;
	public Text Score;
	public Text Cup;

	public Transform BotMenuInGame;
	public Button PauseBtn;
	public Text ScoreText;

	public Transform WhiteMask;

	private float _blackMaskAlpha;

	#endregion

	#region Singleton
	private static CanvasManager _instance;
	/// <summary>
	/// Found lazily with FindObjectOfType on first access and cached. It stays null if no
	/// CanvasManager exists in the scene.
	/// </summary>
	public static CanvasManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(CanvasManager)) as CanvasManager;	
			}
			return _instance;
		}
	}
	#endregion
 
	#region Main methods
	/// <summary>
	/// Listeners are added here once per instance, so enabling and disabling the object never
	/// stacks handlers. Button labels come from the language selected at this moment.
	/// </summary>
	void Awake () {
		Background.gameObject.SetActive(true);
		PopupHolder.gameObject.SetActive(false);
		MessageHolder.gameObject.SetActive(true);
		TournamentsHolder.gameObject.SetActive(false);
		TeamsHolder.gameObject.SetActive(false);
		ScheduleHolder.gameObject.SetActive(false);
		WhiteMask.gameObject.SetActive(false);

		// A click on the popup backdrop raises UnloadPopup, and every enabled PopupLoader answers
		// by resuming and unloading itself.
		PopupHolderBtn.onClick.AddListener(() => { EventManager.UnloadPopup(); });
		StartBtn.onClick.AddListener (() => { ControlCenter.Instance.ChangeState (ControlCenter.State.SMTeams); });
		StartBtn.gameObject.SetActive (false);
		BackBtn.onClick.AddListener (() => { ControlCenter.Instance.BackToPreviousState (); });
		SettingsBtn.onClick.AddListener (() => { PopupUtils.LoadSettings(PopupSettingsLoader.InitType.Home); });
			
		MatchBtnText.text = LanguageManager.Instance.SelectedLanguageModel.BtnTextMatch;
		MatchBtn.onClick.AddListener(EventManager.Match);
		MatchBtn.gameObject.SetActive(false);
		NextStageBtnText.text = LanguageManager.Instance.SelectedLanguageModel.BtnTextNextStage;
		NextStageBtn.gameObject.SetActive(false);
		RetryBtn.gameObject.SetActive(false);
		RetryBtn.onClick.AddListener(() => { ControlCenter.Instance.Retry(); });
		PlayBtn.gameObject.SetActive(false);
		BotMenu.gameObject.SetActive(true);

		PauseBtn.onClick.AddListener(() => { EventManager.Pause(); });
		MyTopMenuLoader.gameObject.SetActive (false);
		BotMenuInGame.gameObject.SetActive(false);
		AIShootSlider.gameObject.SetActive(false);
		TestBtn.gameObject.SetActive(false);

		// Runs on this component rather than on PopupHolder, so it keeps going while the holder is
		// inactive.
		StartCoroutine(IETogglePopupHolder());
	}

	/// <summary>
	/// Each += here has a matching -= in OnDisable. That keeps a disabled or destroyed canvas from
	/// receiving events.
	/// </summary>
	void OnEnable() {
		EventManager.StartMovingTransform += OnStartMovingTransform;
		EventManager.EndMovingTransform += OnEndMovingTransform;
		EventManager.IncreaseScore += OnIncreaseScore;
		EventManager.DecreaseScore += OnDecreaseScore;
		EventManager.IncreaseCup += OnIncreaseCup;
		EventManager.FailedToAdvanceStage += OnFailedToAdvanceStage;
		EventManager.QualifiedToAdvanceStage += OnQualifiedToAdvanceStage;
		EventManager.CompleteAllStages += OnCompleteAllStages;
	}

	void OnDisable() {
		EventManager.StartMovingTransform -= OnStartMovingTransform;
		EventManager.EndMovingTransform -= OnEndMovingTransform;
		EventManager.IncreaseScore -= OnIncreaseScore;
		EventManager.DecreaseScore -= OnDecreaseScore;
		EventManager.IncreaseCup -= OnIncreaseCup;
		EventManager.FailedToAdvanceStage -= OnFailedToAdvanceStage;
		EventManager.QualifiedToAdvanceStage -= OnQualifiedToAdvanceStage;
		EventManager.CompleteAllStages -= OnCompleteAllStages;
	}
	
	void OnStartMovingTransform() {
		WhiteMask.gameObject.SetActive(true);
	}

	void OnEndMovingTransform() {
		WhiteMask.gameObject.SetActive(false);
	}

	void OnIncreaseScore(int amount) {
		StarIconAnimation.Play();
		// The decrease handler makes the same call with the final flag false. Cup changes use a
		// 0.5 second duration instead of 1.
		ControlCenter.Instance.ChangeIntegerEffect(Score, amount, 1f, true);
	}

	void OnDecreaseScore(int amount) {
		StarIconAnimation.Play();
		ControlCenter.Instance.ChangeIntegerEffect(Score, amount, 1f, false);
	}

	void OnIncreaseCup(int amount) {
		CupIconAnimation.Play();	
		ControlCenter.Instance.ChangeIntegerEffect(Cup, amount, 0.5f, true);
	}

	/// <summary>
	/// Swaps Match for Retry, so the player can only replay the stage.
	/// </summary>
	void OnFailedToAdvanceStage() {
		PopupUtils.LoadMessage(LanguageManager.Instance.SelectedLanguageModel.MsgFailedToAdvance);
		MatchBtn.gameObject.SetActive(false);
		RetryBtn.gameObject.SetActive(true);
	}

	void OnQualifiedToAdvanceStage() {
		PopupUtils.LoadMessage(LanguageManager.Instance.SelectedLanguageModel.MsgQualifiedToAdvance);
		EnableNextStageBtn();
	}

	void OnCompleteAllStages() {
		PopupUtils.LoadMessage(LanguageManager.Instance.SelectedLanguageModel.MsgYouAreChampion);
		MatchBtn.gameObject.SetActive(false);
	}

	/// <summary>
	/// Polls once per frame. For example, when a shoot-result effect is parented to PopupHolder,
	/// the holder appears on the next frame and hides again after the effect destroys itself.
	/// </summary>
	IEnumerator IETogglePopupHolder() {
		while(true) {
			if (PopupHolder.childCount > 0) {
				PopupHolder.gameObject.SetActive(true);
			} else {
				PopupHolder.gameObject.SetActive(false);
			}
			yield return null;
		}

	}
	#endregion

	#region Mask
	/// <summary>
	/// Input through the mask is blocked before the fade starts. IEFadeIn unblocks it only after
	/// its fade ends.
	/// </summary>
	public IEnumerator IEFadeOut() {
		MaskCanvasGroup.blocksRaycasts = true;
		yield return StartCoroutine(IEFadeBlackMask(0f, 0f));
	}

	public IEnumerator IEFadeIn() {
		yield return StartCoroutine(IEFadeBlackMask(0f, 0f));
		MaskCanvasGroup.blocksRaycasts = false;
	}

	/// <summary>
	/// iTween calls UpdateBlackMask by name on this object for each step. The loop finishes only
	/// once an update has set _blackMaskAlpha exactly equal to value.
	/// </summary>
	private IEnumerator IEFadeBlackMask(float value, float time) {
		MaskCanvasGroup.gameObject.SetActive(true);
		_blackMaskAlpha = MaskCanvasGroup.alpha;

		iTween.ValueTo(Mask.gameObject, iTween.Hash("from", _blackMaskAlpha, "to", value,
			"time", time,
			"onupdate", "UpdateBlackMask", "onupdatetarget", this.gameObject));

		while (_blackMaskAlpha != value) {
			yield return null;
		}
	}

	private void UpdateBlackMask(float value) {
		_blackMaskAlpha = value;
		MaskCanvasGroup.alpha = _blackMaskAlpha;
	}
	#endregion

	#region Move in-game UIs
	/// <summary>
	/// Tweens the whole anchoredPosition, x and y, to newPos over one second with easeOutExpo.
	/// WhiteMask stays visible until the oncomplete callback sets isCompleted.
	/// </summary>
	public IEnumerator IEMoveObjectByX(GameObject objectParam, Vector2 newPos) {
		WhiteMask.gameObject.SetActive(true);
		bool isCompleted = false;
		RectTransform rectTransform = objectParam.GetComponent<RectTransform>();
		Vector2 pos = rectTransform.anchoredPosition;

		iTween.ValueTo(objectParam, iTween.Hash("from", pos, "to", newPos,
			"time", 1,
			"onupdate", (System.Action<object>)((x) => {
				rectTransform.anchoredPosition = (Vector2) x;
			}),
			"oncomplete", (System.Action<object>)((a) => {
				isCompleted = true;
			}),
			"easetype", iTween.EaseType.easeOutExpo
		));

		while (!isCompleted) {
			yield return null;
		}
		WhiteMask.gameObject.SetActive(false);
	}
	#endregion

	#region Init UIs
	/// <summary>
	/// RemoveAllListeners keeps repeated calls from stacking advance handlers. Each click therefore
	/// advances exactly one stage and then hides the button.
	/// </summary>
	public void EnableNextStageBtn() {
		MatchBtn.gameObject.SetActive(false);
		NextStageBtn.gameObject.SetActive(true);
		NextStageBtn.onClick.RemoveAllListeners();
		NextStageBtn.onClick.AddListener(() => { 
			ControlCenter.Instance.MyTournamentManager.AdvanceNextStage();
			NextStageBtn.gameObject.SetActive(false);
		});
	}

	/// <summary>
	/// Sweeps the slider linearly from 0 to 1 over one second. It then resets the slider to 0 and
	/// hides it, so the next run starts from empty.
	/// </summary>
	public IEnumerator RunBotShooterSlider() {
		AIShootSlider.gameObject.SetActive(true);

		bool isCompleted = false;
		iTween.ValueTo(AIShootSlider.gameObject, iTween.Hash(
			"from", 0,
			"to", 1,
			"time", 1,
			"onupdate", (System.Action<object>)((x) => {
				AIShootSlider.value = (float) x;
			}),
			"oncomplete", (System.Action<object>)((a) => {
				isCompleted = true;
			}),
			"easetype", iTween.EaseType.linear
		));

		while (!isCompleted) {
			yield return null;
		}
		AIShootSlider.value = 0;
		AIShootSlider.gameObject.SetActive(false);
	}

	/// <summary>
	/// Passing false to SetParent keeps the prefab's local layout, so the slide starts from the
	/// prefab's own anchoredPosition and reaches (0, 0) in 0.5 seconds. TestBtn is rebound so its
	/// next click raises DisableTestPanel.
	/// </summary>
	public void EnableTestPanel() {
		WhiteMask.gameObject.SetActive(true);
		GameObject testPanel= Instantiate(PrefabPool.Instance.TestPanel);
		testPanel.transform.SetParent(TestHolder, false);
		_testPanelLoader = testPanel.GetComponent<TestPanelLoader>();
		RectTransform rectTransform = testPanel.GetComponent<RectTransform>();
		Vector2 pos = rectTransform.anchoredPosition;

		iTween.ValueTo(testPanel, iTween.Hash("from", pos, "to", _activePosTestPanel,
			"time", 0.5f,
			"onupdate", (System.Action<object>)((x) => {
				rectTransform.anchoredPosition = (Vector2) x;
			}),
			"oncomplete", (System.Action<object>)((a) => {
				WhiteMask.gameObject.SetActive(false);
			}),
			"easetype", iTween.EaseType.linear
			));

		TestBtn.onClick.RemoveAllListeners();
		TestBtn.onClick.AddListener(EventManager.DisableTestPanel);
	}

	/// <summary>
	/// Needs a panel created by EnableTestPanel, since _testPanelLoader is dereferenced at once.
	/// The panel slides to (-1000, 0), and only then is it destroyed and the reference cleared.
	/// </summary>
	public void DisableTestPanel() {
		WhiteMask.gameObject.SetActive(true);
		RectTransform rectTransform = _testPanelLoader.GetComponent<RectTransform>();
		Vector2 pos = rectTransform.anchoredPosition;

		iTween.ValueTo(_testPanelLoader.gameObject, iTween.Hash("from", pos, "to", _inactivePosTestPanel,
			"time", 0.5f,
			"onupdate", (System.Action<object>)((x) => {
				rectTransform.anchoredPosition = (Vector2) x;
			}),
			"oncomplete", (System.Action<object>)((a) => {
				WhiteMask.gameObject.SetActive(false);
				if (_testPanelLoader != null) {
					Destroy (_testPanelLoader.gameObject);
					_testPanelLoader = null;
				}
			}),
			"easetype", iTween.EaseType.linear
			));

		TestBtn.onClick.RemoveAllListeners();
		TestBtn.onClick.AddListener(EventManager.EnableTestPanel);
	}
	#endregion
}
