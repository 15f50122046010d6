// Stand-in for the game's native plug-in (the Android/iOS side, class TELRELIN.Native): device
// sign-in, sharing, local notifications, the app version and the store's billing. Answers go back the
// way the plug-in sends them: the named method of the named object gets a string.
// No store is here, so billing answers unpaid: the store holds no purchase and a purchase is never
// completed. Only a test's own call may put a purchase into StorePurchases.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRELIN
{
	public static class Native
	{
		// A purchase the store holds and hasn't consumed: its receipt JSON, signature and token.
		public class StorePurchase
		{
			public string json;
			public string signature;
			public string token;
		}

		public static readonly List<StorePurchase> StorePurchases = new List<StorePurchase>();

		// Scheduled local notifications by id: when (UTC) and what they say.
		static readonly Dictionary<int, KeyValuePair<DateTime, string>> s_Notifications = new Dictionary<int, KeyValuePair<DateTime, string>>();

		static void SendToObject(string target, string method, string message)
		{
			GameObject go = GameObject.Find(target);
			if (go != null) go.SendMessage(method, message, SendMessageOptions.DontRequireReceiver);
		}

		// The store's unconsumed purchases as "json;signature;json;signature..." (empty when none).
		static string Purchases()
		{
			List<string> parts = new List<string>();
			foreach (StorePurchase p in StorePurchases)
			{
				parts.Add(p.json);
				parts.Add(p.signature);
			}
			return string.Join(";", parts.ToArray());
		}

		public static void RequestProduct(string target, string method)
		{
			SendToObject(target, method, Purchases());
		}

		// A purchase isn't completed here: the answer lists only what the store already held.
		public static void AskToBuy(string sku, string target, string method)
		{
			UnityEngine.Debug.Log("Native.AskToBuy " + sku + ": no store, the purchase is not completed");
			SendToObject(target, method, Purchases());
		}

		// Consumes the purchases of these tokens.
		public static void AskToConfirm(string[] tokens)
		{
			StorePurchases.RemoveAll(p => Array.IndexOf(tokens, p.token) >= 0);
		}

		// Signs the device in (loginType "Instant") or a Facebook token ("Facebook") at the sign-in
		// service and answers the account: the device's own id, or "fb_" and the token. No sign-in
		// service is reached.
		public static void ElnoVioInstantLogin(string target, string method, string loginType, string token, string url)
		{
			SendToObject(target, method, Account(loginType, token));
		}

		public static void GamInfiInstantLogin(string target, string method, string loginType, string token, string url)
		{
			SendToObject(target, method, Account(loginType, token));
		}

		static string Account(string loginType, string token)
		{
			return (loginType == "Facebook") ? "fb_" + token : SystemInfo.deviceUniqueIdentifier;
		}

		public static string GetVersionName()
		{
			return Application.version;
		}

		public static void ShareViaTwitter(string text)
		{
			UnityEngine.Debug.Log("Native.ShareViaTwitter: " + text);
		}

		public static void ShareViaLINE(string text)
		{
			UnityEngine.Debug.Log("Native.ShareViaLINE: " + text);
		}

		// Schedules notification id to show title and message in seconds (replacing one of that id).
		public static void SendAPFullMessage(int id, int seconds, string title, string message)
		{
			s_Notifications[id] = new KeyValuePair<DateTime, string>(DateTime.UtcNow.AddSeconds(seconds), title + "\n" + message);
		}

		public static void CancelAPFullMessage(int id, string title, string message)
		{
			s_Notifications.Remove(id);
		}
	}
}
