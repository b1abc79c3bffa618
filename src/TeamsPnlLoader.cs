/*
 * Builds the group list for the current tournament and tracks the selected team. IEInit creates
 * one SelectionGroup object per group under Content and links each back to this panel through
 * RootLoader. SelectItem keeps at most one team item highlighted and passes the group and team to
 * ControlCenter.
 */
using UnityEngine;
using System.Collections;

public class TeamsPnlLoader : MonoBehaviour {
    public SelectionGroupItemLoader MySelectionGroupItemLoader{get;set;}

    public Transform Content;

    public IEnumerator IEInit()
    {
        foreach (Group item in ControlCenter.Instance.MyTournamentManager.GroupsOfTournament)
        {
            GameObject groupObj = Instantiate(PrefabPool.Instance.SelectionGroup);
            groupObj.name = item.Name;
            // Passing false keeps the prefab's local layout instead of its world position under
            // Content.
            groupObj.transform.SetParent(Content, false);
            SelectionGroupLoader loader = groupObj.GetComponent<SelectionGroupLoader>();
            loader.MyGroup = item;
            loader.RootLoader = this;
            loader.Init();
        }
        // The only yield comes after every group is created, so the list appears in a single
        // frame.
        yield return null;
    }

    public void SelectItem(SelectionGroupItemLoader loader)
    {
        // This is null on the first selection, so there is nothing to deselect.
        if (MySelectionGroupItemLoader != null)
        {
            MySelectionGroupItemLoader.Deselect();
        }
        MySelectionGroupItemLoader = loader;
        MySelectionGroupItemLoader.Select();
        ControlCenter.Instance.SelectTeam(loader.MyGroup, loader.MyTeam);
    }
}
