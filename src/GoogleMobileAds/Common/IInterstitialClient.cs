using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    ///
    // <summary> An <c>IInterstitialClient</c> interface to be implemented by an
    // interstitial client. </summary>
    ///
    public interface IInterstitialClient
    {
        ///
        // <summary> Raised when an ad is loaded. </summary>
        ///
        event EventHandler<EventArgs> OnAdLoaded;

        ///
        // <summary> Raised when an ad fails to to load. </summary>
        ///
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        ///
        // <summary> Raised when an ad is opened. </summary>
        ///
        event EventHandler<EventArgs> OnAdOpening;

        ///
        // <summary> Raised when an ad is closed. </summary>
        ///
        event EventHandler<EventArgs> OnAdClosed;

        ///
        // <summary> Raised when the ad is closed because the user clicked on an ad
        // that leads out to another application. </summary>
        ///
        event EventHandler<EventArgs> OnAdLeavingApplication;

        ///
        // <summary> Creates an interstitial ad. </summary>
        // <param name="adUnitId"> Ad unit identifier. </param>
        ///
        void CreateInterstitialAd(string adUnitId);

        ///
        // <summary> Loads an ad. </summary>
        // <param name="request"> Represents an Ad request. </param>
        ///
        void LoadAd(AdRequest request);

        ///
        // <summary> Test if the interstitial is loaded. </summary>
        ///
        bool IsLoaded();

        ///
        // <summary> Shows the ad. </summary>
        ///
        void ShowInterstitial();

        ///
        // <summary> Destroys the ad.</summary>
        // <remarks> This should be called before the object is
        // garbage collected. Use of this object after this call is
        // undefined and should be avoided.</remarks>
        ///
        void DestroyInterstitial();
    }
}
