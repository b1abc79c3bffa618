/*
 * Plays a one-shot shoot result banner that reads Saved, Goal or Missed, and then destroys itself.
 * Awake parks the text at (-600, 0) and hides the image. Start runs the sequence: the image fades
 * in over 1 second while the text slides to the centre in 0.5 seconds, then a 0.5 second hold.
 * After that the text slides out to (600, 0) while the image fades out, and the object is
 * destroyed once both exit tweens complete.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class EffectShootResultLoader : MonoBehaviour {
	public Text MyText;
	public Image MyImage;
	public CanvasGroup MyImageCG;
	public Color PositiveColor;
	public Color NegativeColor;
	private RectTransform _myTextRT;
	private Vector2 _default = new Vector2(-600, 0);
	private Vector2 _dest = new Vector2(600, 0);
	public TextType MyTextType {
		get; set;
	}

	public enum TextType {
		IsSaved,
		IsGoal,
		IsMissed
	}

	void Awake() {
		_myTextRT = MyText.gameObject.GetComponent<RectTransform>();
		_myTextRT.anchoredPosition = _default;
		MyImageCG.alpha = 0;
	}

	/// <summary>
	/// Deferred to Start because Awake runs inside Instantiate, before EffectUtils assigns
	/// MyTextType. Start sees the assigned value.
	/// </summary>
	void Start () {
		StartCoroutine (IEInit ());
	}

	private IEnumerator IEInit () {
		switch (MyTextType) {
		case TextType.IsSaved:
			MyText.text = "Saved!";
			MyText.color = PositiveColor;
			break;
		case TextType.IsGoal:
			MyText.text = "Goal!";
			MyText.color = PositiveColor;
			break;
		case TextType.IsMissed:
			MyText.text = "Missed!";
			MyText.color = NegativeColor;
			break;
		}

		bool isImageCompleted = false;
		bool isTextCompleted = false;

		iTween.ValueTo(MyImage.gameObject, iTween.Hash(
			"from", 0, "to", 1, "time", 1f,
			"onupdate", (System.Action<object>)((x) => {
			MyImageCG.alpha = (float) x;
			}),
			"oncomplete", (System.Action<object>)((a) => {
			isImageCompleted = true;
			}),
			"easetype", iTween.EaseType.linear
			));

		iTween.ValueTo(MyText.gameObject, iTween.Hash(
			"from", _myTextRT.anchoredPosition, "to", Vector2.zero, "time", 0.5f,
			"onupdate", (System.Action<object>)((x) => {
				_myTextRT.anchoredPosition = (Vector2) x;
			}),
			"oncomplete", (System.Action<object>)((a) => {
				isTextCompleted = true;
			}),
			"easetype", iTween.EaseType.linear
		));

		while (!isImageCompleted & !isTextCompleted) {
			yield return null;
		}

		// Second phase: both completion flags are cleared so the exit tweens can set them again.
		yield return new WaitForSeconds(0.5f);
		isImageCompleted = false;
		isTextCompleted = false;

		iTween.ValueTo(MyText.gameObject, iTween.Hash(
			"from", _myTextRT.anchoredPosition, "to", _dest, "time", 0.5f,
			"onupdate", (System.Action<object>)((x) => {
				_myTextRT.anchoredPosition = (Vector2) x;
			}),
			"oncomplete", (System.Action<object>)((a) => {
				isTextCompleted = true;
			}),
			"easetype", iTween.EaseType.linear
			));

		iTween.ValueTo(MyImage.gameObject, iTween.Hash(
			"from", 1, "to", 0, "time", 1f,
			"onupdate", (System.Action<object>)((x) => {
				MyImageCG.alpha = (float) x;
			}),
			"oncomplete", (System.Action<object>)((a) => {
				isImageCompleted = true;
			}),
			"easetype", iTween.EaseType.linear
			));
		
		// Waits for both exit tweens before destroying the object.
		while (!isImageCompleted || !isTextCompleted) {
			yield return null;
		}

		Destroy(gameObject);
	}
}
