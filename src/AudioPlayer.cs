/// <summary>
/// How AudioManager brings a sound in: at once, rising from silence, or dying away.
/// </summary>
public static class AudioPlayer {
	public enum FadeType {
		None,
		FadeIn,
		FadeOut
	}
}
