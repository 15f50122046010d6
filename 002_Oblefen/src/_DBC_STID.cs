/// <summary>
/// String table ids that the item tip names by their number (COMMENT_nnnn is id nnnn).
/// </summary>
public static class _DBC_STID
{
    public const uint COMMENT_4161 = 4161;
    public const uint COMMENT_4162 = 4162;
    public const uint COMMENT_4163 = 4163;
    public const uint COMMENT_4164 = 4164;
    public const uint COMMENT_4165 = 4165;
}
