using UnityEngine;

/// <summary>
/// The final: MatchSlots holds the one slot child of its match.
/// </summary>
public class KnockoutFinalLoader : StageLoader
{
	public Transform MatchSlots;

	public void Init()
	{
		InitKnockoutMatchInfo(MatchSlots);
	}
}
