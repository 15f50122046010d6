/*
 * Lists the cumulative recharge gifts as AccChargeObj rows under a grid. The static
 * LoadAccChargeGift fills a shared list sorted by gift id. Init builds the rows once and sets the
 * content and title text. RefreshUI destroys the rows and rebuilds them, and ObjShow toggles the
 * window and builds it on first show. CanGetPrize reports whether any gift is currently claimable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class AccChargeWnd : GeneralWnd<AccChargeWnd>
{
    public UILabel m_Content;
    public UILabel m_Title;
    public UIGrid m_Grid;

    bool m_bInit;
    bool m_bShow;
    List<GameObject> m_AccChargeObjs = new List<GameObject>();
    /// <summary>
    /// Static and shared by every instance. It is sorted by gift id, so rows are created in
    /// ascending id order.
    /// </summary>
    public static SortedList<int, AccChargeGift> m_AccChargeGifts = new SortedList<int, AccChargeGift>();
    /// <summary>
    /// 刷新UI
    /// </summary>
    public void RefreshUI() {
        foreach (var item in m_AccChargeObjs)
        {
            // DestroyImmediate removes the old rows at once, so they are not still children when
            // Init rebuilds the grid and calls Reposition.
            GameObject.DestroyImmediate(item);
        }
        m_AccChargeObjs.Clear();

        m_bInit = false;


        // Also refreshes EventWnd's status text, which needs EventWnd's m_Self to exist.
        GeneralWnd<EventWnd>.m_Self.EventStatusText();
        Init();
    }


    void Init() {
        // Guarded by m_bInit, so rows are built only once until RefreshUI clears the flag.
        if (!m_bInit)
        {
            m_bInit = true;
            foreach (var gift in m_AccChargeGifts.Values)
            {
                AccChargeObj accChargeObj = GData.dataLoadManager.LoadObject("AccChargeObj", "ResGUI/EventWnd/").GetComponent<AccChargeObj>();
                accChargeObj.transform.parent = m_Grid.transform;
                accChargeObj.transform.localPosition = new Vector3(0, 0, -1f);
                // Rows are named by id with format "00#": id 7 gives "007", and 1234 gives "1234".
                accChargeObj.name = gift.id.ToString("00#");
                NGUITools.SetActive(accChargeObj.gameObject, true);
                accChargeObj.SetData(gift);
                m_AccChargeObjs.Add(accChargeObj.gameObject);
            }
            m_Grid.Reposition();

            if (m_AccChargeObjs.Count > 0)
            {
                // The content text comes from the gift with id 1, or is empty if there is none.
                // When there are no gifts at all, string 7625 is shown instead.
                m_Content.text = m_AccChargeGifts.ContainsKey(1) ? m_AccChargeGifts[1].sTitle : string.Empty;
            }
            else
                m_Content.text = TELRELIN.GameData._STRINGDATA_.GetString(7625);
            m_Title.text = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(7623), GData.PlayerParams.m_SelfData.nAccPoints);
        }
    }

    /// <summary>
    /// Hiding only deactivates the window and keeps the rows that were already built.
    /// </summary>
    public void ObjShow(bool bShow) {

        m_bShow = bShow;
        if (m_bShow)
        {
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }
            Init();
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
    /// Replaces the whole list but does not rebuild the UI, so RefreshUI must follow to show the
    /// change. A duplicate id makes SortedList.Add throw, which leaves the list partly filled.
    /// </summary>
    public static void LoadAccChargeGift(AccChargeGift[] accChargeGift) {
        m_AccChargeGifts.Clear();
        for (int i = 0; i < accChargeGift.Length; i++)
        {
            m_AccChargeGifts.Add(accChargeGift[i].id, accChargeGift[i]);
        }
    }

    /// <summary>
    /// Uses the same test as AccChargeObj's claim button. Returns true at the first claimable gift,
    /// and false when the list is empty.
    /// </summary>
    public static bool CanGetPrize() {
        foreach (var accCharge in m_AccChargeGifts.Values)
        {
            if (!GData.PlayerParams.m_AccChargeDatas.ContainsKey(accCharge.id) && GData.PlayerParams.m_SelfData.nAccPoints >= accCharge.cond)
            {
                return true;
            }
        }
        return false;
    }
}
