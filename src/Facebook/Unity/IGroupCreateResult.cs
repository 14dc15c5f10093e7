namespace Facebook.Unity
{
    /// <summary>
    /// Results for group create.
    /// </summary>
    public interface IGroupCreateResult : IResult
    {
        /// <summary>
        /// Gets the newly created Group ID.
        /// </summary>
        string GroupId { get; }
    }
}
