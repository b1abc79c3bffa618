/*
 * Signs the local player into the platform's social service and shows or reports leaderboard data.
 * Authentication starts in Awake. Opening the leaderboard authenticates first when needed and
 * shows the UI only if that succeeds. Returning from pause reports a score only when the player is
 * already signed in.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms;

namespace ServiceManager
{
    public class GameCenter : Singleton<GameCenter>
    {
        private const string leaderboardID = "";
        public void Init()
        {

        }
        void Awake()
        {
            Authenticate();
        }
        void OnApplicationPause(bool pauseStatus)
        {
            // pauseStatus is false when the app resumes, so the report happens on return from
            // pause, not when pausing.
            if (!pauseStatus)
            {
                ReportScore();
            }
        }
        public void Authenticate()
        {
            Social.localUser.Authenticate(ProcessAuthentication);
        }
        public void ShowLeaderBoard()
        {
            if (Social.localUser.authenticated)
            {
                Social.ShowLeaderboardUI();
            }
            else
            {
                Social.localUser.Authenticate(ShowLeaderBoardAfterAuthenticated);
            }
        }
        public void ShowLeaderBoardAfterAuthenticated(bool success)
        {
            if (success)
            {
                Social.ShowLeaderboardUI();
            }
        }
        /// <summary>
        /// With no argument the score is 0; if the player is not signed in, nothing is reported and
        /// no retry is made.
        /// </summary>
        void ReportScore(long score = 0)
        {
            if (Social.localUser.authenticated)
            {
                Debug.Log("Reporting score " + score + " on leaderboard ");
                Social.ReportScore(score, string.Empty, (bool success) =>
                {
                    Debug.Log(success ? "Reported score successfully" : "Failed to report score");
                });
            }
        }

        public void ProcessAuthentication(bool success)
        {
            if (success)
            {
                Debug.Log("Authenticated, checking achievements");
            }
            else
            {
                Debug.Log("Failed to authenticate");
            }
        }
    }
}
