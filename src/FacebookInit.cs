/*
 * Shares a screenshot texture to Facebook and then opens a share dialog for the uploaded photo.
 * MyStart keeps the photo in a static field, and on first use runs FB.Init and a
 * publish-permission login, after which LoginResult passes that stored photo to FBShare.
 * ShareScreenShot encodes the texture as PNG and posts it to the Graph "me/photos" endpoint. Its
 * callback reads the new photo id, turns it into a photo page URL and opens a link share for it.
 * The Loading overlay is shown when sharing starts and hidden on failures or when a share dialog
 * returns.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using LitJson;
using UnityEngine;

public class FacebookInit : MonoBehaviour
{
    /// <summary>
    /// Only the default and Android-universal channels keep this component; for any other channel
    /// Destroy(this) removes the component, leaving its GameObject in place.
    /// </summary>
    private void Start()
    {
        if (game_data._instance.m_distribution_channel == e_distribution_channel.channel_default || game_data._instance.m_distribution_channel == e_distribution_channel.channel_android_universal)
        {
            return;
        }
        Destroy(this);
    }

    /// <summary>
    /// The texture goes into the static Photo field because the login callback carries no parameter
    /// through which it could be passed on.
    /// </summary>
    public static void MyStart(Texture2D photo)
    {
        Loading._instance.showGui();
        Photo = photo;
        // isInit only turns true after a login without error or cancel, so until then every call runs
        // FB.Init and the login again before sharing.
        if (!isInit)
        {
            FB.Init(OnInit, null, null);
            return;
        }
        FBShare(Photo);
    }

    /// <summary>
    /// Runs as FB.Init's completion callback and starts the login and the app link request one
    /// after the other; only the login path goes on to share.
    /// </summary>
    private static void OnInit()
    {
        LoginToFB();
        FBGetAPPLinkUrl();
    }

    /// <summary>
    /// The app link result is logged and its Url kept in appLinkUrl.
    /// </summary>
    public static void FBGetAPPLinkUrl()
    {
        FB.GetAppLink(delegate (IAppLinkResult result)
        {
            Debug.Log(result.RawResult);
            Debug.Log("Ref: " + result.Ref);
            Debug.Log("TargetUrl: " + result.TargetUrl);
            Debug.Log("Url: " + result.Url);
            appLinkUrl = result.Url;
        });
    }

    public static void LoginToFB()
    {
        List<string> list = new List<string>();
        list.Add("publish_actions");
        // LoginResult is the only continuation, so the share runs only once the login has
        // finished.
        FB.LogInWithPublishPermissions(list, LoginResult);
    }

    private static void LoginResult(IResult result)
    {
        Debug.Log("LoginResult : " + result.ToString());
        // On success isInit is set, so later MyStart calls skip FB.Init and the login and share
        // straight away.
        if (result.Error == null && !result.Cancelled)
        {
            isInit = true;
            FBShare(Photo);
            Debug.Log("No Error");
        }
        else
        {
            isInit = false;
            sys._instance.prompt_dialog_box(game_data._instance.get_t_language("facebook_09"));
            Loading._instance.hideGui();
            Debug.Log("LoginResult : " + result.Error);
        }
    }

    public static void FBShare(Texture2D photo)
    {
        Debug.Log("FBShare");
        ShareScreenShot(photo);
    }

    /// <summary>
    /// A null photo shows the facebook_09 prompt and hides the overlay without sending any request.
    /// </summary>
    public static void ShareScreenShot(Texture2D photo)
    {
        Loading._instance.showGui();
        if (photo == null)
        {
            Loading._instance.hideGui();
            sys._instance.prompt_dialog_box(game_data._instance.get_t_language("facebook_09"));
            return;
        }
        byte[] bytes = photo.EncodeToPNG();
        WWWForm form = new WWWForm();
        // The PNG bytes go in the multipart field "image" under the file name "ShowGirl.png".
        form.AddBinaryData("image", bytes, "ShowGirl.png");
        form.AddField("message", "ShowGirl");
        form.AddField("message", "check my game \n" + GameUrl);
        Debug.Log("calling graph api ");
        sys._instance.prompt_dialog_box(game_data._instance.get_t_language("facebook_11"));
        FB.API("me/photos", HttpMethod.POST, ShareScreenShotCallback, form);
    }

    /// <summary>
    /// On error it returns before parsing; on success RawResult is read as JSON and its "id" string
    /// is taken as the uploaded photo's id.
    /// </summary>
    private static void ShareScreenShotCallback(IResult result)
    {
        if (result.Error == null)
        {
            Loading._instance.showGui();
            sys._instance.prompt_dialog_box(game_data._instance.get_t_language("facebook_11"));
        }
        else
        {
            Loading._instance.hideGui();
            sys._instance.prompt_dialog_box(game_data._instance.get_t_language("facebook_09"));
            return;
        }
        Debug.Log(result.ToString());
        Debug.Log(string.IsNullOrEmpty(result.RawResult) ? string.Empty : result.RawResult);
        var jsonData = JsonMapper.ToObject(result.RawResult);
        var id = (string)jsonData["id"];
        Debug.Log(id);
        // Calls the four-string overload with the same photo URL as both link and picture; the
        // overlay left shown above is hidden by that share's callback.
        FBShareLink(GetMediaSource(id), "ShareLink", "Look I'm sharing a link", GetMediaSource(id));
    }

    /// <summary>
    /// Example: with id "123" the result is PhotoUrl followed by "123".
    /// </summary>
    private static string GetMediaSource(string id)
    {
        return $"{PhotoUrl}{id}";
    }

    /// <summary>
    /// Converts both strings with new Uri, which throws UriFormatException for a string that is not
    /// a valid absolute URI, before opening a feed share.
    /// </summary>
    public static void FBShareLink(string uri, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, OnFBShareLinkFaild onFBShareLinkFaild = null, OnFBShareLinkSucced onFBShareLinkSucced = null)
    {
        FBFeedShare(new Uri(uri), linkName, linkCaption, linkDescription, new Uri(picture), mediaSource, onFBShareLinkFaild, onFBShareLinkSucced);
    }

    /// <summary>
    /// Cancel or a non-empty Error counts as failure; on success the callback gets PostId, or an
    /// empty string when it is null or empty; the overlay is hidden in both cases.
    /// </summary>
    private static void FBFeedShare(Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", OnFBShareLinkFaild onFBShareLinkFaild = null, OnFBShareLinkSucced onFBShareLinkSucced = null, string toId = "")
    {
        FB.FeedShare(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, delegate (IShareResult result)
        {
            if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
            {
                Debug.Log("FeedShare Faild");
                sys._instance.prompt_dialog_box(game_data._instance.get_t_language("facebook_09"));
                if (onFBShareLinkFaild != null)
                {
                    onFBShareLinkFaild(result.Cancelled, result.Error);
                }
            }
            else
            {
                Debug.Log("FeedShare success!");
                sys._instance.prompt_dialog_box(game_data._instance.get_t_language("facebook_08"));
                if (onFBShareLinkSucced != null)
                {
                    onFBShareLinkSucced(string.IsNullOrEmpty(result.PostId) ? string.Empty : result.PostId);
                }
            }
            Loading._instance.hideGui();
        });
    }

    /// <summary>
    /// Unlike the eight-parameter overload, this one takes the success callback before the failure
    /// callback.
    /// </summary>
    public static void FBShareLink(string uri, string contentTitle, string contentDesc, string picUri, OnFBShareLinkSucced onFBShareLinkSucced = null, OnFBShareLinkFaild onFBShareLinkFaild = null)
    {
        FBShareLink(new Uri(uri), contentTitle, contentDesc, new Uri(picUri), onFBShareLinkSucced, onFBShareLinkFaild);
    }

    /// <summary>
    /// Handles the result the same way as FBFeedShare, but through FB.ShareLink.
    /// </summary>
    private static void FBShareLink(Uri uri, string contentTitle, string contentDesc, Uri picUri, OnFBShareLinkSucced onFBShareLinkSucced = null, OnFBShareLinkFaild onFBShareLinkFaild = null)
    {
        FB.ShareLink(uri, contentTitle, contentDesc, picUri, delegate (IShareResult result)
        {
            if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
            {
                Debug.Log("ShareLink Faild");
                sys._instance.prompt_dialog_box(game_data._instance.get_t_language("facebook_09"));
                if (onFBShareLinkFaild != null)
                {
                    onFBShareLinkFaild(result.Cancelled, result.Error);
                }
            }
            else
            {
                Debug.Log("ShareLink success!");
                sys._instance.prompt_dialog_box(game_data._instance.get_t_language("facebook_08"));
                if (onFBShareLinkSucced != null)
                {
                    onFBShareLinkSucced(string.IsNullOrEmpty(result.PostId) ? string.Empty : result.PostId);
                }
            }
            Loading._instance.hideGui();
        });
    }

    /// <summary>
    /// Prefix to which GetMediaSource appends a photo id.
    /// </summary>
    private static readonly string PhotoUrl = "https://www.facebook.com/photo.php?fbid=";

    /// <summary>
    /// Store link appended to the upload's message field.
    /// </summary>
    private static readonly string GameUrl = "https://play.google.com/store/apps/details?id=com.example.showgame";

    private static Texture2D Photo;

    private static string appLinkUrl;

    /// <summary>
    /// False until a login succeeds, and reset to false by a failed or cancelled login.
    /// </summary>
    private static bool isInit;

    public delegate void OnFBShareLinkFaild(bool isCancel, string errorInfo);

    public delegate void OnFBShareLinkSucced(string postId);
}
