using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using TELRELIN.GameData;

public class DrawItemAnim : MonoBehaviour
{
	public delegate void DisableAnimWndFunc();
	public static DrawItemAnim self;

	public UISprite m_DoorBg_Light;
	public UISprite m_DoorBg_Dark;
	public UISprite m_DoorL;
	public UISprite m_DoorR;

	public GameObject m_Light1;
	public UISprite m_Light2;
	public UISprite m_Title;
	public GameObject m_Light3_1parent;
	public GameObject m_Light3_2parent;
	public UISprite[] m_Light3_1children;
	public ParticleSystem m_Particle;
	public UISprite m_CashBoxBg;

	public ItemObj[] m_ItemObjs;

	public UISprite m_Black2;
	public GameObject m_IconParent;
	public GameObject[] m_IconLights;	// 0 ~ 9
	public GameObject[] m_Items;		// 0 ~ 9

	public DisableAnimWndFunc m_DisableAnimWndFunc;

	private List<uint> m_GetItemXid = new List<uint>();
	
	private Vector3[] IconLocPos1 = {
		new Vector3(-24,-15,-22)
		,new Vector3(22,18,-21)
		,new Vector3(-80,32,-20)
		,new Vector3(73,23,-20)
		,new Vector3(-30,80,-10)
		,new Vector3(30,75,-11)
		,new Vector3(-35,-45,-31)
		,new Vector3(25,-43,-32)
		,new Vector3(-70,-33,-30)
		,new Vector3(77,-30,-30)};
	
	private Vector3[] IconLocPos2 = {
		new Vector3(0,515,-22)
		,new Vector3(-215,300,-21)
		,new Vector3(0,300,-20)
		,new Vector3(215,300,-20)
		,new Vector3(-215,85,-10)
		,new Vector3(0,85,-11)
		,new Vector3(215,85,-31)
		,new Vector3(-215,-130,-32)
		,new Vector3(0,-130,-30)
		,new Vector3(215,-130,-30)};

	private Vector3 IconStartScale = new Vector3(0.25f,0.25f,1f);
	private Vector3 IconAddScale = new Vector3(0.75f,0.75f,0.75f);
	bool m_bStartAnim = false;
	bool m_bPrepared = false;
	bool m_bOnlyOne = false;
	int m_nPrepareCount = 0;

	
	void Start()
	{
		m_bStartAnim = true;
		m_IconParent.transform.localPosition = new Vector3(0,0,2000);
		
		m_DoorBg_Light.gameObject.SetActive(false);
		m_Black2.gameObject.SetActive(false);
		m_Light1.SetActive(false);
		m_Light2.gameObject.SetActive(false);
		m_Light3_1parent.gameObject.SetActive(false);
		m_Light3_2parent.gameObject.SetActive(false);
		m_Particle.gameObject.SetActive(false);

		StartCoroutine(SetItemObj());
		StartCoroutine(PlayAnim());
	}

	void OnDisable()
	{
		if(m_DisableAnimWndFunc != null)
		{
			m_DisableAnimWndFunc();
		}
	}

	public static DrawItemAnim Create(Transform parentTrans,Vector3 localPos,uint[] getItems, DisableAnimWndFunc onDisableFunc)
	{
		if( getItems == null 
		   || getItems.Length == 0 
		   || getItems.Length > 10 )
		{
			return null;
		}

		if(self != null)
		{
			Destroy(self.gameObject);
		}

		DrawItemAnim sc = GData.dataLoadManager.LoadObject("DrawItemAnim", "ResGUI/ShopWnd/").GetComponent<DrawItemAnim>();
		sc.SetParamBeforeStart(getItems);
		NGUITools.SetActive(sc.gameObject, true);
		sc.transform.parent = parentTrans;
		sc.transform.localPosition = localPos;
		sc.m_DisableAnimWndFunc = onDisableFunc;
		
		self = sc;

		if (GData.CheckCountry_CH())
		{
			// CH
			sc.m_Title.LoadAndSetIconExbyAtlas("Sommon_ch","uiWordForCH",true);
			sc.m_CashBoxBg.LoadAndSetIconExbyAtlas("drawcard_anim_cashbox_ch","uiWordForCH",true);
		}
		else if (GData.CheckCountry_JP())
		{
			// JP
			sc.m_Title.LoadAndSetIconExbyAtlas("Sommon_JP","uiWordForJP",true);
			sc.m_CashBoxBg.LoadAndSetIconExbyAtlas("drawcard_anim_cashbox_JP","uiWordForJP",true);
		}
		else if (GData.CheckCountry_TI()) {
			sc.m_Title.LoadAndSetIconExbyAtlas("Sommon_TI","uiWordForTI",true);
			sc.m_CashBoxBg.LoadAndSetIconExbyAtlas("drawcard_anim_cashbox_TI","uiWordForTI",true);
		}
		else
		{
			// TW
			sc.m_Title.LoadAndSetIconExbyAtlas("drawcardwnd_title","uiWordForTW",true);
			sc.m_CashBoxBg.LoadAndSetIconExbyAtlas("drawcard_anim_cashbox","uiWordForTW",true);
		}

		return sc;
	}

	public void SetParamBeforeStart(uint[] getItem)
	{
		m_GetItemXid = getItem.ToList();
		m_bOnlyOne = (m_GetItemXid.Count == 1 )? true : false;

		PreLoadRes();
	}

	void PreLoadRes()
	{
		if (m_GetItemXid == null || m_GetItemXid.Count == 0)
			return;
		//----------更改成先載入所有圖片-------------//

		List<string> iconList = new List<string>();

		foreach (uint item in m_GetItemXid)
		{
			_ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(item);

			if (itemData != null
			    && !iconList.Contains(itemData.pIcon))
			{
				iconList.Add(itemData.pIcon);
			}
		}

		List<WWWResLoader.WWWRes> wwwResArr = new List<WWWResLoader.WWWRes>();
		
		foreach (string icon in iconList)
		{
			string _icon = icon;
			wwwResArr.Add(new WWWResLoader.WWWRes(_icon, _icon));
		}
		
		// 預先下載Icon
		GData.wwwResLoader.LoadRes(wwwResArr.ToArray(), false, null, null);
	}
	
	IEnumerator SetItemObj()
	{
		if(m_bOnlyOne)
		{
			_ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_GetItemXid[0]);
			if (itemData == null)
				yield break;
			
			m_ItemObjs = new ItemObj[1];
			for(int i = 0 ; i < m_Items.Length ; ++i)
			{
				if(i == 0)
				{
					TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA DBItem = new TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA();
					DBItem.uXID = m_GetItemXid[i];
					m_ItemObjs[i] = ItemObj.Create(m_Items[i].transform,Vector3.zero,DBItem,new ItemObj.ClickItem(ClickItem),null,false,false);
					if(m_ItemObjs[i]!=null)
					{
						m_ItemObjs[i].m_ItemNum.gameObject.SetActive(false);
						m_ItemObjs[i].m_NumBg.gameObject.SetActive(false);
						if(m_ItemObjs[i].m_NewLabel != null)
						{
							m_ItemObjs[i].m_NewLabel.gameObject.SetActive(false);
						}
					}
					m_Items[i].transform.localPosition = new Vector3(0,0,m_Items[i].transform.localPosition.z);
					m_Items[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
				}
				else
				{
					m_Items[i].gameObject.SetActive(false);
				}
			}
		}
		else
		{
			m_ItemObjs = new ItemObj[10];
			for(int i = 0 ; i < m_Items.Length && i < m_GetItemXid.Count ; ++i)
			{
				_ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_GetItemXid[i]);
				if (itemData == null)
					continue;
				
				TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA DBItem = new TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA();
				DBItem.uXID = m_GetItemXid[i];
				m_ItemObjs[i] = ItemObj.Create(m_Items[i].transform,Vector3.zero,DBItem,new ItemObj.ClickItem(ClickItem),null,false,false);
				if(m_ItemObjs[i]!=null)
				{
					m_ItemObjs[i].m_ItemNum.gameObject.SetActive(false);
					m_ItemObjs[i].m_NumBg.gameObject.SetActive(false);
					if(m_ItemObjs[i].m_NewLabel != null)
					{
						m_ItemObjs[i].m_NewLabel.gameObject.SetActive(false);
					}
				}

			}
		}
	}
	void ClickItem(ItemObj Obj)
	{
		if (GData.PlayerParams.CanClickBtn(1))
		{
			if(GeneralWnd<ItemTipWnd>.m_Self==null)
			{
				ItemTipWnd.Create(transform,new Vector3(0,0,0-900f), true);
			}
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.DRAW_ITEM_ANIM,BackKeys.BackBtnType.ITEM_TIP_WND);
			GeneralWnd<ItemTipWnd>.m_Self.SetData(Obj.m_ItemData);
		}
	}
	
	void AfterSetIcon(object obj)
	{
#if !UNITY_EDITOR
		int nLoadFunc = (int)obj;

		if( nLoadFunc % 2 != 0 )
		{
			m_Items[nLoadFunc].transform.localScale = new Vector3( -m_Items[nLoadFunc].transform.localScale.x,
			                                                       m_Items[nLoadFunc].transform.localScale.y,
			                                                       m_Items[nLoadFunc].transform.localScale.z);
		}

		--m_nPrepareCount;

		if(m_nPrepareCount <= 0)
		{
			m_bPrepared = true;
		}
#endif
	}

	IEnumerator PlayAnim()
	{
		//等設定角色icon後才開始播放
		float fStartPrepareTime = Time.time;
		while(!m_bPrepared && fStartPrepareTime + 2f > Time.time)
		{
			yield return new WaitForEndOfFrame();
		}

		while(!m_bStartAnim)
		{
			yield return new WaitForEndOfFrame();
		}

		// 門光效
		m_DoorBg_Light.gameObject.SetActive(true);
		m_DoorBg_Dark.gameObject.SetActive(true);
		
		float fStartTime = Time.time;
		float fPlayTime = 0.4f;
		TweenPosition doorL_TP = m_DoorL.gameObject.AddComponent<TweenPosition>();
		doorL_TP.from = m_DoorL.transform.localPosition;
		doorL_TP.to = doorL_TP.from - new Vector3(120f,0,0f);
		doorL_TP.duration = 0.4f;
		TweenPosition doorR_TP = m_DoorR.gameObject.AddComponent<TweenPosition>();
		doorR_TP.from = m_DoorR.transform.localPosition;
		doorR_TP.to = doorR_TP.from + new Vector3(120f,0,0);
		doorR_TP.duration = 0.4f;
		TweenColor doorBgLight_TC = m_DoorBg_Light.gameObject.AddComponent<TweenColor>();
		doorBgLight_TC.from = new Color(doorBgLight_TC.color.r,doorBgLight_TC.color.g,doorBgLight_TC.color.b,0f);
		doorBgLight_TC.to = doorBgLight_TC.color;
		doorBgLight_TC.duration = 0.4f;

		yield return new WaitForSeconds(0.4f);
		
		// 光條
		m_Light2.gameObject.SetActive(true);
		TweenScale light2_TS = m_Light2.gameObject.AddComponent<TweenScale>();
		light2_TS.from = light2_TS.transform.localScale * 0.5f;
		light2_TS.to = light2_TS.transform.localScale;
		light2_TS.duration = 0.1f;
		
		TweenRotation light2_TR = m_Light2.gameObject.AddComponent<TweenRotation>();
		light2_TR.from = Vector3.zero;
		light2_TR.to = new Vector3(0,0,-36f);
		light2_TR.duration = 0.4f;
		light2_TR.delay = 0.1f;
		light2_TR.callWhenFinished = "SetLight2Inactive";
		light2_TR.eventReceiver = this.gameObject;
		
		yield return new WaitForSeconds(0.2f);
		
		
		// 光圈
		m_Light1.SetActive(true);
		
		yield return new WaitForEndOfFrame();
		
		TweenScale light1_TS = m_Light1.gameObject.AddComponent<TweenScale>();
		light1_TS.from = new Vector3(1f,1f,1f);
		light1_TS.to = new Vector3(5f,5f,5f);
		light1_TS.duration = 1.5f;
		light1_TS.style = UITweener.Style.Once;
		light1_TS.callWhenFinished = "SetLight1Inactive";
		light1_TS.eventReceiver = this.gameObject;
				
		yield return new WaitForSeconds(0.1f);
		
		m_IconParent.transform.localScale = new Vector3(0.25f,0.25f,1f);
		m_IconParent.transform.localPosition = new Vector3(0,-170f,-50f);
		
		// 白色光
		ParticleEmitter particleLight = GData.dataLoadManager.LoadEx("ResData/SKILL/PIC","1000d", false).GetComponent<ParticleEmitter>();
		ParticleScaler.AddParticleScaler(particleLight.gameObject);
		particleLight.transform.localScale = new Vector3(1.5f,1.5f,1f);
		particleLight.transform.parent = m_Light3_1parent.transform.parent;
		particleLight.transform.position = m_Light3_1parent.transform.position;
		particleLight.gameObject.SetActive(true);

		yield return new WaitForSeconds(0.2f);
			
		doorL_TP.Play(false);
		doorR_TP.Play(false);
		doorBgLight_TC.Play(false);
		
		// 中間的閃光
		ParticleEmitter particle01 = GData.dataLoadManager.LoadEx("ResData/SKILL/PIC","1000c", false).GetComponent<ParticleEmitter>();
		ParticleScaler.AddParticleScaler(particle01.gameObject);
		particle01.transform.parent = m_Light3_1parent.transform.parent;
		particle01.transform.position = m_Light3_1parent.transform.position + new Vector3(0,0,-100f);
		particle01.gameObject.SetActive(true);
		
		if(m_bOnlyOne)
		{
			GData.soundManager.PlaySound("unit_sommon","ResDATA/SOUND",true);
			
			fStartTime = Time.time;
			fPlayTime = 0.3f;
			while(fStartTime + fPlayTime > Time.time)
			{
				float t = (Time.time - fStartTime) / fPlayTime;
				float tt = Mathf.Sin((float)System.Math.PI/2 * t);
				
				m_IconParent.transform.localPosition = new Vector3(0,-170f,-50f) + new Vector3(0,0,0) * tt;
				m_IconParent.transform.localScale = IconStartScale + IconAddScale * tt;				
				yield return null;
			}
			
			m_IconParent.transform.localScale = IconStartScale + IconAddScale;
			
			m_IconLights[0].SetActive(false);

			yield return new WaitForSeconds(1f);
			if(m_GetItemXid.Count > 0)//沒獲得任何獎卡牌就不顯示抽卡結果
			{
				GeneralWnd<DoorAnim>.Create("DoorAnim","ResGUI/CommonWnd/",false);
				GeneralWnd<DoorAnim>.m_Self.m_EndCallBack = OpenNewItemWnd;
				GeneralWnd<DoorAnim>.m_Self.transform.parent = MainScreen.self.transform.parent;
				GeneralWnd<DoorAnim>.m_Self.transform.localPosition = new Vector3(0,0,-1450f);
				NGUITools.SetActive(GeneralWnd<DoorAnim>.m_Self.gameObject,true);
				GeneralWnd<DoorAnim>.m_Self.CloseDoor();
			}
			
			
		}
		else
		{
			GData.soundManager.PlaySound("unit_sommon10","ResDATA/SOUND",true);
			particle01.transform.localScale = new Vector3(2f,2f,2f);

			m_IconParent.transform.localScale = Vector3.one;
			
			// 卡片移位
			for(int i = 0 ; i < m_Items.Length ; ++i)
			{
				TweenPosition item_TP = m_Items[i].gameObject.AddComponent<TweenPosition>();
				item_TP.from = m_Items[i].transform.localPosition;
				item_TP.to = m_Items[i].transform.localPosition + IconLocPos2[i] - IconLocPos1[i];
				item_TP.duration = 0.2f;
			
				yield return new WaitForSeconds(0.3f);
			
				m_IconLights[i].SetActive(false);
			}

			// 卡片放大
			fStartTime = Time.time;
			fPlayTime = 0.2f;
			while(fStartTime + fPlayTime > Time.time)
			{
				float t = (Time.time - fStartTime) / fPlayTime;
				float tt = Mathf.Sin((float)System.Math.PI/2 * t);
				m_IconParent.transform.localPosition = new Vector3(0,-170f,-200f) + new Vector3(0f,50f,0) * tt;
				yield return new WaitForEndOfFrame();
			}
			m_IconParent.transform.localScale = IconStartScale + IconAddScale;
			
			yield return new WaitForSeconds(1f);
			if(m_GetItemXid.Count > 0)//沒獲得任何獎卡牌就不顯示抽卡結果
			{
				GeneralWnd<DoorAnim>.Create("DoorAnim","ResGUI/CommonWnd/",false);
				GeneralWnd<DoorAnim>.m_Self.m_EndCallBack = OpenNewItemWnd;
				GeneralWnd<DoorAnim>.m_Self.transform.parent = MainScreen.self.transform.parent;
				GeneralWnd<DoorAnim>.m_Self.transform.localPosition = new Vector3(0,0,-1450f);
				NGUITools.SetActive(GeneralWnd<DoorAnim>.m_Self.gameObject,true);
				GeneralWnd<DoorAnim>.m_Self.CloseDoor();
			}
			
			
			m_Black2.gameObject.SetActive(true);
			TweenAlpha black2_TA = m_Black2.gameObject.AddComponent<TweenAlpha>();
			black2_TA.from = 0f;
			black2_TA.to = 0.5f;
			black2_TA.duration = 0.4f;			
			black2_TA.delay = 0.5f;

			// 閃粉
			m_Particle.gameObject.SetActive(true);
			TweenAlpha particle_TA = m_Particle.gameObject.AddComponent<TweenAlpha>();
			particle_TA.from = 0f;
			particle_TA.to = 1f;
			particle_TA.duration = 0.4f;
			particle_TA.delay = 0.5f;
			
			// title消失
			TweenAlpha title_TA = m_Title.gameObject.AddComponent<TweenAlpha>();
			title_TA.from = 1f;
			title_TA.to = 0f;
			title_TA.duration = 0.25f;

			//讓抽卡畫面背景點擊時會關閉此Wnd
			MainScreen.self.m_BackKeys.gameObject.SetActive(true);
		}
		
		
		yield break;
	}
	IEnumerator OpenNewItemWnd()
	{
		yield return null;
		     // NewItemWnd
		GeneralWnd<NewItemWnd>.Create("NewItemWnd","ResGUI/ItemWnd",false);
		GeneralWnd<NewItemWnd>.m_Self.transform.parent = MainScreen.self.transform.parent;
		GeneralWnd<NewItemWnd>.m_Self.transform.localPosition = Vector3.zero;
		if(m_bOnlyOne)
		{
			GeneralWnd<NewItemWnd>.m_Self.SetData(m_GetItemXid);
			GeneralWnd<NewItemWnd>.m_Self.m_EndCallBack = CallBackOnlyOne;
		}
		else
		{
			GeneralWnd<NewItemWnd>.m_Self.SetData(m_GetItemXid);
			GeneralWnd<NewItemWnd>.m_Self.m_EndCallBack = CallBackAll;
		}
		
		NGUITools.SetActive(GeneralWnd<NewItemWnd>.m_Self.gameObject,true);
		yield return null;
		MainScreen.self.gameObject.SetActive(false);
		while(!GeneralWnd<NewItemWnd>.m_Self.IsPrepareOK())
		{
			yield return null;
		}
		if (GeneralWnd<DoorAnim>.m_Self != null)
		{
			// 開門
			GeneralWnd<DoorAnim>.m_Self.OpenDoor();
		}
		
		GeneralWnd<NewItemWnd>.m_Self.StartAnim(true);

	}
	void SetLight2Inactive()
	{
		m_Light2.gameObject.SetActive(false);
	}
	
	void SetLight1Inactive()
	{
		m_Light1.SetActive(false);
	}
	
	void DestroyWnd(GameObject go)
	{
		StopAllCoroutines();
		MainScreen.self.gameObject.SetActive(true);
		Destroy(gameObject);
		if(GeneralWnd<DrawCardWnd_New>.m_Self!= null)
		{
			GeneralWnd<DrawCardWnd_New>.m_Self.OpenDrawCardGiftWnd();
		}
	}
	
	void CallBackOnlyOne()
	{
		MainScreen.self.gameObject.SetActive(true);

	}
	void CallBackAll()
	{
		MainScreen.self.gameObject.SetActive(true);
	}
}
