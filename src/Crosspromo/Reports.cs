/*
 * Sends analytics reports to the promo server as GET requests. Each method builds a ReportReceiver
 * URL from Main.platform, Main.systemLanguage, Main.bundleId, a report type and, where needed, a
 * campaign id or target bundle name. It logs the URL through Debugger and starts a WWW request
 * whose response is never read. Enum values such as the platform and report type appear in the URL
 * by their names, and the calls rely on Initialise having filled Main first.
 */
using UnityEngine;

namespace Crosspromo
{
    public static class Reports
    {
        public static void ReportPushMessageShowed(string PushCampaignId)
        {
            string PushReportUrl = Main.ServerURL + 
                "ReportReceiver.php?platform=" + 
                Main.platform +
                "&language=" + 
                Main.systemLanguage +
                "&BundleName=" + 
                Main.bundleId + 
                "&ReportType=" + 
                ReportType.PushShow +
                "&PushCampaignId=" + 
                PushCampaignId;

            Debugger.Log("Push Message Show Report URL:" + PushReportUrl);

            // The request is started and not kept; nothing waits for it, and its result is not
            // checked.
            new WWW(PushReportUrl);
        }

        public static void ReportPushMessageTransition(string PushCampaignId)
        {
            string PushReportUrl = Main.ServerURL +
                "ReportReceiver.php?platform=" +
                Main.platform +
                "&language=" +
                Main.systemLanguage +
                "&BundleName=" +
                Main.bundleId +
                "&ReportType="
                + ReportType.PushTransition +
                "&PushCampaignId=" +
                PushCampaignId;

            Debugger.Log("Push Message Transition Report URL:" + PushReportUrl);

            new WWW(PushReportUrl);
        }

        /// <summary>
        /// Uses the same query as the push reports, but the last parameter names the target app's
        /// bundle instead of a campaign.
        /// </summary>
        public static void ReportCrossLinkTransition(string TargetBundleName)
        {
            string ReportUrl = Main.ServerURL + 
                "ReportReceiver.php?platform=" + 
                Main.platform +
                "&language=" + 
                Main.systemLanguage +
                "&BundleName=" + 
                Main.bundleId + 
                "&ReportType=" + 
                ReportType.CrosspromoTransition + 
                "&TargetBundleName="+ 
                TargetBundleName;

            Debugger.Log("Cross Link Transition Report URL:" + ReportUrl);

            new WWW(ReportUrl);
        }

        /// <summary>
        /// Differs from the cross-link report only in its report type.
        /// </summary>
        public static void ReportBannerTransition(string TargetBundleName)
        {
            string ReportUrl = Main.ServerURL + 
                "ReportReceiver.php?platform=" + 
                Main.platform +
                "&language=" + 
                Main.systemLanguage +
                "&BundleName=" + 
                Main.bundleId + 
                "&ReportType=" + 
                ReportType.BannerTransition +
                "&TargetBundleName=" + 
                TargetBundleName;

            Debugger.Log("Banner Transition Report URL:" + ReportUrl);

            new WWW(ReportUrl);
        }

        public static void ReportApplicationStarted()
        {
            string ReportUrl = Main.ServerURL + 
                "ReportReceiver.php?platform=" + 
                Main.platform +
                "&language=" + 
                Main.systemLanguage +
                "&BundleName=" + 
                Main.bundleId + 
                "&ReportType="+ 
                ReportType.AppStart;

            Debugger.Log("Application Start Report URL:" + ReportUrl);

            new WWW(ReportUrl);
		
			// After the start report, asks an Android Java class for a referral link through a
			// static call.
			AndroidJavaClass RefReceiverClass = new AndroidJavaClass("com.selretor.refreceiver.Refreceiver");
			string ReferralLink = RefReceiverClass.CallStatic<string>("GetReferralLink");
            
			// An install report follows only when a non-empty link came back; the link is escaped
			// with EscapeUriString before being appended as RefLink.
			if (ReferralLink != string.Empty) {
				ReportUrl = Main.ServerURL + 
					"ReportReceiver.php?platform=" + 
					Main.platform +
					"&language=" + 
					Main.systemLanguage +
					"&BundleName=" + 
					Main.bundleId + 
					"&ReportType=" + 
					ReportType.AppInstall +
		            "&RefLink=" + 
					System.Uri.EscapeUriString(ReferralLink);

				// This log line reuses the start-report label for the install report.
				Debugger.Log("Application Start Report URL:" + ReportUrl);

				new WWW(ReportUrl);
			}
		}
    }
}
