// Stand-in for the Chartboost SDK (ChartboostSDK), an ad service that is not rebuilt here: caching
// marks an ad ready at once (auto-cache caches both kinds when it is turned on and after each
// show); show asks the should-display callback, then raises display, complete with a reward for a
// video, and close. No ad is ever drawn.
using System;

namespace ChartboostSDK
{
    public sealed class CBLocation
    {
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public static readonly CBLocation Default = new CBLocation("Default");
        public override string ToString() { return name; }
    }

    public enum CBImpressionError
    {
        Internal = 0, InternetUnavailable = 1, TooManyConnections = 2, WrongOrientation = 3,
        FirstSessionInterstitialsDisabled = 4, NetworkFailure = 5, NoAdFound = 6, SessionNotStarted = 7,
        ImpressionAlreadyVisible = 8, NoHostActivity = 9, UserCancellation = 10, InvalidLocation = 11,
        VideoUnAvailable = 12, VideoIdMissing = 13, ErrorPlayingVideo = 14, InvalidResponse = 15,
        AssetsDownloadFailure = 16, ErrorCreatingView = 17, ErrorDisplayingView = 18, TooManyRequests = 19
    }

    public static class Chartboost
    {
        /// <summary>The reward amount this stand-in hands to a completed rewarded video.</summary>
        public const int RewardAmount = 1;

        static bool autoCache;
        static bool interstitialReady;
        static bool rewardedVideoReady;

        public static event Action<bool> didInitialize;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didDismissInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didClickInterstitial;
        public static event Action<CBLocation> didCacheInterstitial;
        public static event Func<CBLocation, bool> shouldDisplayInterstitial;
        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation> didClickRewardedVideo;
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didDisplayRewardedVideo;

        /// <summary>The stand-in service is up as soon as the game runs.</summary>
        public static bool isInitialized() { return true; }

        public static void setAutoCacheAds(bool autoCacheAds)
        {
            autoCache = autoCacheAds;
            if (!autoCache) return;
            cacheInterstitial(CBLocation.Default);
            cacheRewardedVideo(CBLocation.Default);
        }

        public static void cacheInterstitial(CBLocation location)
        {
            interstitialReady = true;
            didCacheInterstitial?.Invoke(location);
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            rewardedVideoReady = true;
            didCacheRewardedVideo?.Invoke(location);
        }

        public static bool hasInterstitial(CBLocation location) { return interstitialReady; }
        public static bool hasRewardedVideo(CBLocation location) { return rewardedVideoReady; }

        public static void showInterstitial(CBLocation location)
        {
            if (!interstitialReady) { didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound); return; }
            if (shouldDisplayInterstitial != null && !shouldDisplayInterstitial(location)) return;
            interstitialReady = false;
            didDisplayInterstitial?.Invoke(location);
            didCloseInterstitial?.Invoke(location);
            if (autoCache) cacheInterstitial(location);
        }

        public static void showRewardedVideo(CBLocation location)
        {
            if (!rewardedVideoReady) { didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound); return; }
            if (shouldDisplayRewardedVideo != null && !shouldDisplayRewardedVideo(location)) return;
            rewardedVideoReady = false;
            didDisplayRewardedVideo?.Invoke(location);
            didCompleteRewardedVideo?.Invoke(location, RewardAmount);
            didCloseRewardedVideo?.Invoke(location);
            if (autoCache) cacheRewardedVideo(location);
        }
    }
}
