namespace GoogleMobileAds.Common
{
    ///
    // <summary> An <c>IMobileAdsClient</c> interface to be implemented by a mobile ads client. </summary>
    ///
    public interface IMobileAdsClient
    {
        ///
        // <summary> Initialize with the specified appId. </summary>
        // <param name="appId"> Application identifier. </param>
        ///
        void Initialize (string appId);
    }
}
