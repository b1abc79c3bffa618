using System.Reflection;
using UnityEngine;
using Xunit;

public class MatchTests
{
	/// <summary>
	/// The first match of a first run shows the guide, after the whistle.
	/// </summary>
	static Play ToMatch() {
		var play = new Play();
		play.ToSchedule();
		play.Do("click MatchBtn");
		Assert.Contains("last sound: Whistle", play.WaitFor("CloseBtn"));
		play.Do("click CloseBtn");
		return play;
	}

	[Fact]
	public void ShotsScoreOrMissAndAreCounted() {
		Play play = ToMatch();
		string screen = play.WaitFor("turn: shooter");
		Assert.Contains("LeftTeamName: France", screen);
		Assert.Contains("LeftKick1: -", screen);

		play.Shoot(640, 730);
		play.WaitFor("ResultText: Goal!");
		screen = play.WaitFor("IncreaseScoreText: +");
		Assert.Contains("LeftScore: 1", screen);
		Assert.Contains("LeftKick1: O", screen);
		Assert.Equal(1, ControlCenter.Instance.MyTournamentManager.CurMatch.ScoreA);

		play.WaitFor("turn: keeper");
		play.Shoot(1420, 700);
		screen = play.WaitFor("ResultText: Missed!");
		Assert.Contains("LeftScore: 1", screen);
		Assert.Contains("LeftKick2: X", screen);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void KeeperDivesWhereTappedOrFollowsTheBallFromTheHint() {
		Play play = ToMatch();
		play.Shoot(640, 730);
		play.WaitFor("hint:");
		MatchLoader match = MatchLoader.Instance;
		Assert.False(match.CurrentKeeper.MyBall == match.CurrentBall);
		play.Do("tap 700 650", "wait 0.5");
		Assert.True(match.CurrentKeeper.transform.position.x < -1.5f);
		string screen = play.WaitFor("ResultText:");
		Assert.True(screen.Contains("ResultText: Saved!") || screen.Contains("ResultText: Missed!"), screen);

		play.Shoot(640, 730);
		var hint = play.Where("hint", play.WaitFor("hint:"));
		play.Do($"tap {hint.x} {hint.y}");
		Assert.True(match.CurrentKeeper.MyBall == match.CurrentBall);
		play.WaitFor("ResultText: Saved!");
		Assert.Empty(PlayerLoop.Errors);
	}

	/// <summary>
	/// Ends the player's waiting turn as if after the given kicks, with the given score.
	/// </summary>
	static void EndTurn(MatchLoader.State last, int turn, int teamATurn, int teamBTurn, int scoreA, int scoreB) {
		MatchLoader match = MatchLoader.Instance;
		FootballMatch footballMatch = ControlCenter.Instance.MyTournamentManager.CurMatch;
		footballMatch.ScoreA = scoreA;
		footballMatch.ScoreB = scoreB;
		foreach (var (name, value) in new (string, object)[] { ("_turn", turn), ("_teamATurn", teamATurn), ("_teamBTurn", teamBTurn), ("_lastState", last), ("_currentState", MatchLoader.State.SMEndTurn) })
			typeof(MatchLoader).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(match, value);
	}

	[Fact]
	public void LeadThatCannotBeCaughtWinsEarly() {
		Play play = ToMatch();
		play.WaitFor("turn: shooter");
		FootballMatch match = ControlCenter.Instance.MyTournamentManager.CurMatch;
		EndTurn(MatchLoader.State.SMKeeper, 3, 3, 3, 2, 0);
		play.Do("wait 0.5");
		Assert.Equal(MatchLoader.State.SMShooter, MatchLoader.Instance.CurrentState);
		Assert.False(match.IsFinished);

		EndTurn(MatchLoader.State.SMShooter, 4, 4, 3, 1, 3);
		play.WaitFor("MatchBtn");
		Assert.True(match.IsFinished);
		Assert.Equal(1, match.TeamB.WinCount);
		Assert.Equal(1, match.TeamA.LoseCount);
	}

	[Fact]
	public void LevelAfterFiveKicksGoesToSuddenDeath() {
		Play play = ToMatch();
		play.Shoot(640, 730);
		play.WaitFor("turn: keeper");
		play.WaitFor("turn: shooter");
		Assert.Contains("LeftKick1: O", play.Screen);
		FootballMatch match = ControlCenter.Instance.MyTournamentManager.CurMatch;
		EndTurn(MatchLoader.State.SMKeeper, 5, 5, 5, 3, 3);
		play.Do("wait 0.5");
		string screen = play.Screen;
		Assert.Contains("LeftKick1: -", screen);
		Assert.False(match.IsFinished);

		EndTurn(MatchLoader.State.SMKeeper, 6, 6, 6, 4, 3);
		screen = play.WaitFor("MatchBtn");
		Assert.True(match.IsFinished);
		Assert.Contains("Points: 3", screen);
		Assert.Equal(1, match.TeamA.WinCount);
	}
}
