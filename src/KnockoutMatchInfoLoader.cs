using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One knockout match: both teams, and the score once it is played.
/// </summary>
public class KnockoutMatchInfoLoader : MonoBehaviour
{
	public Text TeamAName;
	public Text TeamBName;
	public Text ScoreA;
	public Text ScoreB;

	public FootballMatch MyMatch { get; set; }

	public void Init()
	{
		TeamAName.text = MyMatch.TeamA.Name;
		TeamBName.text = MyMatch.TeamB.Name;
		ScoreA.text = MyMatch.ScoreA.ToString();
		ScoreB.text = MyMatch.ScoreB.ToString();
		ScoreA.gameObject.SetActive(MyMatch.IsFinished);
		ScoreB.gameObject.SetActive(MyMatch.IsFinished);
	}
}
