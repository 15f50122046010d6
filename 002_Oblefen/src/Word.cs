/// <summary>
/// String table ids of the interaction window's texts: each is the id PrincessWnd (the window it
/// is opened from) shows the same text with.
/// </summary>
public static class Word
{
    public const uint WORD_GUILD_BUY_INTERACTIVE = 3813;
    public const uint WORD_GUILD_BUY_NO_INTERACTIVE = 3828;
    public const uint WORD_GUILD_FEELING_STORY = 3839;
    public const uint WORD_GUILD_GIVE_PRESENT = 8208;
    // The rule window's title and text: no caller or table row names their ids, so they have ids
    // of their own, which the string table must carry.
    public const uint WORD_GUILD_LIMIT1 = 21028;
    public const uint WORD_GUILD_INTERACTIVE_RULE = 21029;
}
