/// <summary>
/// Bits of a casino entrant's cBestBattleFlag, one per best result reached; BetTargetObj shows
/// the highest set bit.
/// </summary>
[System.Flags]
public enum ResultBestBattle : byte
{
    BEST_RECORD_8 = 0x01,
    BEST_RECORD_4 = 0x02,
    BEST_RECORD_FINALS = 0x04,
    BEST_RECORD_TOP = 0x08,
}
