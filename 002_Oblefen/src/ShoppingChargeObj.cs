/*
 * Renders one cumulative shopping-charge tier: its points threshold, up to MAX_GIFT_NUM reward
 * slots, and a claim button whose look depends on whether the player has reached the threshold.
 * ShoppingChargeWnd instantiates each row and calls SetData, and Start wires the clicks on the
 * slots and the button. A claim rechecks the conditions SetData used: the tier ID must be absent
 * from m_ShoppingChargeDatas and nShoppingPoints must be at least cond. Only then does it post
 * C2M_GetShoppingChargeGift and hide the button. Clicking a slot opens an item tip, but only for
 * ITEM rewards.
 */
using System;
using System.Text;
using UnityEngine;
using TELRELIN;
using Network = TELRELIN.Network;
using NetworkTasks = TELRELIN.NetworkTasks;
using TELRELIN.GameData;

public class ShoppingChargeObj : MonoBehaviour
{
    public UILabel m_ChargeNum;
    public UILabel[] m_ItemLabel;
    public GameObject[] m_Item;
    public UISprite[] m_ItemIcon;
    public GameObject m_EndMark;
    public GameObject m_GetBtn;
    /// <summary>
    /// Set by SetData and read by both click handlers, so SetData must run before any click
    /// arrives.
    /// </summary>
    public Network.Protocols.GameClient.GameServer.ShoppingCharge m_AccShoppingCharge;

    void Start()
    {
        for (int i = 0; i < m_Item.Length; i++)
        {
            // Each slot gets a collider so it can receive clicks, and a UIDragPanelContents so
            // that dragging on it still scrolls the enclosing panel.
            NGUITools.AddWidgetCollider(m_Item[i]);
            m_Item[i].AddComponent<UIDragPanelContents>();
        }

        foreach (GameObject i in m_Item)
        {
            UIEventListener.Get(i).onClick += ClickItem;
        }

        UIEventListener.Get(m_GetBtn).onClick += GetAccShoppingCharge;
    }

    public void SetData(Network.Protocols.GameClient.GameServer.ShoppingCharge accShoppingCharge)
    {
        m_AccShoppingCharge = accShoppingCharge;

        // When the TI country check is false, the threshold is left-padded with spaces to 10
        // characters before it goes into string 7630. For example, cond 5000 becomes six spaces
        // followed by "5000".
        m_ChargeNum.text = string.Format(_STRINGDATA_.GetString(7630), GData.CheckCountry_TI() ? m_AccShoppingCharge.cond.ToString() : m_AccShoppingCharge.cond.ToString().PadLeft(10, ' '));

        // A tier whose ID is already in m_ShoppingChargeDatas shows the end mark and hides the
        // button's parent.
        if (GData.PlayerParams.m_ShoppingChargeDatas.ContainsKey(m_AccShoppingCharge.id))
        {
            m_EndMark.SetActive(true);
            m_GetBtn.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            m_GetBtn.transform.parent.gameObject.SetActive(true);
            m_EndMark.SetActive(false);

            // An unclaimed tier keeps its button visible: purple when the points meet the
            // threshold, black otherwise. The button takes clicks in both colours, because
            // GetAccShoppingCharge rechecks the points itself.
            if (GData.PlayerParams.m_SelfData.nShoppingPoints >= m_AccShoppingCharge.cond)
                m_GetBtn.GetComponent<UISprite>().LoadAndSetIconExbyAtlas("BtnPurpleSmall", "ui_common01");
            else
                m_GetBtn.GetComponent<UISprite>().LoadAndSetIconExbyAtlas("BtnBlack", "ui_common01");
        }

        
        // Slots are filled only when both type and num hold at least MAX_GIFT_NUM entries;
        // otherwise every slot keeps its earlier state. m_Item, m_ItemIcon and m_ItemLabel are
        // indexed up to MAX_GIFT_NUM - 1, so each of them needs that many elements.
        if (m_AccShoppingCharge.type.Length >= Network.Protocols.GameClient.GameServer.AccChargeGift.MAX_GIFT_NUM && m_AccShoppingCharge.num.Length >= Network.Protocols.GameClient.GameServer.AccChargeGift.MAX_GIFT_NUM)
        {
            for (int i = 0; i < Network.Protocols.GameClient.GameServer.AccChargeGift.MAX_GIFT_NUM; i++)
            {
                // type[i] selects the reward kind, and num[i] holds an item ID for ITEM or an
                // amount for the other kinds.
                switch (((Network.Protocols.GameClient.GameServer.AccChargeGift.GIFT_TYPE)m_AccShoppingCharge.type[i]))
                {
                    case Network.Protocols.GameClient.GameServer.AccChargeGift.GIFT_TYPE.ITEM:
                        // A value of zero or less, or an item ID that has no entry in the item
                        // table, hides the slot.
                        if (m_AccShoppingCharge.num[i] > 0)
                        {
                            var itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)m_AccShoppingCharge.num[i]);
                            if (itemData != null)
                            {
                                m_ItemIcon[i].LoadAndSetIconExbyItemIcon(itemData.pIcon, itemData.pPath, null, null);
                                // Item icons keep their prefab scale and sit at z -4, while the
                                // atlas icons below are rescaled for each kind and placed at z -3.
                                m_ItemIcon[i].transform.localPosition = new Vector3(m_ItemIcon[i].transform.localPosition.x, m_ItemIcon[i].transform.localPosition.y, -4);
                                m_ItemLabel[i].text = itemData.pName;
                                m_Item[i].SetActive(true);
                            }
                            else
                                m_Item[i].SetActive(false);
                        }
                        else
                            m_Item[i].SetActive(false);
                        break;
                    case Network.Protocols.GameClient.GameServer.AccChargeGift.GIFT_TYPE.POINT:
                        if (m_AccShoppingCharge.num[i] > 0)
                        {
                            m_ItemIcon[i].LoadAndSetIconExbyAtlas("PointIcon", "ui_common01");
                            m_ItemIcon[i].transform.localScale = new Vector3(75, 80, m_ItemIcon[i].transform.localScale.z);
                            m_ItemIcon[i].transform.localPosition = new Vector3(m_ItemIcon[i].transform.localPosition.x, m_ItemIcon[i].transform.localPosition.y, -3);
                            // The label shows the raw amount, so num 300 displays as "300".
                            m_ItemLabel[i].text = m_AccShoppingCharge.num[i].ToString();
                            m_Item[i].SetActive(true);
                        }
                        else
                            m_Item[i].SetActive(false);
                        break;
                    case Network.Protocols.GameClient.GameServer.AccChargeGift.GIFT_TYPE.MONEY:
                        if (m_AccShoppingCharge.num[i] > 0)
                        {
                            m_ItemIcon[i].LoadAndSetIconExbyAtlas("MoneyIcon", "ui_common01");
                            m_ItemIcon[i].transform.localScale = new Vector3(70, 65, m_ItemIcon[i].transform.localScale.z);
                            m_ItemIcon[i].transform.localPosition = new Vector3(m_ItemIcon[i].transform.localPosition.x, m_ItemIcon[i].transform.localPosition.y, -3);
                            m_ItemLabel[i].text = m_AccShoppingCharge.num[i].ToString();
                            m_Item[i].SetActive(true);
                        }
                        else
                            m_Item[i].SetActive(false);
                        break;
                    case Network.Protocols.GameClient.GameServer.AccChargeGift.GIFT_TYPE.LINK:
                        if (m_AccShoppingCharge.num[i] > 0)
                        {
                            m_ItemIcon[i].LoadAndSetIconExbyAtlas("LinkIcon", "ui_common01");
                            m_ItemIcon[i].transform.localScale = new Vector3(70, 70, m_ItemIcon[i].transform.localScale.z);
                            m_ItemIcon[i].transform.localPosition = new Vector3(m_ItemIcon[i].transform.localPosition.x, m_ItemIcon[i].transform.localPosition.y, -3);
                            m_ItemLabel[i].text = m_AccShoppingCharge.num[i].ToString();
                            m_Item[i].SetActive(true);
                        }
                        else
                            m_Item[i].SetActive(false);
                        break;
                    case Network.Protocols.GameClient.GameServer.AccChargeGift.GIFT_TYPE.ACHIEVEMENT:
                        if (m_AccShoppingCharge.num[i] > 0)
                        {
                            m_ItemIcon[i].LoadAndSetIconExbyAtlas("AchievementIcon", "ui_common01");
                            m_ItemIcon[i].transform.localScale = new Vector3(80, 80, m_ItemIcon[i].transform.localScale.z);
                            m_ItemIcon[i].transform.localPosition = new Vector3(m_ItemIcon[i].transform.localPosition.x, m_ItemIcon[i].transform.localPosition.y, -3);
                            m_ItemLabel[i].text = m_AccShoppingCharge.num[i].ToString();
                            m_Item[i].SetActive(true);
                        }
                        else
                            m_Item[i].SetActive(false);
                        break;
                    // Any gift type not listed above hides its slot.
                    default:
                        m_Item[i].SetActive(false);
                        break;
                }
            }
        }
    }

    void GetAccShoppingCharge(GameObject obj)
    {
        // Repeats SetData's checks at click time, so a tier that is already claimed, or still
        // under the threshold, posts nothing.
        if (!GData.PlayerParams.m_ShoppingChargeDatas.ContainsKey(m_AccShoppingCharge.id))
        {
            if (GData.PlayerParams.m_SelfData.nShoppingPoints >= m_AccShoppingCharge.cond)
            {
                Network.Protocols.GameClient.GameServer.C2M_GetShoppingChargeGift p = new Network.Protocols.GameClient.GameServer.C2M_GetShoppingChargeGift();
                p.nQuestID = m_AccShoppingCharge.id;
                TELRELIN.NetworkTasks.NetworkTask.PostPacket(p);

                // The button is hidden as soon as the request is posted, without waiting for a
                // reply, so this row offers no second claim until SetData runs again.
                m_GetBtn.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    void ClickItem(GameObject obj)
    {
        // Maps the clicked object to its slot index. The handler was attached only to entries of
        // m_Item, so the index lies inside the array.
        ClickItem(Array.IndexOf(m_Item, obj));
    }

    void ClickItem(int i)
    {
        // Only ITEM slots with a positive ID open a tip; clicks on other gift kinds are ignored.
        switch (((Network.Protocols.GameClient.GameServer.AccChargeGift.GIFT_TYPE)m_AccShoppingCharge.type[i]))
        {
            case Network.Protocols.GameClient.GameServer.AccChargeGift.GIFT_TYPE.ITEM:
                if (m_AccShoppingCharge.num[i] > 0)
                {
                    MainScreen.self.OpenItemTip((uint)m_AccShoppingCharge.num[i]);
                }
                break;
        }
    }
}
