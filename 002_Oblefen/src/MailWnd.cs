/*
 * Drives the mail window. It builds a fixed pool of 100 mail rows once and asks the game server
 * for a page of mail. When the M2C_LoadMailList reply comes back through UpdateMailList, it sorts
 * the titles newest first and fills the rows for the current page. Horizontal drags slide the list
 * to the next or previous page using the cached list, with no new request. It also coordinates the
 * separate read and write panels, keeps their entries on the shared back-key stack and turns
 * server results into panel changes and alerts; m_bPlayAnim blocks button handlers during a page
 * slide and m_bLoading blocks overlapping list loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class MailWnd : MonoBehaviour {

	/// <summary>
	/// When true, both the list request and the display are limited to unread mail; the unread
	/// button toggles it and Open resets it to false.
	/// </summary>
	[HideInInspector]
	public bool m_bUnReadOnly;
	/// <summary>
	/// The page shown, counted from 1; UpdateMailList overwrites it with the page from each list
	/// reply.
	/// </summary>
	[HideInInspector]
	public int m_nPage = 1;
	/// <summary>
	/// UpdateMailList sets this to the total count divided by 100, rounded up, so it is 0 when
	/// there is no mail.
	/// </summary>
	[HideInInspector]
	public int m_nMaxPage = 1;
	[HideInInspector]
	public int m_nTotalCnt = 0;
	/// <summary>
	/// A name to prefill in the write panel; SetWriteReceiver copies it once and then empties it.
	/// </summary>
	[HideInInspector]
	public string m_Receiver = string.Empty;

	/// <summary>
	/// The mail open in the read panel, or null when none is open; it is cleared when that mail is
	/// deleted or the write panel is opened.
	/// </summary>
	[HideInInspector]
	public DB_MAIL m_MailData;

	public GameObject m_LeftArea;
	public MailWrite m_MailWrite;
	public MailRead m_MailRead;
	public UIPanel m_MailListPanel;
	public UIDraggablePanel m_MailList;
	public GameObject m_AllCheckBtn;
	public GameObject m_AllCheckBtnSprite;
	public GameObject m_AllDeleteBtn;
	public GameObject m_UnReadBtn;
	public GameObject m_WriteMailBtn;
	public GameObject m_AssignArrowL;
	public GameObject m_AssignArrowR;
	
	public UILabel m_MailPage;
	public UILabel m_MailBtnLabel;
	public UISprite m_MailBtnPic;
	public UISprite m_DeleteBtnPic;

	/// <summary>
	/// The pool of 100 rows created in Init; every loop in this class indexes rows 0 to 99, so the
	/// pool must be filled before any handler runs.
	/// </summary>
	List<MailObj> m_MailObjList = new List<MailObj>();

	[HideInInspector]
	public bool m_bLoading = false;
	[HideInInspector]
	private bool m_bInit = false;
	[HideInInspector]
	public bool m_bPlayAnim = false;
	[HideInInspector]
	public bool m_bShow = false;
	[HideInInspector]
	public TweenPosition m_RightArea;
	
	/// <summary>
	/// The last list received or rebuilt, sorted newest first; page turns slice it locally.
	/// </summary>
	private DB_MAIL_TITLE[] m_DBMailList;

	#region obj
	/// <summary>
	/// The body runs only once per instance. The read and write panels are loaded only when not
	/// already assigned, then parked under this window at z -100 with their main part at
	/// MailShow.vHide and left inactive. Rows are stacked 125 units apart starting at y 259, so row
	/// 0 sits at 259, row 1 at 134 and row 99 at -12116.
	/// </summary>
	private void Init()
	{
		if (m_bInit == false)
		{
			if (m_MailRead == null)
			{
				m_MailRead = GData.dataLoadManager.LoadObject("MailRead", "ResGUI/MailWnd/").GetComponent<MailRead>();
				m_MailRead.transform.parent = transform;
				m_MailRead.transform.localPosition = new Vector3(0f, 0f, -100f);

				m_MailRead.m_Main.transform.localPosition = MailShow.vHide;
				NGUITools.SetActive(m_MailRead.gameObject, true);
				m_MailRead.gameObject.SetActive(false);
				m_MailRead.m_MailWnd = this;
			}
			if (m_MailWrite == null)
			{
				m_MailWrite = GData.dataLoadManager.LoadObject("MailWrite", "ResGUI/MailWnd/").GetComponent<MailWrite>();
				m_MailWrite.transform.parent = transform;
				m_MailWrite.transform.localPosition = new Vector3(0f, 0f, -100f);

				m_MailWrite.m_Main.transform.localPosition = MailShow.vHide;
				NGUITools.SetActive(m_MailWrite.gameObject, true);
				m_MailWrite.gameObject.SetActive(false);
			}
			for (int n = 0; n < 100; ++n)
			{
				MailObj obj =  GData.dataLoadManager.LoadObject("MailObj", "ResGUI/MailWnd/").GetComponent<MailObj>();
				obj.transform.parent = m_MailList.transform;
				obj.transform.localPosition = new Vector3(-10f, 259f - n * 125f, -5f);
				
				NGUITools.SetActive(obj.gameObject, true);
				obj.gameObject.SetActive(false);
				
				obj.Init(n, this);
				m_MailObjList.Add(obj);
			}
			m_AssignArrowL.SetActive(false);
			m_AssignArrowR.SetActive(false);
			// Drag events call DragList on this object once a horizontal drag reaches 50 units in
			// either direction.
			m_MailList.m_DragOption = UIDraggablePanel.DragOption.OneDirection;
			m_MailList.mDragEvent = "DragList";
			m_MailList.mDragEventTarget = gameObject;
			m_MailList.mCallingDragEventRange = new Vector2(50f, 0);
			m_MailList.m_bCallingFromPositiveX = true;
			m_MailList.m_bCallingFromNegativeX = true;

			UIEventListener.Get(m_AllCheckBtn).onClick += ClickAllCheckBtn;
			UIEventListener.Get(m_AllDeleteBtn).onClick += ClickAllDeleteBtn;

			m_DeleteBtnPic.LoadAndSetIconExbyAtlas("BtnBlack", "ui_common01", true);
			UIEventListener.Get(m_UnReadBtn).onClick += CtrlStatus;
			UIEventListener.Get(m_WriteMailBtn).onClick += ClickWriteMailBtn;
			
			m_AllCheckBtnSprite.SetActive(false);

			m_bInit = true;

			//日本语系下，改变页码数的位置
			m_MailPage.gameObject.transform.localPosition = (GData.CheckCountry_JP())? new Vector3(0,m_MailPage.gameObject.transform.localPosition.y,m_MailPage.gameObject.transform.localPosition.z) :  new Vector3(m_MailPage.gameObject.transform.localPosition.x,m_MailPage.gameObject.transform.localPosition.y,m_MailPage.gameObject.transform.localPosition.z);
		}
	}

	/// <summary>
	/// A leftward drag (negative x) of at least the 50-unit range turns to the next page, and a
	/// rightward drag turns to the previous one; shorter drags do nothing.
	/// </summary>
	public void DragList(Vector2 v2)
	{
		if (v2.x < 0 && Mathf.Abs(v2.x) >= m_MailList.mCallingDragEventRange.x)
		{
			StartCoroutine(ScrollPageCo(true));
		}
		else if (v2.x > 0 && Mathf.Abs(v2.x) >= m_MailList.mCallingDragEventRange.x)
		{
			StartCoroutine(ScrollPageCo(false));
		}
	}

	/// <summary>
	/// Slides the list 1400 units sideways over half a second, then changes page and redraws from
	/// the cached list without a server request. The SpringPanel is removed and the panel disabled
	/// first, so the manual Lerp is the only thing moving the list.
	/// </summary>
	private IEnumerator ScrollPageCo(bool bNext)
	{
		GData.soundManager.PlaySound("click_page", "ResDATA/SOUND", true);

		m_bPlayAnim = true;
		m_MailList.enabled = false;
		UnityEngine.Object.Destroy(m_MailList.GetComponent<SpringPanel>());
		m_AssignArrowL.SetActive(false);
		m_AssignArrowR.SetActive(false);

		Vector3 startPos = m_MailList.transform.localPosition;
		Vector3 endPos = startPos + new Vector3(bNext ? 1400f : -1400f, 0, 0);
		
		float fStartTime = Time.time;
		float fPlayTime = 0.5f;
		while (fStartTime + fPlayTime >= Time.time)
		{
			float t = (Time.time - fStartTime) / fPlayTime;
			m_MailList.transform.localPosition = Vector3.Lerp(startPos, endPos, t);
			yield return new WaitForEndOfFrame();
		}
		m_bPlayAnim = false;

		// Pages wrap around. With m_nMaxPage 3, next goes from 1 to 2, from 2 to 3 (the equality
		// branch) and from 3 to 4 % 3 = 1; previous goes from 1 to 3 and from 3 to 2.
		if (bNext)
			m_nPage = ((m_nPage + 1) != m_nMaxPage) ? (m_nPage + 1)%m_nMaxPage : m_nMaxPage;
		else
			m_nPage = ((m_nPage - 1) != 0) ? (m_nPage - 1)%m_nMaxPage : m_nMaxPage;
	
		LoadMailList(false);
		
		// The drag effect stays off for the frame in which the panel is re-enabled and is restored
		// after that frame.
		m_MailList.dragEffect = UIDraggablePanel.DragEffect.None;
		m_MailList.enabled = true;
		yield return new WaitForEndOfFrame();
		m_MailList.dragEffect = UIDraggablePanel.DragEffect.MomentumAndSpring;
	}

	/// <summary>
	/// Toggles the check marks on rows that hold a mail (ID above 0). If any such row is unchecked,
	/// all of them get checked; if every one was already checked, every row is unchecked. b1 ends
	/// false only in the first case, which then lights the all-check sprite and turns the delete
	/// button purple. With no mail rows, b1 stays true and everything shows unchecked.
	/// </summary>
	private void ClickAllCheckBtn(GameObject obj)
	{
		if (m_bPlayAnim == true)
			return;

		bool b1 = true;
		for (int i = 0; i < 100; ++i)
		{
			MailObj mailObj = m_MailObjList[i];
			if (mailObj.lMailID > 0)
			{
				if (mailObj.m_CheckPic.activeSelf == false)
				{
					b1 = false;
					mailObj.m_CheckPic.SetActive(true);
				}
			}
		}
		if (b1 == true)
		{
			for (int i = 0; i < 100; ++i)
			{
				MailObj mailObj = m_MailObjList[i];
				if (mailObj.m_CheckPic.activeSelf == true)
				{
					mailObj.m_CheckPic.SetActive(false);
				}
			}
		}
		m_AllCheckBtnSprite.SetActive(!b1);

		m_DeleteBtnPic.LoadAndSetIconExbyAtlas((!b1) ? "BtnPurpleSmall" : "BtnBlack", "ui_common01", true);
	}

	/// <summary>
	/// Recomputes the header from the rows. The all-check sprite shows when no mail row is
	/// unchecked, which also holds when there are no mail rows. The delete button turns purple when
	/// at least one row is checked.
	/// </summary>
	public void CheckPic()
	{
		bool b1 = true;
		bool b2 = false;
		for (int i = 0; i < 100; ++i)
		{
			MailObj mailObj = m_MailObjList[i];
			if (mailObj.lMailID > 0)
			{
				if (mailObj.m_CheckPic.activeSelf == false)
				{
					b1 = false;
				}
				else
				{
					b2 = true;
				}
			}
		}
		m_AllCheckBtnSprite.SetActive(b1);
		m_DeleteBtnPic.LoadAndSetIconExbyAtlas((b2)?"BtnPurpleSmall":"BtnBlack", "ui_common01", true);
	}

	/// <summary>
	/// Posts one delete request for all checked mail IDs, and does nothing when none is checked. If
	/// the open mail is among them, it is dropped and the read panel hidden; the list itself is not
	/// changed here.
	/// </summary>
	private void ClickAllDeleteBtn(GameObject obj)
	{
		if (m_bPlayAnim == true)
			return;

		List<long> lMailIDList = new List<long>();
		for (int i = 0; i < 100; ++i)
		{
			MailObj mailObj = m_MailObjList[i];
			if (mailObj.lMailID > 0)
			{
				if (mailObj.m_CheckPic.activeSelf == true)
				{
					lMailIDList.Add(mailObj.lMailID);
				}
			}
		}
		if (lMailIDList.Count > 0)
		{
			C2M_DeleteMail protocol = new C2M_DeleteMail();
			protocol.lMaiIDs = lMailIDList.ToArray();
			NetworkTask.PostPacket(protocol);
			if (m_MailData != null)
			{
				if (lMailIDList.Contains(m_MailData.lID))
				{
					m_MailData = null;
					HideMailRead(null);
				}
			}
		}
	}
	
	void CtrlStatus(GameObject go)
	{
		if (m_bPlayAnim == true)
			return;
		
		m_bUnReadOnly = !m_bUnReadOnly;
		CtrlStatus();
	}
	
	/// <summary>
	/// Every filter change restarts at page 1 and requests a fresh list from the server.
	/// </summary>
	void CtrlStatus()
	{
		if (m_bPlayAnim == true)
			return;
		
		m_nPage = 1;
		LoadMailList();
	}

	void ClickWriteMailBtn(GameObject obj)
	{
		if (m_bPlayAnim == true)
			return;
		
		HideReadAndShowWrite();
	}
	
	/// <summary>
	/// Clearing m_MailData marks that no mail is open. The write panel is shown only from the
	/// callback, after the read panel finishes hiding, and SetWriteReceiver then fills any pending
	/// receiver.
	/// </summary>
	public void HideReadAndShowWrite()
	{
		m_MailData = null;
		HideMailRead(ShowWriteAfterHideRead);
	}
	
	void ShowWriteAfterHideRead(bool bReadShow)
	{
		ShowMailWrite(SetWriteReceiver);
	}
	
	void SetWriteReceiver(bool bShow)
	{
		if (bShow)
		{
			if (m_Receiver != string.Empty)
			{
				m_MailWrite.m_Receiver.text = m_Receiver;
				m_Receiver = string.Empty;
			}
		}
	}

	public void HideWriteAndShowRead()
	{
		HideMailWrite(ShowReadAfterHideWrite);
	}
	
	void ShowReadAfterHideWrite(bool bWriteShow)
	{
		ShowMailRead(null);
	}
	
	/// <summary>
	/// At most one read or write entry sits on top of the back-key stack, because any such entry is
	/// removed before the new one is pushed. The hide methods below only pop, so back steps stay in
	/// step with what is visible.
	/// </summary>
	public void ShowMailRead(MailShow.MailShowBack t_MailShowBack)
	{
		//查看输入栈顶有没有信息，有就删除
		if (MainScreen.self.m_BackKeys.GetChildType() == BackKeys.BackBtnType.MAIL_WND_READ_OBJ || MainScreen.self.m_BackKeys.GetChildType() == BackKeys.BackBtnType.MAIL_WND_WRITE_OBJ)
			MainScreen.self.m_BackKeys.RemoveOneWnd();
		
		//放入读写子界面新物件到栈顶
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.MAIL_WND_READ_OBJ);
		
		m_MailRead.MailShowHide(true, t_MailShowBack);
	}

	public void HideMailRead(MailShow.MailShowBack t_MailShowBack)
	{
		//查看输入栈顶有没有信息，有就删除
		if (MainScreen.self.m_BackKeys.GetChildType() == BackKeys.BackBtnType.MAIL_WND_READ_OBJ || MainScreen.self.m_BackKeys.GetChildType() == BackKeys.BackBtnType.MAIL_WND_WRITE_OBJ)
			MainScreen.self.m_BackKeys.RemoveOneWnd();
		
		m_MailRead.MailShowHide(false, t_MailShowBack);
	}

	public void ShowMailWrite(MailShow.MailShowBack t_MailShowBack)
	{
		//查看输入栈顶有没有信息，有就删除
		if (MainScreen.self.m_BackKeys.GetChildType() == BackKeys.BackBtnType.MAIL_WND_READ_OBJ || MainScreen.self.m_BackKeys.GetChildType() == BackKeys.BackBtnType.MAIL_WND_WRITE_OBJ)
			MainScreen.self.m_BackKeys.RemoveOneWnd();
		
		//放入读写子界面新物件到栈顶
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.MAIL_WND_WRITE_OBJ);
		
		// Hides any leftover send confirmation before the panel appears.
		m_MailWrite.m_Warning.SetActive(false);
		m_MailWrite.MailShowHide(true, t_MailShowBack);
	}

	public void HideMailWrite(MailShow.MailShowBack t_MailShowBack)
	{
		//查看输入栈顶有没有信息，有就删除
		if (MainScreen.self.m_BackKeys.GetChildType() == BackKeys.BackBtnType.MAIL_WND_READ_OBJ || MainScreen.self.m_BackKeys.GetChildType() == BackKeys.BackBtnType.MAIL_WND_WRITE_OBJ)
			MainScreen.self.m_BackKeys.RemoveOneWnd();
		
		m_MailWrite.MailShowHide(false, t_MailShowBack);
	}

	/// <summary>
	/// Deletes only the mail open in the read panel, sent as a one-element ID array, then clears it
	/// and hides the reader.
	/// </summary>
	public void ClickReadMailDelete()
	{	
		if (m_MailData == null)
			return;
		
		C2M_DeleteMail protocol = new C2M_DeleteMail();
		protocol.lMaiIDs = new long[1];
		protocol.lMaiIDs[0] = m_MailData.lID;
		NetworkTask.PostPacket(protocol);
		m_MailData = null;
		HideMailRead(null);
	}
	
	/// <summary>
	/// Calls SetState with true for the clicked row and false for all other rows; an index outside
	/// 0 to 99 is ignored.
	/// </summary>
	public void ClickMail(int nIndex)
	{
		if (nIndex >= 0 && nIndex < 100)
		{
			for (int i = 0; i < 100; ++i)
			{
				MailObj mailObj = m_MailObjList[i];
				mailObj.SetState((i == nIndex));
			}
		}
	}
	#endregion

	#region data
	/// <summary>
	/// With flag true, it posts a request and leaves m_bLoading set until UpdateMailList handles
	/// the reply, so further loads are dropped in the meantime. With flag false, it wraps the
	/// cached list, page and counts in a locally built reply and runs UpdateMailList at once, which
	/// also clears the flag.
	/// </summary>
	public void LoadMailList(bool flag = true)   //总提交给服务器再做
	{
		if (m_bLoading == true)
			return;

		if (flag)
		{
			m_bLoading = true;
			
			C2M_LoadMailList protocol = new C2M_LoadMailList();
			protocol.bUnReadOnly = m_bUnReadOnly;
			protocol.nPage = m_nPage;
			NetworkTask.PostPacket(protocol);
		}
		else //用本地数据显示
		{
			m_bLoading = true;

			M2C_LoadMailList protocol = new M2C_LoadMailList();
			protocol.DBMailList = m_DBMailList;
			protocol.nPage = m_nPage;
			protocol.bUnReadOnly = m_bUnReadOnly;
			protocol.nTotalCnt = m_nTotalCnt;
			UpdateMailList(protocol);
		}
	}

	/// <summary>
	/// Takes the page, count and filter from the reply, then sorts the titles by lCTime descending
	/// (newest first) and stores them before slicing out the current page. For example, 250 mails
	/// give 250/100 = 2 plus 1 for the remainder, so 3 pages. Page 3 shows 50 rows; rows 50 to 99
	/// get ID 0 and are hidden, which leaves them out of the check and delete loops.
	/// </summary>
	public void UpdateMailList(M2C_LoadMailList protocol)
	{
		m_bLoading = false;

		m_nPage = protocol.nPage;
		m_nTotalCnt = protocol.nTotalCnt;
		m_bUnReadOnly = protocol.bUnReadOnly;

		m_MailBtnPic.LoadAndSetIconExbyAtlas((m_bUnReadOnly)?"deletemail":"chosefriendbtn", "ui06", true);
		m_MailBtnLabel.text = (m_bUnReadOnly)?TELRELIN.GameData._STRINGDATA_.GetString(5609):TELRELIN.GameData._STRINGDATA_.GetString(5610);

		int n = protocol.nTotalCnt/100;
		if (protocol.nTotalCnt % 100 > 0)
			n++;
		m_nMaxPage = n;

		UpdatePage();

		List<DB_MAIL_TITLE> mailList = new List<DB_MAIL_TITLE>();
		mailList = protocol.DBMailList.ToList<DB_MAIL_TITLE>();
		mailList.Sort((x, y) => -x.lCTime.CompareTo(y.lCTime));
		m_DBMailList = mailList.ToArray<DB_MAIL_TITLE>();

		DB_MAIL_TITLE[] mails = GetPageMailTitles();
		ResetDragPanel(m_nMaxPage > 1,mails.Length);
		for (int i = 0; i < 100; ++i)
		{
			MailObj mailObj = m_MailObjList[i];
			if (i < mails.Length)
			{
				DB_MAIL_TITLE mailTitle = mails[i];
				mailObj.SetData(mailTitle);
				mailObj.SetState(mailTitle.bIsRead);
				mailObj.gameObject.SetActive(true);
			}
			else
			{
				mailObj.lMailID = 0;
				mailObj.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns the 100-entry window for m_nPage, cut short at the end of the list; page 2 of 250
	/// mails covers indices 100 to 199.
	/// </summary>
	DB_MAIL_TITLE[] GetPageMailTitles()
	{
		List<DB_MAIL_TITLE> mailList = new List<DB_MAIL_TITLE>();
	
		int endIndex = (m_nPage * 100 > m_DBMailList.Length)?m_DBMailList.Length:m_nPage * 100;
		for (int i = (m_nPage - 1) * 100; i < endIndex; ++i)
		{
			mailList.Add(m_DBMailList[i]);
		}
		return mailList.ToArray<DB_MAIL_TITLE>();
	}

	/// <summary>
	/// Puts the list back at its home position and clip range. Sideways dragging and the arrows are
	/// enabled only when bDragX is set, which means more than one page. The vertical part of scale
	/// is 1 only for more than 5 rows, so shorter lists do not scroll vertically.
	/// </summary>
	private void ResetDragPanel(bool bDragX, int nObjCout)
	{
		m_MailList.transform.localPosition = new Vector3(0f, -40f, -50f);
		m_MailListPanel.clipRange = new Vector4(0f, 25f, 720f, 650f);
		if (bDragX)
		{
			m_AssignArrowL.SetActive(true);
			m_AssignArrowR.SetActive(true);
			m_MailList.m_DragOption = UIDraggablePanel.DragOption.OneDirection;
			m_MailList.scale = new Vector3(1f, (nObjCout > 5)?1f:0, 0);
		}
		else
		{
			m_AssignArrowL.SetActive(false);
			m_AssignArrowR.SetActive(false);
			m_MailList.m_DragOption = UIDraggablePanel.DragOption.None;
			m_MailList.scale = new Vector3(0, (nObjCout > 5)?1f:0, 0);
		}
		m_MailList.enabled = true;
	}

	/// <summary>
	/// With no mail, m_nMaxPage is 0, so the label shows 1 as the page total instead.
	/// </summary>
	private void UpdatePage()
	{
		m_MailPage.text = m_nPage + "/" + ((m_nMaxPage != 0)?m_nMaxPage:1);
		m_MailPage.thinToFit = true;
	}

	/// <summary>
	/// Ignores replies without a mail. The mail is stored before hiding so that UpdateMailRead, run
	/// as the hide callback, can fill and reopen the read panel. The write panel is hidden if it is
	/// up; otherwise the read panel is hidden.
	/// </summary>
	public void OpenMail(M2C_LoadMailData protocol)
	{
		if (protocol.aMail == null)
			return;

		if (m_MailRead != null)
		{
			m_MailData = protocol.aMail;

			if (m_MailWrite.m_bShow)
				HideMailWrite(UpdateMailRead);
			else
				HideMailRead(UpdateMailRead);
		}
	}
	
	public void UpdateMailRead(bool bShow)
	{
		if (m_MailRead != null && m_MailData != null)
		{
			m_MailRead.UpdateMail(m_MailData);
			ShowMailRead(null);
		}
	}

	/// <summary>
	/// Each result code picks an alert text, and any unknown code shows the same text as FAIL. Only
	/// SUCCESS clears the write form and hides the write panel.
	/// </summary>
	public void SendMailResult(M2C_SendMail protocol)
	{
		switch (protocol.cResult)
		{
			case (byte)M2C_SendMail.Result.FAIL:
				AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1500f), TELRELIN.GameData._STRINGDATA_.GetString(5601));
				break;
			case (byte)M2C_SendMail.Result.SUCCESS:
				AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1500f), TELRELIN.GameData._STRINGDATA_.GetString(5602));
				if (m_MailWrite != null)
				{
					m_MailWrite.ResetAll();
					HideMailWrite(null);
				}
				break;
			case (byte)M2C_SendMail.Result.F_RNAME:
				AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1500f), TELRELIN.GameData._STRINGDATA_.GetString(5603));
				break;
			case (byte)M2C_SendMail.Result.F_TITLE:
				AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1500f), TELRELIN.GameData._STRINGDATA_.GetString(5604));
				break;
			case (byte)M2C_SendMail.Result.F_CONTENT:
				AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1500f), TELRELIN.GameData._STRINGDATA_.GetString(5605));
				break;
			case (byte)M2C_SendMail.Result.F_MONEY:
				AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1500f), TELRELIN.GameData._STRINGDATA_.GetString(1214));
				break;
			default:
				AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1500f), TELRELIN.GameData._STRINGDATA_.GetString(5601));
				break;
		}
	}
	#endregion

	/// <summary>
	/// Toggles the window based on m_bShow.
	/// </summary>
	public void ObjShow()
	{
		if (m_bShow)
			ObjShow(false);
		else
			ObjShow(true);
	}
	
	public void ObjShow(bool bShow)
	{
		if (bShow)
		{
			Open();
		}
		else
		{
			Close();
		}
	}

	//读数据到弹走过程由这边控制
	public void Open()
	{
		// Each opening starts on page 1 with all mail shown; Init runs its body only the first
		// time.
		m_nPage = 1;
		m_bUnReadOnly = false;
		Init();
		LoadMailList();

		StartCoroutine(LateSound());
	}

	/// <summary>
	/// Waits five end-of-frame yields before playing the open sound.
	/// </summary>
	IEnumerator LateSound()
	{
		for (int i = 0; i < 5; ++i)
			yield return new WaitForEndOfFrame();

		GData.soundManager.PlaySound("click_normal", "ResDATA/SOUND", true);
	}


	/// <summary>
	/// Only deactivates the object; the next Open resets the page and filter.
	/// </summary>
	public void Close()
	{
		gameObject.SetActive(false);
	}
}
