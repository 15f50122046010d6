// Stands in for the Unity engine: WWW downloads over HTTP in the background, and Caching keeps
// downloaded packs on disk by URL and version. Every http/https address goes to UNITY_WWW_HOST
// (default 127.0.0.1:18080), path and query kept; file:// addresses are read from disk.
using System;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
	public class WWW : YieldInstruction, IDisposable, IYieldPending
	{
		static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(60) };

		readonly string m_Url;
		volatile bool m_Done;
		byte[] m_Bytes;
		string m_Error;
		long m_Length = -1;
		long m_Received;
		AssetBundle m_Bundle;
		Texture2D m_Texture;

		public WWW(string url) : this(url, null) { }

		WWW(string url, string cacheFile)
		{
			m_Url = url;
			Task.Run(() => Fetch(cacheFile));
		}

		public string url { get { return m_Url; } }
		public bool isDone { get { return m_Done; } }
		bool IYieldPending.IsDone { get { return m_Done; } }

		public float progress
		{
			get
			{
				if (m_Done) return 1f;
				return m_Length > 0 ? Mathf.Clamp01((float)Interlocked.Read(ref m_Received) / m_Length) : 0f;
			}
		}

		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done && m_Error == null ? m_Bytes : new byte[0]; } }
		public string text { get { return m_Done && m_Error == null ? AssetFiles.DecodeText(m_Bytes) : ""; } }

		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle != null || !m_Done || m_Error != null) return m_Bundle;
				try
				{
					m_Bundle = AssetBundle.FromZip(m_Bytes, AssetFiles.AssetName(new Uri(m_Url).AbsolutePath));
				}
				catch (Exception e)
				{
					Debug.LogError("The AssetBundle '" + m_Url + "' can't be loaded: " + e.Message);
				}
				return m_Bundle;
			}
		}

		public Texture2D texture
		{
			get
			{
				if (m_Texture == null && m_Done)
				{
					m_Texture = new Texture2D(8, 8);
					if (m_Error == null) m_Texture.LoadImage(m_Bytes);
				}
				return m_Texture;
			}
		}

		/// <summary>
		/// Does nothing here, so a running download goes on and keeps its bytes, while Unity's
		/// Dispose stops the download and frees it.
		/// </summary>
		public void Dispose() { }

		// The address the stand-in really fetches.
		internal static string Redirect(string url)
		{
			Uri u;
			if (!Uri.TryCreate(url, UriKind.Absolute, out u) || (u.Scheme != "http" && u.Scheme != "https")) return url;
			string host = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
			if (string.IsNullOrEmpty(host)) host = "127.0.0.1:18080";
			return "http://" + host + u.PathAndQuery;
		}

		async Task Fetch(string cacheFile)
		{
			try
			{
				if (cacheFile != null && File.Exists(cacheFile))
				{
					m_Bytes = File.ReadAllBytes(cacheFile);
					return;
				}
				Uri u;
				if (Uri.TryCreate(m_Url, UriKind.Absolute, out u) && u.IsFile)
				{
					m_Bytes = File.ReadAllBytes(u.LocalPath);
				}
				else
				{
					using (HttpResponseMessage response = await s_Client.GetAsync(Redirect(m_Url), HttpCompletionOption.ResponseHeadersRead))
					{
						if (!response.IsSuccessStatusCode)
						{
							m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
							return;
						}
						m_Length = response.Content.Headers.ContentLength ?? -1;
						using (Stream s = await response.Content.ReadAsStreamAsync())
						using (MemoryStream ms = new MemoryStream())
						{
							byte[] buffer = new byte[65536];
							int n;
							while ((n = await s.ReadAsync(buffer, 0, buffer.Length)) > 0)
							{
								ms.Write(buffer, 0, n);
								Interlocked.Add(ref m_Received, n);
							}
							m_Bytes = ms.ToArray();
						}
					}
				}
				if (cacheFile != null)
				{
					Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
					File.WriteAllBytes(cacheFile, m_Bytes);
				}
			}
			catch (Exception e)
			{
				m_Error = e is UriFormatException ? "Malformed URL" : e.Message;
			}
			finally
			{
				m_Done = true;
			}
		}

		// Reads the pack from the cache when this URL and version are there, else downloads it
		// and keeps it there.
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
		{
			// The crc is ignored here; Unity, given a nonzero crc, checks the downloaded pack
			// against it and reports an error on a mismatch.
			return new WWW(url, Caching.FileFor(url, version));
		}

		public static string EscapeURL(string s) { return HttpUtility.UrlEncode(s, Encoding.UTF8); }
	}

	public static class Caching
	{
		static string Folder { get { return Path.Combine(Application.persistentDataPath, "Cache"); } }

		internal static string FileFor(string url, int version)
		{
			using (SHA1 sha = SHA1.Create())
			{
				byte[] h = sha.ComputeHash(Encoding.UTF8.GetBytes(url));
				return Path.Combine(Folder, BitConverter.ToString(h).Replace("-", "") + "_" + version);
			}
		}

		public static bool IsVersionCached(string url, int version) { return File.Exists(FileFor(url, version)); }

		public static bool CleanCache()
		{
			try
			{
				if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
				return true;
			}
			catch (IOException)
			{
				return false;
			}
		}
	}
}
