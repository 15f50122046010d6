/*
 * Drives one NGUI window whose data come from GData.PlayerParams.m_ImmediateData and
 * m_ImmediateSchedule. Init chooses a main view (type 0) or a record view (type 3), and ShowWnd
 * switches the panel groups for those and for the team-edit, create-room and search-room layouts.
 * A three-slot carousel of room types is moved by drags and by next/previous buttons through
 * OnDrag, then snapped back by BackToPoint around m_Select. Ranking and reward rows are pooled
 * objects on a fixed row pitch, culled in LateUpdate against the panel clip range. Requests go out
 * through NetworkTask.PostPacket and C2BTask, and public methods such as SetRankingDatas and
 * ReSetClearRankRewardWnd take results in and redraw.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.NetworkTasks;
using TELRELIN.Tasks;
using TELRELIN.Tasks.Base;
using TELRELIN.Battle;
using Oblefen.Tasks;
using GameData = TELRELIN.GameData;

public class ImmediateWnd : GeneralWnd<ImmediateWnd> {
    
    /// <summary>
    /// Start index of the carousel, read once by SetData. Because SetData fills m_RoomTypeList with
    /// 0..7, a value of 3 makes room type 3 the centre slot; a value outside 0..7 leaves the centre
    /// at 0.
    /// </summary>
    public static int g_CenterIndex = 0;
    private const int m_nMovePos = 720;
    /// <summary>
    /// Same distance as between neighbouring entries of m_EventTitlePos, so a drag of this many
    /// units (after the 1.5 factor in OnDrag) moves the carousel by exactly one slot.
    /// </summary>
    private const float TITLE_INTEVAL = 720;
    //連勝
    public GameObject m_MainEditWnd;
    public GameObject m_BtnPipes;
    public GameObject m_MainBGObj;
    public UILabel m_EndTimeLabel;
    public UILabel m_RankLabel;
    public UILabel m_PointLabel;
    //紀錄--一般
    public GameObject m_ClearMainWnd;

    public GameObject m_ForJPClear; // 日版為了避免android建立問題，特別新增一個cls的概念
    public UILabel m_ClearPlaceLabel;
    public UILabel m_ClearPointLabel;
    public UILabel m_ClearNowRankLabel;
    public UISprite m_ClearGetRewardSprite;

    public GameObject m_RuleBtn;
    public GameObject m_RankingBtn;
    public GameObject m_BonusBtn;
    public GameObject m_BattleBtn;
    public GameObject m_CreateBtn;
    public GameObject m_GetRankGiftBtn;
    //看細則/排行榜/獎勵
    public GameObject m_ShowAllTypeWnd;
    public TweenPosition m_ShowAllTypeTween;
    public GameObject m_RuleTypeWnd;
    public GameObject m_RuleObj;
    public GameObject m_RuleBG;
    public UILabel m_RuleLabel;
    //排行榜
    public GameObject m_RankingBoardTypeWnd;
    public GameObject m_TopThreeWnd;
    public UILabel m_MyRankLabel;
    public UILabel m_ChampionTalkLabel;
    public TweenAlpha m_ChampionTalkLTween;
    public TweenAlpha m_ChampionTalkSTween;
    public UISprite m_ChampionHeroPic;
    public UISprite m_ChampionLabelPic;
    public TweenPosition m_ChampionHeroTween;
    public UILabel m_ChampionName;
    public UILabel m_ChampionPoint;
    public TweenPosition m_ChampionPaperTween;
    public TweenPosition m_ChampionWordTweenP;
    public TweenAlpha m_ChampionWordTweenA;
    public TweenScale m_ChampionWordTweenS;
    public TopThreeObj[] m_TopThreeObjs;
    public GameObject m_ShowAllBtn;
    //all榜
    public GameObject m_AllRankingWnd;
    public GameObject m_RankingArea;
    public UIDraggablePanel m_RankingReset;
    public GameObject m_GoToRankBtn;
    public GameObject m_GoToTopBtn;
    public UILabel m_OnMyRankLabel;
    // my rank
    private int tempRank;
    //獎勵表
    public UIDraggablePanel m_ItemBoardReset;
    public GameObject m_ChangeBonusTypeWnd;
    public UIGrid m_ImmediateItemGrid;
    public GameObject m_OpenChangeBonusWnd;
    public GameObject m_OpenRecordBonusWnd;
    public UISprite m_OpenRecordBonusSprite;
    public UILabel m_BonusTipLabel;
    //banner
    public GameObject m_BannerObj;
    public Texture2D m_BannerTW;
    public Texture2D m_BannerJP;
    public Texture2D m_BannerCH;
    public Texture2D m_BannerTI;
    public UITexture m_TexTitle;
    
    //排行版資料
    private List<_SPECIALITEMDATA_> m_PersonalRankDataList;//個人排行獎勵表
    private _HERODATA_ m_ChampionHeroData;
    private _HEROGROUPDATA_ m_ChampionHeroGroupData;
    private bool m_IsRankingBoardOpen;
    /// <summary>
    /// Team picked in the edit window, filled by SetAddEditObj. OnCreateBtn and OnSendSearchBtn
    /// send its lUniqID values to the server, and SetBattleHero reads its levels.
    /// </summary>
    private DB_HERO_DATA[] m_BattleHeroDBData = new DB_HERO_DATA[4];

    //七天神拳紀錄
    private List<RANKING_DATA> m_RankingDatas = new List<RANKING_DATA>();
    private List<RankingObj> m_RankingObjList = new List<RankingObj>();
    private List<HitWallBonusItemBoard> m_ItemBoardObjList = new List<HitWallBonusItemBoard>();
    /// <summary>
    /// Rank from the last Init call with a nonzero rank; it stays 0 until then. Used to choose the
    /// record reward and shown in the bonus tip.
    /// </summary>
    private int myPlace;

    /// <summary>
    /// Gate for OnShowAllBtn: cleared when SetTopThreeData starts the champion animation and set
    /// again only by ChampionTalkTweenCallBack, so the full list cannot open mid-animation.
    /// </summary>
    private bool m_IsRankingBoardOpenFinish = true;
    private string m_PicURL = string.Empty;

    //編隊
    private long m_CreateRoomID = 0;
    [HideInInspector]
    public GameObject[] m_BattleHeroObj = new GameObject[4];
    [HideInInspector]
    public UISprite[] m_BattleHeroFace = new UISprite[4];
    [HideInInspector]
    public UISpriteAnimation[] m_HeroAni = new UISpriteAnimation[4];

    [HideInInspector]
    public UILabel[] m_BattleHeroLvLabel = new UILabel[4];
    [HideInInspector]
    public UISprite[] m_BattleHeroRankSprite = new UISprite[4];

    public List<GameObject> m_BattleHeroParticles = new List<GameObject>();

    public List<DB_HERO_DATA> m_TempHero = new List<DB_HERO_DATA>();

    public UILabel m_EditTitle;
    public UILabel m_RoomID;
    public GameObject m_EditAreaObj;
    public UIInput m_Input;
    public GameObject m_InputWnd;
    public GameObject m_SendSearchBtn;
    [HideInInspector]
    public BattleState m_BattleState;

    public DB_IMMEDIATE_SCHEDULE_DATA m_ImmediateSchedule;
    public DB_IMMEDIATE_FIGHT_DATA m_ImmediateData;

    public UILabel m_DailyTime;
    public GameObject m_TimeObj;
    public UISprite m_BoxBg;

    public GameObject m_RankBattleWnd;
    public GameObject m_FriendBattleWnd;
    public GameObject m_CreateRoomObj;
    public GameObject m_SearchRoomObj;

    public GameObject m_SendGuildMessageObj;
    public GameObject m_CreateRoomBtn;
    public GameObject m_CreateRoomState;
    public GameObject m_SendMessageBtn;
    [HideInInspector]
    public bool m_IsSendGuildMsg = false;

    public GameObject m_QuestDetailWnd;
    public UILabel m_QuestTimes;
    public UILabel m_QuestCommon;
    public GameObject m_QuestSureBtn;
    public GameObject m_QuestBlackBtn;
    [HideInInspector]
    public GameObject[] m_QuestObj;
    [HideInInspector]
    public UISprite[] m_QuestPic;
    [HideInInspector]
    public UISprite[] m_QuestRedFrame;
    [HideInInspector]
    public UISprite[] m_QuestFinish;
    public TweenPosition m_HeroTween;

    //RankReward
    public GameObject m_GetQuestRewardBtn;
    public GameObject m_QuestGetWnd;
    public GameObject m_QuestGetWndBlackBtn;
    public UISprite m_QuestRewardItem;
    public UILabel m_QuestRewardTitle;
    public UILabel m_QuestRewardCommon;
    public UILabel m_GetQuestTitle;
    public GameObject m_OpenQuestGetWndBtn;
    public UISprite m_GetQuestRewardBg;
    public UISprite m_QuestRewardLight;
    public UISprite m_QuestRewardBtnBg;
    public UILabel m_QuestRewardBtnLabel;

    public ImmediateRoomObj[] m_RoomTypeObjs;
    public GameObject m_RoomArea;
    public GameObject m_NextBtn;
    public GameObject m_PresBtn;
    /// <summary>
    /// Carousel state: m_Select is the settled centre index into m_RoomTypeList; m_fTotalMoveX is
    /// the scaled drag since the press; m_nSelectInMoving is the index whose data the slots show
    /// mid-drag; m_nChildWndSelect is the index that becomes m_Select on release.
    /// </summary>
    private int m_Select;
    private float m_fTotalMoveX;
    private int m_nSelectInMoving;
    private int m_nChildWndSelect;
    /// <summary>
    /// Rest positions of the three slots, left to right; the centre one is one unit nearer on z so
    /// it draws in front.
    /// </summary>
    private Vector3[] m_EventTitlePos = {
	    new Vector3(-720, 0, -9),
	    new Vector3(0, 0, -10), 
	    new Vector3(720, 0, -9),
    };
    /// <summary>
    /// Every entry is 1, so the Lerp calls in OnDrag keep all slots at unit scale; different values
    /// here would make slots grow or shrink as they pass the centre.
    /// </summary>
    private Vector3[] m_StoneScale = {
	    new Vector3(1, 1, 1),
        new Vector3(1, 1, 1),
        new Vector3(1, 1, 1),
    };
    /// <summary>
    /// Room types the carousel cycles through, as bytes handed to ImmediateRoomObj.SetData; its
    /// Count is the modulus for every index wrap in OnDrag and ResetObjData.
    /// </summary>
    private List<byte> m_RoomTypeList = new List<byte>();
    public BoxCollider m_RoomBoxCollider;
    public UILabel m_SearchTime;
    public long m_SearchTimeTicks;
    public UISprite m_SendGuildMsgBg;
    public TweenScale m_BoxTweenScale;

    /// <summary>
    /// Switches the edit view into the created-room state: the title and room ID label are filled,
    /// a back-key entry is pushed, the create button gives way to the state display and
    /// guild-message button, and m_RoomBoxCollider is disabled. ShowWnd(3) turns all of this back.
    /// </summary>
    public void SetCreateObj(long RoomID) {
        m_Self.m_EditTitle.text = _STRINGDATA_.GetString(10431);
        m_Self.m_RoomID.text = string.Format(_STRINGDATA_.GetString(10432), RoomID);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.IMMEDIATE_EDIT_TEAM);
        m_Self.m_BattleState = BattleState.CREATEROOM;
        m_CreateRoomID = RoomID;
        m_SendGuildMessageObj.SetActive(true);
        m_CreateRoomBtn.SetActive(false);
        m_CreateRoomState.SetActive(true);
        m_RoomBoxCollider.enabled = false;
    }

    // Use this for initialization
    void Start() {
        // Handlers are added with +=, so Start must run once per instance or each button would
        // fire its handler more than once.
        UIEventListener.Get(m_RuleBtn).onClick += OnRuleBtn;
        UIEventListener.Get(m_RankingBtn).onClick += OnRankingBtn;
        UIEventListener.Get(m_ShowAllBtn).onClick += OnShowAllBtn;
        UIEventListener.Get(m_BonusBtn).onClick += OnBonusBtn;
        UIEventListener.Get(m_OpenRecordBonusWnd).onClick += OnOpenRecordBonusWnd;
        UIEventListener.Get(m_ClearGetRewardSprite.gameObject).onClick += OnGetRankRecord;
        UIEventListener.Get(m_BattleBtn).onClick += OnGoBattle;
        UIEventListener.Get(m_CreateBtn).onClick += OnCreateRoom;
        UIEventListener.Get(m_GetRankGiftBtn).onClick += OnGetDailyRankGift;
        
        UIEventListener.Get(m_SendSearchBtn).onClick += OnSendSearchBtn;
        UIEventListener.Get(m_CreateRoomBtn).onClick += OnCreateBtn;
        UIEventListener.Get(m_SendMessageBtn).onClick += OnSendGuildMsg;
        UIEventListener.Get(m_QuestSureBtn).onClick += OnCloseQuestWnd;
        UIEventListener.Get(m_QuestBlackBtn).onClick += OnCloseQuestWnd;
        UIEventListener.Get(m_OpenQuestGetWndBtn).onClick += OpenQuestGetWnd;
        UIEventListener.Get(m_QuestGetWndBlackBtn).onClick += CloseQuestGetWnd;
        UIEventListener.Get(m_GetQuestRewardBtn).onClick += OnGetDailyQuestGift;

        // Plain assignment here replaces any handler already on these two buttons, unlike the +=
        // used for the others.
        UIEventListener.Get(m_GoToRankBtn).onClick = GotoYourRankObj;
        UIEventListener.Get(m_GoToTopBtn).onClick = GotoTopRankObj;
        
        UIEventListener.Get(m_RoomArea).onDrag += DragContent;
        UIEventListener.Get(m_RoomArea).onPress += PressContent;
        UIEventListener.Get(m_NextBtn).onClick += NextContent;
        UIEventListener.Get(m_PresBtn).onClick += PresContent;
        
        foreach (GameObject obj in m_QuestObj) {
            UIEventListener.Get(obj).onClick += OpenQuestWnd;
        }
        // Country decides the default banner; GetPic may later replace it with a downloaded
        // texture when that download succeeds.
        if (GData.CheckCountry_JP()) {
            m_TexTitle.mainTexture = m_BannerJP;
        }
        else if (GData.CheckCountry_CH()) {
            m_TexTitle.mainTexture = m_BannerCH;
        }
        else if (GData.CheckCountry_TI()) {
            m_TexTitle.mainTexture = m_BannerTI;
        }
        else {
            m_TexTitle.mainTexture = m_BannerTW;
        }

        // Replaces whatever the inspector held with three freshly loaded slots placed on
        // m_EventTitlePos; ResetObjData indexes slots 0 to 2, so they must exist before SetData
        // runs.
        m_RoomTypeObjs = new ImmediateRoomObj[3];
        for (int a = 0; a < 3; ++a) {
            ImmediateRoomObj obj = GData.dataLoadManager.LoadObject("ImmediateRoomObj", "ResGUI/ImmediateBattleWnd/").GetComponent<ImmediateRoomObj>();
            obj.transform.parent = m_RoomArea.transform;
            obj.transform.localPosition = m_EventTitlePos[a];
            m_RoomTypeObjs[a] = obj;
            obj.gameObject.SetActive(true);
        }
        SetData();
    }

    /// <summary>
    /// Builds the room-type list and centres the carousel. The Contains test never fails, because
    /// Count only ever holds values not yet added, so the loop adds the bytes 0 to 7 in order and
    /// CenterPos ends up equal to g_CenterIndex when that is in 0..7.
    /// </summary>
    private void SetData() {
        m_RoomTypeList.Clear();
        int Count = 0;
        int CenterPos = 0;
        for (int z = 0; z < 8; z++) {
            if (!m_RoomTypeList.Contains(((byte)Count))){
                m_RoomTypeList.Add(((byte)Count));
                if (z == g_CenterIndex) {
                    CenterPos = Count;
                }
                Count++;
            }
        }
        // Guard so that ResetObjData never does modulo arithmetic on an empty list.
        if (m_RoomTypeList.Count == 0) {
            return;
        }
        m_Select = CenterPos;

        ResetObjData(m_Select);
    }
    
    private void DragContent(GameObject go, Vector2 delta) {
        OnDrag(delta);
    }
    
    /// <summary>
    /// Press resets the drag total and copies m_Select into both working indices; release commits
    /// the index OnDrag last chose as centre and snaps the slots home.
    /// </summary>
    private void PressContent(GameObject go, bool state) {
        if (state) {
            m_fTotalMoveX = 0;
            m_nSelectInMoving = m_Select;
            m_nChildWndSelect = m_Select;
        }
        else {
            m_Select = m_nChildWndSelect;
            StartCoroutine("BackToPoint");
        }
    }
    
    /// <summary>
    /// Acts like a leftward drag of 360 units followed by a release. Traced: total becomes -540, so
    /// OnDrag picks m_Select + 1 as centre (for m_Select 7 of 8 types, (7+1+8)%8 = 0), and
    /// BackToPoint then redraws around it.
    /// </summary>
    private void NextContent(GameObject go) {
        m_fTotalMoveX = 0;
        m_nSelectInMoving = m_Select;
        m_nChildWndSelect = m_Select;
        OnDrag(new Vector2(-360, 0));
        m_Select = m_nChildWndSelect;
        StartCoroutine("BackToPoint");
    }
    
    /// <summary>
    /// Mirror of NextContent: +360 gives a total of +540, and the centre becomes m_Select - 1,
    /// wrapping from 0 to the last type.
    /// </summary>
    private void PresContent(GameObject go) {
        m_fTotalMoveX = 0;
        m_nSelectInMoving = m_Select;
        m_nChildWndSelect = m_Select;
        OnDrag(new Vector2(360, 0));
        m_Select = m_nChildWndSelect;
        StartCoroutine("BackToPoint");
    }

    /// <summary>
    /// Moves the slots by the running drag total and picks which type will land in the centre. Only
    /// positions and bound data change here; m_Select is left alone until release, and OnDrag
    /// relies on m_RoomTypeList being non-empty.
    /// </summary>
    private void OnDrag(Vector2 delta) {
        m_fTotalMoveX += delta.x * 1.5f;
        // Fraction of the current slot step already covered, in 0..1. For a total of -540: -540 %
        // 720 = -540, divided by 720 gives -0.75, so 0.75.
        float fStepRate = Mathf.Abs(m_fTotalMoveX % TITLE_INTEVAL / TITLE_INTEVAL);
        
        int nPrev = 0, nCenter = 0;
        // fMoveRange is the signed number of slots moved, wrapped to the list size. For -540 it is
        // -0.75: truncation gives 0, so nPrev stays m_Select; rounding gives -1, so nCenter is
        // m_Select + 1. For +900 it is 1.25, and both become m_Select - 1.
        float fMoveRange = Mathf.Abs(m_fTotalMoveX) / TITLE_INTEVAL % m_RoomTypeList.Count * (m_fTotalMoveX >= 0 ? 1 : -1);
        nPrev = (m_Select - (int)fMoveRange + m_RoomTypeList.Count) % m_RoomTypeList.Count;
        nCenter = (m_Select - Mathf.RoundToInt(fMoveRange) + m_RoomTypeList.Count) % m_RoomTypeList.Count;
        
        for (int i = 0; i < m_RoomTypeObjs.Length; i++) {
            // On a rightward drag each slot drifts towards its right neighbour's y and z. C# %
            // keeps the sign, so x gains the remainder: at +540 the left slot goes from -720 to
            // -180 and its z from -9 to -9.75; the right slot wraps to the left one for its
            // target.
            if (m_fTotalMoveX >= 0) {
                int nPlusIndex = (i + 1 + m_RoomTypeObjs.Length) % m_RoomTypeObjs.Length;
                
                m_RoomTypeObjs[i].transform.localPosition = m_EventTitlePos[i] + new Vector3(m_fTotalMoveX % TITLE_INTEVAL,
                                                                                     (m_EventTitlePos[nPlusIndex].y - m_EventTitlePos[i].y) * fStepRate,
                                                                                     (m_EventTitlePos[nPlusIndex].z - m_EventTitlePos[i].z) * fStepRate);
                m_RoomTypeObjs[i].transform.localScale = Vector3.Lerp(m_StoneScale[i], m_StoneScale[nPlusIndex], fStepRate);
            }
            else {
                int nSubIndex = (i - 1 + m_RoomTypeObjs.Length) % m_RoomTypeObjs.Length;
                
                m_RoomTypeObjs[i].transform.localPosition = m_EventTitlePos[i] + new Vector3(m_fTotalMoveX % TITLE_INTEVAL,
                                                                                     (m_EventTitlePos[nSubIndex].y - m_EventTitlePos[i].y) * fStepRate,
                                                                                     (m_EventTitlePos[nSubIndex].z - m_EventTitlePos[i].z) * fStepRate);
                m_RoomTypeObjs[i].transform.localScale = Vector3.Lerp(m_StoneScale[i], m_StoneScale[nSubIndex], fStepRate);
            }
        }

        // Only the remembered centre changes mid-drag; PressContent commits it to m_Select on
        // release.
        if (m_nChildWndSelect != nCenter) {
            m_nChildWndSelect = nCenter;
        }
        
        // When the total crosses a whole multiple of 720, the slot x positions jump back one
        // interval; rebinding their data around the shifted index at that moment makes the scroll
        // look continuous.
        if (m_nSelectInMoving != nPrev) {
            m_nSelectInMoving = nPrev;
            ResetObjData(m_nSelectInMoving);
        }
    }
    
    /// <summary>
    /// Started by name as a coroutine, but it has no yield before its end, so under Unity's
    /// coroutine rules all its work runs at once inside StartCoroutine: the slots return to rest
    /// and are rebound around m_Select.
    /// </summary>
    private IEnumerator BackToPoint() {
        for (int i = 0; i < m_RoomTypeObjs.Length; i++) {
            m_RoomTypeObjs[i].transform.localPosition = m_EventTitlePos[i];
            m_RoomTypeObjs[i].transform.localScale = m_StoneScale[i];
        }
        ResetObjData(m_Select);
        yield break;
    }

    /// <summary>
    /// Binds the left slot to the type before nCenter and the right slot to the type after it,
    /// wrapping. With 8 types and nCenter 0, the slots show 7, 0 and 1.
    /// </summary>
    private void ResetObjData(int nCenter) {
        int nNext = (nCenter - 1 + m_RoomTypeList.Count) % m_RoomTypeList.Count;
        int nPrev = (nCenter + 1 + m_RoomTypeList.Count) % m_RoomTypeList.Count;
        
        m_RoomTypeObjs[0].SetData(m_RoomTypeList[nNext]);
        m_RoomTypeObjs[1].SetData(m_RoomTypeList[nCenter]);
        m_RoomTypeObjs[2].SetData(m_RoomTypeList[nPrev]);
    }
    /// <summary>
    /// Fills the quest-reward popup from item 2005 and greys its button when fewer than two quests
    /// are done or cQuestGetFlag is nonzero; OnGetDailyQuestGift applies the matching checks before
    /// sending.
    /// </summary>
    private void OpenQuestGetWnd(GameObject obj) {
        m_GetQuestTitle.text = _STRINGDATA_.GetString(10452);
        m_QuestRewardTitle.text = _GAMEDATA_<_ITEMDATA_>.GetData(2005).pName;
        string outString = _STRINGDATA_.GetString(10451) + "\n\n";
        outString += _GAMEDATA_<_ITEMDATA_>.GetData(2005).pComment;
        int finNum = GetFinishNum();
        if (finNum < 2) {
            m_QuestRewardBtnBg.color = Color.gray;
        }
        m_QuestRewardCommon.text = outString;
        if (m_ImmediateData.cQuestGetFlag == 0) {
            m_QuestRewardBtnLabel.text = _STRINGDATA_.GetString(4803);
        }
        else {
            m_QuestRewardBtnLabel.text = _STRINGDATA_.GetString(4807);
            m_QuestRewardBtnBg.color = Color.gray;
        }
        m_QuestGetWnd.SetActive(true);
    }
    private void CloseQuestGetWnd(GameObject obj) { 
        m_QuestGetWnd.SetActive(false);
    }
    private void OnCloseQuestWnd(GameObject obj) {
        m_QuestDetailWnd.SetActive(false);
    }
    /// <summary>
    /// The clicked object's position in m_QuestObj picks quest 1, 2 or 3; an object not in the
    /// array gives -1, and the detail window then opens with whatever text it last held.
    /// </summary>
    private void OpenQuestWnd(GameObject obj) {
        int index = 0;
        index = System.Array.IndexOf(m_QuestObj, obj);
        m_ImmediateData = GData.PlayerParams.m_ImmediateData;
        if (index == 0) {
            _QUESTDATA_ btnQuest = _GAMEDATA_<_QUESTDATA_>.GetData((uint)m_ImmediateData.lRandomQuest1);
            m_QuestTimes.text = m_ImmediateData.iQuest1Times + "/" + btnQuest.uFinCnt1.ToString();
            m_QuestCommon.text = btnQuest.pComment;
        }
        else if (index == 1) {
            _QUESTDATA_ btnQuest = _GAMEDATA_<_QUESTDATA_>.GetData((uint)m_ImmediateData.lRandomQuest2);
            m_QuestTimes.text = m_ImmediateData.iQuest2Times + "/" + btnQuest.uFinCnt1.ToString();
            m_QuestCommon.text = btnQuest.pComment;
        }
        else if (index == 2) {
            _QUESTDATA_ btnQuest = _GAMEDATA_<_QUESTDATA_>.GetData((uint)m_ImmediateData.lRandomQuest3);
            m_QuestTimes.text = m_ImmediateData.iQuest3Times + "/" + btnQuest.uFinCnt1.ToString();
            m_QuestCommon.text = btnQuest.pComment;
        }
        m_QuestDetailWnd.SetActive(true);
    }

    /// <summary>
    /// When m_IsSendGuildMsg is set, an alert is shown instead of a second message. This method
    /// never sets the flag; it is public and set from outside.
    /// </summary>
    private void OnSendGuildMsg(GameObject obj) {
        if (m_IsSendGuildMsg) {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(10448), null);
        }
        else {
            NetworkTask.PostPacket(new C2M_SendGuildMsg()
            {
                pMsg = string.Format(_STRINGDATA_.GetString(10447), m_CreateRoomID)
            });
        }
    }
    /// <summary>
    /// Sends a create-room request with the four team IDs (0 for an empty slot) and the room type
    /// of the middle carousel slot, which after BackToPoint holds the type at m_Select.
    /// </summary>
    private void OnCreateBtn(GameObject obj) {
        long[] btn = new long[4];
        btn[0] = m_BattleHeroDBData[0].lUniqID != 0 ? m_BattleHeroDBData[0].lUniqID : 0;
        btn[1] = m_BattleHeroDBData[1].lUniqID != 0 ? m_BattleHeroDBData[1].lUniqID : 0;
        btn[2] = m_BattleHeroDBData[2].lUniqID != 0 ? m_BattleHeroDBData[2].lUniqID : 0;
        btn[3] = m_BattleHeroDBData[3].lUniqID != 0 ? m_BattleHeroDBData[3].lUniqID : 0;
        BattleCalc.ImmediateRoomType type = m_RoomTypeObjs[1].m_RoomType;
        C2BTask createBattleTask = (C2BTask)GData.GetTask(TaskType.C2BTask);
        createBattleTask.C2B_CreateBattleRoomFunc(btn, type);
    }
    /// <summary>
    /// Checks run in order: filtered words first, then empty input, then parsing. Only text that
    /// long.TryParse accepts reaches the server, so "12345" joins room 12345, while "12a" shows the
    /// alert with string 10435.
    /// </summary>
    private void OnSendSearchBtn(GameObject obj) {
        if (Utility.IsSQLFilterWord(m_Input.text)) {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), _STRINGDATA_.GetString(52));
        }
        else if (m_Input.text == string.Empty){
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), _STRINGDATA_.GetString(10434));
        }
        else {
            long roomID;
            if(long.TryParse(m_Input.text,out roomID)){
                C2BTask task = (C2BTask) GData.GetTask(TaskType.C2BTask);
                long[] btn = new long[4];
                btn[0] = m_BattleHeroDBData[0].lUniqID != 0 ? m_BattleHeroDBData[0].lUniqID : 0;
                btn[1] = m_BattleHeroDBData[1].lUniqID != 0 ? m_BattleHeroDBData[1].lUniqID : 0;
                btn[2] = m_BattleHeroDBData[2].lUniqID != 0 ? m_BattleHeroDBData[2].lUniqID : 0;
                btn[3] = m_BattleHeroDBData[3].lUniqID != 0 ? m_BattleHeroDBData[3].lUniqID : 0;
                task.C2B_EnterBattleRoomFunc(btn, roomID);
            }
            else {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(10435));
            }
        }
    }
   
    /// <summary>
    /// Does nothing while the next-gift time still lies ahead of server time, so repeated taps send
    /// no packets until then.
    /// </summary>
    private void OnGetDailyRankGift(GameObject obj) {
        if (GData.PlayerParams.m_ImmediateData.lGetGiftTime > GData.PlayerParams.GetServerTimeTicks()) {
            return;
        }
        C2M_GetImmediateDailyRankData toM = new C2M_GetImmediateDailyRankData();
        int rank = CalculationsData.CheckImmediateRank(GData.PlayerParams.m_ImmediateData.iPoint);
        // Item ID is a fixed base plus the point rank: rank 3 sends 97000003.
        toM.uSPItemID = (uint)(97000000 + rank);
        NetworkTask.PostPacket(toM);
    }

    /// <summary>
    /// Reads the saved team back, placing saved slot 2 at index 1 and saved slot 1 at index 2;
    /// SetAddEditObj swaps the same pair when saving, so the two swaps cancel out. Any slot without
    /// a known hero gets an empty DB_HERO_DATA.
    /// </summary>
    private void OnGoBattle(GameObject obj) {
        DB_HERO_DATA[] heroData = new DB_HERO_DATA[4];
        heroData[0] = GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(0)) == null ? new DB_HERO_DATA() : GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(0));
        heroData[1] = GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(2)) == null ? new DB_HERO_DATA() : GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(2));
        heroData[2] = GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(1)) == null ? new DB_HERO_DATA() : GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(1));
        heroData[3] = GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(3)) == null ? new DB_HERO_DATA() : GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(3));
        AlertPartyWnd.Create(transform, new Vector3(0, 0, -500), heroData, AlertPartyWnd.EDIT_PARTY_TYPE.IMMEDIATE_PVP);
    }
    private void OnCreateRoom(GameObject obj) {
        DB_HERO_DATA[] heroData = new DB_HERO_DATA[4];
        heroData[0] = GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(0)) == null ? new DB_HERO_DATA() : GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(0));
        heroData[1] = GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(2)) == null ? new DB_HERO_DATA() : GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(2));
        heroData[2] = GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(1)) == null ? new DB_HERO_DATA() : GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(1));
        heroData[3] = GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(3)) == null ? new DB_HERO_DATA() : GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(3));
        AlertPartyWnd.Create(transform, new Vector3(0, 0, -500), heroData, AlertPartyWnd.EDIT_PARTY_TYPE.IMMEDIATE_CREATE);
    }

    /// <summary>
    /// The PlayerPrefs default "0" makes an unset slot return 0. A stored value that is not a
    /// number makes Convert.ToInt64 throw.
    /// </summary>
    public long GetHeroID(int pos) {
        return Convert.ToInt64(PlayerPrefs.GetString(SVR_DEFINE.PPKEYS_IMMEDIATE_HERO + pos.ToString(), "0"));
    }

    /// <summary>
    /// Needs heroList to hold at least four entries. Stores the team with entries 1 and 2 swapped,
    /// writes each lUniqID to PlayerPrefs for GetHeroID, and copies the same order into m_TempHero
    /// before redrawing.
    /// </summary>
    public void SetAddEditObj(List<DB_HERO_DATA> heroList, byte type) {
        DB_HERO_DATA[] heroData = new DB_HERO_DATA[4];
        heroData[0] = heroList[0];
        heroData[1] = heroList[2];
        heroData[2] = heroList[1];
        heroData[3] = heroList[3];
        m_TempHero.Clear();
        for (int i = 0; i < 4; i++) {
            m_BattleHeroDBData[i] = new DB_HERO_DATA();
            m_BattleHeroDBData[i] = heroData[i];
            PlayerPrefs.SetString(SVR_DEFINE.PPKEYS_IMMEDIATE_HERO + i.ToString(), heroData[i].lUniqID.ToString());
            m_TempHero.Add(heroData[i]);
        }
        SetBattleHero();
    }

    /// <summary>
    /// Removes the particle objects of the previous draw, then shows or hides each slot by whether
    /// its lUniqID is 0, loading the face animation, particle, level and rank icon for filled
    /// slots, and finally replays m_HeroTween from the start.
    /// </summary>
    private void SetBattleHero() {
        if (m_BattleHeroParticles.Count > 0) {
            foreach (GameObject obj in m_BattleHeroParticles)
            {
                DestroyImmediate(obj);
            }
            m_BattleHeroParticles.Clear();
        }
        for (int z = 0; z < m_TempHero.Count; z++) {
            if (m_TempHero[z].lUniqID == 0) {
                m_BattleHeroObj[z].SetActive(false);
            }
            else {
                m_BattleHeroObj[z].SetActive(true);
                _HERODATA_ data = _GAMEDATA_<_HERODATA_>.GetData(m_TempHero[z].uXID);
                // A missing hero or group record ends the whole method, so the later slots and the
                // m_HeroTween replay are skipped too.
                if (data == null) {
                    return;
                }
                _HEROGROUPDATA_ group = _GAMEDATA_<_HEROGROUPDATA_>.GetData(data.uPicid);
                if (group == null) {
                    return;
                }
                // The group ID is stored in the sprite's name because SetPicActive receives only
                // the sprite and parses this name back to look up the group.
                m_BattleHeroFace[z].name = group.id.ToString();
                m_BattleHeroFace[z].transform.localPosition = new Vector3(0, -group.nOffsetY - 68, -3);
                string iconKey = GData.PlayerParams.GetCharaSDPicID(m_TempHero[z].uXID, m_TempHero[z].IsAwakeSDSet()) + "w-00";
                string iconPath = GData.PlayerParams.GetCharaPath(m_TempHero[z].uXID, m_TempHero[z].IsAwakeSDSet());
                m_BattleHeroFace[z].LoadAndSetIconExbyCharaSDPic(iconKey, iconPath, SetPicActive, m_BattleHeroFace[z]);
                m_BattleHeroParticles.Add(MainScreen.self.SetHeroParticleObj(data, m_BattleHeroFace[z].transform.parent, m_BattleHeroFace[z].transform.localPosition - new Vector3(0, 20, 0)));
                m_BattleHeroLvLabel[z].text = string.Format(_STRINGDATA_.GetString(179), m_BattleHeroDBData[z].nLevel.ToString());
                m_BattleHeroRankSprite[z].spriteName = _HERODATA_.GetPicName(data.cRank, GData.GetCountryString());
            }
        }
        m_HeroTween.Reset();
        m_HeroTween.Play(true);
    }

    /// <summary>
    /// Load callback: the state object is the face sprite passed to LoadAndSetIconExbyCharaSDPic.
    /// It sets the animation prefix from the group's uSDPicID plus "r-" and plays it looping at 8
    /// frames per second.
    /// </summary>
    private void SetPicActive(object obj) {
        UISprite uis = obj as UISprite;
        UISpriteAnimation uisa = uis.gameObject.GetComponent<UISpriteAnimation>();
        if (obj == null) {return;}
        _HEROGROUPDATA_ data = _GAMEDATA_<_HEROGROUPDATA_>.GetData(System.Convert.ToUInt32(uis.gameObject.name));
        uisa.namePrefix = data.uSDPicID + "r-";
        uisa.framesPerSecond = 8;
        uisa.loop = true;
        NGUITools.SetActive(uisa.gameObject, true);
    }
    /// <summary>
    /// Runs every frame. One branch counts down to the next daily gift while the timer object is
    /// shown; the other counts down a search while m_BattleState is SEARCHBATTLE and
    /// m_SearchTimeTicks is set.
    /// </summary>
    private void Update() {
        if (GData.PlayerParams.GetServerTimeTicks() < GData.PlayerParams.m_ImmediateData.lGetGiftTime && m_TimeObj.activeSelf) {
            long nowTime = GData.PlayerParams.GetServerTimeTicks();
            long endTime = GData.PlayerParams.m_ImmediateData.lGetGiftTime;
            long diffTime = endTime - nowTime;
            // The remaining ticks are read as a time of day: 5,400 seconds (54,000,000,000 ticks)
            // shows "01:30:00". Only hours, minutes and seconds appear, so a day or more would
            // wrap.
            m_DailyTime.text = new DateTime(diffTime).ToString("HH:mm:ss");
            m_BoxTweenScale.enabled = false;
        }
        if (m_BattleState == BattleState.SEARCHBATTLE && m_SearchTimeTicks != 0 && GData.PlayerParams.GetServerTimeTicks() < m_SearchTimeTicks) {
            long nowTime = GData.PlayerParams.GetServerTimeTicks();
            long endTime = m_SearchTimeTicks;
            long diffTime = endTime - nowTime;
            // Only the seconds field is shown: 75 seconds remaining shows "15".
            m_SearchTime.text = new DateTime(diffTime).ToString("ss");
        }
    }

    /// <summary>
    /// Opens the shared popup on its rule tab. The background is resized to the wrapped text: with
    /// a label relativeSize.y of 12 and scale.y of 24, its height is 50 + 288 = 338, at a fixed
    /// width of 606.
    /// </summary>
    private void OnRuleBtn(GameObject obj) {
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(true);
        m_RankingBoardTypeWnd.SetActive(false);
        m_ChangeBonusTypeWnd.SetActive(false);
        float startY = 280;
        m_RuleObj.transform.localPosition = new Vector3(0,startY,0);
        m_RuleLabel.text = _STRINGDATA_.GetString(10413);
        m_RuleBG.transform.localScale = new Vector3(606, 50 + m_RuleLabel.relativeSize.y * m_RuleLabel.transform.localScale.y, 1);
        m_ShowAllTypeTween.Play(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.IMMEDIATE_RULE);
    }
    /// <summary>
    /// Only sends the ranking request; nothing on screen changes here, and SetRankingDatas is the
    /// entry point that draws a ranking list.
    /// </summary>
    private void OnRankingBtn(GameObject obj) {
        NetworkTask.PostPacket(new C2M_GetRanking() { eType = (byte)C2M_GetRanking.RankingType.IMMEDIATE_FIGHT });
    }
    
    /// <summary>
    /// Blocked until the champion animation chain has finished. The go-to-rank button shows for any
    /// tempRank up to 100, including 0; MoveToTarget finds no row for a rank that no entry carries
    /// and then does nothing.
    /// </summary>
    private void OnShowAllBtn(GameObject obj) {
        if (!m_IsRankingBoardOpenFinish) { return; }
        m_OnMyRankLabel.text = tempRank>0 ? string.Format(_STRINGDATA_.GetString(9017), tempRank) : "[ff0000]" + _STRINGDATA_.GetString(8107);
        m_GoToRankBtn.SetActive(tempRank <= 100);
        m_TopThreeWnd.SetActive(false);
        m_AllRankingWnd.SetActive(true);
        UpdateRankingObjList();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.IMMEDIATE_RANKING_ALL);
    }

    /// <summary>
    /// Resets scroll and clip to the top, then creates one pooled row per ranking entry. Every row
    /// starts disabled, and UpdateWidges decides which rows are visible.
    /// </summary>
    private void UpdateRankingObjList() {
        m_RankingReset.panel.clipRange = new Vector4(0, 0, m_RankingReset.panel.clipRange.z, m_RankingReset.panel.clipRange.w);
        // 讓中心點歸零
        m_RankingReset.gameObject.transform.localPosition = new Vector3(0, -70, 0);
        // A SpringPanel left over from an earlier scroll would keep moving the panel away from the
        // position just set, so it is removed.
        SpringPanel currentSpring = m_RankingReset.gameObject.GetComponent<SpringPanel>();
        if (currentSpring != null) {
            Destroy(currentSpring);
        }

        if (m_RankingObjList.Count != 0) {
            foreach (RankingObj obj in m_RankingObjList) {
                DestroyObject(obj.gameObject);
            }
            m_RankingObjList.Clear();
        }

        // the number of shown ojects is 8.
        for (int x = 0; x < 8; x++) {
            RankingObj temp = null;
            for (int i = 0; ; i++) {
                int index = i * 8 + x;
                if (index >= m_RankingDatas.Count) {
                    break;
                }
                Vector3 temp_center = new Vector3(0, (0 - 105 * index), 0);
                if (temp == null) {
                    temp = RankingObj.Create(m_RankingArea.transform, temp_center, m_RankingDatas[index]);
                    m_RankingObjList.Add(temp);
                }
                else {
                    temp = RankingObj.Clone(temp, temp_center, m_RankingDatas[index]);
                    m_RankingObjList.Add(temp);
                }
                temp.enabled = false;
            }
        }
        UpdateWidges();
    }

    /// <summary>
    /// Runs after Update and the frame's drag input, so culling sees this frame's panel position;
    /// each list is culled only while its window is active.
    /// </summary>
    void LateUpdate() {
        if (m_AllRankingWnd.activeSelf) {
            if (m_RankingReset.panel.CheckVisibility) {
                UpdateWidges();
            }
        }

        if (m_ChangeBonusTypeWnd.activeSelf) {
            if (m_ItemBoardReset.panel.CheckVisibility) {
                UpdateItemWidges();
            }
        }
    }
    /// <summary>
    /// Enables rows whose centre lies inside the panel's clip rectangle, converted into
    /// m_RankingArea local space, with the y range widened by 52.5, half the 105 row pitch, so rows
    /// cut by the edge still count as visible.
    /// </summary>
    private void UpdateWidges() {
        float clipX_Left = m_RankingReset.panel.clipRange.x - m_RankingReset.panel.clipRange.z / 2;
        float clipX_Right = m_RankingReset.panel.clipRange.x + m_RankingReset.panel.clipRange.z / 2;

        float clipY_Down = m_RankingReset.panel.clipRange.y - m_RankingReset.panel.clipRange.w / 2 - m_RankingArea.transform.localPosition.y - 52.5f;
        float clipY_Up = m_RankingReset.panel.clipRange.y + m_RankingReset.panel.clipRange.w / 2 - m_RankingArea.transform.localPosition.y + 52.5f;

        foreach (var obj in m_RankingObjList) {
            bool oldIsActive = obj.enabled;
            obj.enabled = obj.m_Center.x >= clipX_Left && obj.m_Center.x <= clipX_Right
                && obj.m_Center.y >= clipY_Down && obj.m_Center.y <= clipY_Up;
            // Row data is filled only when a row turns visible, so off-screen rows are never
            // filled.
            if (!oldIsActive && obj.enabled) {
                obj.SetData();
            }
            if (obj.enabled) {
                obj.transform.localPosition = obj.m_Center;
            }
        }
        m_RankingReset.panel.Refresh();
    }
    private void OnBonusBtn(GameObject obj) {
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(false);
        m_RankingBoardTypeWnd.SetActive(false);
        m_ChangeBonusTypeWnd.SetActive(true);
        OnOpenRecordBonusWnd(null);
        m_ShowAllTypeTween.Play(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.IMMEDIATE_CHANGE_BONUS);
    }
    
    /// <summary>
    /// Builds the reward board from m_PersonalRankDataList in the same way as the ranking list:
    /// scroll is reset, old boards are destroyed, and one board per entry is made in five chains,
    /// 180 units apart, with the first one created and the rest cloned.
    /// </summary>
    private void OnOpenImmediateBonusWnd() {
        m_ImmediateData = GData.PlayerParams.m_ImmediateData;
        m_ItemBoardReset.panel.clipRange = new Vector4(0, -196, m_ItemBoardReset.panel.clipRange.z, m_ItemBoardReset.panel.clipRange.w);
        // 讓中心點歸零
        m_ItemBoardReset.gameObject.transform.localPosition = new Vector3(0, 81, -10);
        SpringPanel currentSpring = m_ItemBoardReset.gameObject.GetComponent<SpringPanel>();
        if (currentSpring != null) {
            Destroy(currentSpring);
        }
        
        if (m_ItemBoardObjList != null) {
            foreach (HitWallBonusItemBoard obj in m_ItemBoardObjList) {
                DestroyObject(obj.gameObject);
            }
            m_ItemBoardObjList.Clear();
        }
        
        List<_SPECIALITEMDATA_> SPItemList = new List<_SPECIALITEMDATA_>();
        bool showWinCount = true;
        // With no reward list loaded, the board stays empty after the old objects are cleared.
        if (m_PersonalRankDataList != null) {
            SPItemList = m_PersonalRankDataList;
        }
        else {
            return;
        }
        
        // the number of shown ojects is 5.
        for (int x = 0; x < 5; x++) {
            HitWallBonusItemBoard temp = null;
            for (int i = 0; ; i++) {
                int index = i * 5 + x;
                if (index >= SPItemList.Count) {
                    break;
                }
                Vector3 temp_center = new Vector3(0, (0 - 180 * index), 0);
                byte boardType = 0;
                if (temp == null) {
                    HitWallBonusItemBoard tempHitWallBonusItemBoard = HitWallBonusItemBoard.Create(m_ImmediateItemGrid.transform, temp_center, SPItemList[index], showWinCount, boardType);
                    m_ItemBoardObjList.Add(tempHitWallBonusItemBoard);
                    temp = tempHitWallBonusItemBoard;
                }
                else {
                    temp = HitWallBonusItemBoard.Clone(temp, temp_center, SPItemList[index], showWinCount, boardType);
                    m_ItemBoardObjList.Add(temp);
                }
                temp.enabled = false;
            }
        }
        UpdateItemWidges();
    }

    /// <summary>
    /// Same clip test as UpdateWidges but against m_ImmediateItemGrid, with an 81-unit y margin,
    /// and it stops early when there are no boards.
    /// </summary>
    private void UpdateItemWidges() {
        if (m_ItemBoardObjList.Count <= 0) {
            return;
        }
        float clipX_Left = m_ItemBoardReset.panel.clipRange.x - m_ItemBoardReset.panel.clipRange.z / 2;
        float clipX_Right = m_ItemBoardReset.panel.clipRange.x + m_ItemBoardReset.panel.clipRange.z / 2;
        
        float clipY_Down = m_ItemBoardReset.panel.clipRange.y - m_ItemBoardReset.panel.clipRange.w / 2 - m_ImmediateItemGrid.transform.localPosition.y - 81;
        float clipY_Up = m_ItemBoardReset.panel.clipRange.y + m_ItemBoardReset.panel.clipRange.w / 2 - m_ImmediateItemGrid.transform.localPosition.y + 81;
        
        foreach (var obj in m_ItemBoardObjList) {
            bool oldIsActive = obj.enabled;
            obj.enabled = obj.m_Center.x >= clipX_Left && obj.m_Center.x <= clipX_Right
                && obj.m_Center.y >= clipY_Down && obj.m_Center.y <= clipY_Up;
            if (!oldIsActive && obj.enabled) {
                obj.SetData();
            }
            if (obj.enabled) {
                obj.transform.localPosition = obj.m_Center;
            }
        }
        m_ItemBoardReset.panel.Refresh();
    }

    /// <summary>
    /// The tip shows string 10154 followed by myPlace, so it shows 0 before any ranked Init. The
    /// click argument is unused, which lets OnBonusBtn pass null.
    /// </summary>
    private void OnOpenRecordBonusWnd(GameObject obj) {
        m_BonusTipLabel.text = _STRINGDATA_.GetString(10154) + myPlace;
        m_OpenRecordBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_on", "ui19", true);
        OnOpenImmediateBonusWnd();
    }
    
    /// <summary>
    /// Fills the ranking tab: entry 0 is the champion, with a portrait that slides in from x =
    /// -1400, and entries 1 and 2 go into the two side panels. Then it marks the board open, closes
    /// the show-all gate, and plays the popup tween forward.
    /// </summary>
    private void SetTopThreeData(string sChampionTalk, int iMyRank) {
        tempRank = iMyRank;
        m_MyRankLabel.text = iMyRank > 0 ? string.Format(_STRINGDATA_.GetString(10155),iMyRank) : "[ff0000]" + _STRINGDATA_.GetString(8107);
        if (1 <= m_RankingDatas.Count) {
            m_ChampionTalkLabel.text = sChampionTalk;
            m_ChampionHeroData = _GAMEDATA_<_HERODATA_>.GetData(m_RankingDatas[0].uMainHeroID);
            m_ChampionHeroGroupData = _GAMEDATA_<_HEROGROUPDATA_>.GetData(m_ChampionHeroData.uPicid);
            m_ChampionHeroPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(m_RankingDatas[0].uMainHeroID));
            m_ChampionHeroPic.pivot = UIWidget.Pivot.TopLeft;
            // Target x is -202 plus the group's nCenterX: an nCenterX of 30 ends the slide at x =
            // -172.
            m_ChampionHeroPic.transform.localPosition = new Vector3(-202, -519, 0) + new Vector3(m_ChampionHeroGroupData.nCenterX, m_ChampionHeroGroupData.nCenterY,0);
            float targetX = m_ChampionHeroPic.transform.localPosition.x;
            m_ChampionHeroPic.transform.localPosition = new Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.from = new Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.to = new Vector3(targetX, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionName.text = m_RankingDatas[0].sNameString;
            m_ChampionPoint.text = m_RankingDatas[0].sConditionValueString;
        }
        else {
            m_ChampionTalkLabel.text = _STRINGDATA_.GetString(10157);
            // With no ranking entries, the champion comes from string 10156 parsed as a hero ID
            // unless it equals the literal "31013", in which case group 31013 and a fixed resource
            // path are used. The parse throws on non-numeric text.
            if (_STRINGDATA_.GetString(10156) != "31013") {
                m_ChampionHeroData = _GAMEDATA_<_HERODATA_>.GetData(Convert.ToUInt32(_STRINGDATA_.GetString(10156)));
                m_ChampionHeroGroupData = _GAMEDATA_<_HEROGROUPDATA_>.GetData(m_ChampionHeroData.uPicid);
                m_ChampionHeroPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(Convert.ToUInt32(_STRINGDATA_.GetString(10156))));
                m_ChampionName.text = m_ChampionHeroData.pName;
            }
            else {
                m_ChampionHeroGroupData = _GAMEDATA_<_HEROGROUPDATA_>.GetData(31013);
                m_ChampionHeroPic.LoadAndSetIconExbyCharaPic("ResDATA/MERC/31013/");
                m_ChampionName.text = _STRINGDATA_.GetString(7400);
            }
            m_ChampionHeroPic.pivot = UIWidget.Pivot.TopLeft;
            m_ChampionHeroPic.transform.localPosition = new Vector3(-202, -519, 0) + new Vector3(m_ChampionHeroGroupData.nCenterX, m_ChampionHeroGroupData.nCenterY, 0);
            float targetX = m_ChampionHeroPic.transform.localPosition.x;
            m_ChampionHeroPic.transform.localPosition = new Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.from = new Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.to = new Vector3(targetX, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionPoint.text = "???";
        }
        // Side panel 0 shows entry 1 and side panel 1 shows entry 2; a panel without an entry is
        // hidden.
        if (2 <= m_RankingDatas.Count) {
            m_TopThreeObjs[0].SetData(m_RankingDatas[1].uMainHeroID,
                                      m_RankingDatas[1].sNameString,
                                      m_RankingDatas[1].sLevelString,
                                      m_RankingDatas[1].sConditionString,
                                      m_RankingDatas[1].sConditionValueString);
            m_TopThreeObjs[0].gameObject.SetActive(true);
        }
        else {
            m_TopThreeObjs[0].gameObject.SetActive(false);
        }
        if (3 <= m_RankingDatas.Count) {
            m_TopThreeObjs[1].SetData(m_RankingDatas[2].uMainHeroID,
                                      m_RankingDatas[2].sNameString,
                                      m_RankingDatas[2].sLevelString,
                                      m_RankingDatas[2].sConditionString,
                                      m_RankingDatas[2].sConditionValueString);
            m_TopThreeObjs[1].gameObject.SetActive(true);
        }
        else {
            m_TopThreeObjs[1].gameObject.SetActive(false);
        }
        // m_IsRankingBoardOpen makes ShowAllTypeCallBack play the champion tweens rather than
        // reset them.
        m_IsRankingBoardOpen = true;
        m_IsRankingBoardOpenFinish = false;
        m_ShowAllTypeTween.Play(true);
    }
    
    /// <summary>
    /// A grey sprite is the only block on claiming: Init greys it when no place or no matching
    /// reward exists, and ReSetClearRankRewardWnd greys it after a claim.
    /// </summary>
    private void OnGetRankRecord(GameObject obj) {
        if (m_ClearGetRewardSprite.color == Color.grey) { return;}
        NetworkTask.PostPacket(new C2M_GetImmediatePlaceReward());
    }
    /// <summary>
    /// Sends only when the reward is unclaimed and at least two of the three quests are done, the
    /// same checks OpenQuestGetWnd uses to grey its button.
    /// </summary>
    private void OnGetDailyQuestGift(GameObject obj) { 
        if (m_ImmediateData.cQuestGetFlag == 1) {
            return;
        }
        int finNum = GetFinishNum();
        if (finNum < 2) {
            return;
        }
        NetworkTask.PostPacket(new C2M_GetImmediateDailyQuestReward());
        m_QuestGetWnd.SetActive(false);
    }

    /// <summary>
    /// Loads the reward table first, because the type 3 branch walks m_PersonalRankDataList. It
    /// caches the player data, starts the banner download, and then fills either the main view
    /// (type 0) or the record view (type 3); any other type returns before the background and
    /// tutorial steps.
    /// </summary>
    public void Init(byte type, RANKING_DATA cChampionData, string sChampionTalk, long lEndTime, int iMyRank, int iBannerPic) {
        SetGiftData();
        m_ImmediateData = GData.PlayerParams.m_ImmediateData;
        m_ImmediateSchedule = GData.PlayerParams.m_ImmediateSchedule;
        m_TimeObj.SetActive(false);
        // For banner 12 the URL ends in "AnnouncePic/12.png".
        m_PicURL = GData.wwwResLoader.URL + "AnnouncePic/" + iBannerPic + ".png";
        StartCoroutine("GetPic");
        if (type == 0) {
            ShowWnd(0);
            DateTime endTime = new DateTime(lEndTime);
            DateTime nowTime = new DateTime(GData.PlayerParams.GetServerTimeTicks());
            TimeSpan diffTime = endTime - nowTime;
            // Under an hour left shows minutes only; otherwise days and hours are shown, so 1 day
            // 5 hours 30 minutes shows 1 and 5, and 45 minutes shows 45.
            if (diffTime.Days == 0 && diffTime.Hours == 0) {
                m_EndTimeLabel.text = string.Format(_STRINGDATA_.GetString(10159), diffTime.Minutes);
            }
            else {
                m_EndTimeLabel.text = string.Format(_STRINGDATA_.GetString(10158), diffTime.Days, diffTime.Hours);
            }
            if (iMyRank != 0) {
                m_RankLabel.text = string.Format(_STRINGDATA_.GetString(10160), iMyRank);
                myPlace = iMyRank;
            }
            else {
                m_RankLabel.text = _STRINGDATA_.GetString(8107);
            }
            m_PointLabel.text = GData.PlayerParams.m_ImmediateData.iPoint.ToString();
            int rank = CalculationsData.CheckImmediateRank(GData.PlayerParams.m_ImmediateData.iPoint);
            SetRankPic(rank);
            // The gift timer is shown only while the next-gift time lies ahead; Update then keeps
            // its text current.
            if (GData.PlayerParams.GetServerTimeTicks() > GData.PlayerParams.m_ImmediateData.lGetGiftTime) {
                m_TimeObj.SetActive(false);
            }
            else {
                m_TimeObj.SetActive(true);
                m_BoxTweenScale.Play(true);
                m_BoxTweenScale.enabled = true;
            }
            //讀quest圖
            SetQuestPic();
        } else if (type == 3) {//紀錄一般
            ShowWnd(1);
            m_ForJPClear.SetActive(true);
            if (iMyRank != 0) {
                m_ClearPlaceLabel.text = string.Format(_STRINGDATA_.GetString(10160), iMyRank);
                myPlace = iMyRank;
            }
            else {
                m_ClearPlaceLabel.text = _STRINGDATA_.GetString(8107);
            }
            m_ClearPointLabel.text = GData.PlayerParams.m_ImmediateData.iPoint.ToString();
            int rank = CalculationsData.CheckImmediateRank(GData.PlayerParams.m_ImmediateData.iPoint);
            setRankLabel(rank);
            // A claimable reward needs a nonzero iPlace and a table entry whose pName, parsed as
            // an integer, is at least myPlace. The first such entry in list order wins: for place
            // 7 and entries "3" then "10", entry "10" matches. No match greys the claim sprite.
            if (m_ImmediateData.iPlace == 0) {
                m_ClearGetRewardSprite.color = Color.grey;
            }
            else {
                uint rankId = 0;
                foreach (_SPECIALITEMDATA_ data in m_PersonalRankDataList)
                {
                    if (Convert.ToInt32(data.pName) >= myPlace) {
                        rankId = data.id;
                        break;
                    }
                }

                if (rankId == 0) {
                    m_ClearGetRewardSprite.color = Color.grey;
                }
            }
        }
        else {
            return;
        }
        MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
        GData.soundManager.PlayCharaTake();
        // Shows tutorial 56 while the player's new-hand flag for it is not yet set.
        if (!GData.PlayerParams.CheckNewHandFlag((PlayerDBData.NEW_HAND_FLAG)0x0020000000000000))
        {
            NewHandWnd.ShowNewHand(56, null);
        }
    }
    /// <summary>
    /// Loads the per-place reward table under a fixed special-item ID; OnOpenImmediateBonusWnd and
    /// the record branch of Init both read it.
    /// </summary>
    private void SetGiftData() {
        m_PersonalRankDataList = CalculationsData.GetBossFightBonusList(97001001);
    }

    /// <summary>
    /// Each case sets the full visibility of the main groups; cases 3 and 4 also choose the create
    /// or search sub-view and set the room ID prompt. Case 3 restores the controls that
    /// SetCreateObj changed. Values above 4 change nothing.
    /// </summary>
    public void ShowWnd(byte type) {
        switch(type){
        case 0://連勝
            m_MainEditWnd.SetActive(true);
            m_BannerObj.SetActive(true);
            m_ShowAllTypeWnd.SetActive(false);
            m_ClearMainWnd.SetActive(false);
            m_EditAreaObj.SetActive(false);
            m_BtnPipes.SetActive(true);
            m_InputWnd.SetActive(false);
            m_MainBGObj.SetActive(true);
            m_QuestDetailWnd.SetActive(false);
            m_QuestGetWnd.SetActive(false);
            break;
        case 1://紀錄
            m_MainEditWnd.SetActive(false);
            m_ShowAllTypeWnd.SetActive(false);
            m_ClearMainWnd.SetActive(true);
            m_BannerObj.SetActive(true);
            m_EditAreaObj.SetActive(false);
            m_BtnPipes.SetActive(true);
            m_InputWnd.SetActive(false);
            m_MainBGObj.SetActive(true);

        break;
        case 2://編隊
            m_MainEditWnd.SetActive(false);
            m_ShowAllTypeWnd.SetActive(false);
            m_ClearMainWnd.SetActive(false);
            m_BannerObj.SetActive(false);
            m_EditAreaObj.SetActive(true);
            m_BtnPipes.SetActive(false);
            m_InputWnd.SetActive(false);
            m_MainBGObj.SetActive(false);
            m_RankBattleWnd.SetActive(true);
            m_FriendBattleWnd.SetActive(false);
            break;
        case 3://編隊好友戰建立
            m_MainEditWnd.SetActive(false);
            m_ShowAllTypeWnd.SetActive(false);
            m_ClearMainWnd.SetActive(false);
            m_BannerObj.SetActive(false);
            m_EditAreaObj.SetActive(true);
            m_BtnPipes.SetActive(false);
            m_InputWnd.SetActive(false);
            m_MainBGObj.SetActive(false);
            m_RankBattleWnd.SetActive(false);
            m_FriendBattleWnd.SetActive(true);
            m_CreateRoomObj.SetActive(true);
            m_SearchRoomObj.SetActive(false);
            m_RoomID.text = _STRINGDATA_.GetString(10425);
            m_SendGuildMessageObj.SetActive(false);
            m_CreateRoomBtn.SetActive(true);
            m_CreateRoomState.SetActive(false);
            m_RoomBoxCollider.enabled = true;
            break;
        case 4:
            m_MainEditWnd.SetActive(false);
            m_ShowAllTypeWnd.SetActive(false);
            m_ClearMainWnd.SetActive(false);
            m_BannerObj.SetActive(false);
            m_EditAreaObj.SetActive(true);
            m_BtnPipes.SetActive(false);
            m_InputWnd.SetActive(true);
            m_MainBGObj.SetActive(false);
            m_RankBattleWnd.SetActive(false);
            m_FriendBattleWnd.SetActive(true);
            m_CreateRoomObj.SetActive(false);
            m_SearchRoomObj.SetActive(true);
            m_RoomID.text = _STRINGDATA_.GetString(10426);
            break;
        default:break;
        }
    }
    /// <summary>
    /// Shows the ranking tab on its top-three page, hides the show-all button for an empty list,
    /// picks the country-specific champion label, and keeps the list for the top-three page and the
    /// full list.
    /// </summary>
    public void SetRankingDatas(List<RANKING_DATA> lRankingDatas, string sChampionTalk, int iMyRank) {
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(false);
        m_RankingBoardTypeWnd.SetActive(true);
        m_ChangeBonusTypeWnd.SetActive(false);
        m_TopThreeWnd.SetActive(true);
        m_AllRankingWnd.SetActive(false);
        m_ShowAllBtn.SetActive(lRankingDatas.Count == 0 ? false : true);
        if (GData.CheckCountry_JP()) {
            m_ChampionLabelPic.LoadAndSetIconExbyAtlas("Champion_JP", "uiWordForJP", true);
        }
        else {
            m_ChampionLabelPic.LoadAndSetIconExbyAtlas("Champion", "ui19", true);
        }
        // Edits the passed entries in place, so the caller's RANKING_DATA objects carry the
        // prefixed level and the fixed condition text afterwards.
        foreach (RANKING_DATA data in lRankingDatas) {
            data.sLevelString = _STRINGDATA_.GetString(172) + data.sLevelString;
            data.sConditionString = _STRINGDATA_.GetString(10412);
        }
        m_RankingDatas = lRankingDatas;
        SetTopThreeData(sChampionTalk, iMyRank);

        // Pushes the back-key entry only when it is not already on top, so refreshing an open
        // board adds no second entry.
        if (BackKeys.self.GetChildType() != BackKeys.BackBtnType.IMMEDIATE_RANKING) {
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.IMMEDIATE_RANKING);
        }
    }
    //排行榜work down
    public void ShowAllTypeCallBack() {
        // On the ranking tab, an open board starts the champion hero and paper tweens and a closed
        // one rewinds every champion tween for the next opening. A window that has come to rest
        // below y = 0 is treated as closed and deactivated.
        if (m_RankingBoardTypeWnd.activeSelf) {
            if (m_IsRankingBoardOpen) {
                m_ChampionHeroTween.Play(true);
                m_ChampionPaperTween.Play(true);
            }
            else {
                m_ChampionHeroTween.Reset();
                m_ChampionPaperTween.Reset();
                m_ChampionWordTweenP.Reset();
                m_ChampionWordTweenA.Reset();
                m_ChampionWordTweenS.Reset();
                m_ChampionTalkLTween.Reset();
                m_ChampionTalkSTween.Reset();
            }
        }
        if (m_ShowAllTypeWnd.transform.localPosition.y < 0) {
            m_ShowAllTypeWnd.SetActive(false);
        }
    }
    /// <summary>
    /// Second step of the chain: the champion word moves, fades and scales in together.
    /// </summary>
    public void ChampionPaperCallBack() {
        m_ChampionWordTweenP.Play(true);
        m_ChampionWordTweenA.Play(true);
        m_ChampionWordTweenS.Play(true);
    }
    //排行榜
    public void ChampionWordTweenCallBack() {
        // Third step: both talk bubbles fade in.
        m_ChampionTalkLTween.Play(true);
        m_ChampionTalkSTween.Play(true);
    }

    /// <summary>
    /// Last step: reopens the gate that OnShowAllBtn checks.
    /// </summary>
    public void ChampionTalkTweenCallBack() {
        m_IsRankingBoardOpenFinish = true;
    }
    
    /// <summary>
    /// Clears the open flag before playing the popup tween backwards, so ShowAllTypeCallBack
    /// rewinds the champion tweens instead of replaying them.
    /// </summary>
    public void CloseShowAllTypeWnd() {
        m_IsRankingBoardOpen = false;
        m_ShowAllTypeTween.Play(false);
    }

    /// <summary>
    /// Returns from the full list to the top-three page without closing the popup.
    /// </summary>
    public void CloseAllRankingWnd() {
        m_TopThreeWnd.SetActive(true);
        m_AllRankingWnd.SetActive(false);
    }
    
    /// <summary>
    /// Back to the main view; pops one back-key entry to match the one pushed on entering the edit
    /// view.
    /// </summary>
    public void CloseEditTeamWnd() {
        ShowWnd(0);
        MainScreen.self.m_BackKeys.RemoveOneWnd();
    }
    /// <summary>
    /// Stores the server's updated data, greys the claim sprite so OnGetRankRecord stops sending,
    /// and lists the reward's item names in an alert, skipping IDs with no item record.
    /// </summary>
    public void ReSetClearRankRewardWnd(uint item_id, DB_IMMEDIATE_FIGHT_DATA aImmediateData) {
        m_ImmediateData = aImmediateData;
        m_ClearGetRewardSprite.color = Color.grey;
        string gift_string = string.Empty;
        _SPECIALITEMDATA_ specialitem = _GAMEDATA_<_SPECIALITEMDATA_>.GetData(item_id);
        if (specialitem != null) {
            foreach (int i in specialitem.nItem) {
                _ITEMDATA_ item  = _GAMEDATA_<_ITEMDATA_>.GetData((uint)i);
                if (item == null) { continue; }
                // Each name is followed by ". ", so items A and B give "A. B. ".
                gift_string = gift_string + item.pName+". ";
            }
        }

        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), string.Format(_STRINGDATA_.GetString(10161), gift_string));
    }

    /// <summary>
    /// Only shows the timer object; its text is written by Update while the next-gift time lies
    /// ahead.
    /// </summary>
    public void ResetTimeLabel() { 
        m_TimeObj.SetActive(true);
    }
    /// <summary>
    /// Re-reads the shared data and redraws the quest icons.
    /// </summary>
    public void ResetImmediateData() { 
        m_ImmediateData = GData.PlayerParams.m_ImmediateData;
        SetQuestPic();
    }
    /// <summary>
    /// Same alert as ReSetClearRankRewardWnd, without touching the claim sprite; a missing special
    /// item returns without any alert.
    /// </summary>
    public void ReSetChangeBonusTypeWnd(uint itemID) {
        m_ImmediateData = GData.PlayerParams.m_ImmediateData;
        _SPECIALITEMDATA_ data = _GAMEDATA_<_SPECIALITEMDATA_>.GetData(itemID);
        if (data == null) { return; }
        string gift_string = string.Empty;
        _SPECIALITEMDATA_ specialitem = _GAMEDATA_<_SPECIALITEMDATA_>.GetData(itemID);
        if (specialitem != null) {
            foreach (int i in specialitem.nItem) {
                _ITEMDATA_ item  = _GAMEDATA_<_ITEMDATA_>.GetData((uint)i);
                if (item == null) { continue; }
                gift_string = gift_string + item.pName+". ";
            }
        }
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), string.Format(_STRINGDATA_.GetString(10161), gift_string));
    }
    /// <summary>
    /// On a download error the country banner set in Start stays.
    /// </summary>
    private IEnumerator GetPic()
    {
        WWW www = new WWW(m_PicURL);
        yield return www;
        if (www.error == null)
        { // 成功
            m_TexTitle.mainTexture = www.texture;
        }
    }

    /// <summary>
    /// Levels 1 to 7 map to string IDs 10410 down to 10404; any other level leaves the label as it
    /// was.
    /// </summary>
    private void setRankLabel(int level) {
        switch (level) { 
        case 1:
            m_ClearNowRankLabel.text = _STRINGDATA_.GetString(10410);
            break;
        case 2:
            m_ClearNowRankLabel.text = _STRINGDATA_.GetString(10409);
            break;
        case 3:
            m_ClearNowRankLabel.text = _STRINGDATA_.GetString(10408); 
            break;
        case 4:
            m_ClearNowRankLabel.text = _STRINGDATA_.GetString(10407);
            break;
        case 5:
            m_ClearNowRankLabel.text = _STRINGDATA_.GetString(10406);
            break;
        case 6:
            m_ClearNowRankLabel.text = _STRINGDATA_.GetString(10405);
            break;
        case 7:
            m_ClearNowRankLabel.text = _STRINGDATA_.GetString(10404);
            break;
        default: break;
        }
    }

    /// <summary>
    /// Levels 1 to 7 pick boxes E, D, C, B, A, S and SS from atlas ui24; any other level leaves the
    /// sprite as it was.
    /// </summary>
    private void SetRankPic(int level) {
        switch (level) { 
        case 1:
            m_BoxBg.LoadAndSetIconExbyAtlas("Box_E", "ui24", true);
            break;
        case 2:
            m_BoxBg.LoadAndSetIconExbyAtlas("Box_D", "ui24", true);
            break;
        case 3:
            m_BoxBg.LoadAndSetIconExbyAtlas("Box_C", "ui24", true);
            break;
        case 4:
            m_BoxBg.LoadAndSetIconExbyAtlas("Box_B", "ui24", true);
            break;
        case 5:
            m_BoxBg.LoadAndSetIconExbyAtlas("Box_A", "ui24", true);
            break;
        case 6:
            m_BoxBg.LoadAndSetIconExbyAtlas("Box_S", "ui24", true);
            break;
        case 7:
            m_BoxBg.LoadAndSetIconExbyAtlas("Box_SS", "ui24", true);
            break;
        default: break;
        }
    }

    /// <summary>
    /// For each of the three quests, it picks the bright or dark icon for its finish type and shows
    /// the red frame and finish mark when done. Two or more finished quests switch the reward
    /// background and glow on. m_ImmediateData must already be set.
    /// </summary>
    private void SetQuestPic() {
        for (int i = 0; i < 3; i++) {
            _QUESTDATA_ questData = new _QUESTDATA_();
            int questTimes = 0;
            if (i == 0) {
                questData = _GAMEDATA_<_QUESTDATA_>.GetData((uint)m_ImmediateData.lRandomQuest1);
                questTimes = m_ImmediateData.iQuest1Times;
            }
            else if (i == 1) {
                questData = _GAMEDATA_<_QUESTDATA_>.GetData((uint)m_ImmediateData.lRandomQuest2);
                questTimes = m_ImmediateData.iQuest2Times;
            }
            else if (i == 2) {
                questData = _GAMEDATA_<_QUESTDATA_>.GetData((uint)m_ImmediateData.lRandomQuest3);
                questTimes = m_ImmediateData.iQuest3Times;
            }
            // Done means the counter has reached uFinCnt1; a counter above the target also counts.
            if (questTimes >= questData.uFinCnt1) {
                //completed
                switch (questData.cFinType1) { 
                case (byte)_QUESTDATA_.FinType.ALLPLWIN:
                    m_QuestPic[i].LoadAndSetIconExbyAtlas("PL_light", "ui24", true);
                    break;
                case (byte)_QUESTDATA_.FinType.ALLGDWIN:
                    m_QuestPic[i].LoadAndSetIconExbyAtlas("GD_light", "ui24", true);
                    break;
                case (byte)_QUESTDATA_.FinType.ALLTJWIN:
                    m_QuestPic[i].LoadAndSetIconExbyAtlas("TJ_light", "ui24", true);
                    break;
                case (byte)_QUESTDATA_.FinType.ALLMONWIN:
                    m_QuestPic[i].LoadAndSetIconExbyAtlas("Mon_light", "ui24", true);
                    break;
                case (byte)_QUESTDATA_.FinType.ALLOTHERWIN:
                    m_QuestPic[i].LoadAndSetIconExbyAtlas("Other_light", "ui24", true);
                    break;
                case (byte)_QUESTDATA_.FinType.IMMEDIATE_WIN:
                    m_QuestPic[i].LoadAndSetIconExbyAtlas("WinThree_light", "ui24", true);
                    break;
                case (byte)_QUESTDATA_.FinType.ALLREDWIN:
                    m_QuestPic[i].LoadAndSetIconExbyAtlas("R_light", "ui24", true);
                    break;
                case (byte)_QUESTDATA_.FinType.ALLGREENWIN:
                    m_QuestPic[i].LoadAndSetIconExbyAtlas("G_light", "ui24", true);
                    break;
                case (byte)_QUESTDATA_.FinType.ALLBLUEWIN:
                    m_QuestPic[i].LoadAndSetIconExbyAtlas("B_light", "ui24", true);
                    break;
                default: break;
                }
                m_QuestRedFrame[i].gameObject.SetActive(true);
                m_QuestFinish[i].gameObject.SetActive(true);
            }
            else {
                switch (questData.cFinType1) {
                case (byte)_QUESTDATA_.FinType.ALLPLWIN:
                    m_QuestPic[i].LoadAndSetIconExbyAtlas("PL_dark", "ui24", true);
                    break;
                case (byte)_QUESTDATA_.FinType.ALLGDWIN:
                    m_QuestPic[i].LoadAndSetIconExbyAtlas("GD_dark", "ui24", true);
                    break;
                case (byte)_QUESTDATA_.FinType.ALLTJWIN:
                    m_QuestPic[i].LoadAndSetIconExbyAtlas("TJ_dark", "ui24", true);
                    break;
                case (byte)_QUESTDATA_.FinType.ALLMONWIN:
                    m_QuestPic[i].LoadAndSetIconExbyAtlas("Mon_dark", "ui24", true);
                    break;
                case (byte)_QUESTDATA_.FinType.ALLOTHERWIN:
                    m_QuestPic[i].LoadAndSetIconExbyAtlas("Other_dark", "ui24", true);
                    break;
                case (byte)_QUESTDATA_.FinType.IMMEDIATE_WIN:
                    m_QuestPic[i].LoadAndSetIconExbyAtlas("WinThree_dark", "ui24", true);
                    break;
                case (byte)_QUESTDATA_.FinType.ALLREDWIN:
                    m_QuestPic[i].LoadAndSetIconExbyAtlas("R_dark", "ui24", true);
                    break;
                case (byte)_QUESTDATA_.FinType.ALLGREENWIN:
                    m_QuestPic[i].LoadAndSetIconExbyAtlas("G_dark", "ui24", true);
                    break;
                case (byte)_QUESTDATA_.FinType.ALLBLUEWIN:
                    m_QuestPic[i].LoadAndSetIconExbyAtlas("B_dark", "ui24", true);
                    break;
                default: break;
                }
                m_QuestRedFrame[i].gameObject.SetActive(false);
                m_QuestFinish[i].gameObject.SetActive(false);
            }
        }

        int finNum = GetFinishNum();
        if (finNum >= 2) {
            m_GetQuestRewardBg.LoadAndSetIconExbyAtlas("RewardFinishBg", "ui24", true);
            m_QuestRewardLight.gameObject.SetActive(true);
        }
        else {
            m_GetQuestRewardBg.LoadAndSetIconExbyAtlas("Reward_Bg", "ui24", true);
            m_QuestRewardLight.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Counts finished quests, from 0 to 3; the reward needs 2. With counters 3, 1, 5 against
    /// targets 3, 2, 5 it returns 2.
    /// </summary>
    public int GetFinishNum() {
        int result = 0;
        if (m_ImmediateData.iQuest1Times >= _GAMEDATA_<_QUESTDATA_>.GetData((uint)m_ImmediateData.lRandomQuest1).uFinCnt1) {
            result++;
        }
        if (m_ImmediateData.iQuest2Times >= _GAMEDATA_<_QUESTDATA_>.GetData((uint)m_ImmediateData.lRandomQuest2).uFinCnt1) {
            result++;
        }
        if (m_ImmediateData.iQuest3Times >= _GAMEDATA_<_QUESTDATA_>.GetData((uint)m_ImmediateData.lRandomQuest3).uFinCnt1) {
            result++;
        }
        return result;
    }
    /// <summary>
    /// Scrolls to the rank from the last SetTopThreeData call.
    /// </summary>
    private void GotoYourRankObj(GameObject obj) {
        MoveToTarget(tempRank);
    }
    /// <summary>
    /// Scrolls to the row whose rank is 1.
    /// </summary>
    private void GotoTopRankObj(GameObject obj) {
        MoveToTarget(1);
    }

    /// <summary>
    /// Finds the row carrying the wanted rank and moves panel and clip range together so that row
    /// sits at the clip centre. No such row, or a row already centred, leaves everything as it is.
    /// </summary>
    private void MoveToTarget(int targetRank) {
        RankingObj move = m_RankingObjList.Find(x => x.m_RankingData.iRankingInt == targetRank);
        if (move == null) { return; }

        if (move.m_Center.y == m_RankingReset.panel.clipRange.y) { return;}
        // For a row centred at y = -2100, the panel moves to y = 2020 and the clip centre to y =
        // -2100.
        m_RankingReset.gameObject.transform.localPosition = new Vector3(m_RankingReset.gameObject.transform.localPosition.x,
              -move.m_Center.y - 80,
              m_RankingReset.gameObject.transform.localPosition.z);
        m_RankingReset.panel.clipRange = new Vector4(m_RankingReset.panel.clipRange.x, move.m_Center.y, m_RankingReset.panel.clipRange.z, m_RankingReset.panel.clipRange.w);
        UpdateWidges();
    }
    /// <summary>
    /// Update runs the search countdown only in SEARCHBATTLE; SetCreateObj sets CREATEROOM.
    /// </summary>
    public enum BattleState { 
        NONE,
        SEARCHBATTLE,
        CREATEROOM,
        SEARCHROOM,
    }
}
