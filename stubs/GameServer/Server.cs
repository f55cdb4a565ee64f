// Stand-in for the game's server: a small HTTP server on 127.0.0.1 (a free port) that answers the
// endpoints the game calls through L2.LGS (POST of a flat JSON body; see Endpoints.cs) from what
// it was sent and what it stored before. State lives in memory for as long as the process.
//
//   var server = new GameServer.Server();
//   server.Start();            // server.Url is "http://127.0.0.1:PORT/"; point LGS_SERVER_URL at it
//   server.Stop();             // a later Start() serves the same state on the same port
//   server.Maintenance = true; // for a test's own call: server_status answers maintenance
//   server.Clock = () => ...;  // the server's clock in unix seconds (default: this machine's clock)
//   server.IsPaidPurchase = (productId, token) => ...; // asks the store; unset, no purchase is credited
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public partial class Server
	{
		HttpListener listener;
		Thread thread;
		int port;
		readonly object gate = new object();

		/// <summary>The base address, ending with "/", e.g. "http://127.0.0.1:40123/".</summary>
		public string Url { get; private set; }

		/// <summary>For a test's own call: server_status answers that the server is in maintenance.</summary>
		public bool Maintenance { get; set; }
		public string MaintenanceBody { get; set; } = "ただいまメンテナンス中です。";

		/// <summary>
		/// The store's answer for a purchase (product id, purchase token): paid and not yet
		/// consumed. With none set the server has no store to ask and credits no purchase.
		/// </summary>
		public Func<string, string, bool> IsPaidPurchase { get; set; }

		/// <summary>The server's clock, unix seconds.</summary>
		public Func<long> Clock { get; set; } = () => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

		public void Start()
		{
			if (listener != null)
			{
				return;
			}
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Url = "http://127.0.0.1:" + port + "/";
			HttpListener current = new HttpListener();
			current.Prefixes.Add(Url);
			current.Start();
			listener = current;
			thread = new Thread(() => Serve(current)) { IsBackground = true, Name = "GameServer" };
			thread.Start();
		}

		public void Stop()
		{
			if (listener == null)
			{
				return;
			}
			listener.Close();
			listener = null;
			thread.Join(5000);
			thread = null;
		}

		void Serve(HttpListener current)
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = current.GetContext();
				}
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
				{
					return;
				}
				try
				{
					Answer(context);
				}
				catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
				{
				}
			}
		}

		void Answer(HttpListenerContext context)
		{
			string path = context.Request.Url.AbsolutePath.TrimStart('/');
			string body;
			using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}

			int status = 200;
			string reply;
			Dictionary<string, string> request = ParseRequest(body);
			if (request == null)
			{
				status = 400;
				reply = "bad request";
			}
			else
			{
				try
				{
					lock (gate)
					{
						reply = Handle(path, request);
					}
					if (reply == null)
					{
						status = 404;
						reply = "not found";
					}
				}
				catch (BadRequest e)
				{
					status = 400;
					reply = e.Message;
				}
			}

			byte[] bytes = Encoding.UTF8.GetBytes(reply);
			context.Response.StatusCode = status;
			context.Response.ContentType = "text/plain; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.OutputStream.Close();
		}

		/// <summary>The flat JSON object of a request; an empty body is an empty object; null when it is not JSON.</summary>
		static Dictionary<string, string> ParseRequest(string body)
		{
			Dictionary<string, string> request = new Dictionary<string, string>();
			if (body.Trim() == string.Empty)
			{
				return request;
			}
			try
			{
				using (JsonDocument document = JsonDocument.Parse(body))
				{
					if (document.RootElement.ValueKind != JsonValueKind.Object)
					{
						return null;
					}
					foreach (JsonProperty property in document.RootElement.EnumerateObject())
					{
						request[property.Name] = property.Value.ValueKind == JsonValueKind.String ? property.Value.GetString() : property.Value.GetRawText();
					}
				}
			}
			catch (JsonException)
			{
				return null;
			}
			return request;
		}

		static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		static string Json(object value)
		{
			return JsonSerializer.Serialize(value, jsonOptions);
		}

		class BadRequest : Exception
		{
			public BadRequest(string message) : base(message)
			{
			}
		}
	}
}
