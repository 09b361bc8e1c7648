/*
 * Holds constant values for the sample game: character ids, the names shown by the credits scene,
 * the singular and plural unit words, and social sharing identifiers.
 */
using UnityEngine;

/** OG Key: Sample Game
 */ 
public class OGKeySample
{
    /// <summary>
    /// Character ids of the same kind as the id field that GameMgrSample looks up in the GameDb
    /// lists.
    /// </summary>
    public const int CharacterYellowBird = 0;
    public const int CharacterBlueBird = 1;
    public const int CharacterDog = 100;
    public const int CharacterDog2 = 101;

	//each team member have its unique name on this place
    public static readonly string ProgrammerName = "Not_yet_set";
	public static readonly string ArtistName = "Not_yet_set";
    public static readonly string SpecialThanks = "Not_yet_set";

    public static readonly string GameUnitSingular = "Floor";
    public static readonly string GameUnitPlural = "Floors";

    public static readonly string FacebookGiftObjectId = "YOUR_FACEBOOK_GIFT_OBJECT_ID";

    public static readonly string FacebookUnlockActionType = "unlock";
    public static readonly string FacebookCharacterObjectType = "character";
    public static readonly string FacebookCharacterObjectId = "YOUR_FACEBOOK_CHARACTER_OBJECT_ID";
}
