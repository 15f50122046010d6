// Stands in for the Unity engine: the device (screen, input, system information, the clipboard,
// the Android bridge and the immediate-mode GUI). There is no touch screen or sensor here: the
// members keep their state, and input reads as idle but for the pointer, which the player
// stand-in moves, and a key that a test presses for one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Screen
	{
		// The game is laid out for a 720x1280 portrait screen.
		public static int width { get; private set; } = 720;
		public static int height { get; private set; } = 1280;
		public static int sleepTimeout = SleepTimeout.SystemSetting;

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		internal const int SystemSetting = -2;
	}

	public enum KeyCode
	{
		Escape = 27,
		K = 107,
		Menu = 319
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public class Gyroscope
	{
		public bool enabled;
	}

	public static class Input
	{
		static readonly Gyroscope s_Gyro = new Gyroscope();

		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static Gyroscope gyro { get { return s_Gyro; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }

		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static bool GetKey(KeyCode key) { return false; }
		// The key pressed down in the next frame; PlayerLoopStandIn.RunFrame lets it go at the frame's end.
		public static KeyCode? keyDown;
		public static bool GetKeyDown(KeyCode key) { return keyDown == key; }
		public static bool GetMouseButton(int button) { return false; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				const string key = "SystemInfo.deviceUniqueIdentifier";
				string id = PlayerPrefs.GetString(key, "");
				if (id.Length == 0)
				{
					id = Guid.NewGuid().ToString("N");
					PlayerPrefs.SetString(key, id);
				}
				return id;
			}
		}

		public static string deviceModel { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	// The system clipboard of the stand-in.
	public class TextEditor
	{
		internal static string s_Clipboard = "";

		public string text = "";
		int m_SelectStart;
		int m_SelectEnd;

		public void SelectAll()
		{
			m_SelectStart = 0;
			m_SelectEnd = text.Length;
		}

		public void Copy()
		{
			if (m_SelectEnd > m_SelectStart) s_Clipboard = text.Substring(m_SelectStart, Math.Min(m_SelectEnd, text.Length) - m_SelectStart);
		}
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;

		public static string TextArea(Rect position, string text) { return text; }
	}

	// There is no Java VM here: a class or object keeps its name, and a call does nothing.
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string m_ClassName;

		public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

		public void Call(string methodName, params object[] args) { }

		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(m_ClassName + "." + fieldName);
			return default(T);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
