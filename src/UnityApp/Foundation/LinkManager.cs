/*
 * Every LinkName maps to the same store details address, built from the running app's identifier.
 */
using UnityEngine;

namespace UnityApp.Foundation
{
    public enum LinkName
    {
        RateAppShort
    }

    public static class LinkManager
    {
        public static string GetLink(LinkName link)
        {
            return "market://details?id=" + Application.identifier;
        }
    }
}
