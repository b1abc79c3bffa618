using UnityEngine;

/// <summary>
/// Slows the game for a moment of real time whenever a shot ends.
/// </summary>
public class SlowMotion : MonoBehaviour {
	public float SlowTimeScale = 0.3f;
	public float Duration = 1f;

	private bool _isSlowMotion;
	private float _remainingTime;
	private float _normalTimeScale = 1f;

	public bool IsSlowMotion {
		get { return _isSlowMotion; }
	}

	private static SlowMotion _instance;
	public static SlowMotion Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(SlowMotion)) as SlowMotion;
			}
			return _instance;
		}
	}

	void OnEnable() {
		EventManager.DoSlowMotion += OnDoSlowMotion;
	}

	void OnDisable() {
		EventManager.DoSlowMotion -= OnDoSlowMotion;
	}

	void OnDoSlowMotion() {
		if (!_isSlowMotion) {
			_normalTimeScale = Time.timeScale;
		}
		_isSlowMotion = true;
		_remainingTime = Duration;
		Time.timeScale = SlowTimeScale;
	}

	/// <summary>
	/// Counts real time, and only while the slow scale is in force, so a pause holds the moment.
	/// </summary>
	void Update() {
		if (!_isSlowMotion || Time.timeScale != SlowTimeScale) {
			return;
		}

		_remainingTime -= Time.unscaledDeltaTime;
		if (_remainingTime <= 0) {
			Reset();
		}
	}

	public void Reset() {
		if (_isSlowMotion) {
			_isSlowMotion = false;
			Time.timeScale = _normalTimeScale;
		}
	}
}
