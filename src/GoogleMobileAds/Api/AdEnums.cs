namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the position of an AdView on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Top of screen, horizontally centered.
        /// </summary>
        Top = 0,
        /// <summary>
        /// Bottom of screen, horizontally centered.
        /// </summary>
        Bottom = 1,
        /// <summary>
        /// Upper left of screen.
        /// </summary>
        TopLeft = 2,
        /// <summary>
        /// Upper right of screen.
        /// </summary>
        TopRight = 3,
        /// <summary>
        /// Lower left of screen.
        /// </summary>
        BottomLeft = 4,
        /// <summary>
        /// Lower right of screen.
        /// </summary>
        BottomRight = 5,
        /// <summary>
        /// Horizontally and vertically centered.
        /// </summary>
        Center = 6,
    }

    /// <summary>
    /// Used to specify a gender with an AdRequest.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// An unknown gender.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The user's gender is considered to be male.
        /// </summary>
        Male = 1,

        /// <summary>
        /// The user's gender is considered to be female.
        /// </summary>
        Female = 2,
    }

    // <summary>
    // The type of native ad.
    // </summary>
    public enum NativeAdType
    {
        // <summary>
        // A native ad for which the assets are defined by the SDK and the ad is rendered by the SDK.
        // </summary>
        CustomTemplate,
    }
}
