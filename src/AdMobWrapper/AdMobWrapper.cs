using UnityEngine;

namespace AdMobWrapper
{
	/// <summary>
	/// Ad type enum.
	/// </summary>
	public enum AdType
	{
		/// <summary>
		/// Banner type.
		/// </summary>
		Banner = 0,
		/// <summary>
		/// Interstitial type.
		/// </summary>
		Interstitial = 0x00000001, // 1;
		/// <summary>
		/// Reward video type.
		/// </summary>
		RewardVideo = 0x00000002, // 2;
	}
	
	/// <summary>
	/// Banner size enum.
	/// </summary>
	public enum BannerSize
	{
		/// <summary>
		/// The standard banner. (320x50, Phones and Tablets)
		/// </summary>
		Banner = 0,
		/// <summary>
		/// The medium rectangle. (300x250, Phones and Tablets)
		/// </summary>
		MediumRectangle = 0x00000001, // 1;
		/// <summary>
		/// The IAB banner. (468x60, Tablets)
		/// </summary>
		IABBaner = 0x00000002, // 2;
		/// <summary>
		/// The leaderboard. (728x90, Tablets)
		/// </summary>
		Leaderboard = 0x00000003, // 3;
		/// <summary>
		/// The smart banner. A screen-width sized banner, which automatically resizes itself depending on the device's DPI.
		/// </summary>
		SmartBanner = 0x00000004, // 4;
	}

	/// <summary>
	/// Ad show frequency type enum.
	/// </summary>
	public enum ShowFrequency
	{
		/// <summary>
		/// The always type. When conditions are met, always display ad.
		/// </summary>
		Always = 0,
		/// <summary>
		/// The single time type. When conditions are met, display ad only once.
		/// </summary>
		SingleTime = 0x00000001, // 1;
		/// <summary>
		/// The specified intervals type. When conditions are met, display ad at specified intervals.
		/// </summary>
		SpecifiedIntervals = 0x00000002, // 2;
	}
}
