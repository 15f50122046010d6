/*
 * Shows a popup with one guild's details over the guild list and lets the player send a join
 * request for it. Create positions the shared instance and calls SetGuildDetail, which fills the
 * labels, colours the status icons through SetColorByStatus and decides whether the request button
 * shows. PlayAnim fades the dark backdrop and toggles the detail area; CloseGuildDetail runs it in
 * reverse and pops the back-key entry that GuildListObj.OnClickApply pushes when it opens this
 * popup.
 */
using System.Linq;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using TELRELIN.NetworkTasks;


public class GuildDetailWnd : GeneralWnd<GuildDetailWnd>
{
	public GuildInfo m_BeSelectGuild;

	public GameObject m_GuildDetailArea;

	public UILabel m_GuildNameLabel;
	public UILabel m_GuildRecruitLabel;
	public UILabel m_GuildYesLabel;
	public UILabel m_GuildNoLabel;

	public GameObject m_GuildYesBtn;
	public GameObject m_GuildNoBtn;
	
	public UISprite m_BackBlack;
	[HideInInspector]
	public TweenAlpha m_BackBlackAlpha;

	public UILabel m_GuildLevel;
	public UILabel m_MemberCount;
	public UILabel m_GuildLeader;
	public UILabel m_GuildAutoJoin;
	public UILabel m_IsActivityLabel;
	public UILabel m_DefeatBossLabel;
	public UISprite m_IsActivity;
	public UISprite m_DefeatBoss;
	
	void Start()
	{
		UIEventListener.Get(m_GuildYesBtn).onClick += SendGuildAsk;
		UIEventListener.Get(m_GuildNoBtn).onClick += CloseGuildDetail;
	}

	public static GuildDetailWnd Create(Transform Parent, Vector3 Pos, GuildInfo t_GuildInfo, string t_String)
	{
		Create("GuildDetailWnd", "ResGUI/GuildWnd/", false);

		m_Self.transform.parent = Parent;
		m_Self.transform.localPosition = Pos;
		NGUITools.SetActive(m_Self.gameObject, true);

		m_Self.SetGuildDetail(t_GuildInfo, t_String);
		return m_Self;
	}

	public void SetGuildDetail(GuildInfo t_GuildInfo, string t_String)
	{
		m_BeSelectGuild = t_GuildInfo;
		PlayAnim(true);

		m_GuildNameLabel.text = m_BeSelectGuild.pName;
		// An empty recruit board falls back to a fixed string-table entry rather than a blank
		// label.
		m_GuildRecruitLabel.text = m_BeSelectGuild.sRecruitBoard == string.Empty ? _STRINGDATA_.GetString(7052) : m_BeSelectGuild.sRecruitBoard;

		// t_String is the row's status text passed by GuildListObj.OnClickApply, and it also
		// decides the buttons below.
		m_GuildYesLabel.text = t_String;

		m_GuildLevel.text = _STRINGDATA_.GetString(7055) + " : " + m_BeSelectGuild.cLevel.ToString();
		m_MemberCount.text = _STRINGDATA_.GetString(7056) + " : " + m_BeSelectGuild.nNum.ToString() + "/" + m_BeSelectGuild.nMaxNum.ToString();
		m_GuildLeader.text = _STRINGDATA_.GetString(7057) + " : " + m_BeSelectGuild.pLeaderName;
		m_GuildAutoJoin.text = _STRINGDATA_.GetString(5901) + " : " + (m_BeSelectGuild.bAutoJoin ? _STRINGDATA_.GetString(188) : _STRINGDATA_.GetString(189));
		SetColorByStatus();

		// The request button is hidden when either guild flag is set or no status text was passed;
		// the close button then sits alone at x = 0 with the other label, otherwise it moves to x
		// = 100 beside the request button.
		bool noBtnCanClick = t_GuildInfo.bGuild || t_GuildInfo.bMember || t_String == string.Empty;
		m_GuildYesBtn.SetActive(!noBtnCanClick);
		m_GuildNoBtn.transform.localPosition = new Vector3(!noBtnCanClick ? 100 : 0, m_GuildNoBtn.transform.localPosition.y, m_GuildNoBtn.transform.localPosition.z);
		m_GuildNoLabel.text = !noBtnCanClick ? _STRINGDATA_.GetString(47) : _STRINGDATA_.GetString(12);
	}

	void SetColorByStatus()
	{
		// Each flag switches its icon between full colour and grey and tints its label, with white
		// for the unset case.
		if(m_BeSelectGuild.bMissionComplete)
		{
			m_DefeatBoss.ChangeParentColor();
			m_DefeatBossLabel.color = new Color(0.85f,0.86f,0.13f);
		}
		else
		{
			m_DefeatBoss.ChangeGray();
			m_DefeatBossLabel.color = new Color(1.0f,1.0f,1.0f);
		}

		if(m_BeSelectGuild.bActivity)
		{
			m_IsActivity.ChangeParentColor();
			m_IsActivityLabel.color = new Color(0.94f,0.18f,0.43f);
		}
		else
		{
			m_IsActivity.ChangeGray();
			m_IsActivityLabel.color = new Color(1.0f,1.0f,1.0f);
		}
	}
	
	void SendGuildAsk(GameObject obj)
	{		
		// GetPage is read from the list window's static instance, so that window must exist when
		// this button is clicked.
		NetworkTask.PostPacket(new C2M_GuildAsk() { lGid = m_BeSelectGuild.lGid,nPage = GuildListWnd.m_Self.GetPage()});
	}
	
	public void CloseGuildDetail(GameObject obj)
	{
		PlayAnim(false);
		MainScreen.self.m_BackKeys.RemoveOneWnd();
	}
	
	public void PlayAnim(bool bForward)
	{
		// The old tween is destroyed before a new one is added, so repeated open and close calls
		// do not leave two TweenAlpha components on the backdrop.
		if(m_BackBlackAlpha != null)
		{
			Destroy(m_BackBlackAlpha);
		}
		m_BackBlackAlpha = m_BackBlack.gameObject.AddComponent<TweenAlpha>();
		
		// Passing true also finds inactive children; closing disables every collider so the popup
		// stops taking clicks.
		BoxCollider[] colliders = m_GuildDetailArea.GetComponentsInChildren<BoxCollider>(true);
		if( colliders != null)
		{
			foreach(BoxCollider collider in colliders)
			{
				if(collider != null)
				{
					collider.enabled = bForward;
				}
			}
		}
		
		if(bForward)
		{
			// Opening darkens the backdrop from 0.5 to 0.7 alpha over 0.2 s; closing runs the same
			// range backwards.
			m_BackBlackAlpha.from = 0.5f;
			m_BackBlackAlpha.to = 0.7f;
			m_BackBlackAlpha.duration = 0.2f;
		}
		else
		{
			m_BackBlackAlpha.from = 0.7f;
			m_BackBlackAlpha.to = 0.5f;
			m_BackBlackAlpha.duration = 0.2f;
		}
		
		m_GuildDetailArea.SetActive(bForward);
	}
}
