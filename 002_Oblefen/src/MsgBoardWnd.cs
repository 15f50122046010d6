/*
 * Message board window. C2M_GetMsgDatas stores the board type and requests messages, and Init
 * rebuilds the rows and like list from the reply and sets scrolling. At most 12 prefab rows are
 * created, and each further message is cloned as an extra component onto an existing row.
 * UpdateWidges enables only components whose centre lies inside the clip area plus a margin, fills
 * newly enabled ones and moves the row there. SetInputStr filters the text before posting it under
 * the same type.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class MsgBoardWnd : GeneralWnd<MsgBoardWnd> {
	
	public UISprite 	m_MessageLeader;	// 留言板的主将图片
	
	public UIGrid		m_ListArea;
	
	public UIDraggablePanel m_Reset;
	
	public UIInput			m_InputStr;
	
	public GameObject		m_InputBtn;
	
	public GameObject		m_BackBtn;
	
	/// <summary>
	/// Static, so the type set by C2M_GetMsgDatas is reused later by Init and SetInputStr.
	/// </summary>
	private static long	m_type;
	
	/// <summary>
	/// Keyed by msgID. A repeated msgID in one reply makes Dictionary.Add throw.
	/// </summary>
	public Dictionary<long, MsgBoardObj> m_ObjList = new Dictionary<long, MsgBoardObj>();
	
	private DB_LIKELIST_DATA m_LikeDatas = new DB_LIKELIST_DATA();
	
	void Start () {
		UIEventListener.Get(m_InputBtn.gameObject).onClick += SetInputStr;
		UIEventListener.Get(m_BackBtn.gameObject).onClick += CloseAndBack;
	}
	
	public static void	C2M_GetMsgDatas(long type)
	{
		m_type = type;
		C2M_GetMsgDatas sendParam= new C2M_GetMsgDatas();
		sendParam.type = m_type;
		
		TELRELIN.NetworkTasks.NetworkTask.PostPacket (sendParam);
	}
	
	public void Init(M2C_UpdateMsgDatas recvparam)
	{
		bool update = false;
		
		m_LikeDatas = recvparam.likeList;

		#region 重置
		
		Vector3 nowPosition =  m_Reset.gameObject.transform.position;
		
		// Moves the clip centre back to the origin while keeping its size. Any SpringPanel is
		// removed so an unfinished spring cannot move the panel after the reset.
		m_Reset.panel.clipRange  =  new Vector4(0, 0, m_Reset.panel.clipRange.z, m_Reset.panel.clipRange.w);
		
		SpringPanel springPanel = m_Reset.gameObject.GetComponent <SpringPanel>();
		if(springPanel != null)
		{
			Destroy(springPanel);
		}
	
		// An empty list marks the first fill, which also loads the leader picture and lays the
		// grid out again. Later refreshes restore the saved scroll position instead.
		if(m_ObjList.Count() != 0)
		{
			foreach(MsgBoardObj t_MsgBoardObj in m_ObjList.Values)
			{
				Object.DestroyObject(t_MsgBoardObj.gameObject);
			}
		}
		else
		{
			update = true;
		}

		if (update)
		{
			_HEROGROUPDATA_ heroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData((uint)m_type);
			if (heroGroupData != null)
			{
				string spriteName = heroGroupData.uSDPicID + "c-00";
				m_MessageLeader.LoadAndSetIconExbyCharaSDPic(spriteName, heroGroupData.pPicPath);
			}
		}

		m_ObjList.Clear();

		#endregion
		#region 获取数据
		List<DB_MSG_DATA> msgList = new List<DB_MSG_DATA>();
		List<int> idList = new List<int>();
		
		foreach(DB_MSG_DATA dbMsg in recvparam.msgDatas)
		{
			msgList.Add(dbMsg);
			idList.Add(dbMsg.msgID);
		}
		#endregion

		// Message n goes onto row n mod 12. With 30 messages, row 5 is created for message 5 and
		// cloned for 17 and 29, while row 6 stops at 30.
		for(int i = 0; i < 12; ++i)
		{
		MsgBoardObj obj = null;
			for(int j = 0; j <= msgList.Count / 12; ++j)
			{
				int num = j*12 + i;
				if(num >= msgList.Count)
				{
					break;
				}
				
				if(obj == null)
				{
					Vector3 pos = new Vector3(0.0f, -m_ListArea.cellHeight * num, -5.0f);
					
					bool isContains = m_LikeDatas.msgIDs.Contains(msgList[num].msgID);
					
					MsgBoardObj t_MsgBoardObj = MsgBoardObj.Create(m_ListArea.transform, pos, msgList[num],isContains);
					
					m_ObjList.Add(idList[num], t_MsgBoardObj);
					
					obj = t_MsgBoardObj;
				}
				else
				{
					Vector3 pos = new Vector3(0.0f, -m_ListArea.cellHeight * num, -5.0f);
					
					bool isContains = m_LikeDatas.msgIDs.Contains(msgList[num].msgID);
					
					obj = MsgBoardObj.Clone(obj, pos, msgList[num], isContains);
					
					m_ObjList.Add(idList[num], obj);

				}
				
				// Every component starts disabled, so UpdateWidges treats each visible one as
				// newly shown and calls SetData.
				obj.enabled  = false;
			}
		}
		
		UpdateWidges();
		
		// If every message fits the clip height, dragging is turned off; a clip height of 800 with
		// cells of 100 allows 8.
		if(m_ObjList.Count() <= (m_Reset.panel.clipRange.w / m_ListArea.cellHeight))
		{
			// 新数据刷新
			if (update)
			{
				m_ListArea.Reposition();
			}else
			{
				FocusToPosition(nowPosition);
			}
			
			m_Reset.enabled = false;	//不启用滚动组件，防止上下滚动
		}
		else
		{
			m_Reset.enabled = true;	
			
			FocusToPosition(nowPosition);
		}
	}
	
	void UpdateWidges()
	{
		
		float left		=  m_Reset.panel.clipRange.x  - m_Reset.panel.clipRange.z/2.0f;
		float right		=  m_Reset.panel.clipRange.x  + m_Reset.panel.clipRange.z/2.0f;
		// The vertical range is widened by 80 on each side and offset by the grid's local y, so
		// rows just outside the view are already filled.
		float down		=  m_Reset.panel.clipRange.y  - m_Reset.panel.clipRange.w/2.0f - m_ListArea.transform.localPosition.y -80.0f;
		float up		=  m_Reset.panel.clipRange.y  + m_Reset.panel.clipRange.w/2.0f - m_ListArea.transform.localPosition.y +80.0f;
		
		foreach(MsgBoardObj obj in m_ObjList.Values)
		{
			bool old = obj.enabled;
			//使其在panel的范围内显示
			obj.enabled = obj.m_Center.x >= left && obj.m_Center.x <=right && obj.m_Center.y >= down && obj.m_Center.y <= up;
			// Only a change from disabled to enabled reloads data. Components on one row share
			// widgets, so the newly visible one must redraw them.
			if(!old && obj.enabled)
			{
				obj.SetData();
			}
			
			if(obj.enabled)
			{
				obj.transform.localPosition = obj.m_Center;
			}
			
		}
		
		m_Reset.panel.Refresh();
	}
		
	public void FocusToPosition(Vector3 vPos)
	{
		// Shifts the clip centre by vPos.y + 32, where vPos is the panel's world position saved
		// before the reset.
		m_Reset.panel.clipRange -= new Vector4(0.0f,   vPos.y  +  32.0f , 0.0f, 0.0f);
	}
	
	private void SetInputStr(GameObject go)
	{		
		// Empty text, SQL filter words, and filter or reserved words each stop the send; the last
		// two also show an alert.
		if(string.IsNullOrEmpty(m_InputStr.text))
			return;
		
		if (Utility.IsSQLFilterWord(m_InputStr.text))
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0.0f, 0.0f, -1550.0f), 
				_STRINGDATA_.GetString(52), null, false);
			return;
		}
	
		if(_GAMEDATA_.IsFilterWord(m_InputStr.text) || _GAMEDATA_.IsReservedWord(m_InputStr.text))
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0.0f, 0.0f, -1550.0f), 
				_STRINGDATA_.GetString(5605), null, false);
			return;
		}
		
		C2M_AddMsgData sendParam = new C2M_AddMsgData();
		sendParam.type = m_type;
		sendParam.content = m_InputStr.text;
		
		TELRELIN.NetworkTasks.NetworkTask.PostPacket (sendParam);
		
		GData.soundManager.PlayClickNext();
	}
	
	private void CloseAndBack(GameObject go)
	{
		DestroyWnd ();
	}
	
	void LateUpdate () {
		// Runs in LateUpdate, after the frame's Update calls, and only when the panel's
		// CheckVisibility flag is set.
		if(m_Reset.panel.CheckVisibility)
		{
			UpdateWidges();
		}
	}
	
	public void ResetAfterSendMsg()
	{
		m_InputStr.defaultText = string.Empty;
		m_InputStr.text = string.Empty;
	}

}
