using GoogleMobileAds.Api;

using System;

namespace GoogleMobileAds.Common
{
  /// <summary>
  /// Loads custom native template ads and reports when each load finishes.
  /// </summary>
  public interface IAdLoaderClient
  {

    /// Called when a native ad is received.
    event EventHandler<CustomNativeEventArgs>
        OnCustomNativeTemplateAdLoaded;

    /// Called when an ad request failed to load.
    event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    /// Loads an ad.
    void LoadAd(AdRequest request);
  }
}
