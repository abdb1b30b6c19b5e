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
	/// Answers POST /api/v2/coupons.json on 127.0.0.1: 201 with the new coupon (given an "id"), 409 with
	/// a list naming the conflict when the code exists, 401 without basic auth or, when a user and
	/// password are set, with other ones. Stop() takes it down; Start() brings it back on the same port.
	/// </summary>
	public class CouponService
	{
		private const string PATH = "/api/v2/coupons.json";

		private readonly object m_lock = new object();
		private readonly List<Dictionary<string, object>> m_coupons = new List<Dictionary<string, object>>();
		private readonly string m_user;
		private readonly string m_password;
		private TcpListener m_listener;
		private long m_nextId = 1;

		public int Port { get; private set; }

		public Uri BaseUrl
		{
			get { return new Uri("http://127.0.0.1:" + Port); }
		}

		/// <summary>
		/// Port 0 takes any free port. A null user accepts any basic auth.
		/// </summary>
		public CouponService(int port, string user, string password)
		{
			Port = port;
			m_user = user;
			m_password = password;
		}

		/// <summary>
		/// Copies of the created coupons, in order.
		/// </summary>
		public IReadOnlyList<Dictionary<string, object>> Coupons
		{
			get
			{
				lock (m_lock)
				{
					return m_coupons.ConvertAll(coupon => new Dictionary<string, object>(coupon));
				}
			}
		}

		public void Start()
		{
			if (m_listener != null)
			{
				return;
			}
			m_listener = new TcpListener(IPAddress.Loopback, Port);
			m_listener.Start();
			Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			TcpListener listener = m_listener;
			Task.Run(() => Accept(listener));
		}

		public void Stop()
		{
			if (m_listener != null)
			{
				m_listener.Stop();
				m_listener = null;
			}
		}

		private async Task Accept(TcpListener listener)
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = await listener.AcceptTcpClientAsync().ConfigureAwait(false);
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Serve(client));
			}
		}

		private void Serve(TcpClient client)
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				try
				{
					stream.ReadTimeout = 10000;
					Stream input = new BufferedStream(stream);
					string head = ReadHead(input);
					string[] lines = head.Split("\r\n");
					string[] requestLine = lines[0].Split(' ');
					Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					for (int i = 1; i < lines.Length; i++)
					{
						int colon = lines[i].IndexOf(':');
						if (colon > 0)
						{
							headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
						}
					}
					string length;
					byte[] body = new byte[headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
					int read = 0;
					while (read < body.Length)
					{
						int count = input.Read(body, read, body.Length - read);
						if (count == 0)
						{
							throw new EndOfStreamException();
						}
						read += count;
					}
					int status;
					string answer = Answer(requestLine[0], requestLine.Length > 1 ? requestLine[1] : string.Empty, headers, Encoding.UTF8.GetString(body), out status);
					byte[] data = Encoding.UTF8.GetBytes(answer);
					string responseHead = "HTTP/1.1 " + status + " " + Reason(status) + "\r\nContent-Type: application/json\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n";
					byte[] headData = Encoding.ASCII.GetBytes(responseHead);
					stream.Write(headData, 0, headData.Length);
					stream.Write(data, 0, data.Length);
				}
				catch (Exception)
				{
					// A broken or half-sent request gets no answer; the connection closes.
				}
			}
		}

		private static string ReadHead(Stream stream)
		{
			MemoryStream head = new MemoryStream();
			int matched = 0;
			while (matched < 4)
			{
				int b = stream.ReadByte();
				if (b < 0)
				{
					throw new EndOfStreamException();
				}
				head.WriteByte((byte)b);
				matched = (b == (matched % 2 == 0 ? '\r' : '\n')) ? matched + 1 : (b == '\r' ? 1 : 0);
			}
			return Encoding.ASCII.GetString(head.GetBuffer(), 0, (int)head.Length - 4);
		}

		private string Answer(string method, string path, Dictionary<string, string> headers, string body, out int status)
		{
			if (method != "POST" || path != PATH)
			{
				status = 404;
				return Error(status, "No route for " + method + " " + path);
			}
			string authorization;
			if (!headers.TryGetValue("Authorization", out authorization) || !IsAuthorized(authorization))
			{
				status = 401;
				return Error(status, "Unauthorized");
			}
			Dictionary<string, object> coupon;
			object code;
			try
			{
				coupon = Json.Deserialize(body) as Dictionary<string, object>;
			}
			catch (Exception)
			{
				coupon = null;
			}
			if (coupon == null || !coupon.TryGetValue("code", out code) || !(code is string) || ((string)code).Length == 0)
			{
				status = 400;
				return Error(status, "The request body must be a coupon object with a code.");
			}
			lock (m_lock)
			{
				if (m_coupons.Exists(existing => (string)existing["code"] == (string)code))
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
				m_coupons.Add(coupon);
				status = 201;
				return Json.Serialize(coupon);
			}
		}

		private bool IsAuthorized(string authorization)
		{
			if (!authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}
			string pair;
			try
			{
				pair = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6).Trim()));
			}
			catch (FormatException)
			{
				return false;
			}
			return m_user == null ? pair.Contains(':') : pair == m_user + ":" + m_password;
		}

		private static string Error(int status, string message)
		{
			return Json.Serialize(new List<object> { new Dictionary<string, object> { { "status", status }, { "message", message } } });
		}

		private static string Reason(int status)
		{
			switch (status)
			{
				case 201: return "Created";
				case 400: return "Bad Request";
				case 401: return "Unauthorized";
				case 409: return "Conflict";
				default: return "Not Found";
			}
		}
	}
}
