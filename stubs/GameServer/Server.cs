// Stand-in for the game's web server: an HTTP listener on 127.0.0.1. The game posts form fields
// i1..iN (or sends a GET) to base + id, e.g. http://127.0.0.1:8123/12, and reads a JSON reply:
// rows of strings for every id but 8, whose reply is the table object of tables.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public partial class Server
	{
		public State State;
		public Tables Tables;
		public int Port;
		public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

		// The clock and the dice; tests may replace both.
		public Func<DateTime> Now = () => DateTime.Now;
		public Random Rng = new Random(1);

		HttpListener listener;
		Thread thread;
		Dictionary<int, Func<Dictionary<string, string>, object>> handlers;

		static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public Server() : this(Path.Combine(AppContext.BaseDirectory, "tables.json")) { }

		public Server(string tablesPath)
		{
			Tables = new Tables(tablesPath);
			State = new State();
			handlers = new Dictionary<int, Func<Dictionary<string, string>, object>>();
			AddLoginHandlers();
			AddLobbyHandlers();
			AddItemHandlers();
			AddMarketHandlers();
			AddClanHandlers();
			AddRankingHandlers();
		}

		// Port 0 picks a free loopback port.
		public void Start(int port)
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Port = port;
			listener = new HttpListener();
			listener.Prefixes.Add(BaseUrl);
			listener.Start();
			thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
			thread.Start();
		}

		public void Stop()
		{
			if (listener == null) return;
			listener.Close();
			listener = null;
			thread.Join(2000);
		}

		void Loop()
		{
			while (listener != null)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); }
				catch (Exception) { return; }
				Serve(ctx);
			}
		}

		void Serve(HttpListenerContext ctx)
		{
			int status = 200;
			string body;
			try
			{
				int id = IdOf(ctx.Request.Url.AbsolutePath);
				Dictionary<string, string> form = Form.Read(ctx.Request);
				if (!handlers.ContainsKey(id))
				{
					status = 404;
					body = "[[\"unknown\"]]";
				}
				else
				{
					body = Handle(id, form);
				}
			}
			catch (Exception e)
			{
				status = 500;
				body = JsonSerializer.Serialize(new[] { new[] { "error", e.Message } }, JsonOptions);
			}
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = "application/json; charset=utf-8";
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}

		// Answers one request as the listener would; tests and the listener share it.
		public string Handle(int id, Dictionary<string, string> form)
		{
			lock (State)
			{
				object reply = handlers[id](form);
				if (reply is string) return (string)reply;
				return JsonSerializer.Serialize(reply, JsonOptions);
			}
		}

		// The id is the last path segment's leading digits: "/12", "/api/12" and "/12.php" all give 12.
		static int IdOf(string path)
		{
			string last = path.TrimEnd('/');
			last = last.Substring(last.LastIndexOf('/') + 1);
			int n = 0;
			while (n < last.Length && char.IsDigit(last[n])) n++;
			return n == 0 ? -1 : int.Parse(last.Substring(0, n));
		}

		// ---- helpers shared by the handler files ----

		static string F(Dictionary<string, string> f, string key)
		{
			string v;
			return f.TryGetValue(key, out v) && v != null ? v : "";
		}

		// The account that i1/i2 name, or null; a found account is marked as seen now.
		Account Auth(Dictionary<string, string> f)
		{
			Account a = State.Find(F(f, "i1"));
			if (a == null || a.Password != F(f, "i2")) return null;
			a.LastSeen = Now();
			return a;
		}

		static List<string[]> Rows(params string[][] rows) { return new List<string[]>(rows); }
		static List<string[]> Code(params string[] row) { return new List<string[]> { row }; }
		static string S(long v) { return v.ToString(System.Globalization.CultureInfo.InvariantCulture); }
		static string S(double v) { return v.ToString(System.Globalization.CultureInfo.InvariantCulture); }
		// Seconds since the account's last request (capped: the client parses it as an int).
		long IdleSeconds(Account a) { return (long)Math.Min((Now() - a.LastSeen).TotalSeconds, 99999999); }
		string Stamp() { return Now().ToString("yyyy-MM-dd HH:mm"); }

		void AddHistory(Account a, int category, string record, string amount)
		{
			a.History.Add(new HistoryRow { Category = category, Record = record, Date = Stamp(), Amount = amount });
		}
	}
}
