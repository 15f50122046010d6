/*
 * Drives the party selection window shown before a battle. Create fills in the battle request and
 * friend data, then ObjShow builds the first PartyObj page for the party index held in the static
 * m_cParty. A drag or an arrow click saves the party on screen, steps m_cParty and spawns the next
 * page; EndPlay swaps that page in and recomputes cost, link-skill text and buff icons. GoBattle
 * compares the heroes on screen with the stored party, fills CreateBattleCheckNeedData and runs
 * GoBattleAnim, which ends in either a story talk or GoToBattle posting the create-battle packet.
 * m_bAnim and bPlay keep page flips and battle starts from overlapping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Oblefen.Tasks;
using GameData = TELRELIN.GameData;

public class PartyWnd : GeneralWnd<PartyWnd>
{
    public UISprite m_ModeButtonPic;
    public UILabel m_ModeDisplay;
    public UISprite m_Sword1Sprite;
    public UISprite m_Sword2Sprite;
    public UISprite m_GoBattleBtnBg;

    public UILabel m_AreaCh;
    public UILabel m_AreaName;
    public UILabel m_Cost;
    public UILabel m_SelectPartyTitle;
    public UILabel m_GoBattleLabel;

    public GameObject m_AreaTitle;
    public GameObject m_Sword1;
    public GameObject m_Sword2;
    public GameObject m_GoBattleBtn;
	public GameObject m_GoBattleBtnObj;
	public GameObject m_ChangeSelectPartyBtn;
    public GameObject m_ChangeSelectPartyBtnLeft;
    public GameObject m_ChangeSelectPartyBtnRight;
    public GameObject m_CtrlStatusBtn;
    public GameObject m_LinkSkillBtn;

    public Transform m_PartyObjParent;

    /// <summary>
    /// When set, the window edits no saved party: SaveParty returns false at once, Init hides the
    /// area title and battle button only when this is null, and UpdateData fills in the area labels
    /// only when it is set.
    /// </summary>
    public CLIENT_FRIEND_DATA m_FriendData;

    [HideInInspector]
    public PartyObj m_PartyObj;

    [HideInInspector]
    public long m_stamp;

    [HideInInspector]
    public string pLinkSkills;

    /// <summary>
    /// Carries the map, friend, party and member fields into the create-battle packet; Send posts
    /// it only once map, friend and team are all set.
    /// </summary>
    public CreateBattleCheckNeedData m_SendNeedData = new CreateBattleCheckNeedData();

    [HideInInspector]
    public static byte m_cParty = 0;

    [HideInInspector]
    public int m_nNowCost;

    /// <summary>
    /// Cost ceiling read from the player each time the window is shown; used only for the
    /// "used/max" label.
    /// </summary>
    private long m_lCostMax;
    /// <summary>
    /// True from the start of a page flip until EndPlay; blocks further flips and battle starts and
    /// makes SaveParty skip saving.
    /// </summary>
    private bool bPlay;
    [HideInInspector]
    public bool bDisplay = true;
    /// <summary>
    /// True while GoBattleAnim runs; blocks page changes and repeat battle starts.
    /// </summary>
    private bool m_bAnim;
    private bool m_bInit;
    private bool m_ChoiceCooperation;
    [HideInInspector]
    public bool m_ActivityMapWnd;

    /// <summary>
    /// Start runs after Create has already called ObjShow, so during the tutorial the status
    /// display forced off here overrides the value ObjShow read from PlayerPrefs.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(m_GoBattleBtn).onClick = GoBattle;
        UIEventListener.Get(m_ChangeSelectPartyBtn).onDrag = ChangePage;
        UIEventListener.Get(m_ChangeSelectPartyBtnLeft).onClick = ChangePageLeft;
        UIEventListener.Get(m_ChangeSelectPartyBtnRight).onClick = ChangePageRight;
        UIEventListener.Get(m_CtrlStatusBtn).onClick = CtrlStatus;
        UIEventListener.Get(m_LinkSkillBtn).onClick = ShowLinkSkill;
        m_LinkSkillBtn.SetActive(!GData.CheckCountry_JP());

        if (NewHandWnd.m_Self != null)
        {
            bDisplay = false;
            m_ModeButtonPic.LoadAndSetIconExbyAtlas(bDisplay ? "on" : "off", "ui13");
            m_ModeDisplay.text = bDisplay ? GameData._STRINGDATA_.GetString((uint)STRING.BATTLE_NEW) : GameData._STRINGDATA_.GetString((uint)STRING.BATTLE_NORMAL);
        }
    }

    /// <summary>
    /// Tutorial hook: acts as a click on the edit control of the first slot of the current page.
    /// </summary>
    public void NewHandUseClickPos1Obj()
    {
        m_PartyObj.OnClickEditObj(0);
    }

    private void ShowLinkSkill(GameObject Obj)
    {
        // Shows the default tip when ChangeTitle found no link skills, otherwise the accumulated
        // text.
        string strContent = pLinkSkills == string.Empty ? GameData._STRINGDATA_.GetString((uint)STRING.PARTYLINKSKILLTIP) : pLinkSkills;

        GuildMoneyTreeRuleObj.Create(transform, new Vector3(0.0f, 0.0f, -850.0f), GameData._STRINGDATA_.GetString((uint)TELRELIN.STRING.LINK_SKILLS), string.Empty, strContent);
    }

    private void CtrlStatus(GameObject go)
    {
        // Toggles the flag, refreshes the button icon and label, then pushes the new state to
        // every hero on the page.
        bDisplay = !bDisplay;
        m_ModeButtonPic.LoadAndSetIconExbyAtlas(bDisplay ? "on" : "off", "ui13");
        m_ModeDisplay.text = bDisplay ? GameData._STRINGDATA_.GetString((uint)STRING.BATTLE_NEW) : GameData._STRINGDATA_.GetString((uint)STRING.BATTLE_NORMAL);
        CtrlStatus();
    }

    /// <summary>
    /// Applies bDisplay to the status objects of each hero on the current page; EndPlay also calls
    /// this so a freshly created page matches the toggle.
    /// </summary>
    private void CtrlStatus()
    {
        foreach (PartyHeroObj heroObj in m_PartyObj.m_PartyHeroObjs)
        {
            heroObj.m_StatusObjs.SetActive(bDisplay);
        }
    }

    /// <summary>
    /// Passes a fake drag of 15, which clears the 10-unit threshold in ChangePage and is handled
    /// like a swipe to the right.
    /// </summary>
    private void ChangePageLeft(GameObject Obj)
    {
        ChangePage(Obj, new Vector2(15.0f, 0.0f));
    }

    private void ChangePageRight(GameObject Obj)
    {
        ChangePage(Obj, new Vector2(-15.0f, 0.0f));
    }
    /// <summary>
    /// Also used as the drag handler. Horizontal motion of 10 units or less is ignored, so small
    /// drags do nothing. A rightward delta moves to the previous party and a leftward one to the
    /// next.
    /// </summary>
    private void ChangePage(GameObject Obj, Vector2 Delta)
    {
        if (m_bAnim)
            return;
        if (Math.Abs(Delta.x) > 10.0f)
        {
            if (bPlay)
                return;
            // The party on screen is saved before leaving it; when SaveParty fails (for example on
            // the duplicate-picture check), the page stays. In friend mode no save is attempted.
            if (m_FriendData == null && !SaveParty(null))
                return;

            // Set before the new page is created; EndPlay clears it once the incoming page's tween
            // finishes.
            bPlay = true;

            GData.soundManager.PlaySound("click_page", "ResDATA/SOUND");

            if (Delta.x > 0)
            {
                // GetPartyNum(false) steps m_cParty backwards before the page is built, so the new
                // page already shows the target party.
                PartyObj.Create(m_PartyObjParent, gameObject, GetPartyNum(false), m_FriendData, ChangePage, true, true);
                if (m_PartyObj != null)
                {
                    // The old page is sent out in the opposite direction to the new one and is
                    // destroyed later in EndPlay.
                    m_PartyObj.SetOutToPos(false);
                    m_PartyObj.PlayLeftOut();
                }
            }
            else
            {
                PartyObj.Create(m_PartyObjParent, gameObject, GetPartyNum(true), m_FriendData, ChangePage, false, true);
                if (m_PartyObj != null)
                {
                    m_PartyObj.SetOutToPos(true);
                    m_PartyObj.PlayLeftOut();
                }
            }
        }
    }

    public void NewHandGoBattle()
    {
        GoBattle(null);
    }

    /// <summary>
    /// Builds the member list from the page on screen. It sends that list only when it differs from
    /// the stored party, sets the team, stamp and cooperation flag, then blocks the bottom menu and
    /// starts the animation that leads to the request.
    /// </summary>
    private void GoBattle(GameObject Obj)
    {
        if (m_bAnim || bPlay)
            return;
        List<long> heroUniqIDList = new List<long>();
        bool chg = false;

        // For one country setting, two non-friend heroes that share a picture id stop the battle
        // with a note. Heroes missing from the table are not counted.
        if (GData.CheckCountry_TI())
        {
            List<uint> xIDList = new List<uint>();
            foreach (PartyHeroObj heroObj in m_PartyObj.m_PartyHeroObjs)
            {
                if (heroObj.m_FriendMark.activeSelf == false)
                {
                    xIDList.Add(heroObj.GetHeroXID());
                }
            }

            List<uint> nExceptPicIDList = new List<uint>();
            foreach (uint nID in xIDList)
            {
                GameData._HERODATA_ heroData = GameData._GAMEDATA_<uint, GameData._HERODATA_>.GetData(nID);
                if (heroData != null)
                {
                    if (nExceptPicIDList.Contains(heroData.uPicid))
                    {
                        MainTask.m_MainTask.SendNote((uint)TELRELIN.STRING.PARTY_MEMBER_OVERLAP, null);
                        return;
                    }

                    nExceptPicIDList.Add(heroData.uPicid);
                }
            }
        }

        foreach (PartyHeroObj heroObj in m_PartyObj.m_PartyHeroObjs)
        {
            // A slot showing the friend mark is sent as -1 instead of a hero id.
            long majorid = heroObj.m_FriendMark.activeInHierarchy ? -1 : heroObj.GetHeroUID();
            heroUniqIDList.Add(majorid);

            // Once one slot differs from the stored party, the remaining slots only collect ids
            // and are no longer compared.
            if (chg == false)
            {
                switch (heroObj.m_ActPos)
                {
                    case TELRELIN.GameData.CTeamPos.Main_1: if (majorid != GData.PlayerParams.m_Party[m_cParty].lMain1) chg = true; break;
                    case TELRELIN.GameData.CTeamPos.Main_2: if (majorid != GData.PlayerParams.m_Party[m_cParty].lMain2) chg = true; break;
                    case TELRELIN.GameData.CTeamPos.Main_3: if (majorid != GData.PlayerParams.m_Party[m_cParty].lMain3) chg = true; break;
                    case TELRELIN.GameData.CTeamPos.Main_4: if (majorid != GData.PlayerParams.m_Party[m_cParty].lMain4) chg = true; break;
                    case TELRELIN.GameData.CTeamPos.Sub_1: if (majorid != GData.PlayerParams.m_Party[m_cParty].lSub1) chg = true; break;
                    case TELRELIN.GameData.CTeamPos.Sub_2: if (majorid != GData.PlayerParams.m_Party[m_cParty].lSub2) chg = true; break;
                }
            }
        }

        // Members are attached only when something changed; otherwise the packet keeps whatever
        // lPartyMembers it held before.
        if (chg)
            m_SendNeedData.SetMembers(heroUniqIDList.ToArray());
        m_SendNeedData.SetTeam(m_cParty);
        m_SendNeedData.send.stamp = m_stamp;
        // Only a true value is written, so a false argument leaves the packet's existing value.
        if (m_ChoiceCooperation)
            m_SendNeedData.send.bCooperationHero = m_ChoiceCooperation;

        MainScreen.self.m_MenuBottoms.SetBlock(true);
        StartCoroutine(GoBattleAnim());
    }

    /// <summary>
    /// Send returns false and posts nothing unless map, friend and team were all set. Unused assets
    /// are unloaded and a garbage collection forced either way.
    /// </summary>
    public void GoToBattle()
    {
        if (!m_SendNeedData.Send())
        {
        }
        Resources.UnloadUnusedAssets();
        GC.Collect(); 
    }

    /// <summary>
    /// Showing the window reloads the cost limit, runs the one-time Init, fills area labels, builds
    /// the page for m_cParty and restores the status toggle. Hiding only deactivates the object.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            GData.soundManager.PlayCharaTake();

            m_lCostMax = GData.PlayerParams.GetCostLimit();
            Init();
            UpdateData();
            OpenSelectParty();

            // 設置卡牌顯示勾選狀態
            bDisplay = PlayerPrefs.GetString("PartyDesplay") == "true" ? true : false;
            m_ModeButtonPic.LoadAndSetIconExbyAtlas(bDisplay ? "on" : "off", "ui13");
            m_ModeDisplay.text = bDisplay ? GameData._STRINGDATA_.GetString((uint)STRING.BATTLE_NEW) : GameData._STRINGDATA_.GetString((uint)STRING.BATTLE_NORMAL);
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs only once per window, so the friend-mode choice of what to hide is fixed at the first
    /// show.
    /// </summary>
    private void Init()
    {
        if (!m_bInit)
        {
            m_Sword1Sprite.LoadAndSetIconExbyItemIcon("eq01A", "item_icon", null, null);
            m_Sword2Sprite.LoadAndSetIconExbyItemIcon("eq01A", "item_icon", null, null);
            m_Sword1.SetActive(false);
            m_Sword2.SetActive(false);

            //主線關卡和活動關卡 隱藏DesiredTeamTitle and btn
            if (m_FriendData == null)
            {
                m_AreaTitle.SetActive(false);
                m_GoBattleBtnObj.SetActive(false);
            }

            m_bInit = true;
        }
    }

    private void UpdateData()
    {
        // After the first team edit but before the first battle, control is handed back to the
        // main screen's tutorial callback.
        if(GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_TEAM_EDIT)
            && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.BATTLE))
        {
            MainScreen.self.NewHandCallBackDo();
        }

        if (m_FriendData != null)
        {
            m_AreaName.text = GameData._GAMEDATA_<uint, GameData._MAPDATA_>.GetData(m_SendNeedData.send.uMapID).pName;

            // The area id is the map id divided by 100, for example map 1203 gives area 12. A name
            // starting with "[" has its first eight characters removed.
            string str = GameData._GAMEDATA_<uint, GameData._AREADATA_>.GetData(m_SendNeedData.send.uMapID / 100).pName;
            m_AreaCh.text = str.Substring(0, 1) == "[" ? str.Remove(0, 8) : str;
        }
    }

    private void OpenSelectParty()
    {
        MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
        // Opens on the party already held in the static m_cParty rather than resetting to the
        // first one.
        PartyObj.Create(m_PartyObjParent, gameObject, m_cParty, m_FriendData, ChangePage);
    }

    /// <summary>
    /// Expects Obj to be the UITweener on the incoming page. It destroys the outgoing page, adopts
    /// the new one, refreshes labels and status display, and ends the flip.
    /// </summary>
    void EndPlay(object Obj)
    {
        if (m_PartyObj != null)
        {
            m_PartyObj.m_Tween.enabled = false;
            m_PartyObj.gameObject.SetActive(false);
            GameObject.Destroy(m_PartyObj.gameObject);
        }
        m_PartyObj = (Obj as UITweener).gameObject.GetComponent<PartyObj>();
        
        ChangeTitle(m_PartyObj.m_PartyHeroObjs);
        CtrlStatus();
        bPlay = false;
    }

    /// <summary>
    /// Makes three passes over the page: it sums costs, collects link skills between each ordered
    /// pair of heroes, and applies buff icons from link and position skills. It then writes each
    /// hero's soul-point total.
    /// </summary>
    private void ChangeTitle(PartyHeroObj[] aPartyHeroObjs)
    {
        pLinkSkills = string.Empty;
        // Party title strings are looked up as consecutive ids from PARTY1, offset by the party
        // index.
        m_SelectPartyTitle.text = GameData._STRINGDATA_.GetString((uint)TELRELIN.STRING.PARTY1 + m_cParty);

        int costUsedMax = 0;
        // Cost counts only heroes found in the player's hero map and in the hero table; others add
        // nothing. For example, costs 5, 7 and 12 with a limit of 30 display "24/30".
        foreach (PartyHeroObj heroObj in aPartyHeroObjs)
        {
            if(heroObj.m_HeroDBData == null)
            {
                continue;
            }
                
            DB_HERO_DATA heroData = null;
            if (GData.PlayerParams.m_HeroDatas.TryGetValue(heroObj.m_HeroDBData.lUniqID, out heroData))
            {
                GameData._HERODATA_ xidData = GameData._GAMEDATA_<uint, GameData._HERODATA_>.GetData(heroData.uXID);
                if (xidData == null)
                {
                    continue;
                }

                costUsedMax += (int)xidData.uCost;
            }
            else
            {
                continue;
            }
        }
        m_nNowCost = costUsedMax;
        m_Cost.text = costUsedMax + "/" + m_lCostMax;

        // Every ordered pair is visited, so A with B and B with A are each checked against the
        // first hero's group. Any skill found is added to the text and stored on the first hero,
        // keyed by skill id so it is stored once.
        foreach (PartyHeroObj heroObj in aPartyHeroObjs)
        {
            foreach (PartyHeroObj heroObj2 in aPartyHeroObjs)
            {
                if (heroObj.m_HeroDBData == null || heroObj2.m_HeroDBData == null)
                    continue;

                ProtoHero p1 = new ProtoHero(heroObj.m_HeroDBData);
                ProtoHero p2 = new ProtoHero(heroObj2.m_HeroDBData);
                // Pairs that compare equal are skipped, so a hero is not linked with itself.
                if (p1 == p2)
                    continue;

                uint idSkill = 0;
                if ((idSkill = p1.GroupData.GetHGSkill(p2.GroupData.id)) > 0)
                {
                    CSkill skill = new CSkill(idSkill);
                    pLinkSkills += string.Format(GameData._STRINGDATA_.GetString((uint)STRING.COP_DREAM_TEAM_NAME), p1.XmlData.pName, p2.XmlData.pName);
                    pLinkSkills += string.Format(GameData._STRINGDATA_.GetString((uint)STRING.COP_DREAM_INFO), skill.SkillData.pName, TransData.GetSkillTip(skill, p1.nATK, p1.nDEF, p1.nHPMax, GData.GetCountryString()));

                    if (!heroObj.m_LinkSkills.ContainsKey(skill.uXid))
                    {
                        heroObj.m_LinkSkills.Add(skill.uXid, skill);
                    }
                }
            }
        }

        // Empty slots and slots with no position are skipped. Main_1 and Main_3 add the hero's PF
        // skill, Main_2 and Main_4 the PR skill, and sub slots add none.
        foreach (PartyHeroObj heroObj in aPartyHeroObjs)
        {
            if (heroObj.m_ActPos == CTeamPos.None || heroObj.m_HeroDBData == null)
                continue;



            ProtoHero proto = new ProtoHero(heroObj.m_HeroDBData);
            CSkill skill = null;
            switch (heroObj.m_ActPos)
            {
                case CTeamPos.Main_1:
                case CTeamPos.Main_3: skill = proto.PFSkill; break;
                case CTeamPos.Main_2:
                case CTeamPos.Main_4: skill = proto.PRSkill; break;
            }

            if (skill == null)
                continue;

            if (!heroObj.m_LinkSkills.ContainsKey(skill.uXid))
            {
                heroObj.m_LinkSkills.Add(skill.uXid, skill);
            }

            foreach (CSkill skill2 in heroObj.m_LinkSkills.Values)
            {
                if (skill2 == null || skill2.SkillData == null)
                    continue;

                // Target 0 buffs only the owner. Targets 3, 5 and 7 reach other placed heroes, and
                // any other target value marks nobody.
                if (skill2.SkillData.cTarget == 0)//EFFECT_TARGET.SELF
                {
                    SetBuffPic(heroObj, skill2);
                }
                else
                {
                    foreach (PartyHeroObj heroObj2 in aPartyHeroObjs)
                    {
                        if (heroObj2.m_ActPos == CTeamPos.None)
                            continue;

                        switch (skill2.SkillData.cTarget)
                        {
                            case 3://EFFECT_TARGET.SELF_ALL
                                // Every hero in a main slot gets the buff, but sub slots do not.
                                if ((heroObj2.m_ActPos == CTeamPos.Main_1 || heroObj2.m_ActPos == CTeamPos.Main_2 || heroObj2.m_ActPos == CTeamPos.Main_3 || heroObj2.m_ActPos == CTeamPos.Main_4))
                                {
                                    SetBuffPic(heroObj2, skill2);
                                }
                                break;
                            case 5://EFFECT_TARGET.SELF_ROW
                                // Row pairs are Main_1 with Main_3 and Main_2 with Main_4. The
                                // owner is marked only when its partner slot is filled.
                                if ((heroObj.m_ActPos == CTeamPos.Main_1 && heroObj2.m_ActPos == CTeamPos.Main_3) ||
                                    (heroObj.m_ActPos == CTeamPos.Main_2 && heroObj2.m_ActPos == CTeamPos.Main_4) ||
                                    (heroObj.m_ActPos == CTeamPos.Main_3 && heroObj2.m_ActPos == CTeamPos.Main_1) ||
                                    (heroObj.m_ActPos == CTeamPos.Main_4 && heroObj2.m_ActPos == CTeamPos.Main_2))
                                {
                                    SetBuffPic(heroObj, skill2);
                                    SetBuffPic(heroObj2, skill2);
                                }
                                break;
                            case 7://EFFECT_TARGET.SELF_COLUMN
                                // Column pairs are Main_1 with Main_2 and Main_3 with Main_4; as
                                // with rows, both heroes are marked only when the partner is
                                // present.
                                if ((heroObj.m_ActPos == CTeamPos.Main_1 && heroObj2.m_ActPos == CTeamPos.Main_2) ||
                                    (heroObj.m_ActPos == CTeamPos.Main_2 && heroObj2.m_ActPos == CTeamPos.Main_1) ||
                                    (heroObj.m_ActPos == CTeamPos.Main_3 && heroObj2.m_ActPos == CTeamPos.Main_4) ||
                                    (heroObj.m_ActPos == CTeamPos.Main_4 && heroObj2.m_ActPos == CTeamPos.Main_3))
                                {
                                    SetBuffPic(heroObj, skill2);
                                    SetBuffPic(heroObj2, skill2);
                                }
                                break;
                        }
                    }
                }
            }
        }

        foreach (PartyHeroObj heroObj in aPartyHeroObjs)
        {
            // Shows the soul points accumulated by SetBuffPic during the passes above.
            heroObj.m_HeroRecoSoulPoint.text = heroObj.m_RecoSoulPoint.ToString();
        }
    }

    /// <summary>
    /// Looks up both buff ids of the skill, skipping ids missing from the buff table. The
    /// cost-to-soul buff adds its amount, truncated to an int, to the hero's soul points. Other
    /// buff types turn that type's icon white when the hero has one.
    /// </summary>
    public void SetBuffPic(PartyHeroObj heroObj, CSkill skill)
    {
        if (heroObj.m_HeroDBData == null)
            return;

        List<GameData._BUFFDATA_> buffList = new List<GameData._BUFFDATA_>();

        GameData._BUFFDATA_ tempBuff = GameData._GAMEDATA_<uint, GameData._BUFFDATA_>.GetData(skill.SkillData.uBuff1);
        if (tempBuff != null)
            buffList.Add(tempBuff);

        tempBuff = GameData._GAMEDATA_<uint, GameData._BUFFDATA_>.GetData(skill.SkillData.uBuff2);
        if (tempBuff != null)
            buffList.Add(tempBuff);

        foreach (GameData._BUFFDATA_ buff in buffList)
        {
            if (buff.cBuffType == (byte)GameData._BUFFDATA_.BuffType.COST_TO_RECO_SOUL)
            {
                heroObj.m_RecoSoulPoint += (int)buff.fBuffAdd;
            }
            else
            {
                GameObject temp;
                if (heroObj.m_BuffPicDic.TryGetValue((GameData._BUFFDATA_.BuffType)buff.cBuffType, out temp))
                {
                    UISprite UIS = temp.GetComponent<UISprite>();
                    UIS.color = Color.white;
                }
            }
        }
    }

    public int GetNowCost()
    {
        return m_nNowCost;
    }

    /// <summary>
    /// Wraps in both directions. With three parties, moving next from index 2 gives 0 and moving
    /// back from 0 gives 2. The static field changes before the result is returned.
    /// </summary>
    private byte GetPartyNum(bool bNext)
    {
        if (bNext)
        {
            if (m_cParty + 1 >= GData.PlayerParams.m_Party.Count)
                m_cParty = 0;
            else
                ++m_cParty;
        }
        else
        {
            if (m_cParty == 0)
                m_cParty = (byte)(GData.PlayerParams.m_Party.Count - 1);
            else
                --m_cParty;
        }

        return m_cParty;
    }

    public bool SaveParty(GameObject go = null)
    {
        if (m_FriendData != null) return false;
        // Mid-flip, m_cParty already names the next party while m_PartyObj still shows the old one,
        // which was saved before the page changed.
        if (bPlay) return true;

        // One entry per hero object, with -1 for a friend slot, matching the list GoBattle builds.
        List<long> heroUniqIDArray = new List<long>();
        List<uint> heroXIDArray = new List<uint>();

        foreach (PartyHeroObj heroObj in m_PartyObj.m_PartyHeroObjs)
        {
            long majorid = heroObj.m_FriendMark.activeInHierarchy ? -1 : heroObj.GetHeroUID();
            heroUniqIDArray.Add(majorid);
            heroXIDArray.Add(heroObj.GetHeroXID());
        }

        if (GData.CheckCountry_TI())
        {
            List<uint> nExceptPicIDList = new List<uint>();
            foreach (uint nID in heroXIDArray)
            {
                GameData._HERODATA_ heroData = GameData._GAMEDATA_<uint, GameData._HERODATA_>.GetData(nID);
                if (heroData != null)
                {
                    if (nExceptPicIDList.Contains(heroData.uPicid))
                    {
                        MainTask.m_MainTask.SendNote((uint)TELRELIN.STRING.PARTY_MEMBER_OVERLAP, null);
                        return false;
                    }

                    nExceptPicIDList.Add(heroData.uPicid);
                }
            }
        }
        DB_PARTY Party = GData.PlayerParams.m_Party[m_cParty];
        // The page's slot order is taken to be Main1, Main3, Main2, Main4, Sub1, Sub2. When all
        // six match the stored party, nothing is sent and the save counts as done.
        if (Party.lMain1 == heroUniqIDArray[0]
            && Party.lMain3 == heroUniqIDArray[1]
            && Party.lMain2 == heroUniqIDArray[2]
            && Party.lMain4 == heroUniqIDArray[3]
            && Party.lSub1 == heroUniqIDArray[4]
            && Party.lSub2 == heroUniqIDArray[5])
            return true;
        // A save packet is posted for the current index; the stored party here is not updated.
        NetworkTask.PostPacket(new C2M_SaveParty() { HeroUniqIDs = heroUniqIDArray.ToArray(), cPartyNum = m_cParty });
        return true;
    }

    /// <summary>
    /// Timeline: the swords slide in over 0.3 s, the second 0.15 s later; each is tilted 3 degrees
    /// once its slide ends at 0.35 s and 0.45 s. The button background then grows tenfold and fades
    /// while the swords fade, and after another 0.4 s the battle step runs. The back button is
    /// hidden here and not restored by this method.
    /// </summary>
    public IEnumerator GoBattleAnim()
    {
        MainScreen.self.m_BackKeys.m_BackBtn.gameObject.SetActive(false);
        m_bAnim = true;

        NGUITools.SetActive(m_GoBattleLabel.gameObject, false);

        Vector3 v3SwordFrom = new Vector3(-500.0f, -500.0f, 0.0f);
        Vector3 v3SwordTo = new Vector3(0.0f, 0.0f, 0.0f);

        m_Sword1.SetActive(true);
        m_Sword2.SetActive(true);
        m_Sword1Sprite.transform.localPosition = v3SwordFrom;
        m_Sword2Sprite.transform.localPosition = v3SwordFrom;

        // A fresh tween component is added on every run and set to play forward from the given
        // start point.
        TweenPosition TP_Sword1 = m_Sword1Sprite.gameObject.AddComponent<TweenPosition>();
        TP_Sword1.from = v3SwordFrom;
        TP_Sword1.to = v3SwordTo;
        TP_Sword1.duration = 0.3f;
        TP_Sword1.Play(true);

        TweenPosition TP_Sword2 = m_Sword2Sprite.gameObject.AddComponent<TweenPosition>();
        TP_Sword2.from = v3SwordFrom;
        TP_Sword2.to = v3SwordTo;
        TP_Sword2.duration = 0.3f;
        TP_Sword2.delay = 0.15f;
        TP_Sword2.Play(true);

        yield return new WaitForSeconds(0.35f);

        m_Sword1Sprite.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 3.0f));

        yield return new WaitForSeconds(0.1f);

        m_Sword2Sprite.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 3.0f));

        Vector3 battleBtnBgScale = m_GoBattleBtnBg.transform.localScale;

        TweenScale TP_GoBattleBtnBg = m_GoBattleBtnBg.gameObject.AddComponent<TweenScale>();
        TP_GoBattleBtnBg.from = battleBtnBgScale * 1;
        TP_GoBattleBtnBg.to = battleBtnBgScale * 10;
        TP_GoBattleBtnBg.duration = 1.0f;
        TP_GoBattleBtnBg.Play(true);
        // The background is pulled to z -1260 so its scaled-up image draws in front of the rest of
        // the window.
        m_GoBattleBtnBg.transform.position = new Vector3(m_GoBattleBtnBg.transform.position.x, m_GoBattleBtnBg.transform.position.y, -1260);

        TweenAlpha TA_GoBattleBtnBg = m_GoBattleBtnBg.gameObject.AddComponent<TweenAlpha>();
        TA_GoBattleBtnBg.from = 1.0f;
        TA_GoBattleBtnBg.to = 0.0f;
        TA_GoBattleBtnBg.duration = 0.5f;
        TA_GoBattleBtnBg.Play(true);

        TweenAlpha TA_Sword1Sprite = m_Sword1Sprite.gameObject.AddComponent<TweenAlpha>();
        TA_Sword1Sprite.from = 1.0f;
        TA_Sword1Sprite.to = 0f;
        TA_Sword1Sprite.duration = 0.3f;
        TA_Sword1Sprite.Play(true);

        TweenAlpha TA_Sword2Sprite = m_Sword2Sprite.gameObject.AddComponent<TweenAlpha>();
        TA_Sword2Sprite.from = 1.0f;
        TA_Sword2Sprite.to = 0f;
        TA_Sword2Sprite.duration = 0.3f;
        TA_Sword2Sprite.Play(true);

        yield return new WaitForSeconds(0.4f);

        GameData._MAPDATA_ mapData = GameData._GAMEDATA_<uint, GameData._MAPDATA_>.GetData(m_SendNeedData.send.uMapID);

        // A map with a start talk shows that talk instead of calling GoToBattle, but only while
        // the player's rate for the map is not 1.
        if (mapData != null && mapData.uSTTalk > 0 && GData.PlayerParams.GetMapRate(m_SendNeedData.send.uMapID) != 1)
        {
            if (MainScreen.self.m_TalkWnd == null)
            {
                // The talk window is loaded and parented under the main screen on first use, then
                // reused.
                MainScreen.self.m_TalkWnd = GData.dataLoadManager.LoadObject("TalkWnd", "ResGUI/TalkWnd/").GetComponent<TalkWnd>();
                MainScreen.self.m_TalkWnd.transform.parent = MainScreen.self.transform;
                MainScreen.self.m_TalkWnd.transform.localPosition = MainScreen.self.m_TalkWndLocPos;
                NGUITools.SetActive(MainScreen.self.m_TalkWnd.gameObject, true);
            }
            MainScreen.self.m_TalkWnd.ObjShow(true);
            MainScreen.self.m_TalkWnd.MainTalkPlay(mapData.uSTTalk, null);
        }
        else
        {
            GoToBattle();
        }

        m_bAnim = false;
        yield break;
    }

    /// <summary>
    /// The order matters: map, friend, friend data and stamp are set before ObjShow, because Init,
    /// UpdateData and the page creation read them. The window is then registered with the back-key
    /// stack.
    /// </summary>
    public static PartyWnd Create(Transform parentTrans, Vector3 localPos, uint mapID, long FriendID, CLIENT_FRIEND_DATA friendData, long stamp, 
        bool bActivityMapWnd = false, bool bChoiceCooperation = false, 
        BackKeys.BackBtnType backParent = BackKeys.BackBtnType.NULL)
    {
        // The window instance used below is read from m_Self, so this load call is expected to set
        // it.
        PartyWnd.Create("PartyWnd", "ResGUI/BattleWnd/");

        m_Self.transform.parent = parentTrans;
        m_Self.transform.position = localPos;

        NGUITools.SetActive(m_Self.gameObject, true);

        m_Self.m_SendNeedData.SetMapID(mapID);
        m_Self.m_SendNeedData.SetFriend(FriendID);
        m_Self.m_FriendData = friendData;
        m_Self.m_stamp = stamp;
        m_Self.m_ActivityMapWnd = bActivityMapWnd;
        m_Self.m_ChoiceCooperation = bChoiceCooperation;
        m_Self.ObjShow(true);

        MainScreen.self.m_BackKeys.AddWnd(backParent, BackKeys.BackBtnType.PARTY_WND);

        return m_Self;
    }

    /// <summary>
    /// Retries the battle start from the current page, with the same guards and member comparison
    /// as a fresh press.
    /// </summary>
    public void ResendCreateBattle(GameObject Obj)
    {
        GoBattle(null);
    }
    
    void OnDestroy()
    {
        // 儲存是否勾選卡牌顯示
        if (SaveParty(null))
        {
            string saveString = "";

            if (bDisplay == true)
            {
                saveString = "true";
            }
            else
            {
                saveString = "false";
            }
            PlayerPrefs.SetString("PartyDesplay", saveString);
        }
    }    
}

/// <summary>
/// Gathers create-battle fields and tracks which required ones were set. Members are optional and
/// are not tracked.
/// </summary>
public class CreateBattleCheckNeedData
{
    private bool bSetMap;
    private bool bSelectFriend;
    private bool bSelectTeam; 
    public C2M_CreateBattle send = new C2M_CreateBattle();

    public void SetMapID(uint uID) { send.uMapID = uID; bSetMap = true; }
    public void SetFriend(long lFInviteID) { send.FriendInviteID = lFInviteID; bSelectFriend = true; }
    public void SetTeam(byte cTeam) { send.cPartyNum = cTeam; bSelectTeam = true; }
    public void SetMembers(long[] lMembers) { send.lPartyMembers = lMembers; }
    /// <summary>
    /// Returns false without posting when the map, friend or team was never set. The flags are not
    /// reset after sending, so a later Send posts again.
    /// </summary>
    public bool Send()
    {
        if (bSetMap && bSelectFriend && bSelectTeam)
        {
            NetworkTask.PostPacket(send);
            return true;
        }
        return false;
    }
}
