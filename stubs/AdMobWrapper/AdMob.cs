/*
 * Stand-in of the AdMob plug-in's classes that the game calls, not the plug-in: no ad service is
 * reached, and an interstitial only prints which one would be shown.
 */
using UnityEngine;

namespace AdMobWrapper
{
	/// <summary>Marks the banner's object; the scene hides it before a mission.</summary>
	public class AdMobBanner : MonoBehaviour { }

	public static class AdMobInterstitial
	{
		public static void ShowById(int id)
		{
			Debug.Log("AdMob interstitial " + id + " would be shown");
		}
	}
}
