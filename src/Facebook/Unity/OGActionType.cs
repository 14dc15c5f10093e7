namespace Facebook.Unity
{
    /// <summary>
    /// Open graph action types.
    /// </summary>
    public enum OGActionType
    {
        /// <summary>
        /// SEND is zero, so an unset field reads SEND.
        /// </summary>
        SEND,
        ASKFOR,
        TURN
    }
}
