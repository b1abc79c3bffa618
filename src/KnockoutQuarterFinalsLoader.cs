using UnityEngine;

/// <summary>
/// The quarter-finals: MatchSlots holds 4 slot children, one per match.
/// </summary>
public class KnockoutQuarterFinalsLoader : StageLoader
{
	public Transform MatchSlots;

	public void Init()
	{
		InitKnockoutMatchInfo(MatchSlots);
	}
}
