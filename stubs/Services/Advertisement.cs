// Stand-in for the engine's ad service: once initialized every ad is ready, and showing one calls
// back the next frame with "finished". Nothing is shown.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("ad: " + placementId);
            Engine.nextFrame.Add(() => options.resultCallback?.Invoke(ShowResult.Finished));
        }

        internal static void Reset()
        {
            initialized = false;
        }
    }
}
