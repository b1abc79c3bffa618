/*
 * Runs a penalty shootout between team A, kicking with the human shot mode, and team B, kicking
 * with the bot shot mode, as a loop of coroutines named after the State values. Init resets the
 * counters and starts SMShooter. The shooter and keeper coroutines wait for the FinishShoot event
 * to raise a flag, score the kick, rebuild the ball and keeper, and hand off to SMEndTurn.
 * SMEndTurn either declares a winner through IESetWinner or alternates sides. The event handlers
 * and the coroutines share the flags _isShotFinished, _isGoal and _isHintTouched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Parse;

public class MatchLoader : MonoBehaviour {
	/// <summary>
	/// Each member name must equal a coroutine method name exactly, because FSM starts the
	/// coroutine from the name string.
	/// </summary>
	public enum State {
		SMShooter,
		SMKeeper,
		SMEndTurn
	}

	public Keeper CurrentKeeper { get; private set; }

	public Ball CurrentBall { get; private set; }
	/// <summary>
	/// Set only by IECreateMatch(true), which runs after a shooter turn. During the following
	/// keeper turn the keeper follows this ball until the hint is touched.
	/// </summary>
	public Ball   FakedBall    { get; private set; }

	public Transform BallHolder;
	public Transform KeeperHolder;

	public bool IsMatchCreated {
		get { return _isMatchCreated; }
	}

	public bool IsMatchStarted
	{
		get => _isMatchStarted;
		set => _isMatchStarted = value;
	}


	bool _isMatchCreated;
	bool _isMatchStarted;
	FootballMatch _match;
	/// <summary>
	/// The round counter starts at 1 and only goes up when SMEndTurn follows a keeper turn, so it
	/// advances once per pair of kicks.
	/// </summary>
	int _turn;
	/// <summary>
	/// Kicks taken by each side, used to count how many kicks the other side has left in the first
	/// five rounds.
	/// </summary>
	int _teamATurn;
	int _teamBTurn;
	bool _isSaved;
	bool _isMissed;
	bool _isJustInit;
	int _teamBUniformIndex;
	bool _isHintTouched;
	bool _isShotFinished;
	bool _isGoal;


	State _currentState;
	State _lastState;

	/// <summary>
	/// Filled by ChangeState and emptied by BackToPreviousState; the state coroutines set
	/// _currentState directly and push nothing here.
	/// </summary>
	List<State> _previousStates = new List<State>();

	bool _isSMReloaded;


	public int TeamBUniformIndex {
		get { return _teamBUniformIndex; }
	}

	void OnEnable() {
		EventManager.FinishShoot += OnFinishShoot;
		EventManager.TouchHint   += OnTouchHint;
	}

	void OnDisable() {
		EventManager.FinishShoot -= OnFinishShoot;
		EventManager.TouchHint   -= OnTouchHint;
	}

	/// <summary>
	/// Only the real ball's result ends a turn; shots from the fake ball are ignored here.
	/// </summary>
	void OnFinishShoot(bool isFake, bool isGoal, Area area) {
		if (!isFake) {
			_isShotFinished = true;
			_isGoal         = isGoal;
		}
	}


	/// <summary>
	/// Points the keeper at the real ball. SMKeeper reads the flag after its slider, and if it is
	/// set it skips the bot shot and clears the flag.
	/// </summary>
	void OnTouchHint() {
		CurrentKeeper.MyBall = CurrentBall;
		_isHintTouched       = true;
	}


	/// <summary>
	/// _isJustInit makes the first SMShooter build the ball and keeper before anything touches
	/// CurrentKeeper.
	/// </summary>
	public void Init(FootballMatch match) {
		_match       = match;
		Settings.Vars.OppoLevel = _match.TeamB.Level;
		_turn        = 1;
		_teamATurn   = 0;
		_teamBTurn   = 0;
		_isMatchStarted = false;
		_isJustInit  = true;
		_teamBUniformIndex = GetUniformIndex();
		_currentState = State.SMShooter;
		FSM();
	}


	public State CurrentState {
		get { return _currentState; }
	}

	void FSM() {
		Debug.Log("<color='magenta'>MatchLoader state: " + _currentState + "</color>");
		// StartCoroutine with a string is what lets QuitMatch stop the running state through
		// StopCoroutine with the same name.
		StartCoroutine(_currentState.ToString());
	}

	void ChangeState(State state) {
		_previousStates.Add(_currentState);
		_currentState = state;
	}

	/// <summary>
	/// Throws ArgumentOutOfRangeException when the list is empty, and it does not call FSM, so the
	/// new state only runs once something starts it.
	/// </summary>
	public void BackToPreviousState() {
		_lastState    = _currentState;
		_currentState = _previousStates[_previousStates.Count - 1];
		_previousStates.Remove(_previousStates[_previousStates.Count - 1]);
	}

	public void ReloadState() {
		_isSMReloaded = true;
	}

	public IEnumerator IEExitState(Transform holder) {
		yield return StartCoroutine(CanvasManager.Instance.IEFadeOut());
		yield return StartCoroutine(IECleanPanel(holder));
		holder.gameObject.SetActive(false);
	}

	public IEnumerator IEEnterState() {
		yield return StartCoroutine(CanvasManager.Instance.IEFadeIn());
	}

	/// <summary>
	/// Destroy only takes effect at the end of the frame, so the loop waits for childCount to reach
	/// zero before unloading unused assets.
	/// </summary>
	IEnumerator IECleanPanel(Transform holder) {
		if (holder != null) {
			foreach (Transform child in holder) {
				Destroy(child.gameObject);
			}
		}

		while (holder.childCount > 0) {
			yield return null;
		}

		Resources.UnloadUnusedAssets();
	}

	IEnumerator SMShooter() {
		if (_isJustInit) {
			_isJustInit = false;
			yield return StartCoroutine(IECreateMatch(false));
		}

		CurrentKeeper.SetLevel(_match.TeamB.Level);

		CurrentKeeper.SetUniform();
		// IsMatchStarted is set from outside this class; until then the keeper is set up but no
		// kick is allowed.
		while (!_isMatchStarted) {
			yield return null;
		}

		CurrentBall.ShootMode = BallRoot.Mode.Human;
		_teamATurn++;
		AudioManager.Instance.PlaySound(AudioManager.Instance.WhistleClip, AudioPlayer.FadeType.None, 0.7f);
		// Polled once per frame. After the popup and a one-second pause, the scene is rebuilt with
		// a fake ball for the keeper turn that follows. _lastState is set so SMEndTurn knows which
		// side just kicked.
		while (_currentState == State.SMShooter) {
			if (_isShotFinished) {
				_isShotFinished = false;
				yield return StartCoroutine(IECheckResultAndShowPopup());
				yield return new WaitForSeconds(1f);
				yield return StartCoroutine(IECreateMatch(true));
				_lastState    = _currentState;
				_currentState = State.SMEndTurn;
				break;
			}

			yield return null;
		}

		FSM();
	}

	IEnumerator SMKeeper() {
		// During bot kicks the keeper level is fixed at 7, while in shooter turns it uses team B's
		// level.
		CurrentKeeper.SetLevel(7);
		CurrentBall.ShootMode = BallRoot.Mode.Bot;
		yield return new WaitForSeconds(1f);
		AudioManager.Instance.PlaySound(AudioManager.Instance.WhistleClip, AudioPlayer.FadeType.None, 0.7f);
		// A hint marker shows the bot's target point for one second, then the slider runs before
		// the bot kicks.
		Vector3 hitPoint = Utils.SpawnRandomPoint(Goal.Instance.AimArea);
		GameObject hintObj = Instantiate(PrefabPool.Instance.Hint);
		hintObj.name   = "Hint";
		hintObj.transform.parent   = Goal.Instance.AimArea;
		hintObj.transform.position = hitPoint;
		Destroy(hintObj, 1f);
		yield return StartCoroutine(CanvasManager.Instance.RunBotShooterSlider());
		if (!_isHintTouched) {
			CurrentBall.ShootByBot(hitPoint);
		} else {
			_isHintTouched = false;
		}

		_teamBTurn++;
		while (_currentState == State.SMKeeper) {
			if (_isShotFinished) {
				_isShotFinished = false;
				yield return StartCoroutine(IECheckResultAndShowPopup());
				yield return new WaitForSeconds(1f);
				yield return StartCoroutine(IECreateMatch(false));
				_lastState    = _currentState;
				_currentState = State.SMEndTurn;
				break;
			}

			yield return null;
		}

		FSM();
	}

	/// <summary>
	/// Example of an early finish: after round 3's keeper turn, A has 3, B has 0 and _teamBTurn is
	/// 3. Because 3 &gt; 0 + (5 - 3), A wins. After A's kick in round 3, B has only kicked twice,
	/// so 3 &gt; 0 + 3 fails and play goes on.
	/// </summary>
	IEnumerator SMEndTurn() {
		print("Turn: " + _turn);
		if (_lastState == State.SMKeeper) {
			// From round 5 on, each finished round decides the match if the scores differ. A tie
			// falls through to the alternation below, which starts the next round.
			if (_turn >= 5) {
				if (_turn % 5 == 0) {
					CanvasManager.Instance.MyTopMenuLoader.ResetKickIcons();
				}

				if (_match.ScoreA > _match.ScoreB) {
					print("SMKeeper: _scoreA > _scoreB");
					yield return StartCoroutine(IESetWinner(_match.TeamA));
					yield break;
				}

				if (_match.ScoreB > _match.ScoreA) {
					print("SMKeeper: _scoreB > _scoreA");
					yield return StartCoroutine(IESetWinner(_match.TeamB));
					yield break;
				}

				_currentState = State.SMShooter;
				CanvasManager.Instance.MyTopMenuLoader.ResetKickIcons();
			}
			else {
				if (_match.ScoreA > _match.ScoreB) {
					if (_match.ScoreA > (_match.ScoreB + (5 - _teamBTurn))) {
						print("SMKeeper: _scoreA > _scoreB + (5 - _teamBTurn)");
						yield return StartCoroutine(IESetWinner(_match.TeamA));
						yield break;
					}
				}
				else if (_match.ScoreA < _match.ScoreB) {
					if (_match.ScoreB > (_match.ScoreA + (5 - _teamATurn))) {
						print("SMKeeper: _scoreB > _scoreA + (5 - _teamATurn)");
						yield return StartCoroutine(IESetWinner(_match.TeamB));
						yield break;
					}
				}
			}
		}
		else if (_lastState == State.SMShooter && _turn <= 5) {
			if (_match.ScoreA > _match.ScoreB) {
				if (_match.ScoreA > (_match.ScoreB + (5 - _teamBTurn))) {
					print("SMShooter: _scoreA > _scoreB + (5 - _teamBTurn)");
					yield return StartCoroutine(IESetWinner(_match.TeamA));
					yield break;
				}
			}
			else if (_match.ScoreA < _match.ScoreB) {
				if (_match.ScoreB > (_match.ScoreA + (5 - _teamATurn))) {
					print("SMShooter: _scoreB > _scoreA + (5 - _teamATurn)");
					yield return StartCoroutine(IESetWinner(_match.TeamB));
					yield break;
				}
			}
		}

		// A shooter turn hands over to the keeper; a keeper turn closes the round, so the round
		// counter goes up.
		if (_lastState == State.SMShooter) {
			_currentState = State.SMKeeper;
		}
		else {
			_currentState = State.SMShooter;
			_turn++;
		}

		FSM();
	}

	/// <summary>
	/// The Ball and Keeper components sit on child 0 of their prefab, so destroying the parent
	/// removes the whole instance. Because Destroy is deferred, the old and new objects exist
	/// together for the rest of this frame.
	/// </summary>
	IEnumerator IECreateMatch(bool isBallFaked) {
		foreach (Transform child in BallHolder) {
			if (child.gameObject.name == "Clone") {
				Destroy(child.gameObject);
			}
		}

		if (CurrentBall != null) {
			Destroy(CurrentBall.transform.parent.gameObject);
		}

		if (CurrentKeeper != null) {
			Destroy(CurrentKeeper.transform.parent.gameObject);
		}

		if (FakedBall != null) {
			Destroy(FakedBall.transform.parent.gameObject);
		}

		GameObject ballObj = Instantiate(PrefabPool.Instance.BallPrefab);
		// Passing false keeps the prefab's local position relative to the holder.
		ballObj.transform.SetParent(BallHolder, false);
		CurrentBall = ballObj.transform.GetChild(0).GetComponent<Ball>();
		CurrentBall.Reset();
		GameObject keeperObj = Instantiate(PrefabPool.Instance.KeeperPrefab);
		keeperObj.transform.SetParent(KeeperHolder, false);
		CurrentKeeper = keeperObj.transform.GetChild(0).GetComponent<Keeper>();
		if (isBallFaked) {
			FakedBall            = CreateFakeBall();
			CurrentKeeper.MyBall = FakedBall;

		}
		else {
			CurrentKeeper.MyBall = CurrentBall;
		}

		CurrentKeeper.Reset();

		SlowMotion.Instance.Reset();
		EventManager.InitMatch();


		yield return null;
	}

	/// <summary>
	/// Needs CurrentBall to exist already. Collisions between the two balls are turned off so the
	/// fake ball cannot push the real one.
	/// </summary>
	public Ball CreateFakeBall() {
		GameObject obj = Instantiate(PrefabPool.Instance.BallPrefab);
		obj.name = "FakeBall";
		obj.transform.SetParent(BallHolder, false);
		GameObject fakeBallObj = obj.transform.GetChild(0).gameObject;
		fakeBallObj.name = "FakeBall";
		Physics.IgnoreCollision(fakeBallObj.GetComponent<SphereCollider>(),
		                        CurrentBall.transform.GetComponent<SphereCollider>());
		Ball ballScript = fakeBallObj.GetComponent<Ball>();
		ballScript.IsFake = true;
		return ballScript;
	}


	/// <summary>
	/// A goal in a shooter turn counts for A. A goal in a keeper turn counts for B and shows the
	/// IsMissed text, and a non-goal there shows IsSaved. The loop waits until the popup object is
	/// destroyed, which Unity's null check detects.
	/// </summary>
	IEnumerator IECheckResultAndShowPopup() {
		GameObject popupObj = null;
		if (_isGoal) {
			if (_currentState == State.SMShooter) {
				_match.ScoreA++;
				CanvasManager.Instance.MyTopMenuLoader.UpdateScore(TopMenuLoader.Position.Left, true);
				popupObj = EffectUtils.LoadEffectGoal(EffectShootResultLoader.TextType.IsGoal);
			}
			else {
				_match.ScoreB++;
				CanvasManager.Instance.MyTopMenuLoader.UpdateScore(TopMenuLoader.Position.Right, true);
				popupObj = EffectUtils.LoadEffectGoal(EffectShootResultLoader.TextType.IsMissed);
			}
		}
		else {
			if (_currentState == State.SMShooter) {
				CanvasManager.Instance.MyTopMenuLoader.UpdateScore(TopMenuLoader.Position.Left, false);
				popupObj = EffectUtils.LoadEffectGoal(EffectShootResultLoader.TextType.IsMissed);
			}
			else {
				CanvasManager.Instance.MyTopMenuLoader.UpdateScore(TopMenuLoader.Position.Right, false);
				popupObj = EffectUtils.LoadEffectGoal(EffectShootResultLoader.TextType.IsSaved);
			}
		}

		while (popupObj != null) {
			yield return null;
		}
	}

	/// <summary>
	/// With force set, the half-second pause is skipped. IsSMMatchEnd is raised only after the
	/// tournament has recorded the result.
	/// </summary>
	IEnumerator IESetWinner(Team team, bool force = false) {
		ControlCenter.Instance.MyTournamentManager.LetTeamWin(team.Id, false);
		ControlCenter.Instance.MyTournamentManager.FinishCurrentMatch();
		if (!force) {
			yield return new WaitForSeconds(.5f);
		}

		ControlCenter.Instance.IsSMMatchEnd = true;
	}

	/// <summary>
	/// Forfeits the match: the objects are cleared, the running state coroutine is stopped by name,
	/// and B is given a 0-3 win right away.
	/// </summary>
	public void QuitMatch() {
		foreach (Transform ball in BallHolder) {
			Destroy(ball.gameObject);
		}

		foreach (Transform keeper in KeeperHolder) {
			Destroy(keeper.gameObject);
		}

		StopCoroutine(_currentState.ToString());
		_match.ScoreA = 0;
		_match.ScoreB = 3;
		StartCoroutine(IESetWinner(_match.TeamB, true));
	}


	int GetUniformIndex() {
		int count = ResourcePool.Instance.OppoSkins.Count;
		// The integer overload excludes its upper bound, so the result lies from 0 to count - 1,
		// and it returns 0 when count is 0.
		return UnityEngine.Random.Range(0, count);
	}

	static MatchLoader _instance;

	/// <summary>
	/// Searches the scene on every access until an instance is found, and returns null if none
	/// exists.
	/// </summary>
	public static MatchLoader Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(MatchLoader)) as MatchLoader;
			}

			return _instance;
		}
	}
}
