/*
 * A popup where the player arranges up to four heroes and then starts or registers that party for
 * one of several battle modes. The static Create overloads build the hero list, set the mode and
 * show the window. Showing it runs a one-time button setup and spawns a PartyObj; EndPlay later
 * adopts that PartyObj and computes link skills and buff icons for it. SaveParty reads the four
 * slots back out and hands them to the mode's owner window, to PlayerPrefs or to the server, then
 * usually refreshes PartyHeros, which the start handlers check and turn into request packets.
 * Whenever slots are mapped to packets, flags or saved keys, slots 1 and 2 trade places.
 */
using System;
using System.Collections.Generic;
using TELRELIN.GameData;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using Oblefen.Tasks;
using TELRELIN.Tasks.Base;

/// <summary>
/// The Create overloads call GeneralWnd&lt;AlertPartyWnd&gt;.Create and then configure the instance
/// through the inherited m_Self, so every static method works on that single current window.
/// </summary>
public class AlertPartyWnd : GeneralWnd<AlertPartyWnd>
{
    /// <summary>
    /// The mode icon and the mode label always change together. The icon name is "on" or "off" from
    /// atlas "ui13", and the label text is picked by bDisplay.
    /// </summary>
    public UISprite m_ModeButtonPic;
    public UILabel m_ModeDisplay;
    public UILabel m_StartBtnLabel;
    public UILabel m_CasinoBuffLabel;
    /// <summary>
    /// Only the casino branch of the long[]/uCasinoBuff Create overload turns this object on. Every
    /// other Create path hides it.
    /// </summary>
    public GameObject m_CasinoBuffObj;
    /// <summary>
    /// Start wires these button objects to their click handlers. Init decides which of the battle
    /// buttons are visible for the current partyType.
    /// </summary>
    public GameObject m_CtrlStatusBtn;
    public GameObject m_LinkSkillBtn;
    public GameObject m_BattleStartBtn;
    public GameObject m_PVERebirthBtn;
    public GameObject m_ImmediateCreateBtn;
    public GameObject m_ImmediateEnterBtn;
    public GameObject m_ImmediateMatchBtn;
    /// <summary>
    /// OpenSelectParty creates the PartyObj under this transform each time the window is shown.
    /// </summary>
    public Transform m_PartyObjParent;
    /// <summary>
    /// The mode picks which buttons Init shows, which branch OnPvPBattleStartBtn runs and how
    /// SaveParty stores the party. Every Create overload sets it before calling ObjShow, so Init
    /// always sees the final mode.
    /// </summary>
    [HideInInspector]
    public EDIT_PARTY_TYPE partyType;
    /// <summary>
    /// Heroes in slot order: index i matches m_PartyObj.m_PartyHeroObjs[i]. Create fills it, and
    /// SaveParty replaces it in most modes. The start handlers read indices 0 to 3, so the array
    /// needs at least four entries when one of them runs.
    /// </summary>
    DB_HERO_DATA[] PartyHeros = new DB_HERO_DATA[0];
    /// <summary>
    /// Only the BOSS_FIGHT start branch reads this, for the boss ID, level and packet. The boss
    /// Create overload assigns it after ObjShow, which is early enough because it is only read on a
    /// click.
    /// </summary>
    public DB_BOSSFIGHT_DATA TargetBoss = new DB_BOSSFIGHT_DATA();
    /// <summary>
    /// This stays null until EndPlay adopts a PartyObj. CtrlStatus, SaveParty, UpdatePvEData and
    /// CheckHeroEmpty all dereference it.
    /// </summary>
    [HideInInspector]
    public PartyObj m_PartyObj;
    /// <summary>
    /// When true, each hero slot shows its status object. OnDestroy saves the flag under
    /// "PartyDesplay", and ObjShow reads it back.
    /// </summary>
    [HideInInspector]
    public bool bDisplay = true;
    /// <summary>
    /// ChangeTitle rebuilds this text from the link skills of the current party. ShowLinkSkill
    /// displays it.
    /// </summary>
    [HideInInspector]
    public string pLinkSkills;
    /// <summary>
    /// This makes Init run its button layout only once per window instance.
    /// </summary>
    bool m_bInit = false;

    /// <summary>
    /// Unity calls Start after the synchronous ObjShow inside Create, so bDisplay already holds the
    /// value loaded from PlayerPrefs at this point.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(m_CtrlStatusBtn).onClick += CtrlStatus;
        UIEventListener.Get(m_LinkSkillBtn).onClick = ShowLinkSkill;
        UIEventListener.Get(m_BattleStartBtn).onClick = OnPvPBattleStartBtn;
        UIEventListener.Get(m_PVERebirthBtn).onClick = OnPvERebirth;
        UIEventListener.Get(m_ImmediateCreateBtn).onClick = OnCreateImmediateRoom;
        UIEventListener.Get(m_ImmediateEnterBtn).onClick = OnEnterImmediateRoom;
        UIEventListener.Get(m_ImmediateMatchBtn).onClick = OnMatchImmediateBattle;

        // The link-skill button is hidden whenever GData.CheckCountry_JP() returns true.
        m_LinkSkillBtn.SetActive(!GData.CheckCountry_JP());

        // When a NewHandWnd instance exists, the stored display preference is flipped and the icon
        // and label are redrawn. The hero status objects are not touched here; they follow the
        // next CtrlStatus call.
        if (null != NewHandWnd.m_Self)
        {
            bDisplay = !bDisplay;
            m_ModeButtonPic.LoadAndSetIconExbyAtlas(bDisplay ? "on" : "off", "ui13");
            m_ModeDisplay.text = bDisplay ? _STRINGDATA_.GetString(3811) : _STRINGDATA_.GetString(3810);
        }
    }

    /// <summary>
    /// If ChangeTitle found no link skills, pLinkSkills is string.Empty and string 4635 is shown in
    /// its place.
    /// </summary>
    void ShowLinkSkill(GameObject Obj)
    {
        string content = pLinkSkills == string.Empty ? _STRINGDATA_.GetString(4635) : this.pLinkSkills;
        GuildMoneyTreeRuleObj.Create(this.transform, new Vector3(0, 0, -850), _STRINGDATA_.GetString(1179), string.Empty, content);
    }

    /// <summary>
    /// This is the click handler for the display toggle. It flips bDisplay, redraws the icon and
    /// label, then applies the new value to every hero slot.
    /// </summary>
    void CtrlStatus(GameObject go)
    {
        bDisplay = !bDisplay;
        m_ModeButtonPic.LoadAndSetIconExbyAtlas(bDisplay ? "on" : "off", "ui13");
        m_ModeDisplay.text = bDisplay ? _STRINGDATA_.GetString(3811) : _STRINGDATA_.GetString(3810);
        CtrlStatus();
    }

    /// <summary>
    /// This needs m_PartyObj to be set, so it only works after EndPlay has run.
    /// </summary>
    void CtrlStatus()
    {
        foreach (var heroObj in m_PartyObj.m_PartyHeroObjs)
        {
            heroObj.m_StatusObjs.SetActive(bDisplay);
        }
    }

    /// <summary>
    /// This shows or hides the rebirth button. It counts every owned hero that _HERODATA_.CanInTeam
    /// accepts, plus the friend hero if one is set, and sums their iPvE_HP.
    /// </summary>
    void SetReBirthBtn()
    {
        int deadHero = 0;
        int iVal = 0;
        foreach (var hero in GData.PlayerParams.m_HeroDatas.Values)
        {
            if (_HERODATA_.CanInTeam(hero.uXID))
            {
                deadHero++;
                iVal += hero.iPvE_HP;
            }
        }

        if (GData.PlayerParams.m_MyPvEBattleData.cFriendHeroData != string.Empty)
        {
            DB_HERO_DATA _friend = new DB_HERO_DATA();
            _friend.Parse(GData.PlayerParams.m_MyPvEBattleData.cFriendHeroData);
            deadHero++;
            iVal += _friend.iPvE_HP;
        }

        // The button is hidden exactly when the HP sum equals minus the count. For example, three
        // counted heroes with iPvE_HP -1 each give a sum of -3 against a count of 3, so the button
        // is hidden. With no heroes and no friend, 0 equals 0, so it is hidden as well.
        m_PVERebirthBtn.SetActive(-deadHero == iVal ? false : true);
    }

    /// <summary>
    /// ShowWnd(2) matches the 2 that SaveParty passes to ImmediateWnd in IMMEDIATE_PVP mode.
    /// </summary>
    void OnMatchImmediateBattle(GameObject obj)
    {
        if (null != GeneralWnd<ImmediateWnd>.m_Self)
        {
            GeneralWnd<ImmediateWnd>.m_Self.ShowWnd(2);
        }

        SaveParty();

        // If all four unique IDs are 0, the party counts as empty: alert 8220 is shown and nothing
        // is sent.
        if (PartyHeros[0].lUniqID == 0 && PartyHeros[1].lUniqID == 0 && PartyHeros[2].lUniqID == 0 && PartyHeros[3].lUniqID == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), _STRINGDATA_.GetString(8220), null, false);
            return;
        }

        // The sign-up array takes party slots in the order 0, 2, 1, 3. That is the same slot 1/2
        // exchange the other modes use.
        long[] heroIDs = new long[4];
        heroIDs[0] = PartyHeros[0].lUniqID == 0 ? 0 : PartyHeros[0].lUniqID;
        heroIDs[1] = PartyHeros[2].lUniqID == 0 ? 0 : PartyHeros[2].lUniqID;
        heroIDs[2] = PartyHeros[1].lUniqID == 0 ? 0 : PartyHeros[1].lUniqID;
        heroIDs[3] = PartyHeros[3].lUniqID == 0 ? 0 : PartyHeros[3].lUniqID;
        // GData.GetTask returns the shared C2B task, which is cast to reach C2B_PVP_SignUp. The
        // window is destroyed right after the request is queued.
        C2BTask c2bTask = (C2BTask)GData.GetTask(TaskType.C2BTask);
        c2bTask.C2B_PVP_SignUp(heroIDs);
        // Destroying the window fires OnDestroy, which runs SaveParty a second time.
        DestroyWnd();
    }

    /// <summary>
    /// ShowWnd(3) matches the 3 that SaveParty passes in IMMEDIATE_CREATE mode. The window closes
    /// without sending anything, and IMMEDIATE_EDIT_TEAM is pushed onto the back-key stack.
    /// </summary>
    void OnCreateImmediateRoom(GameObject obj)
    {
        if (null != GeneralWnd<ImmediateWnd>.m_Self)
        {
            GeneralWnd<ImmediateWnd>.m_Self.ShowWnd(3);
        }

        SaveParty();
        DestroyWnd();
        // This registers the back key after DestroyWnd. The back target is the immediate edit-team
        // state, not this popup.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.IMMEDIATE_EDIT_TEAM);
    }

    /// <summary>
    /// This opens ImmediateWnd page 4 and otherwise does the same as OnCreateImmediateRoom. Init
    /// shows this button only when partyType is IMMEDIATE_CREATE.
    /// </summary>
    void OnEnterImmediateRoom(GameObject obj)
    {
        if (null != GeneralWnd<ImmediateWnd>.m_Self)
        {
            GeneralWnd<ImmediateWnd>.m_Self.ShowWnd(4);
        }

        SaveParty();
        DestroyWnd();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.IMMEDIATE_EDIT_TEAM);
    }

    /// <summary>
    /// The price comes from special product 9201. Rebirth needs at least that many PvE points:
    /// fewer shows alert 8322, otherwise a yes/no dialog with the price formatted into string 8333
    /// appears.
    /// </summary>
    void OnPvERebirth(GameObject obj)
    {
        var priceData = GData.PlayerParams.GetSpecialProduct(9201u);

        if (GData.PlayerParams.m_MyPvEBattleData.iPvEPoint < priceData.uShopProductPrice)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), _STRINGDATA_.GetString(8322), null, false);
            return;
        }

        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), string.Format(_STRINGDATA_.GetString(8333), priceData.uShopProductPrice),
            ConfirmToRebirth, null, string.Empty, string.Empty, false, false, false, false);
    }

    /// <summary>
    /// Runs only when the player confirms. The rebirth request carries no fields; the window sends
    /// nothing else itself.
    /// </summary>
    void ConfirmToRebirth()
    {
        C2M_PvERebirth _protocol = new C2M_PvERebirth();
        NetworkTask.PostPacket(_protocol);
    }

    /// <summary>
    /// This dispatches on partyType. Most branches first run SaveParty so that PartyHeros reflects
    /// the slots on screen, then refuse an all-empty party. Modes not listed here do nothing when
    /// the button is clicked.
    /// </summary>
    void OnPvPBattleStartBtn(GameObject obj)
    {
        if (partyType == EDIT_PARTY_TYPE.PVP_CHALLENGER)
        {
            // SaveParty in this mode sets PartyHeros to the flagged list. Empty slots are replaced
            // by new DB_HERO_DATA objects, so the four entries are still there.
            SaveParty();
            if (PartyHeros[0].lUniqID == 0 && PartyHeros[1].lUniqID == 0 && PartyHeros[2].lUniqID == 0 && PartyHeros[3].lUniqID == 0)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), _STRINGDATA_.GetString(8220), null, false);
                return;
            }

            DB_HERO_DATA[] tempHero = new DB_HERO_DATA[4];
            tempHero[0] = PartyHeros[0];
            tempHero[1] = PartyHeros[2];
            tempHero[2] = PartyHeros[1];
            tempHero[3] = PartyHeros[3];

            C2M_StartPvPBattle pack = new C2M_StartPvPBattle();
            pack.login_id = GData.PlayerParams.m_SelfData.login_id;
            pack.playerHeroData = tempHero;
            // The defender comes from PvPWnd's currently chosen team, so PvPWnd.m_Self has to
            // exist when this branch runs.
            pack.defenderPvPData = PvPWnd.m_Self.m_NowDefenders[PvPWnd.m_Self.m_DefenderTeam];

            NetworkTask.PostPacket(pack);
        }
        else if (partyType == EDIT_PARTY_TYPE.BOSS_FIGHT)
        {
            SaveParty();
            if (PartyHeros[0].lUniqID == 0 && PartyHeros[1].lUniqID == 0 && PartyHeros[2].lUniqID == 0 && PartyHeros[3].lUniqID == 0)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), _STRINGDATA_.GetString(8220), null, false);
                return;
            }

            // The boss table row is looked up by boss ID and level. If no row exists, the click is
            // dropped without any message.
            _BOSSFIGHTDATA_ bossTb = TELRELIN.GameData.CalculationsData.GetBossDataByIDLV(TargetBoss.iBossID, TargetBoss.iBOssLV);
            if (null == bossTb)
                return;

            C2M_BossCreateBattle pack = new C2M_BossCreateBattle();
            pack.lHeroIDs[0] = PartyHeros[0].lUniqID == 0 ? 0 : PartyHeros[0].lUniqID;
            pack.lHeroIDs[1] = PartyHeros[2].lUniqID == 0 ? 0 : PartyHeros[2].lUniqID;
            pack.lHeroIDs[2] = PartyHeros[1].lUniqID == 0 ? 0 : PartyHeros[1].lUniqID;
            pack.lHeroIDs[3] = PartyHeros[3].lUniqID == 0 ? 0 : PartyHeros[3].lUniqID;
            // A friend hero is attached only if one was chosen in the PartyObj. Otherwise the
            // packet keeps its own default for aFriendData.
            if (m_PartyObj.m_ChoiceFriendData != null)
                pack.aFriendData = m_PartyObj.m_ChoiceFriendData;
            pack.uMapID = bossTb.uMapID;
            pack.DB_BOSSFIGHT_DATA = TargetBoss;
            pack.DB_BOSSSCHEDULE = GData.PlayerParams.m_DBBossSchedule;
            NetworkTask.PostPacket(pack);
        }
        else if (partyType == EDIT_PARTY_TYPE.PVE_WND)//开始PvE战斗
        {
            SaveParty();
            if (PartyHeros[0].lUniqID == 0 && PartyHeros[1].lUniqID == 0 && PartyHeros[2].lUniqID == 0 && PartyHeros[3].lUniqID == 0)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), _STRINGDATA_.GetString(8220), null, false);
                return;
            }

            // The XIDs for the duplicate test are taken from PartyHeros, the array that is
            // actually sent. SaveParty returns before reassigning PartyHeros when it finds a
            // duplicate, so repeating the test here keeps a rejected party from going out.
            List<uint> xids = new List<uint>();
            for (int i = 0; i < 4; i++)
            {
                xids.Add(PartyHeros[i].uXID);
            }

            //taiwan不允许同一个人出上4个国家的队伍
            if (GData.CheckCountry_TI())
            {
                // This collects each hero's picture ID. A second hero with an already-seen picture
                // ID sends note 4634 and aborts. XIDs with no table entry, such as empty slots,
                // are skipped.
                List<uint> listPicIds = new List<uint>();

                foreach (uint result in xids)
                {
                    _HERODATA_ _herodata = _GAMEDATA_<uint, _HERODATA_>.GetData(result);

                    if (null != _herodata)
                    {
                        if (listPicIds.Contains(_herodata.uPicid))
                        {
                            MainTask.m_MainTask.SendNote(4634, null);
                            return;
                        }

                        listPicIds.Add(_herodata.uPicid);
                    }
                }
            }

            // The slot-to-position mapping is FU from slot 0, BU from slot 2, FD from slot 1 and
            // BD from slot 3.
            C2M_PvECreateBattle _pvecreatebattle = new C2M_PvECreateBattle
            {
                lHeroiIDFU = PartyHeros[0].lUniqID == 0 ? 0 : PartyHeros[0].lUniqID,
                lHeroiIDBU = PartyHeros[2].lUniqID == 0 ? 0 : PartyHeros[2].lUniqID,
                lHeroiIDFD = PartyHeros[1].lUniqID == 0 ? 0 : PartyHeros[1].lUniqID,
                lHeroiIDBD = PartyHeros[3].lUniqID == 0 ? 0 : PartyHeros[3].lUniqID
            };
            NetworkTask.PostPacket(_pvecreatebattle);
        }
        else if (partyType == EDIT_PARTY_TYPE.HIT_WALL)
        {
            SaveParty();
            if (PartyHeros[0].lUniqID == 0 && PartyHeros[1].lUniqID == 0 && PartyHeros[2].lUniqID == 0 && PartyHeros[3].lUniqID == 0)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), _STRINGDATA_.GetString(8220), null, false);
                return;
            }
            C2M_HitWallCreateBattle _hitwallcreat = new C2M_HitWallCreateBattle();
            _hitwallcreat.lHeroIDs[0] = PartyHeros[0].lUniqID == 0 ? 0 : PartyHeros[0].lUniqID;
            _hitwallcreat.lHeroIDs[1] = PartyHeros[2].lUniqID == 0 ? 0 : PartyHeros[2].lUniqID;
            _hitwallcreat.lHeroIDs[2] = PartyHeros[1].lUniqID == 0 ? 0 : PartyHeros[1].lUniqID;
            _hitwallcreat.lHeroIDs[3] = PartyHeros[3].lUniqID == 0 ? 0 : PartyHeros[3].lUniqID;
            NetworkTask.PostPacket(_hitwallcreat);
        }
        else if (partyType == EDIT_PARTY_TYPE.CASINO)
        {
            // Casino mode does not save here. CasinoWnd.CheckBattleTeam must pass, and then
            // SignTeam does the saving and sending only after the confirm dialog.
            if (!CasinoWnd.m_Self.CheckBattleTeam())
            {
                return;
            }

            AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), _STRINGDATA_.GetString(10353), SignTeam,
                null, string.Empty, string.Empty, false, false, false, false);
        }
        else if (partyType == EDIT_PARTY_TYPE.CHALLENGE)
        {
            SaveParty();
            if (PartyHeros[0].lUniqID == 0 && PartyHeros[1].lUniqID == 0 && PartyHeros[2].lUniqID == 0 && PartyHeros[3].lUniqID == 0)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), _STRINGDATA_.GetString(8220), null, false);
                return;
            }
            // Challenge mode sends table XIDs (uXID), not unique hero IDs, still in slot order 0,
            // 2, 1, 3.
            C2M_ChallengeCreateBattle _protocol = new C2M_ChallengeCreateBattle();
            _protocol.lHeroXIDs[0] = PartyHeros[0].uXID == 0 ? 0 : PartyHeros[0].uXID;
            _protocol.lHeroXIDs[1] = PartyHeros[2].uXID == 0 ? 0 : PartyHeros[2].uXID;
            _protocol.lHeroXIDs[2] = PartyHeros[1].uXID == 0 ? 0 : PartyHeros[1].uXID;
            _protocol.lHeroXIDs[3] = PartyHeros[3].uXID == 0 ? 0 : PartyHeros[3].uXID;

            // The request goes out only when ChallengeWnd and its current map exist. Otherwise the
            // click ends silently.
            if (null != ChallengeWnd.m_Self && null != ChallengeWnd.m_Self.m_NowChallengeMap)
            {
                _protocol.aChallengeMap = ChallengeWnd.m_Self.m_NowChallengeMap;
                NetworkTask.PostPacket(_protocol);
            }
        }
    }

    /// <summary>
    /// This is the casino confirm callback. It saves the party, refuses an empty one, copies the
    /// four IDs into CasinoWnd.BattleTeam and posts the sign-up with the selected stage.
    /// </summary>
    void SignTeam()
    {
        SaveParty();
        // SaveParty only refreshes PartyHeros in casino mode when CheckBattleTeam passes.
        // Otherwise these checks read the array from Create.
        if (PartyHeros[0].lUniqID == 0 && PartyHeros[1].lUniqID == 0 && PartyHeros[2].lUniqID == 0 && PartyHeros[3].lUniqID == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), _STRINGDATA_.GetString(8220), null, false);
            return;
        }
        // Despite the local names, BattleTeam[1] gets slot 2 and BattleTeam[2] gets slot 1, the
        // same exchange as elsewhere.
        long FU = (PartyHeros[0] == null ? 0 : PartyHeros[0].lUniqID);
        long FD = (PartyHeros[2] == null ? 0 : PartyHeros[2].lUniqID);
        long BU = (PartyHeros[1] == null ? 0 : PartyHeros[1].lUniqID);
        long BD = (PartyHeros[3] == null ? 0 : PartyHeros[3].lUniqID);

        CasinoWnd.m_Self.BattleTeam[0] = FU;
        CasinoWnd.m_Self.BattleTeam[1] = FD;
        CasinoWnd.m_Self.BattleTeam[2] = BU;
        CasinoWnd.m_Self.BattleTeam[3] = BD;

        // The stage number is narrowed to a byte for the packet.
        C2M_SignCasinoKnockout _knockout = new C2M_SignCasinoKnockout();
        _knockout.SignBattleTeam = CasinoWnd.m_Self.BattleTeam;
        _knockout.stageType = (byte)CasinoWnd.m_Self.m_nSelectStage;
        NetworkTask.PostPacket(_knockout);

        // After posting, the window's BattleTeam field is set to a new array of four zeros.
        CasinoWnd.m_Self.BattleTeam = new long[4];
    }

    /// <summary>
    /// Showing activates the object, plays the pickup sound, lays out the buttons once and spawns a
    /// new PartyObj. It then restores the display toggle; only the exact string "true" counts as
    /// on, so a missing key gives off.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            GData.soundManager.PlayCharaTake();

            Init();
            OpenSelectParty();

            bDisplay = PlayerPrefs.GetString("PartyDesplay") == "true" ? true : false;
            m_ModeButtonPic.LoadAndSetIconExbyAtlas(bDisplay ? "on" : "off", "ui13");
            m_ModeDisplay.text = bDisplay ? _STRINGDATA_.GetString(3811) : _STRINGDATA_.GetString(3810);

        }
        else if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The layout depends on partyType, so this must not run before Create has set it.
    /// </summary>
    void Init()
    {
        if (!m_bInit)
        {
            // The rebirth button only exists in PVE_WND mode, and SetReBirthBtn may hide it again
            // right away.
            if (partyType != EDIT_PARTY_TYPE.PVE_WND)
            {
                m_PVERebirthBtn.SetActive(false);
            }
            else
            {
                m_PVERebirthBtn.SetActive(true);
                SetReBirthBtn();
            }

            // The start button is shown for PvP challenger, boss, PvE, hit-wall and challenge
            // modes. For casino it also needs a live CasinoWnd whose CheckBattleTeam passes.
            m_BattleStartBtn.SetActive(partyType == EDIT_PARTY_TYPE.PVP_CHALLENGER ||
                partyType == EDIT_PARTY_TYPE.BOSS_FIGHT || partyType == EDIT_PARTY_TYPE.PVE_WND ||
                partyType == EDIT_PARTY_TYPE.HIT_WALL || partyType == EDIT_PARTY_TYPE.CHALLENGE
                || (partyType == EDIT_PARTY_TYPE.CASINO && CasinoWnd.m_Self != null && CasinoWnd.m_Self.CheckBattleTeam()));
            // Casino uses string 10352 for the start label; every other mode uses 8216.
            m_StartBtnLabel.text = partyType == EDIT_PARTY_TYPE.CASINO ? _STRINGDATA_.GetString(10352) : _STRINGDATA_.GetString(8216);
            // Both the create and enter buttons appear only in IMMEDIATE_CREATE mode. The match
            // button appears only in IMMEDIATE_PVP mode.
            m_ImmediateCreateBtn.SetActive(partyType == EDIT_PARTY_TYPE.IMMEDIATE_CREATE);
            m_ImmediateEnterBtn.SetActive(partyType == EDIT_PARTY_TYPE.IMMEDIATE_CREATE);
            m_ImmediateMatchBtn.SetActive(partyType == EDIT_PARTY_TYPE.IMMEDIATE_PVP);
            m_bInit = true;
        }
    }

    /// <summary>
    /// PartyObj.Create receives this window's GameObject, the current PartyHeros and the mode.
    /// m_PartyObj is not set here but later in EndPlay.
    /// </summary>
    void OpenSelectParty()
    {
        MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
        PartyObj.Create(m_PartyObjParent, gameObject, PartyHeros, partyType);
    }

    /// <summary>
    /// Obj must be a UITweener on the new PartyObj's GameObject. Any previous PartyObj has its
    /// tween stopped and is hidden and destroyed first, so only one stays in use. Link skills and
    /// status visibility are then recomputed for the new one.
    /// </summary>
    void EndPlay(object Obj)
    {
        if (m_PartyObj != null)
        {
            m_PartyObj.m_Tween.enabled = false;
            m_PartyObj.gameObject.SetActive(false);
            Destroy(m_PartyObj.gameObject);
        }
        // If Obj is not a UITweener, the as-cast yields null and the next member access throws.
        m_PartyObj = ((Obj as UITweener).gameObject.GetComponent<PartyObj>());
        ChangeTitle(m_PartyObj.m_PartyHeroObjs);
        CtrlStatus();
    }

    /// <summary>
    /// This rebuilds the link-skill text and the per-slot buff state from the hero objects passed
    /// in. The visible effects are pLinkSkills, each slot's m_LinkSkills, the buff icon tints and
    /// the recovery label.
    /// </summary>
    void ChangeTitle(PartyHeroObj[] aPartyHeroObjs)
    {
        pLinkSkills = string.Empty;

        #region 先判断英雄组合
        foreach (var heroObj in aPartyHeroObjs)
        {
            if (heroObj.m_HeroDBData == null)
            {
                continue;
            }

            DB_HERO_DATA dbdata = null;
            if (GData.PlayerParams.m_HeroDatas.TryGetValue(heroObj.m_HeroDBData.lUniqID, out dbdata))
            {
                _HERODATA_ xData = _GAMEDATA_<uint, _HERODATA_>.GetData(dbdata.uXID);

                if (xData == null)
                {
                    continue;
                }
            }
            else
            {
                continue;
            }
        } 
        #endregion

        #region 展示英雄组合技能
        // Every ordered pair of filled slots is tried, so a pair A,B is also visited as B,A. Each
        // direction that yields a skill appends its own text.
        foreach (var heroObj1 in aPartyHeroObjs)
        {
            foreach (var heroObj2 in aPartyHeroObjs)
            {
                if (heroObj1.m_HeroDBData == null || heroObj2.m_HeroDBData == null)
                {
                    continue;
                }

                // ProtoHero wraps the slot's DB data and gives access to the group data, names,
                // stats and position skills used below.
                ProtoHero hero1 = new ProtoHero(heroObj1.m_HeroDBData);
                ProtoHero hero2 = new ProtoHero(heroObj2.m_HeroDBData);
                if (hero1 == hero2)
                {
                    continue;
                }

                uint uHGSUID = 0;
                // GetHGSkill returns a skill ID for the partner's group, and any value above 0
                // counts as a link skill.
                if ((uHGSUID = hero1.GroupData.GetHGSkill(hero2.GroupData.id)) > 0)
                {
                    CSkill _skill = new CSkill(uHGSUID);
                    // Strings 1181 and 1182 are format templates filled with the two hero names,
                    // then the skill name and a tip built from hero1's ATK, DEF and max HP.
                    this.pLinkSkills += string.Format(_STRINGDATA_.GetString(1181), hero1.XmlData.pName, hero2.XmlData.pName);
                    this.pLinkSkills += string.Format(_STRINGDATA_.GetString(1182), _skill.SkillData.pName,
                        TransData.GetSkillTip(_skill, hero1.nATK, hero1.nDEF, hero1.nHPMax, GData.GetCountryString()));

                    // Keyed by skill XID, so a skill is stored only once per slot even if several
                    // partners grant it.
                    if (!heroObj1.m_LinkSkills.ContainsKey(_skill.uXid))
                    {
                        heroObj1.m_LinkSkills.Add(_skill.uXid, _skill);
                    }
                }
            }
        }
        #endregion

        #region PVE 的时候有主被动
        // Only slots with an active position take part. The position adds a skill: Main_1 and
        // Main_3 take PFSkill, Main_2 and Main_4 take PRSkill.
        foreach (var heroObj in aPartyHeroObjs)
        {
            if (heroObj.m_ActPos == CTeamPos.None)
            {
                continue;
            }

            if (heroObj.m_HeroDBData == null)
            {
                continue;
            }

            ProtoHero hero = new ProtoHero(heroObj.m_HeroDBData);
            CSkill _skill = null;
            // Any other position leaves _skill null, and the slot is skipped.
            switch (heroObj.m_ActPos)
            {
                case CTeamPos.Main_1: _skill = hero.PFSkill; break;
                case CTeamPos.Main_2: _skill = hero.PRSkill; break;
                case CTeamPos.Main_3: _skill = hero.PFSkill; break;
                case CTeamPos.Main_4: _skill = hero.PRSkill; break;
                default: break;
            }

            if (_skill == null)
                continue;

            if (!heroObj.m_LinkSkills.ContainsKey(_skill.uXid))
            {
                heroObj.m_LinkSkills.Add(_skill.uXid, _skill);
            }

            // Every skill the slot holds, from links and from its position, is applied according
            // to its target code.
            foreach (var skill in heroObj.m_LinkSkills.Values)
            {
                if (skill == null || skill.SkillData == null)
                    continue;
                // Target 0 tints the owner's own buff icons. Other codes look at the other
                // positioned slots.
                if (skill.SkillData.cTarget == 0)
                {
                    SetBuffPic(heroObj, skill);
                }
                else
                {
                    foreach (var relaObj in aPartyHeroObjs)
                    {
                        if (relaObj.m_ActPos == CTeamPos.None)
                            continue;
                        // Codes 1, 2, 4 and 6 mark nothing on this screen.
                        switch (skill.SkillData.cTarget)
                        {
                            case 1:
                                break;
                            case 2:
                                break;
                            case 3:
                                // Code 3 applies the buff to every slot in Main_1 to Main_4, the
                                // owner included.
                                if (relaObj.m_ActPos == CTeamPos.Main_1 || relaObj.m_ActPos == CTeamPos.Main_2 || relaObj.m_ActPos == CTeamPos.Main_3 || relaObj.m_ActPos == CTeamPos.Main_4)
                                {
                                    SetBuffPic(relaObj, skill);
                                }
                                break;
                            case 4:
                                break;
                            case 5:
                                // Code 5 links Main_1 with Main_3 and Main_2 with Main_4. For
                                // example, an owner at Main_2 finds the slot at Main_4 and buffs
                                // both.
                                if (heroObj.m_ActPos == CTeamPos.Main_1 && relaObj.m_ActPos == CTeamPos.Main_3 || heroObj.m_ActPos == CTeamPos.Main_2 && relaObj.m_ActPos == CTeamPos.Main_4 || heroObj.m_ActPos == CTeamPos.Main_3 && relaObj.m_ActPos == CTeamPos.Main_1 || heroObj.m_ActPos == CTeamPos.Main_4 && relaObj.m_ActPos == CTeamPos.Main_2)
                                {
                                    SetBuffPic(heroObj, skill);
                                    SetBuffPic(relaObj, skill);
                                }
                                break;
                            case 6:
                                break;
                            case 7:
                                // Code 7 links Main_1 with Main_2 and Main_3 with Main_4. For
                                // example, an owner at Main_3 pairs with Main_4.
                                if (heroObj.m_ActPos == CTeamPos.Main_1 && relaObj.m_ActPos == CTeamPos.Main_2 || heroObj.m_ActPos == CTeamPos.Main_2 && relaObj.m_ActPos == CTeamPos.Main_1 || heroObj.m_ActPos == CTeamPos.Main_3 && relaObj.m_ActPos == CTeamPos.Main_4 || heroObj.m_ActPos == CTeamPos.Main_4 && relaObj.m_ActPos == CTeamPos.Main_3)
                                {
                                    SetBuffPic(heroObj, skill);
                                    SetBuffPic(relaObj, skill);
                                }
                                break;

                        }
                    }
                }
            }
        }
        #endregion
        // m_RecoSoulPoint holds the total that SetBuffPic added up, and here it is written to each
        // slot's label.
        foreach (var heroObj in aPartyHeroObjs)
        {
            heroObj.m_HeroRecoSoulPoint.text = heroObj.m_RecoSoulPoint.ToString();
        }
    }

    // 设置可组合技能
    public void SetBuffPic(PartyHeroObj heroObj, CSkill skill)
    {
        // This does nothing for an empty slot. Otherwise it looks up the skill's two buff IDs and
        // skips any ID with no table entry.
        if (null == heroObj.m_HeroDBData)
            return;

        List<_BUFFDATA_> _buffs = new List<_BUFFDATA_>();
        _BUFFDATA_ _buff = _GAMEDATA_<uint, _BUFFDATA_>.GetData(skill.SkillData.uBuff1);
        if (null != _buff)
            _buffs.Add(_buff);

        _buff = _GAMEDATA_<uint, _BUFFDATA_>.GetData(skill.SkillData.uBuff2);
        if (null != _buff)
            _buffs.Add(_buff);

        foreach (var _temp in _buffs)
        {
            // SP recovery buffs add to the slot's recovery total rather than lighting an icon. The
            // float is truncated by the int cast, so 2.7 adds 2.
            if (_temp.cBuffType == (byte)_BUFFDATA_.BuffType.SP_RECOVERY)
            {
              heroObj.m_RecoSoulPoint += (int)_temp.fBuffAdd;
            }
            else
            {
                GameObject buffPic;

                // Other buff types tint their icon white when the slot has an icon for that type.
                // A type with no entry in m_BuffPicDic is ignored.
                if(heroObj.m_BuffPicDic.TryGetValue((_BUFFDATA_.BuffType)_temp.cBuffType, out buffPic))
                {
                    buffPic.GetComponent<UISprite>().color = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// This reads the four hero slots back from m_PartyObj, then stores them by mode. Empty slots
    /// become new DB_HERO_DATA objects so every index stays filled. It runs before each start
    /// action and again from OnDestroy.
    /// </summary>
    public void SaveParty()
    {
        List<long> heroIDChecks = new List<long>();
        List<uint> heroXID = new List<uint>();
        List<DB_HERO_DATA> new_PartyHeros = new List<DB_HERO_DATA>();

        //用于各国确认所有英雄数据只起一份
        foreach (var heroObj in m_PartyObj.m_PartyHeroObjs)
        {
            long tmepUID = heroObj.GetHeroUID();
            heroIDChecks.Add(tmepUID);
            heroXID.Add(heroObj.GetHeroXID());

            // Each new_PartyHeros entry comes from the matching hero object, so index order equals
            // slot order.
            if (heroObj.m_HeroDBData == null)
            {
                new_PartyHeros.Add(new DB_HERO_DATA());
            }
            else
            {
                new_PartyHeros.Add(heroObj.m_HeroDBData);
            }
        }

        // This is the same duplicate picture-ID test as the PvE start branch. On a duplicate it
        // returns before any mode is saved and before PartyHeros changes.
        if (GData.CheckCountry_TI())
        {
            List<uint> listPicIds = new List<uint>();

            foreach (uint result in heroXID)
            {
                _HERODATA_ _herodata = _GAMEDATA_<uint, _HERODATA_>.GetData(result);

                if (null != _herodata)
                {
                    if (listPicIds.Contains(_herodata.uPicid))
                    {
                        MainTask.m_MainTask.SendNote(4634, null);
                        return;
                    }

                    listPicIds.Add(_herodata.uPicid);
                }
            }
        }

        // Modes with no case here, such as PVE_CHALLENGER and BET_TARGET, save nothing. Most modes
        // update PartyHeros only when their owner window exists; the PvP defender, new PvP and
        // guild mission cases never update it.
        switch (partyType)
        {
            case EDIT_PARTY_TYPE.PVP_DEFENSER:
                // XOR with 0xffffffff turns 1920 into its complement, so the AND on each hero
                // clears exactly the bits set in 1920 before one slot flag is added.
                uint CutFlags = 1920;
                CutFlags ^= 0xffffffff;
                for (int i = 0; i < 4; i++)
                {
                    new_PartyHeros[i].uFlag &= CutFlags;
                    uint add = 0;
                    // Slot 1 gets DEFENDER_3 and slot 2 gets DEFENDER_2, the same 1/2 exchange
                    // used for packets.
                    switch (i)
                    {
                        case 0: add = DB_HERO_DATA.FLAG_PVP_DEFENDER_1; break;
                        case 1: add = DB_HERO_DATA.FLAG_PVP_DEFENDER_3; break;
                        case 2: add = DB_HERO_DATA.FLAG_PVP_DEFENDER_2; break;
                        case 3: add = DB_HERO_DATA.FLAG_PVP_DEFENDER_4; break;
                    }
                    new_PartyHeros[i].uFlag |= add;
                }
                // The new list replaces the stored PvP hero data, and the whole PvP record is sent
                // as the new team.
                GData.PlayerParams.m_MyPvPBattleData.cHeroDatas = new_PartyHeros.ToArray();
                NetworkTask.PostPacket(new C2M_SetPvPTeam
                {
                    playerPvPData = GData.PlayerParams.m_MyPvPBattleData
                });
                break;
            // The challenger team is flagged the same way, but it is only remembered locally in
            // PlayerPrefs and copied into PartyHeros.
            case EDIT_PARTY_TYPE.PVP_CHALLENGER:
                uint cutFlags = 1920;
                cutFlags ^= 0xffffffff;
                // Indexes 0 to 3 are read directly, so m_PartyHeroObjs must hold at least four
                // slots in this and the other PvP cases.
                List<DB_HERO_DATA> trimData = new List<DB_HERO_DATA>();
                for (int i = 0; i < 4; i++)
                {
                    if (new_PartyHeros[i] == null)
                    {
                        continue;
                    }
                    new_PartyHeros[i].uFlag &= cutFlags;
                    uint add = 0;
                    switch (i)
                    {
                        case 0: add = DB_HERO_DATA.FLAG_PVP_DEFENDER_1; break;
                        case 1: add = DB_HERO_DATA.FLAG_PVP_DEFENDER_3; break;
                        case 2: add = DB_HERO_DATA.FLAG_PVP_DEFENDER_2; break;
                        case 3: add = DB_HERO_DATA.FLAG_PVP_DEFENDER_4; break;
                    }
                    new_PartyHeros[i].uFlag |= add;
                    trimData.Add(new_PartyHeros[i]);
                }

                // All four keys are cleared first, so a slot without a flag does not keep an old
                // ID.
                PlayerPrefs.SetString("PvPAct1", string.Empty);
                PlayerPrefs.SetString("PvPAct2", string.Empty);
                PlayerPrefs.SetString("PvPAct3", string.Empty);
                PlayerPrefs.SetString("PvPAct4", string.Empty);
                // Each hero's ID is stored under the key for its flag, checked in order 1, 2, 3,
                // 4. For example, slot 1 carries DEFENDER_3, so its ID lands in "PvPAct3".
                foreach (var actHero in trimData)
                {
                    string act = string.Empty;
                    if ((actHero.uFlag & DB_HERO_DATA.FLAG_PVP_DEFENDER_1) != 0)
                    {
                        act = "PvPAct1";
                    }
                    else if ((actHero.uFlag & DB_HERO_DATA.FLAG_PVP_DEFENDER_2) != 0)
                    {
                        act = "PvPAct2";
                    }
                    else if ((actHero.uFlag & DB_HERO_DATA.FLAG_PVP_DEFENDER_3) != 0)
                    {
                        act = "PvPAct3";
                    }
                    else if ((actHero.uFlag & DB_HERO_DATA.FLAG_PVP_DEFENDER_4) != 0)
                    {
                        act = "PvPAct4";
                    }
                    if (act != string.Empty)
                    {
                        PlayerPrefs.SetString(act, actHero.lUniqID.ToString());
                    }
                }
                // Save writes the changed PlayerPrefs to disk right away.
                PlayerPrefs.Save();
                this.PartyHeros = trimData.ToArray();
                break;
            // PointCollectionWnd receives the list and fills m_BattleHeroUID. Those four IDs, not
            // the list, are what get stored under "PointCollection0" to "PointCollection3".
            case EDIT_PARTY_TYPE.NEW_PVP_CHALLENGER:
                if (PointCollectionWnd.m_Self != null)
                {
                    PointCollectionWnd.m_Self.GetSelectHero(new_PartyHeros);

                    for (int i = 0; i < 4; ++i)
                    {
                        PlayerPrefs.SetString("PointCollection" + i, PointCollectionWnd.m_Self.m_BattleHeroUID[i].ToString());
                    }
                }
                break;
            case EDIT_PARTY_TYPE.GUILD_MISSION_CHALLENGER:
                if (GuildMissionWnd.m_Self != null)
                {
                    GuildMissionWnd.m_Self.SetAddEditObj(new_PartyHeros);
                }
                break;
            // Boss, hit-wall and challenge modes hand the list to their owner window and keep a
            // copy in PartyHeros for the start button.
            case EDIT_PARTY_TYPE.BOSS_FIGHT:
                if (BossFightWnd.m_Self != null)
                {
                    BossFightWnd.m_Self.SetAddEditObj(new_PartyHeros);
                    this.PartyHeros = new_PartyHeros.ToArray();
                }
                break;
            // The PvE keys use the packet order: key 0 gets slot 0, key 1 gets slot 2, key 2 gets
            // slot 1 and key 3 gets slot 3.
            case EDIT_PARTY_TYPE.PVE_WND:
                if (PvEWnd.m_Self != null)
                {
                    // "0" is written for a null entry. Because of the placeholder objects above,
                    // the list holds no null entries at this point.
                    if (new_PartyHeros[0] == null)
                    {
                        PlayerPrefs.SetString("PvEAct" + 0, "0");
                    }
                    else
                    {
                        PlayerPrefs.SetString("PvEAct" + 0, new_PartyHeros[0].lUniqID.ToString());
                    }

                    if (new_PartyHeros[2] == null)
                    {
                        PlayerPrefs.SetString("PvEAct" + 1, "0");
                    }
                    else
                    {
                        PlayerPrefs.SetString("PvEAct" + 1, new_PartyHeros[2].lUniqID.ToString());
                    }

                    if (new_PartyHeros[1] == null)
                    {
                        PlayerPrefs.SetString("PvEAct" + 2, "0");
                    }
                    else
                    {
                        PlayerPrefs.SetString("PvEAct" + 2, new_PartyHeros[1].lUniqID.ToString());
                    }

                    if (new_PartyHeros[3] == null)
                    {
                        PlayerPrefs.SetString("PvEAct" + 3, "0");
                    }
                    else
                    {
                        PlayerPrefs.SetString("PvEAct" + 3, new_PartyHeros[3].lUniqID.ToString());
                    }

                    // The keys are flushed and the list becomes PartyHeros, which the PvE start
                    // branch then checks and sends.
                    PlayerPrefs.Save();
                    this.PartyHeros = new_PartyHeros.ToArray();
                }
                break;
            case EDIT_PARTY_TYPE.HIT_WALL:
                if (HitWallWnd.m_Self != null)
                {
                    HitWallWnd.m_Self.SetAddEditObj(new_PartyHeros);
                    this.PartyHeros = new_PartyHeros.ToArray();
                }
                break;
            // Casino mode writes BattleTeam (slot 0, 2, 1, 3) and PartyHeros only while
            // CheckBattleTeam passes.
            case EDIT_PARTY_TYPE.CASINO:
                if (null != CasinoWnd.m_Self && CasinoWnd.m_Self.CheckBattleTeam())
                {
                    long FU = (new_PartyHeros[0] == null ? 0 : new_PartyHeros[0].lUniqID);
                    long FD = (new_PartyHeros[2] == null ? 0 : new_PartyHeros[2].lUniqID);
                    long BU = (new_PartyHeros[1] == null ? 0 : new_PartyHeros[1].lUniqID);
                    long BD = (new_PartyHeros[3] == null ? 0 : new_PartyHeros[3].lUniqID);

                    CasinoWnd.m_Self.BattleTeam[0] = FU;
                    CasinoWnd.m_Self.BattleTeam[1] = FD;
                    CasinoWnd.m_Self.BattleTeam[2] = BU;
                    CasinoWnd.m_Self.BattleTeam[3] = BD;
                    this.PartyHeros = new_PartyHeros.ToArray();
                }
                break;
            // The second argument tells ImmediateWnd which of its pages the team belongs to. It is
            // 2, 3 or 4, the same numbers the immediate buttons pass to ShowWnd.
            case EDIT_PARTY_TYPE.IMMEDIATE_PVP:
                if (null != ImmediateWnd.m_Self)
                {
                    ImmediateWnd.m_Self.SetAddEditObj(new_PartyHeros, 2); //2.匹配对战;
                    this.PartyHeros = new_PartyHeros.ToArray();
                }
                break;
            case EDIT_PARTY_TYPE.IMMEDIATE_CREATE:
                if (null != ImmediateWnd.m_Self)
                {
                    ImmediateWnd.m_Self.SetAddEditObj(new_PartyHeros, 3); //3.创建房间;
                    this.PartyHeros = new_PartyHeros.ToArray();
                }
                break;
            case EDIT_PARTY_TYPE.IMMEDIATE_ENTER:
                if (null != ImmediateWnd.m_Self)
                {
                    ImmediateWnd.m_Self.SetAddEditObj(new_PartyHeros, 4); //4.加入房间
                    this.PartyHeros = new_PartyHeros.ToArray();
                }
                break;
            case EDIT_PARTY_TYPE.CHALLENGE:
                if (null != ChallengeWnd.m_Self)
                {
                    ChallengeWnd.m_Self.SetAddEditObj(new_PartyHeros);
                    this.PartyHeros = new_PartyHeros.ToArray();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// This refreshes every filled slot from the player's current hero records. If a friend hero is
    /// set, it is parsed and replaces any slot with the same unique ID, and then the rebirth button
    /// is recomputed.
    /// </summary>
    public void UpdatePvEData()
    {
        foreach (var heroObj in m_PartyObj.m_PartyHeroObjs)
        {
            if (heroObj.m_HeroDBData != null)
            {
                if (GData.PlayerParams.m_HeroDatas.ContainsKey(heroObj.m_HeroDBData.lUniqID))
                {
                    heroObj.SetData(GData.PlayerParams.m_HeroDatas[heroObj.m_HeroDBData.lUniqID]);
                }

                // The friend data is parsed again for each filled slot. A slot holding an owned
                // hero and the friend's ID ends up showing the friend's data because this runs
                // second.
                if (GData.PlayerParams.m_MyPvEBattleData.cFriendHeroData != string.Empty)
                {
                    DB_HERO_DATA _friend = new DB_HERO_DATA();
                    _friend.Parse(GData.PlayerParams.m_MyPvEBattleData.cFriendHeroData);
                    if (_friend.lUniqID == heroObj.m_HeroDBData.lUniqID)
                    {
                        heroObj.SetData(_friend);
                    }
                }
            }
        }

        SetReBirthBtn();
    }

    /// <summary>
    /// This opens the window with the hero data exactly as given, one entry per slot, and registers
    /// PARTY_WND on the back-key stack.
    /// </summary>
    public static AlertPartyWnd Create(Transform parentTrans, Vector3 localPos, DB_HERO_DATA[] PartyDatas, EDIT_PARTY_TYPE PartyType)
    {
        GeneralWnd<AlertPartyWnd>.Create("AlertPartyWnd", "ResGUI/BattleWnd/", false);
        m_Self.transform.parent = parentTrans;
        m_Self.transform.position = localPos;
        NGUITools.SetActive(m_Self.gameObject, true);
        m_Self.PartyHeros = PartyDatas;
        m_Self.partyType = PartyType;
        m_Self.m_CasinoBuffObj.SetActive(false);
        m_Self.ObjShow(true);

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.PARTY_WND);

        return m_Self;
    }

    /// <summary>
    /// This maps hero IDs to the player's records. An unknown ID becomes an empty entry, and so
    /// does, in PVE_WND mode, a hero whose iPvE_HP is 0. The result has as many entries as
    /// PartyHeroIDs.
    /// </summary>
    public static AlertPartyWnd Create(Transform parentTrans, Vector3 localPos, long[] PartyHeroIDs, EDIT_PARTY_TYPE PartyType, uint uCasinoBuff = 0)
    {
        List<DB_HERO_DATA> HeroDatas = new List<DB_HERO_DATA>();
        foreach (var heroID in PartyHeroIDs)
        {
            if (!GData.PlayerParams.m_HeroDatas.ContainsKey(heroID))
            {
                HeroDatas.Add(new DB_HERO_DATA());
            }
            else if (PartyType == EDIT_PARTY_TYPE.PVE_WND)
            {
                if (GData.PlayerParams.m_HeroDatas[heroID].iPvE_HP == 0)
                {
                    HeroDatas.Add(new DB_HERO_DATA());
                }
                else
                {
                    HeroDatas.Add(GData.PlayerParams.m_HeroDatas[heroID]);
                }
            }
            else
            {
                HeroDatas.Add(GData.PlayerParams.m_HeroDatas[heroID]);
            }
        }

        GeneralWnd<AlertPartyWnd>.Create("AlertPartyWnd", "ResGUI/BattleWnd/", false);
        m_Self.transform.parent = parentTrans;
        m_Self.transform.position = localPos;
        NGUITools.SetActive(m_Self.gameObject, true);
        m_Self.PartyHeros = HeroDatas.ToArray();
        m_Self.partyType = PartyType;
        if (PartyType == EDIT_PARTY_TYPE.CASINO)
        {
            m_Self.m_CasinoBuffObj.SetActive(true);
            // uCasinoBuff is used directly as a string-table ID and shown after string 2410 and a
            // colon.
            m_Self.m_CasinoBuffLabel.text = _STRINGDATA_.GetString(2410) + ":" + _STRINGDATA_.GetString(uCasinoBuff);
        }
        else
            m_Self.m_CasinoBuffObj.SetActive(false);
        m_Self.ObjShow(true);

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.PARTY_WND);
        return m_Self;
    }

    /// <summary>
    /// This builds the list like the other ID overload but without the PvE HP filter, and records
    /// the target boss for the BOSS_FIGHT start branch.
    /// </summary>
    public static AlertPartyWnd Create(Transform parentTrans, Vector3 localPos, long[] PartyHeroIDs, EDIT_PARTY_TYPE PartyType, DB_BOSSFIGHT_DATA BossData)
    {
        List<DB_HERO_DATA> HeroDatas = new List<DB_HERO_DATA>();
        foreach (var heroID in PartyHeroIDs)
        {
            if (!GData.PlayerParams.m_HeroDatas.ContainsKey(heroID))
            {
                HeroDatas.Add(new DB_HERO_DATA());
            }
            else
            {
                HeroDatas.Add(GData.PlayerParams.m_HeroDatas[heroID]);
            }
        }

        GeneralWnd<AlertPartyWnd>.Create("AlertPartyWnd", "ResGUI/BattleWnd/", false);
        m_Self.transform.parent = parentTrans;
        m_Self.transform.position = localPos;
        NGUITools.SetActive(m_Self.gameObject, true);
        m_Self.PartyHeros = HeroDatas.ToArray();
        m_Self.partyType = PartyType;
        m_Self.m_CasinoBuffObj.SetActive(false);
        m_Self.ObjShow(true);
        m_Self.TargetBoss = BossData;
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.PARTY_WND);
        return m_Self;
    }

    /// <summary>
    /// Closing the window always saves the party in its current mode, then stores the display
    /// toggle as "true" or "false". SaveParty reads m_PartyObj, so it has to be set by this point.
    /// </summary>
    void OnDestroy()
    {
        SaveParty();

        var desplayStr = bDisplay ? "true" : "false";
        PlayerPrefs.SetString("PartyDesplay", desplayStr);
    }

    /// <summary>
    /// The enum is byte-sized. Members after PVP_DEFENSER = 1 take the next values in declaration
    /// order, up to CHALLENGE = 14, so inserting a member renumbers every later one.
    /// </summary>
    public enum EDIT_PARTY_TYPE : byte
    {
        NULL,
        PVP_DEFENSER = 1,
        PVP_CHALLENGER,                 //挑战好友
        PVE_CHALLENGER,                 //PVE关卡
        GUILD_MISSION_CHALLENGER,       //工会副本
        NEW_PVP_CHALLENGER,             //客户端4泽
        BOSS_FIGHT,                     //Boss战斗
        PVE_WND,                        //PVE关卡
        HIT_WALL,                       //试练场
        CASINO,                         //赌场
        BET_TARGET,                     /*代表只能进行下注操作不能对队伍进行调整*/
        IMMEDIATE_PVP,                  //大乱斗-匹配对战
        IMMEDIATE_CREATE,               //大乱斗-创建房间
        IMMEDIATE_ENTER,                //大乱斗-加入房间
        CHALLENGE,                      //挑战赛
    }

    /// <summary>
    /// This reads the live slots in m_PartyObj rather than PartyHeros: the party is empty only when
    /// all four slots have no hero data.
    /// </summary>
    public bool CheckHeroEmpty()
    {
        return m_PartyObj.m_PartyHeroObjs[0].m_HeroDBData == null &&
            m_PartyObj.m_PartyHeroObjs[1].m_HeroDBData == null &&
            m_PartyObj.m_PartyHeroObjs[2].m_HeroDBData == null &&
            m_PartyObj.m_PartyHeroObjs[3].m_HeroDBData == null;
    }
}
