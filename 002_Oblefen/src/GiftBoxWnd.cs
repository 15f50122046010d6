/*
 * Pages through the gift box. SetData merges server records into a local cache without duplicate
 * ids, and SetGiftBoxObjList rebuilds up to ten rows for the current page from that cache. Moving
 * right past the cached records requests that page from the server instead, and the reply is
 * expected back through SetData. Receiving one gift or the whole page first fills
 * m_WillGetGiftList, and CheckFull expands it into heroes and items to test the player's limits
 * before the request is posted. GetGiftSuccess reads that same list to build the reward message
 * and to drop the received records from the cache and the count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using Newtonsoft.Json.Linq;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class GiftBoxWnd : GeneralWnd<GiftBoxWnd>
{
    public GameObject m_AllReceiveBtn;
    public GameObject m_AllowHeadLeftBtn;
    public GameObject m_AllowHeadRightBtn;
    public GameObject m_MailBtn;

    public UIPanel m_GiftListPanel;
    public UIDraggablePanel m_GiftList;

    public GiftRead m_GiftRead;
    public UILabel m_PageLabel;

    public UISprite m_GiftBoxTitle;
    
    /// <summary>
    /// Rows currently on screen; they are destroyed and recreated on every page refresh.
    /// </summary>
    private List<GiftBoxObj> m_GiftBoxObjList = new List<GiftBoxObj>();
    /// <summary>
    /// Records fetched so far, in arrival order; page n is sliced from index (n-1)*10, so the order
    /// in which pages arrive decides what each page shows.
    /// </summary>
    private List<DB_GIFTBOX_DATA> m_GiftBoxDataList = new List<DB_GIFTBOX_DATA>();
    /// <summary>
    /// One-based current page.
    /// </summary>
    private int m_NowPage = 1;
    /// <summary>
    /// Last page number, derived from m_GiftCount in SetData and never below 1.
    /// </summary>
    private int m_FinalPage;
    /// <summary>
    /// Total gift count from the server; a SetData call with 0 keeps the old value, and each
    /// received gift decrements it.
    /// </summary>
    private int m_GiftCount;

    /// <summary>
    /// Pending receive request: the gifts, plus the heroes and items CheckFull expands them into;
    /// GetGiftSuccess reads all three after the server confirms, and a new click replaces them.
    /// </summary>
    List<DB_GIFTBOX_DATA> m_WillGetGiftList = new List<DB_GIFTBOX_DATA>();
    List<DB_ITEM_DATA> m_WillGetItemList = new List<DB_ITEM_DATA>();
    List<uint> m_WillGetHeroList = new List<uint>();

    /// <summary>
    /// When set, GetGiftSuccess plays the back-key stack once and then clears the flag.
    /// </summary>
    public bool m_ShouldClose;

	
	/// <summary>
	/// The title art is chosen from a different atlas when the country check for JP passes.
	/// </summary>
	void Start () 
    {
        UIEventListener.Get(m_AllReceiveBtn).onClick += ClickAllReceiveBtn; //领取按钮
        UIEventListener.Get(m_AllowHeadLeftBtn).onClick += ClickAllowHeadLeftBtn; //上一页
        UIEventListener.Get(m_AllowHeadRightBtn).onClick += ClickAllowHeadRightBtn; //下一页
        UIEventListener.Get(m_MailBtn).onClick += MainScreen.self.OpenMailWnd; //返回邮件箱

        if (GData.CheckCountry_JP())
        {
            m_GiftBoxTitle.LoadAndSetIconExbyAtlas("GiftOverView_JP", "uiWordForJP", true);
        }
        else
        {
            m_GiftBoxTitle.LoadAndSetIconExbyAtlas("GiftOverView", "ui16", true);
        }
	}

    /// <summary>
    /// The reader is loaded on first use, parented to this window at z -30, and reused by later
    /// calls.
    /// </summary>
    public void OpenGiftRead(DB_GIFTBOX_DATA giftData)
    {
        if (m_GiftRead == null)
        {
            m_GiftRead = GData.dataLoadManager.LoadObject("GiftRead", "ResGUI/MailWnd/").GetComponent<GiftRead>();
            m_GiftRead.transform.parent = this.transform;
            m_GiftRead.transform.localPosition = new Vector3(0, 0, -30);
            NGUITools.SetActive(m_GiftRead.gameObject, true);
        }
        m_GiftRead.SetData(giftData);
    }

    public void SetData(DB_GIFTBOX_DATA[] aGiftBoxDatas, int iGiftCount = 0)
    {
        // An empty batch on a page past the first means that page has nothing left, so the view
        // steps back one page before rebuilding.
        if (aGiftBoxDatas.Count() == 0 && m_NowPage != 1)
        {
            m_NowPage--;
        }

        foreach (var TmpData in aGiftBoxDatas)
        {
            var tar = TmpData;
            // Records whose lID is already cached are skipped, so reloading a page adds no
            // duplicate rows.
            if (m_GiftBoxDataList.FirstOrDefault(r => r.lID == tar.lID) == null)
            {
                m_GiftBoxDataList.Add(tar);
            }
        }

        if (iGiftCount != 0)
        {
            m_GiftCount = iGiftCount;
        }

        // Ten gifts per page, rounded up with a minimum of 1: 0 gifts gives 1 page, 10 gives 1, 11
        // gives 2, 25 gives 3.
        m_FinalPage = (Math.Ceiling((double)m_GiftCount / 10) < 1 ? 1 : Convert.ToInt32(Math.Ceiling((double)m_GiftCount / 10)));
        SetGiftBoxObjList();

        // After each refresh, posts a count request carrying the stored GuildIsReadTime preference
        // as a number, or 0 when it is empty.
        NetworkTask.PostPacket(new C2M_GetCountByBtnMenuWnd()
        {
            lIsReadTime = (
            PlayerPrefs.GetString("GuildIsReadTime") != string.Empty ? Convert.ToInt64(PlayerPrefs.GetString("GuildIsReadTime")) : 0)
        });
    }

    /// <summary>
    /// Collects the gift of every visible row for CheckFull and GetGiftSuccess. It then sends lID 0
    /// with the current page, rather than a single gift id.
    /// </summary>
    void ClickAllReceiveBtn(GameObject obj)
    {
        if (m_GiftBoxObjList.Count == 0)
        {
            return;
        }

        m_WillGetGiftList.Clear();
        foreach(var TmpWillGetGift in m_GiftBoxObjList)
        {
            m_WillGetGiftList.Add(TmpWillGetGift.m_GiftData);
        }

        if (!CheckFull())
        {
            return;
        }

        C2M_GetGiftBox tmpGetGift = new C2M_GetGiftBox();
        tmpGetGift.nPage = m_NowPage;
        tmpGetGift.lID = 0;
        NetworkTask.PostPacket(tmpGetGift);
    }

    void ClickAllowHeadLeftBtn(GameObject obj)
    {
        if (m_NowPage == 1)
        {
            return;
        }
        --m_NowPage;
        SetGiftBoxObjList();
    }

    /// <summary>
    /// The new page needs min(page*10, total) cached records. For example, with a total of 25 on
    /// page 3 it needs 25. If fewer are cached, the page is requested with bFirst false, and the
    /// rows update only when SetData receives it.
    /// </summary>
    void ClickAllowHeadRightBtn(GameObject obj)
    {
        if (m_NowPage == m_FinalPage)
        {
            return;
        }
        ++m_NowPage;
        int tmpToTalNum = m_NowPage * 10 > m_GiftCount ? m_GiftCount : m_NowPage * 10;
        if (tmpToTalNum <= m_GiftBoxDataList.Count)
        {
            SetGiftBoxObjList();
        }
        else
        {
            C2M_LoadGiftBoxList tmpLoadGiftBoxList = new C2M_LoadGiftBoxList();
            tmpLoadGiftBoxList.bFirst = false;
            tmpLoadGiftBoxList.nPage = m_NowPage;
            NetworkTask.PostPacket(tmpLoadGiftBoxList);
        }
    }

    void SetGiftBoxObjList()
    {
        // The arrows are hidden at the ends: left on page 1, right on m_FinalPage.
        if (m_NowPage == 1)
        {
            m_AllowHeadLeftBtn.SetActive(false);
        }
        else
        {
            m_AllowHeadLeftBtn.SetActive(true);
        }
        if (m_NowPage == m_FinalPage)
        {
            m_AllowHeadRightBtn.SetActive(false);
        }
        else
        {
            m_AllowHeadRightBtn.SetActive(true);
        }

        if (m_GiftBoxObjList.Count != 0)
        {
            foreach (GiftBoxObj item in m_GiftBoxObjList)
            {
                UnityEngine.Object.DestroyObject(item.gameObject);
            }
            m_GiftBoxObjList.Clear();
        }

        // Slice for the page: page 3 skips 20 records; with 25 cached GetRange(20, 5), with 40
        // cached GetRange(20, 10).
        int tmpSkipCount = (m_NowPage - 1) * 10;

        List<DB_GIFTBOX_DATA> tmpList = m_GiftBoxDataList.GetRange(tmpSkipCount, m_GiftBoxDataList.Count - (m_NowPage - 1) * 10 > 10 ? 10 : m_GiftBoxDataList.Count - (m_NowPage - 1) * 10);
        // Sorts only within the page, newest lCTime first, so which gifts land on which page still
        // follows cache order.
        tmpList.Sort(delegate(DB_GIFTBOX_DATA x, DB_GIFTBOX_DATA y) { 
            return (-(x.lCTime.CompareTo(y.lCTime))); });

        for (int i = 0; i < tmpList.Count; ++i)
        {
            GiftBoxObj TmpGiftBoxObj = GData.dataLoadManager.LoadObject("GiftBoxObj", "ResGUI/MailWnd/").GetComponent<GiftBoxObj>();
            TmpGiftBoxObj.transform.parent = m_GiftList.transform;
            // Rows stack downward from y 259 in steps of 175.
            TmpGiftBoxObj.transform.localPosition = new Vector3(0, 259 - 175 * i, -5);
            // The number shown is the position on this page, 1 to 10, not an index into the whole
            // list.
            TmpGiftBoxObj.m_Number.text = _STRINGDATA_.GetString(5625) + (i + 1).ToString();
            NGUITools.SetActive(TmpGiftBoxObj.gameObject, true);
            // Each row reports its receive click to GetOneGiftBtn.
            TmpGiftBoxObj.SetData(tmpList[i], GetOneGiftBtn);
            m_GiftBoxObjList.Add(TmpGiftBoxObj);
        }

        m_PageLabel.text = _STRINGDATA_.GetString(5631) + " " + m_NowPage + "/" + m_FinalPage;
        m_GiftList.ResetPosition();
    }

    public void GetOneGiftBtn(DB_GIFTBOX_DATA aGiftData)
    {
        // Only this one gift is pending, so CheckFull and GetGiftSuccess see just it.
        m_WillGetGiftList.Clear();
        m_WillGetGiftList.Add(aGiftData);

        if (!CheckFull())
        {
            return;
        }

        C2M_GetGiftBox tmpGetGift = new C2M_GetGiftBox();
        tmpGetGift.nPage = m_NowPage;
        tmpGetGift.lID = aGiftData.lID;
        NetworkTask.PostPacket(tmpGetGift);
    }

    /// <summary>
    /// Rebuilds the hero and item lists from the pending gifts and checks them against the player's
    /// limits. A stackable item (uStackNum non-zero) merges into one entry per item id with summed
    /// amounts, so it needs one slot. A non-stackable item adds one entry per unit, at most 5 per
    /// JSON entry. For example, an amount of 3 for a stackable id gives one entry with uNum 3, and
    /// 7 for a non-stackable id gives five entries.
    /// </summary>
    bool CheckFull()
    {
        m_WillGetHeroList.Clear();
        m_WillGetItemList.Clear();

        foreach (var TmpWillGetGift in m_WillGetGiftList)
        {
            if (TmpWillGetGift.uHeroID != 0)
            {
                m_WillGetHeroList.Add(TmpWillGetGift.uHeroID);
            }

            if (TmpWillGetGift.uItemIDs != string.Empty)
            {
                // uItemIDs is JSON mapping item id to amount; an id with no item data is skipped.
                JObject TmpItemIDs = JObject.Parse(TmpWillGetGift.uItemIDs);
                foreach (var item in TmpItemIDs)
                {
                    _ITEMDATA_ t_ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(Convert.ToUInt32(item.Key));
                    if (t_ItemData == null) continue;

                    if (t_ItemData.uStackNum != 0)
                    {
                        DB_ITEM_DATA tmp_ItemData = m_WillGetItemList.FirstOrDefault(r => r.uXID == t_ItemData.id);
                        if (tmp_ItemData == null)
                        {
                            DB_ITEM_DATA TmpDBItemData = new DB_ITEM_DATA();
                            TmpDBItemData.uXID = t_ItemData.id;
                            TmpDBItemData.uNum = Convert.ToUInt32(item.Value.ToString());
                            m_WillGetItemList.Add(TmpDBItemData);
                        }
                        else
                        {
                            tmp_ItemData.uNum += Convert.ToUInt32(item.Value.ToString());
                        }
                    }
                    else
                    {
                        int Count = Convert.ToInt32(item.Value.ToString()) > 5 ? 5 : Convert.ToInt32(item.Value.ToString());
                        for (int i = 0; i < Count; ++i)
                        {
                            DB_ITEM_DATA TmpDBItemData = new DB_ITEM_DATA();
                            TmpDBItemData.uXID = t_ItemData.id;
                            TmpDBItemData.uNum = 1;
                            m_WillGetItemList.Add(TmpDBItemData);
                        }
                    }
                }
            }
        }

        // Heroes are checked first. The check fails only when held plus incoming exceeds the
        // limit, so reaching it exactly is allowed. On failure an alert is shown and false stops
        // the request from being posted.
        if (GData.PlayerParams.GetHeroLimit() < GData.PlayerParams.GetHeroHoldOn() + m_WillGetHeroList.Count)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(9105), null);
            return false;
        }

        if (GData.PlayerParams.GetItemLimit() < GData.PlayerParams.GetItemHoldOn() + m_WillGetItemList.Count)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(9104), null);
            return false;
        }

        return true;
    }

    public void GetGiftSuccess()
    {
        // bOver stays true until the first entry is written, so every entry but the first gets a
        // preceding newline.
        bool bOver = true;
        string PointStr = string.Empty;

        // Each point kind is summed over all pending gifts, and a kind whose total is zero is left
        // out of the message.
        int iTmpFreepoints = m_WillGetGiftList.Sum(r => r.iFreepoints);
        int iTmpMoney = m_WillGetGiftList.Sum(r => r.iMoney);
        int iTmpLink = m_WillGetGiftList.Sum(r => r.iLink);
        int iTmpCharm = m_WillGetGiftList.Sum(r => r.iCharm);

        if (iTmpFreepoints != 0)
        {
            if (!bOver)
            {
                PointStr += "\n";
            }
            bOver = false;
            PointStr += _STRINGDATA_.GetString(102) + "x" + iTmpFreepoints + ". ";
        }
        if (iTmpMoney != 0)
        {
            if (!bOver)
            {
                PointStr += "\n";
            }
            bOver = false;
            PointStr += _STRINGDATA_.GetString(101) + "x" + iTmpMoney + ". ";
        }
        if (iTmpLink != 0)
        {
            if (!bOver)
            {
                PointStr += "\n";
            }
            bOver = false;
            PointStr += _STRINGDATA_.GetString(103) + "x" + iTmpLink + ". ";
        }
        if (iTmpCharm != 0)
        {
            if (!bOver)
            {
                PointStr += "\n";
            }
            bOver = false;
            PointStr += _STRINGDATA_.GetString(3602) + "x" + iTmpCharm + ". ";
        }
        _HERODATA_ t_HeroData;
        foreach (var TmpWillGetHero in m_WillGetHeroList)
        {
            if (!bOver)
            {
                PointStr += "\n";
            }
            bOver = false;
            t_HeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(TmpWillGetHero);
            PointStr += t_HeroData.pName + ". ";
        }
        _ITEMDATA_ t_ItemData;
        foreach (var TmpWillGetItem in m_WillGetItemList)
        {
            if (!bOver)
            {
                PointStr += "\n";
            }
            bOver = false;
            t_ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(TmpWillGetItem.uXID);

            PointStr += t_ItemData.pName + "x" + TmpWillGetItem.uNum + ". ";
        }

        // Removes each received gift from the cache by id and lowers the total once per gift.
        foreach (var TmpWillGetGift in m_WillGetGiftList)
        {
            var tar = TmpWillGetGift;
            m_GiftBoxDataList.RemoveAll(r => r.lID == tar.lID);
            --m_GiftCount;
        }

        if (m_ShouldClose)
        {
            BackKeys.self.PlayBack(null);
        }
        m_ShouldClose = false;

        // The alert shows a fixed prefix string followed by the list built above.
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(9103) + PointStr, null);
    }
}
