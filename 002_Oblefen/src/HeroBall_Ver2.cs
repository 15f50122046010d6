/*
 * Drives one hero ball in a hero selection list. Create loads the ball prefab, or Clone adds this
 * component to an existing ball and copies its widget references; either one records the hero, the
 * click callback and a filter state, and uses three lookup tables to decide whether the hero is
 * locked behind a challenge map. SetData must then be called to hook up input and to fill the
 * face, level, rank, status text, state label and rank effects. A tap passes the ball to
 * m_ClickHero, or shows an alert naming the required map when the hero is locked. Holding for 0.3
 * seconds opens a HeroDetailWnd instead and swallows the tap that follows on release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class HeroBall_Ver2 : MonoBehaviour
{
    public UISprite m_Rank;
    public UISprite m_Rank2;
    public UISprite m_Face;
    public UISprite m_Background1;
    public UISprite m_Mask;
    public UISprite m_LockPic;
    public UILabel m_HeroLv;
    public UILabel m_StateLabel;
    public UILabel m_HeroStatus;
    /// <summary>
    /// Holds the local position the ball was created at; Create and Clone both set it.
    /// </summary>
    public Vector3 m_Center;
    /// <summary>
    /// Per-player hero record the ball shows; Create or Clone sets it, and a long press may swap it
    /// for a fresher copy from player params.
    /// </summary>
    public DB_HERO_DATA m_HeroDBData;
    /// <summary>
    /// Static hero definition taken from ProtoHero in SetData; SetFaceEffect and GetBallBaseName
    /// read its rank fields, so they depend on SetData having run.
    /// </summary>
    public _HERODATA_ m_HeroData;
    /// <summary>
    /// SetFaceEffect reads this array at fixed positions, and rank 10 heroes use index 16, so the
    /// array needs at least 17 entries for them.
    /// </summary>
    public GameObject[] m_EffectObj;
    public UIImageButton m_HeroClickObj;
    //功能用，基本上一定要。
    public delegate void ClickHero(HeroBall_Ver2 HeroObj);
    public ClickHero m_ClickHero;
    [HideInInspector]
    public bool m_ChallengeCanUse = true;
    [HideInInspector]
    public bool m_bSelect;
    [HideInInspector]
    public HeroSelectWnd_Ver2.FilterResult m_State;
    /// <summary>
    /// Challenge map record that Create or Clone found for this hero; its uMapID supplies the map
    /// name shown in the lock label and in the alert.
    /// </summary>
    private DB_CHALLENGEMAP_DATA m_DBBeforeMap = new DB_CHALLENGEMAP_DATA();
    public UILabel m_BeforeMapLabel;
    /// <summary>
    /// Set by any drag on the ball; while true NewHandUseClickPos1HeroBall does nothing.
    /// </summary>
    private bool m_bDragState;
    #region 长按
    private bool m_bPressState = false;
    /// <summary>
    /// Set after the 0.3 s delay of a press and reset when the next press starts; the onClick
    /// handler in SetData ignores the click while it is true, so releasing a long press does not
    /// also select the hero.
    /// </summary>
    private bool IsPressLong = false;
    /// <summary>
    /// Handle of the running long-press coroutine, kept so that release can stop it.
    /// </summary>
    private Coroutine temp;
    /// <summary>
    /// Dragging clears the press flag, so a press that turns into a scroll never opens the detail
    /// window.
    /// </summary>
    void OnDragEvt(GameObject go, Vector2 v2)
    {
        m_bPressState = false;
        m_bDragState = true;
    }
    /// <summary>
    /// Press down resets the long-press flag and starts the timer; release stops the timer, so a
    /// release before 0.3 s leaves IsPressLong false and lets the click through.
    /// </summary>
    void OnPressEvt(GameObject go, bool state)
    {
        if (state)
        {
            IsPressLong = false;
            temp = StartCoroutine(OnPressEvtCo());
        }
        else if (temp != null)
        {
            StopCoroutine(temp);
        }
    }
    /// <summary>
    /// Marks the press as active, waits 0.3 s, then flags it as long even if it was dragged, and
    /// opens the detail window only if no drag cleared m_bPressState.
    /// </summary>
    IEnumerator OnPressEvtCo()
    {
        m_bPressState = true;

        yield return new WaitForSeconds(0.3f);

        IsPressLong = true;

        if (!m_bPressState)
        {
            yield break;
        }

        // No detail window is opened while NewHandWnd exists.
        if (NewHandWnd.m_Self == null)
        {
            // Any open HeroDetailWnd is destroyed first, so only one is shown.
            if (GeneralWnd<HeroDetailWnd>.m_Self != null)
            {
                GeneralWnd<HeroDetailWnd>.DestroyWnd();
            }
            if (m_HeroDBData != null)
            {
                // For the player's own heroes the record is refreshed from player params by unique
                // ID; if no match is found the stored record is kept.
                if (m_HeroDBData.lAccID == GData.PlayerParams.m_SelfData.login_id)
                {
                    DB_HERO_DATA t_HeroDBData = GData.PlayerParams.GetHeroDataBylUniqID(m_HeroDBData.lUniqID);
                    if (t_HeroDBData != null)
                    {
                        m_HeroDBData = t_HeroDBData;
                    }
                }

                HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0, 0, -1350f), m_HeroDBData, true);
                // Puts the click button back on its normal sprite and resizes it to that sprite.
                m_HeroClickObj.target.spriteName = m_HeroClickObj.normalSprite;
                m_HeroClickObj.target.MakePixelPerfect();
            }
        }
    }
    #endregion
    /// <summary>
    /// Invokes the callback only for an undragged ball in the NONE or default state; unlike
    /// ClickHeroObj it ignores m_ChallengeCanUse and enabled.
    /// </summary>
    public void NewHandUseClickPos1HeroBall()
    {
        if (m_bDragState == false && m_ClickHero != null)
        {
            if (m_State == HeroSelectWnd_Ver2.FilterResult.NONE || m_State == default(HeroSelectWnd_Ver2.FilterResult))
            {
                m_ClickHero(this);
            }
        }
    }
    /// <summary>
    /// Tap handler: does nothing when the component is disabled or no callback is set, and acts
    /// only for the listed states; any other state, such as IN_TEAM, ignores the tap.
    /// </summary>
    void ClickHeroObj(GameObject obj)
    {
        if (enabled == false)
        {
            return;
        }
        if (m_ClickHero != null)
        {
            if (m_State == HeroSelectWnd_Ver2.FilterResult.NONE || m_State == default(HeroSelectWnd_Ver2.FilterResult) ||
                                       m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_EDIT_TEAM ||
                                       m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_EDIT_TEAM ||
                                       m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_PVPTEAM ||
                                       m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PVPTEAM ||
                                       m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_GUILDTEAM ||
                                       m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_GUILDTEAM ||
                                       m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PCTEAM)
            {
                // A locked hero shows an alert formatted with the name of the map in m_DBBeforeMap
                // instead of being passed to the callback.
                if (m_ChallengeCanUse == true)
                {
                    m_ClickHero(this);
                }
                else
                {
                    AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300f), string.Format(_STRINGDATA_.GetString(10624), _GAMEDATA_<uint, _CHALLENGEMAPDATA_>.GetData(m_DBBeforeMap.uMapID).pName));
                }
            }
        }
    }
    /// <summary>
    /// Loads and places a new ball but does not fill it, so SetData has to be called afterwards.
    /// The three optional dictionaries form a chain: the hero's uXID maps to an int key, that key
    /// maps to a map ID, and that map ID maps to its challenge record.
    /// </summary>
    public static HeroBall_Ver2 Create(Transform parentTrans, Vector3 localPos, DB_HERO_DATA heroDBData, ClickHero clickHero, HeroSelectWnd_Ver2.FilterResult filterType, Dictionary<uint,int> heros = null, Dictionary<int,uint> maps = null, Dictionary< uint,DB_CHALLENGEMAP_DATA> db_maps = null)
    {
        HeroBall_Ver2 t_Obj = GData.dataLoadManager.LoadObject("HeroBall_Ver2", "ResGUI/HeroWnd/").GetComponent<HeroBall_Ver2>();
        t_Obj.transform.parent = parentTrans;
        t_Obj.transform.localPosition = localPos;
        t_Obj.m_HeroDBData = heroDBData;
        // Adds NGUI's UIDragPanelContents to the click button so that drags on it reach the
        // enclosing draggable panel.
        t_Obj.m_HeroClickObj.gameObject.AddComponent<UIDragPanelContents>();
        NGUITools.SetActive(t_Obj.gameObject, true);
        t_Obj.m_Center = localPos;
        t_Obj.m_ClickHero = clickHero;
        t_Obj.m_State = filterType;
        // All three tables must be given for the lock check; if any lookup misses,
        // m_ChallengeCanUse keeps its current value, which is true for a freshly loaded ball.
        if (heros != null  && maps != null && db_maps != null)
        {
            int t_nMapID = 0;
            if (heros.TryGetValue(heroDBData.uXID, out t_nMapID))
            {
                uint t_uMapID = 0;
                if (maps.TryGetValue(t_nMapID, out t_uMapID))
                {
                    DB_CHALLENGEMAP_DATA t_Data = new DB_CHALLENGEMAP_DATA();
                    if (db_maps.TryGetValue(t_uMapID, out t_Data))
                    {
                        t_Obj.m_DBBeforeMap = t_Data;
                        // Pow(2, 1) gives 2, so the test reads bit 1 of nConditionFlag: a flag of
                        // 6 (binary 110) leaves the hero usable, and a flag of 5 (binary 101)
                        // locks it.
                        uint t_nFlag = (uint)System.Convert.ToUInt32(System.Math.Pow(2, 1));
                        if ((t_Data.nConditionFlag & t_nFlag) != 0)
                        {
                            t_Obj.m_ChallengeCanUse = true;
                        }
                        else
                        {
                            t_Obj.m_ChallengeCanUse = false;
                        }
                    }
                }
            }
        }
        else
        {
            // Without the tables the lock picture is hidden and no lock check is made.
            t_Obj.m_LockPic.gameObject.SetActive(false);
        }
        return t_Obj;
    }
    /// <summary>
    /// Same setup as Create, but it adds a second HeroBall_Ver2 to the source ball's own GameObject
    /// and shares its widgets instead of loading a prefab. The new component starts from field
    /// defaults and does not add UIDragPanelContents.
    /// </summary>
    public static HeroBall_Ver2 Clone(HeroBall_Ver2 src, Vector3 localPos, DB_HERO_DATA heroDBData, ClickHero clickHero, HeroSelectWnd_Ver2.FilterResult filterType, Dictionary<uint, int> heros = null, Dictionary<int, uint> maps = null, Dictionary<uint, DB_CHALLENGEMAP_DATA> db_maps = null)
    {
        HeroBall_Ver2 t_Obj = src.gameObject.AddComponent<HeroBall_Ver2>();
        t_Obj.m_Rank = src.m_Rank;
        t_Obj.m_Rank2 = src.m_Rank2;
        t_Obj.m_Face = src.m_Face;
        t_Obj.m_Background1 = src.m_Background1;
        t_Obj.m_Mask = src.m_Mask;
        t_Obj.m_HeroLv = src.m_HeroLv;
        t_Obj.m_StateLabel = src.m_StateLabel;
        t_Obj.m_HeroStatus = src.m_HeroStatus;
        t_Obj.m_EffectObj = src.m_EffectObj;
        t_Obj.m_HeroClickObj = src.m_HeroClickObj;
        t_Obj.m_LockPic = src.m_LockPic;
        t_Obj.m_BeforeMapLabel = src.m_BeforeMapLabel;
        t_Obj.m_Center = localPos;
        t_Obj.m_HeroDBData = heroDBData;
        t_Obj.m_ClickHero = clickHero;
        t_Obj.m_State = filterType;
        if (heros != null && maps != null && db_maps != null)
        {
            int t_nMapID = 0;
            if (heros.TryGetValue(heroDBData.uXID, out t_nMapID))
            {
                uint t_uMapID = 0;
                if (maps.TryGetValue(t_nMapID, out t_uMapID))
                {
                    DB_CHALLENGEMAP_DATA t_Data = new DB_CHALLENGEMAP_DATA();
                    if (db_maps.TryGetValue(t_uMapID, out t_Data))
                    {
                        t_Obj.m_DBBeforeMap = t_Data;
                        // Same bit-1 test as in Create.
                        uint t_nFlag = (uint)System.Convert.ToUInt32(System.Math.Pow(2, 1));
                        if ((t_Data.nConditionFlag & t_nFlag) != 0)
                        {
                            t_Obj.m_ChallengeCanUse = true;
                        }
                        else
                        {
                            t_Obj.m_ChallengeCanUse = false;
                        }
                    }
                }
            }
        }
        else
        {
            t_Obj.m_LockPic.gameObject.SetActive(false);
        }
        return t_Obj;
    }
    /// <summary>
    /// Must run after Create or Clone. onClick is replaced on each call, but onPress and onDrag are
    /// added with +=, so every further call adds another pair of those handlers. m_SortType picks
    /// which stat the status label shows.
    /// </summary>
    public void SetData(byte m_SortType)
    {
        UIEventListener.Get(m_HeroClickObj.gameObject).onClick = x =>
        {
            if (IsPressLong)
            {
                return;
            }
            else
            {
                ClickHeroObj(null);
            }
        };
        UIEventListener.Get(m_HeroClickObj.gameObject).onPress += OnPressEvt;
        UIEventListener.Get(m_HeroClickObj.gameObject).onDrag += OnDragEvt;

        ProtoHero t_PHero = new ProtoHero(m_HeroDBData);
        if (t_PHero == null)
        {
            return;
        }
        // The lock picture and the map label follow m_ChallengeCanUse as it was set at creation.
        if (m_ChallengeCanUse == true)
        {
            m_LockPic.gameObject.SetActive(false);
            m_BeforeMapLabel.text = string.Empty;
        }
        else
        {
            m_LockPic.gameObject.SetActive(true);
            m_BeforeMapLabel.text = string.Format(_STRINGDATA_.GetString(10623), _GAMEDATA_<uint, _CHALLENGEMAPDATA_>.GetData(m_DBBeforeMap.uMapID).pName);
        }
        m_HeroData = t_PHero.XmlData;
        // The face icon comes from the hero's group picture, chosen by uXID and its awake setting.
        string t_BaseName = GData.PlayerParams.GetGroupCharaPic(t_PHero.uXID, t_PHero.bAwakeSet);
        m_Face.LoadAndSetIconExbyMercBall(t_BaseName, t_PHero.GroupData.pBallPath);
        m_HeroLv.text = string.Format(_STRINGDATA_.GetString(179),t_PHero.nLevel);
        m_Rank.spriteName = _HERODATA_.GetPicName(t_PHero.XmlData.cRank,GData.GetCountryString());
        // The star sprite name is built from the rank; for example, rank 5 gives "stars_s5".
        m_Rank2.spriteName = "stars_s" + t_PHero.XmlData.cRank;
        m_Rank2.MakePixelPerfect();
        m_Mask.spriteName = TransData.AttribBallName(t_PHero.XmlData.cAttrib);
        // Max HP is written first and then replaced by the switch below, whose default branch
        // clears it.
        m_HeroStatus.text = string.Format(_STRINGDATA_.GetString(9817), t_PHero.nHPMax);
        // Names the GameObject after the hero's unique ID.
        name = m_HeroDBData.lUniqID.ToString();
        switch (m_SortType)
        {
            case (byte)HeroSelectWnd_Ver2.SortType.POWER:
                {
                    // Power combines the hero's boosted HP, attack and defence with its level.
                    int power = CalculationsData.GetHeroStrength(CalculationsData.GetPlusHP(m_HeroDBData), CalculationsData.GetPlusAtk(m_HeroDBData), CalculationsData.GetPlusDef(m_HeroDBData), m_HeroDBData.nLevel);
                    m_HeroStatus.text = string.Format(_STRINGDATA_.GetString(9820), power);
                    break;
                }
            case (byte)HeroSelectWnd_Ver2.SortType.HP:
                {
                    m_HeroStatus.text = string.Format(_STRINGDATA_.GetString(9817), CalculationsData.GetPlusHP(m_HeroDBData));
                    break;
                }
            case (byte)HeroSelectWnd_Ver2.SortType.ATK:
                {
                    m_HeroStatus.text = string.Format(_STRINGDATA_.GetString(9818), CalculationsData.GetPlusAtk(m_HeroDBData));
                    break;
                }
            case (byte)HeroSelectWnd_Ver2.SortType.DEF:
                {
                    m_HeroStatus.text = string.Format(_STRINGDATA_.GetString(9819), CalculationsData.GetPlusDef(m_HeroDBData));
                    break;
                }
            case (byte)HeroSelectWnd_Ver2.SortType.FAVORABLE:
                {
                    // Favourability is stored in tenths: a stored 375 is shown as 37.5, and heroes
                    // with no feelings record show 0.
                    if (GData.PlayerParams.m_HeroFeelings.ContainsKey(m_HeroData.uPicid))
                    {
                        DB_HERO_FEELING t_Feeling = GData.PlayerParams.m_HeroFeelings[m_HeroData.uPicid];
                        double t_dFavorability = t_Feeling.iFavorability / 10.0;
                        m_HeroStatus.text = string.Format(_STRINGDATA_.GetString(9821), t_dFavorability);
                    }
                    else
                    {
                        m_HeroStatus.text = string.Format(_STRINGDATA_.GetString(9821), 0);
                    }
                    break;
                }
            default:
                {
                    m_HeroStatus.text = string.Empty;
                    break;
                }
        }
        
        // The state label, opacity and rank effects are set last because they read m_HeroData,
        // which is filled above.
        SetHeroState();
        SetFaceEffect();
    }
    /// <summary>
    /// Normal look: states in the accepted list with an unlocked hero get full opacity, and the
    /// label stays hidden unless the state calls for one. Every other case, including a locked hero
    /// in an accepted state, falls through to half opacity and a label text chosen by state, which
    /// is empty if none matches. Only some branches set the label colour to red; the others keep
    /// whatever colour the label already has.
    /// </summary>
    private void SetHeroState()
    {
        if (m_State == HeroSelectWnd_Ver2.FilterResult.NONE || m_State == default(HeroSelectWnd_Ver2.FilterResult) ||
                           m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_EDIT_TEAM ||
                           m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_EDIT_TEAM ||
                           m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_PVPTEAM ||
                           m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PVPTEAM ||
                           m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_GUILDTEAM ||
                           m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_GUILDTEAM ||
                           m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PCTEAM)
        {
            if (m_ChallengeCanUse == true)
            {
                m_StateLabel.gameObject.SetActive(false);
                m_Face.alpha = 1.0f;
                m_Rank.alpha = 1.0f;
                m_Rank2.alpha = 1.0f;
                m_HeroLv.alpha = 1.0f;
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
                else if (m_State == default(HeroSelectWnd_Ver2.FilterResult))
                {
                    // The default, PC team and guild team selections also switch the ball frame to
                    // its selected sprites.
                    ChangeSelectType(true);
                }
                else if (m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PCTEAM)
                {
                    ChangeSelectType(true);
                    m_StateLabel.gameObject.SetActive(true);
                    m_StateLabel.text = _STRINGDATA_.GetString(1172);
                    m_StateLabel.color = Color.red;
                }
                else if (m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_GUILDTEAM)
                {
                    ChangeSelectType(true);
                    m_StateLabel.gameObject.SetActive(true);
                    m_StateLabel.text = _STRINGDATA_.GetString(1172);
                    m_StateLabel.color = Color.red;
                }
                else if (m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_GUILDTEAM)
                {
                    m_StateLabel.gameObject.SetActive(true);
                    m_StateLabel.text = _STRINGDATA_.GetString(1148);                
                }
                // Returning here keeps the half-opacity branch below from running.
                return;
            }
        }
        m_StateLabel.gameObject.SetActive(true);
        m_Face.alpha = 0.5f;
        m_Rank.alpha = 0.5f;
        m_Rank2.alpha = 0.5f;
        m_HeroLv.alpha = 0.5f;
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
    /// Stores bSelect in m_bSelect and branches on it, since the condition is an assignment.
    /// Selected balls use the light "_p" sprite for normal and hover and the plain one when
    /// pressed; unselected balls swap the two. Returns bSelect.
    /// </summary>
    public bool ChangeSelectType(bool bSelect)
    {
        if (m_bSelect = bSelect)
        {
            m_HeroClickObj.normalSprite = GetBallBaseName(true);
            m_HeroClickObj.hoverSprite = GetBallBaseName(true);
            m_HeroClickObj.pressedSprite = GetBallBaseName(false);
            m_HeroClickObj.target.spriteName = GetBallBaseName(true);
        }
        else
        {
            m_HeroClickObj.normalSprite = GetBallBaseName(false);
            m_HeroClickObj.hoverSprite = GetBallBaseName(false);
            m_HeroClickObj.pressedSprite = GetBallBaseName(true);
            m_HeroClickObj.target.spriteName = GetBallBaseName(false);
        }
        m_HeroClickObj.target.MakePixelPerfect();
        return bSelect;
    }
    /// <summary>
    /// Hides every effect, then turns on the set for the hero's rank from m_HeroData. Ranks 1 and
    /// 2, and values outside 1 to 10, show none, and for rank 10 the set depends on cRankType 0, 1
    /// or 2.
    /// </summary>
    public void SetFaceEffect()
    {
        foreach (GameObject obj in m_EffectObj)
        {
            obj.SetActive(false);
        }
        _HERODATA_ xml = m_HeroData;
        switch (xml.cRank)
        {
            case 1:
            case 2:
                break;
            case 3:
                m_EffectObj[7].SetActive(true);
                break;
            case 4:
                m_EffectObj[8].SetActive(true);
                break;
            case 5:
                m_EffectObj[6].SetActive(true);
                m_EffectObj[9].SetActive(true);
                break;
            case 6:
                m_EffectObj[1].SetActive(true);
                m_EffectObj[10].SetActive(true);
                break;
            case 7:
                m_EffectObj[2].SetActive(true);
                m_EffectObj[11].SetActive(true);
                break;
            case 8:
                m_EffectObj[4].SetActive(true);
                m_EffectObj[12].SetActive(true);
                break;
            case 9:
                m_EffectObj[0].SetActive(true);
                m_EffectObj[3].SetActive(true);
                m_EffectObj[13].SetActive(true);
                break;
            case 10:
                switch (xml.cRankType)
                {
                    case 0:
                        m_EffectObj[2].SetActive(true);
                        m_EffectObj[5].SetActive(true);
                        m_EffectObj[14].SetActive(true);
                        break;
                    case 1:
                        m_EffectObj[14].SetActive(true);
                        m_EffectObj[15].SetActive(true);
                        break;
                    case 2:
                        m_EffectObj[14].SetActive(true);
                        m_EffectObj[16].SetActive(true);
                        break;
                }
                break;
        }
    }
    /// <summary>
    /// Builds the ball frame sprite name from "ball_base", plus "N" for cRankType 1 or "M" for 2,
    /// plus "_p" when bLight; for example, cRankType 2 with bLight gives "ball_baseM_p". With no
    /// m_HeroData only the suffix is added.
    /// </summary>
    private string GetBallBaseName( bool bLight)
    {
        string t_HeadName = "ball_base";
        if (m_HeroData != null)
        {
            switch (m_HeroData.cRankType)
            {
                case 1:
                    t_HeadName += "N";
                    break;
                case 2:
                    t_HeadName += "M";
                    break;
                default:
                    break;
            }

        }
        if (bLight)
        {
            t_HeadName += "_p";
        }
        return t_HeadName;
    }
}
