// Stand-in for the Facebook SDK for Unity's result types (IResult, ILoginResult, IGraphResult, AccessToken).
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    /// <summary>
    /// Holds only the user id and permissions here, while the SDK's AccessToken also carries the
    /// token string and its expiration time.
    /// </summary>
    public class AccessToken
    {
        internal AccessToken(string userId, IEnumerable<string> permissions)
        {
            UserId = userId;
            Permissions = permissions;
        }

        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
    }

    /// <summary>
    /// One result type for every call; RawResult is ResultDictionary as JSON.
    /// </summary>
    internal class Result : ILoginResult, IGraphResult, IAppRequestResult
    {
        public Result(IDictionary<string, object> dictionary)
        {
            ResultDictionary = dictionary;
            RawResult = JsonSerializer.Serialize(dictionary);
        }

        public static Result Failed(string error)
        {
            Result result = new Result(new Dictionary<string, object> { { "error", error } });
            result.Error = error;
            return result;
        }

        public static Result Cancel()
        {
            Result result = new Result(new Dictionary<string, object> { { "cancelled", "true" } });
            result.Cancelled = true;
            return result;
        }

        public string Error { get; private set; }
        public bool Cancelled { get; private set; }
        public string RawResult { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public AccessToken AccessToken { get; set; }
        public string RequestID { get; set; }
        public IEnumerable<string> To { get; set; }
    }
}
