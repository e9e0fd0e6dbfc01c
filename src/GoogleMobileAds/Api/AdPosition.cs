namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Where to position the ad view.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Ad view located at the top of the screen.
        /// </summary>
        Top = 0,

        /// <summary>
        /// Standard Ad view located at the bottom of the screen.
        /// </summary>
        Bottom = 1,

        /// <summary>
        /// Smart Ad view located at the top left of the screen.
        /// </summary>
        TopLeft = 2,

        /// <summary>
        /// Smart Ad view located at the top right of the screen.
        /// </summary>
        TopRight = 3,

        /// <summary>
        /// Smart Ad view located at the bottom left of the screen.
        /// </summary>
        BottomLeft = 4,

        /// <summary>
        /// Smart Ad view located at the bottom right of the screen.
        /// </summary>
        BottomRight = 5,

        /// <summary>
        /// Smart Ad view located at the center of the screen.
        /// </summary>
        Center = 6
    }
}
