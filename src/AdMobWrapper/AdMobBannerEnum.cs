/*
 * Names a single banner entry, Banner0, with value 0.
 */
namespace AdMobWrapper
{

	public enum AdMobBannerEnum
	{
		Banner0 = 0
	}
}
