// L2.LGS: the game's connection to its server. A request is an HTTP POST of its JSON body to
// serverURL + url (the environment variable LGS_SERVER_URL, when set, takes the place of
// serverURL). It is sent on a worker thread, tried again retryCount times, and each try gives up
// after timeOut seconds; the success or failure callback is queued and runs on the main thread
// from ProcessCallbacks, which L2.Loop calls every frame. The short strings exKey and s1..s3 go
// with the request as they are, in headers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace com.dornetro.unityLibraries
{
	public static partial class L2
	{
		public static partial class LGS
		{
			public static string serverURL = "";

			static readonly HttpClient client = new HttpClient() { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
			static readonly object gate = new object();
			static readonly Queue<Action> callbacks = new Queue<Action>();
			static int repliesPending;

			/// <summary>
			/// The reply text goes to actionSuccess; no reply after every try calls actionFailed.
			/// </summary>
			public static void APIRequestSimpleText(string url, string body, string exKey, string s1, string s2, string s3, int retryCount, float timeOut, Action<string> actionSuccess, Action actionFailed)
			{
				Send(url, body, exKey, s1, s2, s3, retryCount, timeOut, text => () => { actionSuccess(text); }, actionFailed);
			}

			/// <summary>
			/// The reply is a flat JSON object; its values go to actionSuccess as strings. A reply
			/// that is not such an object calls actionFailed.
			/// </summary>
			public static void APIRequestStringDictionary(string url, string body, string exKey, string s1, string s2, string s3, int retryCount, float timeOut, Action<Dictionary<string, string>> actionSuccess, Action actionFailed)
			{
				Send(url, body, exKey, s1, s2, s3, retryCount, timeOut, text =>
				{
					Dictionary<string, string> reply = ParseFlatObject(text);
					if (reply == null)
					{
						return actionFailed;
					}
					return () => { actionSuccess(reply); };
				}, actionFailed);
			}

			/// <summary>
			/// Runs the callbacks of the replies that have arrived; those that they queue run in the
			/// next frame.
			/// </summary>
			public static void ProcessCallbacks()
			{
				int count;
				lock (gate)
				{
					count = callbacks.Count;
				}
				for (int i = 0; i < count; i++)
				{
					Action callback;
					lock (gate)
					{
						callback = callbacks.Dequeue();
					}
					try
					{
						callback();
					}
					catch (Exception e)
					{
						UnityEngine.Debug.LogException(e);
					}
				}
			}

			/// <summary>
			/// Blocks until every request sent so far has its reply (or its failure) queued, so the
			/// host can run frames without the network taking game time.
			/// </summary>
			public static void WaitForReplies()
			{
				lock (gate)
				{
					while (repliesPending > 0)
					{
						Monitor.Wait(gate);
					}
				}
			}

			static void Enqueue(Action callback)
			{
				if (callback == null)
				{
					return;
				}
				lock (gate)
				{
					callbacks.Enqueue(callback);
				}
			}

			static void Send(string url, string body, string exKey, string s1, string s2, string s3, int retryCount, float timeOut, Func<string, Action> onReply, Action actionFailed)
			{
				string baseURL = Environment.GetEnvironmentVariable("LGS_SERVER_URL");
				if (string.IsNullOrEmpty(baseURL))
				{
					baseURL = serverURL;
				}
				string address = baseURL + url;
				lock (gate)
				{
					repliesPending++;
				}
				Task.Run(() =>
				{
					Action callback = actionFailed;
					try
					{
						for (int attempt = 0; attempt <= retryCount; attempt++)
						{
							string text = Post(address, body, exKey, s1, s2, s3, timeOut);
							if (text != null)
							{
								callback = onReply(text);
								break;
							}
						}
					}
					finally
					{
						lock (gate)
						{
							if (callback != null)
							{
								callbacks.Enqueue(callback);
							}
							repliesPending--;
							Monitor.PulseAll(gate);
						}
					}
				});
			}

			/// <summary>One try: the reply text, or null on no answer, a time-out or an error status.</summary>
			static string Post(string address, string body, string exKey, string s1, string s2, string s3, float timeOut)
			{
				try
				{
					using (CancellationTokenSource cancel = new CancellationTokenSource())
					using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, address))
					{
						if (timeOut > 0)
						{
							cancel.CancelAfter(TimeSpan.FromSeconds(timeOut));
						}
						request.Content = new StringContent(body ?? string.Empty, Encoding.UTF8, "application/json");
						request.Headers.TryAddWithoutValidation("X-LGS-ExKey", exKey ?? string.Empty);
						request.Headers.TryAddWithoutValidation("X-LGS-S1", s1 ?? string.Empty);
						request.Headers.TryAddWithoutValidation("X-LGS-S2", s2 ?? string.Empty);
						request.Headers.TryAddWithoutValidation("X-LGS-S3", s3 ?? string.Empty);
						using (HttpResponseMessage response = client.Send(request, cancel.Token))
						{
							if (!response.IsSuccessStatusCode)
							{
								return null;
							}
							using (StreamReader reader = new StreamReader(response.Content.ReadAsStream(cancel.Token), Encoding.UTF8))
							{
								return reader.ReadToEnd();
							}
						}
					}
				}
				catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is IOException || e is InvalidOperationException || e is UriFormatException)
				{
					return null;
				}
			}

			static Dictionary<string, string> ParseFlatObject(string text)
			{
				try
				{
					using (JsonDocument document = JsonDocument.Parse(text))
					{
						if (document.RootElement.ValueKind != JsonValueKind.Object)
						{
							return null;
						}
						Dictionary<string, string> reply = new Dictionary<string, string>();
						foreach (JsonProperty property in document.RootElement.EnumerateObject())
						{
							reply[property.Name] = property.Value.ValueKind == JsonValueKind.String ? property.Value.GetString() : property.Value.GetRawText();
						}
						return reply;
					}
				}
				catch (JsonException)
				{
					return null;
				}
			}

			public static class Debug
			{
				public static void Log(object message)
				{
					UnityEngine.Debug.Log("[LGS] " + message);
				}

				public static void LogWarning(object message)
				{
					UnityEngine.Debug.LogWarning("[LGS] " + message);
				}
			}
		}
	}
}
