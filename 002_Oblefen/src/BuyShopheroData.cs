/*
 * Shows one shop item as a purchase panel with its prices and the three heroes it offers, and
 * sends the buy request. UpdateHero fills the panel from a DB_SHOP_ITEM_DATA and the special item
 * table, and the buy button posts C2M_BuyShopItem for the kept m_ShopData.
 */
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;

public class BuyShopheroData : GeneralWnd<BuyShopheroData>
    {
    public DB_SHOP_ITEM_DATA m_ShopData;
    private List<BuyShopHeroObj> m_HeroList = new List<BuyShopHeroObj>();

    public GameObject m_BuyBtn;
    public UIGrid m_Grid;
    public UILabel m_OnePrice;
    public UILabel m_TatalPrice;
    public UILabel m_Common;
    public UILabel m_ShopName;

    void Start()
        {
        UIEventListener.Get(m_BuyBtn).onClick = BuyShopItem;
        }

    private void BuyShopItem(GameObject obj)
        {
        // The back-key action runs before the request is posted; the request always buys a count
        // of 1 in the product's own currency.
        MainScreen.self.m_BackKeys.PlayBack();
        NetworkTask.PostPacket(new C2M_BuyShopItem
            {
            cCurrency = m_ShopData.cShopProductCurrency,
            uCount = 1,
            uShopID = m_ShopData.uShopProductID,
            });
        }

    public void UpdateHero(DB_SHOP_ITEM_DATA itemdbdata)
        {
        m_ShopData = itemdbdata;
        if (m_Grid.transform.childCount != 0)
            {
            for (int i = 0; i < m_Grid.transform.childCount; i++)
                {
                GameObject boj = m_Grid.transform.GetChild(i).gameObject;
                // Destroy only takes effect at the end of the frame, so DetachChildren also
                // unparents the old boxes to keep them out of this Reposition.
                Destroy(boj);
                }
            m_Grid.gameObject.transform.DetachChildren();
            }
        // A null item leaves the grid empty and the labels unchanged.
        if (itemdbdata == null)
            return;
        m_OnePrice.text = itemdbdata.uShopProductPrice.ToString();
        // The total equals the unit price because the purchase count is fixed at 1.
        m_TatalPrice.text = itemdbdata.uShopProductPrice.ToString();

        _SPECIALITEMDATA_ npcItemData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(itemdbdata.uShopItemID);
        m_Common.text = npcItemData.pComment;
        m_ShopName.text = npcItemData.pName;
        // One box per entry of nItem[0..2], each entry a hero ID; Reposition places the boxes, so
        // their shared start position does not last.
        for (int i = 0; i < 3; i++)
            {
            _SPECIALITEMDATA_ data = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(itemdbdata.uShopItemID);
            if (data == null)
                return;

            BuyShopHeroObj herobox = BuyShopHeroObj.Create(m_Grid.transform, new Vector3(-232, 108f, -1f), (uint)data.nItem[i]);
            herobox.setData();
            m_HeroList.Add(herobox);
            }
        m_Grid.sorted = true;
        m_Grid.Reposition();
        }
    }
