/*
 * Keeps one Chartboost ad controller alive across scenes and links the Chartboost SDK's static
 * events to handlers in this object. After the SDK reports a successful start, it caches an
 * interstitial and a rewarded video at the default location. Update refreshes the rewarded-video
 * availability flag every 31 frames, and DisplayRewardVideoAds relies on that flag. When a
 * rewarded video completes, a new one is cached and AdmobController is told the watch finished.
 */
using UnityEngine;
using ChartboostSDK;

public class ChartboostController : MonoBehaviour
{
    /// <summary>
    /// Global access point, set by the first instance that wakes; later copies destroy themselves.
    /// </summary>
    public static ChartboostController instance;

    /// <summary>
    /// Refreshed in Update together with hasRewardedVideo.
    /// </summary>
    private bool hasInterstitial;
    /// <summary>
    /// Cached result of Chartboost.hasRewardedVideo, refreshed every 31 frames in Update, so it can
    /// lag the SDK by up to that many frames.
    /// </summary>
    private bool hasRewardedVideo;
    private int frameCount;
    private int CoinAdd;

    /// <summary>
    /// Returned to the SDK from the shouldDisplay callbacks to allow or block a display; nothing in
    /// this class sets these false.
    /// </summary>
    private bool showInterstitial = true;
    private bool showRewardedVideo = true;

    void Awake()
    {
        // The first instance claims the singleton; a second one is destroyed and returns early, so
        // DontDestroyOnLoad only ever applies to the kept instance.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        Chartboost.isInitialized();
        // With auto caching on, the SDK may refill ads itself; the explicit cache calls below
        // still request them after each show.
        Chartboost.setAutoCacheAds(true);
        Debug.Log("Is Initialized: " + Chartboost.isInitialized());
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps handlers from being added twice
        // when the object is re-enabled.
        SetupDelegates();
    }

    void SetupDelegates()
    {

        Chartboost.didInitialize += didInitialize;
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial += didDismissInterstitial;
        Chartboost.didCloseInterstitial += didCloseInterstitial;
        Chartboost.didClickInterstitial += didClickInterstitial;
        Chartboost.didCacheInterstitial += didCacheInterstitial;
        Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
        Chartboost.didDisplayInterstitial += didDisplayInterstitial;
        Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
        Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
        Chartboost.didClickRewardedVideo += didClickRewardedVideo;
        Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
        Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
    }

    /// <summary>
    /// Removes the same sixteen handlers that SetupDelegates adds, so the static SDK events stop
    /// calling into a disabled or destroyed object.
    /// </summary>
    void OnDisable()
    {
        Chartboost.didInitialize -= didInitialize;
        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial -= didDismissInterstitial;
        Chartboost.didCloseInterstitial -= didCloseInterstitial;
        Chartboost.didClickInterstitial -= didClickInterstitial;
        Chartboost.didCacheInterstitial -= didCacheInterstitial;
        Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
        Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
        Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
        Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
        Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
        Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
        Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
    }

    void didInitialize(bool status)
    {
        Debug.Log(string.Format("didInitialize: {0}", status));
        // Only a successful start prefetches both ad types, so the first display request can find
        // one ready.
        if (status)
        {
            Chartboost.cacheInterstitial(CBLocation.Default);
            Chartboost.cacheRewardedVideo(CBLocation.Default);
        }

    }

    void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
        Debug.Log(string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location));
    }

    void didDismissInterstitial(CBLocation location)
    {
        Debug.Log("didDismissInterstitial: " + location);
    }

    void didCloseInterstitial(CBLocation location)
    {
        Debug.Log("didCloseInterstitial: " + location);
        // Requests a new interstitial right after one closes, so the next DisplayStaticAds call is
        // more likely to find one.
        Chartboost.cacheInterstitial(CBLocation.Default);

    }

    void didClickInterstitial(CBLocation location)
    {
        Debug.Log("didClickInterstitial: " + location);

    }

    void didCacheInterstitial(CBLocation location)
    {
        Debug.Log("didCacheInterstitial: " + location);
    }

    bool shouldDisplayInterstitial(CBLocation location)
    {
        Debug.Log("shouldDisplayInterstitial @" + location + " : " + showInterstitial);
        // Returning false here would let the SDK cancel the display.
        return showInterstitial;
    }

    void didDisplayInterstitial(CBLocation location)
    {
        Debug.Log("didDisplayInterstitial: " + location);
    }


  
    void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
    {
        Debug.Log(string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location));
    }

    void didDismissRewardedVideo(CBLocation location)
    {
        Debug.Log("didDismissRewardedVideo: " + location);
    }

    void didCloseRewardedVideo(CBLocation location)
    {
        Debug.Log("didCloseRewardedVideo: " + location);
    }

    void didClickRewardedVideo(CBLocation location)
    {
        Debug.Log("didClickRewardedVideo: " + location);
    }

    void didCacheRewardedVideo(CBLocation location)
    {
        Debug.Log("didCacheRewardedVideo: " + location);
    }

    bool shouldDisplayRewardedVideo(CBLocation location)
    {
        Debug.Log("shouldDisplayRewardedVideo @" + location + " : " + showRewardedVideo);
        return showRewardedVideo;
    }

    void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        Debug.Log(string.Format("didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
        // Recaches first, then hands the reward to AdmobController; the reward amount from the SDK
        // is only logged.
        Chartboost.cacheRewardedVideo(CBLocation.Default);
        AdmobController.instance.AdWatchCompleted();
    }

    void didDisplayRewardedVideo(CBLocation location)
    {
        Debug.Log("didDisplayRewardedVideo: " + location);
    }

  
    /// <summary>
    /// Queries the SDK directly; it returns true if an interstitial was shown, otherwise it
    /// requests a cache and returns false so the caller can fall back.
    /// </summary>
    public bool DisplayStaticAds()
    {
        Debug.Log("IntVideoshow  ==>  " + "Static Ads");
        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);

            return true;
        }
        else
        {
            Chartboost.cacheInterstitial(CBLocation.Default);

            return false;
        }
    }

    public bool DisplayRewardVideoAds()
    {

        // Uses the polled flag rather than asking the SDK, so it stays false until Update's first
        // poll about 31 frames after start.
        if (hasRewardedVideo == true)
        {

            Debug.Log("IntVideoshow  ==>  " + hasRewardedVideo);
            Chartboost.showRewardedVideo(CBLocation.Default);
            return true;
        }

        else
        {
            Chartboost.cacheRewardedVideo(CBLocation.Default);

            return false;
        }
    }

    void Update()
    {
        frameCount++;
        // Throttles the SDK availability queries: the counter climbs 1, 2, …, 31, the check passes
        // at 31, both flags refresh, and the counter resets to 0.
        if (frameCount > 30)
        {
            hasInterstitial = Chartboost.hasInterstitial(CBLocation.Default);
            hasRewardedVideo = Chartboost.hasRewardedVideo(CBLocation.Default);
            frameCount = 0;
        }
    }
}
