/*
 * Drives the game through Play's text commands (clicks, key presses, waits in game time) and
 * asserts on substrings of the text screen dump it returns. Each test starts a new Play with its
 * own prefs file, so it begins as a first run. Saved state only carries over when a test reuses
 * that file through Restart or new Play(play.Prefs). ToMatch and Score are shared helpers: one
 * walks from the tournaments screen into a match, the other reads the saved score off a screen.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Back navigation, the settings and guide popups, pause and quit in a match, and the saved profile.
/// </summary>
public class NavigationTests
{
	/// <summary>
	/// These are the exact message lines from the screen dump. Tests check for them, or for their
	/// absence, as substrings.
	/// </summary>
	const string ExitMessage = "Message: Press back again to exit.";
	const string QuitTournament = "Message: Quit this tournament?";

	/// <summary>
	/// Goes through Play.ToSchedule, then starts the match and returns the first screen showing the
	/// given text. The default "GuideText" suits a first run, where the guide popup opens with the
	/// match. Runs that skip the guide pass "buttons: PauseBtn" instead.
	/// </summary>
	static string ToMatch(Play play, string shows = "GuideText") {
		play.ToSchedule();
		play.Do("click MatchBtn");
		return play.WaitFor(shows);
	}

	/// <summary>
	/// The leading \n matches "Score:" only at the start of a line, so "LeftScore: 1" is skipped.
	/// For example, "...\nScore: 120\n" gives 120. With no such line the group value is empty and
	/// int.Parse throws FormatException.
	/// </summary>
	static int Score(string screen) => int.Parse(Regex.Match(screen, @"\nScore: (\d+)").Groups[1].Value);

	#region Back
	[Fact]
	public void BackKeyAndBackButtonReturnToThePreviousScreen() {
		var play = new Play();
		play.WaitFor("euro-2016");
		play.Do("click euro-2016", "click StartBtn");
		play.WaitFor("fra");
		// Escape on the team list goes back to the tournaments and leaves no team entry behind.
		play.Do("key escape");
		string screen = play.WaitFor("euro-2016");
		Assert.DoesNotContain(" fra", screen);

		play.Do("click euro-2016", "click StartBtn");
		play.WaitFor("fra");
		play.Do("click BackBtn");
		screen = play.WaitFor("euro-2016");
		Assert.DoesNotContain(" fra", screen);
		// Going back to the tournaments this way must not also raise the exit message.
		Assert.DoesNotContain(ExitMessage, screen);

		ToMatch(play);
		play.Do("click CloseBtn");
		play.WaitFor("turn: shooter");
		// During a match, escape does nothing: two seconds later it is still the shooter's turn
		// and no quit prompt shows.
		play.Do("key escape", "wait 2");
		screen = play.Screen;
		Assert.Contains("turn: shooter", screen);
		Assert.DoesNotContain(QuitTournament, screen);
	}

	[Fact]
	public void BackOnTournamentsShowsTheExitMessageAndASecondPressWhileItShowsQuits() {
		var play = new Play();
		play.WaitFor("euro-2016");
		// The first press only shows the message; Do returns no output because the game keeps
		// running.
		Assert.Equal("", play.Do("key escape"));
		Assert.Contains(ExitMessage, play.Screen);

		// The message is gone after five seconds, so the next press counts as a first press again.
		play.Do("wait 5");
		Assert.DoesNotContain(ExitMessage, play.Screen);
		Assert.Equal("", play.Do("key escape"));
		Assert.Contains(ExitMessage, play.Screen);

		// One second later the message still shows, so this press quits the game.
		play.Do("wait 1");
		Assert.Equal("the game has quit\n", play.Do("key escape"));
		Assert.True(play.Game.IsOver);
	}

	[Fact]
	public void BackOnTheScheduleAsksToConfirmLeavingTheTournament() {
		var play = new Play();
		play.ToSchedule();
		play.Do("key escape");
		string screen = play.WaitFor(QuitTournament);
		Assert.Contains("YesBtn NoBtn", screen);

		// NoBtn keeps the schedule and the chosen team.
		play.Do("click NoBtn", "wait 2");
		screen = play.WaitFor("MatchBtn");
		Assert.DoesNotContain(QuitTournament, screen);
		Assert.Contains("Name: France", screen);

		// BackBtn asks the same question as escape, and YesBtn drops the tournament.
		play.Do("click BackBtn");
		play.WaitFor(QuitTournament);
		play.Do("click YesBtn");
		screen = play.WaitFor("euro-2016");
		Assert.DoesNotContain("MatchBtn", screen);
		Assert.DoesNotContain("Name: France", screen);
	}
	#endregion

	#region Popups
	[Fact]
	public void SettingsToggleMusicAndSoundAtOnceAndKeepThemForTheNextStart() {
		var play = new Play();
		play.WaitFor("euro-2016");
		play.Do("click SettingsBtn");
		string screen = play.WaitFor("MusicBtnText");
		Assert.Contains("MusicBtnText: Music: ON", screen);
		Assert.Contains("SoundBtnText: Sound: ON", screen);
		Assert.Contains("music: HomeBg", screen);
		Assert.DoesNotContain("QuitBtn", screen);
		Assert.DoesNotContain("ResumeBtn", screen);

		// Both toggles are clicked in one Do. The music line turns off at once, which shows
		// playback follows the setting.
		play.Do("click MusicBtn", "click SoundBtn", "wait 0.1");
		screen = play.Screen;
		Assert.Contains("MusicBtnText: Music: OFF", screen);
		Assert.Contains("SoundBtnText: Sound: OFF", screen);
		Assert.Contains("music: off", screen);
		play.Do("click CloseBtn", "wait 1");
		screen = play.Screen;
		Assert.DoesNotContain("MusicBtnText", screen);
		// With sound off, closing the popup plays nothing, so no last sound is reported.
		Assert.DoesNotContain("last sound", screen);

		// Restart reuses the prefs file, so both settings must read OFF on the next start.
		play = play.Restart();
		play.WaitFor("euro-2016");
		Assert.Contains("music: off", play.Screen);
		play.Do("click SettingsBtn");
		screen = play.WaitFor("MusicBtnText");
		Assert.Contains("MusicBtnText: Music: OFF", screen);
		Assert.Contains("SoundBtnText: Sound: OFF", screen);

		play.Do("click MusicBtn", "click SoundBtn", "wait 0.1");
		screen = play.Screen;
		Assert.Contains("MusicBtnText: Music: ON", screen);
		Assert.Contains("music: HomeBg", screen);
		play.Do("click CloseBtn", "wait 1");
		// With sound back on, closing the popup plays its Popup sound.
		Assert.Contains("last sound: Popup", play.Screen);
	}

	[Fact]
	public void GuideOpensFromSettingsCloseButtonClosesItAndTheBackdropClosesAnyPopup() {
		var play = new Play();
		play.WaitFor("euro-2016");
		play.Do("click SettingsBtn");
		play.WaitFor("GuideBtn");
		play.Do("click GuideBtn");
		play.WaitFor("GuideText");
		play.Do("click CloseBtn", "wait 1");
		string screen = play.Screen;
		Assert.DoesNotContain("GuideText", screen);
		// Closing the guide opened from settings goes back to the settings popup, not to the
		// tournaments.
		Assert.Contains("MusicBtnText", screen);

		// A click on the backdrop closes whichever popup is open, the exit message included.
		play.Do("click PopupHolder", "wait 1");
		screen = play.Screen;
		Assert.DoesNotContain("MusicBtnText", screen);
		Assert.Contains("buttons: BackBtn SettingsBtn", screen);

		play.Do("key escape");
		Assert.Contains(ExitMessage, play.Screen);
		play.Do("click PopupHolder", "wait 1");
		screen = play.Screen;
		Assert.DoesNotContain(ExitMessage, screen);
		Assert.Contains("buttons: BackBtn SettingsBtn", screen);
	}
	#endregion

	#region Match
	[Fact]
	public void GuideShowsOnTheFirstMatchOfAFirstRunOnly() {
		// A fresh Play is a first run, so the guide opens with the first match.
		var play = new Play();
		string screen = ToMatch(play);
		Assert.Contains("GuideText", screen);
		Assert.Contains("buttons: PopupHolder CloseBtn", screen);
		play.Do("click CloseBtn", "wait 1");
		play.WaitFor("buttons: PauseBtn");
		Assert.DoesNotContain("GuideText", play.Screen);

		// The first Quit asks for confirmation and the second leaves the match. The next match
		// then opens with no guide.
		play.Do("click PauseBtn", "click QuitBtn", "click QuitBtn");
		play.WaitFor("MatchBtn");
		play.Do("click MatchBtn");
		screen = play.WaitFor("turn: shooter");
		Assert.DoesNotContain("GuideText", screen);
		Assert.Contains("buttons: PauseBtn", screen);
	}

	[Fact]
	public void PauseOpensTheMatchSettingsResumeGoesOnAndASecondQuitLosesTheMatch() {
		var play = new Play();
		ToMatch(play);
		play.Do("click CloseBtn", "wait 1");
		play.WaitFor("buttons: PauseBtn");
		// The match is kept here so its score can still be read after quitting.
		FootballMatch match = ControlCenter.Instance.MyTournamentManager.CurMatch;

		play.Do("click PauseBtn", "wait 2");
		string screen = play.Screen;
		Assert.Contains("(paused)", screen);
		Assert.Contains("buttons: PopupHolder ResumeBtn MusicBtn SoundBtn GuideBtn QuitBtn", screen);
		play.Do("click ResumeBtn", "wait 1");
		screen = play.Screen;
		Assert.DoesNotContain("(paused)", screen);
		Assert.Contains("buttons: PauseBtn", screen);
		play.Shoot(800, 700);
		play.WaitFor("turn: keeper");

		// The first Quit only shows a message; the game stays paused on the current turn.
		play.Do("click PauseBtn", "click QuitBtn", "wait 1");
		screen = play.Screen;
		Assert.Contains("Message: Press Quit again to leave the match.", screen);
		Assert.Contains("(paused)", screen);
		Assert.Contains("turn: ", screen);

		// The second Quit unpauses with timeScale back at 1 and records the match as a 0–3 loss.
		play.Do("click QuitBtn");
		screen = play.WaitFor("MatchBtn");
		Assert.DoesNotContain("(paused)", screen);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, match.ScoreA);
		Assert.Equal(3, match.ScoreB);
		Assert.Matches(@"Name: France\nPoints: 0\nWins: 0\nLosses: 1", screen);
		Assert.Empty(PlayerLoop.Errors);
	}
	#endregion

	#region Profile
	[Fact]
	public void ScoreAndCupsAreSavedAndShowAtTheNextStart() {
		// The session is quit before the cup is written, and the new Play loads the same prefs
		// file.
		var play = new Play();
		play.Game.Quit();
		new Profile { Cup = 2 }.SaveCup();
		play = new Play(play.Prefs);
		string screen = play.WaitFor("euro-2016");
		Assert.Contains("Cup: 2", screen);
		Assert.Equal(0, Score(screen));

		ToMatch(play, "buttons: PauseBtn");
		// A shot to this point scores, and the saved score rises within two seconds.
		play.Shoot(630, 750);
		play.WaitFor("LeftScore: 1");
		play.Do("wait 2");
		int score = Score(play.Screen);
		Assert.True(score > 0);

		// Both the score and the cup must survive a restart.
		play = play.Restart();
		screen = play.WaitFor("euro-2016");
		Assert.Equal(score, Score(screen));
		Assert.Contains("Cup: 2", screen);
	}

	[Fact]
	public void QuittingTheGameClearsFirstTimeSoTheNextRunShowsNoGuide() {
		var play = new Play();
		play.WaitFor("euro-2016");
		// Fresh prefs start as a first time. Two quick escapes quit the game and clear the flag,
		// so the next run on this file reaches the match with no guide.
		Assert.True((bool)Settings.Local.IsFirstTime.Value);
		play.Do("key escape", "key escape");
		Assert.True(play.Game.IsOver);
		Assert.False((bool)Settings.Local.IsFirstTime.Value);

		play = new Play(play.Prefs);
		ToMatch(play, "buttons: PauseBtn");
		play.Do("wait 2");
		Assert.DoesNotContain("GuideText", play.Screen);
	}
	#endregion
}
