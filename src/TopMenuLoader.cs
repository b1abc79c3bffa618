using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Match header: team names, scores and one icon per kick, "-" before the kick, "O" scored, "X"
/// missed.
/// </summary>
public class TopMenuLoader : MonoBehaviour {
	public enum Position {
		Left,
		Right
	}

	public Text LeftTeamName;
	public Text RightTeamName;
	public Text LeftScore;
	public Text RightScore;
	public Text[] LeftKickIcons;
	public Text[] RightKickIcons;

	private const string NotKicked = "-";
	private const string Scored = "O";
	private const string Missed = "X";

	private FootballMatch _match;
	private int _leftKickCount;
	private int _rightKickCount;

	public void Init(FootballMatch match) {
		_match = match;
		LeftTeamName.text = _match.TeamA.Name;
		RightTeamName.text = _match.TeamB.Name;
		LeftScore.text = _match.ScoreA.ToString();
		RightScore.text = _match.ScoreB.ToString();
		ResetKickIcons();
	}

	/// <summary>
	/// Left is the player's team A, right the opponent B; the score is read from the match.
	/// </summary>
	public void UpdateScore(Position position, bool isGoal) {
		if (position == Position.Left) {
			_leftKickCount = MarkKick(LeftKickIcons, _leftKickCount, isGoal);
			LeftScore.text = _match.ScoreA.ToString();
		} else {
			_rightKickCount = MarkKick(RightKickIcons, _rightKickCount, isGoal);
			RightScore.text = _match.ScoreB.ToString();
		}
	}

	/// <summary>
	/// Sudden death starts each round on clear icons.
	/// </summary>
	public void ResetKickIcons() {
		ClearIcons(LeftKickIcons);
		ClearIcons(RightKickIcons);
		_leftKickCount = 0;
		_rightKickCount = 0;
	}

	/// <summary>
	/// Returns the new kick count.
	/// </summary>
	private int MarkKick(Text[] icons, int kickCount, bool isGoal) {
		icons[kickCount].text = isGoal ? Scored : Missed;
		return kickCount + 1;
	}

	private void ClearIcons(Text[] icons) {
		foreach (Text icon in icons) {
			icon.text = NotKicked;
		}
	}
}
