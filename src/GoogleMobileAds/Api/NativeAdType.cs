namespace GoogleMobileAds.Api
{
  /// <summary>Class used to specify the native ad type.</summary>
  public enum NativeAdType
  {
    /// <summary>Custom native templates.</summary>
    CustomTemplate,
  }
}
