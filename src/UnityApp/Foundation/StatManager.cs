/*
 * Keeps the current score in memory, and the best score, round count, total time and a pending
 * best-score celebration flag in PlayerPrefs.
 */
using UnityEngine;

namespace UnityApp.Foundation
{
    public static class StatManager
    {
        const string BEST_SCORE = "best_score";
        const string TOTAL_PLAYED = "total_played";
        const string TOTAL_TIME = "total_time_spent";
        const string CELEBRATION = "best_score_celebration";

        static int currentScore;
        static bool newBest;

        public static void AddScore(int amount)
        {
            currentScore += amount;
        }

        public static void ResetScore()
        {
            currentScore = 0;
            // Also clears the new-best flag, so IsNewBestScore is false until the next CountRound.
            newBest = false;
        }

        public static int GetCurrentScore()
        {
            return currentScore;
        }

        public static int GetBestScore()
        {
            // Reads 0 when no best score has been saved.
            return PlayerPrefs.GetInt(BEST_SCORE);
        }

        public static int GetTotalPlayed()
        {
            return PlayerPrefs.GetInt(TOTAL_PLAYED);
        }

        public static void AddTotalTimeSpent(float seconds)
        {
            PlayerPrefs.SetFloat(TOTAL_TIME, PlayerPrefs.GetFloat(TOTAL_TIME) + seconds);
        }

        /// <summary>
        /// Counts an ended round; a new best score is saved and earns a celebration.
        /// </summary>
        public static void CountRound()
        {
            PlayerPrefs.SetInt(TOTAL_PLAYED, GetTotalPlayed() + 1);
            // Only a strictly higher score counts: with a best of 12, a score of 12 is not new,
            // while 13 is saved as the best and sets the celebration flag.
            newBest = currentScore > GetBestScore();
            if (newBest)
            {
                PlayerPrefs.SetInt(BEST_SCORE, currentScore);
                // The flag stays set in PlayerPrefs until ClearBestScoreCelebration.
                PlayerPrefs.SetInt(CELEBRATION, 1);
            }
        }

        /// <summary>
        /// Whether the last counted round set a new best score.
        /// </summary>
        public static bool IsNewBestScore()
        {
            return newBest;
        }

        public static bool IsTimeForBestScoreCelebration()
        {
            return PlayerPrefs.GetInt(CELEBRATION) == 1;
        }

        public static void ClearBestScoreCelebration()
        {
            PlayerPrefs.SetInt(CELEBRATION, 0);
        }
    }
}
