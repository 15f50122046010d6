/// <summary>
/// String table ids of the guild member menu's title and buttons (SocialMenuWnd). No caller or
/// table row names these texts' ids, so they have ids of their own from 20001 on, which the
/// string table must carry.
/// </summary>
public enum STRINGINDEX : uint
{
    ADD_FRIEND = 20001,
    CHECK_HERO_DETAIL = 20002,
    DO_USURP_THRONE = 20003,
    FIRE_MEMBER = 20004,
    GUILD_MEMBER = 20005,
    GUILD_RECRUIT = 20006,
    RECALL_RESERVE_LEADER = 20007,
    REPLY_AGREE = 20008,
    REPLY_REJECT = 20009,
    RESET_LEADER = 20010,
    SET_RESERVE_LEADER = 20011,
}
