// Stand-in for the game's web server: reads the posted form fields (url-encoded or multipart, as
// WWWForm may send them) and the query string into one name -> value map.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace GameServer
{
	public static class Form
	{
		public static Dictionary<string, string> Read(HttpListenerRequest req)
		{
			Dictionary<string, string> f = new Dictionary<string, string>();
			AddPairs(f, req.Url.Query.TrimStart('?'));
			if (!req.HasEntityBody) return f;
			string body;
			using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
			string type = req.ContentType ?? "";
			if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
				AddMultipart(f, body, type);
			else
				AddPairs(f, body);
			return f;
		}

		static void AddPairs(Dictionary<string, string> f, string text)
		{
			foreach (string pair in text.Split('&'))
			{
				if (pair.Length == 0) continue;
				int eq = pair.IndexOf('=');
				string k = eq < 0 ? pair : pair.Substring(0, eq);
				string v = eq < 0 ? "" : pair.Substring(eq + 1);
				f[WebUtility.UrlDecode(k)] = WebUtility.UrlDecode(v);
			}
		}

		static void AddMultipart(Dictionary<string, string> f, string body, string type)
		{
			int b = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if (b < 0) return;
			string boundary = "--" + type.Substring(b + 9).Trim('"', ' ');
			foreach (string part in body.Split(new[] { boundary }, StringSplitOptions.None))
			{
				int head = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				if (head < 0) continue;
				string headers = part.Substring(0, head);
				int n = headers.IndexOf("name=\"", StringComparison.Ordinal);
				if (n < 0) continue;
				string name = headers.Substring(n + 6, headers.IndexOf('"', n + 6) - n - 6);
				string value = part.Substring(head + 4);
				if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
				f[name] = value;
			}
		}
	}
}
