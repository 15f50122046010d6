/*
 * A hero picker window shared by many screens. Create loads the prefab and stores the caller's
 * FilterType, row size, pick limit and callback; Init then restores the saved view, sort and
 * filter choices, fills tempHeroDatas with candidates and draws the first list. UpdateHeroList
 * does the main work: it narrows candidates by color and camp flags, asks HeroFilter for a
 * FilterResult per hero, drops PASS heroes and collects already-selected ones into m_SelectedData.
 * It then applies the optional equip-buff filter, sorts, and hands the result to OpenWnd, which
 * builds one of four item views. Only items inside the scroll panel's clip rectangle are enabled
 * and filled, and LateUpdate rechecks this every frame. Clicks change m_SelectedData according to
 * the FilterType and report it through m_ClickD; the settings popups only edit m_Info until the
 * confirm button rebuilds the list, and every rebuild writes m_Info back to PlayerPrefs as JSON.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Newtonsoft.Json;

/// <summary>
/// One picker instance. Its state is m_Info (persisted view, sort and filter choices),
/// tempHeroDatas (candidates keyed by unique id), m_SelectedData (current picks) and one list of
/// spawned item objects per view mode, of which only the current mode's list holds objects after a
/// rebuild.
/// </summary>
public class HeroSelectWnd_Ver2 : GeneralWnd<HeroSelectWnd_Ver2>
{
    //保存数据
    public class SelectInfo
    {
        /// <summary>
        /// Stores a WndType as a byte. Init casts it back for the label switch, while OpenWnd and
        /// OnClickChangeBtn work on the raw value 0 to 4. Init forces it to 0 for filter types that
        /// hide the change button and while NewHandWnd.m_Self exists.
        /// </summary>
        public byte m_WndType;
        /// <summary>
        /// Stores a SortType value. It also indexes m_SortDelegateTipID, m_Lightobj and the sort
        /// buttons, so it must stay within 0..8 or those lookups go out of range.
        /// </summary>
        public byte m_SortType;
        /// <summary>
        /// Stores a SortUpDownType. UP gives ascending display order, DOWN gives descending, and
        /// any other value keeps the raw sort result; UpdateHeroList applies this. It also indexes
        /// m_UpDownLight in ResetType.
        /// </summary>
        public byte m_UpDownType;
        /// <summary>
        /// The R, G and B flags hold 0 or 1 and match hero cAttrib 1, 2 and 3 in UpdateHeroList.
        /// All three 0 and all three 1 both turn color filtering off.
        /// </summary>
        public int m_SelectR;
        public int m_SelectG;
        public int m_SelectB;
        /// <summary>
        /// The five camp flags TJ, GD, PL, Monster and Other hold 0 or 1 and match hero group
        /// cGroup 1 to 5 in CheckGroup.
        /// </summary>
        public int m_SelectTJ;
        public int m_SelectGD;
        public int m_SelectPL;
        public int m_SelectMonster;
        public int m_SelectOther;
        /// <summary>
        /// When true, and the equipment system switch is on, UpdateHeroList keeps only heroes whose
        /// pWBuff or pABuff has a nonzero cBufftype.
        /// </summary>
        public bool m_OnlyHaveEquipBuff;
    }

    /// <summary>
    /// The numeric values TJ=1, GD=2 and PL=3 are compared against hero cAttrib in the R_ONLY,
    /// G_ONLY and B_ONLY branches of HeroFilter. Those are the same numbers UpdateHeroList uses for
    /// the R, G and B flags.
    /// </summary>
    public enum CampType
    {
        NULL = 0,
        TJ,
        GD,
        PL,
        MONSTER,
        OTHER,
    }

    //保存key值
    public const string PPKEYS_HERO_SELECT_INFO = "PPKEYS_HERO_SELECT_INFO";

    //排序Type
    public enum SortType
    {
        /// <summary>
        /// Values 0 to 8 act as positions. They index m_SortDelegateTipID and the sort buttons, and
        /// UpdateHeroList tests GETTIME by its raw value 6 when it applies the direction.
        /// </summary>
        LV = 0,//等级
        RANK,//稀有度
        POWER,//战斗力
        HP,//血量
        ATK,//攻击
        DEF,//防御
        GETTIME,//获得时间
        FAVORABLE,//友好度
        NUM//数量
    }

    //正反向type
    public enum SortUpDownType
    {
        /// <summary>
        /// UP and DOWN also index m_UpOrDownBtn and m_UpDownLight. NULL has no button, so it is
        /// reached only through a stored value.
        /// </summary>
        UP = 0,//正向
        DOWN,//反向
        NULL
    }

    /// <summary>
    /// Kept in m_Info.m_WndType. OnClickChangeBtn steps through BALL, STATE, ACTIVESKILL, PASSIVE
    /// and, only when the equipment system switch is on, EQUIPSKILL.
    /// </summary>
    public enum WndType
    {
        BALL = 0,//头像
        STATE,//数值
        ACTIVESKILL,//主动技能
        PASSIVE,//被动
        EQUIPSKILL,//装备被动
    }

    /// <summary>
    /// Set once by Create. It chooses the HeroFilter rules, the click behaviour, the party list
    /// PrepareFilterParam loads, the count label text, and whether the PvE ball layout is used.
    /// </summary>
    public enum FilterType
    {
        HERO_WND,//英雄界面，点击卡牌出现筛选界面
        MADEL_WND,//化形
        MELTING_POT,//炼金
        ADVANTURE,//历练
        CHANGE_MAIN,//转换主英雄
        NONE,//显示全部
        SELL,//出售
        PVP_EDIT_TEAM,//PVP编队界面中选择
        PC_EDIT_TEAM,//点石成金编队界面中选择
        EXPLODE,//英雄爆裂界面中的卡片选择
        R_ONLY,//只显示红色
        G_ONLY,//只显示绿色
        B_ONLY,//只显示蓝色
        CHINA_ONLY,//只显示张郃
        JAPAN_ONLY,//只显示关德
        INDIA_ONLY,//只显示猛将
        GUILD_EDIT_TEAM,//帮派战编队界面中选择
        PARTY_EDIT_TEAM,//编队界面中选择
        BOSS_FIGHT,//boss战编队界面中选择
        PVE_WND,//pve界面
        HIT_WALL,//小白登场
        CASINO,//大赢俱乐部
        BET_TARGET,//下注目标
        IMMEDIATE_PVP,//速战速决
        CHALLENGE_BATTLE,//挑战pvp
    }

    /// <summary>
    /// HeroFilter output. In UpdateHeroList a PASS hero is left out of the list, any other value
    /// keeps the hero shown, and the SELECTED variants add the hero to m_SelectedData. The spawned
    /// item objects also receive the value.
    /// </summary>
    public enum FilterResult
    {
        SELECTED = 0,
        PASS,
        ADVANTURE,
        IN_TEAM,
        BINDING,
        COST_NOT_ENOUGH,
        CHANGE_MAIN,
        ADVANTURE_STANDYBY,
        NONE,

        /// <summary>
        /// These come from the team-slot modes. IN_TEAM_* means the hero's id sits in a different
        /// slot of m_LongList; SELECTED_* means it sits in the slot being edited.
        /// </summary>
        IN_TEAM_FOR_EDIT_TEAM,
        SELECTED_FOR_EDIT_TEAM,
        IN_TEAM_FOR_PVPTEAM,
        IN_TEAM_FOR_PCTEAM,
        SELECTED_FOR_PVPTEAM,
        SELECTED_FOR_PCTEAM,
        IN_TEAM_FOR_GUILDTEAM,
        SELECTED_FOR_GUILDTEAM,
        /// <summary>
        /// IS_MAINHERO and IS_COST0 are returned by the EXPLODE, MELTING_POT and SELL checks before
        /// any other rule, so such heroes stay visible but carry that result.
        /// </summary>
        IS_MAINHERO,
        IS_COST0
    }

    /// <summary>
    /// ROWS_3 makes Init resize the background, move the count widget and show the OK button.
    /// UpdateHeroBallList then uses a fixed 720 by 600 clip area; ROWS_4 keeps the prefab sizes.
    /// </summary>
    public enum WndSize
    {
        ROWS_3 = 0,
        ROWS_4
    }

    public enum HeroType
    {
        NULL = 0,
        R = 1,
        G,
        B,
    }

    /// <summary>
    /// The title sprite is replaced in Create according to the country checks.
    /// </summary>
    public UISprite m_HeroSelectTitle;
    /// <summary>
    /// Shows the sort name and direction; UpdateHeroList sets it after every successful rebuild.
    /// </summary>
    public UILabel m_TitleLabel;
    /// <summary>
    /// The text is set only by UpdateHeroNum.
    /// </summary>
    public UILabel m_LabelHeroNum;
    //具体的英雄预制体的显示
    public UIDraggablePanel m_HeroBallReset;
    public UIDraggablePanel m_HeroSkillReset;
    public UIDraggablePanel m_HeroDetailReset;
    public UIDraggablePanel m_HeroEquipBuffReset;
    /// <summary>
    /// These four areas are the parents of each view mode's spawned items. Their local y offset is
    /// subtracted in the visibility test, so scrolling moves the test window.
    /// </summary>
    public GameObject m_HeroArea;
    public GameObject m_HeroSkillArea;
    public GameObject m_HeroDetailArea;
    public GameObject m_HeroEquipBuffArea;
    //排序选择
    public GameObject m_SortListObj;
    /// <summary>
    /// SelectSortType stores the clicked button's array index as the SortType, so the order of
    /// m_SortBtn must match SortType. m_BelongBtn, m_UpOrDownBtn and m_RGBObj are mapped to flags
    /// by array index in the same way.
    /// </summary>
    [HideInInspector]
    public GameObject[] m_SortBtn;
    //阵营筛选目标
    [HideInInspector]
    public GameObject[] m_BelongBtn;
    //阵营上方高亮特效
    [HideInInspector]
    public GameObject[] m_Lightobj;
    //正反向选择按钮
    [HideInInspector]
    public GameObject[] m_UpOrDownBtn;
    //正反向上方高亮特效
    [HideInInspector]
    public GameObject[] m_UpDownLight;
    //点数筛选显示特效筛选
    public GameObject m_EffectSpecObj;

    //筛选对象名字
    [HideInInspector]
    public GameObject[] m_RGBObj;
    /// <summary>
    /// Backgrounds of the R, G and B toggles. Their sprite switches between the _y and _g names to
    /// show whether the flag is 1 or 0.
    /// </summary>
    public UISprite m_RObjBg;
    public UISprite m_GObjBg;
    public UISprite m_BObjBg;

    //阵营特效
    [HideInInspector]
    public UISprite[] m_BelongBg;

    //界面框体背景
    public UISprite m_SpriteBg;
    //按钮
    public GameObject m_EffectSpecBtn;
    public GameObject m_SortHeroBtn;
    /// <summary>
    /// m_BlackBtn and m_BlackBtn2 close the sort and effect popups through the back-key stack
    /// rather than hiding them directly.
    /// </summary>
    public GameObject m_BlackBtn;
    public GameObject m_BlackBtn2;
    /// <summary>
    /// m_SureBtn rebuilds the list with the current m_Info. m_OKBtn, visible only for ROWS_3, hands
    /// m_SelectedData to the callback and goes back.
    /// </summary>
    public GameObject m_SureBtn;
    public GameObject m_NumObj;
    public GameObject m_OKBtn;
    /// <summary>
    /// Init shows the friend button only for BOSS_FIGHT.
    /// </summary>
    public GameObject m_FriendBtn;
    public GameObject m_OnlyEquipBuffBtn;
    public GameObject m_EquipBuffBtnCheck;
    /// <summary>
    /// m_changeBtn steps through the view modes and m_ChangeLabel names the current one. Init hides
    /// the button for filter types that must stay in the ball view.
    /// </summary>
    public GameObject m_changeBtn;
    public UILabel m_ChangeLabel;
    //pack数据
    public List<DB_HERO_DATA> m_SelectedData = new List<DB_HERO_DATA>();
    /// <summary>
    /// Candidate heroes keyed by lUniqID, so they iterate in ascending id order and adding an id
    /// twice throws. Init fills it, and every later rebuild reads it again.
    /// </summary>
    public SortedList<long, DB_HERO_DATA> tempHeroDatas = new SortedList<long, DB_HERO_DATA>();

    //点击英雄显示回调
    public delegate void ClickDelegate(List<DB_HERO_DATA> list);//当前选择的英雄id
    /// <summary>
    /// Optional caller callback; every use checks it for null first.
    /// </summary>
    public ClickDelegate m_ClickD;

    /// <summary>
    /// Last clicked items. The ball, skill and detail targets are set only in HERO_WND mode, and
    /// m_PVETarget only in PVE_WND mode.
    /// </summary>
    [HideInInspector]
    public HeroBall_Ver2 m_Target;
    [HideInInspector]
    public PvEHeroBall m_PVETarget;
    [HideInInspector]
    public HeroWndSkillObj m_SkillTarget;
    [HideInInspector]
    public HeroWndDetailObj m_DetailTarget;

    //保存本地数据的结构
    SelectInfo m_Info = new SelectInfo();
    //半透明界面index
    int index;

    /// <summary>
    /// Spawned item objects, one list per view mode. Every Update*List method destroys the contents
    /// of all five lists before building, so only the current mode's list holds objects.
    /// </summary>
    [HideInInspector]
    public List<HeroBall_Ver2> m_HeroBallObjList = new List<HeroBall_Ver2>();
    private List<PvEHeroBall> m_PvEHeroBallList = new List<PvEHeroBall>();
    private List<HeroWndSkillObj> m_HeroSkillObjList = new List<HeroWndSkillObj>();
    private List<HeroWndDetailObj> m_HeroDetailObjList = new List<HeroWndDetailObj>();
    private List<HeroEquipSkillObj> m_HeroEquipSkillObjList = new List<HeroEquipSkillObj>();
    /// <summary>
    /// Hero unique ids by team slot, loaded by PrepareFilterParam. HeroFilter compares a hero's
    /// position in this list with the slot being edited. It stays empty for modes
    /// PrepareFilterParam does not handle.
    /// </summary>
    private List<long> m_LongList = new List<long>();
    //筛选类型
    FilterType m_FilterType = FilterType.NONE;
    //显示英雄的个数
    WndSize m_wndSize = WndSize.ROWS_4;

    /// <summary>
    /// String ids indexed by m_Info.m_SortType, one for each of the nine SortType values. The entry
    /// supplies the sort name placed into the title format.
    /// </summary>
    private uint[] m_SortDelegateTipID = { 9806, 9807, 9813, 9808, 9809, 9810, 9811, 3848, 9812 };

    /// <summary>
    /// Unique ids read from the PlayerPrefs keys PointCollection0 to PointCollection3 in Init, with
    /// 0 for an empty entry. EXPLODE, MELTING_POT and SELL report a hero found here as
    /// IN_TEAM_FOR_PCTEAM.
    /// </summary>
    [HideInInspector]
    public List<long> m_PointHeroUIDs = new List<long>();

    //消费上限
    private int m_nMaxCost;
    /// <summary>
    /// Pick limit for SELL and MELTING_POT, also shown as the divisor in UpdateHeroNum. m_nMaxCost,
    /// the cost cap for PARTY_EDIT_TEAM, is set from GetCostLimit in Init and again in
    /// PrepareFilterParam.
    /// </summary>
    private int m_nLimitNum;

    /// <summary>
    /// Builds and shows a picker under parentTrans. Every field Init reads (filter type, callback,
    /// limit, row size) is assigned before Init is called, so this order matters; Init also draws
    /// the first list before Create returns.
    /// </summary>
    public static HeroSelectWnd_Ver2 Create(Transform parentTrans, Vector3 localPos,
        WndSize wndsize, int nSelectLimit, FilterType Type, ClickDelegate clickD = null)
    {
        HeroSelectWnd_Ver2 ret = GData.dataLoadManager.LoadObject("HeroSelectWnd_Ver2", "ResGUI/HeroWnd/").GetComponent<HeroSelectWnd_Ver2>();

        NGUITools.SetActive(ret.gameObject, true);
        ret.transform.parent = parentTrans;
        ret.transform.localPosition = localPos;

        ret.m_FilterType = Type;
        ret.m_ClickD = clickD;

        ret.m_nLimitNum = nSelectLimit;
        ret.m_wndSize = wndsize;

        //界面修改 重新改了界面标题图片 
        //DC版 游击队ch  美猴王ti  张郃jp  卧龙凤雏zh
        if (GData.CheckCountry_CH())
        {
            // Picks the title sprite and atlas from the country checks, testing CH, then TI, then
            // JP, and falling back to a default sprite for any other result.
            ret.m_HeroSelectTitle.LoadAndSetIconExbyAtlas("herolist_ch", "uiWordForCH", true);
        }
        else if (GData.CheckCountry_TI())
        {
            ret.m_HeroSelectTitle.LoadAndSetIconExbyAtlas("herolist_ti", "uiWordForTI", true);
        }
        else if (GData.CheckCountry_JP())
        {
            ret.m_HeroSelectTitle.LoadAndSetIconExbyAtlas("herolist_JP", "uiWordForJP", true);
        }
        else
        {
            ret.m_HeroSelectTitle.LoadAndSetIconExbyAtlas("text_hero_list", "uiWordForTW", true);
        }
        // Must come last, because Init reads m_FilterType, m_wndSize and m_nLimitNum and
        // immediately builds the list.
        ret.Init(); 

        return ret;
    }

    /// <summary>
    /// Runs one setup pass: restore settings, read point-collection ids, apply the row size, fill
    /// tempHeroDatas, normalise the filter flags, draw the first list, then attach every button
    /// handler. PrepareFilterParam and the first UpdateHeroList depend on the steps before them.
    /// </summary>
    public void Init()
    {
        // Restores the settings that the Update*List methods save. If deserialization yields null,
        // the block below builds defaults with every flag 0, which the normalisation step later
        // turns into all-on.
        m_Info = JsonConvert.DeserializeObject<SelectInfo>(PlayerPrefs.GetString(PPKEYS_HERO_SELECT_INFO));

        if (m_Info == null)
        {
            m_Info = new SelectInfo();
            m_Info.m_WndType = 0;
            m_Info.m_SortType = 0;
            m_Info.m_UpDownType = 0;

            m_Info.m_SelectR = 0;
            m_Info.m_SelectG = 0;
            m_Info.m_SelectB = 0;
            m_Info.m_SelectTJ = 0;
            m_Info.m_SelectGD = 0;
            m_Info.m_SelectPL = 0;
            m_Info.m_SelectMonster = 0;
            m_Info.m_SelectOther = 0;
            m_Info.m_OnlyHaveEquipBuff = false;
        }

        // Cost limit read before the list is built, because the PARTY_EDIT_TEAM check in
        // HeroFilter compares against it.
        m_nMaxCost = GData.PlayerParams.GetCostLimit();

        // Both popups start hidden; UpdateHeroList closes them only when they are active.
        m_SortListObj.SetActive(false);
        m_EffectSpecObj.SetActive(false);

        //获取编队中的阵容id
        m_PointHeroUIDs.Clear();
        // Reads four saved unique ids. An empty string becomes 0, and any other value is parsed
        // with Convert.ToInt64, which throws on text that is not a number.
        for (int i = 0; i < 4; i++)
        {
            string str_log = PlayerPrefs.GetString("PointCollection" + i);
            m_PointHeroUIDs.Add(str_log == string.Empty ? 0L : System.Convert.ToInt64(str_log));
        }

        // ROWS_3 scales the background to 720 wide and 100 + 200 * 3 = 700 high, moves the count
        // widget and the OK button, and shows the button. ROWS_4 keeps the prefab layout and hides
        // the OK button.
        if(m_wndSize == WndSize.ROWS_3)
        {
            //调整界面大小
            m_SpriteBg.transform.localScale = new Vector3(720, 100 + 200 * 3, 1);
            m_SpriteBg.transform.localPosition = new Vector3(-360, 325, 1);
            //调整小卡牌数显示按钮
            m_NumObj.transform.localPosition = new Vector3(0, 55, 0);
            m_OKBtn.transform.localPosition = new Vector3(0, -420, -60);
            m_OKBtn.SetActive(true);
        }
        else
        {
            m_OKBtn.SetActive(false);
        }

        // The friend button appears only for BOSS_FIGHT.
        m_FriendBtn.SetActive(m_FilterType == FilterType.BOSS_FIGHT ? true : false);

        // The equip-buff toggle appears only when the equipment system switch is on, and its check
        // mark mirrors the saved flag.
        m_OnlyEquipBuffBtn.SetActive(GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.EQUIP_SYSTEM) ? true : false);
        m_EquipBuffBtnCheck.SetActive(m_Info.m_OnlyHaveEquipBuff ? true : false);

        // These filter types cannot change views: the change button is hidden and the view is
        // forced to balls. The forced value is saved on the next rebuild.
        if (m_FilterType == FilterType.ADVANTURE || m_FilterType == FilterType.SELL || m_FilterType == FilterType.EXPLODE
            || m_FilterType == FilterType.MELTING_POT || m_FilterType == FilterType.MADEL_WND || m_FilterType == FilterType.BET_TARGET
            || m_FilterType == FilterType.CHANGE_MAIN)
        {
            m_changeBtn.SetActive(false);
            m_Info.m_WndType = 0;
        }

        //新手引导状态下
        if (NewHandWnd.m_Self != null)
        {
            // While NewHandWnd.m_Self exists, the view is also forced to balls with no change
            // button.
            m_changeBtn.SetActive(false);
            m_Info.m_WndType = 0;
        }

        // Candidates are loaded unless NewHandWnd.m_Self and its group list exist, FIRST_EAT_HERO
        // is not set, and group 1's uGroup is 39. In that case tempHeroDatas is neither cleared
        // nor refilled here.
        if (NewHandWnd.m_Self == null || NewHandWnd.m_Self.m_Group == null
            || GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_EAT_HERO)
            || NewHandWnd.m_Self.m_Group[1].uGroup != 39)
        {
            tempHeroDatas.Clear();
            // Normal modes take every owned hero. CHALLENGE_BATTLE instead converts each nonzero
            // outpost hero id that has game data into a DB_HERO_DATA via HeroTurntoDBHero, passing
            // the player's login id and 80, and only when the challenge window exists.
            if (m_FilterType != FilterType.CHALLENGE_BATTLE)
            {
                foreach (DB_HERO_DATA item in GData.PlayerParams.m_HeroDatas.Values)
                {
                    tempHeroDatas.Add(item.lUniqID, item);
                }
            }
            else if( GeneralWnd<ChallengeWnd>.m_Self != null)
            {
                foreach (var item in GeneralWnd<ChallengeWnd>.m_Self.m_ChallengeCanUseHero.uOutpost)
                {
                    if (item != 0 && _GAMEDATA_<uint, _HERODATA_>.GetData(item) != null)
                    {
                        DB_HERO_DATA db_data = CalculationsData.HeroTurntoDBHero(_GAMEDATA_<uint, _HERODATA_>.GetData(item), GData.PlayerParams.m_SelfData.login_id, 80);

                        tempHeroDatas.Add(db_data.lUniqID, db_data);
                    }
                }
            }
        }

        //如果英雄界面是PVE界面 stamp为 5
        if (m_FilterType == FilterType.PVE_WND)
        {
            // PvE hides the count widget and adds the friend's hero parsed from cFriendHeroData,
            // unless that unique id is already a candidate, since SortedList.Add throws on a
            // duplicate key.
            m_NumObj.SetActive(false);

            //检测是否在编队里有相同的
            if (GData.PlayerParams.m_MyPvEBattleData.cFriendHeroData != string.Empty)
            {
                DB_HERO_DATA heroDate = new DB_HERO_DATA();
                heroDate.Parse(GData.PlayerParams.m_MyPvEBattleData.cFriendHeroData);

                if (!tempHeroDatas.Keys.Contains(heroDate.lUniqID))
                {
                    tempHeroDatas.Add(heroDate.lUniqID, heroDate);
                }
            }
        }

        //上下阵逻辑
        if (NewHandWnd.m_Self != null ||
            m_Info.m_SelectR == 0 && m_Info.m_SelectG == 0 && m_Info.m_SelectB == 0 && m_Info.m_SelectTJ == 0 && m_Info.m_SelectGD == 0 && m_Info.m_SelectPL == 0 && m_Info.m_SelectMonster == 0 && m_Info.m_SelectOther == 0)
        {
            // If NewHandWnd.m_Self exists or no color or camp flag is set, every flag is switched
            // on and sorting resets to level, UP, with no equip-buff filter. That way color and
            // camp filtering let every hero through.
            m_Info.m_SelectR = 1;
            m_Info.m_SelectG = 1;
            m_Info.m_SelectB = 1;

            m_Info.m_SelectTJ = 1;
            m_Info.m_SelectGD = 1;
            m_Info.m_SelectPL = 1;
            m_Info.m_SelectMonster = 1;
            m_Info.m_SelectOther = 1;

            m_Info.m_SortType = 0;
            m_Info.m_UpDownType = 0;

            m_Info.m_OnlyHaveEquipBuff = false;
        }

        switch ((WndType)m_Info.m_WndType)
        {
            // Shows the string for the restored view mode. A value outside 0..4 matches no case
            // and leaves the label unchanged.
            case WndType.BALL:
                m_ChangeLabel.text = _STRINGDATA_.GetString(9840);
                break;
            case WndType.STATE:
                m_ChangeLabel.text = _STRINGDATA_.GetString(9848);
                break;

            case WndType.ACTIVESKILL:
                m_ChangeLabel.text = _STRINGDATA_.GetString(9841);
                break;

            case WndType.PASSIVE:
                m_ChangeLabel.text = _STRINGDATA_.GetString(9842);
                break;
            case WndType.EQUIPSKILL:
                m_ChangeLabel.text = _STRINGDATA_.GetString(9851);
                break;
        }

        //获得过滤参数
        PrepareFilterParam();

        // PrepareFilterParam runs just before this, so HeroFilter already sees m_LongList and the
        // cost cap. isInit true resets the current view's panel position and clip.
        UpdateHeroList(tempHeroDatas, true);

        // Handlers are attached only after the first draw. The button arrays below are matched to
        // flags by array index inside their handlers.
        UIEventListener.Get(m_EffectSpecBtn).onClick += OnShowEffectSpecObj;
        UIEventListener.Get(m_SortHeroBtn).onClick += OnShowSortObj;
        UIEventListener.Get(m_BlackBtn).onClick += CloseSortObj;
        UIEventListener.Get(m_BlackBtn2).onClick += CloseSpecObj;
        UIEventListener.Get(m_SureBtn).onClick += OnClickSureBtn;
        UIEventListener.Get(m_OKBtn).onClick += OnClickOkBtn;
        UIEventListener.Get(m_FriendBtn).onClick += OnClickFriendBtn;
        UIEventListener.Get(m_changeBtn).onClick += OnClickChangeBtn;
        UIEventListener.Get(m_OnlyEquipBuffBtn).onClick += OnClickOnlyEquipBuffBtn;

        foreach (GameObject item in m_BelongBtn)
        {
            UIEventListener.Get(item).onClick += SelectBelong;
        }

        foreach (GameObject item in m_SortBtn)
        {
            UIEventListener.Get(item).onClick += SelectSortType;
        }

        foreach (GameObject item in m_UpOrDownBtn)
        {
            UIEventListener.Get(item).onClick += SelectUpDownType;
        }

        foreach (GameObject item in m_RGBObj)
        {
            UIEventListener.Get(item).onClick += OnClickRGBObj;
        }
    }

    /// <summary>
    /// Only flips the flag and its check mark. The list is filtered by it on the next
    /// UpdateHeroList, which the confirm button triggers.
    /// </summary>
    private void OnClickOnlyEquipBuffBtn(GameObject obj)
    {
        m_Info.m_OnlyHaveEquipBuff = !m_Info.m_OnlyHaveEquipBuff;

        m_EquipBuffBtnCheck.SetActive(m_Info.m_OnlyHaveEquipBuff ? true : false);
    }

    /// <summary>
    /// Advances the view 0→1→2→3. From 3 it goes to 4 only when the equipment system switch is on,
    /// otherwise back to 0, and 4 returns to 0. The list is rebuilt at once with isInit true, which
    /// also saves the new mode.
    /// </summary>
    private void OnClickChangeBtn(GameObject obj)
    {
        if (m_Info.m_WndType == 0)
        {
           m_Info.m_WndType = 1;
           m_ChangeLabel.text = _STRINGDATA_.GetString(9848);
        }
        else if (m_Info.m_WndType == 1)
        {
           m_Info.m_WndType = 2;
           m_ChangeLabel.text = _STRINGDATA_.GetString(9841);
        }
        else if (m_Info.m_WndType == 2 )
        {
           m_Info.m_WndType = 3;
           m_ChangeLabel.text = _STRINGDATA_.GetString(9842);
        }
        else if (m_Info.m_WndType == 3)
        {
            if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.EQUIP_SYSTEM))
            {
               m_Info.m_WndType = 4;
               m_ChangeLabel.text = _STRINGDATA_.GetString(9851);
            }
            else
            {
                m_Info.m_WndType = 0;
                m_ChangeLabel.text = _STRINGDATA_.GetString(9840);
            }
        }
        else if (m_Info.m_WndType == 4)
        {
            m_Info.m_WndType = 0;
            m_ChangeLabel.text = _STRINGDATA_.GetString(9840);
        }


        UpdateHeroList(tempHeroDatas, true);
    }

    //点击Boss战组队好友界面
    public void OnClickFriendBtn(GameObject obj)
    {
        // Acts only when an AlertPartyWnd exists and its party object has a hero-select window
        // open. It pushes the invite-friend back-key entry, creates InviteFriendBattleWnd under
        // the party object with GetSelectHeroByFriend as its callback, and requests the friend
        // list using the window's g_stamp.
        if (GeneralWnd<AlertPartyWnd>.m_Self != null)
        {
            if(GeneralWnd<AlertPartyWnd>.m_Self.m_PartyObj.m_HeroSelectWnd != null)
            {
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.INVITE_FRIEND_BATTLE_WND);

                GeneralWnd<AlertPartyWnd>.m_Self.m_PartyObj.m_InviteFriendBattleWnd = InviteFriendBattleWnd.Create(GeneralWnd<AlertPartyWnd>.m_Self.m_PartyObj.transform,
                    new Vector3(0, 0, -200), GeneralWnd<AlertPartyWnd>.m_Self.m_PartyObj.GetSelectHeroByFriend);

                TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_GetInviteBattleFriend { stamp = InviteFriendBattleWnd.g_stamp });
            }
        }
    }

    //点击确定
    void OnClickOkBtn(GameObject obj)
    {
        // Reports the current picks, which may be empty, and then pops the back-key stack.
        if (m_ClickD != null)
        {
            m_ClickD(m_SelectedData);
        }
        BackKeys.self.PlayBack(null);
    }

    /// <summary>
    /// The confirm button inside the popups. It rebuilds from tempHeroDatas with the edited m_Info;
    /// a successful rebuild closes the open popups, while an empty result leaves them open behind
    /// the alert.
    /// </summary>
    void OnClickSureBtn(GameObject obj)
    {
        UpdateHeroList(tempHeroDatas, true);
    }

    //正反向设置
    void SelectUpDownType(GameObject obj)
    {
        // The clicked button's position in m_UpOrDownBtn becomes the direction; clicking the
        // current direction returns early. Only the highlight changes here, and the list waits for
        // the confirm button.
        int index = 0;

        index = System.Array.IndexOf(m_UpOrDownBtn, obj);

        if (m_Info.m_UpDownType == (byte)index)
        {
            return;
        }

        m_Info.m_UpDownType = (byte)index;

        //刷新界面显示
        foreach (GameObject item in m_UpDownLight)
        {
            item.SetActive(false);
        }

        m_UpDownLight[m_Info.m_UpDownType].SetActive(true);
    }

    //排序设置
    void SelectSortType(GameObject obj)
    {
        // The clicked button's position in m_SortBtn becomes the sort type, which also selects the
        // highlight in m_Lightobj. Choosing the current type returns early, and nothing is
        // re-sorted until confirm.
        int index = 0;

        index = System.Array.IndexOf(m_SortBtn, obj);

        if (m_Info.m_SortType == (byte)index)
        {
            return;
        }
        
        m_Info.m_SortType = (byte)index;

        //刷新界面显示
        foreach (GameObject item in m_Lightobj)
        {
            item.SetActive(false);
        }

        m_Lightobj[index].SetActive(true);
    }

    //阵营选择
    void SelectBelong(GameObject obj)
    {
        // The camp toggles are fixed in the three single-camp filter types; ResetType has already
        // lit their forced camp.
        if(m_FilterType == FilterType.INDIA_ONLY || m_FilterType == FilterType.CHINA_ONLY || m_FilterType == FilterType.JAPAN_ONLY)
        {
            return;
        }

        // The button index maps to flags and sprites as 0 PL, 1 Other, 2 TJ, 3 Monster, 4 GD, and
        // overwrites the shared field index. The switch adds 1, so an index of -1 falls to default
        // and changes nothing.
        index = System.Array.IndexOf(m_BelongBtn, obj);

        switch (index + 1)
        {
            case 1:
                m_Info.m_SelectPL = (m_Info.m_SelectPL == 1 ? 0 : 1);
                m_BelongBg[0].LoadAndSetIconExbyAtlas(m_Info.m_SelectPL == 1 ? "Btn_PL_y" : "Btn_PL_g", "ui17", true);
                break;

            case 2:
                m_Info.m_SelectOther = (m_Info.m_SelectOther == 1 ? 0 : 1);
                m_BelongBg[1].LoadAndSetIconExbyAtlas(m_Info.m_SelectOther == 1 ? "Btn_Other_y" : "Btn_Other_g", "ui17", true);
                break;

            case 3:
                m_Info.m_SelectTJ = (m_Info.m_SelectTJ == 1 ? 0 : 1);
                m_BelongBg[2].LoadAndSetIconExbyAtlas(m_Info.m_SelectTJ == 1 ? "BtnTj_y" : "BtnTJ_g", "ui17", true);
                break;

            case 4:
                m_Info.m_SelectMonster = (m_Info.m_SelectMonster == 1 ? 0 : 1);
                m_BelongBg[3].LoadAndSetIconExbyAtlas(m_Info.m_SelectMonster == 1 ? "Btn_Mon_y" : "Btn_Mon_g", "ui17", true);
                break;

            case 5:
                m_Info.m_SelectGD = (m_Info.m_SelectGD == 1 ? 0 : 1);
                m_BelongBg[4].LoadAndSetIconExbyAtlas(m_Info.m_SelectGD == 1 ? "Btn_GD_y" : "Btn_GD_g", "ui17", true);
                break;
            default: break;
        }
    }

    //重置各类按钮的显示
    void ResetType()
    {
        //1.阵营 高亮
        foreach (GameObject item in m_Lightobj)
        {
            // Brings the popup's buttons in line with m_Info when the sort popup opens, starting
            // with the sort highlight.
            item.SetActive(false);
        }

        // m_SortType indexes m_Lightobj directly, so the lit button follows the saved sort.
        m_Lightobj[m_Info.m_SortType].SetActive(true);

        //2.高低排序 高亮
        foreach (GameObject item in m_UpDownLight)
        {
            item.SetActive(false);
        }

        m_UpDownLight[m_Info.m_UpDownType].SetActive(true);

        //3.阵营是否选择的显示特效
        if (m_FilterType != FilterType.INDIA_ONLY && m_FilterType != FilterType.CHINA_ONLY && m_FilterType != FilterType.JAPAN_ONLY)
        {
            // Normal modes draw each camp button from its own flag; a flag of 0 gives the _g
            // sprite.
            m_BelongBg[0].LoadAndSetIconExbyAtlas(m_Info.m_SelectPL == 0 ? "Btn_PL_g" : "Btn_PL_y", "ui17", true);
            m_BelongBg[1].LoadAndSetIconExbyAtlas(m_Info.m_SelectOther == 0 ? "Btn_Other_g" : "Btn_Other_y", "ui17", true);
            m_BelongBg[2].LoadAndSetIconExbyAtlas(m_Info.m_SelectTJ == 0 ? "BtnTJ_g" : "BtnTj_y", "ui17", true);
            m_BelongBg[3].LoadAndSetIconExbyAtlas(m_Info.m_SelectMonster == 0 ? "Btn_Mon_g" : "Btn_Mon_y", "ui17", true);
            m_BelongBg[4].LoadAndSetIconExbyAtlas(m_Info.m_SelectGD == 0 ? "Btn_GD_g" : "Btn_GD_y", "ui17", true);
        }
        else if (m_FilterType == FilterType.INDIA_ONLY)
        {
            // Single-camp modes force one flag on and light only that button. INDIA_ONLY uses TJ
            // (cGroup 1), CHINA_ONLY uses PL (cGroup 3) and JAPAN_ONLY uses GD (cGroup 2), the
            // same numbers their HeroFilter branches test. The other camp flags keep their saved
            // values but are drawn unlit.
            m_Info.m_SelectTJ = 1;
            m_BelongBg[0].LoadAndSetIconExbyAtlas("Btn_PL_g", "ui17", true);
            m_BelongBg[1].LoadAndSetIconExbyAtlas("Btn_Other_g", "ui17", true);
            m_BelongBg[2].LoadAndSetIconExbyAtlas("BtnTj_y", "ui17", true);
            m_BelongBg[3].LoadAndSetIconExbyAtlas("Btn_Mon_g", "ui17", true);
            m_BelongBg[4].LoadAndSetIconExbyAtlas("Btn_GD_g", "ui17", true);
        }
        else if (m_FilterType == FilterType.CHINA_ONLY)
        {
            m_Info.m_SelectPL = 1;
            m_BelongBg[0].LoadAndSetIconExbyAtlas("Btn_PL_y", "ui17", true);
            m_BelongBg[1].LoadAndSetIconExbyAtlas("Btn_Other_g", "ui17", true);
            m_BelongBg[2].LoadAndSetIconExbyAtlas("BtnTJ_g", "ui17", true);
            m_BelongBg[3].LoadAndSetIconExbyAtlas("Btn_Mon_g", "ui17", true);
            m_BelongBg[4].LoadAndSetIconExbyAtlas("Btn_GD_g", "ui17", true);
        }
        else if (m_FilterType == FilterType.JAPAN_ONLY)
        {
            m_Info.m_SelectGD = 1;
            m_BelongBg[0].LoadAndSetIconExbyAtlas("Btn_PL_g", "ui17", true);
            m_BelongBg[1].LoadAndSetIconExbyAtlas("Btn_Other_g", "ui17", true);
            m_BelongBg[2].LoadAndSetIconExbyAtlas("BtnTJ_g", "ui17", true);
            m_BelongBg[3].LoadAndSetIconExbyAtlas("Btn_Mon_g", "ui17", true);
            m_BelongBg[4].LoadAndSetIconExbyAtlas("Btn_GD_y", "ui17", true);
        }

        //4.红绿蓝是否选择的显示特效
        if (m_FilterType != FilterType.R_ONLY && m_FilterType != FilterType.G_ONLY && m_FilterType != FilterType.B_ONLY)
        {
            // Normal modes draw the R, G and B backgrounds from their flags.
            m_RObjBg.LoadAndSetIconExbyAtlas(m_Info.m_SelectR == 1 ? "RgbBtn_y" : "RGBBtn_g", "ui17", true);
            m_GObjBg.LoadAndSetIconExbyAtlas(m_Info.m_SelectG == 1 ? "RgbBtn_y" : "RGBBtn_g", "ui17", true);
            m_BObjBg.LoadAndSetIconExbyAtlas(m_Info.m_SelectB == 1 ? "RgbBtn_y" : "RGBBtn_g", "ui17", true);
        }
        else if (m_FilterType == FilterType.R_ONLY)
        {
            // R_ONLY, G_ONLY and B_ONLY force their own color flag on and light only that toggle;
            // the other two flags keep their saved values.
            m_Info.m_SelectR = 1;
            m_RObjBg.LoadAndSetIconExbyAtlas("RgbBtn_y", "ui17", true);
            m_GObjBg.LoadAndSetIconExbyAtlas("RGBBtn_g", "ui17", true);
            m_BObjBg.LoadAndSetIconExbyAtlas("RGBBtn_g", "ui17", true);
        }
        else if (m_FilterType == FilterType.G_ONLY)
        {
            m_Info.m_SelectG = 1;
            m_RObjBg.LoadAndSetIconExbyAtlas("RGBBtn_g", "ui17", true);
            m_GObjBg.LoadAndSetIconExbyAtlas("RgbBtn_y", "ui17", true);
            m_BObjBg.LoadAndSetIconExbyAtlas("RGBBtn_g", "ui17", true);
        }
        else if (m_FilterType == FilterType.B_ONLY)
        {
            m_Info.m_SelectB = 1;
            m_RObjBg.LoadAndSetIconExbyAtlas("RGBBtn_g", "ui17", true);
            m_GObjBg.LoadAndSetIconExbyAtlas("RGBBtn_g", "ui17", true);
            m_BObjBg.LoadAndSetIconExbyAtlas("RgbBtn_y", "ui17", true);
        }

        // The equip-buff check mark is refreshed last, from the saved flag.
        m_EquipBuffBtnCheck.SetActive(m_Info.m_OnlyHaveEquipBuff ? true : false);
    }

    //红绿蓝
    void OnClickRGBObj(GameObject obj)
    {
        // Color toggles are fixed in single-color modes.
        if (m_FilterType == FilterType.R_ONLY || m_FilterType == FilterType.G_ONLY || m_FilterType == FilterType.B_ONLY)
            return;
        //获取序号
        index = System.Array.IndexOf(m_RGBObj, obj);

        // Index 0, 1 and 2 flip R, G and B and swap their background sprites. Any other index does
        // nothing; the shared field index is overwritten first.
        switch (index)
        {
            case 0:
                m_Info.m_SelectR = m_Info.m_SelectR == 0 ? 1 : 0;
                m_RObjBg.LoadAndSetIconExbyAtlas(m_Info.m_SelectR == 0 ? "RGBBtn_g" : "RgbBtn_y", "ui17", true);
                break;

            case 1:
                m_Info.m_SelectG = m_Info.m_SelectG == 0 ? 1 : 0;
                m_GObjBg.LoadAndSetIconExbyAtlas(m_Info.m_SelectG == 0 ? "RGBBtn_g" : "RgbBtn_y", "ui17", true);
                break;

            case 2:
                m_Info.m_SelectB = m_Info.m_SelectB == 0 ? 1 : 0;
                m_BObjBg.LoadAndSetIconExbyAtlas(m_Info.m_SelectB == 0 ? "RGBBtn_g" : "RgbBtn_y", "ui17", true);
                break;
            default:
                break;
        }
    }

    //显示排序界面
    void OnShowSortObj(GameObject obj)
    {
        // Pushes a back-key entry before showing the popup, so the back action closes it;
        // ResetType then redraws the buttons from m_Info.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.HERO_SORT_NEW);
        m_SortListObj.SetActive(true);

        ResetType();
    }

    //显示效果界面
    void OnShowEffectSpecObj(GameObject obj)
    {
        // The effect popup is also opened with a back-key entry, so its closing goes through the
        // same stack.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.HERO_EFFECT_SPEC);
        m_EffectSpecObj.SetActive(true);
    }

    //关闭排序界面
    public void CloseSortObj(GameObject obj)
    {
        // This GameObject overload routes through BackKeys.PlayBack. UpdateHeroList calls it with
        // null, which selects this overload and not the parameterless one below.
        BackKeys.self.PlayBack(null);
    }

    public void CloseSortObj()
    {
        // The parameterless overload only hides the popup, with no back-key step.
        m_SortListObj.SetActive(false);
    }

    //关闭效果界面
    public void CloseSpecObj(GameObject obj)
    {
        BackKeys.self.PlayBack(null);
    }

    public void CloseSpecObj()
    {
        m_EffectSpecObj.SetActive(false);
    }

    /// <summary>
    /// Each frame, every panel that reports CheckVisibility gets its visibility pass, which enables
    /// items scrolled into view, fills them when they first appear and disables the rest.
    /// </summary>
    void LateUpdate()
    {
        if (m_HeroBallReset.panel.CheckVisibility)
        {
            UpdateHeroWidges();
        }

        if (m_HeroSkillReset.panel.CheckVisibility)
        {
            UpdateHeroSkillWidges();
        }

        if (m_HeroDetailReset.panel.CheckVisibility)
        {
            UpdateHeroDetailWidges();
        }
        if (m_HeroEquipBuffReset.panel.CheckVisibility)
        {
            UpdateHeroEquipSkillWidges();
        }
    }

    //更新英雄List
    public void UpdateHeroList(SortedList<long, DB_HERO_DATA> heroList, bool isInit)
    {
        // Steps: color filter, camp filter (CheckGroup), HeroFilter, selected collection,
        // equip-buff filter, sort, direction, NewHandWnd reorder, OpenWnd. It returns early with
        // an alert when the camp step yields null or nothing remains to show, leaving the current
        // items in place.
        SortedList<long, DB_HERO_DATA> temLi = new SortedList<long, DB_HERO_DATA>();

        // After the loop, monHero is the last hero in key order whose ProtoHero cost is 0. While
        // NewHandWnd.m_Self exists it is put first in the shown list; without such a hero it stays
        // this new object.
        DB_HERO_DATA monHero = new DB_HERO_DATA();

        //红绿蓝筛选
        for (int i = 0; i < heroList.Count; i++)
        {
            //红绿蓝筛选
            if (m_Info.m_SelectR == 0 && m_Info.m_SelectG == 0 && m_Info.m_SelectB == 0)
            {
                // With no color or every color selected, the whole input is used unchanged; temLi
                // then refers to heroList itself and not to a copy.
                temLi = heroList;
            }
            else if (m_Info.m_SelectR == 1 && m_Info.m_SelectG == 1 && m_Info.m_SelectB == 1)
            {
                temLi = heroList;
            }
            else
            {
                //依次添加扫描
                _HERODATA_ hero = _GAMEDATA_<uint, _HERODATA_>.GetData(heroList.Values[i].uXID);

                // A hero's cAttrib is a single value, so it matches at most one of the three
                // checks and no key is added twice. Example: with R and B on, a hero with cAttrib
                // 2 is skipped and one with cAttrib 3 is added.
                if (m_Info.m_SelectR == 1 && hero.cAttrib == 1)
                {
                    temLi.Add(heroList.Keys[i], heroList.Values[i]);
                }

                if (m_Info.m_SelectG == 1 && hero.cAttrib == 2)
                {
                    temLi.Add(heroList.Keys[i], heroList.Values[i]);
                }

                if (m_Info.m_SelectB == 1 && hero.cAttrib == 3)
                {
                    temLi.Add(heroList.Keys[i], heroList.Values[i]);
                }
            }

            // Runs for every hero whatever its color, so monHero can be a hero the color filter
            // removed.
            ProtoHero protoHero = new ProtoHero(heroList.Values[i]);
            if (protoHero.XmlData.uCost == 0)
                monHero = heroList.Values[i];
        }

        //阵营筛选
        temLi = CheckGroup(temLi);

        // CheckGroup returns null only when every color flag and every camp flag is 0.
        if (temLi == null)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0,0,-1300), _STRINGDATA_.GetString(9830), null, false);
            return;
        }

        // unableList receives every hero whose HeroFilter result is not PASS; it becomes the list
        // that is sorted and shown.
        SortedList<long, DB_HERO_DATA> unableList = new SortedList<long, DB_HERO_DATA>();
        //找出可显示的
        foreach (DB_HERO_DATA item in temLi.Values)
        {
            FilterResult result = HeroFilter(item);

            if (result != FilterResult.PASS)
            {
                unableList.Add(item.lUniqID, item);
            }
        }

        //找出已经选择的
        foreach (DB_HERO_DATA item in heroList.Values)
        {
            // This pass walks the full input, not the filtered list, so a hero hidden by the color
            // or camp filters is still added to m_SelectedData when HeroFilter reports it as
            // selected.
            FilterResult result = HeroFilter(item);

            if(result == FilterResult.SELECTED ||
                result == FilterResult.SELECTED_FOR_EDIT_TEAM ||
                result == FilterResult.SELECTED_FOR_PVPTEAM ||
                result == FilterResult.SELECTED_FOR_PCTEAM ||
                result == FilterResult.SELECTED_FOR_GUILDTEAM
                )
            {
                if(!m_SelectedData.Contains(item))
                {
                    m_SelectedData.Add(item);
                }
            }
        }

        //将阵营筛选变为总表
        temLi = unableList;

        // The values come out in ascending lUniqID order, which decides ties for keys without a
        // secondary ordering.
        List<DB_HERO_DATA> sortList = new List<DB_HERO_DATA>();
        sortList = temLi.Values.ToList();

        // Keeps heroes where at least one of pWBuff and pABuff has a nonzero cBufftype, and drops
        // heroes where both are 0. This applies only while the equipment system switch is on.
        if (m_Info.m_OnlyHaveEquipBuff && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.EQUIP_SYSTEM))
        {
            sortList.Clear();
            sortList = temLi.Values.ToList().FindAll(delegate(DB_HERO_DATA x)
            {
                //只筛选出被动和主动都为空的英雄
                if (x.pWBuff.cBufftype == 0 && x.pABuff.cBufftype == 0)
                {
                    return false;
                }

                return true;
            });

        }

        List<DB_HERO_DATA> tempList = null;

        switch (m_Info.m_SortType)
        {
            // Most keys sort descending and the direction step below turns them around. LV sorts
            // by level, then by the group's uHeroNo, both highest first.
            case (byte)SortType.LV: //Lv
            tempList = sortList.OrderByDescending((DB_HERO_DATA tar) => { return tar.nLevel; })
                .ThenByDescending((DB_HERO_DATA tar) => 
                {
                    ProtoHero prohero = new ProtoHero(tar);
                    return prohero.GroupData.uHeroNo;
                }).ToList();
                break;

            // RANK: table cRank, ties by level, both descending.
            case (byte)SortType.RANK: //Rank
                tempList = sortList.OrderByDescending((DB_HERO_DATA tar) => { return _GAMEDATA_<uint, _HERODATA_>.GetData(tar.uXID).cRank; })
                .ThenByDescending((DB_HERO_DATA tar) => { return tar.nLevel; }).ToList();
                break;

            // POWER: GetHeroStrength from plus HP, plus ATK, plus DEF and level, descending. LINQ
            // ordering is stable, so equal strengths keep ascending lUniqID order from the
            // SortedList.
            case (byte)SortType.POWER: //Power
                tempList = sortList.OrderByDescending((DB_HERO_DATA tar) => { 
                    return CalculationsData.GetHeroStrength(CalculationsData.GetPlusHP(tar),CalculationsData.GetPlusAtk(tar),CalculationsData.GetPlusDef(tar),tar.nLevel); 
                }).ToList();
                break;

            // HP, ATK, DEF and FAVORABLE sort their value descending, with ties broken by uHeroNo
            // ascending.
            case (byte)SortType.HP: //HP
                tempList = sortList.OrderByDescending((DB_HERO_DATA tar) => { return CalculationsData.GetPlusHP(tar); })
                .ThenBy((DB_HERO_DATA tar) => {
                    ProtoHero prohero = new ProtoHero(tar);
                    return prohero.GroupData.uHeroNo;
                }).ToList();

                break;

            case (byte)SortType.ATK: //ATK
                tempList = sortList.OrderByDescending((DB_HERO_DATA tar) => { return CalculationsData.GetPlusAtk(tar); })
                .ThenBy((DB_HERO_DATA tar) => {
                    ProtoHero prohero = new ProtoHero(tar);
                    return prohero.GroupData.uHeroNo;
                }).ToList();
                break;

            case (byte)SortType.DEF: //DEF
                tempList = sortList.OrderByDescending((DB_HERO_DATA tar) => { return CalculationsData.GetPlusDef(tar); })
                .ThenBy((DB_HERO_DATA tar) => {
                    ProtoHero prohero = new ProtoHero(tar);
                    return prohero.GroupData.uHeroNo;
                }).ToList();
                break;

            // GETTIME is the only key sorted ascending, on lUniqID, so the direction step handles
            // sort type 6 the other way round.
            case (byte)SortType.GETTIME: //GETTIME
                tempList = sortList.OrderBy((DB_HERO_DATA tar) => { return tar.lUniqID; }).ToList();
                break;

            case (byte)SortType.FAVORABLE: //FAVORABLE
                tempList = sortList.OrderByDescending((DB_HERO_DATA tar) => { return CalculationsData.GetHeroFavorability(tar, GData.PlayerParams.m_HeroFeelings); })
                .ThenBy((DB_HERO_DATA tar) => {
                    ProtoHero prohero = new ProtoHero(tar);
                    return prohero.GroupData.uHeroNo;
                }).ToList();
                break;

            // NUM: uHeroNo descending, then cRank descending.
            case (byte)SortType.NUM: //NUM
                tempList = sortList.OrderByDescending((DB_HERO_DATA tar) => { 
                    ProtoHero prohero = new ProtoHero(tar);
                    return prohero.GroupData.uHeroNo; 
                }).ThenByDescending((DB_HERO_DATA tar) => { return _GAMEDATA_<uint, _HERODATA_>.GetData(tar.uXID).cRank; }).ToList();
                break;
        }

        // An empty result shows an alert and returns before closing the popups or rebuilding, so
        // the previous items stay.
        if (tempList.Count < 1)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(9822), null, false);
            return;
        }

        // Both closes go through the GameObject overloads and therefore through the back-key
        // stack.
        if (m_SortListObj.activeSelf)
        {
            CloseSortObj(null);
        }

        if (m_EffectSpecObj.activeSelf)
        {
            CloseSpecObj(null);
        }

        // UP reverses the descending keys to ascending and leaves GETTIME ascending; DOWN keeps
        // descending keys and reverses GETTIME. Example for LV with levels 30, 10, 20: sorted 30,
        // 20, 10, so UP shows 10, 20, 30 and DOWN shows 30, 20, 10. Reversing also flips the
        // tie-break order.
        if (m_Info.m_UpDownType == (byte)SortUpDownType.UP)
        {
            //反转list
            if (m_Info.m_SortType != 6)
            {
                tempList.Reverse();
            }

            // While NewHandWnd.m_Self exists, monHero is placed first and the rest follow in
            // sorted order; the Contains check skips monHero's own later entry.
            if (NewHandWnd.m_Self != null)
            {
                List<DB_HERO_DATA> HeroDataTem = new List<DB_HERO_DATA>();

                HeroDataTem.Add(monHero);

                for (int i = 0; i < tempList.Count; i++)
                {
                    if (!HeroDataTem.Contains(tempList[i]))
                    {
                        HeroDataTem.Add(tempList[i]);
                    }
                }

                tempList = HeroDataTem;
            }

            //显示排名界面
            OpenWnd(tempList, isInit);

            // UP uses title format 9823 and every other direction uses 9824, each filled with the
            // sort name from m_SortDelegateTipID.
            m_TitleLabel.text = string.Format(_STRINGDATA_.GetString(9823), _STRINGDATA_.GetString(m_SortDelegateTipID[m_Info.m_SortType]));
        }
        else if (m_Info.m_UpDownType == (byte)SortUpDownType.DOWN)
        {
            // DOWN reverses only GETTIME, turning its ascending lUniqID order into descending.
            if (m_Info.m_SortType == 6)
            {
                //反转list
                tempList.Reverse();
            }

            if (NewHandWnd.m_Self != null)
            {
                List<DB_HERO_DATA> HeroDataTem = new List<DB_HERO_DATA>();

                HeroDataTem.Add(monHero);

                for (int i = 0; i < tempList.Count; i++)
                {
                    if (!HeroDataTem.Contains(tempList[i]))
                    {
                        HeroDataTem.Add(tempList[i]);
                    }
                }

                tempList = HeroDataTem;
            }

            m_TitleLabel.text = string.Format(_STRINGDATA_.GetString(9824), _STRINGDATA_.GetString(m_SortDelegateTipID[m_Info.m_SortType]));
            
            OpenWnd(tempList, isInit);
        }
        else
        {
            // Any other direction value leaves the sorted order untouched but still applies the
            // NewHandWnd reorder.
            if (NewHandWnd.m_Self != null)
            {
                List<DB_HERO_DATA> HeroDataTem = new List<DB_HERO_DATA>();

                HeroDataTem.Add(monHero);

                for (int i = 0; i < tempList.Count; i++)
                {
                    if (!HeroDataTem.Contains(tempList[i]))
                    {
                        HeroDataTem.Add(tempList[i]);
                    }
                }

                tempList = HeroDataTem;
            }

            m_TitleLabel.text = string.Format(_STRINGDATA_.GetString(9824), _STRINGDATA_.GetString(m_SortDelegateTipID[m_Info.m_SortType]));

            OpenWnd(tempList, isInit);
        }
    }

    //开启选择界面
    void OpenWnd(List<DB_HERO_DATA> sortHeroList, bool init)
    {
        // Maps the raw view mode to a builder: 0 balls, 1 detail, 2 and 3 skill (told apart later
        // by SetData), 4 equip skill. Any other value builds nothing and keeps the old items.
        switch (m_Info.m_WndType)
        {
            case 0: UpdateHeroBallList(sortHeroList, init); break;

            case 2:
            case 3: UpdateHeroSkillObjList(sortHeroList, init);break;

            case 1: UpdateHeroDetailObjList(sortHeroList, init); break;

            case 4: UpdateHeroEquipSkillObjList(sortHeroList, init); break;

        }
    }

    //技能界面类型
    void UpdateHeroSkillObjList(List<DB_HERO_DATA> heroList, bool isInit)
    {
        // On init the skill panel's clip moves to (0, -60) with width and height taken from the
        // ball panel, the panel object is reset to (0, 0, -20), and any SpringPanel on the ball
        // panel's object is removed.
        if (isInit)
        {
            m_HeroSkillReset.panel.clipRange = new Vector4(0, -60, m_HeroBallReset.panel.clipRange.z, m_HeroBallReset.panel.clipRange.w);

            m_HeroSkillReset.gameObject.transform.localPosition = new Vector3(0, 0, -20);
            SpringPanel sp = m_HeroBallReset.gameObject.GetComponent<SpringPanel>();
            if (sp != null)
            {
                Destroy(sp);
            }
        }

        // Destroys the items of every view so that only this view's list holds objects afterwards.
        if (m_HeroSkillObjList.Count != 0)
        {
            foreach (HeroWndSkillObj item in m_HeroSkillObjList)
            {
                DestroyObject(item.gameObject);
            }
            m_HeroSkillObjList.Clear();
        }

        if (m_HeroBallObjList.Count != 0)
        {
            foreach (HeroBall_Ver2 item in m_HeroBallObjList)
            {
                DestroyObject(item.gameObject);
            }

            m_HeroBallObjList.Clear();
        }

        if (m_PvEHeroBallList.Count() != 0)
        {
            foreach (PvEHeroBall item in m_PvEHeroBallList)
            {
                DestroyObject(item.gameObject);
            }

            m_PvEHeroBallList.Clear();
        }

        if (m_HeroDetailObjList.Count() != 0)
        {
            foreach (HeroWndDetailObj item in m_HeroDetailObjList)
            {
                DestroyObject(item.gameObject);
            }
            m_HeroDetailObjList.Clear();
        }

        //装备技能
        if (m_HeroEquipSkillObjList.Count != 0)
        {
            foreach (HeroEquipSkillObj item in m_HeroEquipSkillObjList)
            {
                DestroyObject(item.gameObject);
            }
            m_HeroEquipSkillObjList.Clear();
        }

        // Items are built in five chains: chain i takes indices i, i+5, i+10 and so on, creating
        // the first with Create and cloning each later one from the previous item of the same
        // chain. Position depends only on index, y = -155 * index, one column. Example: 12 heroes
        // give chain 0 indices 0, 5, 10, and index 7 sits at y -1085.
        for (int i = 0; i < 5; i++)
        {
            HeroWndSkillObj temp = null;

            for (int j = 0; ; j++)
            {
                int index = j * 5 + i;
                if (index >= heroList.Count)
                    break;

                Vector3 v3 = new Vector3(0, 0 - 155 * index, 0);

                // Each item gets its HeroFilter result along with the hero data.
                FilterResult result = HeroFilter(heroList[index]);

                //更新英雄头像
                if (temp == null)
                {
                    // CHALLENGE_BATTLE also passes the challenge window's hero id, earlier-map and
                    // map data dictionaries, reading them from GeneralWnd<ChallengeWnd>.m_Self
                    // without a null check.
                    if (m_FilterType != FilterType.CHALLENGE_BATTLE)
                    {
                        HeroWndSkillObj obj = HeroWndSkillObj.Create(m_HeroSkillArea.transform, v3, heroList[index], result, m_FilterType, ClickHeroSkill, null, null, null);
                        m_HeroSkillObjList.Add(obj);

                        temp = obj;
                    }
                    else
                    {
                        Dictionary<uint, int> HeroIDsDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_HeroIDs;
                        Dictionary<int, uint> BeforeMapDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_BeforeMapIDs;
                        Dictionary<uint, DB_CHALLENGEMAP_DATA> ChallengeMapDataDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_ChallengeMapDatas;

                        HeroWndSkillObj obj = HeroWndSkillObj.Create(m_HeroSkillArea.transform, v3, heroList[index], result, m_FilterType, ClickHeroSkill, HeroIDsDictionary, BeforeMapDictionary, ChallengeMapDataDictionary);

                        m_HeroSkillObjList.Add(obj);

                        temp = obj;
                    }
                }
                else
                {
                    if (m_FilterType != FilterType.CHALLENGE_BATTLE)
                    {
                        temp = HeroWndSkillObj.Clone(temp, v3, heroList[index], result, m_FilterType, ClickHeroSkill,null,null,null);

                        m_HeroSkillObjList.Add(temp);
                    }
                    else
                    {
                        Dictionary<uint, int> HeroIDsDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_HeroIDs;
                        Dictionary<int, uint> BeforeMapDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_BeforeMapIDs;
                        Dictionary<uint, DB_CHALLENGEMAP_DATA> ChallengeMapDataDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_ChallengeMapDatas;

                        temp = HeroWndSkillObj.Clone(temp, v3, heroList[index], result, m_FilterType, ClickHeroSkill, HeroIDsDictionary, BeforeMapDictionary, ChallengeMapDataDictionary);
                        m_HeroSkillObjList.Add(temp);
                    }
                }

                // Items start disabled, so the visibility pass at the end sees the change and
                // calls SetData for the visible ones.
                temp.enabled = false;
            }

        }

        // Count label first, then m_Info saved as JSON under PPKEYS_HERO_SELECT_INFO, then the
        // first visibility pass.
        UpdateHeroNum();

        PlayerPrefs.SetString(PPKEYS_HERO_SELECT_INFO, JsonConvert.SerializeObject(m_Info));

        UpdateHeroSkillWidges();
    }

    //装备技能界面类型
    void UpdateHeroEquipSkillObjList(List<DB_HERO_DATA> heroList, bool isInit)
    {
        // Same build as the skill view but on the equip-buff panel, keeping that panel's own clip
        // width and height and removing that panel's SpringPanel.
        if (isInit)
        {
            m_HeroEquipBuffReset.panel.clipRange = new Vector4(0, -60, m_HeroEquipBuffReset.panel.clipRange.z, m_HeroEquipBuffReset.panel.clipRange.w);

            m_HeroEquipBuffReset.gameObject.transform.localPosition = new Vector3(0, 0, -20);
            SpringPanel sp = m_HeroEquipBuffReset.gameObject.GetComponent<SpringPanel>();
            if (sp != null)
            {
                Destroy(sp);
            }
        }

        if (m_HeroSkillObjList.Count != 0)
        {
            foreach (HeroWndSkillObj item in m_HeroSkillObjList)
            {
                DestroyObject(item.gameObject);
            }
            m_HeroSkillObjList.Clear();
        }

        if (m_HeroBallObjList.Count != 0)
        {
            foreach (HeroBall_Ver2 item in m_HeroBallObjList)
            {
                DestroyObject(item.gameObject);
            }

            m_HeroBallObjList.Clear();
        }

        if (m_PvEHeroBallList.Count != 0)
        {
            foreach (PvEHeroBall item in m_PvEHeroBallList)
            {
                DestroyObject(item.gameObject);
            }
            m_PvEHeroBallList.Clear();

        }

        if (m_HeroDetailObjList.Count != 0)
        {
            foreach (HeroWndDetailObj item in m_HeroDetailObjList)
            {
                DestroyObject(item.gameObject);
            }
            m_HeroDetailObjList.Clear();

        }

        if (m_HeroEquipSkillObjList.Count != 0)
        {
            foreach (HeroEquipSkillObj item in m_HeroEquipSkillObjList)
            {
                DestroyObject(item.gameObject);
            }
            m_HeroEquipSkillObjList.Clear();
        }

        // Same five-chain order and 155-unit column spacing as the skill view.
        for (int i = 0; i < 5; i++)
        {
            HeroEquipSkillObj temp = null;

            for (int j = 0; ; j++)
            {
                int index = j * 5 + i;
                if (index >= heroList.Count)
                    break;

                Vector3 v3 = new Vector3(0, (0 - 155 * index), 0);

                FilterResult result = HeroFilter(heroList[index]);

                //更新英雄头像
                if (temp == null)
                {
                    if (m_FilterType != FilterType.CHALLENGE_BATTLE)
                    {
                        // The click handler is attached through SetClickAction after creation
                        // rather than passed to Create.
                        HeroEquipSkillObj obj = HeroEquipSkillObj.Create(m_HeroEquipBuffArea.transform, v3, heroList[index], result, m_FilterType, null, null, null);
                        obj.SetClickAction(ClickHeroEquipSkillObj);
                        m_HeroEquipSkillObjList.Add(obj);

                        temp = obj;
                    }
                    else
                    {
                        Dictionary<uint, int> HeroIDsDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_HeroIDs;
                        Dictionary<int, uint> BeforeMapDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_BeforeMapIDs;
                        Dictionary<uint, DB_CHALLENGEMAP_DATA> ChallengeMapDataDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_ChallengeMapDatas;

                        HeroEquipSkillObj obj = HeroEquipSkillObj.Create(m_HeroEquipBuffArea.transform, v3, heroList[index], result, m_FilterType, HeroIDsDictionary, BeforeMapDictionary, ChallengeMapDataDictionary);
                        obj.SetClickAction(ClickHeroEquipSkillObj);
                        m_HeroEquipSkillObjList.Add(obj);

                        temp = obj;
                    }

                }
                else
                {
                    if (m_FilterType != FilterType.CHALLENGE_BATTLE)
                    {
                        temp = HeroEquipSkillObj.Clone(temp, v3, heroList[index], result, m_FilterType, null, null, null);
                        temp.SetClickAction(ClickHeroEquipSkillObj);
                        m_HeroEquipSkillObjList.Add(temp);
                    }
                    else
                    {
                        Dictionary<uint, int> HeroIDsDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_HeroIDs;
                        Dictionary<int, uint> BeforeMapDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_BeforeMapIDs;
                        Dictionary<uint, DB_CHALLENGEMAP_DATA> ChallengeMapDataDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_ChallengeMapDatas;

                        temp = HeroEquipSkillObj.Clone(temp, v3, heroList[index], result, m_FilterType, HeroIDsDictionary, BeforeMapDictionary, ChallengeMapDataDictionary);
                        temp.SetClickAction(ClickHeroEquipSkillObj);
                        m_HeroEquipSkillObjList.Add(temp);
                    }
                }

                // Starts disabled so the visibility pass fills it only when it scrolls into view.
                temp.enabled = false;
            }
        }

        UpdateHeroNum();

        PlayerPrefs.SetString(PPKEYS_HERO_SELECT_INFO, JsonConvert.SerializeObject(m_Info));

        UpdateHeroEquipSkillWidges();
    }

    //更新英雄头像
    void UpdateHeroEquipSkillWidges()
    {
        // The visible rectangle comes from clipRange (x and y centre, z width, w height), shifted
        // by the area's local y and widened by 52.5 above and below, so items partly in view
        // count. Example: clip y -60, height 800, area y 0 gives Button -512.5 and Top 392.5.
        float Left, Right, Button, Top;

        Left = m_HeroEquipBuffReset.panel.clipRange.x - m_HeroEquipBuffReset.panel.clipRange.z / 2;
        Right = m_HeroEquipBuffReset.panel.clipRange.x + m_HeroEquipBuffReset.panel.clipRange.z / 2;
        Button = m_HeroEquipBuffReset.panel.clipRange.y - m_HeroEquipBuffReset.panel.clipRange.w / 2 - m_HeroEquipBuffArea.transform.localPosition.y - 52.5f;
        Top = m_HeroEquipBuffReset.panel.clipRange.y + m_HeroEquipBuffReset.panel.clipRange.w / 2 - m_HeroEquipBuffArea.transform.localPosition.y + 52.5f;

        foreach (HeroEquipSkillObj c in m_HeroEquipSkillObjList)
        {
            bool oldStatus = c.enabled;
            // An item that changes from disabled to enabled gets SetData once; enabled items are
            // also snapped to m_Center on every pass.
            c.enabled = (c.m_Center.x >= Left && c.m_Center.x <= Right && c.m_Center.y >= Button && c.m_Center.y <= Top);
            if (!oldStatus && c.enabled)
            {
                c.SetData();
            }
            if (c.enabled)
                c.transform.localPosition = c.m_Center;
        }

        m_HeroEquipBuffReset.panel.Refresh();
    }

    //插漫类型
    void UpdateHeroDetailObjList(List<DB_HERO_DATA> heroList, bool isInit)
    {
        // On init the detail panel's clip moves to (0, -60) using the ball panel's width and
        // height, the panel object is reset to (0, 0, -20), and its SpringPanel is removed.
        if (isInit)
        {
            m_HeroDetailReset.panel.clipRange = new Vector4(0, -60, m_HeroBallReset.panel.clipRange.z, m_HeroBallReset.panel.clipRange.w);

            m_HeroDetailReset.gameObject.transform.localPosition = new Vector3(0, 0, -20);
            SpringPanel sp = m_HeroDetailReset.gameObject.GetComponent<SpringPanel>();
            if (sp != null)
            {
                Destroy(sp);
            }
        }

        if (m_HeroSkillObjList.Count != 0)
        {
            foreach (HeroWndSkillObj item in m_HeroSkillObjList)
            {
                DestroyObject(item.gameObject);
            }
            m_HeroSkillObjList.Clear();
        }
        
        if (m_HeroBallObjList.Count != 0)
        {
            foreach (HeroBall_Ver2 item in m_HeroBallObjList)
            {
                DestroyObject(item.gameObject);
            }

            m_HeroBallObjList.Clear();
        }

        if (m_PvEHeroBallList.Count != 0)
        {
            foreach (PvEHeroBall item in m_PvEHeroBallList)
            {
                DestroyObject(item.gameObject);
            }

            m_PvEHeroBallList.Clear();
        }

        if (m_HeroDetailObjList.Count != 0)
        {
            foreach (HeroWndDetailObj item in m_HeroDetailObjList)
            {
                DestroyObject(item.gameObject);
            }
            m_HeroDetailObjList.Clear();
        }

        if (m_HeroEquipSkillObjList.Count != 0)
        {
            foreach (HeroEquipSkillObj item in m_HeroEquipSkillObjList)
            {
                DestroyObject(item.gameObject);
            }
            m_HeroEquipSkillObjList.Clear();
        }

        // Same five-chain creation and -155 * index column layout as the skill view, with
        // ClickHeroDetail as the handler.
        for (int i = 0; i < 5; i++)
        {
            HeroWndDetailObj temp = null;

            for (int j = 0; ; j++)
            {
                int index = j * 5 + i;
                if (index >= heroList.Count)
                    break;

                Vector3 v3 = new Vector3(0, 0 - 155 * index, 0);

                FilterResult result = HeroFilter(heroList[index]);

                //更新英雄头像
                if (temp == null)
                {
                    if (m_FilterType != FilterType.CHALLENGE_BATTLE)
                    {
                        HeroWndDetailObj obj = HeroWndDetailObj.Create(m_HeroDetailArea.transform, v3, heroList[index], result, m_FilterType, ClickHeroDetail, null, null, null);
                        m_HeroDetailObjList.Add(obj);

                        temp = obj;
                    }
                    else
                    {
                        Dictionary<uint, int> HeroIDsDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_HeroIDs;
                        Dictionary<int, uint> BeforeMapDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_BeforeMapIDs;
                        Dictionary<uint, DB_CHALLENGEMAP_DATA> ChallengeMapDataDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_ChallengeMapDatas;

                        HeroWndDetailObj obj = HeroWndDetailObj.Create(m_HeroDetailArea.transform, v3, heroList[index], result, m_FilterType, ClickHeroDetail, HeroIDsDictionary, BeforeMapDictionary, ChallengeMapDataDictionary);

                        m_HeroDetailObjList.Add(obj);

                        temp = obj;
                    }

                }
                else
                {
                    if (m_FilterType != FilterType.CHALLENGE_BATTLE)
                    {
                        temp = HeroWndDetailObj.Clone(temp, v3, heroList[index], result, m_FilterType, ClickHeroDetail,null,null,null);
                        m_HeroDetailObjList.Add(temp);
                    }
                    else
                    {
                        Dictionary<uint, int> HeroIDsDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_HeroIDs;
                        Dictionary<int, uint> BeforeMapDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_BeforeMapIDs;
                        Dictionary<uint, DB_CHALLENGEMAP_DATA> ChallengeMapDataDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_ChallengeMapDatas;
                        
                        temp = HeroWndDetailObj.Clone(temp, v3, heroList[index], result, m_FilterType, ClickHeroDetail, HeroIDsDictionary, BeforeMapDictionary, ChallengeMapDataDictionary);
                        m_HeroDetailObjList.Add(temp);
                    }
                }

                temp.enabled = false;
            }
        }

        UpdateHeroNum();

        PlayerPrefs.SetString(PPKEYS_HERO_SELECT_INFO, JsonConvert.SerializeObject(m_Info));

        UpdateHeroDetailWidges();
    }

    //更新英雄头像
    void UpdateHeroDetailWidges()
    {
        float Left, Right, Button, Top;

        // Same visible-rectangle test as the other views, using the detail panel and area, with
        // the same 52.5 margin.
        Left = m_HeroDetailReset.panel.clipRange.x - m_HeroDetailReset.panel.clipRange.z / 2;
        Right = m_HeroDetailReset.panel.clipRange.x + m_HeroDetailReset.panel.clipRange.z / 2;
        Button = m_HeroDetailReset.panel.clipRange.y - m_HeroDetailReset.panel.clipRange.w / 2 - m_HeroDetailArea.transform.localPosition.y - 52.5f;
        Top = m_HeroDetailReset.panel.clipRange.y + m_HeroDetailReset.panel.clipRange.w / 2 - m_HeroDetailArea.transform.localPosition.y + 52.5f;

        foreach (HeroWndDetailObj c in m_HeroDetailObjList)
        {
            bool oldStatus = c.enabled;
            c.enabled = (c.m_Center.x >= Left && c.m_Center.x <= Right && c.m_Center.y >= Button && c.m_Center.y <= Top);
            if (!oldStatus && c.enabled)
            {
                c.SetData();
            }
            if (c.enabled)
                c.transform.localPosition = c.m_Center;
        }

        m_HeroDetailReset.panel.Refresh();
    }

    //英雄类型
    void UpdateHeroBallList(List<DB_HERO_DATA> heroList, bool isInit)
    {
        // ROWS_3 uses a fixed 720 by 600 clip centred at y 100 with the panel at y -120; otherwise
        // the clip centre is y 90 with the prefab's size and the panel sits at y -140. Any
        // SpringPanel is removed so the reset position holds.
        if (isInit)
        {
            if (m_wndSize == WndSize.ROWS_3)
            {
                m_HeroBallReset.panel.clipRange = new Vector4(0, 100, 720, 600);
                m_HeroBallReset.gameObject.transform.localPosition = new Vector3(0, -120, 0);
            }
            else
            {
                m_HeroBallReset.panel.clipRange = new Vector4(0, 90, m_HeroBallReset.panel.clipRange.z, m_HeroBallReset.panel.clipRange.w);
                m_HeroBallReset.gameObject.transform.localPosition = new Vector3(0, -140, 0);
            }

            SpringPanel sp = m_HeroBallReset.gameObject.GetComponent<SpringPanel>();
            if (sp != null)
            {
                Destroy(sp);
            }
        }
        
        // Destroys the items of every view before building balls.
        if (m_HeroBallObjList.Count != 0)
        {
            foreach (HeroBall_Ver2 item in m_HeroBallObjList)
            {
                DestroyObject(item.gameObject);
            }

            m_HeroBallObjList.Clear();
        }

        if (m_PvEHeroBallList.Count != 0)
        {
            foreach (PvEHeroBall item in m_PvEHeroBallList)
            {
                DestroyObject(item.gameObject);
            }
            m_PvEHeroBallList.Clear();
        }

        if (m_HeroSkillObjList.Count != 0)
        {
            foreach (HeroWndSkillObj item in m_HeroSkillObjList)
            {
                DestroyObject(item.gameObject);
            }
            m_HeroSkillObjList.Clear();
        }

        if (m_HeroDetailObjList.Count != 0)
        {
            foreach (HeroWndDetailObj item in m_HeroDetailObjList)
            {
                DestroyObject(item.gameObject);
            }
            m_HeroDetailObjList.Clear();
        }

        if (m_HeroEquipSkillObjList.Count != 0)
        {
            foreach (HeroEquipSkillObj item in m_HeroEquipSkillObjList)
            {
                DestroyObject(item.gameObject);
            }
            m_HeroEquipSkillObjList.Clear();
        }

        // Fifteen chains with index = j * 15 + i. Because 15 is a multiple of 3, index % 3 equals
        // i % 3, so each chain stays in one column: x = -223 + 223 * (i % 3), y = -163 * (index /
        // 3). Example: index 17 (i 2, j 1) lands at x 223, y -815.
        for (int i = 0; i < 15; i++)
        {
            if (m_FilterType != FilterType.PVE_WND)
            {
                HeroBall_Ver2 temp = null;

                for (int j = 0; ; j++)
                {
                    int index = j * 15 + i;
                    if (index >= heroList.Count)
                        break;

                    Vector3 v3 = new Vector3(-223 + 223 * (i % 3), 0 - 163 * (index / 3), -5);

                    FilterResult result = HeroFilter(heroList[index]);

                    //更新英雄头像
                    if (temp == null)
                    {
                        // In CHALLENGE_BATTLE the first item of a chain is created only while the
                        // challenge window exists; later clones read its dictionaries directly.
                        if (m_FilterType != FilterType.CHALLENGE_BATTLE)
                        {
                            HeroBall_Ver2 obj = HeroBall_Ver2.Create(m_HeroArea.transform, v3, heroList[index], ClickHero, result, null, null, null);
                            m_HeroBallObjList.Add(obj);

                            temp = obj;
                        }
                        else if (GeneralWnd<ChallengeWnd>.m_Self != null)
                        {
                            Dictionary<uint, int> HeroIDsDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_HeroIDs;
                            Dictionary<int, uint> BeforeMapDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_BeforeMapIDs;
                            Dictionary<uint, DB_CHALLENGEMAP_DATA> ChallengeMapDataDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_ChallengeMapDatas;

                            HeroBall_Ver2 obj = HeroBall_Ver2.Create(m_HeroArea.transform, v3, heroList[index], ClickHero, result, HeroIDsDictionary, BeforeMapDictionary, ChallengeMapDataDictionary);
                            m_HeroBallObjList.Add(obj);

                            temp = obj;
                        }
                    }
                    else
                    {
                        if (m_FilterType != FilterType.CHALLENGE_BATTLE)
                        {
                            temp = HeroBall_Ver2.Clone(temp, v3, heroList[index], ClickHero, result, null,null,null);
                            m_HeroBallObjList.Add(temp);
                        }
                        else
                        {
                            Dictionary<uint, int> HeroIDsDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_HeroIDs;
                            Dictionary<int, uint> BeforeMapDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_BeforeMapIDs;
                            Dictionary<uint, DB_CHALLENGEMAP_DATA> ChallengeMapDataDictionary = GeneralWnd<ChallengeWnd>.m_Self.m_ChallengeMapDatas;

                            temp = HeroBall_Ver2.Clone(temp, v3, heroList[index], ClickHero, result, HeroIDsDictionary, BeforeMapDictionary, ChallengeMapDataDictionary);
                            m_HeroBallObjList.Add(temp);
                        }
                    }

                    temp.enabled = false;
                }
            }
            else
            {
                PvEHeroBall temp = null;

                for (int j = 0; ; j++)
                {
                    int index = j * 15 + i;
                    if (index >= heroList.Count)
                        break;

                    // PvE balls use a wider grid, 238 apart with rows 200 apart at z -50, and
                    // receive the current sort type at creation.
                    Vector3 v3 = new Vector3(-238 + 238 * (i % 3), 0 - 200 * (index / 3), -50);

                    if (temp == null)
                    {
                        PvEHeroBall obj = PvEHeroBall.Create(m_HeroArea.transform, v3, heroList[index], ClickHeroByPVE, m_Info.m_SortType);
                        m_PvEHeroBallList.Add(obj);

                        temp = obj;
                    }
                    else
                    {
                        temp = PvEHeroBall.Clone(temp, v3, heroList[index], ClickHeroByPVE, m_Info.m_SortType);
                        m_PvEHeroBallList.Add(temp);
                    }

                    temp.enabled = false;
                }
            }
        }

        // Non-PvE modes update the count label. PvE skips it because Init hid the count widget.
        if (m_FilterType != FilterType.PVE_WND)
        {
            UpdateHeroNum();
        }
        else
        {
            /////////////////如果PVE显示界面，右上角的宝石数不显示

            DB_HERO_DATA heroDate = new DB_HERO_DATA();
            // Re-parses the friend hero to refresh its ball, clears every bChoosed, then marks
            // each hero whose result is SELECTED_FOR_EDIT_TEAM with string 1172 in red and sets
            // bChoosed. The other SELECTED variants pass the outer check but change nothing.
            heroDate.Parse(GData.PlayerParams.m_MyPvEBattleData.cFriendHeroData);
            foreach (PvEHeroBall item in m_PvEHeroBallList)
            {
                item.bChoosed = false;

                if (heroDate.lUniqID == item.m_HeroDBData.lUniqID)
                {
                    item.UpdateData();
                }

                FilterResult result = HeroFilter(item.m_HeroDBData);

                if (result == FilterResult.SELECTED ||
                result == FilterResult.SELECTED_FOR_EDIT_TEAM ||
                result == FilterResult.SELECTED_FOR_PVPTEAM ||
                result == FilterResult.SELECTED_FOR_PCTEAM ||
                result == FilterResult.SELECTED_FOR_GUILDTEAM
                )
                {
                    if (result == FilterResult.SELECTED_FOR_EDIT_TEAM)
                    {
                        item.m_HeroState.text = _STRINGDATA_.GetString(1172);
                        item.m_HeroState.color = Color.red;
                        item.bChoosed = true;
                    }
                }
            }
        }

        // Saves m_Info before the first visibility pass, as the other view builders do.
        PlayerPrefs.SetString(PPKEYS_HERO_SELECT_INFO, JsonConvert.SerializeObject(m_Info));

        UpdateHeroWidges();
    }

    /// <summary>
    /// Sets the count label for the current filter type, then lets NewHandWnd steps override it.
    /// </summary>
    public void UpdateHeroNum()
    {
        // HERO_WND shows owned heroes over the hero limit; SELL and MELTING_POT show picks over
        // m_nLimitNum; other modes show the number of ball items over the hero limit.
        if (m_FilterType == FilterType.HERO_WND)
        {
            m_LabelHeroNum.text = GData.PlayerParams.m_HeroDatas.Count.ToString() + "/" + GData.PlayerParams.GetHeroLimit();
        }
        else if (m_FilterType == FilterType.MELTING_POT || m_FilterType == FilterType.SELL)
        {
            m_LabelHeroNum.text = m_SelectedData.Count.ToString() + "/" + m_nLimitNum.ToString();
        }
        else
        {
            m_LabelHeroNum.text = m_HeroBallObjList.Count.ToString() + "/" + GData.PlayerParams.GetHeroLimit();
        }

        //新手引导提示,只计算1，4前3个
        if(NewHandWnd.m_Self != null)
        {
            // In group 39 before FIRST_EAT_HERO is set, play steps 4 and 13 replace the count with
            // the fixed values 3 and 1.
            if (NewHandWnd.m_Self.m_Group != null)
            {
                if(!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_EAT_HERO) 
                    && NewHandWnd.m_Self.m_Group[1].uGroup == 39)
                {
                    if (NewHandWnd.m_Self.m_uPlayIndex == 4)
                    {
                        m_LabelHeroNum.text = "3/" + GData.PlayerParams.GetHeroLimit();
                    }

                    if(NewHandWnd.m_Self.m_uPlayIndex == 13)
                    {
                        m_LabelHeroNum.text = "1/" + GData.PlayerParams.GetHeroLimit();
                    }
                }
            }
        }

        // Set after every text change so the label fits its width.
        m_LabelHeroNum.thinToFit = true;
    }

    //更新英雄头像
    void UpdateHeroSkillWidges()
    {
        float Left, Right, Button, Top;

        // Same visible-rectangle test, on the skill panel and area.
        Left = m_HeroSkillReset.panel.clipRange.x - m_HeroSkillReset.panel.clipRange.z / 2;
        Right = m_HeroSkillReset.panel.clipRange.x + m_HeroSkillReset.panel.clipRange.z / 2;
        Button = m_HeroSkillReset.panel.clipRange.y - m_HeroSkillReset.panel.clipRange.w / 2 - m_HeroSkillArea.transform.localPosition.y - 52.5f;
        Top = m_HeroSkillReset.panel.clipRange.y + m_HeroSkillReset.panel.clipRange.w / 2 - m_HeroSkillArea.transform.localPosition.y + 52.5f;

        foreach (HeroWndSkillObj c in m_HeroSkillObjList)
        {
            bool oldStatus = c.enabled;
            c.enabled = (c.m_Center.x >= Left && c.m_Center.x <= Right && c.m_Center.y >= Button && c.m_Center.y <= Top);
            if (!oldStatus && c.enabled)
            {
                // SetData receives the view mode, 2 or 3 here, so the one item type can serve both
                // skill views.
                c.SetData(m_Info.m_WndType);
            }
            if (c.enabled)
                c.transform.localPosition = c.m_Center;
        }

        m_HeroSkillReset.panel.Refresh();
    }

    //更新英雄头像
    void UpdateHeroWidges()
    {
        float Left, Right, Button, Top;

        // Same visible-rectangle test, on the ball panel and area, used by both the normal and the
        // PvE balls.
        Left = m_HeroBallReset.panel.clipRange.x - m_HeroBallReset.panel.clipRange.z / 2;
        Right = m_HeroBallReset.panel.clipRange.x + m_HeroBallReset.panel.clipRange.z / 2;
        Button = m_HeroBallReset.panel.clipRange.y - m_HeroBallReset.panel.clipRange.w / 2 - m_HeroArea.transform.localPosition.y - 52.5f;
        Top = m_HeroBallReset.panel.clipRange.y + m_HeroBallReset.panel.clipRange.w / 2 - m_HeroArea.transform.localPosition.y + 52.5f;

        if (m_FilterType != FilterType.PVE_WND)
        {
            // In non-PvE modes NewHandWnd's OnDisable is called at the start of each pass, before
            // the items are rechecked.
            if (NewHandWnd.m_Self != null)
            {
                NewHandWnd.m_Self.OnDisable();
            }

            foreach (HeroBall_Ver2 c in m_HeroBallObjList)
            {
                bool oldStatus = c.enabled;
                c.enabled = (c.m_Center.x >= Left && c.m_Center.x <= Right && c.m_Center.y >= Button && c.m_Center.y <= Top);
                if (!oldStatus && c.enabled)
                {
                    c.SetData(m_Info.m_SortType);
                }

                // Visible items are first drawn unselected, then marked selected again when
                // m_SelectedData holds their data, so the marks follow the list every frame.
                if (c.enabled)
                {
                    c.transform.localPosition = c.m_Center;
                    c.ChangeSelectType(false);
                 }

                if(m_SelectedData.Contains(c.m_HeroDBData))
                {
                    if (c.enabled)
                    {
                        c.ChangeSelectType(true);
                    }
                }

                //新手引导时，声望弟弟、甄姬、貂蝉、在1-4时需要打开碰撞
                uint[] putHeroID = { 1003, 1001, 1002};
                
                // Touch boxes depend on the group at m_uPlayIndexMax. Group 38 adds them on
                // visible balls whose XID is in putHeroID; groups 13, 41 and 42 add them on every
                // ball whose hero cost is 0, enabled or not, and this repeats on every pass.
                if(NewHandWnd.m_Self != null)
                {
                    //最开始只显示不可选择的关羽，需要显示碰撞框
                    if (NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 38)
                    {
                        if (putHeroID.Contains(c.m_HeroDBData.uXID) && c.enabled)
                           NewHandWnd.AddTouchBox(c.transform, new Vector3(-55, 75, -100), new Vector3(150, 150, 1));
                    }
                    else if(NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 13)
                    {
                        //最开始只显示关羽，需要显示碰撞框
                        ProtoHero protoHero = new ProtoHero(c.m_HeroDBData);
                        if (protoHero.XmlData.uCost == 0)
                            NewHandWnd.AddTouchBox(c.transform as Transform, new Vector3(-55, 75, -100), new Vector3(150, 150, 1));
                    }
                    else if (NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 41)
                    {
                        //最开始只显示关羽，需要显示碰撞框
                        ProtoHero protoHero = new ProtoHero(c.m_HeroDBData);
                        if (protoHero.XmlData.uCost == 0)
                            NewHandWnd.AddTouchBox(c.transform as Transform, new Vector3(-55, 75, -100), new Vector3(150, 150, 1));
                    }
                    else if (NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 42)
                    {
                        //最开始只显示关羽，需要显示碰撞框
                        ProtoHero protoHero = new ProtoHero(c.m_HeroDBData);
                        if (protoHero.XmlData.uCost == 0)
                            NewHandWnd.AddTouchBox(c.transform as Transform, new Vector3(-55, 75, -100), new Vector3(150, 150, 1));
                    }
                }
            }
        }
        else
        {
            // PvE balls use UpdateData on first appearance in place of SetData.
            foreach (PvEHeroBall c in m_PvEHeroBallList)
            {
                bool oldStatus = c.enabled;
                c.enabled = (c.m_Center.x >= Left && c.m_Center.x <= Right && c.m_Center.y >= Button && c.m_Center.y <= Top);
                if (!oldStatus && c.enabled)
                {
                    c.UpdateData();
                }
                if (c.enabled)
                    c.transform.localPosition = c.m_Center;
            }
        }

        m_HeroBallReset.panel.Refresh();
    }

    /// <summary>
    /// Only PVE_WND reacts. Clicking an unselected hero replaces the selection with it, and
    /// clicking the selected one removes it by unique id; the callback gets the list either way,
    /// possibly empty.
    /// </summary>
    void ClickHeroByPVE(PvEHeroBall obj)
    {
        switch (m_FilterType)
        {
            case FilterType.PVE_WND:
                m_PVETarget = obj;


                if (!m_SelectedData.Contains(obj.m_HeroDBData))
                {
                    m_SelectedData.Clear();

                    m_SelectedData.Add(obj.m_HeroDBData);
                }
                else
                {
                    m_SelectedData.RemoveAll((DB_HERO_DATA p) =>
                    {
                        return p.lUniqID == obj.m_HeroDBData.lUniqID;
                    });
                }

                if (m_ClickD != null)
                {
                    m_ClickD(m_SelectedData);
                }

                break;
        }
    }

    /// <summary>
    /// Click behaviour per filter type for balls; types without a case, such as NONE or PVE_WND,
    /// ignore the click.
    /// </summary>
    void ClickHero(HeroBall_Ver2 obj)
    {
        switch (m_FilterType)
        {
            // HERO_WND remembers the clicked ball and always reports it as the single pick, even
            // if it was already picked.
            case FilterType.HERO_WND:
                m_Target = obj;

                m_SelectedData.Clear();

                m_SelectedData.Add(obj.m_HeroDBData);

                if (m_ClickD != null)
                {
                    m_ClickD(m_SelectedData);
                }
                break;

            // MADEL_WND and EXPLODE report a single pick and stay open.
            case FilterType.MADEL_WND:
            case FilterType.EXPLODE:
                m_SelectedData.Clear();

                m_SelectedData.Add(obj.m_HeroDBData);

                if(m_ClickD!=null)
                {
                    m_ClickD(m_SelectedData);
                }
                break;

            // ADVANTURE and CHANGE_MAIN report the single pick and then close through the back-key
            // stack.
            case FilterType.ADVANTURE:
            case FilterType.CHANGE_MAIN:
                m_SelectedData.Clear();

                m_SelectedData.Add(obj.m_HeroDBData);

                if (m_ClickD != null)
                {
                    m_ClickD(m_SelectedData);
                }

                BackKeys.self.PlayBack(null);
                break;

            // SELL and MELTING_POT allow several picks. A ball whose m_bSelect is false is refused
            // once m_nLimitNum are held, but a held hero can always be removed. Example: with
            // limit 5 and 5 picked, clicking a sixth does nothing, while clicking a picked one
            // removes it and the label drops to 4/5.
            case FilterType.SELL:
            case FilterType.MELTING_POT:
                if(!obj.m_bSelect)
                {
                    if(m_SelectedData.Count >= m_nLimitNum)
                    {
                        return;
                    }
                }

                if(!m_SelectedData.Contains(obj.m_HeroDBData))
                {
                    m_SelectedData.Add(obj.m_HeroDBData);
                    obj.ChangeSelectType(true);
                    UpdateHeroNum();
                }
                else
                {
                    obj.ChangeSelectType(false);

                    m_SelectedData.RemoveAll((DB_HERO_DATA p) => {
                        return p.lUniqID == obj.m_HeroDBData.lUniqID; });

                    UpdateHeroNum();
                }
                break;

            // Team-slot and single-color or single-camp modes toggle a single pick: a new hero
            // replaces the selection, and the selected hero clears it.
            case FilterType.PVP_EDIT_TEAM:
            case FilterType.PC_EDIT_TEAM:
            case FilterType.R_ONLY:
            case FilterType.G_ONLY:
            case FilterType.B_ONLY:
            case FilterType.CHINA_ONLY:
            case FilterType.JAPAN_ONLY:
            case FilterType.INDIA_ONLY:
            case FilterType.GUILD_EDIT_TEAM:
            case FilterType.BOSS_FIGHT:
            case FilterType.HIT_WALL:
            case FilterType.CASINO:
            case FilterType.BET_TARGET:
            case FilterType.IMMEDIATE_PVP:
            case FilterType.CHALLENGE_BATTLE:
                if (!m_SelectedData.Contains(obj.m_HeroDBData))
                {
                    m_SelectedData.Clear();

                    m_SelectedData.Add(obj.m_HeroDBData);
                }
                else
                {
                    m_SelectedData.RemoveAll((DB_HERO_DATA p) =>
                    {
                        return p.lUniqID == obj.m_HeroDBData.lUniqID;
                    });
                }

                if (m_ClickD != null)
                {
                    m_ClickD(m_SelectedData);
                }

                break;

            // PARTY_EDIT_TEAM follows the same toggle rule under a separate case.
            case FilterType.PARTY_EDIT_TEAM:

                if (!m_SelectedData.Contains(obj.m_HeroDBData))
                {
                    m_SelectedData.Clear();

                    m_SelectedData.Add(obj.m_HeroDBData);
                }
                else
                {
                    m_SelectedData.RemoveAll((DB_HERO_DATA p) =>
                    {
                        return p.lUniqID == obj.m_HeroDBData.lUniqID;
                    });
                }

                if (m_ClickD != null)
                {
                    m_ClickD(m_SelectedData);
                }

                break;
        }
    }

    /// <summary>
    /// Same single-pick rules as ClickHero for the team modes; HERO_WND also stores m_DetailTarget.
    /// Modes without a case, such as SELL or EXPLODE, ignore clicks in this view.
    /// </summary>
    void ClickHeroDetail(HeroWndDetailObj obj)
    {
        switch (m_FilterType)
        {
            case FilterType.HERO_WND:
                m_DetailTarget = obj;

                m_SelectedData.Clear();

                m_SelectedData.Add(obj.m_HeroDBData);

                if (m_ClickD != null)
                {
                    m_ClickD(m_SelectedData);
                }
                break;

            case FilterType.PVP_EDIT_TEAM:
            case FilterType.PC_EDIT_TEAM:
            case FilterType.R_ONLY:
            case FilterType.G_ONLY:
            case FilterType.B_ONLY:
            case FilterType.CHINA_ONLY:
            case FilterType.JAPAN_ONLY:
            case FilterType.INDIA_ONLY:
            case FilterType.GUILD_EDIT_TEAM:
            case FilterType.BOSS_FIGHT:
            case FilterType.HIT_WALL:
            case FilterType.CASINO:
            case FilterType.BET_TARGET:
            case FilterType.IMMEDIATE_PVP:
            case FilterType.CHALLENGE_BATTLE:
                if (!m_SelectedData.Contains(obj.m_HeroDBData))
                {
                    m_SelectedData.Clear();

                    m_SelectedData.Add(obj.m_HeroDBData);
                }
                else
                {
                    m_SelectedData.RemoveAll((DB_HERO_DATA p) =>
                    {
                        return p.lUniqID == obj.m_HeroDBData.lUniqID;
                    });
                }

                if (m_ClickD != null)
                {
                    m_ClickD(m_SelectedData);
                }

                break;

            case FilterType.PARTY_EDIT_TEAM:

                if (!m_SelectedData.Contains(obj.m_HeroDBData))
                {
                    m_SelectedData.Clear();

                    m_SelectedData.Add(obj.m_HeroDBData);
                }
                else
                {
                    m_SelectedData.RemoveAll((DB_HERO_DATA p) =>
                    {
                        return p.lUniqID == obj.m_HeroDBData.lUniqID;
                    });
                }

                if (m_ClickD != null)
                {
                    m_ClickD(m_SelectedData);
                }

                break;

            // Unlike ClickHero, this view handles PVE_WND with the same toggle rule.
            case FilterType.PVE_WND:
                if (!m_SelectedData.Contains(obj.m_HeroDBData))
                {
                    m_SelectedData.Clear();

                    m_SelectedData.Add(obj.m_HeroDBData);
                }
                else
                {
                    m_SelectedData.RemoveAll((DB_HERO_DATA p) =>
                    {
                        return p.lUniqID == obj.m_HeroDBData.lUniqID;
                    });
                }

                if (m_ClickD != null)
                {
                    m_ClickD(m_SelectedData);
                }

                break;
        }
    }

    /// <summary>
    /// Equip-buff view clicks follow ClickHeroDetail's rules, except that HERO_WND stores no target
    /// object.
    /// </summary>
    void ClickHeroEquipSkillObj(HeroEquipSkillObj obj)
    {
        switch (m_FilterType)
        {
            case FilterType.HERO_WND:
                m_SelectedData.Clear();

                m_SelectedData.Add(obj.m_HeroDBData);

                if (m_ClickD != null)
                {
                    m_ClickD(m_SelectedData);
                }
                break;

            case FilterType.PVP_EDIT_TEAM:
            case FilterType.PC_EDIT_TEAM:
            case FilterType.R_ONLY:
            case FilterType.G_ONLY:
            case FilterType.B_ONLY:
            case FilterType.CHINA_ONLY:
            case FilterType.JAPAN_ONLY:
            case FilterType.INDIA_ONLY:
            case FilterType.GUILD_EDIT_TEAM:
            case FilterType.BOSS_FIGHT:
            case FilterType.HIT_WALL:
            case FilterType.CASINO:
            case FilterType.BET_TARGET:
            case FilterType.IMMEDIATE_PVP:
            case FilterType.CHALLENGE_BATTLE:
                if (!m_SelectedData.Contains(obj.m_HeroDBData))
                {
                    m_SelectedData.Clear();

                    m_SelectedData.Add(obj.m_HeroDBData);
                }
                else
                {
                    m_SelectedData.RemoveAll((DB_HERO_DATA p) =>
                    {
                        return p.lUniqID == obj.m_HeroDBData.lUniqID;
                    });
                }

                if (m_ClickD != null)
                {
                    m_ClickD(m_SelectedData);
                }

                break;

            case FilterType.PARTY_EDIT_TEAM:

                if (!m_SelectedData.Contains(obj.m_HeroDBData))
                {
                    m_SelectedData.Clear();

                    m_SelectedData.Add(obj.m_HeroDBData);
                }
                else
                {
                    m_SelectedData.RemoveAll((DB_HERO_DATA p) =>
                    {
                        return p.lUniqID == obj.m_HeroDBData.lUniqID;
                    });
                }

                if (m_ClickD != null)
                {
                    m_ClickD(m_SelectedData);
                }

                break;

            case FilterType.PVE_WND:
                if (!m_SelectedData.Contains(obj.m_HeroDBData))
                {
                    m_SelectedData.Clear();

                    m_SelectedData.Add(obj.m_HeroDBData);
                }
                else
                {
                    m_SelectedData.RemoveAll((DB_HERO_DATA p) =>
                    {
                        return p.lUniqID == obj.m_HeroDBData.lUniqID;
                    });
                }

                if (m_ClickD != null)
                {
                    m_ClickD(m_SelectedData);
                }

                break;
        }
    }
    /// <summary>
    /// Skill view clicks follow ClickHeroDetail's rules, storing m_SkillTarget in HERO_WND mode.
    /// </summary>
    void ClickHeroSkill(HeroWndSkillObj obj)
    {
        switch (m_FilterType)
        {
            case FilterType.HERO_WND:
                m_SkillTarget = obj;

                m_SelectedData.Clear();

                m_SelectedData.Add(obj.m_HeroDBData);

                if (m_ClickD != null)
                {
                    m_ClickD(m_SelectedData);
                }
                break;

            case FilterType.PVP_EDIT_TEAM:
            case FilterType.PC_EDIT_TEAM:
            case FilterType.R_ONLY:
            case FilterType.G_ONLY:
            case FilterType.B_ONLY:
            case FilterType.CHINA_ONLY:
            case FilterType.JAPAN_ONLY:
            case FilterType.INDIA_ONLY:
            case FilterType.GUILD_EDIT_TEAM:
            case FilterType.BOSS_FIGHT:
            case FilterType.HIT_WALL:
            case FilterType.CASINO:
            case FilterType.BET_TARGET:
            case FilterType.IMMEDIATE_PVP:
            case FilterType.CHALLENGE_BATTLE:
                if (!m_SelectedData.Contains(obj.m_HeroDBData))
                {
                    m_SelectedData.Clear();

                    m_SelectedData.Add(obj.m_HeroDBData);
                }
                else
                {
                    m_SelectedData.RemoveAll((DB_HERO_DATA p) =>
                    {
                        return p.lUniqID == obj.m_HeroDBData.lUniqID;
                    });
                }

                if (m_ClickD != null)
                {
                    m_ClickD(m_SelectedData);
                }

                break;

            case FilterType.PARTY_EDIT_TEAM:

                if (!m_SelectedData.Contains(obj.m_HeroDBData))
                {
                    m_SelectedData.Clear();

                    m_SelectedData.Add(obj.m_HeroDBData);
                }
                else
                {
                    m_SelectedData.RemoveAll((DB_HERO_DATA p) =>
                    {
                        return p.lUniqID == obj.m_HeroDBData.lUniqID;
                    });
                }

                if (m_ClickD != null)
                {
                    m_ClickD(m_SelectedData);
                }

                break;

            case FilterType.PVE_WND:
                if (!m_SelectedData.Contains(obj.m_HeroDBData))
                {
                    m_SelectedData.Clear();

                    m_SelectedData.Add(obj.m_HeroDBData);
                }
                else
                {
                    m_SelectedData.RemoveAll((DB_HERO_DATA p) =>
                    {
                        return p.lUniqID == obj.m_HeroDBData.lUniqID;
                    });
                }

                if (m_ClickD != null)
                {
                    m_ClickD(m_SelectedData);
                }

                break;
        }
    }

    /// <summary>
    /// 筛选器
    /// </summary>
    /// <param name="heroDBData"></param>
    /// <returns></returns>
    FilterResult HeroFilter(DB_HERO_DATA heroDBData)
    {
        // A null hero counts as PASS and is therefore left out of the list. The checks below
        // return at the first match, so their order decides the result.
        if (heroDBData == null)
            return FilterResult.PASS;

        ProtoHero heroData = new ProtoHero(heroDBData);

        switch (m_FilterType)
        {
            // EXPLODE: main hero and cost-0 heroes are flagged first; heroes in the PvP team,
            // rejected by CanDelete, locked, with bit 64 of uFlag set, or in any party are hidden.
            // Point-collection heroes are marked in team, and the hero ExplodeWnd already holds is
            // SELECTED. Without an ExplodeWnd every hero is hidden.
            case FilterType.EXPLODE:
                if (GeneralWnd<ExplodeWnd>.m_Self == null)
                    return FilterResult.PASS;

                if (heroDBData.IsMainHero())
                    return FilterResult.IS_MAINHERO;

                if (heroData.XmlData.uCost == 0)
                    return FilterResult.IS_COST0;

                if (heroDBData.IsPvPTeam())
                    return FilterResult.PASS;

                if (!_HERODATA_.CanDelete(heroDBData.uXID))
                    return FilterResult.PASS;

                if (heroDBData.IsLock())
                    return FilterResult.PASS;

                if ((heroDBData.uFlag & 64u) != 0)
                    return FilterResult.PASS;

                // Any party slot (four main, two sub) matching the unique id hides the hero here,
                // while MELTING_POT and SELL report IN_TEAM instead.
                foreach (DB_PARTY item in GData.PlayerParams.m_Party.ToArray())
                {
                    if (item.lMain1 == heroDBData.lUniqID ||
                        item.lMain2 == heroDBData.lUniqID ||
                        item.lMain3 == heroDBData.lUniqID ||
                        item.lMain4 == heroDBData.lUniqID ||
                        item.lSub1 == heroDBData.lUniqID ||
                        item.lSub2 == heroDBData.lUniqID)
                        return FilterResult.PASS;
                }

                if (m_PointHeroUIDs.Contains(heroDBData.lUniqID))
                    return FilterResult.IN_TEAM_FOR_PCTEAM;

                DB_HERO_DATA hero = GeneralWnd<ExplodeWnd>.m_Self.GetExplodeHeroData();
                if (hero != null && hero.lUniqID == heroDBData.lUniqID)
                    return FilterResult.SELECTED;

                return FilterResult.NONE;

            // MELTING_POT: locked heroes are BINDING; heroes rejected by CanDelete or CanEat and
            // the hero open in HeroLevelUpWnd are hidden. Bit 64 of uFlag gives ADVANTURE and
            // party members IN_TEAM, and heroes the melting pot window already holds are SELECTED.
            case FilterType.MELTING_POT:

                if (MainScreen.self.m_MeltingPotWnd == null) 
                    return FilterResult.PASS;

                if (heroDBData.IsMainHero())
                    return FilterResult.IS_MAINHERO;

                if (heroData.XmlData.uCost == 0)
                    return FilterResult.IS_COST0;

                if (heroDBData.IsPvPTeam())
                    return FilterResult.PASS;

                if (heroDBData.IsLock())
                    return FilterResult.BINDING;

                if (!_HERODATA_.CanDelete(heroDBData.uXID))
                    return FilterResult.PASS;

                if (GeneralWnd<HeroLevelUpWnd>.m_Self != null && GeneralWnd<HeroLevelUpWnd>.m_Self.m_HeroDBData == heroDBData)                
                    return FilterResult.PASS;
                
                if (!_HERODATA_.CanEat(heroDBData.uXID))
                    return FilterResult.PASS;

                if (m_PointHeroUIDs.Contains(heroDBData.lUniqID))
                    return FilterResult.IN_TEAM_FOR_PCTEAM;

                if ((heroDBData.uFlag & 64u) != 0)
                    return FilterResult.ADVANTURE;

                foreach (DB_PARTY item in GData.PlayerParams.m_Party.ToArray())
                {
                    if (item.lMain1 == heroDBData.lUniqID ||
                        item.lMain2 == heroDBData.lUniqID ||
                        item.lMain3 == heroDBData.lUniqID ||
                        item.lMain4 == heroDBData.lUniqID ||
                        item.lSub1 == heroDBData.lUniqID ||
                        item.lSub2 == heroDBData.lUniqID)
                        return FilterResult.IN_TEAM;
                }

                List<DB_HERO_DATA> selectHero = MainScreen.self.m_MeltingPotWnd.GetSelectHero();

                if (selectHero != null && selectHero.Find(p => p.lUniqID == heroDBData.lUniqID) != null)
                    return FilterResult.SELECTED;

                return FilterResult.NONE;

            // ADVANTURE: heroes already adventuring are ADVANTURE. With the adventure window open,
            // its target is SELECTED and the heroes it reports through bSelectHero are
            // ADVANTURE_STANDYBY.
            case FilterType.ADVANTURE:
                if (heroDBData.IsAdvanture())
                    return FilterResult.ADVANTURE;

                if (MainScreen.self.m_AdvantureWnd != null)
                {
                    if (MainScreen.self.m_AdvantureWnd.m_Target != null && MainScreen.self.m_AdvantureWnd.m_Target.m_HeroDBData != null && MainScreen.self.m_AdvantureWnd.m_Target.m_HeroDBData.lUniqID == heroDBData.lUniqID)
                        return FilterResult.SELECTED;

                    if (MainScreen.self.m_AdvantureWnd.bSelectHero(heroDBData.lUniqID))
                        return FilterResult.ADVANTURE_STANDYBY;
                }
                return FilterResult.NONE;

            // CHANGE_MAIN hides the main hero and heroes CanInTeam rejects; the rest fall through
            // to NONE.
            case FilterType.CHANGE_MAIN:
                if (heroDBData.IsMainHero() || !_HERODATA_.CanInTeam(heroDBData.uXID))
                {
                    return FilterResult.PASS;
                }
                break;

            // SELL follows the MELTING_POT order but checks CanSell in place of CanEat. It also
            // requires the melting pot window, otherwise every hero is hidden.
            case FilterType.SELL:
                if (MainScreen.self.m_MeltingPotWnd == null) 
                    return FilterResult.PASS;

                if (heroDBData.IsMainHero())
                    return FilterResult.IS_MAINHERO;

                if (heroData.XmlData.uCost == 0)
                    return FilterResult.IS_COST0;

                if (heroDBData.IsPvPTeam())
                    return FilterResult.PASS;

                if (heroDBData.IsLock())
                    return FilterResult.BINDING;

                if (!_HERODATA_.CanDelete(heroDBData.uXID))
                    return FilterResult.PASS;

                if (GeneralWnd<HeroLevelUpWnd>.m_Self != null && GeneralWnd<HeroLevelUpWnd>.m_Self.m_HeroDBData == heroDBData)
                    return FilterResult.PASS;

                if (!_HERODATA_.CanSell(heroDBData.uXID))
                    return FilterResult.PASS;

                if (m_PointHeroUIDs.Contains(heroDBData.lUniqID))
                    return FilterResult.IN_TEAM_FOR_PCTEAM;

                if ((heroDBData.uFlag & 64u) != 0)
                    return FilterResult.ADVANTURE;

                foreach (DB_PARTY item in GData.PlayerParams.m_Party.ToArray())
                {
                    if (item.lMain1 == heroDBData.lUniqID ||
                        item.lMain2 == heroDBData.lUniqID ||
                        item.lMain3 == heroDBData.lUniqID ||
                        item.lMain4 == heroDBData.lUniqID ||
                        item.lSub1 == heroDBData.lUniqID ||
                        item.lSub2 == heroDBData.lUniqID)
                        return FilterResult.IN_TEAM;
                }

                List<DB_HERO_DATA> selectHero2 = MainScreen.self.m_MeltingPotWnd.GetSelectHero();
                if (selectHero2 != null && selectHero2.Find(p => { return p.lUniqID == heroDBData.lUniqID; }) != null)
                    return FilterResult.SELECTED;

                return FilterResult.NONE;

            // Team-slot rule: a hero's index in m_LongList is its slot. Found in a different slot
            // from the one being edited gives IN_TEAM_*, found in the edited slot gives
            // SELECTED_*, absent gives NONE. Example: m_LongList [11, 0, 42, 0] with slot 2 edited
            // makes hero 42 SELECTED_FOR_PCTEAM and hero 11 IN_TEAM_FOR_PCTEAM.
            case FilterType.PC_EDIT_TEAM:
                if (PointCollectionWnd.m_Self == null || !_HERODATA_.CanInTeam(heroDBData.uXID))
                    return FilterResult.PASS;

                int pc_posIne = AlertPartyWnd.m_Self.m_PartyObj.GetPosNum();

                if (m_LongList != null)
                {
                    int temp = m_LongList.IndexOf(heroDBData.lUniqID);

                    if (temp != -1)
                    {
                        if (temp != pc_posIne)
                            return FilterResult.IN_TEAM_FOR_PCTEAM;

                        return FilterResult.SELECTED_FOR_PCTEAM;
                    }
                }

                return FilterResult.NONE;

            // PVP_EDIT_TEAM uses the same slot rule with the PVPTEAM results and requires PvPWnd.
            case FilterType.PVP_EDIT_TEAM:
                if (PvPWnd.m_Self == null || !_HERODATA_.CanInTeam(heroDBData.uXID))
                    return FilterResult.PASS;

                int posIne = AlertPartyWnd.m_Self.m_PartyObj.GetPosNum();

                if (m_LongList != null)
                {
                    int temp = m_LongList.IndexOf(heroDBData.lUniqID);

                    if (temp != -1)
                    {
                        if (temp != posIne)
                            return FilterResult.IN_TEAM_FOR_PVPTEAM;

                        return FilterResult.SELECTED_FOR_PVPTEAM;
                    }
                }

                return FilterResult.NONE;

            // PARTY_EDIT_TEAM takes the edited slot from PartyWnd and adds a cost check for heroes
            // not yet in the team.
            case FilterType.PARTY_EDIT_TEAM:

                if ((PartyWnd.m_Self == null) || !_HERODATA_.CanInTeam(heroDBData.uXID))
                    return FilterResult.PASS;

                int p_posIne = PartyWnd.m_Self.m_PartyObj.GetPosNum();

                if (m_LongList != null)
                {
                    int temp = m_LongList.IndexOf(heroDBData.lUniqID);

                    if (temp != -1)
                    {
                        if (temp != p_posIne)
                            return FilterResult.IN_TEAM_FOR_EDIT_TEAM;

                        return FilterResult.SELECTED_FOR_EDIT_TEAM;
                    }
                }

                _HERODATA_ posdata = _GAMEDATA_<uint, _HERODATA_>.GetData(heroDBData.uXID);

                if (posdata == null)
                {
                    return FilterResult.PASS;
                }

                _HERODATA_ nowdata = _GAMEDATA_<uint, _HERODATA_>.GetData(PartyWnd.m_Self.m_PartyObj.m_PartyHeroObjs[p_posIne].GetHeroXID());

                // Cost if swapped in = team cost − cost of the hero in the edited slot + candidate
                // cost. Example: limit 50, team 45, slot hero 10, candidate 12 gives 47 and NONE;
                // a candidate costing 16 gives 51 and COST_NOT_ENOUGH. An empty or unknown slot
                // hero counts as cost 0.
                int tempCost = PartyWnd.m_Self.GetNowCost() - (int)(nowdata != null ? nowdata.uCost : 0);
                if (tempCost + posdata.uCost > m_nMaxCost)
                {
                    return FilterResult.COST_NOT_ENOUGH;
                }

                return FilterResult.NONE;

            // BOSS_FIGHT, HIT_WALL, CHALLENGE_BATTLE, CASINO, BET_TARGET, IMMEDIATE_PVP and
            // PVE_WND share the slot rule with the EDIT_TEAM results. Each except IMMEDIATE_PVP
            // first needs its own window, and all read the edited slot from AlertPartyWnd.
            case FilterType.BOSS_FIGHT:
                if (BossFightWnd.m_Self == null || !_HERODATA_.CanInTeam(heroDBData.uXID))
                    return FilterResult.PASS;

                int boss_posIne = AlertPartyWnd.m_Self.m_PartyObj.GetPosNum();

                if (m_LongList != null)
                {
                    int temp = m_LongList.IndexOf(heroDBData.lUniqID);

                    if (temp != -1)
                    {
                        if (temp != boss_posIne)
                            return FilterResult.IN_TEAM_FOR_EDIT_TEAM;

                        return FilterResult.SELECTED_FOR_EDIT_TEAM;
                    }
                }

                return FilterResult.NONE;

            case FilterType.HIT_WALL:
                if (HitWallWnd.m_Self == null || !_HERODATA_.CanInTeam(heroDBData.uXID))
                    return FilterResult.PASS;

                int hitwall_posIne = AlertPartyWnd.m_Self.m_PartyObj.GetPosNum();

                if (m_LongList != null)
                {
                    int temp = m_LongList.IndexOf(heroDBData.lUniqID);

                    if (temp != -1)
                    {
                        if (temp != hitwall_posIne)
                            return FilterResult.IN_TEAM_FOR_EDIT_TEAM;

                        return FilterResult.SELECTED_FOR_EDIT_TEAM;
                    }
                }

                return FilterResult.NONE;

            case FilterType.CHALLENGE_BATTLE:
                if (GeneralWnd<ChallengeWnd>.m_Self == null || !_HERODATA_.CanInTeam(heroDBData.uXID))
                    return FilterResult.PASS;

                int hitchallenge_posIne = AlertPartyWnd.m_Self.m_PartyObj.GetPosNum();

                if (m_LongList != null)
                {
                    int temp = m_LongList.IndexOf(heroDBData.lUniqID);

                    if (temp != -1)
                    {
                        if (temp != hitchallenge_posIne)
                            return FilterResult.IN_TEAM_FOR_EDIT_TEAM;

                        return FilterResult.SELECTED_FOR_EDIT_TEAM;
                    }
                }

                return FilterResult.NONE;

            case FilterType.CASINO:
            case FilterType.BET_TARGET:
                if (CasinoWnd.m_Self == null || !_HERODATA_.CanInTeam(heroDBData.uXID))
                    return FilterResult.PASS;

                int casino_posIne = AlertPartyWnd.m_Self.m_PartyObj.GetPosNum();

                if (m_LongList != null)
                {
                    int temp = m_LongList.IndexOf(heroDBData.lUniqID);

                    if (temp != -1)
                    {
                        if (temp != casino_posIne)
                            return FilterResult.IN_TEAM_FOR_EDIT_TEAM;

                        return FilterResult.SELECTED_FOR_EDIT_TEAM;
                    }
                }

                return FilterResult.NONE;

            case FilterType.IMMEDIATE_PVP:
                if ( !_HERODATA_.CanInTeam(heroDBData.uXID))
                    return FilterResult.PASS;

                int hitimmediate_posIne = AlertPartyWnd.m_Self.m_PartyObj.GetPosNum();

                if (m_LongList != null)
                {
                    int temp = m_LongList.IndexOf(heroDBData.lUniqID);

                    if (temp != -1)
                    {
                        if (temp != hitimmediate_posIne)
                            return FilterResult.IN_TEAM_FOR_EDIT_TEAM;

                        return FilterResult.SELECTED_FOR_EDIT_TEAM;
                    }
                }

                return FilterResult.NONE;

            // Single-color modes need GuildMissionWnd and a hero whose cAttrib equals CampType TJ
            // (1), GD (2) or PL (3) respectively; other heroes are hidden. The rest follow the
            // slot rule with the GUILDTEAM results.
            case FilterType.R_ONLY:
                _HERODATA_ ros_data1 = _GAMEDATA_<uint, _HERODATA_>.GetData(heroDBData.uXID);
                if (GuildMissionWnd.m_Self == null || !_HERODATA_.CanInTeam(heroDBData.uXID))
                    return FilterResult.PASS;

                if (ros_data1.cAttrib != (int)CampType.TJ)
                    return FilterResult.PASS;

                int r_posIne = AlertPartyWnd.m_Self.m_PartyObj.GetPosNum();

                if (m_LongList != null)
                {
                    int temp = m_LongList.IndexOf(heroDBData.lUniqID);

                    if (temp != -1)
                    {
                        if (temp != r_posIne)
                            return FilterResult.IN_TEAM_FOR_GUILDTEAM;

                        return FilterResult.SELECTED_FOR_GUILDTEAM;
                    }
                }

                return FilterResult.NONE;

            case FilterType.G_ONLY:

                _HERODATA_ ros_data2 = _GAMEDATA_<uint, _HERODATA_>.GetData(heroDBData.uXID);

                if (GuildMissionWnd.m_Self == null || !_HERODATA_.CanInTeam(heroDBData.uXID))
                    return FilterResult.PASS;

                if (ros_data2.cAttrib != (int)CampType.GD)
                    return FilterResult.PASS;

                int g_posIne = AlertPartyWnd.m_Self.m_PartyObj.GetPosNum();

                if (m_LongList != null)
                {
                    int temp = m_LongList.IndexOf(heroDBData.lUniqID);

                    if (temp != -1)
                    {
                        if (temp != g_posIne)
                            return FilterResult.IN_TEAM_FOR_GUILDTEAM;

                        return FilterResult.SELECTED_FOR_GUILDTEAM;
                    }
                }

                return FilterResult.NONE;

            case FilterType.B_ONLY:

                _HERODATA_ ros_data3 = _GAMEDATA_<uint, _HERODATA_>.GetData(heroDBData.uXID);

                if (GuildMissionWnd.m_Self == null || !_HERODATA_.CanInTeam(heroDBData.uXID))
                    return FilterResult.PASS;

                if (ros_data3.cAttrib != (int)CampType.PL)
                    return FilterResult.PASS;

                int b_posIne = AlertPartyWnd.m_Self.m_PartyObj.GetPosNum();

                if (m_LongList != null)
                {
                    int temp = m_LongList.IndexOf(heroDBData.lUniqID);

                    if (temp != -1)
                    {
                        if (temp != b_posIne)
                            return FilterResult.IN_TEAM_FOR_GUILDTEAM;

                        return FilterResult.SELECTED_FOR_GUILDTEAM;
                    }
                }

                return FilterResult.NONE;

            // Single-camp modes compare the hero group's cGroup: CHINA_ONLY 3, JAPAN_ONLY 2,
            // INDIA_ONLY 1, the camps ResetType lights for them. The group lookup runs before the
            // window check.
            case FilterType.CHINA_ONLY:

                _HERODATA_ ros_data4 = _GAMEDATA_<uint, _HERODATA_>.GetData(heroDBData.uXID);
                _HEROGROUPDATA_ ros_group4 = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(ros_data4.uPicid);

                if (GuildMissionWnd.m_Self == null || !_HERODATA_.CanInTeam(heroDBData.uXID))
                    return FilterResult.PASS;

                if (ros_group4.cGroup != 3)
                    return FilterResult.PASS;

                int ch_posIne = AlertPartyWnd.m_Self.m_PartyObj.GetPosNum();

                if (m_LongList != null)
                {
                    int temp = m_LongList.IndexOf(heroDBData.lUniqID);

                    if (temp != -1)
                    {
                        if (temp != ch_posIne)
                            return FilterResult.IN_TEAM_FOR_GUILDTEAM;

                        return FilterResult.SELECTED_FOR_GUILDTEAM;
                    }
                }

                return FilterResult.NONE;

            case FilterType.JAPAN_ONLY:

                _HERODATA_ ros_data5 = _GAMEDATA_<uint, _HERODATA_>.GetData(heroDBData.uXID);
                _HEROGROUPDATA_ ros_group5 = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(ros_data5.uPicid);
                if (GuildMissionWnd.m_Self == null || !_HERODATA_.CanInTeam(heroDBData.uXID))
                    return FilterResult.PASS;

                if (ros_group5.cGroup != 2)
                    return FilterResult.PASS;

                int jp_posIne = AlertPartyWnd.m_Self.m_PartyObj.GetPosNum();

                if (m_LongList != null)
                {
                    int temp = m_LongList.IndexOf(heroDBData.lUniqID);

                    if (temp != -1)
                    {
                        if (temp != jp_posIne)
                            return FilterResult.IN_TEAM_FOR_GUILDTEAM;

                        return FilterResult.SELECTED_FOR_GUILDTEAM;
                    }
                }

                return FilterResult.NONE;

            case FilterType.INDIA_ONLY:

                _HERODATA_ ros_data6 = _GAMEDATA_<uint, _HERODATA_>.GetData(heroDBData.uXID);
                _HEROGROUPDATA_ ros_group6 = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(ros_data6.uPicid);

                if (GuildMissionWnd.m_Self == null || !_HERODATA_.CanInTeam(heroDBData.uXID))
                    return FilterResult.PASS;

                if ( ros_group6.cGroup != 1)
                    return FilterResult.PASS;

                int iN_posIne = AlertPartyWnd.m_Self.m_PartyObj.GetPosNum();

                if (m_LongList != null)
                {
                    int temp = m_LongList.IndexOf(heroDBData.lUniqID);

                    if (temp != -1)
                    {
                        if (temp != iN_posIne)
                            return FilterResult.IN_TEAM_FOR_GUILDTEAM;

                        return FilterResult.SELECTED_FOR_GUILDTEAM;
                    }
                }

                return FilterResult.NONE;

            // GUILD_EDIT_TEAM uses the slot rule with the GUILDTEAM results and no color or camp
            // restriction.
            case FilterType.GUILD_EDIT_TEAM:
                if (GuildMissionWnd.m_Self == null || !_HERODATA_.CanInTeam(heroDBData.uXID))
                    return FilterResult.PASS;

                int guild_posIne = AlertPartyWnd.m_Self.m_PartyObj.GetPosNum();

                if (m_LongList != null)
                {
                    int temp = m_LongList.IndexOf(heroDBData.lUniqID);

                    if (temp != -1)
                    {
                        if (temp != guild_posIne)
                            return FilterResult.IN_TEAM_FOR_GUILDTEAM;

                        return FilterResult.SELECTED_FOR_GUILDTEAM;
                    }
                }

                return FilterResult.NONE;
            case FilterType.PVE_WND:
                if (PvEWnd.m_Self == null || !_HERODATA_.CanInTeam(heroDBData.uXID))
                    return FilterResult.PASS;

                int pve_posIne = AlertPartyWnd.m_Self.m_PartyObj.GetPosNum();

                if (m_LongList != null)
                {
                    int temp = m_LongList.IndexOf(heroDBData.lUniqID);

                    if (temp != -1)
                    {
                        if (temp != pve_posIne)
                            return FilterResult.IN_TEAM_FOR_EDIT_TEAM;

                        return FilterResult.SELECTED_FOR_EDIT_TEAM;
                    }
                }

                return FilterResult.NONE;
        }

        // Modes without a case (HERO_WND, MADEL_WND, NONE) and CHANGE_MAIN heroes not hidden above
        // end here as NONE, so they are shown and never preselected.
        return FilterResult.NONE;
    }

    /// <summary> 过滤阵营 </summary>
    SortedList<long, DB_HERO_DATA> CheckGroup(SortedList<long, DB_HERO_DATA> heroList)
    {
        // Returns the input unchanged when every camp flag is on. When every camp flag is off, it
        // returns null if every color flag is off too and otherwise the input unchanged, so
        // turning all camps off hides nobody while a color is on.
        SortedList<long, DB_HERO_DATA> ret = new SortedList<long, DB_HERO_DATA>();

        if (m_Info.m_SelectTJ == 1 && m_Info.m_SelectGD == 1 && m_Info.m_SelectPL == 1 && m_Info.m_SelectMonster == 1 && m_Info.m_SelectOther == 1)
        {
            ret = heroList;
            return ret;
        }
        else if (m_Info.m_SelectTJ == 0 && m_Info.m_SelectGD == 0 && m_Info.m_SelectPL == 0 && m_Info.m_SelectMonster == 0 && m_Info.m_SelectOther == 0)
        {
            if (m_Info.m_SelectR == 0 && m_Info.m_SelectG == 0 && m_Info.m_SelectB == 0)
            {
                ret = null;
                return ret;
            }
            else
            {
                ret = heroList;
                return ret;
            }
        }

        // Otherwise a hero is kept when its group's cGroup (1 to 5) has its camp flag set, and a
        // hero whose group data is missing is skipped. Example: with only TJ and Monster on,
        // heroes with cGroup 1 and 4 are kept.
        for (int i = 0; i < heroList.Count; i++)
        {
            _HERODATA_ herodate = _GAMEDATA_<uint, _HERODATA_>.GetData(heroList.Values[i].uXID);
            _HEROGROUPDATA_ herogroupdate = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(herodate.uPicid);

            if (herodate == null || herogroupdate == null)
                continue;

            //唐军
            if (m_Info.m_SelectTJ == 1 && herogroupdate.cGroup == 1)
            {
                ret.Add(heroList.Keys[i], heroList.Values[i]);
            }
            
            //关东
            if (m_Info.m_SelectGD == 1 && herogroupdate.cGroup == 2)
            {
                ret.Add(heroList.Keys[i], heroList.Values[i]);
            }

            //魏军
            if (m_Info.m_SelectPL == 1 && herogroupdate.cGroup == 3)
            {
                ret.Add(heroList.Keys[i], heroList.Values[i]);
            }

            //怪物
            if (m_Info.m_SelectMonster == 1 && herogroupdate.cGroup == 4)
            {
                ret.Add(heroList.Keys[i], heroList.Values[i]);
            }

            //其他
            if (m_Info.m_SelectOther == 1 && herogroupdate.cGroup == 5)
            {
                ret.Add(heroList.Keys[i], heroList.Values[i]);
            }
        }

        return ret;
    }

    /// <summary>
    /// Loads m_LongList, the selected hero ids per slot, from the party object of the relevant
    /// window; PARTY_EDIT_TEAM reads PartyWnd and reloads the cost limit. Modes without a case keep
    /// the list as it was.
    /// </summary>
    void PrepareFilterParam()
    {
        switch (m_FilterType)
        {
            case FilterType.PVP_EDIT_TEAM:
                // Returns early only when both windows are absent; otherwise the ids are always
                // read from AlertPartyWnd's party object.
                if ((PvPWnd.m_Self == null) && (AlertPartyWnd.m_Self == null))
                    return;

                m_LongList = AlertPartyWnd.m_Self.m_PartyObj.GetSelectedHeroUID();

                break;

            case FilterType.PC_EDIT_TEAM:
                if ((PointCollectionWnd.m_Self == null) && (AlertPartyWnd.m_Self == null))
                    return;

                m_LongList = AlertPartyWnd.m_Self.m_PartyObj.GetSelectedHeroUID();

                break;

            case FilterType.R_ONLY:
            case FilterType.G_ONLY:
            case FilterType.B_ONLY:
            case FilterType.CHINA_ONLY:
            case FilterType.JAPAN_ONLY:
            case FilterType.INDIA_ONLY:
            case FilterType.GUILD_EDIT_TEAM:

                if ((GuildMissionWnd.m_Self == null) && (AlertPartyWnd.m_Self == null))
                    return;

                m_LongList = AlertPartyWnd.m_Self.m_PartyObj.GetSelectedHeroUID();

                break;
            // PARTY_EDIT_TEAM reads from PartyWnd's party object, the same one its HeroFilter
            // branch uses for the edited slot and the team cost.
            case FilterType.PARTY_EDIT_TEAM:

                if ((PartyWnd.m_Self == null))
                    return;
                
                m_LongList = PartyWnd.m_Self.m_PartyObj.GetSelectedHeroUID();
                m_nMaxCost = GData.PlayerParams.GetCostLimit();
                
                break;
            case FilterType.BOSS_FIGHT:
                
               if ((BossFightWnd.m_Self == null) && (AlertPartyWnd.m_Self == null))
                    return;
                
                m_LongList = AlertPartyWnd.m_Self.m_PartyObj.GetSelectedHeroUID();
                
                break;

            case FilterType.PVE_WND:
                
               if ( (PvEWnd.m_Self == null) && (AlertPartyWnd.m_Self == null))
                    return;
                
                m_LongList = AlertPartyWnd.m_Self.m_PartyObj.GetSelectedHeroUID();
                
                break;

            case FilterType.HIT_WALL:

                if ((HitWallWnd.m_Self == null) && (AlertPartyWnd.m_Self == null))
                    return;

                m_LongList = AlertPartyWnd.m_Self.m_PartyObj.GetSelectedHeroUID();

                break;
            case FilterType.CASINO:
            case FilterType.BET_TARGET:

                if ((CasinoWnd.m_Self == null) && (AlertPartyWnd.m_Self == null))
                    return;

                m_LongList = AlertPartyWnd.m_Self.m_PartyObj.GetSelectedHeroUID();

                break;

            case FilterType.IMMEDIATE_PVP:

                if ((AlertPartyWnd.m_Self == null))
                    return;

                m_LongList = AlertPartyWnd.m_Self.m_PartyObj.GetSelectedHeroUID();

                break;

            case FilterType.CHALLENGE_BATTLE:

                if ((AlertPartyWnd.m_Self == null))
                    return;

                m_LongList = AlertPartyWnd.m_Self.m_PartyObj.GetSelectedHeroUID();
                
                break;
        }
    }
}
