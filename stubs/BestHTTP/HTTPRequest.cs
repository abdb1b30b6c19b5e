// Stand-in for the BestHTTP kit's request: sent through HttpClient, awaited by a coroutine, called back on the main thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BestHTTP.Authentication;

namespace BestHTTP
{
	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

	/// <summary>
	/// Send() starts the request on a worker; MoveNext returns true until the answer is in, then
	/// calls back once from the caller's thread, with null when the request failed or timed out, or
	/// was sent with no connection.
	/// </summary>
	public class HTTPRequest : IEnumerator
	{
		private static readonly HttpClient s_client = new HttpClient(new SocketsHttpHandler { UseProxy = false, UseCookies = false }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

		private readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();
		private readonly OnRequestFinishedDelegate m_callback;
		private Task<HTTPResponse> m_task;
		private Exception m_error;
		private bool m_finished;

		public Uri Uri { get; private set; }
		public HTTPMethods MethodType { get; private set; }
		public bool DisableCache { get; set; }
		public Credentials Credentials { get; set; }
		public TimeSpan Timeout { get; set; }
		public byte[] RawData { get; set; }
		public HTTPResponse Response { get; private set; }

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			MethodType = methodType;
			m_callback = callback;
			Timeout = TimeSpan.FromSeconds(60);
		}

		public void SetHeader(string name, string value)
		{
			m_headers[name] = value;
		}

		public HTTPRequest Send()
		{
			if (m_task == null && UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
			{
				m_error = new HttpRequestException("no connection");
				m_task = Task.FromResult<HTTPResponse>(null);
			}
			else if (m_task == null)
			{
				HttpRequestMessage message = BuildMessage();
				TimeSpan timeout = Timeout;
				m_task = Task.Run(() => Fetch(message, timeout));
			}
			return this;
		}

		public object Current
		{
			get { return null; }
		}

		/// <summary>
		/// The callback runs only when something iterates this request, as a coroutine yielding it
		/// does. In BestHTTP the manager's update delivers callbacks even when the request is never
		/// yielded.
		/// </summary>
		public bool MoveNext()
		{
			if (m_task == null || m_finished)
			{
				return false;
			}
			if (!m_task.IsCompleted)
			{
				return true;
			}
			m_finished = true;
			Response = m_task.Result;
			if (Response == null)
			{
				UnityEngine.Debug.LogWarning("HTTPRequest: " + MethodType + " " + Uri + " failed: " + m_error.Message);
			}
			if (m_callback != null)
			{
				m_callback(this, Response);
			}
			return false;
		}

		public void Reset()
		{
			throw new NotSupportedException("A request can't be rewound.");
		}

		private HttpRequestMessage BuildMessage()
		{
			HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
			message.Content = new ByteArrayContent(RawData ?? new byte[0]);
			if (DisableCache)
			{
				message.Headers.CacheControl = new CacheControlHeaderValue { NoCache = true };
			}
			if (Credentials != null)
			{
				string pair = Credentials.UserName + ":" + Credentials.Password;
				message.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(pair)));
			}
			foreach (KeyValuePair<string, string> header in m_headers)
			{
				if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
				{
					message.Content.Headers.Remove(header.Key);
					message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
				}
			}
			return message;
		}

		private async Task<HTTPResponse> Fetch(HttpRequestMessage message, TimeSpan timeout)
		{
			try
			{
				using (CancellationTokenSource cancel = new CancellationTokenSource(timeout))
				using (HttpResponseMessage answer = await s_client.SendAsync(message, cancel.Token).ConfigureAwait(false))
				{
					string text = await answer.Content.ReadAsStringAsync(cancel.Token).ConfigureAwait(false);
					return new HTTPResponse((int)answer.StatusCode, text);
				}
			}
			catch (Exception error)
			{
				m_error = error is OperationCanceledException ? new TimeoutException("no answer within " + timeout) : error;
				return null;
			}
			finally
			{
				message.Dispose();
			}
		}
	}
}
