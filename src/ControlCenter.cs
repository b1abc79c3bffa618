/*
 * Runs the app's screens as a coroutine state machine. FSM starts the coroutine named after the
 * current State. Most state coroutines show their panel, wait until _currentState changes, tear
 * the panel down and call FSM again to start the next one. ChangeState pushes the old state onto a
 * history list, and BackToPreviousState pops it, with special cases for quitting the app, leaving
 * a tournament schedule and an all-star invitation. A TournamentManager child is rebuilt on each
 * visit to the tournament list and on Retry. The last chosen tournament, group and team are
 * remembered so Retry can rebuild the same setup.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ControlCenter : MonoBehaviour
{
	/// <summary>
	/// Each member name must match a coroutine method in this class, because FSM starts coroutines
	/// by the state's name string; renaming one without the other fails only at run time.
	/// </summary>
	public enum State
	{
		SMLoading,
		SMTournaments,
		SMTeams,
		SMShedule,
		SMMatch,

		SMTemp
	}

	public AudioListener MyAudioListener;

	/// <summary>
	/// History stack: ChangeState appends, a back step takes the last entry, and SMCleanHistory and
	/// IERetryTournament clear it.
	/// </summary>
	List<State> _previousStates = new List<State>();
	TournamentManager _tournamentManager;
	/// <summary>
	/// Set by SelectTournament and SelectTeam and read by IERetryTournament through First, which
	/// throws if no tournament, group or team matches. _lastGroupId holds the group's Name, not an
	/// id.
	/// </summary>
	string _lastTournamentId;
	string _lastGroupId;
	string _lastTeamId;
	/// <summary>
	/// Set by the InitMatch event; SMMatch waits on it before starting a live match and resets it
	/// once the match ends.
	/// </summary>
	bool _isMatchInit;
	/// <summary>
	/// While true, the next back press asks about an all-star match instead of navigating, and the
	/// flag is cleared at once.
	/// </summary>
	bool _isInvitePlayingAllStar;
	State _currentState;
	/// <summary>
	/// When true, backing out of the schedule skips the quit confirmation; SMTournaments resets it
	/// to false.
	/// </summary>
	bool _canBackWithNoConfirmation;
	/// <summary>
	/// Set by ReloadState and consumed by SMShedule, which then rebuilds itself because
	/// _currentState is still SMShedule.
	/// </summary>
	bool _isSMReloaded;
	/// <summary>
	/// Counts back presses on the tournament screen with empty history: 1 shows the exit message, 2
	/// quits, and it returns to 0 when that popup is destroyed.
	/// </summary>
	int _backButtonTouchCount;
	float _curTimeScale = 1;

	#region Properties
	/// <summary>
	/// Lazily finds the scene's ControlCenter and caches it; it stays null while none exists.
	/// </summary>
	public static ControlCenter Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(ControlCenter)) as ControlCenter;
			}
			return _instance;
		}
	}
	public TournamentManager MyTournamentManager { get { return _tournamentManager; } }
	public int OppoLevel { set; get; }
	public bool IsSMMatchEnd { set; get; }
	#endregion
	#region MonoBehaviour
	void Awake()
	{
		Input.multiTouchEnabled = false;
		if (MyTournamentManager != null)
		{
			Destroy(MyTournamentManager.gameObject);
		}

		//FSM
		_currentState = State.SMLoading;
		// _currentState is SMLoading here, so this starts the SMLoading coroutine.
		FSM();
	}

	void OnEnable()
	{
		EventManager.InitMatch += OnMatchInit;
		EventManager.CompleteAllStages += OnCompleteAllStage;
		EventManager.FailedToAdvanceStage += OnFailedToAdvanceStage;
	}

	/// <summary>
	/// Unsubscribes from the static EventManager events so they don't keep calling this component
	/// once it is disabled.
	/// </summary>
	void OnDisable()
	{
		EventManager.InitMatch -= OnMatchInit;
		EventManager.CompleteAllStages -= OnCompleteAllStage;
		EventManager.FailedToAdvanceStage -= OnFailedToAdvanceStage;
	}

	void OnApplicationQuit()
	{
		//Save settings once, to debug
		if ((bool)Settings.Local.IsFirstTime.Value)
		{
			Settings.Local.IsFirstTime.Value = false;
		}
	}

	void OnMatchInit()
	{
		_isMatchInit = true;
	}

	void OnCompleteAllStage()
	{
		_canBackWithNoConfirmation = true;
		_isInvitePlayingAllStar = true;
	}

	void OnFailedToAdvanceStage()
	{
		_canBackWithNoConfirmation = true;		
	}

	void Update()
	{
		// Escape is ignored during a match, so back navigation is only possible outside SMMatch.
		if (Input.GetKeyDown(KeyCode.Escape) && _currentState != State.SMMatch)
		{
			BackToPreviousState();
		}
	}
	#endregion
	#region FSM
	public void FSM()
	{
		Debug.Log("<color='magenta'>Control Center state " + _currentState + "</color>");
		// For example, with _currentState SMTeams this starts the SMTeams coroutine by name.
		StartCoroutine(_currentState.ToString());
	}

	/// <summary>
	/// Starts nothing itself; the running state coroutine's wait loop sees the new value, exits its
	/// panel and calls FSM.
	/// </summary>
	public void ChangeState(State state)
	{
		_previousStates.Add(_currentState);
		_currentState = state;
	}

	public void BackToPreviousState()
	{
		StartCoroutine(IEBackToPreviousState());
	}

	/// <summary>
	/// The all-star invite is checked first, then empty history, then the schedule screen; only
	/// otherwise is the last recorded state restored.
	/// </summary>
	IEnumerator IEBackToPreviousState()
	{
		if (_isInvitePlayingAllStar)
		{
			_isInvitePlayingAllStar = false;
			StartCoroutine(IEAskPlayingWithAllStar());
		}
		else if (_previousStates.Count == 0)
		{
			if (_currentState == State.SMTournaments)
			{
				_backButtonTouchCount++;
				if (_backButtonTouchCount == 1)
				{
					var popupObj = PopupUtils.LoadMessage(LanguageManager.Instance.SelectedLanguageModel.MessageExitWithBackButton);
					StartCoroutine(IESetBackButtonTouchCountToZero(popupObj));
				}
				else if (_backButtonTouchCount == 2)
				{
					Exit();
				}
			}
		}
		else if (_currentState == State.SMShedule)
		{
			// Waits until the confirm popup closes; a cancel leaves the state unchanged, and a
			// confirm waits half a second before returning to the tournament list.
			if (!_canBackWithNoConfirmation)
			{
				var confirmObj = PopupUtils.LoadConfirm(LanguageManager.Instance.SelectedLanguageModel.MessageConfirmQuitTournament);
				var loader = confirmObj.GetComponent<PopupConfirmLoader>();
				while (!loader.IsClosed)
				{
					yield return null;
				}

				if (!loader.IsConfirmed)
				{
					yield break;
				}
				yield return new WaitForSeconds(0.5f);
			}
			SMCleanHistory();
		}
		else
		{
			_currentState = _previousStates[_previousStates.Count - 1];
			_previousStates.Remove(_previousStates[_previousStates.Count - 1]);
		}
	}

	void SMCleanHistory()
	{
		_previousStates.Clear();
		_currentState = State.SMTournaments;
	}

	public void ReloadState()
	{
		_isSMReloaded = true;
	}

	/// <summary>
	/// Fades out before clearing the panel so the removal isn't seen, then hides the holder.
	/// </summary>
	public IEnumerator IEExitState(Transform holder, bool canDeleteChildren)
	{
		yield return StartCoroutine(CanvasManager.Instance.IEFadeOut());
		yield return StartCoroutine(IECleanPanel(holder, canDeleteChildren));
		holder.gameObject.SetActive(false);
	}

	public IEnumerator IEEnterState()
	{
		yield return StartCoroutine(CanvasManager.Instance.IEFadeIn());
	}

	/// <summary>
	/// Destroy only takes effect later in the frame, so the loop waits until childCount reaches 0
	/// before unloading unused assets.
	/// </summary>
	IEnumerator IECleanPanel(Transform holder, bool canDeleteChildren)
	{
		if (holder != null && canDeleteChildren)
		{
			foreach (Transform child in holder)
			{
				Destroy(child.gameObject);
			}

			while (holder.childCount > 0)
			{
				yield return null;
			}
		}

		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Language is initialised before the profile. Tournaments is then entered without ChangeState,
	/// so history is empty there and back presses lead to exit.
	/// </summary>
	IEnumerator SMLoading()
	{
		yield return StartCoroutine(LanguageManager.Instance.IEInit());
		yield return StartCoroutine(ProfileManager.Instance.IEInit());
		yield return new WaitForSeconds(1);
		_currentState = State.SMTournaments;
		FSM();
	}

	IEnumerator SMTournaments()
	{
		CanvasManager.Instance.TournamentsHolder.gameObject.SetActive(true);
		_canBackWithNoConfirmation = false;
		AudioManager.Instance.PlayMusic(AudioManager.Instance.HomeBgClip, 1);
		// Rebuilds TournamentManager on every visit, so selections from an earlier visit are
		// dropped.
		InitTournamentManager();
		GameObject obj = Instantiate(PrefabPool.Instance.TournamentPnl);
		obj.transform.SetParent(CanvasManager.Instance.TournamentsHolder, false);

		var loader = obj.GetComponent<TournamentPnlLoader>();
		yield return StartCoroutine(loader.IEInit());
		yield return StartCoroutine(IEEnterState());

		while (_currentState == State.SMTournaments)
		{
			yield return null;
		}

		yield return StartCoroutine(IEExitState(CanvasManager.Instance.TournamentsHolder, true));
		CanvasManager.Instance.StartBtn.gameObject.SetActive(false);
		FSM();
	}

	IEnumerator SMTeams()
	{
		CanvasManager.Instance.TeamsHolder.gameObject.SetActive(true);
		// Old listeners are removed so repeated visits don't stack SelectTeam handlers.
		CanvasManager.Instance.PlayBtn.onClick.RemoveAllListeners();
		CanvasManager.Instance.PlayBtn.onClick.AddListener(() => { _tournamentManager.SelectTeam(); });
		_tournamentManager.GetAllGroupsAndRelatedTeams();

		GameObject obj = Instantiate(PrefabPool.Instance.TeamsPnl);
		obj.transform.SetParent(CanvasManager.Instance.TeamsHolder, false);

		var loader = obj.GetComponent<TeamsPnlLoader>();
		yield return StartCoroutine(loader.IEInit());
		yield return StartCoroutine(IEEnterState());

		while (_currentState == State.SMTeams)
		{
			yield return null;
		}

		// The group stage is set up only when moving forward to the schedule, not when backing
		// out.
		if (_currentState == State.SMShedule)
		{
			MyTournamentManager.InitGroupStage();
		}

		yield return StartCoroutine(IEExitState(CanvasManager.Instance.TeamsHolder, true));
		CanvasManager.Instance.PlayBtn.gameObject.SetActive(false);
		FSM();
	}

	IEnumerator SMShedule()
	{
		CanvasManager.Instance.ScheduleHolder.gameObject.SetActive(true);
		CanvasManager.Instance.MatchBtn.gameObject.SetActive(true);
		// The analysis must finish before the schedule prefab is built from CurStage.
		yield return StartCoroutine(_tournamentManager.IEAnalyze());

		GameObject scheduleObj = Instantiate(PrefabPool.Instance.SchedulePrefab);
		scheduleObj.transform.SetParent(CanvasManager.Instance.ScheduleHolder, false);

		var loader = scheduleObj.GetComponent<ScheduleLoader>();
		loader.Init(MyTournamentManager.CurStage);
		yield return StartCoroutine(IEEnterState());

		// Ends on a state change or a reload; after a reload FSM restarts this same coroutine,
		// giving a fresh schedule.
		while (_currentState == State.SMShedule)
		{
			if (_isSMReloaded)
			{
				_isSMReloaded = false;
				break;
			}
			yield return null;
		}

		yield return StartCoroutine(loader.IEExit());
		yield return StartCoroutine(IEExitState(CanvasManager.Instance.ScheduleHolder, true));
		CanvasManager.Instance.MatchBtn.gameObject.SetActive(false);
		FSM();
	}

	IEnumerator SMMatch()
	{
		CanvasManager.Instance.Background.gameObject.SetActive(false);
		CanvasManager.Instance.BotMenu.gameObject.SetActive(false);
		CanvasManager.Instance.MyTopMenuLoader.gameObject.SetActive(true);
		CanvasManager.Instance.MyTopMenuLoader.Init(MyTournamentManager.CurMatch);
		CanvasManager.Instance.BotMenuInGame.gameObject.SetActive(true);
		CanvasManager.Instance.ScoreText.text = "0";
		
		AudioManager.Instance.PauseMusic();
		// A simulated match sets IsSMMatchEnd itself, so the wait loop below exits at once; a live
		// match waits for the InitMatch event first.
		if ((bool)Settings.Local.IsMatchSimulated.Value)
		{
			yield return new WaitForSeconds(0.5f);
			MyTournamentManager.SimulateMatch(true);
			IsSMMatchEnd = true;
		}
		else
		{
			MatchLoader.Instance.Init(MyTournamentManager.CurMatch);
			while (!_isMatchInit)
			{
				yield return null;
			}

			EventManager.StartMatch();
			yield return StartCoroutine(CameraManager.Instance.IEMoveMainCameraToFrontPos());
			MatchLoader.Instance.IsMatchStarted = true;
		}
		
		yield return StartCoroutine(IEEnterState());

		//Show Guide
		if ((bool)Settings.Local.IsFirstTime.Value && !(bool)Settings.Local.IsGuideShowed.Value)
		{
			Settings.Local.IsGuideShowed.Value = true;
			var popupObj = PopupUtils.LoadGuide();
			while (popupObj != null)
			{
				yield return null;
			}
		}

		// Ends when IsSMMatchEnd is set, by simulation or from outside, or when the state changes.
		while (_currentState == State.SMMatch)
		{
			if (IsSMMatchEnd)
			{
				IsSMMatchEnd = false;
				break;
			}
			yield return null;
		}

		_isMatchInit = false;
		EventManager.EndMatch();
		yield return StartCoroutine(CameraManager.Instance.IEMoveMainCameraToDefaultPos());

		// After an all-star match, history is cleared and play returns to the tournament list;
		// FinishAllStarMatch fires only when TeamA's WinCount is 1.
		if (MyTournamentManager.CurMatch.TeamB.IsAllStar)
		{
			SMCleanHistory();
			if (MyTournamentManager.CurMatch.TeamA.WinCount == 1)
			{
				EventManager.FinishAllStarMatch();
			}
		}
		else
		{
			// The started coroutine runs up to its first yield at once, so a plain pop has already
			// restored _currentState when FSM runs below.
			BackToPreviousState();
		}
		
		AudioManager.Instance.PlayMusic(AudioManager.Instance.HomeBgClip, 1);
		CanvasManager.Instance.Background.gameObject.SetActive(true);
		CanvasManager.Instance.BotMenu.gameObject.SetActive(true);
		CanvasManager.Instance.MyTopMenuLoader.gameObject.SetActive(false);
		CanvasManager.Instance.BotMenuInGame.gameObject.SetActive(false);
		FSM();
	}

	/// <summary>
	/// Holding state used by IERetryTournament, which sets it directly so the running state
	/// coroutine exits; FSM runs once another state is set.
	/// </summary>
	IEnumerator SMTemp()
	{
		while (_currentState == State.SMTemp)
		{
			yield return null;
		}

		FSM();
	}

	IEnumerator IESetBackButtonTouchCountToZero(GameObject popupObj)
	{
		while (popupObj != null)
		{
			yield return null;
		}
		_backButtonTouchCount = 0;
	}
	#endregion
	#region Helper
	public void Pause()
	{
		// Saves the current scale so Resume restores it rather than forcing 1.
		_curTimeScale = Time.timeScale;
		Time.timeScale = 0.00001f;
		PopupUtils.LoadSettings(PopupSettingsLoader.InitType.InGame);
	}

	public void Resume()
	{
		Time.timeScale = _curTimeScale;
	}

	void Exit()
	{
		Debug.Log("Application quit");
		Application.Quit();
	}

	/// <summary>
	/// Destroys any existing manager first so only one lives under this object, then loads all
	/// tournaments and teams.
	/// </summary>
	void InitTournamentManager()
	{
		if (_tournamentManager != null)
		{
			Destroy(_tournamentManager.gameObject);
			_tournamentManager = null;
		}

		GameObject obj = Instantiate(PrefabPool.Instance.TournamentManager);
		obj.transform.SetParent(transform, false);
		_tournamentManager = obj.GetComponent<TournamentManager>();
		_tournamentManager.GetAllTournaments();
		_tournamentManager.GetAllTeams();
	}

	public void Retry()
	{
		StartCoroutine(IERetryTournament());
	}

	/// <summary>
	/// A white mask covers the rebuild. History is cleared, and the saved ids restore the same
	/// tournament, group and team before the group stage is set up again.
	/// </summary>
	IEnumerator IERetryTournament()
	{
		CanvasManager.Instance.RetryBtn.gameObject.SetActive(false);
		CanvasManager.Instance.WhiteMask.gameObject.SetActive(true);
		_previousStates.Clear();
		_currentState = State.SMTemp;
		InitTournamentManager();
		_tournamentManager.CurrentTourament = _tournamentManager.AllTournaments.First(x => x.Id == _lastTournamentId);
		yield return new WaitForSeconds(1);
		_tournamentManager.GetAllGroupsAndRelatedTeams();
		_tournamentManager.MyGroup = _tournamentManager.GroupsOfTournament.First(x => x.Name == _lastGroupId);
		_tournamentManager.MyTeam = _tournamentManager.MyGroup.Teams.First(x => x.Id == _lastTeamId);
		_tournamentManager.SelectTeam();
		_tournamentManager.InitGroupStage();
		yield return new WaitForSeconds(1);
		CanvasManager.Instance.WhiteMask.gameObject.SetActive(false);
	}

	public void SelectTournament(Tournament tournament)
	{
		MyTournamentManager.CurrentTourament = tournament;
		_lastTournamentId = tournament.Id;
		CanvasManager.Instance.StartBtn.gameObject.SetActive(true);
	}

	public void SelectTeam(Group group, Team team)
	{
		MyTournamentManager.MyGroup = group;
		_lastGroupId = group.Name;
		MyTournamentManager.MyTeam = team;
		_lastTeamId = team.Id;
		CanvasManager.Instance.PlayBtn.gameObject.SetActive(true);
	}

	/// <summary>
	/// Parses the Text's current value, so non-numeric text throws. With "10", 5 and isIncreased
	/// true, it tweens linearly from 10 to 15, writing rounded values; with false it tweens to 5.
	/// </summary>
	public void ChangeIntegerEffect(Text textComp, int increaseAmount, float time, bool isIncreased)
	{
		int from = int.Parse(textComp.text);
		int to = 0;

		if (isIncreased)
		{
			to = from + increaseAmount;
		}
		else
		{
			to = from - increaseAmount;
		}

		iTween.ValueTo(textComp.gameObject, iTween.Hash("from", from, "to", to, "time", time, "onupdate", new System.Action<object>(x =>
		{
			textComp.text = Mathf.RoundToInt((float)x).ToString();
		}), "easetype", iTween.EaseType.linear));
	}

	/// <summary>
	/// Only on confirm is the all-star match set up and the Match event fired; a cancel does
	/// nothing.
	/// </summary>
	IEnumerator IEAskPlayingWithAllStar()
	{
		var popupConfimObj = PopupUtils.LoadConfirm(LanguageManager.Instance.SelectedLanguageModel.MsgAskPlayingAllStar);
		var loader = popupConfimObj.GetComponent<PopupConfirmLoader>();
		while (!loader.IsClosed)
		{
			yield return null;
		}

		if (!loader.IsConfirmed)
		{
			yield break;
		}

		MyTournamentManager.SetupAllStarMatch();
		EventManager.Match();
	}
	#endregion
	#region Singleton
	/// <summary>
	/// Cache behind the Instance property.
	/// </summary>
	static ControlCenter _instance;
	#endregion
}
