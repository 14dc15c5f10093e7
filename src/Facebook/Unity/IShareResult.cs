namespace Facebook.Unity
{
    /// <summary>
    /// Results for sharing.
    /// </summary>
    public interface IShareResult : IResult
    {
        /// <summary>
        /// Gets the post ID if the post succeeded.
        /// </summary>
        string PostId { get; }
    }
}
