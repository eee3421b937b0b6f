/*
 * Copies inspector settings into the shared Main fields during Awake, so other scripts' Start
 * methods see them. It then sends the application-start report in its own Start.
 */
using System.Net.NetworkInformation;
using UnityEngine;

namespace Crosspromo
{
    public class Initialise :MonoBehaviour
    {
        public bool crossPromoEnabled;
        public bool debugOn;

        [Header("Bundles")]
        public string androidBundleId;
        public string iosBundleId;

        [Header("Facebook settings")]
        public bool facebookButton = true;
        public string facebookLink = "https://www.facebook.com/examplestudio";

        [Header("Twitter settings")]
        public bool twitterButton = true;
        public string twitterLink = "https://twitter.com/examplestudio";

        void Awake()
        {
            Main.debugOn = debugOn;
            Main.enabled = crossPromoEnabled;
            // Platform must be stored before selectBundleId runs, because that method reads
            // Main.platform rather than this return value.
            Main.platform = detectPlatform();
            Main.bundleId = selectBundleId();
            Main.twitterButton = twitterButton;
            Main.facebookButton = facebookButton;
            Main.facebookLink = facebookLink;
            Main.twitterLink = twitterLink;
        }

        void Start()
        {
            // Runs after Awake, so the report URL already holds the platform and bundle id.
            Reports.ReportApplicationStarted();
        }

        public Platform detectPlatform()
        {
            // Any runtime other than iPhone, such as the editor, keeps the Android default.
            Platform platform = Platform.Android;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                platform = Platform.iOS;
            }

            if (Application.platform == RuntimePlatform.Android)
            {
                platform = Platform.Android;
            }
            Debugger.Log("Platform detected:" + platform);
            return platform;
        }

        public string selectBundleId()
        {
            // Stays empty if Main.platform is neither value.
            string bundleId = string.Empty;
            if (Main.platform == Platform.Android)
            {
                bundleId =  androidBundleId; 
            }
            if (Main.platform == Platform.iOS)
            {
                bundleId = iosBundleId; 
            }
            Debugger.Log("BundleId selected:" + bundleId);
            return bundleId;
        }
    }
}
