using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Common {
  /// <summary>
  /// Defines the client API related to custom native templates.
  /// </summary>
  public interface ICustomNativeTemplateClient {
    /// <summary>
    /// Get the template ID.
    /// </summary>
    /// <returns>the template id.</returns>
    string GetTemplateId();

    /// <summary>
    /// Get an image asset as bytes for the corresponding key.
    /// </summary>
    /// <param name="key">Asset key.</param>
    /// <returns>The asset image as a byte array.</returns>
    byte[] GetImageByteArray(string key);

    /// <summary>
    /// Get list of asset names of the assets available in the custom native ad.
    /// </summary>
    /// <returns>The available asset names.</returns>
    List<String> GetAvailableAssetNames();

    /// <summary>
    /// Returns a string asset for the corresponding key.
    /// </summary>
    /// <param name="key">Asset key.</param>
    /// <returns>The asset string.</returns>
    string GetText(string key);

    /// <summary>
    /// Tells the underlying native custom template ad view that the asset named
    /// <code>assetName</code> has been clicked.
    /// </summary>
    /// <param name="assetName">Asset name.</param>
    void PerformClick(String assetName);

    /// <summary>
    /// Records that the native custom template ad associated with this instance
    /// has made an impression.
    /// </summary>
    void RecordImpression();
  }
}
