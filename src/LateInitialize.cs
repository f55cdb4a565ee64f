/*
 * Defers heavy warm-up work until after startup. Initialize runs four steps: build the drop-item
 * sprite cache, query girl and stage data to force localization loading, build the girl sprite
 * cache, and pre-play three battle BGMs and the boss warning with 0f as the argument. Each step
 * has its own static flag and can be called alone. A step that already ran is skipped, and the
 * master flag turns repeated Initialize calls into no-ops.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using Debug = com.dornetro.unityLibraries.L2.Debug;

/// <summary>
/// 遅く初期しちゃう処理。初回起動時にやるとすっごい遅いので、起動後に呼んであげる
/// </summary>
public class LateInitialize
{
	// static変数が全部初期化されているかのフラグ
	private static bool IsInitialized = false;

	/// <summary>
	/// 遅延初期化処理
	/// </summary>
	public static void Initialize()
	{
		if (IsInitialized)
		{
			return;
		}
		Initialize_1();
		Initialize_2();
		Initialize_3();
		Initialize_4();
		Debug.Log("LateInitializeしますた");

		// Set only after all four steps return, so an exception in one leaves the master flag
		// false.
		IsInitialized = true;
	}

	private static bool IsInitialized_1 = false;
	/// <summary>
	/// 遅延初期化処理
	/// ドロップ系の初期化が重い
	/// </summary>
	public static void Initialize_1()
	{
		if (IsInitialized_1)
		{
			return;
		}
		// The flag is set before the work runs, so if the cache build throws, the step is not
		// retried on a later call.
		IsInitialized_1 = true;
		
		//ドロップ系のキャッシュを作る
		FallItemController.MakeSpriteCache();
	}

	private static bool IsInitialized_2 = false;
	/// <summary>
	/// 遅延初期化処理
	/// ローカライズファイルの初期化が重い
	/// </summary>
	public static void Initialize_2()
	{
		if (IsInitialized_2)
		{
			return;
		}
		IsInitialized_2 = true;

		//ローカライズファイル初期化(遅い)
		var result = GirlSetting.GetRealGirlData("Kyouka", 0, 1, false);

		// Both results are only logged; the calls matter for the loading they trigger.
		var result2 = StageSetting.GetRealStageData(1);

		Debug.Log("LateInitialize GirlSetting.GetRealGirlData()を実行:" + result);
		Debug.Log("LateInitialize StageSetting.GetRealStageData()を実行:" + result2);
	}

	private static bool IsInitialized_3 = false;
	/// <summary>
	/// 遅延初期化処理
	/// 女の子のスプライト初期化が重い
	/// </summary>
	public static void Initialize_3()
	{
		if (IsInitialized_3)
		{
			return;
		}
		IsInitialized_3 = true;

		GirlController.MakeSpriteCache();
	}

	private static bool IsInitialized_4 = false;
	public static void Initialize_4()
	{
		if (IsInitialized_4)
		{
			return;
		}
		IsInitialized_4 = true;

		//BGMバトル１を再生
		Sound.PlayBGM("BGM_Battle1", 0f);

		//BGMバトル2を事前に再生しとく
		Sound.PlayBGM("BGM_Battle2", 0f);

		//BGMボスを事前に再生しとく
		Sound.PlayBGM("BGM_Boss", 0f);

		//ボスウォーニングの事前再生
		Sound.BossWarning(0f);
	}

}
