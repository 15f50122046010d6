namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Constants shared with the server: the PlayerPrefs keys the client stores under, the casino
    /// bet unit and cap, and the currency codes of a draw schedule.
    /// </summary>
    public class SVR_DEFINE
    {
        // PlayerPrefs keys; each key is its own name, as "PPKEYS_MAP_SET_INFO_" is spelt out.
        public const string PPKEYS_SERVER_INDEX = "PPKEYS_SERVER_INDEX";
        public const string PPKEYS_BOSS_FIGHT_HERO = "PPKEYS_BOSS_FIGHT_HERO";
        public const string PPKEYS_CHALLENGE_HERO = "PPKEYS_CHALLENGE_HERO";
        public const string PPKEYS_FRIEND_SELECT_SORT = "PPKEYS_FRIEND_SELECT_SORT";
        public const string PPKEYS_GUILD_MISSION_HERO = "PPKEYS_GUILD_MISSION_HERO";
        public const string PPKEYS_HERO_DETAIL_SCROLL = "PPKEYS_HERO_DETAIL_SCROLL";
        public const string PPKEYS_HITWALL_HERO = "PPKEYS_HITWALL_HERO";
        public const string PPKEYS_IMMEDIATE_HERO = "PPKEYS_IMMEDIATE_HERO";

        // One bet costs 1000 money (BetTargetWnd divides the money by 1000 for the uncapped count).
        public const int BASIC_BET_MONEY = 1000;
        public const int MAX_BET_NUM = 10;

        /// <summary>
        /// A draw schedule's currency byte: 1 to 3 as in the draw card and draw item types, 4 the
        /// bought points.
        /// </summary>
        public enum CURRENCY_TYPE : byte
        {
            POINT = 1,
            CURRENCY = 2,
            LINK = 3,
            EMONEY = 4,
            GIFT_MONEY1 = 5,
            GIFT_MONEY2 = 6,
            GIFT_MONEY3 = 7,
        }

        /// <summary>
        /// A draw schedule's type byte (0 to 22, see CalculationsData.WhatToDraw); no type is named
        /// in the client, so a draw object is named by its number.
        /// </summary>
        public enum DRAWCARD_TYPE : byte
        {
        }

        /// <summary>
        /// The id a player gives friends to find them. Friends are looked up by login id and by
        /// invite id in the same list (SocialMenuWnd), so the two are one number.
        /// </summary>
        public static long LoginID2InviteID(long lLoginID)
        {
            return lLoginID;
        }
    }

    /// <summary>
    /// uFlag bits of a hero on the PvP team, one for each of its four places (the same four bits
    /// DB_HERO_DATA.IsPvPTeam tests).
    /// </summary>
    public enum EHeroFlag : uint
    {
        HERO_FLAG_BATTLE_FU = 128,
        HERO_FLAG_BATTLE_BU = 256,
        HERO_FLAG_BATTLE_MU = 512,
        HERO_FLAG_BATTLE_BACK = 1024,
    }

    /// <summary>
    /// M2C_StartPvPBattle.result, an int; the failures in the order of their notes (8221 to 8226,
    /// then 8250).
    /// </summary>
    public static class E_PVP_BATTLE_RESULT
    {
        public const int SUCCESS = 0;
        public const int CHANGE_HERO = 1;
        public const int REFRESH_DEFENDER = 2;
        public const int NOT_HAVE_FAMILIAR = 3;
        public const int NO_MORE_LIMIT = 4;
        public const int ATTACK_SELF = 5;
        public const int INVALID_DATA = 6;
        public const int ROUND_VALUE_FULL = 7;
    }
}
