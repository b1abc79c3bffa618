using Parse;
using UnityEngine;

namespace ServiceManager
{
    public class PushBehaviour : MonoBehaviour
    {
        void Awake()
        {
            // The object survives scene loads. Each Awake adds another handler to the static
            // event, so every extra instance forwards each push again.
            DontDestroyOnLoad (gameObject);
            ParsePush.ParsePushNotificationReceived += (object sender, ParsePushNotificationEventArgs args) => {
                AndroidJavaClass notificationUnityHelper =
                new AndroidJavaClass("com.parse.ParsePushUnityHelper");
                AndroidJavaClass notificationPlayerActivity =
                new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject notificationActivity = 
                notificationPlayerActivity.GetStatic<AndroidJavaObject>("currentActivity");
                // The raw payload and the current Android activity go to the Java helper. This
                // path needs the Android runtime.
                notificationUnityHelper.CallStatic("handleParsePushNotificationReceived", notificationActivity, args.StringPayload);

            };
        }
    }
}
