/*
 * Receives JSON messages from the native game SDK and turns them into channel settings, login
 * state and alert windows. OnUOGameSdkCallback parses the outer envelope and hands its code and
 * its data string to the login or pay handler, chosen by callbackType. The login handler parses
 * data a second time, records the channel, and on success passes the user ID on and stores the
 * token.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TELRELIN;
using Oblefen;
using Oblefen.Tasks;

public class UOCallbackListerner : MonoBehaviour
{

	/// <summary>

	/// 成功

	/// </summary>

	public const int StatusCode_Success = 10010;

	/// <summary>

	/// 失败

	/// </summary>

	public const int StatusCode_Failed = 10020;

	/// <summary>

	/// 错误消息

	/// </summary>

	public const int StatusCode_Error = 10030;



	/// <summary>

	/// 支付

	/// </summary>

	public const string CALLBACKTYPE_Pay = "Pay";

	/// <summary>

	/// 登录

	/// </summary>

	public const string CALLBACKTYPE_Login = "Login";


	private static Dictionary<string, int> channelIds;


	/// <summary>

	/// 全局回调方法

	/// </summary>

	public void OnUOGameSdkCallback(string jsonstr)
	{
		log("OnUOGameSdkCallback message received");

		// Malformed JSON throws here, and a missing callbackType, code or data key yields a null
		// token, so the ToString or cast below throws; nothing is caught.
		JObject jsonDsa = JObject.Parse(jsonstr);
		string callbackType = jsonDsa["callbackType"].ToString();
		int code = (int)jsonDsa["code"];
		string data = jsonDsa["data"].ToString();

		switch (callbackType)
		{
			case CALLBACKTYPE_Login://登录
				OnLoginCallback(code, data);
				break;

			case CALLBACKTYPE_Pay://支付
				OnPayCallback(code, data);
				break;

			// Any other callbackType, including one that differs only in letter case, is ignored
			// without a log.
			default:
				break;
		}
	}

	/// <summary>

	/// 登录回调

	/// </summary>

	/// <param name="code">Code.</param>

	/// <param name="data">Data.</param>

	public void OnLoginCallback(int code, string data)
	{
		log("OnLoginCallback");
		// data is a JSON string nested inside the envelope, so it is parsed again; every key read
		// below must be present or ToString throws.
		JObject serverinfo = JObject.Parse(data);

		string result = serverinfo["result"].ToString();
		string userID = serverinfo["userID"].ToString();
		string accToken = serverinfo["Token"].ToString();
		string channelName = serverinfo["channelName"].ToString();
		string channelNumber = serverinfo["channelNumber"].ToString();
		// A non-numeric channelNumber throws here; numbers other than 1 to 4, 6, 7 and 16 match no
		// case and leave m_Channels as it was.
		int i = System.Convert.ToInt32(channelNumber);
		switch (i)
		{
			case 1:
				GData.gameMainObject.m_Channels = GameMainObject.Channels.UC;
				break;

			case 2:
				GData.gameMainObject.m_Channels = GameMainObject.Channels.BAIDU;
				break;

			case 3:
				GData.gameMainObject.m_Channels = GameMainObject.Channels.CH360;
				break;
			case 4:
				GData.gameMainObject.m_Channels = GameMainObject.Channels.MI;
				break;

			case 6:
				GData.gameMainObject.m_Channels = GameMainObject.Channels.SINA;
				break;

			case 7:
				GData.gameMainObject.m_Channels = GameMainObject.Channels.CH178;
				break;
			case 16:
				GData.gameMainObject.m_Channels = GameMainObject.Channels.WDJ;
				break;
		}

		if (code == StatusCode_Success)
		{
			Oblefen.Tasks.TitleTask.m_TitleWnd.onLoginCallback(userID);
			GData.PlayerParams.m_AccessToken = accToken;
		}
		else if (code == StatusCode_Failed)//登入失败
		{
			// On failure the userID and Token fields are shown as the error code and message.
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0.0f, 0.0f, -1500.0f), "Login account failed! \n Error code: " + userID + " Error message: " + accToken, null, false);
		}
		else
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0.0f, 0.0f, -1500.0f), TELRELIN.GameData._STRINGDATA_.GetString(6u), null, false);
		}
	}


	/// <summary>

	/// 充值回调

	/// </summary>

	public void OnPayCallback(int code, string data)
	{
		if (code == StatusCode_Success)
		{
			// The server check and the alert both run only when string 1285 is non-empty; data is
			// never read by this handler.
			if (TELRELIN.GameData._STRINGDATA_.GetString(1285u) != string.Empty)
			{
				// Sends a check-connect packet carrying the current login ID, with the buy-point
				// window's OnTimeout as its timeout handler.
				GData.gameMainObject.StartCoroutine(TELRELIN.NetworkTasks.NetworkTask.ConnectingPostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_BSGameCheckConnect() {login_id = Oblefen.Tasks.TitleTask.m_lLoginID}, GeneralWnd<BuyPointWnd>.m_Self.OnTimeout, null));
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0.0f, 0.0f, -1500.0f), TELRELIN.GameData._STRINGDATA_.GetString(1285u), null, false);
			}
		}
		else if (TELRELIN.GameData._STRINGDATA_.GetString(1284u) != string.Empty)
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0.0f, 0.0f, -1500.0f), TELRELIN.GameData._STRINGDATA_.GetString(1284u), null, false);

		}
	}

	public void log(string str)
	{
		Debug.Log(str);
	}
}
