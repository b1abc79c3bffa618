/// <summary>
/// How AudioManager brings a sound in.
/// </summary>
public static class AudioPlayer {
	public enum FadeType {
		None
	}
}
