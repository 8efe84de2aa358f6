using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
  /// <summary>
  /// Represents a client that renders custom ad formats and handles impressions and clicks.
  /// </summary>
  public interface ICustomNativeTemplateClient
  {
    /// <summary>
    /// Gets the template ID for the custom native ad format.
    /// </summary>
    /// <returns>The template ID as a string.</returns>
    string GetTemplateId();

    /// <summary>
    /// Gets the image as a byte array for the asset associated with the specified key.
    /// </summary>
    /// <returns>The image as a byte array for the associated asset. Can be dynamically
    /// loaded via a background thread during an ad click event.</returns>
    /// <param name="key">The asset key to retrieve the asset.</param>
    byte[] GetImageByteArray(string key);

    /// <summary>
    /// Returns all available custom asset names.
    /// </summary>
    /// <returns>List of all available custom asset names as a string array.</returns>
    List<string> GetAvailableAssetNames();

    /// <summary>
    /// Gets the text associated with the specified key or returns
    /// <see cref="System.String.Empty"/> if there is no asset for the specified key.
    /// </summary>
    /// <returns>The text for the associated asset or the empty string if the requested text asset
    /// is not available.</returns>
    /// <param name="key">The asset key to retrieve the asset.</param>
    string GetText(string key);

    /// <summary>
    /// Performs the click action of the native ad format as defined by
    /// assetName.
    /// </summary>
    /// <param name="assetName">The asset name of the clicked asset.</param>
    void PerformClick(string assetName);

    /// <summary>
    /// Records user impression events for a custom native ad format.
    /// </summary>
    void RecordImpression();
  }
}
