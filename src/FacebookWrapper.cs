/*
 * Lazily provides one scene component that starts the Facebook SDK and reacts to its callbacks.
 * Init must be called before the SDK is used; once initialization completes, the app is activated,
 * deferred app link data is requested and an activation event is logged, while overlay show and
 * hide changes are only logged.
 */
using System;
using UnityEngine;
using Facebook.Unity;

public class FacebookWrapper : MonoBehaviour {
    public bool IsCallBackReceived { get; set; }
    private static FacebookWrapper _instance;
	
	/// <summary>
	/// Looks for an existing component in the scene first; only when none is found does it create a
	/// new GameObject, named after the class, and attach one.
	/// </summary>
	public static FacebookWrapper Instance {
		get {
			if (_instance == null) {
			    _instance = FindObjectOfType(typeof(FacebookWrapper)) as FacebookWrapper;
				if (_instance == null) {
					var obj = new GameObject();
					_instance = obj.AddComponent<FacebookWrapper>();
					_instance.gameObject.name = _instance.GetType().Name;
				}
			}
			return _instance;
		}
	}
	
    public void Init() {
		print ("<color='green'> Init FacebookWrapper</color>");
		FB.Init(OnInitComplete, OnHideUnity);
    }
    private void OnInitComplete()
    {
        string logMessage = string.Format(
            "OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'",
            FB.IsLoggedIn,
            FB.IsInitialized);

        // The activation, link fetch and event log are skipped when the SDK reports that it did
        // not initialize.
        if (FB.IsInitialized) {
            FB.ActivateApp();

            // Get Deferred App Link data
            FB.Mobile.FetchDeferredAppLinkData(DeepLinkCallback);

            FB.LogAppEvent("fb_mobile_activate_app");
        }
    }

    // Obtain deferred app link data after initialization
    private void DeepLinkCallback(IAppLinkResult result) {
        if (!String.IsNullOrEmpty(result.Url)) {
            Debug.Log (result.Url);
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }
    private void OnLoginComplete(IResult result) {
        Debug.Log ("OnLoginComplete:" + result.ToString ());
    }
  
 }
