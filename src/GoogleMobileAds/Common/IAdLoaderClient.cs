using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
  // Defines a client for making an ad request.
  // Construct an ad client provider to create an AdLoaderClient.
  public interface IAdLoaderClient {
    /// <summary>
    /// Raised when a native ads failed to load.
    /// </summary>
    event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    /// <summary>
    /// Raised when a custom native template ad has been loaded.
    /// </summary>
    event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

    /// <summary>
    /// Uses an AdRequest to load an ad.
    /// </summary>
    /// <param name="request">AdRequest for load an ad.</param>
    void LoadAd(AdRequest request);
  }
}
