// Stand-in for the Facebook Unity SDK: no Facebook server here, so init succeeds, nobody is logged in and there is no deferred link.
using UnityEngine;

namespace Facebook.Unity {
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult {
	}

	public interface IAppLinkResult : IResult {
		string Url { get; }
	}

	public static class FB {
		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn {
			get { return false; }
		}

		/// <summary>
		/// onHideUnity is ignored in this stub, unlike the SDK, which calls it when its own dialogs
		/// hide or reveal the game.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity) {
			Debug.Log("FB.Init: initialised without a Facebook server");
			IsInitialized = true;
			if (onInitComplete != null) {
				onInitComplete();
			}
		}

		public static void ActivateApp() {
			Debug.Log("FB.ActivateApp");
		}

		public static void LogAppEvent(string logEvent) {
			Debug.Log("FB.LogAppEvent: " + logEvent);
		}

		public static class Mobile {
			public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback) {
				Debug.Log("FB.Mobile.FetchDeferredAppLinkData: no deferred link");
				if (callback != null) {
					callback(new AppLinkResult());
				}
			}
		}

		private class AppLinkResult : IAppLinkResult {
			public string Url {
				get { return string.Empty; }
			}
		}
	}
}
