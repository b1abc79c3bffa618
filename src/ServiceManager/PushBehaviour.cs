/*
 * Forwards each Parse push notification to an Android helper class, passing it the current Unity
 * activity and the raw payload string.
 */
using Parse;
using UnityEngine;

namespace ServiceManager
{
    public class PushBehaviour : MonoBehaviour
    {
        System.EventHandler<ParsePushNotificationEventArgs> _pushHandler;

        void Awake()
        {
            // The object survives scene loads. Each Awake adds a handler to the static event, and
            // OnDestroy removes it, so a destroyed instance forwards no push.
            DontDestroyOnLoad (gameObject);
            // The delegate is kept in a field so OnDestroy can remove that same handler. Each call
            // makes fresh Java class and object handles and disposes them after the static call.
            ParsePush.ParsePushNotificationReceived += _pushHandler = (object sender, ParsePushNotificationEventArgs args) => {
                AndroidJavaClass notificationUnityHelper =
                new AndroidJavaClass("com.parse.ParsePushUnityHelper");
                AndroidJavaClass notificationPlayerActivity =
                new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject notificationActivity = 
                notificationPlayerActivity.GetStatic<AndroidJavaObject>("currentActivity");
                notificationUnityHelper.CallStatic("handleParsePushNotificationReceived", notificationActivity, args.StringPayload);
                notificationActivity.Dispose();
                notificationPlayerActivity.Dispose();
                notificationUnityHelper.Dispose();
            };
        }

        void OnDestroy()
        {
            ParsePush.ParsePushNotificationReceived -= _pushHandler;
        }
    }
}
