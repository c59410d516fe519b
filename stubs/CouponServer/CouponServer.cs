// Stand-in for the game's coupon server: on 127.0.0.1 at the port it is given, it answers a POSTed
// form field "code" with "STATE,ITEM": SUCCESS and the code's item on its first use, EXIST and the
// item after that, NOT_FOUND for a code that is not in its table (coupons.txt).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

public class CouponServer {
	private readonly HttpListener listener = new HttpListener();
	private readonly Dictionary<string, string> items = new Dictionary<string, string>();
	private readonly HashSet<string> used = new HashSet<string>();

	public CouponServer(int _port, string _table) {
		foreach (string line in File.ReadAllLines(_table)) {
			string[] pair = line.Split('=');
			if (pair.Length == 2 && !line.StartsWith("#")) {
				items[pair[0].Trim().ToUpperInvariant()] = pair[1].Trim();
			}
		}
		listener.Prefixes.Add("http://127.0.0.1:" + _port + "/");
	}

	public void start() {
		listener.Start();
		listener.BeginGetContext(onRequest, null);
	}

	public void stop() {
		listener.Close();
	}

	private string answer(string _code) {
		string code = (_code ?? string.Empty).Trim().ToUpperInvariant();
		string item;
		if (!items.TryGetValue(code, out item)) {
			return "NOT_FOUND,";
		}
		lock (used) {
			return (used.Add(code) ? "SUCCESS," : "EXIST,") + item;
		}
	}

	private void onRequest(IAsyncResult _result) {
		HttpListenerContext context;
		try {
			context = listener.EndGetContext(_result);
			listener.BeginGetContext(onRequest, null);
		} catch (Exception) {
			return; // stopped
		}
		string body = new StreamReader(context.Request.InputStream).ReadToEnd();
		byte[] reply = Encoding.UTF8.GetBytes(answer(HttpUtility.ParseQueryString(body)["code"]));
		context.Response.OutputStream.Write(reply, 0, reply.Length);
		context.Response.Close();
	}

	// CouponServer PORT [TABLE]: serves until the process is ended.
	public static void Main(string[] _args) {
		string table = _args.Length > 1 ? _args[1] : Path.Combine(AppContext.BaseDirectory, "coupons.txt");
		CouponServer server = new CouponServer(int.Parse(_args[0]), table);
		server.start();
		Console.WriteLine("coupon server on 127.0.0.1:" + _args[0]);
		System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
	}
}
