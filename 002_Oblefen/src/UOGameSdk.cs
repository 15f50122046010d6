/*
 * Forwards game events to native Android code through JNI. Each public method packs its string
 * arguments into an array and passes it to callSdkApi, which gets the current Unity activity and
 * calls a Java instance method of the given name on it. Login, Billing and ExitGame also send a
 * target name and a method name, which are passed to the Java side unchanged.
 */
using System;
using UnityEngine;
using Oblefen;
using Oblefen.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml.Serialization;


public class UOGameSdk : MonoBehaviour
{
	static readonly string UNITYPLAYERCLASS = "com.unity3d.player.UnityPlayer";
	static readonly string CURRENTACTIVITY = "currentActivity";

	public static AndroidJavaClass GetUnityPlayerActivity() {
		AndroidJavaClass  UnityPlayerActivity = new AndroidJavaClass(UNITYPLAYERCLASS);

		return UnityPlayerActivity;
	}
	/// <summary>
	/// Reads the static currentActivity field, so the given class must wrap
	/// com.unity3d.player.UnityPlayer.
	/// </summary>
	public static AndroidJavaObject GetCurrentActivity(AndroidJavaClass UnityPlayerActivity) {
		AndroidJavaObject context = UnityPlayerActivity.GetStatic<AndroidJavaObject>(CURRENTACTIVITY);

		return context;
	}

	//通用调用方法
	public static void callSdkApi(String apiName, params object[] args) {
		// Both JNI wrappers are disposed after each call, so the class lookup and activity fetch
		// repeat every time; a missing Java method or mismatched arguments surface as an exception
		// from Call.
		using(AndroidJavaClass ajc = GetUnityPlayerActivity())
		{
			using(AndroidJavaObject ajo = GetCurrentActivity(ajc))
			{
				ajo.Call(apiName, args);

			}
		}
	}
	
	/// <summary>

	/// 登录

	/// </summary>

	public static void Login(string pTarget, string pMethod){
		callSdkApi("Login", new object[]{pTarget, pMethod});
	}

	/// <summary>

	/// 选服 每次切服都要调用。

	/// </summary>

	public static void ChooseServer(string serverID, string serverName,string serverNum){

		callSdkApi("ChooseServer",new object[]{serverID,serverName,serverNum});

	}

	/// <summary>

	/// 创建角色

	/// </summary>

	public static void CreateRole(string accID,string roleName){

		callSdkApi("CreateRole",new object[]{accID,roleName});

	}


	/// <summary>

	/// 进入游戏

	/// </summary>

	public static void EnterGame(string serverID, string serverName, string accID, string roleName, string nowLv, string balance, string serverNum){

		callSdkApi("EnterGame",new object[]{serverID,serverName,accID,roleName,nowLv,balance,serverNum});

	}

	/// <summary>

	/// Level up

	/// </summary>

	public static void LevelUp(string accID,string roleName,string nowLv,string balance){

		callSdkApi("LevelUp",new object[]{accID,roleName,nowLv,balance});

	}

	/// <summary>

	/// Bill

	/// </summary>

	public static void Billing(string pTarget, string pMethod, string fee, string productName, string productCount, string tradeNo, string subject, string extInfo){
		// The Java method is named Pay, not Billing, and receives the eight strings in this order.
		callSdkApi("Pay",new object[]{pTarget, pMethod, fee, productName,productCount, tradeNo, subject, extInfo});
	}


	/// <summary>

	/// Exit game

	/// </summary>

	public static void ExitGame(string pTarget, string pMethod){
		callSdkApi("ExitGame",new object[]{pTarget, pMethod});
	}
}
