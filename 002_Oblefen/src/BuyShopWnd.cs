/*
 * Runs the shop window and the hero preview boxes shown inside shop entries. BuyShopWnd.ObjShow
 * takes a product list, filters it through MainScreen.self.ScreeningProducts and keeps the result
 * in aPointProductData. CreateShopObj then rebuilds one ShopObj row per visible product in mGrid.
 * Draw results arrive through M2C_DrawCard, which plays a DrawCardAnim and hides the back-key
 * object until CloseDrawCardAnim shows it again and refreshes the buy windows.
 * BuyShopHeroObj.Create builds one hero box from the hero table, and setData then loads its
 * animated SD picture, which SetPicActive finishes as a load callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Oblefen.Tasks;
using TELRELIN.NetworkTasks;

/// <summary>
/// Hero preview box; Create must run before setData, because setData reads the m_HeroID that Create
/// fills.
/// </summary>
public class BuyShopHeroObj : GeneralWnd<BuyShopHeroObj>
    {
    public GameObject m_HeroBox;
    public UISprite m_Heromask;
    public UISprite m_HeroFace;
    public UILabel m_HeroName;
    public UISprite m_HeroJob;
    public UISprite m_BoxPic;
    public GameObject m_HeroObj;
    public UISpriteAnimation m_Ani;
    public UILabel m_BoxName;

    public static BuyShopHeroObj Create(Transform parentTrans, Vector3 localPos, uint heroID)
        {
        GameObject go = GData.dataLoadManager.LoadObject("BuyShopHeroObj", "ResGUI/ShopWnd/");
        BuyShopHeroObj comp = go.GetComponent<BuyShopHeroObj>();
        comp.transform.parent = parentTrans;
        comp.transform.localPosition = localPos;
        TELRELIN.GameData._HERODATA_ data = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(heroID);
        // The job icon follows the attribute: 1, 2 and 3 pick the R, G and B icons, and any other
        // value leaves m_HeroJob as the prefab had it.
        switch (data.cAttrib)
            {
            case 1:
                comp.m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01");
                break;
            case 2:
                comp.m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01");
                break;
            case 3:
                comp.m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01");
                break;
            }

        // m_HeroID takes the hero's picture ID, not the hero ID, because setData uses it as the
        // key into the hero group table.
        comp.m_HeroID = data.uPicid;
        comp.m_BoxName.text = data.pName;
        NGUITools.SetActive(comp.gameObject, true);

        return comp;
        }

    public uint m_HeroID;

    public void setData()
        {
        TELRELIN.GameData._HEROGROUPDATA_ HeroGroupData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HEROGROUPDATA_>.GetData(m_HeroID);
        // The sprite's object name carries the group ID, so SetPicActive, which only receives the
        // sprite, can look the group up again; with uSDPicID 123 the first frame is "123w-00".
        m_BoxPic.name = HeroGroupData.id.ToString();
        string iconname = HeroGroupData.uSDPicID + "w-00";
        m_BoxPic.LoadAndSetIconExbyCharaSDPic(iconname, HeroGroupData.pPicPath, SetPicActive, m_BoxPic, true, true);
        m_Ani.enabled = false;
        }

    /// <summary>
    /// Load callback that rebuilds the frame animation from the group named by the sprite; with
    /// uSDPicID 123 it loops frames prefixed "123w-" at 8 frames per second. A non-sprite argument
    /// is ignored.
    /// </summary>
    private void SetPicActive(object obj)
        {
        UISprite Sprite = obj as UISprite;
        if (Sprite == null)
            return;
        UISpriteAnimation Ani = Sprite.gameObject.GetComponent<UISpriteAnimation>();
        TELRELIN.GameData._HEROGROUPDATA_ HeroGroupData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HEROGROUPDATA_>.GetData(Convert.ToUInt32(Sprite.gameObject.name));
        Ani.namePrefix = HeroGroupData.uSDPicID + "w-";
        Ani.framesPerSecond = 8;
        Ani.loop = true;
        NGUITools.SetActive(Ani.gameObject, true);
        }
    }

public class BuyShopWnd : GeneralWnd<BuyShopWnd>
    {
    public UIGrid mGrid;
    public UIDraggablePanel m_DragPanel;
    public DrawCardAnim m_DrawCardAnim;
    public GameObject m_BuyPointBtn;
    public GameObject m_AnnounceBtn;

    /// <summary>
    /// Rows now in mGrid, keyed by shop product ID; each CreateShopObj clears and refills it.
    /// </summary>
    private Dictionary<uint, ShopObj> m_ShopObjList = new Dictionary<uint, ShopObj>();
    /// <summary>
    /// Last screened product list; ObjShow reuses it when called with null data.
    /// </summary>
    private List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA> aPointProductData = new List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA>();

    void Start()
        {
        //購買點數
        UIEventListener.Get(m_BuyPointBtn.gameObject).onClick = GoBuyPointWnd;
        // The buy-point button appears only under the CH or TI country checks with the
        // BUY_POINT_SYSTEM switch on, and is hidden in every other case.
        if (GData.CheckCountry_CH() || GData.CheckCountry_TI())
            {
            if (GData.PlayerParams.CheckSystemSwitchFlag(TELRELIN.Network.Protocols.GameClient.GameServer.A2M_SNSwitch.SYSTEM_SWITCH_FLAG.BUY_POINT_SYSTEM))
                m_BuyPointBtn.gameObject.SetActive(true);
            else
                m_BuyPointBtn.gameObject.SetActive(false);
            }
        else
            m_BuyPointBtn.gameObject.SetActive(false);
        //預約活動公告按鈕
        UIEventListener.Get(m_AnnounceBtn.gameObject).onClick += GotoAnnounceWnd;
        // The announce button is shown only under the JP country check.
        if (GData.CheckCountry_JP())
            m_AnnounceBtn.SetActive(true);
        else
            m_AnnounceBtn.SetActive(false);
        }

    public void ObjShow(bool bShow, TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA[] aProductDatas)
        {
        if (bShow)
            {
            // Passing null rebuilds from the kept list, which is run through ScreeningProducts
            // again.
            aPointProductData = aProductDatas != null ? MainScreen.self.ScreeningProducts(aProductDatas.ToList()) : MainScreen.self.ScreeningProducts(aPointProductData);
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            GData.soundManager.PlayLvUpTake();
            CreateShopObj();
            }
        else
            {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
            }
        }

    public void CreateShopObj()
        {
        foreach (var it in m_ShopObjList.Values)
            {
            // DestroyImmediate removes the old rows at once, so the later Reposition lays out only
            // the new ones.
            DestroyImmediate(it.gameObject);
            }
        m_ShopObjList.Clear();

        List<uint> ListKeys = new List<uint>();
        Dictionary<uint, List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA>> dicPrdList = new Dictionary<uint, List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA>>();
        // Key 0 marks a product with no clear-map requirement.
        foreach (DB_SHOP_ITEM_DATA data in aPointProductData) //將商品分為有通關條件和沒條件跟最高開放等級
            {
            if (!dicPrdList.ContainsKey(data.uShopProductClearMap))
                {
                dicPrdList[data.uShopProductClearMap] = new List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA>();
                ListKeys.Add(data.uShopProductClearMap);
                }
            dicPrdList[data.uShopProductClearMap].Add(data);
            }

        // sort by key
        ListKeys.Sort((uint x, uint y) => y.CompareTo(x));
        // Keys are sorted in descending order, so higher map IDs come first and key 0 comes last;
        // keys 0, 105 and 12 give 105, 12, 0.
        foreach (uint uKey in ListKeys)
            {
            foreach (DB_SHOP_ITEM_DATA data in dicPrdList[uKey])
                {
                // Products of type 8 are never listed here.
                if (data.cShopProductType != 8)
                    {
                    // A product with a requirement appears only when GetMapRate returns 1 for its
                    // map. Dictionary.Add throws if two listed products share a uShopProductID.
                    if (data.uShopProductClearMap == 0 || GData.PlayerParams.GetMapRate(data.uShopProductClearMap) == 1)
                        m_ShopObjList.Add(data.uShopProductID, ShopObj.Create(mGrid.transform, data, 1));
                    }
                }
            }

        mGrid.Reposition();
        }

    /// <summary>
    /// Does nothing while the new-hand window exists. Otherwise it destroys any recover-AP window,
    /// opens the buy-point window and registers the shop-to-buy-point pair with the back keys.
    /// </summary>
    private void GoBuyPointWnd(GameObject obj)
        {
        if (MainScreen.self.m_NewHandWnd != null) return;
        if (MainScreen.self.m_RecoverApWnd != null)
            {
            DestroyImmediate(MainScreen.self.m_RecoverApWnd.gameObject);
            }
        MainScreen.self.CreateAndOpenBuyPointWnd();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.BUY_SHOP_WND, BackKeys.BackBtnType.BUY_POINT_WND);
        }

    /// <summary>
    /// Any earlier draw animation is destroyed first, so only one exists. The back-key object stays
    /// hidden until CloseDrawCardAnim, which is passed to the animation as its close callback,
    /// shows it again.
    /// </summary>
    public void M2C_DrawCard(DB_HERO_DATA[] heroDBData)
        {
        if (m_DrawCardAnim != null)
            {
            Destroy(m_DrawCardAnim.gameObject);
            }
        MainScreen.self.m_BackKeys.gameObject.SetActive(false);
        m_DrawCardAnim = DrawCardAnim.Create(this.transform, new Vector3(0f, 0f, -450f), heroDBData, CloseDrawCardAnim);
        }

    public void CloseDrawCardAnim()
        {
        MainScreen.self.m_BackKeys.gameObject.SetActive(true);
        // The buy-item windows are refreshed through MainTask once the draw is over.
        MainTask.m_MainTask.RefreshAllBuyItemWnd();
        }

    public void GotoAnnounceWnd(GameObject Obj)
        {
        MainScreen.self.OpenAnnounceWnd(true, BackKeys.BackBtnType.BUY_SHOP_WND);
        }
    }
