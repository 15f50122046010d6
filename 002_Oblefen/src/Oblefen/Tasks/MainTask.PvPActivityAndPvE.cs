/*
 * Handles server replies about PvP battles and replays, event schedules, activities, and PvE runs.
 * Each handler unpacks protocol.Data into its matching message object and branches on a result
 * code. On success it writes the returned data into GData.PlayerParams and refreshes whichever
 * window is open; otherwise it shows a note by id through SendNote. The PvP start and replay paths
 * both turn server hero records into attacker and defender CHeroData arrays plus a seven-entry
 * buff dictionary, then hand them to MainScreen.self.BeforeOpenPvPBattleWnd. The PvE battle path
 * builds heroes from four fixed slots per side through CreatePvECHero. Windows are reached through
 * the GeneralWnd<T>.m_Self singletons, which most handlers check for null before use.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Oblefen.Tasks
{
    public partial class MainTask : TELRELIN.Tasks.Base.Task
    {

        // 开始PvP战斗
        public void M2C_StartPvPBattle(TELRELIN.Network.ProtocolBase protocol)
        {
            // Only the SUCCESS result builds a battle; every other listed result shows a note, and
            // REFRESH_DEFENDER also updates cached state.
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_StartPvPBattle releData = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_StartPvPBattle();
            releData.Unpack(protocol.Data);
            // The switch has no default branch, so a result value not listed here produces no note
            // and no state change.
            switch (releData.result)
            {
                case TELRELIN.Network.Protocols.GameClient.GameServer.E_PVP_BATTLE_RESULT.SUCCESS:

                    // 战报
                    List<TELRELIN.Network.Protocols.GameClient.GameServer.CHeroData> attackHeros = new List<TELRELIN.Network.Protocols.GameClient.GameServer.CHeroData>();
                    List<TELRELIN.Network.Protocols.GameClient.GameServer.CHeroData> defendHeros = new List<TELRELIN.Network.Protocols.GameClient.GameServer.CHeroData>();
                    // Attacker heroes: each DB_HERO_DATA is wrapped in a CHero so battle values
                    // are derived with the player's tech bonus, and only the resulting CHeroData
                    // is kept for the window.
                    foreach (TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA heroData in releData.pPvPBattle.cPlayerHeros)
                    {
                        // Position comes from the flag bits, tested in the order FU, BU, MU, BACK,
                        // and the first set bit wins; for example, a uFlag with both the BU and MU
                        // bits set gives 1. A hero with none of the four bits keeps 0, the same
                        // value as FU.
                        int location = 0;
                        if (((uint)heroData.uFlag & (uint)TELRELIN.Network.Protocols.GameClient.GameServer.EHeroFlag.HERO_FLAG_BATTLE_FU) != 0)
                            location = 0;
                        else if (((uint)heroData.uFlag & (uint)TELRELIN.Network.Protocols.GameClient.GameServer.EHeroFlag.HERO_FLAG_BATTLE_BU) != 0)
                            location = 1;
                        else if (((uint)heroData.uFlag & (uint)TELRELIN.Network.Protocols.GameClient.GameServer.EHeroFlag.HERO_FLAG_BATTLE_MU) != 0)
                            location = 2;
                        else if (((uint)heroData.uFlag & (uint)TELRELIN.Network.Protocols.GameClient.GameServer.EHeroFlag.HERO_FLAG_BATTLE_BACK) != 0)
                            location = 3;
                        // GetTechBonus is called again for every hero with the same tech ID array,
                        // and TeamIndex(false) marks these heroes as the attacking side.
                        TELRELIN.Battle.CHero hero = new TELRELIN.Battle.CHero(heroData, TELRELIN.GameData._WORKSHOPDATA_.GetTechBonus(releData.pPvPBattle.uPlayerTechDataIDs), location, TELRELIN.Battle.BattleCalc.TeamIndex(false));
                        attackHeros.Add(hero.GetCHeroData);
                    }
                    // Defenders go through the same position mapping but use the defender's tech
                    // IDs and TeamIndex(true), so both sides are built by identical rules apart
                    // from bonus source and team.
                    foreach (TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA heroData in releData.pPvPBattle.cDefenderHeros)
                    {
                        int location = 0;
                        if (((uint)heroData.uFlag & (uint)TELRELIN.Network.Protocols.GameClient.GameServer.EHeroFlag.HERO_FLAG_BATTLE_FU) != 0)
                            location = 0;
                        else if (((uint)heroData.uFlag & (uint)TELRELIN.Network.Protocols.GameClient.GameServer.EHeroFlag.HERO_FLAG_BATTLE_BU) != 0)
                            location = 1;
                        else if (((uint)heroData.uFlag & (uint)TELRELIN.Network.Protocols.GameClient.GameServer.EHeroFlag.HERO_FLAG_BATTLE_MU) != 0)
                            location = 2;
                        else if (((uint)heroData.uFlag & (uint)TELRELIN.Network.Protocols.GameClient.GameServer.EHeroFlag.HERO_FLAG_BATTLE_BACK) != 0)
                            location = 3;
                        // Only GetCHeroData is stored; the CHero object itself is discarded after
                        // each iteration.
                        TELRELIN.Battle.CHero hero = new TELRELIN.Battle.CHero(heroData, TELRELIN.GameData._WORKSHOPDATA_.GetTechBonus(releData.pPvPBattle.uDefenderTechDataIDs), location, TELRELIN.Battle.BattleCalc.TeamIndex(true));
                        defendHeros.Add(hero.GetCHeroData);
                    }

                    // Keys 0 to 6 map in a fixed order to the R, G, B, China, India, Japan, and
                    // Other buff arrays; ToList copies each array into a new list. The keys are
                    // distinct, so Dictionary.Add cannot throw here.
                    Dictionary<byte, List<uint>> buffDict = new Dictionary<byte, List<uint>>();
                    buffDict.Add((byte)0, releData.pPvPBattle.dRBuff.ToList());
                    buffDict.Add((byte)1, releData.pPvPBattle.dGBuff.ToList());
                    buffDict.Add((byte)2, releData.pPvPBattle.dBBuff.ToList());
                    buffDict.Add((byte)3, releData.pPvPBattle.dChinaBuff.ToList());
                    buffDict.Add((byte)4, releData.pPvPBattle.dIndiaBuff.ToList());
                    buffDict.Add((byte)5, releData.pPvPBattle.dJapanBuff.ToList());
                    buffDict.Add((byte)6, releData.pPvPBattle.dOtherBuff.ToList());

                    // The live battle passes the message's own bWinOrLose and iChangeRank and
                    // false as the last argument; the replay path in M2C_SelectPvPReview passes
                    // true there instead.
                    MainScreen.self.BeforeOpenPvPBattleWnd(attackHeros.ToArray(),
                                                            defendHeros.ToArray(),
                                                            releData.pPvPBattle.uPlayerTechDataIDs,
                                                            releData.pPvPBattle.uDefenderTechDataIDs,
                                                            releData.pPvPBattle.nSeed,
                                                            releData.bWinOrLose,
                                                            releData.iChangeRank,
                                                            buffDict,
                                                            false);
                    break;

                // This failure result only shows a note; no cached PvP data is touched.
                case TELRELIN.Network.Protocols.GameClient.GameServer.E_PVP_BATTLE_RESULT.CHANGE_HERO:
                    SendNote(8221, null);
                    break;

                // Besides the note, this result replaces the cached defender list with the
                // server's, so later reads of m_PvPBattleDefenders see the refreshed opponents.
                case TELRELIN.Network.Protocols.GameClient.GameServer.E_PVP_BATTLE_RESULT.REFRESH_DEFENDER:
                    SendNote(8222, null);
                    // 刷新Ranking数据
                    GData.PlayerParams.m_PvPBattleDefenders = releData.defenderPvPDatas;

                    // The open PvP window is refreshed with the player's PvP data, null, and 0L.
                    // When the window is closed, the cache written above is the only place the new
                    // defenders are kept.
                    if (GeneralWnd<PvPWnd>.m_Self != null)
                        GeneralWnd<PvPWnd>.m_Self.SetDefenders(releData.playerPvPData, null, 0L);

                    break;

                case TELRELIN.Network.Protocols.GameClient.GameServer.E_PVP_BATTLE_RESULT.NOT_HAVE_FAMILIAR:
                    SendNote(8223, null);
                    break;

                case TELRELIN.Network.Protocols.GameClient.GameServer.E_PVP_BATTLE_RESULT.NO_MORE_LIMIT:
                    SendNote(8224, null);
                    break;

                case TELRELIN.Network.Protocols.GameClient.GameServer.E_PVP_BATTLE_RESULT.ATTACK_SELF:
                    SendNote(8225, null);
                    break;

                case TELRELIN.Network.Protocols.GameClient.GameServer.E_PVP_BATTLE_RESULT.INVALID_DATA:
                    SendNote(8226, null);
                    break;

                // 回合数满
                case TELRELIN.Network.Protocols.GameClient.GameServer.E_PVP_BATTLE_RESULT.ROUND_VALUE_FULL:
                    // A full round count has its own note id, separate from the 8221 to 8226 range
                    // used by the cases above.
                    SendNote(8250, null);
                    break;
            }
        }

        // 获取战报
        public void M2C_GetPvPReview(TELRELIN.Network.ProtocolBase protocol)
        {
            // The review list is not cached in PlayerParams; if the PvP window is not open when
            // this reply arrives, the data is dropped.
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetPvPReview releData = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetPvPReview();
            releData.Unpack(protocol.Data);

            // ToList hands the window a new list built from the received array.
            if (GeneralWnd<PvPWnd>.m_Self != null)
                GeneralWnd<PvPWnd>.m_Self.ShowBattleReveiw(releData.cPvPReviewDatas.ToList());
        }

        // 回访战斗
        public void M2C_SelectPvPReview(TELRELIN.Network.ProtocolBase protocol)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_SelectPvPReview releData = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_SelectPvPReview();
            releData.Unpack(protocol.Data);

            // A false result ends the handler silently, with no note shown.
            if (releData.result)
            {
                // The review record carries the battle in packed form in pBattle, so it is parsed
                // into a PVP_CREATE_BATTLE first. From there, hero and buff construction matches
                // M2C_StartPvPBattle step for step.
                TELRELIN.Network.Protocols.GameClient.GameServer.PVP_CREATE_BATTLE battleData = new TELRELIN.Network.Protocols.GameClient.GameServer.PVP_CREATE_BATTLE();
                battleData.Parse(releData.cPvPReviewData.pBattle);
                // 战报
                List<TELRELIN.Network.Protocols.GameClient.GameServer.CHeroData> attackHeros = new List<TELRELIN.Network.Protocols.GameClient.GameServer.CHeroData>();
                List<TELRELIN.Network.Protocols.GameClient.GameServer.CHeroData> defendHeros = new List<TELRELIN.Network.Protocols.GameClient.GameServer.CHeroData>();
                // One hero variable is reused by both loops and reassigned on every iteration;
                // only its CHeroData is kept in the lists.
                TELRELIN.Battle.CHero hero;
                foreach (TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA pHero in battleData.cPlayerHeros)
                {
                    int location = 0;
                    // Same flag precedence as in the live battle: FU, then BU, then MU, then BACK,
                    // defaulting to 0 when none is set.
                    if (((uint)pHero.uFlag & (uint)TELRELIN.Network.Protocols.GameClient.GameServer.EHeroFlag.HERO_FLAG_BATTLE_FU) != 0)
                        location = 0;
                    else if (((uint)pHero.uFlag & (uint)TELRELIN.Network.Protocols.GameClient.GameServer.EHeroFlag.HERO_FLAG_BATTLE_BU) != 0)
                        location = 1;
                    else if (((uint)pHero.uFlag & (uint)TELRELIN.Network.Protocols.GameClient.GameServer.EHeroFlag.HERO_FLAG_BATTLE_MU) != 0)
                        location = 2;
                    else if (((uint)pHero.uFlag & (uint)TELRELIN.Network.Protocols.GameClient.GameServer.EHeroFlag.HERO_FLAG_BATTLE_BACK) != 0)
                        location = 3;
                    // The player side of a replay uses the tech IDs saved in the recorded battle,
                    // not the player's current ones.
                    hero = new TELRELIN.Battle.CHero(pHero, TELRELIN.GameData._WORKSHOPDATA_.GetTechBonus(battleData.uPlayerTechDataIDs), location, TELRELIN.Battle.BattleCalc.TeamIndex(false));
                    attackHeros.Add(hero.GetCHeroData);
                }
                foreach (TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA pHero in battleData.cDefenderHeros)
                {
                    int location = 0;
                    if (((uint)pHero.uFlag & (uint)TELRELIN.Network.Protocols.GameClient.GameServer.EHeroFlag.HERO_FLAG_BATTLE_FU) != 0)
                        location = 0;
                    else if (((uint)pHero.uFlag & (uint)TELRELIN.Network.Protocols.GameClient.GameServer.EHeroFlag.HERO_FLAG_BATTLE_BU) != 0)
                        location = 1;
                    else if (((uint)pHero.uFlag & (uint)TELRELIN.Network.Protocols.GameClient.GameServer.EHeroFlag.HERO_FLAG_BATTLE_MU) != 0)
                        location = 2;
                    else if (((uint)pHero.uFlag & (uint)TELRELIN.Network.Protocols.GameClient.GameServer.EHeroFlag.HERO_FLAG_BATTLE_BACK) != 0)
                        location = 3;
                    // Defenders take TeamIndex(true) and the recorded defender tech IDs, mirroring
                    // the live battle setup.
                    hero = new TELRELIN.Battle.CHero(pHero, TELRELIN.GameData._WORKSHOPDATA_.GetTechBonus(battleData.uDefenderTechDataIDs), location, TELRELIN.Battle.BattleCalc.TeamIndex(true));
                    defendHeros.Add(hero.GetCHeroData);
                }

                // Same fixed key-to-buff mapping as the live battle, here taken from the recorded
                // battle.
                Dictionary<byte, List<uint>> buffDict = new Dictionary<byte, List<uint>>();
                buffDict.Add((byte)0, battleData.dRBuff.ToList());
                buffDict.Add((byte)1, battleData.dGBuff.ToList());
                buffDict.Add((byte)2, battleData.dBBuff.ToList());
                buffDict.Add((byte)3, battleData.dChinaBuff.ToList());
                buffDict.Add((byte)4, battleData.dIndiaBuff.ToList());
                buffDict.Add((byte)5, battleData.dJapanBuff.ToList());
                buffDict.Add((byte)6, battleData.dOtherBuff.ToList());

                // The outcome and rank shown come from the review record (bResult and
                // iRankingInt), and the trailing true marks this call as the replay case.
                MainScreen.self.BeforeOpenPvPBattleWnd(attackHeros.ToArray(),
                                                        defendHeros.ToArray(),
                                                        battleData.uPlayerTechDataIDs,
                                                        battleData.uDefenderTechDataIDs,
                                                        battleData.nSeed,
                                                        releData.cPvPReviewData.bResult,
                                                        releData.cPvPReviewData.iRankingInt,
                                                        buffDict,
                                                        true);
            }
        }


        // 获取Boss数据
        public void M2C_GetBasicEventDataFunc(TELRELIN.Network.ProtocolBase protocol)
        {
            // Four event schedules are handled independently, each with its own result byte. A
            // result of 0 stores the received data, 1 resets the cache to a freshly constructed
            // empty object, and any other value leaves the previously cached value untouched.
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetBasicEventData releData = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetBasicEventData();
            releData.Unpack(protocol.Data);

            if (releData.cBossResult == 0)
            {
                // Schedule and fight data are replaced together, so the two cached boss values
                // always come from the same reply.
                GData.PlayerParams.m_DBBossSchedule = releData.aBossSchdule;
                GData.PlayerParams.m_DBBossFightData = releData.aBossFightData;
            }
            else if (releData.cBossResult == 1)
            {
                // A reset stores new default instances rather than null, so code that later reads
                // these fields gets an object either way.
                GData.PlayerParams.m_DBBossSchedule = new TELRELIN.Network.Protocols.GameClient.GameServer.DB_BOSSFIGHTSCHEDULE_DATA();
                GData.PlayerParams.m_DBBossFightData = new TELRELIN.Network.Protocols.GameClient.GameServer.DB_BOSSFIGHT_DATA();
            }

            // Point collection follows the same 0 store, 1 reset, otherwise keep rule.
            if (releData.cPointCollectionResult == 0)
                GData.PlayerParams.m_PointCollectionSchedule = releData.aPointCollectionSchdule;
            else if (releData.cPointCollectionResult == 1)
                GData.PlayerParams.m_PointCollectionSchedule = new TELRELIN.Network.Protocols.GameClient.GameServer.PointCollectionSet();

            // Hit wall follows the same rule with its own result byte.
            if (releData.cHitWallResult == 0)
                GData.PlayerParams.m_HitWallSchedule = releData.aHitWallSchdule;
            else if (releData.cHitWallResult == 1)
                GData.PlayerParams.m_HitWallSchedule = new TELRELIN.Network.Protocols.GameClient.GameServer.DB_HITWALL_SCHEDULE();

            // The immediate schedule follows the same rule; its result and data fields are named
            // cImmdiateResult and aImmdiateSchdule in the message.
            if (releData.cImmdiateResult == 0)
                GData.PlayerParams.m_ImmediateSchedule = releData.aImmdiateSchdule;
            else if (releData.cImmdiateResult == 1)
                GData.PlayerParams.m_ImmediateSchedule = new TELRELIN.Network.Protocols.GameClient.GameServer.DB_IMMEDIATE_SCHEDULE_DATA();
        }

        // 领取PvP奖励
        public void M2C_GetPvPReward(TELRELIN.Network.ProtocolBase protocol)
        {
            // A result of 0 is the only success value; any non-zero result shows the alert for
            // string 8240 and leaves the cached PvP data as it was.
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetPvPReward releData = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetPvPReward();
            releData.Unpack(protocol.Data);

            if (releData.result == 0)
            {
                // The cached PvP record is replaced first, so both the window refresh and the
                // counter below read the post-reward values.
                GData.PlayerParams.m_MyPvPBattleData = releData.playerPvPData;
                // The alert is parented to the main panel at z = -1500 and shows string 5104.
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), TELRELIN.GameData._STRINGDATA_.GetString(5104), null);
                if (GeneralWnd<PvPWnd>.m_Self != null)
                    GeneralWnd<PvPWnd>.m_Self.GetRewardRefresh();

                // The counter value is chosen from the new reward field: iPvPReward 3 gives -2,
                // and iPvPReward 0 gives 0.
                CountObj.ShowCountObj(CountObj.CountType.PVP_GET_REWARD, GData.PlayerParams.m_MyPvPBattleData.iPvPReward > 0 ? -2 : 0);
            }
            else
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), TELRELIN.GameData._STRINGDATA_.GetString(8240), null);
            }
        }

        // 获取活动信息
        public void M2C_GetActivityData(TELRELIN.Network.ProtocolBase protocol)
        {
            // The activity list is replaced before the switch, so it is updated whatever iResult
            // is.
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetActivityData releData = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetActivityData();
            releData.Unpack(protocol.Data);

            // ToList stores a new list built from the received map array.
            GData.PlayerParams.m_ActivityDatas = releData.aActivityMapDatas.ToList();

            switch (releData.iResult)
            {
                case 0:
                    // The per-activity record is upserted under uActivityID only when acc_id is
                    // non-zero. A zero acc_id leaves any existing entry for that activity
                    // unchanged.
                    if (releData.cMyAcrivityData.acc_id != 0)
                    {
                        if (GData.PlayerParams.m_MyActivityData.ContainsKey(releData.uActivityID))
                            GData.PlayerParams.m_MyActivityData[releData.uActivityID] = releData.cMyAcrivityData;
                        else
                            GData.PlayerParams.m_MyActivityData.Add(releData.uActivityID, releData.cMyAcrivityData);
                    }
                    // While NewHandWnd is open, the map picture coroutine is not started.
                    // Otherwise it runs on GData.gameMainObject, so it continues after this
                    // handler returns.
                    if (NewHandWnd.m_Self == null)
                    {
                        GData.gameMainObject.StartCoroutine(ActivityMapWnd.GetPic(releData));
                    }
                    break;

                // Result 1 reopens the map instead: it shows the back button, sets
                // MapWnd2.m_NowPage to 1 before OpenMapWndInner is called, then shows note 8902.
                // All of this is skipped while NewHandWnd is open.
                case 1:
                    if (NewHandWnd.m_Self == null)
                    {
                        MainScreen.self.m_BackKeys.m_BackBtn.gameObject.SetActive(true);
                        MapWnd2.m_NowPage = 1;
                        MainScreen.self.OpenMapWndInner(true, false, false);//显示当前地图内容
                        SendNote(8902, null);
                    }
                    break;
            }

            // The reload window's resend is closed for every result, including values other than 0
            // and 1.
            if (GeneralWnd<ReloadWnd>.m_Self != null)
                GeneralWnd<ReloadWnd>.m_Self.CloseResend();
        }

        // 领取活动奖励
        public void M2C_GetActivityAccItem(TELRELIN.Network.ProtocolBase protocol)
        {
            // Results 0 to 4 are handled below; only 0 changes cached state.
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetActivityAccItem releData = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetActivityAccItem();
            releData.Unpack(protocol.Data);

            switch (releData.bResult)
            {
                case 0:
                    // The same acc_id guard and upsert as in M2C_GetActivityData, keyed here by
                    // act_id.
                    if (releData.cActivityData.acc_id != 0)
                    {
                        if (GData.PlayerParams.m_MyActivityData.ContainsKey(releData.act_id))
                            GData.PlayerParams.m_MyActivityData[releData.act_id] = releData.cActivityData;
                        else
                            GData.PlayerParams.m_MyActivityData.Add(releData.act_id, releData.cActivityData);
                    }

                    // Item data is reloaded only when the reply carries a non-empty array, and
                    // m_ReloadItem is set only in that case.
                    if (releData.aAllItems != null && releData.aAllItems.Length > 0)
                    {
                        GData.PlayerParams.LoadItemData(releData.aAllItems);
                        GData.PlayerParams.m_ReloadItem = true;
                    }

                    // The activity window, if open, is told which activity and item the reward was
                    // claimed for.
                    if (GeneralWnd<ActivityMapWnd>.m_Self != null)
                        GeneralWnd<ActivityMapWnd>.m_Self.ReSetChangeBonusTypeWnd(releData.act_id, releData.itemID);
                    break;

                // Codes 1 to 4 only show notes; note 5323 is also used by M2C_PvEChangeDef result
                // 3.
                case 1:
                    SendNote(8923, null);
                    break;

                case 2:
                    SendNote(5323, null);
                    break;

                case 3:
                    SendNote(8924, null);
                    break;

                case 4:
                    SendNote(8925, null);
                    break;
            }
        }

        // 领取活动宝箱
        public void M2C_GetActivityPointBox(TELRELIN.Network.ProtocolBase protocol)
        {
            // Success is signalled by a non-zero point amount rather than a result code; a zero
            // amount shows note 8927 and leaves activity data unchanged.
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetActivityPointBox releData = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetActivityPointBox();
            releData.Unpack(protocol.Data);

            if (releData.iGetPoint != 0)
            {
                // The same acc_id guard and upsert by act_id as the other activity handlers.
                if (releData.cActivityData.acc_id != 0)
                {
                    if (GData.PlayerParams.m_MyActivityData.ContainsKey(releData.act_id))
                        GData.PlayerParams.m_MyActivityData[releData.act_id] = releData.cActivityData;
                    else
                        GData.PlayerParams.m_MyActivityData.Add(releData.act_id, releData.cActivityData);
                }

                // iGetPoint is passed as the single format argument to string 8926. This alert
                // sits at z = -1300, unlike the -1500 used by the PvP reward alerts.
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1300f), string.Format(TELRELIN.GameData._STRINGDATA_.GetString(8926), releData.iGetPoint), null);
            }
            else
            {
                SendNote(8927, null);
            }
        }

        // PvE数据接收
        public void M2C_PvEData(TELRELIN.Network.ProtocolBase protocol)
        {
            // Result 0 stores the player's PvE state before opening the PvE window, so the window
            // opens with current data; results 1 and 2 only show notes.
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PvEData releData = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PvEData();
            releData.Unpack(protocol.Data);

            switch (releData.iResult)
            {
                case 0:
                    GData.PlayerParams.m_MyPvEBattleData = releData.cMyPvEData;
                    MainScreen.self.OpenPvEWnd();
                    break;

                case 1:
                    SendNote(8308, null);
                    break;

                case 2:
                    SendNote(8309, null);
                    break;
            }
        }

        // PvE重置
        public void M2C_PvEReset(TELRELIN.Network.ProtocolBase protocol)
        {
            // In the success case, state and hero data are stored only while the PvE window is
            // open; if it is closed, the reset data in this reply is not kept.
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PvEReset releData = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PvEReset();
            releData.Unpack(protocol.Data);

            switch (releData.iResult)
            {
                case 0:
                    if (GeneralWnd<PvEWnd>.m_Self != null)
                    {
                        GData.PlayerParams.m_MyPvEBattleData = releData.cMyPvEData;
                        // Hero data is reloaded together with PvE state, so the window refresh
                        // that follows sees both.
                        GData.PlayerParams.LoadHeroData(releData.cHeroDats);
                        GeneralWnd<PvEWnd>.m_Self.SetPvEWnd();
                    }
                    break;

                case 1:
                    // Note 8310 is the shared result-1 note for most PvE handlers in this file.
                    SendNote(8310, null);
                    break;

                case 2:
                    SendNote(8311, null);
                    break;
            }
        }

        // 获取公会友军
        public void M2C_PvELoadGuildMember(TELRELIN.Network.ProtocolBase protocol)
        {
            // Result 0 with zero or one member shows note 8331 instead of opening the member
            // chooser; two or more members are passed to the PvE window.
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PvELoadGuildMember releData = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PvELoadGuildMember();
            releData.Unpack(protocol.Data);

            switch (releData.iResult)
            {
                case 0:
                    // Count() is the LINQ extension, here applied to the received member
                    // collection.
                    if (releData.cMemberObjs.Count() <= 1)
                    {
                        SendNote(8331, null);
                    }
                    else
                    {
                        if (GeneralWnd<PvEWnd>.m_Self != null)
                        {
                            GeneralWnd<PvEWnd>.m_Self.SetGuildMemberObj(releData.cMemberObjs);
                            // After the members are set, the chooser is registered with
                            // MainScreen's back-key handler under PVE_CHOOSE_GUILDMEMBER_WND.
                            // Registration happens only when the PvE window exists.
                            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.PVE_CHOOSE_GUILDMEMBER_WND);
                        }
                    }
                    break;

                case 1:
                    SendNote(8310, null);
                    break;

                case 2:
                    SendNote(8312, null);
                    break;

                case 3:
                    SendNote(8313, null);
                    break;
            }
        }

        // PvE招募友军
        public void M2C_PvEEmploymentFriend(TELRELIN.Network.ProtocolBase protocol)
        {
            // Success updates both PvE state and account resources, then calls ReFreshUIData
            // before the PvE window switches to its guild-choice view.
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PvEEmploymentFriend releData = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PvEEmploymentFriend();
            releData.Unpack(protocol.Data);

            switch (releData.iResult)
            {
                case 0:
                    GData.PlayerParams.m_MyPvEBattleData = releData.cMyPvEData;
                    GData.PlayerParams.SetAccResData(releData.aAccResData);
                    ReFreshUIData();
                    if (GeneralWnd<PvEWnd>.m_Self != null)
                        GeneralWnd<PvEWnd>.m_Self.SetPvEWndByGuildChoose();
                    break;

                case 1:
                    SendNote(8314, null);
                    break;
            }
        }

        // 公会委托 转让
        public void M2C_GetGuildCommission(TELRELIN.Network.ProtocolBase protocol)
        {
            // On success, resources are updated and the UI refreshed before note 8328 is shown
            // with iCost as its argument.
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetGuildCommission releData = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetGuildCommission();
            releData.Unpack(protocol.Data);

            switch (releData.iResult)
            {
                case 0:
                    GData.PlayerParams.SetAccResData(releData.aAccResData);
                    ReFreshUIData();
                    SendNote(8328, new object[] { releData.iCost }, null);
                    break;

                case 1:
                    SendNote(8329, null);
                    break;
            }
        }

        // PvE创建战斗
        public void M2C_PvECreateBattle(TELRELIN.Network.ProtocolBase protocol)
        {
            // Unlike PvP, heroes here are kept as CHero objects, with HP and SP overridden from
            // PvE data by CreatePvECHero.
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PvECreateBattle releData = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PvECreateBattle();
            releData.Unpack(protocol.Data);

            switch (releData.iResult)
            {
                case 0:
                    // 战报
                    List<TELRELIN.Battle.CHero> playerHeros = new List<TELRELIN.Battle.CHero>();
                    // Slot indexes are fixed: FU 0, BU 1, FD 2, BD 3 on both sides. An empty slot,
                    // with lUniqID 0, is skipped, so the arrays can hold fewer than four heroes.
                    List<TELRELIN.Battle.CHero> defendHeros = new List<TELRELIN.Battle.CHero>();
                    // 前卫者
                    if (releData.pBattle.cPlayerHeroFU.lUniqID != 0)
                    {
                        // Every player slot uses the bonus from uPlayerTechDataIDs; player heroes
                        // are included regardless of their iPvE_HP.
                        TELRELIN.Battle.CHero hero = CreatePvECHero(releData.pBattle.cPlayerHeroFU, TELRELIN.GameData._WORKSHOPDATA_.GetTechBonus(releData.pBattle.uPlayerTechDataIDs), 0, false);
                        playerHeros.Add(hero);
                    }

                    // 中卫者
                    if (releData.pBattle.cPlayerHeroBU.lUniqID != 0)
                    {
                        TELRELIN.Battle.CHero hero = CreatePvECHero(releData.pBattle.cPlayerHeroBU, TELRELIN.GameData._WORKSHOPDATA_.GetTechBonus(releData.pBattle.uPlayerTechDataIDs), 1, false);
                        playerHeros.Add(hero);
                    }

                    // 前锋者
                    if (releData.pBattle.cPlayerHeroFD.lUniqID != 0)
                    {
                        TELRELIN.Battle.CHero hero = CreatePvECHero(releData.pBattle.cPlayerHeroFD, TELRELIN.GameData._WORKSHOPDATA_.GetTechBonus(releData.pBattle.uPlayerTechDataIDs), 2, false);
                        playerHeros.Add(hero);
                    }

                    // 后卫者
                    if (releData.pBattle.cPlayerHeroBD.lUniqID != 0)
                    {
                        TELRELIN.Battle.CHero hero = CreatePvECHero(releData.pBattle.cPlayerHeroBD, TELRELIN.GameData._WORKSHOPDATA_.GetTechBonus(releData.pBattle.uPlayerTechDataIDs), 3, false);
                        playerHeros.Add(hero);
                    }

                    // 前卫者
                    if (releData.pBattle.cDefenderHeroFU.lUniqID != 0 && releData.pBattle.cDefenderHeroFU.iPvE_HP != 0)
                    {
                        // A defender is added only when both lUniqID and iPvE_HP are non-zero, so
                        // a defeated enemy at 0 HP is left out. A value of -1 passes this check
                        // and becomes full HP in CreatePvECHero. Defender bonuses come from
                        // GetTechBonus(null).
                        TELRELIN.Battle.CHero hero = CreatePvECHero(releData.pBattle.cDefenderHeroFU, TELRELIN.GameData._WORKSHOPDATA_.GetTechBonus(null), 0, true);
                        defendHeros.Add(hero);
                    }

                    // 中卫者
                    if (releData.pBattle.cDefenderHeroBU.lUniqID != 0 && releData.pBattle.cDefenderHeroBU.iPvE_HP != 0)
                    {
                        TELRELIN.Battle.CHero hero = CreatePvECHero(releData.pBattle.cDefenderHeroBU, TELRELIN.GameData._WORKSHOPDATA_.GetTechBonus(null), 1, true);
                        defendHeros.Add(hero);
                    }

                    // 前锋者
                    if (releData.pBattle.cDefenderHeroFD.lUniqID != 0 && releData.pBattle.cDefenderHeroFD.iPvE_HP != 0)
                    {
                        TELRELIN.Battle.CHero hero = CreatePvECHero(releData.pBattle.cDefenderHeroFD, TELRELIN.GameData._WORKSHOPDATA_.GetTechBonus(null), 2, true);
                        defendHeros.Add(hero);
                    }

                    // 后卫者
                    if (releData.pBattle.cDefenderHeroBD.lUniqID != 0 && releData.pBattle.cDefenderHeroBD.iPvE_HP != 0)
                    {
                        TELRELIN.Battle.CHero hero = CreatePvECHero(releData.pBattle.cDefenderHeroBD, TELRELIN.GameData._WORKSHOPDATA_.GetTechBonus(null), 3, true);
                        defendHeros.Add(hero);
                    }

                    // Only the player tech IDs and seed are passed; the PvE battle window receives
                    // no buff dictionary and no defender tech IDs.
                    MainScreen.self.BeforeOpenPvEBattleWnd(playerHeros.ToArray(),
                                                            defendHeros.ToArray(),
                                                            releData.pBattle.uPlayerTechDataIDs,
                                                            releData.pBattle.nSeed);
                    break;

                case 1:
                    SendNote(8310, null);
                    break;

                case 2:
                    SendNote(8315, null);
                    break;
            }
        }

        // 创建pve职业信息
        private TELRELIN.Battle.CHero CreatePvECHero(TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA aDBHero, TELRELIN.Network.Protocols.GameClient.GameServer.TechBonus cTechBonu, int index, bool team)
        {
            // The base CHero is built first so nHPMax is available. iPvE_HP -1 then means full
            // health: with nHPMax 1200, -1 gives nHP 1200, while 350 gives 350. SP is copied as
            // is, with no such special value.
            TELRELIN.Battle.CHero cHero = new TELRELIN.Battle.CHero(aDBHero, cTechBonu, index, TELRELIN.Battle.BattleCalc.TeamIndex(team));
            cHero.nHP = aDBHero.iPvE_HP == -1 ? cHero.nHPMax : aDBHero.iPvE_HP;
            cHero.nSP = aDBHero.iPvE_SP;
            return cHero;
        }

        // 领取宝箱
        public void M2C_PvEGetChest(TELRELIN.Network.ProtocolBase protocol)
        {
            // On success, PvE state is stored and a reward text is built from item names plus an
            // optional bonus count, then shown through note 8316.
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PvEGetChest releData = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PvEGetChest();
            releData.Unpack(protocol.Data);

            switch (releData.iResult)
            {
                case 0:
                    GData.PlayerParams.m_MyPvEBattleData = releData.cMyPvEData;
                    string tip = string.Empty;
                    // The separator is added by index before the item lookup. Items A and B give
                    // "A, B", and iBonus 5 then appends ", " plus string 8317 plus "x5".
                    for (int i = 0; i < releData.aItemArray.Count(); i++)
                    {
                        if (i != 0)
                            tip += ", ";

                        TELRELIN.GameData._ITEMDATA_ item = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(releData.aItemArray[i]);
                        // An item id with no game data entry contributes no name.
                        if (item == null) { continue; }
                        tip += item.pName;
                    }
                    if (releData.iBonus != 0)
                        tip += ", " + TELRELIN.GameData._STRINGDATA_.GetString(8317) + "x" + releData.iBonus;
                    SendNote(8316, new object[] { tip }, null);
                    // The PvE window is dereferenced directly here, so this result expects that
                    // window to be open.
                    GeneralWnd<PvEWnd>.m_Self.SetPvEWnd();
                    break;

                case 1:
                    SendNote(8310, null);
                    break;

                case 2:
                    SendNote(8320, null);
                    break;

                case 3:
                    SendNote(8321, null);
                    break;
            }
        }

        // 复活
        public void M2C_PvERebirth(TELRELIN.Network.ProtocolBase protocol)
        {
            // Success stores PvE state and reloads heroes, then refreshes the party alert window
            // if it is open.
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PvERebirth releData = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PvERebirth();
            releData.Unpack(protocol.Data);

            switch (releData.iResult)
            {
                case 0:
                    GData.PlayerParams.m_MyPvEBattleData = releData.cMyPvEData;
                    GData.PlayerParams.LoadHeroData(releData.cHeroDats);
                    if (GeneralWnd<AlertPartyWnd>.m_Self != null)
                        GeneralWnd<AlertPartyWnd>.m_Self.UpdatePvEData();
                    break;

                case 1:
                    SendNote(8310, null);
                    break;

                case 2:
                    SendNote(8322, null);
                    break;
            }
        }

        // 替换防卫员
        public void M2C_PvEChangeDef(TELRELIN.Network.ProtocolBase protocol)
        {
            // Result 0 also expects the PvE window to be open, since OpenPvEMainWnd is called
            // without a null check.
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PvEChangeDef releData = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PvEChangeDef();
            releData.Unpack(protocol.Data);

            switch (releData.iResult)
            {
                case 0:
                    // State, resources, and UI are refreshed before the window reopens and note
                    // 8340 is shown.
                    GData.PlayerParams.m_MyPvEBattleData = releData.cMyPvEData;
                    GData.PlayerParams.SetAccResData(releData.aAccResData);
                    ReFreshUIData();
                    GeneralWnd<PvEWnd>.m_Self.OpenPvEMainWnd();
                    SendNote(8340, null);
                    break;
                case 1:
                    SendNote(8310, null);
                    break;
                case 2:
                    SendNote(4317, null);
                    break;
                case 3:
                    SendNote(5323, null);
                    break;
                case 4:
                    // Result 4 shows no note; it sends the player to the charge point instead.
                    GoToChargePoint();
                    break;
            }
        }

        // 获取PvP和PvE存档
        public void M2C_GetPvPAndPvEData(TELRELIN.Network.ProtocolBase protocol)
        {
            // Both battle records are cached before the follow-up packet is posted.
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetPvPAndPvEData releData = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetPvPAndPvEData();
            releData.Unpack(protocol.Data);

            GData.PlayerParams.m_MyPvPBattleData = releData.playerPvPData;
            GData.PlayerParams.m_MyPvEBattleData = releData.myPvEData;
            // lIsReadTime comes from PlayerPrefs key "GuildIsReadTime", which is read twice. An
            // absent key yields an empty string and sends 0; otherwise the text is parsed as a
            // 64-bit integer, so "12345" sends 12345L.
            TELRELIN.NetworkTasks.NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetCountByBtnMenuWnd { lIsReadTime = PlayerPrefs.GetString("GuildIsReadTime") != string.Empty ? System.Convert.ToInt64(PlayerPrefs.GetString("GuildIsReadTime")) : 0 });
        }
    }
}
