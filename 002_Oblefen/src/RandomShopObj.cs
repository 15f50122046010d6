/*
 * Shows one slot of a random shop. Create loads the prefab, parents it and calls SetData, which
 * fills the region-specific price labels and the item icon. For currency type 4, SetData also sets
 * the sold-out state from a per-slot bit in the player's shop flags. Start, which runs after
 * Create, wires the buy button and picks the sold-out sprite by region. A buy click opens
 * SelectNumWnd to choose a quantity for product type 1. Any other product type gets a yes/no
 * prompt, and confirming it posts a purchase of one.
 */
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;

public class RandomShopObj : MonoBehaviour
{
    public GameObject            m_BuyBtn;
    public GameObject            m_SaleOut;
    public GameObject            m_PriceObj;
    public UISprite              m_Icon;
    public UILabel               m_OriginalPrice;
    public UILabel               m_Price;

    /// <summary>
    /// Slot position in the shop; it picks the flag bit in SetData and is passed on to
    /// SelectNumWnd.
    /// </summary>
    public uint m_Index;
    private byte m_CurrencyType;

    void Start()
    {
        // Assigns with = rather than +=, so this becomes the button's only click handler.
        UIEventListener.Get(m_BuyBtn).onClick = IsBuyShopItem;

        if (GData.CheckCountry_JP())
        {
            m_SaleOut.GetComponent<UISprite>().LoadAndSetIconExbyAtlas("SoldOut_JP", "uiWordForJP", true);
        }
        else
        {
            m_SaleOut.GetComponent<UISprite>().LoadAndSetIconExbyAtlas("Sale_Out", "ui08", true);
        }
        
    }

    /// <summary>
    /// The currency is stored after SetData runs; SetData takes it as a parameter, so the order
    /// does not affect it.
    /// </summary>
    public static RandomShopObj Create(Transform Parent, DB_SHOP_ITEM_DATA ShopData, byte CurrencyType,uint uIndex = 0)
    {
        RandomShopObj _Self = GData.dataLoadManager.LoadObject("RandomShopObj", "ResGUI/RandomShopWnd/").GetComponent<RandomShopObj>();

        _Self.transform.parent = Parent;
        _Self.transform.localPosition = new Vector3(0, 0, -10);
        NGUITools.SetActive(_Self.gameObject, true);

        _Self.SetData(ShopData, CurrencyType,uIndex);
        _Self.m_CurrencyType = CurrencyType;

        return _Self;
    }

    private DB_SHOP_ITEM_DATA m_ShopData;
    void SetData(DB_SHOP_ITEM_DATA ShopData, byte CurrencyType, uint uIndex = 0)
    {
        m_Index = uIndex;
        m_ShopData = ShopData;

        // In TI the price labels are shown and the buy button moves 53 units below its current
        // position, so each further call moves it another 53.
        if (GData.CheckCountry_TI())
        {
            m_OriginalPrice.text = string.Format(_STRINGDATA_.GetString(3713), ShopData.uShopProductOriginalPrice);
            m_Price.text = string.Format(_STRINGDATA_.GetString(3714), ShopData.uShopProductPrice);

            var _Pos = m_BuyBtn.transform.localPosition;
            m_BuyBtn.transform.localPosition = new Vector3(_Pos.x, _Pos.y - 53, _Pos.z);

            m_PriceObj.SetActive(true);
        }
        else
        {
            m_PriceObj.SetActive(false);
        }
      
        // Type 1 products look up the item table and other types the special-item table. An empty
        // icon name falls back to a fixed icon. A missing entry returns early, which skips the
        // sold-out step below.
        if (ShopData.cShopProductType == 1)
        {
            _ITEMDATA_ _ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(ShopData.uShopItemID);

            if (_ItemData == null)
            {
                // 錯誤 出現 _SHOPDATA_ 中沒有的資料
                return;
            }

            m_Icon.LoadAndSetIconExbyItemIcon(string.IsNullOrEmpty(_ItemData.pIcon) ? "eq51043A" : _ItemData.pIcon, _ItemData.pPath);
        }
        else
        {
            _SPECIALITEMDATA_ _SpecialItemData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(ShopData.uShopItemID);
            if (_SpecialItemData == null)
            {
                // 錯誤 出現 _SHOPDATA_ 中沒有的資料
                return;
            }
            m_Icon.LoadAndSetIconExbyItemIcon(string.IsNullOrEmpty(_SpecialItemData.pIcon) ? "eq51043A" : _SpecialItemData.pIcon, _SpecialItemData.pPath);
        }

        // For currency 4, slot n reads bit 1 << n of lGetFlag; for example, index 2 tests mask 4.
        // A set bit shows the sold-out mark and disables the buy collider. Indexes above 4 change
        // neither.
        if (CurrencyType == 4)
        {

            bool bEnable = false;
            switch (uIndex)
            {
                case 0:
                    bEnable = (GData.PlayerParams.m_DBShopFlag.lGetFlag & 1) == 0 ? false : true;
                    m_SaleOut.SetActive(bEnable);
                    m_BuyBtn.gameObject.GetComponent<Collider>().enabled = !bEnable;
                    break;
                case 1:
                    bEnable = (GData.PlayerParams.m_DBShopFlag.lGetFlag & 2) == 0 ? false : true;
                    m_SaleOut.SetActive(bEnable);
                    m_BuyBtn.gameObject.GetComponent<Collider>().enabled = !bEnable;
                    break;
                case 2:
                    bEnable = (GData.PlayerParams.m_DBShopFlag.lGetFlag & 4) == 0 ? false : true;
                    m_SaleOut.SetActive(bEnable);
                    m_BuyBtn.gameObject.GetComponent<Collider>().enabled = !bEnable;
                    break;
                case 3:
                    bEnable = (GData.PlayerParams.m_DBShopFlag.lGetFlag & 8) == 0 ? false : true;
                    m_SaleOut.SetActive(bEnable);
                    m_BuyBtn.gameObject.GetComponent<Collider>().enabled = !bEnable;
                    break;
                case 4:
                    bEnable = (GData.PlayerParams.m_DBShopFlag.lGetFlag & 16) == 0 ? false : true;
                    m_SaleOut.SetActive(bEnable);
                    m_BuyBtn.gameObject.GetComponent<Collider>().enabled = !bEnable;
                    break;
                default:
                    break;
            }
        }
    }

    void IsBuyShopItem(GameObject Obj)
    {
        // Products other than type 1 confirm a single unit through AlertYesNo, built from price
        // and name text; choosing yes calls BuyShopItem.
        if (m_ShopData.cShopProductType != 1)
        {
            AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300),
                string.Format(_STRINGDATA_.GetString(4923), m_ShopData.uShopProductPrice + _STRINGDATA_.GetString(102), "1" + _STRINGDATA_.GetString(4905) + m_ShopData.pShopProductName),
                new AlertYesNo.OnCallBack(BuyShopItem));
            return;
        }
        else
        {
            // SelectNumWnd is created only if none exists, then filled with this slot's data and
            // animated in.
            if(GeneralWnd<SelectNumWnd>.m_Self == null)
            {
                SelectNumWnd.Create(MainScreen.self.transform, new Vector3(0, 0, -200));
            }
            
            GeneralWnd<SelectNumWnd>.m_Self.SetData(m_ShopData, m_CurrencyType, m_Index);
            GeneralWnd<SelectNumWnd>.m_Self.PlayAnim(true);

        }

    }

    void BuyShopItem()
    {
        // Always buys one unit with currency 4, whatever currency the slot was created with.
        NetworkTask.PostPacket(new C2M_BuyShopItem
        {
            cCurrency = 4,
            uCount = 1,
            uShopID = m_ShopData.uShopProductID,
        });
    }
}
