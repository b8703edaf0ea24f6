/*
 * Wraps the ads service: it initializes with a fixed game id, reports whether each placement is
 * ready, and shows a placement with per-call callbacks plus the global handlers set by
 * SetEventListener.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace UnityApp.Ads
{
    public interface IAdRewardHandler
    {
        void OnAdRewarded(bool success);
    }

    public interface IAdCloseHandler
    {
        void OnAdClosed();
    }

    public static class AdManager
    {
        const string GAME_ID = "game";
        const string REWARD_VIDEO = "rewardedVideo";
        const string INTERSTITIAL = "video";

        static IAdRewardHandler rewardHandler;
        static IAdCloseHandler closeHandler;

        public static void Initialize()
        {
            Advertisement.Initialize(GAME_ID);
        }

        public static void SetEventListener(MonoBehaviour listener)
        {
            // Each handler is taken with as, so a listener lacking an interface leaves that
            // handler null, and a later call replaces both.
            rewardHandler = listener as IAdRewardHandler;
            closeHandler = listener as IAdCloseHandler;
        }

        public static bool IsAvailableRewardVideo()
        {
            return Advertisement.IsReady(REWARD_VIDEO);
        }

        public static bool IsAvailableInterstitial()
        {
            return Advertisement.IsReady(INTERSTITIAL);
        }

        public static void ShowRewardVideo(Action<bool> rewarded, Action opened, Action closed)
        {
            Show(REWARD_VIDEO, opened, result =>
            {
                // Only a finished video counts as rewarded; a skipped or failed one reports false.
                // The per-call reward callback runs before the global handler, and closed runs
                // after both.
                bool success = result == ShowResult.Finished;
                rewarded?.Invoke(success);
                rewardHandler?.OnAdRewarded(success);
                closed?.Invoke();
            });
        }

        public static void ShowInterstitial(Action opened, Action closed)
        {
            Show(INTERSTITIAL, opened, result => closed?.Invoke());
        }

        static void Show(string placement, Action opened, Action<ShowResult> done)
        {
            // opened fires before the ad is requested; in the result callback the placement's own
            // done runs first and the global close handler last.
            opened?.Invoke();
            Advertisement.Show(placement, new ShowOptions
            {
                resultCallback = result =>
                {
                    done(result);
                    closeHandler?.OnAdClosed();
                }
            });
        }
    }
}
