/*
 * Holds one quest table row: open flag, type, names, prerequisites, up to three finish conditions
 * with target and count, rewards and campaign, each read by column name. Fixed quest id starts,
 * counts and limits are kept as constants. The static Load fills the rows through the base loader,
 * keyed by the id column, and then rebuilds QuestTypeList, a static index from quest type byte to
 * the ids of open quests. Load must run before that index is read, because the static dictionary
 * starts empty and each load clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TELRELIN.GameData
{
    public class _QUESTDATA_ : _GAMEDATA_<_QUESTDATA_>
    {
        /// <summary>
        /// Public and mutable, so outside changes last until the next Load clears it.
        /// </summary>
        static public Dictionary<byte, List<uint>> QuestTypeList = new Dictionary<byte, List<uint>>();

        public enum QuestType : byte
        {
            MAIN = 1,
            SUB,
            CHALLENGE,
            DIARY_REGULAR,
            DIARY_RANDOM,
            EVENT,
            INVITE_REWARD,
            ACTIVITY,
            ACHIEVEMENT,
            DAILY_AP,
            VIP_CHARGE_MONTH,
            VIP_CHARGE_DAILY,
            FAVORABILITY,
            FB_DAILY,
            FB_ONCE,
            GUIDE,
            IMMEDIATE_DAILY,
            ACTIVITY_RANDOM,
        }

        public enum FinType : byte
        {
            MAP_PROGRESS = 1,
            MAP_PASS,
            ITEM_COLLECT,
            HERO_GP,
            TECH_RESEARCH,
            COST_MONEY,
            COST_LINK,
            COST_POINT,
            DRAW_CARD_TIMES,
            BATTLE_WIN_TIMES,
            FRIEND_NUM,
            MELTING_POT_TIMES,
            ADVENTURE_TIMES,
            RANK_UP_TIMES,
            RANK_UP_SUCCESS_TIMES,
            INVITE_TIMES,
            INVITEE_TIMES,
            PUSH_FRIEND_TIMES,
            MAP_TIMES,
            MAP_EVENT_TIMES,
            HERO_LVUP_TIMES,
            MONEY_TREE_TIMES,
            RECOVER_AP_TIMES,
            DRAW_CARD_POINT_TIMES,
            ACTIVITY_POINT,
            ACHIEVEMENT_POINT,
            ACH_POINT_CHANGE_TIME,
            TOTAL_MULTING_POT_EXP,
            GULID_GEM_SPEND,
            MONEY_TREE_GET_MONEY,
            ADVENTRUE_GET_MATERIAL,
            HERO_GET_FIFTEEN,
            SUMMOM_RANK_FOUR_TIME,
            THREE_RANK5_WITH_BATTLE,
            HAVE_HERO_MENBERS,
            RANGE_TIME,
            MONTH_VIP,
            HERO_COLLECT,
            HERO_LVUP,
            NUMERICAL_POINT,
            TRAIN_TIME,
            FB_FRIENDS,
            FB_INVITE,
            PVP_TIME,
            PVE_TIME,
            GUILD_MISSION_TIME,
            GUILD_JOIN_TIME,
            EQUIP_CHANGE_TIME,
            EQUIP_SMITH_TIME,
            EXPLODE_TIME,
            REBIRTH_TIME,
            BOSSFIGHT_TIME,
            POINT_COLLECTION_TIME,
            ALLPLWIN,
            ALLGDWIN,
            ALLTJWIN,
            ALLOTHERWIN,
            ALLMONWIN,
            IMMEDIATE_WIN,
            ALLREDWIN,
            ALLGREENWIN,
            ALLBLUEWIN,
            HITWALL_TIME,
            IMMEDIATE_TIME,
            DRAWBUFF_TIME,
            ITEM_MELT_TIME,
            ACTIVITY_TIME,
            CASINO_SIGN_TIME,
            CASINO_BET_TIME,
        }

        public const uint VIP_CHARGE_QUEST_START = 100021;
        public const uint VIP_CHARGE_QUEST_NUM = 5;
        public const uint VIP_CHARGE_TARGET = 1000;

        public const uint DAILY_AP_QUEST_START = 100001;
        public const uint DAILY_AP_QUEST_NUM = 10;

        public const uint DIARY_QUEST_START = 80001;

        public const uint ACTIVITY_QUEST_START = 80011;
        public const int ACTIVITY_QUEST_NUM = 4;

        public const int MAX_DIARY_RANDOM_QUEST = 5;
        public const int MAX_DIARY_RANDOM_ACTIVITY = 3;

        public const uint FB_INVITE_QUEST = 100050;
        public const uint FB_FRIENDS_QUEST = 100051;
        public const int MAX_FB_FRIENDS_QUEST = 5;

        public byte cOpen = GetByte("open");
        public byte cType = GetByte("type");
        public string pName = GetString("name");
        public string pComment = GetString("comment");
        public uint uEDTalk = GetUInt("edtalk");
        public int iFavorability = GetInt("favorability");
        public uint uPreQuest = GetUInt("prequest");
        public uint uPreMap = GetUInt("premap");
        public int iPreLevel = GetInt("prelevel");
        public uint uPreHero1 = GetUInt("prehero1");
        public uint uPreHero2 = GetUInt("prehero2");

        public byte cAllFin = GetByte("allfin");
        public byte cFinType1 = GetByte("fintype1");
        public uint uFinTar1 = GetUInt("fintar1");
        public uint uFinCnt1 = GetUInt("fincnt1");
        public byte cFinType2 = GetByte("fintype2");
        public uint uFinTar2 = GetUInt("fintar2");
        public uint uFinCnt2 = GetUInt("fincnt2");
        public byte cFinType3 = GetByte("fintype3");
        public uint uFinTar3 = GetUInt("fintar3");
        public uint uFinCnt3 = GetUInt("fincnt3");
        public uint uAchievement = GetUInt("achievement");

        public uint uExp = GetUInt("exp");
        public uint uAp = GetUInt("ap");
        public uint uPoint = GetUInt("point");
        public uint uMoney = GetUInt("money");

        public uint uLink = GetUInt("link");

        public uint[] uItems = GetUIntToArray("item", 3);
        public byte cCampaign = GetByte("campaign");

        /// <summary>
        /// A null list returns before the clear, so the previous index and rows are kept.
        /// </summary>
        public static void Load( List<Hashtable> Data_list )
        {
            if ( Data_list == null ) return;
            QuestTypeList.Clear();
            // The key delegate reads the id column with 0 as its second argument and returns false
            // when the key comes out as 0.
            Load( Data_list, delegate( out uint key ) {
                key = GetUInt( "id", 0 );
                if ( key == 0 ) return false;
                else return true;
            } );

            // Builds the type index from the loaded rows in the order GetDataList returns them.
            // For example, rows id 5 (type 1, open 1), id 6 (type 1, open 0) and id 7 (type 2,
            // open 3) give {1: [5], 2: [7]}.
            foreach ( _QUESTDATA_ sd in GetDataList() )
            {
                // cOpen is a byte, so this skips exactly the rows whose open value is 0.
                if ( sd.cOpen <= 0 )
                    continue;
                if ( QuestTypeList.ContainsKey( sd.cType ) )
                {
                    // Replaces a null list left under an existing key so that the Add below cannot
                    // fail.
                    if ( QuestTypeList[sd.cType] == null )
                        QuestTypeList[sd.cType] = new List<uint>();
                }
                else
                {
                    QuestTypeList.Add( sd.cType, new List<uint>() );
                }
                // The Contains check keeps each id once per type, even when GetDataList yields the
                // same quest twice.
                if ( !QuestTypeList[sd.cType].Contains( sd.id ) )
                    QuestTypeList[sd.cType].Add( sd.id );
            }
         }
    }
}
