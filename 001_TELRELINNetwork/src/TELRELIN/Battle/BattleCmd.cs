namespace TELRELIN.Battle
{
    /// <summary>
    /// What a TeamCmd asks of the battle; sent to the server as one byte (TeamCmdVerify.cBCmd).
    /// </summary>
    public enum BattleCmd : byte
    {
        HERO_ATK,
        HERO_SKILL_CAST,
        HERO_SWITCH_POS,
        TOUCH_BUBBLE,
        REBIRTH,
        CHECK_STATE
    }
}
