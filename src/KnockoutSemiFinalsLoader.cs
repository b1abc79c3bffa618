using UnityEngine;

/// <summary>
/// The semi-finals: MatchSlots holds 2 slot children, one per match.
/// </summary>
public class KnockoutSemiFinalsLoader : StageLoader
{
	public Transform MatchSlots;

	public void Init()
	{
		InitKnockoutMatchInfo(MatchSlots);
	}
}
