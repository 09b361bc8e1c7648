/*
 * Contract for the game's Facebook layer. It covers login for read or publish permission, logout,
 * user pictures, posting and reading scores, custom stories, invites, ask-for and gift requests,
 * and sharing. Each action reports back through a matching delegate property rather than a return
 * value.
 */
using UnityEngine;

public interface IOGFacebook
{
    bool IsAppLoggedIn { get; }
    bool IsGetReadPermission { get; }
    bool IsGetPublishPermission { get; }

    FacebookDb Db { get; }

    void Init(string facebookAppID = "", string appNamespace = "");

    void ReadPermissionLogin();
    void PublishPermissionLogin();
    void Logout();

    Sprite GetSpriteOfUserPicture(string facebookId);

    void ScorePostMe(int score);
    void ScoreGetMeAndFriends();
    void ScoreDeleteMe();

    void SendAndShareCustomStory(string actionType, string objectType, string objectID, bool explicitlyShared);

    /// <summary>
    /// Takes no recipient ids, only a nullable recipient cap and a friend filter that is All by
    /// default.
    /// </summary>
    void SendInviteRequest(string message, string title, int? maxRecipients = null, OGFacebook.FacebookFriendSeleter filter = OGFacebook.FacebookFriendSeleter.All);

    void RefreshGiftRequests();

    /// <summary>
    /// The pair of overloads either sends to explicit user ids or takes a nullable cap and a friend
    /// filter instead.
    /// </summary>
    void SendAskforRequest(string message, string title, string objectId, string[] toUserId);
    void SendAskforRequest(string message, string title, string objectId, int? maxRecipients = null, OGFacebook.FacebookFriendSeleter filter = OGFacebook.FacebookFriendSeleter.All);
    /// <summary>
    /// Answers the given request ids; ReplyAllAskforRequest takes no ids.
    /// </summary>
    void ReplyAskforRequest(string message, string title, string objectId, string[] requestId);
    void ReplyAllAskforRequest(string message, string title, string objectId);

    /// <summary>
    /// Same pair of overloads as SendAskforRequest: explicit ids, or a cap and a filter.
    /// </summary>
    void SendGiftRequest(string message, string title, string objectId, string[] toUserId);
    void SendGiftRequest(string message, string title, string objectId, int? maxRecipients = null, OGFacebook.FacebookFriendSeleter filter = OGFacebook.FacebookFriendSeleter.All);
    /// <summary>
    /// Takes request ids; ReceiveAllGiftRequest takes none.
    /// </summary>
    void ReceiveGiftRequest(string[] requestId);
    void ReceiveAllGiftRequest();

    void Share(string toFrendId = "", string title = "", string description = "", string shareUrl = "", string photoUrl = "");

    /// <summary>
    /// Callers set these properties before the matching call; the pause scene assigns
    /// onLogoutCompleteDelegate just before Logout.
    /// </summary>
    OGFacebook.Delegate onReadPermissionLoginCompleteDelegate { get; set; }
    OGFacebook.Delegate onPublishPermissionLoginCompleteDelegate { get; set; }
    OGFacebook.Delegate onLogoutCompleteDelegate { get; set; }
    OGFacebook.OnSuccessDelegate onScorePostMeCompleteDelegate { get; set; }
    OGFacebook.OnSuccessDelegate onScoreGetMeAndFriendsCompleteDelegate { get; set; }
    OGFacebook.OnSuccessDelegate onScoreDeleteMeCompleteDelegate { get; set; }
    OGFacebook.OnSuccessDelegate onSendInviteRequestCompleteDelegate { get; set; }
    OGFacebook.OnSuccessDelegate onRefreshGiftRequestsCompleteDelegate { get; set; }
    OGFacebook.OnReceiveGiftCompleteDelegate onReceiveGiftCompleteDelegate { get; set; }
    OGFacebook.OnSuccessDelegate onSendGiftRequestCompleteDelegate { get; set; }
    OGFacebook.OnSuccessDelegate onSendAskforRequestCompleteDelegate { get; set; }
    OGFacebook.OnSuccessDelegate onReplyAskforRequestCompleteDelegate { get; set; }
    OGFacebook.OnUserPictureUpdate onUserPictureUpdate { get; set; }
}
