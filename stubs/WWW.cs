// Stand-in for the Unity engine's WWW: a real HTTP GET, done when it is made, so the coroutine that
// yields it goes on next frame. text is the reply's body, empty on any failure.
using System;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(5) };
		public string text { get; }

		public WWW(string url)
		{
			try
			{
				text = client.GetStringAsync(url).GetAwaiter().GetResult();
			}
			catch (Exception)
			{
				text = "";
			}
		}

		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}
}
