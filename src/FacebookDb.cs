using System.Collections.Generic;

/// <summary>
/// Stored model for OGFacebook. me and friends are never null, so they can be read before any
/// login.
/// </summary>
public class FacebookDb
{
    public FacebookUser             me = new FacebookUser();
    /// <summary>
    /// Only the friends who play the game.
    /// </summary>
    public List<FacebookUser>       friends = new List<FacebookUser>();
    public bool                     isAppLoggedIn;
    public bool                     isGetReadPermission;
    public bool                     isGetPublishPermission;
}
