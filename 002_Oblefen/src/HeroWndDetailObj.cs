/*
 * Shows one hero as a card in a hero selection list and reacts to taps and long presses on it. A
 * card is either made from a prefab by Create or added next to an existing card by Clone. Both
 * store the hero record, the filter state, the window type and the click callback. Given three
 * lookup tables, they also set m_ChallengeCanUse from a challenge map's flag. SetData must then be
 * called: it hooks the input events, fills the lock info, icons and stats, and then runs
 * SetHeroState and SetFaceEffect. A press held for 0.3 s opens a detail window and swallows the
 * click that follows; a shorter tap passes the card to the callback if its state allows selection.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

/// <summary>
/// 武将Wnd中的单个武将界面
/// </summary>
public class HeroWndDetailObj: MonoBehaviour
{
    /// <summary>
    /// Callback that receives the tapped card; ClickHeroObj invokes it only when the card's state,
    /// PvE HP and unlock flag allow it.
    /// </summary>
    public delegate void ClickHero(HeroWndDetailObj HeroObj);

    
    /// <summary>
    /// SetData sets m_Rank from the rank picture name and m_Rank2 from "stars_s" plus the rank
    /// number; SetHeroState tints both white or gray.
    /// </summary>
    public UISprite m_Rank;
    public UISprite m_Rank2;
    
    //点OBJ用
    public UISprite m_Face;
    public UISprite m_Background1;
    public UISprite m_Mask;
    public UISprite m_Bg;

    public UILabel m_HeroLv;
    
    public UILabel m_StateLabel;
    public UILabel m_HeroStatus;

    /// <summary>
    /// SetFaceEffect switches these on by fixed indices up to 16, so the array needs at least 17
    /// entries for rank 10 heroes.
    /// </summary>
    [HideInInspector]
	public GameObject[] m_EffectObj;

    /// <summary>
    /// Holds the local position passed to Create or Clone; Clone stores it here without moving the
    /// transform.
    /// </summary>
    [HideInInspector]
    public Vector3 m_Center;

    /// <summary>
    /// Decides both whether a tap reaches m_ClickHero and whether SetHeroState shows the card in
    /// full color or grayed out.
    /// </summary>
    [HideInInspector]
    public HeroSelectWnd_Ver2.FilterResult m_State;

    /// <summary>
    /// PVE_WND makes iPvE_HP count: at 0 the card is marked defeated and taps are ignored; other
    /// types use m_ChallengeCanUse instead.
    /// </summary>
    [HideInInspector]
    public HeroSelectWnd_Ver2.FilterType m_SelectWndType;

    /// <summary>
    /// Filled by SetData with level-based stats plus special-name and equipment bonuses;
    /// SetHeroState sets their alpha to 1 or 0.5.
    /// </summary>
    public UILabel m_HeroHP;            //hp
    public UILabel m_HeroAtk;           //atk
    public UILabel m_HeroDef;           //def
    public UILabel m_HeroCrit;          //crit
    public UILabel m_HeroCost;          //cost

    /// <summary>
    /// Only the outline effectColor of these titles is changed, white when the card is usable and
    /// gray otherwise.
    /// </summary>
    public UILabel m_HeroHPTitle;       
    public UILabel m_HeroAtkTitle;      
    public UILabel m_HeroDefTitle;     
    public UILabel m_HeroCritTitle;     
    public UILabel m_HeroCostTitle;             

    /// <summary>
    /// 解锁条件可选择判断
    /// </summary>
    [HideInInspector]
    public bool m_ChallengeCanUse = true;

    //解锁条件
    public UISprite m_LockPic;
    /// <summary>
    /// When the card is locked, shows a formatted string that contains the name of the map in
    /// m_DBBeforeMap.
    /// </summary>
    public UILabel m_BeforeMapLabel;
    /// <summary>
    /// Replaced by the record found in Create or Clone; its uMapID names the map shown in the lock
    /// label and in the alert.
    /// </summary>
    DB_CHALLENGEMAP_DATA m_DBBeforeMap = new DB_CHALLENGEMAP_DATA();

    //详细点击OBJ
    public GameObject m_HeroClickObj;
    public GameObject m_DefeatMarkObj;				//溃败效果obj

    /// <summary>
    /// Set by Create or Clone; when it is null, taps do nothing.
    /// </summary>
    public ClickHero m_ClickHero;

    //武将DB数据
    public DB_HERO_DATA m_HeroDBData;
    //武将XML数据
    public _HERODATA_ m_HeroData;
    /// <summary>
    /// Set to true when the press timer starts and cleared by any drag; the timer opens the detail
    /// window only if it is still true after the delay.
    /// </summary>
    bool m_bPressState;
    /// <summary>
    /// Reset to false on press down and set to true once the press has lasted 0.3 s; the click
    /// handler in SetData drops the click while it is true.
    /// </summary>
    bool IsPressLong;
    /// <summary>
    /// Handle of the running press timer, kept so that a release can stop it.
    /// </summary>
    Coroutine temp;

    /// <summary>
    /// Clearing the flag stops the detail window from opening, but IsPressLong is still set after
    /// 0.3 s.
    /// </summary>
    private void OnDragEvt(GameObject go,Vector2 v2)
    {
		//拖动的时候，清除长按状态
        m_bPressState = false;
    }
    /// <summary>
    /// Press down restarts the 0.3 s timer. A release before the timer ends stops it, so
    /// IsPressLong stays false and the click goes through.
    /// </summary>
    private void OnPressEvt(GameObject go, bool state)
    {

        if (state)
        {
            IsPressLong = false;
            temp= StartCoroutine(OnPressEvtCo());
        }
        else 
        {
            if (temp!=null)
            {
                StopCoroutine(temp);
            }
            
        }
    }
    /// <summary>
    /// Waits 0.3 s and then opens the hero detail window, unless a drag has happened in the
    /// meantime.
    /// </summary>
    private IEnumerator OnPressEvtCo()
    {
        m_bPressState = true;
        yield return new WaitForSeconds(0.3f);
        // IsPressLong is set before the drag check, so a long press swallows its click even when a
        // drag cancelled the detail window.
        IsPressLong = true;
        if (!m_bPressState)
        {
            yield break;
        }
        // The detail window opens only while NewHandWnd.m_Self is null.
        if (NewHandWnd.m_Self == null)
        {
            //点击显示武将详细
            if (GeneralWnd<HeroDetailWnd>.m_Self != null)
            {
                // Any detail window already open is destroyed first, so only one exists at a time.
                HeroDetailWnd.DestroyWnd();
            }

            if (this.m_HeroDBData != null && this.m_HeroDBData != null)
            {
                // For a hero owned by the local player, the record is refreshed by lUniqID from
                // the player's hero list. The fresh record also replaces this card's m_HeroDBData.
                // Heroes of other accounts keep the record they were passed.
                if (this.m_HeroDBData.lAccID == GData.PlayerParams.m_SelfData.login_id)
                {
                    var HeroDBData = GData.PlayerParams.GetHeroDataBylUniqID(m_HeroDBData.lUniqID);
                    if (HeroDBData != null)
                    {
                        this.m_HeroDBData = HeroDBData;
                    }
                }
                HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0, 0, -1350), m_HeroDBData, true, true, false);
            }
        }
    }

    /// <summary>
    /// Forwards a tap to m_ClickHero after checking that the component is enabled, the callback is
    /// set, the state is selectable and the window rules pass.
    /// </summary>
    private void ClickHeroObj(GameObject obj)
    {
        if (this.enabled == false)
            return;
        if (this.m_ClickHero != null)
        {
            // The same state list that SetHeroState shows in full color; a raw value of 0 also
            // passes. Any other state ignores the tap silently.
            if (m_State == HeroSelectWnd_Ver2.FilterResult.NONE
                || m_State == 0
                || m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_EDIT_TEAM
                || m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_EDIT_TEAM
                || m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_PVPTEAM
                || m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PVPTEAM
                || m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_GUILDTEAM
                || m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_GUILDTEAM
                || m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PCTEAM)
            {

                // In the PvE window only iPvE_HP matters: a hero at 0 cannot be picked and
                // m_ChallengeCanUse is not checked.
                if (m_SelectWndType == HeroSelectWnd_Ver2.FilterType.PVE_WND)
                {
                    if (m_HeroDBData.iPvE_HP == 0)
                    {
                        return;
                    }
                    this.m_ClickHero(this);
                }
                else {
                    if (this.m_ChallengeCanUse)
                    {
                        this.m_ClickHero(this);
                    }
                    else
                    {
                        // A locked card is never passed to the callback; instead an alert is
                        // shown, formatted with the map name from m_DBBeforeMap.
                        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), String.Format(_STRINGDATA_.GetString(10624), _GAMEDATA_<uint, _CHALLENGEMAPDATA_>.GetData(m_DBBeforeMap.uMapID).pName), null, false);
                    }
                }
                
            }
        }
    }

    #region 静态函数

    /// <summary>
    /// 创建一份武将信息（当然单个武将Data会根据外面数据传进来，这是传入的整个队伍的数据）
    /// </summary>
    /// <param name="parentTrans"></param>
    /// <param name="localPos">Local pos.</param>
    /// <param name="heroDBData">Hero data.</param>
	public static HeroWndDetailObj Create(Transform parentTrans, Vector3 localPos, DB_HERO_DATA heroDBData, 
        HeroSelectWnd_Ver2.FilterResult filterType,
        HeroSelectWnd_Ver2.FilterType SelectWndType,
        ClickHero clickHero,Dictionary<uint, int> heros = null, Dictionary<int, uint> maps= null ,Dictionary<uint, DB_CHALLENGEMAP_DATA> db_maps=null)
    {
        // Loads a fresh instance of the prefab from the ResGUI/HeroWnd/ resources and takes its
        // HeroWndDetailObj component.
        HeroWndDetailObj obj = GData.dataLoadManager.LoadObject("HeroWndDetailObj", "ResGUI/HeroWnd/").GetComponent<HeroWndDetailObj>();

        obj.transform.parent = parentTrans;
        obj.transform.localPosition = localPos;
        obj.m_HeroDBData = heroDBData;
        obj.m_Center = localPos;
        obj.m_ClickHero = clickHero;
        obj.m_State = filterType;
        obj.m_SelectWndType = SelectWndType;
        //为了拖动进行的设置
        obj.m_HeroClickObj.gameObject.AddComponent<UIDragPanelContents>();

        // Activates the card through NGUITools before the unlock lookup; the visuals stay unset
        // until SetData runs.
        NGUITools.SetActive(obj.gameObject, true);
        
        //解锁判断设置
        if (heros != null && maps != null && db_maps != null)
        {
            // Lookup chain: uXID gives an int through heros, that int gives a map id through maps,
            // and the map id gives a record through db_maps. A miss at any step leaves
            // m_ChallengeCanUse at true and m_DBBeforeMap at its default.
            int num = 0;
            if (heros.TryGetValue(heroDBData.uXID, out num))
            {

                uint mapid = 0;
                if (maps.TryGetValue(num, out mapid))
                {
                    DB_CHALLENGEMAP_DATA data = new DB_CHALLENGEMAP_DATA();
                    if (db_maps.TryGetValue(mapid, out data))
                    {
                        obj.m_DBBeforeMap = data;
                        // num2 is 2^1 = 2, so the test reads bit 1 of nConditionFlag. For example,
                        // flag 3 gives 3 & 2 = 2, so the card is usable; flag 1 gives 1 & 2 = 0,
                        // so it is locked.
                        uint num2 = Convert.ToUInt32(Math.Pow(2, (double)1.0));
                        if ((data.nConditionFlag & (long)num2) != 0)
                        {
                            obj.m_ChallengeCanUse = true;
                        }
                        else
                        {
                            obj.m_ChallengeCanUse = false;
                        }
                    }
                }
            }
        }
        else {
            // Without all three tables the lock picture is hidden here; SetData also hides it,
            // because the flag stays true.
            obj.m_LockPic.gameObject.SetActive(false);
        }
        


        return obj;
    }

    /// <summary>
    /// 用于克隆武将UI，通过Clone的武将UI Detail不可点击（用于战斗失败魔晶选择取消），
    /// objPosition为在Parent中的位置，clickFeedback点击武将之后，执行
    /// </summary>
	public static HeroWndDetailObj Clone(HeroWndDetailObj src, Vector3 localPos, DB_HERO_DATA heroDBData,
        HeroSelectWnd_Ver2.FilterResult filterType,
		HeroSelectWnd_Ver2.FilterType SelectWndType,
        ClickHero clickHero, Dictionary<uint, int> heros = null, Dictionary<int, uint> maps = null, Dictionary<uint, DB_CHALLENGEMAP_DATA> db_maps = null)
    {
        // Adds a second HeroWndDetailObj to src's own GameObject. Every widget reference below is
        // copied, so both components drive the same widgets. No drag component is added and no
        // prefab is loaded.
        HeroWndDetailObj obj = src.gameObject.AddComponent<HeroWndDetailObj>();

		obj.m_Rank = src.m_Rank;
		obj.m_Rank2 = src.m_Rank2;
		obj.m_Face = src.m_Face;
        obj.m_Background1 = src.m_Background1;
        obj.m_Mask = src.m_Mask;

			
		obj.m_HeroLv = src.m_HeroLv;
		obj.m_StateLabel = src.m_StateLabel;
		obj.m_HeroStatus = src.m_HeroStatus;

		obj.m_EffectObj = src.m_EffectObj;
		// This copy of m_Center is overwritten by localPos further down.
		obj.m_Center = src.m_Center;
			
		obj.m_HeroClickObj = src.m_HeroClickObj;

		obj.m_HeroHP = src.m_HeroHP;
		obj.m_HeroAtk = src.m_HeroAtk;
		obj.m_HeroDef = src.m_HeroDef;
		obj.m_HeroCrit = src.m_HeroCrit;
		obj.m_HeroCost = src.m_HeroCost;
		obj.m_Bg = src.m_Bg;

		obj.m_HeroHPTitle = src.m_HeroHPTitle;
		obj.m_HeroAtkTitle = src.m_HeroAtkTitle;
		obj.m_HeroDefTitle = src.m_HeroDefTitle;
		obj.m_HeroCritTitle = src.m_HeroCritTitle;
		obj.m_HeroCostTitle = src.m_HeroCostTitle;

        //解锁条件
        obj.m_LockPic = src.m_LockPic;
        obj.m_BeforeMapLabel = src.m_BeforeMapLabel;
        obj.m_DefeatMarkObj = src.m_DefeatMarkObj;

      	//点击OBJ用
		obj.m_Center = localPos;
		obj.m_State = filterType;
		//武将DB数据
		obj.m_HeroDBData = heroDBData;
		obj.m_ClickHero = clickHero;
		obj.m_SelectWndType = SelectWndType;

        //解锁判断设置
        if (heros != null && maps != null && db_maps != null)
        {
            // Same unlock lookup and bit-1 test as in Create.
            int num = 0;
            if (heros.TryGetValue(heroDBData.uXID, out num))
            {

                uint mapid = 0;
                if (maps.TryGetValue(num, out mapid))
                {
                    DB_CHALLENGEMAP_DATA data = new DB_CHALLENGEMAP_DATA();
                    if (db_maps.TryGetValue(mapid, out data))
                    {
                        obj.m_DBBeforeMap = data;
                        uint num2 = Convert.ToUInt32(Math.Pow(2, (double)1.0));
                        if ((data.nConditionFlag & (long)num2) != 0)
                        {
                            obj.m_ChallengeCanUse = true;
                        }
                        else
                        {
                            obj.m_ChallengeCanUse = false;
                        }
                    }
                }
            }
        }
        else {
            obj.m_LockPic.gameObject.SetActive(false);
        }
        return obj;
    }

    #endregion

    /// <summary>
    /// Must run after Create or Clone, because it reads m_HeroDBData, m_State, m_SelectWndType and
    /// m_ChallengeCanUse set there.
    /// </summary>
    public void SetData()
    {

        // onClick is assigned and so replaces any earlier click handler, while the press and drag
        // handlers below are appended with +=.
        UIEventListener.Get(m_HeroClickObj.gameObject).onClick = (go) =>
        {
            if (IsPressLong)
            {
                return;
            }
            ClickHeroObj(null);
        };

        UIEventListener.Get(m_HeroClickObj.gameObject).onPress += OnPressEvt;
        UIEventListener.Get(m_HeroClickObj.gameObject).onDrag += OnDragEvt;

        // Wraps the DB record to get the XML data, level, awaken setting and group data used
        // below.
        ProtoHero hero = new ProtoHero(this.m_HeroDBData);
        if (hero == null)
            return;
        
        //武将解锁条件数据
        if (m_ChallengeCanUse)
        {
            // Hides the lock picture and clears the label when unlocked; when locked, shows the
            // picture and formats the label with the map name.
            m_LockPic.gameObject.SetActive(false);
            m_BeforeMapLabel.text = string.Empty;
        }
        else { 
            m_LockPic.gameObject.SetActive(true);
            m_BeforeMapLabel.text = String.Format( _STRINGDATA_.GetString(10623), _GAMEDATA_<uint, _CHALLENGEMAPDATA_>.GetData(m_DBBeforeMap.uMapID).pName);
        }
        


        //设置武将的UI
        m_HeroData = hero.XmlData;
        // The face icon depends on both the template id and the awaken setting.
        var iconPic = GData.PlayerParams.GetGroupCharaPic(hero.uXID,hero.bAwakeSet);
        m_Face.LoadAndSetIconExbyMercBall(iconPic, hero.GroupData.pBallPath, null,null);
        m_HeroLv.text = string.Format(_STRINGDATA_.GetString(179), hero.nLevel);
        
        // For example, cRank 5 gives the star sprite "stars_s5"; MakePixelPerfect then resizes
        // that sprite to its native size.
        m_Rank.spriteName = _HERODATA_.GetPicName(hero.XmlData.cRank, GData.GetCountryString());
        m_Rank2.spriteName = "stars_s" + hero.XmlData.cRank;
        m_Rank2.MakePixelPerfect();

        m_Mask.spriteName = TransData.AttribBallName(hero.XmlData.cAttrib);
        
        // Names the GameObject after the hero's unique id.
        this.gameObject.name = m_HeroDBData.lUniqID.ToString();

        
		// Background sprite from the "uiHeroBall" atlas, named by GetBallBaseName from cRankType.
		m_Background1.LoadAndSetIconExbyAtlas(GetBallBaseName(), "uiHeroBall", true);


        //武将属性数据
        int nSpHP = 0;
        int nSpDEF = 0;
        int nSpATK = 0;

        // Built only from the template id and level, so its values are base stats for that level;
        // bonuses are added below.
        ProtoHero newHero = new ProtoHero(hero.uXID, hero.nLevel, CTeamPos.None);
        _SPECIALNAMEDATA_ sPName = _GAMEDATA_<uint, _SPECIALNAMEDATA_>.GetData(m_HeroDBData.uSPNameXID);
        // Each special-name bonus is 0 when there is no record for uSPNameXID.
        nSpHP = (sPName == null || sPName.iEffectHP == 0) ? 0 : sPName.iEffectHP;
        nSpATK = (sPName == null || sPName.iEffectATK == 0) ? 0 : sPName.iEffectATK;
        nSpDEF = (sPName == null || sPName.iEffectDEF == 0) ? 0 : sPName.iEffectDEF;

        // Equipment records looked up by the ids stored in the hero record.
        _EQUIPDATA_ weapon = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(m_HeroDBData.uWeapon);
        _EQUIPDATA_ armor = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(m_HeroDBData.uArmor);

        // Per-stat values taken from the record and passed, together with the weapon and armor
        // records, into the bonus calculation.
        uint WREINHP = m_HeroDBData.uWReinHP;
        uint WREINATK = m_HeroDBData.uWReinATK;
        uint WREINDEF = m_HeroDBData.uWReinDEF;
        uint WREINCRIT = m_HeroDBData.uWReinCRIT;

        uint AREINHP = m_HeroDBData.uAReinHP;
        uint AREINATK = m_HeroDBData.uAReinATK;
        uint AREINDEF = m_HeroDBData.uAReinDEF;
        uint AREINCRIT = m_HeroDBData.uAReinCRIT;

        // Shown stat = level base + special-name bonus + equipment bonus from both pieces and
        // their reinforcement values (self 0: the call gives the bonus without the base). weapon
        // and armor are read without null checks, so both equipment records must exist.
        int nhp = newHero.nHPMaxWithLevel + nSpHP + CalculationsData.GetHeroAttributeWithEquip(3, newHero.nHPMaxWithLevel, WREINHP, AREINHP,
                                                weapon.fHPRate, armor.fHPRate, weapon.nHP, armor.nHP, 0);
        int natk = newHero.nAtkWithLevel + nSpATK + CalculationsData.GetHeroAttributeWithEquip(1, newHero.nAtkWithLevel, WREINATK, AREINATK,
                                                weapon.fATKRate, armor.fATKRate, weapon.nATK, armor.nATK, 0);
        int ndef = newHero.nDefWithLevel + nSpDEF + CalculationsData.GetHeroAttributeWithEquip(2, newHero.nDefWithLevel, WREINDEF, AREINDEF,
                                                weapon.fDEFRate, armor.fDEFRate, weapon.nDEF, armor.nDEF, 0);
        // Crit uses the float overload without a stat type code, and no special-name bonus is
        // added.
        float ncrit = newHero.fCritWithLevel + CalculationsData.GetHeroAttributeWithEquip(newHero.fCritWithLevel, WREINCRIT, AREINCRIT,
                                                weapon.fCRIT, armor.fCRIT, 0);

        m_HeroHP.text = nhp.ToString();
        m_HeroAtk.text = natk.ToString();
        m_HeroDef.text = ndef.ToString();
        // Crit is a fraction; for example, 0.15 is shown as 15 followed by "%".
        m_HeroCrit.text = (ncrit * 100.0f).ToString() + "%";
        m_HeroCost.text = hero.XmlData.uCost.ToString();
        if (m_SelectWndType == HeroSelectWnd_Ver2.FilterType.PVE_WND)
        {
            // The defeat mark uses the same iPvE_HP == 0 test that blocks taps in ClickHeroObj;
            // other window types always hide it.
            m_DefeatMarkObj.SetActive(m_HeroDBData.iPvE_HP == 0 ? true : false);
        }
        else { m_DefeatMarkObj.SetActive(false); }
        // SetHeroState then repaints the widgets filled above according to the state and the lock
        // flag.
        SetHeroState();

        SetFaceEffect();
        
    }

    /// <summary>
    /// 根据武将的不同状态设置武将UI的状态（背景及是否显示状态出来）
    /// </summary>
    void SetHeroState()
    {
        // A selectable state with the unlock condition met gives full color and returns early,
        // with a label only for team states. Everything else falls through to the gray block.
        if (m_State == HeroSelectWnd_Ver2.FilterResult.NONE
            || m_State == 0
            || m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_EDIT_TEAM
            || m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_EDIT_TEAM
            || m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_PVPTEAM
            || m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PVPTEAM
            || m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_GUILDTEAM
            || m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_GUILDTEAM
			|| m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PCTEAM)
        {
            // A locked card is grayed out even when its state is selectable.
            if (m_ChallengeCanUse)
            {
                m_StateLabel.gameObject.SetActive(false);
                m_Face.color = Color.white;
                m_Rank.color = Color.white;
                m_Rank2.color = Color.white;

                m_HeroLv.alpha = 1.0f;
                m_HeroHP.alpha = 1.0f;
                m_HeroAtk.alpha = 1.0f;
                m_HeroDef.alpha = 1.0f;
                m_HeroCrit.alpha = 1.0f;
                m_HeroCost.alpha = 1.0f;
                m_Bg.color = Color.white;

                m_HeroHPTitle.effectColor = new Color(1, 1, 1, 1);
                m_HeroAtkTitle.effectColor = new Color(1, 1, 1, 1);
                m_HeroDefTitle.effectColor = new Color(1, 1, 1, 1);
                m_HeroCritTitle.effectColor = new Color(1, 1, 1, 1);
                m_HeroCostTitle.effectColor = new Color(1, 1, 1, 1);

                // Selected states show string 1172 in red. In-team states show their own string
                // without changing the label color.
                if (m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_EDIT_TEAM)
                {
                    m_StateLabel.gameObject.SetActive(true);
                    m_StateLabel.text = _STRINGDATA_.GetString(1172);
                    m_StateLabel.color = Color.red;
                }
                else if (m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_EDIT_TEAM)
                {
                    m_StateLabel.gameObject.SetActive(true);
                    m_StateLabel.text = _STRINGDATA_.GetString(1148);
                }
                else if (m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PVPTEAM)
                {
                    m_StateLabel.gameObject.SetActive(true);
                    m_StateLabel.text = _STRINGDATA_.GetString(1172);
                    m_StateLabel.color = Color.red;
                }
                else if (m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_PVPTEAM)
                {
                    m_StateLabel.gameObject.SetActive(true);
                    m_StateLabel.text = _STRINGDATA_.GetString(1188);
                }
                else if (m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PCTEAM)
                {
                    m_StateLabel.gameObject.SetActive(true);
                    m_StateLabel.text = _STRINGDATA_.GetString(1172);
                    m_StateLabel.color = Color.red;
                }
                else if (m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_GUILDTEAM)
                {
                    m_StateLabel.gameObject.SetActive(true);
                    m_StateLabel.text = _STRINGDATA_.GetString(1172);
                    m_StateLabel.color = Color.red;
                }
                else if (m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_GUILDTEAM)
                {
                    m_StateLabel.gameObject.SetActive(true);
                    m_StateLabel.text = _STRINGDATA_.GetString(1148);
                }
                return;
            }

            
        }
        
        // Gray block: face, rank and background turn gray, the numbers drop to half alpha and the
        // titles get gray outlines.
        m_StateLabel.gameObject.SetActive(true);
        m_Face.color = Color.gray;
        m_Rank.color = Color.gray;
        m_Rank2.color = Color.gray;

        m_HeroLv.alpha = 0.5f;
        m_HeroHP.alpha = 0.5f;
        m_HeroAtk.alpha = 0.5f;
        m_HeroDef.alpha = 0.5f;
        m_HeroCrit.alpha = 0.5f;
        m_HeroCost.alpha = 0.5f;

        m_HeroHPTitle.effectColor = new Color(0.5f, 0.5f, 0.5f, 1);
        m_HeroAtkTitle.effectColor = new Color(0.5f, 0.5f, 0.5f, 1);
        m_HeroDefTitle.effectColor = new Color(0.5f, 0.5f, 0.5f, 1);
        m_HeroCritTitle.effectColor = new Color(0.5f, 0.5f, 0.5f, 1);
        m_HeroCostTitle.effectColor = new Color(0.5f, 0.5f, 0.5f, 1);

        m_Bg.color = Color.gray;
        // Chooses the label text by state; any state not listed here gets an empty label.
        if (m_State == HeroSelectWnd_Ver2.FilterResult.ADVANTURE)
        {
            m_StateLabel.text = _STRINGDATA_.GetString(1147);
        }
        else if (m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM)
        {
            m_StateLabel.text = _STRINGDATA_.GetString(1148);
        }
        else if (m_State == HeroSelectWnd_Ver2.FilterResult.BINDING)
        {
            m_StateLabel.text = _STRINGDATA_.GetString(1149);
        }
        else if (m_State == HeroSelectWnd_Ver2.FilterResult.COST_NOT_ENOUGH)
        {
            m_StateLabel.text = _STRINGDATA_.GetString(1150);
        }
        else if (m_State == HeroSelectWnd_Ver2.FilterResult.ADVANTURE_STANDYBY)
        {
            m_StateLabel.text = _STRINGDATA_.GetString(1151);
        }
        else if (m_State == HeroSelectWnd_Ver2.FilterResult.IS_MAINHERO)
        {
            m_StateLabel.text = _STRINGDATA_.GetString(9829);
        }
        else if (m_State == HeroSelectWnd_Ver2.FilterResult.IS_COST0)
        {
            m_StateLabel.text = _STRINGDATA_.GetString(9828);
        }
        else if (m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_PCTEAM)
        {
            m_StateLabel.text = _STRINGDATA_.GetString(1188);
        }
        else
        {
            m_StateLabel.text = string.Empty;
        }
        
    }

	/// <summary>
	/// For example, cRankType 1 gives "ball_baseN", 2 gives "ball_baseM", and any other value or a
	/// null m_HeroData gives "ball_base".
	/// </summary>
	private string GetBallBaseName()
	{
		string name = "ball_base";
		if(m_HeroData != null)
		{
			switch (m_HeroData.cRankType)
			{
			case 1:	name += "N"; break;
			case 2:	name += "M"; break;
			default: break;
			}
		}
		return name;
	}

    //设置头像特效
    public void SetFaceEffect()
    {
        // Every effect is switched off first, so a card that is filled again keeps no effect from
        // its earlier rank.
        foreach (GameObject go in m_EffectObj)
        {
            go.SetActive(false);
        }
        _HERODATA_ _data = m_HeroData;
        // Ranks 1 and 2 and any rank outside 1–10 show no effect. Ranks 3–9 each switch on fixed
        // indices. m_HeroData is read without a null check, so SetData must have set it.
        switch (_data.cRank)
        {
            case 1:
            case 2:
                //蓝,绿
                break;
            case 3:
                //黄
                m_EffectObj[7].SetActive(true);
                break;
            case 4:
                //紫
                m_EffectObj[8].SetActive(true);
                break;
            case 5:
                //孔雀
                m_EffectObj[6].SetActive(true);
                m_EffectObj[9].SetActive(true);
                break;
            case 6:
                //6火黄
                m_EffectObj[1].SetActive(true);
                m_EffectObj[10].SetActive(true);
                break;
            case 7:
                //7土绿
                m_EffectObj[2].SetActive(true);
                m_EffectObj[11].SetActive(true);
                break;
            case 8:
                //8金银
                m_EffectObj[4].SetActive(true);
                m_EffectObj[12].SetActive(true);
                break;
            case 9:
                //9水紫
                m_EffectObj[0].SetActive(true);
                m_EffectObj[3].SetActive(true);
                m_EffectObj[13].SetActive(true);
                break;
            case 10:
                {
                    // Rank 10 picks its effects by cRankType 0, 1 or 2; any other cRankType leaves
                    // all effects off. Index 14 is shared by all three cases.
                    switch (_data.cRankType)
                    {
                            //Ⅲ阶段
                        case 0:
                            m_EffectObj[2].SetActive(true);
                            m_EffectObj[5].SetActive(true);
                            m_EffectObj[14].SetActive(true);
                            break;
                            //Ⅱ阶段
                        case 1:
                            m_EffectObj[14].SetActive(true);
                            m_EffectObj[15].SetActive(true);
                            break;
                            //Ⅰ阶段
                        case 2:
                            m_EffectObj[14].SetActive(true);
                            m_EffectObj[16].SetActive(true);
                            break;
                    }
                }
                break;
        }
    }
}
