namespace GoogleMobileAds.Common
{
    /// <summary>
    /// An interface defining the mobile ads client.
    /// </summary>
    public interface IMobileAdsClient
    {
        #region client interface

        /// <summary>
        /// Initialize the AdMob SDK.
        /// </summary>
        void Initialize(string appId);

        /// <summary>
        /// Sets the global volume of all video ads served by the Google Mobile Ads SDK.
        /// Volume values should be in the range [0.0f - 1.0f], where 0.0f represents
        /// silence and 1.0f represents full volume.  The default value is 1.0f.
        /// This setting will be overridden if the application is muted via
        /// <see cref="SetApplicationMuted"/>-
        /// </summary>
        void SetApplicationVolume(float volume);

        /// <summary>
        /// Sets the global mute state of all video ads served by the Google Mobile Ads SDK.
        /// </summary>
        void SetApplicationMuted(bool muted);

        /// <summary>
        /// Sets the iOS option to allow apps to pause when app moved to background. The default
        /// value is YES.
        /// </summary>
        void SetiOSAppPauseOnBackground(bool pause);

        #endregion
    }
}
