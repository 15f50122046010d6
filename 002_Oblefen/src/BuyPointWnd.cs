/*
 * Builds and runs the point shop. ObjShow(true) activates the window and calls Init. On first use,
 * Init sets up the region-specific help buttons and builds one BuyPointBtn per listed item; on
 * every call in TW, JP and TI it asks the native layer for the product list. A button's purchase
 * comes back through OnBuyPoint. If m_Iabs already holds a receipt for the item's SKU, all
 * receipts are resent to the server; otherwise the platform is asked to buy the item. The static
 * m_Iabs list is shared by the packet builder, the purchase check and UpdatePurchaseState.
 */
using UnityEngine;
using Oblefen;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.GameData;
using System;
using System.Collections.Generic;
using System.Linq;

public class BuyPointWnd : GeneralWnd<BuyPointWnd>
{
    //-------dragmenu_2-------
    public UIDraggablePanel m_DragPanel = null;
    public UIGrid m_DragPanelGrid = null;
    public GameObject m_MyCard = null;
    //Default
    public GameObject m_VIPHelpBtn = null;
    public GameObject m_PointCheckBtn = null;
    public GameObject m_BuyPointLawBtn = null;
    
    //----------------------------------------------------------------------------------------------------
    public List<BuyPointBtn> m_DragMenuBtns = new List<BuyPointBtn>();
    /// <summary>
    /// Guards the one-time setup. The click handlers are added with +=, so they would stack if the
    /// setup ran again.
    /// </summary>
    private bool m_bInit = false;
    /// <summary>
    /// A platform purchase record; pProduct is matched against an item's pSku.
    /// </summary>
    public class InAppBilling
    {
        public string pJson = null;
        public string pSignature = null;
        public string pProduct = null;
        public string pToken = null;
    }
    /// <summary>
    /// Static, so stored receipts outlive any one window instance.
    /// </summary>
    public static List<InAppBilling> m_Iabs = new List<InAppBilling>();
    /// <summary>
    /// Item from the last OnBuyPoint call, reused by GoAskToBuy.
    /// </summary>
    private _IAB_ tIabData;

    public class BuyPointData
    {
        public string pToken = null;
        public long lAID = 0;
        public int nServer = 0;
        public BuyPointData(string t_Token, long t_AID, int t_Server)
        {
            pToken = t_Token;
            lAID = t_AID;
            nServer = t_Server;
        }
    }
    private void Init()
    {
        if (!m_bInit)
        {
            if (GData.CheckCountry_CH() || GData.CheckCountry_TI() || (GData.CheckCountry_TW() && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PLATINUM_VIP_SYSTEM)))
            {
                UIEventListener.Get(m_VIPHelpBtn).onClick += this.OpenVIPHelpWnd;
                m_VIPHelpBtn.gameObject.SetActive(true);
                m_BuyPointLawBtn.gameObject.SetActive(false);
                m_PointCheckBtn.gameObject.SetActive(false);
            }
            else if (GData.CheckCountry_JP())
            {
                UIEventListener.Get(m_VIPHelpBtn).onClick += this.OpenVIPHelpWnd;
                UIEventListener.Get(m_BuyPointLawBtn).onClick += this.OpenBuyPointLawWnd;
                UIEventListener.Get(m_PointCheckBtn).onClick += this.OpenPointCheckWnd;
                m_BuyPointLawBtn.gameObject.SetActive(true);
                m_VIPHelpBtn.gameObject.SetActive(true);
                m_PointCheckBtn.gameObject.SetActive(true);
            }
            else
            {
                m_VIPHelpBtn.gameObject.SetActive(false);
                m_BuyPointLawBtn.gameObject.SetActive(false);
                m_PointCheckBtn.gameObject.SetActive(false);
            }
            CreateBuyBtn();
            m_bInit = true;
        }

        // Unlike the block above, this runs on every show; the result returns to
        // GameMainObject.onQueryInventoryFinished.
        if (GData.CheckCountry_TW() || GData.CheckCountry_JP() || GData.CheckCountry_TI())
        {
            //請求商品列表
            Native.RequestProduct("GameMainObject", "onQueryInventoryFinished");
        }
    }
    public void CreateBuyBtn()
    {
        GameObject loadObj = null;
        if (GData.CheckCountry_JP())
        {
            loadObj = GData.dataLoadManager.LoadObject("BuyPointBtn_JP", "ResGUI/BuyPointWnd/");
        }
        else
        {
            loadObj = GData.dataLoadManager.LoadObject("BuyPointBtn", "ResGUI/BuyPointWnd/");
        }
        //--------clear dragmenubtns--------
        if (m_DragMenuBtns.Count > 0)
        {
            foreach (BuyPointBtn btn in m_DragMenuBtns)
            {
                DestroyImmediate(btn.gameObject);
            }
            m_DragMenuBtns.Clear();
        }

        // An item is skipped if it is not marked for display, is not of GooglePlay type, or is a
        // sale item whose SKU is already in the player's sale records.
        foreach (_IAB_ element in _GAMEDATA_<string, _IAB_>.GetDataList().ToList())
        {
            if (!element.bPrint)
                continue;
            //只顯示點數商品
            if (element.type != _IAB_.Type.GooglePlay)
                continue;

            if (element.saleMode != 0 && GData.PlayerParams.m_SalePointDatas.ContainsKey(element.pSku))
                continue;

            var btnObj = GameObject.Instantiate(loadObj.gameObject).GetComponent<BuyPointBtn>();
            btnObj.gameObject.SetActive(true);
            btnObj.UpdateData(element);
            btnObj.transform.parent = m_DragPanelGrid.transform;
            btnObj.transform.localPosition = Vector3.zero;
            btnObj.m_DragPanelContent.draggablePanel = m_DragPanel;
            btnObj.m_BuyPointWnd = this;
            // Nine-digit zero-padded names, such as 000000042 for 42, make string order match
            // numeric order.
            btnObj.name = element.nNumber.ToString("00000000#");
            m_DragMenuBtns.Add(btnObj);
        }
        m_DragPanelGrid.Reposition();
        // The loaded template is destroyed once all copies exist.
        DestroyImmediate(loadObj.gameObject);
    }
    //點了購買按鈕後 會開啟GooglePlay/MyCard購買平台
    public void OnBuyPoint(_IAB_ iabData)
    {
        if (iabData == null) return;

        // Returns without action when CanClickBtn(5) refuses the click.
        if (!GData.PlayerParams.CanClickBtn(5))
            return;
        // An existing receipt for this SKU means the purchase is resent to the server instead of
        // being started again on the platform.
        var t_Iab = m_Iabs.Find(x => x.pProduct == iabData.pSku);
        tIabData = iabData;
        if (t_Iab == null)
        {
            //平台IAB
            Native.AskToBuy(iabData.pSku, "GameMainObject", "onQueryInventoryFinished");
        }
        else
        {
            GData.gameMainObject.StartCoroutine(NetworkTask.ConnectingPostPacket(GetSendInAppBilling(), OnTimeout));
        }
    }
    /// <summary>
    /// Repeats OnBuyPoint's choice for the item it stored, so OnBuyPoint must have run first. No
    /// click throttle applies here.
    /// </summary>
    public void GoAskToBuy()
    {
        var t_Iab = m_Iabs.Find(x => x.pProduct == tIabData.pSku);

        if (t_Iab == null)
        {
            //平台IAB
            Native.AskToBuy(tIabData.pSku, "GameMainObject", "onQueryInventoryFinished");
        }
        else
        {
            GData.gameMainObject.StartCoroutine(NetworkTask.ConnectingPostPacket(GetSendInAppBilling(), OnTimeout));
        }
    }
    /// <summary>
    /// Copies every stored receipt into parallel JSON and signature arrays, one slot per m_Iabs
    /// entry. With no receipts stored, the arrays have zero length.
    /// </summary>
    public static C2M_InAppBilling GetSendInAppBilling()
    {
        C2M_InAppBilling t_Packet = new C2M_InAppBilling();
        t_Packet.login_id = Oblefen.Tasks.TitleTask.m_lLoginID;
        t_Packet.pJson = new string[m_Iabs.Count];
        t_Packet.pSignature = new string[m_Iabs.Count];
        for (int i = 0; i < m_Iabs.Count; i++)
        {
            t_Packet.pJson[i] = m_Iabs[i].pJson;
            t_Packet.pSignature[i] = m_Iabs[i].pSignature;
        }

        //Unity5 中PlayerPrefs要改成自動儲存版，回安卓首頁，不然仍舊會出現沒存到的機率。
        PlayerPrefs.SetString("CheckToUpdatePoint" + GData.PlayerParams.m_SelfData.login_id.ToString(), t_Packet.ToString());
        // The packet text is saved under a key built from the login id and written to disk at
        // once.
        PlayerPrefs.Save();

        return t_Packet;
    }
    /// <summary>
    /// Only a false state changes anything: the buttons are refreshed from m_Iabs.
    /// </summary>
    public void OnTimeout(bool bState, object param)
    {
        //進入這代表購買成功
        if (bState)
        {
        }
        else
        {
            //暫時不用補資料只要把按鈕改回來
            UpdatePurchaseState();
        }
    }
    //更新點數商品購買狀態
    public void UpdatePurchaseState()
    {
        // A button counts as clear when no receipt in m_Iabs matches its SKU; destroyed buttons
        // are skipped.
        foreach (BuyPointBtn btn in m_DragMenuBtns)
        {
            if (btn == null) continue;

            var t_Ib = m_Iabs.Find(x => x.pProduct == btn.m_IabData.pSku);
            btn.UpdateBtnPurchaseState(t_Ib == null);
        }
    }
    #region Default Function
    ////first use ObjShow().it has Init()
    public void ObjShow(bool bShow, bool bChangeTitle = true)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            // Init runs on every show; its one-time part is guarded by m_bInit.
            Init();
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

    void OpenVIPHelpWnd(GameObject go)
    {
        // Init must come before UpdatePage, because it sets the page and level count that
        // UpdatePage reads.
        GeneralWnd<VIPHelpWnd>.Create("VIPHelpWnd", "ResGUI/BuyPointWnd/");
        GeneralWnd<VIPHelpWnd>.m_Self.transform.parent = GData.m_MainPanel.transform;
        GeneralWnd<VIPHelpWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -1500);
        GeneralWnd<VIPHelpWnd>.m_Self.gameObject.SetActive(true);
        GeneralWnd<VIPHelpWnd>.m_Self.Init();
        GeneralWnd<VIPHelpWnd>.m_Self.UpdatePage();
        GeneralWnd<VIPHelpWnd>.m_Self.PlayAnim(true);
    }

    void OpenPointCheckWnd(GameObject go)
    {
        // Shows the player's paid and free point counts in a rule-style popup.
        GuildMoneyTreeRuleObj.Create(transform, new Vector3(0f, 0f, -100f), _STRINGDATA_.GetString(1288), string.Empty, string.Format(_STRINGDATA_.GetString(1289), GData.PlayerParams.m_SelfData.nPoints, GData.PlayerParams.m_SelfData.nFreePoints));
    }

    void OpenBuyPointLawWnd(GameObject go)
    {
        GeneralWnd<BuyPointLawWnd>.Create("BuyPointLawWnd", "ResGUI/BuyPointWnd/");
        GeneralWnd<BuyPointLawWnd>.m_Self.transform.parent = GData.m_MainPanel.transform;
        GeneralWnd<BuyPointLawWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -1300);
        GeneralWnd<BuyPointLawWnd>.m_Self.gameObject.SetActive(true);
        // The URL is set before Init, because Init starts the download that reads it.
        GeneralWnd<BuyPointLawWnd>.m_Self.m_Url = WWWResLoader.WWW_FRONTSTART_URL + "buypointlaws.txt";
        GeneralWnd<BuyPointLawWnd>.m_Self.Init();
        GeneralWnd<BuyPointLawWnd>.m_Self.PlayAnim(true);
    }
    #endregion
}
