// Stand-in for the GrowthPush push-notification SDK: keeps the app's registration and the events
// and tags it would report; no push service is reached.
using System.Collections.Generic;
using UnityEngine;

public static class GrowthPush
{
	public enum Environment
	{
		Unknown,
		Development,
		Production,
	}

	static int s_ApplicationId;
	static Environment s_Environment = Environment.Unknown;
	static bool s_Debug;
	static int s_Badge;
	static readonly List<string> s_Events = new List<string>();
	static readonly Dictionary<string, string> s_Tags = new Dictionary<string, string>();

	public static void Initialize(int applicationId, string secret, Environment environment, bool debug, string senderId)
	{
		s_ApplicationId = applicationId;
		s_Environment = environment;
		s_Debug = debug;
		if (debug) Debug.Log("GrowthPush.Initialize " + applicationId + " " + environment);
	}

	public static void TrackEvent(string name)
	{
		s_Events.Add(name);
	}

	// Tags the device with what it is.
	public static void SetDeviceTags()
	{
		s_Tags["OS"] = SystemInfo.operatingSystem;
		s_Tags["Device"] = SystemInfo.deviceModel;
	}

	public static void ClearBadge()
	{
		s_Badge = 0;
	}
}
