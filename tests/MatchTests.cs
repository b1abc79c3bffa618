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
		var ball = play.Where("ball", screen);
		// A tap on the ball, then a drag that starts off it, does not shoot.
		for (int i = 0; i < 100 && play.Do($"tap {ball.x} {ball.y}").Length > 0; i++)
			play.Do("wait 0.1");
		play.Do("drag 100 700 700 765", "wait 3");
		Assert.Contains("LeftKick1: -", play.Screen);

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

	/// <summary>
	/// The keeper turn: a weak opponent's keeper draws a mirrored dive in the shooter turns, which
	/// the player's own keeper must not take up. The third hint lies inside the goal.
	/// </summary>
	[Fact]
	public void KeeperDivesWhereTappedOrFollowsTheBallFromTheHint() {
		Play play = ToMatch();
		MatchLoader match = MatchLoader.Instance;
		string screen = "";
		for (int kick = 1; kick <= 3; kick++) {
			play.Shoot(640, 730);
			var mirrored = play.Where("hint", play.WaitFor("hint:"));
			play.Do($"tap {Screen.width - mirrored.x} {mirrored.y}", "wait 0.5");
			Assert.Equal(mirrored.x > Screen.width / 2, match.CurrentKeeper.transform.position.x < 0);
			screen = play.WaitFor("ResultText:");
		}
		Assert.Contains("ResultText: Missed!", screen);

		play.Shoot(1420, 700);
		TapHint(play);
		Assert.True(match.CurrentKeeper.MyBall == match.CurrentBall);
		play.WaitFor("ResultText: Saved!");
		Assert.Empty(PlayerLoop.Errors);
	}

	/// <summary>
	/// Sends the keeper after the ball by tapping the hint.
	/// </summary>
	static void TapHint(Play play) {
		var hint = play.Where("hint", play.WaitFor("hint:"));
		play.Do($"tap {hint.x} {hint.y}");
	}

	/// <summary>
	/// One round as the player plays it: a shot into the goal or wide, then the keeper sent after
	/// the ball from the hint.
	/// </summary>
	static void Round(Play play, bool score) {
		play.Shoot(score ? 640 : 1420, score ? 730 : 700);
		play.WaitFor(score ? "ResultText: Goal!" : "ResultText: Missed!");
		TapHint(play);
		play.WaitFor("ResultText: Saved!");
	}

	[Fact]
	public void LeadThatCannotBeCaughtWinsEarly() {
		Play play = ToMatch();
		FootballMatch match = ControlCenter.Instance.MyTournamentManager.CurMatch;
		Round(play, true);
		Round(play, true);
		Assert.Contains("LeftScore: 2", play.WaitFor("turn: shooter"));
		Assert.False(match.IsFinished);

		Round(play, true);
		play.WaitFor("MatchBtn");
		Assert.True(match.IsFinished);
		Assert.Equal(1, match.TeamA.WinCount);
		Assert.Equal(1, match.TeamB.LoseCount);
	}

	[Fact]
	public void LevelAfterFiveKicksGoesToSuddenDeath() {
		Play play = ToMatch();
		FootballMatch match = ControlCenter.Instance.MyTournamentManager.CurMatch;
		for (int kick = 1; kick <= 5; kick++)
			Round(play, false);
		string screen = play.WaitFor("turn: shooter");
		Assert.Contains("LeftKick5: -", screen);
		Assert.False(match.IsFinished);

		play.Shoot(640, 730);
		Assert.Contains("LeftKick1: O", play.WaitFor("ResultText: Goal!"));
		TapHint(play);
		screen = play.WaitFor("MatchBtn");
		Assert.True(match.IsFinished);
		Assert.Contains("Points: 3", screen);
		Assert.Equal(1, match.TeamA.WinCount);
	}
}
