using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
  /// <summary>
  /// Client for a platform banner view: create it, load it, show or hide it, then destroy it.
  /// </summary>
  public interface IBannerClient
  {
    /// Called when an ad request has successfully loaded.
    event EventHandler<EventArgs> OnAdLoaded;

    /// Called when an ad request failed to load.
    event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    /// Called when an ad is clicked.
    event EventHandler<EventArgs> OnAdOpening;

    /// Called when the user is about to return to the application after clicking on an ad.
    event EventHandler<EventArgs> OnAdClosed;

    /// Called when the ad click caused the user to leave the application.
    event EventHandler<EventArgs> OnAdLeavingApplication;

    /// Creates a banner view of the given size at a standard position.
    void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);


    /// Creates a banner view with a custom position.
    void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

    /// Loads an ad into the BannerView.
    void LoadAd(AdRequest request);

    /// Shows the BannerView on the UI at the position specified
    /// when calling RequestBanner.
    void ShowBannerView();

    /// Hides the BannerView from the UI.
    void HideBannerView();

    /// Destroys the BannerView and releases all native resources
    /// associated with it.
    void DestroyBannerView();
  }
}
