using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the host's scene, as a player types commands, on saved data of its own.
/// </summary>
public class Play
{
	public Session Game { get; private set; }
	public string Prefs { get; }

	public Play(string prefs = null, bool adsTestScreen = false) {
		Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "penalty-tests", Guid.NewGuid() + ".json");
		PlayerPrefs.Path = Prefs;
		UnityEngine.Random.InitState(7);
		Game = new Session(adsTestScreen);
	}

	/// <summary>
	/// Starts the game again on the same saved data.
	/// </summary>
	public Play Restart() {
		Game.Quit();
		return new Play(Prefs);
	}

	public string Do(params string[] commands) => string.Concat(commands.Select(Game.Execute));

	public string Screen => Game.Execute("screen");

	/// <summary>
	/// Plays frames until the screen shows the text and takes input, failing after the given game time.
	/// </summary>
	public string WaitFor(string text, float seconds = 30) {
		for (float t = 0; t < seconds; t += 0.1f) {
			string screen = Screen;
			if (screen.Contains(text) && !screen.Contains("(the screen is busy)"))
				return screen;
			Game.Execute("wait 0.1");
		}
		throw new Exception("never showed '" + text + "':\n" + Screen);
	}

	public (int x, int y) Where(string what, string screen = null) {
		Match m = Regex.Match(screen ?? Screen, what + @": \((-?\d+), (-?\d+)\)");
		Assert.True(m.Success, what + " is not on the screen:\n" + Screen);
		return (int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
	}

	/// <summary>
	/// From the tournaments screen to the group schedule of the tournament with the team.
	/// </summary>
	public string ToSchedule(string tournament = "euro-2016", string team = "fra") {
		WaitFor(tournament);
		Do("click " + tournament, "click StartBtn");
		WaitFor(team);
		Do("click " + team, "click PlayBtn");
		return WaitFor("MatchBtn");
	}

	/// <summary>
	/// Drags from the ball to the point as soon as the control area takes it.
	/// </summary>
	public void Shoot(int x, int y) {
		WaitFor("turn: shooter");
		var ball = Where("ball");
		for (int i = 0; i < 100 && Do($"drag {ball.x} {ball.y} {x} {y}").Length > 0; i++)
			Do("wait 0.1");
	}
}
