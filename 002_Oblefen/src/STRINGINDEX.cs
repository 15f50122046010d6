/// <summary>
/// String table ids of the guild member menu's title and buttons (SocialMenuWnd). No caller or
/// table row names these texts' ids, so they have ids of their own from 21001 on, which the
/// string table must carry.
/// </summary>
public enum STRINGINDEX : uint
{
    ADD_FRIEND = 21001,
    CHECK_HERO_DETAIL = 21002,
    DO_USURP_THRONE = 21003,
    FIRE_MEMBER = 21004,
    GUILD_MEMBER = 21005,
    GUILD_RECRUIT = 21006,
    RECALL_RESERVE_LEADER = 21007,
    REPLY_AGREE = 21008,
    REPLY_REJECT = 21009,
    RESET_LEADER = 21010,
    SET_RESERVE_LEADER = 21011,
}
