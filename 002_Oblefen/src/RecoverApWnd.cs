/*
 * Shows a popup for restoring AP with three purchasable items. Create loads the prefab, parents
 * and positions it, stores it in the static m_Self and calls Init, which reads the shop entry and
 * icon for each id in m_ApItemXID and binds one buy button per slot. A buy click records its slot
 * in m_nIndex, IsBuyShopItem picks the confirmation text, and on confirmation BuyShopItem posts
 * the purchase packet with UpdateApItemNum as the reply callback. The friend button hides this
 * window through PlayAnim and opens the friend window.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;

//补充体力
public class RecoverApWnd : MonoBehaviour 
{
    public static RecoverApWnd m_Self;
    public TweenPosition m_Tween;
    public UISprite[] m_ApIcons;
    public GameObject[] m_BuyBtns;
    public GameObject[] m_APItems;
    /// <summary>
    /// These ids are also sent as the shop id in the purchase packet, and slot order 0, 1, 2
    /// matches the 10, 50 and 999 count labels and click handlers.
    /// </summary>
    public uint[] m_ApItemXID = new uint[3] {101, 102, 103};
    public DB_SHOP_ITEM_DATA[] m_ShopDatas;
    public UIEventListener.VoidDelegate[] m_ClickDo;
    public UILabel m_Ap10Num;
    public UILabel m_Ap50Num;
    public UILabel m_Ap999Num;

    public GameObject m_FriendBtn;
    public TweenAlpha m_BackBlackAlpha;
    public UISprite m_BackBlack;

	private void Start()
    {
        // Under this country check the middle item is hidden and the outer two are moved 60 units
        // inward, one by +60 and one by -60 on x, to close the gap.
        if (GData.CheckCountry_TI())
        {
            m_APItems[0].transform.localPosition += new Vector3(60, 0, 0);
            m_APItems[1].SetActive(false);
            m_APItems[2].transform.localPosition += new Vector3(-60, 0, 0);
        }
        UIEventListener.Get(m_FriendBtn.gameObject).onClick += OpenFriendWnd;
    }

    public static RecoverApWnd Create(Transform Parent,Vector3 Pos)
    {
        RecoverApWnd RecoverAp = GData.dataLoadManager.LoadObject("RecoverApWnd", "ResGUI/ShopWnd/").GetComponent<RecoverApWnd>();
        RecoverAp.transform.parent = Parent;
        RecoverAp.transform.localPosition = Pos;
        NGUITools.SetActive(RecoverAp.gameObject, true);
        m_Self = RecoverAp;
        RecoverAp.Init();
        return RecoverAp;
    }

    /// <summary>
    /// Matches the PostPacket callback shape, and re-reads the counts only when the first argument
    /// is true.
    /// </summary>
    void UpdateApItemNum(bool bState,object param)
    {
        if (bState)
            UpdateApItemNum();
    }

    void UpdateApItemNum()
    {
        m_Ap10Num.text = "X" + GData.PlayerParams.GetItemNum(m_ApItemXID[0]);
        m_Ap50Num.text = "X" + GData.PlayerParams.GetItemNum(m_ApItemXID[1]);
        m_Ap999Num.text = "X" + GData.PlayerParams.GetItemNum(m_ApItemXID[2]);
    }

    public void Init()
    {
        // Index i in m_ClickDo, m_ShopDatas, m_ApIcons and m_BuyBtns refers to m_ApItemXID[i], so
        // the inspector arrays need at least three entries.
        m_ClickDo = new UIEventListener.VoidDelegate[3] { Recover10AP, Recover50AP, Recover999AP };
        m_ShopDatas = new DB_SHOP_ITEM_DATA[3];
        for (int i = 0; i < 3; i++)
        {
            DB_SHOP_ITEM_DATA shopdatas = GData.PlayerParams.GetSpecialProduct(m_ApItemXID[i]);
            _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_ApItemXID[i]);

            m_ShopDatas[i] = shopdatas;
            m_ApIcons[i].LoadAndSetIconExbyItemIcon(itemData.pIcon, itemData.pPath);
            // Plain assignment rather than += means a repeated Init replaces the handler instead
            // of stacking a second one.
            UIEventListener.Get(m_BuyBtns[i]).onClick = m_ClickDo[i];
        }
        UpdateApItemNum();
        m_FriendBtn.SetActive(GData.PlayerParams.GetFriendCanPushCount() > 0);
    }
    /// <summary>
    /// Slot chosen by the last buy click; it carries the choice across the confirmation dialog to
    /// BuyShopItem and ReloadBuyShopItem.
    /// </summary>
    int m_nIndex;
    #region 按钮响应
    public void Recover10AP(GameObject Obj)
    {
        m_nIndex = 0;
        //如果玩家拥有道具,首先弹出道具购买确认界面
        IsBuyShopItem();
    }

    public void Recover50AP(GameObject Obj)
    {
        m_nIndex = 1;
        IsBuyShopItem();
    }

    public void Recover999AP(GameObject Obj)
    {
        m_nIndex = 2;
        IsBuyShopItem();
    }
    #endregion

    private void IsBuyShopItem()
    {
        if (m_nIndex >2 || m_nIndex < 0)
            return;
        string str = string.Empty;
        // An owned item gets a prompt built only from the product name, while an unowned one gets
        // a price prompt whose price and currency order differs by country.
        if (GData.PlayerParams.GetItemNum(m_ApItemXID[m_nIndex]) > 0)
            str =string.Format( _STRINGDATA_.GetString(1225),m_ShopDatas[m_nIndex].pShopProductName);
        else
        {
            // With the JP check, slots 0 and 1 that are not owned end in a plain alert with no
            // purchase, so only slot 2 reaches the buy prompt there.
            if (GData.CheckCountry_JP() && m_nIndex != 2)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), string.Format(_STRINGDATA_.GetString(1296), m_ShopDatas[m_nIndex].pShopProductName));
                return;
            }
            if (GData.CheckCountry_JP())
                str = string.Format(_STRINGDATA_.GetString(4923), _STRINGDATA_.GetString(102) + m_ShopDatas[m_nIndex].uShopProductPrice, m_ShopDatas[m_nIndex].pShopProductName + "1" + _STRINGDATA_.GetString(4905));
            else
                str = string.Format(_STRINGDATA_.GetString(4923), m_ShopDatas[m_nIndex].uShopProductPrice + _STRINGDATA_.GetString(102), "1" + _STRINGDATA_.GetString(4905) + m_ShopDatas[m_nIndex].pShopProductName);
        }
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), str, BuyShopItem);
    }

    private void BuyShopItem()
    {
        if (m_nIndex > 2 || m_nIndex < 0)
            return;
        // The request is for one unit, and the reload window is created only when none is open;
        // its resend action reposts the same request for the current m_nIndex.
        NetworkTask.PostPacket(new C2M_BuyShopItem() { cCurrency = 7, uCount = 1, uShopID = m_ApItemXID[m_nIndex] }, UpdateApItemNum);
        if (ReloadWnd.m_Self == null)
        {
            ReloadWnd.Create(transform);
            ReloadWnd.m_Self.transform.position = new Vector3(0, 0, 200);
            ReloadWnd.m_Self.OpenResend(ReloadBuyShopItem);
        }
    }

    public void ReloadBuyShopItem(GameObject Obj) 
    {
        // No range check here, so this relies on m_nIndex having been set by an earlier buy click.
        NetworkTask.PostPacket(new C2M_BuyShopItem() { cCurrency = 7, uCount = 1, uShopID = m_ApItemXID[m_nIndex] }, UpdateApItemNum);
    }

    private void OpenFriendWnd(GameObject go)
    {
        // Hiding first disables this window's colliders and deactivates it; the back-key entry
        // pairs this window with the friend window.
        PlayAnim(false);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.RECOVER_AP_WND, BackKeys.BackBtnType.FRIEND_WND);
        MainScreen.self.OpenFindFriendWnd(FriendWnd.WndType.FRIEND_MENU);
    }

    [HideInInspector]
    public bool bClose = false;
    /// <summary>
    /// Replaces any earlier backdrop tween, sets every child collider and bClose to bForward, fades
    /// 0.5 to 1 when showing or 1 to 0.5 when hiding, each over 0.2 seconds, then sets the object
    /// active to match.
    /// </summary>
    public void PlayAnim(bool bForward)
    {
        if (m_BackBlackAlpha != null)
        {
            Destroy(m_BackBlackAlpha);
        }
        m_BackBlackAlpha = m_BackBlack.gameObject.AddComponent<TweenAlpha>();
        BoxCollider[] cls = this.GetComponentsInChildren<BoxCollider>(true);
        if (cls != null)
        {
            foreach (BoxCollider temp in cls)
            {
                if (temp != null)
                {
                    temp.enabled = bForward;
                }
            }
        }
        bClose = bForward;
        if (bForward)
        {
            m_BackBlackAlpha.from = 0.5f;
            m_BackBlackAlpha.to = 1f;
            m_BackBlackAlpha.duration = 0.2f;
        }
        else
        {
            m_BackBlackAlpha.from = 1f;
            m_BackBlackAlpha.to = 0.5f;
            m_BackBlackAlpha.duration = 0.2f;
        }
        m_BackBlackAlpha.Play(true);
        this.gameObject.SetActive(bForward);
    }
}
