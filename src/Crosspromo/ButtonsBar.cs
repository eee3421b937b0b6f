/*
 * Shows or hides the Twitter and Facebook buttons from flags on Main each time the bar is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Crosspromo
{
    public class ButtonsBar : MonoBehaviour
    {
        public GameObject twitterButton;
        public GameObject facebookButton;

        /// <summary>
        /// Runs on every activation, so a flag changed while the bar was hidden takes effect the
        /// next time the bar is shown.
        /// </summary>
        private void OnEnable()
        {
            if (Main.twitterButton)
            {
                twitterButton.SetActive(true);
            }
            else {
                twitterButton.SetActive(false);
            }

            if (Main.facebookButton)
            {
                facebookButton.SetActive(true);
            }
            else {
                facebookButton.SetActive(false);
            }
        }
    }
}
