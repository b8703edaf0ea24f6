/*
 * Chooses the offer to raise after a round and forwards it to one listener. Execute runs for an
 * ended round, updates the round counters and lets Pick choose a single SchemeType, which Raise
 * turns into a listener call. An accepted revive is stored through SetPendingScheme, and
 * ChargePendingScheme later takes the coins or requests the video and marks the next ended round
 * as revived. Thresholds are read from the shared SchemeSettings on every use.
 */
using UnityApp.Foundation;

namespace UnityApp.Ads
{
    public interface ISchemeEventsHandler
    {
        void OnExpertCoinReviveScheme();
        void OnExpertVideoReviveScheme();
        void OnPeriodicCoinReviveScheme();
        void OnPeriodicVideoReviveScheme();
        void OnPendingPeriodicCoinScheme(int tookAmount);
        void OnPendingVideoReviveScheme();
        void OnInterstitialScheme();
        void OnRateAppScheme();
        void OnWowScheme();
    }

    /// <summary>
    /// Picks at most one offer for an ended round: expert revive, periodic revive, interstitial,
    /// rate app or wow, in that order. A revived round earns no second revive.
    /// </summary>
    public static class SchemeManager
    {
        public enum SchemeType
        {
            None,
            ExpertCoinRevive,
            ExpertVideoRevive,
            PeriodicCoinRevive,
            PeriodicVideoRevive,
            Interstitial,
            RateApp,
            Wow
        }

        /// <summary>
        /// Must be set before any scheme other than None is raised or charged, since its methods
        /// are called without a null check.
        /// </summary>
        static ISchemeEventsHandler listener;
        /// <summary>
        /// Holds the periodic revive chosen by the last Execute, or one set through
        /// RaiseExpertPeriodicSchemeEvent; cleared at the start of every Execute.
        /// </summary>
        static SchemeType periodicScheme;
        static SchemeType pendingScheme;
        static int roundsSinceInterstitial;
        /// <summary>
        /// Set by ChargePendingScheme; it blocks revives for the next ended round only and is
        /// cleared by that round's Execute.
        /// </summary>
        static bool revivedRound;

        static SchemeSettings Settings
        {
            get { return AdSettings.GetInstance().schemeSettings; }
        }

        public static void SetEventListener(ISchemeEventsHandler handler)
        {
            listener = handler;
        }

        public static void Execute(int totalPlayed, float elapsedTime, int score, int bestScore, int balance, bool hasPurchasedAd, bool rewardVideoReady, bool interstitialReady)
        {
            roundsSinceInterstitial++;
            bool canRevive = !revivedRound;
            revivedRound = false;
            periodicScheme = SchemeType.None;
            Raise(Pick(canRevive, totalPlayed, score, bestScore, balance, hasPurchasedAd, rewardVideoReady, interstitialReady));
        }

        static SchemeType Pick(bool canRevive, int totalPlayed, int score, int bestScore, int balance, bool hasPurchasedAd, bool rewardVideoReady, bool interstitialReady)
        {
            // With default settings a score of 30 and a balance of 60 gives ExpertCoinRevive, and
            // a balance of 20 with a ready video gives ExpertVideoRevive; with neither, the
            // periodic check below also gets None and the choice moves on.
            if (canRevive && score >= Settings.expertReviveScore)
            {
                SchemeType revive = PeriodicReviveScheme(balance, score, bestScore, rewardVideoReady);
                if (revive != SchemeType.None)
                {
                    return revive == SchemeType.PeriodicCoinRevive ? SchemeType.ExpertCoinRevive : SchemeType.ExpertVideoRevive;
                }
            }
            // The periodic revive needs a score above zero and a round count divisible by
            // periodicReviveRounds, e.g. 6 with the default 3.
            if (canRevive && score > 0 && totalPlayed % Settings.periodicReviveRounds == 0)
            {
                periodicScheme = PeriodicReviveScheme(balance, score, bestScore, rewardVideoReady);
                if (periodicScheme != SchemeType.None)
                {
                    return periodicScheme;
                }
            }
            // roundsSinceInterstitial only returns to zero through ResetInterstitialSchemeCounter,
            // so once it reaches interstitialRounds the interstitial is chosen every round it is
            // ready and no earlier scheme wins.
            if (!hasPurchasedAd && interstitialReady && roundsSinceInterstitial >= Settings.interstitialRounds)
            {
                return SchemeType.Interstitial;
            }
            // A totalPlayed of 0 also passes this check.
            if (totalPlayed % Settings.rateAppRounds == 0)
            {
                return SchemeType.RateApp;
            }
            // IsNewBestScore reflects the last CountRound, so the round must be counted before
            // Execute for this to apply to it.
            return StatManager.IsNewBestScore() && score >= Settings.wowScore ? SchemeType.Wow : SchemeType.None;
        }

        public static SchemeType PeriodicReviveScheme(int balance, int score, int bestScore, bool rewardVideoReady)
        {
            // Coins take precedence over a video once the balance reaches minBalance, 50 by
            // default.
            if (balance >= Settings.minBalance)
            {
                return SchemeType.PeriodicCoinRevive;
            }
            return rewardVideoReady ? SchemeType.PeriodicVideoRevive : SchemeType.None;
        }

        public static SchemeType GetPeriodicReviveScheme()
        {
            return periodicScheme;
        }

        public static void RaiseExpertPeriodicSchemeEvent(SchemeType type)
        {
            periodicScheme = type;
            Raise(type);
        }

        public static void SetPendingScheme(SchemeType type)
        {
            pendingScheme = type;
        }

        /// <summary>
        /// Called when gameplay opens for a revive: coins are taken, or a video is shown.
        /// </summary>
        public static void ChargePendingScheme()
        {
            if (pendingScheme == SchemeType.ExpertCoinRevive || pendingScheme == SchemeType.PeriodicCoinRevive)
            {
                listener.OnPendingPeriodicCoinScheme(Settings.reviveCost);
            }
            else if (pendingScheme == SchemeType.ExpertVideoRevive || pendingScheme == SchemeType.PeriodicVideoRevive)
            {
                listener.OnPendingVideoReviveScheme();
            }
            // Any pending scheme other than None marks the round as revived, and clearing it makes
            // a second call charge nothing.
            revivedRound = pendingScheme != SchemeType.None;
            pendingScheme = SchemeType.None;
        }

        public static void ResetInterstitialSchemeCounter()
        {
            roundsSinceInterstitial = 0;
        }

        static void Raise(SchemeType type)
        {
            switch (type)
            {
                case SchemeType.ExpertCoinRevive: listener.OnExpertCoinReviveScheme(); break;
                case SchemeType.ExpertVideoRevive: listener.OnExpertVideoReviveScheme(); break;
                case SchemeType.PeriodicCoinRevive: listener.OnPeriodicCoinReviveScheme(); break;
                case SchemeType.PeriodicVideoRevive: listener.OnPeriodicVideoReviveScheme(); break;
                case SchemeType.Interstitial: listener.OnInterstitialScheme(); break;
                case SchemeType.RateApp: listener.OnRateAppScheme(); break;
                case SchemeType.Wow: listener.OnWowScheme(); break;
            }
        }
    }
}
