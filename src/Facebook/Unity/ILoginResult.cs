namespace Facebook.Unity
{
    /// <summary>
    /// Result for login operations.
    /// </summary>
    public interface ILoginResult : IResult
    {
        /// <summary>
        /// Gets the access token for the current session.
        /// </summary>
        AccessToken AccessToken { get; }
    }
}
