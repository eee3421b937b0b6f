/*
 * Drives one banner view: it keeps the banner's link and bundle name, downloads its image into the
 * attached Image, and on click reports the bundle name before opening the link.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Crosspromo
{
    public class BannerPanel : MonoBehaviour
    {
        public String ButtonURL;
        public String BundleName;

        public void SetBannerImage(String ImageURL)
        {
            StartCoroutine(DownloadBannerImage(ImageURL));
        }

        public void SetButtonURL(String Url)
        {
            ButtonURL = Url;
        }

        public void SetBundleName(String bundleName)
        {
            BundleName = bundleName;
        }

        private IEnumerator DownloadBannerImage(string ImageURL)
        {
            WWW IconFile = new WWW(ImageURL);
            yield return IconFile;
            // On a download error the Image keeps whatever sprite and colour it already had.
            if (IconFile.error == null)
            {
                Texture2D texture = IconFile.texture;
                // The sprite covers the whole texture with its pivot at the bottom-left corner,
                // and the colour is set to opaque white so the picture shows untinted.
                Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
                this.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                this.GetComponent<Image>().sprite = sprite;
            }
            IconFile.Dispose();
        }

        public void OpenLink()
        {
            // The report is made before the URL is handed to the system.
            Reports.ReportBannerTransition(BundleName);
            Application.OpenURL(ButtonURL);
        }
    }
}
