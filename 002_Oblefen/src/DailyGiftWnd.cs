/*
 * Shows the month's daily-gift calendar and lets the player claim gifts for missed days. ObjShow
 * compares server time with the last gift time. It either posts a refresh packet or calls
 * AfterRefreshDailyGift directly. That path ends in UpdateDailyGift, which loads the month's gift
 * table, counts the days that can still be signed, and builds or refreshes one item object per day
 * in m_ItemObjList. The sign buttons post a claim packet, or first offer to buy tickets when
 * tickets are short. The m_CostTicket flags remember which claim AfterBuySignTicket should resume,
 * and AfterSign clears them.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.NetworkTasks;

public class DailyGiftWnd : MonoBehaviour
{
    public UILabel m_ExplainText;
    public GameObject m_ItemList;
    public GameObject m_SignOneBtn;
    public GameObject m_SignMultiBtn;
    public UIGrid m_ItemGrid;
    public UILabel m_SignOneBtnTitle;
    public UILabel m_SignMultiBtnTitle;

    /// <summary>
    /// X positions for the explain label: plain text sits at 0, while the sign text is shifted left
    /// to -112.
    /// </summary>
    private const float OriginExplainLabelX = 0;
    private const float SignExplainLabelX = -112;

    public DB_ITEM_DATA m_ItemSignTicket = null;
    public DB_SHOP_ITEM_DATA m_ShopSignTicket = null;

    /// <summary>
    /// Keyed by zero-based day index. InitDailyGiftItems skips days with no item, so keys can have
    /// gaps until UpdateDailyGiftItems fills them.
    /// </summary>
    public SortedList<int, DailyGiftItem> m_ItemObjList = new SortedList<int, DailyGiftItem>();
    public _SPECIALITEMDATA_ m_DailyGiftData;
    public bool m_SystemOpen = false;

    /// <summary>
    /// Days the player may still claim, computed in UpdateDailyGift; it drives both buttons and the
    /// explain label.
    /// </summary>
    private int m_CanSignTimes = 0;
    private int m_TicketNum = 0;
    /// <summary>
    /// Index of the most recently claimed day, or -1 when nothing has been claimed yet.
    /// </summary>
    private int AnimNum = 0;

    /// <summary>
    /// Set when a sign attempt needs tickets, so AfterBuySignTicket knows which claim to retry
    /// after a purchase.
    /// </summary>
    private bool m_CostTicket_1 = false;
    private bool m_CostTicket_Multi = false;

    public bool m_bShow = false;
    /// <summary>
    /// The first UpdateDailyGift creates the item objects; later calls only refresh them.
    /// </summary>
    bool bInit = false;


    void Start()
    {
        UIEventListener.Get(m_SignOneBtn).onClick = ClickSignOneBtn;
        UIEventListener.Get(m_SignMultiBtn).onClick = ClickSignMultiBtn;

        // Looked up once; its price is used by SignTicketNotEnough.
        m_ShopSignTicket = GData.PlayerParams.GetSpecialProduct(9013);
    }

	public void UpdateDailyGift()
	{
		m_SystemOpen = (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.GET_PREVIOUS_DAILYGIFT));
		m_DailyGiftData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(GData.PlayerParams.GetDailyGiftIDByMonth());
        if(m_DailyGiftData != null)
        {
            UpdateSignTicket();

            // Days so far this month, capped by the number of gift days and minus days already
            // claimed. Example: server day 10, 28 non-zero items, 7 claimed gives min(10, 28) - 7
            // = 3.
            m_CanSignTimes = Mathf.Min(new System.DateTime(GData.PlayerParams.GetServerTimeTicks()).Date.Day, m_DailyGiftData.nItem.ToList().FindAll(r => r > 0).Count) - GData.PlayerParams.m_SelfData.cDailyGiftCount;
            SetSignBtn();

            if(!bInit)
            {
                InitDailyGiftItems();
                bInit=true;
            }
            else
            {
                UpdateDailyGiftItems();
            }

            // The sign text carries the ticket name and the count read by UpdateSignTicket above.
            SetExplainLabel(m_DailyGiftData.pComment, _STRINGDATA_.GetString(10201) + "\n" + string.Format(_STRINGDATA_.GetString(10203), _GAMEDATA_<uint, _ITEMDATA_>.GetData(253).pName, m_TicketNum));
        }
    }

	public void InitDailyGiftItems()
    {
        // Example: a claim count of 3 gives index 2, the third day. A count of 0 gives -1, which
        // skips the animation below.
        AnimNum =  GData.PlayerParams.m_SelfData.cDailyGiftCount - 1;

        for(int i = 0 ; i < m_DailyGiftData.nItem.Length ; i++)
        {
            if(m_DailyGiftData.nItem[i] != 0)
            {
                m_ItemObjList.Add(i, CreateDailyGiftItem(i));
            }
        }

        // Lays out the grid once, after every item has been parented under it.
        m_ItemGrid.Reposition();

        // The flag is consumed here, so the claim animation plays only once per time it is set.
        if (MainWnd.m_bShowDailyGiftWnd && AnimNum >= 0)
        {
            MainWnd.m_bShowDailyGiftWnd = false;
            StartCoroutine(GetGiftAnim());
        }
    }

    /// <summary>
    /// Pops the last claimed day's marker from double size back to normal over 0.1s. It then
    /// attaches two particle effects in front of it and, after 0.5s, shows an alert naming the
    /// gift, whose close callback is Close.
    /// </summary>
    System.Collections.IEnumerator GetGiftAnim()
    {
        m_ItemObjList[AnimNum].m_LastDay.transform.localScale = new Vector3(2f, 2f, 1f);
        TweenScale.Begin(m_ItemObjList[AnimNum].m_LastDay, 0.1f, new Vector3(1f, 1f, 1f));
        yield return new WaitForSeconds(0.1f);
        GameObject pe =  GData.dataLoadManager.LoadParticleObject("5108");
        pe.SetActive(true);
        pe.transform.parent = m_ItemObjList[AnimNum].m_LastDay.transform;
        pe.transform.localPosition = new Vector3(0f, 0f, -5f);
        GameObject pe2 =  GData.dataLoadManager.LoadParticleObject("5107");
        pe2.SetActive(true);
        pe2.transform.parent= m_ItemObjList[AnimNum].m_LastDay.transform;
        pe2.transform.localPosition = new Vector3(0f, 0f, -10f);

        yield return new WaitForSeconds(0.5f);
        _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)m_DailyGiftData.nItem[AnimNum]);
        // No alert is shown when the gift's item data is missing.
        if(itemData == null)
		{
		   yield break;
		}
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500),  _STRINGDATA_.GetString(4915) + "\n" + itemData.pName + " x1", Close);
        yield break;
    }

    void Close()
    {
        BackKeys.self.PlayBack ();
    }
    /// <summary>
    /// Reloads the month's table and sizes the calendar by the local clock's month length. Keys
    /// past the last day are destroyed, missing keys are created, and existing ones are refreshed.
    /// Example: in a 30-day month, index 30 is removed.
    /// </summary>
    public void UpdateDailyGiftItems()
    {

        m_DailyGiftData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(GData.PlayerParams.GetDailyGiftIDByMonth());

        System.DateTime today = new System.DateTime(System.DateTime.Now.Ticks);
        for(int i = 0; i < 31; i++)
        {
            if(i > System.DateTime.DaysInMonth(today.Year, today.Month) - 1)
            {
                if(m_ItemObjList.ContainsKey(i))
                {
                    DestroyImmediate(m_ItemObjList[i].gameObject);
                    // Removes the key as well, so later lookups never reach the destroyed object.
                    m_ItemObjList.Remove(i);
                }
            }
            else if(!m_ItemObjList.ContainsKey(i))
            {
                m_ItemObjList.Add(i, CreateDailyGiftItem(i));
            }
            else
            {
                // The item id is updated even when no item data is found; the icon and marker
                // change only when data exists.
                m_ItemObjList[i].GetComponent<DailyGiftItem>().m_ItemXID = (uint)m_DailyGiftData.nItem[i];
                _ITEMDATA_ data = null;
                data= _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)m_DailyGiftData.nItem[i]);
                if(data != null)
				{
					m_ItemObjList[i].GetComponent<DailyGiftItem>().m_ItemPic.LoadAndSetIconExbyItemIcon(data.pIcon, data.pPath, null, null);

					// The check here is i < count, matching index < count in CreateDailyGiftItem.
					// The two paths mark the same number of claimed days.
					if(i < GData.PlayerParams.m_SelfData.cDailyGiftCount)
						m_ItemObjList[i].m_LastDay.SetActive(true);
					else
						m_ItemObjList[i].m_LastDay.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Loads the item prefab under the item list and names it by index with zero padding, so index
    /// 5 becomes "005". A click opens the item's tip.
    /// </summary>
    public DailyGiftItem CreateDailyGiftItem(int index)
    {
        DailyGiftItem item = GData.dataLoadManager.LoadObject("ItemObj", "ResGUI/DailyGiftWnd/").GetComponent<DailyGiftItem>();
        item.transform.parent = m_ItemList.transform;
        item.transform.localPosition = Vector3.zero;
        item.name = index.ToString("#000");
        UIEventListener.Get(item.gameObject).onClick += ClickItem;

        NGUITools.SetActive(item.gameObject, true);

        item.m_ItemXID = (uint)m_DailyGiftData.nItem[index];

        _ITEMDATA_ data = null;
        data= _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)m_DailyGiftData.nItem[index]);
        if(data != null)
		{
            item.m_ItemPic.LoadAndSetIconExbyItemIcon(data.pIcon, data.pPath, null, null);

			// Marks the first cDailyGiftCount days as claimed.
			if(index < GData.PlayerParams.m_SelfData.cDailyGiftCount)
				item.m_LastDay.SetActive(true);
			else
				item.m_LastDay.SetActive(false);
        }
        return item;
    }
    /// <summary>
    /// The multi button needs at least two signable days and the single button at least one. Both
    /// are hidden while the system switch is off.
    /// </summary>
    void SetSignBtn()
    {
        m_SignMultiBtn.SetActive(m_CanSignTimes > 1 && m_SystemOpen);
        m_SignOneBtn.SetActive(m_CanSignTimes > 0 && m_SystemOpen);

        m_SignMultiBtnTitle.text = string.Format(_STRINGDATA_.GetString(10204),m_CanSignTimes);
        m_SignOneBtnTitle.text = string.Format(_STRINGDATA_.GetString(10204), 1);
    }

    /// <summary>
    /// The sign text, moved to the left offset, shows only when the system is open and days remain;
    /// otherwise the original comment shows at x 0.
    /// </summary>
    void SetExplainLabel(string pOriginal, string pSign)
    {
        if(!m_SystemOpen)
        {
            m_ExplainText.text = pOriginal;
            m_ExplainText.gameObject.transform.localPosition = new Vector3(OriginExplainLabelX, m_ExplainText.gameObject.transform.localPosition.y, m_ExplainText.gameObject.transform.localPosition.z);
            return;
        }

        if(m_CanSignTimes > 0)
        {
            m_ExplainText.text = pSign;
            m_ExplainText.gameObject.transform.localPosition = new Vector3(SignExplainLabelX, m_ExplainText.gameObject.transform.localPosition.y, m_ExplainText.gameObject.transform.localPosition.z);
        }
        else
        {
            m_ExplainText.text = pOriginal;
            m_ExplainText.gameObject.transform.localPosition = new Vector3(OriginExplainLabelX, m_ExplainText.gameObject.transform.localPosition.y, m_ExplainText.gameObject.transform.localPosition.z);
        }
    }

    void OnBack()
	{
        ObjShow();
	}

    public void ObjShow()
    {
        if(m_bShow)
        {
            ObjShow(false);
        }
        else
        {
            ObjShow(true);
        }
    }

    /// <summary>
    /// Opening never activates the object directly; AfterRefreshDailyGift does that. Closing hides
    /// the object at once.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if(bShow)
        {
            if (BackKeys.self.GetParentype() != BackKeys.BackBtnType.NULL)
                MainScreen.self.ChangeTitleAndBg("create_role_bg", "CreateRoleUI");

            System.DateTime date = new System.DateTime(GData.PlayerParams.GetServerTimeTicks());
            System.DateTime lastDay = new System.DateTime(GData.PlayerParams.m_SelfData.lDailyGiftTime);
            // Refreshes when the last gift time is on an earlier day. Example: last gift on 31 Dec
            // and now 1 Jan has a smaller day of year but a larger year, so it refreshes. The same
            // day calls AfterRefreshDailyGift directly.
            if(date.DayOfYear > lastDay.DayOfYear || date.Year > lastDay.Year)
            {
                NetworkTask.PostPacket(new C2M_RefreshDailyGift());
            }
            else
            {
                AfterRefreshDailyGift();
            }
        }
        else
        {
            gameObject.SetActive(false);
            m_bShow = false;
        }
    }

    public void AfterRefreshDailyGift()
    {
        UpdateDailyGift();
        gameObject.SetActive(true);
        m_bShow = true;
    }
    void ClickItem(GameObject obj)
    {
            MainScreen.self.OpenItemTip(obj.GetComponent<DailyGiftItem>().m_ItemXID);
    }

    /// <summary>
    /// Returns when no days remain or no data is loaded. If the loaded table is not the current
    /// month's, it signs without checking tickets.
    /// </summary>
    void ClickSignOneBtn(GameObject obj)
    {
        if(m_CanSignTimes <= 0)
        {
            return;
        }

        if(m_DailyGiftData == null)
            return;

        if(m_DailyGiftData.id != GData.PlayerParams.GetDailyGiftIDByMonth())
        {
            ToSign(1);
            return;
        }

        // The flag is set before the ticket check so a purchase prompt can resume this claim.
        m_CostTicket_1 = true;
        if(m_TicketNum<= 0)
        {
            SignTicketNotEnough();
        }
        else
            ToSign(1);
    }
    /// <summary>
    /// Needs at least two days and signs all of them at once. Like the single sign, it checks
    /// tickets only when the table matches the current month.
    /// </summary>
    void ClickSignMultiBtn(GameObject obj)
    {
        if(m_CanSignTimes <= 1)
            return;

        if(m_DailyGiftData.id != GData.PlayerParams.GetDailyGiftIDByMonth())
        {
            ToSign(m_CanSignTimes);
            return;
        }

        m_CostTicket_Multi = true;

        // One ticket is needed per day signed, so the ticket count must cover m_CanSignTimes.
        if(m_TicketNum < m_CanSignTimes)
            SignTicketNotEnough();
        else
            ToSign(m_CanSignTimes);
    }

    /// <summary>
    /// Offers five tickets at five times the shop unit price; choosing yes calls BuySignTicket.
    /// </summary>
    void SignTicketNotEnough()
    {
        string ExplainText = string.Format(_STRINGDATA_.GetString(10202),_GAMEDATA_<uint, _ITEMDATA_>.GetData(253).pName, m_ShopSignTicket.uShopProductPrice * 5, 5);

        AlertYesNo.Create(MainScreen.self.gameObject.transform, new Vector3(0f, 0f, -1450), ExplainText, BuySignTicket, null,string.Empty, string.Empty, false, false, false);
    }
    void BuySignTicket()
    {
        // The count of 5 here matches the five tickets priced in SignTicketNotEnough.
        NetworkTask.PostPacket(new C2M_BuyShopItem {cCurrency = (byte)DB_SHOP_ITEM_DATA.Currency.BLESSINGPOINT, uCount = 5 ,uShopID = 9013});
    }
    /// <summary>
    /// Retries the claim chosen before the purchase if the held ticket count now covers it. If
    /// neither flag is set, nothing is sent.
    /// </summary>
    public void AfterBuySignTicket()
    {
        if(m_ItemSignTicket != null)
        {
            if(m_CostTicket_1 && m_ItemSignTicket.uNum >= 1)
                ToSign(1);
            else if(m_CostTicket_Multi && m_ItemSignTicket.uNum >= m_CanSignTimes)
                ToSign(m_CanSignTimes);
        }
    }
    void UpdateSignTicket()
    {
        // Takes the first inventory entry with item id 253; the count is 0 when none is found.
        m_ItemSignTicket = GData.PlayerParams.m_ItemDatas.Values.ToList().Find(r => r.uXID == 253);

        m_TicketNum = (m_ItemSignTicket == null) ? 0 : (int)m_ItemSignTicket.uNum;
    }
    void ToSign(int times)
    {
        NetworkTask.PostPacket(new C2M_GetPreviousDailyGift { iTimes = times, uDailyGiftSPID = m_DailyGiftData.id});
    }
    /// <summary>
    /// Clears both pending-ticket flags so a later purchase does not trigger another claim.
    /// </summary>
    public void AfterSign()
    {
        m_CostTicket_1 = false;
        m_CostTicket_Multi = false;
    }
}
