/*
 * Shows one guild workshop tech: its level, invested points, current and next effect text, and its
 * prerequisite list. It also opens the invest window for the level to research. UpdateSelf picks
 * the row to show from the player's highest researched level of the tech. UpdateData rebuilds
 * every label from that row and from a flag saying whether any level is learned. Confirm passes
 * either the shown row or the next row by id to GuildWorkShopWnd.OpenWorkShopItemWnd. Cancel pops
 * this window from the back-key stack if it is on top, plays the slide-out tween, and the object
 * is deactivated afterwards.
 */
using UnityEngine;
using System.Collections;
using System;
using TELRELIN.GameData;
using Newtonsoft.Json;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections.Generic;

public class GuildWorkShopMenu : MonoBehaviour {
    public UISprite m_WorkPic;
    public UILabel m_TechNowLevel;
    public UILabel m_TechName;
    public UILabel m_CostPoint;
    public UILabel m_EffectMsg;
    public UIPanel m_DragPanel;

    public GameObject m_LevelUpBtn;
    public GameObject m_CancelBtn;

    public GameObject m_Bg;
    public GameObject m_Front;
    [HideInInspector]
    public TweenPosition m_FrontTP;
    public UISprite m_BackBlack;
    [HideInInspector]
    public TweenAlpha m_BackBlackTA;
    public UISprite m_BackBlack2;
    [HideInInspector]
    public TweenAlpha m_BackBlackTA2;

#region variable
    /// <summary>
    /// Set from UpdateData's flag. When true, confirm invests into the shown row itself instead of
    /// the next row.
    /// </summary>
    private bool m_bUnlearn;
    _WORKSHOPDATA_ m_WorkShopData;
    /// <summary>
    /// Confirm does nothing while this is unassigned.
    /// </summary>
    public GuildWorkShopWnd m_GuildWorkShopWnd;
#endregion variable

#region unity functions

    #region public functions
    void Start () {
        UIEventListener.Get (m_LevelUpBtn).onClick += OnClickConfirm;
        UIEventListener.Get (m_CancelBtn).onClick += OnClickCancel;
        UIEventListener.Get (m_Bg).onClick += OnClickCancel;
        // When CheckCountry_JP is true the cost label uses an x scale of 18 instead of 22.
        if (GData.CheckCountry_JP())
        {
            m_CostPoint.gameObject.transform.localScale = new Vector3(18f, 22f, 1f);
        }
        else
        {
            m_CostPoint.gameObject.transform.localScale = new Vector3(22f, 22f, 1f);
        }

    }
    #endregion public functions

    #region private functions
    #endregion private functions

#endregion unity functions

#region common functions
    #region public functions
    public void OnClickCancel(GameObject go)
    {
        // The back-key entry is removed only when this menu is on top, so another window's entry
        // stays in place.
        if (MainScreen.self.m_BackKeys.GetChildType () == global::BackKeys.BackBtnType.GUILD_WORKSHOP_MENU_WND)
            MainScreen.self.m_BackKeys.RemoveOneWnd ();
        PlayAnim (false);
    }

    private void AfterOnClickCancel(object[] objs)
    {
        gameObject.SetActive (false);
    }

    private void OnClickConfirm(GameObject go)
    {
        if (m_WorkShopData == null)
            return;
        if (m_GuildWorkShopWnd == null)
            return;
        // The code treats id + 1 as the next level of the same tech. An unlearned menu shows the
        // level to invest in directly.
        m_GuildWorkShopWnd.OpenWorkShopItemWnd (m_bUnlearn ? m_WorkShopData : _GAMEDATA_<uint, _WORKSHOPDATA_>.GetData(m_WorkShopData.id + 1));
    }

    #endregion public functions

    #region private functions
    /// <summary>
    /// Shows the highest level researched. If none is researched or that row is missing, it falls
    /// back to level 1 of the same tech and marks it unlearned. Example: tech 12 gives 12 * 100 + 1 =
    /// 1201.
    /// </summary>
    public void UpdateSelf()
    {
        if (m_WorkShopData == null)
            return;
        uint uBuyMaxLevelID = GData.PlayerParams.GetMaxLevelTechID (m_WorkShopData.uTech);
        _WORKSHOPDATA_ TempworkShopData = _GAMEDATA_<uint, _WORKSHOPDATA_>.GetData(uBuyMaxLevelID);
        if (TempworkShopData != null) {
            UpdateData (TempworkShopData,false);
        } else {
            UpdateData(_GAMEDATA_<uint, _WORKSHOPDATA_>.GetData(m_WorkShopData.uTech * 100 + 1), true);
        }
    }

    public void UpdateData (_WORKSHOPDATA_ workShopData,bool bUnlearn)
    {
        // Null input is ignored, and the previous display stays as it was.
        if (workShopData == null)
            return;
        // Removes any running SpringPanel and resets the position and clip range, so each refresh
        // starts from the same scroll position.
        SpringPanel TempSpringPanel = m_DragPanel.GetComponent<SpringPanel> ();
        if (TempSpringPanel != null)
            Destroy (TempSpringPanel);
        m_DragPanel.transform.localPosition = new Vector3 (0,0,-30);
		m_DragPanel.clipRange = new Vector4 (0, -124, 366, 234);
        m_WorkShopData = workShopData;
        m_bUnlearn = bUnlearn;
        // A next row that exists but has bOpen false counts as none. The level-up button hides,
        // and the learned branch shows no next-level text, cost or prerequisites.
        _WORKSHOPDATA_ nextData = _GAMEDATA_<uint, _WORKSHOPDATA_>.GetData(m_WorkShopData.id + 1);
        _WORKSHOPDATA_ pPreWorkShopData = null;
        _WORKSHOPDATA_ pPreWorkShopData2 = null;
        _MAPDATA_ pPreMapData = null;
        if (nextData != null) {
            if(!nextData.bOpen)
                nextData = null;
        }
        if (nextData != null) {
            m_LevelUpBtn.gameObject.SetActive (true);
        } else {
            m_LevelUpBtn.gameObject.SetActive (false);
        }
        // fEffect starts as the stat without its tech bonus, or as a fixed base for some types,
        // and both branches then add GetTechAdd for this type. Example for HERO_SLOT_UP: a hero
        // limit of 50 with 10 from tech gives 40, then 40 + 10 = 50 as the current value. Unlisted
        // types start from 0.
        float fEffect = 0;
        switch (workShopData.cType) {
        case (byte)_WORKSHOPDATA_.Type.AP_MAX_UP:
            fEffect += GData.PlayerParams.GetApLimit() - GData.PlayerParams.GetTechAPMaxAdd();
            break;
        case (byte)_WORKSHOPDATA_.Type.GUILD_LEVEL_UP:
            fEffect += 1;
            break;
        case (byte)_WORKSHOPDATA_.Type.GUILD_MONEYTREE_LV_UP:
            // The base is 100000 when the CH, TI or JP country check is true, and 20000 otherwise.
            fEffect += (GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP()) ? 100000 : 20000;
            break;
        case (byte)_WORKSHOPDATA_.Type.HERO_SLOT_UP:
            fEffect += (float)(GData.PlayerParams.GetHeroLimit () - GData.PlayerParams.GetTechAdd((byte)_WORKSHOPDATA_.Type.HERO_SLOT_UP));
            break;
        case (byte)_WORKSHOPDATA_.Type.ITEM_SLOT_UP:
            fEffect += (float)(GData.PlayerParams.GetItemLimit () - GData.PlayerParams.GetTechAdd((byte)_WORKSHOPDATA_.Type.ITEM_SLOT_UP));
            break;
        case (byte)_WORKSHOPDATA_.Type.MELTING_POT_MAX_UP:
            fEffect += 20;
            break;
        case (byte)_WORKSHOPDATA_.Type.COST_LIMIT_UP:
            fEffect += (float)(GData.PlayerParams.GetCostLimit () - GData.PlayerParams.GetTechAdd((byte)_WORKSHOPDATA_.Type.COST_LIMIT_UP));
            break;
        case (byte)_WORKSHOPDATA_.Type.GUILD_MEMBER_NUM_UP:
            fEffect += (float)(GData.PlayerParams.m_GuildInfo.nMaxNum);
            break;
        }

        m_TechName.text = m_WorkShopData.pName;
        m_WorkPic.spriteName = "work_" + m_WorkShopData.pPic + "_on";
        string msg = string.Empty;
        if (!bUnlearn)
        {
            if (nextData != null) {
                pPreWorkShopData = _GAMEDATA_<uint, _WORKSHOPDATA_>.GetData(nextData.uPreWork);
                pPreWorkShopData2 = _GAMEDATA_<uint, _WORKSHOPDATA_>.GetData(nextData.uPreWork2);
                pPreMapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(nextData.uPreMap);
            }
            fEffect += GData.PlayerParams.GetTechAdd(m_WorkShopData.cType);
            
            m_TechNowLevel.text = m_WorkShopData.uLv.ToString ();
            m_WorkPic.ChangeParentColor();
            // Shows the points invested toward the next level over the points it needs, or "0"
            // when there is no open next level.
            m_CostPoint.text = nextData != null ? GData.PlayerParams.GetInvestedTechItem(nextData.id) + "/" + nextData.uNeedTechPoint : "0";
            
            // Values below 1 are treated as fractions and shown as percentages, so 0.5 prints 50
            // and 3.456 prints 3.46. The next-level line uses the sum with nextData.fEffect but
            // picks the form by fEffect alone, so 0.5 plus 0.25 prints 75.
            msg = msg + _STRINGDATA_.GetString(5304) + "\n" + string.Format(m_WorkShopData.pComment, fEffect < 1 ? Math.Round(fEffect,2) * 100 : Math.Round(fEffect,2)) + "\n" + "\n";

            if (nextData != null) {
                msg = msg + _STRINGDATA_.GetString(5305) + "\n" + string.Format(nextData.pComment, fEffect < 1 ? Math.Round(fEffect + nextData.fEffect,2) * 100 : Math.Round(fEffect + nextData.fEffect,2)) + "\n" + "\n";
            }
			
            // The prerequisite header appears only if at least one prerequisite map or row is
            // found. In this branch they belong to the next level and are not coloured.
            if (pPreMapData != null || pPreWorkShopData != null || pPreWorkShopData2 != null)
                msg += _STRINGDATA_.GetString(5306) + "\n";
            if (pPreMapData != null) {
                msg = msg + string.Format(_STRINGDATA_.GetString(5307), pPreMapData.pName) + "\n" + "\n";
            }
            if (pPreWorkShopData != null) {
                msg = msg + string.Format(_STRINGDATA_.GetString(5308), pPreWorkShopData.pName + "LV."+pPreWorkShopData.uLv) + "\n" + "\n";
            }
            if (pPreWorkShopData2 != null) {
                msg = msg + string.Format(_STRINGDATA_.GetString(5308), pPreWorkShopData2.pName + "LV."+pPreWorkShopData2.uLv) + "\n" + "\n";
            }
            
            
        }
        else
        {
            // Unlearned case: prerequisites come from the shown row itself, the level reads 0, the
            // picture turns gray, and the effect text shows what this level would give.
            fEffect += GData.PlayerParams.GetTechAdd(m_WorkShopData.cType);
            pPreWorkShopData = _GAMEDATA_<uint, _WORKSHOPDATA_>.GetData (m_WorkShopData.uPreWork);
            pPreWorkShopData2 = _GAMEDATA_<uint, _WORKSHOPDATA_>.GetData (m_WorkShopData.uPreWork2);
            pPreMapData = _GAMEDATA_<uint, _MAPDATA_>.GetData (m_WorkShopData.uPreMap);
            m_TechNowLevel.text = "0";
            m_CostPoint.text = GData.PlayerParams.GetInvestedTechItem(m_WorkShopData.id) + "/" + m_WorkShopData.uNeedTechPoint.ToString ();


            m_WorkPic.ChangeGray ();
            msg = msg + _STRINGDATA_.GetString (5305) + "\n" + string.Format (m_WorkShopData.pComment, fEffect < 1 ? Math.Round (fEffect + m_WorkShopData.fEffect, 2) * 100 : Math.Round (fEffect + m_WorkShopData.fEffect,2)) + "\n" + "\n";
            if (pPreMapData != null || pPreWorkShopData != null || pPreWorkShopData2 != null)
                msg += _STRINGDATA_.GetString(5306) + "\n";
            // Unmet prerequisites are wrapped in NGUI colour tags: red when the map's rate is 0 or
            // the prerequisite tech is not researched. The closing [-] comes after the two line
            // breaks.
            if (pPreMapData != null) {
                if(GData.PlayerParams.GetMapRate(pPreMapData.id) == 0)
                    msg = msg + "[FF0000]" + string.Format (_STRINGDATA_.GetString (5307), pPreMapData.pName) + "\n" +"\n[-]";
                else
                    msg = msg + string.Format (_STRINGDATA_.GetString (5307), pPreMapData.pName) + "\n" + "\n";
            }
            if (pPreWorkShopData != null) {
                if(!GData.PlayerParams.IsTechResearch(pPreWorkShopData.id))
                    msg = msg + "[FF0000]" + string.Format (_STRINGDATA_.GetString (5308), pPreWorkShopData.pName + "LV."+pPreWorkShopData.uLv) + "\n"+"\n[-]";
                else
                    msg = msg + string.Format (_STRINGDATA_.GetString (5308), pPreWorkShopData.pName + "LV."+pPreWorkShopData.uLv) + "\n" + "\n";
            }
            if (pPreWorkShopData2 != null) {
                if (!GData.PlayerParams.IsTechResearch(pPreWorkShopData2.id))
                    msg = msg + "[FF0000]" + string.Format (_STRINGDATA_.GetString (5308), pPreWorkShopData2.pName + "LV."+pPreWorkShopData2.uLv) + "\n"+"\n[-]";
                else
                    msg = msg + string.Format (_STRINGDATA_.GetString (5308), pPreWorkShopData2.pName + "LV."+pPreWorkShopData2.uLv) + "\n" + "\n";
            }
            
            

        }
        
        m_EffectMsg.text = msg;
    }

    /// <summary>
    /// Adds the tweens on the first call and reuses them. Opening slides the front from x -720 to 0
    /// over 0.3 s while the backdrops fade up over 0.2 s. Closing reverses them and starts
    /// WaitForCloseWnd, which deactivates the object 0.2 s later.
    /// </summary>
    public void PlayAnim(bool bForward)
    {
        if (m_FrontTP == null)
            m_FrontTP = m_Front.AddComponent<TweenPosition>();
        if (m_BackBlackTA == null)
            m_BackBlackTA = m_BackBlack.gameObject.AddComponent<TweenAlpha>();
        if (m_BackBlackTA2 == null)
            m_BackBlackTA2 = m_BackBlack2.gameObject.AddComponent<TweenAlpha>();

        if (bForward)
        {
            m_FrontTP.from = new Vector3(-720, 0.0f, 0.0f);
            m_FrontTP.to = new Vector3(0.0f, 0.0f, 0.0f);
            m_FrontTP.duration = 0.3f;
            m_FrontTP.eventReceiver = null;

            m_BackBlackTA.from = 0.0f;
            m_BackBlackTA.to = 0.5f;
            m_BackBlackTA.duration = 0.2f;

            m_BackBlackTA2.from = 0.5f;
            m_BackBlackTA2.to = 1.0f;
            m_BackBlackTA2.duration = 0.2f;

        }
        else
        {
            m_FrontTP.from = new Vector3(0.0f, 0.0f, 0.0f);
            m_FrontTP.to = new Vector3(-720, 0.0f, 0.0f);
            m_FrontTP.duration = 0.3f;
            
            m_BackBlackTA.from = 0.5f;
            m_BackBlackTA.to = 0.0f;
            m_BackBlackTA.duration = 0.2f;

            m_BackBlackTA2.from = 1.0f;
            m_BackBlackTA2.to = 0.5f;
            m_BackBlackTA2.duration = 0.2f;

            StartCoroutine("WaitForCloseWnd");
        }
        m_FrontTP.Reset();
        m_BackBlackTA.Reset();
        m_BackBlackTA2.Reset();
        m_FrontTP.Play(true);
        m_BackBlackTA.Play(true);
        m_BackBlackTA2.Play(true);

    }

    IEnumerator WaitForCloseWnd()
    {
        yield return new WaitForSeconds(0.2f);
        CloseWnd();
    }

    void CloseWnd()
    {
        gameObject.SetActive(false);
    }
    #endregion private functions
#endregion common functions
#region static functions
    #region public functions
    #endregion public functions

    #region private functions
    #endregion private functions
#endregion static functions
}
