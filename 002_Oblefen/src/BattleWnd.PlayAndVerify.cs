/*
 * Drives the end of a battle and the return to the main screen. BattleWin and BattleLose route by
 * m_StageType to a per-mode verify packet, a finish call, or a revival prompt. Most routes also
 * place a full-screen collider, the "protector", whose click re-sends the pending request
 * according to m_CalcType. RequestReBirth and RebirthAct form the revival round trip, and
 * RequestAutoBattle adds a 5-second throttle. CloseBattle restores the main screen and, by stage
 * type, opens a window or posts a packet that refetches that mode's data.
 */
using System;
using System.Timers;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Battle;
using TELRELIN.Tasks;
using TELRELIN.Tasks.Base;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using Oblefen.Tasks;

public partial class BattleWnd : MonoBehaviour
{
    #region BossNotOpen
    /// <summary>
    /// Refreshes the item-full tip and the menu-info badge count, then runs the two PVE-only checks
    /// in order: series newhand first, then drop rate.
    /// </summary>
    public void BossNotOpen()
    {
        GData.PlayerParams.CheckItemFullTip();
        CountObj.ShowCountObj(CountObj.CountType.MENU_INFO, GData.PlayerParams.ShowHintForMenuInfoBtn() ? -2 : 0);

        if (m_StageType == STAGETYPE.PVE_STAGE)
        {
            MainScreen.self.CheckSeriesNewhand();
        }

        if (m_StageType == STAGETYPE.PVE_STAGE)
        {
            MainScreen.self.CheckDropRate();
        }
    }
    #endregion

    #region CloseBattle
    /// <summary>
    /// 關閉戰鬥
    /// </summary>
    public void CloseBattle(bool bOpenMapWnd, bool bFirstWin = false, bool bOpenPvPWnd = false)
    {
        // Read before the switch because the default branch uses it to look up map and area data
        // by ID.
        uint uMapID = this.m_BattleAction.m_uMapID;

        // 確認時間流逝率是正常值
        if (Time.timeScale != 1.0f)
        {
            // Resets any battle speed change so the main screen does not keep running at a changed
            // time scale.
            Time.timeScale = 1.0f;
        }

        // Re-shows the main screen's scene, top menu and bottom menu before any window is opened
        // for the stage type.
        MainScreen.self.m_SceenObj.SetActive(true);
        MainScreen.self.m_TopMenu.SetActive(true);
        MainScreen.self.m_BtmMenu.SetActive(true);

        // 回歸到正常流程
        switch (m_StageType)
        {
            // Every case up to CHALLENGE_STAGE returns, so Clear() at the end is reached only from
            // the ADDENDUM_BOSS/default branch.
            case STAGETYPE.PVP_STAGE:
                {
                    // m_Review chooses between the review window and the normal PvP window.
                    if (m_Review)
                    {
                        MainScreen.self.OpenPVPReviewWnd_ShortCut();
                    }
                    else
                    {
                        MainScreen.self.OpenPVPWnd_ShortCut();
                    }
                }
                return;
            case STAGETYPE.PVE_STAGE:
                {
                    C2M_PvEData netPacket = new C2M_PvEData();
                    // GetPveData is the callback; when it gets bState true it posts the same
                    // request again, this time without a callback.
                    NetworkTask.PostPacket(netPacket, GetPveData);
                }
                return;
            case STAGETYPE.CASINO_STAGE:
                {
                    C2M_GetCasinoGamblerData netPacket = new C2M_GetCasinoGamblerData();
                    NetworkTask.PostPacket(netPacket);
                }
                return;

            case STAGETYPE.POINT_COLLECT_STAGE:
                {
                    C2M_GetPointCollection netPacket = new C2M_GetPointCollection();
                    NetworkTask.PostPacket(netPacket, GetPointCollection);
                }
                return;
            case STAGETYPE.GUILD_MISSION_STAGE:
                {
                    MainScreen.self.OpenGuildMission_ShortCut();
                }
                return;
            case STAGETYPE.BOSS_FIGHT_STAGE:
                {
                    // The static boss flags on BattleCalc are cleared before the boss data request
                    // so later battles do not see them set.
                    BattleCalc.isBossFight = false;
                    BattleCalc.nIsBoss = false;
                    C2M_GetBossFightData netPacket = new C2M_GetBossFightData();
                    NetworkTask.PostPacket(netPacket);
                }
                return;
            case STAGETYPE.HIT_WALL_STAGE:
                {
                    BattleCalc.ReSetSpecialSkill();
                    C2M_GetHitWallData netPacket = new C2M_GetHitWallData();
                    NetworkTask.PostPacket(netPacket);

                    // Newhand guide 54 appears only while the HIT_WALL_FINAL flag is still unset.
                    if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.HIT_WALL_FINAL))
                    {
                        NewHandWnd.ShowNewHand(54, null);
                    }
                }
                return;
            case STAGETYPE.IMMEDIATE_STAGE:
                {
                    // With no C2B network task, or one whose CheckConnecting() is false, a login
                    // packet is posted. Only when CheckConnecting() is true does the immediate
                    // window open directly.
                    C2BTask netTask = (C2BTask)GData.GetTask(TaskType.C2BTask);
                    if (netTask.m_C2BNetworkTask == null)
                    {
                        NetworkTask.PostPacket(new C2M_BServer_Login());
                    }
                    else if (netTask.m_C2BNetworkTask != null && !netTask.m_C2BNetworkTask.CheckConnecting())
                    {
                        NetworkTask.PostPacket(new C2M_BServer_Login());
                    }
                    else
                    {
                        MainScreen.self.BeforeOpenImmediateWnd();

                        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.IMMEDIATE_FIRST))
                        {
                            NewHandWnd.ShowNewHand(57, null);
                        }
                    }
                }
                return;
            case STAGETYPE.CHALLENGE_STAGE:
                {
                    // The challenge refresh is keyed by uSpMapID from the battle's challenge map
                    // data, not by m_uMapID.
                    NetworkTask.PostPacket(new C2M_GetChallengeMapData { uMapID = this.m_BattleAction.m_ChallengeMapData.uSpMapID });
                }
                return;
            case STAGETYPE.ADDENDUM_BOSS:
            default:
                {
                    // 判斷跑哪個章節
                    if (m_BattleReportWnd != null)
                    {
                        // When a battle report window exists, this branch returns at once, so
                        // neither a map window nor Clear() is run from here.
                        if (m_BattleReportWnd.m_ptl != null)
                        {
                            bFirstWin = m_BattleReportWnd.m_ptl.bFirstWin;
                            uMapID = m_BattleReportWnd.m_ptl.uMapID;
                        }

                        return;
                    }
                    else if (bOpenMapWnd)
                    {
                        // A map with a nonzero nActivityNum asks for activity data. It creates a
                        // ReloadWnd once, with two resend handlers, and returns before Clear().
                        _MAPDATA_ mapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(uMapID);
                        if (mapData.nActivityNum != 0)
                        {
                            NetworkTask.PostPacket(new C2M_GetActivityData { uActivityID = mapData.nActivityNum, uMapID = uMapID });

                            if (GeneralWnd<ReloadWnd>.m_Self == null)
                            {
                                ReloadWnd.Create(transform);
                                GeneralWnd<ReloadWnd>.m_Self.OpenResend(new UIEventListener.VoidDelegate[] { ReloadGetActivityData, MainScreen.self.ReloadCheckDropRate });
                            }

                            return;
                        }

                        // Area ID is the map ID divided by 100, e.g. map 1203 gives area 12, whose
                        // map list is fetched here.
                        uint[] maps = _MAPDATA_.GetAreaMaps(uMapID / 100);
                        
                        _AREADATA_ areaData = _GAMEDATA_<uint, _AREADATA_>.GetData(uMapID/100);
                        // EVENT areas take the first map point of type EVENTSTAGE, and NORMAL
                        // areas take the point whose id is the area's uMapPoint. Other area types
                        // keep whatever MapWnd2.m_MapPointData already held.
                        if (areaData.type == _AREADATA_.Type.EVENT)
                        {
                            MapWnd2.m_MapPointData = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList().Find(
                                x => x.cMapType == _MAPPOINTDATA_.MAP_TYPE.EVENTSTAGE);
                        }
                        else if (areaData.type == _AREADATA_.Type.NORMAL)
                        {
                            MapWnd2.m_MapPointData = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList().Find(
                                x => x.id == areaData.uMapPoint);
                        }

                        // Needs a non-null MapWnd2.m_MapPointData with at least two aBuildPlace
                        // entries. Find returns null when nothing matches.
                        Vector2 MapWndPosition = new Vector2(
                            (float)MapWnd2.m_MapPointData.aBuildPlace[0],
                            (float)MapWnd2.m_MapPointData.aBuildPlace[1]);

                        MainScreen.m_MapPointPos = MapWndPosition;
                        
                        // 開啟地圖來源章節的視窗
                        if (bFirstWin &&
                            maps != null &&
                            maps.Length >= 1 &&
                            GData.PlayerParams.GetMapRate(maps[maps.Length - 1]) > 0 &&
                            _GAMEDATA_<uint, _AREADATA_>.GetData(uMapID / 100).type != _AREADATA_.Type.ACTIVITY)
                        {
                            MapWnd2.m_NowPage = 2;
                            MainScreen.self.OpenMapWndInner(false, false, false);
                        }
                        else
                        {
                            MainScreen.self.OpenMapWnd_ShortCut(uMapID, bFirstWin);
                        }
                    }
                }
                break;
        }

        Clear();
    }
    #endregion

    #region ReloadGetActivityData
    /// <summary>
    /// Resend handler registered with ReloadWnd in CloseBattle. It re-reads the current map, posts
    /// the activity request again and then runs Clear(). The Obj argument is not used.
    /// </summary>
    public void ReloadGetActivityData(GameObject Obj)
    {
        uint uMapID = this.m_BattleAction.m_uMapID;
        _MAPDATA_ mapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(uMapID);

        NetworkTask.PostPacket(new C2M_GetActivityData { uActivityID = mapData.nActivityNum, uMapID = uMapID });

        Clear();
    }
    #endregion

    #region ClickOnStart
    /// <summary>
    /// Toggles manual start. Turning it on plays a random striker voice, and turning it off stops
    /// the voice source if one exists.
    /// </summary>
    public void ClickOnStart(GameObject go)
    {
        bCtrlStart = !bCtrlStart;
        if (bCtrlStart)
        {
            this.RandomPlayStartVoice();
        }
        else
        {
            if (GData.soundManager.VoicePlayer.SoundSource != null)
            {
                GData.soundManager.VoicePlayer.SoundSource.Stop();
            }
        }
    }
    #endregion

    #region GetPointCollection
    /// <summary>
    /// Network callback for the point-collection refresh posted in CloseBattle. On bState true it
    /// reposts the request without a callback, so this repeat happens at most once per CloseBattle.
    /// </summary>
    private void GetPointCollection(bool bState, object param)
    {
        if (bState)
        {
            C2M_GetPointCollection netPacket = new C2M_GetPointCollection();
            NetworkTask.PostPacket(netPacket);
        }
    }
    #endregion

    #region GetPveData
    /// <summary>
    /// Same pattern as GetPointCollection, for the PVE data request.
    /// </summary>
    private void GetPveData(bool bState, object param)
    {
        if (bState)
        {
            C2M_PvEData netPacket = new C2M_PvEData();
            NetworkTask.PostPacket(netPacket);
        }
    }
    #endregion

    #region RandomPlayStartVoice
    /// <summary>
    /// 隨機取出出手角色語音
    /// </summary>
    private void RandomPlayStartVoice()
    {
        // Holds one picture ID per front-line unit. Two units with the same uPicid add it twice,
        // which doubles its chance of being picked.
        List<uint> strikeHeroIdList = new List<uint>();

        foreach (BattleUnitUI battleUnit in m_BattleUnitUIs.Values)
        {
            if (battleUnit == null)
            {
                continue;
            }

            if (battleUnit.aHero == null || battleUnit.aHero.XmlData == null)
            {
                continue;
            }

            // 繞開支援位
            if (battleUnit.m_ActPos != CTeamPos.Main_4 &&
                battleUnit.m_ActPos != CTeamPos.Main_3 &&
                battleUnit.m_ActPos != CTeamPos.Main_1 &&
                battleUnit.m_ActPos != CTeamPos.Main_2)
            {
                continue;
            }

            strikeHeroIdList.Add(battleUnit.aHero.XmlData.uPicid);
        }

        // An empty list means no front-line hero, so no voice plays and any current voice keeps
        // going.
        if (strikeHeroIdList.Count == 0) // 沒有角色出手，迴轉回去
        {
            return;
        }

        //挑選一位出手角色語音
        int randomIndex = Utility.GetRandomInt(0, strikeHeroIdList.Count - 1);
        // The picked uPicid keys the hero group table, which supplies the strike voice and its
        // voice pack.
        _HEROGROUPDATA_ pictureData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(strikeHeroIdList[randomIndex]);
        GData.soundManager.PlayVoice(pictureData.pVStrike, pictureData.pVPack, true);
    }
    #endregion

    #region ClickOnSkip
    /// <summary>
    /// Clears both manual-start and started flags before asking for auto battle. The flags are
    /// cleared even when RequestAutoBattle then returns early.
    /// </summary>
    public void ClickOnSkip(GameObject go)
    {
        bCtrlStart = false;
        bStarted = false;

        this.RequestAutoBattle();
    }
    #endregion

    #region RequestAutoBattle
    /// <summary>
    /// 請求自動戰鬥
    /// </summary>
    private void RequestAutoBattle()
    {
        // Auto battle is refused outright for these four modes. Neither timer moves and no packet
        // is sent.
        if (this.m_StageType == STAGETYPE.CASINO_STAGE ||
            this.m_StageType == STAGETYPE.PVP_STAGE ||
            this.m_StageType == STAGETYPE.POINT_COLLECT_STAGE ||
            this.m_StageType == STAGETYPE.PVE_STAGE)
        {
            return;
        }

        // The gate reads m_fNextSkipTime, which the lines below advance along with m_fNextCmdTime.
        if (this.m_fNextSkipTime > Time.time)
        {
            return;
        }

        // Both timers move forward before the null and map-rate checks, so a refused request still
        // blocks the next one for 5 seconds. For example, a call at Time.time 10 blocks calls
        // until Time.time reaches 15.
        this.m_fNextCmdTime = Time.time + 5;
        this.m_fNextSkipTime = Time.time + 5;

        if (m_BattleAction == null)
        {
            return;
        }

        // The map must have a positive rate from GetMapRate before auto battle is requested.
        if (GData.PlayerParams.GetMapRate(m_BattleAction.m_uMapID) <= 0)
        {
            return;
        }

        NetworkTask.PostPacket(new C2M_AutoBattle
        {
            nSeed = m_BattleAction.m_nSeed,
            uMapID = m_BattleAction.m_uMapID
        });
        // The AUTO protector makes a later click call RequestAutoBattle again, which the 5-second
        // gate above throttles.
        this.OpenPtlProtector(BATTLE_CALC_TYPE.AUTO);
    }
    #endregion

    #region ShowBattleMenu
    /// <summary>
    /// 顯示戰鬥選單
    /// </summary>
    private void ShowBattleMenu(GameObject go)
    {
        bCtrlStart = false;

        // The menu prefab is loaded and parented once and left hidden. Later calls reuse it and
        // only refresh the title and show it.
        if (m_BattleMenu == null)
        {
            m_BattleMenu = GData.dataLoadManager.LoadObject("BattleMenu", "ResGUI/SystemSettingWnd/").GetComponent<BattleMenu>();
            m_BattleMenu.transform.parent = this.transform;
            m_BattleMenu.transform.localPosition = new Vector3(0, 0, -800);
            NGUITools.SetActive(m_BattleMenu.gameObject, true);
            m_BattleMenu.ObjShow(false);
        }

        // The title takes the current map ID and the wave label's current text.
        m_BattleMenu.SetTitle(this.m_BattleAction.m_uMapID, m_WaveText.text);
        m_BattleMenu.ObjShow(true);
        // Registers the battle menu with the back-key stack so the back button can act on it.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.BATTLE_MENU);
    }
    #endregion

    #region BuffEffect
    /// <summary>
    /// Sends the buff display to the hero's team. With the debug attribute view on, it also
    /// refreshes that unit's buff UI and then every DebugBattleAttrib under every team's units.
    /// </summary>
    public void BuffEffect(CHero ActHero, uint uBuffID, bool bShow, bool bPassive, float fDelay)
    {
        if (ActHero == null)
        {
            return;
        }

        // 把值拆出來用，別用程式連鎖，減少檢查
        if (m_Teams.ContainsKey(ActHero.m_cTeam))
        {
            BattleTeam team = m_Teams[ActHero.m_cTeam];

            if (team != null)
            {
                team.BuffEffect(ActHero.TeamPos, uBuffID, bShow, bPassive, fDelay);

                // 如果有開啓戰鬥單位顯示BUFF技能，結合判斷
                if (GData.g_Debug != null &&
                    GData.g_Debug.BattleUnitAttrib)
                {
                    // InitUnitUI is called with the hero's team and action positions to get its
                    // UI, whose buff status is then refreshed.
                    BattleUnitUI battleUnitUI = InitUnitUI(ActHero.TeamPos, ActHero.m_ActPos, false);

                    if (battleUnitUI != null)
                    {
                        battleUnitUI.UpdateBuffStatus();
                    }
                }
            }
        }

        if (GData.g_Debug != null &&
            GData.g_Debug.BattleUnitAttrib)
        {
            // Refreshes every unit in every team, not only the buffed hero, so all debug panels
            // match the current state.
            foreach (var teamItem in m_Teams)
            {
                foreach (BattleUnit battleUnit in teamItem.Value.m_Units.Values)
                {
                    DebugBattleAttrib debugBattleAttrib;

                    if ((debugBattleAttrib = battleUnit.GetComponentInChildren<DebugBattleAttrib>()) != null)
                    {
                        debugBattleAttrib.UpdateData(battleUnit.m_aHero);
                    }
                }
            }
        }
    }
    #endregion

    #region BattlePlay
    /// <summary>
    /// The start state changes only while bCanCtrlStart is true; otherwise the call has no effect.
    /// </summary>
    public void BattlePlay(bool bStart)
    {
        if (bCanCtrlStart)
        {
            bStarted = bStart;
        }
    }
    #endregion

    #region BattleWin
    public void BattleWin()
    {
        GeneralWnd<FriendDataTip>.DestroyWnd();

        // The protector is raised before routing, so a click on it calls BattleWin again and
        // re-sends this stage's win request. An existing protector is kept as is.
        OpenPtlProtector(BATTLE_CALC_TYPE.NORMAL_WIN);

        // PvP, casino and immediate stages finish locally. PVE and point collection have their own
        // verify packets, and every other stage first spawns pending wave items, then sends the
        // general verify.
        if (m_StageType == STAGETYPE.PVP_STAGE ||
            m_StageType == STAGETYPE.CASINO_STAGE ||
            m_StageType == STAGETYPE.IMMEDIATE_STAGE)
        {
            BattleFinish(false);
        }
        else if (m_StageType == STAGETYPE.PVE_STAGE)
        {
            BatleSendPvEVerify(true);
        }
        else if (m_StageType == STAGETYPE.POINT_COLLECT_STAGE)
        {
            BatleSendPointCollectionVerify(true);
        }
        else
        {
            CheckItemGet();
            BattleSendVerify(true);
        }
    }
    #endregion

    #region BattleLose
    public void BattleLose()
    {
        GeneralWnd<FriendDataTip>.DestroyWnd();

        switch (m_StageType)
        {
            // PvP, casino and immediate stages finish without a protector or a verify packet.
            case STAGETYPE.PVP_STAGE:
            case STAGETYPE.CASINO_STAGE:
            case STAGETYPE.IMMEDIATE_STAGE:
                BattleFinish(false);
                break;
            // PVE and point collection raise the protector with NORMAL_LOSE before sending their
            // own loss verify.
            case STAGETYPE.PVE_STAGE:
                OpenPtlProtector(BATTLE_CALC_TYPE.NORMAL_LOSE);
                BatleSendPvEVerify(false);
                break;
            case STAGETYPE.POINT_COLLECT_STAGE:
                OpenPtlProtector(BATTLE_CALC_TYPE.NORMAL_LOSE);
                BatleSendPointCollectionVerify(false);
                break;
            // These three modes skip the revival prompt and report the loss at once.
            case STAGETYPE.GUILD_MISSION_STAGE:
            case STAGETYPE.BOSS_FIGHT_STAGE:
            case STAGETYPE.CHALLENGE_STAGE:
                RequestLose();
                break;
            default:
                CheckItemGet();

                // Without shop product 9005 the method returns here, so no prompt, no loss request
                // and no change to bCtrlStart.
                DB_SHOP_ITEM_DATA pPtlData = GData.PlayerParams.GetSpecialProduct(9005);
                if (pPtlData == null)
                {
                    return;
                }

                string name = _GAMEDATA_<uint, _ITEMDATA_>.GetData(1014).pName;
                DB_ITEM_DATA dbItem = GData.PlayerParams.FindItem(1014);

                string msg = string.Empty;

                string content = string.Empty;
                // The round threshold is 40 for boss fights and 102 otherwise. In this branch it
                // is always 102, since boss fights are handled above.
                int slotID = (m_StageType == STAGETYPE.BOSS_FIGHT_STAGE) ? 40 : 102;
                // The header line and _sConst depend on the round. For example, round 105 (≥ 102)
                // uses strings 5047 and 5048, and round 50 uses 5046 and 5008.
                msg = (m_BattleAction.m_nRound >= slotID ? _STRINGDATA_.GetString(5047) : _STRINGDATA_.GetString(5046)) + "\n";
                String _sConst = m_BattleAction.m_nRound >= slotID ? _STRINGDATA_.GetString(5048) : _STRINGDATA_.GetString(5008);
                // The JP layout puts the currency string before the price; other regions put the
                // price first.
                content = GData.CheckCountry_JP() ? string.Format(_STRINGDATA_.GetString(2001), _STRINGDATA_.GetString(102), pPtlData.uShopProductPrice, _sConst)
                                   : string.Format(_STRINGDATA_.GetString(2001), pPtlData.uShopProductPrice, _STRINGDATA_.GetString(102), _sConst);
                // A player holding item 1014 sees two item lines, the second one with the held
                // count. Otherwise the price line in content is shown.
                msg += dbItem != null && dbItem.uNum > 0 ? string.Format(_STRINGDATA_.GetString(2003), _sConst, name, string.Empty) +
                    "\n" +
                string.Format(_STRINGDATA_.GetString(5499), name, dbItem.uNum.ToString() + _STRINGDATA_.GetString(4905))
                : content;

                // 中,泰區客戶端顯示復活次數
                if (GData.CheckCountry_CH() && GData.PlayerParams.GetVIPLevel() > 2)
                {
                    msg += "\n" + _sConst + ":" + GData.PlayerParams.m_CHVIPBounsData.nRevivalTimes;
                }

                else if (GData.CheckCountry_TI() && GData.PlayerParams.GetVIPLevel() > 3)
                {
                    msg += "\n" + _sConst + ":" + GData.PlayerParams.m_CHVIPBounsData.nRevivalTimes;
                }

                else if (GData.CheckCountry_TW() && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PLATINUM_VIP_SYSTEM) &&
                    GData.PlayerParams.GetVIPLevel() > 2)
                {
                    msg += "\n" + _sConst + ":" + GData.PlayerParams.m_CHVIPBounsData.nRevivalTimes;
                }


                msg += dbItem != null && dbItem.uNum > 0 ? "\n" + _STRINGDATA_.GetString(4930) : string.Empty;  //消耗一個復活石
                // Marks that the loss is waiting for the player's choice; RequestLose and
                // RebirthAct both clear it.
                m_bLose = true;

                // The prompt appears when any revival source exists: VIP revival times, a held
                // item 1014, or enough points for the product outside boss and challenge stages.
                // Otherwise the loss is reported at once.
                if ((GData.PlayerParams.m_CHVIPBounsData != null && GData.PlayerParams.m_CHVIPBounsData.nRevivalTimes > 0)
                    || (dbItem != null && dbItem.uNum > 0
                    || (GData.PlayerParams.GetPoints() >= pPtlData.uShopProductPrice &&
                    m_StageType != STAGETYPE.BOSS_FIGHT_STAGE &&
                    m_StageType != STAGETYPE.CHALLENGE_STAGE)))
                {
                    // While the game is quitting, m_Alert is set to null and neither
                    // RequestReBirth nor RequestLose is called.
                    m_Alert = GameMainObject.m_DoQuitGame ? null :
                        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300),
                                                    msg,
                                                    RequestReBirth, RequestLose).gameObject;
                }
                else
                {
                    RequestLose();
                }
                bCtrlStart = false;
                break;

        }
    }
    #endregion

    #region RequestReBirth
    /// <summary>
    /// Yes handler of the revival prompt.
    /// </summary>
    public void RequestReBirth()
    {
        // Set before the null check so that a protector click with type NULL retries this request
        // until RebirthAct clears the flag.
        bRebirth = true;

        if (m_BattleAction == null)
        {
            return;
        }

        // nThCmd is the count of team commands so far, which RebirthAct receives back and uses to
        // key m_ReBirth.
        NetworkTask.PostPacket(new C2M_BattleRebirth
        {
            nThCmd = m_BattleAction.m_TeamCmd.Count
        });

        // NULL type makes protector clicks retry the rebirth only while bRebirth stays set.
        OpenPtlProtector(BATTLE_CALC_TYPE.NULL);
    }
    #endregion

    #region RequestLose
    /// <summary>
    /// No handler of the revival prompt and the direct loss path. It clears the pending-prompt
    /// flag, sends the loss verify and raises a NORMAL_LOSE protector unless one already exists.
    /// </summary>
    public void RequestLose()
    {
        m_bLose = false;
        BattleSendVerify(false);
        OpenPtlProtector(BATTLE_CALC_TYPE.NORMAL_LOSE);
    }
    #endregion

    #region RebirthAct
    /// <summary>
    /// Applies a server-approved rebirth. It records the command index in m_ReBirth, issues a
    /// REBIRTH team command, refreshes berserk rounds and removes the protector.
    /// </summary>
    public void RebirthAct(int nThCmd)
    {
        m_bLose = false;
        bRebirth = false;

        if (m_BattleAction == null)
        {
            return;
        }

        // An index already present is overwritten with true rather than added again, which Add
        // would reject.
        if (m_BattleAction.m_ReBirth.ContainsKey(nThCmd))
        {
            m_BattleAction.m_ReBirth[nThCmd] = true;
        }
        else
        {
            m_BattleAction.m_ReBirth.Add(nThCmd, true);
        }

        TeamCmd curCmd = new TeamCmd(BattleCmd.REBIRTH);
        m_BattleAction.TeamAction(curCmd);

        // 重生後狂暴回合數以最新為準
        ShowBerserkRound();

        if (m_BattlePtlProtector != null)
        {
            // Destroy takes effect at the end of the frame; after that Unity's null comparison
            // sees the field as null, so OpenPtlProtector can create a new protector.
            Destroy(m_BattlePtlProtector.gameObject);
        }

        int slotID = (m_StageType == STAGETYPE.BOSS_FIGHT_STAGE) ? 40 : 102;
        // Remaining rounds use integer division. For example, with slot 102, round 30 and rebirth
        // round 30, the result is (102 - 2) / 2 = 50. If the inner term exceeds the slot, the
        // result goes negative, e.g. -3 / 2 gives -1.
        int retVal = (slotID - (m_BattleAction.m_nRound - m_BattleAction.m_nReBirthRound + 1 + 1)) / 2;

        m_TopInfoRound.text = retVal.ToString();
    }
    #endregion

    #region BattleSendVerify
    /// <summary>
    /// Each listed stage gets its own verify packet carrying the team commands plus its mode data.
    /// Only the default packet carries the seed, the map ID and the addendum item.
    /// </summary>
    public void BattleSendVerify(bool bWin)
    {
        switch (m_StageType)
        {
            case STAGETYPE.GUILD_MISSION_STAGE:
                NetworkTask.PostPacket(new C2M_GuildVerifyBattle
                {
                    bWin = bWin,
                    VerifyTeamCmds = m_BattleAction.GetVeriftTeamCmds()
                ,
                    VerifyWaveItems = m_BattleAction.GetVerifyWaveItems()
                });
                break;
            case STAGETYPE.BOSS_FIGHT_STAGE:
                NetworkTask.PostPacket(new C2M_BossVerifyBattle
                {
                    bWin = bWin,
                    VerifyTeamCmds = m_BattleAction.GetVeriftTeamCmds()
                ,
                    DBbossData = DBBossData
                });
                break;
            case STAGETYPE.HIT_WALL_STAGE:
                NetworkTask.PostPacket(new C2M_HitWallVerifyBattle
                {
                    bWin = bWin,
                    VerifyTeamCmds = m_BattleAction.GetVeriftTeamCmds(),
                    aHitWalldata = m_HitWallData
                });
                break;
            case STAGETYPE.ADDENDUM_BOSS:
                NetworkTask.PostPacket(new C2M_AddendumBossVerifyBattle
                {
                    bWin = bWin,
                    VerifyTeamCmds = m_BattleAction.GetVeriftTeamCmds(),
                    aHeroVerifys = m_CHeroverifys,
                    uAddBossID = m_AddendumBossID
                });
                break;
            case STAGETYPE.CHALLENGE_STAGE:
                NetworkTask.PostPacket(new C2M_ChallengeVerifyBattle
                {
                    bWin = bWin,
                    VerifyTeamCmds = m_BattleAction.GetVeriftTeamCmds(),
                    aChallengeMapdata = m_BattleAction.m_ChallengeMapData
                });
                break;
            default:
                NetworkTask.PostPacket(new C2M_VerifyBattle
                {
                    bWin = bWin,
                    nSeed = m_BattleAction.m_nSeed,
                    uMapID = m_BattleAction.m_uMapID,
                    VerifyTeamCmds = m_BattleAction.GetVeriftTeamCmds(),
                    VerifyWaveItems = m_BattleAction.GetVerifyWaveItems(),
                    uAddendumItem = m_BattleAction.m_AddendumItemID
                });
                break;
        }
    }
    #endregion

    #region BatleSendPvEVerify
    /// <summary>
    /// PVE verify carries only the result and the team commands.
    /// </summary>
    public void BatleSendPvEVerify(bool bWin)
    {
        NetworkTask.PostPacket(new C2M_PvEVerifyBattle
        {
            bWin = bWin,
            VerifyTeamCmds = m_BattleAction.GetVeriftTeamCmds()
        });
    }
    #endregion

    #region BatleSendPointCollectionVerify
    /// <summary>
    /// Point-collection verify carries only the result and the team commands.
    /// </summary>
    public void BatleSendPointCollectionVerify(bool bWin)
    {
        NetworkTask.PostPacket(new C2M_PointCollectionVerifyBattle
        {
            bWin = bWin,
            VerifyTeamCmds = m_BattleAction.GetVeriftTeamCmds()
        });
    }
    #endregion

    #region OpenPtlProtector
    /// <summary>
    /// 開啟封包保護(顯示戰鬥封包狀態以及不能阻擋BattleWnd)
    /// </summary>
    private void OpenPtlProtector(BATTLE_CALC_TYPE type)
    {
        // Only one protector exists at a time. While it exists, later calls leave m_CalcType
        // unchanged, so clicks keep replaying the first recorded request.
        if (m_BattlePtlProtector != null)
        {
            return;
        }
        GameObject ptlObj = new GameObject();
        ptlObj.transform.parent = this.transform;
        // World position at z -1150 with a 2048 by 2048 collider, so clicks over the battle window
        // land on it.
        ptlObj.transform.position = new Vector3(0, 0, -1150);
        ptlObj.name = "PtlProtector";
        m_BattlePtlProtector = ptlObj.AddComponent<BoxCollider>() as BoxCollider;
        m_BattlePtlProtector.size = new Vector3(2048, 2048, 1);
        m_BattlePtlProtector.center = new Vector3(0, 0, 0);
        m_CalcType = type;
        // Each click re-sends according to m_CalcType, and the protector stays until something
        // destroys it.
        UIEventListener.Get(ptlObj).onClick += ResendBattlePtl;

    }
    #endregion

    #region ResendBattlePtl
    /// <summary>
    /// Replays the request recorded by OpenPtlProtector. The default case and a NULL type with
    /// bRebirth already cleared do nothing.
    /// </summary>
    private void ResendBattlePtl(GameObject go)
    {
        switch (m_CalcType)
        {
            case BATTLE_CALC_TYPE.NULL:

                if (bRebirth)
                {
                    RequestReBirth();
                }

                break;
            case BATTLE_CALC_TYPE.NORMAL_WIN:
                BattleWin();
                break;
            case BATTLE_CALC_TYPE.NORMAL_LOSE:
                RequestLose();
                break;
            case BATTLE_CALC_TYPE.AUTO:
                RequestAutoBattle();
                break;
            default:
                break;
        }
    }
    #endregion

    #region BattleNextWave
    /// <summary>
    /// Spawns any wave items not yet shown, then starts the wave text and effect coroutines and
    /// refreshes berserk rounds and boss music.
    /// </summary>
    public void BattleNextWave()
    {
        CheckItemGet();
        StartCoroutine(NextWaveText());
        StartCoroutine(NextWaveEffect());

        ShowBerserkRound();
        ChangeBossBGM();
    }
    #endregion

    #region CheckItemGet
    /// <summary>
    /// m_BattleItemObjs.Count marks how many wave items are already shown, so repeated calls spawn
    /// only the new ones.
    /// </summary>
    private void CheckItemGet()
    {
        if (m_BattleAction == null)
        {
            return;
        }

        if (m_BattleAction.m_WaveItem.Count > m_BattleItemObjs.Count)
        {
            // For example, 2 shown and 5 recorded spawns items for indices 2, 3 and 4. All start
            // at the same point and tween to x = i * ITEM_GET_OFFSET_X.
            for (int i = m_BattleItemObjs.Count; i < m_BattleAction.m_WaveItem.Count; i++)
            {
                uint uItemID = m_BattleAction.m_WaveItem[i];

                Vector3 vStart = BattleWnd.vBattleItemOffset + BattleWnd.L_TEAM_CENTER + BattleItem.vShakeOffset;
                Vector3 vEnd = new Vector3(i * ITEM_GET_OFFSET_X, 0, 0);

                BattleItem battleItem = BattleItem.Create(uItemID, m_ItemGet.transform, vStart);
                m_BattleItemObjs.Add(battleItem);
                StartCoroutine(battleItem.TweenToPos(vEnd, 1, 1));
            }
        }
    }
    #endregion
}
