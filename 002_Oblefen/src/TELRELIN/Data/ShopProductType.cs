namespace TELRELIN.GameData
{
    /// <summary>
    /// M2C_GetShopProduct.ProductType past the six types MainTask names by number, in the order of
    /// the shop's product lists (special, recycling, casino).
    /// </summary>
    public enum ShopProductType : byte
    {
        SpecialProduct = 7,
        RecyclingProduct = 8,
        CasinoProduct = 9,
    }
}
