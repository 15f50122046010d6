/*
 * Runs the title screen: it picks the server connection from the saved player prefs or falls back
 * to the newest one, builds the scrollable server list, and sends each login button down a
 * country- or channel-specific path that ends in a TitleTask request. ShowPage is the one switch
 * that hides every page and reveals a single one; the list and service pages wait in
 * WaitUntilXmlLoaded and then slide in through ShowPageAnim. The static m_CurrentConnection is
 * shared state: C_Init sets it, SelectServer and the single-server checks overwrite it, and every
 * login path reads its id, so it must be set before any login button is used. Native login calls
 * answer by GameObject name and method name (GaltevikLogin, GaltevikFBLogin), and TitleTask
 * answers through ShowSelectMergePlayer, AnsSALogin and AnsSADRegister. The account page keeps its
 * mode in m_NowPage and its save choice in m_SaveType, which is persisted under "isSaveType".
 */
using Oblefen.Tasks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

using UnityEngine;
using Newtonsoft.Json;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using GameData = TELRELIN.GameData;

public class TitleWnd : MonoBehaviour {

	/// <summary>
	/// ShowPage maps its page number onto these slots. Pages 1 and 2 use slots 0 and 1. Page 3 uses
	/// slot 2, or slot 0 outside TW, CH, TI and JP. Page 4 uses slot 3. Page 5 ends in
	/// OpenSecretAccount, which activates slot 4.
	/// </summary>
	public GameObject[] m_Pages;	  // 0: NoticeBoard, 1:ServerList, 2:selectService, 3:Fbpanel, 4:Idpwpanel, 5:SecretAccountPanal

	public TitleTask m_TitleTask;
	public GameObject m_WaitingTip;	  // 等待公告读取画面
	
	/// <summary>
	/// Static, so the choice outlives this window instance. Its id is sent with every login request
	/// and is the suffix of the per-server PlayerPrefs keys for tokens and saved credentials.
	/// </summary>
	public static GameData._CONNECTION_ m_CurrentConnection;
	
	/// <summary>
	/// Decides what SecretAccountLeftBtn, SecretAccountRightBtn and CloseSecretAccountWnd do.
	/// OpenSecretAccount sets it to 0 and OpenRegisterAccount sets it to 1. It starts at 0, so the
	/// first open refills the saved credentials.
	/// </summary>
	private byte m_NowPage; // 0:login, 1:register

	/// <summary>
	/// ServerList~~
	/// </summary>
	public UIInput m_TextID;
	public UILabel m_ServerName1;		// "Select Service"
	public UILabel m_State1;			// "NEW"
	
	public GameObject m_SerSelect_IDPW;	// SelectService/IDPWpanel
	public UILabel m_ServerName3;		// IDPWpanel/服務器的"Select Service" Depth+4
	public UILabel m_State3;			// IDPWpanel/服務器的"NEW" Depth+4

	public UIDraggablePanel m_DragPanel;// 導向來源
	public UIGrid m_DragPanelGrid;		// 渲染內容
	public UILabel m_ServerName2;		// Left_SelectServer的"Select Service" Depth+2
	public UILabel m_State2;			// Left_SelectServer的"NEW" Depth+2
	public UILabel m_Version;			// Version Depth+2

	public GameObject m_BtnNoAcc;
	public GameObject m_BtnFBAcc;
	public GameObject m_BtnFBLogout;

	public GameObject m_ClearRestartBtn;
	
	public GameObject m_SerSelect;
	public GameObject m_ContinueCodeBtm;
	public GameObject m_MainwebsiteBtn;
	public GameObject m_Copyright;
	public GameObject m_CopyrightLabel;
	public GameObject m_OneTouchLabel;	// 條款同意字樣
	public GameObject m_OneTouchLabelCN;// 條款同意字樣

	/// <summary>
	/// Select Role
	/// </summary>
	public UIGrid m_SelectHeroGrid;
	public GameObject m_LeftArrow;
	public GameObject m_RightArrow;
	public UIDraggablePanel m_SelectHeroUI;
	public TweenPosition m_SelectHeroObj;

	/// <summary>
	/// Only ShowSelectMergePlayer sets this, right before ShowPage(4), which enumerates it to build
	/// one role row per entry.
	/// </summary>
	private MergePlayer[] m_MergePlayers;
	public bool m_ChoosePlayer = false;

	/// <summary>
	/// Secret Account
	/// </summary>
	public UILabel m_SecretAccountTitle;
	public GameObject m_AccountObj;
	public UIInput m_Account;
	public GameObject m_PasswordObj;
	public UIInput m_Password;
	public GameObject m_RePasswordObj;
	public UIInput m_RePassword;
	public GameObject m_SaveAccObj;
	public GameObject m_SaveAccCheck;
	public GameObject m_SaveAllObj;
	public GameObject m_SaveAllCheck;
	public UILabel m_LeftLabel;
	public UILabel m_RightLabel;
	/// <summary>
	/// 0 saves nothing, 1 saves the account only, and 2 saves both account and password; this is
	/// how AnsSALogin and SetSaveType read it. It is stored under "isSaveType" and reloaded
	/// whenever page 5 opens.
	/// </summary>
	private int m_SaveType;

	/// <summary>
	/// Filled by GaltevikFBLogin with the account from the first instant login, then sent as the
	/// last argument of C2A_RequestConnect by GaltevikLogin. It stays empty for a plain instant
	/// login that never went through the Facebook path.
	/// </summary>
	private string m_MobileToken = string.Empty;
	/// <summary>
	/// Set by FBCallBackLogin in TW builds and passed to the second native login call in
	/// GaltevikFBLogin.
	/// </summary>
	private string m_FBToken	= string.Empty;

	/// <summary>
	/// Runs as a coroutine. Button handlers are registered at once, and C_Init is started rather
	/// than awaited, so it runs alongside. Everything after the wait loop runs only once
	/// WWWResLoader.m_Agreement is non-null.
	/// </summary>
	private IEnumerator Start ()
	{
		GData.g_NotifyToken.platform = 1;

		StartCoroutine(C_Init());

		GData.soundManager.PlayBgm("01_title_take01", "ResDATA/BGM");

		UIEventListener.Get(m_BtnNoAcc).onClick				= this.EntryWorldOneTouch;
		UIEventListener.Get(m_BtnFBAcc).onClick				= this.EntryWorldOneTouch_FB;
		UIEventListener.Get(m_BtnFBLogout).onClick			= this.LogoutOneTouch_FB;
		UIEventListener.Get(m_ContinueCodeBtm).onClick		= this.EnterContinueCode;
		UIEventListener.Get(m_MainwebsiteBtn).onClick		= this.OpenMainWebsite;
		UIEventListener.Get(m_ClearRestartBtn).onClick		= GData.ClearCache;
		
		// Polled once per frame with no time limit; until it finishes, the server and state labels
		// keep whatever text the scene gave them.
		while(WWWResLoader.m_Agreement == null)
			yield return null;
		
		// A saved index of 0, or an index missing from the connection table, falls back to the
		// newest connection. The state label shows string 66 only when the state is "new" and the
		// id is not the table's largest key. Example: with ids 1 to 3 all "new", servers 1 and 2
		// show string 66 while server 3 shows the raw "new".
		if (PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX) == 0 || GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetData((uint)PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX)) == null)
		{
			uint connectID = GameData._CONNECTION_.GetNewsetConnection().id;
			GameData._CONNECTION_ tempCon = GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetData(connectID);
			m_ServerName2.text	= tempCon.pName;
			m_State2.text = tempCon.pState == "new" && connectID != GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetMaxKey() ? GameData._STRINGDATA_.GetString(66) : tempCon.pState;
		}
		else
		{
			uint connectID = (uint)PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX);
			GameData._CONNECTION_ tempCon = GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetData(connectID);
			m_ServerName2.text	= tempCon.pName;
			m_State2.text = tempCon.pState == "new" && connectID != GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetMaxKey() ? GameData._STRINGDATA_.GetString(66) : tempCon.pState;
		}
			
		// 歷史名稱
		if (PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX) == 0 || GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetData((uint)PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX)) == null)
		{
			// Unlike the labels above, which fall back to the newest server, the history labels
			// are blanked when no valid server index is saved.
			m_ServerName3.text	= string.Empty;
			m_State3.text		= string.Empty;
		}
		else
		{
			uint connectID						= (uint)PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX);
			GameData._CONNECTION_ tempCon		= GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetData(connectID);
			m_ServerName3.text					= tempCon.pName;
			m_State3.text						= tempCon.pState == "new" && connectID != GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetMaxKey() ? GameData._STRINGDATA_.GetString(66) : tempCon.pState;
		}
		
		// 選擇語言
		string voice_path = string.Empty;
		// When the voice switch flag is on in a CH build, "_CH" is forced; otherwise the path
		// saved under "ESTSVoicePath" is used.
		if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.CHANGE_VOICE_SYSTEM) == true && GData.CheckCountry_CH() == true)//系統關閉英文配音
		{
			voice_path = "_CH";
		}
		else
		{
			voice_path = PlayerPrefs.GetString("ESTSVoicePath");
		}
		// An empty path means nothing usable was saved. The sound manager's path is cleared
		// outside CH, and in CH only when the flag is on; otherwise it keeps its current value.
		// Whatever results is written back so the next start reads it.
		if (voice_path == string.Empty)
		{
			if (GData.CheckCountry_CH())
			{
				if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.CHANGE_VOICE_SYSTEM) == true)//系統關閉英文配音
				{
					GData.soundManager.VoicePath = string.Empty;
				}
			}
			else
			{
				GData.soundManager.VoicePath = string.Empty;
			}
			
			PlayerPrefs.SetString("ESTSVoicePath", GData.soundManager.VoicePath);
		}
		else
		{
			GData.soundManager.VoicePath = voice_path;
		}
	}
	
	/// <summary>
	/// Each Escape press, which Unity also reports for the Android back button, opens the exit
	/// prompt again.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			CheckExitGame();
		}
	}

	//-----------------------------------------------------
	// OneTouch按鈕事件
	public void EntryWorldOneTouch(GameObject obj)
	{
		// Nothing happens when CanClickBtn returns false; the value passed is 2 in JP builds and 5
		// in all others.
		if (!GData.PlayerParams.CanClickBtn(GData.CheckCountry_JP() == true ? 2 : 5)) return;
		
		string pAccessToken = string.Empty;
		// TW and TWT call the native instant login, which answers later through GaltevikLogin on
		// this GameObject by name. JP and JPT send the token saved for this server through
		// CheckArgeement. TI and TIT open the account page. FY sends the saved token straight to
		// C2A_RequestConnect. Any other country does nothing.
		switch (GData.GetCountry())
		{
		case GameMainObject.Country.TW:
			TELRELIN.Native.ElnoVioInstantLogin(this.name, "GaltevikLogin", "Instant", string.Empty, "https://sdk.login-portal.example/sns/new_bind_uuid.php");
		break;
		
		case GameMainObject.Country.TWT:
			TELRELIN.Native.ElnoVioInstantLogin(this.name, "GaltevikLogin", "Instant", string.Empty, "https://203.0.113.41/sns/new_bind_uuid.php");
		break;
		
		case GameMainObject.Country.JP:
		case GameMainObject.Country.JPT:
			// The key ends with the server id, so each server keeps its own token; a key that was
			// never saved reads as an empty string.
			pAccessToken = PlayerPrefs.GetString("ESTSAccountToken" + m_CurrentConnection.id.ToString());
			m_TitleTask.CheckArgeement(m_CurrentConnection.id, pAccessToken, string.Empty, string.Empty, 0, string.Empty);
		break;
		
		case GameMainObject.Country.TI:
		case GameMainObject.Country.TIT:
			ShowPage(5);
		break;
		case GameMainObject.Country.FY:
			pAccessToken = PlayerPrefs.GetString("ESTSAccountToken" + m_CurrentConnection.id.ToString());
			m_TitleTask.C2A_RequestConnect(m_CurrentConnection.id, pAccessToken, string.Empty, string.Empty, 0, string.Empty);
		break;
		}
	}
	//-----------------------------------------------------
	// OneTouch FB按鈕事件
	public void EntryWorldOneTouch_FB(GameObject obj)
	{
		if (!GData.PlayerParams.CanClickBtn(5)) return;
		
		// TW builds that have a stored "FBLoginToken" skip the SDK login and reuse the stored
		// token at once; all other cases go through FBImplement.
		if (GData.CheckCountry_TW() == true && PlayerPrefs.GetString("FBLoginToken") != string.Empty)
		{
			FBCallBackLogin(PlayerPrefs.GetString("FBLoginToken"));
		}
		else
		{
			FBImplement.m_self.FBLogin();
		}
	}
	//-----------------------------------------------------
	// Logout FB按鈕事件
	public void LogoutOneTouch_FB(GameObject obj)
	{
		FBImplement.m_self.FBLogout();
	}
	//-----------------------------------------------------
	// Login layouts TitleTask picks by channel: the CN layout has no Facebook buttons and shows the
	// CN terms line (as the CH country's title does), the JP layout shows the usual terms line.
	public void SetChannelCNLogin()
	{
		m_BtnFBAcc.SetActive(false);
		m_BtnFBLogout.SetActive(false);
		m_OneTouchLabel.SetActive(false);
		m_OneTouchLabelCN.SetActive(true);
	}
	public void SetChannelJPLogin()
	{
		m_OneTouchLabel.SetActive(true);
		m_OneTouchLabelCN.SetActive(false);
	}
	//-----------------------------------------------------
	// 接續碼展示
	//-----------------------------------------------------
	private void EnterContinueCode(GameObject obj)
	{
		// The dialog's result array goes to SendContinueCode, which validates the code it finds at
		// index 1.
		InputWnd.Create_2lines(GData.m_MainPanel.transform, new Vector3(0, 0, -1300f), GameData._STRINGDATA_.GetString(7406), GameData._STRINGDATA_.GetString(7409), GameData._STRINGDATA_.GetString(5240), GameData._STRINGDATA_.GetString(7411), this.SendContinueCode);
	}
	//-----------------------------------------------------
	// 進入主頁面
	//-----------------------------------------------------
	public void OpenMainWebsite(GameObject go)
	{
		string url = string.Empty;
		// JP builds open string 32 and return early. The switch below picks a string by country,
		// and for CH countries by channel.
		if (GData.CheckCountry_JP())
		{
			url = GameData._STRINGDATA_.GetString(32);
			Application.OpenURL(url);
			return;
		}

		switch (GData.GetCountry())
		{
		case GameMainObject.Country.FY:
		case GameMainObject.Country.TW:
		case GameMainObject.Country.TWT:
		case GameMainObject.Country.TI:
		case GameMainObject.Country.TIT:
			url = GameData._STRINGDATA_.GetString(32);
		break;
			
		case GameMainObject.Country.CH:
		case GameMainObject.Country.CHT:
		case GameMainObject.Country.CHL:


			// Each listed CH channel has its own string id; any other channel falls back to string
			// 32, the same one used by the non-CH countries.
			if (GData.GetChannels() == GameMainObject.Channels.UC)
			{
				url = GameData._STRINGDATA_.GetString(321);
			}
			else if (GData.GetChannels() == GameMainObject.Channels.BAIDU)
			{
				url = GameData._STRINGDATA_.GetString(322);
			}
			else if (GData.GetChannels() == GameMainObject.Channels.CH178)
			{
				url = GameData._STRINGDATA_.GetString(325);
			}
			else if (GData.GetChannels() == GameMainObject.Channels.CH766)
			{
				url = GameData._STRINGDATA_.GetString(330);
			}
			else if (GData.GetChannels() == GameMainObject.Channels.PTBUS)
			{
				url = GameData._STRINGDATA_.GetString(332);
			}
			else if (GData.GetChannels() == GameMainObject.Channels.CH360)
			{
				url = GameData._STRINGDATA_.GetString(323);
			}
			else if (GData.GetChannels() == GameMainObject.Channels.MI)
			{
				url = GameData._STRINGDATA_.GetString(324);
			}
			else if (GData.GetChannels() == GameMainObject.Channels.SINA)
			{
				url = GameData._STRINGDATA_.GetString(326);
			}

			else if (GData.GetChannels() == GameMainObject.Channels.SHAREJOY)
			{
				url = GameData._STRINGDATA_.GetString(320);
			}
			else if (GData.GetChannels() == GameMainObject.Channels.LJ)
			{
				url = GameData._STRINGDATA_.GetString(328);
			}
			else if (GData.GetChannels() == GameMainObject.Channels.WDJ)
			{
				url = GameData._STRINGDATA_.GetString(334);
			}
			else if (GData.GetChannels() == GameMainObject.Channels.UO)
			{
				url = GameData._STRINGDATA_.GetString(338);
			}
			else
			{
				url = GameData._STRINGDATA_.GetString(32);
			}
		break;

		// Countries not listed open nothing.
		default:
			return;
		}

		Application.OpenURL(url);
	}

	//-----------------------------------------------------
	// 開始遊戲按鈕事件
	//-----------------------------------------------------
	private void StartButton()
	{
		// Does the same as ServerSelect: plays the click and shows page 2.
		GData.soundManager.PlayClickNext();
		ShowPage(2);
	}
	
	//-----------------------------------------------------
	// 進入世界按鈕事件
	//-----------------------------------------------------
	public void EntryWorld()
	{
		// The checks run in order. An empty ID returns silently, SQL filter characters give string
		// 52, and a filtered or reserved word gives string 5605. Only after all three does the
		// typed ID go to CheckArgeement as the token.
		if (m_TextID.text == string.Empty)
		{
			return;
		}
		
		if(TELRELIN.Utility.IsSQLFilterWord(m_TextID.text))
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550f), GameData._STRINGDATA_.GetString(52), null);
			return;
		}
		
		if (GameData._GAMEDATA_.IsFilterWord(m_TextID.text) || GameData._GAMEDATA_.IsReservedWord(m_TextID.text))
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550f), GameData._STRINGDATA_.GetString(5605), null);
			return;
		}
		
		UnityEngine.Debug.Log("sid:" + m_CurrentConnection.id.ToString());
		
		m_TitleTask.CheckArgeement(m_CurrentConnection.id, m_TextID.text, string.Empty, string.Empty, 0, "");
	}
	
	//-------------------------------------------------------------------
	// 選服务器按鈕事件
	public void ServerSelect(GameObject obj)
	{
		GData.soundManager.PlayClickNext();
		ShowPage(2);
	}
	
	/// <summary>
	/// Stores the received token next to the platform value that Start sets to 1.
	/// </summary>
	void OnNotifyToken(string token) {
		GData.g_NotifyToken.token = token;
	}
	
	//------------------------------------------------------------------------------
	// 初始化 
	//------------------------------------------------------------------------------
	private IEnumerator C_Init()
	{
		// Waits one fixed-update step before touching the grid, then builds the server list. It
		// then picks the connection with the same fallback rule Start uses for its labels, and the
		// login handlers depend on that choice.
		yield return new WaitForFixedUpdate();

		m_DragPanelGrid.SetStartValue(true);
		m_DragPanelGrid.sorted = true;
		// 創建服務器列表
		this.InitServerList();

		if (PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX) == 0 || GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetData((uint)PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX)) == null)
		{
			m_CurrentConnection = GameData._CONNECTION_.GetNewsetConnection();
		}
		else
		{
			m_CurrentConnection = GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetData((uint)PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX));
		}
	}

	/// <summary>
	/// Every call activates this window and hides all pages and the waiting tip first, so at most
	/// one page is visible. Pages 1 to 3 are revealed later by WaitUntilXmlLoaded, page 4 builds
	/// role rows, and page 5 leads to the account form. Any other number hides the whole window.
	/// After the switch, the terms labels and Facebook buttons are reset for the current country.
	/// </summary>
	public void ShowPage(byte cPage)
	{
		NGUITools.SetActive(this.gameObject, true);
		for (int i = 0 ; i < m_Pages.Length ; i++)
		{
			NGUITools.SetActive(m_Pages[i], false);
		}


		m_WaitingTip.SetActive(false);
		
		switch (cPage)
		{
		case 1:
		case 2:
			// The coroutine is started by name, with the page object as its single argument. Page
			// 1 shows slot 0 and page 2 shows slot 1.
			this.StartCoroutine("WaitUntilXmlLoaded", m_Pages[cPage - 1]);
		break;
		
		case 3:
			if (GData.CheckCountry_TW() || GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP())
			{
				this.StartCoroutine("WaitUntilXmlLoaded", m_Pages[cPage - 1]);
			}
			else
			{
				this.StartCoroutine("WaitUntilXmlLoaded", m_Pages[cPage - 3]);
			}
		break;
		
		case 4:
			NGUITools.SetActive(m_Pages[3], true);
			// One row is created per merge player, each with ChooseRoleAndGo as its callback, so
			// picking a row sends that role to TitleTask.
			foreach(MergePlayer temp in m_MergePlayers)
			{
				SelectRoleObj.Create(this.m_SelectHeroGrid.transform, Vector3.zero, temp, this.ChooseRoleAndGo);
			}
			
			// With three or fewer roles, both arrows are hidden and dragging is switched off; with
			// more, they keep their scene state.
			if (m_MergePlayers.Length <= 3)
			{
				m_LeftArrow.SetActive(false);
				m_RightArrow.SetActive(false);
				m_SelectHeroUI.enabled = false;
			}
			this.m_SelectHeroGrid.sorted = true;
			this.m_SelectHeroGrid.Reposition();
			this.m_SelectHeroObj.Play(true);
		break;
		
		case 5:
			// Save type 2 first shows a yes/no prompt. Its two callbacks are EnterSecretAccount,
			// which logs in with the stored credentials, and OpenSecretAccount, which shows the
			// form and turns type 2 into type 1.
			m_SaveType = PlayerPrefs.GetInt("isSaveType");
			if(m_SaveType == 2)
			{
				AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300f), GameData._STRINGDATA_.GetString(620), EnterSecretAccount, OpenSecretAccount);
			}
			else
			{
				OpenSecretAccount();
			}
		break;

		default:
			NGUITools.SetActive(this.gameObject, false);
			break;
		}

		m_OneTouchLabel.SetActive(true);
		m_OneTouchLabelCN.SetActive(false);
		
		// With fewer than two connections, the server switch on the account panel is hidden and
		// the connection is forced to the newest one, overriding any saved choice.
		if (GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetDataList().Count < 2)
		{
			// 隱藏換服務器按鈕
			m_SerSelect_IDPW.gameObject.SetActive(false);
			m_CurrentConnection = GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetData(GameData._CONNECTION_.GetNewsetConnection().id);
		}
		
		// Outside TW and TI the Facebook buttons are always hidden and the CN terms line is shown.
		// ShowPageAnim sets these again for pages that slide in.
		if (GData.CheckCountry_TW() == false && GData.CheckCountry_TI() == false)
		{
			m_BtnFBAcc.SetActive(false);
			m_BtnFBLogout.SetActive(false);
			m_OneTouchLabel.SetActive(false);
			m_OneTouchLabelCN.SetActive(true);
		}		
	}
	
	public void FBCallBackLogin(string account)
	{
		// In TW builds the Facebook token is kept for the second stage, and the instant login is
		// started with GaltevikFBLogin as its callback. TI builds send the token directly as the
		// account and also store it as the access token.
		if (GData.CheckCountry_TW())
		{
			m_FBToken = account;
			if (GData.GetCountry() == GameMainObject.Country.TW)
			{
				TELRELIN.Native.ElnoVioInstantLogin(this.name, "GaltevikFBLogin", "Instant", string.Empty, "https://sdk.login-portal.example/sns/new_bind_uuid.php");
			}
			
			if (GData.GetCountry() == GameMainObject.Country.TWT)
			{
				TELRELIN.Native.ElnoVioInstantLogin(this.name, "GaltevikFBLogin", "Instant", string.Empty, "https://203.0.113.41/sns/new_bind_uuid.php");
			}
		}

		if (GData.CheckCountry_TI())
		{
			m_TitleTask.C2A_RequestConnect(m_CurrentConnection.id, account, string.Empty, string.Empty, 0, string.Empty);
			GData.PlayerParams.m_AccessToken = account;
		}
	}
	
	public void onLoginCallback(string pAccount)
	{
		// Sends the account straight to C2A_RequestConnect with the current server id and no
		// further checks.
		m_TitleTask.C2A_RequestConnect(m_CurrentConnection.id, pAccount, string.Empty, string.Empty, 0, string.Empty);
	}

	// 傳送接續碼
	private void SendContinueCode(string[] str)
	{
		// A valid code is exactly 16 characters and starts with four digits. Those digits name a
		// server: "0003…" converts to 3, and connection 3 must exist. Four digits can be at most
		// 9999, so the conversion cannot overflow. Both failures show string 7404.
		if (str[0] == null || str[1] == null
			|| str[1].Length != 16
			|| !System.Text.RegularExpressions.Regex.IsMatch(str[1].Substring(0, 4), "^[0-9]+$"))
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1350f), GameData._STRINGDATA_.GetString(7404), null);
			return;
		}

		GameData._CONNECTION_ cc = GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetData(Convert.ToUInt32(str[1].Substring(0, 4)));
		if (cc == null)
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1350f), GameData._STRINGDATA_.GetString(7404), null);
			return;
		}
		// The whole code is sent together with the IP and port of the server named by its first
		// four digits, which may differ from m_CurrentConnection.
		m_TitleTask.C2A_InputContinueCode(str[1], cc.pIP, cc.wPort);
	}

	//------------------------------------------------------------------------------
	// 等待XML讀取完畢
	//------------------------------------------------------------------------------
	private IEnumerator WaitUntilXmlLoaded(GameObject obj)
	{
		// The waiting tip stays visible until both the XML load flag and the preload flag are
		// true; the loop checks once per frame.
		m_WaitingTip.SetActive(true);
		while (GameData._GAMEDATA_.m_bLoadXmlEnd == false || GameData._VERSION_.g_bPreloadToMemory == false)
		{
			yield return null;
		}
		m_WaitingTip.SetActive(false);
		ShowPageAnim(obj);
	}
	
	/// <summary>
	/// Shows the page anim.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void ShowPageAnim(GameObject obj)
	{
		// A TweenPosition is added the first time it is needed and reused afterwards.
		TweenPosition tp = obj.GetComponent<TweenPosition>();
		
		if (tp == null)
		{
			tp = obj.AddComponent<TweenPosition>();
		}

		tp.duration = 0.5f;
		// The page keeps its y and z and slides 360 units (720 × 0.5) in from the right. Example:
		// a page at local (-50, 20, 0) tweens from (360, 20, 0) to (0, 20, 0). Reset comes before
		// Play, so a replay starts from the from-position again.
		tp.to	= new Vector3(0, tp.transform.localPosition.y, tp.transform.localPosition.z);
		tp.from	= tp.to + new Vector3(720f, 0, 0) * 0.5f;
		tp.method = UITweener.Method.EaseOut;
		tp.Reset();
		tp.Play(true);
		
		NGUITools.SetActive(obj, true);
		m_OneTouchLabel.SetActive(GData.CheckCountry_TW());
		m_OneTouchLabelCN.SetActive(!GData.CheckCountry_TW());
		m_BtnFBAcc.SetActive(GData.CheckCountry_TW() || GData.CheckCountry_TI());
		m_BtnFBLogout.SetActive(GData.CheckCountry_TW() || GData.CheckCountry_TI());
		m_ContinueCodeBtm.SetActive(GData.CheckCountry_JP());
		m_MainwebsiteBtn.SetActive(GData.CheckCountry_JP());
		m_Copyright.SetActive(GData.CheckCountry_JP());
		m_CopyrightLabel.SetActive(GData.CheckCountry_CH());
		
		m_Version.gameObject.SetActive(true);
		// Format string 77 receives the native version name as its first argument.
		m_Version.text = string.Format(GameData._STRINGDATA_.GetString(77), Native.GetVersionName());

		if (GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetDataList().Count < 2)
		{
			// 隱藏換服務器按鈕
			m_SerSelect_IDPW.gameObject.SetActive(false);
			m_SerSelect.gameObject.SetActive(false);
			// A single-server table hides both server switches and pins the newest connection, as
			// ShowPage does.
			m_CurrentConnection = GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetData(GameData._CONNECTION_.GetNewsetConnection().id);
		}
		else
		{
			m_SerSelect.gameObject.SetActive(true);
			// Assigning onClick replaces any earlier handler, so showing this page repeatedly does
			// not stack ServerSelect calls.
			UIEventListener.Get(this.m_SerSelect).onClick	= new UIEventListener.VoidDelegate(this.ServerSelect);
		}
	}
	
	public void ShowSelectMergePlayer(MergePlayer[] players)
	{
		// Stores the list before ShowPage(4), which enumerates it.
		this.m_MergePlayers = players;
		this.ShowPage(4);
	}
	
	public void ChooseRoleAndGo(long login_id)
	{
		m_TitleTask.SelectMergePlayer(login_id);
	}

	/// <summary>
	/// Returns true if any character of the input appears in the check string. Example: "user_01"
	/// returns true because of "_", and an empty input returns false. A null input throws on
	/// Length. Only the register branch of SecretAccountLeftBtn calls this version; the login
	/// branch calls TELRELIN.Utility's.
	/// </summary>
	public static bool IsSQLFilterWord(string pInput)
	{
		string pCheckWord = "';'`'_-";
		
		char[] tInput = new char[pInput.Length];
		char[] tCheckWord = new char[pCheckWord.Length];
		
		tInput = pInput.ToCharArray();
		tCheckWord = pCheckWord.ToCharArray();
		
		foreach (char t in tInput)
		{
			foreach (char c in tCheckWord)
			{
				if (t == c) return true;
			}
		}
		
		return false;
	}
	public void CheckExitGame()
	{
		// Any open alert or yes/no window is closed so that only the exit prompt remains.
		GeneralWnd<AlertWnd>.DestroyWnd();
		GeneralWnd<AlertYesNo>.DestroyWnd();
		// Set before the prompt opens; NoExitGame clears it, and ExitGame reads it to choose
		// between quitting and reloading.
		GameMainObject.m_DoQuitGame = true;
		
		AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), GameData._STRINGDATA_.GetString(59), ExitGame, NoExitGame);
	}
	public void NoExitGame()
	{
		GameMainObject.m_DoQuitGame = false;
	}
	public void ExitGame()
	{
		if (GameMainObject.m_DoQuitGame)
		{
			Application.Quit();
		}
		else
		{
			// Loads the first scene in the build settings.
			Application.LoadLevel(0);
		}
	}
	
	/// <summary>
	/// 創建服務器列表
	/// </summary>
	public void InitServerList()
	{
		// Creates one OptionServer row per connection and stores the connection id on the row,
		// which SelectServer reads back on click.
		foreach (GameData._CONNECTION_ item in GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetDataList())
		{
			GameObject obj = GData.dataLoadManager.LoadObject("OptionServer", "ResGUI/TitleWnd/");
			OptionServer server = obj.GetComponent<OptionServer>();
			server.transform.parent = m_DragPanelGrid.transform;
			// The z offset of -1 places each row in front of the grid.
			server.transform.position = m_DragPanelGrid.transform.position + new Vector3(0, 0, -1);
			server.m_ServerNO = item.id;
			server.m_Static.text = item.pName;
			UIEventListener.Get(server.gameObject).onClick	= new UIEventListener.VoidDelegate(SelectServer);
			
			// Lets a drag that starts on a row scroll the shared panel.
			server.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = m_DragPanel;
			
			// The row is named after its id text, and C_Init turns on grid sorting, so the rows
			// are ordered by that text.
			server.name = item.id.ToString();

			// 根據伺服器狀態顯示NEW標誌
			server.m_State.text = item.pState == "new" && item.id != GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetMaxKey() ? GameData._STRINGDATA_.GetString(66) : item.pState;
		}

		// Repositioning and refreshing happen once, after all rows exist, so the grid lays them
		// out together.
		NGUITools.SetActive(m_DragPanelGrid.gameObject, true);

		m_DragPanelGrid.Reposition();
		m_DragPanel.GetComponent<UIPanel>().Refresh();
	}
	/// <summary>
	/// 選伺服器事件
	/// </summary>
	/// <param name="obj"></param>
	private void SelectServer(GameObject obj)
	{
		// The id comes from the clicked row. Page 3 is shown before the left labels are updated,
		// and the history labels are not touched.
		uint connectID = obj.GetComponent<OptionServer>().m_ServerNO;
		m_CurrentConnection = GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetData(connectID);
		ShowPage(3);
		//更改服務器顯示文字與Sprite
		m_ServerName2.text	= m_CurrentConnection.pName;
		// Uses the same rule as Start: string 66 replaces "new" except for the largest key.
		m_State2.text = m_CurrentConnection.pState == "new" && connectID != GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetMaxKey() ? GameData._STRINGDATA_.GetString(66) : m_CurrentConnection.pState;
	}
	
	private void CleanPassword()
	{
		m_Password.text = string.Empty;
	}
	private void CleanRePassword()
	{
		m_RePassword.text = string.Empty;
	}
	
	/// <summary>
	/// 開啟帳號登入頁
	/// </summary>
	private void OpenSecretAccount()
	{
		// Activates slot 4 directly, since ShowPage(5) does not activate it.
		NGUITools.SetActive(m_Pages[4], true);
		
		// In login mode, which includes the first open, the fields are refilled from this server's
		// saved account and password.
		if(m_NowPage == 0)
		{
			m_Account.text = PlayerPrefs.GetString("SecretAccountAcc" + m_CurrentConnection.id.ToString());
			m_Password.selected = true;
			m_Password.text = PlayerPrefs.GetString("SecretAccountPW" + m_CurrentConnection.id.ToString());
			m_Password.selected = false;
		}
		
		// Type 2 is turned into type 1 and saved, so the auto-login prompt is not offered again
		// until the user re-selects save-all.
		if(m_SaveType == 2)
		{
			m_SaveType = 1;
			PlayerPrefs.SetInt("isSaveType", m_SaveType);
		}
		
		m_NowPage = 0;
		m_SaveAccObj.SetActive(true);
		m_SaveAllObj.SetActive(true);
		m_RePasswordObj.SetActive(false);
		
		SetSaveType();
		
		m_LeftLabel.text = GameData._STRINGDATA_.GetString(608);
		m_RightLabel.text = GameData._STRINGDATA_.GetString(609);
		m_SecretAccountTitle.text = GameData._STRINGDATA_.GetString(601);
		
		// The login layout puts the fields at y 40 and -40; the register layout uses 70 and -10
		// with the repeat-password field shown.
		m_AccountObj.transform.localPosition = new Vector3(0, 40, -2f);
		m_PasswordObj.transform.localPosition = new Vector3(0, -40, -2f);
	}
	/// <summary>
	/// 開啟註冊頁
	/// </summary>
	private void OpenRegisterAccount()
	{
		m_NowPage = 1;
		m_SaveAccObj.SetActive(false);
		m_SaveAllObj.SetActive(false);
		m_RePasswordObj.SetActive(true);
		
		m_LeftLabel.text = GameData._STRINGDATA_.GetString(610);
		m_RightLabel.text = GameData._STRINGDATA_.GetString(611);
		m_SecretAccountTitle.text = GameData._STRINGDATA_.GetString(602);
		
		m_AccountObj.transform.localPosition = new Vector3(0, 70, -2f);
		m_PasswordObj.transform.localPosition = new Vector3(0, -10, -2f);
	}
	
	private void CloseSecretAccountWnd()
	{
		// Closing from login mode goes back to page 3. Closing from register mode restores the
		// saved credentials and returns to the login form.
		if(m_NowPage == 0)
		{
			ShowPage(3);
		}
		else if(m_NowPage == 1)
		{
			m_Account.text = PlayerPrefs.GetString("SecretAccountAcc" + m_CurrentConnection.id.ToString());
			m_Password.selected = true;
			m_Password.text = PlayerPrefs.GetString("SecretAccountPW" + m_CurrentConnection.id.ToString());
			m_Password.selected = false;
			OpenSecretAccount();
		}
	}
	
	private void EnterSecretAccount()
	{
		// Sends the stored values as they are, without the length and word checks the form
		// applies.
		m_TitleTask.C2A_EnterSecretAccount(m_CurrentConnection.id, PlayerPrefs.GetString("SecretAccountAcc" + m_CurrentConnection.id.ToString()), 
			PlayerPrefs.GetString("SecretAccountPW" + m_CurrentConnection.id.ToString()));
	}
	
	private void SetIsSaveAcc()
	{
		// Toggles between 0 and 1. A value of 2 is left unchanged but still re-saved and redrawn.
		if(m_SaveType == 0)
		{
			m_SaveType = 1;
		}
		else if(m_SaveType == 1)
		{
			m_SaveType = 0;
		}
		
		PlayerPrefs.SetInt("isSaveType", m_SaveType);
		SetSaveType();
	}
	
	private void SetIsSaveAll()
	{
		// Example: from 1, pressing save-all gives 2, and pressing it again gives 0, not 1.
		if(m_SaveType == 2)
		{
			m_SaveType = 0;
		}
		else
		{
			m_SaveType = 2;
		}
		
		PlayerPrefs.SetInt("isSaveType", m_SaveType);
		SetSaveType();
	}
	
	private void SetSaveType()
	{
		// Type 2 ticks both boxes, type 1 ticks only the account box, and any other value ticks
		// neither.
		if(m_SaveType == 2)
		{
			m_SaveAccCheck.SetActive(true);
			m_SaveAllCheck.SetActive(true);
		}
		else if(m_SaveType == 1)
		{
			m_SaveAccCheck.SetActive(true);
			m_SaveAllCheck.SetActive(false);
		}
		else
		{
			m_SaveAccCheck.SetActive(false);
			m_SaveAllCheck.SetActive(false);
		}
	}
	
	private void SecretAccountLeftBtn()
	{
		// Login mode checks, in order: both fields non-empty, no special, reserved or SQL-filter
		// words, and both lengths between 6 and 16 inclusive. Every failure clears the password.
		// Example: the account "abc12" has length 5 and gets string 615.
		if(m_NowPage == 0)
		{
			if(m_Account.text == string.Empty || m_Password.text == string.Empty)
			{
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), GameData._STRINGDATA_.GetString(615), null);
				m_Password.text = string.Empty;
			}
			else if(GameData._GAMEDATA_.IsSpecialWord(m_Account.text) || GameData._GAMEDATA_.IsReservedWord(m_Account.text) || TELRELIN.Utility.IsSQLFilterWord(m_Account.text) ||
			GameData._GAMEDATA_.IsSpecialWord(m_Password.text) || GameData._GAMEDATA_.IsReservedWord(m_Password.text) || TELRELIN.Utility.IsSQLFilterWord(m_Password.text))
			{
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), GameData._STRINGDATA_.GetString(614), null);
				m_Password.text = string.Empty;
			}
			else if(m_Account.text.Length > 16 || m_Account.text.Length < 6 || m_Password.text.Length > 16 || m_Password.text.Length < 6)
			{
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), GameData._STRINGDATA_.GetString(615), null);
				m_Password.text = string.Empty;
			}
			else
			{
				m_TitleTask.C2A_EnterSecretAccount(m_CurrentConnection.id, m_Account.text, m_Password.text);
			}
		}
		else if(m_NowPage == 1)
		{
			// Register mode uses the same checks, plus the password must match the repeat. Every
			// failure clears both password fields, and only a full pass sends C2A_RegisterAccount.
			if(m_Account.text == string.Empty || m_Password.text == string.Empty)
			{
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), GameData._STRINGDATA_.GetString(615), null);
				m_Password.text = string.Empty;
			}
			else if(GameData._GAMEDATA_.IsSpecialWord(m_Account.text) || GameData._GAMEDATA_.IsReservedWord(m_Account.text) || IsSQLFilterWord(m_Account.text) ||
			GameData._GAMEDATA_.IsSpecialWord(m_Password.text) || GameData._GAMEDATA_.IsReservedWord(m_Password.text) || IsSQLFilterWord(m_Password.text))
			{
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), GameData._STRINGDATA_.GetString(614), null);
				m_Password.text = string.Empty;
				m_RePassword.text = string.Empty;
			}
			else if(m_Account.text.Length > 16 || m_Account.text.Length < 6 || m_Password.text.Length > 16 || m_Password.text.Length < 6)
			{
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), GameData._STRINGDATA_.GetString(615), null);
				m_Password.text = string.Empty;
				m_RePassword.text = string.Empty;
			}
			else if(m_Password.text != m_RePassword.text)
			{
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), GameData._STRINGDATA_.GetString(619), null);
				m_Password.text = string.Empty;
				m_RePassword.text = string.Empty;
			}
			else
			{
				m_TitleTask.C2A_RegisterAccount(m_CurrentConnection.id, m_Account.text, m_Password.text);
			}
		}
	}
	
	private void SecretAccountRightBtn()
	{
		// From login mode, the fields are cleared and the form switches to register. From register
		// mode, the saved credentials are restored and the form returns to login.
		if(m_NowPage == 0)
		{
			m_Account.text = string.Empty;
			m_Password.text = string.Empty;
			m_RePassword.text = string.Empty;
			OpenRegisterAccount();
		}
		else if(m_NowPage == 1)
		{
			m_Account.text = PlayerPrefs.GetString("SecretAccountAcc" + m_CurrentConnection.id.ToString());
			m_Password.selected = true;
			m_Password.text = PlayerPrefs.GetString("SecretAccountPW" + m_CurrentConnection.id.ToString());
			m_Password.selected = false;
			OpenSecretAccount();
		}
	}
	
	public void AnsSALogin(string realAccount)
	{
		// A non-empty account sends the connect request and then stores this server's credentials
		// by save type: 0 clears both, 1 keeps only the account, and 2 keeps both. The stored
		// values come from the form fields as they are now.
		if(realAccount != string.Empty)
		{
			m_TitleTask.C2A_RequestConnect(m_CurrentConnection.id, realAccount, string.Empty, string.Empty, 0, string.Empty);
			
			if(m_SaveType == 0)
			{
				PlayerPrefs.SetString("SecretAccountAcc" + m_CurrentConnection.id.ToString(), string.Empty);
				PlayerPrefs.SetString("SecretAccountPW" + m_CurrentConnection.id.ToString(), string.Empty);
			}
			else if(m_SaveType == 1)
			{
				PlayerPrefs.SetString("SecretAccountAcc" + m_CurrentConnection.id.ToString(), m_Account.text);
				PlayerPrefs.SetString("SecretAccountPW" + m_CurrentConnection.id.ToString(), string.Empty);
			}
			else if(m_SaveType == 2)
			{
				// With type 2 and both fields empty, the stored values are left as they were.
				if(!string.IsNullOrEmpty(m_Account.text) || !string.IsNullOrEmpty(m_Password.text))
				{
					PlayerPrefs.SetString("SecretAccountAcc" + m_CurrentConnection.id.ToString(), m_Account.text);
					PlayerPrefs.SetString("SecretAccountPW" + m_CurrentConnection.id.ToString(), m_Password.text);
				}
			}
		}
		else
		{
			// An empty account counts as a failed login: string 612 is shown, the account page
			// reopens, and the password is cleared.
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), GameData._STRINGDATA_.GetString(612), null);
			ShowPage(5);
			m_Password.text = string.Empty;
		}
	}
	
	public void AnsSADRegister(byte result)
	{
		switch (result)
		{
		// Success returns to the login form with both password fields cleared and then shows
		// string 618.
		case 0:
			ShowPage(5);
			m_Password.text = string.Empty;
			m_RePassword.text = string.Empty;
			OpenSecretAccount();
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), GameData._STRINGDATA_.GetString(618), null);
		break;
		// Results 1 to 5 reopen the register form and show strings 613 to 617 in order; any other
		// result does nothing.
		case 1:
			ShowPage(5);
			OpenSecretAccount();
			OpenRegisterAccount();
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), GameData._STRINGDATA_.GetString(613), null);
		break;
		case 2:
			ShowPage(5);
			OpenSecretAccount();
			OpenRegisterAccount();
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), GameData._STRINGDATA_.GetString(614), null);
		break;
		case 3:
			ShowPage(5);
			OpenSecretAccount();
			OpenRegisterAccount();
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), GameData._STRINGDATA_.GetString(615), null);
		break;
		case 4:
			ShowPage(5);
			OpenSecretAccount();
			OpenRegisterAccount();
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), GameData._STRINGDATA_.GetString(616), null);
		break;
		case 5:
			ShowPage(5);
			OpenSecretAccount();
			OpenRegisterAccount();
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), GameData._STRINGDATA_.GetString(617), null);
		break;
		default:
		break;
		}
	}
	
	public void GaltevikLogin(string pAccount)
	{
		// The native callback reports failure as an empty string, "null" or "FB_null", and all
		// three are rejected.
		if (pAccount == string.Empty || pAccount == "null" || pAccount == "FB_null")
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), "Login account failed", null);
			return;
		}
		
		// m_MobileToken holds the first-stage account only if GaltevikFBLogin ran earlier; after a
		// plain instant login it is empty.
		m_TitleTask.C2A_RequestConnect(m_CurrentConnection.id, pAccount, string.Empty, string.Empty, 0, m_MobileToken);
	}
	
	public void GaltevikFBLogin(string pAccount)
	{
		if (pAccount == string.Empty || pAccount == "null" || pAccount == "FB_null")
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), "Login account failed", null);
			return;
		}
		
		// The first-stage account is kept here before the second native login, whose callback
		// GaltevikLogin sends it along with the Facebook-mode account.
		m_MobileToken = pAccount;

		// Only TW and TWT start the Facebook-mode login; other countries stop after storing the
		// token.
		switch (GData.GetCountry())
		{
		case GameMainObject.Country.TW:
			TELRELIN.Native.ElnoVioInstantLogin(this.name, "GaltevikLogin", "Facebook", m_FBToken, "https://sdk.login-portal.example/sns/new_bind_uuid.php");
		break;
		case GameMainObject.Country.TWT:
			TELRELIN.Native.ElnoVioInstantLogin(this.name, "GaltevikLogin", "Facebook", m_FBToken, "https://203.0.113.41/sns/new_bind_uuid.php");
		break;
		}
	}
}
