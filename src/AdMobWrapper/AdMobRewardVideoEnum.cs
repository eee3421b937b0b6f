/*
 * Names a single reward video entry, RewardVideo0, with value 0.
 */
namespace AdMobWrapper
{
	
	public enum AdMobRewardVideoEnum
	{
		RewardVideo0 = 0
	}
}
