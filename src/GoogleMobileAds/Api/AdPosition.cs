namespace GoogleMobileAds.Api
{
    ///
    // <summary> The position at which to place an ad. </summary>
    /// <remarks>
    /// An ad can be positioned in predefined locations when created, or if
    /// higher precision is needed, an absolute position can be specified. For
    /// API consistency, predefined locations are mapped to their equivalent X
    /// and Y coordinates.
    /// </remarks>
    ///
    public enum AdPosition
    {
        ///
        // <summary> Positions the ad at the top of the screen. </summary>
        ///
        Top = 0,

        ///
        // <summary> Positions the ad at the bottom of the screen. </summary>
        ///
        Bottom = 1,

        ///
        // <summary> Positions the ad in the top-left of the screen. </summary>
        ///
        TopLeft = 2,

        ///
        // <summary> Positions the ad in the top-right of the screen. </summary>
        ///
        TopRight = 3,

        ///
        // <summary> Positions the ad in the bottom-left of the screen. </summary>
        ///
        BottomLeft = 4,

        ///
        // <summary> Positions the ad in the bottom-right of the screen. </summary>
        ///
        BottomRight = 5,

        ///
        // <summary> Positions the ad in the center of the screen. </summary>
        ///
        Center = 6
    }
}
