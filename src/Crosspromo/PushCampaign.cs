/*
 * Holds one promotional campaign and decides whether it may be shown now, using PlayerPrefs keys
 * made of a prefix plus PushCampaignId. isPossibleToShow compares the stored show count with the
 * ShowCount limit and checks the time since the last show. When both checks pass, it records the
 * show at once, so calling it counts as a show.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Crosspromo
{
    public class PushCampaign
    {
        private const string ShowCountPrefix = "Count";
        private const string ShowTimePrefix = "ShowTime";

        public String PushCampaignId;
        public String AppName;
        public String PromoText;
        public String ButtonText;
        public String ButtonURL;
        public String ImageURL;
        public int ShowCount;

        /// <summary>
        /// Reads the stored count, adds one and writes it back together with the current time; a
        /// missing key reads as 0, so a first show stores 1.
        /// </summary>
        void markAsShowed()
        {
            int StoredShowCount = PlayerPrefs.GetInt(ShowCountPrefix + PushCampaignId);
            StoredShowCount++;
            PlayerPrefs.SetInt(ShowCountPrefix + PushCampaignId, StoredShowCount);
            PlayerPrefs.SetString(ShowTimePrefix + PushCampaignId, DateTime.Now.ToString(CultureInfo.InvariantCulture));
            Debug.Log("Сохраняю что кампания " + AppName + " была показана " + StoredShowCount + " раз");
        }

        public Boolean isPossibleToShow()
        {
            Boolean IsPossible = false;
            // The non-short-circuit & runs IsTimeToShow even when the count limit is already
            // reached. Example: limit 3, stored 2, last shown 3 days ago gives true and stores 3.
            if (PlayerPrefs.GetInt(ShowCountPrefix + PushCampaignId, 0) < ShowCount & IsTimeToShow())
            {
                IsPossible = true;
                markAsShowed();
            }
            return IsPossible;
        }

        Boolean IsTimeToShow()
        {
            Boolean TimeToShow = false;
            // No stored time means the campaign was never shown, so it may be shown at once.
            if (PlayerPrefs.GetString(ShowTimePrefix + PushCampaignId) == String.Empty)
            {
                TimeToShow = true;
            }
            else
            {
                TimeSpan TimeFromLastView = DateTime.Now - DateTime.Parse(PlayerPrefs.GetString(ShowTimePrefix + PushCampaignId), CultureInfo.InvariantCulture);
                Int32 days = Mathf.FloorToInt((float)TimeFromLastView.TotalDays);
                // Whole days are floored, so 1.9 days gives 1 and blocks the show while 2.0 days
                // passes; a campaign returns only after at least two full days.
                if (days > 1)
                {
                    TimeToShow = true;
                }
                else
                {
                    Debugger.Log("Кампания " + AppName + " не будет показана в этот раз");
                }
            }

            return TimeToShow;
        }
    }
}
