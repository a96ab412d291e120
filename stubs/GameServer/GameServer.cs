// Stand-in for the game's web server: a small HTTP server on 127.0.0.1 that serves the files of its
// folder (state-data version, state data, mailbox) under the URL's path and answers WebDataMgr's
// coupon request (GET /coupon/couponupload.php?code=CODE&hash=HASH). The used codes are kept, one a
// line, in UsedCodesFile, which the host points into the save folder.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace GameServerStandIn
{
	public class GameServer
	{
		public const string CouponPath = "/coupon/couponupload.php";
		public const string FailWord = "Fail";

		readonly string _folder;
		readonly object _lock = new object();
		HttpListener _listener;
		Thread _thread;

		public string Url { get; private set; }
		public string UsedCodesFile { get; set; }

		public GameServer(string folder)
		{
			_folder = Path.GetFullPath(folder);
		}

		// Picks a free loopback port, starts serving on a background thread and returns the port.
		public int Start()
		{
			for (int attempt = 0; ; attempt++)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				HttpListener listener = new HttpListener();
				listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
				try { listener.Start(); }
				catch (HttpListenerException) when (attempt < 10) { listener.Close(); continue; }
				_listener = listener;
				Url = "http://127.0.0.1:" + port;
				_thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
				_thread.Start();
				return port;
			}
		}

		public void Stop()
		{
			if (_listener == null) return;
			_listener.Close();
			_thread.Join(2000);
			_listener = null;
		}

		void Serve()
		{
			HttpListener listener = _listener;
			while (true)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
				try { Answer(context); }
				catch (Exception) { }
				finally { context.Response.Close(); }
			}
		}

		void Answer(HttpListenerContext context)
		{
			string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
			if (path == CouponPath)
			{
				Send(context, 200, Encoding.UTF8.GetBytes(Coupon(context.Request.QueryString["code"], context.Request.QueryString["hash"])));
				return;
			}
			// The coupon settings are the server's own, never served as files.
			string file = Path.GetFullPath(Path.Combine(_folder, path.TrimStart('/')));
			bool inside = file.StartsWith(_folder + Path.DirectorySeparatorChar, StringComparison.Ordinal);
			bool hidden = path.StartsWith("/coupon/", StringComparison.Ordinal);
			if (inside && !hidden && File.Exists(file)) Send(context, 200, File.ReadAllBytes(file));
			else Send(context, 404, Encoding.UTF8.GetBytes("Not Found"));
		}

		// "C" + reward the first time a known code comes with the right hash, else the failure word.
		string Coupon(string code, string hash)
		{
			if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(hash)) return FailWord;
			string key = File.ReadAllText(Path.Combine(_folder, "coupon", "key.txt")).Trim();
			string expected = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(code + key)));
			if (hash != expected) return FailWord;
			foreach (string line in File.ReadAllLines(Path.Combine(_folder, "coupon", "coupons.txt")))
			{
				string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length != 2 || parts[0].StartsWith("#") || parts[0] != code) continue;
				lock (_lock)
				{
					string used = UsedCodesFile;
					if (File.Exists(used) && Array.IndexOf(File.ReadAllLines(used), code) >= 0) return FailWord;
					Directory.CreateDirectory(Path.GetDirectoryName(used));
					File.AppendAllLines(used, new[] { code });
					return "C" + parts[1];
				}
			}
			return FailWord;
		}

		static void Send(HttpListenerContext context, int status, byte[] body)
		{
			context.Response.StatusCode = status;
			context.Response.ContentType = "text/plain; charset=utf-8";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
		}
	}
}
