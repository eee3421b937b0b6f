#if UNITY_ANDROID || UNITY_IOS

namespace GoogleMobileAds.Common
{
    using System;

    using GoogleMobileAds.Api;
    using GoogleMobileAds.Api.Mediation;

    public interface INativeExpressAdClient
    {
        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        void CreateNativeExpressAdView(
                string adUnitId,
                AdSize adSize,
                AdPosition position); 

        void CreateNativeExpressAdView(
                string adUnitId,
                AdSize adSize,
                int x,
                int y); 
        
        void LoadAd(AdRequest request);
        
        void ShowNativeExpressAdView();

        void HideNativeExpressAdView();

        void DestroyNativeExpressAdView();
    }
}

#endif
