/*
 * Drives a random shop window with product slots and two point-based gift counters, "blessing" and
 * "lucky", plus a countdown to the shop's close time. ObjShow screens the incoming product list,
 * activates the window and calls Init, which re-reads the player's shop flag on every call but
 * builds the gift panels and slot objects only on the first successful pass. Tapping a gift button
 * without dragging asks to buy that gift once its points reach 30, while holding it for 0.3
 * seconds opens the item tip instead. M2C_DrawCard plays the card-draw animation, whose close
 * callback restores the back keys and refreshes the buy windows.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Oblefen.Tasks;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class RandomShopWnd : GeneralWnd<RandomShopWnd> {

    public DrawCardAnim m_DrawCardAnim;
    public Transform[] m_ShopObjPos;
    public UISprite m_RandomShopTitlePic;

    public GameObject m_BlessingPointObj;
    public GameObject m_GetGiftBtn;
    public UILabel m_BlessingPoint;
    public UISprite m_BlessingPointBar;
    public UISprite m_BlessingItemPic;
    /// <summary>
    /// Shop product with special id 9100, looked up in Init and again on each long press.
    /// </summary>
    DB_SHOP_ITEM_DATA aBlessProduct;

    public GameObject m_LuckyPointObj;
    public GameObject m_GetLuckyGiftBtn;
    public UILabel m_LuckyPoint;
    public UISprite m_LuckyPointBar;
    public UISprite m_LuckyItemPic;
    public UISprite m_LuckyItemSoleOut;
    /// <summary>
    /// Shop product with special id 9101, handled like aBlessProduct.
    /// </summary>
    DB_SHOP_ITEM_DATA aLuckyProduct;

    /// <summary>
    /// Slot objects keyed by slot index; Dictionary.Add throws on a repeated key, so CreateShopObj
    /// can only run once, which the m_bInit guard ensures.
    /// </summary>
    private Dictionary<uint, RandomShopObj> m_ShopObjList = new Dictionary<uint, RandomShopObj>();
    private List<DB_SHOP_ITEM_DATA> aRandomProductData = new List<DB_SHOP_ITEM_DATA>();

    public DB_SHOP_FLAG m_DbShopFlag;
    public UILabel m_OpenTimeCounter;
    private long m_lCloseTime;
    /// <summary>
    /// Set only after both gift products are found and the slots are built, so a failed lookup lets
    /// a later Init call try again.
    /// </summary>
    private bool m_bInit;

    private bool m_bDragState;
    private bool m_bPressState;

    void Start() {
        UIEventListener.Get(m_GetGiftBtn).onPress = OnPressEvt1;
        UIEventListener.Get(m_GetLuckyGiftBtn).onPress = OnPressEvt2;

        UIEventListener.Get(m_GetGiftBtn).onDrag = OnDragEvt;
        UIEventListener.Get(m_GetLuckyGiftBtn).onDrag = OnDragEvt;

        // The lucky panel is shown only when one of these two country checks passes.
        m_LuckyPointObj.SetActive(GData.CheckCountry_JP() || GData.CheckCountry_TI());

        if (GData.CheckCountry_JP()) {
            m_RandomShopTitlePic.LoadAndSetIconExbyAtlas("RandomShop_Title_JP", "uiWordForJP");
            m_LuckyItemSoleOut.LoadAndSetIconExbyAtlas("SoldOut_JP", "uiWordForJP");
        }
        else {
            m_RandomShopTitlePic.LoadAndSetIconExbyAtlas("RandomShop_Title", "ui08");
            m_LuckyItemSoleOut.LoadAndSetIconExbyAtlas("Sale_Out", "ui08");
        }

        if (GData.CheckCountry_TI()) {
            // Under this country check, slots 3 and 4 are moved to fixed positions.
            m_ShopObjPos[3].transform.position = new Vector3(-85, -204, -140);
            m_ShopObjPos[4].transform.position = new Vector3(85, -204, -140);
        }
    }

    void Update() {
        // The remaining ticks are wrapped in a DateTime so they can be formatted as minutes and
        // seconds; once server time passes m_lCloseTime the counter shows "00:00".
        string lStrTimeCtr = GData.PlayerParams.GetServerTimeTicks() > m_lCloseTime ? "00:00" : new DateTime(m_lCloseTime - GData.PlayerParams.GetServerTimeTicks()).ToString("mm:ss");
        m_OpenTimeCounter.text = string.Format(_STRINGDATA_.GetString(3709), lStrTimeCtr);
    }

    public void Init() {
        m_DbShopFlag = GData.PlayerParams.m_DBShopFlag;
        m_lCloseTime = m_DbShopFlag.lCloseTime;

        // Close time is refreshed on every call, but labels, bars and slots keep their first-pass
        // values afterwards.
        if (!m_bInit) {
            aBlessProduct = GData.PlayerParams.GetSpecialProduct(9100);
            if (aBlessProduct == null)
                return;
            _ITEMDATA_ lBlessData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(aBlessProduct.uShopItemID);
            m_BlessingItemPic.LoadAndSetIconExbyItemIcon(lBlessData.pIcon, lBlessData.pPath);

            // Below 30 the current count is wrapped in NGUI color tags so it shows in red.
            if (m_DbShopFlag.nBlessingPoint >= 30)
                m_BlessingPoint.text = 30u + "/" + 30u.ToString();
            else
                m_BlessingPoint.text = "[FF0000]" + m_DbShopFlag.nBlessingPoint + "[-]/" + 30u.ToString();

            // Maps points onto the bar's 0–1 fill, e.g. 12 points gives 40 and then a fill of 0.4.
            float blessingPercent = m_DbShopFlag.nBlessingPoint * 100f / 30f;
            m_BlessingPointBar.fillAmount = blessingPercent / 100;


            aLuckyProduct = GData.PlayerParams.GetSpecialProduct(9101);
            if (aLuckyProduct == null)
                return;
            _ITEMDATA_ lLuckyData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(aLuckyProduct.uShopItemID);
            m_LuckyItemPic.LoadAndSetIconExbyItemIcon(lLuckyData.pIcon, lLuckyData.pPath);

            if (m_DbShopFlag.nLuckyPoint >= 30)
                m_LuckyPoint.text = 30u + "/" + 30u.ToString();
            else
                m_LuckyPoint.text = "[FF0000]" + m_DbShopFlag.nLuckyPoint + "[-]/" + 30u.ToString();

            blessingPercent = m_DbShopFlag.nLuckyPoint * 100f / 30f;
            // A negative lucky count is clamped to an empty bar.
            m_LuckyPointBar.fillAmount = blessingPercent < 0 ? 0 : blessingPercent / 100;
            
            // A negative lucky count shows the sold-out sprite and disables the button's collider
            // so it no longer receives presses.
            m_LuckyItemSoleOut.gameObject.SetActive(m_DbShopFlag.nLuckyPoint < 0);
            m_GetLuckyGiftBtn.GetComponent<Collider>().enabled = m_DbShopFlag.nLuckyPoint >= 0;

            CreateShopObj();
            m_bInit = true;
        }
    }

    public void ObjShow(bool bShow, DB_SHOP_ITEM_DATA[] aProductDatas) {
        if (bShow) {
            // With no new array, the list kept from the last call is screened again; screening
            // happens before Init so CreateShopObj reads the filtered list.
            aRandomProductData = aProductDatas != null ? MainScreen.self.ScreeningProducts(aProductDatas.ToList()) : MainScreen.self.ScreeningProducts(aRandomProductData);

            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            GData.soundManager.PlayLvUpTake();

            Init();
        }
        else {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

    private void CreateShopObj() {
        // Slot i gets the product whose id equals the flag's i-th item id, or null when Find has
        // no match; m_ShopObjPos needs at least as many entries as uItemIDs.
        for (int i = 0; i < m_DbShopFlag.uItemIDs.Length; i++) {
            DB_SHOP_ITEM_DATA data = aRandomProductData.Find((x) => x.uShopProductID == m_DbShopFlag.uItemIDs[i]);
            m_ShopObjList.Add((uint)i, RandomShopObj.Create(m_ShopObjPos[i], data, 4, (uint)i));
        }
    }

    public void M2C_DrawCard(DB_HERO_DATA[] heroDBData) {
        // Only one animation is kept; an earlier one is destroyed before the new one is created.
        if (m_DrawCardAnim != null)
            Destroy(m_DrawCardAnim.gameObject);

        MainScreen.self.m_BackKeys.gameObject.SetActive(false);
        // The back keys stay hidden until the animation calls CloseDrawCardAnim.
        m_DrawCardAnim = DrawCardAnim.Create(transform, new Vector3(0, 0, -450), heroDBData, CloseDrawCardAnim);
    }

    public void CloseDrawCardAnim() {
        MainScreen.self.m_BackKeys.gameObject.SetActive(true);
        MainTask.m_MainTask.RefreshAllBuyItemWnd();
    }

    private void OnDragEvt(GameObject go, Vector2 v2) {
        // A drag clears the press flag so the running coroutine leaves its loop, and the drag flag
        // stops it from buying.
        m_bPressState = false;
        m_bDragState = true;
    }

    private void OnPressEvt1(GameObject go, bool state) {
        m_bPressState = state;
        if (state) {
            m_bDragState = false;
            // Stops every coroutine on this component, so a new press cancels any earlier press
            // handler still waiting.
            StopAllCoroutines();
            StartCoroutine("OpenHeroDetail1");
        }
    }

    private void OnPressEvt2(GameObject go, bool state) {
        m_bPressState = state;
        if (state) {
            m_bDragState = false;
            StopAllCoroutines();
            StartCoroutine("OpenHeroDetail2");
        }
    }

    /// <summary>
    /// Waits while the button is held: a drag start aborts it, 0.3 seconds of holding opens the
    /// item tip and ends it, and a release without a drag goes on to GetBlessingGift.
    /// </summary>
    IEnumerator OpenHeroDetail1() {
        float fStartTime = Time.time;

        while (m_bPressState) {
            if (UICamera.currentTouch != null && UICamera.currentTouch.dragStarted)
                yield break;

            if (Time.time - fStartTime >= 0.3f) {
                // The product is looked up again at this point, so the tip uses the current
                // product data.
                aBlessProduct = GData.PlayerParams.GetSpecialProduct(9100);
                if (aBlessProduct == null)
                    yield break;

                MainScreen.self.OpenItemTip(aBlessProduct.uShopItemID);
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }

        if (!m_bDragState) {
            GetBlessingGift();
        }
    }

    /// <summary>
    /// Same press handling as OpenHeroDetail1, applied to the lucky gift.
    /// </summary>
    IEnumerator OpenHeroDetail2() {
        float fStartTime = Time.time;

        while (m_bPressState) {
            if (UICamera.currentTouch != null && UICamera.currentTouch.dragStarted)
                yield break;

            if (Time.time - fStartTime >= 0.3f) {
                aLuckyProduct = GData.PlayerParams.GetSpecialProduct(9101);
                if (aLuckyProduct == null)
                    yield break;

                MainScreen.self.OpenItemTip(aLuckyProduct.uShopItemID);
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }

        if (!m_bDragState) {
            GetLuckyGift();
        }
        yield break;
    }

    private void GetBlessingGift() {
        // Under 30 points only a note is shown and no confirmation is opened.
        if (m_DbShopFlag.nBlessingPoint < 30) {
            GeneralWnd<AlertWnd>.m_Self = null;

            MainScreen.SendNote(3706);
            return;
        }

        _ITEMDATA_ lData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(aBlessProduct.uShopItemID);
        // The confirmation text is filled with the 30-point cost and the item name;
        // BuyBlessingGift runs only if the player answers yes.
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), string.Format(_STRINGDATA_.GetString(3707), 30u, lData.pName), BuyBlessingGift, null);
    }

    private void GetLuckyGift() {
        // Same 30-point rule as GetBlessingGift, applied to the lucky points.
        if (m_DbShopFlag.nLuckyPoint < 30) {
            GeneralWnd<AlertWnd>.m_Self = null;

            MainScreen.SendNote(3711);
            return;
        }

        _ITEMDATA_ lData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(aLuckyProduct.uShopItemID);
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), string.Format(_STRINGDATA_.GetString(3712), 30u, lData.pName), BuyLuckyGift, null);
    }

    private void BuyBlessingGift() {
        // Posts a purchase of one item from shop 9100 with currency code 7; the window does not
        // change local state here.
        NetworkTask.PostPacket(new C2M_BuyShopItem {
            cCurrency = 7,
            uCount = 1,
            uShopID = 9100
        });
    }

    private void BuyLuckyGift() {
        // Same request as BuyBlessingGift, but for shop 9101.
        NetworkTask.PostPacket(new C2M_BuyShopItem {
            cCurrency = 7,
            uCount = 1,
            uShopID = 9101
        });
    }
}
