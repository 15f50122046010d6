// Stand-in for the AppsFlyer install-tracking SDK: keeps the app's settings and the events it would
// report; no tracking service is reached, so no conversion data ever comes back.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
	static string s_DevKey;
	static string s_AppId;
	static string s_CustomerUserId;
	static bool s_Debug;
	static readonly List<KeyValuePair<string, Dictionary<string, string>>> s_Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static void init(string devKey)
	{
		s_DevKey = devKey;
	}

	public static void setIsDebug(bool debug)
	{
		s_Debug = debug;
	}

	public static void setAppID(string appId)
	{
		s_AppId = appId;
	}

	public static void setCustomerUserID(string id)
	{
		s_CustomerUserId = id;
	}

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		s_Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, new Dictionary<string, string>(eventValues)));
		if (s_Debug) Debug.Log("AppsFlyer event " + eventName + " (user " + s_CustomerUserId + ")");
	}

	// The tracking service would answer the named methods of the named object.
	public static void loadConversionData(string target, string successMethod, string failureMethod)
	{
	}
}
