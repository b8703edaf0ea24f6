using System;

namespace UnityApp.Ads
{
    public class AdSettings
    {
        static AdSettings instance;
        public SchemeSettings schemeSettings = new SchemeSettings();

        public static AdSettings GetInstance()
        {
            return instance ?? (instance = new AdSettings());
        }
    }

    /// <summary>
    /// Thresholds of the after-round schemes; the defaults apply when no serialized data overrides
    /// them.
    /// </summary>
    [Serializable]
    public class SchemeSettings
    {
        public int minBalance = 50;
        public int reviveCost = 50;
        public int expertReviveScore = 25;
        public int periodicReviveRounds = 3;
        public int interstitialRounds = 4;
        public int rateAppRounds = 10;
        public int wowScore = 10;
    }
}
