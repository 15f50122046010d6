/*
 * A hub window that lists the shop entrances and opens each shop. Start wires the buttons, mostly
 * to MainScreen data requests, and shows or hides them by system switch flags, player level,
 * region and the random shop's close time. Each Open method receives the product array and
 * registers the shop with the back-key manager, paired with this window. It then creates the shop
 * under MainScreen, passes it the data and hides this window. ObjShow is the single switch for
 * this window's visibility.
 */
using UnityEngine;
/// <summary>
/// 商店街
/// </summary>
public class ShopStreetWnd : GeneralWnd<ShopStreetWnd>
{
	public GameObject   m_DrawCardBtn;					// 抽獎館
	public GameObject   m_BuyShopBtn;					// 購點商店
	public GameObject   m_CharmShopBtn;					// 魅力商店
	public GameObject   m_PVPShopBtn;					// 積分商店
	public GameObject   m_PVEShopBtn;					// PVE商店
	public GameObject   m_BuyPointBtn;					// 儲值
	public GameObject   m_RandomShopBtn;				// 隨機商店
	public GameObject   m_CasinoShopBtn;				// 賭幣商店

	void Start ()
	{
		UIEventListener.Get(m_DrawCardBtn).onClick 	   += this.OpenDrawCardWnd;
		UIEventListener.Get(m_BuyPointBtn).onClick 	   += this.OpenBuyPointWnd;
		// Only the draw-card and buy-point buttons call this class; the other six call MainScreen
		// request methods.
		UIEventListener.Get(m_BuyShopBtn).onClick 	   += MainScreen.self.GetPointShopData;
		UIEventListener.Get(m_CharmShopBtn).onClick    += MainScreen.self.GetCharmShopData;
		UIEventListener.Get(m_PVPShopBtn).onClick 	   += MainScreen.self.GetPVPShopData;
		UIEventListener.Get(m_PVEShopBtn).onClick 	   += MainScreen.self.GetPVEShopData;
		UIEventListener.Get(m_RandomShopBtn).onClick   += MainScreen.self.GetRandomShopData;
		UIEventListener.Get(m_CasinoShopBtn).onClick   += MainScreen.self.GetCasinoShopData;

		// 開發者模式才需要開啟此功能
		m_BuyPointBtn.SetActive(GData.PlayerParams.CheckSystemSwitchFlag(TELRELIN.Network.Protocols.GameClient.GameServer.A2M_SNSwitch.SYSTEM_SWITCH_FLAG.BUY_POINT_SYSTEM));
		// The condition reduces to the CH region or the charm-shop flag being set.
		m_CharmShopBtn.SetActive(GData.CheckCountry_CH()||(!GData.CheckCountry_CH() && GData.PlayerParams.CheckSystemSwitchFlag(TELRELIN.Network.Protocols.GameClient.GameServer.A2M_SNSwitch.SYSTEM_SWITCH_FLAG.CHARM_SHOP_SYSTEM))); 
		//Level 10開啟PVP商店
		m_PVPShopBtn.SetActive(GData.PlayerParams.CheckSystemSwitchFlag(TELRELIN.Network.Protocols.GameClient.GameServer.A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PVP_BATTLE_SYSTEM)&&GData.PlayerParams.m_SelfData.nLevel >= 10); 
		//Level 30開啟PVE商店
		m_PVEShopBtn.SetActive(GData.PlayerParams.CheckSystemSwitchFlag(TELRELIN.Network.Protocols.GameClient.GameServer.A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PVE_BATTLE_SYSTEM)&&GData.PlayerParams.m_SelfData.nLevel >= 30); 
		// The casino entrance depends only on its system flag, with no level gate.
		m_CasinoShopBtn.SetActive(GData.PlayerParams.CheckSystemSwitchFlag(TELRELIN.Network.Protocols.GameClient.GameServer.A2M_SNSwitch.SYSTEM_SWITCH_FLAG.CASINO_SYSTEM)); 
		// The random shop entrance stays visible while its close time is at or after the current
		// server time.
		this.m_RandomShopBtn.SetActive(GData.PlayerParams.m_DBShopFlag.lCloseTime >= GData.PlayerParams.GetServerTimeTicks());

		// This reads the casino button state set on the line above, so the two lines must stay in
		// this order. The draw-card and casino entrances are never shown together.
		this.m_DrawCardBtn.SetActive(!this.m_CasinoShopBtn.activeSelf);
	}
	/// <summary>
	/// 物件開啟關閉
	/// </summary>
	/// <param name='bShow'>
	/// If set to <c>true</c> b show.
	/// </param>
	public void ObjShow(bool bShow)
	{
		// Showing plays a sound and swaps the title background on every call, even when the window
		// is already active. Hiding only deactivates the window.
		if(bShow == true)
		{
			GData.soundManager.PlayLvUpTake();
			// 更換標題
			MainScreen.self.ChangeTitleAndBg("ShopStreet_BG","ui10");
			// 開啟
			if(!this.gameObject.activeSelf)
				this.gameObject.SetActive(true);
		}
		else
		{
			// 關閉
			if(this.gameObject.activeSelf)
				this.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// 開啟抽獎館
	/// </summary>
	/// <param name='go'>
	/// Object.
	/// </param>
	public void OpenDrawCardWnd(GameObject go)
	{
		MainScreen.self.OpenDrawCardWnd(DrawCardWnd_New.OpenType.CloseShopStreetWnd);
	}
	/// <summary>
	/// 開啟商店
	/// </summary>
	/// <param name='aProductDatas'>
	/// A product datas.
	/// </param>
	public void OpenBuyShopWnd(TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA[]	aProductDatas)
	{
		// 返回按鈕管理類別加上sell shop window
	    MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SHOP_STREET_WND,BackKeys.BackBtnType.BUY_SHOP_WND);
		// Create builds the window from the prefab name and folder. The next lines reach it
		// through the static m_Self, place it 100 units along -z from MainScreen, activate it and
		// load the products. The other shop openers repeat these steps with their own prefab
		// folder and back-key type.
		GeneralWnd<BuyShopWnd>.Create("BuyShopWnd","ResGUI/ShopWnd/");
		GeneralWnd<BuyShopWnd>.m_Self.transform.parent = MainScreen.self.transform;
		GeneralWnd<BuyShopWnd>.m_Self.transform.position = MainScreen.self.transform.position + new Vector3(0,0,-100);
		NGUITools.SetActive(GeneralWnd<BuyShopWnd>.m_Self.gameObject,true);
		GeneralWnd<BuyShopWnd>.m_Self.ObjShow(true,aProductDatas);
		GeneralWnd<ShopStreetWnd>.m_Self.ObjShow(false);
	}
	/// <summary>
	/// 開啟商店 魅力
	/// </summary>
	/// <param name='aProductDatas'>
	/// A product datas.
	/// </param>
	public void OpenCharmShopWnd(TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA[]	aProductDatas)
	{
		// 返回按鈕管理類別加上魅力商店
	    MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SHOP_STREET_WND,BackKeys.BackBtnType.CHARM_SHOP_WND);
		GeneralWnd<CharmShopWnd>.Create("CharmShopWnd","ResGUI/CharmShopWnd/");
		GeneralWnd<CharmShopWnd>.m_Self.transform.parent = MainScreen.self.transform;
		GeneralWnd<CharmShopWnd>.m_Self.transform.position = MainScreen.self.transform.position + new Vector3(0,0,-100);
		NGUITools.SetActive(GeneralWnd<CharmShopWnd>.m_Self.gameObject,true);
		GeneralWnd<CharmShopWnd>.m_Self.ObjShow(true,aProductDatas);
		GeneralWnd<ShopStreetWnd>.m_Self.ObjShow(false);
	}
	/// <summary>
	/// 開啟PVP商店
	/// </summary>
	/// <param name='aProductDatas'>
	/// A product datas.
	/// </param>
	public void OpenPVPShopWnd(TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA[]	aProductDatas)
	{
		// 返回按鈕管理類別加上PVP商店
	    MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SHOP_STREET_WND,BackKeys.BackBtnType.PVP_WND_SHOP);
		GeneralWnd<PvPShopWnd>.Create("PvPShopWnd","ResGUI/MapWnd/");
		GeneralWnd<PvPShopWnd>.m_Self.transform.parent = MainScreen.self.transform;
		GeneralWnd<PvPShopWnd>.m_Self.transform.position = MainScreen.self.transform.position + new Vector3(0,0,-100);
		NGUITools.SetActive(GeneralWnd<PvPShopWnd>.m_Self.gameObject,true);
		GeneralWnd<PvPShopWnd>.m_Self.ObjShow(true,aProductDatas);
		GeneralWnd<ShopStreetWnd>.m_Self.ObjShow(false);
	}
	/// <summary>
	/// 開啟PVE商店
	/// </summary>
	/// <param name='aProductDatas'>
	/// A product datas.
	/// </param>
	public void OpenPVEShopWnd(TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA[]	aProductDatas)
	{
		// 返回按鈕管理類別加上PVE商店
	    MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SHOP_STREET_WND,BackKeys.BackBtnType.PVE_SHOP_WND);
		GeneralWnd<PvEShopWnd>.Create("PvEShopWnd","ResGUI/MapWnd/");
		GeneralWnd<PvEShopWnd>.m_Self.transform.parent = MainScreen.self.transform;
		GeneralWnd<PvEShopWnd>.m_Self.transform.position = MainScreen.self.transform.position + new Vector3(0,0,-100);
		NGUITools.SetActive(GeneralWnd<PvEShopWnd>.m_Self.gameObject,true);
		GeneralWnd<PvEShopWnd>.m_Self.ObjShow(true,aProductDatas);
		GeneralWnd<ShopStreetWnd>.m_Self.ObjShow(false);
	}

	/// <summary>
	/// Same steps as the other openers, using the CASINO_SHOP back-key type and the CasinoWnd
	/// prefab folder.
	/// </summary>
	public void OpenCasinoShopWnd(TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA[]	aProductDatas)
	{
		// 返回按鈕管理類別加上賭幣商店
	    MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SHOP_STREET_WND,BackKeys.BackBtnType.CASINO_SHOP);
		GeneralWnd<CasinoShopWnd>.Create("CasinoShopWnd","ResGUI/CasinoWnd/");
		GeneralWnd<CasinoShopWnd>.m_Self.transform.parent = MainScreen.self.transform;
		GeneralWnd<CasinoShopWnd>.m_Self.transform.position = MainScreen.self.transform.position + new Vector3(0,0,-100);
		NGUITools.SetActive(GeneralWnd<CasinoShopWnd>.m_Self.gameObject,true);
		GeneralWnd<CasinoShopWnd>.m_Self.ObjShow(true,aProductDatas);
		GeneralWnd<ShopStreetWnd>.m_Self.ObjShow(false);
	}
	/// <summary>
	/// 開啟商店  隨機商店
	/// </summary>
	/// <param name='aProductDatas'>
	/// A product datas.
	/// </param>
	public void OpenRandomShopWnd(TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA[]	aProductDatas)
	{
		// Two guards end in an alert whose callback opens the main window instead of the shop. The
		// first fires when lGetFlag equals 31. The second fires when the close time is earlier
		// than the server time, for example a close tick of 1000 against a server tick of 1001.
		if(GData.PlayerParams.m_DBShopFlag.lGetFlag == 31)
		{
			string noteStr = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(3705),TELRELIN.GameData._STRINGDATA_.GetString(3701));
			GeneralWnd<AlertWnd>.m_Self = null;
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), noteStr, MainScreen.self.OpenMainWnd, false);
			return;
		}
		
		if(GData.PlayerParams.m_DBShopFlag.lCloseTime < GData.PlayerParams.GetServerTimeTicks())
		{
			string noteStr = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(3702),TELRELIN.GameData._STRINGDATA_.GetString(3701));
			GeneralWnd<AlertWnd>.m_Self = null;
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), noteStr, MainScreen.self.OpenMainWnd, false);
			return;
		}
		// 返回按鈕管理類別加上隨機商店
		if(GeneralWnd<RandomShopWnd>.m_Self == null)
	    	MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SHOP_STREET_WND,BackKeys.BackBtnType.RANDOMSHOP_WND);

		// The back key is added only when no random shop exists yet, so reopening does not
		// register it twice. Any existing window is then destroyed immediately, before a new one
		// is created with the fresh products.
		if(GeneralWnd<RandomShopWnd>.m_Self != null)
			GameObject.DestroyImmediate(GeneralWnd<RandomShopWnd>.m_Self.gameObject);

		GeneralWnd<RandomShopWnd>.Create("RandomShopWnd","ResGUI/RandomShopWnd/");
		GeneralWnd<RandomShopWnd>.m_Self.transform.parent = MainScreen.self.transform;
		GeneralWnd<RandomShopWnd>.m_Self.transform.position = MainScreen.self.transform.position + new Vector3(0,0,-100);
		NGUITools.SetActive(GeneralWnd<RandomShopWnd>.m_Self.gameObject,true);
		GeneralWnd<RandomShopWnd>.m_Self.ObjShow(true,aProductDatas);
		GeneralWnd<ShopStreetWnd>.m_Self.ObjShow(false);
	}
	/// <summary>
	/// 購買點數
	/// </summary>
	/// <param name='go'>
	/// Object.
	/// </param>
	public void OpenBuyPointWnd(GameObject go)
	{
		// 打開購點視窗
		MainScreen.self.CreateAndOpenBuyPointWnd();
		// 返回按鈕加上購點
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SHOP_STREET_WND,BackKeys.BackBtnType.BUY_POINT_WND);
		// 物件視窗
		if(GeneralWnd<ShopStreetWnd>.m_Self != null)
			GeneralWnd<ShopStreetWnd>.m_Self.ObjShow(false);
	}
}
