/*
 * Fetches banner data as XML from the promo server and hands it to subscribers of
 * OnBannerXMLDownloaded. DownloadBannerXml makes a fresh document and starts a coroutine that
 * waits for the request, parses its text and raises the event. Main.platform and Main.bundleId
 * should be set first, since the URL reads them.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;

namespace Crosspromo
{
    public class BannerXMLDownloader : MonoBehaviour
    {
        public XmlDocument DownloadedBannerXml;

        public event BannerXmlLoaded OnBannerXMLDownloaded;

        public static string GenerateBannerXMLDownloadURl()
        {
            string BannerXMLDownloadUrl = Main.ServerURL + 
                "BannerXMLOut.php?language=" +
                Application.systemLanguage + 
                "&platform=" + 
                Main.platform +
                "&bundlename=" + 
                Main.bundleId;

            Debugger.Log("Создан URL для загрузки XML данных \"Банера\": " + BannerXMLDownloadUrl);

            return BannerXMLDownloadUrl;
        }

        public void DownloadBannerXml()
        {
            DownloadedBannerXml = new XmlDocument();
            StartCoroutine(DownloadBannerXml(GenerateBannerXMLDownloadURl()));
        }

        IEnumerator DownloadBannerXml(string Url)
        {
            WWW XmlFile = new WWW(Url);

            yield return XmlFile;

            try
            {
                DownloadedBannerXml.LoadXml(XmlFile.text);
                OnBannerXMLDownloaded(DownloadedBannerXml);
            }
            catch (XmlException Exception)
            {
                // Text that is not valid XML is logged with the parser message, and no event is
                // raised.
                print(XmlFile.text);
                Debug.Log(Exception.Message);
            }
            XmlFile.Dispose();
        }
    }
}
