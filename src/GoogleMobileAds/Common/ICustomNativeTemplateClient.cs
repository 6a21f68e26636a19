using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // Defines the client interface required for a custom native template ad.
    public interface ICustomNativeTemplateClient
    {
        // Gets the type of the loaded custom native template ad.
        string GetTemplateId();

        // Returns the image asset for the passed in key.
        byte[] GetImageByteArray(string key);

        // Returns the list of available asset names.
        List<string> GetAvailableAssetNames();

        // Gets the text asset for the passed in key.
        string GetText(string key);

        // Performs a click for the given asset.
        void PerformClick(string assetName);

        // Records an impression.
        void RecordImpression();
    }
}
