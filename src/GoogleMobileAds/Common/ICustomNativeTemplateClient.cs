using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    ///
    // <summary> An interface for a client that can create custom native template
    // ads that dispatch events related to the ad's lifecycle. </summary>
    ///
    public interface ICustomNativeTemplateClient
    {
        ///
        // <summary> Gets the template's unique identifier. </summary>
        // <returns> The custom native ad's template id. </returns>
        ///
        string GetTemplateId();

        ///
        // <summary> Gets the image asset for a specified key. </summary>
        // <returns> The image asset. </returns>
        // <param name="key"> The key to retrieve an image asset. </param>
        ///
        byte[] GetImageByteArray(string key);

        ///
        // <summary> Gets the list of available assets in the native ad. </summary>
        // <returns> A list of available asset names. </returns>
        ///
        List<string> GetAvailableAssetNames();

        ///
        // <summary> Gets the string associated with the specified key. </summary>
        // <returns> The value of the specified key. </returns>
        // <param name="key"> The key to retrieve the value from. </param>
        ///
        string GetText(string key);

        ///
        // <summary> Triggers a click event in the native ad placed over
        // the ad asset corresponding to the given asset name. If no such
        // asset exists, then the RuntimeException is thrown. Only image
        // and text assets can trigger a click event. </summary>
        // <param name="assetName"> Name of the asset to trigger the click. </param>
        ///
        void PerformClick(string assetName);

        ///
        // <summary> Records an impression for tracking purposes. </summary>
        ///
        void RecordImpression();
    }
}
