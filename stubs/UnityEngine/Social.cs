// Stand-in for Unity's Social API (Game Center / Play Games sign-in): there is no sign-in service here, so every sign-in is refused.
namespace UnityEngine {
	public static class Social {
		public static readonly LocalUser localUser = new LocalUser();

		public static void ShowLeaderboardUI() {
			Debug.Log("Social.ShowLeaderboardUI: no leaderboard service");
		}

		public static void ReportScore(long score, string board, System.Action<bool> callback) {
			Debug.Log("Social.ReportScore: no leaderboard service");
			if (callback != null) {
				callback(false);
			}
		}

		public class LocalUser {
			public bool authenticated {
				get { return false; }
			}

			public void Authenticate(System.Action<bool> callback) {
				Debug.Log("Social.localUser.Authenticate: sign-in refused");
				if (callback != null) {
					callback(false);
				}
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter {
	internal class GameCenterPlaceholder {
	}
}
