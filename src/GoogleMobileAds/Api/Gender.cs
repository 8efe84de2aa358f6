namespace GoogleMobileAds.Api
{
  /// <summary>Specifies values for passing in Gender.</summary>
  public enum Gender {
    /// <summary>
    /// Gender is unknown.  This is the default unless otherwise set.
    /// </summary>
    Unknown,

    /// <summary>Indicates male gender.</summary>
    Male,

    /// <summary>Indicates female gender.</summary>
    Female,
  }
}
