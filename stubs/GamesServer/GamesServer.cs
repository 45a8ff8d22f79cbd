// Stand-in for the maker's games server and for the start page that the game reads to learn whether it
// is online: a small HTTP proxy on 127.0.0.1 that answers GETs with files from a folder, by host and
// path (FOLDER/google.com/index.html for http://google.com/, FOLDER/games.example/more_games/more.php,
// ...), and 404 for anything else. Point http_proxy at it. Arguments: PORT FOLDER.
// .NET's HttpListener matches a request's host against its prefixes, and a proxy is asked for other
// hosts, so the prefix takes any host: it listens on every address of the machine, 127.0.0.1 among them.
using System;
using System.IO;
using System.Net;
using System.Threading;

public static class GamesServer
{
	public static void Main(string[] args)
	{
		Start(int.Parse(args[0]), args[1]);
		Console.WriteLine("serving " + args[1] + " on 127.0.0.1:" + args[0]);
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Serves in the background until the listener is stopped.</summary>
	public static HttpListener Start(int port, string folder)
	{
		var listener = new HttpListener();
		listener.Prefixes.Add("http://*:" + port + "/");
		listener.Start();
		new Thread(() =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				Uri url = context.Request.Url;
				string file = Path.Combine(folder, url.Host + (url.AbsolutePath == "/" ? "/index.html" : url.AbsolutePath));
				bool found = File.Exists(file);
				Console.WriteLine("GET " + url + (found ? "" : " 404"));
				if (found)
				{
					byte[] body = File.ReadAllBytes(file);
					context.Response.OutputStream.Write(body, 0, body.Length);
				}
				else context.Response.StatusCode = 404;
				context.Response.Close();
			}
		}) { IsBackground = true }.Start();
		return listener;
	}
}
