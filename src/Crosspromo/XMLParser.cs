/*
 * Turns the downloaded XML documents into lists of PushCampaign and CrossLink objects and a single
 * Banner. It reads named child elements of each entry under the document's second top-level node.
 * Each parser catches XmlException, logs it and returns what it has built so far.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Crosspromo
{
    public static class XMLParser
    {
        public static List<PushCampaign> ParsePushCampaignXML(XmlDocument PushCampaignXML)
        {
            List<PushCampaign> ParsedPushCampaignList = new List<PushCampaign>();

            //no check for null value
            try
            {
                // ChildNodes[1] skips the first top-level node, which is the declaration when the
                // document starts with one, and walks the entries of the root element.
                foreach (XmlNode x in PushCampaignXML.ChildNodes[1])
                {
                    PushCampaign PushCampaignElement = new PushCampaign();
                    PushCampaignElement.AppName = x["AppName"].InnerText;
                    PushCampaignElement.ButtonText = x["ButtonText"].InnerText;
                    PushCampaignElement.ButtonURL = x["ButtonURL"].InnerText;
                    PushCampaignElement.ImageURL = x["ImageURL"].InnerText;
                    PushCampaignElement.PromoText = x["PromoText"].InnerText;
                    PushCampaignElement.PushCampaignId = x["Id"].InnerText;
                    // Each entry needs all seven elements; int.Parse converts the ShowCount text,
                    // turning "3" into 3.
                    PushCampaignElement.ShowCount = int.Parse(x["ShowCount"].InnerText);

                    ParsedPushCampaignList.Add(PushCampaignElement);
                }
            }
            catch (XmlException Exc)
            {
                Debug.Log(Exc);
            }

            // An empty root, or an XmlException before the first entry, yields an empty list
            // rather than null.
            return ParsedPushCampaignList;
        }

        public static List<CrossLink> ParseCrossLinksXML(XmlDocument CrossLinksXML)
        {
            List<CrossLink> ParsedCrossLinks = new List<CrossLink>();

            //no check for null value
            try
            {
                foreach (XmlNode x in CrossLinksXML.ChildNodes[1])
                {
                    CrossLink CrossLinkElement = new CrossLink();
                    CrossLinkElement.AppName = x["AppName"].InnerText;
                    CrossLinkElement.BundleName = x["BundleName"].InnerText;
                    CrossLinkElement.ButtonText = x["ButtonText"].InnerText;
                    CrossLinkElement.ButtonURL = x["ButtonURL"].InnerText;
                    CrossLinkElement.ImageURL = x["ImageURL"].InnerText;
                    // Unlike push campaigns, cross links carry a BundleName and no id or show
                    // count.
                    CrossLinkElement.PromoText = x["PromoText"].InnerText;

                    ParsedCrossLinks.Add(CrossLinkElement);
                }
            }
            catch (XmlException Exc)
            {
                Debug.Log(Exc);
            }

            return ParsedCrossLinks;
        }

        public static Banner ParseBannerXML(XmlDocument BannerXML)
        {
            Banner ParsedBanner = new Banner();

            //no check for null value
            try
            {
                // Every entry replaces the previous one, so the banner comes from the last entry;
                // with no entries, the default Banner created above is returned.
                foreach (XmlNode x in BannerXML.ChildNodes[1])
                {
                    ParsedBanner = new Banner
                    {
                        ButtonURL = x["ButtonURL"].InnerText,
                        ImageURL = x["ImageURL"].InnerText,
                        BundleName = x["BundleName"].InnerText
                    };
                }
            }
            catch (XmlException Exc)
            {
                Debug.Log(Exc);
            }

            return ParsedBanner;
        }
    }
}
