/*
 * Detail panel for a chosen combine recipe. SetData shows an ordinary item, and SetEquipData shows
 * equipment with its type, its job icon and stat cap lights. Both set CombineWnd's m_LimitItem
 * from the recipe and rebuild the ingredient list through SetNeedItem. The confirm button moves
 * CombineWnd to hero choice or to the after-choice step and closes this panel. The cancel button
 * steps back through the back-key stack.
 */
using UnityEngine;
using TELRELIN.GameData;
using System.IO;
using System.Collections.Generic;

public class CombineItemData : GeneralWnd<CombineItemData>
{
    public UILabel m_ItemName;
    public UISprite m_Icon;
    public UILabel m_Comment;
	public UILabel m_EquipTitle;
	public UISprite m_HeroEquipType;

	public _ITEMDATA_ m_ItemData;
	public _EQUIPDATA_ m_EquipData;

	public GameObject m_btn1;
	public GameObject m_btn2;
    
    List<CombineItemObj> m_CombineItemObjList = new List<CombineItemObj>();

    public bool m_CheckLimit;

	public GameObject m_EquipObj;
	public GameObject m_ItemCommon;
	public Transform[] m_HeroEquipStatusArea;
	public UIGrid[] m_HeroEquipStatusAreaGrid;
	public UIGrid m_Grid;

	void Start()
	{
		if(m_btn2 != null)
			UIEventListener.Get(m_btn2.gameObject).onClick += OnItemClick;
		if(m_btn1 != null)
			UIEventListener.Get(m_btn1.gameObject).onClick += OnItemClick1;
	}

    /// <summary>
    /// Plain-item mode: the equipment block is hidden and the common item block is shown.
    /// </summary>
    public void SetData(_COMBINEDATA_ itemData)
    {
		m_EquipObj.SetActive(false);
		m_ItemCommon.SetActive(true);

        // A nonzero uLimitCharID marks the recipe as restricted to certain heroes, which
        // OnItemClick later uses to force hero selection.
        CombineWnd.m_Self.m_LimitItem = itemData.uLimitCharID != 0 ? true : false;
        
        m_ItemData = _ITEMDATA_.GetData(itemData.uCombineItemID);
        
        m_Icon.LoadAndSetIconExbyItemIcon(m_ItemData.pIcon, m_ItemData.pPath);
        m_ItemName.text = m_ItemData.pName;
        m_Comment.text = m_ItemData.pComment;
        SetNeedItem(itemData);
    }

    /// <summary>
    /// Earlier ingredient cells are destroyed at once, so the grid will not reposition them again.
    /// One cell is created for each nonzero entry in uItemID, with nNums at the same index as the
    /// required count. Zero entries are skipped, so the cell count can be lower than the array
    /// length.
    /// </summary>
    void SetNeedItem(_COMBINEDATA_ itemData)
    {
        foreach (CombineItemObj CombineItemViewObj in m_CombineItemObjList)
        {
            GameObject.DestroyImmediate(CombineItemViewObj.gameObject);
        }
        m_CombineItemObjList.Clear();
        for (int i = 0; i < itemData.uItemID.Length; i++)
        {
            if (itemData.uItemID[i] != 0)
            {
				CombineItemObj newObj = CombineItemObj.Create(m_Grid.transform, new Vector3(-232, 108,-1), itemData.uItemID[i], itemData.nNums[i], ClickItem);
                newObj.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                m_CombineItemObjList.Add(newObj);
            }
        }
		// Sorting makes the grid order cells by object name, which CombineItemObj.Create sets to
		// the item id, rather than by creation order.
		m_Grid.sorted = true;
		m_Grid.Reposition();
    }
    void ClickItem(CombineItemObj obj)
    {
        MainScreen.self.OpenItemTip(obj.m_ItemData);
    }

	public void SetEquipData(_COMBINEDATA_ ItemData)
	{
		m_EquipObj.SetActive(true);
		m_ItemCommon.SetActive(false);

		_ITEMDATA_ ItemDataDB = _ITEMDATA_.GetData(ItemData.uCombineItemID);
		m_ItemData = ItemDataDB;

        CombineWnd.m_Self.m_LimitItem = ItemData.uLimitCharID != 0 ? true : false;
		// The item's nSPVal is used as the key into the equipment table.
		m_EquipData = _EQUIPDATA_.GetData((uint)m_ItemData.nSPVal);

		m_Icon.LoadAndSetIconExbyItemIcon(m_ItemData.pIcon, m_ItemData.pPath);

		//清除有需求的兵装属性
		for (int i = 0; i < m_HeroEquipStatusAreaGrid.Length; i++)
		{
			// Destroy is deferred until the end of the frame, so childCount stays fixed while the
			// loop runs. DetachChildren then unparents the dying objects at once, so the new
			// lights below are not laid out next to them.
			if (m_HeroEquipStatusAreaGrid[i].transform.childCount != 0)
			{
				for (int j = 0; j < m_HeroEquipStatusAreaGrid[i].transform.childCount; j++)
				{
					GameObject destroyObj = m_HeroEquipStatusAreaGrid[i].transform.GetChild(j).gameObject;
					GameObject.Destroy(destroyObj);
				}
				m_HeroEquipStatusAreaGrid[i].gameObject.transform.DetachChildren();
			}
		}

		//装备类型
		switch (m_EquipData.cType)
		{
			case 1:
                m_EquipTitle.text = _STRINGDATA_.GetString(1241);
                break;
			case 2:
                m_EquipTitle.text = _STRINGDATA_.GetString(1274);
				break;
		}

		// Attributes 1 to 3 choose the red, green or blue job icon; any other value keeps the
		// previous icon.
		switch (m_EquipData.cAttrib)
		{
			case 1:
				m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01");
				break;
			case 2:
				m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01");
				break;
			case 3:
				m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01");
				break;
		}

		m_ItemName.text = m_ItemData.pName;

		// Rows 0 to 3 show the ATK, DEF, HP and CRIT caps, with one light per point. A uDEFCap of
		// 3, for example, creates lights 0, 1 and 2 in row 1. Rows past index 3 get no lights but
		// are still repositioned.
		for (int i = 0; i < m_HeroEquipStatusArea.Length; i++)
		{
			switch (i)
			{
				case 0:
					for (uint j = 0; j < m_EquipData.uATKCap; j++)
					{
                        StatusLight.Create(m_HeroEquipStatusArea[i], 0, j, false);
					}
					m_HeroEquipStatusAreaGrid[i].Reposition();
					break;
				case 1:
					for (uint j = 0; j < m_EquipData.uDEFCap; j++)
					{
                        StatusLight.Create(m_HeroEquipStatusArea[i], 0, j, false);
					}
					m_HeroEquipStatusAreaGrid[i].Reposition();
					break;
				case 2:
					for (uint j = 0; j < m_EquipData.uHPCap; j++)
					{
                        StatusLight.Create(m_HeroEquipStatusArea[i], 0, j, false);
					}
					m_HeroEquipStatusAreaGrid[i].Reposition();
					break;
				case 3:
					for (uint j = 0; j < m_EquipData.uCRITCap; j++)
					{
                        StatusLight.Create(m_HeroEquipStatusArea[i], 0, j, false);
					}
					m_HeroEquipStatusAreaGrid[i].Reposition();
					break;

			}
			m_HeroEquipStatusAreaGrid[i].Reposition();
		}
		SetNeedItem(ItemData);
	}
    /// <summary>
    /// Confirm button. A restricted recipe always clears any earlier hero choice and opens hero
    /// selection. Otherwise hero selection opens only when no hero is chosen yet (id 0), and the
    /// after-choice step opens when one is. The matching back-key entry is pushed in each case
    /// before this panel destroys itself.
    /// </summary>
    void OnItemClick(GameObject obj)
    {
        GData.soundManager.PlayClickNext();

        if (CombineWnd.m_Self.m_LimitItem)
        {
            CombineWnd.m_Self.m_ChoiceHeroID = 0;
            CombineWnd.m_Self.ChangeCombinType(CombineWnd.CombineType.CHOICEHERO);
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINE_WND, BackKeys.BackBtnType.COMBINECHOICEHERO);
        }
        else
        {
            if (CombineWnd.m_Self.m_ChoiceHeroID == 0)
            {
                CombineWnd.m_Self.ChangeCombinType(CombineWnd.CombineType.CHOICEHERO);
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINE_WND, BackKeys.BackBtnType.COMBINECHOICEHERO);
            }
            else
            {
                CombineWnd.m_Self.ChangeCombinType(CombineWnd.CombineType.AFTERCHOICE);
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINE_WND, BackKeys.BackBtnType.COMBINEAFTERCHOICE);
            }
        }

        DestroyWnd();
    }
    /// <summary>
    /// Cancel button: leaves navigation to the back-key stack instead of closing the panel
    /// directly.
    /// </summary>
    void OnItemClick1(GameObject obj)
    {
        GData.soundManager.PlayClickCancel();

        MainScreen.self.m_BackKeys.PlayBack();
    }
}
