// Stand-in for the Unity engine (HTTP): WWW and WWWForm over one static HttpClient. A request starts when the WWW is made; the
// next Engine.Step waits (real time, up to 10 s) for every request in flight, so a request is done by the next frame.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		static readonly List<WWW> inFlight = new List<WWW>();
		Task<HttpResponseMessage> task;
		string body;
		string failure;

		public string url { get; private set; }
		public bool isDone { get; private set; }
		public string text { get { return isDone ? body ?? "" : ""; } }
		public string error { get { return isDone ? failure : null; } }

		// GET
		public WWW(string url) : this(url, (WWWForm)null) { }
		// POST application/x-www-form-urlencoded
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			try
			{
				task = form == null ? client.GetAsync(url) : client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				inFlight.Add(this);
			}
			catch (Exception e) { failure = e.Message; isDone = true; }
		}
		public void Dispose() { }

		internal static void CompleteAll()
		{
			foreach (WWW w in inFlight.ToArray()) w.Complete();
			inFlight.Clear();
		}
		internal static void Clear() { inFlight.Clear(); }

		void Complete()
		{
			try
			{
				if (!task.Wait(TimeSpan.FromSeconds(10))) failure = "Request timeout";
				else
				{
					HttpResponseMessage r = task.Result;
					body = r.Content.ReadAsStringAsync().Result;
					if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (AggregateException e) { failure = e.InnerException != null ? e.InnerException.Message : e.Message; }
			catch (Exception e) { failure = e.Message; }
			isDone = true;
		}
	}
}
