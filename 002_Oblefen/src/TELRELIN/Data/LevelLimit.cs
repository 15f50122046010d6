namespace TELRELIN.Data
{
    /// <summary>
    /// Player levels from which PlayerParams counts a feature in its hints. The client names no
    /// level for these two, so both count from the first level.
    /// </summary>
    public enum LevelLimit
    {
        ADVENTURE = 1,
        VIP_INTERACTIVE = 1,
    }
}
