/*
 * Runs the tournament schedule screen as a coroutine state machine. Each State value names a
 * coroutine that spawns that stage's prefab under Content and plays its move-in. It then waits
 * until _currentState changes, plays the move-out and calls FSM to start the next state's
 * coroutine. Init maps a TournamentManager stage to a state and starts the cycle, and IEExit ends
 * it by switching to SMExit and waiting for _isSMExit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScheduleLoader : MonoBehaviour
{

    /// <summary>
    /// Member names must match the private coroutine methods exactly, because FSM starts coroutines
    /// by the enum's ToString name; renaming only one side makes StartCoroutine fail to find the
    /// method.
    /// </summary>
    public enum State
    {
        SMGroup,
        SMRoundOf16,
        SMQuarterFinals,
        SMSemiFinals,
        SMFinal,
        SMExit
    }

    public Transform Top;
    public Text Title;
    public Image SubTitleBg;
    public Text SubTitle;
    public Transform Content;

    private State _currentState;
    /// <summary>
    /// Set only by the SMExit coroutine; IEExit polls it to know the exit state was reached.
    /// </summary>
    private bool _isSMExit = false;
    private static ScheduleLoader _instance;

    #region SM
    /// <summary>
    /// A stage with no case here leaves _currentState unchanged, which on a fresh instance is
    /// SMGroup, the enum's zero value.
    /// </summary>
    public void Init(TournamentManager.Stage stage)
    {
        switch (stage)
        {
            case TournamentManager.Stage.Group:
                _currentState = State.SMGroup;
                break;
            case TournamentManager.Stage.RoundOf16:
                _currentState = State.SMRoundOf16;
                break;
            case TournamentManager.Stage.QuarterFinals:
                _currentState = State.SMQuarterFinals;
                break;
            case TournamentManager.Stage.SemiFinals:
                _currentState = State.SMSemiFinals;
                break;
            case TournamentManager.Stage.Final:
                _currentState = State.SMFinal;
                break;
        }
        FSM();
    }

    public void FSM()
    {
        Debug.Log("<color='magenta'>Schedule loader state " + _currentState + "</color>");
        // Unity runs the coroutine up to its first yield before returning, so the stage prefab
        // already exists when ChangeTitle runs.
        StartCoroutine(_currentState.ToString());
        ChangeTitle();
    }

    private IEnumerator SMGroup()
    {
        GameObject obj = Instantiate(PrefabPool.Instance.GroupStage);
        // Passing false keeps the prefab's local layout values inside Content instead of
        // preserving its world position.
        obj.transform.SetParent(Content, false);
        StageGroupLoader loader = obj.GetComponent<StageGroupLoader>();
        // The group loader's setup is itself a coroutine and finishes before the move-in, unlike
        // the knockout loaders whose Init is synchronous.
        yield return StartCoroutine(loader.IEInit());
        yield return StartCoroutine(loader.IEMoveIn());
        // Polls once per frame until another caller assigns a different state, such as IEExit
        // setting SMExit; then the move-out plays and FSM starts that state's coroutine.
        while (_currentState.Equals(State.SMGroup))
        {
            yield return null;
        }
        yield return StartCoroutine(loader.IEMoveOut());
        FSM();
    }

    private IEnumerator SMRoundOf16()
    {
        GameObject stageObj = Instantiate(PrefabPool.Instance.KnockoutR16Prefab);
        stageObj.transform.SetParent(Content, false);
        KnockoutR16Loader loader = stageObj.GetComponent<KnockoutR16Loader>();
        loader.Init();
        yield return StartCoroutine(loader.IEMoveIn());
        while (_currentState.Equals(State.SMRoundOf16))
        {
            yield return null;
        }
        yield return StartCoroutine(loader.IEMoveOut());
        FSM();
    }

    private IEnumerator SMQuarterFinals()
    {
        GameObject stageObj = Instantiate(PrefabPool.Instance.KnockoutQuarterFinalsPrefab);
        stageObj.transform.SetParent(Content, false);
        KnockoutQuarterFinalsLoader loader = stageObj.GetComponent<KnockoutQuarterFinalsLoader>();
        loader.Init();
        yield return StartCoroutine(loader.IEMoveIn());
        while (_currentState.Equals(State.SMQuarterFinals))
        {
            yield return null;
        }
        yield return StartCoroutine(loader.IEMoveOut());
        FSM();
    }

    private IEnumerator SMSemiFinals()
    {
        GameObject stageObj = Instantiate(PrefabPool.Instance.KnockoutSemiFinalsPrefab);
        stageObj.transform.SetParent(Content, false);
        KnockoutSemiFinalsLoader loader = stageObj.GetComponent<KnockoutSemiFinalsLoader>();
        loader.Init();
        yield return StartCoroutine(loader.IEMoveIn());
        while (_currentState.Equals(State.SMSemiFinals))
        {
            yield return null;
        }
        yield return StartCoroutine(loader.IEMoveOut());
        FSM();
    }

    private IEnumerator SMFinal()
    {
        GameObject stageObj = Instantiate(PrefabPool.Instance.KnockoutFinalPrefab);
        stageObj.transform.SetParent(Content, false);
        KnockoutFinalLoader loader = stageObj.GetComponent<KnockoutFinalLoader>();
        loader.Init();
        yield return StartCoroutine(loader.IEMoveIn());
        while (_currentState.Equals(State.SMFinal))
        {
            yield return null;
        }
        yield return StartCoroutine(loader.IEMoveOut());
        FSM();
    }

    private IEnumerator SMExit()
    {
        // Unlike the stage coroutines, this one never calls FSM, so no further stage loads.
        _isSMExit = true;
        yield return null;
    }
    #endregion

    /// <summary>
    /// Yielding on this blocks until the active stage has moved out and SMExit has run.
    /// </summary>
    public IEnumerator IEExit()
    {
        CanvasManager.Instance.MatchBtn.gameObject.SetActive(false);
        CanvasManager.Instance.NextStageBtn.gameObject.SetActive(false);
        _currentState = State.SMExit;
        while (_isSMExit == false)
        {
            yield return null;
        }
    }

    public void ChangeTitle()
    {
        // SMExit has no case, so the header keeps whatever the last stage set.
        switch (_currentState)
        {
            case State.SMGroup:
                Title.text = LanguageManager.Instance.SelectedLanguageModel.Group;
                SubTitle.gameObject.SetActive(false);
                SubTitleBg.gameObject.SetActive(false);
                break;
            case State.SMRoundOf16:
                Title.text = LanguageManager.Instance.SelectedLanguageModel.Knockout;
                SubTitle.gameObject.SetActive(true);
                SubTitle.text = LanguageManager.Instance.SelectedLanguageModel.R16;
                SubTitleBg.gameObject.SetActive(true);
                break;
            // These cases only replace the subtitle text, leaving the title and subtitle
            // visibility as previously set.
            case State.SMQuarterFinals:
                SubTitle.text = LanguageManager.Instance.SelectedLanguageModel.QuarterFinals;
                break;
            case State.SMSemiFinals:
                SubTitle.text = LanguageManager.Instance.SelectedLanguageModel.SemiFinals;
                break;
            case State.SMFinal:
                SubTitle.text = LanguageManager.Instance.SelectedLanguageModel.Finals;
                break;
        }
    }

    #region Singleton
    public static ScheduleLoader Instance
    {
        get
        {
            // Unity's null check also treats a destroyed instance as null, so a stale cached
            // reference triggers a fresh scene search; null is returned if none exists.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ScheduleLoader)) as ScheduleLoader;
            }
            return _instance;
        }
    }
    #endregion
}
