using System.Collections.Generic;

namespace Facebook.Unity
{
    using UnityEngine;

    /// <summary>
    /// Results for graph API calls.
    /// </summary>
    public interface IGraphResult : IResult
    {
        /// <summary>
        /// Gets the list representation of the data in the result.
        /// If result had ResultDictionary[c.ResponseKey] = [1,2,3], then ResultList would be [1,2,3]
        /// If result had ResultDictionary = {3,4,5}, then ResultList = null
        /// </summary>
        IList<object> ResultList { get; }

        /// <summary>
        /// Gets the texture in the response, if response is a picture.
        /// </summary>
        Texture2D Texture { get; }
    }
}
