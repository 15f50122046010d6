/// <summary>
/// String table ids that the item tip names by their number (COMMENT_nnnn is id nnnn), and the
/// stage bonus texts of MenuBtn01.
/// </summary>
public static class _DBC_STID
{
    public const uint COMMENT_4161 = 4161;
    public const uint COMMENT_4162 = 4162;
    public const uint COMMENT_4163 = 4163;
    public const uint COMMENT_4164 = 4164;
    public const uint COMMENT_4165 = 4165;
    // The stage bonus texts of MenuBtn01: no caller or table row names their ids, so they have ids
    // of their own, which the string table must carry.
    public const uint MAINTAIN_EXP = 21024;
    public const uint MAINTAIN_GOLD = 21025;
    public const uint MAINTAIN_CONCERT = 21026;
    public const uint MAINTAIN_DAMAGE = 21027;
}
