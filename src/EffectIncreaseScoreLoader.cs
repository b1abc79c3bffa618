/*
 * Shows a floating "+N" score effect, for example "+5" for point 5. It plays its animation and
 * destroys itself after the clip's length.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EffectIncreaseScoreLoader : MonoBehaviour {
	public Text MyText;
	public Animation MyAnimation;

	public void Init(int point) {
		StartCoroutine(IEInit(point));
	}

	private IEnumerator IEInit(int point) {
		MyText.text = "+" + point.ToString();
		MyAnimation.Play();
		yield return new WaitForSeconds(MyAnimation.clip.length);
		Destroy(gameObject);
	}
}
