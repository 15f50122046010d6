/// <summary>
/// String table ids of the faction names, group 1 to 5 (the ids HeroDetailWnd and NewHeroWnd
/// show for cGroup 1 to 5).
/// </summary>
public enum EUNITINFOSTRING : uint
{
    UNITINFOSTRING_GROUP1 = 1173,
    UNITINFOSTRING_GROUP2 = 1174,
    UNITINFOSTRING_GROUP3 = 1175,
    UNITINFOSTRING_GROUP4 = 1176,
    UNITINFOSTRING_GROUP5 = 1177,
}
