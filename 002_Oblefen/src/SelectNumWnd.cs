/*
 * A quantity-picker popup for buying one shop product with one of several currencies. Create loads
 * the shared window instance and places it under a parent. SetData then fills it from a shop
 * record and a currency code: it sets the slider's step count from what the player can afford
 * (capped at 99) and any remaining purchase limit, and keeps either the equipment or the item
 * detail panel. The slider and the plus/minus buttons keep m_nBuyNum between 1 and the step count.
 * The buy button checks that currency's balance and opens a yes/no dialog whose callback posts the
 * matching purchase packet.
 */
using System.Linq;
using System.Text;
using UnityEngine;
using TELRELIN;
using TELRELIN.Network;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class SelectNumWnd : GeneralWnd<SelectNumWnd>
{
    #region 成員變數

    /// <summary>
    /// Upper bound on the slider's step count; SetData clamps the affordable maximum from GetBuyMax
    /// to this.
    /// </summary>
    private const int NUM_MAX = 99;
    public UISlider m_Slider;                               // 數量
    public UILabel m_SellNumLabel;                          // 數量
    public UILabel m_HaveNumLabel;                          // 擁有數量
    public UILabel m_ItemName;                              // 道具名稱
    public UILabel m_Comment;
    public UILabel m_PriceSingle;                           // 購買一個所需的金額
    public UILabel m_PriceTotle;                            // 所要支付的總額
    public UILabel m_EquipTitle;                            // 裝備種類
    public UILabel m_BuyTimes;                              // 剩餘購買次數
    public UILabel m_EquipRank;                             // 裝備等級
    public UISprite m_Icon;                                 // 道具圖片
    public UISprite m_HeroEquipType;                        // 英雄裝備屬性
    public UnityEngine.GameObject m_LP;
    public UILabel m_LPLabel;
    public UnityEngine.GameObject m_Status;
    public UISprite m_StatusSprite;
    public UILabel m_StatusLabel;
    /// <summary>
    /// Set by SetData and null until then; the slider and plus/minus handlers return at once while
    /// it is null.
    /// </summary>
    public DB_SHOP_ITEM_DATA m_ShopData;
    public UnityEngine.GameObject m_BuyBtn;                 // 購買按鈕
    public UnityEngine.GameObject m_PlusBtn;                // 增減數量按鈕
    public UnityEngine.GameObject m_MinusBtn;               // 增減數量按鈕
    public UnityEngine.GameObject m_Background_Clicker;     // 關閉視窗按鈕
    public UnityEngine.GameObject m_EquipDetail;
    public UnityEngine.GameObject m_itemDetail;
    public UnityEngine.GameObject m_SelectNumberObj;
    public UnityEngine.GameObject m_BuyNum;
    public UnityEngine.GameObject m_Price;
    public UnityEngine.Transform[] m_HeroEquipStatusArea;    // 星星狀態
    public UIGrid[] m_HeroEquipStatusAreaGrid;
    /// <summary>
    /// Currency code from SetData. It chooses the balance checked and the packet sent: 1 and 4 use
    /// points, 2 charms, 3 PvP points, 6 PvE points and 9 casino coins.
    /// </summary>
    private byte m_CurrencyType;
    /// <summary>
    /// Not read here except to copy it unchanged into uIndex of the C2M_BuyShopItem packet.
    /// </summary>
    public uint m_Index;

    /// <summary>
    /// Chosen quantity, counted from 1. SetData starts it at 1, and the slider mapping and
    /// plus/minus guards keep it within 1 to m_Slider.numberOfSteps.
    /// </summary>
    private int m_nBuyNum = 0;

    public TweenAlpha m_BackBlackAlpha;
    public UISprite m_BackBlack;

    #endregion

    #region 系統函式

    /// <summary>
    /// The background click goes through the back-key stack rather than destroying the window
    /// directly.
    /// </summary>
    private void Start()
    {
        UIEventListener.Get(m_BuyBtn).onClick = IsBuyShopItem;
        UIEventListener.Get(m_PlusBtn).onClick = PlusNum;
        UIEventListener.Get(m_MinusBtn).onClick = MinusNum;
        UIEventListener.Get(m_Background_Clicker).onClick = CloseWnd;
    }

    #endregion

    #region 自定義函式

    /// <summary>
    /// Always returns the shared m_Self instance, reset to zero rotation and unit scale under
    /// Parent, so SetData should be called on that same instance.
    /// </summary>
    public static SelectNumWnd Create(Transform Parent, Vector3 Pos)
    {
        GeneralWnd<SelectNumWnd>.Create("SelectNumWnd", "ResGUI/DataTipWnd/", false);
        GeneralWnd<SelectNumWnd>.m_Self.transform.parent = Parent;
        GeneralWnd<SelectNumWnd>.m_Self.transform.localPosition = Pos;
        GeneralWnd<SelectNumWnd>.m_Self.transform.eulerAngles = Vector3.zero;
        GeneralWnd<SelectNumWnd>.m_Self.transform.localScale = Vector3.one;
        GeneralWnd<SelectNumWnd>.m_Self.gameObject.SetActive(true);

        return GeneralWnd<SelectNumWnd>.m_Self;
    }

    public void SetData(DB_SHOP_ITEM_DATA ShopData, byte CurrencyType, uint uIndex = 0)
    {
        // Registers this window on the back-key stack above the shop window for this currency, so
        // the back key can close it; codes not listed in SetBackKey register nothing.
        SetBackKey(CurrencyType);
        m_Index = uIndex;

        // ShopLimit stays 0 when the product has no limit (uShopProductLimit 0). Otherwise it is
        // the limit minus the amount already bought, e.g. a limit of 5 with 2 bought gives 3.
        int ShopLimit = 0;
        if (ShopData.uShopProductLimit != 0)
        {
            ShopLimit = (int)ShopData.uShopProductLimit - GData.PlayerParams.GetShopItemNum(ShopData.uShopProductID);
        }

        int BuyMax = GData.PlayerParams.GetBuyMax(CurrencyType, (int)ShopData.uShopProductPrice);
        if (BuyMax > NUM_MAX)
        {
            BuyMax = NUM_MAX;
        }
        m_Slider.sliderValue = 0;
        // Unlimited products get BuyMax steps, and limited ones get the smaller of BuyMax and
        // ShopLimit. For example, BuyMax 99 with ShopLimit 3 gives 3 steps, so the quantity runs
        // from 1 to 3.
        m_Slider.numberOfSteps = ShopData.uShopProductLimit == 0 ? BuyMax : BuyMax >= ShopLimit ? ShopLimit : BuyMax;
        // These five layout offsets take their first set of positions whenever a RandomShopWnd
        // instance exists.
        m_BuyTimes.gameObject.transform.localPosition = (GeneralWnd<RandomShopWnd>.m_Self != null) ? new Vector3(95, 100, -9) : new Vector3(95, 120, -9);
        m_BuyNum.transform.localPosition = (GeneralWnd<RandomShopWnd>.m_Self != null) ? new Vector3(0, 37, 0) : new Vector3(0, 75, 0);
        m_Price.transform.localPosition = (GeneralWnd<RandomShopWnd>.m_Self != null) ? new Vector3(0, 40, 0) : new Vector3(0, 0, 0);
        m_EquipDetail.transform.localPosition = (GeneralWnd<RandomShopWnd>.m_Self != null) ? new Vector3(0, 20, 0) : new Vector3(0, 0, 0);
        m_itemDetail.transform.localPosition = (GeneralWnd<RandomShopWnd>.m_Self != null) ? new Vector3(0, -50, 0) : new Vector3(0, -70, 0);

        m_ShopData = ShopData;
        // Product type 1 looks up the icon in the item table, and every other type looks it up in
        // the special item table under the same uShopItemID.
        if (ShopData.cShopProductType == 1)
        {
            _ITEMDATA_ itemIconData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(ShopData.uShopItemID);
            m_Icon.LoadAndSetIconExbyItemIcon(itemIconData.pIcon, itemIconData.pPath, null, null);
        }
        else
        {
            _SPECIALITEMDATA_ _SPECIALDATA_ = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(ShopData.uShopItemID);
            m_Icon.LoadAndSetIconExbyItemIcon(_SPECIALDATA_.pIcon, _SPECIALDATA_.pPath, null, null);
        }

        m_ItemName.text = ShopData.pShopProductName;
        m_PriceSingle.text = ShopData.uShopProductPrice.ToString();
        // The quantity starts at 1 while the slider sits at 0, which matches OnSliderChange
        // mapping slider value 0 to quantity 1.
        m_nBuyNum = 1;
        m_SellNumLabel.text = m_nBuyNum.ToString();
        m_HaveNumLabel.text = string.Format(_STRINGDATA_.GetString(7016), GData.PlayerParams.GetItemNum(ShopData.uShopItemID).ToString());
        m_PriceTotle.text = (ShopData.uShopProductPrice * m_nBuyNum).ToString();

        m_CurrencyType = CurrencyType;

        // Currency 4 hides the quantity selector, so the buy stays at the initial quantity of 1.
        if (CurrencyType == 4) m_SelectNumberObj.SetActive(false);

        // Only type-1 products whose item is EQUIP get the equipment panel. The other panel is
        // destroyed immediately, so just one detail layout remains on the shared instance.
        if (m_ShopData.cShopProductType == 1 && _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_ShopData.uShopItemID).cType == (byte)_ITEMDATA_.Type.EQUIP)
        {
            m_EquipDetail.SetActive(true);
            DestroyImmediate(GeneralWnd<SelectNumWnd>.m_Self.m_itemDetail);

            _ITEMDATA_ _SHOPITEM_ = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_ShopData.uShopItemID);
            // The item's nSPVal is the key into the equipment table.
            _EQUIPDATA_ _EQUIP_ = _GAMEDATA_<uint, _EQUIPDATA_>.GetData((uint)_SHOPITEM_.nSPVal);

            // Only weapon and armor set the title; any other equipment type leaves the label text
            // as it was.
            switch ((_ITEMDATA_.EquipType)_EQUIP_.cType)
            {
                case _ITEMDATA_.EquipType.WEAPON:
                    {
                        m_EquipTitle.text = _STRINGDATA_.GetString(1241);
                        break;
                    }
                case _ITEMDATA_.EquipType.ARMOR:
                    {
                        m_EquipTitle.text = _STRINGDATA_.GetString(1274);
                        break;
                    }
                default:
                    break;
            }

            // The fire, wood and water attributes each pick a colored icon from the same atlas;
            // other attributes leave the sprite unchanged.
            switch ((TELRELIN.EquipAttribType)_EQUIP_.cAttrib)
            {
                case TELRELIN.EquipAttribType.ATTR_TYPE_FIRE:
                    {
                        m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01", true);
                        break;
                    }
                case TELRELIN.EquipAttribType.ATTR_TYPE_WOOD:
                    {
                        m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01", true);
                        break;
                    }
                case TELRELIN.EquipAttribType.ATTR_TYPE_WATER:
                    {
                        m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01", true);
                        break;
                    }
                default:
                    break;
            }

            m_EquipRank.text = _EQUIP_.cRank.ToString();

            // Rows 0 to 3 show the ATK, DEF, HP and CRIT caps as StatusLight children, one light
            // per cap point (a uATKCap of 3 gives three lights). The old lights are destroyed and
            // detached first, so the grid repositions only the new ones.
            for (int i = 0; i < m_HeroEquipStatusArea.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        {
                            for (int k = 0; k < m_HeroEquipStatusArea[i].gameObject.transform.childCount; k++)
                            {
                                Destroy(m_HeroEquipStatusArea[i].gameObject.transform.GetChild(k).gameObject);
                            }
                            m_HeroEquipStatusArea[i].gameObject.transform.DetachChildren();
                            for (uint j = 0; j < _EQUIP_.uATKCap; j++)
                            {
                                StatusLight.Create(m_HeroEquipStatusArea[i], 0, j, false);
                            }
                            m_HeroEquipStatusAreaGrid[i].Reposition();
                            break;
                        }
                    case 1:
                        {
                            for (int k = 0; k < m_HeroEquipStatusArea[i].gameObject.transform.childCount; k++)
                            {
                                Destroy(m_HeroEquipStatusArea[i].gameObject.transform.GetChild(k).gameObject);
                            }
                            m_HeroEquipStatusArea[i].gameObject.transform.DetachChildren();
                            for (uint j = 0; j < _EQUIP_.uDEFCap; j++)
                            {
                                StatusLight.Create(m_HeroEquipStatusArea[i], 0, j, false);
                            }
                            m_HeroEquipStatusAreaGrid[i].Reposition();
                            break;
                        }
                    case 2:
                        {
                            for (int k = 0; k < m_HeroEquipStatusArea[i].gameObject.transform.childCount; k++)
                            {
                                Destroy(m_HeroEquipStatusArea[i].gameObject.transform.GetChild(k).gameObject);
                            }
                            m_HeroEquipStatusArea[i].gameObject.transform.DetachChildren();
                            for (uint j = 0; j < _EQUIP_.uHPCap; j++)
                            {
                                StatusLight.Create(m_HeroEquipStatusArea[i], 0, j, false);
                            }
                            m_HeroEquipStatusAreaGrid[i].Reposition();
                            break;
                        }
                    case 3:
                        {
                            for (int k = 0; k < m_HeroEquipStatusArea[i].gameObject.transform.childCount; k++)
                            {
                                Destroy(m_HeroEquipStatusArea[i].gameObject.transform.GetChild(k).gameObject);
                            }
                            m_HeroEquipStatusArea[i].gameObject.transform.DetachChildren();
                            for (uint j = 0; j < _EQUIP_.uCRITCap; j++)
                            {
                                StatusLight.Create(m_HeroEquipStatusArea[i], 0, j, false);
                            }
                            m_HeroEquipStatusAreaGrid[i].Reposition();
                            break;
                        }
                }

                // Rows with an index above 3 are only repositioned; they get no lights.
                m_HeroEquipStatusAreaGrid[i].Reposition();
            }
        }
        else
        {
            m_itemDetail.SetActive(true);
            DestroyImmediate(GeneralWnd<SelectNumWnd>.m_Self.m_EquipDetail);

            _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_ShopData.uShopItemID);
            // The five hero gift types use the gift layout. It shows a fixed comment, a good-point
            // line and a stat range, and hides each line whose value is 0.
            if (CheckGiftType(itemData.cType))
            {
                m_Comment.text = _STRINGDATA_.GetString(1321);
                if (itemData.iGoodPoint != 0)
                {
                    // iGoodPoint is shown in tenths, e.g. a stored 25 is formatted as 2.5.
                    m_LPLabel.text = string.Format(_STRINGDATA_.GetString(1322), (itemData.iGoodPoint / 10.0f));
                }
                else
                {
                    m_LP.SetActive(false);
                }
                if (itemData.iNumerical != 0)
                {
                    // Picks the stat icon for each gift type. No default case is needed, since
                    // CheckGiftType already limited the type to these five.
                    switch (itemData.cType)
                    {
                        case (byte)_ITEMDATA_.Type.HERO_GIFT_A:
                            {
                                m_StatusSprite.LoadAndSetIconExbyAtlas("INT", "ui13", true);
                                break;
                            }
                        case (byte)_ITEMDATA_.Type.HERO_GIFT_B:
                            {
                                m_StatusSprite.LoadAndSetIconExbyAtlas("EDU", "ui13", true);
                                break;
                            }
                        case (byte)_ITEMDATA_.Type.HERO_GIFT_C:
                            {
                                m_StatusSprite.LoadAndSetIconExbyAtlas("STR", "ui13", true);
                                break;
                            }
                        case (byte)_ITEMDATA_.Type.HERO_GIFT_D:
                            {
                                m_StatusSprite.LoadAndSetIconExbyAtlas("DEX", "ui13", true);
                                break;
                            }
                        case (byte)_ITEMDATA_.Type.HERO_GIFT_E:
                            {
                                m_StatusSprite.LoadAndSetIconExbyAtlas("APP", "ui13", true);
                                break;
                            }
                    }
                    int nSignDiff = 1;
                    // Shows the stat range iNumerical ± 1, e.g. an iNumerical of 5 formats 4 and 6
                    // into string 1323.
                    m_StatusLabel.text = string.Format(_STRINGDATA_.GetString(1323), (itemData.iNumerical - nSignDiff), (itemData.iNumerical + nSignDiff));
                }
                else
                {
                    m_Status.SetActive(false);
                }
            }
            else
            {
                m_Comment.text = m_ShopData.pShopProductContent;
                m_LP.SetActive(false);
                m_Status.SetActive(false);
            }
        }

        // Limit types 2 and 1 format the remaining count with different strings. String 4922
        // replaces the count when ShopLimit is over 100 or a RandomShopWnd exists, and any other
        // limit type leaves the label unchanged.
        switch (ShopData.cShopProductLimitType)
        {
            case 2:
                m_BuyTimes.text = (ShopLimit > 100 || GeneralWnd<RandomShopWnd>.m_Self != null) ? _STRINGDATA_.GetString(4922) : string.Format(_STRINGDATA_.GetString(1300), ShopLimit);
                break;
            case 1:
                m_BuyTimes.text = (ShopLimit > 100 || GeneralWnd<RandomShopWnd>.m_Self != null) ? _STRINGDATA_.GetString(4922) : string.Format(_STRINGDATA_.GetString(1299), ShopLimit);
                break;
        }

        // The scale is chosen by comparing the label text with string 4922, so any text equal to
        // that string gets the larger scale.
        m_BuyTimes.gameObject.transform.localScale = (m_BuyTimes.text == _STRINGDATA_.GetString(4922)) ? new Vector3(42, 42, 1) : new Vector3(24, 24, 1);
    }

    void SetBackKey(byte CurrencyType)
    {
        switch (CurrencyType)
        {
            case 1:
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.BUY_SHOP_WND,BackKeys.BackBtnType.SELECT_NUM_WND);
                break;
            case 2:
                 MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.CHARM_SHOP_WND, BackKeys.BackBtnType.SELECT_NUM_WND);
                break;
            case 4:
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.RANDOMSHOP_WND, BackKeys.BackBtnType.SELECT_NUM_WND);
                break;
            case 3:
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.PVP_WND_SHOP, BackKeys.BackBtnType.SELECT_NUM_WND);
                break;
            case 6:
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.PVE_SHOP_WND, BackKeys.BackBtnType.SELECT_NUM_WND);
                break;
            case 9:
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.CASINO_SHOP, BackKeys.BackBtnType.SELECT_NUM_WND);
                break;
        }
    }
    private void IsBuyShopItem(UnityEngine.GameObject Obj)
    {
        // Japanese places the quantity after the product name; other countries place it before.
        string _BuyItemString = (!GData.CheckCountry_JP() ? m_nBuyNum + _STRINGDATA_.GetString(4905) + m_ShopData.pShopProductName : m_ShopData.pShopProductName + m_nBuyNum + _STRINGDATA_.GetString(4905));
        // Each branch compares price × quantity with that currency's balance, in long because of
        // the cast. If the balance is short, the point currencies open the charge screen and the
        // others show a note. Otherwise a confirmation opens whose Yes callback sends the
        // purchase. PvP and PvE use their own packets, and the rest use BuyShopItem.
        switch (m_CurrencyType)
        {
            case 1:
            case 4:
                if (m_ShopData.uShopProductPrice * (long)m_nBuyNum > GData.PlayerParams.GetPoints())
                {
                    Oblefen.Tasks.MainTask.m_MainTask.GoToChargePoint();
                    return;
                }
                // With a quantity of 0 no dialog is shown.
                if (m_nBuyNum > 0)
                {
                    string _BuyCurrencyString = string.Format(_STRINGDATA_.GetString(4923), string.Format(_STRINGDATA_.GetString(2022), m_ShopData.uShopProductPrice * m_nBuyNum), _BuyItemString);
                    AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _BuyCurrencyString, BuyShopItem, null);
                }
                break;
            case 2:
                if (m_ShopData.uShopProductPrice * (long)m_nBuyNum > GData.PlayerParams.m_SelfData.nCharms)
                {
                    MainScreen.SendNote(3601);
                    return;
                }
                if (m_nBuyNum > 0)
                {
                    string _BuyCurrencyString = string.Format(_STRINGDATA_.GetString(4923), string.Format(_STRINGDATA_.GetString(2023), m_ShopData.uShopProductPrice * m_nBuyNum), _BuyItemString);
                    AlertYesNo.Create(GData.m_MainPanel.transform.transform, new Vector3(0, 0, -1500), _BuyCurrencyString, BuyShopItem, null);
                }
                break;
            case 3:
                if (m_ShopData.uShopProductPrice * (long)m_nBuyNum > GData.PlayerParams.m_MyPvPBattleData.iPvPPoint)
                {
                    MainScreen.SendNote(8229);
                    return;
                }
                if (m_nBuyNum > 0)
                {
                    string _BuyCurrencyString = string.Format(_STRINGDATA_.GetString(4923), string.Format(_STRINGDATA_.GetString(2024), m_ShopData.uShopProductPrice * m_nBuyNum), _BuyItemString);
                    AlertYesNo.Create(GData.m_MainPanel.transform.transform, new Vector3(0, 0, -1500), _BuyCurrencyString, BuyPvPShopItem, null);
                }
                break;
            case 6:
                if (m_ShopData.uShopProductPrice * (long)m_nBuyNum > GData.PlayerParams.m_MyPvEBattleData.iPvEPoint)
                {
                    MainScreen.SendNote(8341);
                    return;
                }
                if (m_nBuyNum > 0)
                {
                    string _BuyCurrencyString = string.Format(_STRINGDATA_.GetString(4923), string.Format(_STRINGDATA_.GetString(2025), m_ShopData.uShopProductPrice * m_nBuyNum), _BuyItemString);
                    AlertYesNo.Create(GData.m_MainPanel.transform.transform, new Vector3(0, 0, -1500), _BuyCurrencyString, BuyPvEShopItem, null);
                }
                break;
            case 9:
                if (m_ShopData.uShopProductPrice * (long)m_nBuyNum > GData.PlayerParams.m_SelfData.nCasinoCoin)
                {
                    MainScreen.SendNote(10364);
                    return;
                }
                if (m_nBuyNum > 0)
                {
                    string _BuyCurrencyString = string.Format(_STRINGDATA_.GetString(4923), string.Format(_STRINGDATA_.GetString(2027), m_ShopData.uShopProductPrice * m_nBuyNum), _BuyItemString);
                    AlertYesNo.Create(GData.m_MainPanel.transform.transform, new Vector3(0, 0, -1500), _BuyCurrencyString, BuyShopItem, null);
                }
                break;
        }
    }

    /// <summary>
    /// Runs only as the Yes callback of the confirmation dialog. It sends the currency code,
    /// quantity, shop product ID and m_Index.
    /// </summary>
    void BuyShopItem()
    {
        NetworkTask.PostPacket(new C2M_BuyShopItem() { cCurrency = m_CurrencyType, uCount = (uint)m_nBuyNum, uShopID = m_ShopData.uShopProductID ,uIndex = m_Index});
    }

    void BuyPvPShopItem()
    {
        // The PvP packet also carries the player's current PvP battle data object.
        NetworkTask.PostPacket(new C2M_BuyPvPArticle() { playerPvPData = GData.PlayerParams.m_MyPvPBattleData, iCount = m_nBuyNum, iArticleID = (int)m_ShopData.uShopProductID });
    }

    void BuyPvEShopItem()
    {
        NetworkTask.PostPacket(new C2M_BuyPvEArticle() { iCount = m_nBuyNum, iArticleID = (int)m_ShopData.uShopProductID });
    }

    /// <summary>
    /// Step arrives boxed as a float between 0 and 1 and is mapped to a quantity from 1 to
    /// numberOfSteps. With 5 steps, a value of 0.5 gives RoundToInt(2) + 1 = 3, and the total price
    /// label is refreshed.
    /// </summary>
    public void OnSliderChange(object Step)
    {
        if (m_ShopData == null) return;
        float value = (float)Step;
        m_nBuyNum = Mathf.RoundToInt((m_Slider.numberOfSteps - 1) * value) + 1;
        m_SellNumLabel.text = m_nBuyNum.ToString();
        m_PriceTotle.text = (m_ShopData.uShopProductPrice * m_nBuyNum).ToString();
    }

    /// <summary>
    /// The click overload defers to the back-key stack, while the parameterless overload destroys
    /// the shared window directly.
    /// </summary>
    public void CloseWnd(UnityEngine.GameObject obj)
    {
        MainScreen.self.m_BackKeys.PlayBack(null);
    }

    public void CloseWnd()
    {
        GeneralWnd<SelectNumWnd>.DestroyWnd();
    }

    public void PlusNum(UnityEngine.GameObject Obj)
    {
        if (m_ShopData == null) return;
        // Stops at numberOfSteps, the same ceiling the slider mapping reaches.
        if (m_nBuyNum >= m_Slider.numberOfSteps) return;

        m_nBuyNum++;
        m_SellNumLabel.text = m_nBuyNum.ToString();
        // This is the inverse of the OnSliderChange mapping, e.g. quantity 3 of 5 steps gives (3 -
        // 1) / (5 - 1) = 0.5.
        m_Slider.sliderValue = (float)(m_nBuyNum - 1) / (float)(m_Slider.numberOfSteps - 1);
    }

    public void MinusNum(UnityEngine.GameObject Obj)
    {
        if (m_ShopData == null) return;
        // Stops at 1, the lowest quantity the slider mapping yields.
        if (m_nBuyNum <= 1) return;

        m_nBuyNum--;
        m_SellNumLabel.text = m_nBuyNum.ToString();
        m_Slider.sliderValue = (float)(m_nBuyNum - 1) / (float)(m_Slider.numberOfSteps - 1);
    }

    /// <summary>
    /// Replaces any earlier tween with a fresh TweenAlpha on the backdrop. A forward call enables
    /// every child collider (inactive ones included) and fades from 0.5 to 1, and a reverse call
    /// disables them and fades from 1 to 0.5, both over 0.2 seconds.
    /// </summary>
    public void PlayAnim(bool bForward)
    {
        if (m_BackBlackAlpha != null)
            Destroy(m_BackBlackAlpha);

        m_BackBlackAlpha = m_BackBlack.gameObject.AddComponent<TweenAlpha>();

        BoxCollider[] boxcol = this.GetComponentsInChildren<BoxCollider>(true);
        if (boxcol != null)
        {
            foreach (BoxCollider col in boxcol)
            {
                if (col != null)
                    col.enabled = bForward;
            }
        }

        if (bForward)
        {
            m_BackBlackAlpha.from = 0.5f;
            m_BackBlackAlpha.to = 1;
            m_BackBlackAlpha.duration = 0.2f;
        }
        else
        {
            m_BackBlackAlpha.from = 1;
            m_BackBlackAlpha.to = 0.5f;
            m_BackBlackAlpha.duration = 0.2f;
        }

        m_BackBlackAlpha.Play(true);
    }

    /// <summary>
    /// True only for the five hero gift types; SetData uses it to choose the gift layout over the
    /// plain comment.
    /// </summary>
    public bool CheckGiftType(byte type)
    {
        return type == (int)_ITEMDATA_.Type.HERO_GIFT_A ||
               type == (int)_ITEMDATA_.Type.HERO_GIFT_B ||
               type == (int)_ITEMDATA_.Type.HERO_GIFT_C ||
               type == (int)_ITEMDATA_.Type.HERO_GIFT_D ||
               type == (int)_ITEMDATA_.Type.HERO_GIFT_E;
    }

    #endregion
}
