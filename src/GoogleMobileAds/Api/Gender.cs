namespace GoogleMobileAds.Api
{
  /// <summary>
  /// Provides constants for specifying an ad recipient's gender.
  /// </summary>
  public enum Gender {
    /// <summary>
    /// Unknown is zero, so a default-initialised Gender reads as Unknown.
    /// </summary>
    Unknown   = 0,

    Male      = 1,

    Female    = 2,
  }
}
