/*
 * Shows the PvP shop. ObjShow filters the product list through MainScreen, then either shows the
 * window and rebuilds its items or hides it. CreateShopObj replaces every ShopObj row, lays out
 * the grid and refreshes the PvP point label. Draw results arrive in M2C_DrawCard, which plays the
 * card animation with the back keys hidden until CloseDrawCardAnim restores them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;

public class PvPShopWnd : GeneralWnd<PvPShopWnd>
{
    public UIGrid mGrid;
    public UIDraggablePanel m_DragPanel;
    public UILabel m_PvPPoint;

    public DrawCardAnim m_DrawCardAnim;



    /// <summary>
    /// Rows keyed by shop product ID; CreateShopObj rebuilds them from scratch.
    /// </summary>
    Dictionary<uint, ShopObj> m_ShopObjList = new Dictionary<uint, ShopObj>();
    List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA> aPvPProductData = new List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA>();



    public void ObjShow(bool bShow, TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA[] aProductDatas)
    {
        if (bShow)
        {
            // A null array reuses and refilters the list stored last time, so reopening without
            // new data shows the previous products.
            aPvPProductData = aProductDatas != null ? MainScreen.self.ScreeningProducts(aProductDatas.ToList()) : MainScreen.self.ScreeningProducts(aPvPProductData);
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            CreateShopObj();
        }
        else
        {
            if(gameObject.activeSelf)
                gameObject.SetActive(false);
        }

    }

    public void CreateShopObj()
    {
        foreach (var item in m_ShopObjList.Values)
        {
            // DestroyImmediate removes the old rows before Reposition below runs. Destroy would
            // leave them in the grid until the end of the frame.
            GameObject.DestroyImmediate(item.gameObject);
        }
        m_ShopObjList.Clear();
        foreach (var item in aPvPProductData)
        {
            // Dictionary.Add throws if two products share a uShopProductID.
            m_ShopObjList.Add(item.uShopProductID, ShopObj.Create(mGrid.transform, item, 3, 0));
        }

        mGrid.Reposition();

        //刷新PvP点数显示
        m_PvPPoint.text = GData.PlayerParams.m_MyPvPBattleData.iPvPPoint.ToString();
    }

    //张开源点抽卡
    public void M2C_DrawCard(TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA[] heroDBData)
    {
        // Only one draw animation exists at a time, so a new draw replaces the old one.
        if (m_DrawCardAnim != null)
            GameObject.Destroy(m_DrawCardAnim.gameObject);

        MainScreen.self.m_BackKeys.gameObject.SetActive(false);
        // CloseDrawCardAnim is passed as the animation's close callback. It shows the back keys
        // again and refreshes the buy windows.
        m_DrawCardAnim = DrawCardAnim.Create(base.transform, new Vector3(0, 0, -450f), heroDBData,
            CloseDrawCardAnim);
    }

    public void CloseDrawCardAnim()
    {
        MainScreen.self.m_BackKeys.gameObject.SetActive(true);
        Oblefen.Tasks.MainTask.m_MainTask.RefreshAllBuyItemWnd();
    }
}
