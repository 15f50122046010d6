/*
 * Shows the paged, server-supplied guild list, with a name filter, page swiping and guild
 * creation. Each page change sends C2M_GetGuildList with a zero-based page and the current filter;
 * the replies arrive in UpdateGuildList, which fills the rows and copies page, page count and
 * filter back from the server. Rows forward drags to DragGrid and presses to PressGrid, which lock
 * a gesture to horizontal or vertical on its first movement and, on release, either animate the
 * grid off-screen and request another page or slide it back. m_Direction and m_bPlayAnim carry
 * this gesture state between those calls.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using TELRELIN.NetworkTasks;

public class GuildListWnd : GeneralWnd<GuildListWnd> 
{
	public List<GuildListObj> m_DragMenuBtns = new List<GuildListObj>();
	
	public UIButton m_CreateGuildBtn;
	
	public UIButton m_RefreshBtn;
	
	public UILabel m_LabelGuildNum;

	public UIInput m_InputStr;
	
	public GameObject m_InputBtn;
	
	public GameObject m_NextBtn;

	public GameObject m_PreviousBtn;

	public UIDraggablePanel m_DragPanel;
	public UIGrid m_DragPanelGrid;
	
	private string m_pFilterStr = string.Empty;
	
	/// <summary>
	/// Zero-based index as last reported by the server; the page label shows it plus one.
	/// </summary>
	private int m_nPage;

	private int m_nMaxPage;

	private bool m_bInit;
	
	// Use this for initialization
	void Start () 
	{
		UIEventListener.Get(m_CreateGuildBtn.gameObject).onClick += OnClickCreateBtn;

		UIEventListener.Get(m_RefreshBtn.gameObject).onClick += RefreshList;

		UIEventListener.Get(m_InputBtn.gameObject).onClick += SetInputStr;
	}

	/// <summary>
	/// Runs every time the window is shown: grid setup happens once, then the filter is cleared and
	/// page 0 requested.
	/// </summary>
	void Init()
	{
		if(!m_bInit)
		{
			m_DragPanelGrid.SetStartValue(true);
			m_bInit = true;
		}

		m_pFilterStr = string.Empty;
		m_InputStr.text =string.Empty;
		ChangePage(0);
		
	}
	#region DragPanel
	/// <summary>
	/// Zero means no direction chosen yet for the current press; right means horizontal paging, up
	/// means vertical scrolling.
	/// </summary>
	public Vector3 m_Direction = Vector3.zero;
	public bool m_bPlayAnim = false;
	
	public void DragGrid(Vector2 delta)
	{
		// With one page there is nothing to swipe to, so the direction stays unset and release
		// does nothing.
		if(m_nMaxPage <= 1)
		{
			return;
		}

		if(m_Direction == Vector3.zero)
		{
			m_Direction = Mathf.Abs(delta.x) > Mathf.Abs(delta.y) ? Vector3.right : Vector3.up ;
		}

		if(m_bPlayAnim)
		{
			return;
		}
		if(m_Direction != Vector3.right)
		{
			return;
		}

		m_DragPanelGrid.transform.localPosition += new Vector3(delta.x,0 , 0);
	}

	public void PressGrid(bool bState)
	{
		if(bState)
		{
			m_Direction = Vector3.zero;
			return;
		}

		Vector3 pos = m_DragPanelGrid.transform.localPosition;
		if(m_Direction == Vector3.right)
		{
			m_bPlayAnim = true;
			// A horizontal drag of at least 120 units changes page, and a positive x counts as
			// next; released at x = -150 the grid slides to -1550 and the previous page is
			// requested.
			if(Mathf.Abs(pos.x) >= 120)
			{
				StartCoroutine(ScrollPageCo(pos.x >= 0));
			}	
			else 
			{
				StartCoroutine("BackToPointCo");
			}
		}
	}
	
	System.Collections.IEnumerator ScrollPageCo(bool bNext)
	{
		GData.soundManager.PlaySound("click_page", "ResDATA/SOUND", true);
		Vector3 startPos = m_DragPanelGrid.transform.localPosition;
		Vector3 endPos = startPos + new Vector3(bNext ? 1400 : -1400,0,0);
		
		float fStartTime = Time.time;
		float fPlayTime = 0.5f;
		
		// Vector3.Lerp clamps t, so overshooting 1 on the last frame still lands on endPos.
		while(fStartTime+fPlayTime >= Time.time)
		{	
			float t = (Time.time - fStartTime) / fPlayTime;
			m_DragPanelGrid.transform.localPosition = Vector3.Lerp(startPos,endPos,t);
			
			yield return new WaitForEndOfFrame();
		}
		m_bPlayAnim = false;

		// The grid is left off-screen until the new page's reply resets it to x = 0.
		ChangePage(bNext);
		yield break;
	}

	IEnumerator BackToPointCo()
	{
		Vector3 startPos = m_DragPanelGrid.transform.localPosition;
		Vector3 endPos = new Vector3(0,startPos.y,startPos.z);
		
		float fStartTime = Time.time;
		float fPlayTime = 0.3f;
		
		while(fStartTime+fPlayTime > Time.time)
		{	
			float t = (Time.time - fStartTime) / fPlayTime;
			m_DragPanelGrid.transform.localPosition = Vector3.Lerp(startPos,endPos,t);
			
			yield return new WaitForEndOfFrame();
		}

		m_bPlayAnim = false;
		yield break;
	}
	#endregion
	void OnClickCreateBtn(GameObject obj)
	{
		// Players below level 10 get a note instead of the name prompt.
		if(GData.PlayerParams.m_SelfData.nLevel < 10)
		{
			
			MainScreen.SendNote( string.Format(_STRINGDATA_.GetString(5705),"10"));
			return;
		}
		
		// Name length limit per region; a region that matches none keeps 0 as passed to InputWnd.
		int maxLen = 0;
		if(GData.CheckCountry_CH())
		{
			maxLen = 8;
		}
		else if(GData.CheckCountry_TW())
		{
			maxLen = 8;
		}
		else if(GData.CheckCountry_JP())
		{
			maxLen = 8;
		}
		else if(GData.CheckCountry_TI())
		{
			maxLen = 60;
		}
		
		InputWnd.Create(MainScreen.self.transform, new Vector3(0, 0, -1510), _STRINGDATA_.GetString(5480),_STRINGDATA_.GetString(5481),_STRINGDATA_.GetString(5482),CreateConfirem, null, maxLen);
	}
	
	void CreateConfirem(string pGuildName)
	{
		if(_GAMEDATA_.IsSpecialWord(pGuildName))
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), _STRINGDATA_.GetString(5605));
			return ;
		}
		
		if(Utility.IsSQLFilterWord(pGuildName))
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), _STRINGDATA_.GetString(52));
			return ;
		}
		
		// An empty name is rejected here as well; only a name passing all three checks is sent.
		if(TELRELIN.GameData._GAMEDATA_.IsFilterWord(pGuildName) || TELRELIN.GameData._GAMEDATA_.IsReservedWord(pGuildName) || pGuildName == string.Empty)
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), _STRINGDATA_.GetString(5605));
			return ;
		}
		
		NetworkTask.PostPacket(new C2M_CreateGuild() { pName = pGuildName});
	}
	
	public void CreateSuccess()
	{
		// Pops the back-key entry only when the list window is on top, before switching to the
		// guild window.
		if(MainScreen.self.m_BackKeys.GetChildType() == BackKeys.BackBtnType.GUILD_LIST_WND)
		{
			MainScreen.self.m_BackKeys.RemoveOneWnd();
		}
		MainScreen.self.EnterGuildWnd();
		AlertWnd.Create(MainScreen.self.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5478));
	}
	
	void RefreshList(GameObject obj)
	{
		m_pFilterStr = string.Empty;
		ChangePage(m_nPage);
	}

	void SetInputStr(GameObject go)
	{
		m_pFilterStr = m_InputStr.text ;
		ChangePage(0);
	}

	void ChangePage(bool bNext)
	{
		if(bNext)
		{
			// Pages wrap: with 5 pages, next from index 4 gives (4+1+5)%5 = 0 and previous from 0
			// gives (0-1+5)%5 = 4.
			ChangePage((m_nPage + 1 + m_nMaxPage) % m_nMaxPage);
		}
		else 
		{
			ChangePage((m_nPage - 1 + m_nMaxPage) % m_nMaxPage);
		}
	}
	void ChangePage(int nPage)
	{
		NetworkTask.PostPacket(new C2M_GetGuildList() { nPage = nPage,pFilterStr = m_pFilterStr});
	}

	public void UpdateGuildList(M2C_GuildAsk ptl)
	{
		if(ptl == null)
		{
			return ;
		}
		// Reuses the rows built by the other overload, hiding any row past the returned entries
		// instead of rebuilding.
		for(int i = 0 ; i< m_DragMenuBtns.Count ; i++)
		{
			if(i >= ptl.UpdateGuildList.guildInfo.Length)
			{
				m_DragMenuBtns[i].gameObject.SetActive(false);
				continue;
			}
			
			m_DragMenuBtns[i].gameObject.SetActive(true);
			m_DragMenuBtns[i].UpdateData(ptl.UpdateGuildList.guildInfo[i],this);
		}
		m_pFilterStr = ptl.UpdateGuildList.pFilterStr;
		m_InputStr.text = ptl.UpdateGuildList.pFilterStr;
		m_nPage = ptl.UpdateGuildList.nPage;
		m_nMaxPage = ptl.UpdateGuildList.nMaxPages;

		if(m_nMaxPage == 1)
		{
			m_NextBtn.SetActive(false);
			m_PreviousBtn.SetActive(false);
		}
		else 
		{
			m_NextBtn.SetActive(true);
			m_PreviousBtn.SetActive(true);
		}
		m_LabelGuildNum.text = (m_nPage+1) + "/" + m_nMaxPage;
		m_DragPanelGrid.Reposition();
	}
	
	public void UpdateGuildList(M2C_GetGuildList ptl)
	{
		if(ptl == null)
		{
			return ;
		}

		if(m_DragMenuBtns != null)
		{
			foreach(GuildListObj obj in m_DragMenuBtns)
			{
				if(obj != null)
				{
					// DestroyImmediate takes the old rows out of the grid's children at once, so
					// Reposition below lays out only the new ones.
					DestroyImmediate(obj.gameObject);
				}
			}
			m_DragMenuBtns.Clear();
		}

		// Undoes any offset left by a swipe animation.
		m_DragPanelGrid.transform.localPosition = new Vector3(0 , 0, 0);
		// Always builds 20 rows; rows past the returned entries are added to the grid without
		// being filled.
		for(int i = 0 ; i < 20 ; i++)
		{
			GuildListObj list = GData.dataLoadManager.LoadObject("GuildListObj","ResGUI/GuildWnd/").GetComponent<GuildListObj>();
			
			list.transform.parent = m_DragPanelGrid.transform;
			list.transform.localPosition = new Vector3(0 ,0 ,-1 );
			list.m_DragContent.draggablePanel = m_DragPanel;
			
			if(i < ptl.guildInfo.Length)
			{
				NGUITools.SetActive(list.gameObject,true);
				list.UpdateData(ptl.guildInfo[i],this);
			}
			m_DragMenuBtns.Add(list);
		}
		m_DragPanelGrid.Reposition();
		
		m_pFilterStr = ptl.pFilterStr;
		m_InputStr.text = ptl.pFilterStr;
		m_nPage = ptl.nPage;
		m_nMaxPage = ptl.nMaxPages;
		
		if(m_nMaxPage == 1)
		{
			m_NextBtn.SetActive(false);
			m_PreviousBtn.SetActive(false);
		}
		else 
		{
			m_NextBtn.SetActive(true);
			m_PreviousBtn.SetActive(true);
		}
		m_LabelGuildNum.text = (m_nPage+1) + "/" + m_nMaxPage;
	}

	public GuildInfo[] SortGuildList(GuildInfo[] original)
	{
		// LINQ's OrderByDescending is stable, so the last key becomes primary: active guilds
		// first, then mission-complete, then level, then member count.
		return original.ToList().OrderByDescending(r => r.nNum).OrderByDescending(r=>r.cLevel).OrderByDescending(r=>r.bMissionComplete).OrderByDescending(r=>r.bActivity).ToArray();
	}

	public int GetPage()
	{
		return m_nPage;
	}

	public void ObjShow(bool bShow)
	{
		// Showing also resets the filter and requests page 0 through Init; hiding only deactivates
		// the window.
		if(bShow)
		{
			if(!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
			MainScreen.self.ChangeTitleAndBg("mainscreen_bg_green","ui01");	
			Init();
		}
		else 
		{
			if(!gameObject.activeSelf)
			{
				return;
			}
			gameObject.SetActive(false);
		}
	}
	
}
