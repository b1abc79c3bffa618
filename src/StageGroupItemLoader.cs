using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the group table: name, points, wins and losses of a team.
/// </summary>
public class StageGroupItemLoader : MonoBehaviour {
	public Button MyButton;
	public Text NameText;
	public Text PointsText;
	public Text WinsText;
	public Text LossesText;
	public Color HighlightColor = new Color(1f, 0.8f, 0f);

	public Team MyTeam { get; set; }
	public Group MyGroup { get; set; }

	public void Init() {
		NameText.text = MyTeam.Name;
		PointsText.text = MyTeam.GroupPointCount.ToString();
		WinsText.text = MyTeam.WinCount.ToString();
		LossesText.text = MyTeam.LoseCount.ToString();
	}

	/// <summary>
	/// Marks a qualified team.
	/// </summary>
	public void Highlight() {
		NameText.color = HighlightColor;
		PointsText.color = HighlightColor;
		WinsText.color = HighlightColor;
		LossesText.color = HighlightColor;
	}
}
