/*
 * Fills the cross-links panel. Start shows the loading spinner, subscribes to the cross-links and
 * banner downloaders, and starts both downloads. The cross-links handler parses the XML into
 * CrossLink items and builds one app panel per item under AppsContainer. The banner handler passes
 * the parsed banner to the BannerPanel. A failed cross-links download swaps the spinner for the
 * no-connection view, and the close and social buttons hide the whole panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml;

namespace Crosspromo
{
    public class CrossLinks : MonoBehaviour
    {
        public List<CrossLink> CurrentCrossLinks;
        public CrossLinksXMLDownloader crossLinksXMLDownloader;
        public BannerXMLDownloader bannerXMLDownloader;
        public Banner CurrentBanner;

        public GameObject AppsContainer;
        public GameObject AppPanel;
        public GameObject BannerPanel;
        public GameObject LoadingAnimation;
        public GameObject NoConnection;

        void Start()
        {
            LoadingAnimation.SetActive(true);
            NoConnection.SetActive(false);

            // Subscribing before the downloads start means the handlers are already in place
            // whenever a result is raised.
            crossLinksXMLDownloader.OnCrossLinksXMLDownloaded += OnCrossLinksXMLLoaded;
            crossLinksXMLDownloader.OnCrossLinksXmlDownloadFailed += OnCrossLinksXmlDownloadFailed;
            bannerXMLDownloader.OnBannerXMLDownloaded += OnBannerXMLLoaded;

            crossLinksXMLDownloader.DownloadCrossLinksXml();
            bannerXMLDownloader.DownloadBannerXml();
        }

        private void OnCrossLinksXMLLoaded(XmlDocument ResultXML)
        {
            Debugger.Log("Загружен CrossLinks XML:" + ResultXML.InnerXml);
            LoadingAnimation.SetActive(false);
            // The parsed list replaces any previous one; an empty list adds no panels but the
            // spinner is still hidden.
            CurrentCrossLinks = XMLParser.ParseCrossLinksXML(ResultXML);

            foreach (CrossLink crosslink in CurrentCrossLinks)
            {
                GameObject AppPanelInstance = Instantiate(AppPanel) as GameObject;
                // With worldPositionStays set to false, the prefab keeps its local layout values
                // relative to the container instead of its world position.
                AppPanelInstance.transform.SetParent(AppsContainer.transform, false);
                AppPanelInstance.GetComponent<CrossLinksAppPanel>().SetAppName(crosslink.AppName);
                AppPanelInstance.GetComponent<CrossLinksAppPanel>().SetBundleName(crosslink.BundleName);
                AppPanelInstance.GetComponent<CrossLinksAppPanel>().SetAppPromoText(crosslink.PromoText);
                AppPanelInstance.GetComponent<CrossLinksAppPanel>().SetAppIcon(crosslink.ImageURL);
                AppPanelInstance.GetComponent<CrossLinksAppPanel>().SetButtonURL(crosslink.ButtonURL);
            }

            // Unsubscribing after the first result stops a later download event from adding a
            // second set of panels.
            crossLinksXMLDownloader.OnCrossLinksXMLDownloaded -= OnCrossLinksXMLLoaded;

            // Only the object named CrossLinksHorizontal gets its first two panels moved. This
            // must run after all panels exist, because the move needs at least two children.
            if (this.gameObject.name == "CrossLinksHorizontal")
            {
                this.gameObject.GetComponent<HorizontalLayoutHack>().MoveTwoAppsToSideTable();
            }
        }

        private void OnBannerXMLLoaded(XmlDocument ResultXML)
        {
            Debugger.Log("Загружен Banner XML:" + ResultXML.InnerXml);

            // The banner handler likewise runs once per subscription.
            bannerXMLDownloader.OnBannerXMLDownloaded -= OnBannerXMLLoaded;

            CurrentBanner = XMLParser.ParseBannerXML(ResultXML);

            this.BannerPanel.GetComponent<BannerPanel>().SetBannerImage(CurrentBanner.ImageURL);
            this.BannerPanel.GetComponent<BannerPanel>().SetButtonURL(CurrentBanner.ButtonURL);
            this.BannerPanel.GetComponent<BannerPanel>().SetBundleName(CurrentBanner.BundleName);
        }

        /// <summary>
        /// The failure handler stays subscribed after it runs.
        /// </summary>
        void OnCrossLinksXmlDownloadFailed() {
            LoadingAnimation.SetActive(false);
            NoConnection.SetActive(true);
        }

        public void ClosePanel() {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// The panel is deactivated before the link opens, so it is no longer active afterwards.
        /// </summary>
        public void pushTwitterButton()
        {
            this.gameObject.SetActive(false);
            Application.OpenURL(Main.twitterLink);
        }

        public void pushFacebookButton()
        {
            this.gameObject.SetActive(false);
            Application.OpenURL(Main.facebookLink);
        }
    }
}
