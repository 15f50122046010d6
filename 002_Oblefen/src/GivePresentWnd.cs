/*
 * Lets the player pick an owned item and give it to a hero. SetData collects items with positive
 * favor points, sorts the hero's liked gifts first, builds one ItemGiftObj per item, and
 * preselects the first. ClickItem moves the selection and refreshes the name, favor, attribute and
 * send-count labels. It hides the send-ten button when one or fewer of the item is held.
 * ClickSendOne and ClickSendTen set bChoseMany and open a yes/no dialog whose callback,
 * ConfirmToGivePresent, posts the give packet. m_Target is the shared selection read by every
 * handler, so SetData has to run before any click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// 贈送禮物推波窗
/// </summary>
public class GivePresentWnd : GeneralWnd<GivePresentWnd>
{
    /// <summary>
    /// 道具名稱
    /// </summary>
    public UILabel m_ItemName;

    /// <summary>
    /// 道具說明
    /// </summary>
    public UILabel m_ItemDetail;

    /// <summary>
    /// 贈送一個文字
    /// </summary>
    public UILabel m_SendOneLabel;

    /// <summary>
    /// 贈送多個文字
    /// </summary>
    public UILabel m_SendTenLabel;

    /// <summary>
    /// 道具Grid
    /// </summary>
    public UIGrid m_Grid;

    /// <summary>
    /// 上方箭頭物件
    /// </summary>
    public GameObject m_TopArrowSignObj;

    /// <summary>
    /// 下方箭頭物件
    /// </summary>
    public GameObject m_BottomArrowSignObj;

    /// <summary>
    /// 贈送一個按鈕
    /// </summary>
    public GameObject m_SendOneButton;

    /// <summary>
    /// 贈送多個按鈕
    /// </summary>
    public GameObject m_SendTenButton;

    /// <summary>
    /// LP資訊物件
    /// </summary>
    public GameObject m_LP;

    /// <summary>
    /// LPLabel
    /// </summary>
    public UILabel m_LPLabel;

    /// <summary>
    /// 狀態資訊
    /// </summary>
    public GameObject m_Status;

    /// <summary>
    /// 狀態圖
    /// </summary>
    public UISprite m_StatusSprite;

    /// <summary>
    /// 狀態增減數值
    /// </summary>
    public UILabel m_StatusLabel;

    /// <summary>
    /// 比對用目標英雄資料庫
    /// </summary>
    private DB_HERO_DATA m_HeroDBData;

    /// <summary>
    /// 選取的物件
    /// </summary>
    private ItemGiftObj m_Target;

    /// <summary>
    /// 點擊送禮按鈕時是大量送出還是單一物品送出
    /// </summary>
    private bool bChoseMany = false;

    /// <summary>
    /// 使用道具物件的Dictionary
    /// </summary>
    private Dictionary<string, ItemGiftObj> m_ItemGiftObjs = new Dictionary<string, ItemGiftObj>();

    /// <summary>
    /// 設置用來比對屬性的英雄資料
    /// </summary>
    /// <param name="cHeroDBData">英雄資料庫</param>
    public void SetData(DB_HERO_DATA cHeroDBData)
    {
        m_HeroDBData = cHeroDBData;
        // The send buttons are subscribed here rather than in Start, so they respond once SetData
        // has run.
        UIEventListener.Get(m_SendOneButton).onClick += ClickSendOne;
        UIEventListener.Get(m_SendTenButton).onClick += ClickSendTen;
        _HERODATA_ cHeroData = _GAMEDATA_<UInt32, _HERODATA_>.GetData(m_HeroDBData.uXID);
        _HEROGROUPDATA_ cHeroGroupData = _GAMEDATA_<UInt32, _HEROGROUPDATA_>.GetData(cHeroData.uPicid);

        // Key order puts liked gifts first: a liked item's key is its item id, others get id plus
        // 1000000000. For example, liked id 205 keys as 205 and unliked id 12 as 1000000012, so
        // 205 comes first.
        SortedList<uint, DB_ITEM_DATA> items = new SortedList<uint, DB_ITEM_DATA>();

        foreach (var item in GData.PlayerParams.m_ItemDatas.Values)
        {
            _ITEMDATA_ cItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(item.uXID);
            // Items with no game data are left out of the list.
            if (cItemData == null) continue;
            //好感度<=0不新增物件
            if (cItemData.iGoodPoint > 0)
            {
                uint NowNum = 0;
                //如果是最喜歡的話，會比普通與討厭更優先
                if (cHeroGroupData.uLikeGift.ToList().Contains(cItemData.id))
                    NowNum = cItemData.id;
                else
                    NowNum = cItemData.id + 1000000000;
                // SortedList.Add throws ArgumentException if two inventory records produce the
                // same key.
                items.Add(NowNum, item);
            }
        }

        //如果容器大量為0
        if (items.Count <= 0)
        {
            // With nothing giftable, an alert is shown, BackKeys.self.PlayBack is called, and the
            // method returns before any grid object is built.
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500.0f), _STRINGDATA_.GetString(3852), null, false);
            BackKeys.self.PlayBack(null);
            return;
        }

        foreach (var item in items)
        {
            // Keys at or above 1000000000 are ordinary gifts and use the plain XID; liked gifts
            // get a leading underscore, so liked XID 205 becomes "_205".
            var GiftId = item.Key >= 1000000000 ? item.Value.uXID.ToString() : "_" + item.Value.uXID;
            ItemGiftObj itemObj = ItemGiftObj.Create(m_Grid.transform, new Vector3(0, 0, -5), GiftId, item.Value, cHeroGroupData.uLikeGift.ToList(), ClickItem);
            // ClickItem finds entries by the clicked object's name, so that name has to equal this
            // GiftId key.
            m_ItemGiftObjs.Add(GiftId, itemObj);
        }

        //箭頭表示處理
        m_TopArrowSignObj.SetActive(m_ItemGiftObjs.Count > 8);
        // Both arrows show when there are more than eight gifts; nine gifts turn both on, eight
        // leave both off.
        m_BottomArrowSignObj.SetActive(m_ItemGiftObjs.Count > 8);
        //所有禮物情況排序好後，選查找所有禮物的第一個然後選取
        m_Target = m_ItemGiftObjs.First().Value;
        // The labels below describe the preselected gift; favor points are shown divided by ten,
        // so iGoodPoint 35 displays as 3.5.
        m_Target.Select();
        //設置道具名稱
        m_ItemName.text = m_Target.m_ItemData.pName;
        //設置道具描述
        m_ItemDetail.text = _STRINGDATA_.GetString(1321);
        //設置好感值
        //首先如果物品的GoodPoint為0，則不顯示好感值
        if (m_Target.m_ItemData.iGoodPoint != 0)
            m_LPLabel.text = string.Format(_STRINGDATA_.GetString(1322), m_Target.m_ItemData.iGoodPoint / 10.0f);
        else
            m_LP.SetActive(false);

        //設置屬性
        //如果物品的屬性為0，則不顯示屬性
        if (m_Target.m_ItemData.iNumerical != 0)
        {
            // cType 15 to 19 pick the INT, EDU, STR, DEX or APP icon from atlas ui13; any other
            // type leaves the sprite unchanged while the label is still set.
            switch (m_Target.m_ItemData.cType)
            {
                //Int
                case 15:
                    m_StatusSprite.LoadAndSetIconExbyAtlas("INT", "ui13", true);
                    break;
                //Edu
                case 16:
                    m_StatusSprite.LoadAndSetIconExbyAtlas("EDU", "ui13", true);
                    break;
                //Str
                case 17:
                    m_StatusSprite.LoadAndSetIconExbyAtlas("STR", "ui13", true);
                    break;
                //Dex
                case 18:
                    m_StatusSprite.LoadAndSetIconExbyAtlas("DEX", "ui13", true);
                    break;
                //App
                case 19:
                    m_StatusSprite.LoadAndSetIconExbyAtlas("APP", "ui13", true);
                    break;
            }
            // The label shows a range one below to one above iNumerical; iNumerical 5 formats as 4
            // and 6.
            m_StatusLabel.text = string.Format(_STRINGDATA_.GetString(1323), m_Target.m_ItemData.iNumerical - 1, m_Target.m_ItemData.iNumerical + 1);
        }
        else
            m_Status.SetActive(false);

        //設置贈送1個
        m_SendOneLabel.text = string.Format(_STRINGDATA_.GetString(3851), 1);
        //設置贈送10個
        m_SendTenLabel.text = string.Format(_STRINGDATA_.GetString(3851), m_Target.m_ItemDBData.uNum > 10 ? 10 : m_Target.m_ItemDBData.uNum);

        // repositionNow makes the grid lay out the new children on its next update.
        m_Grid.repositionNow = true;
    }

    //點擊送出一個按鈕時觸發此方法
    private void ClickSendOne(GameObject Obj)
    {
        // ConfirmToGivePresent runs later from the dialog and reads this flag to choose how many
        // to send.
        bChoseMany = false;
        _HERODATA_ cHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_HeroDBData.uXID);
        //在GeneralWnd新增確認視窗
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500.0f), string.Format(_STRINGDATA_.GetString(3853), 1, m_Target.m_ItemData.pName, cHeroData.pName), ConfirmToGivePresent);
    }

    //點擊送出10個按鈕時觸發此方法
    private void ClickSendTen(GameObject Obj)
    {
        // The count is the held amount capped at 10: holding 7 shows 7, holding 25 shows 10.
        bChoseMany = true;
        _HERODATA_ cHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_HeroDBData.uXID);
        //在GeneralWnd新增確認視窗
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500.0f), string.Format(_STRINGDATA_.GetString(3853), m_Target.m_ItemDBData.uNum > 10 ? 10 : m_Target.m_ItemDBData.uNum, m_Target.m_ItemData.pName, cHeroData.pName), ConfirmToGivePresent);
    }

    //確認贈送禮物事件
    private void ConfirmToGivePresent()
    {
        // InteractiveWnd must already exist here, since its m_Self is dereferenced before the
        // packet is built.
        GeneralWnd<InteractiveWnd>.m_Self.m_TempItemXID = m_Target.m_ItemDBData.uXID;
        _HERODATA_ cHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_HeroDBData.uXID);
        // iGiftNum is 1 for a single send; for a many send it is the held count capped at 10, so 3
        // held sends 3 and 40 held sends 10. The hero is identified by its pic id, not its XID.
        NetworkTask.PostPacket(new C2M_GivePresentToHero()
        {
            lGiftXID = m_Target.m_ItemDBData.uXID,
            uPicXID = cHeroData.uPicid,
            iGiftNum = bChoseMany ?  m_Target.m_ItemDBData.uNum > 10 ? 10 : Convert.ToInt32(m_Target.m_ItemDBData.uNum) : 1
        });
    }

    //點擊道具物件時觸發此方法
    private void ClickItem(ItemGiftObj Obj)
    {
        // The old highlight is cleared before switching, so only one gift is shown as selected.
        m_Target.CancelSelect();
        // The entry is looked up by the clicked object's name, which must match the GiftId key
        // from SetData.
        m_Target = m_ItemGiftObjs[Obj.name];
        m_Target.Select();
        //設置道具名稱
        m_ItemName.text = m_Target.m_ItemData.pName;
        //設置道具描述
        m_ItemDetail.text = _STRINGDATA_.GetString(1321);
        //設置好感值
        //首先如果物品的GoodPoint為0，則不顯示好感值
        if (m_Target.m_ItemData.iGoodPoint != 0)
            m_LPLabel.text = string.Format(_STRINGDATA_.GetString(1322), m_Target.m_ItemData.iGoodPoint / 10.0f);
        else
            m_LP.SetActive(false);

        //設置屬性
        //如果物品的屬性為0，則不顯示屬性
        m_Status.SetActive(true);
        // m_Status was switched back on just above, so the hide below depends only on the newly
        // selected item.
        if (m_Target.m_ItemData.iNumerical != 0)
        {
            switch (m_Target.m_ItemData.cType)
            {
                //Int
                case 15:
                    m_StatusSprite.LoadAndSetIconExbyAtlas("INT", "ui13", true);
                    break;
                //Edu
                case 16:
                    m_StatusSprite.LoadAndSetIconExbyAtlas("EDU", "ui13", true);
                    break;
                //Str
                case 17:
                    m_StatusSprite.LoadAndSetIconExbyAtlas("STR", "ui13", true);
                    break;
                //Dex
                case 18:
                    m_StatusSprite.LoadAndSetIconExbyAtlas("DEX", "ui13", true);
                    break;
                //App
                case 19:
                    m_StatusSprite.LoadAndSetIconExbyAtlas("APP", "ui13", true);
                    break;
            }
            // Same range as in SetData: iNumerical 3 shows 2 and 4.
            m_StatusLabel.text = string.Format(_STRINGDATA_.GetString(1323), m_Target.m_ItemData.iNumerical - 1, m_Target.m_ItemData.iNumerical + 1);
        }
        else
            m_Status.SetActive(false);

        //設置贈送10個
        m_SendTenLabel.text = string.Format(_STRINGDATA_.GetString(3851), m_Target.m_ItemDBData.uNum > 10 ? 10 : m_Target.m_ItemDBData.uNum);

        //如果道具物件小於1，則禁止使用送10個的按鈕
        if (m_Target.m_ItemDBData.uNum <= 1)
            m_SendTenButton.SetActive(false);
        else
            m_SendTenButton.SetActive(true);
    }
}
