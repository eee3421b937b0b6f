/*
 * Shows at most one push campaign per launch. When Main allows it and nothing has been shown yet,
 * Start subscribes and starts the campaigns download. The handler parses the campaigns and takes
 * the first one whose check passes. It then fills and activates the push panel and sets
 * Main.ShowedInThisLaunch.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

namespace Crosspromo
{
    public class PushCampaigns : MonoBehaviour
    {
        public List<PushCampaign> CurrentPushCampaigns;
        public PushCampaignsXMLDownloader pushCampaignsXMLDownloader;
        public PushPanel pushPanelScript;
        public GameObject pushPanel;

        void Start()
        {
            // Skipping the download when the flag is set keeps a later Start from showing a second
            // campaign.
            if (Main.enabled && !Main.ShowedInThisLaunch)
            {
                pushCampaignsXMLDownloader.OnPushCampaignsXMLDownloaded += OnPushCampaignsXMLLoaded;
                pushCampaignsXMLDownloader.DownloadPushCampaignsXml();
            }
        }

        private void OnPushCampaignsXMLLoaded(XmlDocument ResultXML)
        {
            Debugger.Log("Загружен PushCampaigns XML:" + ResultXML.InnerXml);
            CurrentPushCampaigns = XMLParser.ParsePushCampaignXML(ResultXML);

            foreach (PushCampaign pushCampaign in CurrentPushCampaigns)
            {
                // isPossibleToShow records the show when it returns true, so stopping at the first
                // match leaves the counts and times of later campaigns untouched.
                if (pushCampaign.isPossibleToShow())
                {
                    pushPanel.SetActive(true);

                    Main.ShowedInThisLaunch = true;

                    pushPanelScript.SetAppName(pushCampaign.AppName);
                    pushPanelScript.SetButtonText(pushCampaign.ButtonText);
                    pushPanelScript.SetButtonURL(pushCampaign.ButtonURL);
                    pushPanelScript.SetPushCampaignId(pushCampaign.PushCampaignId);
                    pushPanelScript.SetAppPromoText(pushCampaign.PromoText);
                    pushPanelScript.SetAppIcon(pushCampaign.ImageURL);

                    break;
                }
            }

            // The handler unsubscribes even when no campaign qualifies, so it runs only once.
            pushCampaignsXMLDownloader.OnPushCampaignsXMLDownloaded -= OnPushCampaignsXMLLoaded;
        }
    }

}
