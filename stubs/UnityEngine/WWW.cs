// Part of the stand-in for the Unity engine: a web request (Unity's WWW), done for real with HttpClient. The setting
// STUB_HOSTS="name=127.0.0.1:port,..." sends requests for a host name the code uses to a server on this machine (over
// plain http); a host without a mapping cannot be resolved, as without a network. The request starts at once; the first
// time the program looks at it (isDone, text, error...) the stand-in waits for the answer, so it arrives by the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		public readonly string url;
		readonly Task task;
		byte[] body = new byte[0];
		string failure;
		Dictionary<string, string> headers = new Dictionary<string, string>();
		bool finished;
		readonly int startFrame = Time.frameCount;

		/// <summary>A GET request.</summary>
		public WWW(string url) : this(url, null, (IEnumerable<KeyValuePair<string, string>>)null) { }

		/// <summary>A POST of the form's fields.</summary>
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		/// <summary>A POST of the bytes with the given request headers.</summary>
		public WWW(string url, byte[] postData, Hashtable headers)
			: this(url, postData, headers == null ? null : headers.Cast<DictionaryEntry>().Select(e => new KeyValuePair<string, string>(e.Key.ToString(), e.Value == null ? "" : e.Value.ToString()))) { }

		WWW(string url, byte[] postData, IEnumerable<KeyValuePair<string, string>> requestHeaders)
		{
			this.url = url;
			task = Send(postData, requestHeaders == null ? new List<KeyValuePair<string, string>>() : requestHeaders.ToList());
		}

		/// <summary>The address this machine answers for that host name, from STUB_HOSTS, or null.</summary>
		static string MappedAddress(string host)
		{
			string setting = Environment.GetEnvironmentVariable("STUB_HOSTS") ?? "";
			foreach (string pair in setting.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0 && string.Equals(pair.Substring(0, eq).Trim(), host, StringComparison.OrdinalIgnoreCase))
					return pair.Substring(eq + 1).Trim();
			}
			return null;
		}

		async Task Send(byte[] postData, List<KeyValuePair<string, string>> requestHeaders)
		{
			try
			{
				Uri uri = new Uri(url);
				string address = MappedAddress(uri.Host);
				if (address == null) throw new HttpRequestException("Could not resolve host: " + uri.Host);
				HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, "http://" + address + uri.PathAndQuery);
				string contentType = "application/x-www-form-urlencoded";
				foreach (KeyValuePair<string, string> h in requestHeaders)
				{
					if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
					else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
				}
				using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
				{
					body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					Dictionary<string, string> h = new Dictionary<string, string>();
					h["STATUS"] = string.Format("HTTP/{0} {1} {2}", response.Version, (int)response.StatusCode, response.ReasonPhrase);
					foreach (var header in response.Headers.Concat(response.Content.Headers))
						h[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
					headers = h;
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				Exception inner = e is AggregateException ? e.InnerException : e;
				failure = inner is TaskCanceledException ? "Timeout" : inner.Message;
			}
		}

		void Finish()
		{
			if (finished) return;
			try { task.Wait(); } catch (Exception e) { if (failure == null) failure = e.Message; }
			finished = true;
		}

		/// <summary>False in the frame the request starts (as in Unity, no answer comes within that frame).</summary>
		public bool isDone { get { if (Time.frameCount == startFrame) return false; Finish(); return true; } }
		/// <summary>Null on success; else the failure, or the status code and reason of an answer other than 2xx (e.g. "401 Unauthorized").</summary>
		public string error { get { Finish(); return failure; } }
		public string text { get { Finish(); return Encoding.UTF8.GetString(body); } }
		/// <summary>Answer headers with upper-case names, and "STATUS" holding the status line (e.g. "HTTP/1.1 200 OK").</summary>
		public Dictionary<string, string> responseHeaders { get { Finish(); return headers; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public float uploadProgress { get { return isDone ? 1f : 0f; } }
	}
}
