// Stands in for the Unity engine: Application, the player's data folders and its quitting.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool runInBackground;

		// The app's version, as the CDN paths of WWWResLoader name it.
		public static string version { get { return "2.0.0"; } }
		public static int targetFrameRate = -1;

		// The player's own data folder: PlayerPrefs and the download cache live here.
		public static string persistentDataPath
		{
			get
			{
				string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Oblefen");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static string temporaryCachePath
		{
			get
			{
				string dir = Path.Combine(Path.GetTempPath(), "Oblefen");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		// The scene that LoadLevel loaded last; the player's first scene is 0.
		public static int loadedLevel { get; internal set; }

		// At the end of the frame every object is destroyed and the scene is built anew by
		// PlayerLoopStandIn.SceneLoader (which the player sets).
		public static void LoadLevel(int index) { PlayerLoopStandIn.QueueLevelLoad(index); }

		public static void Quit() { PlayerLoopStandIn.QuitRequested = true; }

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}
}
