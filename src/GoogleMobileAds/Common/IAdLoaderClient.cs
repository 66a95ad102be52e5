using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    ///
    // <summary> An <c>IAdLoaderClient</c> interface to be implemented by ad
    // loader clients. </summary>
    ///
    public interface IAdLoaderClient
    {
        ///
        // <summary> Raised when an ad fails to load. </summary>
        ///
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        ///
        // <summary> Raised when a CustomNativeTemplate ad is loaded. </summary>
        ///
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        ///
        // <summary> Loads an ad. </summary>
        // <params name="request"> Represents an Ad request. </params>
        ///
        void LoadAd(AdRequest request);
    }
}
