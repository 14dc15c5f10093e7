using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// Result for app request.
    /// </summary>
    public interface IAppRequestResult : IResult
    {
        /// <summary>
        /// Gets the request ID for the app invite that can be used with the GraphAPI.
        /// </summary>
        string RequestID { get; }

        /// <summary>
        /// Gets the users invited as part of this request.
        /// </summary>
        IEnumerable<string> To { get; }
    }
}
