/*
 * Builds one entry of a point-collection reward list. Create loads the prefab, places it, wires
 * the reward button and calls SetData. SetData fills up to five item slots from an item-group
 * record and picks the board look. Clicking a slot opens that item's tip. Clicking the reward
 * button either warns that the reward is already taken or passes m_ReturnValue to the caller's
 * delegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class PointCollectionBonusItemBoard : MonoBehaviour
{
	public UISprite m_BoardBG;
	public UILabel m_BoardTitleLabel;
	public GameObject[] m_ItemsObj;
	public UISprite[] m_ItemsPic;
	public GameObject m_GetRewardBtn;
	public UISprite m_GetRewardBG;
	public UILabel m_GetRewardLabel;
	public UISprite m_GetRewardIsGetBG;
	/// <summary>
	/// XIDs of the shown items in slot order, so entry i belongs to m_ItemsObj[i].
	/// </summary>
	public List<uint> m_ShowItemXID = new List<uint>();
	public int m_ReturnValue;
	public GetItemDataDelegate GetItemData;

	public delegate void GetItemDataDelegate (int id);
	
	void Start ()
	{
		foreach(GameObject _Obj in m_ItemsObj)
		{
			UIEventListener.Get(_Obj).onClick += OnShowItemDetail;
		}
	}
	
	private void OnShowItemDetail (GameObject obj)
	{
		// The clicked object's slot index picks its XID. Slots with no entry are hidden in
		// SetData, so only filled slots can be clicked.
		MainScreen.self.OpenItemTip(m_ShowItemXID[System.Array.IndexOf(m_ItemsObj, obj)]);
	}
	
	public void OnGetItemData (GameObject Obj)
	{
		// A visible already-taken stamp marks the reward as collected and blocks the delegate
		// call.
		if(m_GetRewardIsGetBG.gameObject.activeSelf)
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), TELRELIN.GameData._STRINGDATA_.GetString(8925u), null);
			return;
		}
		
		if(GetItemData != null)
			GetItemData(m_ReturnValue);
	}

	public static PointCollectionBonusItemBoard Create (Transform parent, Vector3 pos, bool bType, string sTitle, uint uItemXID, byte bGetType, int iReturnValue, GetItemDataDelegate func = null)
	{
		// 產生獎勵單獎
		PointCollectionBonusItemBoard _PointCollectionBonusItemBoard = GData.dataLoadManager.LoadObject("PointCollectionBonusItemBoard", "ResGUI/PointCollectionWnd/").GetComponent<PointCollectionBonusItemBoard>();
		_PointCollectionBonusItemBoard.transform.parent = parent;
		_PointCollectionBonusItemBoard.transform.localPosition = pos;
		_PointCollectionBonusItemBoard.m_BoardTitleLabel.text = sTitle;
		_PointCollectionBonusItemBoard.m_ReturnValue = iReturnValue;
		
		// 如果有 設定領取獎勵按鈕的Function
		if(func != null)
		{
			// Without func the button gets no click handler at all.
			UIEventListener.Get(_PointCollectionBonusItemBoard.m_GetRewardBtn).onClick = _PointCollectionBonusItemBoard.OnGetItemData;
			_PointCollectionBonusItemBoard.GetItemData = func;
		}
		
		// 增加拖拉式捲動的元件，讓物品也能拖拉式捲動
		_PointCollectionBonusItemBoard.m_GetRewardBtn.AddComponent<UIDragPanelContents>();
		foreach(GameObject _ItemObj in _PointCollectionBonusItemBoard.m_ItemsObj)
		_ItemObj.AddComponent<UIDragPanelContents>();
		
		NGUITools.SetActive(_PointCollectionBonusItemBoard.gameObject, true);
		_PointCollectionBonusItemBoard.SetData(bType, uItemXID, bGetType);
		return _PointCollectionBonusItemBoard;
	}
	
	public void SetData (bool bType, uint uItemXID, byte bGetType)
	{
		// 取得Item組合的資料
		TELRELIN.GameData._SPECIALITEMDATA_ _SpecailItemData = TELRELIN.GameData._SPECIALITEMDATA_.GetData(uItemXID);
		if(_SpecailItemData == null)
			return;

		// 將此組合內的Item加入Item List
		foreach(int _ItemXID in _SpecailItemData.nItem)
		{
			// The group's item array ends at the first non-positive XID. For example, {101, 205,
			// 0, 300} adds only 101 and 205, so slots 2 to 4 are hidden. New entries are appended
			// to whatever the list already holds.
			if(_ItemXID <= 0)
				break;

			m_ShowItemXID.Add((uint)_ItemXID);
		}
		
		// 調整Item數量、Icon
		for(int i = 0 ; i < 5 ; ++i)
		{
			// Five slots are assumed. A slot is hidden when it has no XID or its XID has no item
			// data.
			if(m_ShowItemXID.Count >= i + 1)
			{
				TELRELIN.GameData._ITEMDATA_ _ItemData = TELRELIN.GameData._ITEMDATA_.GetData(m_ShowItemXID[i]);
				
				if(_ItemData != null)
					m_ItemsPic[i].LoadAndSetIconExbyItemIcon(_ItemData.pIcon, _ItemData.pPath);
				else
					m_ItemsObj[i].SetActive(false);
			}
			else
				m_ItemsObj[i].SetActive(false);
		}

		// bType boards get a red background, a larger title and no reward button, and ReSetType is
		// not applied to them.
		if (bType)
		{
			m_BoardTitleLabel.gameObject.transform.localScale = new Vector3(28f,28f,1f);
			m_BoardBG.LoadAndSetIconExbyAtlas( "Item_list_BG_red" , "ui19" , true );
			m_GetRewardBtn.SetActive(false);
		}
		else
			ReSetType(bGetType);
	}
	
	// 更改獎勵單外觀
	public void ReSetType (byte bGetType)
	{	
		// 設定領取狀況的Icon
		m_GetRewardIsGetBG.gameObject.SetActive(true);
        // The stamp is shown first with region-specific art. Below, it is hidden again only for
        // states 0 and 1.
        if ( GData.CheckCountry_JP() )
        {
            m_GetRewardIsGetBG.LoadAndSetIconExbyAtlas( "Hasget_JP" , "uiWordForJP" , true );
        }
        else if ( GData.CheckCountry_TI() )
        {
            m_GetRewardIsGetBG.LoadAndSetIconExbyAtlas( "Hasget_TI" , "uiWordForTI" , true );
        }
        else
        {
            m_GetRewardIsGetBG.LoadAndSetIconExbyAtlas( "HasGet" , "uiWordForTW" , true );
        }
		
		// 不可領取
		if(bGetType == 0)
		{
			m_BoardBG.LoadAndSetIconExbyAtlas("Item_list_BG_gray", "ui19", true);
			m_GetRewardBG.spriteName = "Get_bonus_off";
			m_GetRewardLabel.color = Color.gray;
			m_GetRewardIsGetBG.gameObject.SetActive(false);
		}
		// 可領取
		else if(bGetType == 1)
		{
			m_BoardBG.LoadAndSetIconExbyAtlas("Item_list_BG_gold", "ui19", true);
			m_GetRewardBG.spriteName = "Get_bonus_on";
			m_GetRewardIsGetBG.gameObject.SetActive(false);
		}
		else
		{
			m_BoardBG.LoadAndSetIconExbyAtlas("Item_list_BG_gold", "ui19", true);
			m_GetRewardBG.spriteName = "Get_bonus_on";
		}
	}
}
