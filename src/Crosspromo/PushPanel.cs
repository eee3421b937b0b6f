/*
 * Drives one push-message panel. The setters fill in the name, text, button label, link, campaign
 * id and icon, and Start reports the show. OpenLink opens the link and reports the transition,
 * while CloseWindow shrinks the panel away before destroying it. The campaign id has to be set
 * before Start runs, or the show report is sent without it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Crosspromo
{
    public class PushPanel : MonoBehaviour
    {
        public GameObject AppIcon;
        public GameObject AppName;
        public GameObject AppPromoText;
        public GameObject ButtonText;

        public string PushCampaignId;
        public string ButtonURL;


        public void SetAppName(string AppNameText)
        {
            AppName.GetComponent<Text>().text = AppNameText;
        }

        public void SetAppPromoText(string AppPromoString)
        {
            AppPromoText.GetComponent<Text>().text = AppPromoString;
        }

        public void SetButtonText(string AppButtonString)
        {
            ButtonText.GetComponent<Text>().text = AppButtonString;
        }

        public void SetAppIcon(string ImageURL)
        {
            // The icon arrives asynchronously; the other fields are set at once.
            StartCoroutine(DownloadIcon(ImageURL));
        }

        public void SetButtonURL(string Url)
        {
            ButtonURL = Url;
        }

        public void SetPushCampaignId(string pushCampaignId)
        {
            PushCampaignId = pushCampaignId;
        }

        IEnumerator DownloadIcon(string ImageURL)
        {
            WWW IconFile = new WWW(ImageURL);

            yield return IconFile;

            if (IconFile.error == null)
            {
                Texture2D texture = IconFile.texture;

                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);

                // Sets the image to opaque white together with the sprite, so the icon is drawn
                // without tint.
                AppIcon.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                AppIcon.GetComponent<Image>().sprite = sprite;
            }
            // Disposed whether or not the download failed; on error the image is left untouched.
            IconFile.Dispose();
        }

        void Start()
        {
            Reports.ReportPushMessageShowed(PushCampaignId);
        }

        public void OpenLink()
        {
            Application.OpenURL(ButtonURL);
            Reports.ReportPushMessageTransition(PushCampaignId);
            // The panel is hidden rather than destroyed here, so the coin state is not changed.
            gameObject.SetActive(false);
        }

        public void CloseWindow()
        {
            StartCoroutine(GoHomeAndDie());
        }

        IEnumerator GoHomeAndDie()
        {
            // With no coin on screen, the panel only shrinks in place. It loses 0.05 on each scale
            // axis per frame over about 20 frames, so a panel at scale 1 ends near zero.
            if (Main.SyladexCoin == null)
            {
                float t = 0;

                while (t <= 1.0f)
                {
                    gameObject.GetComponent<RectTransform>().localScale = new Vector2(gameObject.GetComponent<RectTransform>().localScale.x - 0.05f, gameObject.GetComponent<RectTransform>().localScale.y - 0.05f);
                    yield return null;
                    t += 0.05f;
                }
            }
            else
            {
                Vector2 CoinPositionInCurrentCanvas;

                // The coin's screen position is converted into the canvas's local space; the null
                // camera matches a screen-space overlay canvas.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(Main.CrosspromoCanvas.GetComponent<RectTransform>(), Main.SyladexCoinScreenPosition, null, out CoinPositionInCurrentCanvas);

                Vector2 WindowPosition = gameObject.GetComponent<RectTransform>().localPosition;
                Vector2 Diff = CoinPositionInCurrentCanvas - WindowPosition;

                float t = 0;

                while (t <= 1.0f)
                {
                    // Position is interpolated linearly by t: at t = 0.5 the panel sits halfway
                    // between its start and the coin.
                    gameObject.GetComponent<RectTransform>().localPosition = new Vector2(WindowPosition.x + Diff.x * t, WindowPosition.y + Diff.y * t);
                    gameObject.GetComponent<RectTransform>().localScale = new Vector2(gameObject.GetComponent<RectTransform>().localScale.x - 0.05f, gameObject.GetComponent<RectTransform>().localScale.y - 0.05f);
                    yield return null;
                    t += 0.05f;
                }

            }

            // The coin is told to turn quickly once the panel has arrived, just before the panel
            // is destroyed.
            if (Main.SyladexCoin != null)
                Main.SyladexCoin.CurrentState = Coin.CoinState.QuickTurn;
            Destroy(gameObject);
        }
    }
}
