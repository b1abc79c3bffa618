// Stand-in for the Interpolate easing helper: only its EaseType name that the scripts store.
public class Interpolate {
	public enum EaseType {
		EaseInOutCubic
	}
}
