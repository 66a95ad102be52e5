// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api), an ad service that is not
// rebuilt here: the types src/ names, and a BannerView that keeps whether it is loaded, shown or
// destroyed. No ad is requested or drawn.
using System;

namespace GoogleMobileAds.Api
{
    public sealed class AdSize
    {
        public int Width { get; }
        public int Height { get; }
        public AdSize(int width, int height) { Width = width; Height = height; }
        public static readonly AdSize SmartBanner = new AdSize(0, 0);
    }

    public sealed class AdRequest
    {
        public sealed class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class BannerView
    {
        public bool IsLoaded { get; private set; }
        public bool IsShown { get; private set; }
        public bool IsDestroyed { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) { IsLoaded = !IsDestroyed; }
        public void Show() { IsShown = !IsDestroyed; }
        public void Hide() { IsShown = false; }
        public void Destroy() { IsDestroyed = true; IsLoaded = IsShown = false; }
    }
}
