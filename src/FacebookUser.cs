/// <summary>
/// One Facebook user, the player or a friend, as kept in FacebookDb.
/// </summary>
public class FacebookUser
{
    public string                   id = string.Empty;
    public string                   name = string.Empty;
    public string                   pictureUrl = string.Empty;
    public int                      score;
}
