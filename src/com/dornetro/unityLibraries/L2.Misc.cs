using System;
using System.Net.Http;
using System.Threading;

using UnityEngine;

namespace com.dornetro.unityLibraries {

	public static partial class L2 {

		#region Public Class
		/// <summary>
		/// Logging. Log prints in development builds only (isEnableDebug); warnings and errors
		/// always.
		/// </summary>
		public static class Debug {
			public static bool isEnableDebug;

			public static void Log(object message) {
				if (!isEnableDebug) { return; }
				UnityEngine.Debug.Log(message);
			}

			public static void LogWarning(object message) {
				UnityEngine.Debug.LogWarning(message);
			}

			public static void LogError(object message) {
				UnityEngine.Debug.LogError(message);
			}

			/// <summary>
			/// The on-screen log window of development builds. This build has no screen to put it
			/// on, and the log goes to standard error.
			/// </summary>
			public static void LogWindowInitialize() {
			}
		}

		public static class Input {
			/// <summary>
			/// The touch (or the mouse without one) in stage coordinates: from the screen centre,
			/// at the game's base size.
			/// </summary>
			public static Vector3 GetMousePosition() {
				Vector3 position = UnityEngine.Input.mousePosition;
				if (UnityEngine.Input.touchCount > 0) {
					Vector2 touchPosition = UnityEngine.Input.GetTouch(0).position;
					position = new Vector3(touchPosition.x, touchPosition.y, 0);
				}
				return new Vector3(
					(position.x - dornetroUnityPlugin3.getScreenWidth() / 2f) / dornetroUnityPlugin3.screenScale,
					(position.y - dornetroUnityPlugin3.getScreenHeight() / 2f) / dornetroUnityPlugin3.screenScale,
					0);
			}
		}

		public static class SystemInfo {
			/// <summary>
			/// Frames in the last whole second, as L2_Main counts them.
			/// </summary>
			public static int GetFPS() {
				return L2_Main.FPS;
			}
		}

		public static class WWW {
			private static HttpClient client = new HttpClient() { Timeout = Timeout.InfiniteTimeSpan };

			/// <summary>
			/// HTTP GET of the url; blocks, so it is called from a worker thread.
			/// </summary>
			/// <param name="url">url</param>
			/// <param name="timeoutSecond">1回の接続のタイムアウト（秒）</param>
			/// <param name="isThrowException">true:全て失敗したら例外を投げる false:nullを返す</param>
			/// <param name="totalRetryCount">失敗した時にやり直す回数</param>
			/// <param name="retryCount">やり直した回数</param>
			public static string GetServerResponce(string url, float timeoutSecond, bool isThrowException, int totalRetryCount, int retryCount) {
				try {
					using (CancellationTokenSource cancel = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSecond))) {
						return client.GetStringAsync(url, cancel.Token).GetAwaiter().GetResult();
					}
				} catch (Exception) {
					if (retryCount < totalRetryCount) {
						return GetServerResponce(url, timeoutSecond, isThrowException, totalRetryCount, retryCount + 1);
					}
					if (isThrowException) { throw; }
					return null;
				}
			}
		}

		/// <summary>
		/// The app's identity and launch statistics. The UUID, the device id, the launch count and
		/// the total play time are kept in PreviewLabs.PlayerPrefs.
		/// </summary>
		public static class Globals {
			public static string androidPackage = string.Empty;
			public static string appAppleId = string.Empty;
			public static string dornetroAppCategory = string.Empty;

			private const string uuidKey = "L2_Globals_UUID";
			private const string deviceIdKey = "L2_Globals_DeviceId";
			private const string appStartCountKey = "L2_Globals_appStartCount";
			private const string totalPlayTimeKey = "L2_Globals_totalPlayTime";
			private static string debugUUID = string.Empty;
			private static string androidAppID = string.Empty;
			private static string iOSAppID = string.Empty;
			private static float playTimeFraction;

			/// <summary>
			/// The user's id at the server: made at the first launch and kept.
			/// </summary>
			public static string UUID {
				get {
					if (debugUUID != string.Empty) { return debugUUID; }
					return GetOrMakeId(uuidKey);
				}
			}

			public static string DeviceId {
				get { return GetOrMakeId(deviceIdKey); }
			}

			public static int appStartCount {
				get { return PreviewLabs.PlayerPrefs.GetInt(appStartCountKey, 0); }
			}

			public static void SetDornetroAppIDs(string setAndroidAppID, string setIOSAppID) {
				androidAppID = setAndroidAppID;
				iOSAppID = setIOSAppID;
			}

			public static string GetDornetroAppID() {
				return platformMode == PlatformMode.iOS ? iOSAppID : androidAppID;
			}

			/// <summary>
			/// Used in place of the saved UUID, for test runs in the editor.
			/// </summary>
			public static void SetDebugUUID(string setUUID) {
				debugUUID = setUUID;
			}

			/// <summary>
			/// The store page of the app, or of the package given.
			/// </summary>
			public static string GetStoreURL(string package) {
				if (platformMode == PlatformMode.iOS) {
					return "itms-apps://itunes.apple.com/app/id" + (package == string.Empty ? appAppleId : package);
				}
				return "https://play.google.com/store/apps/details?id=" + (package == string.Empty ? androidPackage : package);
			}

			/// <summary>
			/// Whole seconds played over every launch.
			/// </summary>
			public static int GetTotalPlayTime() {
				return PreviewLabs.PlayerPrefs.GetInt(totalPlayTimeKey, 0);
			}

			internal static void CountAppStart() {
				PreviewLabs.PlayerPrefs.SetInt(appStartCountKey, appStartCount + 1);
			}

			internal static void AddPlayTime(float deltaTime) {
				playTimeFraction += deltaTime;
				if (playTimeFraction < 1f) { return; }
				int seconds = (int)playTimeFraction;
				playTimeFraction -= seconds;
				PreviewLabs.PlayerPrefs.SetInt(totalPlayTimeKey, GetTotalPlayTime() + seconds);
			}

			private static string GetOrMakeId(string key) {
				if (!PreviewLabs.PlayerPrefs.HasKey(key)) {
					PreviewLabs.PlayerPrefs.SetString(key, Guid.NewGuid().ToString());
				}
				return PreviewLabs.PlayerPrefs.GetString(key, string.Empty);
			}
		}

		/// <summary>
		/// Imported with "using static" by files that use none of its members.
		/// </summary>
		public static class Data {
		}

		/// <summary>
		/// Imported with "using static" by files that use none of its members.
		/// </summary>
		public static class Layout {
		}

		/// <summary>
		/// Imported with "using static" by files that use none of its members.
		/// </summary>
		public static class Unity5 {
		}
		#endregion
	}
}
