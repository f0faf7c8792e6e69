namespace GoogleMobileAds.Api {
  /// Gender targeting options.
  public enum Gender {
    /// Unknown.
    Unknown,

    /// Male.
    Male,

    /// Female.
    Female,
  }
}
