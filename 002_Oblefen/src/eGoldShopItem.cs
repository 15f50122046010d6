/// <summary>
/// Special products bought with points that HeroWnd names (GetSpecialProduct). The hero slot is
/// the one id of the 9001-9008 block that no other window uses (9001/9002 point draws, 9004
/// workshop, 9005 battle, 9006/9007 explode, 9008 main hero).
/// </summary>
public enum eGoldShopItem : uint
{
    HERO_SLOT = 9003,
}
