using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    // The Google Mobile Ads Client's Banner view interface.
    internal interface IGoogleMobileAdsBannerClient
    {
        // Creates a BannerView.
        void CreateBannerView(string adUnitId,
            AdSize adSize,
            AdPosition position);

        // Sends a request to Google to load an ad into the BannerView.
        void LoadAd(AdRequest request);

        // Shows the BannerView.
        void ShowBannerView();

        // Hides the BannerView.
        void HideBannerView();

        // Destroys the BannerView.
        void DestroyBannerView();
    }

    // The Google Mobile Ads Client's Interstitial interface.
    internal interface IGoogleMobileAdsInterstitialClient
    {
        // Creates an interstitial ad.
        void CreateInterstitialAd(string adUnitId);

        // Sends a request to Google to load an Interstitial ad.
        void LoadAd(AdRequest request);

        // Checks if an interstitial ad is loaded.
        bool IsLoaded();

        // Presents the interstitial ad on the screen.
        void ShowInterstitial();

        // Destroys the interstitial ad.
        void DestroyInterstitial();
    }

    // Generic interface for receiving ads
    internal interface IAdListener
    {
        // Called when an ad request has successfully loaded.
        void FireAdLoaded();

        // Called when an ad request failed to load.
        void FireAdFailedToLoad(string message);

        /// <summary>
        /// Called when an ad opens an overlay or full screen view.
        /// </summary>
        void FireAdOpened();

        /// <summary>
        /// Called just before that view closes; FireAdClosed follows once it has closed.
        /// </summary>
        void FireAdClosing();

        /// <summary>
        /// Called after the ad view has closed and control returns to the app.
        /// </summary>
        void FireAdClosed();

        // Called when the user has left the app.
        void FireAdLeftApplication();
    }
}
