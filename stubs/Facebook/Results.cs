// Stand-in of the Facebook SDK (Facebook.Unity), a sign-in service not rebuilt here: the callback delegates, result interfaces and the one result class.
using System.Collections.Generic;
using System.Text;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
        string UserId { get; }
        /// <summary>
        /// A string here, whereas the SDK's login result gives an AccessToken object.
        /// </summary>
        string AccessToken { get; }
    }

    /// <summary>
    /// Empty here, whereas the SDK's graph result also has ResultList and Texture.
    /// </summary>
    public interface IGraphResult : IResult { }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
        string TargetUrl { get; }
        string Ref { get; }
        IDictionary<string, object> Extras { get; }
    }

    public class FBResult : ILoginResult, IGraphResult, IShareResult, IAppLinkResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; } = "";
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string UserId { get; set; }
        public string AccessToken { get; set; }
        public string PostId { get; set; }
        public string Url { get; set; }
        public string TargetUrl { get; set; }
        public string Ref { get; set; }
        public IDictionary<string, object> Extras { get; set; }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("{");
            void Add(string name, object v) { if (v != null) sb.Append(sb.Length > 1 ? ", " : "").Append(name).Append(": ").Append(v); }
            Add("Error", Error);
            Add("RawResult", RawResult);
            Add("Cancelled", Cancelled);
            Add("UserId", UserId);
            Add("AccessToken", AccessToken);
            Add("PostId", PostId);
            Add("Url", Url);
            Add("TargetUrl", TargetUrl);
            Add("Ref", Ref);
            return sb.Append('}').ToString();
        }
    }
}
