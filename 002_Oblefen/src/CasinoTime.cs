/// <summary>
/// Stage bits of a casino review's cGameTime (DB_CASINO_REVIEW), one bit per round of the
/// tournament, as CasinoBattleReviewObj tests them.
/// </summary>
[System.Flags]
public enum CasinoTime : byte
{
    CASINO_TIME_32 = 0x01,
    CASINO_TIME_TOP_8 = 0x02,
    CASINO_TIME_BATTLE_16 = 0x04,
    CASINO_TIME_SEMI_FINALE = 0x08,
    CASINO_TIME_FINALE = 0x10,
    CASINO_TIME_SEMIFINAL_16 = 0x20,
    CASINO_TIME_FINAL_4 = 0x40,
}
