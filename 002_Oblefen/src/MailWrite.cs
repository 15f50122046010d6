/*
 * Handles the mail compose panel. Send checks the receiver, title and content, then shows a
 * confirmation that states the cost of 100, and only the confirm button posts C2M_SendMail. The
 * friend picker fills the receiver name and records that friend's ID, which goes out with the mail
 * only while the name still matches. Under the Japanese locale check, the receiver field cannot be
 * clicked and a friend must be picked before sending.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class MailWrite : MailShow {

	public UIInput m_Receiver;
	public UIInput m_Title;
	public UIInput m_Content;
	public GameObject m_Cancel;
	public GameObject m_Send;
	
	public GameObject m_Warning;
	public GameObject m_SendConfirm;
	public GameObject m_SendCancel;
	public UILabel m_WarningMsg1;
	public UILabel m_WarningMsg2;
	public UILabel m_SendMailCost;

	public GameObject m_ChooseFriendBtn;

	/// <summary>
	/// The account ID sent with the mail, where 0 means none is chosen; a send under the Japanese
	/// locale needs it to be non-zero.
	/// </summary>
	[HideInInspector]
	public long         m_TarLoginID = 0;

	/// <summary>
	/// The name and ID recorded at the last friend pick, used to tell whether the receiver text was
	/// edited afterwards.
	/// </summary>
	private string      m_TarName = null;
	private long        m_TarNameID = 0;
	
	void Start() {
		UIEventListener.Get(m_Cancel).onClick += BackKeys.self.PlayBack;
		UIEventListener.Get(m_Send).onClick += ClickSend;
		UIEventListener.Get(m_SendConfirm).onClick += ClickSendConfirm;
		UIEventListener.Get(m_SendCancel).onClick += ClickSendCancel;

		UIEventListener.Get(m_ChooseFriendBtn.gameObject).onClick += ClickChooseFriend;
		m_SendMailCost.text = 100.ToString() + TELRELIN.GameData._STRINGDATA_.GetString (101);

        // Under the Japanese locale the receiver field's collider is off, so only the friend
        // picker can fill it.
        m_Receiver.gameObject.GetComponent<Collider>().enabled = !GData.CheckCountry_JP();
	}

	void ClickSend(GameObject obj)
	{
		if (m_Receiver.text == string.Empty || (GData.CheckCountry_JP() && m_TarLoginID == 0)) //日本版本特殊处理，需要选好友
		{
			Oblefen.Tasks.MainTask.m_MainTask.SendNote(5603);
			return;
		}
		// Empty text, or text that fails any CanUseWord check, blocks the send with its own note.
		if (m_Title.text == string.Empty || CanUseWord(m_Title.text) == false)
		{
			Oblefen.Tasks.MainTask.m_MainTask.SendNote(5604);
			return;
		}
		if (m_Content.text == string.Empty || CanUseWord(m_Content.text) == false)
		{
			Oblefen.Tasks.MainTask.m_MainTask.SendNote(5605);
			return;
		}

		m_Warning.gameObject.SetActive(true);
		m_WarningMsg1.text = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(5626), m_Receiver.text);
		m_WarningMsg2.text = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(5627), 100);
	}
	
	/// <summary>
	/// Repeats the Japanese friend check, because the confirm button triggers a send independently
	/// of ClickSend.
	/// </summary>
	void ClickSendConfirm(GameObject go)
	{
		if (GData.CheckCountry_JP() && m_TarLoginID == 0) //日本版本特殊处理，需要选好友
		{
			return;
		}
		
		m_Warning.gameObject.SetActive(false);
		C2M_SendMail protocol = new C2M_SendMail();
		protocol.pRName = m_Receiver.text;
		protocol.pTitle = m_Title.text;
		protocol.pContent = m_Content.text;
		// Example: picking friend A with ID 7 sets both IDs to 7. If the receiver is then edited
		// to B, the IDs match but the names differ, so 0 is sent. If m_TarLoginID was changed
		// after the pick, it is sent as is.
		protocol.lFAid = (m_TarLoginID != m_TarNameID || m_Receiver.text == m_TarName) ? m_TarLoginID : 0;
		TELRELIN.NetworkTasks.NetworkTask.PostPacket(protocol);
	}
	
	void ClickSendCancel(GameObject go)
	{
		m_Warning.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Clears the three inputs and puts their placeholder strings back; the chosen friend ID is
	/// kept.
	/// </summary>
	public void ResetAll()
	{
		m_Receiver.text = string.Empty;
		m_Receiver.label.text = TELRELIN.GameData._STRINGDATA_.GetString(8401);
		m_Title.text = string.Empty;
		m_Title.label.text = TELRELIN.GameData._STRINGDATA_.GetString(8402);
		m_Content.text = string.Empty;
		m_Content.label.text = TELRELIN.GameData._STRINGDATA_.GetString(8403);
		m_Warning.gameObject.SetActive(false);
	}

	void ClickChooseFriend(GameObject go)
	{
		GeneralWnd<FriendSelectWnd>.Create("FriendSelectWnd", "ResGUI/CommonWnd/");
		GeneralWnd<FriendSelectWnd>.m_Self.transform.parent = transform;
		GeneralWnd<FriendSelectWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -200f);
		NGUITools.SetActive(GeneralWnd<FriendSelectWnd>.m_Self.gameObject, true);

		GeneralWnd<FriendSelectWnd>.m_Self.UpdateData();

		//准备将收件人数据送过来
		GeneralWnd<FriendSelectWnd>.m_Self.m_EndCallBack = AfterSelectFriend;
	}

	void AfterSelectFriend(TELRELIN.Network.Protocols.GameClient.GameServer.CLIENT_FRIEND_DATA friendData)
	{
		//收件人赋值
		m_Receiver.text = friendData.pFriendName;

		//收件人ID赋值
		m_TarLoginID = friendData.dbFriendData.lFAid;
		m_TarName = friendData.pFriendName;
		m_TarNameID = m_TarLoginID;
	}

	/// <summary>
	/// Returns false as soon as any of the four word checks matches the text.
	/// </summary>
	bool CanUseWord(string pName)
	{
		if (TELRELIN.GameData._GAMEDATA_.IsSpecialWord(pName))
		{
			return false;
		}
		
		if (TELRELIN.GameData._GAMEDATA_.IsFilterWord(pName))
		{
			return false;
		}
		
		if (TELRELIN.GameData._GAMEDATA_.IsReservedWord(pName))
		{
			return false;
		}
		
		if (TELRELIN.Utility.IsSQLFilterWord(pName))
		{
			return false;
		}

		return true;
	}
}
