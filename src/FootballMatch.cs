/*
 * Plain record of one fixture between two teams, with scores and progress flags; each new match
 * takes the next Id from the static TournamentManager.MatchId counter.
 */
using Newtonsoft.Json;

public class FootballMatch
{
    public FootballMatch(Team teamA, Team teamB)
    {
        Id = TournamentManager.MatchId++;
        TeamA = teamA;
        TeamB = teamB;
    }

    public int Id { get; set; }

    public Team TeamA { get; set; }

    public Team TeamB { get; set; }

    public int ScoreA { get; set; }

    public int ScoreB { get; set; }

    public bool IsFinished { get; set; }

    public bool IsTracking { get; set; }

    public bool HasUser { get; set; }

    public override string ToString()
    {
        return TeamA.Id + " VS " + TeamB.Id;
    }
}
