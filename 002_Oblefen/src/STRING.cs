namespace TELRELIN
{
    /// <summary>
    /// String table ids of the party window's texts; each is the id AlertPartyWnd (the party
    /// window's twin) and PartyObj show the same text with.
    /// </summary>
    public enum STRING : uint
    {
        LINK_SKILLS = 1179,
        COP_DREAM_TEAM_NAME = 1181,
        COP_DREAM_INFO = 1182,
        BATTLE_NORMAL = 3810,
        BATTLE_NEW = 3811,
        PARTY_MEMBER_OVERLAP = 4634,
        PARTYLINKSKILLTIP = 4635,
        // No caller or table row names the ids of these texts, so they have ids of their own,
        // which the string table must carry.
        NAMEDIE_SET = 21012,
        NAMEDIE_TAKEOFF = 21013,
        // The party titles run on from PARTY1 by party number, as the party names WorkShopWnd
        // shows (4601 + cNum).
        PARTY1 = 4601,
    }
}
