/*
 * The casino shop window. Showing it filters the given products through
 * MainScreen.ScreeningProducts, or re-filters the cached list when the array is null, then plays a
 * sound and rebuilds the product entries. CreateShopObj destroys every previous ShopObj, creates
 * one per product keyed by product id, repositions the grid and shows the player's casino coins.
 * M2C_DrawCard plays a card-draw animation and hides the back-key UI until CloseDrawCardAnim
 * restores it and refreshes the buy windows.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using System.Linq;

public class CasinoShopWnd : GeneralWnd<CasinoShopWnd>
{
    public UIGrid mGrid;
    public UIDraggablePanel m_DragPanel;
    public UILabel m_CasinoCoin;

    public DrawCardAnim m_DrawCardAnim;

    Dictionary<uint, ShopObj> m_ShopObjList = new Dictionary<uint, ShopObj>();

    List<DB_SHOP_ITEM_DATA> aCasinoProductData = new List<DB_SHOP_ITEM_DATA>();

    public void ObjShow(bool bShow, DB_SHOP_ITEM_DATA[] aProductDatas)      
    {
        if (bShow)
        {
            aCasinoProductData = aProductDatas != null ? MainScreen.self.ScreeningProducts(aProductDatas.ToList()) : MainScreen.self.ScreeningProducts(aCasinoProductData);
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
        foreach (ShopObj data in m_ShopObjList.Values)
        {
            // DestroyImmediate removes the old entries at once, so the grid's Reposition later in
            // this method sees only the new ones.
            DestroyImmediate(data.gameObject);
        }

        m_ShopObjList.Clear();
        
        foreach (var cShopProducts in aCasinoProductData)
        {
            // Dictionary.Add throws if two products share a uShopProductID.
            m_ShopObjList.Add(cShopProducts.uShopProductID, ShopObj.Create(mGrid.transform, cShopProducts, 9));
        }

        mGrid.Reposition();
        m_CasinoCoin.text = GData.PlayerParams.m_SelfData.nCasinoCoin.ToString();
    }

    public void M2C_DrawCard(DB_HERO_DATA[] heroDBData)
    {
        if (m_DrawCardAnim != null)
        {
            // Any running draw animation is destroyed first, so only one is alive at a time.
            Destroy(m_DrawCardAnim.gameObject);
        }
        // The back-key UI stays hidden until CloseDrawCardAnim, the callback handed to
        // DrawCardAnim, turns it back on.
        MainScreen.self.m_BackKeys.gameObject.SetActive(false);

        m_DrawCardAnim = DrawCardAnim.Create(this.transform,
            new Vector3(0, 0, -450),
            heroDBData,
            CloseDrawCardAnim);
    }

    public void CloseDrawCardAnim()
    {
        MainScreen.self.m_BackKeys.gameObject.SetActive(true);
        Oblefen.Tasks.MainTask.m_MainTask.RefreshAllBuyItemWnd();
    }
}
