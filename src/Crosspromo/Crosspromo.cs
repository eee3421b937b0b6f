/*
 * Declares the cross-promotion callbacks and enums. Three delegates receive a loaded XmlDocument
 * for push campaigns, banners and cross links, and a fourth, with no arguments, signals a failed
 * cross-link download. ReportType numbers the reportable events from 0 to 5, and Platform names
 * the build target.
 */
using UnityEngine;
using System.Xml;

namespace Crosspromo
{
    public delegate void PushCampaignsXmlLoaded(XmlDocument ResultXML);
    public delegate void BannerXmlLoaded(XmlDocument ResultXML);
    public delegate void CrossLinksXmlLoaded(XmlDocument ResultXML);
    public delegate void CrossLinksXmlDownloadFailed();

    /// <summary>
    /// Report types.
    /// </summary>
    public enum ReportType {
        /// <summary>
        /// Push show report type.
        /// </summary>
        PushShow = 0x00000000, // 0;
        /// <summary>
        /// Push transition report type.
        /// </summary>
        PushTransition = 0x00000001, // 1;
        /// <summary>
        /// Application start report type.
        /// </summary>
        AppStart = 0x00000002, // 2;
        /// <summary>
        /// Crosspromo transition report type.
        /// </summary>
        CrosspromoTransition = 0x00000003, // 3;
        /// <summary>
        /// Application install report type.
        /// </summary>
        AppInstall = 0x00000004, // 4;
        /// <summary>
        /// Crosspromo banner transition report type.
        /// </summary>
        BannerTransition = 0x00000005
    }

    /// <summary>
    /// The members take the implicit values 0, 1 and 2 in declaration order, so an unset Platform
    /// field reads as iOS.
    /// </summary>
    public enum Platform
    {
        /// <summary>
        /// iOS build.
        /// </summary>
        iOS,

        /// <summary>
        /// Android build.
        /// </summary>
        Android,

        Unknown
    }
}
