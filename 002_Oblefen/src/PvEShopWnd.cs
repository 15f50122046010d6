/*
 * Shows a PvE shop: ObjShow(true) filters the given products, or the kept list, through
 * MainScreen.ScreeningProducts, activates the window and rebuilds the items. CreateShopObj
 * replaces every item in the grid and refreshes the PvE point label. M2C_DrawCard plays a
 * draw-card animation with the back keys hidden, and its close callback restores them and
 * refreshes the buy windows.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Linq;

public class PvEShopWnd : GeneralWnd<PvEShopWnd> {

	public UIGrid mGrid;
	public UIDraggablePanel m_DragPanel;
	public UILabel m_PvEPoint;
    public UISprite m_PvEPointIcon;
    public DrawCardAnim m_DrawCardAnim;
	/// <summary>
	/// Keyed by uShopProductID, so Add throws if the filtered list holds the same product id twice.
	/// </summary>
	private Dictionary<uint, ShopObj> m_ShopObjList = new Dictionary<uint,ShopObj>();
	List<DB_SHOP_ITEM_DATA> aPvEProductData = new List<DB_SHOP_ITEM_DATA>();

	void Start()
	{
		if (GData.CheckCountry_TI())
		{
			m_PvEPointIcon.LoadAndSetIconExbyAtlas("PvEPoint_ti", "uiWordForTI");
		}
	}

	/// <summary>
	/// With a null array the previously filtered list is filtered again and reused.
	/// </summary>
	public void ObjShow(bool bShow, DB_SHOP_ITEM_DATA[] aProductDatas = null)
	{
		if (bShow)
		{
			if (aProductDatas != null)
			{
				aPvEProductData = MainScreen.self.ScreeningProducts(aProductDatas.ToList());
			}
			else
			{
				aPvEProductData = MainScreen.self.ScreeningProducts(aPvEProductData);
			}
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }
            CreateShopObj();
		}
		else
		{
            if (this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(false);
            }
		}
	}

	public void CreateShopObj()
	{
		foreach(ShopObj aObj in m_ShopObjList.Values)
		{
			// Destroyed immediately so the old items have left the grid before Reposition lays out
			// the new ones.
			DestroyImmediate(aObj.gameObject);
		}
		m_ShopObjList.Clear();
		foreach (DB_SHOP_ITEM_DATA aData in aPvEProductData)
		{
			m_ShopObjList.Add(aData.uShopProductID, ShopObj.Create(mGrid.transform, aData, 6, 0));	
		}
		mGrid.Reposition();
		m_PvEPoint.text = GData.PlayerParams.m_MyPvEBattleData.iPvEPoint.ToString();
	}

    public void M2C_DrawCard(DB_HERO_DATA[] heroDBData)
    {
        // Any earlier animation is destroyed before a new one starts, leaving at most one.
        if (m_DrawCardAnim != null)
        {
            Destroy(m_DrawCardAnim.gameObject);
        }
        MainScreen.self.m_BackKeys.gameObject.SetActive(false);
        m_DrawCardAnim = DrawCardAnim.Create(this.transform, new Vector3(0, 0, -450), heroDBData, CloseDrawCardAnim);
    }

    public void CloseDrawCardAnim()
    {
        MainScreen.self.m_BackKeys.gameObject.SetActive(true);
        Oblefen.Tasks.MainTask.m_MainTask.RefreshAllBuyItemWnd();
    }


}
