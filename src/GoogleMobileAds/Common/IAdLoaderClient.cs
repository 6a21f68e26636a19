using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    // Defines the client interface required for a native ad loader.
    public interface IAdLoaderClient
    {
        // Registers an eventhandler for when an ad fails to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Registers an eventhandler for when a custom template native ad loads.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Sends a request to load an ad to the native ad loader.
        void LoadAd(AdRequest request);
    }
}
