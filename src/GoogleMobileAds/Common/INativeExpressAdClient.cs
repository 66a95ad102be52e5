using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    ///
    // <summary> An <c>INativeExpressAdClient</c> interface to be implemented by
    // a native express ad client. </summary>
    ///
    public interface INativeExpressAdClient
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
        // <summary> Raised when the ad is closed because the user clicked on an ad that
        // leads out to another application. </summary>
        ///
        event EventHandler<EventArgs> OnAdLeavingApplication;

        ///
        // <summary> Creates a NativeExpressAd ad with the specified position. </summary>
        // <param name="adUnitId"> Ad unit identifier. </param>
        // <param name="adSize"> Ad size. </param>
        // <param name="position"> Position. </param>
        ///
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);

        ///
        // <summary> Creates a NativeExpressAd with the specified x and y. </summary>
        // <param name="adUnitId"> Ad unit identifier. </param>
        // <param name="adSize"> Ad size. </param>
        // <param name="x"> The x coordinate. </param>
        // <param name="y"> The y coordinate. </param>
        ///
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);

        ///
        // <summary> Loads an ad. </summary>
        // <param name="request"> Represents an Ad request. </param>
        ///
        void LoadAd(AdRequest request);

        ///
        // <summary> Shows the ad. </summary>
        ///
        void ShowNativeExpressAdView();

        ///
        // <summary> Hides the ad. </summary>
        ///
        void HideNativeExpressAdView();

        ///
        // <summary> Destroys the ad.</summary>
        // <remarks> This should be called before the object is
        // garbage collected. Use of this NativeExpressAd after this call is
        // undefined and should be avoided.</remarks>
        ///
        void DestroyNativeExpressAdView();
    }
}
