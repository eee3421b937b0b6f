#if UNITY_ANDROID || UNITY_IOS

namespace GoogleMobileAds.Common
{
	using System.Collections.Generic;

	public interface ICustomNativeTemplateClient
	{
		string GetTemplateId(); 

		byte[] GetImageByteArray(string key);

		List<string> GetAvailableAssetNames();

		string GetText(string key);

		void PerformClick(string assetName);

		void RecordImpression();  
	}
}
#endif
