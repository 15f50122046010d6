/*
 * Runs the personal workshop window: a draggable grid of WorkshopObj buttons, one per personal
 * tech, a filter label, a tech-point counter, a reset button and the shared WorkShopMenu detail
 * popup. ObjShow builds the buttons once through Init and CreateWorkShopObj, which also fills the
 * filter delegates and applies the first filter. UpdateData refreshes buttons, popup and counter
 * in place, while ResetData destroys and rebuilds the buttons. Each filter activates the matching
 * buttons and renames them with an ordering key from GetObjName before the grid repositions. The
 * reset button runs a chain of dialogs and checks before posting a tech-reset packet.
 */
using TELRELIN;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameData = TELRELIN.GameData;
using NetworkTasks = TELRELIN.NetworkTasks;

public class WorkShopWnd : GeneralWnd<WorkShopWnd>
{
    /// <summary>
    /// One button per personal tech, sorted by name after creation; ObjShow slides these in and the
    /// filters show or hide them.
    /// </summary>
    public List<WorkshopObj> m_DragMenuBtns = new List<WorkshopObj>();
    public UILabel m_LabelFilter;
    public UILabel m_LabelTechPoints;
    public GameObject m_ResetTectPointsBtn;
    public UIDraggablePanel m_DragPanel;
    public UIGrid m_DragPanelGrid;

    /// <summary>
    /// Index of the active filter, shared by m_SortDelegate and m_SortDelegateTipID.
    /// </summary>
    private byte m_cSortNum;
    /// <summary>
    /// Keeps ObjShow from creating the buttons twice; ResetData rebuilds without changing it.
    /// </summary>
    private bool m_bInit;

    public WorkShopMenu m_WorkShopMenu;
    /// <summary>
    /// Empty until CreateWorkShopObj fills it with the All, System and Battle filters, in the same
    /// order as the label strings in m_SortDelegateTipID.
    /// </summary>
    private UIEventListener.VoidDelegate[] m_SortDelegate = new UIEventListener.VoidDelegate[0];
    private UInt32[] m_SortDelegateTipID = { 4925, 5319, 5320 };

    private void Start()
    {
        UIEventListener.Get(m_ResetTectPointsBtn).onClick = new UIEventListener.VoidDelegate(this.OnClickResetBtn);
        UIEventListener.Get(m_LabelFilter.gameObject).onClick = new UIEventListener.VoidDelegate(this.ClickLabelFilter);
    }

    private void OnClickResetBtn(GameObject go)
    {
        // The reset needs shop product 9004; without it the button does nothing. Item 1013 is
        // looked up to see whether the player holds one.
        DB_SHOP_ITEM_DATA shopData = GData.PlayerParams.GetSpecialProduct(9004);
        if (null == shopData)
        {
            return;
        }

        string pItemName = GameData._GAMEDATA_<uint, GameData._ITEMDATA_>.GetData(1013).pName;
        DB_ITEM_DATA item = GData.PlayerParams.FindItem(1013);

        string pAlertMsg = string.Empty;
        string pAlertMsgBuy = string.Empty;
        // Both texts use string 2001 with the price and string 102; the JP branch swaps their
        // order in the arguments.
        if (!GData.CheckCountry_JP())
            pAlertMsgBuy = string.Format(GameData._STRINGDATA_.GetString(2001), shopData.uShopProductPrice, GameData._STRINGDATA_.GetString(102), GameData._STRINGDATA_.GetString(2005));
        else
            pAlertMsgBuy = string.Format(GameData._STRINGDATA_.GetString(2001), GameData._STRINGDATA_.GetString(102), shopData.uShopProductPrice, GameData._STRINGDATA_.GetString(2005));
        // With no item 1013 held the dialog offers the purchase; otherwise it names the item and
        // the number held.
        if (null == item || item.uNum <= 0)
        {
            pAlertMsg = pAlertMsgBuy;
        }
        else
        {
            pAlertMsg = string.Format(GameData._STRINGDATA_.GetString(2003), GameData._STRINGDATA_.GetString(2005), pItemName, string.Empty) + "\n" +
                string.Format(GameData._STRINGDATA_.GetString(5499), pItemName, item.uNum.ToString()) + "\n" +
                GameData._STRINGDATA_.GetString(4930);
        }

        AlertYesNo.Create(MainScreen.self.transform, new Vector3(0, 0, -1300), pAlertMsg, AfterClickResetBtn);
    }

    private void AfterClickResetBtn()
    {
        // Scans adventure slots 1 up to one below the limit; any filled slot blocks the reset with
        // message 5328 and nothing is sent.
        for (byte j = 1; j < GData.PlayerParams.GetAdvantureLimit(); j++)
        {
            DB_ADVANTURE_DATA pData = null;
            GData.PlayerParams.m_AdvantureDatas.TryGetValue(j, out pData);
            if (null != pData)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), GameData._STRINGDATA_.GetString(5328));
                return;
            }
        }

        //科技点突破上限提示
        bool bContainTriple = false;
        bool bContainArtifact = false;
        bool bContainPartyExp = false;

        int nAPMaxLimit = GData.PlayerParams.GetApLimit();
        int _nAPMaxLimit = 0;
        _nAPMaxLimit = GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP() ? 60 : 20;
        // Current AP is read at server time against the AP limit and compared with a fixed 60 or
        // 20, chosen by region.
        bContainTriple = GData.PlayerParams.GetAP(GData.PlayerParams.GetServerTimeTicks(), nAPMaxLimit) > _nAPMaxLimit;

        int nTripleMaxLimit = GData.PlayerParams.m_SelfData.nMeltingPotExp;
        int _nTripleMaxLimit = 0;
        _nTripleMaxLimit = GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP() ? 100000 : 20000;
        // Melting-pot experience is compared with a fixed 100000 or 20000, chosen by region.
        bContainArtifact = nTripleMaxLimit > _nTripleMaxLimit;

        DB_PARTY[] parties = GData.PlayerParams.m_Party.ToArray();
        List<DB_PARTY> changeParties = new List<DB_PARTY>();
        for (int i = 0; i < parties.Length; i++)
        {
            // Each party whose cost exceeds the allowance for the player's level is passed to
            // UpdateParty right here, before any confirmation, and collected for the warning.
            if (GData.PlayerParams.CalcPartyCost(parties[i]) > GameData._EXPDATA_.g_PartyCostPoint.GetExp(GData.PlayerParams.m_SelfData.nLevel))
            {
                GData.PlayerParams.UpdateParty(parties[i]);

                changeParties.Add(parties[i]);
                bContainPartyExp = true;
            }
        }

        // With any warning the packet is sent only after a second yes; otherwise it is sent at
        // once.
        if (bContainTriple || bContainArtifact || bContainPartyExp)
        {
            string sMag = string.Empty;
            sMag += (bContainTriple ? GameData._STRINGDATA_.GetString(5324) + "\n" : string.Empty);
            sMag += (bContainArtifact ? GameData._STRINGDATA_.GetString(5325) + "\n" : string.Empty);
            if (bContainPartyExp)
            {
                string strParties = string.Empty;
                foreach (DB_PARTY part in changeParties)
                {
                    // Party names are strings 4601 plus the party number, each followed by ", ",
                    // so three parties give "A, B, C, " inside string 5326.
                    strParties += GameData._STRINGDATA_.GetString((UInt32)(4601 + part.cNum)) + ", ";
                }

                sMag += string.Format(GameData._STRINGDATA_.GetString(5326), strParties);
            }
            sMag += GameData._STRINGDATA_.GetString(5327);

            AlertYesNo.Create(MainScreen.self.transform, new Vector3(0, 0, -1500), sMag, SendReset);
        }
        else
        {
            SendReset();
        }
    }

    private void SendReset()
    {
        C2M_TechReset pPacket = new C2M_TechReset();
        NetworkTasks.NetworkTask.PostPacket(pPacket); 
    }

    private void ClickLabelFilter(GameObject go)
    {
        // Steps to the next filter; the byte cast turns 255 into 0.
        ClickLabelFilter((byte)(m_cSortNum + 1));
    }

    private void ClickLabelFilter(byte cSortNum)
    {
        if (this.m_cSortNum >= byte.MaxValue)
        {
            return;
        }

        this.m_cSortNum = cSortNum;
        // Wraps past the last filter, so with three filters 2 goes back to 0. Needs m_SortDelegate
        // filled by CreateWorkShopObj first.
        if (m_cSortNum >= m_SortDelegate.Length)
        {
            m_cSortNum = 0;
        }

        this.m_LabelFilter.text = GameData._STRINGDATA_.GetString(m_SortDelegateTipID[this.m_cSortNum]);
        this.m_SortDelegate[this.m_cSortNum](null);
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }

            GData.soundManager.PlayLvUpTake();
            Init();
            // LateSound plays the click sound after five end-of-frame waits, after the level-up
            // sound.
            this.StartCoroutine(this.LateSound());
            // Slides every button in from +700 on x.
            MainScreen.self.ShowMenu(this.gameObject, this.m_DragMenuBtns.ConvertAll((p) => { return p.transform; }).ToArray(), Enumerable.Repeat<Vector3>(new Vector3(700, 0, 0), this.m_DragMenuBtns.Count).ToArray<Vector3>(), true, false, null, null);
        }
        else if (this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(false);
        }
    }

    private IEnumerator LateSound()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        GData.soundManager.PlaySound("click_normal", "ResDATA/SOUND", true);
    }

    private void Init()
    {
        if (!m_bInit)
        {
            CreateWorkShopObj();
            m_bInit = true;
        }

        m_WorkShopMenu.gameObject.SetActive(false);
        // The counter shows remaining over total, e.g. 30 total and 12 used gives "18/30"; if used
        // exceeds total the remaining part reads 0. UpdateData and ResetData repeat this.
        if (GData.PlayerParams.GetTechPoint() >= GData.PlayerParams.GetUsedTechPoint())
        {
            m_LabelTechPoints.text = string.Format(GameData._STRINGDATA_.GetString(5317), (GData.PlayerParams.GetTechPoint() - GData.PlayerParams.GetUsedTechPoint()) + "/" + GData.PlayerParams.GetTechPoint());
        }
        else
        {
            m_LabelTechPoints.text = string.Format(GameData._STRINGDATA_.GetString(5317), 0 + "/" + GData.PlayerParams.GetTechPoint());
        } 
    }

    private void CreateWorkShopObj()
    {
        // One pass per tech number in MaxTechLv; a tech with no table entry at the player's
        // highest level falls back to its level-1 entry (tech*100+1) and is marked unlearned.
        uint[] keys = GameData._WORKSHOPDATA_.MaxTechLv.Keys.ToArray();
        for (int i = 0; i < keys.Length; i++)
        {
            bool bIsUnLearn = false;
            uint maxLevelID = GData.PlayerParams.GetMaxLevelTechID(keys[i]);
            GameData._WORKSHOPDATA_ workShopData = GameData._GAMEDATA_<uint, GameData._WORKSHOPDATA_>.GetData(maxLevelID);
            if (null == workShopData)
            {
                bIsUnLearn = true;
                workShopData = GameData._GAMEDATA_<uint, GameData._WORKSHOPDATA_>.GetData(keys[i] * 100 + 1);
            }
            // Only PERSONAL techs get a button.
            if (workShopData.ShopType != GameData._WORKSHOPDATA_.SHOP_TYPE.PERSONAL)
            {
                continue;
            }
            WorkshopObj pObj = GData.dataLoadManager.LoadObject("WorkshopObj", "ResGUI/WorkShopWnd/").GetComponent<WorkshopObj>();
            pObj.transform.parent = m_DragPanelGrid.transform;
            pObj.transform.localPosition = Vector3.zero;
            pObj.m_DragPanelContents.draggablePanel = m_DragPanel;
            pObj.m_WorkShopWnd = this;
            // The name holds the ordering key from GetObjName; the list sort below and the filters
            // use it.
            pObj.name = GetObjName(workShopData.id);
            NGUITools.SetActive(pObj.gameObject, true);
            pObj.UpdateData(workShopData, bIsUnLearn);
            m_DragMenuBtns.Add(pObj);
        }

        // Keys are zero-padded digit strings, so for keys of equal length string order matches
        // numeric order.
        m_DragMenuBtns.Sort((x, y) => { return x.name.CompareTo(y.name); });

        m_SortDelegate = new UIEventListener.VoidDelegate[]{
            new UIEventListener.VoidDelegate(SortByAll),
            new UIEventListener.VoidDelegate(SortBySystem),
            new UIEventListener.VoidDelegate(SortByBattle)
        };
        // Applies the All filter, which also sets the filter label.
        this.ClickLabelFilter((byte)0);
    }

    private void SortByAll(GameObject go)
    {
        for (int i = 0; i < m_DragMenuBtns.Count; i++)
        {
            m_DragMenuBtns[i].gameObject.SetActive(true);
            m_DragMenuBtns[i].name = GetObjName(m_DragMenuBtns[i].GetWorkShopDataID());
        }

        this.m_DragPanelGrid.SetStartValue(true);
        // Re-lays out the grid after the names and active states change.
        this.m_DragPanelGrid.Reposition();
    }

    private void SortBySystem(GameObject go)
    {
        for (int i = 0; i < m_DragMenuBtns.Count; i++)
        {
            if (m_DragMenuBtns[i].GetSortNum() == 1)
            {
                m_DragMenuBtns[i].gameObject.SetActive(true);
                m_DragMenuBtns[i].name = GetObjName(m_DragMenuBtns[i].GetWorkShopDataID());
            }
            else
            {
                m_DragMenuBtns[i].gameObject.SetActive(false);
                // Hidden buttons are renamed to UInt32.MaxValue text in place of their key;
                // switching back to All restores the key.
                m_DragMenuBtns[i].name = UInt32.MaxValue.ToString();
            }
        }

        this.m_DragPanelGrid.SetStartValue(true);
        this.m_DragPanelGrid.Reposition();
    }

    void SortByBattle(GameObject go)
    {
        for (int i = 0; i < m_DragMenuBtns.Count; i++)
        {
            if (m_DragMenuBtns[i].GetSortNum() == 2)
            {
                m_DragMenuBtns[i].gameObject.SetActive(true);
                m_DragMenuBtns[i].name = GetObjName(m_DragMenuBtns[i].GetWorkShopDataID());
            }
            else
            {
                m_DragMenuBtns[i].gameObject.SetActive(false);
                m_DragMenuBtns[i].name = UInt32.MaxValue.ToString();
            }
        }

        this.m_DragPanelGrid.SetStartValue(true);
        this.m_DragPanelGrid.Reposition();
    }

    public void OpenWorkShopMenu(GameData._WORKSHOPDATA_ workShopData, bool bUnlearn)
    {
        // The popup is placed at z -50 and then pushed onto the back-key stack, which
        // WorkShopMenu.OnClickCancel pops.
        m_WorkShopMenu.transform.localPosition = new Vector3(0f, 0f, -50f);
        m_WorkShopMenu.gameObject.SetActive(true);
        m_WorkShopMenu.UpdateData(workShopData, bUnlearn);
        MainScreen.self.ShowMenu(this.gameObject, new Transform[] { m_WorkShopMenu.transform }, Enumerable.Repeat<Vector3>(new Vector3(700, 0, 0), 1).ToArray<Vector3>(), true, false, null, null);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.WORKSHOP_MENU_WND);
    }

    public void UpdateData()
    {
        foreach (var p in m_DragMenuBtns)
        {
            // Destroyed buttons compare equal to null in Unity and are skipped.
            if (null != p)
            {
                p.UpdateData();
            }
        }

        // The detail popup is refreshed only while it is visible.
        if (m_WorkShopMenu.gameObject.activeInHierarchy)
        {
            m_WorkShopMenu.UpdateData();
        }

        if (GData.PlayerParams.GetTechPoint() >= GData.PlayerParams.GetUsedTechPoint())
        {
            m_LabelTechPoints.text = string.Format(GameData._STRINGDATA_.GetString(5317), (GData.PlayerParams.GetTechPoint() - GData.PlayerParams.GetUsedTechPoint()) + "/" + GData.PlayerParams.GetTechPoint());
        }
        else
        {
            m_LabelTechPoints.text = string.Format(GameData._STRINGDATA_.GetString(5317), 0 + "/" + GData.PlayerParams.GetTechPoint());
        }  
    }

    public void ResetData()
    {
        foreach (var p in m_DragMenuBtns)
        {
            if (null != p)
            {
                // DestroyImmediate removes the old buttons at once; Destroy would leave them under
                // the grid until the end of the frame, during the rebuild.
                DestroyImmediate(p.gameObject);
            }
        }
        m_DragMenuBtns.Clear();
        // The rebuild also reapplies the All filter, so m_cSortNum returns to 0.
        CreateWorkShopObj();
        this.m_WorkShopMenu.gameObject.SetActive(false);

        if (GData.PlayerParams.GetTechPoint() >= GData.PlayerParams.GetUsedTechPoint())
        {
            m_LabelTechPoints.text = string.Format(GameData._STRINGDATA_.GetString(5317), (GData.PlayerParams.GetTechPoint() - GData.PlayerParams.GetUsedTechPoint()) + "/" + GData.PlayerParams.GetTechPoint());
        }
        else
        {
            m_LabelTechPoints.text = string.Format(GameData._STRINGDATA_.GetString(5317), 0 + "/" + GData.PlayerParams.GetTechPoint());
        }
    }

    private string GetObjName(UInt32 id)
    {
        Int64 nValue = 0;
        int count = 0;
        // Keys use the level-1 entry, so every level of a tech gets the same key.
        id = id / 100 * 100 + 1;
        GameData._WORKSHOPDATA_ data = GameData._GAMEDATA_<UInt32, GameData._WORKSHOPDATA_>.GetData(id);
        if (null == data)
        {
            // Techs with no level-1 entry get the fixed key 1073741823.
            return 1073741823.ToString();
        }
        // Follows the prerequisite chain, adding 10000 plus each prerequisite ID. Example: 1201
        // needing 1102, which needs nothing, gives 11102 and "000011102". The walk stops after
        // more than 101 steps, past 1073741823 or at a missing entry.
        while (data.uPreWork != 0)
        {
            nValue += 10000 + data.uPreWork;
            id = data.uPreWork;
            if (count++ > 100 || nValue > 1073741823L)
            {
                break;
            }
            data = GameData._GAMEDATA_<UInt32, GameData._WORKSHOPDATA_>.GetData(data.uPreWork);
            if (null == data)
            {
                break;
            }
        }

        // A tech without a prerequisite returns its own level-1 ID, e.g. "000001201"; "00000000#"
        // pads to at least nine digits.
        return count == 0 ? id.ToString("00000000#") : nValue.ToString("00000000#");
    }
}
