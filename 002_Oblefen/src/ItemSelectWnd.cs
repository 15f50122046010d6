/*
 * Lets the player pick inventory items, filtered by an item category and an optional caller
 * predicate. In RADIO mode one click returns that item at once; in CHECK mode up to MAX_SELECT_NUM
 * items are toggled and returned on Confirm. Create reuses or loads the singleton, sets mode and
 * category, builds the list and shows a not-found alert if nothing passed the filters. The type
 * button cycles the category and rebuilds the list, keeping current ticks. Results go to
 * m_EndCallBack, then the window steps back through BackKeys.
 */
using UnityEngine;
using System.Linq;
using System.Text;
using System.Collections.Generic;

using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class ItemSelectWnd : GeneralWnd<ItemSelectWnd>
{
	const int MAX_SELECT_NUM = 10;
	
	public delegate void EndCallBack(DB_ITEM_DATA[] dbItemDatas);
	public delegate bool FilterCallBack(DB_ITEM_DATA dbItemData);
	
	public UIGrid m_Grid;
	public GameObject m_BtnItemType;
	public GameObject m_BtnConfirm;
	public GameObject m_BottomObj;
	public UILabel m_ItemTypeLabel;
	public UILabel m_SelectNum;
	public UISprite m_ItemSelectTitle;
	
	private SelectType m_SelectType;
	public FilterCallBack m_FilterCallBack;
	/// <summary>
	/// 用来接收结果的回调函数
	/// </summary>
	public EndCallBack m_EndCallBack = null;
	/// <summary>
	/// 如果打开了此窗口，表格的类型
	/// </summary>
	private byte m_ItemType;
	
	/// <summary>
	/// Items ticked in CHECK mode, in click order; kept across list rebuilds so re-created rows can
	/// be marked again.
	/// </summary>
	private List<DB_ITEM_DATA> m_ReturnItemObjs = new List<DB_ITEM_DATA>();
	
	public enum SelectType:byte
	{
		RADIO	= 0,
		CHECK	= 1,
	}

	void Start()
	{
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ITEM_SELECT);
		
		UIEventListener.Get(m_BtnConfirm).onClick += OnConfirmBtn;
		UIEventListener.Get(m_BtnItemType).onClick += OnClickItemType;
	}
	
	/// <summary>
	/// 根据类型和过滤条件生成道具列表
	/// </summary>
	/// <param name="itemType">
	/// A <see cref="ItemMenu.SelectType"/>
	/// </param>
	private void CreateItemList(ItemMenu.SelectType itemType , uint[] likeItems = null)
	{
		// Destroy is deferred to the end of the frame, so DetachChildren is also needed for
		// Reposition and Create's childCount check to see only the new rows.
		foreach(Transform child in m_Grid.transform)
		{
			Object.Destroy(child.gameObject);
		}
		m_Grid.transform.DetachChildren();
		
		foreach(DB_ITEM_DATA item in GData.PlayerParams.m_ItemDatas.Values)
		{
			_ITEMDATA_ data = _ITEMDATA_.GetData(item.uXID);
			
			if(data == null) continue;
			
			// A continue inside this switch skips to the next item, while break keeps it. A
			// category with no case here, such as SelectAll, keeps every item.
			switch (itemType)
			{
				case ItemMenu.SelectType.SelectItem:
					if (data.cType != (byte)_ITEMDATA_.Type.ITEM &&
						data.cType != (byte)_ITEMDATA_.Type.ALCHEMY &&
						data.cType != (byte)_ITEMDATA_.Type.AP &&
						data.cType != (byte)_ITEMDATA_.Type.SHOP &&
						data.cType != (byte)_ITEMDATA_.Type.FRIEND_FEEL)
					continue; break;
				case ItemMenu.SelectType.SelectTreasure:
					if (   data.cType != (byte)_ITEMDATA_.Type.ITEM_BOX 
						&& data.cType != (byte)_ITEMDATA_.Type.MERC_BOX 
						&& data.cType != (byte)_ITEMDATA_.Type.MONEY 
						&& data.cType != (byte)_ITEMDATA_.Type.LINK
						&& data.cType != (byte)_ITEMDATA_.Type.APPOINT_ITEM_BOX
						&& data.cType != (byte)_ITEMDATA_.Type.APPOINT_HERO_BOX
						&& data.cType != (byte)_ITEMDATA_.Type.POINT)
					continue; break;
				case ItemMenu.SelectType.SelectEquip:
					if(data.cType != (byte)_ITEMDATA_.Type.EQUIP)
					continue; break;
				case ItemMenu.SelectType.SelectReinforce:
					if(data.cType != (byte)_ITEMDATA_.Type.SMITH_R && data.cType != (byte)_ITEMDATA_.Type.SMITH_G && data.cType != (byte)_ITEMDATA_.Type.SMITH_B)
					continue; break;
			}
			
			//判断
			if(m_FilterCallBack != null)
			{
				bool success = m_FilterCallBack(item);
				
				if(!success) 
					continue;
			}
			
			ItemObj itemObj = ItemObj.Create(m_Grid.transform, new Vector3(0, 0,-5), item, SelectItem, likeItems);
			// Added when the prefab lacks it; NGUI uses this component to pass drags on a row to
			// the scrolling panel.
			if(itemObj.gameObject.GetComponent<UIDragPanelContents>() == null)
			{
				itemObj.gameObject.AddComponent<UIDragPanelContents>();
			}
			
			// Rows for items already in m_ReturnItemObjs are drawn selected again after a rebuild.
			if(m_ReturnItemObjs.Contains(itemObj.m_ItemDBData))
			{
				itemObj.Select();
			}
		}
		
		m_Grid.Reposition();
		ItemMenu.SetTip(m_Self.m_ItemTypeLabel, itemType);
	}
	
	/// <summary>
	///  选择物品回调函数
	/// </summary>
	/// <param name="itemObj">
	/// 被点击的道具<see cref="ItemObj"/>
	/// </param>
	private void SelectItem(ItemObj itemObj)
	{
		if (m_SelectType == SelectType.RADIO)
		{
			if (m_EndCallBack != null) m_EndCallBack(new DB_ITEM_DATA[]{itemObj.m_ItemDBData});
			
			BackKeys.self.PlayBack(null);
		}
		else if (m_ReturnItemObjs.Contains(itemObj.m_ItemDBData))
		{
			itemObj.CancelSelect();
			
			m_ReturnItemObjs.Remove(itemObj.m_ItemDBData);
			
			GeneralWnd<ItemSelectWnd>.m_Self.m_SelectNum.text = m_ReturnItemObjs.Count.ToString() + "/" + MAX_SELECT_NUM.ToString();
		}
		else 
		{
			// A new item is taken only below the limit. With 10 ticked, an eleventh click is
			// ignored, while clicking a ticked item drops the count to 9 and the label to 9/10.
			if (m_ReturnItemObjs.Count < MAX_SELECT_NUM)
			{
				itemObj.Select();
				
				m_ReturnItemObjs.Add(itemObj.m_ItemDBData);
				
				GeneralWnd<ItemSelectWnd>.m_Self.m_SelectNum.text = m_ReturnItemObjs.Count.ToString() + "/" + MAX_SELECT_NUM.ToString();
			}
		}
	}
	
	private void OnConfirmBtn(GameObject go)
	{
		GData.soundManager.PlayClickNext();
		
		// In CHECK mode with nothing ticked this passes an empty array.
		if (m_EndCallBack != null) m_EndCallBack(m_ReturnItemObjs.ToArray());
		
		BackKeys.self.PlayBack(null);
	}
	
	private void OnWarningBtn()
	{
		BackKeys.self.PlayBack(null);
	}
	
	private void OnClickItemType(GameObject go)
	{
		// A window opened with a specific category has m_ItemType set to SelectReinforce by
		// Create, which locks this button.
		if (m_ItemType == (byte)ItemMenu.SelectType.SelectReinforce)
			return;
		
		GData.soundManager.PlaySound("click_search", "ResDATA/SOUND", true);
		// Steps to the next enum value and wraps from SelectReinforce back to SelectAll, so the
		// button never shows the reinforcement list.
		m_ItemType = (byte)(m_ItemType + 1);
			
		if (m_ItemType == (byte)ItemMenu.SelectType.SelectReinforce)
			m_ItemType = (byte)ItemMenu.SelectType.SelectAll;
			
		CreateItemList((ItemMenu.SelectType)m_ItemType, null);
	}
	
	public static void Create(Transform t_transform, Vector3 pos, SelectType selectType, ItemMenu.SelectType itemType, 
								EndCallBack endCallBack, FilterCallBack filterCallBack = null, uint[] likeItems = null)
	{
		// Loads the prefab only when no instance exists; otherwise the existing window is reused.
		Create("ItemSelectWnd", "ResGUI/CommonWnd/");
		
		m_Self.transform.parent = t_transform;
		m_Self.transform.localPosition = pos;
		NGUITools.SetActive(m_Self.gameObject, true);
		
		m_Self.m_SelectType = selectType;
		if(m_Self.m_SelectType == SelectType.RADIO)
		{
			// RADIO mode hides the bottom bar, since a single click already returns the result.
			m_Self.m_BottomObj.SetActive(false);
		}
		
		// When itemType is SelectAll, m_ItemType is left unchanged, and the type button cycles
		// from its current value.
		if(itemType != ItemMenu.SelectType.SelectAll)
		{
			m_Self.m_ItemType = (byte)ItemMenu.SelectType.SelectReinforce;
		}
		
		if(filterCallBack != null) m_Self.m_FilterCallBack = filterCallBack;
		
		m_Self.CreateItemList(itemType, likeItems);
		m_Self.m_EndCallBack = endCallBack;
		
		m_Self.m_SelectNum.text = "0/" + MAX_SELECT_NUM.ToString();
		
		if (GData.CheckCountry_CH())
			m_Self.m_ItemSelectTitle.LoadAndSetIconExbyAtlas("itemlist_ch", "uiWordForCH", true);
		else if (GData.CheckCountry_TI())
			m_Self.m_ItemSelectTitle.LoadAndSetIconExbyAtlas("itemlist_ti", "uiWordForTI", true);
		else if (GData.CheckCountry_JP())
			m_Self.m_ItemSelectTitle.LoadAndSetIconExbyAtlas("item_menu_word_jp", "uiWordForJP", true);
		else
			m_Self.m_ItemSelectTitle.LoadAndSetIconExbyAtlas("item_menu_word", "uiWordForTW", true);
		
		// The grid holds only the rows just built, so it is empty when no item passed the filters.
		// SelectAll raises no alert; the others pass OnWarningBtn, which steps back through
		// BackKeys.
		if(m_Self.m_Grid.gameObject.transform.childCount <= 0)
		{
			switch (itemType)
			{
				case ItemMenu.SelectType.SelectItem:			
					AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString((uint)CantFindItemType.ITEM), m_Self.OnWarningBtn);
					break;
				case ItemMenu.SelectType.SelectTreasure:
					AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString((uint)CantFindItemType.TREASURE), m_Self.OnWarningBtn);
					break;
				case ItemMenu.SelectType.SelectEquip:
					AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString((uint)CantFindItemType.EQUIP), m_Self.OnWarningBtn);
					break;
				case ItemMenu.SelectType.SelectReinforce:
					AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString((uint)CantFindItemType.REINFORCE), m_Self.OnWarningBtn);
					break;
				default:
					break;
			}
		}
	}
	
	/// <summary>
	/// String-table ids passed to _STRINGDATA_.GetString for the not-found messages, one per
	/// category.
	/// </summary>
	public enum CantFindItemType : uint
	{
		ALL 		= 0x000004EF,
		ITEM		= 0x000004F0,
		TREASURE	= 0x000004F1,
		REINFORCE	= 0x000004F2,
		EQUIP		= 0x000004F3,
	}
}
