/// <summary>
/// 用於HeroSelect要顯示技能與裝備的頭像框
/// </summary>
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient;
using System.Collections;

/// <summary>
/// Head-frame widget for the hero selection window: Create or Clone builds it and decides whether
/// the hero's challenge map is unlocked, SetData then fills every widget from m_HeroDBData, and a
/// click reaches the callback given to SetClickAction only when the selection state, PvE health and
/// unlock flag allow it. Pressing and holding for 0.3 seconds opens the hero detail window instead
/// of clicking.
/// </summary>
public class HeroEquipSkillObj : MonoBehaviour
{
    /// <summary>
    /// 星等
    /// </summary>
    public UISprite m_Rank;
	/// <summary>
	/// Second rank sprite; SetData names it "stars_s" plus the rank number, so cRank 5 gives
	/// "stars_s5", and then resizes it to the sprite's native size.
	/// </summary>
	public UISprite m_Rank2 ;
    /// <summary>
    /// 臉部
    /// </summary>
    public UISprite m_Face;
    /// <summary>
    /// 頭像底圖
    /// </summary>
    public UISprite m_Background1;
    /// <summary>
    /// 屬性遮罩
    /// </summary>
    public UISprite m_Mask;
    /// <summary>
    /// 角色等級
    /// </summary>
    public UILabel m_HeroLv;
    /// <summary>
    /// 角色狀態
    /// </summary>
    public UILabel m_StateLabel;
    /// <summary>
    /// 戰鬥力
    /// </summary>
    public UILabel m_HeroStatus;
    /// <summary>
    /// 星等特效
    /// </summary>
    public GameObject[] m_EffectObj;
    /// <summary>
    /// 中心位置
    /// </summary>
    [HideInInspector]
    public Vector3 m_Center;
    /// <summary>
    /// 角色選擇按鈕
    /// </summary>
    public GameObject m_HeroClickObj;
    /// <summary>
    /// 被打敗的標記
    /// </summary>
    public GameObject m_DefeatMarkObj;

    /// <summary>
    /// 解替前技能圖片
    /// </summary>
    public UISprite m_FrontSkillPic;
    /// <summary>
    /// 解替後技能圖片
    /// </summary>
    public UISprite m_BackSkillPic;
    /// <summary>
    /// 前領導力技能文字
    /// </summary>
    public UILabel m_FrontTeamTarget;
    /// <summary>
    /// 後領導力技能文字
    /// </summary>
    public UILabel m_BackTeamTarget;
    /// <summary>
    /// 前技能目前內容文字
    /// </summary>
    public UILabel m_FrontSkillEffect;
    /// <summary>
    /// 後技能目前內容文字
    /// </summary>
    public UILabel m_BackSkillEffect;
    /// <summary>
    /// 背景
    /// </summary>
    public UISprite m_Bg;
    /// <summary>
    /// 鎖定圖示
    /// </summary>
    public UISprite m_LockPic;
    /// <summary>
    /// 前置關卡文字
    /// </summary>
    public UILabel m_BeforeMapLabel;

    /// <summary>
    /// 角色Data
    /// </summary>
    public DB_HERO_DATA m_HeroDBData;
    /// <summary>
    /// 武器的BuffData
    /// </summary>
    public DB_EQUIP_BUFF_DATA m_WeaponBuffData;
    /// <summary>
    /// 防具的BuffData
    /// </summary>
    public DB_EQUIP_BUFF_DATA m_ArmorBuffData;
    /// <summary>
    /// 角色XMLData
    /// </summary>
    public _HERODATA_ m_HeroData;
    /// <summary>
    /// 角色秘境狀態
    /// </summary>
    [HideInInspector]
    public bool m_ChallengeCanUse = true;
    /// <summary>
    /// 顯示角色狀態
    /// </summary>
    [HideInInspector]
    public HeroSelectWnd_Ver2.FilterResult m_State;
    /// <summary>
    /// 功能類型
    /// </summary>
    [HideInInspector]
    public HeroSelectWnd_Ver2.FilterType m_SelectWndType;
    /// <summary>
    /// 玩家該關副本
    /// </summary>
    private DB_CHALLENGEMAP_DATA m_DBBeforeMap = new DB_CHALLENGEMAP_DATA();
    /// <summary>
    /// 按鈕CallBack
    /// </summary>
    System.Action<HeroEquipSkillObj> m_ClickFunc;

    /// <summary>
    /// 原始生成
    /// </summary>
	public static HeroEquipSkillObj Create(Transform parentTrans, Vector3 localPos, DB_HERO_DATA heroDBData, 
         HeroSelectWnd_Ver2.FilterResult filterType, HeroSelectWnd_Ver2.FilterType SelectWndType, 
        Dictionary<uint, int> heros = null, Dictionary<int, uint> maps = null, Dictionary<uint,DB_CHALLENGEMAP_DATA> db_maps = null)
	{
        // Loads the widget prefab from the "ResGUI/HeroWnd/" resource folder and takes its
        // HeroEquipSkillObj component; the fields read below must already be wired on that prefab.
        HeroEquipSkillObj _Self = GData.dataLoadManager.LoadObject("HeroEquipSkillObj", "ResGUI/HeroWnd/").GetComponent<HeroEquipSkillObj>();

        _Self.transform.parent = parentTrans;
        _Self.transform.localPosition = localPos;
        _Self.m_HeroDBData = heroDBData;
        _Self.m_Center = localPos;
        _Self.m_State = filterType;

		_Self.m_SelectWndType = SelectWndType;

        // Lets a drag that starts on the click target move the enclosing NGUI draggable panel, so
        // the list can still scroll while the finger is over a hero.
        _Self.m_HeroClickObj.gameObject.AddComponent<UIDragPanelContents>();

        NGUITools.SetActive(_Self.gameObject, true);

        // The lock check needs all three tables; if any is missing, the lock icon is hidden and
        // m_ChallengeCanUse keeps its default of true.
        if (heros != null && maps != null && db_maps != null)
        {
            int _mapID = 0;
            // Three lookups chain together: hero template id (uXID) to map id, map id to battle
            // id, and battle id to the challenge map record. A miss at any step leaves the hero
            // unlocked.
            if (heros.TryGetValue(heroDBData.uXID, out _mapID))
            {
                uint _battleId = 0;
                if (maps.TryGetValue(_mapID, out _battleId))
                {
                    DB_CHALLENGEMAP_DATA _Base = new DB_CHALLENGEMAP_DATA();
                    if (db_maps.TryGetValue(_battleId, out _Base))
                    {
                        _Self.m_DBBeforeMap = _Base;
                        // 2 to the power 1 is 2, so only that single bit of nConditionFlag is
                        // tested: a flag of 6 (binary 110) gives 6 & 2 = 2 and unlocks the hero,
                        // while 5 (binary 101) gives 0 and locks it.
                        uint i = Convert.ToUInt32(Math.Pow(2, 1));
                        if ((_Base.nConditionFlag & i) == i)
                        {
                            _Self.m_ChallengeCanUse = true;
                        }
                        else
                        {
                            _Self.m_ChallengeCanUse = false;
                        }
                    }
                }
            }
        }
        else
        {
            _Self.m_LockPic.gameObject.SetActive(false);
        }

		return _Self;
	}

    /// <summary>
    /// 技能選擇清單，克隆功能
    /// </summary>
    public static HeroEquipSkillObj Clone(HeroEquipSkillObj src, Vector3 localPos, DB_HERO_DATA heroDBData, 
        HeroSelectWnd_Ver2.FilterResult filterType, HeroSelectWnd_Ver2.FilterType SelectWndType, 
        Dictionary<uint, int> heros = null, Dictionary<int, uint> maps = null, Dictionary<uint, DB_CHALLENGEMAP_DATA> db_maps = null)
    {        
        // Adds a second component to the source's own GameObject rather than creating a new
        // object, so the clone and the source drive the same widgets. The transform, the drag
        // component and the active state are not touched here.
        HeroEquipSkillObj _Self = src.gameObject.AddComponent<HeroEquipSkillObj>();

        // Only widget references and m_Center are copied; the click callback, m_HeroData and the
        // buff data are not, so SetClickAction and SetData must be called on the clone.
        _Self.m_Rank = src.m_Rank;
        _Self.m_Rank2 = src.m_Rank2;
        _Self.m_Face = src.m_Face;
        _Self.m_Background1 = src.m_Background1;
        _Self.m_Mask = src.m_Mask;
        _Self.m_HeroLv = src.m_HeroLv;
        _Self.m_StateLabel = src.m_StateLabel;
        _Self.m_HeroStatus = src.m_HeroStatus;
        _Self.m_EffectObj = src.m_EffectObj;
        _Self.m_Center = src.m_Center;
        _Self.m_HeroClickObj = src.m_HeroClickObj;
        _Self.m_FrontSkillPic = src.m_FrontSkillPic;
        _Self.m_BackSkillPic = src.m_BackSkillPic;
        _Self.m_FrontTeamTarget = src.m_FrontTeamTarget;
        _Self.m_BackTeamTarget = src.m_BackTeamTarget;
        _Self.m_FrontSkillEffect = src.m_FrontSkillEffect;
        _Self.m_BackSkillEffect = src.m_BackSkillEffect;
        _Self.m_Bg = src.m_Bg;
        _Self.m_LockPic = src.m_LockPic;
        _Self.m_BeforeMapLabel =src.m_BeforeMapLabel;
        _Self.m_DefeatMarkObj = src.m_DefeatMarkObj;

        _Self.m_Center = localPos;
        _Self.m_State = filterType;
        _Self.m_HeroDBData = heroDBData;
        _Self.m_SelectWndType = SelectWndType;

        // Same three-step unlock lookup and bit-2 test as in Create.
        if (heros != null && maps != null && db_maps != null)
        {
            int _mapID = 0;
            if (heros.TryGetValue(heroDBData.uXID, out _mapID))
            {
                uint _battleId = 0;
                if (maps.TryGetValue(_mapID, out _battleId))
                {
                    DB_CHALLENGEMAP_DATA _Base = new DB_CHALLENGEMAP_DATA();
                    if (db_maps.TryGetValue(_battleId, out _Base))
                    {
                        _Self.m_DBBeforeMap = _Base; 
                        uint i = Convert.ToUInt32(Math.Pow(2, 1));
                        if ((_Base.nConditionFlag & i) == i)
                        {
                            _Self.m_ChallengeCanUse = true;
                        }
                        else
                        {
                            _Self.m_ChallengeCanUse = false;
                        }
                    }
                }
            }
        }
        else
        {
            _Self.m_LockPic.gameObject.SetActive(false);
        }
        return _Self;
    }

    /// <summary>
    /// Cleared by OnDragEvt while a press is being timed, so a drag that begins during the 0.3
    /// second wait cancels opening the detail window.
    /// </summary>
    private bool m_bPressState = false;
    /// <summary>
    /// Registered on the click target's onDrag in SetData; any drag movement resets the press
    /// state.
    /// </summary>
    private void OnDragEvt(GameObject go, Vector2 v2)
    {
        m_bPressState = false;
    }

    /// <summary>
    /// The running long-press coroutine, kept so a release can stop it before the wait ends.
    /// </summary>
    private Coroutine temp;
    /// <summary>
    /// Read by the onClick handler set in SetData: once a press has lasted 0.3 seconds, the click
    /// that follows the release is ignored.
    /// </summary>
    private bool IsPressLong = false;
    /// <summary>
    /// On press-down, clears the long-press flag and starts the timer. On release, stops the timer,
    /// so a release within 0.3 seconds leaves IsPressLong false and the click goes through.
    /// </summary>
    private void OnPressEvt(GameObject go, bool state)
    {
        if (state)
        {
            IsPressLong = false;
            temp = StartCoroutine(OnPressEvtCo());
        }
        else
        {
            if (temp != null)
            { StopCoroutine(temp); };
        }
    }

    IEnumerator OnPressEvtCo()
    {
        m_bPressState = true;
        // Hold threshold: if the press is released before this wait ends, OnPressEvt stops the
        // coroutine and nothing below runs.
        yield return new WaitForSeconds(0.3f);
        // Set before the drag check, so a press that turned into a drag still suppresses the click
        // that follows it.
        IsPressLong = true;
        if (m_bPressState == false) { yield break; };
        // The detail window opens only while NewHandWnd.m_Self is null; any existing detail window
        // is destroyed first so that only one is shown.
        if (NewHandWnd.m_Self == null)
        {
            if (GeneralWnd<HeroDetailWnd>.m_Self != null) 
            { GeneralWnd<HeroDetailWnd>.DestroyWnd(); };

            if (m_HeroDBData != null && m_HeroDBData != null)
            {
                // For the logged-in player's own hero, the record is refreshed from the player
                // data by unique id so the detail window shows current values. If that lookup
                // returns null, the stored record is kept; other players' heroes always use the
                // stored record.
                if (m_HeroDBData.lAccID == GData.PlayerParams.m_SelfData.login_id)
                {
                    DB_HERO_DATA TempData = GData.PlayerParams.GetHeroDataBylUniqID(m_HeroDBData.lUniqID);
                    if (TempData != null)
                    {
                        m_HeroDBData = TempData;
                    }
                }

                HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0, 0, -1350), m_HeroDBData, true, true, false);
            }
        }
    }

    /// <summary>
    /// 置入角色資料
    /// </summary>
    public void SetData()
    {
        // onClick is assigned, replacing any earlier handler, but onPress and onDrag are added
        // with +=, so each further SetData call adds one more subscription to those two events.
        UIEventListener.Get(m_HeroClickObj.gameObject).onClick = x => {if(IsPressLong){return;} ClickHeroObj(null);  };
        UIEventListener.Get(m_HeroClickObj.gameObject).onPress += OnPressEvt;
        UIEventListener.Get(m_HeroClickObj.gameObject).onDrag += OnDragEvt;

        ProtoHero _protoHero = new ProtoHero(m_HeroDBData);
        if(_protoHero == null)
        {
            return;
        }

        // Relies on m_ChallengeCanUse and m_DBBeforeMap having been set by Create or Clone. A
        // locked hero shows the lock icon and a text built from string 10623 and the name of the
        // map looked up by uMapID.
        if (m_ChallengeCanUse)
        {
            m_LockPic.gameObject.SetActive(false);
            m_BeforeMapLabel.text = string.Empty;
        }
        else
        {
            m_LockPic.gameObject.SetActive(true);
            m_BeforeMapLabel.text = string.Format(_STRINGDATA_.GetString(10623), _GAMEDATA_<uint, _CHALLENGEMAPDATA_>.GetData(m_DBBeforeMap.uMapID).pName);
        }

        // Must run before SetFaceEffect and GetBallBaseName below, because both read m_HeroData.
        m_HeroData = _protoHero.XmlData;

        string picName = GData.PlayerParams.GetGroupCharaPic(_protoHero.uXID, _protoHero.bAwakeSet);
        m_Face.LoadAndSetIconExbyMercBall(picName, 
            _protoHero.GroupData.pBallPath, null, null);

        //角色等級
        m_HeroLv.text = string.Format(_STRINGDATA_.GetString(179), _protoHero.nLevel);

        //RankBG
        m_Rank.spriteName = _HERODATA_.GetPicName(_protoHero.XmlData.cRank, GData.GetCountryString());

        m_Rank2.spriteName = "stars_s" + _protoHero.XmlData.cRank;
        m_Rank2.MakePixelPerfect();
        //屬性遮罩
        m_Mask.spriteName = TransData.AttribBallName(_protoHero.XmlData.cAttrib);

        // Renames the GameObject to the hero's unique id as text.
        name = m_HeroDBData.lUniqID.ToString();

        if (m_SelectWndType == HeroSelectWnd_Ver2.FilterType.PVE_WND)
        {
            // In the PvE window the defeat mark shows exactly when the stored PvE health is 0;
            // ClickHeroObj blocks clicks under the same condition.
            m_DefeatMarkObj.SetActive(m_HeroDBData.iPvE_HP == 0 ? true : false);
        }
        else
        {
            m_DefeatMarkObj.SetActive(false);
        }
                
        // The base sprite name depends on cRankType (see GetBallBaseName) and is loaded from the
        // "uiHeroBall" atlas.
        m_Background1.LoadAndSetIconExbyAtlas(GetBallBaseName(), "uiHeroBall", true);

        //設定武器和防具的buff
        SetEquipBuffData();

        //設定角色狀態
        SetHeroState();

        //顯示角色星等之效果
        SetFaceEffect();
    }

    /// <summary>
    /// 點擊角色頭像框
    /// </summary>
    private void ClickHeroObj(GameObject obj)
    {
        // Nothing happens while this component is disabled or before SetClickAction has supplied a
        // callback.
        if (enabled)
        {
            if (m_ClickFunc != null)
            {
                int SelectState = (int)this.m_State;
                // Only the neutral state, the raw value 0, and the in-team or selected states for
                // edit, PvP, guild and PC teams are clickable. Every other filter result is
                // ignored silently.
                if (this.m_State == HeroSelectWnd_Ver2.FilterResult.NONE || SelectState == 0 ||
                    this.m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_EDIT_TEAM ||
                    this.m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_EDIT_TEAM ||
                    this.m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_PVPTEAM ||
                    this.m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PVPTEAM ||
                    this.m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_GUILDTEAM ||
                    this.m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_GUILDTEAM ||
                    this.m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PCTEAM)
                {
                    // In the PvE window only the PvE health decides, so m_ChallengeCanUse is not
                    // consulted there. A defeated hero (health 0) is ignored without any message.
                    if (m_SelectWndType == HeroSelectWnd_Ver2.FilterType.PVE_WND)
                    {
                        if (m_HeroDBData.iPvE_HP == 0)
                        {
                            return;
                        }
                        m_ClickFunc(this);
                        
                    }
                    else if (m_ChallengeCanUse)
                    {
                        m_ClickFunc(this);
                    }
                    else
                    {
                        // A locked hero outside the PvE window gets an alert built from string
                        // 10624 and the name of the map that must be cleared first.
                        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), string.Format(_STRINGDATA_.GetString(10624),
                                _GAMEDATA_<uint, _CHALLENGEMAPDATA_>.GetData(m_DBBeforeMap.uMapID).pName), null, false);
                    }
                }




            }
        }
    }

    /// <summary>
    /// 設定行為
    /// </summary>
    public void SetClickAction(System.Action<HeroEquipSkillObj> ClickFunc)
    {
        this.m_ClickFunc = ClickFunc;
    }

    #region Private Function

    /// <summary>
    /// 設定裝備BuffData
    /// </summary>
    private void SetEquipBuffData()
    {
        // Constructed here only to supply the hero's attack, defence and max HP to the tip text.
        ProtoHero protoHero = new ProtoHero(m_HeroDBData);

        DB_EQUIP_BUFF_DATA _WBuff = new DB_EQUIP_BUFF_DATA();
        DB_EQUIP_BUFF_DATA _ABuff = new DB_EQUIP_BUFF_DATA();
        // A buff type of 0 means no weapon or armour buff, so it becomes null. ToPartBuffData then
        // returns null for it, the text falls back to string 4576 and the icon is hidden.
        _WBuff = (m_HeroDBData.pWBuff.cBufftype == 0) ? null :  m_HeroDBData.pWBuff;
        _ABuff = (m_HeroDBData.pABuff.cBufftype == 0) ? null :  m_HeroDBData.pABuff;

        string[] _Targets = new string[2];
        _BUFFDATA_[] _BuffDatas = { ToPartBuffData(_WBuff, out _Targets[0]), ToPartBuffData(_ABuff, out _Targets[1]) };

        //技能文字
        m_FrontSkillEffect.text = _WBuff == null ? _STRINGDATA_.GetString(4576) : TransData.GetSkill_BuffTip(_BuffDatas[0],
            _WBuff.fProb, string.Empty, protoHero.nATK, protoHero.nDEF, protoHero.nHPMax, string.Empty);
        // Weapon data fills the front slot and armour data fills the back slot, each with its own
        // probability fProb.
        m_BackSkillEffect.text = _ABuff == null ? _STRINGDATA_.GetString(4576) : TransData.GetSkill_BuffTip(_BuffDatas[1],
            _ABuff.fProb, string.Empty, protoHero.nATK, protoHero.nDEF, protoHero.nHPMax, string.Empty);

        // The icon is activated here, but SetMyBuffPic hides it again if the buff type has no
        // matching icon.
        if (_WBuff != null && _BuffDatas[0] != null)
        {
            m_FrontSkillPic.gameObject.SetActive(true);
            SetMyBuffPic(_BuffDatas[0], m_FrontSkillPic);
        }
        else
        {
            m_FrontSkillPic.gameObject.SetActive(false);
        }
        if (_ABuff != null && _BuffDatas[1] != null)
        {
            m_BackSkillPic.gameObject.SetActive(true);
            SetMyBuffPic(_BuffDatas[1], m_BackSkillPic);
        }
        else
        {
            m_BackSkillPic.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps a buff type code to an icon in the "ui23" atlas, for example type 3 gives "HP_Recovery"
    /// and type 8 gives "My_SpRecovery". Codes with no case, such as 9, hide the sprite, and a null
    /// buff leaves the sprite untouched.
    /// </summary>
    private void SetMyBuffPic(_BUFFDATA_ Buff, UISprite BuffPic)
    {
        if (Buff != null)
        {
            BuffPic.gameObject.SetActive(true);
            switch (Buff.cBuffType)
            {
                case 3: BuffPic.LoadAndSetIconExbyAtlas("HP_Recovery", "ui23", true); break;
                case 8: BuffPic.LoadAndSetIconExbyAtlas("My_SpRecovery", "ui23", true); break;
                case 1: BuffPic.LoadAndSetIconExbyAtlas("My_HpBuff", "ui23", true); break;
                case 2: BuffPic.LoadAndSetIconExbyAtlas("MY_DefBuff", "ui23", true); break;
                case 10: BuffPic.LoadAndSetIconExbyAtlas("My_DeBuff", "ui23", true); break;
                case 11: BuffPic.LoadAndSetIconExbyAtlas("Resist_Dizzy", "ui23", true); break;
                case 12: BuffPic.LoadAndSetIconExbyAtlas("Resist_Stone", "ui23", true); break;
                case 13: BuffPic.LoadAndSetIconExbyAtlas("Resist_Silent", "ui23", true); break;
                case 14: BuffPic.LoadAndSetIconExbyAtlas("Resist_Sleep", "ui23", true); break;
                case 15: BuffPic.LoadAndSetIconExbyAtlas("Resist_Demage", "ui23", true); break;
                case 16: BuffPic.LoadAndSetIconExbyAtlas("My_HitMe", "ui23", true); break;
                case 17: BuffPic.LoadAndSetIconExbyAtlas("My_CritProb", "ui23", true); break;
                case 18: BuffPic.LoadAndSetIconExbyAtlas("Resist_Poison", "ui23", true); break;
                case 19: BuffPic.LoadAndSetIconExbyAtlas("Demage_TurnHP", "ui23", true); break;
                case 20: BuffPic.LoadAndSetIconExbyAtlas("My_Escape", "ui23", true); break;
                case 21: BuffPic.LoadAndSetIconExbyAtlas("Damage_Offset", "ui23", true); break;
                case 22: BuffPic.LoadAndSetIconExbyAtlas("Negative_Resist", "ui23", true); break;
                case 23: BuffPic.LoadAndSetIconExbyAtlas("State_Sync", "ui23", true); break;
                case 4: BuffPic.LoadAndSetIconExbyAtlas("Enemy_Dizzy", "ui23", true); break;
                case 5: BuffPic.LoadAndSetIconExbyAtlas("Stone", "ui23", true); break;
                case 6: BuffPic.LoadAndSetIconExbyAtlas("Enemy_Silent", "ui23", true); break;
                case 7: BuffPic.LoadAndSetIconExbyAtlas("Enemy_Sleep", "ui23", true); break;
                default: BuffPic.gameObject.SetActive(false); break;
            }
        }
    }

    /// <summary>
    /// Looks the buff up by id in the game data table and picks the enemy-side icon from the same
    /// "ui23" atlas. Several codes map differently from SetMyBuffPic, for example type 3 gives
    /// "Enemy_Poison" here.
    /// </summary>
    private void SetEnemyBuffPic(uint BuffID, UISprite BuffPic)
    {
        _BUFFDATA_ Buff = _GAMEDATA_<uint, _BUFFDATA_>.GetData(BuffID);

        if (Buff != null)
        {
            BuffPic.gameObject.SetActive(true);
            switch (Buff.cBuffType)
            {
                case 3: BuffPic.LoadAndSetIconExbyAtlas("Enemy_Poison", "ui23", true); break;
                case 8: BuffPic.LoadAndSetIconExbyAtlas("Enemy_SpRecovery", "ui23", true); break;
                case 1: BuffPic.LoadAndSetIconExbyAtlas("Enemy_AtkBuff", "ui23", true); break;
                case 2: BuffPic.LoadAndSetIconExbyAtlas("Enemy_DefBuff", "ui23", true); break;
                case 4: BuffPic.LoadAndSetIconExbyAtlas("Enemy_Dizzy", "ui23", true); break;
                case 5: BuffPic.LoadAndSetIconExbyAtlas("Stone", "ui23", true); break;
                case 6: BuffPic.LoadAndSetIconExbyAtlas("Enemy_Silent", "ui23", true); break;
                case 7: BuffPic.LoadAndSetIconExbyAtlas("Enemy_Sleep", "ui23", true); break;
                case 17: BuffPic.LoadAndSetIconExbyAtlas("Enemy_CritProb", "ui23", true); break;
                case 19: BuffPic.LoadAndSetIconExbyAtlas("Demage_TurnHP", "ui23", true); break;
                case 20: BuffPic.LoadAndSetIconExbyAtlas("Escape_Down", "ui23", true); break;
                case 16: BuffPic.LoadAndSetIconExbyAtlas("Hit_Me_E", "ui23", true); break;
                default: BuffPic.gameObject.SetActive(false); break;
            }
        }
    }

    /// <summary>
    /// 設定狀態
    /// </summary>
    private void SetHeroState()
    {
        int SelectState = (int)this.m_State;
        // Same set of usable states as ClickHeroObj. Only a usable state combined with an unlocked
        // hero gets the full-colour look; everything else, including a locked hero in a usable
        // state, falls through to the greyed look below.
        if (this.m_State == HeroSelectWnd_Ver2.FilterResult.NONE || SelectState == 0 ||
            this.m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_EDIT_TEAM ||
            this.m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_EDIT_TEAM ||
            this.m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_PVPTEAM ||
            this.m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PVPTEAM ||
            this.m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_GUILDTEAM ||
            this.m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_GUILDTEAM ||
            this.m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PCTEAM)
        {
            if (m_ChallengeCanUse)
            {
                // Resets every colour and alpha to full, since the same object may have been
                // greyed before.
                m_StateLabel.gameObject.SetActive(false);
                m_Face.color = Color.white;
                m_Rank.color = Color.white;
                m_Rank2.color = Color.white;
                m_HeroLv.alpha = 1;
                m_FrontSkillPic.color = Color.white;
                m_BackSkillPic.color = Color.white;
                m_FrontTeamTarget.alpha = 1;
                m_BackTeamTarget.alpha = 1;
                m_FrontSkillEffect.alpha = 1;
                m_BackSkillEffect.alpha = 1;

                m_Bg.color = Color.white;


                // The label colour is changed only in the three SELECTED branches and the PC-team
                // branch that set it to red; the other states keep whatever colour the label
                // already has.
                if (this.m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_EDIT_TEAM)
                {
                    m_StateLabel.gameObject.SetActive(true);
                    m_StateLabel.text = _STRINGDATA_.GetString(1172);
                    m_StateLabel.color = Color.red;
                }
                else if (this.m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_EDIT_TEAM)
                {
                    m_StateLabel.gameObject.SetActive(true);
                    m_StateLabel.text = _STRINGDATA_.GetString(1148);
                }
                else if (this.m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PVPTEAM)
                {
                    m_StateLabel.gameObject.SetActive(true);
                    m_StateLabel.text = _STRINGDATA_.GetString(1172);
                    m_StateLabel.color = Color.red;
                }
                else if (this.m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_PVPTEAM)
                {
                    m_StateLabel.gameObject.SetActive(true);
                    m_StateLabel.text = _STRINGDATA_.GetString(1188);
                }
                else if (this.m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PCTEAM)
                {
                    m_StateLabel.gameObject.SetActive(true);
                    m_StateLabel.text = _STRINGDATA_.GetString(1172);
                    m_StateLabel.color = Color.red;
                }
                else if (this.m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_GUILDTEAM)
                {
                    m_StateLabel.gameObject.SetActive(true);
                    m_StateLabel.text = _STRINGDATA_.GetString(1172);
                    m_StateLabel.color = Color.red;
                }
                else if (this.m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_GUILDTEAM)
                {
                    m_StateLabel.gameObject.SetActive(true);
                    m_StateLabel.text = _STRINGDATA_.GetString(1148);
                }
                // Returns so that the greyed styling below is applied only to unusable or locked
                // heroes.
                return;
            }
        }

        // Greyed look: sprites turn gray and labels drop to half alpha, which marks the hero as
        // not selectable.
        m_StateLabel.gameObject.SetActive(true);

        m_Face.color = Color.gray;
        m_Rank.color = Color.gray;
        m_Rank2.color = Color.gray;
        m_HeroLv.alpha = 0.5f;
        m_FrontSkillPic.color = Color.gray;
        m_BackSkillPic.color = Color.gray;
        m_FrontTeamTarget.alpha = 0.5f;
        m_BackTeamTarget.alpha = 0.5f;
        m_FrontSkillEffect.alpha = 0.5f;
        m_BackSkillEffect.alpha = 0.5f;

        m_Bg.color = Color.gray;

        if (this.m_State == HeroSelectWnd_Ver2.FilterResult.ADVANTURE)
        {
            m_StateLabel.text = _STRINGDATA_.GetString(1147);
        }
        else if (this.m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM)
        {
            m_StateLabel.text = _STRINGDATA_.GetString(1148);
        }
        else if (this.m_State == HeroSelectWnd_Ver2.FilterResult.BINDING)
        {
            m_StateLabel.text = _STRINGDATA_.GetString(1149);
        }
        else if (this.m_State == HeroSelectWnd_Ver2.FilterResult.COST_NOT_ENOUGH)
        {
            m_StateLabel.text = _STRINGDATA_.GetString(1150);
        }
        else if (this.m_State == HeroSelectWnd_Ver2.FilterResult.ADVANTURE_STANDYBY)
        {
            m_StateLabel.text = _STRINGDATA_.GetString(1151);
        }
        else if (this.m_State == HeroSelectWnd_Ver2.FilterResult.IS_MAINHERO)
        {
            m_StateLabel.text = _STRINGDATA_.GetString(9829);
        }
        else if(m_State == HeroSelectWnd_Ver2.FilterResult.IS_COST0)
        {
            m_StateLabel.text = _STRINGDATA_.GetString(9828);
        }
        else if (m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_PCTEAM)
        {
            m_StateLabel.text = TELRELIN.GameData._STRINGDATA_.GetString(1188);
        }
        else
        {
            // Includes a locked hero whose state was one of the usable ones: the label is shown
            // but left blank.
            m_StateLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// 設定星等特效
    /// </summary>
    private void SetFaceEffect()
    {
        // Every effect is hidden first, so calling this again after a rank change leaves no stale
        // effects.
        foreach (GameObject _Obj in m_EffectObj)
        {
            _Obj.SetActive(false);
        }
        // m_HeroData must already be set by SetData; it is dereferenced without a null check.
        _HERODATA_ data = m_HeroData;
        // Each rank turns on a fixed set of effect indices, for example rank 9 turns on 0, 3 and
        // 13. Ranks 0 to 2 and any rank above 10 show none.
        switch (data.cRank)
        {
            case 0:
            case 1:
            case 2:
                break;
            case 3: m_EffectObj[7].SetActive(true); break;
            case 4: m_EffectObj[8].SetActive(true); break;
            case 5: m_EffectObj[6].SetActive(true); m_EffectObj[9].SetActive(true); break;
            case 6: m_EffectObj[1].SetActive(true); m_EffectObj[10].SetActive(true); break;
            case 7: m_EffectObj[2].SetActive(true); m_EffectObj[11].SetActive(true); break;
            case 8: m_EffectObj[4].SetActive(true); m_EffectObj[12].SetActive(true); break;
            case 9: m_EffectObj[0].SetActive(true); m_EffectObj[3].SetActive(true); m_EffectObj[13].SetActive(true); break;
            case 10:
                // At rank 10 the rank type also matters: type 0 adds indices 2, 5 and 14, type 1
                // adds 14 and 15, type 2 adds 14 and 16, and any other type shows nothing.
                switch (data.cRankType)
                {
                    case 0:
                        m_EffectObj[2].SetActive(true); m_EffectObj[5].SetActive(true); m_EffectObj[14].SetActive(true);
                        break;
                    case 1: m_EffectObj[14].SetActive(true); m_EffectObj[15].SetActive(true); break;
                    case 2: m_EffectObj[14].SetActive(true); m_EffectObj[16].SetActive(true); break;
                }
                break;
        }
    }

    /// <summary>
    /// Appends a suffix by rank type to "ball_base": type 1 gives "ball_baseN", type 2 gives
    /// "ball_baseM", and any other type, or a null m_HeroData, keeps "ball_base".
    /// </summary>
    private string GetBallBaseName()
    {
        string _spriteName = "ball_base";
        if (m_HeroData != null)
        {
            switch (m_HeroData.cRankType)
            {
                case 1: _spriteName += "N"; break;
                case 2: _spriteName += "M"; break;
                default: break;
            }
        }
        return _spriteName;
    }



    #endregion

    #region Other Function
    /// <summary>
    /// 裝備DATA轉換
    /// </summary>
    public _BUFFDATA_ ToPartBuffData(DB_EQUIP_BUFF_DATA data, out string target)
    {
        // A null equipment buff yields a null result and an empty target text.
        target = string.Empty;
        if (data == null) { return null; }
        _BUFFDATA_ Buff = new _BUFFDATA_();
        Buff.cBuffType = data.cBufftype;
        // The same fScale value goes into either the flat amount (fBuffAdd) or the scale
        // (fBuffScale), depending on what _DRAWEQUIPBUFF_.ScaleMustNoDecimal reports for this buff
        // type.
        if (_DRAWEQUIPBUFF_.ScaleMustNoDecimal(Buff.cBuffType))
        {
            Buff.fBuffAdd = data.fScale;
        }
        else
        {
            Buff.fBuffScale = data.fScale;
        }
        Buff.nBuffDur = data.nDuring;
        // Item type 2 marks the buff as not a debuff and uses target string 4411, while item type
        // 1 marks it as a debuff and uses string 4413. Any other item type leaves cDebuff at its
        // default and the target empty.
        switch (data.cItemType)
        {
            case 2: Buff.cDebuff = 0; target = _STRINGDATA_.GetString(4411); break;
            case 1: Buff.cDebuff = 1; target = _STRINGDATA_.GetString(4413); break;
        }
        return Buff;
    }
    #endregion
}
