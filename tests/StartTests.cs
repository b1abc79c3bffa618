/*
 * Drives a fresh game through its first screens as text, from the tournament list to team choice
 * to the schedule. It checks each screen's content and ends by requiring that the player loop
 * logged no errors.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void TournamentsThenTeamsThenSchedule() {
		var play = new Play();
		string screen = play.WaitFor("TournamentName");
		Assert.Contains("TournamentName: Euro 2016", screen);
		Assert.Contains("TournamentState: Open", screen);
		Assert.Contains("Locked: unlock for 100 points", screen);
		Assert.Contains("Score: 0", screen);
		Assert.Contains("Cup: 0", screen);
		// The locked tournament must not offer StartBtn, and the check covers both the text Do
		// returns and the screen afterwards.
		Assert.DoesNotContain("StartBtn", play.Do("click world-cup-2014") + play.Screen);

		play.Do("click euro-2016");
		Assert.Contains("StartBtn", play.Screen);
		play.Do("click StartBtn");
		screen = play.WaitFor("GroupTitle: Group F");
		Assert.Contains("TeamName: France", screen);
		Assert.DoesNotContain("PlayBtn", screen);

		// PlayBtn only appears once a team has been picked.
		play.Do("click fra");
		Assert.Contains("PlayBtn", play.Screen);
		play.Do("click PlayBtn");
		screen = play.WaitFor("MatchBtn");
		Assert.Contains("Title: Group", screen);
		Assert.Contains("Name: France", screen);
		Assert.Contains("Name: Switzerland", screen);
		Assert.Empty(UnityEngine.PlayerLoop.Errors);
	}
}
