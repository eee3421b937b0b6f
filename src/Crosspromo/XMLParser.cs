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
                foreach (XmlNode x in PushCampaignXML.ChildNodes[1])
                {
                    PushCampaign PushCampaignElemnt = new PushCampaign();
                    PushCampaignElemnt.AppName = x["AppName"].InnerText;
                    PushCampaignElemnt.ButtonText = x["ButtonText"].InnerText;
                    PushCampaignElemnt.ButtonURL = x["ButtonURL"].InnerText;
                    PushCampaignElemnt.ImageURL = x["ImageURL"].InnerText;
                    PushCampaignElemnt.PromoText = x["PromoText"].InnerText;
                    PushCampaignElemnt.PushCampaignId = x["Id"].InnerText;
                    PushCampaignElemnt.ShowCount = int.Parse(x["ShowCount"].InnerText);

                    ParsedPushCampaignList.Add(PushCampaignElemnt);
                }
            }
            catch (XmlException Exc)
            {
                Debug.Log(Exc);
            }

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
                    CrossLink CrossLinkElemnt = new CrossLink();
                    CrossLinkElemnt.AppName = x["AppName"].InnerText;
                    CrossLinkElemnt.BundleName = x["BundleName"].InnerText;
                    CrossLinkElemnt.ButtonText = x["ButtonText"].InnerText;
                    CrossLinkElemnt.ButtonURL = x["ButtonURL"].InnerText;
                    CrossLinkElemnt.ImageURL = x["ImageURL"].InnerText;
                    CrossLinkElemnt.PromoText = x["PromoText"].InnerText;

                    ParsedCrossLinks.Add(CrossLinkElemnt);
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
