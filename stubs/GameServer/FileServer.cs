// Stands in for the game's front page and CDN: serves 002_Oblefen/Data/ over HTTP. GET /a/b.ext gives
// Data/a/b.ext when that file exists; else the folder Data/a/b.ext/ or Data/a/b/ zipped, the Unity
// stand-in's AssetBundle format; else 404.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading;

namespace GameServerStandIn
{
	public class FileServer
	{
		readonly string m_Root;
		HttpListener m_Listener;
		Thread m_Thread;

		// Called with the text of version.xml whenever a pack holding one is handed out.
		public Action<string> VersionServed;

		public FileServer(string dataFolder)
		{
			m_Root = dataFolder;
		}

		public void Start(string hostAndPort)
		{
			m_Listener = new HttpListener();
			m_Listener.Prefixes.Add("http://" + hostAndPort + "/");
			m_Listener.Start();
			m_Thread = new Thread(Run);
			m_Thread.IsBackground = true;
			m_Thread.Start();
			GameServer.Log("http", "serving " + m_Root + " at http://" + hostAndPort + "/");
		}

		public void Stop()
		{
			if (m_Listener != null)
				m_Listener.Close();
			if (m_Thread != null)
				m_Thread.Join();
		}

		void Run()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = m_Listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Serve(context);
				}
				catch (Exception e)
				{
					GameServer.Log("http", "!! " + context.Request.Url.AbsolutePath + ": " + e.Message);
					context.Response.Abort();
				}
			}
		}

		void Serve(HttpListenerContext context)
		{
			string relative = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
			string path = Path.Combine(m_Root, relative.Replace('/', Path.DirectorySeparatorChar));
			byte[] body = null;
			string what = "file";
			if (File.Exists(path))
			{
				body = File.ReadAllBytes(path);
			}
			else
			{
				string folder = Directory.Exists(path) ? path : Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path));
				if (Directory.Exists(folder))
				{
					body = Zip(folder);
					what = "pack";
				}
			}
			HttpListenerResponse response = context.Response;
			if (body == null)
			{
				response.StatusCode = 404;
				response.Close();
				GameServer.Log("http", "GET /" + relative + " -> 404");
				return;
			}
			response.StatusCode = 200;
			response.ContentType = "application/octet-stream";
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.Close();
			GameServer.Log("http", "GET /" + relative + " -> " + what + ", " + body.Length + " bytes");
		}

		// Each file of the folder is one entry, named by its path below the folder.
		byte[] Zip(string folder)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
				{
					foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
					{
						string name = file.Substring(folder.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/');
						ZipArchiveEntry entry = zip.CreateEntry(name);
						using (Stream output = entry.Open())
						{
							byte[] bytes = File.ReadAllBytes(file);
							output.Write(bytes, 0, bytes.Length);
						}
						if (Path.GetFileName(file) == "version.xml" && VersionServed != null)
							VersionServed(File.ReadAllText(file));
					}
				}
				return stream.ToArray();
			}
		}
	}
}
