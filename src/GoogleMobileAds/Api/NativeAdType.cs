namespace GoogleMobileAds.Api {
  /// Native ad formats.
  public enum NativeAdType {
    /// A native ad that renders assets using custom templates.
    CustomTemplate
  };
}
