/*
 * Runs a hero-decomposition window: the player picks a hero, sees the items it always yields and
 * eight possible items, and pays with money or points to decompose it. Picking a hero posts
 * C2M_GetExplodeData and fills the weapon and armour slots. SetExplodeData later stores the
 * certain and odds item lists, and the click handlers and PlayAnim read them. A confirmed
 * decomposition posts C2M_Explode with the chosen currency type. PlayAnim plays the result effect
 * and then resets the window through Refrash. The m_anim flag blocks the hero-select, explode and
 * item-tip clicks while it runs.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.GameData;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network;

public class ExplodeWnd : GeneralWnd<ExplodeWnd>
{
	public UISprite m_ExplodeHeroFace;
	public UIButton[] m_CertainlyGetItemBtn;
	public UISprite[] m_CertainlyGetItemIcon;
	public UIButton[] m_OddsGetItemBtn;
	public UISprite[] m_OddsGetItemBG;
	public UISprite[] m_OddsGetItemIcon;
	public UITweener[] m_OddsGetItemTweeners;
	public GameObject m_Particle;
	public GameObject m_Charater_Light;
	public GameObject m_Bg_Light;
	public GameObject m_SelectExplodeBtn;
	public UILabel m_LabelMoneyPrice;
	public UILabel m_LabelPointPrice;
	public UIImageButton m_MoneyExplodeBtn;
	public UIImageButton m_PointExplodeBtn;
	public HeroSelectWnd_Ver2 m_HeroSelectWnd;
	/// <summary>
	/// Holds the TweenAlpha components that PlayAnim adds to the character light, so RemoveTweener
	/// can destroy them before the next fade.
	/// </summary>
	private List<UITweener> m_GC_Tweener = new List<UITweener>();//去除殘留特效
	/// <summary>
	/// Holds the per-slot "2000a" particles spawned by PlayAnim; RemoveParticle destroys them when
	/// the hero is cleared.
	/// </summary>
	private List<GameObject> m_GC_Particles = new List<GameObject>();
	private DB_HERO_DATA m_ExplodeHeroDBData = null;
	private DB_SHOP_ITEM_DATA m_PointData = null;
	private DB_SHOP_ITEM_DATA m_MoneyData = null;
	/// <summary>
	/// Sent as cCurrecyType in C2M_Explode. EnterMoneyExplode sets it to 0 and EnterPointExplode
	/// sets it to 1 before the confirm box opens.
	/// </summary>
	private byte m_cType = (byte)3;
	/// <summary>
	/// Item ids returned by SetExplodeData. A null value means no data has arrived yet, and the
	/// click handlers then do nothing.
	/// </summary>
	private uint[] m_uCertainlyGets = null;
	private uint[] m_uOddsGets = null;
	private int m_nMoneyPrice = 0;
	private int m_nPointPrice = 0;
	/// <summary>
	/// Shared random source for the size and spawn delay of the background light particles.
	/// </summary>
	private System.Random m_Random = new System.Random();

	//位置設定
	Vector3[] ItemPos=new Vector3[]{new Vector3(0,120,0),
									new Vector3(-180,67,0),  
									new Vector3(-255,-62,0), 
									new Vector3(-180,-193,0),
									new Vector3(0,-245,0),
									new Vector3(180,-193,0),
									new Vector3(255,-62,0),   
									new Vector3(180,67,0)};

    /// <summary>
    /// Eight background positions; setEffectLight spawns one light particle at each, in this order.
    /// </summary>
    Vector3[] DotLightPos=new Vector3[]
                                    { 	new Vector3(-215 ,  160 ,0) ,
										new Vector3(-315 ,  95 ,0) ,    
										new Vector3(-300 , -195 ,0),   
										new Vector3(-140 , -325 ,0),
										new Vector3(320  , -310 ,0),  
										new Vector3(280  , -190 ,0), 
										new Vector3(300  , 30   ,0), 
										new Vector3(255  , 115  ,0)};

	/// <summary>
	/// Wires every button to its handler, turns on the odds-slot tweeners, and starts the
	/// background light coroutine. The coroutine is started by name, so renaming setEffectLight
	/// would silently stop it.
	/// </summary>
	void Start()
	{
		UIEventListener.Get(m_SelectExplodeBtn.gameObject).onClick += SelectExplodeHero;
		UIEventListener.Get(m_MoneyExplodeBtn.gameObject).onClick += EnterMoneyExplode;
		UIEventListener.Get(m_PointExplodeBtn.gameObject).onClick += EnterPointExplode;
		foreach(var v in m_CertainlyGetItemBtn)
		{
			UIEventListener.Get(v.gameObject).onClick += ClickCertainlyGetItem;
		}
		foreach(var v in m_OddsGetItemBtn)
		{
			UIEventListener.Get(v.gameObject).onClick += ClickOddsGetItem;
		}
		foreach(var v in m_OddsGetItemTweeners)
		{
			v.enabled = true;
		}
		m_Charater_Light.SetActive(false);
		m_Bg_Light.SetActive(true);
        StartCoroutine("setEffectLight");
	}

	/// <summary>
	/// A null hero resolves to the DB_HERO_DATA overload of SetExplodeHero, which clears the
	/// selection. A missing shop product leaves its price at 0, and the label then shows 0.
	/// </summary>
	public void Init(TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA heroDBData)
	{
		if(!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.EXPLODE_SYSTEM_GUIDE))
		{
			NewHandWnd.ShowNewHand(47);
		}

		SetExplodeHero(heroDBData);
		m_PointData = GData.PlayerParams.GetSpecialProduct(9006);
		m_MoneyData = GData.PlayerParams.GetSpecialProduct(9007);
		m_nPointPrice = (int)(m_PointData!=null?m_PointData.uShopProductPrice:0);
		m_LabelPointPrice.text = _STRINGDATA_.GetString(102) + m_nPointPrice;
		m_nMoneyPrice = (int)(m_MoneyData!=null?m_MoneyData.uShopProductPrice:0);
		m_LabelMoneyPrice.text = _STRINGDATA_.GetString(101) + m_nMoneyPrice;
	}
	/// <summary>
	/// Callback from HeroSelectWnd_Ver2. It closes the selector and its back-key entry first, and
	/// then takes only the first hero of the list. An empty or null list closes the selector but
	/// keeps the current hero.
	/// </summary>
	void SetExplodeHero(List<DB_HERO_DATA> list)
	{
		if(m_HeroSelectWnd != null)
		{
			BackKeys.self.RemoveOneWnd();
			Destroy(m_HeroSelectWnd.gameObject);
		}
		if(list==null||list.Count==0)
		{
			return;
		}
		SetExplodeHero(list[0]);
	}

	public void SetExplodeHero(DB_HERO_DATA heroDBData)//选择分解英雄
	{
		// Clearing resets every icon and both item lists and removes the slot particles. It also
		// re-enables the odds tweeners that PlayAnim turned off.
		if(heroDBData == null)
		{
			RemoveParticle();//去除粒子特效
			RemoveTweener();//去除特效Tweener
			foreach(var v in m_OddsGetItemTweeners)
			{
				v.enabled = true;
			}
			m_ExplodeHeroFace.atlas = null;
			for(int i=0;i<m_OddsGetItemIcon.Length;i++)
			{
				m_OddsGetItemIcon[i].atlas = null;
			}
			for(int i=0;i<m_OddsGetItemBG.Length;i++)
			{
				m_OddsGetItemBG[i].LoadAndSetIconExbyAtlas("Explode_Ball","ui11",true);
			}
			for(int i=0;i<m_CertainlyGetItemIcon.Length;i++)
			{
				m_CertainlyGetItemIcon[i].atlas = null;
			}
			m_ExplodeHeroDBData = null;
			m_uCertainlyGets = null;
			m_uOddsGets = null;
			return;
		}

		m_ExplodeHeroDBData = heroDBData;
		// Only the hero id is sent here. The certain and odds items come back later through
		// SetExplodeData, so item clicks stay inert until then.
		NetworkTask.PostPacket( new C2M_GetExplodeData
		           {
			lExplodeHeroUID = m_ExplodeHeroDBData.lUniqID,
		});
		ProtoHero PHero = new ProtoHero(heroDBData);

		// The face sprite id is the hero's SD picture id with "w-00" appended. SetRankUpHeroIcon
		// is passed as the callback that runs once the image is loaded.
		string CharaSDPicID = GData.PlayerParams.GetCharaSDPicID(PHero.uXID,PHero.bAwakeSDSet)+"w-00";
		string SDPicPath = GData.PlayerParams.GetCharaPath(PHero.uXID,PHero.bAwakeSDSet);
		m_ExplodeHeroFace.LoadAndSetIconExbyCharaSDPic(CharaSDPicID, SDPicPath,SetRankUpHeroIcon,PHero,false);

		//装备的分解结果解析
		_ITEMDATA_ TempWeaponEquiptData = _GAMEDATA_<_ITEMDATA_>.GetDataList().ToList().Find(x =>( x.nSPVal == PHero.uWeapon )&& x.cType == 2);//cType==2装备
		// Equipment is matched by nSPVal against the hero's weapon or armour value, limited to
		// items with cType 2. Slot 3 always shows the weapon and slot 4 the armour.
		_ITEMDATA_ TempAromrEquiptData = _GAMEDATA_<_ITEMDATA_>.GetDataList().ToList().Find(x => ( x.nSPVal == PHero.uArmor) && x.cType == 2);
		//处理武器
		if(TempWeaponEquiptData == null)
		{
			m_CertainlyGetItemIcon[3].atlas=null;
			m_CertainlyGetItemBtn[3].gameObject.SetActive(false);
		}
		else
		{
			m_CertainlyGetItemIcon[3].LoadAndSetIconExbyItemIcon(TempWeaponEquiptData.pIcon, TempWeaponEquiptData.pPath);
			m_CertainlyGetItemIcon[3].gameObject.SetActive(true);
			m_CertainlyGetItemBtn[3].gameObject.SetActive(true);
		}
		//处理护甲
		if(TempAromrEquiptData == null)
		{
			m_CertainlyGetItemIcon[4].atlas=null;
			m_CertainlyGetItemBtn[4].gameObject.SetActive(false);
		}
		else
		{
			m_CertainlyGetItemIcon[4].LoadAndSetIconExbyItemIcon(TempAromrEquiptData.pIcon, TempAromrEquiptData.pPath);
			m_CertainlyGetItemIcon[4].gameObject.SetActive(true);
			m_CertainlyGetItemBtn[4].gameObject.SetActive(true);
		}
	}

	public void SetExplodeData(uint[] uCertainlys, uint[] uOdds)//发送请求分解 返回信息
	{
		m_uCertainlyGets = uCertainlys;
		m_uOddsGets = uOdds;

		// If either list is empty, the window clears the hero and icons and shows alert string
		// 1410. The stored lists keep the empty arrays, so later item clicks return early.
		if(uCertainlys.Length == 0 || uOdds.Length == 0)
		{
			m_ExplodeHeroFace.atlas = null;
			for(int i=0;i<m_OddsGetItemIcon.Length;i++)
			{
				m_OddsGetItemIcon[i].atlas = null;
			}
			for(int i=0;i<m_OddsGetItemBG.Length;i++)
			{
				m_OddsGetItemBG[i].LoadAndSetIconExbyAtlas("Explode_Ball","ui11",true);
			}
			for(int i=0;i<m_CertainlyGetItemIcon.Length;i++)
			{
				m_CertainlyGetItemIcon[i].atlas=null;
			}
			m_ExplodeHeroDBData = null;
			AlertWnd.Create(GData.m_MainPanel.transform,new Vector3(0,0,-1300),_STRINGDATA_.GetString(1410));
			return;
		}

		// Certain item i goes to certain slot i. An id that has no item data hides that slot's
		// button.
		for(int i=0;i<uCertainlys.Length;i++)
		{
			_ITEMDATA_ TempItemData = _GAMEDATA_<_ITEMDATA_>.GetData(uCertainlys[i]);
			if(TempItemData == null)
			{   
				m_CertainlyGetItemIcon[i].atlas=null;
				m_CertainlyGetItemBtn[i].gameObject.SetActive(false);
			}
			else
			{   
				m_CertainlyGetItemIcon[i].LoadAndSetIconExbyItemIcon(TempItemData.pIcon, TempItemData.pPath);
				m_CertainlyGetItemIcon[i].gameObject.SetActive(true);
				m_CertainlyGetItemBtn[i].gameObject.SetActive(true);
			}
		}

		// The loop runs over every odds icon slot and reads uOdds at the same index. Found items
		// are drawn at 0.7 alpha; PlayAnim raises the won slots to 1.0.
		for(int i=0;i<m_OddsGetItemIcon.Length;i++)
		{			
			_ITEMDATA_ TempItemData = _GAMEDATA_<_ITEMDATA_>.GetData(uOdds[i]);
			if(TempItemData==null)
			{
				m_OddsGetItemIcon[i].atlas=null;
			}
			else
			{
				m_OddsGetItemIcon[i].LoadAndSetIconExbyItemIcon(TempItemData.pIcon, TempItemData.pPath);
				m_OddsGetItemIcon[i].alpha=0.7f;
				m_OddsGetItemIcon[i].gameObject.SetActive(true);
			}
		}
    }

	/// <summary>
	/// Ignored while PlayAnim runs. The selector calls back into the list overload of
	/// SetExplodeHero.
	/// </summary>
	void SelectExplodeHero(GameObject go)
	{
        if(m_anim)
        {
            return;
        }
		m_HeroSelectWnd = HeroSelectWnd_Ver2.Create(transform, new Vector3(0,0,-300f),HeroSelectWnd_Ver2.WndSize.ROWS_4,1,HeroSelectWnd_Ver2.FilterType.EXPLODE,SetExplodeHero);
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.HERO_SORT_NEW);
	}
	
	/// <summary>
	/// Passed to the result alert in PlayAnim, so closing that alert empties the window for the
	/// next decomposition.
	/// </summary>
	public void Refrash()
	{
		Init(null);
	}
	

	void EnterMoneyExplode(GameObject go)
	{
        if(m_anim)
        {
            return;
        }
		if(m_ExplodeHeroDBData == null)
		{
			return;
		}
		m_cType = 0;//类型为钻石分解

		#region//如果背包里有光灵碎片则增加提示

		// When the player owns any of item 1016, the prompt names the item and its count (strings
		// 1405, 5499 and 4930). Otherwise the prompt uses the money price label text.
		string ItemName=_GAMEDATA_<_ITEMDATA_>.GetData(1016).pName;
		DB_ITEM_DATA PlayerItemData = GData.PlayerParams.FindItem(1016);
		uint FragNum=(uint)(PlayerItemData==null?0:PlayerItemData.uNum);
		string msg=FragNum>0?
			 string.Format(_STRINGDATA_.GetString(1405),ItemName,_STRINGDATA_.GetString(1403))+"\n"+string.Format(_STRINGDATA_.GetString(5499),ItemName,FragNum.ToString())+"\n"+_STRINGDATA_.GetString(4930)
			 :string.Format(_STRINGDATA_.GetString(1405), m_LabelMoneyPrice.text, _STRINGDATA_.GetString(1403));

		#endregion

		GetExplode(msg);

	}

	void EnterPointExplode(GameObject go)
	{
		if(m_anim)
		{
			return;
		}
		if(m_ExplodeHeroDBData == null)
		{
			return;
		}
		// Same flow as EnterMoneyExplode, but it checks item 1017 and uses string 1404 and the
		// point price label.
		m_cType = 1;//类型为碎片分解

		#region//如果背包里有光灵碎片则增加提示
		
		string ItemName=_GAMEDATA_<_ITEMDATA_>.GetData(1017).pName;
		DB_ITEM_DATA PlayerItemData = GData.PlayerParams.FindItem(1017);
		uint FragNum=(uint)(PlayerItemData==null?0:PlayerItemData.uNum);
		string msg=FragNum>0?
			 string.Format(_STRINGDATA_.GetString(1405),ItemName,_STRINGDATA_.GetString(1404))+"\n"+string.Format(_STRINGDATA_.GetString(5499),ItemName,FragNum.ToString())+"\n"+_STRINGDATA_.GetString(4930)
			 :string.Format(_STRINGDATA_.GetString(1405), m_LabelPointPrice.text, _STRINGDATA_.GetString(1404));
		
		#endregion
		
		GetExplode(msg);
	}

	void GetExplode(string str)
	{
		AlertYesNo.Create(transform, new Vector3(0, 0, -1300), str, EnterExplodeYes);
	}

	/// <summary>
	/// Checks the hero again because it could have been cleared while the confirm box was open.
	/// </summary>
	void EnterExplodeYes()
	{
		if(m_ExplodeHeroDBData == null)
		{
			return;
		}
		//发送消息说可以分解
		NetworkTask.PostPacket(new C2M_Explode
		  {
           lExplodeHeroUID = m_ExplodeHeroDBData.lUniqID,
           cCurrecyType = m_cType
		  });
    }

    /// <summary>
    /// Showing the window always calls Init(null), so it opens with no hero selected. Hiding only
    /// deactivates the object.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {

            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            MainScreen.self.ChangeTitleAndBg("Explode_BG", "ui11");
			GData.soundManager.PlayLvUpTake();
			Init(null);
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Moves the face down by the hero group's nOffsetY; for example, an offset of 40 places the
	/// sprite at y = -40.
	/// </summary>
	void SetRankUpHeroIcon(object obj)
	{
		ProtoHero PHero = obj as ProtoHero;
		if(PHero != null)
		{
			m_ExplodeHeroFace.transform.localPosition = new Vector3(0,-PHero.GroupData.nOffsetY,0);	
		}
	}
	
	void ClickCertainlyGetItem(GameObject go)
	{
        if(m_anim)
        {
            return;
        }
		// Needs both a hero and certain-item data; without them a click does nothing.
		if(m_ExplodeHeroDBData == null || m_uCertainlyGets == null || m_uCertainlyGets.Length == 0)
		{
			return;
		}

		//武器和盔甲单独判断
		UIButton NowBtn= go.GetComponent<UIButton>();
		// Index 3 (weapon) and index 4 (armour) look the item up from the hero's equipment values
		// instead of m_uCertainlyGets. Any other index reads the certain list at the same
		// position.
		int ClickIndex = System.Array.IndexOf(m_CertainlyGetItemBtn, NowBtn);
		
		if(ClickIndex==3)							//如果点击的是武器，搜索唯一的武器，并传递ID
		{
            ClickItem(_GAMEDATA_<_ITEMDATA_>.GetDataList().ToList().Find(x => (x.nSPVal == m_ExplodeHeroDBData.uWeapon)).id);
		}
		else if(ClickIndex==4)						//如果点击的是盔甲
		{
            ClickItem(_GAMEDATA_<_ITEMDATA_>.GetDataList().ToList().Find(x => (x.nSPVal == m_ExplodeHeroDBData.uArmor)).id);
		}
		else
		{
			ClickItem(m_uCertainlyGets[ClickIndex]);
		}
	}

	void ClickOddsGetItem(GameObject go)
	{
        if (m_anim)
        {
            return;
        }
		if(m_uOddsGets == null || m_uOddsGets.Length == 0)
		{
			return;
		}
		UIButton NowBtn = go.GetComponent<UIButton>();
		// The index of the button in m_OddsGetItemBtn selects the odds item id at the same index.
		ClickItem(m_uOddsGets[System.Array.IndexOf(m_OddsGetItemBtn, NowBtn)]);
	}

	void ClickItem(uint itemID)
	{
		MainScreen.self.OpenItemTip(itemID);
	}
	
	public DB_HERO_DATA GetExplodeHeroData()
	{
		return m_ExplodeHeroDBData;
	}

	/// <summary>
	/// Spawns one "2000b" particle per DotLightPos entry. Each gets a random scale of 0.10 to 0.99
	/// (Next excludes 100) and a random pause of 0.30 to 0.99 seconds before the next spawn. These
	/// particles are not added to m_GC_Particles, so RemoveParticle does not remove them.
	/// </summary>
	IEnumerator setEffectLight()
	{
		foreach(var v in DotLightPos)
		{   

            GameObject particleObj = GData.dataLoadManager.LoadParticleObject("2000b");
            if (particleObj != null)
			{   
			
                particleObj.transform.parent = m_Particle.gameObject.transform;
                particleObj.transform.localPosition = v;
                particleObj.transform.eulerAngles = Vector3.zero;
                float fscale = m_Random.Next(10, 100) / 100.0f;
			
                particleObj.transform.localScale = new Vector3(fscale, fscale, 1);
                ParticleScaler.AddParticleScaler(particleObj);
                Animator anim = particleObj.GetComponent<Animator>();
                if (anim != null)
                {
                    anim.enabled = true;
                }
		    }
		
		    particleObj.gameObject.SetActive(true);
		    float fDelatTime=m_Random.Next(30,100)/100.0f;
		    yield return new WaitForSeconds(fDelatTime);			
		}	
	}

    /// <summary>
    /// True for the whole of PlayAnim; the hero-select, explode and item-click handlers return at
    /// once while it is set.
    /// </summary>
    bool m_anim = false;
	/// <summary>
	/// Runs the result sequence. The character light fades in over 0.5 seconds, and after 1 second
	/// the hero face clears and the light fades out. The main particle is destroyed, and 0.5
	/// seconds later each won slot gets a "2000a" particle. After another 0.5 seconds the won icons
	/// turn fully opaque on a "Brokn_Ball" background. One second later the result alert opens, and
	/// closing it calls Refrash.
	/// </summary>
	public IEnumerator PlayAnim(string pComment,uint[] getItemIDs)
    {
        m_anim = true;
		// Snaps each odds button to its fixed ItemPos spot and stops the tweeners, so the effects
		// line up with still slots.
		for(int i=0;i<m_OddsGetItemBtn.Length;i++)
		{
			m_OddsGetItemBtn[i].transform.localPosition = ItemPos[i];		
		}
		foreach(var tweener in m_OddsGetItemTweeners)
		{
			tweener.enabled = false;
		}
		m_Charater_Light.gameObject.SetActive(true);

		GameObject particleObj = GData.dataLoadManager.LoadParticleObject("2000");
		if (particleObj != null)
		{
			particleObj.transform.parent = m_Particle.gameObject.transform;
			particleObj.transform.localPosition = Vector3.zero;
			particleObj.transform.eulerAngles = Vector3.zero;
			particleObj.transform.localScale = Vector3.one;
			ParticleScaler.AddParticleScaler(particleObj);
			Animator anim = particleObj.GetComponent<Animator>();
			if (anim != null)
			{
				anim.enabled = true;
			}
		}

		particleObj.gameObject.SetActive(true);

		RemoveTweener();//去除Tweener

		TweenAlpha TA_Obj = m_Charater_Light.gameObject.AddComponent<TweenAlpha>();
		TA_Obj.from = 0.0f;
		TA_Obj.to = 1.0f;
		TA_Obj.duration = 0.5f;
		m_GC_Tweener.Add(TA_Obj);

		yield return new WaitForSeconds(1f);
		m_ExplodeHeroFace.atlas = null;

		RemoveTweener();//去除Tweener

		TA_Obj = m_Charater_Light.gameObject.AddComponent<TweenAlpha>();
		TA_Obj.from = 1.0f;
		TA_Obj.to = 0.0f;
		TA_Obj.duration = 0.5f;
		m_GC_Tweener.Add(TA_Obj);
		DestroyImmediate(particleObj);
		yield return new WaitForSeconds(0.5f);
		List<int> temps = new List<int>();

		
		bool[] bCorrectchecks = new bool[3];//3个位置错误判定
			for(int i=0;i<bCorrectchecks.Length;i++)
				bCorrectchecks[i]=false;

		bool[] bOddsGetchecks = new bool[8];
		for (int i=0;i<bOddsGetchecks.Length;i++)
			bOddsGetchecks[i]=false;
		
		// Matches each received id to the first odds slot with that id not yet flagged, so each
		// slot lights at most once. Example: with odds {5,5,7,...} and received ids {5,5}, the
		// first 5 takes slot 0 and the second takes slot 1, giving temps {0,1}. With received ids
		// {5,5} and only one slot holding 5, the second 5 matches nothing and is ignored.
		foreach(var itemID in getItemIDs)
		{	
			if(itemID == m_uOddsGets[0]&&bOddsGetchecks[0]==false)
			{
				temps.Add(0);
			    bOddsGetchecks[0]=true;
			}
			else if(itemID == m_uOddsGets[1]&&bOddsGetchecks[1]==false)
			{
				temps.Add(1);
				bOddsGetchecks[1]=true;
			}
			else if(itemID == m_uOddsGets[2]&&bOddsGetchecks[2]==false)
			{
				temps.Add(2);
				bOddsGetchecks[2]=true;
			}
			else if(itemID == m_uOddsGets[3]&&bOddsGetchecks[3]==false)
			{
				temps.Add(3);
				bOddsGetchecks[3]=true;
			}
			else if(itemID == m_uOddsGets[4]&&bOddsGetchecks[4]==false)
			{
				temps.Add (4);
				bOddsGetchecks[4]=true;
			}
			else if (itemID == m_uOddsGets[5]&&bOddsGetchecks[5]==false)
			{
				temps.Add(5);
				bOddsGetchecks[5]=true;
			}
			else if(itemID == m_uOddsGets[6]&&bOddsGetchecks[6]==false)
			{
				temps.Add(6);
				bOddsGetchecks[6]=true;
			}
			else if(itemID == m_uOddsGets[7]&&bOddsGetchecks[7]==false)
			{
				temps.Add(7);
				bOddsGetchecks[7]=true;
			}
		}

        foreach(var i in temps)
        {

            GameObject itemParticleObj = GData.dataLoadManager.LoadParticleObject("2000a");
            if (itemParticleObj != null)
            {
                itemParticleObj.transform.parent = m_OddsGetItemBtn[i].gameObject.transform;
                itemParticleObj.transform.localPosition = new Vector3(0, 0, -10);
                itemParticleObj.transform.eulerAngles = Vector3.zero;
                itemParticleObj.transform.localScale = Vector3.one;
                Animator anim = itemParticleObj.GetComponent<Animator>();
                if (anim != null)
                {
                    anim.enabled = true;
                }
            }

            itemParticleObj.gameObject.SetActive(true);
            m_GC_Particles.Add(itemParticleObj);

        }
        yield return new WaitForSeconds(0.5f);
        foreach (var i in temps)
        {
            m_OddsGetItemIcon[i].alpha = 1.0f;
            m_OddsGetItemBG[i].LoadAndSetIconExbyAtlas("Brokn_Ball","ui11",true);		

        }

        
        yield return new WaitForSeconds(1f);
		AlertWnd.Create(GData.m_MainPanel.transform,new Vector3(0,0,-1300), pComment, Refrash);
        
        m_anim = false;
	}


	//去除殘留特效
	void RemoveTweener()
	{
		foreach(var v in m_GC_Tweener)
		{
			if(v != null)
				Destroy(v);
		}
	}

	void RemoveParticle()
	{
		foreach(var v in m_GC_Particles)
		{
			if(v != null)
				Destroy(v);
		}
	}

}
