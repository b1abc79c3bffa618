using UnityEngine;

/// <summary>
/// The round of 16: MatchSlots holds 8 slot children, one per match.
/// </summary>
public class KnockoutR16Loader : StageLoader
{
	public Transform MatchSlots;

	public void Init()
	{
		InitKnockoutMatchInfo(MatchSlots);
	}
}
