/*
 * Shows one shop product as a row and starts its purchase. Create loads the prefab, parents it and
 * calls SetData. SetData fills the labels, picks an icon by product type, lights one currency icon
 * and sets the buy button to a sold-out or regional buy sprite. A buy click opens either the hero
 * window, a yes/no confirmation that ends in BuyShopItem, or the SelectNumWnd quantity window.
 * Every handler reads the product record and currency type stored on the instance, so Create must
 * finish before any click.
 */
using UnityEngine;

public class ShopObj : GeneralWnd<ShopObj>

{
public UILabel		 m_ItemName;						// 道具名稱
	public UILabel		 m_ItemComment;					// 道具說明
	public UILabel		 m_Price;						// 價格
	public UILabel		 m_BuyLimit;					// 購買限制
	public UILabel		 m_Rank;						// 道具等級
	public GameObject 	 m_BuyBtn;						// 購買按鈕
	public GameObject 	 m_ItemBtn;						// 打開道具說明按鈕
	public GameObject 	 m_RankObj;						// 等級物件
	public GameObject 	 m_LimitObj;					// 購買限制物件
	public GameObject[]  m_Currency;					// 貨幣物件 0.銅錢 1.魅力 2.PvP 3.抽獎卷 4.點數
	public UISprite 	 m_Icon;						// 物品圖示
	public UISprite 	 m_PvEPointIcon;						// PvE點數圖示
	public UISprite 	 m_CurrencyPic;						// 貨幣圖示
	public UIImageButton m_BuyPic;						// 購買按鈕色塊

	/// <summary>
	/// Passed on unchanged to SelectNumWnd. It is 0 when Create is called without an index.
	/// </summary>
	public uint          m_Index;                       // 物品id

	
	/// <summary>
	/// Stored by SetData so the click handlers and the packet builders all read the same product.
	/// </summary>
	private TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA m_ShopData;			// 商品資料

	/// <summary>
	/// Read by CheckEnoughCurrency, IsBuyShopItem and BuyShopItem. It stays 0 until Create assigns
	/// it, and 0 matches none of their currency branches.
	/// </summary>
	private byte				m_CurrencyType=0;			// 貨幣種類
	
	void Start ()
	{
		// Plain assignment replaces any handler already on these listeners instead of adding
		// another one.
		UIEventListener.Get(this.m_BuyBtn).onClick 	= this.IsBuyShopItem;
		UIEventListener.Get(this.m_ItemBtn).onClick = this.IsShowItemData;
	}
	/// <summary>
	/// 一般創建
	/// </summary>
	/// <param name='Parent'>
	/// Parent.
	/// </param>
	/// <param name='ShopData'>
	/// DATA
	/// </param>
	public static ShopObj Create(Transform Parent,TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA ShopData,byte CurrencyType,uint uIndex = 0)
	{
		  ShopObj Obj = GData.dataLoadManager.LoadObject("ShopObj", "ResGUI/ShopWnd/").GetComponent<ShopObj>() as ShopObj;
		  
		  Obj.transform.parent = Parent;
		  Obj.transform.localPosition = new Vector3(0,0,0);
		  
		  NGUITools.SetActive(Obj.gameObject,true);
		
          Obj.SetData(ShopData,CurrencyType,uIndex);

          // This field is set after SetData. That order is harmless for the display, because
          // SetData works from its own CurrencyType argument, but the field must be set before any
          // click handler runs.
          Obj.m_CurrencyType = CurrencyType;
	      			
		  return Obj;
	}
	/// <summary>
	/// 設定商品資料
	/// </summary>
	/// <param name='ShopData'>
	/// Shop data.
	/// </param>
	void SetData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA ShopData,byte CurrencyType,uint uIndex = 0)
	{
        m_Index = uIndex;
		m_ShopData = ShopData;

		// 商品名稱
		m_ItemName.text = m_ShopData.pShopProductName;

		// 商品說明
		m_ItemComment.text = m_ShopData.pShopProductContent;

		// 可購買數量
		long LimitCount = ShopData.uShopProductLimit-GData.PlayerParams.GetShopItemNum(ShopData.uShopProductID);

		// Example: a limit of 5 with 2 already bought gives 3, so the limit row is shown. A limit
		// of 1000 with none bought gives 1000, which is above 99, so the row is hidden and its
		// text emptied.
		m_LimitObj.SetActive(LimitCount <= 99);
		
		m_BuyLimit.text = LimitCount > 99 ? string.Empty : string.Format(TELRELIN.GameData._STRINGDATA_.GetString(3000),LimitCount);

		m_Price.text  = m_ShopData.uShopProductPrice.ToString();
		m_Price.thinToFit = true;


		// 關閉等級顯示
		m_RankObj.SetActive(false);

		// 道具
		if(ShopData.cShopProductType == 1)
		{
		    // Product type 1 reads the item table. Its icon falls back to eq51043A when the record
		    // has no icon name. The rank row is shown only when the item's cType is 2.
		    TELRELIN.GameData._ITEMDATA_ Data = TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._ITEMDATA_>.GetData(ShopData.uShopItemID);
			
			// A missing record returns here, so the currency icons and buy-button sprites below
			// are never set for this row.
			if(Data == null)
			    return;
			
			m_Icon.LoadAndSetIconExbyItemIcon(string.IsNullOrEmpty(Data.pIcon) ? "eq51043A" : Data.pIcon , Data.pPath,null,null);

			m_RankObj.SetActive(2 == Data.cType);
			m_Rank.text = Data.cRank.ToString();
		}
		else if(m_ShopData.cShopProductType == 5)
		{
			// Types 5, 6 and 7 use fixed sprites from the item_icon atlas, and 6 and 7 share the
			// same sprite.
			m_Icon.LoadAndSetIconExbyItemIcon("si00007","item_icon",null,null);
		}
		else if(m_ShopData.cShopProductType == 6)
		{
			m_Icon.LoadAndSetIconExbyItemIcon("si00008","item_icon",null,null);
		}
		else if(m_ShopData.cShopProductType == 7)
		{
			m_Icon.LoadAndSetIconExbyItemIcon("si00008","item_icon",null,null);
		}
		else
		{
		    // All other types are looked up in the special-item table, with the same icon fallback
		    // and the same early return when the record is missing.
		    TELRELIN.GameData._SPECIALITEMDATA_ Data = TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._SPECIALITEMDATA_>.GetData(ShopData.uShopItemID);
			
			if(Data == null)
			    return;
			
		    m_Icon.LoadAndSetIconExbyItemIcon(string.IsNullOrEmpty(Data.pIcon) ? "eq51043A" : Data.pIcon,Data.pPath,null,null);
		}
		
		// Every currency icon is hidden first, so exactly one stays visible, or none for an
		// unlisted type.
		foreach (GameObject currency in m_Currency) 
		{
			NGUITools.SetActive(currency,false);
		}
		// Currency types map to icon slots as follows: 1 and 4 share slot 0, 2 uses slot 1, 3 uses
		// slot 2, 6 uses slot 3 and 9 uses slot 4. Type 9 indexes slot 4, so m_Currency needs at
		// least five entries.
		switch(CurrencyType)
		{
			case 1:
            case 4:
				NGUITools.SetActive(m_Currency[0],true);
				if(GData.CheckCountry_JP())
					m_CurrencyPic.gameObject.SetActive(false);
				break;
			case 2:
				NGUITools.SetActive(m_Currency[1],true);
				break;
			case 3:
				NGUITools.SetActive(m_Currency[2],true);
				break;
			case 6:
				NGUITools.SetActive(m_Currency[3],true);
				break;
			case 9:
				NGUITools.SetActive(m_Currency[4],true);
				break;
			
		}

		// The product is sold out once the bought count reaches the limit. For example, with a
		// limit of 3 and 3 bought, the collider is disabled so clicks no longer reach
		// IsBuyShopItem, and all three button states show the sold-out sprite.
		if(ShopData.uShopProductLimit <= GData.PlayerParams.GetShopItemNum(ShopData.uShopProductID))
		{
			this.m_BuyBtn.GetComponent<Collider>().enabled = false;
			if(GData.CheckCountry_JP())
			{
				this.m_BuyPic.target.LoadAndSetIconExbyAtlas("SoldOut_JP","uiWordForJP",true);
				this.m_BuyPic.normalSprite = "SoldOut_JP";
				this.m_BuyPic.hoverSprite 	= "SoldOut_JP";
				this.m_BuyPic.pressedSprite 	= "SoldOut_JP";
			}
			else	
			{
					this.m_BuyPic.target.LoadAndSetIconExbyAtlas("Sale_Out","ui08",true);
					this.m_BuyPic.normalSprite = "Sale_Out";
					this.m_BuyPic.hoverSprite 	= "Sale_Out";
					this.m_BuyPic.pressedSprite 	= "Sale_Out";
			}
		}
		else
		{
			// The buy sprite is chosen by region check in the order CH, TI, JP, then the default.
			// Only the pressed state uses a different sprite, and only the TI branch also swaps
			// the PvE point icon.
			if(GData.CheckCountry_CH())
			{
				this.m_BuyPic.target.LoadAndSetIconExbyAtlas("buy_ch","uiWordForCH",true);
				this.m_BuyPic.normalSprite = "buy_ch";
				this.m_BuyPic.hoverSprite 	= "buy_ch";
				this.m_BuyPic.pressedSprite 	= "Buying_ch";
			}
			else if(GData.CheckCountry_TI())
			{
				
				this.m_PvEPointIcon.LoadAndSetIconExbyAtlas("PvEPoint_ti","uiWordForTI",true);
				
				this.m_BuyPic.target.LoadAndSetIconExbyAtlas("buy_ti","uiWordForTI",true);
				this.m_BuyPic.normalSprite = "buy_ti";
				this.m_BuyPic.hoverSprite 	= "buy_ti";
				this.m_BuyPic.pressedSprite 	= "Buying_ti";
			}
			else if(GData.CheckCountry_JP())
			{
				this.m_BuyPic.target.LoadAndSetIconExbyAtlas("buy_JP","uiWordForJP",true);
				this.m_BuyPic.normalSprite = "buy_JP";
				this.m_BuyPic.hoverSprite 	= "buy_JP";
				this.m_BuyPic.pressedSprite 	= "Buying_JP";
			}
			else
			{
				this.m_BuyPic.target.LoadAndSetIconExbyAtlas("buybtn","uiWordForTW",true);
				this.m_BuyPic.normalSprite = "buybtn";
				this.m_BuyPic.hoverSprite 	= "buybtn";
				this.m_BuyPic.pressedSprite 	= "buybtn_shine";
			}
		}

	}
	/// <summary>
	/// 查看物品道具
	/// </summary>
	/// <param name='obj'>
	/// Object.
	/// </param>
	public void IsShowItemData(GameObject obj)
	{
		// The item table is queried for every product type, so a product whose ID is not in that
		// table shows nothing. Types 5 and 6 never open the tip, even when a record exists.
		TELRELIN.GameData._ITEMDATA_ Data = TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._ITEMDATA_>.GetData(m_ShopData.uShopItemID);
			
		if(Data == null)
		    return;
		
		if(m_ShopData.cShopProductType !=5 &&m_ShopData.cShopProductType !=6)
		    MainScreen.self.OpenItemTip(Data);
	}
	/// <summary>
	/// Returns false when the price exceeds the balance for the stored currency, and reacts to it.
	/// Currency 1 compares against GetPoints and sends the player to charging. Currencies 2, 3, 6
	/// and 9 compare against charms, PvP points, PvE points and casino coins and show a note. Any
	/// other type, 4 included, returns true without a check. Example: a price of 500 with 300
	/// charms under type 2 returns false.
	/// </summary>
	public bool CheckEnoughCurrency()
	{
		switch(m_CurrencyType)
		{
		case 1:
				if(m_ShopData.uShopProductPrice > GData.PlayerParams.GetPoints())
				{				
					Oblefen.Tasks.MainTask.m_MainTask.GoToChargePoint();
					return false;
				}
				break;
			case 2:
				if(m_ShopData.uShopProductPrice > GData.PlayerParams.m_SelfData.nCharms)
				{
					MainScreen.SendNote(3601);
					return false;
				}
				
				break;
			case 3:
				if(m_ShopData.uShopProductPrice > GData.PlayerParams.m_MyPvPBattleData.iPvPPoint)
				{
					MainScreen.SendNote(8229);
					return false;
				}
				break;
			case 6:
				if(m_ShopData.uShopProductPrice > GData.PlayerParams.m_MyPvEBattleData.iPvEPoint)
				{
					MainScreen.SendNote(8341);
					return false;
				}
				break;
			case 9:
				if(m_ShopData.uShopProductPrice > GData.PlayerParams.m_SelfData.nCasinoCoin)
				{
					MainScreen.SendNote(10364);
					return false;
				}
				break;
			default:
					break;
		}
		return true;
	}
	/// <summary>
	/// 購買道具
	/// </summary>
	/// <param name='Obj'>
	/// Object.
	/// </param>
	public void IsBuyShopItem(GameObject Obj)
	{
		// There are three routes. Product type 2 opens the hero purchase window. Currencies 1, 2,
		// 3, 6 and 9, for anything but type 1, open a one-unit yes/no dialog whose Yes runs
		// BuyShopItem. Everything else, including every type 1 item, goes to the quantity window.
		if(m_ShopData.cShopProductType == 2)
		{			
			MainScreen.self.OpenBuyShopHeroWnd();
			
			GeneralWnd<BuyShopheroData>.m_Self.UpdateHero(m_ShopData);
		}
		else if(m_CurrencyType == 1 && m_ShopData.cShopProductType != 1)
		{
			if(m_ShopData.cShopProductType == 5)
			{

				// Types 5 and 6 check points before the dialog opens and send the player to
				// charging instead. BuyShopItem checks again after Yes.
				if(m_ShopData.uShopProductPrice > GData.PlayerParams.GetPoints())
				{
					Oblefen.Tasks.MainTask.m_MainTask.GoToChargePoint();
					return;
				}

			    string str1 = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(2022),m_ShopData.uShopProductPrice);

				// The dialog text adds the hero limit and this product's bought/limit count, for
				// example 2/5. Type 6 below uses GetItemLimit instead.
				string str = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(4923),str1,m_ShopData.pShopProductName)+"\n"+TELRELIN.GameData._STRINGDATA_.GetString(1229)+GData.PlayerParams.GetHeroLimit()+"\n"+TELRELIN.GameData._STRINGDATA_.GetString(1230)+GData.PlayerParams.GetShopItemNum(m_ShopData.uShopProductID)+"/"+m_ShopData.uShopProductLimit;

				AlertYesNo Obja = AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), str, BuyShopItem);

			}
			else if(m_ShopData.cShopProductType == 6)
			{
				if(m_ShopData.uShopProductPrice > GData.PlayerParams.GetPoints())
				{
					Oblefen.Tasks.MainTask.m_MainTask.GoToChargePoint();
					return;
				}
				string str2 = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(2022),m_ShopData.uShopProductPrice);
				string str = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(4923),str2,m_ShopData.pShopProductName)+"\n"+TELRELIN.GameData._STRINGDATA_.GetString(1229)+GData.PlayerParams.GetItemLimit()+"\n"+TELRELIN.GameData._STRINGDATA_.GetString(1230)+GData.PlayerParams.GetShopItemNum(m_ShopData.uShopProductID)+"/"+m_ShopData.uShopProductLimit;
				AlertYesNo Obja = AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), str, BuyShopItem);
			}
			else
			{
                // Outside JP the product name is prefixed with 1 and localized string 4905; under
                // JP the name stands alone.
                string str1 = GData.CheckCountry_JP() ? string.Empty : "1"+TELRELIN.GameData._STRINGDATA_.GetString(4905);

				string str = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(4923),string.Format(TELRELIN.GameData._STRINGDATA_.GetString(2022),m_ShopData.uShopProductPrice),str1 + m_ShopData.pShopProductName);
				AlertYesNo Obja = AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), str, BuyShopItem);
			}
		}
		else if(m_CurrencyType == 2 && m_ShopData.cShopProductType != 1)
		{
		    string str1 = GData.CheckCountry_JP() ? string.Empty : "1"+TELRELIN.GameData._STRINGDATA_.GetString(4905);

			// Currencies 2, 3, 6 and 9 differ only in the price format string: 2023, 2024, 2025
			// and 2027.
			string str = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(4923),string.Format(TELRELIN.GameData._STRINGDATA_.GetString(2023),m_ShopData.uShopProductPrice),str1 + m_ShopData.pShopProductName);
			AlertYesNo Obja = AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), str, BuyShopItem);
		}
		else if(m_CurrencyType == 3 && m_ShopData.cShopProductType != 1)
		{
		    string str1 = GData.CheckCountry_JP() ? string.Empty : "1"+TELRELIN.GameData._STRINGDATA_.GetString(4905);

			string str = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(4923),string.Format(TELRELIN.GameData._STRINGDATA_.GetString(2024),m_ShopData.uShopProductPrice),str1 + m_ShopData.pShopProductName);
			AlertYesNo Obja = AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), str, BuyShopItem);
		}
		else if(m_CurrencyType == 6 && m_ShopData.cShopProductType != 1)
		{
		    string str1 = GData.CheckCountry_JP() ? string.Empty : "1"+TELRELIN.GameData._STRINGDATA_.GetString(4905);

			string str = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(4923),string.Format(TELRELIN.GameData._STRINGDATA_.GetString(2025),m_ShopData.uShopProductPrice),str1 + m_ShopData.pShopProductName);
			AlertYesNo Obja = AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), str, BuyShopItem);
		}
		else if(m_CurrencyType == 9 && m_ShopData.cShopProductType != 1)
		{
		    string str1 = GData.CheckCountry_JP() ? string.Empty : "1"+TELRELIN.GameData._STRINGDATA_.GetString(4905);

			string str = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(4923),string.Format(TELRELIN.GameData._STRINGDATA_.GetString(2027),m_ShopData.uShopProductPrice),str1 + m_ShopData.pShopProductName);
			AlertYesNo Obja = AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), str, BuyShopItem);
		}
		else
		{
			// 購買數量選擇
			if(SelectNumWnd.m_Self == null)
				SelectNumWnd.Create(MainScreen.self.transform,new Vector3(0,0,this.transform.position.z - 20));
			
			// An existing SelectNumWnd is reused, and a new one is created 20 units in front of
			// this row otherwise. It receives the product, the currency and m_Index, and then
			// PlayAnim shows it.
			SelectNumWnd.m_Self.SetData(m_ShopData,m_CurrencyType,this.m_Index);
			SelectNumWnd.m_Self.PlayAnim(true);
		}
	}
	/// <summary>
	/// 購買道具 
	/// </summary>
	void BuyShopItem()
	{
		// The balance is checked again when Yes is chosen. A failed check stops here without
		// sending any packet.
		if(!CheckEnoughCurrency())
			return;

		// 傳送封包購買道具
		TELRELIN.Network.Protocols.GameClient.GameServer.C2M_BuyShopItem BuyShopPacket =  new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_BuyShopItem();
		BuyShopPacket.cCurrency = m_CurrencyType;
		BuyShopPacket.uCount = 1;
		BuyShopPacket.uShopID = m_ShopData.uShopProductID;
		TELRELIN.NetworkTasks.NetworkTask.PostPacket(BuyShopPacket);
	}
	
	/// <summary>
	/// 使用PVP點數購買PVP商品
	/// </summary>
	void BuyPvPShopItem()
	{
		// Sends a one-unit PvP purchase with the player's current PvP battle data attached. The
		// product ID is cast from uint to int, as it is in the PvE request below.
		TELRELIN.Network.Protocols.GameClient.GameServer.C2M_BuyPvPArticle BuyShopPacket =  new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_BuyPvPArticle();
		BuyShopPacket.playerPvPData = GData.PlayerParams.m_MyPvPBattleData;
		BuyShopPacket.iCount = 1;
		BuyShopPacket.iArticleID = (int)m_ShopData.uShopProductID ;
		TELRELIN.NetworkTasks.NetworkTask.PostPacket(BuyShopPacket);
	}

	/// <summary>
	/// 使用PVE點數購買PVE商品
	/// </summary>
	void BuyPvEShopItem()
	{
		TELRELIN.Network.Protocols.GameClient.GameServer.C2M_BuyPvEArticle BuyShopPacket =  new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_BuyPvEArticle();
		BuyShopPacket.iCount = 1;
		BuyShopPacket.iArticleID = (int)m_ShopData.uShopProductID ;
		TELRELIN.NetworkTasks.NetworkTask.PostPacket(BuyShopPacket);
	}
}
