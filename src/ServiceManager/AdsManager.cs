/*
 * Keeps one scene-persistent object that shows IAdsManager ads at match end and on app resume. The
 * first resume after launch polls for an ad through IeStartShowIAds; later resumes show one only
 * if the app stayed in the background longer than BaseSettings.BackroundMinimumTime.
 * OnApplicationPause stores the pause time in lastOnApplicationPause, which the next resume reads.
 */
using UnityEngine;
using System.Collections;

namespace ServiceManager{
public class AdsManager : MonoBehaviour {
	public static bool CancelShowAdOnStart = false;
	public int onStartRequestAdTimeout = 3;
	
	private int lastOnApplicationPause;
	private bool isOnStart = true;

	void Awake(){
		// The check counts CustomServicesLoader objects, not AdsManager objects. DontDestroyOnLoad
		// below still runs after Destroy is called.
		if (FindObjectsOfType(typeof(CustomServicesLoader)).Length > 1){
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}

	void OnEnable(){
		EventManager.EndMatch += OnEndMatch;
	}

	void OnDisable(){
		EventManager.EndMatch -= OnEndMatch;
	}

	void OnEndMatch(){
		IAdsManager.Instance.Show(null, -1, -1);
	}

	void Start () {
		if (BAdMobWrapper.Instance != null){
			BAdMobWrapper.Instance.RequestBanner();
		}
	}

	/// <summary>
	/// Polls every 0.5 seconds until an ad can be shown, the timeout passes or CancelShowAdOnStart
	/// is set. With a timeout of 3, spentTime reaches 0.5, 1.0, … 3.0, so there are at most six
	/// checks over about three seconds.
	/// </summary>
	IEnumerator IeStartShowIAds(){
		float spentTime = 0;
		bool canShow = false;

		while(spentTime < onStartRequestAdTimeout && !CancelShowAdOnStart){
			float delayTime = 0.5f;
			spentTime += delayTime;
			yield return new WaitForSeconds(delayTime);
			if (IAdsManager.Instance != null){
				canShow = IAdsManager.Instance.CanShow();
			}
			if (canShow){
				break;
			}
		}

		// Runs whether or not the ad became ready, unless the launch ad was cancelled.
		if (!CancelShowAdOnStart && IAdsManager.Instance != null){
			IAdsManager.Instance.ShowOnStart(null, -1, -1);
		}

		yield return null;
	}

	void OnApplicationPause(bool pauseStatus){
		if (pauseStatus){
			lastOnApplicationPause = AdsUtil.GetCurrentSecondTime();
		}else{
			if ((bool)UserData.IsRemoveAds.Value){
				return;
			}
			// isOnStart makes the polling path run only on the first resume.
			if (isOnStart){
				StartCoroutine("IeStartShowIAds");
				isOnStart = false;
			}else{
				int minOnBackroundTime = (int)BaseSettings.BackroundMinimumTime.Value;
				// For example, with a minimum of 30, a pause at 100 and a resume at 140 give 40 >
				// 30, so an ad is shown. A minimum of 0 or less turns this off.
				if (minOnBackroundTime > 0 && AdsUtil.GetCurrentSecondTime() - lastOnApplicationPause > minOnBackroundTime){
					Debug.Log("OnBackround counted");
					IAdsManager.Instance.ShowOnStart(null, -1, -1);
				}else{
					Debug.Log("OnBackround count canceled");
				}
			}
		}
	}
}
}
