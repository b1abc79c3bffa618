// Stand-in for the ad network plugins (interstitials, videos, AdMob, Unity Ads): no network here, so no ad is ever ready.
using UnityEngine;

namespace ServiceManager {
	public class IAdsManager {
		public static readonly IAdsManager Instance = new IAdsManager();

		public bool CanShow() {
			return false;
		}

		public bool Show(System.Action<string> onFinished, int playCount, int minPlayCount) {
			Debug.Log("IAdsManager.Show: no ad ready");
			return false;
		}

		public bool ShowOnStart(System.Action<string> onFinished, int playCount, int minPlayCount) {
			Debug.Log("IAdsManager.ShowOnStart: no ad ready");
			return false;
		}

		public bool ShowWithPlayCount(System.Action<string> onFinished, int playCount, int minPlayCount) {
			Debug.Log("IAdsManager.ShowWithPlayCount: no ad ready");
			return false;
		}
	}

	public class VAdsManager {
		public static readonly VAdsManager Instance = new VAdsManager();

		public bool CanShow() {
			return false;
		}

		public bool Show(System.Action<string, bool, bool> onFinished, bool isRewarded, int playCount, int minPlayCount) {
			Debug.Log("VAdsManager.Show: no ad ready");
			return false;
		}

		public bool ShowWithPlayCount(System.Action<string, bool, bool> onFinished, bool isRewarded, int playCount, int minPlayCount) {
			Debug.Log("VAdsManager.ShowWithPlayCount: no ad ready");
			return false;
		}
	}

	public class BAdMobWrapper {
		public static readonly BAdMobWrapper Instance = new BAdMobWrapper();

		public void RequestBanner() {
			Debug.Log("BAdMobWrapper.RequestBanner: no banner");
		}
	}

	public class IAdmobWrapper {
		public static readonly IAdmobWrapper Instance = new IAdmobWrapper();

		public bool CanShow() {
			return false;
		}

		public bool Show() {
			Debug.Log("IAdmobWrapper.Show: no ad ready");
			return false;
		}
	}

	public class VUnityAdsWrapper {
		public static readonly VUnityAdsWrapper Instance = new VUnityAdsWrapper();

		public bool CanShow(string zoneId) {
			return false;
		}

		public bool Show(bool isRewarded) {
			Debug.Log("VUnityAdsWrapper.Show: no ad ready");
			return false;
		}
	}
}
