using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// One tournament on the tournaments screen. Its button object is named after the tournament id.
/// </summary>
public class TournamentItemLoader : MonoBehaviour
{
	public Button MyButton;
	public Text NameText;
	public Text StateText;
	public Text SelectedText;

	public Tournament MyTournament { get; set; }
	public TournamentPnlLoader MyParentLoader { get; set; }

	void Awake()
	{
		MyButton.onClick.AddListener(OnClick);
	}

	public void Init()
	{
		MyButton.gameObject.name = MyTournament.Id;
		NameText.text = MyTournament.Name;
		SelectedText.text = LanguageManager.Instance.SelectedLanguageModel.Selected;
		ShowState();
		Deselect();
	}

	public void Select()
	{
		SelectedText.gameObject.SetActive(true);
	}

	public void Deselect()
	{
		SelectedText.gameObject.SetActive(false);
	}

	/// <summary>
	/// An unlocked one is selected. A locked one that is available is bought with score, and
	/// selected by the next click.
	/// </summary>
	void OnClick()
	{
		if (!MyTournament.IsAvailable)
		{
			return;
		}

		if (MyTournament.IsUnlocked)
		{
			MyParentLoader.SelectItem(this);
			return;
		}

		Profile profile = ProfileManager.Instance.CurProfile;
		if (profile.Score < MyTournament.RequiredScore)
		{
			return;
		}

		EventManager.DecreaseScore(MyTournament.RequiredScore);
		profile.UnlockTournament(MyTournament);
		MyTournament.IsUnlocked = true;
		ShowState();
	}

	void ShowState()
	{
		LanguageModel language = LanguageManager.Instance.SelectedLanguageModel;
		if (MyTournament.IsAchieved)
		{
			StateText.text = language.TournamentAchieved;
		}
		else if (MyTournament.IsUnlocked)
		{
			StateText.text = language.TournamentOpen;
		}
		else if (MyTournament.IsAvailable)
		{
			StateText.text = string.Format(language.TournamentLocked, MyTournament.RequiredScore);
		}
		else
		{
			StateText.text = string.Format(language.TournamentNotAvailable, GetRequiredCupName());
		}
	}

	/// <summary>
	/// The cup is named by the tournament that gives it.
	/// </summary>
	string GetRequiredCupName()
	{
		Tournament cupTournament = ControlCenter.Instance.MyTournamentManager.AllTournaments.FirstOrDefault(x => x.Id == MyTournament.RequiredCup);
		return cupTournament != null ? cupTournament.Name : MyTournament.RequiredCup;
	}
}
