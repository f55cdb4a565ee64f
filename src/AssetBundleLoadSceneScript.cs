/*
 * Downloads a list of asset bundles one at a time in a dedicated scene, then runs late
 * initialization and switches to a scene the caller chose. LoadAssetBundle stores the return scene
 * name and loads this scene. Start gathers the bundle names from the "FirstBoot" and "AnyScene"
 * sets and starts the chain. Each success advances loadStep and requests the next bundle.
 */
using System.Collections.Generic;
using UnityEngine;

using static com.dornetro.unityLibraries.L2;
using Debug = com.dornetro.unityLibraries.L2.Debug;


public class AssetBundleLoadSceneScript : MonoBehaviour {

    /// <summary>
    /// Static so the name set before the scene load is still readable by the instance that runs in
    /// the new scene.
    /// </summary>
    static string returnSceneName;

	void Start () {
        AssetList.Initialize();

        var fieldAssetNameList = Asset.GetUseAssetBundleScene("FirstBoot");
        var anyAssetNameList = Asset.GetUseAssetBundleScene("AnyScene");

        // AssetBundleのロード
        assetList = new List<string>();
        foreach(var assetName in fieldAssetNameList) assetList.Add(assetName);
        foreach(var assetName in anyAssetNameList) assetList.Add(assetName);
        loadStep = 0;
        LoadAsset();
	}

    public static void LoadAssetBundle(string setReturnSceneName) {
        returnSceneName = setReturnSceneName;
        Application.LoadLevel("AssetBundleLoadScene");
    }

    List<string> assetList;
    int loadStep;
    void LoadAsset() {
        Asset.DownloadAssetBundle(
            // ロードするAssetBundleへのパス
            assetList[loadStep],

            // ダウンロード進捗コールバック
            delegate() {
            },

            // 成功コールバック
            delegate() {
                loadStep++;
                // After the last success, loadStep equals Count: with three bundles, steps 0, 1
                // and 2 load, then 3 ends the chain.
                if(loadStep >= assetList.Count) {
                    LateInitialize.Initialize();
                    Control.ChangeScene(returnSceneName, string.Empty, false);
                }
                else {
                    LoadAsset();
                }
            },

            // 失敗コールバック
            delegate() {
                // Failure retries the same bundle, so the chain continues once it loads.
                Debug.LogError("AssetBundleのロードに失敗しました");
                LoadAsset();
            },

            1
        );
    }
}
