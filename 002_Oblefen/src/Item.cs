/// <summary>
/// Item ids the windows name: ITEM_INTERACTIVE is the interaction ticket PrincessWnd buys and
/// counts (1015).
/// </summary>
public static class Item
{
    public const uint ITEM_INTERACTIVE = 1015;
}
