/*
 * Draws one row of the guild list and forwards touches on it to the list window. UpdateData fills
 * the labels from a GuildInfo and stores the info and window; OnDrag and PressContent pass
 * gestures to GuildListWnd so it can choose horizontal paging or vertical scrolling, and the apply
 * button opens GuildDetailWnd for this row.
 */
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;

using UnityEngine;


public class GuildListObj : MonoBehaviour {

	public UILabel m_LabelName;
	public UILabel m_LabelLevel;
	public UILabel m_LabelLeaderName;
	public UILabel m_LabelMemberNum;

	public UILabel m_LabelState;

	public UIDragPanelContents m_DragContent;

	public UIButton m_ApplyBtn;

	public GuildListWnd m_GuildListWnd;

	private GuildInfo m_GuildInfo;

	void Start()
	{
		UIEventListener.Get(gameObject).onPress += PressContent;
		UIEventListener.Get(m_ApplyBtn.gameObject).onClick += OnClickApply;
	}

	public void UpdateData(GuildInfo ptl,GuildListWnd wnd)
	{
		// A null entry hides the row and keeps whatever info was stored before.
		if(ptl == null)
		{
			gameObject.SetActive(false);
			return;
		}

		m_LabelName.text = ptl.pName;
		m_LabelLevel.text = _STRINGDATA_.GetString(177) + ptl.cLevel;
		m_LabelLeaderName.text = _STRINGDATA_.GetString(5407) + ":" + ptl.pLeaderName;
		m_LabelMemberNum.text = ptl.nNum  + "/" + ptl.nMaxNum;

		//set button,label state etc.
		if(ptl.bAsker)
		{
			// The first matching flag wins: bAsker, then either guild flag, then the default; this
			// status text is later handed to the detail popup.
			m_ApplyBtn.tweenTarget.GetComponent<UISprite>().spriteName = "BtnBlue2";
			m_LabelState.text = _STRINGDATA_.GetString(5410);
		}
		else if(ptl.bMember || ptl.bGuild)
		{
			m_ApplyBtn.tweenTarget.GetComponent<UISprite>().spriteName = "BtnBlue";
			m_LabelState.text = _STRINGDATA_.GetString(7054);
		}
		else
		{
			m_ApplyBtn.tweenTarget.GetComponent<UISprite>().spriteName = "BtnBrown";
			m_LabelState.text = _STRINGDATA_.GetString(5409);
		}

		m_GuildInfo = ptl;
		m_GuildListWnd = wnd;
	}

	void OnDrag(Vector2 delta)
	{
		if(m_GuildListWnd != null)
		{
			m_GuildListWnd.DragGrid(delta);
		}

		if(m_GuildListWnd == null)
		{
			return;
		}

		// Once the list window has locked a horizontal drag, the drag contents are switched off so
		// the panel does not also scroll vertically.
		if(m_GuildListWnd.m_Direction == Vector3.right)
		{
			if(m_DragContent.enabled)
			{
				m_DragContent.enabled = false;
			}
		}
		else 
		{
			if(!m_DragContent.enabled)
			{
				m_DragContent.enabled = true;
			}
		}
	}

	void PressContent(GameObject go, bool state)
	{
		if(state)
		{
			// Each new press restores vertical scrolling before PressGrid resets the drag
			// direction.
			m_DragContent.enabled = true;
		}
		if(m_GuildListWnd != null)
		{
			m_GuildListWnd.PressGrid(state);
		}
	}

	void OnClickApply(GameObject go)
	{
		if(GuildListWnd.m_Self != null)
		{
			GuildDetailWnd.Create(GuildListWnd.m_Self.transform,new Vector3(0,0,-70),m_GuildInfo,m_LabelState.text);
			// Pushes the entry that GuildDetailWnd.CloseGuildDetail later pops.
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.GUILD_DETAIL);
		}
	}
}
