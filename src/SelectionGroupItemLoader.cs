using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One team on the teams screen. Its button object is named after the team id.
/// </summary>
public class SelectionGroupItemLoader : MonoBehaviour
{
	public Button MyButton;
	public Text NameText;
	public Text SelectedText;

	public Group MyGroup { get; set; }
	public Team MyTeam { get; set; }
	public TeamsPnlLoader RootLoader { get; set; }

	void Awake()
	{
		MyButton.onClick.AddListener(() => { RootLoader.SelectItem(this); });
	}

	public void Init()
	{
		MyButton.gameObject.name = MyTeam.Id;
		NameText.text = MyTeam.Name;
		SelectedText.text = LanguageManager.Instance.SelectedLanguageModel.Selected;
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
}
