/*
 * One app entry in the cross-links list. CrossLinks sets its name, promo text, bundle name and
 * link, and starts the icon download. OpenLink reports the bundle name and then opens the stored
 * link.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Crosspromo
{
    public class CrossLinksAppPanel : MonoBehaviour
    {
        public GameObject AppIcon;
        public GameObject AppName;
        public GameObject AppPromoText;
        public String ButtonURL;
        public String BundleName;

        public void SetAppName(String AppNameText)
        {
            AppName.GetComponent<Text>().text = AppNameText;
        }

        public void SetAppPromoText(String AppPromoString)
        {
            AppPromoText.GetComponent<Text>().text = AppPromoString;
        }

        /// <summary>
        /// The download runs as a coroutine on this object, so it stops if the entry is destroyed
        /// or deactivated before the download finishes.
        /// </summary>
        public void SetAppIcon(String ImageURL)
        {
            StartCoroutine(DownloadIcon(ImageURL));
        }

        public void SetButtonURL(String Url)
        {
            ButtonURL = Url;
        }

        public void SetBundleName(String bundleName)
        {
            BundleName = bundleName;
        }

        private IEnumerator DownloadIcon(string ImageURL)
        {
            WWW IconFile = new WWW(ImageURL);
            yield return IconFile;
            // On error the icon keeps whatever sprite and colour it already had.
            if (IconFile.error == null)
            {
                Texture2D texture = IconFile.texture;
                // The rect covers the full texture with a bottom-left pivot, and white at full
                // alpha shows the image untinted.
                Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);

                AppIcon.GetComponent<Image>().color = new Color32(255,255,255,255);
                AppIcon.GetComponent<Image>().sprite = sprite;
            }
            IconFile.Dispose();
        }

        public void OpenLink() {
            // The report identifies the app by its bundle name, not by the URL.
            Reports.ReportCrossLinkTransition(BundleName);
            Application.OpenURL(ButtonURL);
        }
    }
}
