/*
 * Handles server replies about guild membership, guild leadership, guild and boss battles, boss
 * action points, hero affection and hero renaming for the partial MainTask. Each handler creates
 * the matching message object, fills it from protocol.Data with Unpack, then branches on a result
 * field. The branches that carry data write shared state in GData.PlayerParams or MainScreen.self
 * and refresh whichever GeneralWnd<T>.m_Self window is registered. The other branches only show a
 * note by numeric id through SendNote. Each window refresh sits behind a null check on m_Self, so
 * a reply that arrives while that window is absent changes only stored data. Several boss replies
 * answer by posting a fresh C2M_GetBossFightData request.
 */
using System.Collections.Generic;
using System.Text;
using TELRELIN.Network;
using TELRELIN.Battle;
using UnityEngine;

using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Tasks.Base;
using CtlNetwork = TELRELIN.NetworkTasks.NetworkTask;
using TELRELIN.GameData;
namespace Oblefen.Tasks
{
    public partial class MainTask : TELRELIN.Tasks.Base.Task
    {
        /// <summary>
        /// Codes 0 and 1 run the same steps and differ only in the note id: drop the
        /// pending-application counter and re-init the member window in RECRUIT mode from
        /// pro.memberObjs. Codes 2 to 8 only show a note, and any other code does nothing at all.
        /// </summary>
        public void M2C_ReplyGuildRecruit(ProtocolBase protocol)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_ReplyGuildRecruit pro = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_ReplyGuildRecruit();
            // Unpack has to run before aResult or memberObjs are read, because a freshly built
            // message holds only default field values.
            pro.Unpack(protocol.Data);
            if (pro.aResult == 0)
            {
                SendNote(5441, null);
                // Each reply accounts for one application, so the counter drops by exactly one,
                // for example from 3 to 2.
                MainScreen.self.m_GuildApplyNum--;
                // Called after the counter change, so it runs with the updated value already in
                // place.
                GData.PlayerParams.CheckItemFullTip();
                // The member window is rebuilt only when an instance is registered, so a closed
                // window is not touched.
                if (GeneralWnd<GuildMemberWnd>.m_Self != null)
                {
                    GeneralWnd<GuildMemberWnd>.m_Self.Init(pro.memberObjs, GuildMemberWnd.WNDTYPE.RECRUIT);
                }
            }
            else if (pro.aResult == 1)
            {
                // Same path as code 0 apart from the note id.
                SendNote(5442, null);
                MainScreen.self.m_GuildApplyNum--;
                GData.PlayerParams.CheckItemFullTip();
                if (GeneralWnd<GuildMemberWnd>.m_Self != null)
                {
                    GeneralWnd<GuildMemberWnd>.m_Self.Init(pro.memberObjs, GuildMemberWnd.WNDTYPE.RECRUIT);
                }
            }
            else if (pro.aResult == 2)
            {
                // From here on each branch only shows a note and leaves the counter and the window
                // unchanged. The branches test distinct values, so their order does not matter.
                SendNote(5422, null);
            }
            else if (pro.aResult == 5)
            {
                SendNote(5440, null);
            }
            else if (pro.aResult == 4)
            {
                SendNote(5447, null);
            }
            else if (pro.aResult == 8)
            {
                SendNote(5449, null);
            }
            else if (pro.aResult == 6)
            {
                SendNote(5448, null);
            }
            else if (pro.aResult == 7)
            {
                SendNote(5423, null);
            }
            else if (pro.aResult == 3)
            {
                SendNote(5424, null);
            }

        }

        /// <summary>
        /// Codes 0 and 1 re-init the member window in MEMBER mode from pro.memberObjs with
        /// different notes. Codes 2 to 5 only show a note, and other codes do nothing. Unlike the
        /// recruit reply, no counter or PlayerParams data is changed here.
        /// </summary>
        public void M2C_ChangeMemberType(ProtocolBase protocol)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_ChangeMemberType pro = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_ChangeMemberType();
            pro.Unpack(protocol.Data);
            if (pro.aResult == 0)
            {
                SendNote(5458, null);
                if (GeneralWnd<GuildMemberWnd>.m_Self != null)
                {
                    GeneralWnd<GuildMemberWnd>.m_Self.Init(pro.memberObjs, GuildMemberWnd.WNDTYPE.MEMBER);
                }
            }
            else if (pro.aResult == 1)
            {
                SendNote(7003, null);
                if (GeneralWnd<GuildMemberWnd>.m_Self != null)
                {
                    GeneralWnd<GuildMemberWnd>.m_Self.Init(pro.memberObjs, GuildMemberWnd.WNDTYPE.MEMBER);
                }
            }
            else if (pro.aResult == 5)
            {
                SendNote(5459, null);
            }
            else if (pro.aResult == 4)
            {
                SendNote(5460, null);
            }
            else if (pro.aResult == 3)
            {
                // Codes 3 and 2 both show note 5462.
                SendNote(5462, null);
            }
            else if (pro.aResult == 2)
            {
                SendNote(5462, null);
            }

        }

        /// <summary>
        /// Codes 0 and 1 share one path: clear the guild counters, replace the guild info from
        /// pro.myGuildInfo and return to the main window. Codes 2 to 5 only show a note.
        /// </summary>
        public void M2C_DropGuild(ProtocolBase protocol)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DropGuild pro = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DropGuild();
            pro.Unpack(protocol.Data);
            if (pro.aResult == 0)
            {
                SendNote(5456, null);
                // Both counters are set to zero, not decremented, and the guild info is replaced a
                // few lines below in the same branch.
                MainScreen.self.m_GuildApplyNum = 0;
                MainScreen.self.m_NoReadGuildMsgCount = 0;
                GData.PlayerParams.CheckItemFullTip();
                GData.PlayerParams.UpdateGuildInfo(pro.myGuildInfo);
                // Opened last, so the main window comes up after every counter and the guild info
                // hold their new values.
                MainScreen.self.OpenMainWnd();
            }
            else if (pro.aResult == 1)
            {
                SendNote(5457, null);
                MainScreen.self.m_GuildApplyNum = 0;
                MainScreen.self.m_NoReadGuildMsgCount = 0;
                GData.PlayerParams.CheckItemFullTip();
                GData.PlayerParams.UpdateGuildInfo(pro.myGuildInfo);
                MainScreen.self.OpenMainWnd();
            }
            else if (pro.aResult == 2)
            {
                SendNote(5465, null);
            }
            else if (pro.aResult == 3)
            {
                SendNote(5466, null);
            }
            else if (pro.aResult == 4)
            {
                SendNote(5467, null);
            }
            else if (pro.aResult == 5)
            {
                SendNote(5468, null);
            }
        }

        /// <summary>
        /// Switches on pro.result rather than aResult. On 0 it replaces the guild info, refreshes
        /// the local player's own member entry and rebuilds the member window. Codes 1 to 4 map to
        /// notes, and every other value, negative ones included, falls to note 5465.
        /// </summary>
        public void M2C_DoUsurpTheThrone(ProtocolBase protocol)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DoUsurpTheThrone pro = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DoUsurpTheThrone();
            pro.Unpack(protocol.Data);
            switch(pro.result)
            {
                case 0:
                    SendNote(7038);
                    // The guild info is written before the member scan, so both pieces of guild
                    // data are updated within the same branch.
                    GData.PlayerParams.UpdateGuildInfo(pro.newGuildInfo);
                    // Scans every member and matches lAid against the local login_id. If no entry
                    // matches, the player's own member info stays as it was. If several matched,
                    // each would be applied in list order and the last would remain.
                    foreach(TELRELIN.Network.Protocols.GameClient.GameServer.MemberObj obj in pro.cMemberObjs)
                    {
                        if(obj.lAid == GData.PlayerParams.m_SelfData.login_id)
                        {
                            GData.PlayerParams.UpdateGuildMyInfo(obj);
                        }
                    }
                    if (GeneralWnd<GuildMemberWnd>.m_Self != null)
                    {
                        // The window gets the whole cMemberObjs list, the player's own entry
                        // included.
                        GeneralWnd<GuildMemberWnd>.m_Self.Init(pro.cMemberObjs, GuildMemberWnd.WNDTYPE.MEMBER);
                    }

                    break;
                case 1:
                    SendNote(5467);
                    break;
                case 2:
                    SendNote(7031);
                    break;
                case 3:
                    SendNote(5468);
                    break;
                case 4:
                    // The object array passes arguments to note 7035, here the single value 7.
                    SendNote(7035, new object[] { 7 });
                    break;
                default:
                    SendNote(5465);
                    break;
            }
        }

        /// <summary>
        /// On 0 only the member window is rebuilt from cMemberObjs. Unlike the usurp and reset
        /// replies, no guild info or own-member data is written. Codes 1 to 5 map to notes, and
        /// other values default to 5465.
        /// </summary>
        public void M2C_SetReserveLeader(ProtocolBase protocol)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_SetReserveLeader pro = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_SetReserveLeader();
            pro.Unpack(protocol.Data);
            switch (pro.result)
            {
                case 0:
                    SendNote(7036);
                    if (GeneralWnd<GuildMemberWnd>.m_Self != null)
                    {
                        GeneralWnd<GuildMemberWnd>.m_Self.Init(pro.cMemberObjs, GuildMemberWnd.WNDTYPE.MEMBER);
                    }
                    break;
                case 1:
                    SendNote(5467);
                    break;
                case 2:
                    SendNote(7031);
                    break;
                case 3:
                    SendNote(5468);
                    break;
                case 4:
                    SendNote(7032);
                    break;
                case 5:
                    SendNote(7033);
                    break;
                default:
                    SendNote(5465);
                    break;
            }
        }

        /// <summary>
        /// Same shape as the reserve-leader reply: 0 rebuilds the member window, codes 1 to 4 show
        /// notes, and other values show 5465.
        /// </summary>
        public void M2C_RecallReserveLeader(ProtocolBase protocol)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_RecallReserveLeader pro = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_RecallReserveLeader();
            pro.Unpack(protocol.Data);
            switch (pro.result)
            {
                case 0:
                    SendNote(7042);
                    if (GeneralWnd<GuildMemberWnd>.m_Self != null)
                    {
                        GeneralWnd<GuildMemberWnd>.m_Self.Init(pro.cMemberObjs, GuildMemberWnd.WNDTYPE.MEMBER);
                    }
                    break;
                case 1:
                    SendNote(5467);
                    break;
                case 2:
                    SendNote(7031);
                    break;
                case 3:
                    SendNote(5468);
                    break;
                case 4:
                    SendNote(7043);
                    break;
                default:
                    SendNote(5465);
                    break;
            }
        }

        /// <summary>
        /// The code 0 path matches the usurp reply: replace the guild info, update the local
        /// player's own entry found by login_id, then rebuild the member window. Code 5 passes the
        /// value 15 as the note argument.
        /// </summary>
        public void M2C_ResetLeader(ProtocolBase protocol)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_ResetLeader pro = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_ResetLeader();
            pro.Unpack(protocol.Data);
            switch (pro.result)
            {
                case 0:
                    SendNote(7037);
                    GData.PlayerParams.UpdateGuildInfo(pro.newGuildInfo);
                    foreach(TELRELIN.Network.Protocols.GameClient.GameServer.MemberObj obj in pro.cMemberObjs)
                    {
                        if(obj.lAid == GData.PlayerParams.m_SelfData.login_id)
                        {
                            GData.PlayerParams.UpdateGuildMyInfo(obj);
                        }
                    }
                    if (GeneralWnd<GuildMemberWnd>.m_Self != null)
                    {
                        GeneralWnd<GuildMemberWnd>.m_Self.Init(pro.cMemberObjs, GuildMemberWnd.WNDTYPE.MEMBER);
                    }
                    break;
                case 1:
                    SendNote(5467);
                    break;
                case 2:
                    SendNote(7031);
                    break;
                case 3:
                    SendNote(5468);
                    break;
                case 4:
                    SendNote(7039);
                    break;
                case 5:
                    SendNote(7034, new object[] { 15 });
                    break;
                default:
                    SendNote(5465);
                    break;
            }

        }

        /// <summary>
        /// On iResult 0 it turns up to four hero slots of pro.pBattle.cPlayerHeros into CHero
        /// objects and hands them, with the map id, drop-rate bonus, seed, tech ids and wave items,
        /// to MainScreen.BeforeOpenGuildBattleWnd. Indices 0 to 3 are read directly, so the array
        /// needs at least four entries. Codes 1 to 6 show notes, and any other code shows 5216.
        /// </summary>
        public void M2C_GuildCreateBattle(ProtocolBase protocol)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GuildCreateBattle pro = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GuildCreateBattle();
            pro.Unpack(protocol.Data);
            switch(pro.iResult)
            {
                case 0:
                    System.Collections.Generic.List<CHero> _myHeroes = new System.Collections.Generic.List<CHero>();
                    // A slot whose lUniqID is 0 is skipped. The slot index is still passed as the
                    // third CHero argument, so with slots 0 and 2 filled the list holds two heroes
                    // built with indices 0 and 2.
                    if(pro.pBattle.cPlayerHeros[0].lUniqID != 0)
                    {
                        // GetTechBonus is called once per filled slot with the same tech ids, and
                        // every hero gets BattleCalc.TeamIndex(false).
                        CHero newHero = new CHero(pro.pBattle.cPlayerHeros[0], _WORKSHOPDATA_.GetTechBonus(pro.pBattle.uPlayerTechDataIDs), 0, BattleCalc.TeamIndex(false));
                        _myHeroes.Add(newHero);
                    }
                    if(pro.pBattle.cPlayerHeros[1].lUniqID != 0)
                    {
                        CHero newHero = new CHero(pro.pBattle.cPlayerHeros[1], _WORKSHOPDATA_.GetTechBonus(pro.pBattle.uPlayerTechDataIDs), 1, BattleCalc.TeamIndex(false));
                        _myHeroes.Add(newHero);
                    }
                    if (pro.pBattle.cPlayerHeros[2].lUniqID != 0)
                    {
                        CHero newHero = new CHero(pro.pBattle.cPlayerHeros[2], _WORKSHOPDATA_.GetTechBonus(pro.pBattle.uPlayerTechDataIDs), 2, BattleCalc.TeamIndex(false));
                        _myHeroes.Add(newHero);
                    }
                    if (pro.pBattle.cPlayerHeros[3].lUniqID != 0)
                    {
                        CHero newHero = new CHero(pro.pBattle.cPlayerHeros[3], _WORKSHOPDATA_.GetTechBonus(pro.pBattle.uPlayerTechDataIDs), 3, BattleCalc.TeamIndex(false));
                        _myHeroes.Add(newHero);
                    }

                    // If all four slots are empty, an empty array is passed on.
                    MainScreen.self.BeforeOpenGuildBattleWnd(_myHeroes.ToArray(), pro.pBattle.uMapID, pro.pBattle.fDropRateBonus, pro.pBattle.nSeed, pro.pBattle.uPlayerTechDataIDs, pro.pBattle.cGetWaveDataItems);
                    break;
                case 1:
                    SendNote(5465);
                    break;
                case 2:
                    SendNote(5467);
                    break;
                case 3:
                    SendNote(7031);
                    break;
                case 4:
                    SendNote(5468);
                    break;
                case 5:
                    SendNote(2426);
                    break;
                case 6:
                    SendNote(2427);
                    break;
                default:
                    SendNote(5216);
                    break;
            }
        }

        /// <summary>
        /// On 0 it stores the new boss fight data, reloads items, flags the item reload, stores
        /// points data, refreshes the UI and then shows note 9014. Codes 1 to 4 only show notes,
        /// and unknown codes do nothing.
        /// </summary>
        public void M2C_BuyBossAPFunc(ProtocolBase protocol)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_BuyBossAP pro = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_BuyBossAP();
            pro.Unpack(protocol.Data);
            switch(pro.bResult)
            {
                case 0:
                    // The boss data object from the message is assigned directly to
                    // m_DBBossFightData.
                    GData.PlayerParams.m_DBBossFightData = pro.cBossData;
                    GData.PlayerParams.LoadItemData(pro.aAllItems);
                    // m_ReloadItem is set right after LoadItemData, the same pairing used by every
                    // handler here that loads items.
                    GData.PlayerParams.m_ReloadItem = true;
                    GData.PlayerParams.SetPointsData(pro.cPointsData);
                    // The refresh comes after all three PlayerParams writes, so the UI is
                    // refreshed with the boss, item and points data already stored.
                    this.ReFreshUIData();
                    this.SendNote(9014);
                    break;
                case 1:
                    this.SendNote(5323);
                    break;
                case 2:
                    this.SendNote(8902);
                    break;
                case 3:
                    this.SendNote(9023);
                    break;
                case 4:
                    this.SendNote(1216);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// On 0 it passes the boss data to the open boss window and registers a back-key entry.
        /// Codes 3 and 5 post a new C2M_GetBossFightData request and show a note. Every other code
        /// is ignored.
        /// </summary>
        public void M2C_GetChallengeBossDataFunc(ProtocolBase protocol)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetChallengeBossData pro = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetChallengeBossData();
            pro.Unpack(protocol.Data);
            if(pro.cResult == 0)
            {
                if (GeneralWnd<BossFightWnd>.m_Self != null)
                {
                    GeneralWnd<BossFightWnd>.m_Self.SetMainHeroPic(pro.BossData);
                    // The back-key entry is added inside the same null check, so nothing is
                    // registered when the boss window is absent.
                    MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.BOSSFIGHTWND, BackKeys.BackBtnType.BOSSFIGHT_CHALLANGE);
                }
            }
            else if (pro.cResult == 3)
            {
                // A new, empty request object is built for each reply and posted before the note
                // is shown.
                TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetBossFightData pro2 = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetBossFightData();
                TELRELIN.NetworkTasks.NetworkTask.PostPacket(pro2);
                this.SendNote(9345);
            }
            else if (pro.cResult == 5)
            {
                TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetBossFightData pro2 = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetBossFightData();
                TELRELIN.NetworkTasks.NetworkTask.PostPacket(pro2);
                this.SendNote(9337);
            }
        }

        /// <summary>
        /// Code 0 builds the hero list the same way as the guild battle reply and opens the boss
        /// battle. Code 4 calls the open boss window's OnGetAPBtn with a null argument. Codes 5 and
        /// 6 refetch boss data. Codes 1 to 3 only show notes.
        /// </summary>
        public void M2C_BossCreateBattleFunc(ProtocolBase protocol)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_BossCreateBattle pro = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_BossCreateBattle();
            pro.Unpack(protocol.Data);
            if (pro.cResult == 1)
            {
                this.SendNote(9336);
            }
            else if (pro.cResult == 2)
            {
                this.SendNote(5323);
            }
            else if (pro.cResult == 3)
            {
                this.SendNote(9043);
            }
            else if (pro.cResult == 0)
            {
                System.Collections.Generic.List<CHero> _myHeroes = new System.Collections.Generic.List<CHero>();
                // Same slot rule as the guild battle: empty slots (lUniqID 0) are skipped, and
                // filled ones keep their index 0 to 3.
                if (pro.pBattle.cPlayerHeros[0].lUniqID != 0)
                {
                    CHero newHero = new CHero(pro.pBattle.cPlayerHeros[0], _WORKSHOPDATA_.GetTechBonus(pro.pBattle.uPlayerTechDataIDs), 0, BattleCalc.TeamIndex(false));
                    _myHeroes.Add(newHero);
                }
                if (pro.pBattle.cPlayerHeros[1].lUniqID != 0)
                {
                    CHero newHero = new CHero(pro.pBattle.cPlayerHeros[1], _WORKSHOPDATA_.GetTechBonus(pro.pBattle.uPlayerTechDataIDs), 1, BattleCalc.TeamIndex(false));
                    _myHeroes.Add(newHero);
                }
                if (pro.pBattle.cPlayerHeros[2].lUniqID != 0)
                {
                    CHero newHero = new CHero(pro.pBattle.cPlayerHeros[2], _WORKSHOPDATA_.GetTechBonus(pro.pBattle.uPlayerTechDataIDs), 2, BattleCalc.TeamIndex(false));
                    _myHeroes.Add(newHero);
                }
                if (pro.pBattle.cPlayerHeros[3].lUniqID != 0)
                {
                    CHero newHero = new CHero(pro.pBattle.cPlayerHeros[3], _WORKSHOPDATA_.GetTechBonus(pro.pBattle.uPlayerTechDataIDs), 3, BattleCalc.TeamIndex(false));
                    _myHeroes.Add(newHero);
                }
                // Unlike the guild battle call, this passes BossData and no drop-rate bonus or
                // wave items.
                MainScreen.self.BeforeOpenBossFightBattleWnd(_myHeroes.ToArray(), pro.pBattle.uMapID, pro.pBattle.nSeed, pro.pBattle.uPlayerTechDataIDs, pro.pBattle.BossData);
            }
            else if (pro.cResult == 4)
            {
                if (GeneralWnd<BossFightWnd>.m_Self != null)
                {
                    GeneralWnd<BossFightWnd>.m_Self.OnGetAPBtn(null);
                }
            }
            else if (pro.cResult == 6)
            {
                // Code 6 refetches with note 9345 and code 5 with note 9337, the same pair the
                // challenge-data reply uses for codes 3 and 5.
                TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetBossFightData pro3 = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetBossFightData();
                TELRELIN.NetworkTasks.NetworkTask.PostPacket(pro3);
                this.SendNote(9345);
            }
            else if (pro.cResult == 5)
            {
                TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetBossFightData pro3 = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetBossFightData();
                TELRELIN.NetworkTasks.NetworkTask.PostPacket(pro3);
                this.SendNote(9337);
            }
        }
        /// <summary>
        /// Codes 0, 1 and 2 share one path. It copies the hero's five stored feeling values,
        /// applies the new feeling and self data, then updates InteractiveWnd when bAction is 7 and
        /// PrincessWnd otherwise. Code 4 routes the same way to SetBuyInteractive without writing
        /// player data. Codes 3 and 5 only show notes, and any other value does nothing.
        /// </summary>
        public void M2C_PrincessMaker(ProtocolBase protocol)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PrincessMaker pro = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PrincessMaker();
            pro.Unpack(protocol.Data);
            switch (pro.result)
            {
                case 0:
                case 1:
                case 2:
                    // All five entries stay 0 when the dictionary is null, has no entry for
                    // uPic_XID, or holds a null entry.
                    int[] tempDatas = new int[5];
                    TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_FEELING db_HeroFeeling;
                    // The null check on m_HeroFeelings comes first, so TryGetValue is never called
                    // on a null dictionary.
                    if (GData.PlayerParams.m_HeroFeelings != null && GData.PlayerParams.m_HeroFeelings.TryGetValue(pro.cHerofeeling.uPic_XID, out db_HeroFeeling) && db_HeroFeeling != null)
                    {
                        tempDatas[0] = db_HeroFeeling.iNumericalA;
                        tempDatas[1] = db_HeroFeeling.iNumericalB;
                        tempDatas[2] = db_HeroFeeling.iNumericalC;
                        tempDatas[3] = db_HeroFeeling.iNumericalD;
                        tempDatas[4] = db_HeroFeeling.iNumericalE;
                    }
                    // Must stay after the copy above; if it ran first, tempDatas would hold the
                    // new values instead of the previous ones.
                    GData.PlayerParams.UpdateHeroFeeling(pro.cHerofeeling);
                    GData.PlayerParams.LoadSelfData(pro.mySelfData);
                    // Only bAction 7 goes to InteractiveWnd, and every other value goes to
                    // PrincessWnd.
                    if (pro.bAction == 7)
                    {
                        if (GeneralWnd<InteractiveWnd>.m_Self != null)
                        {
                            // SetInteractiveHero(null, false) runs before the dialog opens, the
                            // same pair used in the present reply.
                            GeneralWnd<InteractiveWnd>.m_Self.SetInteractiveHero(null, false);
                            GeneralWnd<InteractiveWnd>.m_Self.OpenDialogBoxForMoMoHead(pro);
                        }
                    }
                    else
                    {
                        if (GeneralWnd<PrincessWnd>.m_Self != null)
                        {
                            GeneralWnd<PrincessWnd>.m_Self.setLikeAblilty(pro, tempDatas);
                        }
                    }

                    // The count argument is -2 while GetInteractive() is above 0 and 0 otherwise:
                    // 3 remaining gives -2, and 0 remaining gives 0. The same expression appears
                    // in code 4 and in the buy-times reply.
                    CountObj.ShowCountObj(CountObj.CountType.MAINWND_LIKE, GData.PlayerParams.GetInteractive() > 0 ? -2 : 0);
                    // Runs after LoadSelfData and UpdateHeroFeeling in this branch, so it sees the
                    // updated values.
                    GData.PlayerParams.CheckHeroFullTip();
                    break;
                case 3:
                    this.SendNote(3812);
                    break;
                // Code 4 writes no PlayerParams data. It only calls the chosen window's
                // SetBuyInteractive and repeats the count and tip refresh.
                case 4:
                    if (pro.bAction == 7)
                    {
                        if (GeneralWnd<InteractiveWnd>.m_Self != null)
                        {
                            GeneralWnd<InteractiveWnd>.m_Self.SetBuyInteractive();
                        }
                    }
                    else
                    {
                        if (GeneralWnd<PrincessWnd>.m_Self != null)
                        {
                            GeneralWnd<PrincessWnd>.m_Self.SetBuyInteractive();
                        }
                    }
                    CountObj.ShowCountObj(CountObj.CountType.MAINWND_LIKE, GData.PlayerParams.GetInteractive() > 0 ? -2 : 0);
                    GData.PlayerParams.CheckHeroFullTip();
                    break;
                case 5:
                    SendNote(5216);
                    break;
            }
        }
        /// <summary>
        /// On 0 it shows note 3902, stores the returned hero and passes it to the open
        /// MadelCollectionWnd. Codes 1 to 3 show notes, and unlisted codes do nothing.
        /// </summary>
        public void M2C_ChangeSpecialName(ProtocolBase protocol)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_ChangeSpecialName pro = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_ChangeSpecialName();
            pro.Unpack(protocol.Data);
            switch(pro.result)
            {
                case 0:
                    SendNote(3902);
                    // UpdateHeroData takes an array, so the single hero is wrapped in a
                    // one-element array.
                    GData.PlayerParams.UpdateHeroData(new TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA[] { pro.heroData });
                    if(GeneralWnd<MadelCollectionWnd>.m_Self != null)
                    {
                        GeneralWnd<MadelCollectionWnd>.m_Self.SetHero(pro.heroData);
                    }
                    break;
                case 1:
                    SendNote(3812);
                    break;
                case 2:
                    SendNote(3903);
                    break;
                case 3:
                    SendNote(5216);
                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// On 0 it writes hero feeling, items and account resource data, refreshes the UI and tells
        /// the open quest window to clear its quest. Code 3 shows no note and calls the window's
        /// ErrorForNoFP instead. Codes 4 to 10 map to notes, and any unknown value shows 5216, the
        /// same note as code 1.
        /// </summary>
        public void M2C_ClearFavorabilityQuest(ProtocolBase protocol)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_ClearFavorabilityQuest pro = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_ClearFavorabilityQuest();
            pro.Unpack(protocol.Data);
            switch(pro.result)
            {
                case 0:
                    GData.PlayerParams.UpdateHeroFeeling(pro.cHerofeeling);
                    GData.PlayerParams.LoadItemData(pro.cItemData);
                    GData.PlayerParams.m_ReloadItem = true;
                    GData.PlayerParams.SetAccResData(pro.cAccResData);
                    // The refresh follows all three data writes and comes before ClearQuest.
                    this.ReFreshUIData();
                    if (GeneralWnd<PrincessQuestWnd>.m_Self != null)
                    {
                        GeneralWnd<PrincessQuestWnd>.m_Self.ClearQuest();
                    }
                    break;
                case 1:
                    SendNote(5216);
                    break;
                case 2:
                    SendNote(3812);
                    break;
                case 3:
                    if (GeneralWnd<PrincessQuestWnd>.m_Self != null)
                    {
                        GeneralWnd<PrincessQuestWnd>.m_Self.ErrorForNoFP();
                    }
                    break;
                case 4:
                    SendNote(3830);
                    break;
                case 5:
                    SendNote(3831);
                    break;
                case 6:
                    SendNote(3832);
                    break;
                case 7:
                    SendNote(3833);
                    break;
                case 8:
                    SendNote(3834);
                    break;
                case 9:
                    SendNote(3835);
                    break;
                case 10:
                    SendNote(3828);
                    break;
                default:
                    SendNote(5216);
                    break;
            }
        }
        /// <summary>
        /// PlayBack(null) runs before the switch, so it happens for every result, including
        /// unlisted codes that otherwise do nothing.
        /// </summary>
        public void M2C_GivePresentToHero(ProtocolBase protocol)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GivePresentToHero pro = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GivePresentToHero();
            pro.Unpack(protocol.Data);
            BackKeys.self.PlayBack(null);
            switch(pro.result)
            {
                case 0:
                    // On 0, items are reloaded and flagged before the feeling update, and the gift
                    // dialog opens only if InteractiveWnd is registered.
                    GData.PlayerParams.LoadItemData(pro.cItemData);
                    GData.PlayerParams.m_ReloadItem = true;
                    GData.PlayerParams.UpdateHeroFeeling(pro.cHerofeeling);
                    if (GeneralWnd<InteractiveWnd>.m_Self != null)
                    {
                        GeneralWnd<InteractiveWnd>.m_Self.SetInteractiveHero(null, false);
                        GeneralWnd<InteractiveWnd>.m_Self.OpenDialogBoxForGift();
                    }
                    break;
                case 1:
                    SendNote(5216);
                    break;
                case 2:
                    SendNote(3812);
                    break;
                case 3:
                    SendNote(3828);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// On 0 it loads items and self data, then rewrites the count label of PrincessWnd and of
        /// InteractiveWnd. Both are updated when both are registered. Codes 1 to 3 show notes, and
        /// unknown codes do nothing.
        /// </summary>
        public void M2C_BuyInteractiveTimes(ProtocolBase protocol)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_BuyInteractiveTimes pro = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_BuyInteractiveTimes();
            pro.Unpack(protocol.Data);
            switch(pro.result)
            {
                case 0:
                    GData.PlayerParams.LoadItemData(pro.newItemDatas);
                    GData.PlayerParams.m_ReloadItem = true;
                    // LoadSelfData comes before the label writes, because they read
                    // GetInteractive() afterwards.
                    GData.PlayerParams.LoadSelfData(pro.mySelfData);
                    SendNote(3837);
                    if (GeneralWnd<PrincessWnd>.m_Self != null)
                    {
                        // The label text is string 8208 with the count appended and no separator,
                        // so a count of 5 adds the digit 5 at its end.
                        GeneralWnd<PrincessWnd>.m_Self.m_ProduceTime.text = _STRINGDATA_.GetString(8208) + GData.PlayerParams.GetInteractive();
                    }
                    if (GeneralWnd<InteractiveWnd>.m_Self != null)
                    {
                        GeneralWnd<InteractiveWnd>.m_Self.m_ProduceTime.text = _STRINGDATA_.GetString(8208) + GData.PlayerParams.GetInteractive();
                    }
                    CountObj.ShowCountObj(CountObj.CountType.MAINWND_LIKE, GData.PlayerParams.GetInteractive() > 0 ? -2 : 0);
                    GData.PlayerParams.CheckHeroFullTip();
                    break;
                case 1:
                    SendNote(5216);
                    break;
                case 2:
                    SendNote(3838);
                    break;
                case 3:
                    SendNote(3828);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// On 0 it replaces the guild info and calls the open GuildWnd_Ver2's Init with no
        /// arguments. The cases are listed out of numeric order. Codes 3 and 5 both show 7039, and
        /// any value not listed shows 5465.
        /// </summary>
        public void M2C_SetRecruitBoard(ProtocolBase protocol)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_SetRecruitBoard pro = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_SetRecruitBoard();
            pro.Unpack(protocol.Data);
            switch (pro.aResult)
            {
                case 0:
                    GData.PlayerParams.UpdateGuildInfo(pro.myGuildInfo);
                    if (GeneralWnd<GuildWnd_Ver2>.m_Self != null)
                    {
                        GeneralWnd<GuildWnd_Ver2>.m_Self.Init();
                    }
                    break;
                case 2:
                    SendNote(5467);
                    break;
                case 1:
                    SendNote(7031);
                    break;
                case 4:
                    SendNote(5468);
                    break;
                case 5:
                    SendNote(7039);
                    break;
                case 3:
                    SendNote(7039);
                    break;
                default:
                    SendNote(5465);
                    break;

            }
        }

    }
}
