/*
 * Fills one group box. Its title is the localized Group word plus the group's name, followed by
 * one SelectionGroupItem copy per team, named after that team and placed under Content. Each item
 * gets the group, the team and the root loader before its Init, so MyGroup and RootLoader must be
 * set before this Init runs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One group on the teams screen, with an item per team.
/// </summary>
public class SelectionGroupLoader : MonoBehaviour
{
	public Text GroupTitle;
	public Transform Content;

	public Group MyGroup { get; set; }
	public TeamsPnlLoader RootLoader { get; set; }

	public void Init()
	{
		GroupTitle.text = LanguageManager.Instance.SelectedLanguageModel.Group + " " + MyGroup.Name;
		foreach (Team team in MyGroup.Teams)
		{
			GameObject itemObj = Instantiate(PrefabPool.Instance.SelectionGroupItem);
			itemObj.name = team.Name;
			itemObj.transform.SetParent(Content, false);
			SelectionGroupItemLoader loader = itemObj.GetComponent<SelectionGroupItemLoader>();
			loader.MyGroup = MyGroup;
			loader.MyTeam = team;
			loader.RootLoader = RootLoader;
			loader.Init();
		}
	}
}
