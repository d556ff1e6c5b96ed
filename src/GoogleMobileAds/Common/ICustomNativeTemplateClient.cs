namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;

    // Interface for custom native template ad.
    public interface ICustomNativeTemplateClient
    {

        // Gets the custom template id of the ad.
        string GetTemplateId();
        
        // Gets the image byte array from the asset key.
        byte[] GetImageByteArray(string key);

        // Gets a list of all asset names in the ad.
        List<string> GetAvailableAssetNames();

        // Gets a string for the asset key.
        string GetText(string key);

        // Performs a click on the asset.
        void PerformClick(string assetName);

        // Record impression on the ad.
        void RecordImpression();

    }

}
