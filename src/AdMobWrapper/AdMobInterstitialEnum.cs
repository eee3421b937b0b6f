/*
 * Names a single interstitial entry, Interstitial0, with value 0.
 */
namespace AdMobWrapper
{

	public enum AdMobInterstitialEnum
	{
		Interstitial0 = 0
	}
}
