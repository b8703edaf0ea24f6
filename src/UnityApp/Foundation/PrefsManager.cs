using System;
using UnityEngine;

namespace UnityApp.Foundation
{
    /// <summary>
    /// A date is saved as its ticks in a string, as GiftOffer also writes it.
    /// </summary>
    public static class PrefsManager
    {
        public static void SetDateTime(string key, DateTime value)
        {
            PlayerPrefs.SetString(key, value.Ticks.ToString());
        }

        public static DateTime GetDateTime(string key)
        {
            return new DateTime(long.Parse(PlayerPrefs.GetString(key)));
        }
    }
}
