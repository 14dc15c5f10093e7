namespace Facebook.Unity
{
    /// <summary>
    /// HTTP Methods for graph API calls.
    /// </summary>
    public enum HttpMethod
    {
        /// <summary>
        /// GET is zero, so it is the default value.
        /// </summary>
        GET,
        POST,
        DELETE
    }
}
