/*
 * A panel that lists the items a draw can give and, when the prefab has an odds grid, each prize
 * tier's chance as a percent. Create loads the JP prefab for JP money or link draws and the
 * default prefab otherwise, stores the panel in m_Self and leaves it hidden. CreateItemObj shows
 * the panel and rebuilds both grids from the given item list and weights. ClearList destroys the
 * old rows before each rebuild and in CloseWnd, which also destroys the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class DrawItemMenuWnd : MonoBehaviour
{
	/// <summary>
	/// The panel most recently built by Create.
	/// </summary>
	public static DrawItemMenuWnd m_Self;
	public UIGrid m_MenuItemObjGrid;
	public UIGrid m_DrawCardOddsGrid;
	public UIDraggablePanel m_DragPanel;
	public List<ItemObj> m_ItemObjList = new List<ItemObj>();
	public List<DrawCardOdds> m_DrawCardOddsList = new List<DrawCardOdds>();
	public enum DrawType
	{
		MONEY = 0,
		LINK = 1,
		POINT = 2,
	}
	public static DrawItemMenuWnd Create(Transform parentTrans,Vector3 localPos,byte currencyType)
	{	
		DrawItemMenuWnd newDrawItemMenuWnd = null;
		if (GData.CheckCountry_JP() 
		    && (currencyType == (byte)DrawType.MONEY
		    || currencyType == (byte)DrawType.LINK))
		{
			newDrawItemMenuWnd = GData.dataLoadManager.LoadObject("DrawItemMenuWnd_JP","ResGUI/ItemWnd/").GetComponent<DrawItemMenuWnd>();
		}
		else
		{
			newDrawItemMenuWnd = GData.dataLoadManager.LoadObject("DrawItemMenuWnd","ResGUI/ItemWnd/").GetComponent<DrawItemMenuWnd>();
		}
		newDrawItemMenuWnd.transform.parent = parentTrans;
		newDrawItemMenuWnd.transform.localPosition = localPos;
		m_Self = newDrawItemMenuWnd;
		NGUITools.SetActive(newDrawItemMenuWnd.gameObject,true);
		// Activated and then hidden at once, so the panel stays hidden until CreateItemObj calls
		// SetActive(true).
		newDrawItemMenuWnd.gameObject.SetActive(false);
		return newDrawItemMenuWnd;
	}

	public void CreateItemObj(DrawItemInfo[] drawItemList,byte drawType,int[] probs)
	{
		// 增加摄像机移动返回键
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL,BackKeys.BackBtnType.DRAW_ITEM_MENU);
		this.gameObject.SetActive(true);
		ClearList();
		// Sum of all the weights; each tier's chance is its weight divided by this total.
		int allProb = 0 ;
		foreach(int prob in probs)
		{
			allProb += prob;
		}
		foreach (var info in drawItemList)
		{
			// Each row is built from a new DB_ITEM_DATA that carries only the item ID.
			DB_ITEM_DATA itemData = new DB_ITEM_DATA();
			itemData.uXID = info.uItemID;
			ItemObj itemObj = ItemObj.Create(m_MenuItemObjGrid.transform,new Vector3(0,0,-10),itemData,OpenItemTip);
			// 隐藏显示物品数量，NEW等角标
			if(itemObj.m_ItemNum != null)
				GameObject.DestroyImmediate(itemObj.m_ItemNum.gameObject);
			if(itemObj.m_NumBg != null)
				GameObject.DestroyImmediate(itemObj.m_NumBg.gameObject);
			if(itemObj.m_NewLabel != null)
				GameObject.DestroyImmediate(itemObj.m_NewLabel.gameObject);
			m_ItemObjList.Add(itemObj);
		}
		if(m_DrawCardOddsGrid != null)
		{
			for(int i = 0 ; i < probs.Length ; i ++)
			{
				// Zero weights get no row, so a set of all-zero weights never divides by a zero
				// total.
				if(probs[i] != 0)
				{
					double realProb = (double)probs[i]/allProb * 100;
					// The percent is rounded to one place with halves away from zero, e.g. weights
					// {1,2} give 33.3 and 66.7; the tier passed on is i+1, counting from 1.
					realProb = Math.Round(realProb,1,MidpointRounding.AwayFromZero);
					m_DrawCardOddsList.Add(DrawCardOdds.Create(m_DrawCardOddsGrid.transform,new Vector3(0,0,-10),i+1,realProb));
				}
			}
			// Both grids are told to reposition after their rows change.
			m_DrawCardOddsGrid.repositionNow = true;
		}
		
		m_MenuItemObjGrid.repositionNow = true;
	}
	public void OpenItemTip(ItemObj obj)
	{
		MainScreen.self.OpenItemTip(obj.m_ItemData);
	}
	public void ClearList()
	{
		foreach (var chara in this.m_ItemObjList)
		{
			// Rows are destroyed at once rather than at the end of the frame, so rows added in the
			// same frame are not laid out alongside them.
			GameObject.DestroyImmediate(chara.gameObject);
		}
		this.m_ItemObjList.Clear();
		if(m_DrawCardOddsGrid != null)
		{
			foreach (var item in m_DrawCardOddsList)
			{
				GameObject.DestroyImmediate(item.gameObject);
			}
			m_DrawCardOddsList.Clear();
		}

	}

	public void CloseWnd()
	{
		ClearList();
		GameObject.DestroyImmediate(this.gameObject);
	}
}
