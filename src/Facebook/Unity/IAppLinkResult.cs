using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// Result for AppLinks.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        /// <summary>
        /// Gets the url of the deep link.
        /// </summary>
        string Url { get; }

        /// <summary>
        /// Gets the TargetUrl of the deeplink.
        /// </summary>
        string TargetUrl { get; }

        /// <summary>
        /// Gets the ref (if any) used for deferred app link.
        /// </summary>
        string Ref { get; }

        /// <summary>
        /// Gets the extras in the App Link.
        /// </summary>
        IDictionary<string, object> Extras { get; }
    }
}
