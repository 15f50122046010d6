/*
 * Builds and drives the on-screen figure of one hero in battle. SetData stores the team and hero,
 * runs the one-time Init that creates every child object, then loads the hero picture, places the
 * bars and shadow, and refreshes HP and SP. SetHP and SetSP turn the hero's current-over-max
 * values into bar fill amounts. BuffEffect sends buff show requests to AddBuffEffect, which starts
 * an asynchronous particle load and marks the ID pending, and hide requests to RemoveBuffEffect,
 * which clears that pending mark, so a removal that arrives before the load finishes makes
 * AddBuffEffectRun discard the loaded particle. DeathEffect plays one randomly chosen death
 * animation, then removes the unit from its team.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Battle;

public class BattleUnit : MonoBehaviour
{
    /// <summary>
    /// Set to gameObject in Init. Methods and coroutines test self == null to stop work once the
    /// object is destroyed, because Unity's overloaded == treats a destroyed object as null.
    /// </summary>
    public GameObject self;
    public TweenPosition m_TweenPos;
    public TweenAlpha m_LeftTweenAlpha;
    public GameObject m_ModifyObj;
    public UISpriteAnimation m_PicAni;
    public UISprite m_Shadow;
    public GameObject m_HPBarObj;
    public UIFilledSprite m_HPBarFill;
    public GameObject m_SPBarObj;
    public UIFilledSprite m_SPBarFill;
    public UISprite m_SPBarfillL;
    public GameObject m_Hero_Job_Obj;
    public UISprite m_Hero_Job_Icon;
    public UIGrid m_BuffGrid;
    /// <summary>
    /// Shared base offsets and scales for all units. SetData adds the hero's GroupData.nOffsetY to
    /// the y of the HP and SP bar offsets, so nOffsetY 30 puts the HP bar at (-45, 15, -10).
    /// </summary>
    public static Vector3 vPicOffset = new Vector3(0f, 0f, -5f);
    public static Vector3 vHPBarScale = new Vector3(0.5f, 0.5f, 1f);
    public static Vector3 vHPBarFillOffset = new Vector3(20f, -5f, -5f);
    public static Vector3 vHPBarOffset = new Vector3(-45f, -15f, -10f);
    public static Vector3 vSPBarScale = new Vector3(0.5f, 0.5f, 1f);
    public static Vector3 vSPBarFillOffset = new Vector3(20f, -5f, -5f);
    public static Vector3 vSPBarOffset = new Vector3(-45f, -25f, -10f);
    /// <summary>
    /// Assigned in SetData after Init has run, and read by the bar, buff and animation methods.
    /// </summary>
    public CHero m_aHero;

    /// <summary>
    /// Makes Init run once per component, so a second SetData reuses the children instead of adding
    /// a second TweenPosition and duplicate bars and icons.
    /// </summary>
    private bool bInit;
    /// <summary>
    /// Reads m_BattleTeam.bLeft, so m_BattleTeam must already be set; SetData assigns it before
    /// calling Init.
    /// </summary>
    private void Init()
    {
        if (bInit)
            return;
        bInit = true;
        self = gameObject;
        // Added disabled so it does not move the unit until something enables it.
        m_TweenPos = self.AddComponent<TweenPosition>();
        m_TweenPos.enabled = false;

        // Holds the picture and shadow only. SetData flips its x scale to mirror the hero, and
        // DeathEffect scales and moves it, while the bars, job icon and buff grid hang from the
        // unit root and are unaffected.
        m_ModifyObj = new GameObject("ScaleObj");
        m_ModifyObj.transform.parent = transform;
        // The constant BROKEN_GLASS_Z (-30) is used here as the y value, which lowers the picture
        // group by 30 units.
        m_ModifyObj.transform.localPosition = new Vector3(0, BROKEN_GLASS_Z, 0);
        m_ModifyObj.transform.localEulerAngles = Vector3.zero;
        m_ModifyObj.transform.localScale = new Vector3(0.8f, 0.8f, 1f);

        // 图片
        GameObject picObj = new GameObject("PicObj");
        picObj.transform.parent = m_ModifyObj.transform;
        picObj.transform.localPosition = vPicOffset;
        picObj.transform.localEulerAngles = Vector3.zero;
        picObj.transform.localScale = Vector3.one;
        // The sprite is added before the animation component on the same object; later code
        // reaches this sprite only through m_PicAni.targetSprite.
        UISprite picSp = picObj.AddComponent<UISprite>();
        m_PicAni = picObj.AddComponent<UISpriteAnimation>();

        GameObject obj = new GameObject("ShadowObj");
        obj.transform.parent = m_ModifyObj.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localEulerAngles = Vector3.zero;
        m_Shadow = obj.AddComponent<UISprite>();
        m_Shadow.LoadAndSetIconExbyAtlas("UnitShadow", "ui04", true);
        // Multiplies whatever scale the object has after the sprite load by 1.3, enlarging the
        // shadow.
        obj.transform.localScale *= 1.3f;

        m_HPBarObj = new GameObject("HPBarObj");
        m_HPBarObj.transform.parent = transform;
        m_HPBarObj.transform.localPosition = vHPBarOffset;
        m_HPBarObj.transform.localEulerAngles = Vector3.zero;
        m_HPBarObj.transform.localScale = vHPBarScale;

        GameObject hpBarBGObj = new GameObject("HPBarBGObj");
        hpBarBGObj.transform.parent = m_HPBarObj.transform;
        hpBarBGObj.transform.localPosition = Vector3.zero;
        hpBarBGObj.transform.localEulerAngles = Vector3.zero;
        hpBarBGObj.transform.localScale = Vector3.one;
        UISprite hpBarBGSp = hpBarBGObj.AddComponent<UISprite>();
        // The TopLeft pivot on both background and fill makes them share the bar's top-left
        // corner, so a fill amount below 1 shortens the fill from the right while vHPBarFillOffset
        // (20, -5) insets it.
        hpBarBGSp.pivot = UIWidget.Pivot.TopLeft;
        hpBarBGSp.LoadAndSetIconExbyAtlas("BattleBarBg", "ui04", true);
        hpBarBGSp.transform.localPosition = Vector3.zero;

        GameObject hpBarFillObj = new GameObject("HPBarFillObj");
        hpBarFillObj.transform.parent = m_HPBarObj.transform;
        hpBarFillObj.transform.localPosition = Vector3.zero;
        hpBarFillObj.transform.localEulerAngles = Vector3.zero;
        hpBarFillObj.transform.localScale = Vector3.one;
        m_HPBarFill = hpBarFillObj.AddComponent<UIFilledSprite>();
        m_HPBarFill.pivot = UIWidget.Pivot.TopLeft;
        m_HPBarFill.LoadAndSetIconExbyAtlas("BattleHPFillY", "ui04", true);
        m_HPBarFill.transform.localPosition = vHPBarFillOffset;
        m_HPBarFill.fillDirection = UISprite.FillDirection.Horizontal;
        m_HPBarFill.invert = false;
        // Starts full; SetHP recomputes it from the hero.
        m_HPBarFill.fillAmount = 1f;

        // Only left-team units get an SP bar. For right-team units m_SPBarObj, m_SPBarFill,
        // m_SPBarfillL and m_LeftTweenAlpha stay null, so SetSP must be called only for left-team
        // units, as SetData does.
        if (m_BattleTeam.bLeft)
        {
            m_SPBarObj = new GameObject("SPBarObj");
            m_SPBarObj.transform.parent = transform;
            m_SPBarObj.transform.localPosition = vSPBarOffset;
            m_SPBarObj.transform.localEulerAngles = Vector3.zero;
            m_SPBarObj.transform.localScale = vSPBarScale;

            GameObject SPBarBGObj = new GameObject("SPBarBGObj");
            SPBarBGObj.transform.parent = m_SPBarObj.transform;
            SPBarBGObj.transform.localPosition = Vector3.zero;
            SPBarBGObj.transform.localEulerAngles = Vector3.zero;
            SPBarBGObj.transform.localScale = Vector3.one;
            UISprite SPBarBGSp = SPBarBGObj.AddComponent<UISprite>();
            SPBarBGSp.pivot = UIWidget.Pivot.TopLeft;
            SPBarBGSp.LoadAndSetIconExbyAtlas("BattleBarBg", "ui04", true);
            SPBarBGSp.transform.localPosition = Vector3.zero;

            GameObject SPBarFillobj = new GameObject("SPBarFillobj");
            SPBarFillobj.transform.parent = m_SPBarObj.transform;
            SPBarFillobj.transform.localPosition = Vector3.zero;
            SPBarFillobj.transform.localEulerAngles = Vector3.zero;
            SPBarFillobj.transform.localScale = Vector3.one;
            m_SPBarFill = SPBarFillobj.AddComponent<UIFilledSprite>();
            m_SPBarFill.pivot = UIWidget.Pivot.TopLeft;
            m_SPBarFill.LoadAndSetIconExbyAtlas("BattleSPFill", "ui04", true);
            m_SPBarFill.transform.localPosition = vSPBarFillOffset;
            m_SPBarFill.fillDirection = UISprite.FillDirection.Horizontal;
            m_SPBarFill.invert = false;
            // SP starts empty, and SetSP fills it from the hero.
            m_SPBarFill.fillAmount = 0;

            GameObject SPBarFillL = new GameObject("SPBarFillL");
            SPBarFillL.transform.parent = m_SPBarObj.transform;
            // The position set through the sprite's transform further down replaces this one,
            // leaving the object at (15, 0, -10).
            SPBarFillL.transform.localPosition = new Vector3(-15, 0f, -10f);
            SPBarFillL.transform.localEulerAngles = Vector3.zero;
            SPBarFillL.transform.localScale = Vector3.one;
            m_SPBarfillL = SPBarFillL.AddComponent<UISprite>();
            m_SPBarfillL.pivot = UIWidget.Pivot.TopLeft;
            m_SPBarfillL.LoadAndSetIconExbyAtlas("BattleSPFillL", "ui04", true);
            m_SPBarfillL.transform.localPosition = new Vector3(15, 0f, -10f);
            // Hidden until SetSP sees a completely full SP bar.
            m_SPBarfillL.gameObject.SetActive(false);

            // Ping-pong alpha from 0 makes the full-SP overlay pulse; it stays disabled until
            // SetSP enables it at full SP.
            m_LeftTweenAlpha = SPBarFillL.AddComponent<TweenAlpha>();
            m_LeftTweenAlpha.from = 0;
            m_LeftTweenAlpha.style = UITweener.Style.PingPong;
            m_LeftTweenAlpha.enabled = false;
        }

        // bufs
        m_BuffObj = new GameObject("m_BuffObj");
        m_BuffObj.transform.parent = transform;
        m_BuffObj.transform.localPosition = Vector3.zero;
        m_BuffObj.transform.localEulerAngles = Vector3.zero;
        m_BuffObj.transform.localScale = Vector3.one;

        //武将职业ICon
        m_Hero_Job_Obj = new GameObject("Hero_Job");
        m_Hero_Job_Obj.transform.parent = transform;
        // Job icon sits below and left of the unit; SetData picks its sprite from the hero's
        // cAttrib.
        m_Hero_Job_Obj.transform.localPosition = new Vector3(-60f, -123f, -10f);
        m_Hero_Job_Icon = m_Hero_Job_Obj.AddComponent<UISprite>();
        m_Hero_Job_Icon.pivot = UIWidget.Pivot.Center;

        // In skill particle test mode the battle window is not used, so the icon is not
        // registered; otherwise it is added to m_JobIconCollect, and DeathEffect removes it again.
        if (!GData.gameMainObject.g_bSkillParticleTest)
        {
            MainScreen.self.m_BattleWnd.m_JobIconCollect.Add(m_Hero_Job_Obj);
        }

        // The setting is stored as a float under the enum value's name and defaults to 1 when
        // missing. Any value above 0 shows the icon; 0 or below hides it.
        if (PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.JOB_VALUE.ToString(), 1f) > 0f)
        {
            m_Hero_Job_Obj.SetActive(true);
        }
        else
        {
            m_Hero_Job_Obj.SetActive(false);
        }

        //buff栏
        m_BuffGrid = new GameObject("BuffGrid").AddComponent<UIGrid>();
        m_BuffGrid.transform.parent = transform;
        m_BuffGrid.transform.localPosition = new Vector3(-50, 40, -10);
        m_BuffGrid.maxPerLine = 3;
        m_BuffGrid.cellWidth = 50f;
        m_BuffGrid.cellHeight = 50f;
        // Registered with the battle window outside test mode, and removed again in DeathEffect.
        if (!GData.gameMainObject.g_bSkillParticleTest)
        {
            MainScreen.self.m_BattleWnd.m_BuffCollect.Add(m_BuffGrid.gameObject);
        }

        // Same on/off rule as the job icon, under its own key.
        if (PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.BATTLE_BUFF_VALUE.ToString(), 1f) > 0f)
        {
            m_BuffGrid.gameObject.SetActive(true);
        }
        else
        {
            m_BuffGrid.gameObject.SetActive(false);
        }
    }
  
    /// <summary>
    /// Fill is nHP / nHPMax. For example, 30 / 200 = 0.15, which is not above 0.25, so the red
    /// sprite is used; exactly 0.25 is also red. The sprite is reloaded only when its name differs,
    /// and nothing runs unless the fill changed.
    /// </summary>
    public void SetHP()
    {
        float fFill = 0f;
        if (m_aHero != null)
            fFill = (float)m_aHero.nHP / (float)m_aHero.nHPMax;
        if (m_HPBarFill.fillAmount != fFill)
        {
            if (fFill > 0.25f)
            {
                if (m_HPBarFill.spriteName != "BattleHPFillY")
                    m_HPBarFill.LoadAndSetIconExbyAtlas("BattleHPFillY", "ui04", true);
            }
            else
            {
                if (m_HPBarFill.spriteName != "BattleHPFillR")
                    m_HPBarFill.LoadAndSetIconExbyAtlas("BattleHPFillR", "ui04", true);
            }
            m_HPBarFill.fillAmount = fFill;
            // On any HP change, if the hero has a recorded sleep buff ID whose non-passive
            // particle is present, that particle is removed at once (delay 0) through the
            // non-passive path of RemoveBuffEffect.
            if (m_aHero.m_HaveSleepBuff != 0 && m_BuffObjs.ContainsKey(m_aHero.m_HaveSleepBuff))
            {
                BuffEffect(m_aHero.m_HaveSleepBuff, false, false, 0f);
            }            
        }
    }

    /// <summary>
    /// Fill is nSP / nSPMax. For example, 50 / 100 = 0.5 sets a half bar and hides the pulsing
    /// overlay. Nothing changes when the fill is already equal.
    /// </summary>
    public void SetSP()
    {
        float fFill = 0f;
        if (m_aHero != null)
            fFill = (float)m_aHero.nSP / (float)m_aHero.nSPMax;
        if (m_SPBarFill.fillAmount != fFill)
        {
            m_SPBarFill.fillAmount = fFill;
            // Exact comparison holds only when nSP equals a nonzero nSPMax, because x / x gives
            // exactly 1 for nonzero floats.
            if (fFill == 1)
            {
                m_SPBarfillL.gameObject.SetActive(true);
                m_LeftTweenAlpha.enabled = true;
            }
            else
            {
                m_SPBarfillL.gameObject.SetActive(false);
                m_LeftTweenAlpha.enabled = false;
            }
        }
    }

    public BattleTeam m_BattleTeam;
    /// <summary>
    /// Order matters: the team is stored before Init because Init reads bLeft, and the hero is
    /// stored after Init, before anything that reads it.
    /// </summary>
    public void SetData(BattleTeam t_BattleTeam, CHero t_Hero)
    {
        m_BattleTeam = t_BattleTeam;

        Init();

        m_aHero = t_Hero;

        // Heroes on the team returned by TeamIndex(true) get a negative x scale, mirroring the
        // picture and shadow horizontally.
        if (m_aHero.m_cTeam == BattleCalc.TeamIndex(true))
        {
            m_ModifyObj.transform.localScale = new Vector3(-0.8f, 0.8f, 1f);
        }
        else
        {
            m_ModifyObj.transform.localScale = new Vector3( 0.8f, 0.8f, 1f);
        }

        // Hides the picture object before the new picture load starts.
        m_PicAni.targetSprite.gameObject.SetActive(false);
        // Sets the looping wait prefix ("w-") before the first frame loads.
        SetWait();

        // The first wait frame is named from the SD picture id plus "w-00"; the animation methods
        // use the same id with "w-", "a-", "r-", "h-" or "c-" prefixes.
        string SDPicID = GData.PlayerParams.GetCharaSDPicID(m_aHero.uXID, m_aHero.bAwakeSDSet) + "w-00";
        string fullPath = GData.PlayerParams.GetCharaPath(m_aHero.uXID, m_aHero.bAwakeSDSet);
        // SetDataBack runs when the load calls back; it calls SetAtk and then SetRun, so the
        // animation left in effect is the looping run.
        m_PicAni.targetSprite.LoadAndSetIconExbyCharaSDPic(SDPicID, fullPath, SetDataBack, null, false, true);

        if (!GData.gameMainObject.g_bSkillParticleTest)
        {
            // The hero particle is parented to the picture's parent (ScaleObj) and placed 20 units
            // below the picture.
            MainScreen.self.SetHeroParticle(m_aHero.XmlData, m_PicAni.targetSprite.transform.parent, m_PicAni.targetSprite.transform.localPosition - new Vector3(0, 20, 0));
        }

        if (m_Hero_Job_Obj != null)
        {
            //添加职业“三系”首字母Icon
            switch (m_aHero.XmlData.cAttrib)
            {
                case 1:
                    m_Hero_Job_Icon.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01", true);
                    break;
                case 2:
                    m_Hero_Job_Icon.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01", true);
                    break;
                case 3:
                    m_Hero_Job_Icon.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01", true);
                    break;
            }
        }

        // The shadow and both bars are shifted vertically by the same per-group nOffsetY, so they
        // follow the hero's picture height.
        m_Shadow.transform.localPosition = new Vector3(0f, m_aHero.GroupData.nOffsetY, 0f);
        m_HPBarObj.transform.localPosition = vHPBarOffset + new Vector3(0f, m_aHero.GroupData.nOffsetY, 0f);

        // Bars are refreshed after positioning. SP is only touched for the left team, because only
        // that team has an SP bar.
        SetHP();
        if (m_BattleTeam.bLeft)
        {
            m_SPBarObj.transform.localPosition = vSPBarOffset + new Vector3(0f, m_aHero.GroupData.nOffsetY, 0f);
            SetSP();
        }

        // With the debug flag on, a debug panel is loaded as a child and filled with the hero's
        // attributes; BuffEffect refreshes it later.
        if (GData.g_Debug != null && GData.g_Debug.BattleUnitAttrib)
        {
            DebugBattleAttrib temp = GData.dataLoadManager.LoadObject("DebugBattleAttrib", "ResGUI/DebugWnd/").GetComponent<DebugBattleAttrib>();
            temp.transform.parent = transform;
            temp.transform.localPosition = new Vector3(-70, 100, -10);
            temp.UpdateData(m_aHero);
        }
    }

    /// <summary>
    /// 加载buff粒子
    /// </summary>
    public void BuffEffect(uint uBuffID, bool bShow, bool bPassive, float fDelay)
    {
        // A show request adds synchronously and only starts the particle load. A hide request runs
        // as a coroutine, and with fDelay 0 it reaches no yield, so the removal completes inside
        // this call.
        if (bShow)
        {
            AddBuffEffect(uBuffID, bPassive, fDelay);
        }
        else
        {
            StartCoroutine(RemoveBuffEffect(uBuffID, bPassive, fDelay));
        }
       
        // Refreshes the debug panel, when present, after every buff change.
        if (GData.g_Debug != null && GData.g_Debug.BattleUnitAttrib)
        {
            DebugBattleAttrib temp;
            if ((temp = GetComponentInChildren<DebugBattleAttrib>()) != null)
            {
                temp.UpdateData(m_aHero);
            }
        }
    }


    /// <summary>
    /// Waits for the delay, stops if the unit was destroyed, then removes the ID from the pending
    /// set. A removal that comes before the load finishes therefore makes AddBuffEffectRun discard
    /// the loaded particle. It then destroys the stored particle holder and updates the type icon.
    /// </summary>
    public IEnumerator RemoveBuffEffect(uint uBuffID, bool bPassive, float fDelay)
    {
        if (fDelay > 0f)
            yield return new WaitForSeconds(fDelay);

        if (self == null)
            yield break;

        (bPassive ? m_PendPassBuffIDs : m_PendBuffIDs).Remove(uBuffID);

        GameObject buff_obj = null;
        GameObject Other_Buff_obj = null;

        if (bPassive)
        {
            if (m_PassBuffObjs.ContainsKey(uBuffID))
            {
                buff_obj = m_PassBuffObjs[uBuffID];
                if (buff_obj != null)
                {
                    Destroy(buff_obj);

                    // Only the passive path clears the hero's sleep buff marker; the non-passive
                    // path used by SetHP leaves it set.
                    if (uBuffID == m_aHero.m_HaveSleepBuff)//移除显示的沉睡BUFF粒子
                    {
                        m_aHero.m_HaveSleepBuff = 0;
                    }
                }
                m_PassBuffObjs.Remove(uBuffID);
            }
        }
        else
        {
            if (m_BuffObjs.ContainsKey(uBuffID))
            {
                Other_Buff_obj = m_BuffObjs[uBuffID];
                if (Other_Buff_obj != null)
                {
                    Destroy(Other_Buff_obj);
                }
                m_BuffObjs.Remove(uBuffID);
            }
        }

        //移除BUFFICON
        _BUFFDATA_ t_Data = _GAMEDATA_<uint, _BUFFDATA_>.GetData(uBuffID);

        if (t_Data != null)
        {
            switch ((_BUFFDATA_.BuffType)t_Data.cBuffType)
            {
                case _BUFFDATA_.BuffType.RESIST_DIZZY:
                case _BUFFDATA_.BuffType.RESIST_STONE:
                case _BUFFDATA_.BuffType.RESIST_SILENT:
                case _BUFFDATA_.BuffType.RESIST_SLEEP:
                case _BUFFDATA_.BuffType.RESIST_DAMAGE:
                case _BUFFDATA_.BuffType.HIT_ME:
                case _BUFFDATA_.BuffType.RESIST_POISON:
                    // RemoveBuffPic keeps the icon while the hero still has another buff of the
                    // same type.
                    RemoveBuffPic((_BUFFDATA_.BuffType)t_Data.cBuffType);
                    break;
            }
        }
    }

    /// <summary>
    /// The early return covers only IDs whose holder already exists. A second call for the same ID
    /// while its first load is pending passes the check and starts another load; the pending set
    /// holds the ID once, and the later load is discarded in AddBuffEffectRun.
    /// </summary>
    public void AddBuffEffect(uint uBuffID, bool bPassive, float fDelay)
    {
        bool bnext = false;
        if (bPassive)
        {
            if (!m_PassBuffObjs.ContainsKey(uBuffID))
                bnext = true;
        }
        else
        {
            if (!m_BuffObjs.ContainsKey(uBuffID))
                bnext = true;
        }

        // An ID that already has a holder also skips the type icon step.
        if (!bnext)
            return;

        _BUFFDATA_ t_Data = _GAMEDATA_<uint, _BUFFDATA_>.GetData(uBuffID);

        if (t_Data != null)
        {
            // Buffs with no effect name skip the load but still reach the icon switch below. A
            // cFoot above 0 asks for the particle at foot height.
            if (t_Data.pEffect != string.Empty)
            {
                BuffActObj t_Obj = new BuffActObj(uBuffID, t_Data.pEffect, t_Data.cFoot > 0, bPassive, fDelay);
                (bPassive ? m_PendPassBuffIDs : m_PendBuffIDs).Add(uBuffID);
                DataLoadManager.AsyncLoadBackSp t_Func = new DataLoadManager.AsyncLoadBackSp(AddBuffEffectBack);
                // Loads the effect from SKILL_PIC; the BuffActObj is handed back unchanged to
                // AddBuffEffectBack as its state object.
                GData.dataLoadManager.AsyncLoadObjectSp(t_Obj, t_Obj.pEffect, SKILL_PIC, t_Func);
            }

            switch ((_BUFFDATA_.BuffType)t_Data.cBuffType)
            {
                case _BUFFDATA_.BuffType.RESIST_DIZZY:
                case _BUFFDATA_.BuffType.RESIST_STONE:
                case _BUFFDATA_.BuffType.RESIST_SILENT:
                case _BUFFDATA_.BuffType.RESIST_SLEEP:
                case _BUFFDATA_.BuffType.RESIST_DAMAGE:
                case _BUFFDATA_.BuffType.HIT_ME:
                case _BUFFDATA_.BuffType.RESIST_POISON:
                    AddBuffPic((_BUFFDATA_.BuffType)t_Data.cBuffType);
                    break;
            }
        }
    }

    public GameObject m_BuffObj;
    /// <summary>
    /// Map buff IDs to their "aBuff" holder objects, split into non-passive and passive buffs;
    /// entries are added in AddBuffEffectRun and removed in RemoveBuffEffect.
    /// </summary>
    public Dictionary<uint, GameObject> m_BuffObjs = new Dictionary<uint, GameObject>();
    public Dictionary<uint, GameObject> m_PassBuffObjs = new Dictionary<uint, GameObject>();
    /// <summary>
    /// IDs whose particle load has started but has not yet been placed; removing an ID here cancels
    /// its placement.
    /// </summary>
    private HashSet<uint> m_PendBuffIDs = new HashSet<uint>();
    private HashSet<uint> m_PendPassBuffIDs = new HashSet<uint>();

    /// <summary>
    /// At most one icon object per buff type, whatever the number of buffs of that type.
    /// </summary>
    private Dictionary<_BUFFDATA_.BuffType, GameObject> m_BuffPicDic = new Dictionary<_BUFFDATA_.BuffType, GameObject>();
    /// <summary>
    /// 增加BUFF图片
    /// </summary>
    void AddBuffPic(_BUFFDATA_.BuffType addType)
    {
        // An existing icon for the type is reused, so several buffs of one type show a single
        // icon.
        if (m_BuffPicDic.ContainsKey(addType))
            return;
        GameObject go = new GameObject();
        go.transform.parent = m_BuffGrid.transform;
        go.transform.localPosition = Vector3.zero;
        UISprite su = go.AddComponent<UISprite>();
        switch (addType)
        {
            case _BUFFDATA_.BuffType.RESIST_DIZZY:
                // The icon object names carry a numeric prefix from 1 to 7 in front of the type
                // name.
                go.name = "3_RESIST_DIZZY";
                //可否免昏迷状态
                su.LoadAndSetIconExbyAtlas("AntiSpin", "ui_common01", true);
                break;
            case _BUFFDATA_.BuffType.RESIST_STONE:
                go.name = "4_RESIST_STONE";
                //可否免石化状态
                su.LoadAndSetIconExbyAtlas("AntiStone", "ui_common01", true);
                break;
            case _BUFFDATA_.BuffType.RESIST_SILENT:
                go.name = "5_RESIST_SILENT";
                //可否免封技状态
                su.LoadAndSetIconExbyAtlas("AntiSlient", "ui_common01", true);
                break;
            case _BUFFDATA_.BuffType.RESIST_SLEEP:
                go.name = "6_RESIST_SLEEP";
                //可否免转沉睡状态
                su.LoadAndSetIconExbyAtlas("AntiSleep", "ui_common01", true);
                break;
            case _BUFFDATA_.BuffType.HIT_ME:
                go.name = "2_HIT_ME";
                //引怪/可否被引怪
                su.LoadAndSetIconExbyAtlas("Provoke", "ui_common01", true);
                break;
            case _BUFFDATA_.BuffType.RESIST_DAMAGE:
                go.name = "1_RESIST_DAMAGE";
                //霸体
                su.LoadAndSetIconExbyAtlas("SuperArmor", "ui_common01", true);
                break;
            case _BUFFDATA_.BuffType.RESIST_POISON:
                go.name = "7_RESIST_POISON";
                //免疫中毒
                su.LoadAndSetIconExbyAtlas("AntiPoison", "ui_common01", true);
                break;             
        }
        m_BuffPicDic.Add(addType, go);
        // Re-lays out the grid so the new icon takes its cell.
        m_BuffGrid.Reposition();
    }
    /// <summary>
    /// 移除buff图片
    /// </summary>
    void RemoveBuffPic(_BUFFDATA_.BuffType removeType)
    {
        // Types without an icon are ignored.
        if (m_BuffPicDic.ContainsKey(removeType))
        {
            //增加对于多个免debuff的判断(可能单位身上有两个免debuff的技能状态)
            switch (removeType)
            {
                case _BUFFDATA_.BuffType.RESIST_DIZZY:
                case _BUFFDATA_.BuffType.RESIST_STONE:
                case _BUFFDATA_.BuffType.RESIST_SILENT:
                case _BUFFDATA_.BuffType.RESIST_SLEEP:
                case _BUFFDATA_.BuffType.RESIST_DAMAGE:
                case _BUFFDATA_.BuffType.HIT_ME:
                case _BUFFDATA_.BuffType.RESIST_POISON:
                    if (m_aHero.HaveBuffType(removeType))
                        return;
                    break;
            }

            // DestroyImmediate removes the icon at once rather than at the end of the frame.
            DestroyImmediate(m_BuffPicDic[removeType].gameObject);
            m_BuffPicDic.Remove(removeType);
        }
    }

    public void AddBuffEffectBack(GameObject res, object obj)
    {
        // A failed load (null resource) returns without starting placement.
        if (res == null)
            return;
        StartCoroutine(AddBuffEffectRun((BuffActObj)obj, res));
    }

    /// <summary>
    /// Checks the unit still exists before and after the delay, destroying the loaded resource if
    /// not. It also destroys the resource when its ID is no longer pending, which means a removal
    /// arrived or an earlier load already placed it. Otherwise it builds a holder, then a scale
    /// child, then the particle, and registers the holder.
    /// </summary>
    public IEnumerator AddBuffEffectRun(BuffActObj aBuffActObj, GameObject res)
    {
        GameObject add_obj = null;
        GameObject scale_obj = null;

        if (self == null)
        {
            Destroy(res);
            yield break;
        }

        if (aBuffActObj.fDelay > 0f)
            yield return new WaitForSeconds(aBuffActObj.fDelay);

        if (self == null)
        {
            Destroy(res);
            yield break;
        }

        HashSet<uint> pend = aBuffActObj.bPassive ? m_PendPassBuffIDs : m_PendBuffIDs;
        if (!pend.Remove(aBuffActObj.uBuffID))
        {
            Destroy(res);
            yield break;
        }

        add_obj = new GameObject("aBuff");
        if (aBuffActObj.bPassive)
        {
            // Only the first pending load of an ID reaches this point.
            m_PassBuffObjs.Add(aBuffActObj.uBuffID, add_obj);
        }
        else
        {
            m_BuffObjs.Add(aBuffActObj.uBuffID, add_obj);
        }

        scale_obj = new GameObject("aBuff-scale");
        scale_obj.transform.parent = add_obj.transform;
        scale_obj.transform.localPosition = Vector3.zero;
        scale_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
        scale_obj.transform.localScale = Vector3.one;

        // The particle's local position, rotation and scale are saved before reparenting and
        // restored afterwards, so its authored offsets apply relative to the new scale object.
        Vector3 skvtP = res.transform.localPosition + new Vector3(0f, 0f, 0f);
        Vector3 skvtR = res.transform.localRotation.eulerAngles;
        Vector3 skvtS = res.transform.localScale;
        // The particle scaler is added while the resource is still unparented, before it goes
        // under the scale object.
        ParticleScaler.AddParticleScaler(res);
        res.transform.parent = scale_obj.transform;
        res.transform.localPosition = skvtP;
        res.transform.localRotation = Quaternion.Euler(skvtR);
        res.transform.localScale = skvtS;
        NGUITools.SetActive(res, true);

        add_obj.transform.parent = transform;
        // Foot particles are lowered to the hero's nOffsetY, the same height as the shadow; others
        // sit at the unit origin.
        if (m_aHero != null && m_aHero.GroupData != null && aBuffActObj.bFoot)
        {
            add_obj.transform.localPosition = new Vector3(0f, m_aHero.GroupData.nOffsetY, 0f);
        }
        else
        {
            add_obj.transform.localPosition = Vector3.zero;
        }
        add_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
        add_obj.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Picture load callback: runs SetAtk and then immediately SetRun, so the run settings replace
    /// the attack ones.
    /// </summary>
    public void SetDataBack(object obj)
    {
        SetAtk();
        SetRun();
    }

    /// <summary>
    /// Every animation method follows the same pattern: loop flag, 8 frames per second, a name
    /// prefix of SD id plus a state letter, a restart, and clearing any end callback. Wait uses
    /// "w-" and loops.
    /// </summary>
    public void SetWait()
    {
        if (self == null)
            return;
        m_PicAni.loop = true;

        m_PicAni.framesPerSecond = 8;
        if (m_aHero != null)
		{
			string SDPicID = GData.PlayerParams.GetCharaSDPicID(m_aHero.uXID, m_aHero.bAwakeSDSet ) + "w-" ;
			m_PicAni.namePrefix = SDPicID;

		}
			
		// Reset runs after the prefix changes so the new frame set plays from its start.
		m_PicAni.Reset();
		m_PicAni.mEndCallBack = null;
    }

    /// <summary>
    /// Attack uses "a-" and plays once (loop off).
    /// </summary>
    public void SetAtk()
    {
        if (self == null)
            return;
        m_PicAni.loop = false;

        m_PicAni.framesPerSecond = 8;
        if (m_aHero != null)
        {
            string SDPicID = GData.PlayerParams.GetCharaSDPicID(m_aHero.uXID, m_aHero.bAwakeSDSet ) + "a-";
            m_PicAni.namePrefix = SDPicID;

        }

		m_PicAni.Reset();
		m_PicAni.mEndCallBack = null;
	}

    /// <summary>
    /// Run uses "r-" and loops; it is the state left in effect after the picture loads.
    /// </summary>
    public void SetRun()
    {
        if (self == null)
            return;
        m_PicAni.loop = true;

        m_PicAni.framesPerSecond = 8;
        if (m_aHero != null)
        {
            string SDPicID = GData.PlayerParams.GetCharaSDPicID(m_aHero.uXID, m_aHero.bAwakeSDSet ) + "r-";
            m_PicAni.namePrefix = SDPicID;

        }

		m_PicAni.Reset();		
		m_PicAni.mEndCallBack = null;
	}

    /// <summary>
    /// Hurt uses "h-" and plays once; DeathEffect starts with it.
    /// </summary>
    public void SetHurt()
    {
        if (self == null)
            return;
        m_PicAni.loop = false;

        m_PicAni.framesPerSecond = 8;
        if (m_aHero != null)
        {
            string SDPicID = GData.PlayerParams.GetCharaSDPicID(m_aHero.uXID, m_aHero.bAwakeSDSet ) + "h-";
            m_PicAni.namePrefix = SDPicID;

        }

		m_PicAni.Reset();		
		m_PicAni.mEndCallBack = null;
	}
 
    /// <summary>
    /// Cast uses "c-" and plays once.
    /// </summary>
    public void SetCast()
    {
        if (self == null)
            return;
        m_PicAni.loop = false;

        m_PicAni.framesPerSecond = 8;
        if (m_aHero != null)
        {
            string SDPicID = GData.PlayerParams.GetCharaSDPicID(m_aHero.uXID, m_aHero.bAwakeSDSet ) + "c-";
            m_PicAni.namePrefix = SDPicID;

        }

		m_PicAni.Reset();		
		m_PicAni.mEndCallBack = null;
	}

	/// <summary>
	/// BROKEN_GLASS_Z is used as the picture group's y in Init and as the glass z in DeathEffect;
	/// SKILL_PIC is the folder that buff effects load from.
	/// </summary>
	public const float BROKEN_GLASS_Z = -30;
	public const float BUFF_OFFSET_Z = 0f;	
	public const string SKILL_PIC    = "ResDATA/SKILL/PIC/";

    /// <summary>
    /// Carries a buff request through the asynchronous load, so AddBuffEffectRun knows the ID, the
    /// passive or active dictionary, the foot placement and the delay.
    /// </summary>
    public class BuffActObj
    {
        public uint uBuffID;
        public string pEffect = string.Empty;
        public bool bFoot;
        public bool bPassive;
        public float fDelay;
        public BuffActObj(uint t_uBuffID, string t_pEffect, bool t_bFoot, bool t_bPassive, float t_fDelay)
        {
            uBuffID = t_uBuffID;
            pEffect = t_pEffect;
            bFoot = t_bFoot;
            bPassive = t_bPassive;
            fDelay = t_fDelay;
        }
    }
    //-破碎玻璃
    public IEnumerator DeathEffect(float fDelay)
    {
        // After the delay it shows the hurt pose and plays the fall sound, then runs one random
        // death variant. It finishes by unregistering the job icon and buff grid and removing the
        // unit from its team by TeamPos. A missing picture stops it before that cleanup.
        if (fDelay > 0)
            yield return new WaitForSeconds(fDelay);
        SetHurt();
        
        GData.soundManager.PlaySound("battle_fallout01", "ResDATA/SOUND");
        if (m_PicAni == null || m_PicAni.targetSprite == null)
            yield break;
        Vector3 startAngle = m_PicAni.targetSprite.transform.localRotation.eulerAngles;
        Vector3 startLocalPos = transform.localPosition;
        Vector3 startLocalScale = m_ModifyObj.transform.localScale;

        Vector3 movePos = Vector3.zero;
        float fStartTime = Time.time;
        float fPlayTime = 0f;
        // The random value selects one of the cases 0 to 4 below. Every loop computes t = elapsed
        // / duration, which stays within 0 to 1 because the loop condition ends at the duration,
        // and each step waits for a fixed update.
        int nEffectNum = TELRELIN.Utility.GetRandomInt(0, 4);

        switch (nEffectNum)
        {
            case 0:	// 	死亡时候的表现是飞出去转悠转悠后掉落(并显示破碎玻璃)
                fStartTime = Time.time;
                fPlayTime = 0.5f;
                // The random x offset is clamped so the end x stays between -360 and 360. For
                // example, x 300 plus offset 200 gives 500, so the offset becomes 60.
                movePos = new Vector3(TELRELIN.Utility.GetRandomFloat(-360f, 360f), TELRELIN.Utility.GetRandomFloat(- 200f, 500f), -10f);
                if (transform.position.x + movePos.x > 360)
                    movePos.x = 360 - transform.position.x;
                else if (transform.position.x + movePos.x< -360)
                    movePos.x = -360 - transform.position.x;
                while (fStartTime + fPlayTime >= Time.time && self != null)
                {
                    float t = (Time.time - fStartTime) / fPlayTime;
                    if (m_aHero.m_cTeam == BattleCalc.TeamIndex(true))
                    {
                        // -900 degrees over 0.5 seconds spins the picture two and a half turns;
                        // the direction depends on the team. The z scale grows by 0.6 at the same
                        // time.
                        m_PicAni.targetSprite.transform.localRotation = Quaternion.Euler(startAngle + new Vector3(0f, 0f, -900f) * t);
                        transform.localPosition = startLocalPos + movePos * t;
                        m_ModifyObj.transform.localScale = startLocalScale + new Vector3(0f, 0f, 0.6f) * t;
                    }
                    else
                    {
                        m_PicAni.targetSprite.transform.localRotation = Quaternion.Euler(startAngle + new Vector3(0f, 0f, 900f) * t);
                        transform.localPosition = startLocalPos + movePos * t;
                        m_ModifyObj.transform.localScale = startLocalScale + new Vector3(0f, 0f, 0.6f) * t;
                    }
                    yield return new WaitForFixedUpdate();
                }
                if (self == null)
                    yield break;

                // After the flight, a broken glass sprite fades out over 0.3 seconds together with
                // the picture, while ScaleObj drops by 100.
                GameObject obj = GData.dataLoadManager.LoadObject("BrokenGlass", "ResGUI/BattleWnd/");
                obj.transform.parent = transform;
                obj.transform.localPosition = new Vector3(0, 0, BROKEN_GLASS_Z);
                NGUITools.SetActive(obj, true);
                UISprite uisp = obj.GetComponent<UISprite>();

                startLocalPos = m_ModifyObj.transform.localPosition;
                fStartTime = Time.time;
                fPlayTime = 0.3f;
                while (fStartTime + fPlayTime >= Time.time && self != null)
                {
                    float t = (Time.time - fStartTime) / fPlayTime;
                    uisp.alpha = 1f - t;
                    m_PicAni.targetSprite.alpha = 1f - t;
                    m_ModifyObj.transform.localPosition = startLocalPos + new Vector3(0, -100, 0) * t;
                    yield return new WaitForFixedUpdate();
                }
                if (self == null)
                    yield break;

                break;
            case 1:
                // Knocks the unit 50 units away over 0.3 seconds, then 900 units over 0.2 seconds.
                // Both phases start from the original position because startLocalPos is not
                // updated between them; the TeamIndex(true) team moves toward negative x.
                movePos = m_aHero.m_cTeam == BattleCalc.TeamIndex(true) ? new Vector3(-50f, 0f, 0f) : new Vector3(50f, 0f, 0f);
                fStartTime = Time.time;
                fPlayTime = 0.3f;
                while (fStartTime + fPlayTime >= Time.time && self != null)
                {
                    string SDPicID = GData.PlayerParams.GetCharaSDPicID(m_aHero.uXID, m_aHero.bAwakeSDSet ) + "h-";
                    m_PicAni.namePrefix = SDPicID;
                    float t = (Time.time - fStartTime) / fPlayTime;
                    transform.localPosition = startLocalPos + movePos * t;
                    yield return new WaitForFixedUpdate();
                }
                movePos = m_aHero.m_cTeam == BattleCalc.TeamIndex(true) ? new Vector3(-900f, 0f, 0f) : new Vector3(900f, 0f, 0f);
                fStartTime = Time.time;
                fPlayTime = 0.2f;
                while (fStartTime + fPlayTime >= Time.time && self != null)
                {
                    string SDPicID = GData.PlayerParams.GetCharaSDPicID(m_aHero.uXID, m_aHero.bAwakeSDSet ) + "h-";
                    m_PicAni.namePrefix = SDPicID;
                    float t = (Time.time - fStartTime) / fPlayTime;
                    transform.localPosition = startLocalPos + movePos * t;
                    yield return new WaitForFixedUpdate();
                }
                break;
            case 2:	// 	原地抖动死亡
                movePos = m_aHero.m_cTeam == BattleCalc.TeamIndex(true) ? new Vector3(-50f, 0f, 0f) : new Vector3(50f, 0f, 0f);
                fStartTime = Time.time;
                fPlayTime = 0.5f;
                while (fStartTime + fPlayTime >= Time.time && self != null)
                {
                    float t = (Time.time - fStartTime) / fPlayTime;
                    // sin(10πt) for t from 0 to 1 gives five full shakes of 50 units, while the
                    // picture fades to transparent.
                    transform.localPosition = startLocalPos + movePos * Mathf.Sin(10 * Mathf.PI * t);
                    m_PicAni.targetSprite.alpha = 1f - t;
                    yield return new WaitForFixedUpdate();
                }
                break;
            case 3:
                // Freezes the animation and squashes the picture to 10% of its height over 0.5
                // seconds; case 4 below does the same to its width.
                m_PicAni.enabled = false;
                fStartTime = Time.time;
                fPlayTime = 0.5f;
                while (fStartTime + fPlayTime >= Time.time && self != null)
                {
                    string SDPicID = GData.PlayerParams.GetCharaSDPicID(m_aHero.uXID, m_aHero.bAwakeSDSet ) + "h-";
                    m_PicAni.namePrefix = SDPicID;
                    float t = (Time.time - fStartTime) / fPlayTime;
                    m_ModifyObj.transform.localScale = Vector3.Lerp(startLocalScale, new Vector3(startLocalScale.x, startLocalScale.y * 0.1f, 1f), t);
                    yield return new WaitForFixedUpdate();
                }
                break;
            case 4:
                m_PicAni.enabled = false;
                fStartTime = Time.time;
                fPlayTime = 0.5f;
                while (fStartTime + fPlayTime >= Time.time && self != null)
                {
                    string SDPicID = GData.PlayerParams.GetCharaSDPicID(m_aHero.uXID, m_aHero.bAwakeSDSet ) + "h-";
                    m_PicAni.namePrefix = SDPicID;
                    float t = (Time.time - fStartTime) / fPlayTime;
                    m_ModifyObj.transform.localScale = Vector3.Lerp(startLocalScale, new Vector3(startLocalScale.x * 0.1f, startLocalScale.y, 1f), t);
                    yield return new WaitForFixedUpdate();
                }
                break;
        }

        // Unregisters the icon and grid added in Init, then removes the unit from its team.
        MainScreen.self.m_BattleWnd.m_JobIconCollect.Remove(m_Hero_Job_Obj);
        MainScreen.self.m_BattleWnd.m_BuffCollect.Remove(m_BuffGrid.gameObject);
        m_BattleTeam.RemoveUnit(m_aHero.TeamPos);
    }
}
