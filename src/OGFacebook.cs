/*
 * Wraps the Facebook SDK for the game and keeps the results in a FacebookDb model loaded through
 * OG.Datastore. Each public action starts an SDK call and reports through a settable delegate
 * field, and most actions also report when the SDK is not initialized or the call fails. Read
 * login chains three steps (login, /me, /me/friends) and saves the model only at the end, while
 * scores and permissions update the stored users in place. Profile pictures are downloaded by
 * coroutine and cached in memory as sprites keyed by Facebook id, with a status map that keeps the
 * same picture from being downloaded twice at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Facebook.Unity;

/// <summary>
/// Singleton over the Facebook SDK: login, the player and the friends who play, invites, scores and
/// profile pictures. The state is kept in the FacebookDb model across launches.
/// </summary>
public class OGFacebook : Singleton<OGFacebook>
{
    #region types

    /// <summary>
    /// Chooses the recipient filter for SendInviteRequest. All sends no filter, while AppUser and
    /// AppNonUser send the matching Graph request filter.
    /// </summary>
    public enum FacebookFriendSeleter
    {
        All,
        AppUser,
        AppNonUser
    }

    public delegate void Delegate();
    public delegate void OnSuccessDelegate(bool isSuccess);
    public delegate void OnReceiveGiftCompleteDelegate(bool isSuccess);
    public delegate void OnUserPictureUpdate(string userId);

    #endregion

    #region properties

    private FacebookDb m_db;

    private Dictionary<string, PictureStatus> m_pictureStatus = new Dictionary<string, PictureStatus>();
    /// <summary>
    /// Holds a sprite only for ids whose status is Available. Both maps live in memory only and are
    /// empty at each launch.
    /// </summary>
    private Dictionary<string, Sprite> m_pictures = new Dictionary<string, Sprite>();

    /// <summary>
    /// Each delegate field holds one handler, and assigning through its property replaces the
    /// previous one.
    /// </summary>
    private Delegate m_onReadPermissionLoginCompleteDelegate;
    private Delegate m_onPublishPermissionLoginCompleteDelegate;
    private Delegate m_onLogoutCompleteDelegate;
    private OnSuccessDelegate m_onScoreGetMeAndFriendsCompleteDelegate;
    private OnSuccessDelegate m_onSendInviteRequestCompleteDelegate;
    private OnUserPictureUpdate m_onUserPictureUpdate;

    /// <summary>
    /// Loaded on first access, as scenes may read it before Init runs.
    /// </summary>
    public FacebookDb Db
    {
        get
        {
            if (m_db == null)
            {
                m_db = OG.Datastore.GetModel<FacebookDb>();
            }
            return m_db;
        }
    }

    public bool IsAppLoggedIn
    {
        get { return Db.isAppLoggedIn; }
    }

    public bool IsGetReadPermission
    {
        get { return Db.isGetReadPermission; }
    }

    public bool IsGetPublishPermission
    {
        get { return Db.isGetPublishPermission; }
    }

    public Delegate onReadPermissionLoginCompleteDelegate
    {
        get { return m_onReadPermissionLoginCompleteDelegate; }
        set { m_onReadPermissionLoginCompleteDelegate = value; }
    }

    public Delegate onPublishPermissionLoginCompleteDelegate
    {
        get { return m_onPublishPermissionLoginCompleteDelegate; }
        set { m_onPublishPermissionLoginCompleteDelegate = value; }
    }

    public Delegate onLogoutCompleteDelegate
    {
        get { return m_onLogoutCompleteDelegate; }
        set { m_onLogoutCompleteDelegate = value; }
    }

    public OnSuccessDelegate onScoreGetMeAndFriendsCompleteDelegate
    {
        get { return m_onScoreGetMeAndFriendsCompleteDelegate; }
        set { m_onScoreGetMeAndFriendsCompleteDelegate = value; }
    }

    public OnSuccessDelegate onSendInviteRequestCompleteDelegate
    {
        get { return m_onSendInviteRequestCompleteDelegate; }
        set { m_onSendInviteRequestCompleteDelegate = value; }
    }

    public OnUserPictureUpdate onUserPictureUpdate
    {
        get { return m_onUserPictureUpdate; }
        set { m_onUserPictureUpdate = value; }
    }

    #endregion

    #region public methods

    /// <summary>
    /// The SDK takes the app id and namespace from its own settings.
    /// </summary>
    public void Init(string facebookAppID = "", string appNamespace = "")
    {
        FB.Init(OnInitComplete);
    }

    /// <summary>
    /// On success, fills me and the friends who play the game before the delegate is called. A
    /// cancelled or failed login leaves the flags as they are and still calls it.
    /// </summary>
    public void ReadPermissionLogin()
    {
        if (!FB.IsInitialized)
        {
            Debug.LogWarning("[OGFacebook] ReadPermissionLogin: Facebook not initialized");
            CallDelegate(m_onReadPermissionLoginCompleteDelegate);
            return;
        }
        // Asks for profile and friend-list access. The result goes to OnReadPermissionLoginResult,
        // which continues with the /me and friends requests.
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, OnReadPermissionLoginResult);
    }

    public void PublishPermissionLogin()
    {
        if (!FB.IsInitialized)
        {
            Debug.LogWarning("[OGFacebook] PublishPermissionLogin: Facebook not initialized");
            CallDelegate(m_onPublishPermissionLoginCompleteDelegate);
            return;
        }
        // OnPublishPermissionLoginResult sets the flag from the permissions actually granted, not
        // from this request alone.
        FB.LogInWithPublishPermissions(new List<string> { "publish_actions" }, OnPublishPermissionLoginResult);
    }

    /// <summary>
    /// Clears the player, the friends and the flags in place, so the cached model stays the one
    /// that is saved.
    /// </summary>
    public void Logout()
    {
        if (FB.IsInitialized)
        {
            FB.LogOut();
        }
        Db.me = new FacebookUser();
        Db.friends.Clear();
        Db.isAppLoggedIn = false;
        Db.isGetReadPermission = false;
        Db.isGetPublishPermission = false;
        // Saved right away, so the next launch starts logged out even if no later save happens.
        OG.Datastore.SaveModelToDisk<FacebookDb>();

        CallDelegate(m_onLogoutCompleteDelegate);
    }

    public void SendInviteRequest(string message, string title, int? maxRecipients = null, FacebookFriendSeleter filter = FacebookFriendSeleter.All)
    {
        if (!FB.IsInitialized)
        {
            Debug.LogWarning("[OGFacebook] SendInviteRequest: Facebook not initialized");
            CallDelegate(m_onSendInviteRequestCompleteDelegate, false);
            return;
        }

        // Null means no filter, which is what All falls through to.
        List<object> filters = null;
        switch (filter)
        {
            case FacebookFriendSeleter.AppNonUser:
                filters = new List<object> { "app_non_users" };
                break;
            case FacebookFriendSeleter.AppUser:
                filters = new List<object> { "app_users" };
                break;
        }
        // The SDK arguments are, in order: message, no target ids, the filter list, no excluded
        // ids, the recipient cap, empty data and the title. A null maxRecipients leaves the cap to
        // the SDK.
        FB.AppRequest(message, null, filters, null, maxRecipients, string.Empty, title, OnSendInviteRequestResult);
    }

    /// <summary>
    /// Copies the scores of me and the friends already in Db; users not in Db are skipped.
    /// </summary>
    public void ScoreGetMeAndFriends()
    {
        if (!FB.IsInitialized)
        {
            Debug.LogWarning("[OGFacebook] ScoreGetMeAndFriends: Facebook not initialized");
            CallDelegate(m_onScoreGetMeAndFriendsCompleteDelegate, false);
            return;
        }
        // Parsed by OnScoreGetMeAndFriendsResult, which expects entries holding user.id and score
        // under data.
        FB.API("/app/scores", HttpMethod.GET, OnScoreGetMeAndFriendsResult);
    }

    /// <summary>
    /// Returns null until the picture has been downloaded. The first call for a user starts the
    /// download, and onUserPictureUpdate is called when it arrives. A failed download is tried again
    /// on the next call.
    /// </summary>
    public Sprite GetSpriteOfUserPicture(string facebookId)
    {
        // An empty id returns null at once and is never stored in the status map.
        if (string.IsNullOrEmpty(facebookId))
        {
            return null;
        }

        PictureStatus status;
        // A user with no entry gets default(PictureStatus) from TryGetValue. It is then handled
        // like any status other than Available or Downloading, which leads to a download.
        m_pictureStatus.TryGetValue(facebookId, out status);
        if (status == PictureStatus.Available)
        {
            // Available is set only after the sprite is stored, so this lookup finds it.
            return m_pictures[facebookId];
        }
        if (status == PictureStatus.Downloading)
        {
            return null;
        }

        FacebookUser user = FindUser(facebookId);
        // A user not yet in Db, or one with no URL, gets null and no status entry, so a later call
        // tries again once Db has the user.
        if (user == null || string.IsNullOrEmpty(user.pictureUrl))
        {
            return null;
        }
        // Marked before the coroutine starts, so repeated calls during the download return null
        // instead of starting a second download.
        m_pictureStatus[facebookId] = PictureStatus.Downloading;
        StartCoroutine(DownloadUserPicture(facebookId, user.pictureUrl));
        return null;
    }

    #endregion

    #region facebook callbacks

    void OnInitComplete()
    {
        // A failed init is only logged. Actions that check FB.IsInitialized then report failure
        // through their delegates.
        if (!FB.IsInitialized)
        {
            Debug.LogWarning("[OGFacebook] Failed to initialize Facebook");
        }
    }

    void OnReadPermissionLoginResult(ILoginResult result)
    {
        if (!IsSuccess(result))
        {
            CallDelegate(m_onReadPermissionLoginCompleteDelegate);
            return;
        }
        // The flags are set before the /me call but not saved here; they reach disk in
        // OnFriendsResult.
        Db.isAppLoggedIn = true;
        Db.isGetReadPermission = true;
        FB.API("/me?fields=id,name,picture", HttpMethod.GET, OnMeResult);
    }

    void OnMeResult(IGraphResult result)
    {
        if (IsSuccess(result))
        {
            FacebookUser user = ParseUser(result.ResultDictionary);
            // Fields are copied into the existing me object rather than replacing it, so
            // references to Db.me stay valid.
            Db.me.id = user.id;
            Db.me.name = user.name;
            Db.me.pictureUrl = user.pictureUrl;
        }
        // Runs whether or not /me succeeded, so a failed /me still ends in OnFriendsResult and the
        // login delegate. The limit comes from remote config: a value of 50 gives limit=50.
        FB.API("/me/friends?fields=id,name,picture&limit=" + OG.Remote.Config.OGFacebookNumOfFriendsRequest, HttpMethod.GET, OnFriendsResult);
    }

    void OnFriendsResult(IGraphResult result)
    {
        if (IsSuccess(result))
        {
            IList<object> data = GetList(result.ResultDictionary, "data");
            // The list is rebuilt only on success, so a failed request keeps the previous friends.
            // Entries without an id are dropped.
            Db.friends.Clear();
            if (data != null)
            {
                foreach (object item in data)
                {
                    FacebookUser friend = ParseUser(item as IDictionary<string, object>);
                    if (!string.IsNullOrEmpty(friend.id))
                    {
                        Db.friends.Add(friend);
                    }
                }
            }
        }
        // Saved on both success and failure, which also stores the login flags set in
        // OnReadPermissionLoginResult.
        OG.Datastore.SaveModelToDisk<FacebookDb>();
        CallDelegate(m_onReadPermissionLoginCompleteDelegate);
    }

    void OnPublishPermissionLoginResult(ILoginResult result)
    {
        // On a failed or cancelled login the stored flag keeps its old value, but the model is
        // still saved and the delegate still called.
        if (IsSuccess(result) && result.AccessToken != null && result.AccessToken.Permissions != null)
        {
            bool isGetPublishPermission = false;
            foreach (string permission in result.AccessToken.Permissions)
            {
                if (permission == "publish_actions")
                {
                    isGetPublishPermission = true;
                    break;
                }
            }
            // Set to false when the grant list lacks publish_actions, so a declined permission
            // clears an earlier grant.
            Db.isGetPublishPermission = isGetPublishPermission;
        }
        OG.Datastore.SaveModelToDisk<FacebookDb>();
        CallDelegate(m_onPublishPermissionLoginCompleteDelegate);
    }

    void OnSendInviteRequestResult(IAppRequestResult result)
    {
        // Cancelling the dialog counts as failure, because IsSuccess rejects cancelled results.
        CallDelegate(m_onSendInviteRequestCompleteDelegate, IsSuccess(result));
    }

    void OnScoreGetMeAndFriendsResult(IGraphResult result)
    {
        if (!IsSuccess(result))
        {
            CallDelegate(m_onScoreGetMeAndFriendsCompleteDelegate, false);
            return;
        }

        IList<object> data = GetList(result.ResultDictionary, "data");
        if (data != null)
        {
            foreach (object item in data)
            {
                IDictionary<string, object> entry = item as IDictionary<string, object>;
                // A missing user object or id becomes an empty string through the helpers, so such
                // entries are skipped without throwing.
                string userId = GetString(GetDictionary(entry, "user"), "id");
                if (string.IsNullOrEmpty(userId))
                {
                    continue;
                }
                FacebookUser user = FindUser(userId);
                if (user != null)
                {
                    // Only users already in Db get a score, and a missing score field becomes 0.
                    user.score = GetInt(entry, "score");
                }
            }
        }
        OG.Datastore.SaveModelToDisk<FacebookDb>();
        // Reports true even when data is missing or no user matched.
        CallDelegate(m_onScoreGetMeAndFriendsCompleteDelegate, true);
    }

    #endregion

    #region private methods

    IEnumerator DownloadUserPicture(string facebookId, string pictureUrl)
    {
        // WWW starts the request at once, and the coroutine resumes here after it finishes.
        WWW www = new WWW(pictureUrl);
        yield return www;

        if (string.IsNullOrEmpty(www.error) && www.texture != null)
        {
            Texture2D texture = www.texture;
            m_pictures[facebookId] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            m_pictureStatus[facebookId] = PictureStatus.Available;
            if (m_onUserPictureUpdate != null)
            {
                m_onUserPictureUpdate(facebookId);
            }
        }
        else
        {
            // onUserPictureUpdate fires only on success, so after a failure no caller is notified.
            m_pictureStatus[facebookId] = PictureStatus.New;
        }
    }

    private FacebookUser FindUser(string facebookId)
    {
        // Me is checked before the friends, and Find returns null when no friend has the id.
        if (Db.me.id == facebookId)
        {
            return Db.me;
        }
        return Db.friends.Find(x => x.id == facebookId);
    }

    private static bool IsSuccess(IResult result)
    {
        // A result counts as success only if it exists, has no error text and was not cancelled.
        return result != null && string.IsNullOrEmpty(result.Error) && !result.Cancelled;
    }

    private static void CallDelegate(Delegate callback)
    {
        if (callback != null)
        {
            callback();
        }
    }

    private static void CallDelegate(OnSuccessDelegate callback, bool isSuccess)
    {
        if (callback != null)
        {
            callback(isSuccess);
        }
    }

    /// <summary>
    /// Reads {id, name, picture:{data:{url}}} from a Graph result.
    /// </summary>
    private static FacebookUser ParseUser(IDictionary<string, object> dict)
    {
        FacebookUser user = new FacebookUser();
        user.id = GetString(dict, "id");
        user.name = GetString(dict, "name");
        // Missing levels give null dictionaries, which the helpers pass through, so the url ends
        // up as an empty string.
        user.pictureUrl = GetString(GetDictionary(GetDictionary(dict, "picture"), "data"), "url");
        return user;
    }

    private static IDictionary<string, object> GetDictionary(IDictionary<string, object> dict, string key)
    {
        object value;
        if (dict != null && dict.TryGetValue(key, out value))
        {
            return value as IDictionary<string, object>;
        }
        return null;
    }

    private static IList<object> GetList(IDictionary<string, object> dict, string key)
    {
        object value;
        if (dict != null && dict.TryGetValue(key, out value))
        {
            return value as IList<object>;
        }
        return null;
    }

    private static string GetString(IDictionary<string, object> dict, string key)
    {
        object value;
        if (dict != null && dict.TryGetValue(key, out value) && value != null)
        {
            // Values that are not strings, such as numeric ids, are turned into text with
            // ToString.
            return value.ToString();
        }
        return string.Empty;
    }

    private static int GetInt(IDictionary<string, object> dict, string key)
    {
        object value;
        if (dict != null && dict.TryGetValue(key, out value) && value != null)
        {
            // Convert.ToInt32 accepts the boxed numeric types JSON parsing yields, such as long or
            // double, and rounds doubles to the nearest whole number.
            return Convert.ToInt32(value);
        }
        return 0;
    }

    #endregion
}
