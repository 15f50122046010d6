/*
 * Shows one reward tier of the wall-hitting event as a board with up to five item icons, a title
 * and a claim button. The board is made by Create from a prefab or by Clone, which adds a second
 * component sharing an existing board's widgets. SetData must be called afterwards to fill it.
 * Clicking an icon opens that item's tip. Clicking the button posts a claim request only when the
 * player's total damage meets the tier threshold and the tier is in state 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class HitWallBonusItemBoard : GeneralWnd<HitWallBonusItemBoard>
{
	public UISprite 	m_BoardBG;
	public UILabel  	m_BoardTitleLabel;
	public GameObject[] m_ItemsObj;
	public UISprite[]   m_ItemsPic;
	public GameObject 	m_GetRewardBtn;
	public UISprite 	m_GetRewardBG;
	public UILabel  	m_GetRewardLabel;
	public UISprite		m_GetRewardIsGetBG;
	public _SPECIALITEMDATA_ m_SpecialItemData;
	public Vector3   	m_Center;
	public GameObject 	m_SelfObj;
	/// <summary>
	/// Item ids in the same order as the icon slots, so a slot's index in m_ItemsObj selects its
	/// id; SetData appends to this list.
	/// </summary>
	private List<uint> 	m_ShowItemXID = new List<uint>();
	public bool			bShowGetBtn;
	/// <summary>
	/// Claim state read by OnGetItem: 0 shows the greyed button, 1 means claimable, and any other
	/// value shows the already-got stamp.
	/// </summary>
	public byte  		bGetType;
	void Start()
	{
		UIEventListener.Get(m_GetRewardBtn).onClick += OnGetItem;
		foreach(var item in m_ItemsObj)
		{
			UIEventListener.Get(item).onClick += OnShowItemDetail;
		}
	}
	void OnGetItem( GameObject obj )
	{
		// pName is parsed as the tier's damage threshold; with a threshold of 5000 and a total of
		// 4000, the alert is shown and nothing is sent.
		if(Convert.ToInt64(m_SpecialItemData.pName) > GData.PlayerParams.m_HitWallData.iTotalHarm)
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f,0f,-1500), TELRELIN.GameData._STRINGDATA_.GetString(9022), null, false);
			return;
		}
		if(bGetType == 1 && enabled)
		{
			TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_GetHitWallAccItem()
			{
				ItemID = m_SpecialItemData.id
			});
		}
	}

	void OnShowItemDetail( GameObject obj )
	{
		if(enabled)
		{
			// Array.IndexOf finds the clicked slot, and that position is used directly as the
			// index into m_ShowItemXID.
			MainScreen.self.OpenItemTip(m_ShowItemXID[Array.IndexOf(m_ItemsObj, obj)]);
		}
	}

	static public HitWallBonusItemBoard Create(Transform Parent, Vector3 Pos, _SPECIALITEMDATA_ cItemData, bool showBtn, byte GetType)
	{
		HitWallBonusItemBoard cWnd = GData.dataLoadManager.LoadObject("HitWallBonusItemBoard", "ResGUI/HitWallWnd/").GetComponent<HitWallBonusItemBoard>();
		cWnd.transform.parent = Parent;
		cWnd.transform.localPosition = Pos;
		cWnd.m_Center = Pos;
		// UIDragPanelContents is added to the board, button and every slot so that a drag starting
		// on any of them scrolls the enclosing NGUI panel.
		cWnd.m_SelfObj.AddComponent<UIDragPanelContents>();
		cWnd.m_GetRewardBtn.AddComponent<UIDragPanelContents>();
		foreach(var item in cWnd.m_ItemsObj)
		{
			item.AddComponent<UIDragPanelContents>();
		}
		cWnd.m_SpecialItemData = cItemData;
		cWnd.bShowGetBtn = showBtn;
		cWnd.bGetType = GetType;
		NGUITools.SetActive(cWnd.gameObject , true);
		return cWnd;
	}

	static public HitWallBonusItemBoard Clone(HitWallBonusItemBoard src, Vector3 Pos, _SPECIALITEMDATA_ cItemData, bool showBtn, byte GetType)
	{
		// The new component sits on the source's game object and reuses its widgets, so both
		// components drive the same UI; Pos is only stored in m_Center and the transform is not
		// moved.
		HitWallBonusItemBoard cWnd = src.gameObject.AddComponent<HitWallBonusItemBoard>();
		cWnd.m_SelfObj  		= src.m_SelfObj;
		cWnd.m_BoardBG      	= src.m_BoardBG;
		cWnd.m_BoardTitleLabel  = src.m_BoardTitleLabel;
		cWnd.m_ItemsObj     	= src.m_ItemsObj;
		cWnd.m_ItemsPic     	= src.m_ItemsPic;
		cWnd.m_GetRewardBtn 	= src.m_GetRewardBtn;
		cWnd.m_GetRewardBG 		= src.m_GetRewardBG;
		cWnd.m_GetRewardLabel 	= src.m_GetRewardLabel;
		cWnd.m_GetRewardIsGetBG = src.m_GetRewardIsGetBG;
		cWnd.m_SpecialItemData 	= cItemData;
		cWnd.bShowGetBtn 		= showBtn;
		cWnd.bGetType   		= GetType;
		cWnd.m_Center   		= Pos;
		return cWnd;
	}
	

	
	public void SetData()
	{
		if(!enabled)
			return;
		foreach( var item in m_SpecialItemData.nItem)
		{
			m_ShowItemXID.Add( (uint)item);
		}
		// Fills the five fixed slots. With three ids, slots 0–2 are shown if their item data
		// exists, and slots 3 and 4 are hidden.
		for(int i = 0 ; i < 5; ++i)
		{
			if(m_ShowItemXID.Count >= i + 1)
			{
				var TmepItem = _ITEMDATA_.GetData(m_ShowItemXID[i]);
				if( TmepItem != null)
				{
					m_ItemsPic[i].LoadAndSetIconExbyItemIcon(TmepItem.pIcon,TmepItem.pPath, null ,null);
					m_ItemsObj[i].SetActive(true);
				}
				else
				{
					m_ItemsObj[i].SetActive(false);
				}

			}
			else
				m_ItemsObj[i].SetActive(false);
		}
		// When bShowGetBtn is true, the board gets a red background and enlarged title, and the
		// claim button is hidden.
		if(bShowGetBtn)
		{
			m_BoardTitleLabel.gameObject.transform.localScale = new Vector3( 28 ,28,1);
			m_BoardTitleLabel.text = m_SpecialItemData.pComment;
			m_BoardBG.LoadAndSetIconExbyAtlas("Item_list_BG_red","ui19",true);
			m_GetRewardBtn.SetActive(false);
		}
		else
		{
			m_BoardTitleLabel.text = m_SpecialItemData.pComment;
			ReSetType( bGetType );
		}
	}
	/// <summary>
	/// The parameter shadows the field, so the bGetType that OnGetItem checks is not changed here.
	/// </summary>
	public void ReSetType(byte bGetType)
	{
		if(!enabled)
			return;
		m_GetRewardIsGetBG.gameObject.SetActive( true);

		// The already-got stamp sprite is chosen per region before the state decides whether it is
		// visible.
		if( GData.CheckCountry_JP() )
			m_GetRewardIsGetBG.LoadAndSetIconExbyAtlas("Hasget_JP","uiWordForJP",true);
		else if( GData.CheckCountry_TI() )
			m_GetRewardIsGetBG.LoadAndSetIconExbyAtlas("Hasget_TI","uiWordForTI",true);
		else
			m_GetRewardIsGetBG.LoadAndSetIconExbyAtlas("HasGet","uiWordForTW",true);
		if(bGetType == 0 )
		{
			m_BoardBG.LoadAndSetIconExbyAtlas("Item_list_BG_gray","ui19",true);
			m_GetRewardBG.spriteName = "Get_bonus_off";
			m_GetRewardLabel.color = Color.gray;
			m_GetRewardIsGetBG.gameObject.SetActive(false);
		}
		else if(bGetType == 1)
		{
			m_BoardBG.LoadAndSetIconExbyAtlas("Item_list_BG_gold","ui19",true);
			m_GetRewardBG.spriteName = "Get_bonus_on";
			m_GetRewardLabel.color = new Color(0.98f , 0.94f , 0.5f , 1);
			m_GetRewardIsGetBG.gameObject.SetActive(false);
		}
		else
		{
			m_BoardBG.LoadAndSetIconExbyAtlas("Item_list_BG_gold","ui19",true);
			m_GetRewardLabel.color = new Color(0.98f , 0.94f , 0.5f , 1);
			m_GetRewardBG.spriteName = "Get_bonus_on";
			m_GetRewardIsGetBG.gameObject.SetActive(true);
		}
	}
}
