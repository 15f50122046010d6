/*
 * Shows a reward board with up to five item icons, a title and a claim button whose look follows
 * the claim state. Create loads the board prefab, lets it and its children drag the enclosing
 * panel, stores the item data, the flags and the click callback, then activates it. Clone adds a
 * second component to an existing board's GameObject that reuses its widget references. SetData
 * must be called after these fields are set: it fills the item id list and lays out the icons,
 * then either hides the button or styles it through ReSetType. Clicking an icon opens that item's
 * tip, and clicking the button passes this board to the stored callback, but only while the
 * component is enabled.
 */
using UnityEngine;
using System;
using TELRELIN.GameData;
using System.Collections.Generic;

public class ChallengeBonusItemBoard : GeneralWnd<ChallengeBonusItemBoard>
{
	public delegate void ClickGetItem(ChallengeBonusItemBoard HeroObj);
	
	public UISprite m_BoardBG;
	public UILabel m_BoardTitleLabel;
	public GameObject[] m_ItemsObj;
	public UISprite[] m_ItemsPic;
	public GameObject m_GetRewardBtn;
	public UISprite m_GetRewardBG;
	public UILabel m_GetRewardLabel;
	public UISprite m_GetRewardIsGetBG;
	public _SPECIALITEMDATA_ m_SpecialItemData;
	public Vector3 m_Center;
	
	public GameObject m_SelfObj;
	
	/// <summary>
	/// SetData appends to this list and nothing clears it, so a second SetData call adds the same
	/// ids again while the icons still come from the first five entries.
	/// </summary>
	List<uint> m_ShowItemXID = new List<uint>();
	public bool bShowGetBtn;
	public byte bGetType;
	public ClickGetItem m_ClickGetItem;

	void Start ()
	{
		UIEventListener.Get(m_GetRewardBtn).onClick += OnGetItem;
		foreach (GameObject obj in m_ItemsObj)
		{
			UIEventListener.Get(obj).onClick += OnShowItemDetail;
		}
		// Assigning with = replaces the handler list that the += above just extended, so OnGetItem
		// ends up registered once and any handler added earlier on this button is dropped.
		UIEventListener.Get(m_GetRewardBtn.gameObject).onClick = OnGetItem;
	}
	
	private void OnGetItem(GameObject obj)
	{
		if(enabled)
		{
			// Requires m_ClickGetItem to have been set by Create or Clone.
			m_ClickGetItem(this);
		}
	}
	
	private void OnShowItemDetail(GameObject obj)
	{
		if(enabled)
		{
            // The clicked object's position in m_ItemsObj picks the matching item id: clicking the
            // third icon gives index 2 and the third id. Only icons that SetData activated have an
            // id behind them, so the index stays inside the list.
            MainScreen.self.OpenItemTip(m_ShowItemXID[Array.IndexOf(m_ItemsObj, obj)]);
		}
	}
	
	public static ChallengeBonusItemBoard Create(Transform Parent, Vector3 Pos
        , _SPECIALITEMDATA_ cItemData, bool showBtn, byte GetType, ClickGetItem clickGet)
	{
		ChallengeBonusItemBoard cGO = GData.dataLoadManager.LoadObject("ChallengeBonusItemBoard", "ResGUI/ChallengeWnd/").GetComponent<ChallengeBonusItemBoard>();
		cGO.transform.parent = Parent;
		cGO.transform.localPosition = Pos;
		cGO.m_Center = Pos;
		
		// UIDragPanelContents on the board, its button and each icon lets a drag that starts on
		// any of them scroll the parent panel.
		cGO.m_SelfObj.AddComponent<UIDragPanelContents>();
		cGO.m_GetRewardBtn.AddComponent<UIDragPanelContents>();
		foreach (GameObject obj in cGO.m_ItemsObj)
		{
			obj.AddComponent<UIDragPanelContents>();
		}
		
		cGO.m_SpecialItemData = cItemData;
		cGO.bShowGetBtn = showBtn;
		cGO.bGetType = GetType;
		cGO.m_ClickGetItem = clickGet;
		NGUITools.SetActive(cGO.gameObject, true);
		return cGO;
	}
	
	public static ChallengeBonusItemBoard Clone(ChallengeBonusItemBoard src, Vector3 Pos
        , _SPECIALITEMDATA_ cItemData, bool showBtn, byte GetType, ClickGetItem clickGet)
	{
		// Clone does not duplicate the GameObject: both components drive the same widgets. It
		// neither activates the object, adds drag handling nor moves it; Pos is only stored in
		// m_Center.
		ChallengeBonusItemBoard cCB = src.gameObject.AddComponent<ChallengeBonusItemBoard>();
		
		cCB.m_SelfObj = src.m_SelfObj;
		cCB.m_BoardBG = src.m_BoardBG;
		cCB.m_BoardTitleLabel = src.m_BoardTitleLabel;
		cCB.m_ItemsObj = src.m_ItemsObj;
		cCB.m_ItemsPic = src.m_ItemsPic;
		cCB.m_GetRewardBtn = src.m_GetRewardBtn;
		cCB.m_GetRewardBG = src.m_GetRewardBG;
		cCB.m_GetRewardLabel = src.m_GetRewardLabel;
		
		cCB.m_GetRewardIsGetBG = src.m_GetRewardIsGetBG;
		
		cCB.m_SpecialItemData = cItemData;
		cCB.bShowGetBtn = showBtn;
		cCB.bGetType = GetType;
		
		cCB.m_Center = Pos;
		
		cCB.m_ClickGetItem = clickGet;
		
		return cCB;
	}
	
	public void SetData()
	{
		if (!enabled)
		{
			return;
		}
		foreach (int it in m_SpecialItemData.nItem)
		{
			m_ShowItemXID.Add((uint)it);
		}
		
		// There are exactly five slots, so m_ItemsObj and m_ItemsPic need at least five entries.
		// With three ids, slots 0 to 2 show icons whose item data is found and slots 3 and 4 are
		// hidden.
		for (int i = 0; i < 5; ++i)
		{
			if (m_ShowItemXID.Count >= (i + 1))
			{
				_ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_ShowItemXID[i]);
				if (itemData != null)
				{
					m_ItemsPic[i].LoadAndSetIconExbyItemIcon(itemData.pIcon, itemData.pPath);
					m_ItemsObj[i].SetActive(true);
				}
				else
				{
					m_ItemsObj[i].SetActive(false);
				}
			}
			else
			{
				m_ItemsObj[i].SetActive(false);
			}
		}
		
		// When bShowGetBtn is true the claim button is hidden and the background turns red;
		// otherwise ReSetType styles the button from bGetType.
		if (bShowGetBtn)
		{
			m_BoardTitleLabel.text = m_SpecialItemData.pComment;
			m_BoardBG.LoadAndSetIconExbyAtlas("Item_list_BG_red", "ui19", true);
			m_GetRewardBtn.SetActive(false);
		}
		else
		{
			m_BoardTitleLabel.text = m_SpecialItemData.pComment;
			ReSetType(bGetType);
		}
	}
	
	/// <summary>
	/// The parameter shadows the field, so bGetType stays unchanged. The claimed stamp is first
	/// shown with a region-specific sprite, then state 0 gives a gray background with the off
	/// button and no stamp, 1 gives gold with the on button and no stamp, and any other value gives
	/// gold with the on button and the stamp kept visible.
	/// </summary>
	public void ReSetType(byte bGetType)
	{
		if (!enabled)
		{
			return;
		}

        m_GetRewardIsGetBG.gameObject.SetActive(true);
        if (GData.CheckCountry_JP())
        {
            m_GetRewardIsGetBG.LoadAndSetIconExbyAtlas("Hasget_JP", "uiWordForJP", true);
        }
        else if (GData.CheckCountry_TI())
        {
            m_GetRewardIsGetBG.LoadAndSetIconExbyAtlas("Hasget_TI", "uiWordForTI", true);
        }
        else
        {
            m_GetRewardIsGetBG.LoadAndSetIconExbyAtlas("HasGet", "uiWordForTW", true);
        }
        
		if (bGetType == 0)
		{
			m_BoardBG.LoadAndSetIconExbyAtlas("Item_list_BG_gray", "ui19", true);
            m_GetRewardBG.spriteName = "Get_bonus_off";
			m_GetRewardLabel.color = Color.gray;
            m_GetRewardIsGetBG.gameObject.SetActive(false);
		}
		else if (bGetType == 1)
		{
			m_BoardBG.LoadAndSetIconExbyAtlas("Item_list_BG_gold", "ui19", true);
            m_GetRewardBG.spriteName = "Get_bonus_on";
			m_GetRewardLabel.color = new Color(0.98f,0.94f,0.5f,1.0f);
            m_GetRewardIsGetBG.gameObject.SetActive(false);
		}
		else
		{
			m_BoardBG.LoadAndSetIconExbyAtlas("Item_list_BG_gold", "ui19", true);
			m_GetRewardLabel.color = new Color(0.98f,0.94f,0.5f,1.0f);
            m_GetRewardBG.spriteName = "Get_bonus_on";
            m_GetRewardIsGetBG.gameObject.SetActive(true);
		}
	}
}
