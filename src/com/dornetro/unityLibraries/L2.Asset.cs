using System;
using System.Collections.Generic;

using UnityEngine;

namespace com.dornetro.unityLibraries {

	public static partial class L2 {

		#region Public Class
		/// <summary>
		/// Assets by name, and the asset bundles that AssetList names per scene. The bundles hold
		/// nothing the game loads from them here: every asset comes from Resources, so a download
		/// only marks its bundle loaded, one frame later as a download would answer.
		/// </summary>
		public static class Asset {

			#region Local Parameter
			private static HashSet<string> loadedAssetBundles = new HashSet<string>();
			private static List<Action> downloadCallbacks = new List<Action>();
			#endregion

			#region public Method
			public static UnityEngine.Object Load(string name) {
				return Resources.Load(name);
			}

			public static UnityEngine.Object Load(string name, Type type) {
				return Resources.Load(name, type);
			}

			/// <summary>
			/// The sprites cut from the texture sheet of that name.
			/// </summary>
			public static Sprite[] LoadAllSprite(string name) {
				return Resources.LoadAll<Sprite>(name);
			}

			/// <summary>
			/// The bundle names that AssetList gives the scene key; none when it gives none.
			/// </summary>
			public static List<string> GetUseAssetBundleScene(string sceneKey) {
				if (AssetList.sceneAssetBundles == null || !AssetList.sceneAssetBundles.ContainsKey(sceneKey)) {
					return new List<string>();
				}
				return new List<string>(AssetList.sceneAssetBundles[sceneKey]);
			}

			public static bool IsLoadedAllNeedAssetBundls(string sceneKey) {
				foreach (string assetBundleName in GetUseAssetBundleScene(sceneKey)) {
					if (!loadedAssetBundles.Contains(assetBundleName)) { return false; }
				}
				return true;
			}

			/// <summary>
			/// Loads the bundle. onProgress and then onSuccess (or onError for a name AssetList
			/// does not hold) run in the next frame.
			/// </summary>
			/// <param name="assetBundleName">ロードするAssetBundle名</param>
			/// <param name="onProgress">ダウンロード進捗コールバック</param>
			/// <param name="onSuccess">成功コールバック</param>
			/// <param name="onError">失敗コールバック</param>
			/// <param name="version">AssetBundleのバージョン</param>
			public static void DownloadAssetBundle(string assetBundleName, Action onProgress, Action onSuccess, Action onError, int version) {
				bool isListed = false;
				if (AssetList.sceneAssetBundles != null) {
					foreach (List<string> names in AssetList.sceneAssetBundles.Values) {
						if (names.Contains(assetBundleName)) { isListed = true; }
					}
				}
				downloadCallbacks.Add(() => {
					if (!isListed) {
						if (onError != null) { onError(); }
						return;
					}
					loadedAssetBundles.Add(assetBundleName);
					if (onProgress != null) { onProgress(); }
					if (onSuccess != null) { onSuccess(); }
				});
			}
			#endregion

			#region internal Method
			/// <summary>
			/// Runs the answers of the downloads asked for before this frame; called from L2.Loop.
			/// </summary>
			internal static void ProcessDownloads() {
				if (downloadCallbacks.Count == 0) { return; }
				List<Action> callbacks = downloadCallbacks;
				downloadCallbacks = new List<Action>();
				foreach (Action callback in callbacks) {
					callback();
				}
			}
			#endregion
		}
		#endregion
	}
}
