/// <summary>
/// String table ids of words the windows share: playerLevel is the level format ("{0}" the level)
/// that the hero windows show levels with.
/// </summary>
public static class UIglobalWords
{
    public const uint playerLevel = 179;
}
