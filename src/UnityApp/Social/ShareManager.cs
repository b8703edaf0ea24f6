using System;
using System.Collections;
using UnityApp.Foundation;
using UnityEngine;

namespace UnityApp.Social
{
    public static class ShareManager
    {
        /// <summary>
        /// Waits for the frame to end, then hands the rate link to the share sheet.
        /// </summary>
        public static void ShareScreen(MonoBehaviour mono, Action done)
        {
            mono.StartCoroutine(Share(done));
        }

        static IEnumerator Share(Action done)
        {
            yield return null;
            ShareSheet.Share(LinkManager.GetLink(LinkName.RateAppShort));
            done?.Invoke();
        }
    }
}
