using System;

namespace UnityApp.Social
{
    /// <summary>
    /// Leaderboard and achievements on the engine's social platform; showing either signs in first.
    /// </summary>
    public static class GameCenterManager
    {
        const string LEADERBOARD = "best_score_";

        public static void Authenticate()
        {
            // The result is ignored; SignIn tries again when a UI is requested.
            UnityEngine.Social.localUser.Authenticate(success => { });
        }

        public static void ReportScore(int levelIndex, int score)
        {
            // E.g. level 2 reports to "best_score_2"; the result is ignored.
            UnityEngine.Social.ReportScore(score, LEADERBOARD + levelIndex, success => { });
        }

        public static void ShowLeaderboardUi(Action<bool> callback)
        {
            SignIn(UnityEngine.Social.ShowLeaderboardUI, callback);
        }

        public static void ShowAchievementsUi(Action<bool> callback)
        {
            SignIn(UnityEngine.Social.ShowAchievementsUI, callback);
        }

        static void SignIn(Action show, Action<bool> callback)
        {
            // Signs in on every request; the UI shows only on success, and callback, which must
            // not be null, always hears the result.
            UnityEngine.Social.localUser.Authenticate(success =>
            {
                if (success)
                {
                    show();
                }
                callback(success);
            });
        }
    }
}
