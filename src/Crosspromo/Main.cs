/*
 * Holds the cross-promotion state shared by the scripts in this namespace. This covers the server
 * address, the detected platform and bundle id, and the feature flags and social settings filled
 * in by Initialise. It also holds the canvas and coin references that PushPanel uses for its
 * closing animation.
 */
using UnityEngine;

namespace Crosspromo
{
    public static class Main
    {
        public static string bundleId;

        public static Platform platform;
        /// <summary>
        /// Request paths are appended directly, so the address keeps its trailing slash.
        /// </summary>
        public static string ServerURL = "http://crosspromo.example/";
        public static SystemLanguage systemLanguage = Application.systemLanguage;

        public static bool ShowedInThisLaunch = false;

        public static bool enabled;
        public static bool debugOn;

        public static bool facebookButton;
        public static string facebookLink;
        public static bool twitterButton;
        public static string twitterLink;

        public static GameObject CrosspromoCanvas;
        public static GameObject CrosslinksVertical;
        public static GameObject CrosslinksHorizontal;
        public static GameObject PushMessages;

        public static Coin SyladexCoin;
        public static Vector2 SyladexCoinScreenPosition;
    }
}
