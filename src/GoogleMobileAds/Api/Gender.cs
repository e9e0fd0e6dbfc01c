namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender attribute for Mediation.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// The gender is unknown. This is the default value.
        /// </summary>
        Unknown,

        /// <summary>
        /// The user is male.
        /// </summary>
        Male,

        /// <summary>
        /// The user is female.
        /// </summary>
        Female
    }
}
