/// <summary>
/// Where a shot went into the goal; None when it did not.
/// </summary>
public enum Area {
	None,
	Normal,
	Top,
	Left,
	Right,
	CornerLeft,
	CornerRight
}
