// Stand-in for Unity's WWW: sends an HTTP GET when it is constructed. HttpClient honours the
// standard http_proxy setting, which points the game's requests at the server stand-in.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task request;
		string body = "";
		string failure;

		public WWW(string url)
		{
			request = Send(url);
			Host.Track(request);
		}

		async Task Send(string url)
		{
			try {
				using (HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false)) {
					body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) {
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			} catch (Exception e) {
				failure = e.Message;
			}
		}

		public bool isDone { get { return request.IsCompleted; } }

		public string text { get { return isDone ? body : ""; } }

		// Null on success, else the reason.
		public string error { get { return isDone ? failure : null; } }

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}
}
