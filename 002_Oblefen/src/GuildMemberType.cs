/// <summary>
/// A guild member's rank (cType of the member data): 100 the leader, 99 the vice leader, as
/// GuildMemberObj and GuildWnd_Ver2 read it.
/// </summary>
public enum GuildMemberType : byte
{
    GUILD_MEMBER_TYPE_VICELEADER = 99,
    GUILD_MEMBER_TYPE_LEADER = 100,
}
