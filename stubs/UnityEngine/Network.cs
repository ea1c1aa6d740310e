// Engine stand-in: Ping and WWW reach this machine only. The base address setting (default
// http://127.0.0.1) replaces the scheme, host and port of every URL; its host is what Ping asks.
// Redirects are not followed: the game sees the answer that address gave.
using System;
using System.Net.Http;

namespace UnityEngine
{
	internal static class NetworkRedirect
	{
		internal static Uri baseAddress = new Uri("http://127.0.0.1");

		/// <summary>
		/// An answer is seen 0.1 s of frames after the request, however fast it came.
		/// </summary>
		internal const float latency = 0.1f;

		internal static string Redirect(string url)
		{
			Uri original;
			if (!Uri.TryCreate(url, UriKind.Absolute, out original))
				return baseAddress.GetLeftPart(UriPartial.Authority) + "/" + url.TrimStart('/');
			return baseAddress.GetLeftPart(UriPartial.Authority) + original.PathAndQuery;
		}
	}

	public sealed class Ping
	{
		readonly float answerTime = Time.realtimeSinceStartup + NetworkRedirect.latency;
		bool answered;

		public Ping(string address)
		{
			try
			{
				using (var ping = new System.Net.NetworkInformation.Ping())
				{
					System.Net.NetworkInformation.PingReply reply = ping.Send(NetworkRedirect.baseAddress.Host, 1000);
					if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
					{
						answered = true;
						time = (int)reply.RoundtripTime;
					}
				}
			}
			catch (Exception)
			{
				answered = false;
			}
			ip = address;
		}

		public string ip { get; private set; }
		public bool isDone { get { return answered && Time.realtimeSinceStartup >= answerTime; } }
		public int time { get; private set; } = -1;

		public void DestroyPing()
		{
		}
	}

	/// <summary>
	/// The request completes inside the constructor and is seen as done a fixed time later, so
	/// every run sees the same frames.
	/// </summary>
	public sealed class WWW : IDisposable
	{
		readonly float answerTime = Time.realtimeSinceStartup + NetworkRedirect.latency;

		static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { Timeout = TimeSpan.FromSeconds(5) };

		public WWW(string url)
		{
			this.url = url;
			try
			{
				using (HttpResponseMessage response = client.GetAsync(NetworkRedirect.Redirect(url)).GetAwaiter().GetResult())
				{
					text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return Time.realtimeSinceStartup >= answerTime; } }
		public string error { get; private set; }
		public string text { get; private set; } = string.Empty;

		public void Dispose()
		{
		}
	}
}
