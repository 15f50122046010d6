// Stands in for the Unity engine: Application, the player's data folders and its quitting.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static bool runInBackground;

		// The app's version, as the CDN paths of WWWResLoader name it.
		public static string version { get { return "2.0.0"; } }

		// The player's own data folder: PlayerPrefs and the download cache live here.
		internal static string persistentDataPath
		{
			get
			{
				string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Oblefen");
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
