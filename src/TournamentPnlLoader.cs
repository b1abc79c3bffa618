/*
 * Sets each tournament's flags in two passes, then creates one item per tournament under Content,
 * yielding a frame after each. The first pass reads the profile, the second applies cup and
 * fixed-id rules, and here flags are only ever set to true. SelectItem keeps one item highlighted
 * and forwards the choice to ControlCenter.
 */
using UnityEngine;
using System.Collections;

public class TournamentPnlLoader : MonoBehaviour {
    public TournamentItemLoader CurLoader{get;set;}

    public Transform Content;

    public IEnumerator IEInit()
    {
        Profile curProfile = ProfileManager.Instance.CurProfile;
        foreach (Tournament item in ControlCenter.Instance.MyTournamentManager.AllTournaments)
        {
            // An achieved id implies unlocked and available, and else-if skips the unlocked check
            // for it.
            if (curProfile.AchievedTournamentsIds.Contains(item.Id))
            {
                item.IsUnlocked = item.IsAvailable = item.IsAchieved = true;
            }
            else if(curProfile.UnlockedTournamentsIds.Contains(item.Id))
            {
                item.IsUnlocked = item.IsAvailable = true;
            }
        }

        foreach (Tournament item in ControlCenter.Instance.MyTournamentManager.AllTournaments)
        {
            // Having enough cups makes a tournament available without unlocking it.
            if (ControlCenter.Instance.MyTournamentManager.IsRequiredCupEnough(item.RequiredCup))
            {
                item.IsAvailable = true;
            }

            // This id is unlocked and available whatever the profile holds.
            if (item.Id  == "euro-2016")
            {
                item.IsUnlocked = item.IsAvailable = true;
            }
        }

        // Items are built only after both passes, so each Init sees final flag values.
        foreach (Tournament item in ControlCenter.Instance.MyTournamentManager.AllTournaments)
        {
            GameObject itemObj = Instantiate(PrefabPool.Instance.TournamentItem);
            itemObj.name = item.Name;
            itemObj.transform.SetParent(Content, false);
            TournamentItemLoader loader = itemObj.GetComponent<TournamentItemLoader>();
            loader.MyTournament = item;
            loader.MyParentLoader = this;
            loader.Init();
            // Yielding here adds one item per frame instead of all at once.
            yield return null;
        }
    }
    
    public void SelectItem(TournamentItemLoader loader)
    {
        if (CurLoader != null)
        {
            CurLoader.Deselect();
        }
        CurLoader = loader;
        CurLoader.Select();
        ControlCenter.Instance.SelectTournament(loader.MyTournament);
    }

}
