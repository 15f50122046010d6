/// <summary>
/// The casino knockout's two stages (stageType of C2M_SignCasinoKnockout), 0 and 1 as CasinoWnd
/// selects them.
/// </summary>
public enum EM_CASINO_FITER_TYPE : byte
{
    EM_CASINO_FITER_TYPE_GAMBLER = 0,
    EM_CASINO_FITER_TYPE_WARIA = 1,
}
