// Stand-in of the Facebook SDK (Facebook.Unity), a sign-in service not rebuilt here: FB answers at once through the callbacks, numbers the ids it hands out and keeps what was posted; a test can make the next call fail (NextError) or be cancelled (NextCancelled); nothing leaves the machine.
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static string NextError;
        public static bool NextCancelled;
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }
        public static string UserId { get; private set; }
        public static readonly Dictionary<string, byte[]> Photos = new Dictionary<string, byte[]>();
        public static readonly Dictionary<string, string> Posts = new Dictionary<string, string>();
        static int lastId;

        public static void Reset()
        {
            NextError = null; NextCancelled = false; IsInitialized = false; IsLoggedIn = false; UserId = null;
            Photos.Clear(); Posts.Clear(); lastId = 0;
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            Debug.Log("FB.Init");
            IsInitialized = true;
            // Calls onInitComplete before returning, whereas the SDK finishes init later and calls
            // it then.
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string call = "FB.LogInWithPublishPermissions " + string.Join(",", permissions ?? new string[0]);
            FBResult r = Begin(false);
            if (r.Error == null && !r.Cancelled)
            {
                // Signs in without a dialog and keeps the same id on later calls; the SDK asks the
                // user, who may cancel.
                if (!IsLoggedIn) { UserId = NewId(); IsLoggedIn = true; }
                r.UserId = UserId;
                r.AccessToken = "access-token-" + UserId;
                Finish(r, "user_id", r.UserId, "access_token", r.AccessToken);
            }
            Answer(call, r, callback);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData = null)
        {
            string call = "FB.API " + method + " " + query;
            FBResult r = Begin(true);
            if (r.Error == null && !r.Cancelled)
            {
                // Only a POST to me/photos with a file in the form succeeds; the SDK sends any
                // Graph API query.
                bool upload = method == HttpMethod.POST && (query ?? "").Trim('/') == "me/photos";
                byte[] image = upload ? Image(formData) : null;
                if (image == null) r.Error = upload ? "no image in the form" : "query not served by the stand-in";
                else
                {
                    string id = NewId();
                    Photos[id] = image;
                    Finish(r, "id", id);
                }
            }
            Answer(call, r, callback);
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Post("FB.ShareLink " + contentURL, contentURL, callback);
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            Post("FB.FeedShare " + link, link, callback);
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            FBResult r = Begin(false);
            if (r.Error == null && !r.Cancelled)
            {
                r.Url = r.TargetUrl = r.Ref = "";
                r.Extras = new Dictionary<string, object>();
                Finish(r);
            }
            Answer("FB.GetAppLink", r, callback);
        }

        static void Post(string call, Uri link, FacebookDelegate<IShareResult> callback)
        {
            FBResult r = Begin(false);
            if (r.Error == null && !r.Cancelled)
            {
                r.PostId = NewId();
                Posts[r.PostId] = link == null ? "" : link.ToString();
                Finish(r, "postId", r.PostId);
            }
            Answer(call, r, callback);
        }

        static string NewId() { return (++lastId).ToString(); }

        static FBResult Begin(bool needsLogin)
        {
            FBResult r = new FBResult();
            if (NextError != null) { r.Error = NextError; NextError = null; }
            else if (NextCancelled) { r.Cancelled = true; NextCancelled = false; }
            else if (!IsInitialized) r.Error = "FB.Init has not been called";
            else if (needsLogin && !IsLoggedIn) r.Error = "not logged in";
            return r;
        }

        static void Finish(FBResult r, params string[] keyValues)
        {
            for (int i = 0; i + 1 < keyValues.Length; i += 2) r.ResultDictionary[keyValues[i]] = keyValues[i + 1];
            r.RawResult = JsonMapper.ToJson(r.ResultDictionary);
        }

        static void Answer<T>(string call, FBResult r, FacebookDelegate<T> callback) where T : IResult
        {
            Debug.Log(call + " -> " + (r.Error != null ? "error: " + r.Error : r.Cancelled ? "cancelled" : r.RawResult));
            if (callback != null) callback((T)(IResult)r);
        }

        static byte[] Image(WWWForm form)
        {
            if (form != null)
                foreach (var file in form.files)
                    if (file.contents != null && file.contents.Length > 0) return file.contents;
            return null;
        }
    }
}
