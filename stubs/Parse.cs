// Stand-in for the Parse SDK: initialisation is only recorded, and a push arrives when Deliver is called.
using System;
using UnityEngine;

namespace Parse {
	public static class ParseClient {
		public static void Initialize(string applicationId, string dotnetKey) {
			Debug.Log("ParseClient.Initialize: " + applicationId);
		}
	}

	public class ParseInitializeBehaviour : MonoBehaviour {
		public string applicationID;
		public string dotnetKey;
	}

	public class ParsePushNotificationEventArgs : EventArgs {
		public ParsePushNotificationEventArgs(string stringPayload) {
			StringPayload = stringPayload;
		}

		public string StringPayload { get; private set; }
	}

	public static class ParsePush {
		public static event EventHandler<ParsePushNotificationEventArgs> ParsePushNotificationReceived;

		/// <summary>
		/// Hands a push payload to every subscriber, as the push service would.
		/// </summary>
		public static void Deliver(string payload) {
			Debug.Log("ParsePush.Deliver: " + payload);
			EventHandler<ParsePushNotificationEventArgs> handler = ParsePushNotificationReceived;
			if (handler != null) {
				handler(null, new ParsePushNotificationEventArgs(payload));
			}
		}
	}
}
