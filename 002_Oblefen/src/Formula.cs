namespace TELRELIN.Define
{
    /// <summary>
    /// Limits used by the game's formulas: favorability runs up to 1000 (the point where
    /// CalculationsData.GetCombineOdds gives the full affinity bonus).
    /// </summary>
    public static class Formula
    {
        public const uint s_dwFavorabilityLimit = 1000;
    }
}
