// Stand-in for Unity's WWW: a real HTTP GET made with HttpClient in the background. A coroutine
// waits for it with `yield return www;`. The HTTP_PROXY (or http_proxy) environment variable, read
// on each request, names the proxy to go through.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(10);

		readonly string requestUrl;
		volatile bool done;
		string responseText = "";
		string errorText;

		/// <summary>
		/// Starts the GET at once.
		/// </summary>
		public WWW(string url)
		{
			requestUrl = url;
			Task.Run(() => Fetch());
		}

		public string url
		{
			get { return requestUrl; }
		}

		/// <summary>
		/// Null on success; otherwise the failure, e.g. "404 Not Found".
		/// </summary>
		public string error
		{
			get { return done ? errorText : null; }
		}

		/// <summary>
		/// The response body ("" until done or when nothing came back).
		/// </summary>
		public string text
		{
			get { return done ? responseText : ""; }
		}

		/// <summary>
		/// The coroutine waits while the request runs.
		/// </summary>
		public override bool keepWaiting
		{
			get { return !done; }
		}

		async Task Fetch()
		{
			try
			{
				using (HttpClient client = new HttpClient(CreateHandler()))
				{
					client.Timeout = RequestTimeout;
					using (HttpResponseMessage response = await client.GetAsync(requestUrl))
					{
						responseText = await response.Content.ReadAsStringAsync();
						if (!response.IsSuccessStatusCode)
						{
							errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
					}
				}
			}
			catch (TaskCanceledException)
			{
				errorText = "Request timeout";
			}
			catch (Exception e)
			{
				errorText = e.Message;
			}
			finally
			{
				done = true;
			}
		}

		static HttpClientHandler CreateHandler()
		{
			string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
			if (string.IsNullOrEmpty(proxy))
			{
				proxy = Environment.GetEnvironmentVariable("http_proxy");
			}

			if (string.IsNullOrEmpty(proxy))
			{
				return new HttpClientHandler();
			}

			return new HttpClientHandler { Proxy = new WebProxy(proxy), UseProxy = true };
		}
	}
}
