/*
 * Drives a guild mission screen whose stages are indexed by their position in m_SnakeHeadBtns. On
 * Start it wires every button and paints each stage's seal from iMissionSchedule, where 100 means
 * the seal is fully broken. Clicking a stage sets m_PosNum and m_BeSelectMapID and opens the
 * status area. Picking a difficulty then loads that stage's saved team from PlayerPrefs and opens
 * the team area. The party editor hands its result back through SetAddEditObj, which saves the
 * team again. GoMissionBattle checks the team, the system switch, the remaining battle count and
 * the map's day before posting C2M_GuildCreateBattle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Oblefen.Tasks;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;


public class GuildMissionWnd : GeneralWnd<GuildMissionWnd>
{
    // 整體資訊
    public GameObject m_MissionStatusArea;
    public GameObject m_MissionEditTeamArea;

    // 關卡基本
    //   蛇名十二宮
    public GameObject[] m_SnakeHeadBtns;
    public GameObject[] m_SnakeHeadSeals;
    public GameObject m_GuildMissionRuleBtn;
    public GameObject m_GuildMissionWaveObj;
    public GameObject[] m_Arrow;
    /// <summary>
    /// Sprite name prefixes, indexed by stage position; GetMapStatus appends "_off" or "_on", so
    /// each stage index must stay below this array's length.
    /// </summary>
    string[] m_Seal = new string[] { "Soul", "Ghost", "Evil", "Monster", "Demon", "Massacre", "Spirit", "Die" };
    /// <summary>
    /// Seal tint per stage, indexed in step with m_Seal.
    /// </summary>
    Color[] m_SealColors = new Color[]
    {
        new Color(57.0f / 255.0f, 1.0f, 75.0f / 255.0f),
        new Color(1.0f, 133.0f / 255.0f, 245.0f / 255.0f),
        new Color(1.0f, 140.0f / 255.0f, 0),
        new Color(0, 168.0f / 255.0f, 1.0f),
        new Color(1.0f, 23.0f / 255.0f, 0),
        new Color(192.0f / 255.0f, 82.0f / 255.0f, 1.0f),
        new Color(1.0f, 1.0f, 0),
        new Color(0, 104.0f / 255.0f, 1.0f)
    };
    public UISprite[] m_SnakeHeadPics;
    public UISprite[] m_SnakeHeadSealLines;
    public GameObject[] m_SnakeHeadSealBar;
    public UISprite[] m_SnakeClickBoxes;

    // 關卡狀態
    public UILabel m_BattleTime;
    public UILabel m_MapStatusTitle;
    public UILabel m_MapStatusDescation;
    public UISprite m_SnakeSealColorBG;
    public UISprite m_SnakeSealWord;
    public UISprite m_SnakeSealLight;
    public UISprite m_SnakeSealPointLine;
    public UISprite m_SnakeSealPointEnergy;
    public UILabel m_SnakeSealPoint;
    public UILabel[] m_SnakeSealCosts;

    // 關卡編隊
    public GameObject[] m_SelectDifficultBtns;
    public UILabel m_EditTeamMapTitle;
    public UILabel m_MapLimitDescation;
    public GameObject[] m_MapRewardBtns;
    public UISprite[] m_MapRewardPics;
    public GameObject m_BattleStartBtn;

    // 編輯隊伍
    public GameObject m_GuildMissionEditTeamBtn;

    //出戰者
    [HideInInspector]
    public UISprite m_GoBattleSprite;
    /// <summary>
    /// The four battle slots; these arrays and m_BattleHeroDBData share slot indexes 0 to 3.
    /// </summary>
    public GameObject[] m_BattleHeroObj = new GameObject[4];
    public UISprite[] m_BattleHeroFace = new UISprite[4];
    public UILabel[] m_BattleHeroLvLabel = new UILabel[4];
    public UISprite[] m_BattleHeroRankSprite = new UISprite[4];
    public List<GameObject> m_BattleHeroParticles = new List<GameObject>();
    /// <summary>
    /// The team shown in the slots. An entry is null before a difficulty is picked, and an empty
    /// record with lUniqID 0 marks an empty slot.
    /// </summary>
    DB_HERO_DATA[] m_BattleHeroDBData = new DB_HERO_DATA[4];

    //關閉畫面狀態設定
    [HideInInspector]
    public HeroSelectWnd_Ver2.FilterType m_Type;
    //資訊選取狀態
    [HideInInspector]
    public uint m_BeSelectMapID;
    byte m_BeSelectDifficult;
    /// <summary>
    /// Index of the clicked stage; it forms part of the PlayerPrefs key under which each stage
    /// keeps its own team.
    /// </summary>
    int m_PosNum;

    //設定頁面
    void Start()
    {
        SetBtn();

        SetMissionMainWnd();
        //開頁音效
        GData.soundManager.PlayCharaTake();
    }

    void Update()
    {
        // Each arrow hides once the scrolling wave object moves past ±300 on x, so an arrow shows
        // only while there is more to scroll that way.
        m_Arrow[0].SetActive(!(m_GuildMissionWaveObj.transform.localPosition.x > 300));
        m_Arrow[1].SetActive(!(m_GuildMissionWaveObj.transform.localPosition.x < -300));
    }

    /// <summary>
    /// Handlers are added with +=, so each extra call would add another invocation to every button.
    /// </summary>
    void SetBtn()
    {
        //打開說明視窗
        UIEventListener.Get(m_GuildMissionRuleBtn).onClick += OpenRuleArea;

        //編輯隊伍
        UIEventListener.Get(m_GuildMissionEditTeamBtn).onClick += EditTeam;

        //設定關卡按鈕事件
        foreach (var s in m_SnakeHeadBtns)
        {
            // All stage buttons share one handler, which tells them apart with Array.IndexOf.
            UIEventListener.Get(s).onClick += GetMapStatus;
        }

        //設定難度按鈕
        foreach (var s in m_SelectDifficultBtns)
        {
            UIEventListener.Get(s).onClick += SelectDifficult;
        }

        //設定獎勵按鈕
        foreach (var s in m_MapRewardBtns)
        {
            UIEventListener.Get(s).onClick += ShowReward;
        }

        //開始戰鬥
        UIEventListener.Get(m_BattleStartBtn).onClick += GoMissionBattle;
    }


    /// <summary>
    /// 打開說明視窗
    /// </summary>
    /// <param name="Obj"></param>
    void OpenRuleArea(GameObject Obj)
    {
        GuildMoneyTreeRuleObj.Create(transform, new Vector3(0, 0, -100)
            , _STRINGDATA_.GetString(2402)
            , string.Empty
            , _STRINGDATA_.GetString(2403));
    }

    /// <summary>
    /// 點選關卡，取得關卡狀態
    /// </summary>
    /// <param name="go"></param>
    void GetMapStatus(GameObject go)
    {
        int _Id = Array.IndexOf(m_SnakeHeadBtns, go);
        m_PosNum = _Id;
        //關卡名稱及簡介
        float _Status = 1.0f - GData.PlayerParams.m_GuildInfo.iMissionSchedule[_Id] / 100.0f;
        m_MissionStatusArea.SetActive(true);

        // The stage's map ID depends on server time as well as position; the next two IDs hold the
        // other two difficulties.
        m_BeSelectMapID = _MAPDATA_.GetGuildMapID(GData.PlayerParams.GetServerTimeTicks(), _Id);
        // Entries 0 to 2 are the three difficulties, matching the difficulty button indexes that
        // SelectDifficult adds to m_BeSelectMapID.
        _MAPDATA_[] _MapData = new _MAPDATA_[] { _MAPDATA_.GetData(m_BeSelectMapID)
            , _MAPDATA_.GetData(m_BeSelectMapID + 1)
            , _MAPDATA_.GetData(m_BeSelectMapID + 2) };

        //關卡狀態
        m_MapStatusTitle.text = _MapData[0].pName;
        m_MapStatusDescation.text = _MapData[0].pComment;
        m_SnakeSealColorBG.color = m_SealColors[_Id];
        m_SnakeSealWord.spriteName = m_Seal[_Id] + "_off";
        m_SnakeSealLight.spriteName = m_Seal[_Id] + "_on";

        //關卡進度
        m_SnakeSealPointLine.fillAmount = _Status;
        if (_Status > 0)
        {
            m_SnakeSealPointEnergy.gameObject.SetActive(true);
            // The energy marker moves from -90 at 0 to +90 at 1; at 0.6 it sits at 180 × 0.6 - 90
            // = 18. It is hidden once the stage reaches 0.
            m_SnakeSealPointEnergy.gameObject.transform.localPosition = new Vector3(180.0f * _Status - 90.0f, m_SnakeSealPointEnergy.gameObject.transform.localPosition.y, m_SnakeSealPointEnergy.gameObject.transform.localPosition.z);
        }
        else
        {
            m_SnakeSealPointEnergy.gameObject.SetActive(false);
        }
        // Shown as remaining out of 100; a schedule of 40 displays "60/100".
        int _PercentNum = 100 - GData.PlayerParams.m_GuildInfo.iMissionSchedule[_Id];
        m_SnakeSealPoint.text = _PercentNum + "/100";

        //關卡設定
        for (int i = 0; i < _MapData.Count(); i++)
        {
            m_SnakeSealCosts[i].text = _STRINGDATA_.GetString(2412) + _MapData[i].nCostAP;
        }

        //新增顯示清單
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.GUILD_MISSION_STATUS);
    }

    /// <summary>
    /// 選擇關卡等級，編輯隊伍
    /// </summary>
    /// <param name="go"></param>
    void SelectDifficult(GameObject go)
    {
        int _Id = Array.IndexOf(m_SelectDifficultBtns, go);

        //設定出戰隊伍
        m_GoBattleSprite.color = Color.gray;

        // Saved UIDs for this stage, read slot by slot; a slot with nothing saved reads as 0.
        long[] _GuildUid = new long[m_BattleHeroDBData.Length];
        for (int i = 0; i < _GuildUid.Length;i++)
        {
            _GuildUid[i] = GetGuildHeroID(i);
        }

        // A UID of 0 becomes an empty record so SetBattleHero hides the slot; any other UID is
        // looked up among the player's heroes.
        m_BattleHeroDBData[0] = _GuildUid[0] == 0 ? new DB_HERO_DATA() : GData.PlayerParams.GetHeroDataBylUniqID(_GuildUid[0]);
        m_BattleHeroDBData[1] = _GuildUid[1] == 0 ? new DB_HERO_DATA() : GData.PlayerParams.GetHeroDataBylUniqID(_GuildUid[1]);
        m_BattleHeroDBData[2] = _GuildUid[2] == 0 ? new DB_HERO_DATA() : GData.PlayerParams.GetHeroDataBylUniqID(_GuildUid[2]);
        m_BattleHeroDBData[3] = _GuildUid[3] == 0 ? new DB_HERO_DATA() : GData.PlayerParams.GetHeroDataBylUniqID(_GuildUid[3]);

        SetBattleHero();

        //讀取資料，並要出戰者的資料是哪些
        m_BeSelectDifficult = (byte)_Id;
        m_MissionStatusArea.SetActive(false);
        m_MissionEditTeamArea.SetActive(true);
        _MAPDATA_ _MapStatus = _MAPDATA_.GetData(m_BeSelectMapID + (uint)_Id);

        // NGUI color tags per difficulty: index 0 keeps the default color, 1 is green and 2 is
        // red. The name suffix uses string 2406 plus the index, so index 2 uses 2408.
        string[] _Color = new string[] { string.Empty, "[00ff00]", "[ff0000]" };
        //設定右方畫面
        m_EditTeamMapTitle.text = _MapStatus.pName + _Color[_Id] + "(" + _STRINGDATA_.GetString((uint)(2406 + _Id)) + ")";

        //設定關卡限制
        m_MapLimitDescation.text = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}"
            , (_MapStatus.poison != 0 ? _STRINGDATA_.GetString(2413) + ". " : string.Empty)
            , (_MapStatus.silent != 0 ? _STRINGDATA_.GetString(2414) + ". " : string.Empty)
            , (_MapStatus.sleep != 0 ? _STRINGDATA_.GetString(2415) + ". " : string.Empty)
            , (_MapStatus.nosp != 0 ? _STRINGDATA_.GetString(2416) + ". " : string.Empty)
            , (_MapStatus.limitOption == 1 ? _STRINGDATA_.GetString(2417) + ". " : string.Empty)
            , (_MapStatus.limitOption == 2 ? _STRINGDATA_.GetString(2418) + ". " : string.Empty)
            , (_MapStatus.limitOption == 3 ? _STRINGDATA_.GetString(2419) + ". " : string.Empty)
            , (_MapStatus.limitOption == 4 ? _STRINGDATA_.GetString(2420) + ". " : string.Empty)
            , (_MapStatus.limitOption == 5 ? _STRINGDATA_.GetString(2421) + ". " : string.Empty)
            , (_MapStatus.limitOption == 6 ? _STRINGDATA_.GetString(2422) + ". " : string.Empty));
        // With no limits at all, the fallback text 2423 is shown.
        if (m_MapLimitDescation.text == string.Empty)
        {
            m_MapLimitDescation.text = _STRINGDATA_.GetString(2423);
        }

        //設定獎勵按鈕
        if (_MapStatus.uGiftItem1 != 0)
        {
            m_MapRewardBtns[0].SetActive(true);
            _ITEMDATA_ _adsItem1 = _ITEMDATA_.GetData(_MapStatus.uGiftItem1);
            m_MapRewardPics[0].LoadAndSetIconExbyItemIcon(_adsItem1.pIcon, _adsItem1.pPath);
        }
        else
        {
            m_MapRewardBtns[0].SetActive(false);
        }

        if (_MapStatus.uGiftItem2 != 0)
        {
            m_MapRewardBtns[1].SetActive(true);
            _ITEMDATA_ _adsItem2 = _ITEMDATA_.GetData(_MapStatus.uGiftItem2);
            m_MapRewardPics[1].LoadAndSetIconExbyItemIcon(_adsItem2.pIcon, _adsItem2.pPath);
        }
        else
        {
            m_MapRewardBtns[1].SetActive(false);
        }

        if (_MapStatus.uGiftItem3 != 0)
        {
            m_MapRewardBtns[2].SetActive(true);
            _ITEMDATA_ _adsItem3 = _ITEMDATA_.GetData(_MapStatus.uGiftItem3);
            m_MapRewardPics[2].LoadAndSetIconExbyItemIcon(_adsItem3.pIcon, _adsItem3.pPath);
        }
        else
        {
            m_MapRewardBtns[2].SetActive(false);
        }

        //新增顯示清單
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.GUILD_MISSION_EDIT);
    }
    
    /// <summary>
    /// 秀關卡獎勵
    /// </summary>
    /// <param name="go"></param>
    void ShowReward(GameObject go)
    {
        int _Id = Array.IndexOf(m_MapRewardBtns, go);
        // Relies on the map and difficulty stored by GetMapStatus and SelectDifficult.
        _MAPDATA_ _MapStatus = _MAPDATA_.GetData(m_BeSelectMapID + m_BeSelectDifficult);

        _ITEMDATA_ _item;

        switch (_Id)
        {
            case 0:
                _item = _ITEMDATA_.GetData(_MapStatus.uGiftItem1);
                break;
            case 1:
                _item = _ITEMDATA_.GetData(_MapStatus.uGiftItem2);
                break;
            case 2:
                _item = _ITEMDATA_.GetData(_MapStatus.uGiftItem3);
                break;
            // Returns for any button not in m_MapRewardBtns, so no tip is opened.
            default:
                return;
        }

        MainScreen.self.OpenItemTip(_item);
    }

    /// <summary>
    /// 打開編輯隊伍畫面
    /// </summary>
    /// <param name="go"></param>
    void EditTeam(GameObject go)
    {
        //重製楞伍陣型
        List<DB_HERO_DATA> _heroList = new List<DB_HERO_DATA>();
        // The order is 0, 2, 1, 3: slots 1 and 2 swap between this window's layout and the party
        // editor's, and SetAddEditObj swaps them back. Null or UID-0 slots go out as empty
        // records.
        _heroList.Add(m_BattleHeroDBData[0] == null || m_BattleHeroDBData[0].lUniqID == 0 ? new DB_HERO_DATA() : m_BattleHeroDBData[0]);
        _heroList.Add(m_BattleHeroDBData[2] == null || m_BattleHeroDBData[2].lUniqID == 0 ? new DB_HERO_DATA() : m_BattleHeroDBData[2]);
        _heroList.Add(m_BattleHeroDBData[1] == null || m_BattleHeroDBData[1].lUniqID == 0 ? new DB_HERO_DATA() : m_BattleHeroDBData[1]);
        _heroList.Add(m_BattleHeroDBData[3] == null || m_BattleHeroDBData[3].lUniqID == 0 ? new DB_HERO_DATA() : m_BattleHeroDBData[3]);

        _MAPDATA_ _MapStatus = _MAPDATA_.GetData(m_BeSelectMapID + m_BeSelectDifficult);
        // limitOption values 1 to 6 map to the same restrictions listed in SelectDifficult; any
        // other value gives the plain guild-team filter.
        switch (_MapStatus.limitOption)
        {
            case 1:
                m_Type = HeroSelectWnd_Ver2.FilterType.R_ONLY;
                break;
            case 2:
                m_Type = HeroSelectWnd_Ver2.FilterType.G_ONLY;
                break;
            case 3:
                m_Type = HeroSelectWnd_Ver2.FilterType.B_ONLY;
                break;
            case 4:
                m_Type = HeroSelectWnd_Ver2.FilterType.CHINA_ONLY;
                break;
            case 5:
                m_Type = HeroSelectWnd_Ver2.FilterType.JAPAN_ONLY;
                break;
            case 6:
                m_Type = HeroSelectWnd_Ver2.FilterType.INDIA_ONLY;
                break;
            default:
                m_Type = HeroSelectWnd_Ver2.FilterType.GUILD_EDIT_TEAM;
                break;
        }

        AlertPartyWnd.Create(transform, new Vector3(0, 0, -300), _heroList.ToArray(), AlertPartyWnd.EDIT_PARTY_TYPE.GUILD_MISSION_CHALLENGER);
    }

    /// <summary>
    /// 當編輯陣容後，重新呈現陣容內容
    /// </summary>
    /// <param name="heroList">編輯陣容的英雄陣列</param>
    public void SetAddEditObj(List<DB_HERO_DATA> heroList)
    {
        //提出原本的陣列
        /* 關卡陣列Index
             * 1   0       
             * 3   2     1
             *     4     3    
             *     6     5
             *     8     7*/
        DB_HERO_DATA[] _editHero = new DB_HERO_DATA[4];
        // Undoes the 0, 2, 1, 3 order used in EditTeam, so each hero lands back in the slot it
        // came from.
        _editHero[0] = heroList[0];
        _editHero[1] = heroList[2];
        _editHero[2] = heroList[1];
        _editHero[3] = heroList[3];

        for (int i = 0; i < 4; i++)
        {
            m_BattleHeroDBData[i] = new DB_HERO_DATA();
            m_BattleHeroDBData[i] = _editHero[i];
            // Stores each UID under the key prefix followed by stage then slot; for example, stage
            // 3 slot 1 is saved under the prefix plus "31". GetGuildHeroID reads the same key.
            PlayerPrefs.SetString(SVR_DEFINE.PPKEYS_GUILD_MISSION_HERO + m_PosNum.ToString() + i.ToString(), _editHero[i].lUniqID.ToString());
        }

        SetBattleHero();

        // Turns the start button white if any slot now holds a hero with a UID above 0.
        foreach (var s in m_BattleHeroDBData)
        {
            if (s.lUniqID > 0)
            {
                m_GoBattleSprite.color = Color.white;
            }
        }
    }

    /// <summary>
    /// 設定出戰角色資訊
    /// </summary>
    void SetBattleHero()
    {
        // Destroys the particles made on the previous call so each shown hero keeps exactly one.
        if (m_BattleHeroParticles.Count > 0)
        {
            foreach (var s in m_BattleHeroParticles)
            {
                DestroyImmediate(s);
            }
            m_BattleHeroParticles.Clear();
        }
        
        for (int i=0;i< 4; i++)
        {
            // Null or UID-0 slots are hidden.
            if (m_BattleHeroDBData[i] == null || m_BattleHeroDBData[i].lUniqID == 0)
            {
                m_BattleHeroObj[i].SetActive(false);
            }
            else
            {
                m_BattleHeroObj[i].SetActive(true);

                //取出人物成長表
                _HERODATA_ _HeroSet = _HERODATA_.GetData(m_BattleHeroDBData[i].uXID);
                if (_HeroSet == null)
                {
                    // Returns from the whole method, so slots after this one are left unchanged on
                    // this call.
                    return;
                }
                //取出人物圖片ID
                _HEROGROUPDATA_ _HeroGroupSet = _HEROGROUPDATA_.GetData(_HeroSet.uPicid);
                if (_HeroGroupSet == null)
                {
                    return;
                }
                //設定圖片偏移值與RankIcon
                m_BattleHeroFace[i].transform.localPosition = new Vector3(0, -_HeroGroupSet.nOffsetY - 68, -3);

                //設定圖片資料
                string sdwPicId;
                string path;
                
                sdwPicId = GData.PlayerParams.GetCharaSDPicID(m_BattleHeroDBData[i].uXID, m_BattleHeroDBData[i].IsAwakeSDSet()) + "w-00";
                path = GData.PlayerParams.GetCharaPath(m_BattleHeroDBData[i].uXID, m_BattleHeroDBData[i].IsAwakeSDSet());
                m_BattleHeroFace[i].LoadAndSetIconExbyCharaSDPic(sdwPicId, path, false, true);
                m_BattleHeroParticles.Add(MainScreen.self.SetHeroParticleObj(_HeroSet,
                    m_BattleHeroFace[i].transform.parent, 
                    m_BattleHeroFace[i].transform.localPosition - new Vector3(0,20,0)));

                //設定角色等級
                m_BattleHeroLvLabel[i].text = string.Format(_STRINGDATA_.GetString(179), m_BattleHeroDBData[i].nLevel.ToString());

                //設定角色RankIcon
                m_BattleHeroRankSprite[i].spriteName = _HERODATA_.GetPicName(_HeroSet.cRank, GData.GetCountryString());

                m_GoBattleSprite.color = Color.white;
            }
        }
    }

    /// <summary>
    /// 點選戰鬥開始，
    /// </summary>
    public void GoMissionBattle(GameObject go)
    {
        // Set when at least one slot holds a hero with a UID above 0. With no such hero, the click
        // does nothing.
        bool _CheckOK = false;

        List<uint> _checkList = new List<uint>();

        //檢查是否有人出戰
        foreach (var s in m_BattleHeroDBData) 
        {
            if (s != null && s.lUniqID > 0)
            {
                _CheckOK = true;
            }
            // Template IDs for every slot, with 0 for null slots, used by the duplicate check
            // below.
            _checkList.Add(s != null ? s.uXID : 0);
        }
        
        //如果沒有可以出戰者就return
        if (!_CheckOK)
        {
            return;
        }

        //粉色系檢查是否有重複人物出戰
        if (GData.CheckCountry_TI())
        {
            // Runs only when CheckCountry_TI is true. Two heroes sharing a uPicid count as repeats
            // even if their template IDs differ.
            List<uint> _checkPicList = new List<uint>();
            foreach (var s in _checkList)
            {
                _HERODATA_ _hero = _HERODATA_.GetData(s);
                if(  _hero != null)
                {
                    if (_checkPicList.Contains(_hero.uPicid))
                    {
                        MainTask.m_MainTask.SendNote(4632, null);                      
                        return;
                    }
                    else
                              _checkPicList.Add(_hero.uPicid);
                }
            }
        }

        //檢查是否足夠體力
        if (!GData.PlayerParams.CheckSystemSwitchFlag((A2M_SNSwitch.SYSTEM_SWITCH_FLAG.GUILDMISSION_SYSTEM)))
        {
            // With the guild mission system switched off, only message 2429 is shown and no battle
            // is requested.
            var _al = AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(2429), null);
        }
        else if (GData.PlayerParams.GetGuildBattleTime() <= 0)
        {
            // With no battles left, this offers to use item 1019. Confirming calls
            // OnUseItemAddCount, which checks whether the player owns one. If the item's data is
            // missing, message 2430 is shown instead.
            _ITEMDATA_ _item = _ITEMDATA_.GetData(1019);
            if (_item == null)
            {
                AlertWnd.Create(GData.m_MainPanel.transform
                    , new Vector3(0, 0, -1500), _STRINGDATA_.GetString(2430), null);
                return;
            }

            AlertYesNo.Create(GData.m_MainPanel.transform
                , new Vector3(0, 0, -1500)
                , string.Format(_STRINGDATA_.GetString(2434), _item.pName)
                , OnUseItemAddCount
                );
        }
        else
        {
            _MAPDATA_ _mapStatus = _MAPDATA_.GetData(m_BeSelectMapID + m_BeSelectDifficult);
            //檢查公會關卡日
            TimeSpan _ts = new TimeSpan(GData.PlayerParams.GetServerTimeTicks()) - new TimeSpan(3, 0, 0);
            int iDay = (int)_ts.TotalDays;

            // A missing map, or one that isn't active on this day, stops the request and shows
            // message 2426.
            if (_mapStatus == null || !_mapStatus.CheckGuildMapID(iDay))
            {
                var _al = AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(2426), null);
                return;
            }

            //進入戰鬥
            C2M_GuildCreateBattle _createBattle = new C2M_GuildCreateBattle();

            // Empty or null slots are sent as 0.
            _createBattle.lHeroIDs[0] = m_BattleHeroDBData[0] != null && m_BattleHeroDBData[0].lUniqID != 0 ? m_BattleHeroDBData[0].lUniqID : 0;
            _createBattle.lHeroIDs[1] = m_BattleHeroDBData[1] != null && m_BattleHeroDBData[1].lUniqID != 0 ? m_BattleHeroDBData[1].lUniqID : 0;
            _createBattle.lHeroIDs[2] = m_BattleHeroDBData[2] != null && m_BattleHeroDBData[2].lUniqID != 0 ? m_BattleHeroDBData[2].lUniqID : 0;
            _createBattle.lHeroIDs[3] = m_BattleHeroDBData[3] != null && m_BattleHeroDBData[3].lUniqID != 0 ? m_BattleHeroDBData[3].lUniqID : 0;

            // Sends the ID of the difficulty-specific map, not the base ID.
            _createBattle.uMapID = _mapStatus.id;

            NetworkTask.PostPacket(_createBattle);
        }
    }

    /// <summary>
    /// 用道具延長次數
    /// </summary>
    void OnUseItemAddCount()
    {
        // The request to add a battle is sent only if the player owns item 1019; otherwise message
        // 3828 is shown.
        if (GData.PlayerParams.GetItemNum(1019) <= 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform
                , new Vector3(0, 0, -1500), _STRINGDATA_.GetString(3828), null);
        }
        else
        {
            NetworkTask.PostPacket(new C2M_AddGuildBattleCount());
        }
    }

    void SetMissionMainWnd()
    {
        //顯示NEWHAND 新增條件判定，不存在過引導頁才會顯示
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.GUILD_MISSION_SYSTEM_GUIDE))
        {
            // Guide 46 appears until its new-hand flag is set.
            NewHandWnd.ShowNewHand(46);
        }

        foreach (var s in m_SnakeClickBoxes)
        {
            //如果在引導頁，就要保留該關卡
            if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 46)
            {
                s.gameObject.SetActive(false);
            }
            else
            {
                DestroyImmediate(s.gameObject);
            }
        }


        // Total progress. 800 is reached when every schedule sums to that, for example eight
        // stages at 100 each.
        int _allClear = 0;
        foreach (var s in GData.PlayerParams.m_GuildInfo.iMissionSchedule)
        {
            _allClear += s;
        }

        //如果未全破，但ＰＰｋｅｙｓ不相符，調整變係
        if (_allClear != 800 && PlayerPrefs.GetInt("GuildMissionComplite") == 1)
        {
            PlayerPrefs.SetInt("GuildMissionComplite", 0);
        }

        //顯示NEWHAND 新增條件判定，不存在過引導頁才會顯示  // 改成顯示在4號引導頁後面
        if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.GUILD_MISSION_SYSTEM_GUIDE)
            && _allClear == 800
            && PlayerPrefs.GetInt("GuildMissionComplite") != 1)
        {
            NewHandWnd.ShowNewHand(48);
        }

        //戰鬥次數
        m_BattleTime.text = _STRINGDATA_.GetString(8208) + GData.PlayerParams.GetGuildBattleTime();

        for (int i = 0; i < m_SnakeHeadSealLines.Count(); i++)
        {
            // Same remaining fraction as in GetMapStatus. A cleared stage (100) gets fill 0 and
            // alpha 0, and its bar is hidden.
            float _Status = 1.0f - GData.PlayerParams.m_GuildInfo.iMissionSchedule[i] / 100.0f;
            m_SnakeHeadSealLines[i].fillAmount = _Status;
            m_SnakeHeadPics[i].alpha = _Status;
            m_SnakeHeadSealBar[i].SetActive(_Status == 0 ? false : true);
        }
    }

    /// <summary>
    /// Showing the window always closes both sub-areas and resets the title and background; hiding
    /// it only deactivates the object.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }
            m_MissionStatusArea.SetActive(false);
            m_MissionEditTeamArea.SetActive(false);
            MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
        }
        else
        {
            if (this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 從EditTeam回到Status畫面
    /// </summary>
    public void ReturnToStatus()
    {
        m_MissionStatusArea.SetActive(true);
        m_MissionEditTeamArea.SetActive(false);
    }

    /// <summary>
    /// Returns UIDs in this window's slot order, not the party editor's order.
    /// </summary>
    public List<long> GetSelectedHeroUID()
    {
        List<long> _iList = new List<long>();
        for (int i = 0; i < m_BattleHeroDBData.Length; i++)
        {
            _iList.Add(m_BattleHeroDBData[i].lUniqID);
        }

        return _iList;
    }

    public int GetPosNum()
    {
        return m_PosNum;
    }

    public long GetGuildHeroID(int GuildPos)
    {
        // Builds the same key as SetAddEditObj from m_PosNum and the slot. The default "0" makes
        // an unsaved slot read as 0.
        return Convert.ToInt64(PlayerPrefs.GetString(SVR_DEFINE.PPKEYS_GUILD_MISSION_HERO + m_PosNum.ToString() + GuildPos.ToString(), "0"));
    }
}
