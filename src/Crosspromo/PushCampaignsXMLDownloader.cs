/*
 * Fetches push campaign data as XML from the promo server and passes the parsed document to
 * OnPushCampaignsXMLDownloaded. DownloadPushCampaignsXml creates a new document and starts the
 * coroutine, which waits for the request, parses the response and raises the event. The URL is
 * built from Main.platform and Main.bundleId, so these must be set first.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;

namespace Crosspromo
{
    public class PushCampaignsXMLDownloader : MonoBehaviour
    {
        public XmlDocument DownloadedPushCampaignsXml;

        public event PushCampaignsXmlLoaded OnPushCampaignsXMLDownloaded;

        public string GeneratePushCampaignXMLDownloadURl()
        {
            string PushCampaignXMLDownloadUrl = Main.ServerURL +
                "PushCampaignXMLOut.php?language=" +
                Application.systemLanguage + 
                "&platform=" + 
                Main.platform +
                "&bundlename=" + 
                Main.bundleId;

            Debugger.Log("Создан URL для загрузки XML данных \"Пуш кампаний\": " + PushCampaignXMLDownloadUrl);

            return PushCampaignXMLDownloadUrl;
        }

        public void DownloadPushCampaignsXml()
        {
            DownloadedPushCampaignsXml = new XmlDocument();
            StartCoroutine(DownloadPushCampaignsXml(GeneratePushCampaignXMLDownloadURl()));
        }

        IEnumerator DownloadPushCampaignsXml(string Url)
        {
            WWW XmlFile = new WWW(Url);

            yield return XmlFile;

            try
            {
                DownloadedPushCampaignsXml.LoadXml(XmlFile.text);
                OnPushCampaignsXMLDownloaded(DownloadedPushCampaignsXml);
            }
            catch (XmlException Exception)
            {
                // When the text does not parse, only the log shows it; subscribers get no call and
                // the document stays empty.
                print(XmlFile.text);
                Debug.Log(Exception.Message);
            }
            XmlFile.Dispose();
        }
    }
}
