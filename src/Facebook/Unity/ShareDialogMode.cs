namespace Facebook.Unity
{
    /// <summary>
    /// Facebook Share Dialog Modes.
    /// </summary>
    public enum ShareDialogMode
    {
        /// <summary>
        /// AUTOMATIC is zero, so it is the default mode.
        /// </summary>
        AUTOMATIC,
        NATIVE,
        WEB,
        FEED
    }
}
