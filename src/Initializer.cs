/*
 * Runs the app-wide startup setup: it sets a 1120×720 base size on the plugin before initializing
 * it and the L2 library, then sets app identifiers, category and platform mode. Next it prepares
 * ad settings, the asset list and the shared font, and registers the resume handler. It picks a
 * server address from the debug flag and the data path, then initializes save data, gacha data and
 * sound. If the current scene is neither the boot nor the title scene and the needed bundles are
 * not loaded, it hands off to the bundle loader and returns, so the reward-ad calls at the end are
 * skipped.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using com.dornetro.unityLibraries;

public class Initializer : L2_Initializer
{
	//コンストラクタ
	public Initializer()
	{
	}


	//起動時に共通でやる処理
	public override void GlobalInitialize()
	{
		//アセットバンドルから起動する最初のシーン名
		gameFirstSceneName = "TitleScene";


		dornetroUnityPlugin3.BASE_WIDTH = 1120;
		dornetroUnityPlugin3.BASE_HEIGHT = 720;
		dornetroUnityPlugin3.Initialize();				// dornetroUnityPlugin3初期化

		// L2プラグイン初期化
		L2.Initialize();

		Globals.SetDornetroAppIDs("YOUR_APP_ID", "");		// コード開示用アプリケーションID。ローカル用

		// アプリのカテゴリ。moeなど
		Globals.dornetroAppCategory = "moe";

		Globals.androidPackage = "com.MIVATRA.NarikinDentetsu";
		Globals.appAppleId = "";

		// プラットフォームモードを指定する
		L2.platformMode = L2.PlatformMode.Android;

		//エディタ実行時にテスト用UUIDを使用する
		if (Application.persistentDataPath.Contains("C:/Users/devuser/AppData/LocalLow/dornetro/"))
		{
			// Only a run whose data path matches the local editor folder gets the fixed debug
			// UUID.
			Globals.SetDebugUUID("test-uuid");
		}

		// AdSettingの初期化(広告のパラメータを利用する時に初期化)
		AdSetting.Initialize();

		AssetList.Initialize();				//Resources_Bundleに入れるアセットをリストアップ

		//共通で使用するフォントをセット
		L2.L2_Font = (Resources.Load("Common/Font/font", typeof(GameObject)) as GameObject).GetComponent<UIFont>();

		//復帰した時の処理を登録しておく
		Control.SetOnApplicationResumeEvent(() =>
		{
			L2.Sound.StopBGM();
			// On resume, background music is stopped before the L2 layer is reinitialized.
			L2.ReInitialize();
		});

		//サーバーの接続先を設定する
		if (L2.Debug.isEnableDebug)
		{
			// In debug mode, the local editor path selects a localhost server and any other
			// machine gets the test server; with debug off, the production address is always used.
			if (Application.persistentDataPath.Contains("C:/Users/devuser/AppData/LocalLow/dornetro/"))
			{
				L2.LGS.serverURL = "http://127.0.0.1/LGS_NarikinDentetsu/";
			}
			else
			{
				L2.LGS.serverURL = "http://test-server.example/test/NarikinDentetsu/";
			}
		}
		else
		{
			L2.LGS.serverURL = "https://narikindentetsu.example/";
		}

		//セーブデータを初期化
		UserData.Initialize();

		//ガチャデータをセット
		GentlmanStone.Initialize();

		//サウンド初期化
		Sound.Initialize();



		// Runs on every startup and comes after UserData.Initialize, so the opening tutorial is
		// always marked viewed.
		UserData.SetTutorialViewed("Tutorial_MainTutorial_Start", true);


		//アセットバンドルからロードされていなかったらロードしに行く
		if (UnityEngine.Application.loadedLevelName != "BootScene" && UnityEngine.Application.loadedLevelName != "TitleScene" && !L2.Asset.IsLoadedAllNeedAssetBundls("AnyScene"))
		{
			AssetBundleLoadSceneScript.LoadAssetBundle(UnityEngine.Application.loadedLevelName);
			return;
		}

		dornetroUnityPlugin3.GreeAdsRewardInitialize("YOUR_GREEADS_SITE_ID", "YOUR_GREEADS_SITE_KEY", false);		// 懸賞アドプラグイン
        
		// 懸賞アドインストール成果測定
		dornetroUnityPlugin3.GreeAdsRewardSendAction("YOUR_GREEADS_CAMPAIGN_ID", "install", "com.mivatra.narikindentetsu://", Globals.UUID);
	}
}
