/*
 * Runs the title screen and the startup sequence that leads into the farm scene. A tap on the sky
 * starts a chain: an optional machine speed check, bundle downloads one at a time, a server status
 * and version check, then time sync and login, while a coroutine runs four late initializers
 * alongside. Each finished step sets a static flag or advances the download index, and Loop sums
 * them every frame into a progress bar, changing scene once the sum reaches the total. Server
 * failures go through a global retry action that is replaced as the chain advances. A second class
 * fetches the remaining bundles in the background after the first launch.
 */
using UnityEngine;
using System.Collections;
using com.dornetro.unityLibraries;
using PreviewLabs;

/////////////////////////////////////////////////////////////////////

public class Layout_Title : L2_LayoutController {
	/// <summary>
	/// Eight matches the boolean flags that Loop counts: time sync, server status, login, spec test
	/// and the four late initializers. Asset downloads are added on top in GameStart.
	/// </summary>
	const int totalInitCountBase = 8;	// 1)PlayerPrefs読込	2)ログイン	3)サーバー時間同期	4)アセットダウンロード
	/// <summary>
	/// These three are cleared in OnActiveLayout each time the title becomes active.
	/// </summary>
	static bool Inited_TimeSync;
	static bool Inited_ServerStatus;
	static bool Inited_Login;

	static bool specTest;
	static bool LateInitialize_Initialize_1;
	static bool LateInitialize_Initialize_2;
	static bool LateInitialize_Initialize_3;
	static bool LateInitialize_Initialize_4;
	static bool specChecking;

	static bool firstAnimation;
	static int gameStartCount;

	L2.Animator animator = new L2.Animator();
	/// <summary>
	/// Holds the base value until GameStart adds the asset count. For example, with 3 startup
	/// bundles it becomes 11, and the bar reads 11 / 11 when everything is done.
	/// </summary>
	int totalInitCount = totalInitCountBase;
	int initCount;

	bool antiMoreLoop; //余分にLoop関数から呼ばれることがあるので、重複防止用
	L2_LayoutController initPopup;

	System.Collections.Generic.List<string> assetList;
	/// <summary>
	/// Index of the next startup bundle, which is also the number already downloaded, since it only
	/// grows on a successful download.
	/// </summary>
	int assetLoadStep;
	int spechCheckFrameCount;
	float spechCheckTotalDeltaTime;

	/////////////////////////////////////////////////////////////////

	public override void Initialize() {
		this.isFirstLayout = true;
		
		// Tapping the sky jumps the opening animation to its final frame, then starts the startup
		// chain.
		L2.ClickEvent.SetOnClickEvent(Find("Sky"), () => {
			Hide("PaperStorm");
			Find("TitleAnimationController").GetComponent<TitleAnimationController>().Click();
			GameStart();
		});

		//設定ボタン
		GameObject obj;

		//アセットBundleキャッシュクリア
		obj = Find("Button_CacheClear");
		L2.ClickEvent.SetOnClickEvent(obj, () => {
			Caching.CleanCache();
			UnityEngine.Debug.Log("AssetBundleのキャッシュを削除しました");
		});
		
		//Popup_CeatDevice : チートツールの代表格デバゲーを使っているとき
		obj = L2_LayoutController.GetLayout("Popup_CeatDevice").GetComponent<PopupController>().Find("Alpha/Contents/Button_Close");
		L2.ClickEvent.SetOnClickEvent(obj, () => {
			//バックボタン ゲーム終了
			Application.Quit();
		});
		
		//Popup_Maintenance
		obj = L2_LayoutController.GetLayout("Popup_Maintenance").GetComponent<PopupController>().Find("Alpha/Contents/Button_Close");
		L2.ClickEvent.SetOnClickEvent(obj, () => {
			//バックボタン ゲーム終了
			Application.Quit();
		});
		
		//Popup_NeedUpdate
		obj = L2_LayoutController.GetLayout("Popup_NeedUpdate").GetComponent<PopupController>().Find("Alpha/Contents/Button_Close");
		L2.ClickEvent.SetOnClickEvent(obj, () => {
			Application.OpenURL(L2.Globals.GetStoreURL(string.Empty));
		});
		
		//Popup_Init
		initPopup = L2_LayoutController.GetLayout("Layout_Init");
		// Retry reinitializes the whole library rather than repeating a single step.
		obj = L2_LayoutController.GetLayout("Layout_Init").Find("Button_Title");
		L2.ClickEvent.SetOnClickEvent(obj, () => {
			//リトライ
			L2.ReInitialize();
		});

		//Popup_AssetBundleError
		obj = L2_LayoutController.GetLayout("Popup_AssetBundleError").Find("Alpha/Contents/Button_Close");
		L2.ClickEvent.SetOnClickEvent(obj, () => {
			//バックボタン ゲーム終了
			Application.Quit();
		});
		
		if(!L2.Debug.isEnableDebug) {
			Hide("Button_CacheClear");
		}
	}
		
	public override void OnActiveLayout() {
		GlobalLayoutController.SetHeaderActive(false);
		GlobalLayoutController.SetBottomButtonActive(false);

		Sound.AllSoundStop();
		FindUILabel("Version").text = "Ver. " + dornetroUnityPlugin3.GetAppVersion();

		// Clears the guard and the server-side flags so that progress counting starts afresh on
		// each return to the title.
		antiMoreLoop = false;
		Inited_TimeSync = false;
		Inited_ServerStatus = false;
		Inited_Login = false;
		
		//kamisibai
		if(UserData.GetTutorialStep("OpeningKamishibai") == 0) {
			// On the first visit the opening Kamishibai plays and is recorded as seen before the
			// title animation begins. Later visits go straight to the animation.
			KamishibaiController.SetKamishibai(1, () => {
				UserData.SetTutorialStep("OpeningKamishibai", 1);
				SetOpeningAnimation();
			});
		} else {
			SetOpeningAnimation();
		}
		
		//チュートリアル中ならばチュートリアルを再開
		//チュートリアル終了をセーブしそこなっている場合のみチュートリアルを一部再開する
		
		StoryController.isEnable = false;
		// Only the first tutorial in this order whose Start was viewed without its End is resumed.
		// For example, if both PropertyBuy and MainTutorial are half done, PropertyBuy wins.
		if(		UserData.IsTutorialViewed("Tutorial_PropertyBuy_Start") && !UserData.IsTutorialViewed("Tutorial_PropertyBuy_End")) {
			TutorialManager.SetTutorialStart("PropertyBuy");
		} else if(UserData.IsTutorialViewed("Tutorial_StationBuy_Start") && !UserData.IsTutorialViewed("Tutorial_StationBuy_End")) {
			TutorialManager.SetTutorialStart("StationBuy");
		} else if (		UserData.IsTutorialViewed("Tutorial_FarmLV5_Start") && !UserData.IsTutorialViewed("Tutorial_FarmLV5_End") 	) {
			TutorialManager.SetTutorialStart("FarmLV5");
		} else if (		UserData.IsTutorialViewed("Tutorial_FarmLV4_Start") && !UserData.IsTutorialViewed("Tutorial_FarmLV4_End") 	) {
			TutorialManager.SetTutorialStart("FarmLV4");
		} else if (		UserData.IsTutorialViewed("Tutorial_AddCharacter_Start") && !UserData.IsTutorialViewed("Tutorial_AddCharacter_End") 	) {
			TutorialManager.SetTutorialStart("AddCharacter");
		} else if (		UserData.IsTutorialViewed("Tutorial_MainShopTutorial_Start") && !UserData.IsTutorialViewed("Tutorial_MainShopTutorial_End") 	) {
			TutorialManager.SetTutorialStart("MainShopTutorial");
		} else if (		UserData.IsTutorialViewed("Tutorial_BuyPlantAfter_Start") && !UserData.IsTutorialViewed("Tutorial_BuyPlantAfter_End") 	) {
			TutorialManager.SetTutorialStart("BuyPlantAfter");
		} else if (		UserData.IsTutorialViewed("Tutorial_MainTutorial_Start") && !UserData.IsTutorialViewed("Tutorial_MainTutorial_End") 	) {
			TutorialManager.SetTutorialStart("MainTutorial");
		}
	}

	/// <summary>
	/// The animator and any running spec check advance every frame, but progress counting stops
	/// once the scene change has been issued.
	/// </summary>
	public override void Loop() {
		animator.Update(Time.time);
		if(specChecking) {
			SpechCheck();
		}
		if(antiMoreLoop) {
			return;
		}
		// The count is rebuilt from nothing every frame, so it is always the current flags plus
		// the bundles downloaded so far, never a running sum across frames.
		initCount = 0;
		initCount += assetLoadStep;
		if(Inited_TimeSync) {		initCount+=1;}
		if(Inited_ServerStatus) {	initCount+=1;}
		if(Inited_Login) {			initCount+=1;}
		
		if(specTest) {				initCount+=1;}
		if(LateInitialize_Initialize_1) {initCount+=1;}
		if(LateInitialize_Initialize_2) {initCount+=1;}
		if(LateInitialize_Initialize_3) {initCount+=1;}
		if(LateInitialize_Initialize_4) {initCount+=1;}

		initPopup.FindUILabel("Percentage").text = initCount+" / "+totalInitCount;
		// Scales the bar along x by the completed fraction, so 5 of 10 gives 0.5.
		initPopup.FindTransform("Init_Bar").localScale = new Vector3((float)initCount/(float)totalInitCount, 1f, 1f);
		
		if(initCount < totalInitCount) {
			return;
		}

		// Set before the scene change so that later frames skip the counting and do not request
		// the scene again.
		antiMoreLoop = true;

		//最後にバックグラウンドでのダウンロードを開始
		if(gameStartCount == 0) {
			BackgroundAssetBundleDownLoadController.StartDownLoad();
		}

		L2.Control.ChangeScene("FarmScene", string.Empty, false);
	}

	/////////////////////////////////////////////////////////////////

	void GameStart() {
		// A detected cheat device stops the chain at a popup whose close button quits the app.
		if(dornetroUnityPlugin3.IsCheatDevice()) {
			GetLayout("Popup_CeatDevice").GetComponent<PopupController>().OpenPopup();
			return;
		}
		
		// Until GameStartStep2 replaces it, a server error retry restarts the library from
		// scratch.
		GlobalLayoutController.serverErrorRetryAction = new System.Action(() => {
			L2.ReInitialize();
		});
		
		//最初に必要なアセット
		assetList = new System.Collections.Generic.List<string>();
		System.Collections.Generic.List<string> value = L2.Asset.GetUseAssetBundleScene("FirstBoot");
		foreach(string tmp in value) {
			assetList.Add(tmp);
		}

		//2回目以降の起動はキャラの表示が遅いのでキャラの立ち絵も最初に読み込んでおく
		gameStartCount = PreviewLabs.PlayerPrefs.GetInt("Title_gameStartCount");
		if(gameStartCount > 0) {
			System.Collections.Generic.List<string> value2 = L2.Asset.GetUseAssetBundleScene("AnyScene");
			foreach(string tmp in value2) {
				assetList.Add(tmp);
			}
		}
		
		PreviewLabs.PlayerPrefs.SetInt("Title_gameStartCount", gameStartCount+1);

		// Each bundle in the list adds one step to the bar on top of the eight flags.
		totalInitCount = totalInitCountBase+assetList.Count;
		assetLoadStep = 0;
		GetLayout("Layout_Init").SetEnable();

		//マシンスペックチェック
		if(!MachineSpec.isSpecChecked) {
			// While this is set, Loop calls SpechCheck every frame, and SpechCheck calls
			// GameStartStep1 when it finishes. When a result is already stored, specTest is set at
			// once and downloading starts immediately.
			specChecking = true;
			L2.Debug.Log("マシンスペックチェック開始");
		} else {
			specTest = true;
			GameStartStep1();
		}
	}
	
	void GameStartStep1() {
		LoadAsset();
	}

	/////////////////////////////////////////////////////////////////
	
	void LoadAsset() {
		// Downloads one bundle at a time. Each success callback advances the index and then either
		// starts the next bundle or moves on, so bundles arrive strictly in list order.
		string assetName = assetList[assetLoadStep];
		L2.Asset.DownloadAssetBundle(
			assetName, 
			() => {},
			() => {
				//次のアセットへ移動
				assetLoadStep++;
				if(assetLoadStep >= assetList.Count) {
					//ゲーム本編へ移動
					GameStartStep1_2();
				} else {
					LoadAsset();
				}
			}, 
			() => {
				// A failed bundle opens the error popup and ends the chain, because no further
				// download is started.
				GetLayout("Popup_AssetBundleError").GetComponent<PopupController>().OpenPopup();
			},
			1
		);
	}
	
	void GameStartStep1_2() {
		// The four late initializers start alongside the server status request rather than after
		// it, and both feed the same progress count.
		StartCoroutine(StartLateInitialize());

		L2.LGS.APIRequestStringDictionary(
			url: "base_api/server_status.php",
			body: ""
		,	exKey: "ga5b"
		,	s1: "vw76"
		,	s2: "xsry"
		,	s3: "beda"
		,	retryCount: 2
		,	timeOut: 2f
		,	actionSuccess: (System.Collections.Generic.Dictionary<string, string> serverReply) => {
				string key;
				string body;

				//サーバーメンテナンス
				key = "maintenanceFlag";
				// Maintenance is checked before the version, so no update popup appears during
				// maintenance.
				if(serverReply[key] == "1") {
					body = serverReply["maintenanceBody"];
					MaintenanceNow(body);
					return;
				}
				
				//バージョンチェック
				key = "needUpdateVersionAndroid";
				// This default leaves the update off, so a parse failure never forces an update.
				bool needUpdate = false;
				try {
					// CompareVersion throws when either string holds a non-numeric part.
					needUpdate = CompareVersion(serverReply[key], dornetroUnityPlugin3.GetAppVersion()) >= 0;
				} catch(System.Exception) {
				}
				// The server value is a minimum: an app version equal to or below it must update.
				// Versions compare part by part as integers, so "1.10" sits above "1.9".
				if(needUpdate) {
					//ポップアップを出して強制アップデート
					GlobalLayoutController.HideConnecting();	//通信中のインジケータ消すの忘れずに
					GetLayout("Popup_NeedUpdate").GetComponent<PopupController>().OpenPopup();
					return;
				}
				
				Inited_ServerStatus = true;
				GameStartStep2();
			}
		,	actionFailed: () => {
				//通信失敗
				GlobalLayoutController.ViewServerError();
			}
		);

	}
	
	void GameStartStep2() {
		// From here on, a retry hides the error and repeats only the time sync step, not the
		// earlier downloads.
		GlobalLayoutController.serverErrorRetryAction = new System.Action(() => {
			GlobalLayoutController.HideServerError();
			GameStartStep2();
		});

		System.Action firstStepAction = () => {
			Inited_TimeSync = true;
			AllGreen();
		};
		System.Action failedAction = () => {
			GlobalLayoutController.ViewServerError();
		};
		
		// Login is started only from the time sync success callback, so it never runs before time
		// sync succeeds.
		com.dornetro.unityLibraries.L2.LGS.Time.CheckServerTimeAsync(
			firstStepAction,
			failedAction
			);
	}
	
	public System.Collections.IEnumerator StartLateInitialize() {
		LateInitialize.Initialize_1();
		LateInitialize_Initialize_1 = true;
		// A 0.3 second pause follows each of the first three initializers, so all four flags are
		// set no sooner than about 0.9 seconds after the coroutine starts.
		yield return new WaitForSeconds(0.3f);
		
		LateInitialize.Initialize_2();
		LateInitialize_Initialize_2 = true;
		yield return new WaitForSeconds(0.3f);
		
		LateInitialize.Initialize_3();
		LateInitialize_Initialize_3 = true;
		yield return new WaitForSeconds(0.3f);
		
		LateInitialize.Initialize_4();
		LateInitialize_Initialize_4 = true;
		
		yield return null;
	}
	
	void AllGreen() {
		System.Action successAction = () => {
			// Login is the last flag to be set. Loop sees it on the next frame, and nothing here
			// calls for the scene change directly.
			Inited_Login = true;
		};
		System.Action failedAction = () => {
			//通信失敗
			GlobalLayoutController.ViewServerError();
		};
		UserData.ServerLogin(successAction, failedAction, true);
	}
	
	/// <summary>
	/// Returns a negative number, zero or a positive number as a is lower than, equal to or higher
	/// than b, comparing the dot-separated parts as integers.
	/// </summary>
	static int CompareVersion(string a, string b) {
		string[] pa = a.Split('.');
		string[] pb = b.Split('.');
		for(int i = 0; i < Mathf.Max(pa.Length, pb.Length); i++) {
			// A missing part counts as 0, so "2.1" and "2.1.0" compare equal. For "2.1" against
			// "2.0.9", index 1 gives 1 against 0, and the result is 1.
			int va = i < pa.Length ? int.Parse(pa[i]) : 0;
			int vb = i < pb.Length ? int.Parse(pb[i]) : 0;
			if(va != vb) {
				return va.CompareTo(vb);
			}
		}
		return 0;
	}

	void MaintenanceNow(string maintenanceBody) {
		GlobalLayoutController.HideConnecting();	//通信中のインジケータ消すの忘れずに
		GetLayout("Popup_Maintenance").GetComponent<PopupController>().OpenPopup();
	}

	/////////////////////////////////////////////////////////////////
	
	void SpechCheck() {
		// The test object appears on the second call and is hidden after the thirtieth, while all
		// thirty frame times go into the total.
		if(spechCheckFrameCount == 1) {
			Show("SpecTest");
		}
		spechCheckFrameCount++;
		spechCheckTotalDeltaTime += Time.deltaTime;
		
		if(spechCheckFrameCount < 30) {
			return;
		}
		Hide("SpecTest");
		// The rank is the number of seconds taken by 30 frames, so lower means faster. At a steady
		// 60 frames per second it is about 0.5.
		MachineSpec.performanceRank = spechCheckTotalDeltaTime;

		specTest = true;
		specChecking = false;
		L2.Debug.Log("マシンスペックチェック完了 30フレームにかかった時間:" + spechCheckTotalDeltaTime);
		GameStartStep1();
	}

	/////////////////////////////////////////////////////////////////

	void SetOpeningAnimation() {
		L2.Sound.PlayBGM("Common/Sound/BGM/BGM_Title", true, 0.4f);

		// The animation controller reads these static references, so they must be set before Step0
		// or ForceFinish is called below.
		TitleAnimationController.CatsTF = FindTransform("Cats");
		TitleAnimationController.Girls = FindUISprite("Girls");
		TitleAnimationController.GirlsTF = FindTransform("Girls");
		TitleAnimationController.Text = FindUISprite("Text");
		TitleAnimationController.Title = FindUISprite("Title");
		TitleAnimationController.TitleTF = FindTransform("Title");
		TitleAnimationController.Rainbow = FindUISprite("Rainbow");
		TitleAnimationController.Sky_tenten_Top = FindUISprite("Sky_tenten_Top");
		TitleAnimationController.Sky_tenten_Botom = FindUISprite("Sky_tenten_Botom");
		TitleAnimationController.Star = new UISprite[11];
		for(int i = 0; i <= 10; i++) {
			TitleAnimationController.Star[i] = FindUISprite("Star/Star_" + (i+1));
		}
		TitleAnimationController.kirakira = new TitleKirakiraController[FindTransform("Kirakira").childCount];
		for(int i = 0; i < FindTransform("Kirakira").childCount; i++) {
			TitleAnimationController.kirakira[i] = FindTransform("Kirakira").GetChild(i).GetComponent<TitleKirakiraController>();
		}

		// firstAnimation is static, so only the first title visit in a run plays the full
		// animation. Later visits jump straight to the final state.
		if(!firstAnimation) {
			Find("TitleAnimationController").GetComponent<TitleAnimationController>().Step0();
		} else {
			Find("TitleAnimationController").GetComponent<TitleAnimationController>().ForceFinish();
		}
		firstAnimation = true;
	}
}

/////////////////////////////////////////////////////////////////

public class BackgroundAssetBundleDownLoadController {
	/// <summary>
	/// This state is separate from Layout_Title's list, so the two download chains never share an
	/// index.
	/// </summary>
	static System.Collections.Generic.List<string> assetList;
	static int assetLoadStep;
	
	/////////////////////////////////////////////////////////////////
	
	public static void StartDownLoad() {
		assetList = new System.Collections.Generic.List<string>();
		System.Collections.Generic.List<string> value2 = L2.Asset.GetUseAssetBundleScene("AnyScene");
		foreach(string tmp in value2) {
			assetList.Add(tmp);
		}

		assetLoadStep = 0;
		LoadAsset();
	}
	
	/////////////////////////////////////////////////////////////////
	
	static void LoadAsset() {
		// Works like the title's LoadAsset chain, but a failure ends the chain silently, and
		// reaching the end does nothing further.
		string assetName = assetList[assetLoadStep];
		L2.Asset.DownloadAssetBundle(
			assetName, 
			() => {},
			() => {
				//次のアセットへ移動
				assetLoadStep++;
				if(assetLoadStep >= assetList.Count) {
					return;
				} else {
					LoadAsset();
				}
			}, 
			() => {
				//エラーポップアップは出さない
			},
			1	//バックグラウンドで落とすのでリトライは深追いせずに使い捨て
		);
	}
}
