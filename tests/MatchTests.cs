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
}
