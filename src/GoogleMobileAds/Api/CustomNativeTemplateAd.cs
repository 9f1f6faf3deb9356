/*
 * Declares types for Google Mobile Ads custom native template ads. The Api namespace gains a
 * request gender enum and a native ad type enum. The Common namespace gains client interfaces for
 * loading such ads, reading their template id and assets, clicking assets and recording
 * impressions.
 */
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies the gender associated with an ad request.
    /// </summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female,
    }

    /// <summary>
    /// CustomTemplate is the only native ad type declared.
    /// </summary>
    public enum NativeAdType
    {
        CustomTemplate,
    }
}

namespace GoogleMobileAds.Common
{
    #region System
    using System;
    using System.Collections.Generic;

    using GoogleMobileAds.Api;
    #endregion

    /// <summary>
    /// LoadAd returns nothing, so results arrive only through the events, and callers subscribe to
    /// the failure and loaded events before calling it.
    /// </summary>
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }

    // Represents a client interface to interact with a custom native ad.
    public interface ICustomNativeTemplateClient
    {
        // Requests the id of the native custom template.
        string GetTemplateId();

        // Request an image asset's uri in the form of an array of bytes.
        byte[] GetImageByteArray(string key);

        // Requests the names of the assets available through this interface.
        List<string> GetAvailableAssetNames();

        // Gets the value of a given asset.
        string GetText(string key);

        // Performs a click on the given asset and forwards it to the underlying ad view.
        void PerformClick(string assetName);

        // Records an impression and forwards it to the underlying ad view.
        void RecordImpression();
    }
}
