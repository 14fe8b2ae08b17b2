namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The position where the banner will be displayed on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Position a banner ad at the top of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Position a banner ad at the bottom of the screen.
        /// </summary>
        Bottom,

        /// <summary>
        /// Position a banner ad at the top left of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Position a banner ad at the top right of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Position a banner ad at the bottom left of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Position a banner ad at the bottom right of the screen.
        /// </summary>
        BottomRight,
    }
}
