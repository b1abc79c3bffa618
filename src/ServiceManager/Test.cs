/*
 * Debug screen. On start it requests a banner and runs AdsUtil.ShowAds. Each frame it draws
 * buttons that show each ad wrapper or manager directly, labeled by whether that source reports it
 * can show. If AdsUtil.AdsEnable is false, no buttons are drawn.
 */
using UnityEngine;

namespace ServiceManager{
public class Test : MonoBehaviour {
	
	void Start () {
		BAdMobWrapper.Instance.RequestBanner();
		AdsUtil.ShowAds();
	}

	void OnGUI(){
		if (!AdsUtil.AdsEnable()){return;}
		bool canShow = VUnityAdsWrapper.Instance.CanShow(null);
		if(GUI.Button(new Rect(10,100,250,100),(canShow)?"UnityAd":"UnityAd Waiting...")){
			VUnityAdsWrapper.Instance.Show(true);
		}

		canShow = VAdsManager.Instance.CanShow();
		if(GUI.Button(new Rect(10,400,250,100),(canShow)?"VAds":"VAds Waiting...")){
			VAdsManager.Instance.Show(null, false, -1, -1);
		}

		// This label reuses canShow from VAdsManager.CanShow above.
		if(GUI.Button(new Rect(10,550,250,100),(canShow)?"VAds With Click Count = 2":"VAds With Count Waiting...")){
			VAdsManager.Instance.ShowWithPlayCount(VAdsOnVideoFinished,true,2,0);
		}

		canShow = IAdmobWrapper.Instance.CanShow();
		if(GUI.Button(new Rect(10,850,250,100),(canShow)?"iAdMob":"iAdMob Waiting...")){
			IAdmobWrapper.Instance.Show();
		}

		canShow = IAdsManager.Instance.CanShow();
		if(GUI.Button(new Rect(10,1000,250,100),(canShow)?"iAds":"iAds Waiting...")){
			IAdsManager.Instance.Show(IAdsOnVideoFinished, -1, -1);
		}

		// This label reuses canShow from IAdsManager.CanShow above.
		if(GUI.Button(new Rect(10,1200,250,100),(canShow)?"Play iAds Click With count = 2":"iAds Waiting...")){
			IAdsManager.Instance.ShowWithPlayCount(IAdsOnVideoFinished,2,0);
		}
	}

	/// <summary>
	/// Callback for the two iAds buttons. It only logs the message it receives.
	/// </summary>
	public void IAdsOnVideoFinished(string msg){
		Debug.Log("IAdsOnVideoFinished:"+msg);
	}

	//called when finished ads with params: VAds type,ad is finished,and the reward found
	public void VAdsOnVideoFinished(string type,bool finish,bool hasReward){
		Debug.Log("IAdsOnVideoFinished-VAdsType:"+type.ToString()+"-finish:"+finish+"-hasReward:"+hasReward);
	}

}
}
