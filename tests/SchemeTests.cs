/*
 * Runs SchemeManager.Execute round by round and records which scheme event the listener hears.
 * Each round must raise at most one event, and the tests check which scheme wins in each case.
 * Listen clears the engine, score and interstitial counter first, so earlier tests don't change
 * which scheme fires.
 */
using System.Collections.Generic;
using UnityApp.Ads;
using UnityApp.Foundation;
using UnityEngine;
using Xunit;
using static UnityApp.Ads.SchemeManager;

public class SchemeTests
{
    class Listener : MonoBehaviour, ISchemeEventsHandler
    {
        public List<string> heard = new List<string>();
        public void OnExpertCoinReviveScheme() { heard.Add("expert coin"); }
        public void OnExpertVideoReviveScheme() { heard.Add("expert video"); }
        public void OnPeriodicCoinReviveScheme() { heard.Add("periodic coin"); }
        public void OnPeriodicVideoReviveScheme() { heard.Add("periodic video"); }
        public void OnPendingPeriodicCoinScheme(int tookAmount) { heard.Add("took " + tookAmount); }
        public void OnPendingVideoReviveScheme() { heard.Add("video"); }
        public void OnInterstitialScheme() { heard.Add("interstitial"); }
        public void OnRateAppScheme() { heard.Add("rate"); }
        public void OnWowScheme() { heard.Add("wow"); }
    }

    static Listener Listen()
    {
        Engine.Clear();
        StatManager.ResetScore();
        var listener = new GameObject("listener").AddComponent<Listener>();
        SetEventListener(listener);
        ResetInterstitialSchemeCounter();
        return listener;
    }

    static string Round(Listener listener, int totalPlayed, int score, int best, int balance, bool video = true, bool interstitial = false, bool adFree = false)
    {
        listener.heard.Clear();
        Execute(totalPlayed, 10, score, best, balance, adFree, video, interstitial);
        Assert.True(listener.heard.Count <= 1);
        return listener.heard.Count == 0 ? "none" : listener.heard[0];
    }

    [Fact]
    public void ExecutePicksOneSchemeARoundInItsOrder()
    {
        var l = Listen();
        // A balance of 50 earns the expert coin revive, while 49 falls back to the expert video
        // one.
        Assert.Equal("expert coin", Round(l, 3, 30, 30, 50));
        Assert.Equal("expert video", Round(l, 3, 30, 30, 49));
        // Round 6 with a score below best gives the periodic coin revive, and
        // GetPeriodicReviveScheme then reports it.
        Assert.Equal("periodic coin", Round(l, 6, 5, 30, 50, interstitial: true));
        Assert.Equal(SchemeType.PeriodicCoinRevive, GetPeriodicReviveScheme());
        Assert.Equal("interstitial", Round(l, 3, 30, 30, 49, video: false, interstitial: true));
        // With adFree set, round 10 gives the rate prompt, and the periodic revive scheme becomes
        // None.
        Assert.Equal("rate", Round(l, 10, 5, 30, 50, interstitial: true, adFree: true));
        Assert.Equal(SchemeType.None, GetPeriodicReviveScheme());
        // A new record of 12 counted once gives wow. Counting another round with no new record
        // gives none.
        StatManager.AddScore(12);
        StatManager.CountRound();
        Assert.Equal("wow", Round(l, 11, 12, 12, 50));
        StatManager.CountRound();
        Assert.Equal("none", Round(l, 11, 12, 12, 50));
        Assert.Equal("none", Round(l, 12, 0, 20, 50));
    }

    [Fact]
    public void PeriodicReviveFallsFromCoinToVideoToNone()
    {
        // Same 50/49 balance threshold as the expert revive. Without video, a short balance gets
        // no revive at all.
        Assert.Equal(SchemeType.PeriodicCoinRevive, PeriodicReviveScheme(50, 1, 2, true));
        Assert.Equal(SchemeType.PeriodicVideoRevive, PeriodicReviveScheme(49, 1, 2, true));
        Assert.Equal(SchemeType.None, PeriodicReviveScheme(49, 1, 2, false));
    }

    [Fact]
    public void PendingReviveIsChargedOnceAndEarnsNoSecondRevive()
    {
        var l = Listen();
        SetPendingScheme(SchemeType.PeriodicCoinRevive);
        // Charging twice reports took 50 only once. The pending expert video scheme then reports
        // video.
        ChargePendingScheme();
        ChargePendingScheme();
        SetPendingScheme(SchemeType.ExpertVideoRevive);
        ChargePendingScheme();
        Assert.Equal(new[] { "took 50", "video" }, l.heard);
        // The first round after the charges gives none, and the same inputs in the next round give
        // expert coin again.
        Assert.Equal("none", Round(l, 3, 30, 40, 50));
        Assert.Equal("expert coin", Round(l, 3, 30, 40, 50));
    }
}
