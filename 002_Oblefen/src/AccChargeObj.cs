/*
 * One row of the cumulative recharge reward list. AccChargeWnd calls SetData right after creating
 * the row, which happens before Unity runs Start on it. SetData stores the gift, shows the point
 * threshold, and shows either the claimed mark or the claim button. It then fills up to
 * MAX_GIFT_NUM reward slots according to each slot's gift type. Start attaches the click handlers:
 * a slot click opens an item tip, and the claim button posts C2M_GetAccChargeGift. Claimed state
 * comes from GData.PlayerParams.m_AccChargeDatas, keyed by gift id, and progress comes from
 * m_SelfData.nAccPoints.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols;
using TELRELIN.NetworkTasks;

public class AccChargeObj : MonoBehaviour {
    public UILabel m_ChargeNum;
    public UILabel[] m_ItemLabel;
    public GameObject[] m_Item;
    public UISprite[] m_ItemIcon;
    public GameObject m_EndMark;
    public GameObject m_GetBtn;
    public AccChargeGift m_AccChargeGift;
	// Use this for initialization
	void Start () {
        // Each slot gets a collider so it can receive clicks, and UIDragPanelContents so that
        // dragging on a slot still scrolls the enclosing panel.
        for (int i = 0; i < m_Item.Length; i++)
        {
            NGUITools.AddWidgetCollider(m_Item[i]);
            m_Item[i].AddComponent<UIDragPanelContents>();
        }

        foreach (var item in m_Item)
        {
            // All slots share one handler, and ClickItem(GameObject) works out which slot was
            // clicked from the sender.
            UIEventListener.Get(item).onClick += ClickItem;
        }
        UIEventListener.Get(this.m_GetBtn).onClick += GetAccChargeGift;
	}

    public void SetData(AccChargeGift accChargeGift) {
        m_AccChargeGift = accChargeGift;
        // Unless GData.CheckCountry_TI() is true, the threshold is left-padded with spaces to
        // width 10, so cond 500 becomes seven spaces followed by "500".
        m_ChargeNum.text = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(7629), GData.CheckCountry_TI() ? m_AccChargeGift.cond.ToString() : m_AccChargeGift.cond.ToString().PadLeft(10, ' '));
        //根據有沒有領取累計充值獎勵并判斷累計充值點是否達到領獎條件
        if (GData.PlayerParams.m_AccChargeDatas.ContainsKey(m_AccChargeGift.id))
        {
            // The gift is already claimed, so the end mark is shown and the button's whole parent
            // group is hidden.
            m_EndMark.SetActive(true);
            m_GetBtn.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            m_GetBtn.transform.parent.gameObject.SetActive(true);
            this.m_EndMark.SetActive(false);
            // The sprite depends on progress: with cond 1000, nAccPoints 1200 gives the purple
            // button and 800 gives the black one. The button stays clickable either way, and
            // GetAccChargeGift checks the condition again.
            if (GData.PlayerParams.m_SelfData.nAccPoints >= m_AccChargeGift.cond)
            {
                m_GetBtn.GetComponent<UISprite>().LoadAndSetIconExbyAtlas("BtnPurpleSmall", "ui_common01");
            }
            else
            {
                m_GetBtn.GetComponent<UISprite>().LoadAndSetIconExbyAtlas("BtnBlack", "ui_common01");
            }
        }
        //---設置獎勵-------------         
        if (accChargeGift.type.Length >= AccChargeGift.MAX_GIFT_NUM && accChargeGift.num.Length >= AccChargeGift.MAX_GIFT_NUM)
        {
            for (int i = 0; i < AccChargeGift.MAX_GIFT_NUM; i++)
            {
                // type[i] decides how num[i] is read: for ITEM it is an item id, and for the other
                // types it is the amount shown in the label.
                switch ((AccChargeGift.GIFT_TYPE)(accChargeGift.type[i]))
                {
                    case AccChargeGift.GIFT_TYPE.ITEM:
                        if (accChargeGift.num[i] > 0)
                        {
                            // If the item id is not found in item data, the slot is hidden.
                            _ITEMDATA_ item = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)(accChargeGift.num[i]));
                            if (item != null)
                            {
                                m_ItemIcon[i].LoadAndSetIconExbyItemIcon(item.pIcon, item.pPath);
                                // Item icons keep their x and y and are placed at z -4, while the
                                // fixed-atlas icons below use z -3.
                                m_ItemIcon[i].transform.localPosition = new Vector3(m_ItemIcon[i].transform.localPosition.x, m_ItemIcon[i].transform.localPosition.y, -4f);
                                m_ItemLabel[i].text = item.pName;
                                m_Item[i].SetActive(true);
                            }
                            else
                            {
                                m_Item[i].SetActive(false);
                            }
                        }
                        else
                            m_Item[i].SetActive(false);
                        break;
                    case AccChargeGift.GIFT_TYPE.POINT:
                        if (accChargeGift.num[i] > 0)
                        {
                            m_ItemIcon[i].LoadAndSetIconExbyAtlas("PointIcon", "ui_common01");
                            // Each fixed-atlas icon gets an explicit size for its type, and this
                            // branch uses 75 by 80. The ITEM branch does not change the scale
                            // here.
                            m_ItemIcon[i].transform.localScale = new Vector3(75, 80, m_ItemIcon[i].transform.localScale.z);
                            m_ItemIcon[i].transform.localPosition = new Vector3(m_ItemIcon[i].transform.localPosition.x, m_ItemIcon[i].transform.localPosition.y, -3f);
                            m_ItemLabel[i].text = accChargeGift.num[i].ToString();
                            m_Item[i].SetActive(true);
                        }
                        else
                            m_Item[i].SetActive(false);
                        break;
                    case AccChargeGift.GIFT_TYPE.MONEY:
                        if (accChargeGift.num[i] > 0)
                        {
                            m_ItemIcon[i].LoadAndSetIconExbyAtlas("MoneyIcon", "ui_common01");
                            m_ItemIcon[i].transform.localScale = new Vector3(70, 65, m_ItemIcon[i].transform.localScale.z);
                            m_ItemIcon[i].transform.localPosition = new Vector3(m_ItemIcon[i].transform.localPosition.x, m_ItemIcon[i].transform.localPosition.y, -3f);
                            m_ItemLabel[i].text = accChargeGift.num[i].ToString();
                            m_Item[i].SetActive(true);
                        }
                        else
                            m_Item[i].SetActive(false);
                        break;
                    case AccChargeGift.GIFT_TYPE.LINK:
                        if (accChargeGift.num[i] > 0)
                        {
                            m_ItemIcon[i].LoadAndSetIconExbyAtlas("LinkIcon", "ui_common01");
                            m_ItemIcon[i].transform.localScale = new Vector3(70, 70, m_ItemIcon[i].transform.localScale.z);
                            m_ItemIcon[i].transform.localPosition = new Vector3(m_ItemIcon[i].transform.localPosition.x, m_ItemIcon[i].transform.localPosition.y, -3f);
                            m_ItemLabel[i].text = accChargeGift.num[i].ToString();
                            m_Item[i].SetActive(true);
                        }
                        else
                            m_Item[i].SetActive(false);
                        break;
                    case AccChargeGift.GIFT_TYPE.ACHIEVEMENT:
                        if (accChargeGift.num[i] > 0)
                        {
                            m_ItemIcon[i].LoadAndSetIconExbyAtlas("AchievementIcon", "ui_common01");
                            m_ItemIcon[i].transform.localScale = new Vector3(80, 80, m_ItemIcon[i].transform.localScale.z);
                            m_ItemIcon[i].transform.localPosition = new Vector3(m_ItemIcon[i].transform.localPosition.x, m_ItemIcon[i].transform.localPosition.y, -3f);
                            m_ItemLabel[i].text = accChargeGift.num[i].ToString();
                            m_Item[i].SetActive(true);
                        }
                        else
                            m_Item[i].SetActive(false);
                        break;
                    // Any type value not listed above hides the slot.
                    default:
                        m_Item[i].SetActive(false);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Runs only if the gift is unclaimed and nAccPoints reaches cond, and otherwise does nothing.
    /// The gift id is sent as nQuestID, and the button group is hidden at once so it cannot be
    /// clicked again while the request is pending.
    /// </summary>
    void GetAccChargeGift(GameObject obj) {
        if (!GData.PlayerParams.m_AccChargeDatas.ContainsKey(m_AccChargeGift.id) && GData.PlayerParams.m_SelfData.nAccPoints >= m_AccChargeGift.cond)
        {
            NetworkTask.PostPacket(new C2M_GetAccChargeGift()
            {
                nQuestID = m_AccChargeGift.id
            });
            m_GetBtn.transform.parent.gameObject.SetActive(false);
        }
    }

    void ClickItem(GameObject obj)
    {
        // Array.IndexOf maps the clicked GameObject back to its slot index in m_Item.
        ClickItem(System.Array.IndexOf(m_Item, obj));
    }
    void ClickItem(int i)
    {
        // Only ITEM rewards with a positive id open a tip. Clicks on other reward types are
        // ignored.
        switch ((AccChargeGift.GIFT_TYPE)(m_AccChargeGift.type[i]))
        {
            case AccChargeGift.GIFT_TYPE.ITEM:
                if (m_AccChargeGift.num[i] > 0)
                {
                    MainScreen.self.OpenItemTip((uint)m_AccChargeGift.num[i]);
                }
                break;

        }
    }
}
