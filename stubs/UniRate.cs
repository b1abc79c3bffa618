// Stand-in for the UniRate rate-this-app plugin: there is no store here, so nothing is ever rated.
public class UniRate {
	public static readonly UniRate Instance = new UniRate();

	public bool ratedThisVersion {
		get { return false; }
	}
}
