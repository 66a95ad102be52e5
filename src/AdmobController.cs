using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Persistent singleton for the ads: the banner goes through Google Mobile Ads, interstitials and
/// rewarded videos through ChartboostController, which reports a watched video back here.
/// </summary>
public class AdmobController : MonoBehaviour
{
    public static AdmobController instance;

    public string bannerAdUnitId = "YOUR_BANNER_AD_UNIT_ID";
    // Set by a scene that wants an interstitial on the next MainScene or MapScene.
    public bool IsshowInterstitial;
    // Which reward a watched video grants (see GameSceneController.WatchTimerVideoBtn).
    public int RewardType;

    public BannerView bannerView;

    void Awake()
    {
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

    public void ShowBanner()
    {
        if (bannerView == null)
        {
            bannerView = new BannerView(bannerAdUnitId, AdSize.SmartBanner, AdPosition.Bottom);
            bannerView.LoadAd(new AdRequest.Builder().Build());
        }
        bannerView.Show();
    }

    public void HideBanner()
    {
        if (bannerView != null)
            bannerView.Hide();
    }

    public void CloseBannerAd()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
            bannerView = null;
        }
    }

    public void ShowInterstitialAd()
    {
        ChartboostController.instance.DisplayStaticAds();
        IsshowInterstitial = false;
    }

    public void RewardVideoAd()
    {
        ChartboostController.instance.DisplayRewardVideoAds();
    }

    /// <summary>
    /// Grants the reward that RewardType names on the scene's GameSceneController: 0 the extra
    /// time, 1 a hint, 2 a further hint.
    /// </summary>
    public void AdWatchCompleted()
    {
        GameSceneController controller = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameSceneController>();
        if (RewardType == 0)
            controller.RewardCompletePopupOpen();
        else if (RewardType == 1)
            controller.RewardVideoHintPopupClose();
        else if (RewardType == 2)
            controller.RewardHintVideoCompletePopupClose();
    }
}
