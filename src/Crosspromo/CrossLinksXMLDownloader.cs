/*
 * Fetches cross-promotion link data as XML from the promo server and reports the outcome through
 * two events. OnCrossLinksXMLDownloaded carries the parsed document, and
 * OnCrossLinksXmlDownloadFailed is raised when the text does not parse. DownloadCrossLinksXml
 * replaces the stored document and starts the coroutine. The URL carries the system language,
 * Main.platform and Main.bundleId.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;

namespace Crosspromo
{
    public class CrossLinksXMLDownloader : MonoBehaviour
    {
        public XmlDocument DownloadedCrossLinksXml;

        public event CrossLinksXmlLoaded OnCrossLinksXMLDownloaded;

        public event CrossLinksXmlDownloadFailed OnCrossLinksXmlDownloadFailed;

        public string GenerateCrossPromotionXMLDownloadURl()
        {
            string CrossPromotionXMLDownloadUrl = Main.ServerURL + 
                "CrossPromotionXMLOut.php?language=" +
                Application.systemLanguage + 
                "&platform=" + 
                Main.platform +
                "&bundlename=" + 
                Main.bundleId;

            Debugger.Log("Создан URL для загрузки XML данных \"Кросс-промо\": " + CrossPromotionXMLDownloadUrl);

            return CrossPromotionXMLDownloadUrl;
        }

        public void DownloadCrossLinksXml()
        {
            DownloadedCrossLinksXml = new XmlDocument();
            StartCoroutine(DownloadCrossLinksXml(GenerateCrossPromotionXMLDownloadURl()));
        }

        IEnumerator DownloadCrossLinksXml(string Url)
        {
            WWW XmlFile = new WWW(Url);

            yield return XmlFile;

            try
            {
                DownloadedCrossLinksXml.LoadXml(XmlFile.text);

                OnCrossLinksXMLDownloaded(DownloadedCrossLinksXml);
            }
            catch (XmlException Exception)
            {
                print(XmlFile.text);
                Debug.Log(Exception.Message);

                // Subscribers learn of the failure here; the raw response and the parser message
                // have already gone to the log.
                OnCrossLinksXmlDownloadFailed();
            }
            // The request is disposed after either outcome.
            XmlFile.Dispose();
        }
    }
}
