// Stand-in for the web store's coupon API: a local HTTP server that creates coupons and refuses duplicate codes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Facebook.MiniJSON;

namespace Store
{
	/// <summary>
	/// Answers POST /api/v2/coupons.json on a free port of 127.0.0.1: 201 with the new coupon (given
	/// an "id"), or 409 with a list naming the conflict when the code exists.
	/// </summary>
	public class CouponService
	{
		private readonly HashSet<string> m_codes = new HashSet<string>();
		private HttpListener m_listener;
		private long m_nextId = 1;

		public Uri BaseUrl { get; private set; }

		public void Start()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			BaseUrl = new Uri("http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/");
			probe.Stop();
			m_listener = new HttpListener();
			m_listener.Prefixes.Add(BaseUrl + "api/v2/coupons.json/");
			m_listener.Start();
			HttpListener listener = m_listener;
			Task.Run(() => Accept(listener));
		}

		public void Stop()
		{
			m_listener.Close();
		}

		private async Task Accept(HttpListener listener)
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync().ConfigureAwait(false);
				}
				catch (Exception)
				{
					return;
				}
				int status;
				string answer;
				using (StreamReader body = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				{
					answer = Answer(body.ReadToEnd(), out status);
				}
				byte[] data = Encoding.UTF8.GetBytes(answer);
				context.Response.StatusCode = status;
				context.Response.ContentType = "application/json";
				context.Response.ContentLength64 = data.Length;
				context.Response.OutputStream.Write(data, 0, data.Length);
				context.Response.Close();
			}
		}

		private string Answer(string body, out int status)
		{
			Dictionary<string, object> coupon = (Dictionary<string, object>)Json.Deserialize(body);
			string code = (string)coupon["code"];
			if (!m_codes.Add(code))
			{
				status = 409;
				Dictionary<string, object> error = new Dictionary<string, object>
				{
					{ "status", 409 },
					{ "message", "The coupon was not created because of a conflict." },
					{ "details", new Dictionary<string, object> { { "conflict_reason", "A coupon with the code '" + code + "' already exists." } } }
				};
				return Json.Serialize(new List<object> { error });
			}
			coupon["id"] = m_nextId++;
			status = 201;
			return Json.Serialize(coupon);
		}
	}
}
