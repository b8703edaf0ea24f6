// Stand-in for the engine's social platform: the local player signs in (unless a test makes it
// fail), scores are kept per board, and "showing" a board prints it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class LocalUser
    {
        public bool authenticated;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = !Social.signInFails;
            callback(authenticated);
        }
    }

    public static class Social
    {
        public static LocalUser localUser = new LocalUser();
        public static bool signInFails;
        static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated)
            {
                scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
            }
            callback(localUser.authenticated);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("leaderboard: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("achievements");
        }

        internal static void Reset()
        {
            localUser = new LocalUser();
            signInFails = false;
            scores.Clear();
        }
    }
}
