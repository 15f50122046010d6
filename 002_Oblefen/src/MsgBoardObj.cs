/*
 * One row of a message board. Create loads the row prefab and stores its message, centre and liked
 * flag. Clone adds another MsgBoardObj to the same GameObject, sharing its widgets, so several
 * messages reuse one row. The labels, hero icon, like icon and best-message mark stay unset until
 * SetData fills them from the stored message. The like button posts C2M_MsgLike only for the
 * enabled component.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class MsgBoardObj : MonoBehaviour {

	private DB_MSG_DATA		m_DbMsgData;
	/// <summary>
	/// Where the row should sit under its parent. Create does not move the transform there; the
	/// caller does.
	/// </summary>
	public Vector3			m_Center;
	
	public UILabel			m_LabelMsg;
	public UILabel			m_LabelName;
	public UILabel			m_LabelTime;
	public UILabel			m_LabelLike;
	public UISprite			m_HeroFace;
	
	public UISprite			m_LikePic;
	
	public GameObject		m_LikeBtn;
	
	public GameObject		m_BestMessageObj;
	
	private bool m_liked;
	
	void Start () {
		// Each component on a shared row adds its own handler to the same button, which is why
		// LikeMsg checks enabled.
		UIEventListener.Get(m_LikeBtn.gameObject).onClick += LikeMsg;
	}
	
	public static MsgBoardObj Create(Transform Parent, Vector3 Pos, DB_MSG_DATA dbMsgData, bool liked)
	{
		MsgBoardObj	t_Wnd = GData.dataLoadManager.LoadObject("MsgBoardObj", "ResGUI/MsgBoardWnd/").GetComponent<MsgBoardObj>();
		
		t_Wnd.transform.parent			= Parent;
		
		t_Wnd.gameObject.AddComponent<UIDragPanelContents>();
		
		NGUITools.SetActive( t_Wnd.gameObject, true);
		
		t_Wnd.m_Center					= Pos;
		t_Wnd.m_DbMsgData				= dbMsgData;
		t_Wnd.m_liked					= liked;
		
		return t_Wnd;
	}
	
	public void SetData()
	{
		if(m_DbMsgData == null)
			return;
		
		m_LabelName.text = m_DbMsgData.playerName;

		
		m_LabelMsg.text = m_DbMsgData.content;
		// logTime is in ticks. This HH:mm text is replaced below by the age text.
		m_LabelTime.text = new System.DateTime(m_DbMsgData.logTime).ToString("HH:mm");
		m_LabelLike.text = m_DbMsgData.likes.ToString();
		
		System.DateTime t_LogTime = new System.DateTime(m_DbMsgData.logTime);
		System.TimeSpan t_Span = new System.DateTime(GData.PlayerParams.GetServerTimeTicks()) - t_LogTime;
		// Picks the largest unit whose Utility.ToInt count is positive. An age of zero, or a log
		// time after server time, falls through to the seconds format with 0.
		if(Utility.ToInt(t_Span.TotalDays) > 0)
		{
			m_LabelTime.text = string.Format(_STRINGDATA_.GetString(5269), Utility.ToInt(t_Span.TotalDays));
		}
		else if(Utility.ToInt(t_Span.TotalHours) > 0)
		{
			m_LabelTime.text = string.Format(_STRINGDATA_.GetString(5268), Utility.ToInt(t_Span.TotalHours));
		}
		else if(Utility.ToInt(t_Span.TotalMinutes) > 0)
		{
			m_LabelTime.text = string.Format(_STRINGDATA_.GetString(5267), Utility.ToInt(t_Span.TotalMinutes));
		}
		else if(Utility.ToInt(t_Span.TotalSeconds) > 0)
		{
			m_LabelTime.text = string.Format(_STRINGDATA_.GetString(5266), Utility.ToInt(t_Span.TotalSeconds));
		}
		else
		{
			m_LabelTime.text = string.Format(_STRINGDATA_.GetString(5266), 0);
		}
		
		_HEROGROUPDATA_ t_HeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_DbMsgData.pic);
		if(t_HeroGroupData != null)
		{
			// The icon is set only when pic is a known hero group; otherwise the row keeps its
			// previous icon.
			m_HeroFace.LoadAndSetIconExbyMercBall(m_DbMsgData.pic.ToString(), t_HeroGroupData.pBallPath);
		}
		
		m_LikePic.LoadAndSetIconExbyAtlas( m_liked? "MsgBoard_Liked":"MsgBoard_Like", "ui05");

		
		m_BestMessageObj.SetActive(m_DbMsgData.save);
		
	}
	
	
	public static MsgBoardObj Clone(MsgBoardObj src, Vector3 Pos, DB_MSG_DATA dbMsgData, bool liked)
	{
		// Adds to the GameObject of src rather than copying it, so the returned component and src
		// share one transform and one set of widgets.
		MsgBoardObj	t_Wnd = src.gameObject.AddComponent<MsgBoardObj>();
		t_Wnd.m_Center					= Pos;
		t_Wnd.m_DbMsgData				= dbMsgData;
		t_Wnd.m_LabelMsg				= src.m_LabelMsg;
		t_Wnd.m_LabelName				= src.m_LabelName;
		t_Wnd.m_LabelTime				= src.m_LabelTime;
		t_Wnd.m_LabelLike				= src.m_LabelLike;
		t_Wnd.m_HeroFace				= src.m_HeroFace;
		t_Wnd.m_LikePic					= src.m_LikePic;
		t_Wnd.m_LikeBtn					= src.m_LikeBtn;
		t_Wnd.m_BestMessageObj			= src.m_BestMessageObj;
		t_Wnd.m_liked				= liked;
		
		return t_Wnd;
	}
	
	
	void LikeMsg(GameObject go)
	{
		// Only the enabled component, the one being shown, posts a like; the others sharing the
		// button return here.
		if(!enabled)
			return;
		C2M_MsgLike msg = new C2M_MsgLike ();
		msg.type = m_DbMsgData.type;
		msg.msgID = m_DbMsgData.msgID;
		TELRELIN.NetworkTasks.NetworkTask.PostPacket (msg);
	}

}
