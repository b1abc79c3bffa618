/*
 * Runs one tournament for the user's team: loads tournaments and teams from JSON resources, builds
 * the user's group schedule, simulates the other matches, decides who qualifies and pairs
 * qualifiers into knockout rounds until one team remains. Play advances through repeated IEAnalyze
 * calls, which step _checkingMatchIndex through CurMatches, simulate non-user matches and start
 * IEQualify at the end of a stage; AdvanceNextStage then moves _curStage forward. The current
 * match, the qualified list and HistoryMatches are shared across stages.
 * GetAllGroupsAndRelatedTeams needs GetAllTeams and CurrentTourament first, and InitGroupStage
 * needs MyTeam and MyGroup.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;
using System;

public class TournamentManager : MonoBehaviour
{
    public const int MaximumTeamsForRoundOf16 = 16;
    public const int MaximumTeamsForQuarterStage = 8;
    public const int MaximumTeamsForSemiFinalStage = 4;
    public const int MaximumTeamsForFinalStage = 2;
    private List<Team> _allTeams;
    public Tournament CurrentTourament { get; set; }
    public List<Tournament> AllTournaments { get; set; }
    public List<Group> GroupsOfTournament { get; private set; }
    public Group MyGroup { get; set; }
    /// <summary>
    /// Starts at 1 and IEAnalyze raises it after each settled group round; SimulateMatch treats
    /// round 3 specially.
    /// </summary>
    private int _groupRound = 1;

    public int GroupRound
    {
        get { return _groupRound; }
        set { _groupRound = value; }
    }

    public Team MyTeam { get; set; }
    private List<Team> _tournamentTeams { get; set; }
    private List<Team> _qualifiedTeams { get; set; }

    public bool IsTieBreakingAvailable { get; private set; }

    public bool IsRO16Available { get; private set; }

    private static int _matchId = 0;

    public static int MatchId
    {
        get { return _matchId; }
        set { _matchId = value; }
    }

    public List<FootballMatch> HistoryMatches { get; set; }
    public List<FootballMatch> CurMatches { get; set; }
    private FootballMatch _curMatch;

    public FootballMatch CurMatch
    {
        get
        {
            return _curMatch;
        }
    }

    public enum Stage
    {
        Group,
        RoundOf16,
        QuarterFinals,
        SemiFinals,
        Final,
        End,
    }

    private Stage _curStage;

    public Stage CurStage => _curStage;

    private void Awake()
    {
        GroupsOfTournament = new List<Group>();
        _tournamentTeams = new List<Team>();
        CurMatches = new List<FootballMatch>();
        _qualifiedTeams = new List<Team>();
        HistoryMatches = new List<FootballMatch>();
    }

    public void GetAllTournaments()
    {
        TextAsset asset = Resources.Load<TextAsset>("Data/tournaments");
        AllTournaments = JsonConvert.DeserializeObject<List<Tournament>>(asset.text);
    }

    public void GetAllTeams()
    {
        TextAsset asset = Resources.Load<TextAsset>("Data/teams");
        _allTeams = JsonConvert.DeserializeObject<List<Team>>(asset.text);

        Debug.Log("<color='green'>All teams count </color> " + _allTeams.Count);
    }

    public void GetAllGroupsAndRelatedTeams()
    {
        GroupsOfTournament = CurrentTourament.Groups;

        foreach (Group group in GroupsOfTournament)
        {
            // Team Id'lere göre Team'leri ekle
            for (int i = 0; i < group.TeamIds.Count; i++)
            {
                // First throws if a listed id has no matching team in _allTeams.
                Team team = _allTeams.First(x => x.Id == group.TeamIds[i]);
                group.Teams.Add(team);
            }

            _tournamentTeams.AddRange(group.Teams);
        }


        // 32 teams play a round of 16 without tie-breakers; 16 teams go from groups straight to
        // the quarter-finals; any other count plays a round of 16 topped up by GetTiebreakers,
        // e.g. six groups give 12 group qualifiers and 16 - 12 = 4 tie-breakers.
        if (_tournamentTeams.Count == 32)
        {
            IsTieBreakingAvailable = false;
            IsRO16Available = true;
        }
        else if (_tournamentTeams.Count == MaximumTeamsForRoundOf16)
        {
            IsTieBreakingAvailable = false;
            IsRO16Available = false;
        }
        else
        {
            IsTieBreakingAvailable = true;
            IsRO16Available = true;
        }
    }

    public void InitGroupStage()
    {
        // CurMatches[0] is the user's first match because GetGroupMatches adds the user's match
        // first in each round.
        CurMatches = GetGroupMatches();
        HistoryMatches.AddRange(CurMatches);
        _curMatch = CurMatches[0];
    }

    private void InitKnockoutStage()
    {
        // Index 0 holds the user's match because IEQualify puts MyTeam first and Where keeps that
        // order; every other match (Count - 1) is left for simulation.
        CurMatches = GetKnockoutMatches();
        HistoryMatches.AddRange(CurMatches);
        _curMatch = CurMatches[0];
        _matchCountToSimulate = CurMatches.Count - 1;
        // WinCount is cleared so that after this round IEQualify can keep just the teams with one
        // win.
        foreach (Team team in _qualifiedTeams)
        {
            team.Reset();
        }

        EventManager.InitStage.Invoke();
    }

    public void AdvanceNextStage()
    {
        // Stages follow enum order through _curStageIndex; without a round of 16 the group stage
        // jumps two steps, Group (0) to QuarterFinals (2).
        _curStageIndex++;
        if (_curStage == Stage.Group && !IsRO16Available)
        {
            _curStageIndex++;
        }

        _curStage = (Stage)_curStageIndex;

        ControlCenter.Instance.ReloadState();

        Debug.Log("AdvanceNextStage: " + _curStage);
    }

    private List<FootballMatch> GetGroupMatches()
    {
        List<FootballMatch> matches = new List<FootballMatch>();
        // Works on a copy so MyGroup.Teams keeps its order; teams[2] below needs at least three
        // opponents.
        List<Team> teams = MyGroup.Teams.ToList();

        foreach (Team team in teams.ToList())
        {
            if (team.Id == MyTeam.Id)
            {
                teams.Remove(team);
            }
        }

        teams.Shuffle();

        // Each pass pairs the user with teams[2] and the other two together, then rotates teams[2]
        // to the front: opponents [X,Y,Z] give U-Z and X-Y, then U-Y and Z-X, then U-X and Y-Z, so
        // every pair meets once and even indexes hold user matches.
        for (int i = 0; i < teams.Count; i++)
        {
            FootballMatch match1 = new FootballMatch(MyTeam, teams[2]);
            match1.HasUser = true;
            FootballMatch match2 = new FootballMatch(teams[0], teams[1]);

            matches.Add(match1);
            matches.Add(match2);

            Team temp = teams[2];
            teams.Remove(temp);
            teams.Insert(0, temp);
        }


        return matches;
    }

    private List<FootballMatch> GetKnockoutMatches()
    {
        List<FootballMatch> matches = new List<FootballMatch>();
        int count = 0;
        // Takes teams in adjacent pairs (0,1), (2,3) and so on, making a match at every odd index;
        // an unpaired last team gets none.
        for (int i = 0; i < _qualifiedTeams.Count; i++)
        {
            if (count == 0)
            {
                count++;
                continue;
            }
            else if (count == 1)
            {
                count = 0;
                FootballMatch match = new FootballMatch(_qualifiedTeams[i - 1], _qualifiedTeams[i]);
                matches.Add(match);
            }
        }

        return matches;
    }

    public IEnumerator IEAnalyze()
    {
        if (_curStage == Stage.Group)
        {
            Debug.Log("<color='green'> IEAnalyze Group </color>");
            // When the user's match at an even index is finished, the next index is its paired
            // match, which is simulated; the index then lands on the next round's user match, e.g.
            // 0, then 1 simulated, then 2.
            if (CurMatches[_checkingMatchIndex].IsFinished)
            {
                _curMatch.IsTracking = false;

                _checkingMatchIndex++;
                _curMatch = CurMatches[_checkingMatchIndex];
                SimulateMatch(false);
                _checkingMatchIndex++;

                // Standings are re-sorted after every round; OrderByDescending is stable, so level
                // teams keep their earlier order.
                MyGroup.Teams = MyGroup.Teams.OrderByDescending(x => x.GroupPointCount).ToList();

                // With six group matches, index 6 ends the stage and IEQualify decides who
                // advances.
                if (_checkingMatchIndex >= CurMatches.Count)
                {
                    _checkingMatchIndex = 0;
                    yield return StartCoroutine(IEQualify());
                }
                else
                {
                    _curMatch = CurMatches[_checkingMatchIndex];
                    _curMatch.IsTracking = true;
                    _groupRound++;
                }
            }
            else
            {
                _curMatch.IsTracking = true;
            }
        }
        else
        {
            Debug.Log("<color='green'> IEAnalyze Knockout </color>");
            // _initCount alternates, so the knockout stage is rebuilt on the first of each pair of
            // calls and the second call only resets the flag.
            if (_initCount == 0)
            {
                InitKnockoutStage();
                _initCount++;
            }
            else
            {
                _initCount = 0;
            }

            if (CurMatches[_checkingMatchIndex].IsFinished)
            {
                _curMatch.IsTracking = false;

                // Non-user matches are simulated one per frame from index 1 up; with 4 matches the
                // index goes 0 to 3, then the increment below makes it 4 and IEQualify runs.
                while (_matchCountToSimulate > 0)
                {
                    _checkingMatchIndex++;
                    _curMatch = CurMatches[_checkingMatchIndex];
                    SimulateMatch(false);
                    _matchCountToSimulate--;

                    yield return null;
                }

                _checkingMatchIndex++;
                if (_checkingMatchIndex >= CurMatches.Count)
                {
                    _checkingMatchIndex = 0;
                    yield return StartCoroutine(IEQualify());
                }
            }
        }
    }

    private int _checkingMatchIndex;
    private int _matchCountToSimulate;

    private int _curStageIndex;
    private int _initCount;

    private IEnumerator IEQualify()
    {
        if (_curStage == Stage.Group)
        {
            // The top two of the user's group qualify, in the order of the last sort in IEAnalyze.
            MyGroup.Teams[0].IsQualified = true;
            _qualifiedTeams.Add(MyGroup.Teams[0]);
            MyGroup.Teams[1].IsQualified = true;
            _qualifiedTeams.Add(MyGroup.Teams[1]);

            if (!_qualifiedTeams.Contains(MyTeam))
            {
                // With tie-breaking the user also goes through from third place; otherwise third
                // place counts only when level on points with second, and then the two swap places
                // and the user takes second's slot in _qualifiedTeams.
                if (IsTieBreakingAvailable)
                {
                    if (MyGroup.Teams[2] == MyTeam)
                    {
                        _qualifiedTeams.Add(MyTeam);
                    }
                    else
                    {
                        EventManager.FailedToAdvanceStage.Invoke();
                        yield break;
                    }
                }
                else
                {
                    if (MyGroup.Teams[2] == MyTeam && MyGroup.Teams[2].GroupPointCount == MyGroup.Teams[1].GroupPointCount)
                    {
                        //2. ve 3. takımı İllegal bir şekilde yer değiştiriyoruz, hile bu...
                        Team temp = MyGroup.Teams[2];
                        MyGroup.Teams[2] = MyGroup.Teams[1];
                        MyGroup.Teams[1] = temp;
                        MyGroup.Teams[2].IsQualified = false;
                        _qualifiedTeams[1] = temp;
                    }
                    else
                    {
                        EventManager.FailedToAdvanceStage.Invoke();
                        yield break;
                    }
                }
            }

            // Other groups send two randomly chosen teams, not their top two; the shuffle also
            // reorders those groups' Teams lists.
            foreach (Group group in GroupsOfTournament)
            {
                if (group != MyGroup)
                {
                    _qualifiedTeams.AddRange(GetTwoRandomTeamsFromGroup(group));
                }
            }

            if (IsTieBreakingAvailable)
            {
                _qualifiedTeams.AddRange(GetTiebreakers());
            }

            // Shuffling randomises pairings, then MyTeam is swapped to index 0 so
            // GetKnockoutMatches puts the user in the first match.
            _qualifiedTeams.Shuffle();

            int idx = _qualifiedTeams.FindIndex(x => x.Id == MyTeam.Id);
            Team item = _qualifiedTeams[idx];
            _qualifiedTeams[idx] = _qualifiedTeams[0];
            _qualifiedTeams[0] = item;

            MyTeam.IsQualified = true;
            EventManager.QualifiedToAdvanceStage.Invoke();
        }
        else
        {
            // WinCount was reset at stage start, so WinCount == 1 keeps this round's winners; a
            // match with equal scores gives neither team a win.
            _qualifiedTeams = _qualifiedTeams.Where(x => x.WinCount == 1).ToList();
            if (_qualifiedTeams.Contains(MyTeam))
            {
                MyTeam.IsQualified = true;

                if (_qualifiedTeams.Count == 1)
                {
                    Debug.Log("You are the champion");
                    EventManager.CompleteAllStages.Invoke();
                    ServiceManager.AdsUtil.ShowAds();
                }
                else
                {
                    EventManager.QualifiedToAdvanceStage.Invoke();
                }
            }
            else
            {
                EventManager.FailedToAdvanceStage.Invoke();
            }
        }

        Debug.Log("<color='green'>QualifiedTeams.Count </color>" + _qualifiedTeams.Count);
        yield return null;
    }

    public void MoveSelectedTeamToTop()
    {
        int idx = MyGroup.Teams.FindIndex(x => x.Id == MyTeam.Id);
        MyGroup.Teams.RemoveAt(idx);
        MyGroup.Teams.Insert(0, MyTeam);
    }

    public void SelectTeam()
    {
        MoveSelectedTeamToTop();

        ControlCenter.Instance.ChangeState(ControlCenter.State.SMShedule);
    }

    public void SimulateMatch(bool isUser)
    {
        if (isUser)
        {
            int rndm = UnityEngine.Random.Range(0, 10);
            if (rndm < 11)
            {
                LetTeamWin(_curMatch.TeamA.Id, true);
            }
            else
            {
                LetTeamWin(_curMatch.TeamB.Id, true);
            }
        }
        else
        {
            // In group round three the other match is decided by standings: more points wins and a
            // tie goes to TeamA; points come from the last match in CurMatches, which is the
            // current match when IEAnalyze reaches round three.
            if (_curStage == Stage.Group && GroupRound == 3)
            {
                FootballMatch lastMatch = CurMatches.Last();
                int teamAPoint = lastMatch.TeamA.GroupPointCount;
                int teamBPoint = lastMatch.TeamB.GroupPointCount;

                if (teamAPoint > teamBPoint)
                {
                    LetTeamWin(_curMatch.TeamA.Id, true);
                }
                else if (teamAPoint < teamBPoint)
                {
                    LetTeamWin(_curMatch.TeamB.Id, true);
                }
                else
                {
                    LetTeamWin(_curMatch.TeamA.Id, true);
                }
            }
            else
            {
                // Random.Range with ints excludes the upper bound, so values 0-9 give TeamA a 5 in
                // 10 chance.
                int rndm = UnityEngine.Random.Range(0, 10);
                if (rndm < 5)
                {
                    LetTeamWin(_curMatch.TeamA.Id, true);
                }
                else
                {
                    LetTeamWin(_curMatch.TeamB.Id, true);
                }
            }
        }

        FinishCurrentMatch();
    }

    public void LetTeamWin(string teamId, bool isSimulated)
    {
        Team teamA = _curMatch.TeamA;
        Team teamB = _curMatch.TeamB;

        if (isSimulated)
        {
            // A random score pair is drawn and its first value goes to the named team, e.g. {2,1}
            // for TeamB sets ScoreB 2 and ScoreA 1; an id matching neither team leaves the scores
            // as they were.
            int[] result = Settings.Vars.SimulatedResult[UnityEngine.Random.Range(0, Settings.Vars.SimulatedResult.Count)];
            if (teamA.Id == teamId)
            {
                _curMatch.ScoreA = result[0];
                _curMatch.ScoreB = result[1];
            }
            else if (teamB.Id == teamId)
            {
                _curMatch.ScoreB = result[0];
                _curMatch.ScoreA = result[1];
            }
        }

        // Three points and a win go to the higher score and a loss to the lower; equal scores
        // change nothing, and with isSimulated false the match's existing scores decide.
        if (_curMatch.ScoreA > _curMatch.ScoreB)
        {
            teamA.GroupPointCount += 3;
            teamA.WinCount++;
            teamB.GroupPointCount = teamB.GroupPointCount;
            teamB.LoseCount += 1;
        }
        else if (_curMatch.ScoreA < _curMatch.ScoreB)
        {
            teamB.GroupPointCount += 3;
            teamB.WinCount++;
            teamA.GroupPointCount = teamA.GroupPointCount;
            teamA.LoseCount += 1;
        }
    }

    private List<Team> GetTwoRandomTeamsFromGroup(Group group)
    {
        group.Teams.Shuffle();

        List<Team> teams = new List<Team>() { group.Teams[0], group.Teams[1] };

        return teams;
    }

    private List<Team> GetTiebreakers()
    {
        List<Team> teams = _tournamentTeams.Where(x => !_qualifiedTeams.Any(qualified => qualified.Id == x.Id)).ToList();
        // Unqualified teams, minus the last of MyGroup's standings, are taken in _tournamentTeams
        // order until the list reaches 16; Take returns fewer if not enough remain.
        teams.Remove(MyGroup.Teams.Last());
        int teamsToGet = MaximumTeamsForRoundOf16 - _qualifiedTeams.Count;

        teams = teams.Take(teamsToGet).ToList();

        return teams;
    }

    public List<FootballMatch> GetHistory()
    {
        // Skips the first six entries, which are the user's group matches when the group has four
        // teams.
        return HistoryMatches.Skip(6).ToList();
    }

    public bool IsRequiredCupEnough(string id)
    {
        if (string.Empty == id)
        {
            return true;
        }
        Tournament tournament = AllTournaments.FirstOrDefault(x => x.Id == id);

        return tournament.IsAchieved;
    }

    public void FinishCurrentMatch()
    {
        _curMatch.IsFinished = true;
    }

    public void SetupAllStarMatch()
    {
        Debug.Log("<color='green'> SetupAllStarMatch </color>");
        // Builds a one-off opponent outside every group and clears MyTeam's wins before it becomes
        // the current match.
        Team superTeam = new Team();
        superTeam.Id = "super";
        superTeam.Name = "Super";
        superTeam.Level = 6;
        superTeam.IsAllStar = true;
        MyTeam.Reset();

        _curMatch = new FootballMatch(MyTeam, superTeam);
    }

    public void Reset()
    {

    }

    private static TournamentManager _instance;

    public static TournamentManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
            }

            return _instance;
        }
    }
}
