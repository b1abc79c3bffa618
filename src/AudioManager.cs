using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the music and the sounds, following the music and sound settings.
/// </summary>
public class AudioManager : MonoBehaviour {
	#region Init parameter
	public AudioClip HomeBgClip;
	public AudioClip WhistleClip;
	public AudioClip PopupClip;

	public AudioSource MusicSource;
	public AudioSource SoundSource;

	#endregion

	private AudioClip _musicClip;
	private float _musicVolume;
	private bool _isMusicWanted;
	private bool _isMusicOn;

	#region Singleton
	private static AudioManager _instance;
	public static AudioManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(AudioManager)) as AudioManager;
			}
			return _instance;
		}
	}
	#endregion

	#region Main methods
	void Awake() {
		_isMusicOn = IsMusicOn;
	}

	/// <summary>
	/// A change of the music setting stops the music or starts it again at once.
	/// </summary>
	void Update() {
		if (IsMusicOn == _isMusicOn) {
			return;
		}

		_isMusicOn = IsMusicOn;
		if (!_isMusicOn) {
			MusicSource.Stop();
		} else if (_isMusicWanted) {
			StartMusic();
		}
	}

	private bool IsMusicOn {
		get { return (bool) Settings.Local.IsMusicOn.Value; }
	}

	private bool IsSoundOn {
		get { return (bool) Settings.Local.IsSoundOn.Value; }
	}
	#endregion

	#region Music
	/// <summary>
	/// The clip is remembered while the music setting is off, to start when it is turned on.
	/// </summary>
	public void PlayMusic(AudioClip clip, float volume) {
		_musicClip = clip;
		_musicVolume = volume;
		_isMusicWanted = true;
		if (IsMusicOn) {
			StartMusic();
		}
	}

	public void PauseMusic() {
		_isMusicWanted = false;
		MusicSource.Pause();
	}

	private void StartMusic() {
		MusicSource.volume = _musicVolume;
		if (MusicSource.clip == _musicClip && MusicSource.isPlaying) {
			return;
		}

		MusicSource.clip = _musicClip;
		MusicSource.loop = true;
		MusicSource.Play();
	}
	#endregion

	#region Sound
	public void PlaySound(AudioClip clip, AudioPlayer.FadeType fadeType, float volume) {
		if (!IsSoundOn || clip == null) {
			return;
		}

		SoundSource.PlayOneShot(clip, volume);
	}
	#endregion
}
