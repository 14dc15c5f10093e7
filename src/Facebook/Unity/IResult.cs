using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// Result of API calls.
    /// </summary>
    public interface IResult
    {
        /// <summary>
        /// Gets the error in the response, if there was an error.
        /// </summary>
        string Error { get; }

        /// <summary>
        /// Gets the key/value store in the response that are not Error, Cancelled, or RawResult.
        /// </summary>
        IDictionary<string, object> ResultDictionary { get; }

        /// <summary>
        /// Gets the raw json string of the response.
        /// </summary>
        string RawResult { get; }

        /// <summary>
        /// Gets a value indicating whether the request was cancelled.
        /// </summary>
        bool Cancelled { get; }
    }
}
