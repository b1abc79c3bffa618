/*
 * Rebuilds the Mid list as a read-only table of the tournament manager's current group. Old rows
 * are removed first. Then one StageGroupItem is added per team, with its button disabled, and
 * qualified teams are highlighted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageGroupLoader : StageLoader {

    public Transform Top;

    public Image TopBg;
    public Text GroupTitle;
    public Transform StatsTitles;
    public Transform Mid;

    public Group MyGroup { get; set; }

    public IEnumerator IEInit() {

        //Destroy old children
        if (Mid.childCount > 0) {
            // Destroy is deferred until the end of the frame, so the old rows remain children of
            // Mid briefly.
            foreach (Transform child in Mid) {
                Destroy(child.gameObject);
            }
        }

        TournamentManager tournamentManager = ControlCenter.Instance.MyTournamentManager;

        foreach (Team team in tournamentManager.MyGroup.Teams) {

            GameObject groupItemObj = Instantiate(PrefabPool.Instance.StageGroupItem);
            groupItemObj.name = team.Name;
            // Passing false keeps the prefab's local layout instead of its world position.
            groupItemObj.transform.SetParent(Mid, false);

            StageGroupItemLoader itemLoader = groupItemObj.GetComponent<StageGroupItemLoader>();
            itemLoader.MyTeam = team;
            itemLoader.MyGroup = tournamentManager.MyGroup;

            itemLoader.MyButton.enabled = false;

            // Init runs only after MyTeam and MyGroup are assigned.
            itemLoader.Init();

            if (itemLoader.MyTeam.IsQualified) {
                itemLoader.Highlight();
            }
        }

        GroupTitle.alignment = TextAnchor.MiddleLeft;

        yield return null;
    }
}
