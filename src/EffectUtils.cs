/*
 * Static helpers that instantiate effect prefabs from PrefabPool and parent them with local layout
 * preserved. The score effect goes under the canvas root and is started through Init. The shoot
 * result goes under PopupHolder, which makes the holder visible while the effect lives.
 */
using UnityEngine;

public class EffectUtils {
	#region Increase score
	public static GameObject LoadIncreasePointEffect(int point) {
		GameObject effectIncreaseScore = MonoBehaviour.Instantiate(PrefabPool.Instance.EffectIncreaseScore);
		effectIncreaseScore.transform.SetParent(CanvasManager.Instance.transform, false);
		EffectIncreaseScoreLoader effectIncreaseScoreLoader = effectIncreaseScore.GetComponent<EffectIncreaseScoreLoader>();
		effectIncreaseScoreLoader.Init(point);
		return effectIncreaseScore;
	}
	#endregion

	#region Effect shoot result
	/// <summary>
	/// MyTextType is set right after instantiation, before the loader's Start reads it.
	/// </summary>
	public static GameObject LoadEffectGoal(EffectShootResultLoader.TextType type) {
		GameObject effectShootResult = MonoBehaviour.Instantiate(PrefabPool.Instance.EffectShootResult);
		effectShootResult.transform.SetParent(CanvasManager.Instance.PopupHolder, false);
		EffectShootResultLoader effectShootResultLoader = effectShootResult.GetComponent<EffectShootResultLoader>();
		effectShootResultLoader.MyTextType = type;
		return effectShootResult;
	}
	#endregion
}
