using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// HTTP verbs for Facebook API calls; only these three exist here.
    /// </summary>
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    /// <summary>
    /// Interface to handle results of Facebook api calls.
    /// </summary>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    /// <summary>
    /// Receives a flag telling whether the Unity view is shown.
    /// </summary>
    public delegate void HideUnityDelegate(bool isUnityShown);

    /// <summary>
    /// Result of an app link lookup, with its URLs, ref and extra key-value data.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        string Url
        {
            get;
        }

        string TargetUrl
        {
            get;
        }

        string Ref
        {
            get;
        }

        IDictionary<string, object> Extras
        {
            get;
        }
    }

    public interface IAppRequestResult : IResult
    {
        /// <summary>
        /// Gets the request id.
        /// </summary>
        /// <value>The request id.</value>
        string RequestID
        {
            get;
        }

        /// <summary>
        /// Gets the recepients of this request.
        /// </summary>
        IEnumerable<string> To
        {
            get;
        }
    }
}
