// Stands in for the game's servers: starts the agent, map and battle servers at OBLEFEN_GAME_PORT
// (default 19100, then the next two ports) and the file server for 002_Oblefen/Data/ at
// UNITY_WWW_HOST (default 127.0.0.1:18080), and runs until stopped.
using System;
using System.IO;
using System.Threading;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServerStandIn
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string portSetting = Environment.GetEnvironmentVariable("OBLEFEN_GAME_PORT");
			int port = string.IsNullOrEmpty(portSetting) ? 19100 : int.Parse(portSetting);
			string www = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
			if (string.IsNullOrEmpty(www))
				www = "127.0.0.1:18080";
			string root = FindRoot();
			if (root == null)
			{
				Console.Error.WriteLine("no folder holding 002_Oblefen found; set OBLEFEN_DATA");
				return 1;
			}

			GameServer server = new GameServer();
			// What the operators put up for every player: announcements shown every day of the week
			// (the client lists only those flagged TOP), and the marquee's lines.
			server.Announces.Add(new DB_Announces_DATA { uID = 1, pTitle = "Welcome", pContent = "Welcome to the local server.", uFlag = DB_Announces_DATA.WEEK | DB_Announces_DATA.TOP });
			server.Announces.Add(new DB_Announces_DATA { uID = 2, pTitle = "Maintenance", pContent = "The server rests every day at 04:00 for ten minutes.", uFlag = DB_Announces_DATA.WEEK | DB_Announces_DATA.TOP });
			server.Announces.Add(new DB_Announces_DATA { uID = 3, pTitle = "Adventure event", pContent = "Clear stages this week for double rewards.", uFlag = DB_Announces_DATA.WEEK | DB_Announces_DATA.TOP, uMateriality = 1, pUrl = "MAPLIST" });
			server.Marquees.Add(new DB_MARQUEE_DATA { cType = (byte)DB_MARQUEE_DATA.MARQUEE_TYPE.IMPORTANT, lCreateTime = DateTime.Now.Ticks, pContent = "Maintenance every day at 04:00." });
			server.Marquees.Add(new DB_MARQUEE_DATA { cType = (byte)DB_MARQUEE_DATA.MARQUEE_TYPE.NORMAL, lCreateTime = DateTime.Now.Ticks + 1, pContent = "Double rewards on every stage this week!" });
			FileServer files = new FileServer(Path.Combine(root, "002_Oblefen", "Data"));
			files.VersionServed = text => server.Version = Utility.GetMD5Hash(text);
			server.Start(port);
			files.Start(www);

			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) =>
			{
				e.Cancel = true;
				stop.Set();
			};
			stop.WaitOne();
			files.Stop();
			server.Stop();
			return 0;
		}

		// OBLEFEN_DATA, else the first folder above the current one that holds 002_Oblefen.
		public static string FindRoot()
		{
			string setting = Environment.GetEnvironmentVariable("OBLEFEN_DATA");
			if (!string.IsNullOrEmpty(setting))
				return setting;
			for (DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
			{
				if (Directory.Exists(Path.Combine(dir.FullName, "002_Oblefen")))
					return dir.FullName;
			}
			return null;
		}

		// The first file of that name in the setting pack (002_Oblefen/Data and the folders below it), or null.
		public static string DataFile(string name)
		{
			string root = FindRoot();
			string[] files = root == null ? new string[0] : Directory.GetFiles(Path.Combine(root, "002_Oblefen", "Data"), name, SearchOption.AllDirectories);
			return files.Length > 0 ? files[0] : null;
		}
	}
}
