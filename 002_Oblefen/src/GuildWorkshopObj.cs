/*
 * One button in the guild workshop list, holding one workshop data entry and whether it is
 * unlearned. Clicking it opens the owning window's menu for that entry. GetSortNum and
 * GetWorkShopDataID feed the window's filters and sort names, and both return 0 before any data is
 * set. UpdateData draws the icon, name and level, greys the book for unlearned entries and shows a
 * lock when the player cannot learn the entry. UpdateSelf re-reads the player's highest learned
 * level of this tech line and redraws when it differs.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;


public class GuildWorkshopObj : MonoBehaviour 
{
	public GuildWorkShopWnd m_GuildWorkShopWnd;
	public UISprite m_book;
	public UILabel m_NAME;
	public UILabel m_Level;
	public UIDragPanelContents m_DragPanelContents;
	public GameObject m_LockObj;
	public UISprite m_BaseSprite;
	bool m_bUnlearn;
	private _WORKSHOPDATA_ m_WorkShopData;

	private void Start()
	{
		UIEventListener.Get (gameObject).onClick += OnClickEvt;
	}

	private void OnClickEvt(GameObject go)
	{
		if (null != m_GuildWorkShopWnd && m_WorkShopData != null) 
		{
			m_GuildWorkShopWnd.OpenWorkShopMenu(m_WorkShopData, m_bUnlearn);
		}
	}

	public byte GetSortNum()
	{
		if (null != m_WorkShopData) 
		{
			return m_WorkShopData.cSort;
		}
		else
		{
			return 0;
		}
	}

	public uint GetWorkShopDataID()
	{
		if (null != m_WorkShopData) 
		{
			return m_WorkShopData.id;
		}
		else
		{
			return 0;
		}
	}

	public void UpdateSelf()
	{
		if (null == m_WorkShopData)
			return;

		// A result of 0 means nothing in the line is learned, so only the lock state is refreshed.
		// An unchanged learned id also returns early.
		uint nMaxTechID = GData.PlayerParams.GetMaxLevelTechID (m_WorkShopData.uTech);
		if (0 == nMaxTechID)
			UpdateLockObj ();

		if (0 == nMaxTechID || (m_WorkShopData.id == nMaxTechID && !m_bUnlearn))
			return;

		_WORKSHOPDATA_ workShopData = _GAMEDATA_<uint,_WORKSHOPDATA_>.GetData(nMaxTechID);
		if (null != workShopData) 
		{
			UpdateData (workShopData, false);
		} 
		else 
		{
			// With no data for the learned id, the line's first level is shown as unlearned, so
			// 1205 becomes 1201.
			UpdateData(_GAMEDATA_<uint,_WORKSHOPDATA_>.GetData(nMaxTechID / 100 * 100 + 1), true);
		}
	}

	public void UpdateData(_WORKSHOPDATA_ workShopData, bool bUnlearn)
	{
		if (null == workShopData)
			return;

		m_WorkShopData = workShopData;
		m_bUnlearn = bUnlearn;

		// The icon sprite name is built from pPic, so pPic "x" gives "work_x_on".
		m_book.spriteName = "work_" + m_WorkShopData.pPic + "_on";
		m_NAME.text = workShopData.pName;

		if(!bUnlearn)
		{
			m_Level.text = workShopData.uLv.ToString();
			m_book.ChangeParentColor();
			NGUITools.SetActive(m_LockObj, false);
			m_BaseSprite.ChangeParentColor();
		}
		else
		{
			m_Level.text = "0";
			m_book.ChangeGray();
			
			if(!GData.PlayerParams.CanLearnWorkShop(m_WorkShopData.id))
			{
				NGUITools.SetActive(m_LockObj, true);
				m_BaseSprite.ChangeGray();
			}
			else
			{
				NGUITools.SetActive(m_LockObj, false);
				m_BaseSprite.ChangeParentColor();
			}
		}
		
		UpdateLockObj();
	}

	private void UpdateLockObj()
	{
		if(!m_bUnlearn)
		{
			NGUITools.SetActive(m_LockObj, false);
			m_BaseSprite.ChangeParentColor();
		}
		else
		{
			if(!GData.PlayerParams.CanLearnWorkShop(m_WorkShopData.id))
			{
				NGUITools.SetActive(m_LockObj, true);
				m_BaseSprite.ChangeGray();
			}
			else
			{
				NGUITools.SetActive(m_LockObj, false);
				m_BaseSprite.ChangeParentColor();
			}
		}
	}
}
