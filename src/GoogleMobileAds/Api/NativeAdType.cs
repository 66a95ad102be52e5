namespace GoogleMobileAds.Api
{
    ///
    // <summary> The <c>NativeAdType</c> enum lists all of the native ad types
    // supported in the Google Mobile Ads Unity plugin. </summary>
    ///
    public enum NativeAdType
    {
        ///
        // <summary> A custom native template ad. </summary>
        ///
        CustomTemplate
    }
}
