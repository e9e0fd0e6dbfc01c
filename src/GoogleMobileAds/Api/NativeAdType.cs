namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native ad types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// A custom native ad type.
        /// </summary>
        CustomTemplate
    }
}
