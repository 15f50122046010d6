/*
 * Runs the inventory window. It filters the player's items by a chosen category, sorts them, and
 * lays them out in one of two views: a four-column grid of ItemObj_v2 cells or a single column of
 * ItemDetailObj rows. Both views create every cell disabled. Each LateUpdate, only cells inside
 * the scroll panel's clip range are enabled, and a cell fills its data only when it becomes
 * visible. The category is saved in PlayerPrefs, and Init sets up the window once, on its first
 * show. Clicking a cell opens ItemDataWnd. The window also sells extra item slots, opens the
 * melting-pot window and plays the draw-card animation.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Oblefen.Tasks;
using UnityEngine;

public class ItemMenu : GeneralWnd<ItemMenu>
{
	/// <summary>
	/// Category codes that are stored in m_cSelectType and PlayerPrefs. They are also parsed from
	/// the digits in the sort buttons' names, so the button names must match these values.
	/// </summary>
	public enum SelectType : byte
	{
		SelectTreasure = 1,
		SelectEquip = 2,
		SelectReinforce = 3,
		SelectRankUp = 4,
		SelectItem = 5,
		SelectFragment = 6,
		SelectGift = 7,
		SelectAll = 8,
		MAX = 9
	}

	/// <summary>
	/// Matches m_WndType: 0 shows the ItemObj_v2 grid, and 1 shows the ItemDetailObj list.
	/// </summary>
	public enum WndType
	{
		NORMAL = 0,
		DETAIL = 1
	}

	public UIGrid m_Grid;

	public UILabel m_TotalNum;

	public UILabel m_ChangeLabel;

	public UIButton m_CombineBtn;

	public UIButton m_AddItemSlotBtn;

	public ItemObj m_Target;

	public ItemDetailObj m_DetailObj;

	public ItemObj_v2 m_Target_v2;

	public DrawCardAnim m_DrawCardAnim;

	public UILabel m_LabelTip;

	public UISprite m_ItemMenuTitle;

	/// <summary>
	/// Holds a SelectType value. In CreateItemObjs, SelectAll and any value without a case pass
	/// every item through the filter.
	/// </summary>
	public byte m_cSelectType;

	public GameObject m_SortItemBtnListObj;

	public GameObject m_ItemMeltingPotBtn;

	public GameObject m_BlackBtn;

	public GameObject m_ChangeBtn;

	public GameObject m_HelpBtn;

	public DB_SHOP_ITEM_DATA m_ShopItem;

	public UIDraggablePanel m_ItemDetailReset;

	public GameObject m_ItemDetailArea;

	public UIDraggablePanel m_ItemObj_v2Reset;

	public GameObject m_ItemObj_v2Area;

	/// <summary>
	/// Scroll target used by UpdateItemObjList(focus: true). The panel moves to m_FocusY - 23.
	/// </summary>
	[HideInInspector]
	public float m_FocusY;

	[HideInInspector]
	public byte m_WndType;

	private bool m_bInit;

	private bool m_bShow;

	/// <summary>
	/// Maps each item's lUniqID to its cell, which lets UpdateItemObjList sync the cells with
	/// GData.PlayerParams.m_ItemDatas.
	/// </summary>
	public SortedList<long, ItemObj> m_ItemObjList = new SortedList<long, ItemObj>();

	/// <summary>
	/// Eight sort buttons. Start wires each one to OnSortObj, which reads the category from the
	/// button's name.
	/// </summary>
	public GameObject[] m_SortObj = new GameObject[8];

	private List<ItemDetailObj> m_ItemDetailObjList = new List<ItemDetailObj>();

	private List<ItemObj_v2> m_ItemObj_v2List = new List<ItemObj_v2>();

	private List<DB_ITEM_DATA> m_ItemList = new List<DB_ITEM_DATA>();

	/// <summary>
	/// The combine button shows only when the combine switch flag is set and the player level is at
	/// least 15. The add-slot button shows until the player's purchase count of shop product 211
	/// reaches that product's limit.
	/// </summary>
	private void Start()
	{
		UIEventListener.Get(m_CombineBtn.gameObject).onClick = MainScreen.self.CreateAndOpenCombineWnd;
		UIEventListener.Get(m_LabelTip.gameObject).onClick = ClickLabelTip;
		UIEventListener.Get(m_AddItemSlotBtn.gameObject).onClick = AddItemSlot;
		UIEventListener.Get(m_ItemMeltingPotBtn).onClick = OpenItemMeltingPotWnd;
		UIEventListener.Get(m_ChangeBtn).onClick = ChangeWndType;
		UIEventListener.Get(m_HelpBtn).onClick = StartHelp;
		m_WndType = 0;
		GameObject[] sortObj = m_SortObj;
		foreach (GameObject gameObject in sortObj)
		{
			// UIDragPanelContents lets a drag that starts on a sort button scroll the panel, so
			// the button does not swallow the drag.
			gameObject.AddComponent<UIDragPanelContents>();
			UIEventListener.Get(gameObject).onClick += OnSortObj;
		}
		UIEventListener.Get(m_BlackBtn.gameObject).onClick = OnCloseSortList;
		m_CombineBtn.gameObject.SetActive(GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.COMBINE_SYSTEM) && GData.PlayerParams.m_SelfData.nLevel >= 15);
		m_AddItemSlotBtn.gameObject.SetActive(true);
		m_ShopItem = GData.PlayerParams.GetSpecialProduct(211u);
		if (GData.PlayerParams.GetShopItemNum(m_ShopItem.uShopProductID) >= m_ShopItem.uShopProductLimit)
		{
			m_AddItemSlotBtn.gameObject.SetActive(false);
		}
	}

	private void StartHelp(GameObject obj)
	{
		NewHandWnd.ShowNewHand(101u, null);
	}

	/// <summary>
	/// Toggles between the two views, changes the label to match, and rebuilds with init: true so
	/// the scroll position resets for the new layout.
	/// </summary>
	private void ChangeWndType(GameObject obj)
	{
		if (m_WndType == 0)
		{
			m_WndType = 1;
			m_ChangeLabel.text = _STRINGDATA_.GetString(9848u);
		}
		else if (m_WndType == 1)
		{
			m_WndType = 0;
			m_ChangeLabel.text = _STRINGDATA_.GetString(9840u);
		}
		CreateItemObjs(init: true);
	}

	/// <summary>
	/// Runs the visibility culling after the frame's scrolling, so the cells that are enabled match
	/// the clip range the panel has now.
	/// </summary>
	private void LateUpdate()
	{
		if (m_ItemDetailReset.panel.CheckVisibility)
		{
			UpdateItemDetailWidges();
		}
		if (m_ItemObj_v2Reset.panel.CheckVisibility)
		{
			UpdateItemWidges();
		}
	}

	/// <summary>
	/// Builds the single-column rows, 170 units apart. Index i = l*5 + k is placed at y = -170*i.
	/// For each k in 0..4, only the first row comes from Create, and later rows clone the previous
	/// row with the same k. With 7 items: k=0 gives indices 0 and 5, k=1 gives 1 and 6, and k=2..4
	/// give 2, 3 and 4. That makes 5 creates and 2 clones.
	/// </summary>
	private void UpdateItemDetailObjList(List<DB_ITEM_DATA> itemList, bool init)
	{
		if (init)
		{
			// On init, the clip range and the panel position return to the top of the list.
			m_ItemDetailReset.panel.clipRange = new Vector4(0f, -40f, m_ItemDetailReset.panel.clipRange.z, m_ItemDetailReset.panel.clipRange.w);
			m_ItemDetailReset.transform.localPosition = new Vector3(0f, 0f, -20f);
		}
		// Removes any SpringPanel left on the panel so that an unfinished spring movement does not
		// pull the reset panel away.
		SpringPanel component = m_ItemDetailReset.gameObject.GetComponent<SpringPanel>();
		if (component != null)
		{
			Object.Destroy(component);
		}
		// Clears all three kinds of cell, so that only the detail rows exist afterwards.
		ClearItemObjList();
		if (m_ItemDetailObjList.Count() != 0)
		{
			foreach (ItemDetailObj item in m_ItemDetailObjList)
			{
				Object.DestroyObject(item.gameObject);
			}
			m_ItemDetailObjList.Clear();
		}
		if (m_ItemObj_v2List.Count() != 0)
		{
			foreach (ItemObj_v2 item2 in m_ItemObj_v2List)
			{
				Object.DestroyObject(item2.gameObject);
			}
			m_ItemObj_v2List.Clear();
		}
		for (int k = 0; k < 5; k++)
		{
			ItemDetailObj itemDetailObj = null;
			for (int l = 0; l * 5 + k < itemList.Count; l++)
			{
				Vector3 vector = new Vector3(0f, 0 - 170 * (l * 5 + k));
				if (itemDetailObj == null)
				{
					ItemDetailObj item = ItemDetailObj.Create(m_ItemDetailArea.transform, vector, itemList[l * 5 + k], ClickDetailItem);
					m_ItemDetailObjList.Add(item);
					itemDetailObj = item;
				}
				else
				{
					itemDetailObj = ItemDetailObj.Clone(itemDetailObj, vector, itemList[l * 5 + k], ClickDetailItem);
					m_ItemDetailObjList.Add(itemDetailObj);
				}
				// Every row starts disabled. UpdateItemDetailWidges then enables and fills only
				// the visible rows.
				itemDetailObj.enabled = false;
			}
		}
		UpdateItemDetailWidges();
	}

	/// <summary>
	/// Takes the visible window from the clip range: the x bounds are centre ± width/2, and the y
	/// bounds are centre ± height/2, shifted by the area's y offset and padded by 52.5, so rows
	/// that are partly visible still count. Example: clip y = -40, height 600, area y = 0 gives y
	/// in [-392.5, 312.5]. The row at -340 is enabled, and the row at -510 is not.
	/// </summary>
	private void UpdateItemDetailWidges()
	{
		float num = m_ItemDetailReset.panel.clipRange.x - m_ItemDetailReset.panel.clipRange.z / 2f;
		float num2 = m_ItemDetailReset.panel.clipRange.x + m_ItemDetailReset.panel.clipRange.z / 2f;
		float num3 = m_ItemDetailReset.panel.clipRange.y - m_ItemDetailReset.panel.clipRange.w / 2f - m_ItemDetailArea.transform.localPosition.y - 52.5f;
		float num4 = m_ItemDetailReset.panel.clipRange.y + m_ItemDetailReset.panel.clipRange.w / 2f - m_ItemDetailArea.transform.localPosition.y + 52.5f;
		foreach (ItemDetailObj item in m_ItemDetailObjList)
		{
			bool enabled = item.enabled;
			item.enabled = item.m_Center.x >= num && item.m_Center.x <= num2 && item.m_Center.y >= num3 && item.m_Center.y <= num4;
			// SetData runs only when a row goes from disabled to enabled, so a row fills again
			// each time it scrolls back into view.
			if (!enabled && item.enabled)
			{
				item.SetData();
			}
			if (item.enabled)
			{
				item.transform.localPosition = item.m_Center;
			}
		}
		m_ItemDetailReset.panel.Refresh();
	}

	/// <summary>
	/// Runs only once, guarded by m_bInit. While the tutorial window exists and either tutorial
	/// flag is unset, the category is forced to 1 or 8 depending on the CheckCountry results.
	/// Otherwise the saved category is used.
	/// </summary>
	private void Init()
	{
		if (!m_bInit)
		{
			if (NewHandWnd.m_Self != null && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.TEACH_HERO_RANK_UP) && (GData.CheckCountry_TW() || GData.CheckCountry_JP()))
			{
				m_cSelectType = 1;
			}
			else if (NewHandWnd.m_Self != null && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.TEACH_HERO_RANK_UP) && (GData.CheckCountry_CH() || GData.CheckCountry_TI()))
			{
				m_cSelectType = 8;
			}
			else if (NewHandWnd.m_Self != null && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_EQUIP_UPGRADE) && (GData.CheckCountry_TW() || GData.CheckCountry_JP()))
			{
				m_cSelectType = 1;
			}
			else if (NewHandWnd.m_Self != null && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_EQUIP_UPGRADE) && (GData.CheckCountry_CH() || GData.CheckCountry_TI()))
			{
				m_cSelectType = 8;
			}
			else
			{
				m_cSelectType = (byte)PlayerPrefs.GetInt("ESTSItemSelect");
				// PlayerPrefs.GetInt returns 0 when the key is missing. That is not a valid
				// category, so a default is picked here instead.
				if (m_cSelectType == 0)
				{
					if (GData.CheckCountry_CH())
					{
						m_cSelectType = 8;
					}
					else
					{
						m_cSelectType = 1;
					}
				}
			}
			if (GData.CheckCountry_TW())
			{
				m_ItemMenuTitle.LoadAndSetIconExbyAtlas("item_menu_word", "uiWordForTW");
			}
			else if (GData.CheckCountry_CH())
			{
				m_ItemMenuTitle.LoadAndSetIconExbyAtlas("itemlist_ch", "uiWordForCH");
			}
			else if (GData.CheckCountry_TI())
			{
				m_ItemMenuTitle.LoadAndSetIconExbyAtlas("itemlist_ti", "uiWordForTI");
			}
			else if (GData.CheckCountry_JP())
			{
				m_ItemMenuTitle.LoadAndSetIconExbyAtlas("item_menu_word_jp", "uiWordForJP");
			}
			CreateItemObjs();
			switch ((WndType)(int)m_WndType)
			{
			case WndType.NORMAL:
				m_ChangeLabel.text = _STRINGDATA_.GetString(9840u);
				break;
			case WndType.DETAIL:
				m_ChangeLabel.text = _STRINGDATA_.GetString(9848u);
				break;
			}
			m_bInit = true;
		}
	}

	/// <summary>
	/// Toggles visibility. It switches on m_bShow, not on whether the GameObject is active.
	/// </summary>
	public void ObjShow()
	{
		if (m_bShow)
		{
			ObjShow(bShow: false);
		}
		else
		{
			ObjShow(bShow: true);
		}
	}

	public void ObjShow(bool bShow)
	{
		m_bShow = bShow;
		if (bShow)
		{
			if (!base.gameObject.activeSelf)
			{
				base.gameObject.SetActive(value: true);
			}
			MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
			GData.soundManager.PlayLvUpTake();
			// Init is called on every show but does its work only once. After that, the list is
			// rebuilt only through CreateItemObjs or UpdateItemObjList.
			Init();
		}
		else if (base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(value: false);
		}
	}

	private void OpenItemMeltingPotWnd(GameObject obj)
	{
		if (!GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.FY_SYSTEM_FORGE))
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(2429u), null, false);
			return;
		}
		// Hides this window and registers ITEM_MENU as the back target, so the back key returns
		// here from the melting pot.
		base.gameObject.SetActive(value: false);
		MainScreen.self.OpenItemMeltingPotWnd(true);
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ITEM_MENU, BackKeys.BackBtnType.ITEM_MELTING_POT_WND);
	}

	private void ClickLabelTip(GameObject go)
	{
		m_SortItemBtnListObj.SetActive(value: true);
	}

	/// <summary>
	/// Keeps only the digits of the button's name: a name like "Sort5" becomes 5, which is
	/// SelectItem. A name with no digits gives byte.Parse an empty string, which throws.
	/// </summary>
	private void OnSortObj(GameObject go)
	{
		byte b = byte.Parse(Regex.Replace(go.name, "[^0-9]", string.Empty));
		m_cSelectType = b;
		PlayerPrefs.SetInt("ESTSItemSelect", m_cSelectType);
		CreateItemObjs(init: true);
	}

	private void OnCloseSortList(GameObject go)
	{
		m_SortItemBtnListObj.SetActive(value: false);
	}

	/// <summary>
	/// Full rebuild. It sets the tip text, destroys the old cells, filters
	/// GData.PlayerParams.m_ItemDatas by category into m_ItemList, sorts the result, and hands it
	/// to the builder for the current view. Item data missing from _GAMEDATA_ is skipped.
	/// </summary>
	public void CreateItemObjs(bool init = false)
	{
		SetTip(m_LabelTip, (SelectType)m_cSelectType);
		ClearItemObjList();
		if (m_ItemDetailObjList.Count() != 0)
		{
			foreach (ItemDetailObj item in m_ItemDetailObjList)
			{
				Object.DestroyObject(item.gameObject);
			}
			m_ItemDetailObjList.Clear();
		}
		NGUITools.SetActive(m_Grid.gameObject, false);
		m_Grid.sorted = true;
		m_ItemList.Clear();
		foreach (DB_ITEM_DATA itemDBData in GData.PlayerParams.m_ItemDatas.Values)
		{
			_ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(itemDBData.uXID);
			if (data == null)
			{
				continue;
			}
			switch ((SelectType)(int)m_cSelectType)
			{
			case SelectType.SelectItem:
				if (((data.cType != 0 || data.iGoodPoint != 0) && data.cType != 1 && data.cType != 7 && data.cType != 8 && data.cType != 12 && data.cType != 22) || data.uStackNum > 1)
				{
					continue;
				}
				break;
			case SelectType.SelectTreasure:
				if (data.cType != 3 && data.cType != 6 && data.cType != 4 && data.cType != 5 && data.cType != 20 && data.cType != 21 && data.cType != 13 && data.cType != 23 && data.cType != 24)
				{
					continue;
				}
				break;
			case SelectType.SelectEquip:
				if (data.cType != 2)
				{
					continue;
				}
				break;
			case SelectType.SelectReinforce:
				if (data.cType != 9 && data.cType != 10 && data.cType != 11)
				{
					continue;
				}
				break;
			case SelectType.SelectRankUp:
				if (data.cType != 14)
				{
					continue;
				}
				break;
			case SelectType.SelectFragment:
				if (data.uStackNum <= 1)
				{
					continue;
				}
				break;
			case SelectType.SelectGift:
				if (data.iGoodPoint <= 0)
				{
					continue;
				}
				break;
			}
			m_ItemList.Add(itemDBData);
		}
		List<DB_ITEM_DATA> tarItems = null;
		// The equipment category (2) sorts by the table's cRank, highest first, then by uXID,
		// highest first. Every other category sorts by uXID only, highest first.
		tarItems = ((m_cSelectType != 2) ? m_ItemList.OrderByDescending((DB_ITEM_DATA tar) => tar.uXID).ToList() : m_ItemList.OrderByDescending((DB_ITEM_DATA tar) => _GAMEDATA_<uint, _ITEMDATA_>.GetData(tar.uXID).cRank).ThenByDescending((DB_ITEM_DATA tar) => tar.uXID).ToList());
		if (m_WndType == 1)
		{
			UpdateItemDetailObjList(tarItems, init);
		}
		else
		{
			OnUpdateItemList(tarItems, init);
		}
		// The count shows every owned item, not just the filtered ones, because it is measured
		// against the player's item limit.
		UpdateItemNum();
		m_SortItemBtnListObj.SetActive(value: false);
	}

	private IEnumerator WaitForReposition()
	{
		yield return new WaitForEndOfFrame();
		NGUITools.SetActive(m_Grid.gameObject, true);
	}

	/// <summary>
	/// During the tutorial (tutorial window present and both flags unset), only the two tutorial
	/// present items respond to a click. CanClickBtn also gates the click. ItemDataWnd is created
	/// if it does not exist yet, and the back key is registered before the data is shown.
	/// </summary>
	private void ClickItem(ItemObj Obj)
	{
		if (NewHandWnd.m_Self != null && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.TEACH_HERO_RANK_UP) && Obj.m_ItemDBData.uXID != _NEWHAND_.RankUpPresentItemID && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_EQUIP_UPGRADE) && Obj.m_ItemDBData.uXID != _NEWHAND_.EquipUpgradePresentItemID)
		{
			return;
		}
		if (!GData.PlayerParams.CanClickBtn())
		{
			return;
		}
		if (GeneralWnd<ItemDataWnd>.m_Self == null)
		{
			ItemDataWnd.Create(base.transform, new Vector3(0f, 0f, -150f));
		}
		m_Target = Obj;
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ITEM_MENU, BackKeys.BackBtnType.ITEM_DATA_WND);
		GeneralWnd<ItemDataWnd>.m_Self.SetData(m_Target.m_ItemDBData);
	}

	private void ClickDetailItem(ItemDetailObj Obj)
	{
		if (!GData.PlayerParams.CanClickBtn())
		{
			return;
		}
		if (GeneralWnd<ItemDataWnd>.m_Self == null)
		{
			ItemDataWnd.Create(base.transform, new Vector3(0f, 0f, -150f));
		}
		m_DetailObj = Obj;
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ITEM_MENU, BackKeys.BackBtnType.ITEM_DATA_WND);
		GeneralWnd<ItemDataWnd>.m_Self.SetData(m_DetailObj.m_ItemDBData);
	}

	/// <summary>
	/// Destroys every grid cell, clears the map, and drops m_Target so it cannot point at a
	/// destroyed cell.
	/// </summary>
	private void ClearItemObjList()
	{
		foreach (ItemObj value in m_ItemObjList.Values)
		{
			Object.Destroy(value.gameObject);
		}
		m_Target = null;
		m_ItemObjList.Clear();
	}

	/// <summary>
	/// Incremental sync instead of a rebuild. Cells whose lUniqID is gone from m_ItemDatas are
	/// destroyed, existing cells get fresh data, and new items that pass the category filter get
	/// new cells. New cells are added with Add, so each lUniqID must be unique.
	/// </summary>
	public void UpdateItemObjList(bool focus = false)
	{
		List<long> list = new List<long>();
		list = m_ItemObjList.Keys.ToList().Except(GData.PlayerParams.m_ItemDatas.Keys.ToList()).ToList();
		foreach (long item in list)
		{
			// DestroyImmediate removes the child now. Object.Destroy waits until the end of the
			// frame, so m_Grid.Reposition below would still place the removed cells.
			Object.DestroyImmediate(m_ItemObjList[item].gameObject);
			m_ItemObjList.Remove(item);
		}
		foreach (KeyValuePair<long, DB_ITEM_DATA> itemData in GData.PlayerParams.m_ItemDatas)
		{
			if (m_ItemObjList.ContainsKey(itemData.Key))
			{
				m_ItemObjList[itemData.Key].UpdateData(itemData.Value);
				continue;
			}
			_ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(itemData.Value.uXID);
			if (data == null)
			{
				continue;
			}
			switch ((SelectType)(int)m_cSelectType)
			{
			case SelectType.SelectItem:
				if ((data.cType != 0 && data.cType != 1 && data.cType != 7 && data.cType != 8 && data.cType != 12) || data.uStackNum > 1)
				{
					continue;
				}
				break;
			case SelectType.SelectTreasure:
				if (data.cType != 3 && data.cType != 6 && data.cType != 4 && data.cType != 5 && data.cType != 20 && data.cType != 21 && data.cType != 13 && data.cType != 23 && data.cType != 24)
				{
					continue;
				}
				break;
			case SelectType.SelectEquip:
				if (data.cType != 2)
				{
					continue;
				}
				break;
			case SelectType.SelectReinforce:
				if (data.cType != 9 && data.cType != 10 && data.cType != 11)
				{
					continue;
				}
				break;
			case SelectType.SelectRankUp:
				if (data.cType != 14)
				{
					continue;
				}
				break;
			case SelectType.SelectFragment:
				if (data.uStackNum <= 1)
				{
					continue;
				}
				break;
			}
			ItemObj itemObj = ItemObj.Create(m_Grid.transform, new Vector3(0f, 0f, -5f), itemData.Value, ClickItem);
			m_ItemObjList.Add(itemData.Value.lUniqID, itemObj);
		}
		UpdateItemNum();
		m_Grid.Reposition();
		if (focus)
		{
			// Scrolls the grid's parent panel to the remembered focus height, minus 23.
			m_Grid.transform.parent.GetComponent<UIDraggablePanel>().MoveAbsolute(new Vector3(0f, m_FocusY - 23f, 0f));
		}
	}

	public void UpdateItemNum()
	{
		// Shows the count as "owned/limit". thinToFit shrinks the label to fit when the text gets
		// long.
		m_TotalNum.text = GData.PlayerParams.m_ItemDatas.Count + "/" + GData.PlayerParams.GetItemLimit();
		m_TotalNum.thinToFit = true;
	}

	/// <summary>
	/// Replaces any running draw animation. A draw of more than one hero registers its own back-key
	/// entry. The back-key bar stays hidden until CloseDrawCardAnim, which is passed as the
	/// animation's callback, shows it again.
	/// </summary>
	public void M2C_DrawCard(DB_HERO_DATA[] heroDBData)
	{
		if (m_DrawCardAnim != null)
		{
			Object.Destroy(m_DrawCardAnim.gameObject);
		}
		if (heroDBData.Length > 1)
		{
			BackKeys.self.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.DRAW_CARD_ANIM);
		}
		MainScreen.self.m_BackKeys.gameObject.SetActive(false);
		m_DrawCardAnim = DrawCardAnim.Create(base.transform, new Vector3(0f, 0f, -450f), heroDBData, CloseDrawCardAnim);
	}

	public void CloseDrawCardAnim()
	{
		MainScreen.self.m_BackKeys.gameObject.SetActive(true);
		MainTask.m_MainTask.RefreshAllBuyItemWnd();
	}

	/// <summary>
	/// Maps a category to its label string. SelectAll and any unknown value use the default string.
	/// </summary>
	public static void SetTip(UILabel label, SelectType selectType)
	{
		uint nID = 0u;
		switch (selectType)
		{
		case SelectType.SelectItem:
			nID = 4926u;
			break;
		case SelectType.SelectTreasure:
			nID = 4927u;
			break;
		case SelectType.SelectReinforce:
			nID = 4928u;
			break;
		case SelectType.SelectEquip:
			nID = 4929u;
			break;
		case SelectType.SelectRankUp:
			nID = 1109u;
			break;
		case SelectType.SelectFragment:
			nID = 4931u;
			break;
		case SelectType.SelectGift:
			nID = 4932u;
			break;
		default:
			nID = 4925u;
			break;
		}
		label.text = _STRINGDATA_.GetString(nID);
	}

	/// <summary>
	/// If the player lacks the points, shows an alert. Otherwise, asks for confirmation, with text
	/// built from the price, the product name, the current item limit and the purchases so far
	/// against the limit. BuyShopItem runs on yes.
	/// </summary>
	private void AddItemSlot(GameObject obj)
	{
		if (m_ShopItem.uShopProductPrice > GData.PlayerParams.GetPoints())
		{
			AlertWnd.Create(base.gameObject.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(1216u), null, false);
		}
		else
		{
			string arg = string.Format(_STRINGDATA_.GetString(2022u), m_ShopItem.uShopProductPrice);
			string text = string.Format(_STRINGDATA_.GetString(4923u), arg, m_ShopItem.pShopProductName) + "\n" + _STRINGDATA_.GetString(1229u) + GData.PlayerParams.GetItemLimit() + "\n" + _STRINGDATA_.GetString(1230u) + GData.PlayerParams.GetShopItemNum(m_ShopItem.uShopProductID) + "/" + m_ShopItem.uShopProductLimit;
			AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), text, BuyShopItem, null);
		}
	}

	/// <summary>
	/// Checks the points again when the player confirms. If they are short, the player is sent to
	/// the charge flow. Otherwise, one unit is requested with currency code 1.
	/// </summary>
	private void BuyShopItem()
	{
		if (m_ShopItem.uShopProductPrice > GData.PlayerParams.GetPoints())
		{
			MainTask.m_MainTask.GoToChargePoint();
		}
		else
		{
			TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_BuyShopItem
			{
				cCurrency = 1,
				uCount = 1u,
				uShopID = m_ShopItem.uShopProductID
			});
		}
	}

	/// <summary>
	/// Builds the four-column grid. Index i = l*20 + k is placed at x = -165 + 165*(k % 4) and y =
	/// -150*(i / 4). For example, i = 25 (k = 5, l = 1) lands at x = 0, y = -900. At most 20 cells
	/// come from Create, and each later cell clones the previous cell with the same k.
	/// </summary>
	private void OnUpdateItemList(List<DB_ITEM_DATA> tarItems, bool init)
	{
		if (init)
		{
			// On init, the clip range and the panel position return to the top of the grid.
			m_ItemObj_v2Reset.panel.clipRange = new Vector4(0f, -20f, m_ItemObj_v2Reset.panel.clipRange.z, m_ItemObj_v2Reset.panel.clipRange.w);
			m_ItemObj_v2Reset.transform.localPosition = new Vector3(0f, 0f, -20f);
		}
		SpringPanel component = m_ItemDetailReset.gameObject.GetComponent<SpringPanel>();
		if (component != null)
		{
			Object.Destroy(component);
		}
		ClearItemObjList();
		if (m_ItemObj_v2List.Count() != 0)
		{
			foreach (ItemObj_v2 item in m_ItemObj_v2List)
			{
				Object.DestroyObject(item.gameObject);
			}
			m_ItemObj_v2List.Clear();
		}
		if (m_ItemDetailObjList.Count() != 0)
		{
			foreach (ItemDetailObj item2 in m_ItemDetailObjList)
			{
				Object.DestroyObject(item2.gameObject);
			}
			m_ItemDetailObjList.Clear();
		}
		for (int k = 0; k < 20; k++)
		{
			ItemObj_v2 itemObj_v = null;
			for (int l = 0; l * 20 + k < tarItems.Count; l++)
			{
				Vector3 vector = new Vector3(-165 + 165 * (k % 4), 0 - 150 * ((l * 20 + k) / 4), -5f);
				if (itemObj_v == null)
				{
					ItemObj_v2 item3 = ItemObj_v2.Create(m_ItemObj_v2Area.transform, vector, tarItems[l * 20 + k], ClickItem);
					m_ItemObj_v2List.Add(item3);
					itemObj_v = item3;
				}
				else
				{
					itemObj_v = ItemObj_v2.Clone(itemObj_v, vector, tarItems[l * 20 + k], ClickItem);
					m_ItemObj_v2List.Add(itemObj_v);
				}
				// Cells start disabled, and UpdateItemWidges enables the visible ones.
				itemObj_v.enabled = false;
			}
		}
		UpdateItemWidges();
	}

	/// <summary>
	/// Uses the same culling as UpdateItemDetailWidges, with a 75-unit vertical pad for the taller
	/// grid cells. In the grid view, it also adds tutorial touch boxes on visible-range cells whose
	/// item matches the current tutorial group: group 38 with the rank-up present item, or group 13
	/// with the equipment-upgrade present item.
	/// </summary>
	private void UpdateItemWidges()
	{
		float num = m_ItemObj_v2Reset.panel.clipRange.x - m_ItemObj_v2Reset.panel.clipRange.z / 2f;
		float num2 = m_ItemObj_v2Reset.panel.clipRange.x + m_ItemObj_v2Reset.panel.clipRange.z / 2f;
		float num3 = m_ItemObj_v2Reset.panel.clipRange.y - m_ItemObj_v2Reset.panel.clipRange.w / 2f - m_ItemObj_v2Area.transform.localPosition.y - 75f;
		float num4 = m_ItemObj_v2Reset.panel.clipRange.y + m_ItemObj_v2Reset.panel.clipRange.w / 2f - m_ItemObj_v2Area.transform.localPosition.y + 75f;
		foreach (ItemObj_v2 item in m_ItemObj_v2List)
		{
			bool enabled = item.enabled;
			item.enabled = item.m_Center.x >= num && item.m_Center.x <= num2 && item.m_Center.y >= num3 && item.m_Center.y <= num4;
			if (!enabled && item.enabled)
			{
				item.SetData();
			}
			if (item.enabled)
			{
				item.transform.localPosition = item.m_Center;
			}
			if (m_WndType != 0)
			{
				continue;
			}
			if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 38 && item.m_ItemDBData.uXID == _NEWHAND_.RankUpPresentItemID)
			{
				NewHandWnd.AddTouchBox(item.transform, new Vector3(-75f, 75f, -100f), new Vector3(150f, 150f, 1f));
			}
			if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 13 && item.m_ItemDBData.uXID == _NEWHAND_.EquipUpgradePresentItemID)
			{
				NewHandWnd.AddTouchBox(item.transform, new Vector3(-75f, 75f, -100f), new Vector3(150f, 150f, 1f));
			}
		}
		m_ItemObj_v2Reset.panel.Refresh();
	}

	/// <summary>
	/// Same gating and flow as the ItemObj overload, but for grid cells. The clicked cell is kept
	/// in m_Target_v2.
	/// </summary>
	private void ClickItem(ItemObj_v2 Obj)
	{
		if (NewHandWnd.m_Self != null && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.TEACH_HERO_RANK_UP) && Obj.m_ItemDBData.uXID != _NEWHAND_.RankUpPresentItemID && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_EQUIP_UPGRADE) && Obj.m_ItemDBData.uXID != _NEWHAND_.EquipUpgradePresentItemID)
		{
			return;
		}
		if (!GData.PlayerParams.CanClickBtn())
		{
			return;
		}
		if (GeneralWnd<ItemDataWnd>.m_Self == null)
		{
			ItemDataWnd.Create(base.transform, new Vector3(0f, 0f, -150f));
		}
		m_Target_v2 = Obj;
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ITEM_MENU, BackKeys.BackBtnType.ITEM_DATA_WND);
		GeneralWnd<ItemDataWnd>.m_Self.SetData(m_Target_v2.m_ItemDBData);
	}
}
