/// <summary>
/// Stored model of one character: bought with coins (value = price) or unlocked at a milestone
/// (value = score to reach).
/// </summary>
public class CharacterDb
{
    public int id;
    public string name = string.Empty;
    public string description = string.Empty;
    public int value;
    public string prefabPath = string.Empty;
    public bool isLocked;
    public bool isNew;
    public bool toDisplayNameInShop;
    public bool toDisplayDescriptionInShop;
}
