// Stand-in for the game's web server: a small HTTP server on 127.0.0.1 that serves the game's files
// (latest version, news, fan comments, the active coupon "CODE;prize", the token) as plain files
// from a folder, and answers the two time questions from the clock, in the server's time zone
// (UTC+7, as MainScript reads it): the hour, and "day;month;year".
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class GameServer {
	static HttpListener listener;
	// the server's clock (tests may set it)
	internal static Func<DateTime> utcNow = () => DateTime.UtcNow;

	// starts serving the folder (by default the files shipped beside the game) and returns the base address
	public static string Start(string folder = null) {
		folder = folder ?? Path.Combine(AppContext.BaseDirectory, "GameServer");
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string address = "http://127.0.0.1:" + port + "/";
		listener = new HttpListener();
		listener.Prefixes.Add(address);
		listener.Start();
		HttpListener current = listener;
		new Thread(() => serve(current, folder)) { IsBackground = true }.Start();
		return address;
	}

	public static void Stop() {
		listener?.Close();
		listener = null;
	}

	static void serve(HttpListener server, string folder) {
		while (server.IsListening) {
			HttpListenerContext context;
			try { context = server.GetContext(); } catch (Exception) { return; }
			string path = context.Request.Url.AbsolutePath;
			DateTime serverTime = utcNow().AddHours(7);
			string file = Path.GetFullPath(Path.Combine(folder, path.TrimStart('/')));
			byte[] body = null;
			if (path.EndsWith("/checkServerTimeHour.php")) body = Encoding.UTF8.GetBytes(serverTime.Hour.ToString());
			else if (path.EndsWith("/checkServerTimeDateMonthYear.php")) body = Encoding.UTF8.GetBytes(serverTime.Day + ";" + serverTime.Month + ";" + serverTime.Year);
			else if (file.StartsWith(Path.GetFullPath(folder)) && File.Exists(file)) body = File.ReadAllBytes(file);
			context.Response.StatusCode = body == null ? 404 : 200;
			if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}
}
