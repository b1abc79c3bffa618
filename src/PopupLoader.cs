/*
 * Base popup behaviour shared by the other loaders. Awake adds a CanvasGroup, and Init applies the
 * Mode chosen beforehand. Unload may run from the close button, the UnloadPopup event or a
 * subclass, but only its first call has any effect.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PopupLoader : MonoBehaviour {
	public enum Mode {
		Default,
		Bubble,
		Fade
	}
	public Button CloseButton;
	private Mode _currentMode;
	public Mode CurrentMode {
		get { return _currentMode; }
		set { _currentMode = value; }
	}

	bool isUnloaded = false;
	private Animator _animator;
	private CanvasGroup _canvasGroup;
	private float _alpha;

	/// <summary>
	/// Subclasses that override Awake must call this, since the fade mode relies on the CanvasGroup
	/// added here.
	/// </summary>
	public virtual void Awake() {
		_canvasGroup = gameObject.AddComponent<CanvasGroup>();
		name = "Popup";
	}

	void OnEnable() {
		EventManager.UnloadPopup += OnUnload;
	}

	void OnDisable() {
		EventManager.UnloadPopup -= OnUnload;
	}

	/// <summary>
	/// Every enabled popup raises Resume on its own, so one UnloadPopup event closes all open
	/// popups at once.
	/// </summary>
	private void OnUnload() {
		EventManager.Resume();
		Unload();
	}

	public virtual void Init () {
		switch(_currentMode) {
		case Mode.Default:
			break;
		// Unscaled time lets the show and hide animation play while the game is paused.
		case Mode.Bubble:
			_animator = gameObject.AddComponent<Animator>();
			_animator.runtimeAnimatorController = CanvasManager.Instance.PopupAnimatorController;
			_animator.updateMode = AnimatorUpdateMode.UnscaledTime;
			break;
		case Mode.Fade:
			StartCoroutine(IEFade());
			break;
		}

		if (CloseButton != null) {
			CloseButton.onClick.AddListener(() => {
				Unload();
				print("Unload");
			});
		}
	}

	/// <summary>
	/// Fades in over 1 second, holds for 2 seconds, then fades out over 1 second and destroys
	/// itself, about 4 seconds in all.
	/// </summary>
	private IEnumerator IEFade() {
		yield return StartCoroutine(IEFadeBlackMask(1f, 1f));
		yield return new WaitForSeconds(2);
		yield return StartCoroutine(IEFadeBlackMask(0f, 1f));
		Destroy(gameObject);
	}

	private IEnumerator IEFadeBlackMask(float value, float time) {
		_alpha = _canvasGroup.alpha;

		iTween.ValueTo(this.gameObject, iTween.Hash("from", _alpha, "to", value,
			"time", time,
			"onupdate", "UpdateBlackMask", "onupdatetarget", this.gameObject));

		while (_alpha != value) {
			yield return null;
		}
	}

	private void UpdateBlackMask(float value) {
		_alpha = value;
		_canvasGroup.alpha = _alpha;
	}


	/// <summary>
	/// The isUnloaded flag stops a second call from replaying the sound or destroying the object
	/// twice.
	/// </summary>
	public void Unload() {
		if (!isUnloaded) {
			isUnloaded = true;
		} else {
			return;
		}

		AudioManager.Instance.PlaySound(AudioManager.Instance.PopupClip, AudioPlayer.FadeType.None, 1);

		// WaitForSeconds counts scaled time, so with timeScale at 0 the coroutine would never
		// finish. The popup is therefore destroyed immediately.
		if (Time.timeScale < 1) {
			Destroy (gameObject);
		} else {
			StartCoroutine(IEUnload());
		}
	}

	/// <summary>
	/// The 0.25 second wait gives the animator's hide state time to play before the object is
	/// removed.
	/// </summary>
	public IEnumerator IEUnload() {
		print("IEUnload");
		if (_animator != null) {
			_animator.SetBool ("isHide", true);
			yield return new WaitForSeconds (0.25f);
		} else {
			yield return new WaitForSeconds (0.05f);
		}
		Destroy (gameObject);
	}
}
