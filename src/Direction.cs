/// <summary>
/// An enum with a single member, Both, and no other values.
/// </summary>
public enum Direction {
	Both
}
