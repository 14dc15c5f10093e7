// Stand-in for Google Play Games (GooglePlayGames), the sign-in and leaderboard service: a plain stand-in that logs every call.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        PlayGamesLocalUser user = new PlayGamesLocalUser();
        // The best score reported to each leaderboard id.
        Dictionary<string, long> bestScores = new Dictionary<string, long>();

        PlayGamesPlatform()
        {
        }

        public static bool DebugLogEnabled
        {
            set { Debug.Log("PlayGamesPlatform.DebugLogEnabled = " + value); }
        }

        /// <summary>
        /// Creates the platform and makes it Social.Active.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            Debug.Log("PlayGamesPlatform.Activate()");
            PlayGamesPlatform platform = new PlayGamesPlatform();
            Social.Active = platform;
            return platform;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("PlayGamesPlatform.ReportScore(" + score + ", " + board + ")");
            long best;
            if (!bestScores.TryGetValue(board, out best) || score > best)
            {
                bestScores[board] = score;
            }

            // Answers true at once, even offline, where the real service submits the score over
            // the network and calls back later.
            if (callback != null)
            {
                callback(true);
            }
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            // Only logs, where the real call opens the leaderboard screen.
            long best;
            if (bestScores.TryGetValue(leaderboardId, out best))
            {
                Debug.Log("PlayGamesPlatform.ShowLeaderboardUI(" + leaderboardId + "): best score " + best);
            }
            else
            {
                Debug.Log("PlayGamesPlatform.ShowLeaderboardUI(" + leaderboardId + "): no scores");
            }
        }

        public void SignOut()
        {
            Debug.Log("PlayGamesPlatform.SignOut()");
            user.authenticated = false;
        }

        /// <summary>
        /// The phone's Google account: signing in always succeeds.
        /// </summary>
        class PlayGamesLocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("PlayGamesPlatform.localUser.Authenticate(): signed in");
                authenticated = true;
                if (callback != null)
                {
                    callback(true);
                }
            }
        }
    }
}
