/*
 * Keeps the logged-in player's client-side copy of server data and works out limits, costs and
 * badge hints from it. The server data covers items, heroes, shop records, maps, tech, quests,
 * friends, events and self data. Load* methods clear a collection and rebuild it from a server
 * array, mostly through the matching Update* upsert, and several then refresh CountObj badges.
 * Slot, cost and AP limits combine a region-dependent base, bonuses from
 * _WORKSHOPDATA_.GetTechBonus over the researched tech IDs, shop record counts and, in the VIP
 * regions, _EXPDATA_ values indexed by VIP level. Time checks use GetServerTimeTicks, which
 * extrapolates from the clock snapshot LoadSelfData stores, so LoadSelfData has to run before
 * adventures are loaded, parties are built or AP is computed; many methods read this state through
 * the global GData.PlayerParams rather than this.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/////////////////////////////////////////////////////////////////////////////////////
//遊戲內部資料結構
/////////////////////////////////////////////////////////////////////////////////////

namespace TELRELIN.Data
{
    public class PlayerParams
    {
        public bool bStageLoaded;
        public bool bTechLoaded;
        public DB_CHVIP_BOUNS_DATA m_CHVIPBounsData;
        public DB_SHOP_FLAG m_DBShopFlag;
        public long lLoginGiftFinishTime;
        public long lNextUpdateRandomFriendTime;

        /// <summary>
        /// Keyed by uShopID, so UpdateShop keeps at most one record per shop ID. The limit getters
        /// scan Values for shop IDs 201, 202, 211, 212 and 221 and scale by that record's nNum.
        /// </summary>
        public SortedList<uint, DB_SHOP_DATA> m_ShopDatas = new SortedList<uint, DB_SHOP_DATA>();//商店資料
        /// <summary>
        /// Keyed by lUniqID, one entry per stack; uXID is the item-table ID and several stacks may
        /// share it, which is why GetItemNum sums over all matches while FindItem returns only the
        /// first. UpdateItem stores only entries with lDeleteTime 0 and a non-zero uNum.
        /// </summary>
        public SortedList<long, DB_ITEM_DATA> m_ItemDatas = new SortedList<long, DB_ITEM_DATA>();//Item資料
        /// <summary>
        /// Keyed by lUniqID, while uXID indexes the hero table. Its Count is what GetHeroHoldOn
        /// compares against GetHeroLimit, and every hero mutator here calls CheckHeroFullTip
        /// afterwards.
        /// </summary>
        public SortedList<long, DB_HERO_DATA> m_HeroDatas = new SortedList<long, DB_HERO_DATA>();//Hero資料
        /// <summary>
        /// Keyed by uMapID; GetCostAp and GetMaxMainAreaRate take mapID / 100 as the area ID, so
        /// map 1203 belongs to area 12. UpdateMap skips ID 0.
        /// </summary>
        public SortedList<uint, DB_MAP_DATA> m_MapDatas = new SortedList<uint, DB_MAP_DATA>();//關卡資料
        /// <summary>
        /// Keys are tech IDs, which GetMaxLevelTechID reads as base * 100 + level, so research 12
        /// at level 3 is key 1203. Every tech bonus getter passes all of these keys to
        /// _WORKSHOPDATA_.GetTechBonus.
        /// </summary>
        public SortedList<uint, DB_TECH_DATA> m_TechDatas = new SortedList<uint, DB_TECH_DATA>();//私人研究資料
        public SortedList<uint, DB_TECH_GUILD_DATA> m_GTechDatas = new SortedList<uint, DB_TECH_GUILD_DATA>(); //工會研究資料
        /// <summary>
        /// Keyed by cAdvantureIndex. After UpdateAdvanture, lFinishTime holds an absolute server
        /// tick rather than the remaining time the server sent.
        /// </summary>
        public SortedList<byte, DB_ADVANTURE_DATA> m_AdvantureDatas = new SortedList<byte, DB_ADVANTURE_DATA>();//冒險資料
        public SortedList<uint, DB_QUEST_DATA> m_QuestData = new SortedList<uint, DB_QUEST_DATA>();//任務資料
        public SortedList<uint, DB_ACHIEVEMENT_DATA> m_AchievementData = new SortedList<uint, DB_ACHIEVEMENT_DATA>();//成就資料
        /// <summary>
        /// Keyed by SVR_DEFINE.LoginID2InviteID of the friend's lFAid; UpdaFriendData removes the
        /// same key from m_RandomFriendDatas when it stores a friend, so through that path one
        /// player is held in at most one of the two lists.
        /// </summary>
        public SortedList<long, CLIENT_FRIEND_DATA> m_FriendDatas = new SortedList<long, CLIENT_FRIEND_DATA>();//社群好友資料
        public SortedList<long, CLIENT_FRIEND_DATA> m_RandomFriendDatas = new SortedList<long, CLIENT_FRIEND_DATA>();//社群好友隨機資料
        public SortedList<uint, BKEventClient> m_BKEvents = new SortedList<uint, BKEventClient>();//BK以及Event的資料
        public SortedList<uint, DB_EVENTBOOK_DATA> m_EventBookDatas = new SortedList<uint, DB_EVENTBOOK_DATA>(); //任務情報檔資料
        public SortedList<uint, DB_LOG_HERO> m_LogHeros = new SortedList<uint, DB_LOG_HERO>();//英雄圖鑑
        public SortedList<uint, DB_LOG_EQUIP> m_LogEquips = new SortedList<uint, DB_LOG_EQUIP>();//道具圖鑑
        public SortedList<int, DB_ACC_CHARGE_DATA> m_AccChargeDatas = new SortedList<int, DB_ACC_CHARGE_DATA>();//U幣,一籃子資料
        public SortedList<int, DB_SHOPPING_CHARGE_DATA> m_ShoppingChargeDatas = new SortedList<int, DB_SHOPPING_CHARGE_DATA>();//U幣,shopping資料
        /// <summary>
        /// Keyed by the string pListNo; LoadSalePointData removes before adding, so a repeated
        /// pListNo keeps the last record.
        /// </summary>
        public SortedList<string, SALE_POINT_LIST> m_SalePointDatas = new SortedList<string, SALE_POINT_LIST>(); //sale point 改版道具資料 改為item表中的 program 
        public SortedList<long, int> m_IndexFriend = new SortedList<long, int>(); //社群好友介面索引
        
        /// <summary>
        /// Keyed by uPic_XID; UpdateHeroFeeling ignores records whose uPic_XID is 0, while
        /// LoadHeroFeeling keeps them.
        /// </summary>
        public Dictionary<uint, DB_HERO_FEELING> m_HeroFeelings = new Dictionary<uint, DB_HERO_FEELING>();//英雄感情值
        public Dictionary<uint, DB_ACTIVITY_DATA> m_MyActivityData = new Dictionary<uint, DB_ACTIVITY_DATA>();//我的活動內容
        /// <summary>
        /// Keyed by pToken and mirrored as a JSON array in PlayerPrefs under "UncashDatas" by
        /// UpdateUnCashData; LoadUnCashData rebuilds it from there.
        /// </summary>
        public Dictionary<string, BuyPointWnd.BuyPointData> m_UnCashData = new Dictionary<string, BuyPointWnd.BuyPointData>();//未兌現的點數

        public List<uint> m_LogHeroPicID = new List<uint>();//英雄圖鑑的英雄Pic ID，由DBLogHeros的英雄ID與英雄表比較得到
        public List<uint> m_LogOpenArea = new List<uint>();//開啟過的區域，檢查是否顯示新區域
        public List<uint> m_LogOpenMap = new List<uint>();//開啟過的地圖，檢查是否顯示新地圖
        /// <summary>
        /// After LoadParty it holds exactly three parties indexed by cNum; UpdateParty and
        /// GetPartyByNum ignore or return null for a number past the end instead of growing the
        /// list.
        /// </summary>
        public List<DB_PARTY> m_Party = new List<DB_PARTY>();//隊伍資料
        public List<DB_Announces_DATA> m_Announces = new List<DB_Announces_DATA>(); // 商店的告示版
        public List<DB_DRAWCARDTIMES_DATA> m_DrawCardGiftTimes = new List<DB_DRAWCARDTIMES_DATA>(); // 抽卡禮物次數未滿足門檻的道具
        /// <summary>
        /// Searched by GetSpecialProduct on uShopProductID. GetHeroPlusLimit and GetItemPlusLimit
        /// read uShopItemID from the product whose ID equals the shop ID and use it as a per-unit
        /// multiplier.
        /// </summary>
        public List<DB_SHOP_ITEM_DATA> m_MySpecialProductData = new List<DB_SHOP_ITEM_DATA>(); //道具法則的特價道具
        public List<DB_SPMAP_DATA> m_SpecialMapData = new List<DB_SPMAP_DATA>(); //如果server上的地圖資料有裝某張地圖的資料，此List有此地圖資料，此List用來檢查地圖自訂報酬的道具會不會客製化改變
        public List<DB_ACTIVITYSWITCH_DATA> m_ActivityDatas = new List<DB_ACTIVITYSWITCH_DATA>(); //活動開關

        public DB_FBShare_DATA[] m_FbshareData = new DB_FBShare_DATA[0]; //Fbshare data保存於手機
        public uint[] m_CheckedSpMap = new uint[0];//已通關特殊地圖保存於手機
        public GuildInfo m_GuildInfo = new GuildInfo(); //工會資料

        /// <summary>
        /// UpdateGuildMyInfo writes into this object field by field instead of replacing the
        /// reference.
        /// </summary>
        public MemberObj m_GuildMyInfo = MemberObj.Empty; //自己的工會資料

        public DB_ITEM_DATA[] FirstKillRewardItems = new DB_ITEM_DATA[0];

        public PVP_BATTLE_DATA[] m_PvPBattleDefenders = new PVP_BATTLE_DATA[0]; // 推薦對手資料
        public PVP_BATTLE_DATA m_MyPvPBattleData = new PVP_BATTLE_DATA(); // 我的PvP資料
        public PVE_DATA m_MyPvEBattleData = new PVE_DATA(); // 我的PvE資料

        /// <summary>
        /// LoadSelfData, SetPointsData, SetAccResData and UpdateDailyGift overwrite fields of this
        /// same object, so the reference is never swapped after construction.
        /// </summary>
        public M2C_SelfData m_SelfData = new M2C_SelfData(); // 玩家的資料

        /// <summary>
        /// Server clock snapshot in DateTime ticks (100 ns each), paired with
        /// m_fLastServerTimeUpdate, the Time.realtimeSinceStartup seconds at the moment of the
        /// snapshot. LoadSelfData sets both together and GetServerTimeTicks extrapolates from the
        /// pair.
        /// </summary>
        public long m_lServerTime = 0;
        public float m_fLastServerTimeUpdate = 0;

        /// <summary>
        /// Bit set tested by CheckSystemSwitchFlag. While it is 0 every switch reads as off, which
        /// also sends TW down the non-VIP branches of every region check.
        /// </summary>
        public long m_lSystemSwitch = 0; //系統開關(不包含商城)

        public PEACH_TREE_CLIENT_DATA m_PeachClientData = new PEACH_TREE_CLIENT_DATA();//發給的好友和桃子數
        
        //==BossData==//
        public DB_POINT_COLLECTION_DATA m_MyPointCollectionData = new DB_POINT_COLLECTION_DATA();//點數回收系統(舊bossfight)
        public PointCollectionSet m_PointCollectionSchedule = new PointCollectionSet();
        public DB_BOSSFIGHTSCHEDULE_DATA m_DBBossSchedule = new DB_BOSSFIGHTSCHEDULE_DATA();//召喚日程表
        public DB_BOSSFIGHT_DATA m_DBBossFightData = new DB_BOSSFIGHT_DATA();//傳送召喚獸的訊息 
        public DB_BOSSFIGHT_DATA[] m_BossGuildSupportData = new DB_BOSSFIGHT_DATA[0];//工會成員協助召喚獸的資料
        public DB_BOSSREPORT_DATA[] m_BossReportData = new DB_BOSSREPORT_DATA[0];//受到的召喚獸攻擊紀錄
        public DB_BOSSFIGHT_DATA[] m_BossFriendSupportData = new DB_BOSSFIGHT_DATA[0]; //好友支援的BOSS資料
        //========//

        //==HitWallData==//
        public DB_HITWALL_SCHEDULE m_HitWallSchedule = new DB_HITWALL_SCHEDULE();//打牆活動日程表
        public DB_HITWALL_DATA m_HitWallData = new DB_HITWALL_DATA();//打牆活動資料
        //===============//

        //==ImmediateData==//
        public DB_IMMEDIATE_SCHEDULE_DATA  m_ImmediateSchedule = new DB_IMMEDIATE_SCHEDULE_DATA ();//決戰活動日程表
        public DB_IMMEDIATE_FIGHT_DATA m_ImmediateData = new DB_IMMEDIATE_FIGHT_DATA();//決戰活動資料
        public long lImmediateKey=0; //決戰活動按鈕
        public uint m_CallBackActID=0; //臨時區域(S2活動)
        //================//

        //==ChallengeDungeon==//
        public Dictionary<uint, DB_CHALLENGE_DATA> m_ChallengeData = new Dictionary<uint,DB_CHALLENGE_DATA>(); //挑戰副本
        //====================//
        //==CasinoData==//
        public M2C_GetBetFighterData m_CasinoBackupData = new M2C_GetBetFighterData();//賭場備用隊伍
        public DB_CASINO_DATA m_ClickCasinoBackup = new DB_CASINO_DATA(); //賭場選定備用隊伍
        //==============//
        //==SpMap==//
        public uint m_LastChallengeMapID = 0;//上一次挑戰地圖的id
        public bool m_LastChallengeFirstWin = false;//上一次挑戰地圖的第一次通關隱藏報酬結果
        public bool m_LastChallengeWin = false;//上一次挑戰地圖的一般戰勝結果
        //=========//

        //強制判斷下一次打開背包要重讀Item
        public bool m_ReloadItem = false;
        //BetTheSeerJP
        public string m_SecretAccount = string.Empty;
        //百視達資料
        public string m_BSGameName;//遊戲名稱
        public string m_MerchantId;//合作商代碼
        public string m_AppId;//遊戲代碼
        public string m_ServerId;
        public string m_AppKey;//加解密用金鑰
        public string m_AccessToken;
        public string m_BSGameUserID;

        /// <summary>
        /// Has no initializer, so it starts at its first member, Rank; QuestType instead starts at
        /// All.
        /// </summary>
        public SequenceType Type;
        public QuestSequenceType QuestType = QuestSequenceType.All;

        /// <summary>
        /// Uses the cumulative nTotalPoints from m_SelfData, so the level tracks the last
        /// LoadSelfData or SetPointsData.
        /// </summary>
        public int GetVIPLevel()
        {
            return GetVIPLevel(m_SelfData.nTotalPoints);
        }

        public int GetVIPLevel(int nTotalPoint)
        {
            // VIP levels exist only in CH, TI, JP, and in TW when the PLATINUM_VIP_SYSTEM switch is on.
            // Everywhere else the level is always 0, so every VIP table lookup falls to its
            // level-0 value.
            if (GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP() || (GData.CheckCountry_TW() && CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PLATINUM_VIP_SYSTEM)))
            {
                return _EXPDATA_.g_VIPNeedPoint.FindLevel(nTotalPoint);
            }

            return 0;
        }

        /// <summary>
        /// Points still needed for the next VIP level. Outside the VIP regions it is 0, and at the
        /// table's maximum level it is 0 as well. Otherwise it is the next level's threshold minus
        /// nTotalPoints: at level 2, with a level-3 threshold of 500 and 320 points held, it
        /// returns 180.
        /// </summary>
        public int GetNeedNextVIPLevelPoint()
        {
            if (GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP() || (GData.CheckCountry_TW() && CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PLATINUM_VIP_SYSTEM)))
            {
                return GetVIPLevel() == _EXPDATA_.g_VIPNeedPoint.GetMaxLevel() ? 0 : (int)_EXPDATA_.g_VIPNeedPoint.GetExp(GetVIPLevel() + 1) - m_SelfData.nTotalPoints;
            }

            return 0;
        }


        /// <summary>
        /// 目前抽卡禮品達成不了的抽卡次數
        /// </summary>
        /// <param name="nDrawCardTimes"></param>
        /// <returns></returns>
        public int GetDrawCardNeedTimes(int nDrawCardTimes)
        {
            // Returns the next draw count that carries a gift: below 1 it is 1, from 1 to 3 it is
            // 4, and from 4 upward it is 0, meaning nothing is left to reach. These are the same
            // two counts that GetDrawCardRank maps to 140.
            if (nDrawCardTimes < 1)
            {
                return 1;
            }
            else if (nDrawCardTimes >= 1 && nDrawCardTimes < 4)
            {
                return 4;
            }

            return 0;
        }

        /// <summary>
        /// 回傳是來自哪一個抽卡禮品的道具
        /// </summary>
        /// <param name="nDrawGetTime"></param>
        /// <returns></returns>
        public int GetDrawCardRank(int nDrawGetTime)
        {
            // Only the counts 1 and 4 map to 140; every other count, including the 0 that
            // GetDrawCardNeedTimes returns past 4, maps to 0.
            switch (nDrawGetTime)
            {
                case 1:
                case 4:
                    return 140;
            }

            return 0;
        }

        /// <summary>
        /// Extrapolated server time: the last snapshot plus elapsed realtime seconds times
        /// 10,000,000 ticks per second. Two and a half seconds after LoadSelfData stored T it
        /// returns T + 25,000,000. Before any snapshot both fields are 0, so the result is only the
        /// app's running time in ticks. Reads the global GData.PlayerParams, not this instance.
        /// </summary>
        public long GetServerTimeTicks()
        {
            return GData.PlayerParams.m_lServerTime + (long)((Time.realtimeSinceStartup - GData.PlayerParams.m_fLastServerTimeUpdate) * 10000000.0f);
        }
 
        /// <summary>
        /// Earliest DateTime.Now tick at which CanClickBtn accepts the next click; it uses the
        /// device clock, not server time.
        /// </summary>
        private long m_ClickBtnTick = 0;
        /// <summary>
        /// 可以按下戰鬥資訊？
        /// </summary>
        /// <param name="sec"></param>
        /// <returns></returns>
        public bool CanClickBtn(int sec = 1)
        {
            // Throttle: while the stored tick has not yet passed it returns false without touching
            // the tick, so a refused click does not extend the wait. Otherwise it pushes the tick
            // sec seconds ahead and returns true. With the default sec = 1, a second call within
            // 10,000,000 ticks (one second) is refused.
            if (m_ClickBtnTick >= DateTime.Now.Ticks)
            {
                return false;
            }

            m_ClickBtnTick = DateTime.Now.Ticks + sec * (long)10000000;

            return true;
        }

        /// <summary>
        /// True when any bit of Flag is set in m_SelfData.lFlag; for a flag value spanning several
        /// bits, one set bit is enough.
        /// </summary>
        public bool CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG Flag)
        {
            return (m_SelfData.lFlag & (long)Flag) != 0;
        }

        /// <summary>
        /// The same any-bit test against m_lSystemSwitch.
        /// </summary>
        public bool CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG Flag)
        {
            return (m_lSystemSwitch & (long)Flag) != 0;
        }

        /// <summary>
        /// 取得英雄擴充欄位上限
        /// </summary>
        /// <returns></returns>
        public int GetHeroPlusLimit()
        {
            // For shop IDs 201 and 202, adds the record's nNum times the uShopItemID of the
            // special product with the same ID; a shop record that is absent adds 0. Whenever the
            // shop record exists, m_MySpecialProductData must hold a matching product, because the
            // lookup result is dereferenced directly. With nNum 2 and uShopItemID 5 on shop 201
            // and no 202 record, it returns 10.
            int Num1 = 0, Num2 = 0;
            var data = m_ShopDatas.Values.ToList().Find(x => x.uShopID == 201);

            Num1 = (data == null) ? 0 : data.nNum * (int)GetSpecialProduct(201).uShopItemID;

            data = m_ShopDatas.Values.ToList().Find(x => x.uShopID == 202);

            Num2 = (data == null) ? 0 : data.nNum * (int)GetSpecialProduct(202).uShopItemID;

            return Num1 + Num2;
        }
        /// <summary>
        /// 取得道具擴充欄位上限
        /// </summary>
        /// <returns></returns>
        public int GetItemPlusLimit()
        {
            // Same calculation as GetHeroPlusLimit, for shop IDs 211 and 212.
            int Num1 = 0, Num2 = 0;
            var data = m_ShopDatas.Values.ToList().Find(x => x.uShopID == 211);

            Num1 = (data == null) ? 0 : data.nNum * (int)GetSpecialProduct(211).uShopItemID;

            data = m_ShopDatas.Values.ToList().Find(x => x.uShopID == 212);

            Num2 = (data == null) ? 0 : data.nNum * (int)GetSpecialProduct(212).uShopItemID;

            return Num1 + Num2;
        }

        /// <summary>
        /// 道具欄位上限
        /// </summary>
        /// <returns></returns>
        public int GetItemLimit()
        {
            // Sums four terms: a base of 50 in JP or 30 elsewhere, the ITEM_SLOT_UP tech bonus
            // truncated to int, 5 per nNum on shop records 211 and 212, and, in the VIP regions,
            // the g_VIPItemSoltPlus value for the current VIP level. In TW without
            // PLATINUM_VIP_SYSTEM, a tech bonus of 10 and a 211 record with nNum 2 give 30 + 10 +
            // 10 = 50.
            int DefaultItemLimit = GData.CheckCountry_JP() ? 50 : 30;

            int ItemLimit = DefaultItemLimit + (int)GetTechAdd((byte)_WORKSHOPDATA_.Type.ITEM_SLOT_UP);

            foreach (var shop in m_ShopDatas.Values)
            {
                if (shop.uShopID == 211 || shop.uShopID == 212)
                {
                    ItemLimit += 5 * shop.nNum;
                }
            }
            //VIP等級開
            if (GData.CheckCountry_CH() || GData.CheckCountry_JP() || GData.CheckCountry_TI() || (GData.CheckCountry_TW() && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PLATINUM_VIP_SYSTEM)))
            {
                return ItemLimit + (int)_EXPDATA_.g_VIPItemSoltPlus.GetExp(GetVIPLevel());
            }

            return ItemLimit;
        }

        /// <summary>
        /// 回收什金幣上限
        /// </summary>
        /// <returns></returns>
        public int GetRecyclingPointLimit()
        {
            // 100,000 plus 50,000 per nNum on shop record 221, so nNum 3 gives 250,000. No region,
            // tech or VIP term applies.
            int RecyclingPointLimit = 100000;

            int MaxRecyclingPointLimit = RecyclingPointLimit;

            foreach (var shop in m_ShopDatas.Values)
            {
                if (shop.uShopID == 221)
                {
                    MaxRecyclingPointLimit += 50000 * shop.nNum;
                }
            }

            return MaxRecyclingPointLimit;
        }


        /// <summary>
        /// 技術點數
        /// </summary>
        /// <returns></returns>
        public uint GetTechPoint()
        {
            // Total tech points for the player's level, read from _EXPDATA_.g_TechPoint.
            // GetUsedTechPoint gives the spent part, and ShowHintForMenuInfoBtn compares the two.
            return (uint)_EXPDATA_.g_TechPoint.GetExp(m_SelfData.nLevel);
        }

        /// <summary>
        /// 已使用技術點數
        /// </summary>
        /// <returns></returns>
        public uint GetUsedTechPoint()
        {
            // Sums uNeedTechPoint over the researched tech IDs whose workshop entry is PERSONAL.
            // The keys are first copied to an array.
            uint usedTechPoint = 0;

            uint[] techids = m_TechDatas.Keys.ToArray();

            for (int i = 0; i < techids.Length; i++)
            {
                _WORKSHOPDATA_ workData = _GAMEDATA_<uint, _WORKSHOPDATA_>.GetData(techids[i]);

                if (workData == null) continue;

                // Only personal research consumes tech points; IDs missing from
                // game data are skipped.
                if (workData.ShopType == _WORKSHOPDATA_.SHOP_TYPE.PERSONAL)
                {
                    usedTechPoint += workData.uNeedTechPoint;
                }
            }

            return usedTechPoint;
        }

        /// <summary>
        /// 回傳該研究投資道具數量
        /// </summary>
        /// <param name="uTechID"></param>
        /// <returns></returns>
        public int GetInvestedTechItem(uint uTechID)
        {
            // Returns the nInvestItemCount of the guild tech record, or 0 when the ID is not in
            // m_GTechDatas.
            int Count = 0;

            if (m_GTechDatas.ContainsKey(uTechID))
            {
                Count = m_GTechDatas[uTechID].nInvestItemCount;
            }

            return Count;
        }

        /// <summary>
        /// Total quantity of one item-table ID, summing uNum over every stack with that uXID; 0
        /// when none is held. Scans a copied list of the global GData.PlayerParams items.
        /// </summary>
        public uint GetItemNum(uint ItemID)
        {
            DB_ITEM_DATA[] ItemDatas = GData.PlayerParams.m_ItemDatas.Values.ToList().FindAll(r => r.uXID == ItemID).ToArray();

            uint ItemNum = 0;
            foreach (DB_ITEM_DATA ItemData in ItemDatas)
            {
                if (ItemData != null)
                {
                    ItemNum += ItemData.uNum;
                }
            }

            return ItemNum;
        }

        /// <summary>
        /// Linear search returning the first stack with this uXID in ascending lUniqID order, or
        /// null. Other stacks of the same item are not reported.
        /// </summary>
        public DB_ITEM_DATA FindItem(uint uItemID)
        {
            return m_ItemDatas.Values.ToList().Find(r => r.uXID == uItemID);
        }

        public DB_HERO_DATA FindHero(uint uHeroID)
        {
            return m_HeroDatas.Values.ToList().Find(r => r.uXID == uHeroID);
        }

        /// <summary>
        /// Picks the first hero, by lUniqID, whose hero-table uCost is 0. The table lookup is
        /// dereferenced directly, so every held hero's uXID must exist in _HERODATA_. GetMainHero
        /// uses DB_HERO_DATA.IsMainHero instead.
        /// </summary>
        public DB_HERO_DATA FindMainHero()
        {
            return m_HeroDatas.Values.ToList().Find(r => _GAMEDATA_<uint, _HERODATA_>.GetData(r.uXID).uCost == 0);
        }

        /// <summary>
        /// Built like GetItemLimit. The base is 48 in CH and TI, 68 in JP and 30 elsewhere, plus
        /// the HERO_SLOT_UP tech bonus, 5 per nNum on shop records 201 and 202, and the VIP
        /// hero-slot bonus in the VIP regions. In JP, with no tech and a 201 record of nNum 1, that
        /// is 73 before the VIP value.
        /// </summary>
        public int GetHeroLimit()
        {
            int DefaultHeroLimit = 0;

            if (GData.CheckCountry_CH() || GData.CheckCountry_TI())
            {
                DefaultHeroLimit = 48;//中國會有個默認空位給章節結束後的結婚人
            }
            else if (GData.CheckCountry_JP())
            {
                DefaultHeroLimit = 68;
            }
            else
            {
                DefaultHeroLimit = 30;
            }

            int HeroLimit = DefaultHeroLimit + (int)GetTechAdd((byte)_WORKSHOPDATA_.Type.HERO_SLOT_UP);

            foreach (var Shop in m_ShopDatas.Values)
            {
                if (Shop.uShopID == 201 || Shop.uShopID == 202)
                {
                    HeroLimit += 5 * Shop.nNum;
                }
            }

            //VIP等級開
            if (GData.CheckCountry_JP() || GData.CheckCountry_CH() || GData.CheckCountry_TI() || (GData.CheckCountry_TW() && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PLATINUM_VIP_SYSTEM)))
            {
                return HeroLimit + (int)_EXPDATA_.g_VIPHeroSoltPlus.GetExp(GetVIPLevel());
            }

            return HeroLimit;
        }

        /// <summary>
        /// Returns the nNum of the record with this shop ID, or 0 when absent; the four getters
        /// below do the same for the fixed IDs 201, 202, 211 and 212.
        /// </summary>
        public int GetShopItemNum(uint uShopID)
        {
            DB_SHOP_DATA ShopData = m_ShopDatas.Values.ToList().Find(x => x.uShopID == uShopID);
          
            return (ShopData == null) ? 0 : ShopData.nNum;
        }

        public int GetShopItemAddHeroLimit()
        {
            DB_SHOP_DATA ShopData = null;

            foreach (var r in m_ShopDatas.Values)
            {
                if (r.uShopID == 201)
                {
                    ShopData = r;
                    break;
                }
            }

            return (ShopData == null) ? 0 : ShopData.nNum;
        }

        public int GetItemAddHeroLimit()
        {
            DB_SHOP_DATA ShopData = null;

            foreach (var r in m_ShopDatas.Values)
            {
                if (r.uShopID == 202)
                {
                    ShopData = r;
                    break;
                }
            }

            return (ShopData == null) ? 0 : ShopData.nNum;
        }

        public int GetShopItemAddItemLimit()
        {
            DB_SHOP_DATA ShopData = null;

            foreach (var r in m_ShopDatas.Values)
            {
                if (r.uShopID == 211)
                {
                    ShopData = r;
                    break;
                }
            }
            return (ShopData == null) ? 0 : ShopData.nNum;
        }

        public int GetItemAddItemLimit()
        {
            DB_SHOP_DATA ShopData = null;

            foreach (var r in m_ShopDatas.Values)
            {
                if (r.uShopID == 212)
                {
                    ShopData = r;
                    break;
                }
            }
            return (ShopData == null) ? 0 : ShopData.nNum;
        }

        /// <summary>
        /// Party cost cap: the g_PartyCostPoint value for the player's level plus the tech bonus
        /// from GetTechCostMaxAdd, and g_VIPCostPlus at the current VIP level in the VIP regions.
        /// CalcPartyCost gives the matching sum for one party.
        /// </summary>
        public int GetCostLimit()
        {
            int Limit = 0;

            Limit = (int)_EXPDATA_.g_PartyCostPoint.GetExp(GData.PlayerParams.m_SelfData.nLevel) + GetTechCostMaxAdd();

            if (GData.CheckCountry_JP() || GData.CheckCountry_CH() || GData.CheckCountry_TI() || (GData.CheckCountry_TW() && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PLATINUM_VIP_SYSTEM)))
            {
                return Limit + (int)_EXPDATA_.g_VIPCostPlus.GetExp(GetVIPLevel());
            }

            return Limit;
        }
        /// <summary>
        /// 取得AP上限增加數
        /// </summary>
        /// <returns></returns>
        public int GetTechAPMaxAdd()
        {
            // Each tech getter rebuilds TechBonus from every researched tech ID on every call; the
            // float field is truncated by the cast, so 2.9 gives 2.
            TechBonus bonus = _WORKSHOPDATA_.GetTechBonus(m_TechDatas.Keys.ToArray());
            return (int)bonus.fApMaxAdd;
        }
        /// <summary>
        /// Base melting-pot cap is 100,000 in CH, TI and JP and 20,000 elsewhere, plus the tech
        /// bonus; no VIP term applies.
        /// </summary>
        public uint GetMaxMelitingPotExp()
        {
            if ((GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP()))
            {
                return 100000 + GData.PlayerParams.GetTechMeltingPotMaxAdd();
            }
            return 20000 + GData.PlayerParams.GetTechMeltingPotMaxAdd();
        }

        public uint GetTechMeltingPotMaxAdd()
        {
            TechBonus bonus = _WORKSHOPDATA_.GetTechBonus(m_TechDatas.Keys.ToArray());

            return (uint)bonus.fMeltingPotMaxAdd;
        }

        public uint GetTechFriendLimitAdd()
        {
            TechBonus bonus = _WORKSHOPDATA_.GetTechBonus(m_TechDatas.Keys.ToArray());

            return (uint)bonus.fFriendLimitAdd;
        }

        /// <summary>
        /// Converts through Utility.ToInt rather than a plain cast like the neighbouring getters.
        /// </summary>
        public int GetTechCostMaxAdd()
        {
            TechBonus bonus = _WORKSHOPDATA_.GetTechBonus(m_TechDatas.Keys.ToArray());

            return Utility.ToInt(bonus.fCostLimitAdd);
        }

        /// <summary>
        /// Bonus of one workshop type over all researched tech; GetItemLimit, GetHeroLimit and
        /// GetAdvantureLimit call it with their slot types.
        /// </summary>
        public float GetTechAdd(byte cType)
        {
            return GetTechAdd(cType, m_TechDatas.Keys.ToArray());
        }

        /// <summary>
        /// Maps a workshop type to the matching TechBonus field computed from the given IDs, so a
        /// caller can evaluate a set of tech IDs other than the researched one. Scale fields and
        /// additive fields are returned alike, so the caller has to know which kind it asked for;
        /// types without a case return 0.
        /// </summary>
        public float GetTechAdd(byte cType, uint[] uTechIDs)
        {
            TechBonus bonus = _WORKSHOPDATA_.GetTechBonus(uTechIDs);

            switch ((_WORKSHOPDATA_.Type)cType)
            {
                case _WORKSHOPDATA_.Type.HERO_HP_UP:
                    return bonus.fHeroHpScale;
                case _WORKSHOPDATA_.Type.HERO_ATK_UP:
                    return bonus.fHeroAtkScale;
                case _WORKSHOPDATA_.Type.HERO_DEF_UP:
                    return bonus.fHeroDefScale;
                case _WORKSHOPDATA_.Type.AP_MAX_UP:
                    return bonus.fApMaxAdd;
                case _WORKSHOPDATA_.Type.XP_REWARD_UP:
                    return bonus.fXPRewardScale;
                case _WORKSHOPDATA_.Type.MELTING_POT_MAX_UP:
                    return bonus.fMeltingPotMaxAdd;
                case _WORKSHOPDATA_.Type.ADVENTURE_SLOT_UP:
                    return bonus.fAdventureSlotAdd;
                case _WORKSHOPDATA_.Type.FRIEND_LIMIT_UP:
                    return bonus.fFriendLimitAdd;
                case _WORKSHOPDATA_.Type.MELTING_POT_CHANGE_EXP_UP:
                    return bonus.fMeltingPotChangeExpAdd;
                case _WORKSHOPDATA_.Type.MAIN_STORY_BATTLE_DROP_ITEM_PROB_UP:
                    return bonus.fMainStoryBattleDropItemProbAdd;
                case _WORKSHOPDATA_.Type.HERO_SLOT_UP:
                    return bonus.fHeroSlotAdd;
                case _WORKSHOPDATA_.Type.ITEM_SLOT_UP:
                    return bonus.fPackSlotAdd;
                case _WORKSHOPDATA_.Type.COST_LIMIT_UP:
                    return bonus.fCostLimitAdd;
            }

            return 0;
        }

        /// <summary>
        /// Copies the server's self data into the existing m_SelfData field by field, then
        /// re-anchors the clock: m_lServerTime takes the sent tick and m_fLastServerTimeUpdate the
        /// current realtime, so GetServerTimeTicks counts from this call. SendAPFullNotify runs
        /// last because it needs the level, VIP points, lLastAPTime and the new clock together.
        /// </summary>
        public void LoadSelfData(M2C_SelfData data)
        {
            m_SelfData.login_id = data.login_id;
            m_SelfData.nPoints = data.nPoints;
            m_SelfData.nFreePoints = data.nFreePoints;
            m_SelfData.nPointsSpend = data.nPointsSpend;
            m_SelfData.nFreePointsSpend = data.nFreePointsSpend;
            m_SelfData.nTotalPoints = data.nTotalPoints;
            m_SelfData.nTotalFreePoints = data.nTotalFreePoints;
            m_SelfData.nMoney = data.nMoney;
            m_SelfData.nLink = data.nLink;
            m_SelfData.nAchievement = data.nAchievement;
            m_SelfData.nLevel = data.nLevel;
            m_SelfData.nLevel = data.nLevel;
            m_SelfData.lExp = data.lExp;
            m_SelfData.pName = data.pName;
            m_SelfData.cSex = data.cSex;
            m_SelfData.lFlag = data.lFlag;
            m_SelfData.pMessage = data.pMessage;
            m_SelfData.nMeltingPotExp = data.nMeltingPotExp;
            m_SelfData.cDailyGiftCount = data.cDailyGiftCount;
            m_SelfData.lDailyGiftTime = data.lDailyGiftTime;
            m_SelfData.lLastAPTime = data.lLastAPTime;
            m_SelfData.lBirthdayTicks = data.lBirthdayTicks;
            m_SelfData.nLinkBox = data.nLinkBox;
            m_lServerTime = data.lServerTimeTicks;
            m_fLastServerTimeUpdate = Time.realtimeSinceStartup;
            m_SelfData.pAccount = data.pAccount;
            m_SelfData.cWeeklyGiftCount = data.cWeeklyGiftCount;
            m_SelfData.nAccPoints = data.nAccPoints;
            m_SelfData.nShoppingPoints = data.nShoppingPoints;
            m_SelfData.nLastVIPPoints = data.nLastVIPPoints;
            m_SelfData.nCurrentVIPPoints = data.nCurrentVIPPoints;
            m_SelfData.nCharms = data.nCharms;
            m_SelfData.nReviewTimes = data.nReviewTimes;
            m_SelfData.iInteractive = data.iInteractive;
            m_SelfData.nRecyclingPoint = data.nRecyclingPoint;
            m_SelfData.nCasinoCoin = data.nCasinoCoin;

            SendAPFullNotify();
        }

        /// <summary>
        /// Updates only the six point counters. The VIP level follows nTotalPoints from here on,
        /// but the AP-full notification is not rescheduled.
        /// </summary>
        public void SetPointsData(M2C_PointsData aPointsData)
        {
            m_SelfData.nPoints = aPointsData.nPoints;
            m_SelfData.nFreePoints = aPointsData.nFreePoints;
            m_SelfData.nPointsSpend = aPointsData.nPointsSpend;
            m_SelfData.nFreePointsSpend = aPointsData.nFreePointsSpend;
            m_SelfData.nTotalPoints = aPointsData.nTotalPoints;
            m_SelfData.nTotalFreePoints = aPointsData.nTotalFreePoints;
        }

        /// <summary>
        /// Overwrites level, currencies, experience and lLastAPTime, then reschedules the AP-full
        /// notification, since both the AP cap and AP regeneration read these. The sender's
        /// nShoppingPoint and nCharm land in nShoppingPoints and nCharms.
        /// </summary>
        public void SetAccResData(M2C_AccResData aAccResData)
        {
            m_SelfData.nLevel = aAccResData.nLevel;
            m_SelfData.nMoney = aAccResData.nMoney;
            m_SelfData.nAchievement = aAccResData.nAchievement;
            m_SelfData.nLink = aAccResData.nLink;
            m_SelfData.nLinkBox = aAccResData.nLinkBox;
            m_SelfData.nMeltingPotExp = aAccResData.nMeltingPotExp;
            m_SelfData.lLastAPTime = aAccResData.lLastAPTime;
            m_SelfData.nShoppingPoints = aAccResData.nShoppingPoint;
            m_SelfData.lExp = aAccResData.lExp;
            m_SelfData.nCharms = aAccResData.nCharm;
            m_SelfData.nRecyclingPoint = aAccResData.nRecyclingPoint;
            m_SelfData.nCasinoCoin = aAccResData.nCasinoCoin;

            SendAPFullNotify();
        }

        /// <summary>
        /// Captures the level before SetAccResData and reports true only for a rise: going from 9
        /// to 11 is true, while an equal or lower level is false.
        /// </summary>
        public bool SetAccResDataAndReturnIsLvUp(M2C_AccResData aAccResData)
        {
            int nPreLv = m_SelfData.nLevel;

            SetAccResData(aAccResData);

            return m_SelfData.nLevel - nPreLv > 0;
        }

        /// <summary>
        /// How many units the balance covers, by integer division: 1,050 money at price 100 gives
        /// 10. POINTS and BLESSINGPOINT both use paid plus free points. Unlisted currencies return
        /// 99 without checking any balance, and a BuyPrice of 0 throws DivideByZeroException.
        /// </summary>
        public int GetBuyMax(byte CurrencyType, int BuyPrice)
        {
            switch ((DB_SHOP_ITEM_DATA.Currency)CurrencyType)
            {
                case DB_SHOP_ITEM_DATA.Currency.POINTS:
                case DB_SHOP_ITEM_DATA.Currency.BLESSINGPOINT:
                    return GetPoints() / BuyPrice;
                case DB_SHOP_ITEM_DATA.Currency.MONEYS:
                    return m_SelfData.nMoney / BuyPrice;
                case DB_SHOP_ITEM_DATA.Currency.CHARMS:
                    return m_SelfData.nCharms / BuyPrice;
                case DB_SHOP_ITEM_DATA.Currency.PVPPOINTS:
                    return m_MyPvPBattleData.iPvPPoint / BuyPrice;
                case DB_SHOP_ITEM_DATA.Currency.PVEPOINTS:
                    return m_MyPvEBattleData.iPvEPoint / BuyPrice;
                case DB_SHOP_ITEM_DATA.Currency.CASINOCOINS:
                    return m_SelfData.nCasinoCoin / BuyPrice;
                default:
                    return 99;
            }
        }

        /// <summary>
        /// Paid plus free points; the spend counters are not subtracted here.
        /// </summary>
        public int GetPoints()
        {
            return m_SelfData.nPoints + m_SelfData.nFreePoints;
        }
        public int GetVIPPonint()
        {
            return m_SelfData.nCurrentVIPPoints;
        }
        /// <summary>
        /// Keyed lookup by lUniqID, returning null when absent.
        /// </summary>
        public DB_HERO_DATA GetHeroDataBylUniqID(long lUniqID)
        {
            if (m_HeroDatas.ContainsKey(lUniqID))
            {
                return m_HeroDatas[lUniqID];
            }

            return null;
        }

        public DB_ITEM_DATA GetItemDataBylUniqID(long lUniqID)
        {
            if (m_ItemDatas.ContainsKey(lUniqID))
            {
                return m_ItemDatas[lUniqID];
            }

            return null;
        }

        /// <summary>
        /// Server 端加到第一格第二格了要下加到第0格第一格
        /// </summary>
        /// <param name="allHeroDBData"></param>
        public void LoadHeroData(DB_HERO_DATA[] allHeroDBData)
        {
            // A null array keeps the current heroes. Otherwise the collection is rebuilt with null
            // entries skipped, and a repeated lUniqID makes SortedList.Add throw
            // ArgumentException. The hero badge is refreshed at the end.
            if (allHeroDBData == null)
            {
                return;
            }

            m_HeroDatas.Clear();

            foreach (var heroData in allHeroDBData)
            {
                if (heroData == null) continue;

                m_HeroDatas.Add(heroData.lUniqID, heroData);
            }

            CheckHeroFullTip();
        }

        /// <summary>
        /// One slot plus the ADVENTURE_SLOT_UP bonus rounded by Convert.ToInt32, which rounds
        /// halves to even: a bonus of 1.5 gives 3 slots, and so does 2.5.
        /// </summary>
        public byte GetAdvantureLimit()
        {
            return (byte)(1 + Convert.ToInt32(GetTechAdd((byte)_WORKSHOPDATA_.Type.ADVENTURE_SLOT_UP)));
        }

        /// <summary>
        /// Counts adventures whose absolute lFinishTime, as converted by UpdateAdvanture, is at or
        /// before the current server tick.
        /// </summary>
        public int GetAdvantureFinishCount()
        {
            int iFinishCount = 0;

            foreach (var data in m_AdvantureDatas.Values)
            {
                long lTimeRemaining = data.lFinishTime - GData.PlayerParams.GetServerTimeTicks();
                if (lTimeRemaining <= 0)
                {
                    iFinishCount = iFinishCount + 1;
                }
            }

            return iFinishCount;
        }

        /// <summary>
        /// First hero by lUniqID for which IsMainHero is true, or null.
        /// </summary>
        public DB_HERO_DATA GetMainHero()
        {
            foreach (var hero in m_HeroDatas.Values)
            {
                if (hero.IsMainHero())
                {
                    return hero;
                }

            }
            return null;
        }

        /// <summary>
        /// Partial sync: a hero with lDeleteTime 0 is inserted or replaced, and any other value
        /// removes it when present. Null entries are skipped, but the array itself must not be
        /// null.
        /// </summary>
        public void UpdateHeroData(DB_HERO_DATA[] HeroData)
        {
            foreach (var hero in HeroData)
            {
                if (hero == null) continue;

                if (hero.lDeleteTime == 0)
                {
                    if (m_HeroDatas.ContainsKey(hero.lUniqID))
                    {
                        m_HeroDatas[hero.lUniqID] = hero;
                    }
                    else
                    {
                        m_HeroDatas.Add(hero.lUniqID, hero);
                    }
                }
                else
                {
                    if (m_HeroDatas.ContainsKey(hero.lUniqID))
                    {
                        m_HeroDatas.Remove(hero.lUniqID);
                    }
                }
            }

            CheckHeroFullTip();
        }

        /// <summary>
        /// Unknown IDs are ignored, and the badge refresh runs even when nothing was removed.
        /// </summary>
        public void DeleteHeroData(long[] HerolUniqIDs)
        {
            foreach (var HerolUniqID in HerolUniqIDs)
            {
                if (m_HeroDatas.ContainsKey(HerolUniqID))
                {
                    m_HeroDatas.Remove(HerolUniqID);
                }
            }

            CheckHeroFullTip();
        }

        /// <summary>
        /// A null array leaves the board unchanged; otherwise it is replaced in the sent order,
        /// null entries included.
        /// </summary>
        public void LoadAnnounce(DB_Announces_DATA[] announces)
        {
            if (announces == null)
            {
                return;
            }

            m_Announces.Clear();
            foreach (var announce in announces)
            {
                m_Announces.Add(announce);
            }
        }

        /// <summary>
        /// Same replacement rule as LoadAnnounce.
        /// </summary>
        public void LoadDrawCardGiftTimes(DB_DRAWCARDTIMES_DATA[] drawcardgifttimes)
        {
            if (drawcardgifttimes == null)
            {
                return;
            }

            m_DrawCardGiftTimes.Clear();
            foreach (var gifttimes in drawcardgifttimes)
            {
                m_DrawCardGiftTimes.Add(gifttimes);
            }
        }

        /// <summary>
        /// Clears and refills through UpdateShop, so every record triggers its own
        /// CheckHeroFullTip; the array must not be null.
        /// </summary>
        public void LoadShopData(DB_SHOP_DATA[] ShopDatas)
        {
            m_ShopDatas.Clear();

            foreach (var shopdata in ShopDatas)
            {
                UpdateShop(shopdata);
            }
        }

        /// <summary>
        /// Upsert by uShopID, so a later record for the same shop replaces the earlier one. The
        /// hero badge is refreshed because records 201 and 202 raise GetHeroLimit.
        /// </summary>
        public void UpdateShop(DB_SHOP_DATA aDBShop)
        {
            if (aDBShop == null)
            {
                return;
            }

            if (m_ShopDatas.ContainsKey(aDBShop.uShopID))
            {
                m_ShopDatas[aDBShop.uShopID] = aDBShop;
            }
            else
            {
                m_ShopDatas.Add(aDBShop.uShopID, aDBShop);
            }

            CheckHeroFullTip();
        }

        /// <summary>
        /// Rebuild keyed by XID through UpdateAchievement, which skips nulls and lets the last
        /// duplicate win.
        /// </summary>
        public void LoadAchievementData(DB_ACHIEVEMENT_DATA[] AchievementDatas)
        {
            m_AchievementData.Clear();

            foreach (var achievementdata in AchievementDatas)
            {
                UpdateAchievement(achievementdata);
            }
        }

        public void UpdateAchievement(DB_ACHIEVEMENT_DATA aDBAchievement)
        {
            if (aDBAchievement == null)
            {
                return;
            }

            if (m_AchievementData.ContainsKey(aDBAchievement.XID))
            {
                m_AchievementData[aDBAchievement.XID] = aDBAchievement;
            }
            else
            {
                m_AchievementData.Add(aDBAchievement.XID, aDBAchievement);
            }
        }

        /// <summary>
        /// Rebuilds through UpdateAdvanture, so every lFinishTime becomes absolute and the
        /// adventure badge is refreshed once per entry.
        /// </summary>
        public void LoadAdvantureData(DB_ADVANTURE_DATA[] AdvantureDatas)
        {
            m_AdvantureDatas.Clear();

            foreach (var advantuedata in AdvantureDatas)
            {
                UpdateAdvanture(advantuedata);
            }
        }

        /// <summary>
        /// The server sends lFinishTime as remaining ticks, and adding the current server tick
        /// makes it absolute: one hour (36,000,000,000 ticks) at time T becomes T + 36,000,000,000.
        /// The passed object is changed in place, so passing the same object twice adds the offset
        /// twice. The clock from LoadSelfData must already be set.
        /// </summary>
        public void UpdateAdvanture(DB_ADVANTURE_DATA aDBAdvanture)
        {
            if (aDBAdvanture == null)
            {
                return;
            }

            aDBAdvanture.lFinishTime += GData.PlayerParams.GetServerTimeTicks();

            if (m_AdvantureDatas.ContainsKey(aDBAdvanture.cAdvantureIndex))
            {
                m_AdvantureDatas[aDBAdvanture.cAdvantureIndex] = aDBAdvanture;
            }
            else
            {
                m_AdvantureDatas.Add(aDBAdvanture.cAdvantureIndex, aDBAdvanture);
            }

            CountObj.ShowCountObj(CountObj.CountType.MAINWND_ADVENTURE, GData.PlayerParams.GetAdvantureFinishCount());
        }

        /// <summary>
        /// Creates three empty parties with cNum 0, 1 and 2, owned by the current login_id, then
        /// overlays the server's parties. A party the server omits therefore stays as an empty slot
        /// instead of being absent. m_SelfData.login_id must be loaded first, and a null array
        /// keeps the old parties.
        /// </summary>
        public void LoadParty(DB_PARTY[] DBPartys)
        {
            if (DBPartys == null)
            {
                return;
            }

            m_Party.Clear();

            for (int i = 0; i < 3; ++i)//初始化隊伍個數
            {
                DB_PARTY logParty = new DB_PARTY();
                logParty.lAID = m_SelfData.login_id;
                logParty.cNum = (byte)i;
                m_Party.Add(logParty);
            }

            for (int i = 0; i < DBPartys.Length; i++)
            {
                UpdateParty(DBPartys[i]);
            }
        }

        /// <summary>
        /// Replaces the slot named by cNum. A cNum past the end of the list is ignored, which
        /// covers every call made before LoadParty has created the slots.
        /// </summary>
        public void UpdateParty(DB_PARTY aDBParty)
        {
            if (aDBParty == null)
            {
                return;
            }

            if (aDBParty.cNum >= m_Party.Count)
            {
                return;
            }

            m_Party[aDBParty.cNum] = aDBParty;
        }

        /// <summary>
        /// Replaces the reference; null is ignored, so m_GuildInfo never becomes null through this
        /// path.
        /// </summary>
        public void UpdateGuildInfo(GuildInfo aGuildInfo)
        {
            if (aGuildInfo == null)
            {
                return;
            }

            m_GuildInfo = aGuildInfo;
        }

        /// <summary>
        /// Copies nine fields into m_GuildMyInfo; a null argument changes nothing.
        /// </summary>
        public void UpdateGuildMyInfo(MemberObj aMemberObj)
        {
            if (aMemberObj == null)
            {
                return;
            }

            m_GuildMyInfo.lAid = aMemberObj.lAid;
            m_GuildMyInfo.lGid = aMemberObj.lGid;
            m_GuildMyInfo.pName = aMemberObj.pName;
            m_GuildMyInfo.cType = aMemberObj.cType;
            m_GuildMyInfo.lJoinTime = aMemberObj.lJoinTime;
            m_GuildMyInfo.lLoginTime = aMemberObj.lLoginTime;
            m_GuildMyInfo.nLevel = aMemberObj.nLevel;
            m_GuildMyInfo.mainHeroDBData = aMemberObj.mainHeroDBData;
            m_GuildMyInfo.iGuildBattleCount = aMemberObj.iGuildBattleCount;
        }

        /// <summary>
        /// Counts BK events in the FINISH state; GetQuestCompleteCount adds this to its quest
        /// count.
        /// </summary>
        public int GetCompleteBKEventCount()
        {
            return GData.PlayerParams.m_BKEvents.Values.ToList().FindAll(r => r.cState == (byte)BKEventClient.STATE.FINISH).Count;
        }

        /// <summary>
        /// Returns null for a number past the slots, including any call made before LoadParty.
        /// </summary>
        public DB_PARTY GetPartyByNum(byte cPartyNum)
        {
            if (cPartyNum >= m_Party.Count)
            {
                return null;
            }

            return m_Party[cPartyNum];
        }

        /// <summary>
        /// Returns held heroes whose lUniqID matches any of the six slot IDs, in lUniqID order
        /// rather than slot order. A slot ID that no held hero matches adds nothing, and a null
        /// party gives an empty array.
        /// </summary>
        public DB_HERO_DATA[] GetPartyHero(DB_PARTY logParty)
        {
            if (logParty == null)
            {
                return new DB_HERO_DATA[0];
            }
            return m_HeroDatas.Values.ToList().FindAll(r =>
                        r.lUniqID == logParty.lMain1
                        || r.lUniqID == logParty.lMain2
                        || r.lUniqID == logParty.lMain3
                        || r.lUniqID == logParty.lMain4
                        || r.lUniqID == logParty.lSub1
                        || r.lUniqID == logParty.lSub2).ToArray();
        }

        /// <summary>
        /// Sums hero-table uCost over the six slots. A slot whose hero is not held, or whose uXID
        /// has no _HERODATA_ entry, adds 0, so costs of 10 and 8 with the other slots empty give
        /// 18. The party must not be null. The result is meant to be compared with GetCostLimit.
        /// </summary>
        public int CalcPartyCost(DB_PARTY party)
        {
            int cost = 0;
            _HERODATA_ heroData = null;
            DB_HERO_DATA dbheroData = null;

            dbheroData = GetHeroDataBylUniqID(party.lMain1);
            if (dbheroData != null && (heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(dbheroData.uXID)) != null)
            {
                cost += (int)heroData.uCost;
            }
            dbheroData = GetHeroDataBylUniqID(party.lMain2);
            if (dbheroData != null && (heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(dbheroData.uXID)) != null)
            {
                cost += (int)heroData.uCost;
            }
            dbheroData = GetHeroDataBylUniqID(party.lMain3);
            if (dbheroData != null && (heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(dbheroData.uXID)) != null)
            {
                cost += (int)heroData.uCost;
            }
            dbheroData = GetHeroDataBylUniqID(party.lMain4);
            if (dbheroData != null && (heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(dbheroData.uXID)) != null)
            {
                cost += (int)heroData.uCost;
            }
            dbheroData = GetHeroDataBylUniqID(party.lSub1);
            if (dbheroData != null && (heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(dbheroData.uXID)) != null)
            {
                cost += (int)heroData.uCost;
            }
            dbheroData = GetHeroDataBylUniqID(party.lSub2);
            if (dbheroData != null && (heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(dbheroData.uXID)) != null)
            {
                cost += (int)heroData.uCost;
            }

            return cost;
        }

        /// <summary>
        /// A null array keeps the current events; otherwise the collection is rebuilt keyed by uID,
        /// with nulls skipped and the last duplicate winning.
        /// </summary>
        public void LoadBKEvent(BKEventClient[] BKEvents)
        {
            if (BKEvents == null)
            {
                return;
            }

            m_BKEvents.Clear();

            foreach (var BKEvent in BKEvents)
            {
                UpdateBKEvent(BKEvent);
            }
        }

        public void UpdateBKEvent(BKEventClient aBKEvent)
        {
            if (aBKEvent == null)
            {
                return;
            }

            if (m_BKEvents.ContainsKey(aBKEvent.uID))
            {
                m_BKEvents[aBKEvent.uID] = aBKEvent;
            }
            else
            {
                m_BKEvents.Add(aBKEvent.uID, aBKEvent);
            }
        }

        /// <summary>
        /// Rebuilds through UpdateItem, which also drops deleted and empty stacks; the array and
        /// its entries must not be null.
        /// </summary>
        public void LoadItemData(DB_ITEM_DATA[] Items)
        {
            m_ItemDatas.Clear();

            foreach (var ItemData in Items)
            {
                UpdateItem(ItemData);
            }
        }

        /// <summary>
        /// 更新單個或少數道具資料專用
        /// </summary>
        /// <param name="aItem"></param>
        public void UpdateItem(DB_ITEM_DATA aItem)
        {
            // Removes the old copy first, then re-adds only when lDeleteTime is 0 and uNum is
            // non-zero, so an update carrying uNum 0 or a delete time drops the stack. aItem must
            // not be null.
            if (m_ItemDatas.ContainsKey(aItem.lUniqID))
            {
                m_ItemDatas.Remove(aItem.lUniqID);
            }

            if (aItem.lDeleteTime == 0 && aItem.uNum != 0)
            {
                m_ItemDatas.Add(aItem.lUniqID, aItem);
            }
        }

        /// <summary>
        /// Unknown IDs are ignored.
        /// </summary>
        public void DeleteItemData(long[] ItemlUniqIDs)
        {
            foreach (var ItemlUniqID in ItemlUniqIDs)
            {
                DeleteItemData(ItemlUniqID);
            }
        }

        public void DeleteItemData(long lUniqID)
        {
            if (m_ItemDatas.ContainsKey(lUniqID))
            {
                m_ItemDatas.Remove(lUniqID);
            }
        }

        /// <summary>
        /// Rebuilds only m_FriendDatas; the random list changes only where an entry turns into a
        /// friend. Afterwards the menu-info badge is set to -2 when ShowHintForMenuInfoBtn holds,
        /// else 0.
        /// </summary>
        public void LoadFriendData(CLIENT_FRIEND_DATA[] FriendDatas)
        {
            m_FriendDatas.Clear();

            foreach (var FriendData in FriendDatas)
            {
                UpdaFriendData(FriendData);
            }

            CountObj.ShowCountObj(CountObj.CountType.MENU_INFO, GData.PlayerParams.ShowHintForMenuInfoBtn() ? -2 : 0);
        }

        /// <summary>
        /// DIARY_RESET_DELETE removes the entry, and entries in RANDOM status are not stored
        /// anywhere. Every other status is upserted into m_FriendDatas and removed from
        /// m_RandomFriendDatas under the same key. A null argument is ignored.
        /// </summary>
        public void UpdaFriendData(CLIENT_FRIEND_DATA aFriendData)
        {
            if (aFriendData != null)
            {
                long key = SVR_DEFINE.LoginID2InviteID(aFriendData.dbFriendData.lFAid);
                if (aFriendData.dbFriendData.uStatus == (byte)DB_FRIEND_DATA.DIARY_RESET_DELETE)
                {
                    m_FriendDatas.Remove(key);
                }
                else if (aFriendData.dbFriendData.uStatus != (byte)DB_FRIEND_DATA.RANDOM)
                {
                    m_RandomFriendDatas.Remove(key);
                    if (m_FriendDatas.ContainsKey(key))
                    {
                        m_FriendDatas[key] = aFriendData;
                    }
                    else
                    {
                        m_FriendDatas.Add(key, aFriendData);
                    }
                }
            }
        }

        /// <summary>
        /// 更新任務情報檔資料
        /// </summary>
        /// <param name="EventBookData"></param>
        public void LoadEventBookData(DB_EVENTBOOK_DATA[] EventBookData)
        {
            // Rebuild keyed by uXID, with nulls skipped and the last duplicate winning.
            m_EventBookDatas.Clear();

            foreach (var EventData in EventBookData)
            {
                if (EventData != null)
                {
                    if (m_EventBookDatas.ContainsKey(EventData.uXID))
                        m_EventBookDatas[EventData.uXID] = EventData;
                    else
                        m_EventBookDatas.Add(EventData.uXID, EventData);
                }
            }
        }

        /// <summary>
        /// Upsert by remove-then-add; sendData must not be null.
        /// </summary>
        public void UpdateEvent(DB_EVENTBOOK_DATA sendData)
        {
            if (m_EventBookDatas.ContainsKey(sendData.uXID))
                m_EventBookDatas.Remove(sendData.uXID);
            m_EventBookDatas.Add(sendData.uXID, sendData);
        }

        public DB_EVENTBOOK_DATA GetEventBookDataByID(uint uID)
        {
            if (m_EventBookDatas.ContainsKey(uID))
                return m_EventBookDatas[uID];

            return null;
        }

        public void UpdateDailyGift(M2C_GetDailyGift sendData)
        {
            m_SelfData.cDailyGiftCount = sendData.cDailyGiftCount;
            m_SelfData.lDailyGiftTime = sendData.lDailyGiftTime;
        }

        /// <summary>
        /// Rebuild through UpdateMap; the array must not be null.
        /// </summary>
        public void LoadMapData(DB_MAP_DATA[] MapDatas)
        {
            m_MapDatas.Clear();

            foreach (var MapData in MapDatas)
            {
                UpdateMap(MapData);
            }
        }

        /// <summary>
        /// Upsert by uMapID; null records and map ID 0 are ignored.
        /// </summary>
        public void UpdateMap(DB_MAP_DATA MapData)
        {
            if (MapData == null)
            {
                return;
            }

            if (MapData.uMapID > 0)
            {
                if (m_MapDatas.ContainsKey(MapData.uMapID))
                {
                    m_MapDatas[MapData.uMapID] = MapData;
                }
                else
                {
                    m_MapDatas.Add(MapData.uMapID, MapData);
                }
            }
        }

        public bool IsHeroUID(long uHeroUID)
        {
            if (m_HeroDatas.ContainsKey(uHeroUID))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Rebuild keyed by uTechID, skipping nulls. Tech changes the hero and item slot limits and
        /// the unspent tech points, so the hero, item and menu-info badges are all refreshed
        /// afterwards.
        /// </summary>
        public void LoadTechData(DB_TECH_DATA[] TechData)
        {
            m_TechDatas.Clear();

            foreach (var data in TechData)
            {
                if (data == null)
                {
                    continue;
                }

                if (m_TechDatas.ContainsKey(data.uTechID))
                {
                    m_TechDatas[data.uTechID] = data;
                }
                else
                {
                    m_TechDatas.Add(data.uTechID, data);
                }
            }
            CheckHeroFullTip();
            CheckItemFullTip();
            CountObj.ShowCountObj(CountObj.CountType.MENU_INFO, GData.PlayerParams.ShowHintForMenuInfoBtn() ? -2 : 0);
        }

        /// <summary>
        /// Guild tech rebuild with the same null and duplicate rules. No badge is refreshed, and
        /// none of the badge checks read m_GTechDatas.
        /// </summary>
        public void LoadGTechData(DB_TECH_GUILD_DATA[] GTechData)
        {
            m_GTechDatas.Clear();

            foreach (var data in GTechData)
            {
                if (data == null)
                {
                    continue;
                }

                if (m_GTechDatas.ContainsKey(data.uTechID))
                {
                    m_GTechDatas[data.uTechID] = data;
                }
                else
                {
                    m_GTechDatas.Add(data.uTechID, data);
                }
            }
        }

        /// <summary>
        /// Inserts only a new, non-zero tech ID and leaves an existing one untouched; ReplaceTech
        /// is the overwriting variant. No badge is refreshed here.
        /// </summary>
        public void AddTechResearch(DB_TECH_DATA TechData)
        {
            if (TechData.uTechID <= 0 || IsTechResearch(TechData.uTechID))
            {
                return;
            }

            m_TechDatas.Add(TechData.uTechID, TechData);
        }

        /// <summary>
        /// Upsert of a non-zero tech ID by remove-then-add.
        /// </summary>
        public void ReplaceTech(DB_TECH_DATA TechData)
        {
            if (TechData.uTechID > 0)
            {
                if (IsTechResearch(TechData.uTechID))
                {
                    m_TechDatas.Remove(TechData.uTechID);
                }

                m_TechDatas.Add(TechData.uTechID, TechData);
            }
        }

        /// <summary>
        /// Ignores ID 0 and IDs that are not researched.
        /// </summary>
        public void RemoveTech(uint uTechID)
        {
            if (uTechID <= 0 || !IsTechResearch(uTechID))
            {
                return;
            }

            m_TechDatas.Remove(uTechID);
        }

        /// <summary>
        /// Returns the researched tech whose workshop type is XP_REWARD_UP, in ascending ID order;
        /// IDs without a workshop entry are left out.
        /// </summary>
        public DB_TECH_DATA[] GetTotalMoneyTreeTechData()
        {
            List<DB_TECH_DATA> tempList = m_TechDatas.Values.ToList().FindAll(p =>
            {
                _WORKSHOPDATA_ workShopData = _GAMEDATA_<uint, _WORKSHOPDATA_>.GetData(p.uTechID);

                if (workShopData == null)
                {
                    return false;
                }

                if (workShopData.cType != (byte)_WORKSHOPDATA_.Type.XP_REWARD_UP)//發財樹的類型
                {
                    return false;
                }
                return true;

            });
            return tempList.ToArray();
        }

        /// <summary>
        /// 回傳該研究可研究到的最大Level
        /// </summary>
        /// <param name="uTech"></param>
        /// <returns></returns>
        public uint GetMaxLevelTechID(uint uTech)
        {
            // Finds the highest researched level ID of research uTech, where IDs are uTech * 100 +
            // level. With MaxTechLv[12] = 5 it searches keys 1201 to 1205, and if 1201 to 1203 are
            // researched it returns 1203, the last entry Range yields. It returns 0 when uTech has
            // no MaxTechLv entry, when its maximum is 0, or when nothing in that range is
            // researched.
            if (!_WORKSHOPDATA_.MaxTechLv.ContainsKey(uTech))
                return 0;

            uint LevelMax = _WORKSHOPDATA_.MaxTechLv[uTech];

            if (LevelMax == 0)
            {
                return 0;
            }

            uint LevelMin = uTech * 100 + 1;

            uint MaxLevelTechID = uTech * 100 + LevelMax;

            List<KeyValuePair<uint, DB_TECH_DATA>> listRange = m_TechDatas.Range(LevelMin, MaxLevelTechID);

            if (listRange == null || listRange.Count == 0)
            {
                return 0;
            }

            return listRange[listRange.Count - 1].Key;
        }

        /// <summary>
        /// 取得最大章節ID + 旅行(001)
        /// </summary>
        /// <returns></returns>
        public uint GetMaxMainAreaRate() 
        {
            // The value kept in Area is a map ID, not an area ID. It returns the highest stored
            // map ID whose area (mapID / 100) is NORMAL. Maps 1203, 1305 and an event-area map
            // 9001 give 1305, and no qualifying map gives 0.
            uint Area = 0;

            List<uint> MapList = m_MapDatas.Keys.ToList().FindAll(r =>
            {
                _AREADATA_ area = _GAMEDATA_<uint, _AREADATA_>.GetData(r / 100);
                if (area != null && area.type == _AREADATA_.Type.NORMAL)
                {
                    return true;
                }
                return false;

            });
            uint[] MapArrayID = MapList.ToArray();

            for (int i = 0; i < MapArrayID.Length; i++)
            {
                if (MapArrayID[i] > Area)
                {
                    Area = MapArrayID[i];
                }
            }

            return Area;
        }

        /// <summary>
        /// Returns the cRate of the stored map, or 0 when the map has no record; CanLearnWorkShop
        /// treats 0 as not cleared.
        /// </summary>
        public byte GetMapRate(uint uMapID)
        {
            DB_MAP_DATA DBMapdata = new DB_MAP_DATA();
            if (m_MapDatas.TryGetValue(uMapID, out DBMapdata) && DBMapdata != null)
            {
                return DBMapdata.cRate;
            }

            else
            {
                return (byte)0;
            }
        }

        /// <summary>
        /// Like GetMapRate but returns -1 for a map with no record, so a caller can tell an absent
        /// map from a stored rate of 0.
        /// </summary>
        public int GetMapRateForClient(uint uMapID)
        {
            if (m_MapDatas.ContainsKey(uMapID) && m_MapDatas[uMapID] != null)
            {
                return m_MapDatas[uMapID].cRate;
            }

            return -1;
        }

        public bool IsTechResearch(uint uTechID)
        {
            if (m_TechDatas.ContainsKey(uTechID))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds nRecover to every held hero's uGP, clamped to 0..100: 95 + 10 gives 100, and 3 - 5
        /// gives 0.
        /// </summary>
        public void AddHeroGP(int nRecover)
        {
            foreach (var HeroData in m_HeroDatas.Values)
            {
                // uint plus int promotes to long in C#, so both range tests below compare signed
                // sums and a negative nRecover cannot wrap inside the test.
                if (nRecover >= 0)
                {
                    //超過100會壞掉
                    if (HeroData.uGP + nRecover < 100)
                    {
                        HeroData.uGP += (uint)nRecover;
                    }
                    else
                    {
                        HeroData.uGP = 100;
                    }
                }
                else
                {
                    //低於0會壞掉
                    if (HeroData.uGP + nRecover >= 0)
                    {
                        // For a negative nRecover the cast yields a large uint, and the addition
                        // wraps back to the smaller value under unchecked arithmetic, the C#
                        // default: 10 plus (uint)(-5) ends as 5.
                        HeroData.uGP += (uint)nRecover;
                    }
                    else
                    {
                        HeroData.uGP = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuild with duplicate IDs dropped; List.Contains makes each check a linear scan.
        /// </summary>
        public void LoadLogHeroPicID(uint[] PicIDs)
        {
            m_LogHeroPicID.Clear();

            foreach (var PicID in PicIDs)
            {
                if (!m_LogHeroPicID.Contains(PicID))
                    m_LogHeroPicID.Add(PicID);
            }
        }

        /// <summary>
        /// 更新已經載入的任務資料
        /// </summary>
        /// <param name="QuestDatas"></param>
        public void LoadQuestData(DB_QUEST_DATA[] QuestDatas)
        {
            // Rebuild through UpdateQuest, so only accepted quests remain.
            m_QuestData.Clear();

            foreach (var QuestData in QuestDatas)
            {
                UpdateQuest(QuestData);
            }
        }

        /// <summary>
        /// Remove-then-add keyed by uQuestID. A record with lAccept of 0 or below removes the quest
        /// instead of storing it, and null is ignored.
        /// </summary>
        public void UpdateQuest(DB_QUEST_DATA aDBQuest)
        {
            if(aDBQuest == null)
            {
                return;
            }

            if (m_QuestData.ContainsKey(aDBQuest.uQuestID))
            {
                m_QuestData.Remove(aDBQuest.uQuestID);
            }
            if (aDBQuest.lAccept > 0)
            {
                m_QuestData.Add(aDBQuest.uQuestID, aDBQuest);
            }
        }

        /// <summary>
        /// Fixed at 20; no tech, region or VIP term is applied here.
        /// </summary>
        public int GetFriendLimit()
        {
            return 20;  
        }

        /// <summary>
        /// Counts only entries in FRIEND status, so pending requests and other states are excluded.
        /// </summary>
        public int GetFriendNum()
        {
            return m_FriendDatas.Values.ToList().Count(r => r.dbFriendData.uStatus == (byte)DB_FRIEND_DATA.FRIEND);
        }

        /// <summary>
        /// Rebuild keyed by uXID, with nulls skipped and the last duplicate winning; IsLogHero
        /// reads it.
        /// </summary>
        public void LoadLogHero(DB_LOG_HERO[] t_LogHeros)
        {
            m_LogHeros.Clear();

            foreach (var LogHero in t_LogHeros)
            {
                if (LogHero == null)
                {
                    continue;
                }

                if (m_LogHeros.ContainsKey(LogHero.uXID))
                {
                    m_LogHeros[LogHero.uXID] = LogHero;
                }
                else
                {
                    m_LogHeros.Add(LogHero.uXID, LogHero);
                }
            }
        }

        /// <summary>
        /// Same rebuild rule keyed by uPic_XID.
        /// </summary>
        public void LoadHeroFeeling(DB_HERO_FEELING[] t_HeroFeelings)
        {
            m_HeroFeelings.Clear();

            foreach (var HeroFeeling in t_HeroFeelings)
            {
                if (HeroFeeling == null)
                {
                    continue;
                }

                if (m_HeroFeelings.ContainsKey(HeroFeeling.uPic_XID))
                {
                    m_HeroFeelings[HeroFeeling.uPic_XID] = HeroFeeling;
                }
                else
                {
                    m_HeroFeelings.Add(HeroFeeling.uPic_XID, HeroFeeling);
                }
            }
        }

        public void UpdateHeroFeeling(DB_HERO_FEELING t_HeroFeeling)
        {
            if (t_HeroFeeling == null) { return;}

            if (t_HeroFeeling.uPic_XID == 0) { return; }

            if (m_HeroFeelings.ContainsKey(t_HeroFeeling.uPic_XID))
            {
                m_HeroFeelings[t_HeroFeeling.uPic_XID] = t_HeroFeeling;
            }
            else
            {
                m_HeroFeelings.Add(t_HeroFeeling.uPic_XID, t_HeroFeeling);
            }
        }

        /// <summary>
        /// Keyed by uSpMapID through Dictionary.Add, so a repeated uSpMapID throws
        /// ArgumentException and a null entry throws NullReferenceException.
        /// </summary>
        public void LoadChallengeData(DB_CHALLENGE_DATA[] challengeDatas)
        {
            m_ChallengeData.Clear();

            foreach (var challengeData in challengeDatas)
            {
                m_ChallengeData.Add(challengeData.uSpMapID, challengeData);
            }
        }

        /// <summary>
        /// Upsert by uSpMapID; null records and records with lAid 0 are ignored.
        /// </summary>
        public void UpdateChallengeData(DB_CHALLENGE_DATA t_ChallengeData)
        {
            if (t_ChallengeData == null) return;

            if (t_ChallengeData.lAid == 0) return;
            DB_CHALLENGE_DATA temp = new DB_CHALLENGE_DATA();
            if (m_ChallengeData.TryGetValue(t_ChallengeData.uSpMapID, out temp))
            {
                m_ChallengeData[t_ChallengeData.uSpMapID] = t_ChallengeData;
            }
            else
            {
                m_ChallengeData.Add(t_ChallengeData.uSpMapID, t_ChallengeData);
            }
        }

        /// <summary>
        /// Rebuild keyed by uXID with the same null and duplicate rules as LoadLogHero.
        /// </summary>
        public void LoadLogEquip(DB_LOG_EQUIP[] t_LogEquips)
        {
            m_LogEquips.Clear();

            foreach (var LogEquip in t_LogEquips)
            {
                if (LogEquip == null)
                {
                    continue;
                }

                if (m_LogEquips.ContainsKey(LogEquip.uXID))
                {
                    m_LogEquips[LogEquip.uXID] = LogEquip;
                }
                else
                {
                    m_LogEquips.Add(LogEquip.uXID, LogEquip);
                }
            }
        }

        public bool IsLogEquip(uint uID)
        {
            return m_LogEquips.ContainsKey(uID);
        }

        public bool IsLogHero(uint uID)
        {
            return m_LogHeros.ContainsKey(uID);
        }

        public bool IsLogHeroPicID(uint uPicID)
        {
            return m_LogHeroPicID.Contains(uPicID);
        }
        
        /// <summary>
        /// Counts stacks, not quantities: a single stack of 99 counts as 1 against the item limit.
        /// </summary>
        public uint GetItemHoldOn()
        {
            return (uint)m_ItemDatas.Count;
        }

        public uint GetHeroHoldOn()
        {
            return (uint)m_HeroDatas.Count;
        }

        /// <summary>
        /// Full once the held stacks reach the limit, so 30 of 30 is full.
        /// </summary>
        public bool IsItemFull()
        {
            if (GetItemLimit() <= GetItemHoldOn())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when adding uAddNum would reach the limit: with a limit of 30 and 28 held, adding 2
        /// returns true. IsHeroFull(uint) uses a strict test instead.
        /// </summary>
        public bool IsItemFull(uint uAddNum)
        {
            if (GetItemLimit() <= GetItemHoldOn() + uAddNum)
            {
                return true;
            }

            return false;
        }

        //是否有道具可以使用
        public bool CanUseItem()
        {
            // Returns true on the first held item whose type is in the usable set; items missing
            // from _ITEMDATA_ are skipped. ShowHintForMainWndBtn uses the result.
            foreach (DB_ITEM_DATA item in m_ItemDatas.Values)
            {
                _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(item.uXID);
                if (itemData != null)
                {
                    if (itemData.cType == (byte)_ITEMDATA_.Type.AP ||
                        itemData.cType == (byte)_ITEMDATA_.Type.SHOP ||
                        itemData.cType == (byte)_ITEMDATA_.Type.MERC_BOX ||
                        itemData.cType == (byte)_ITEMDATA_.Type.ALCHEMY ||
                        itemData.cType == (byte)_ITEMDATA_.Type.ITEM_BOX ||
                        itemData.cType == (byte)_ITEMDATA_.Type.RANDOM_SKILLBALL_BOX ||
                        itemData.cType == (byte)_ITEMDATA_.Type.POINT ||
                        itemData.cType == (byte)_ITEMDATA_.Type.APPOINT_ITEM_BOX ||
                        itemData.cType == (byte)_ITEMDATA_.Type.APPOINT_HERO_BOX
                        )
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Full once the held heroes reach GetHeroLimit.
        /// </summary>
        public bool IsHeroFull()
        {
            if (GetHeroLimit() <= GetHeroHoldOn())
            {
                return true;
            }

            return false;
        }

        public int GetApLimit()
        {            
            int ret = 0;
            // Base AP cap by region is 60 for CH/JP, 80 for TI, and 20 for TW with PLATINUM_VIP_SYSTEM, each
            // plus tech. Only these get the VIP AP bonus added below. All other regions return 20
            // plus tech directly.
            if (GData.CheckCountry_CH() || GData.CheckCountry_JP() )
            {
                ret = 60 + GetTechAPMaxAdd();
            }
            else if ( GData.CheckCountry_TI() )
            {
                ret = 80 + GetTechAPMaxAdd();
            }
            else if (GData.CheckCountry_TW() && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PLATINUM_VIP_SYSTEM))
            {
                ret = 20 + GetTechAPMaxAdd();
            }
            else
            {
                return 20 + GetTechAPMaxAdd(); 
            }

            // The g_VIPAPPlus value for the VIP level is added only on the three branches that
            // reach this line; in CH with 5 tech AP that is 65 plus that value.
            return ret + (int)_EXPDATA_.g_VIPAPPlus.GetExp(GetVIPLevel());
        }

        /// <summary>
        /// Uses a fixed cap of 300 regardless of GetHeroLimit and is true only when the total would
        /// exceed it: 298 + 2 is false and 298 + 3 is true.
        /// </summary>
        public bool IsHeroFull_CH(uint uAddNum)
        {
            //中國如果沒裝滿結婚英雄(大於 300) 當人購滿 10個欄位時，若抽到結婚英雄不管木已滿使都強制放格(第 300格)
            if (300 < GetHeroHoldOn() + uAddNum)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Strict test: with a limit of 30 and 28 held, adding 2 is allowed (false) and adding 3 is
        /// full. The argument-free IsHeroFull already reports full at 30 of 30.
        /// </summary>
        public bool IsHeroFull(uint uAddNum)
        {
            if (GetHeroLimit() < GetHeroHoldOn() + uAddNum)
            {
                return true;
            }
            return false;
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// Counts friends in FRIEND status whose PUSH bit in uFlag is clear.
        /// </summary>
        public int GetFriendCanPushCount()
        {
            int Ret = 0;
            foreach (var data in m_FriendDatas)
            {
                if (data.Value.dbFriendData.uStatus == (byte)DB_FRIEND_DATA.FRIEND && ((data.Value.dbFriendData.uFlag & (byte)DB_FRIEND_DATA.PUSH) == 0))
                {
                    Ret++;
                }
            }
            return Ret;
        }

        /// <summary>
        /// Learnable when the workshop entry exists and every non-zero prerequisite holds: uPreMap
        /// must be cleared (GetMapRate non-zero), and uPreWork and uPreWork2 must be researched. A
        /// zero prerequisite means there is none.
        /// </summary>
        public bool CanLearnWorkShop(uint id)
        {
            _WORKSHOPDATA_ data = _GAMEDATA_<uint, _WORKSHOPDATA_>.GetData(id);

            if (data == null)
            {
                return false;
            }

            if ((data.uPreMap > 0 && GetMapRate(data.uPreMap) == 0) || (data.uPreWork > 0 && !IsTechResearch(data.uPreWork)) || (data.uPreWork2 > 0 && !IsTechResearch(data.uPreWork2)) )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuild through UpdateAccChargeData keyed by nQuestID; the array must not be null.
        /// </summary>
        public void LoadAccChargeData(DB_ACC_CHARGE_DATA[] accChargeDatas)
        {
            m_AccChargeDatas.Clear();

            foreach (var accChargeData in accChargeDatas)
            {
                UpdateAccChargeData(accChargeData);
            }
        }

        /// <summary>
        /// Remove-then-add upsert by nQuestID; null is ignored.
        /// </summary>
        public void UpdateAccChargeData(DB_ACC_CHARGE_DATA accChargeData)
        {
            if (accChargeData == null)
            {
                return;
            }

            if (m_AccChargeDatas.ContainsKey(accChargeData.nQuestID))
            {
                m_AccChargeDatas.Remove(accChargeData.nQuestID);
            }

            m_AccChargeDatas.Add(accChargeData.nQuestID, accChargeData);
        }

        public void LoadShoppingChargeData(DB_SHOPPING_CHARGE_DATA[] accShoppingChargeDatas)
        {
            m_ShoppingChargeDatas.Clear();

            foreach (var accShoppingChargeData in accShoppingChargeDatas)
            {
                UpdateShoppingChargeData(accShoppingChargeData);
            }
        }

        /// <summary>
        /// Reads back the JSON array that UpdateUnCashData stores under "UncashDatas". Entries need
        /// non-empty pToken, lAID and nServer, and a repeated token keeps the last entry. lAID and
        /// nServer are parsed with Convert, which throws on non-numeric text. An empty or absent
        /// pref leaves the map empty.
        /// </summary>
        public void LoadUnCashData()
        {
            m_UnCashData.Clear();

            string DataString = PlayerPrefs.GetString("UncashDatas");

            if (!string.IsNullOrEmpty(DataString))
            {
                Newtonsoft.Json.Linq.JArray Datas = Newtonsoft.Json.Linq.JArray.Parse(DataString);

                if (Datas != null && Datas.Count > 0)
                {
                    foreach (var Data in Datas)
                    {
                        if (!string.IsNullOrEmpty(Data["pToken"].ToString()) && !string.IsNullOrEmpty(Data["lAID"].ToString()) && !string.IsNullOrEmpty(Data["nServer"].ToString()))
                        {
                            m_UnCashData[Data["pToken"].ToString()] = new BuyPointWnd.BuyPointData(Data["pToken"].ToString(), Convert.ToInt64(Data["lAID"].ToString()), Convert.ToInt32(Data["nServer"].ToString()));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the in-memory map and writes the whole list to PlayerPrefs, so an empty list
        /// stores an empty array and the next load finds nothing. When two entries share a pToken,
        /// memory keeps the last one, but both are serialized.
        /// </summary>
        public void UpdateUnCashData(List<BuyPointWnd.BuyPointData> datas)
        {
            m_UnCashData.Clear();

            foreach (var data in datas)
            {
                m_UnCashData[data.pToken] = data;
            }

            string sData = Newtonsoft.Json.JsonConvert.SerializeObject(datas);

            PlayerPrefs.SetString("UncashDatas", sData);
        }

        /// <summary>
        /// Remove-then-add upsert by nQuestID; null is ignored.
        /// </summary>
        public void UpdateShoppingChargeData(DB_SHOPPING_CHARGE_DATA accShoppingChargeData)
        {
            if (accShoppingChargeData == null)
            {
                return;
            }

            if (m_ShoppingChargeDatas.ContainsKey(accShoppingChargeData.nQuestID))
            {
                m_ShoppingChargeDatas.Remove(accShoppingChargeData.nQuestID);
            }

            m_ShoppingChargeDatas.Add(accShoppingChargeData.nQuestID, accShoppingChargeData);
        }

        /// <summary>
        /// Rebuild keyed by pListNo, with nulls skipped and the last duplicate winning.
        /// </summary>
        public void LoadSalePointData(SALE_POINT_LIST[] SalePointDatas)
        {
            m_SalePointDatas.Clear();

            foreach (var SalePointData in SalePointDatas)
            {
                if (SalePointData != null)
                {
                    if (m_SalePointDatas.ContainsKey(SalePointData.pListNo))
                    {
                        m_SalePointDatas.Remove(SalePointData.pListNo);
                    }

                    m_SalePointDatas.Add(SalePointData.pListNo, SalePointData);
                }
            }
        }

        /// <summary>
        /// Counts completed quests of the main, sub, challenge, diary, event and daily-AP types,
        /// then adds the finished BK events. Quests without a _QUESTDATA_ entry are not counted,
        /// and the state is read through GData.PlayerParams.
        /// </summary>
        public int GetQuestCompleteCount()
        {
            int Ret = 0;

            foreach (var data in GData.PlayerParams.m_QuestData.Values)
            {
                if (data != null && data.cStep == (byte)DB_QUEST_DATA.STEP_COMPLETE)
                {
                    _QUESTDATA_ questData = _GAMEDATA_<uint, _QUESTDATA_>.GetData(data.uQuestID);
                    if (questData != null)
                    {
                        if (questData.cType == (byte)_QUESTDATA_.QuestType.MAIN ||
                            questData.cType == (byte)_QUESTDATA_.QuestType.SUB ||
                            questData.cType == (byte)_QUESTDATA_.QuestType.CHALLENGE ||
                            questData.cType == (byte)_QUESTDATA_.QuestType.DIARY_REGULAR ||
                            questData.cType == (byte)_QUESTDATA_.QuestType.DIARY_RANDOM ||
                            questData.cType == (byte)_QUESTDATA_.QuestType.EVENT || 
                            questData.cType == (byte)_QUESTDATA_.QuestType.DAILY_AP)
                        {
                            ++Ret;
                        }
                    }
                }
            }

            Ret += GData.PlayerParams.GetCompleteBKEventCount();

            return Ret;
        }

        /// <summary>
        /// 決定動畫秀職業以及'!'的值
        /// </summary>
        /// <returns></returns>
        public bool ShowHintForMainWndBtn()
        {
            // Short-circuits on the first reason to show the hint, checked in order. First a
            // completed quest of the listed types, where daily-AP is not among them. Then a
            // completed quest among IDs 80011 to 80014, then a finished adventure once the level
            // reaches LevelLimit.ADVENTURE, then a usable item. Last come pending guild
            // applications or unread guild messages, which need MainScreen.self to exist.
            foreach (var data in GData.PlayerParams.m_QuestData.Values)
            {
                if (data != null && data.cStep == (byte)DB_QUEST_DATA.STEP_COMPLETE)
                {

                    _QUESTDATA_ questData = _GAMEDATA_<uint, _QUESTDATA_>.GetData(data.uQuestID);
                    if (questData != null)
                    {
                        if (questData.cType == (byte)_QUESTDATA_.QuestType.MAIN ||
                            questData.cType == (byte)_QUESTDATA_.QuestType.SUB ||
                            questData.cType == (byte)_QUESTDATA_.QuestType.CHALLENGE ||
                            questData.cType == (byte)_QUESTDATA_.QuestType.DIARY_REGULAR ||
                            questData.cType == (byte)_QUESTDATA_.QuestType.DIARY_RANDOM  || 
                            questData.cType == (byte)_QUESTDATA_.QuestType.EVENT)
                        {
                            return true;
                        }
                    }
                }
            }

            for (uint i = 0; i < 4; i++)
            {
                if (GData.PlayerParams.m_QuestData.ContainsKey(i + 80011) && GData.PlayerParams.m_QuestData[i + 80011].cStep == (byte)DB_QUEST_DATA.STEP_COMPLETE)
                {
                    return true;
                }
            }

            if (GData.PlayerParams.m_SelfData.nLevel >= (int)LevelLimit.ADVENTURE)
            {
                foreach (var data in m_AdvantureDatas.Values)
                {
                    long lTimeRemaining = data.lFinishTime - GData.PlayerParams.GetServerTimeTicks();
                    if (lTimeRemaining <= 0)
                    {
                        return true;
                    }
                }
            }
                    
            if (GData.PlayerParams.CanUseItem() )
            {
                return true;
            }

            int NumAll = 0;
            NumAll += MainScreen.self.m_GuildApplyNum;
            NumAll += MainScreen.self.m_NoReadGuildMsgCount;
            if (NumAll > 0)
            {
                return true;
            }

            return false;
        }



        /// <summary>
        /// Counts the completed quests among the four IDs 80011, 80012, 80013 and 80014.
        /// </summary>
        public int GetActivityQuestCompleteCount()
        {
            int Ret = 0;

            for (uint i = 0; i < 4; i++)
            {
                if (GData.PlayerParams.m_QuestData.ContainsKey(i + 80011) && GData.PlayerParams.m_QuestData[i + 80011].cStep == (byte)DB_QUEST_DATA.STEP_COMPLETE)
                {
                    ++Ret;
                }
            }

            return Ret;
        }

        /// <summary>
        /// Pending friend requests (FAID_UNACCEPT) plus MainScreen's guild application and unread
        /// guild message counts; MainScreen.self must exist.
        /// </summary>
        public int GetMenuSocialCount()
        {
            int Ret = 0;

            foreach (var data in GData.PlayerParams.m_FriendDatas.Values)
            {
                if (data.dbFriendData.uStatus == (byte)DB_FRIEND_DATA.FAID_UNACCEPT)
                {
                    ++Ret;
                }
            }
            Ret += MainScreen.self.m_GuildApplyNum;
            Ret += MainScreen.self.m_NoReadGuildMsgCount;

            return Ret;
        }

        /// <summary>
        /// SendAPFullNotify passes now from GetServerTimeTicks and max from GetApLimit, and the VIP
        /// tests here match the ones it uses for the notification delay.
        /// </summary>
        public int GetAP(long now, int max)
        {
            // CH and TI pass 5 as the last argument to the AP calculation; TW and all others pass
            // 3. The VIP variant applies above VIP 5 in CH/TI, and in TW only above VIP 4 with the
            // PLATINUM_VIP_SYSTEM switch.
            if (GData.CheckCountry_CH() || GData.CheckCountry_TI())
            {
                if (GetVIPLevel() > 5)
                {
                    return m_SelfData.GetAPForVIP(now, max, 5);
                }
                else
                {
                    return m_SelfData.GetAP(now, max, 5);
                }
            }

            if (GData.CheckCountry_TW())
            {
                if (GetVIPLevel() > 4 && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PLATINUM_VIP_SYSTEM))
                {
                    return m_SelfData.GetAPForVIP(now, max, 3);
                }
                else
                {
                    return m_SelfData.GetAP(now, max, 3);
                }
            }

            return m_SelfData.GetAP(now, max, 3);
        }

        //回傳進入該地圖需要的體力
        public int GetCostAp(uint mapID)
        {

            // Map IDs carry the area as mapID / 100, so map 1203 lies in area 12. The method
            // returns -1 when either the map or its area has no table entry.
            uint uAreaID = mapID / 100;

            _AREADATA_ Area = _GAMEDATA_<uint, _AREADATA_>.GetData(uAreaID);

             _MAPDATA_ data = _GAMEDATA_<uint, _MAPDATA_>.GetData(mapID);

            if (data == null || Area == null)
            {
                return -1;
            }

            // Picks the multiplier in this order. An open all-main-stage set applies to normal areas. An
            // open all-event-stage set applies to event areas. Otherwise an open stage set must match
            // this exact area. With no match the base cost is used.
            ServerSet SpServerSet = MainScreen.self.m_ServerSet.ToList().
                Find(r => r.IsOpen(GData.PlayerParams.GetServerTimeTicks()) && r.uType == (byte)ServerSet.Type.ALL_MAIN_STAGE_AP);

            // Filters to ALL_EVENT_STAGE_AP sets first and then applies the open check, so the
            // result is the first event-wide set open at the current server tick.
            ServerSet spServerSet = MainScreen.self.m_ServerSet.ToList().FindAll(r => r.uType == (byte)ServerSet.Type.ALL_EVENT_STAGE_AP).
                Find(r => r.IsOpen(GData.PlayerParams.GetServerTimeTicks()) && r.uType == (byte)ServerSet.Type.ALL_EVENT_STAGE_AP);

            ServerSet Target = null;

    
            if (Area.type == _AREADATA_.Type.NORMAL && SpServerSet != null)
            {
                Target = SpServerSet;
            }
            else if (Area.type == _AREADATA_.Type.EVENT && spServerSet != null)
            {
                Target = spServerSet;
            }
            else
            {
                Target = MainScreen.self.m_ServerSet.ToList().Find(r =>
                {
                    if (r.uType != (byte)ServerSet.Type.STAGE_AP)
                    {
                        return false;
                    }

                    if (r.uArea != uAreaID)
                    {
                        return false;
                    }

                    if (!r.IsOpen(GData.PlayerParams.GetServerTimeTicks()))
                    {
                        return false;
                    }

                    return true;
                });
            } 


            // The scaled cost is truncated toward zero: a base cost of 15 with dValue 0.5 gives 7,
            // and with 2.0 gives 30.
            if (Target != null)
            {
                return (int)((float)data.nCostAP * Target.dValue);
            }

            return data.nCostAP;
        }

        /// <summary>
        /// First special product with this uShopProductID, or null.
        /// </summary>
        public DB_SHOP_ITEM_DATA GetSpecialProduct(uint uProductID)
        {
            return m_MySpecialProductData.Find(x => x.uShopProductID == uProductID);
        }

        /// <summary>
        /// Only TW and JP use the local AP-full notification in slot 1. It is rescheduled while AP
        /// is below the cap and cancelled once AP is full, and other regions do nothing here.
        /// </summary>
        private void SendAPFullNotify()
        {               
            if (GData.CheckCountry_TW() || GData.CheckCountry_JP())
            {
                long now = GetServerTimeTicks();
                int maxAP = GetApLimit();
                int AP = GetAP(now, maxAP);
                if (AP < maxAP)
                {
                    int time = 0;
                    if (GData.CheckCountry_TW())
                    {
                        if (GetVIPLevel() > 4 && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PLATINUM_VIP_SYSTEM))
                        {
                            // The delay is in minutes before the *60 below. TW at VIP above 4 with
                            // PLATINUM_VIP_SYSTEM counts 1.5 minutes per missing AP, everyone else 3. With max
                            // 20 and current 14 that gives 18 min (1080 s), or 9 min (540 s) on
                            // the VIP path. Integer division rounds down, so 5 missing AP on the
                            // VIP path gives 7 min.
                            time = 3 * (maxAP - AP) / 2;
                        }
                        else
                        {
                            time = 3 * (maxAP - AP);
                        }
                    }
                    else if (GData.CheckCountry_JP())
                    {
                        time = 3 * (maxAP - AP);
                    }
                    // Turns the minutes into seconds for Native.SendAPFullMessage.
                    time *= 60;
                    Native.SendAPFullMessage(1, time, _STRINGDATA_.GetString(7400), _STRINGDATA_.GetString(7301));
                }
                else
                {
                    Native.CancelAPFullMessage(1, _STRINGDATA_.GetString(7400), _STRINGDATA_.GetString(7301));
                }
            }
        }

        // 國服、台、雙倍排行功能、回傳可賦予次數
        public int GetInteractive()
        {
            // Remaining interaction count, 0 while PEACH_TREE_SYSTEM is off. Otherwise the
            // allowance is the g_VIPInteractivePlus value in the VIP regions or 10 elsewhere,
            // minus the used iInteractive. With 10 allowed and 4 used it returns 6, and use beyond
            // the allowance gives a negative result. CheckHeroFullTip shows its -2 badge only when
            // this is above 0.
            if (!GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PEACH_TREE_SYSTEM))
            {
                return 0;
            }
            int ret;
            if (GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP() || (GData.CheckCountry_TW() && CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PLATINUM_VIP_SYSTEM)))
            {
                ret = (int)_EXPDATA_.g_VIPInteractivePlus.GetExp(GetVIPLevel());
            }
            else
            {
                ret = 10;
            }
            return ret - m_SelfData.iInteractive;
        }

        //國服、台、雙倍排行功能、工會戰次數
        public int GetGuildBattleTime()
        {
            // Remaining guild battles: the allowance is g_VIPGuildBattlePlus at the VIP level in
            // the VIP regions or 3 elsewhere, minus iGuildBattleCount from m_GuildMyInfo. With 3
            // allowed and 1 used it returns 2.
            int ret;
            if (GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP() || (GData.CheckCountry_TW() && CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PLATINUM_VIP_SYSTEM)))
            {
                ret = (int)_EXPDATA_.g_VIPGuildBattlePlus.GetExp(GetVIPLevel());
            }
            else
            {
                ret = 3;
            }
            return ret - m_GuildMyInfo.iGuildBattleCount;
        }
        /// <summary>
        /// Replaces the reference; null keeps the current data.
        /// </summary>
        public void LoadPeachClientData(PEACH_TREE_CLIENT_DATA sendData)
        {
            if (sendData == null)
            {
                return;
            }

            m_PeachClientData = sendData;
        }

        /// <summary>
        /// Counts friend entries in FAID_UNACCEPT status.
        /// </summary>
        public int GetUnacceptFriendCount()
        {
            int iUnaccept = 0;

            foreach (CLIENT_FRIEND_DATA data in GData.PlayerParams.m_FriendDatas.Values)
            {
                if (data.dbFriendData.uStatus == (byte)DB_FRIEND_DATA.FAID_UNACCEPT)
                {
                    ++iUnaccept;
                }
            }

            return iUnaccept;
        }

        /// <summary>
        /// True at level 3 or above while tech points remain unspent, or whenever a friend request
        /// is pending.
        /// </summary>
        public bool ShowHintForMenuInfoBtn()
        {
            if (GData.PlayerParams.m_SelfData.nLevel >= 3 &&
                GData.PlayerParams.GetTechPoint() - GData.PlayerParams.GetUsedTechPoint() > 0)
            {
                return true;
            }

            if (GData.PlayerParams.GetUnacceptFriendCount() > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gives one ID per calendar month of server time, treating the server tick as DateTime
        /// ticks: January gives 80000011 and December 80000022.
        /// </summary>
        public uint GetDailyGiftIDByMonth()
        {
            DateTime serverDate = new DateTime(GetServerTimeTicks());

            return (uint)(serverDate.Month + 80000011 - 1);
        }

        public bool CheckBossFightOpen()
        {
            if (GetServerTimeTicks() >= m_DBBossSchedule.lStartTime && GetServerTimeTicks() < m_DBBossSchedule.lEndTime)
            {
                return false;
            }

            return true;
        }

        public bool CheckPointCollectionOpen()
        {
            if (GetServerTimeTicks() >= m_PointCollectionSchedule.lStartTime && GetServerTimeTicks() < m_PointCollectionSchedule.lEndTime)
            {
                return false;
            }

            return true;
        }

        public bool CheckHitWallOpen()
        {
            if (GetServerTimeTicks() >= m_HitWallSchedule.lStartTime && GetServerTimeTicks() < m_HitWallSchedule.lEndTime)
            {
                return false;
            }

            return true;
        }

        public bool CheckImmediateOpen()
        {
            if (GetServerTimeTicks() >= m_ImmediateSchedule.lStartTime && GetServerTimeTicks() < m_ImmediateSchedule.lEndTime)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts with the first three characters of string 4716, which must be at least that long.
        /// It then appends only the largest non-zero part among whole days, hours of the day and
        /// minutes of the hour, with unit string 4717 + index. With 26 h 30 min left that is "1 "
        /// plus string 4717. Under a minute left, or less than one minute past, every part is 0 and
        /// "1" plus string 4719 is appended. Once a full minute has passed, the minute part is
        /// negative and only the prefix is returned.
        /// </summary>
        public string ShowRemain(long endTime)
        {
            long dayticks = 10000000L * 60 * 60 * 24;
            long hourticks = 10000000L * 60 * 60;
            long minticks = 10000000L * 60;
            long remain = endTime - GData.PlayerParams.GetServerTimeTicks();
            string TimeString = _STRINGDATA_.GetString(4716).Substring(0, 3);
            int[] timeparts = new int[] { (int)(remain / dayticks), (int)(remain / hourticks % 24), (int)(remain / minticks % 60) };
            for(int i=0; i<timeparts.Length; ++i)
            {
                if(timeparts[i] > 0)
                {
                    TimeString += timeparts[i] + " " + _STRINGDATA_.GetString((uint)(4717 + i));
                    break;
                }
                else if(timeparts[i] == 0 && i ==timeparts.Length-1)
                {
                    TimeString += "1" + " " + _STRINGDATA_.GetString((uint)(4717 + i));
                }
            }
            return TimeString;
        }

        /// <summary>
        /// Hero badge: -1 when heroes are full; otherwise -2 when interactions remain and the level
        /// reaches LevelLimit.VIP_INTERACTIVE; otherwise 0. &amp;&amp; binds before ?:, so both
        /// conditions gate the -2.
        /// </summary>
        public void CheckHeroFullTip()
        {
            CountObj.ShowCountObj(CountObj.CountType.MENU_HERO, IsHeroFull() ? -1 : GetInteractive() > 0 && m_SelfData.nLevel >= (int)LevelLimit.VIP_INTERACTIVE ? -2 : 0);
        }

        /// <summary>
        /// Item badge: -1 when items are full, else -2 when ShowHintForMainWndBtn holds, else 0.
        /// </summary>
        public void CheckItemFullTip()
        {
            CountObj.ShowCountObj(CountObj.CountType.MAINWND_ITEM, IsItemFull() ? -1 : ShowHintForMainWndBtn() ? -2 : 0);
        }

        /// <summary>
        /// Picture ID for a hero. For rank types 1 and 2, when the hero's group has an awake
        /// picture, the default returns pAwakePicID while bIsAwakePic = true returns the base
        /// uPicid. Every other case returns uPicid as text. A hero or group with no table entry
        /// gives an empty string.
        /// </summary>
        public string GetGroupCharaPic(uint uHeroID, bool bIsAwakePic = false) 
        {
            string charaPic = string.Empty;

            _HERODATA_ data = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);
            if (data == null) { return string.Empty; }

            _HEROGROUPDATA_ pGroup = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(data.uPicid);
            if (pGroup == null) { return string.Empty; }


            //英雄進行特定階級覺醒 - 卡片顯示
            if (data.cRankType == 2 || data.cRankType == 1)
            {
                if (!string.IsNullOrEmpty(pGroup.pAwakePicID))
                {
                    if (!bIsAwakePic)
                    {
                        charaPic = pGroup.pAwakePicID;
                    }
                    else
                    {
                        charaPic = data.uPicid.ToString();
                    }
                }
                else
                {
                    charaPic = data.uPicid.ToString();
                }

            }
            else
            {
                charaPic = data.uPicid.ToString();
            }

            return charaPic;
        }

        /// <summary>
        /// Boss version, keyed by uPicID and cAwaken 1 or 2. The group lookup is dereferenced
        /// without a null check on that branch, so such a boss needs a group entry.
        /// </summary>
        public string GetGroupCharaPic(_BOSSFIGHTDATA_ BossData)
        {
            string charaPic = string.Empty;

            _HEROGROUPDATA_ group = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(BossData.uPicID);

            //英雄進行特定階級覺醒 - 卡片顯示
            if (BossData.cAwaken == 2 || BossData.cAwaken == 1)
            {
                if (!string.IsNullOrEmpty(group.pAwakePicID))
                {
                    charaPic = group.pAwakePicID;
                }
                else
                {
                    charaPic = BossData.uPicID.ToString();
                }
            }
            else
            {
                charaPic = BossData.uPicID.ToString();
            }

            return charaPic;
        }

        /// <summary>
        /// Takes a group (picture) ID directly and returns the folder path
        /// "ResDATA/MERC/&lt;id&gt;/". Here bIsAwakePic = true selects the awake picture, the
        /// reverse of the hero-based helpers. A group with no entry returns an empty string rather
        /// than a path.
        /// </summary>
        public string GetTalkCharaPic(uint uHeroID, bool bIsAwakePic = false)
        {
            string charaPic = string.Empty;

            _HEROGROUPDATA_ pGroup = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(uHeroID);
            if (pGroup == null) { return string.Empty; }

            //英雄進行特定階級覺醒 - 對話顯示
            if (!string.IsNullOrEmpty(pGroup.pAwakePicID))
            {
                if (bIsAwakePic)
                {
                    charaPic = pGroup.pAwakePicID;
                }
                else
                {
                    charaPic = uHeroID.ToString();
                }
            }
            else
            {
                charaPic = uHeroID.ToString();
            }

            return string.Format("{0}/", "ResDATA/MERC/" + charaPic);
        }

        /// <summary>
        /// Same selection as GetGroupCharaPic, wrapped as a folder path: base picture 1203 gives
        /// "ResDATA/MERC/1203/".
        /// </summary>
        public string GetCharaPic(uint uHeroID, bool bIsAwakePic = false)
        {
            string charaPic = string.Empty;

            _HERODATA_ data = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);
            if (data == null) { return string.Empty; }

            _HEROGROUPDATA_ pGroup = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(data.uPicid);
            if (pGroup == null) { return string.Empty; }


            //英雄進行特定階級覺醒 - 卡片顯示
            if (data.cRankType == 2 || data.cRankType == 1)
            {
                if (!string.IsNullOrEmpty(pGroup.pAwakePicID))
                {
                    if (!bIsAwakePic)
                    {
                        charaPic = pGroup.pAwakePicID;
                    }
                    else
                    {
                        charaPic = data.uPicid.ToString();
                    }
                }
                else
                {
                    charaPic = data.uPicid.ToString();
                }

            }
            else
            {
                charaPic = data.uPicid.ToString();
            }

            return string.Format("{0}/", "ResDATA/MERC/" + charaPic);
        }

        /// <summary>
        /// Boss path helper; a group with no entry gives an empty string, otherwise the awake
        /// picture for cAwaken 1 or 2 when the group has one.
        /// </summary>
        public string GetCharaPic(_ADDENDUMBOSSDATA_ BossData)
        {
            string charaPic = string.Empty;

            _HEROGROUPDATA_ group = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(BossData.uPicID);
            if (group == null) { return string.Empty; }

            //英雄進行特定階級覺醒 - 卡片顯示
            if (BossData.cAwaken == 2 || BossData.cAwaken == 1)
            {
                if (!string.IsNullOrEmpty(group.pAwakePicID))
                {
                    charaPic = group.pAwakePicID;
                }
                else
                {
                    charaPic = BossData.uPicID.ToString();
                }
            }
            else
            {
                charaPic = BossData.uPicID.ToString();
            }

            return string.Format("{0}/", "ResDATA/MERC/" + charaPic);
        }

        /// <summary>
        /// Same selection and path as the _ADDENDUMBOSSDATA_ overload, for a _BOSSFIGHTDATA_ boss.
        /// </summary>
        public string GetCharaPic(_BOSSFIGHTDATA_ BossData)
        {
            string charaPic = string.Empty;

            _HEROGROUPDATA_ group = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(BossData.uPicID);
            if (group == null) { return string.Empty; }

            //英雄進行特定階級覺醒 - 卡片顯示
            if (BossData.cAwaken == 2 || BossData.cAwaken == 1)
            {
                if (!string.IsNullOrEmpty(group.pAwakePicID))
                {
                    charaPic = group.pAwakePicID;
                }
                else
                {
                    charaPic = BossData.uPicID.ToString();
                }
            }
            else
            {
                charaPic = BossData.uPicID.ToString();
            }

            return string.Format("{0}/", "ResDATA/MERC/" + charaPic);
        }

        /// <summary>
        /// SD variant. The non-awake choice is the group's uSDPicID rather than the hero's uPicid,
        /// while the awake choice is still pAwakePicID.
        /// </summary>
        public string GetCharaSDPicID(uint uHeroID, bool bIsAwakePic = false)
        {
            string SDPicID = string.Empty;
            _HERODATA_ data = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);
            if (data == null) { return string.Empty; }

            _HEROGROUPDATA_ pGroup = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(data.uPicid);
            if (pGroup == null) { return string.Empty; }

            //英雄進行特定階級覺醒 - 卡片顯示
            if (data.cRankType == 2 || data.cRankType == 1)
            {
                if (!string.IsNullOrEmpty(pGroup.pAwakePicID))
                {
                    if (!bIsAwakePic)
                    {
                        SDPicID = pGroup.pAwakePicID;
                    }
                    else
                    {
                        SDPicID = pGroup.uSDPicID.ToString();
                    }
                }
                else
                {
                    SDPicID = pGroup.uSDPicID.ToString();
                }

            }
            else
            {
                SDPicID = pGroup.uSDPicID.ToString();
            }

            return SDPicID;
        }

        /// <summary>
        /// Boss SD variant: pAwakePicID for cAwaken 1 or 2 when set, otherwise the group's
        /// uSDPicID.
        /// </summary>
        public string GetCharaSDPicID(_BOSSFIGHTDATA_ BossData)
        {
            string SDPicID = string.Empty;

            _HEROGROUPDATA_ group = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(BossData.uPicID);
            if (group == null) { return string.Empty; }

            //英雄進行特定階級覺醒 - 卡片顯示
            if (BossData.cAwaken == 2 || BossData.cAwaken == 1)
            {
                if (!string.IsNullOrEmpty(group.pAwakePicID))
                {
                    SDPicID = group.pAwakePicID;
                }
                else
                {
                    SDPicID = group.uSDPicID.ToString();
                }
            }
            else
            {
                SDPicID = group.uSDPicID.ToString();
            }

            return SDPicID;
        }

        /// <summary>
        /// Chooses between the group's pPicPath and pAwakePicPath with the same rank and flag rules
        /// as GetCharaPic, keyed on whether pAwakePicPath is set.
        /// </summary>
        public string GetCharaPath(uint uHeroID, bool bIsAwakePic = false)
        {
            string charaPath = string.Empty;

            _HERODATA_ data = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);
            if (data == null) { return string.Empty; }

            _HEROGROUPDATA_ pGroup = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(data.uPicid);
            if (pGroup == null) { return string.Empty; }


            //英雄進行特定階級覺醒 - 卡片顯示
            if (data.cRankType == 2 || data.cRankType == 1)
            {
                if (!string.IsNullOrEmpty(pGroup.pAwakePicPath))
                {
                    if (!bIsAwakePic)
                    {
                        charaPath = pGroup.pAwakePicPath;
                    }
                    else
                    {
                        charaPath = pGroup.pPicPath;
                    }
                }
                else
                {
                    charaPath = pGroup.pPicPath;
                }

            }
            else
            {
                charaPath = pGroup.pPicPath;
            }

            return charaPath;
        }

     

        /// <summary>
        /// Boss version: returns pAwakePicPath when cAwaken is 1 or 2 and the group's pAwakePicID
        /// is non-empty, otherwise pPicPath.
        /// </summary>
        public string GetCharaPath(_BOSSFIGHTDATA_ BossData)
        {
            string charaPath = string.Empty;

            _HEROGROUPDATA_ group = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(BossData.uPicID);
            if (group == null) { return string.Empty; }

            if (BossData.cAwaken == 2 || BossData.cAwaken == 1)
            {
                if (!string.IsNullOrEmpty(group.pAwakePicID))
                {
                    charaPath = group.pAwakePicPath;
                }
                else
                {
                    charaPath = group.pPicPath;
                }
            }
            else
            {
                charaPath = group.pPicPath;
            }

            return charaPath;
        }

        //===枚舉===//
        public enum SequenceType : byte
        {
            /// <summary>
            /// Rank is 0 and Lv is 1, so the uninitialized Type field reads as Rank.
            /// </summary>
            Rank,
            Lv
        }
            

        /// <summary>
        /// Byte-backed, numbered from Main = 0; the QuestType field starts at All, which is 4.
        /// </summary>
        public enum QuestSequenceType : byte
        {
            Main,
            Minor,
            Personal,
            Day,
            All,
            Activity
        }
        //=========//
    }
}
