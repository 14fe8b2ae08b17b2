namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender options when requesting ads.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown gender.
        /// </summary>
        Unknown,

        /// <summary>
        /// Male gender.
        /// </summary>
        Male,

        /// <summary>
        /// Female gender.
        /// </summary>
        Female,
    }
}
