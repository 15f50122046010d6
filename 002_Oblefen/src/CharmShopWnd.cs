/*
 * Runs the charm shop window in two modes. Character mode shows one purchasable hero card at a
 * time, built from products of type 2. Item mode fills a grid with every other product. ObjShow
 * filters the product list through MainScreen and activates the window, and Start wires the
 * buttons and calls Init, which rebuilds the cards and the detail labels. Paging by button or by
 * drag moves m_nindex cyclically and runs a coroutine that slides and fades two card panels, while
 * m_bIsMoving blocks overlapping turns. Buying checks the charm balance, confirms through a yes/no
 * alert and posts a buy packet.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using Oblefen.Tasks;

public class CharmShopWnd : GeneralWnd<CharmShopWnd>
{
	/// <summary>
	/// One card step in pixels. It sets the spacing between cards, the clip width of each card
	/// panel and the slide distance of a page turn.
	/// </summary>
	private const int m_nMovePos = 720;
	
	//Item
	public UILabel m_LimitTime;
	public UILabel m_CharmNumber;
	public UILabel m_CharaName;
	public UILabel m_CharmTargetNumber;
    public UILabel m_CharmTargetNumber_Btn;
	public UILabel m_CharaStatusHP;
    public UILabel m_CharaStatusATK;
    public UILabel m_CharaStatusDEF;
    public UISprite m_HeroRank;
    public UISprite m_HeroStar;
    public UISprite m_HeroFace;
    public UISprite m_ExclusiveBG;
	
	public GameObject[] m_CharmCharaObject;
	public GameObject[] m_CharmItemObject;
    public GameObject m_GetCharaBtn;
    public GameObject m_MoveToItemBtn;
    public GameObject m_MoveToCharaBtn;
    public GameObject m_NextCharaBtn;
	public GameObject m_PreviousCharaBtn;
	
    public GameObject m_CharmObjGrid;
    public GameObject m_EnlargeArea;
    
	public UIGrid    mGrid;
    public UIDraggablePanel m_DragPanel;
    
    public DrawCardAnim m_DrawCardAnim;
    
	List<CharmChara> m_CharmCharaObjList = new List<CharmChara>();
	List<UIPanel> m_CharaPanelList = new List<UIPanel>();
	List<Vector3> m_ObjStartPos = new List<Vector3>();
	
	/// <summary>
	/// Item-mode objects keyed by uShopProductID. Dictionary.Add throws if two products share an
	/// ID.
	/// </summary>
	Dictionary<UInt32, ShopObj> m_ShopObjList = new Dictionary<uint, ShopObj>();
	
    /// <summary>
    /// The filtered product list set by ObjShow. Both modes read from it and split the products by
    /// cShopProductType.
    /// </summary>
    List<DB_SHOP_ITEM_DATA> aCharmProductData = new List<DB_SHOP_ITEM_DATA>();
    List<DB_SHOP_ITEM_DATA> aCharmCharaData = new List<DB_SHOP_ITEM_DATA>();
    
    /// <summary>
    /// m_nindex is the card shown, m_nextindex is the card being left during a page turn, and
    /// m_nindexLimit is the number of character cards.
    /// </summary>
    private int m_nindex, m_nextindex, m_nindexLimit;
	
	/// <summary>
	/// Duration in seconds of one page-turn slide.
	/// </summary>
	private float m_fMoveSpeed = 0.3f;
	/// <summary>
	/// True while a page-turn coroutine runs. NextPage and FrontPage ignore input until the
	/// coroutine clears it.
	/// </summary>
	private bool m_bIsMoving;
	
	void Start()
	{
		UIEventListener.Get(m_MoveToCharaBtn.gameObject).onClick += MoveToCharaBlock;
        UIEventListener.Get(m_MoveToItemBtn.gameObject).onClick += MoveToItemBlock;
		UIEventListener.Get(m_GetCharaBtn.gameObject).onClick += IsBuyCharmShopChara;
		UIEventListener.Get(m_NextCharaBtn.gameObject).onClick += NextPage;
		UIEventListener.Get(m_PreviousCharaBtn.gameObject).onClick += FrontPage;
        UIEventListener.Get(m_EnlargeArea.gameObject).onClick += OpenHeroDetail;

        if (GData.CheckCountry_JP())
        { 
            m_LimitTime.gameObject.transform.localScale = new Vector3(21f, 26f, 1f);
        }

        if (GData.CheckCountry_TI())
        {

            m_ExclusiveBG.LoadAndSetIconExbyAtlas("Prescribe_ti", "uiWordForTI", true);
        }

		Init();
     }

    /// <summary>
    /// 當從商店開啟時的顯示控制
    /// </summary>
    public void ObjShow(Boolean bShow, DB_SHOP_ITEM_DATA[] aProductDatas)
    {
        if (bShow)
        {
            // Without a passed array, the list already stored is filtered again; otherwise the
            // array is copied to a list and filtered.
            aCharmProductData =
                aProductDatas == null
                    ? MainScreen.self.ScreeningProducts(aCharmProductData)
                    : MainScreen.self.ScreeningProducts(aProductDatas.ToList());
            
            if (!gameObject.activeSelf) gameObject.SetActive(true);
        }
        else
        {
            if (gameObject.activeSelf) gameObject.SetActive(false);
        }
    }
	
	void Init()
	{
		// Character mode enables this collider, and InitItemShop disables the same collider.
		m_Self.gameObject.GetComponent<Collider>().enabled = true;
		
		UpdateList();
		
		m_CharmNumber.text = GData.PlayerParams.m_SelfData.nCharms.ToString();
		NGUITools.SetActive(m_CharmCharaObject[0], true);
		NGUITools.SetActive(m_CharmCharaObject[1], true);
		NGUITools.SetActive(m_CharmItemObject[0], false);
		NGUITools.SetActive(m_CharmItemObject[1], false);
		
        // The paging buttons show only when there are two or more cards.
        m_PreviousCharaBtn.SetActive(m_CharmCharaObjList.Count > 1);
        m_NextCharaBtn.SetActive(m_CharmCharaObjList.Count > 1);
	}
	
    public void InitItemShop()
    {
        m_Self.gameObject.GetComponent<Collider>().enabled = false;
        m_CharmNumber.text = GData.PlayerParams.m_SelfData.nCharms.ToString();
        NGUITools.SetActive(m_CharmCharaObject[0], false);
        NGUITools.SetActive(m_CharmCharaObject[1], false);
        NGUITools.SetActive(m_CharmItemObject[0], true);
        NGUITools.SetActive(m_CharmItemObject[1], true);
        CreateShopObj();
     }

	void CreateShopObj()
	{
		// ClearItemList also destroys the character cards, so entering item mode drops them and
		// Init rebuilds them on return.
		ClearItemList();

        foreach (var product in aCharmProductData)
        {
            // Type 2 products are the character cards built by UpdateList, so only the remaining
            // products become grid items.
            if (product.cShopProductType != 2)
            {
                m_ShopObjList.Add(product.uShopProductID,
                ShopObj.Create(mGrid.transform,
                product,
                2,
                0));
            }
        }

        // Lays out the newly created items in the grid.
        mGrid.Reposition();
	}
	
	/// <summary>
	/// Rebuilds all character cards from aCharmProductData. The card, panel, start-position and
	/// data lists are appended in the same order, so one index addresses all four. With no
	/// character product, no card or window data is set.
	/// </summary>
	public void UpdateList()
	{
		ClearItemList();
		aCharmCharaData.Clear();
		
		m_nindexLimit = 0;
		int count = 0;
		
		foreach (var data in aCharmProductData)
		{
            if (data.cShopProductType == 2)
            {
                // Every card shares the start position (0,0,-110). The page-turn coroutines assign
                // these values as world positions.
                m_ObjStartPos.Add(new Vector3(0, 0, -110));

                // Cards are spaced one step apart along x; for example, the third card is placed
                // at x = 1440.
                CharmChara CharaObj = CharmChara.Create(m_CharmObjGrid.transform, new Vector3(count, 0, -3), data);
                m_CharmCharaObjList.Add(CharaObj);
                // Each card panel clips to a 720 by 1200 area, so only one card width is visible.
                CharaObj.gameObject.GetComponent<UIPanel>().clipRange = new Vector4(0, 0, m_nMovePos, 1200);
                m_CharaPanelList.Add(CharaObj.gameObject.GetComponent<UIPanel>());
                count += m_nMovePos;

                m_nindexLimit++;

                aCharmCharaData.Add(data);
            }
		}
		
		m_nindex = 0;
		
		if (m_CharmCharaObjList.Count == 0) return;
		// Only the first card loads its picture here. Other cards get SetData when they are paged
		// to.
		m_CharmCharaObjList[m_nindex].SetData(aCharmCharaData[m_nindex]);
		
		SetData(aCharmCharaData[m_nindex]);
	}
	
	/// <summary>
	/// Fills the detail labels from one shop entry by resolving the special item and then the hero.
	/// It shows the name, price, stats, removal time, rank and stars, then requests the SD face
	/// picture with SetRankUpHeroIcon as the callback.
	/// </summary>
	public void SetData(DB_SHOP_ITEM_DATA ShopData)
	{
        _SPECIALITEMDATA_ StoreSingleItem = _SPECIALITEMDATA_.GetData(ShopData.uShopItemID);
        _HERODATA_ HeroData = _HERODATA_.GetData((uint)StoreSingleItem.nItem[0]);
        ProtoHero Hero = new ProtoHero(HeroData.id, 1, CTeamPos.None);

        m_CharaName.text = HeroData.pName;
        m_CharmTargetNumber.text = ShopData.uShopProductPrice.ToString();
        m_CharmTargetNumber_Btn.text = string.Format(_STRINGDATA_.GetString(3603), ShopData.uShopProductPrice.ToString());

        m_CharaStatusHP.text = HeroData.nHP.ToString();
        m_CharaStatusATK.text = HeroData.nATK.ToString();
        m_CharaStatusDEF.text = HeroData.nDEF.ToString();
        // The removal time is read as DateTime ticks and formatted to minute precision.
        m_LimitTime.text = new DateTime(ShopData.lShopProductRemovedTime).ToString("yyyy/MM/dd HH:mm");

        if (GData.CheckCountry_TI())
        {
            m_HeroRank.LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(HeroData.cRank, GData.GetCountryString()), "uiHeroBall", true);
        }
        else
        {
            m_HeroRank.LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(HeroData.cRank, GData.GetCountryString()), "ui_common01", true);
        }

        // The star sprite name is the prefix followed by the rank; for example, rank 5 gives
        // "stars_big_s5".
        m_HeroStar.LoadAndSetIconExbyAtlas("stars_big_s" + HeroData.cRank, "uiHeroBall", true);

        String loadSDimgName = GData.PlayerParams.GetCharaSDPicID(Hero.uXID, Hero.bAwakeSDSet) + "w-00";
        String loadSDpath = GData.PlayerParams.GetCharaPath(Hero.uXID, Hero.bAwakeSDSet);

        m_HeroFace.LoadAndSetIconExbyCharaSDPic(loadSDimgName, loadSDpath, SetRankUpHeroIcon, Hero, true);
	}
	
	void ClearItemList()
	{
		//角色
		if (m_CharmCharaObjList.Count > 0)
		{
			// Stopping coroutines ends any page turn before its cards are destroyed. m_bIsMoving
			// is reset because that coroutine will no longer clear it.
			StopAllCoroutines();
			m_bIsMoving = false;
			// DestroyImmediate removes the cards within this call, before UpdateList creates their
			// replacements.
			foreach (var n in m_CharmCharaObjList) DestroyImmediate(n.gameObject);
			m_CharmCharaObjList.Clear();
			m_CharaPanelList.Clear();
			m_ObjStartPos.Clear();
		}
		
		//道具
		if(m_ShopObjList.Values.ToList().Count > 0)
		{
			foreach (var n in m_ShopObjList.Values) DestroyImmediate(n.gameObject);
			m_ShopObjList.Clear();
		}
	}
	
	void SetRankUpHeroIcon(object obj)
    {
        ProtoHero Hero = obj as ProtoHero;
        if (Hero != null)
        {

            // The face is moved down by the group's Y offset; for example, nOffsetY 30 gives a y
            // of -30.
            m_HeroFace.transform.localPosition = new Vector3(0f, -Hero.GroupData.nOffsetY, 0);


        }
    }
	
	/// <summary>
	/// A horizontal drag delta beyond 10 in one event turns the page: x below -10 goes to the next
	/// card and x above 10 goes to the previous one. Smaller deltas do nothing, and at most one
	/// turn starts because NextPage sets m_bIsMoving.
	/// </summary>
	void OnDrag(Vector2 Delta)
	{
        if (m_CharmCharaObjList.Count > 1)
        {
            if (Delta.x < -10 && !m_bIsMoving)
            {
                NextPage(null);
            }

            if (Delta.x > 10 && !m_bIsMoving)
            {
                FrontPage(null);
            }
        }
	}
	
	/// <summary>
	/// Advances cyclically. With 3 cards at index 2, m_nindex becomes 3, wraps to 0, and the card
	/// being left is 2.
	/// </summary>
	void NextPage(object obj)
	{
		if(!m_bIsMoving)
		{
			m_nindex++;
			m_nextindex = m_nindex - 1;

			if (m_nindex >= m_nindexLimit)
			{
				m_nindex = 0;
				m_nextindex = m_nindexLimit -1;
			}
			
            m_bIsMoving = true;
            // The incoming card is activated and loaded before the slide, and the coroutine
            // deactivates the outgoing card at the end.
            m_CharmCharaObjList[m_nindex].gameObject.SetActive(true);

            m_CharmCharaObjList[m_nindex].SetData(aCharmCharaData[m_nindex]);
			
			StartCoroutine(DetailNextPageEffect(	m_CharaPanelList[m_nindex].gameObject,
													 m_CharaPanelList[m_nextindex].gameObject,
													 m_ObjStartPos[m_nindex],
													 m_ObjStartPos[m_nextindex],
													 m_CharaPanelList[m_nindex],
													 m_CharaPanelList[m_nextindex],
                                                     aCharmCharaData[m_nindex]));
		} 
	}
	
	/// <summary>
	/// Steps back cyclically. With 3 cards at index 0, m_nindex becomes -1, wraps to 2, and the
	/// card being left is 0.
	/// </summary>
	void FrontPage(object obj)
	{
		if(!m_bIsMoving)
		{	
			m_nindex--;
			
			m_nextindex = m_nindex + 1;
			
			if (m_nindex < 0)
			{
				m_nindex = m_nindexLimit - 1;
				m_nextindex = 0;
			}
			
            m_bIsMoving = true;
            m_CharmCharaObjList[m_nindex].gameObject.SetActive(true);

			m_CharmCharaObjList[m_nindex].SetData(aCharmCharaData[m_nindex]);

			// Here Obj is the outgoing card and FrontObj is the incoming one, the reverse of
			// NextPage's argument order.
			StartCoroutine(DetailFrontPageEffect(	m_CharaPanelList[m_nextindex].gameObject,
													 m_CharaPanelList[m_nindex].gameObject,
													 m_ObjStartPos[m_nextindex],
													 m_ObjStartPos[m_nindex],
													 m_CharaPanelList[m_nextindex],
													 m_CharaPanelList[m_nindex],
                                                     aCharmCharaData[m_nindex]));
		}
 	}
	
    /// <summary>
    /// Replaces any open hero detail window with one for the current card's hero at level 1, built
    /// from a new DB_HERO_DATA record.
    /// </summary>
    public void OpenHeroDetail(GameObject obj)
    {
		if(GeneralWnd<HeroDetailWnd>.m_Self != null)
		{
			GeneralWnd<HeroDetailWnd>.DestroyWnd();
		}
		
        _SPECIALITEMDATA_ StoreSingleItem = _SPECIALITEMDATA_.GetData(aCharmCharaData[m_nindex].uShopItemID);
        _HERODATA_ HeroData = _HERODATA_.GetData((uint)StoreSingleItem.nItem[0]);

        DB_HERO_DATA newDBHero = new DB_HERO_DATA();
        newDBHero.uXID = HeroData.id;
        newDBHero.nLevel = 1;

        if (newDBHero != null) HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0, 0, -1350), newDBHero, true, true);
    }
	
	void GoBuyPointWnd(GameObject obj)
	{
		if(MainScreen.self.m_NewHandWnd != null)
		{
			return;
		}
		
		if(MainScreen.self.m_RecoverApWnd != null)
		{
			DestroyImmediate(MainScreen.self.m_RecoverApWnd.gameObject);
		}
		
		MainScreen.self.CreateAndOpenBuyPointWnd();
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.BUY_SHOP_WND, BackKeys.BackBtnType.BUY_POINT_WND);
	}
	
	public void MoveToCharaBlock(GameObject go)
	{
		// Returns early when the character block is already shown, so a repeated click does not
		// rebuild the cards.
		if(m_CharmCharaObject[0].activeSelf)
		{
			return ;
		}
		
        if (!gameObject.activeSelf) gameObject.SetActive(true);
		
		Init();
	}
	
	public void MoveToItemBlock(GameObject go)
	{
		// Returns early when the item block is already shown, so the grid is not rebuilt.
		if(m_CharmItemObject[0].activeSelf)
		{
			return ;
		}
		
        if (!gameObject.activeSelf) gameObject.SetActive(true);
        
		InitItemShop();
	}
	
    void IsBuyCharmShopChara(GameObject Obj)
	{
        // The purchase proceeds when the balance is at least the price.
        if (aCharmCharaData[m_nindex].uShopProductPrice > GData.PlayerParams.m_SelfData.nCharms)
        {
            MainScreen.SendNote(3601);
            return;
        }
		
	    _SPECIALITEMDATA_ StoreSingleItem = _SPECIALITEMDATA_.GetData(aCharmCharaData[m_nindex].uShopItemID);
	    _HERODATA_ HeroData = _HERODATA_.GetData((uint)StoreSingleItem.nItem[0]);
	    String strRank = _HERODATA_.GetRankString(HeroData.cRank);
	    // The JP branch passes the currency string followed by the price, then a newline with the
	    // rank and name. Other regions pass the price followed by the currency string, then a
	    // count of 1 with another string before the rank and name.
	    String strMessage = 
			GData.CheckCountry_JP() ? 
			string.Format(_STRINGDATA_.GetString(4923),
			(_STRINGDATA_.GetString(3602) + aCharmCharaData[m_nindex].uShopProductPrice),"\n"
			+strRank + "-" + HeroData.pName) :
			string.Format(_STRINGDATA_.GetString(4923), 
            (aCharmCharaData[m_nindex].uShopProductPrice + _STRINGDATA_.GetString(3602)),
            (1 + _STRINGDATA_.GetString(4905) + "\n" + strRank + "-" + HeroData.pName));

        // BuyShopItem runs only on confirmation; the decline callback is null.
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), strMessage, BuyShopItem, null);
    }
	
	/// <summary>
	/// Buys one unit of the product on the card shown at confirmation time, paid in charms.
	/// </summary>
	void BuyShopItem()
    {
        C2M_BuyShopItem C2M = new C2M_BuyShopItem();

        C2M.cCurrency = (byte)DB_SHOP_ITEM_DATA.Currency.CHARMS;
        C2M.uCount = 1;
        C2M.uShopID = aCharmCharaData[m_nindex].uShopProductID;

        NetworkTask.PostPacket(C2M);
    }
	
	/// <summary>
	/// Replaces any previous animation. The back-key bar stays hidden until CloseDrawCardAnim shows
	/// it again.
	/// </summary>
	public void M2C_DrawCard(DB_HERO_DATA[] heroDBData)
	{
		if(m_DrawCardAnim != null)
        {
            Destroy(m_DrawCardAnim.gameObject);
        }
		
		MainScreen.self.m_BackKeys.gameObject.SetActive(false);
		m_DrawCardAnim = DrawCardAnim.Create(transform, new Vector3(0, 0, -450), heroDBData, CloseDrawCardAnim);
	}
	
	public void CloseDrawCardAnim()
	{
		MainScreen.self.m_BackKeys.gameObject.SetActive(true);
        MainTask.m_MainTask.RefreshAllBuyItemWnd();
	}
	
	/// <summary>
	/// fFactor runs from 0 to 1 over m_fMoveSpeed. The incoming card slides from StartPos+720 to
	/// StartPos while fading in, and the outgoing card slides 720 left while fading out. At 0.15 s,
	/// for example, the incoming card is 360 right of its start at alpha 0.5. Afterwards the
	/// positions and alphas are snapped, the outgoing card is hidden, the details are refreshed and
	/// the lock is released.
	/// </summary>
	IEnumerator DetailNextPageEffect(GameObject Obj, 	GameObject FrontObj, 	Vector3 StartPos, 
									Vector3 FrontStartPos,	UIPanel Panel, 		UIPanel FrontPanel,
                                    DB_SHOP_ITEM_DATA data)
	{
		Vector3 MovDis = new Vector3(m_nMovePos, 0, 0);
		float fStartTime = Time.time;
		float fFactor;
		
		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			fFactor = ((Time.time - fStartTime)/m_fMoveSpeed);
			
			Obj.transform.position = StartPos + MovDis * (1 - fFactor);
			FrontObj.transform.position = FrontStartPos - MovDis * fFactor;
			

			Panel.SetAlphaRecursive((1 * fFactor));
			FrontPanel.SetAlphaRecursive((1 * (1 - fFactor)));
			
			yield return new WaitForEndOfFrame();
		}
		
		Obj.transform.position = StartPos;
		FrontObj.transform.position = FrontStartPos - MovDis;
		Panel.SetAlphaRecursive(1);
		FrontPanel.SetAlphaRecursive(0);
		FrontObj.SetActive(false);
        SetData(data);
		m_bIsMoving = false;
	}
	
	/// <summary>
	/// Mirror of the next-page slide: the outgoing Obj moves 720 right while fading out, and the
	/// incoming FrontObj moves from 720 left to its start while fading in.
	/// </summary>
	IEnumerator DetailFrontPageEffect(	GameObject Obj, 	GameObject FrontObj, 	Vector3 StartPos, 
										Vector3 FrontStartPos,	UIPanel Panel, 		UIPanel FrontPanel,
                                        DB_SHOP_ITEM_DATA data)
	{
		Vector3 MovDis = new Vector3(m_nMovePos, 0, 0);
		float fStartTime = Time.time;
		float fFactor;
		
		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			fFactor = ((Time.time - fStartTime)/m_fMoveSpeed);
			
			Obj.transform.position = StartPos + MovDis * fFactor;
			FrontObj.transform.position = FrontStartPos - MovDis * (1 - fFactor);
			

			Panel.SetAlphaRecursive((1 * (1 - fFactor)));
			FrontPanel.SetAlphaRecursive((1 * fFactor));
			
			yield return new WaitForEndOfFrame();
		}
		
		Obj.transform.position = StartPos + MovDis;
		FrontObj.transform.position = FrontStartPos;
		Panel.SetAlphaRecursive(0);
		FrontPanel.SetAlphaRecursive(1);
		Obj.SetActive(false);
        SetData(data);
		m_bIsMoving = false;
	}
	
	/// <summary>
	/// Reloads the current card's picture and the window details. This needs at least one card,
	/// because it indexes the lists directly.
	/// </summary>
	public void ResetParticle()
	{
        m_CharmCharaObjList[m_nindex].SetData(aCharmCharaData[m_nindex]);
		SetData(aCharmCharaData[m_nindex]);
	}
}
