/*
 * Tests the tournament flow by driving the game through its screen text and then reading the
 * tournament manager's state. Start points PlayerPrefs at a new temp file and seeds the score, the
 * achieved tournaments and the simulation flag before the game is built. PlayUntil, ToNextStage
 * and LoseByQuitting steer the schedule screen by which buttons it lists. Round reads the current
 * stage's matches so the tests can check pairings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TournamentTests
{
	/// <summary>
	/// A game on saved data: matches simulated unless asked, the guide already seen.
	/// </summary>
	static Play Start(bool simulated = true, int score = 0, string achieved = "") {
		// A new GUID file per call keeps each test's saved profile apart, and the settings are
		// written before Play is built on that path.
		string path = Path.Combine(Path.GetTempPath(), "penalty-tests", Guid.NewGuid() + ".json");
		PlayerPrefs.Path = path;
		Settings.Local.IsMatchSimulated.Value = simulated;
		Settings.Local.IsGuideShowed.Value = true;
		PlayerPrefs.SetInt("profile_score", score);
		PlayerPrefs.SetString("profile_achieved_tournaments", achieved);
		return new Play(path);
	}

	/// <summary>
	/// Plays the schedule's matches until the message shows, going on to each next stage.
	/// </summary>
	static string PlayUntil(Play play, string message) {
		// The loop gives up after 600 tries and throws with the last screen shown.
		for (int i = 0; i < 600; i++) {
			string screen = play.Screen;
			if (screen.Contains(message))
				return screen;
			// The button list shows which screen is up: a finished stage lists NextStageBtn and an
			// open one lists MatchBtn. Any other screen, such as a match under way, just waits.
			if (screen.Contains("buttons: BackBtn SettingsBtn NextStageBtn"))
				play.Do("click NextStageBtn");
			else if (screen.Contains("buttons: BackBtn SettingsBtn MatchBtn"))
				play.Do("click MatchBtn");
			play.Do("wait 0.5");
		}
		throw new Exception("never showed " + message + ":\n" + play.Screen);
	}

	/// <summary>
	/// Plays the stage to its end and goes on to the next one.
	/// </summary>
	static string ToNextStage(Play play, string stage) {
		PlayUntil(play, "goes through");
		// Waits 5 before clicking NextStageBtn, then returns the screen once the new stage's
		// subtitle appears.
		play.Do("wait 5", "click NextStageBtn");
		return play.WaitFor("SubTitle: " + stage);
	}

	/// <summary>
	/// Starts the next match and leaves it from the pause menu, which loses it.
	/// </summary>
	static void LoseByQuitting(Play play) {
		play.Do("click MatchBtn");
		play.WaitFor("PauseBtn");
		// QuitBtn is clicked twice, then the test waits up to 60 for the schedule's button list.
		play.Do("click PauseBtn", "click QuitBtn", "click QuitBtn");
		play.WaitFor("buttons: BackBtn", 60);
	}

	/// <summary>
	/// Regex.Escape makes the text count literally, so "Points: 3" is counted as written.
	/// </summary>
	static int Count(string screen, string text) => Regex.Matches(screen, Regex.Escape(text)).Count;

	static List<FootballMatch> Round => ControlCenter.Instance.MyTournamentManager.CurMatches;

	[Fact]
	public void GroupMatchesAreSimulatedAndBestThirdsFillTheRoundOf16() {
		Play play = Start();
		play.ToSchedule();
		play.Do("click MatchBtn");
		string screen = play.WaitFor("Points: 3");
		Assert.DoesNotContain("turn:", screen);
		// A total of 6 means two decided matches at 3 points each, for example 3+3+0+0, so both
		// first-round matches in the group had a winner.
		Assert.Equal(6, Regex.Matches(screen, @"Points: (\d+)").Sum(m => int.Parse(m.Groups[1].Value)));
		Assert.True(ControlCenter.Instance.MyTournamentManager.CurMatch.IsTracking);
		Assert.Equal(2, ControlCenter.Instance.MyTournamentManager.GroupRound);

		screen = ToNextStage(play, "Round of 16");
		// Eight matches and 16 distinct teams mean that no team is drawn twice, including the best
		// thirds.
		Assert.Equal(8, Count(screen, "TeamAName"));
		Assert.Equal("fra", Round[0].TeamA.Id);
		Assert.Equal(16, Round.SelectMany(m => new[] { m.TeamA, m.TeamB }).Distinct().Count());
	}

	[Fact]
	public void SixteenTeamsGoStraightToTheQuarterFinalsAndUnlockWithScore() {
		// Starting with 150 and unlocking for 100 leaves the 50 awaited below.
		Play play = Start(score: 150);
		play.WaitFor("copa-america-2016");
		play.Do("click world-cup-2014", "click copa-america-2016");
		string screen = play.Screen;
		Assert.DoesNotContain("StartBtn", screen);
		Assert.Contains("TournamentName: Copa America 2016\nTournamentState: Open", screen);
		play.WaitFor("Score: 50");
		Assert.Contains("copa-america-2016", ProfileManager.Instance.CurProfile.UnlockedTournamentsIds);

		play.ToSchedule("copa-america-2016", "bra");
		screen = ToNextStage(play, "Quarter-finals");
		// Sixteen teams skip the Round of 16, leaving four matches.
		Assert.Equal(4, Count(screen, "TeamAName"));
	}

	[Fact]
	public void ThirtyTwoTeamsSendTheTopTwoOfEachGroup() {
		Play play = Start(score: 300, achieved: "euro-2016");
		play.WaitFor("world-cup-2014");
		play.Do("click world-cup-2014");
		play.ToSchedule("world-cup-2014", "bra");
		ToNextStage(play, "Round of 16");
		Assert.Equal(8, Round.Count);
		Assert.Equal("bra", Round[0].TeamA.Id);
		var teams = Round.SelectMany(m => new[] { m.TeamA, m.TeamB }).ToList();
		// Every group must send exactly two of its teams into the round.
		Assert.All(ControlCenter.Instance.MyTournamentManager.GroupsOfTournament, g => Assert.Equal(2, g.Teams.Count(teams.Contains)));
	}

	[Fact]
	public void WinnersArePairedInOrderUpToTheChampionThenTheAllStarMatch() {
		Play play = Start();
		play.ToSchedule();
		ToNextStage(play, "Round of 16");
		List<FootballMatch> r16 = Round.ToList();
		ToNextStage(play, "Quarter-finals");
		// Quarter-final i takes the winners of Round of 16 matches 2i and 2i+1, so match 1 is fed
		// by matches 2 and 3.
		for (int i = 0; i < Round.Count; i++) {
			Assert.Equal(Winner(r16[2 * i]), Round[i].TeamA);
			Assert.Equal(Winner(r16[2 * i + 1]), Round[i].TeamB);
		}

		string screen = PlayUntil(play, "champion");
		Assert.Contains("Cup: 1", screen);
		var scores = ControlCenter.Instance.MyTournamentManager.HistoryMatches.Where(m => m.IsFinished)
			.Select(m => Math.Max(m.ScoreA, m.ScoreB) + "-" + Math.Min(m.ScoreA, m.ScoreB));
		// Scores are written higher first, so a 1-2 counts as 2-1, and the distinct finished
		// scores must match SimulatedResult exactly.
		Assert.Equal(Settings.Vars.SimulatedResult.Select(r => r[0] + "-" + r[1]).OrderBy(r => r), scores.Distinct().OrderBy(r => r));
		Assert.NotEqual("Score: 0", Regex.Match(screen, "Score: \\d+").Value);
		Assert.Contains("euro-2016", ProfileManager.Instance.CurProfile.AchievedTournamentsIds);
		// After the title, escape brings up YesBtn, which starts the all-star match. The score
		// must rise and the list must then show the cup won.
		play.Do("wait 5", "key escape");
		play.WaitFor("YesBtn");
		int score = ProfileManager.Instance.CurProfile.Score;
		play.Do("click YesBtn");
		FootballMatch allStar = ControlCenter.Instance.MyTournamentManager.CurMatch;
		screen = play.WaitFor("Locked: unlock for 300 points", 60);
		Assert.True(allStar.TeamB.IsAllStar);
		Assert.True(allStar.IsFinished);
		Assert.True(ProfileManager.Instance.CurProfile.Score > score);
		Assert.Contains("TournamentState: Cup won", screen);
	}

	[Fact]
	public void ThirdLevelOnPointsWithTheSecondGoesThroughInItsPlace() {
		// Matches are played by hand so the first can be lost by quitting; simulation is switched
		// on afterwards for the rest.
		Play play = Start(simulated: false, score: 150);
		play.WaitFor("copa-america-2016");
		play.Do("click copa-america-2016");
		play.ToSchedule("copa-america-2016", "usa");
		LoseByQuitting(play);
		Settings.Local.IsMatchSimulated.Value = true;
		ToNextStage(play, "Quarter-finals");
		List<Team> table = ControlCenter.Instance.MyTournamentManager.MyGroup.Teams;
		// The second and third teams are level on points, and usa, ranked second, goes through as
		// the first quarter-final's TeamA.
		Assert.Equal(table[1].GroupPointCount, table[2].GroupPointCount);
		Assert.Equal("usa", table[1].Id);
		Assert.Equal("usa", Round[0].TeamA.Id);
		Assert.Empty(PlayerLoop.Errors);
	}

	/// <summary>
	/// A tied score returns TeamB.
	/// </summary>
	static Team Winner(FootballMatch m) => m.ScoreA > m.ScoreB ? m.TeamA : m.TeamB;

	[Fact]
	public void LosingTheGroupOffersRetryWithTheSameTeam() {
		Play play = Start(simulated: false);
		play.ToSchedule();
		// Three quit losses leave the group without points, so RetryBtn is shown in place of
		// MatchBtn.
		for (int i = 0; i < 3; i++)
			LoseByQuitting(play);
		string screen = play.WaitFor("RetryBtn");
		Assert.DoesNotContain("MatchBtn", screen);
		Assert.Contains("Points: 0", screen);

		play.Do("click RetryBtn");
		screen = play.WaitFor("MatchBtn");
		// A retry resets every group point to zero and keeps the same team and tournament.
		Assert.Equal(0, Regex.Matches(screen, @"Points: (\d+)").Sum(m => int.Parse(m.Groups[1].Value)));
		Assert.Equal("fra", ControlCenter.Instance.MyTournamentManager.MyTeam.Id);
		Assert.Equal("euro-2016", ControlCenter.Instance.MyTournamentManager.CurrentTourament.Id);
	}
}
