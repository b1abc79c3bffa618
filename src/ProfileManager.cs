/*
 * Keeps the current Profile and turns match events into saved score and cup changes. While
 * enabled, it listens to EventManager events. A real shot result goes through
 * IncreaseScore(PointType), which scales points by opponent level, plays the point effects and
 * raises EventManager.IncreaseScore. That event comes back to OnIncreaseScore, which updates and
 * saves the profile. IEInit must run before any of these events arrive, because _curProfile stays
 * null until then.
 */
using UnityEngine;
using System.Collections;

public class ProfileManager : MonoBehaviour {

    public enum PointType {
        Goal,
        Post,
        Save,
    }

    /// <summary>
    /// Null until IEInit creates it; every event handler reads it without a null check.
    /// </summary>
    Profile _curProfile;
    public Profile CurProfile {
        get {
            return _curProfile;
        }
    }

    private static ProfileManager _instance;
    /// <summary>
    /// Finds the scene instance on first access and caches it; returns null if no ProfileManager
    /// exists in the scene.
    /// </summary>
    public static ProfileManager Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType(typeof(ProfileManager)) as ProfileManager;
            }

            return _instance;
        }
    }

    /// <summary>
    /// Subscriptions are paired one-for-one with OnDisable so a disabled or destroyed manager stops
    /// receiving static events.
    /// </summary>
    void OnEnable() {
        EventManager.EndMatch += OnEndMatch;
        EventManager.FinishShoot += OnFinishShoot;
        EventManager.FinishAllStarMatch += OnFinishAllStarMatch;
        EventManager.CompleteAllStages += OnCompleteAllStages;

        EventManager.IncreaseScore += OnIncreaseScore;
        EventManager.DecreaseScore += OnDecreaseScore;
        EventManager.IncreaseCup += OnIncreaseCup; 
    }

    void OnDisable() {
        EventManager.EndMatch -= OnEndMatch;
        EventManager.FinishShoot -= OnFinishShoot;
        EventManager.FinishAllStarMatch -= OnFinishAllStarMatch;
        EventManager.CompleteAllStages -= OnCompleteAllStages;

        EventManager.IncreaseScore -= OnIncreaseScore;
        EventManager.DecreaseScore -= OnDecreaseScore;
        EventManager.IncreaseCup -= OnIncreaseCup;
    }

    void OnEndMatch() {
        SaveProfile();
    }

    /// <summary>
    /// Fake shots are ignored entirely, so they never award points.
    /// </summary>
    void OnFinishShoot(bool isFake, bool isGoal, Area area) {

        if (isFake) {
            return;
        }

        // Goals score only in SMShooter, and misses count as saves only in SMKeeper; Post
        // is never awarded here.
        if (isGoal) {
            if (MatchLoader.Instance.CurrentState == MatchLoader.State.SMShooter) {
                IncreaseScore(PointType.Goal);
            }
        } else if (MatchLoader.Instance.CurrentState == MatchLoader.State.SMKeeper) {
            IncreaseScore(PointType.Save);
        }
    }

    /// <summary>
    /// Every score change is saved immediately, not only at match end.
    /// </summary>
    void OnIncreaseScore(int amount) {
        _curProfile.Score += amount;

        _curProfile.SaveScore();
    }

    void OnDecreaseScore(int amount) {
        _curProfile.Score -= amount;

        _curProfile.SaveScore();
    }

    /// <summary>
    /// Each cup gain also records an achievement for the tournament the tournament manager
    /// currently holds.
    /// </summary>
    void OnIncreaseCup(int amount) {
        _curProfile.Cup += amount;

        _curProfile.SaveCup();

        //Achievement
        _curProfile.AchieveTournament(ControlCenter.Instance.MyTournamentManager.CurrentTourament);
    }

    void OnCompleteAllStages() {
        // Goes through EventManager rather than calling the handlers directly, so other listeners
        // see the reward too.
        EventManager.IncreaseScore(GetBonusByOppoLevel(10));
        EventManager.IncreaseCup(1);
    }

    void OnFinishAllStarMatch() {
        EventManager.IncreaseScore(GetBonusByOppoLevel(10));
    }

    /// <summary>
    /// Creates the profile and shows its score and cup in the canvas texts.
    /// </summary>
    public IEnumerator IEInit() {
        _curProfile = new Profile();

        CanvasManager.Instance.Score.text = _curProfile.Score.ToString();
        CanvasManager.Instance.Cup.text = _curProfile.Cup.ToString();

        yield return null;
    }

    #region Save

    void SaveProfile() {
        _curProfile.SaveScore();
        _curProfile.SaveCup();
    }

    #endregion

    /// <summary>
    /// Base points are Goal 2, Post 1 and Save 2; an unlisted type stays 0.
    /// </summary>
    void IncreaseScore(PointType type) {
        int amount = 0;
        switch (type) {
            case PointType.Goal:
                amount = 2;
                break;
            case PointType.Post:
                amount = 1;
                break;
            case PointType.Save:
                amount = 2;
                break;
            default:
                break;
        }

        // The effect and counter animation use the scaled amount, so they match what is added.
        amount = GetBonusByOppoLevel(amount);

        //FX
        EffectUtils.LoadIncreasePointEffect(amount);

        ControlCenter.Instance.ChangeIntegerEffect(CanvasManager.Instance.ScoreText,
            amount, 1f, true);

		// This handler's own OnIncreaseScore receives the event and applies the amount.
		EventManager.IncreaseScore(amount);
    }

    /// <summary>
    /// Adds half the base per opponent level, for example bonus 2 at level 1 gives 2 + 1 = 3.
    /// Mathf.Round sends halves to the even number, so bonus 1 at level 3 gives 2.5, then 2.
    /// </summary>
    int GetBonusByOppoLevel(int bonus) {
        return (int)Mathf.Round(bonus + (bonus * Settings.Vars.OppoLevel * .5f));
    }
}
