/*
 * Controls the battle screen. Initialize passes scene objects into static fields of controllers
 * and managers through four actions added to stepInitialize. It also registers handlers for
 * long-tap attack, item swipe, navigation, the tutorial popup and debug buttons. Each time the
 * layout becomes active, OnActiveLayout resets the long-tap gauge and counters and logs in to the
 * server. The login callback then loads long-tap and tap-attack values from the user's levels,
 * resets and starts the battle, and swaps locked buttons for placeholders. Loop runs every frame:
 * it drains the long-tap gauge while attacking, refills it otherwise, runs a timed ad-boost bonus
 * gauge, and saves time spent in battle every five seconds.
 */
using UnityEngine;
using System.Collections.Generic;

using static com.dornetro.unityLibraries.L2;
using com.dornetro.unityLibraries;
using System;
using Debug = com.dornetro.unityLibraries.L2.Debug;
using SystemInfo = com.dornetro.unityLibraries.L2.SystemInfo;

public class Layout_Battle : L2_LayoutController
{
	//ガールマネージャー
	public static GirlManager girlManager = null;

	//敵コントローラー
	public static EnemyController enemyController = null;

	//バトルマネージャー
	public static BattleManager battleManager = null;

	//アイテム取得数を表示するカウンターコントローラー
	public static ItemGetCounterController itemGetCounterController = null;

	//タネ取得数を表示するカウンターコントローラー
	public static ItemGetCounterController seedGetCounterController = null;

	//課金ガチャマネージャー
	public static SummonExManager summonExManager = null;


	//ロングタップできるようになるまでの時間用カウンター
	float longTapAttackTimeBase = 5.0f;
	/// <summary>
	/// Loop's refill rate is longTapAttackTimeBase divided by this value; for example, a 5s base
	/// with a 10s repair adds 0.5s of charge per second of idle time.
	/// </summary>
	float longTapAttackRepairTimeBase = 0f;
	/// <summary>
	/// Remaining long-tap charge in seconds, which Loop keeps between 0 and longTapAttackTimeBase;
	/// the meter width is this value divided by the base.
	/// </summary>
	float longTapAttackTimeRest = 0f;
	/// <summary>
	/// Set true by the repeat callback and false by the end callback or a forced stop; while true,
	/// Loop drains the gauge instead of refilling it.
	/// </summary>
	static bool longTapAttacking = false;

	//アイテムスワイプ
	static ItemSwipeController itemSwipeController;

	//動画広告
	static AdfurikunMovieRewardUtility adfurikunMovieRewardUtility;

	//デバッグ表示用
	static ImageNumber debugFPS;
	/// <summary>
	/// Debug tap count, reset on each OnActiveLayout and by the TapCountClear button.
	/// </summary>
	int debugTapAttackCount;
	static ImageNumber debugTapCount;
	public static ImageNumber debugEnemyHp;

	//動画広告ブースト用
	float boostLongTapAttackTimeBase;
	/// <summary>
	/// Bonus charge used only while isMovieBoosting: it is spent before the normal gauge during a
	/// long tap, and refilled only once the normal gauge is full.
	/// </summary>
	float boostLongTapAttackTimeRest;
	bool isMovieBoosting;
	/// <summary>
	/// Seconds left on the ad boost; once Loop drives it below zero, the bonus meter is hidden and
	/// boosting ends.
	/// </summary>
	static float movieBoostRestTime;

	//動画広告ポップアップ
	PopupController movieAdPopup;



	/// <summary>
	/// Code outside the stepInitialize actions runs at once, while the added actions are deferred,
	/// so the handlers wired here reach controllers through fields those actions fill.
	/// </summary>
	public override void Initialize()
	{
		isFirstLayout = true;

		//動画広告ポップアップレイアウトを事前ロード
		movieAdPopup = GetLayout("PopupMovieAd").GetComponent<PopupController>();

		//(無理やり)
		movieAdPopup.FindUISprite("Alpha/Contents/Number_1").spriteName = "ExSummonPopup_Number_" + (int)(SummonExManager.timeLimitSetting % 10);
		// Shows timeLimitSetting as two digit sprites, ones from % 10 and tens from / 10; for
		// example, 25 selects ..._5 for Number_1 and ..._2 for Number_10.
		movieAdPopup.FindUISprite("Alpha/Contents/Number_10").spriteName = "ExSummonPopup_Number_" + (int)(SummonExManager.timeLimitSetting / 10);


		//******初期化中

		// L2Initializeによる初期化処理 遅延実行対象
		stepInitialize.Add(() =>
		{
			//アイテムカウンター初期化
			itemGetCounterController = Find("UI/ItemGetCount").GetComponent<ItemGetCounterController>();
			itemGetCounterController.Initialize();

			//タネ獲得数カウンター初期化
			seedGetCounterController = Find("UI/SeedGetCount").GetComponent<ItemGetCounterController>();
			seedGetCounterController.Initialize();


			// Each static controller receives its template object and parent transform; the
			// template is then hidden so it does not appear on screen itself.
			GirlController.baseObject = Find("Girls/GirlBase");
			GirlController.parentTransform = FindTransform("Girls/GirlParent");
			Hide("Girls/GirlBase");

			AttackEffectController.baseObject = Find("AttackEffects/AttackEffectBase");
			AttackEffectController.parentTransform = FindTransform("AttackEffects/AttackEffectParent");
			AttackEffectController.Initialize();
		});


		// L2Initializeによる初期化処理 遅延実行対象
		stepInitialize.Add(() =>
		{
			DamageTextController.baseObject = Find("DamageText/DamageTextBase");
			DamageTextController.parentTransform = FindTransform("DamageText/DamageTextParent");
			DamageTextController.Initialize();



			FallItemController.baseObject = Find("FallItems/FallItemBase");
			FallItemController.parentTransform = FindTransform("FallItems/FallItemParent");
			FallItemController.Initialize();

			FallItemBoxController.baseObject = Find("FallItems/FallItemBoxBase");
			FallItemBoxController.parentTransform = FindTransform("FallItems/FallItemBoxParent");
			FallItemBoxController.Initialize();

			FallSeedController.baseObject = Find("FallItems/FallSeedBase");
			FallSeedController.parentTransform = FindTransform("FallItems/FallSeedParent");
			FallSeedController.Initialize();




			EnemyController.hpMeterTF = FindTransform("UI/EnemyHPMeter/Sizer");
			EnemyController.effectRoot = FindTransform("Effects");

			BattleManager.backgroundImage = Find("BackgroundImage").GetComponent<UITexture>();
			BattleManager.effectRoot = FindTransform("Effects");
			BattleManager.nowStageNumber = Find("UI/StageCount/Count").GetComponent<ImageNumber2>();
			BattleManager.restEnemyToBossCount = Find("UI/EnemyCount/Count").GetComponent<ImageNumber>();
			BattleManager.restEnemyToBossObject = Find("UI/EnemyCount");
			BattleManager.allStageClearObject = Find("UI/AllStageClear");

			BattleManager.clearBonusIconParentGO = Find("UI/ClearBonusIcon");
			BattleManager.nextStoryParentGO = Find("UI/NextStory");
		});

		// L2Initializeによる初期化処理 遅延実行対象
		stepInitialize.Add(() =>
		{
			//スクリプト系初期化
			girlManager = Find("Girls").GetComponent<GirlManager>();
			enemyController = Find("Enemy").GetComponent<EnemyController>();
			battleManager = Find("BattleManager").GetComponent<BattleManager>();
			itemSwipeController = Find("ItemSwipeArea").GetComponent<ItemSwipeController>();

			NiconicoCommentController.parentTF = FindTransform("NiconicoComment");
			NiconicoCommentController.baseObject = Resources.Load("Scenes/FarmScene/Image/NiconicoComment/NiconicoCommentBase") as GameObject;
			NiconicoCommentController.spriteManager = ((GameObject)Resources.Load("Scenes/FarmScene/Image/NiconicoComment/NiconicoCommentTexture_Prefab")).GetComponent<SpriteManager>();

			// Fills three named entries of the static clearBonusIcon map with their scene objects.
			BattleManager.clearBonusIcon["girl"] = Find("UI/ClearBonusIcon/girl");
			BattleManager.clearBonusIcon["gold"] = Find("UI/ClearBonusIcon/gold");
			BattleManager.clearBonusIcon["itemEnable"] = Find("UI/ClearBonusIcon/itemEnable");

			//課金ガチャマネージャー
			summonExManager = Find("SummonEx").GetComponent<SummonExManager>();
			SummonExManager.BonusChanceGO = Find("UI/Button_MovieAd");
			SummonExManager.MiniBannerGO = Find("UI/MiniBanner/MiniBanner");

			//クリアボーナスシステムを初期化する
			Find("UI/ClearBonus").GetComponent<ClearBonusController>().Initialize();
		});




		//ロングタップ時アタックコールバック
		stepInitialize.Add(() =>
		{
			//タップボタン押してください！てやつ
			SetLongTapEvent(Find("TapAttackArea"),
				new System.Action(() =>
				{
					// Single-tap handler: in debug mode a tap is counted only while the enemy is
					// alive, but the girls attack either way.
					if (Debug.isEnableDebug && enemyController.IsAlive)
					{
						debugTapAttackCount++;
						debugTapCount.SetNumber(debugTapAttackCount);
					}


					girlManager.TapAttack();
				}),
				new Dictionary<int, float>() { {1, 0.2f} , {5, 0.1f} , {15, 0.05f} },
				new System.Action<int, int, float, float>((id, count, time, deltaTime) =>
				{
					// Repeat callback: while battle progress is disabled, it force-finishes the
					// long tap and clears the flag, so Loop refills instead of draining.
					if (!BattleManager.enableBattleProgress)
					{
						//行動不可状態だったらここでブーストを終了し動作終了
						LongTapForceFinish(id);
						longTapAttacking = false;

						return;
					}

					longTapAttacking = true;
					if (Debug.isEnableDebug && enemyController.IsAlive)
					{
						debugTapAttackCount++;
						debugTapCount.SetNumber(debugTapAttackCount);
					}


					girlManager.TapAttack();

					//ロングタップチャージ時間が0になったら
					if (longTapAttackTimeRest <= 0f)
					{
						// Loop clamps the charge at 0, so once it is spent this test ends the long
						// tap from inside the repeat.
						LongTapForceFinish(id);
					}
				}),
				new System.Action(() =>
				{
					// End callback; clearing the flag lets Loop start refilling the gauge.
					longTapAttacking = false;
				})
			);

			// Swiping works only while the swipe area is held, through paired press and release
			// handlers.
			ClickEvent.SetOnPressEvent(Find("ItemSwipeArea"),
				// 押されたときの処理
				new System.Action(() =>
				{
					//スワイプ可能にする
					itemSwipeController.enableSwipe = true;
				})
			);

			ClickEvent.SetOnReleaseEvent(Find("ItemSwipeArea"),
				//離したときの処理
				new System.Action(() =>
				{
					//スワイプ不可にする
					itemSwipeController.enableSwipe = false;
				})
			);



			//クリックイベントセット
			GameObject buttonObject = Find("UI/Button_Back");
			// Back plays the tap sound and moves to the farm scene; the next two buttons open the
			// power-up scene, one of them directly on the add-character layout.
			ClickEvent.SetOnClickEvent(buttonObject,
				() =>
				{
					L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);

					Control.ChangeScene("FarmScene", "", false);
				},
			UIButtonMessage.Trigger.OnClick
			);


			//キャラ追加ボタン
			buttonObject = Find("UI/Button_AddCharacter");
			ClickEvent.SetOnClickEvent(buttonObject,
				() =>
				{
					L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);

					//キャラクター追加シーンへ飛ばす
					Control.ChangeScene("PowerUpScene", "Layout_AddCharacter", false);
				},
			UIButtonMessage.Trigger.OnClick
			);


			//モリモリボタン
			buttonObject = Find("UI/Button_PowerUp");
			ClickEvent.SetOnClickEvent(buttonObject,
				() =>
				{
					L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);

					Control.ChangeScene("PowerUpScene", "", false);
				},
			UIButtonMessage.Trigger.OnClick
			);



			Hide("UI/LongTapMater/BonusEnable");
			Hide("UI/LongTapMater/Sizer2");

			//出現中の女の子がいるかチェック
			var eliteCharacterIdList = GirlSetting.GetExCharacterIdList();
			int characterNumber = 0;
			foreach (var exCharacterID in eliteCharacterIdList)
			{
				if (UserData.GetExCharacterLevel(exCharacterID) != 0)
				{
					characterNumber++;
				}
			}

			if (!UserData.IsTutorialViewed("Tutorial_BuyPlantAfter_End"))
			{
				//チュートリアル中なもんで表示させない処理を入れる
				characterNumber = 99;
			}
			characterNumber = 99;
		});



		#region チュートリアルボタン

		// Wired immediately, outside the deferred steps.
		GameObject tutorialPopupCloseButton = GetLayout("Popup_Tutorial").Find("Alpha/Contents/Popup_ButtonClose");
		ClickEvent.SetOnClickEvent(tutorialPopupCloseButton,
			() =>
			{
				L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);

				GetLayout("Popup_Tutorial").GetComponent<PopupController>().ClosePopup();
			},
		UIButtonMessage.Trigger.OnClick);

		#endregion





		//デバッグ用ボタン
		//-----------------------

		//FPS表示用のやつ
		debugFPS = Find("Debug/FPS").GetComponent<ImageNumber>();
		// Each debug number display is initialized from the CommonSprite sprite set.
		debugFPS.Initialize(Asset.LoadAllSprite("CommonSprite"));

		//タップカウント表示用のやつ
		debugTapCount = Find("Debug/TapCount").GetComponent<ImageNumber>();
		debugTapCount.Initialize(Asset.LoadAllSprite("CommonSprite"));

		//敵HP表示用のやつ
		debugEnemyHp = Find("Debug/EnemyHp").GetComponent<ImageNumber>();
		debugEnemyHp.Initialize(Asset.LoadAllSprite("CommonSprite"));


		//デバッグルームへ遷移
		GameObject targetObject = Find("Debug/DebugRoom");
		ClickEvent.SetOnClickEvent(targetObject,
				() =>
				{
					Control.ChangeScene("MenuScene", "Layout_DebugRoom", false);
				},
		UIButtonMessage.Trigger.OnClick
		);

		//TAPカウントのクリア	
		targetObject = Find("Debug/TapCountClear");
		ClickEvent.SetOnClickEvent(targetObject,
				() =>
				{
					debugTapAttackCount = 0;
					debugTapCount.SetNumber(debugTapAttackCount);
				},
		UIButtonMessage.Trigger.OnClick
		);


		//ガチャ実行

		targetObject = Find("Debug/Summon");
		ClickEvent.SetOnClickEvent(targetObject,
				() =>
				{
					summonExManager.SummonStart();
				},
		UIButtonMessage.Trigger.OnClick
		);

		//強制ステージチェンジキック
		targetObject = Find("Debug/StageChange");
		ClickEvent.SetOnClickEvent(targetObject,
				() =>
				{
					StageNumberEffectController.EffectStart(4);
				},
		UIButtonMessage.Trigger.OnClick
		);


		//ボスへ行ける数にする
		targetObject = Find("Debug/GoToBoss");
		ClickEvent.SetOnClickEvent(targetObject,
				() =>
				{
					battleManager.GoToBoss();
				},
		UIButtonMessage.Trigger.OnClick
		);

		//強制倒す
		targetObject = Find("Debug/ForceDead");
		ClickEvent.SetOnClickEvent(targetObject,
				() =>
				{
					battleManager.ForceDead();
				},
		UIButtonMessage.Trigger.OnClick
		);

		// ログの再表示
		Action logReload = () =>
		{
			//ログのテキスト再構築
			Find("Debug/ItemLogDetail/White/Label").GetComponent<UILabel>().text = "";

			// Rebuilds the log text for stages 1 to playingStageNumber, reading six counters per
			// stage with keys such as 3_Girl and 3_Girl_Absence.
			for (int i = 1; i <= BattleManager.playingStageNumber; i++)
			{
				//0_Girl
				//0_Girl_Absence
				//0_Enemy
				//0_Enemy_Absence
				//0_Boss
				//0_Boss_Absence

				long girl = UserData.GetFoodLogCount(i + "_Girl");
				long girlAbsence = UserData.GetFoodLogCount(i + "_Girl_Absence");
				long enemy = UserData.GetFoodLogCount(i + "_Enemy");
				long enemyAbsence = UserData.GetFoodLogCount(i + "_Enemy_Absence");
				long boss = UserData.GetFoodLogCount(i + "_Boss");
				long bossAbsence = UserData.GetFoodLogCount(i + "_Boss_Absence");

				// Each category prints its total with the absence part in parentheses; for
				// example, girl 4 and girl absence 1 print 5(1).
				long sum = girl + enemy + boss;
				long absenceSum = girlAbsence + enemyAbsence + bossAbsence;

				UILabel label = Find("Debug/ItemLogDetail/White/Label").GetComponent<UILabel>();
				label.text += "ST" + i + " 合計" + (sum + absenceSum) + "(" + absenceSum 
							+ ") 雑魚" + (enemy + enemyAbsence) + "(" + enemyAbsence
							+ ") ボス" + (boss + bossAbsence) + "(" + bossAbsence
							+ ") 女の子" + (girl + girlAbsence) + "(" + girlAbsence + ")\n";
			}
		};

		targetObject = Find("Debug/ItemLog");
		ClickEvent.SetOnClickEvent(targetObject, () =>
		{
			logReload();
			// Rebuilds the text first, then toggles the detail panel's visibility.
			Find("Debug/ItemLogDetail").SetActive(!Find("Debug/ItemLogDetail").activeSelf);
		},
		UIButtonMessage.Trigger.OnClick
		);

		//再表示ボタン
		targetObject = Find("Debug/ItemLogDetail/Reload");
		ClickEvent.SetOnClickEvent(targetObject, logReload, UIButtonMessage.Trigger.OnClick);


		if (!Debug.isEnableDebug)
		{
			// With debug off, the whole Debug group is hidden, but its handlers stay registered.
			Hide("Debug");
		}

	}


	/// <summary>
	/// アプリが一時停止したとき、またはレジュームしたときに呼ばれる
	/// </summary>
	/// <param name="flag"></param>
	public void OnApplicationPause(bool flag)
	{
		//ブースト利用可能だったら常時広告ボタンを出す！
		if (UserData.IsMovieAdBoostReady())
		{
			//動画広告アイコン表示
			Show("UI/MoviewBoostSwitch");
		}
		else
		{
			//動画広告アイコン非表示
			Hide("UI/MoviewBoostSwitch");
		}


		// Only on resume (flag false) is the resume handler registered again.
		if (!flag)
		{
			//復帰した時の処理を登録しておく
			Control.SetOnApplicationResumeEvent(() =>
			{
				L2.Sound.StopBGM();
				L2.ReInitialize();
			});
		}
	}


	public override void OnActiveLayout()
	{
		//ブースト利用可能だったら常時広告ボタンを出す！
		if (UserData.IsMovieAdBoostReady())
		{
			//動画広告アイコン表示
			Show("UI/MoviewBoostSwitch");
		}
		else
		{
			//動画広告アイコン非表示
			Hide("UI/MoviewBoostSwitch");
		}


		GlobalLayoutController.SetHeaderActive(false);
		GlobalLayoutController.SetBottomButtonActive(false);

		//戻るボタンの指のシンボルを表示するかどうか
		if (!UserData.IsTutorialViewed("Button_BackOpen"))
		{
			// Hides the finger hint on the back button while the Button_BackOpen tutorial flag is
			// unset.
			GetLayout("Layout_Battle").Hide("UI/Button_Back/Finger");
		}
		

		AttackEffectController.enableEffect = UserData.Setting_IsEffectEnable();
		DamageTextController.enableEffect = UserData.Setting_IsEffectEnable();

		//サーバーログインコールバックを呼びます。
		GlobalAction.ServerLogin(() =>
		{
			// Battle setup waits for the login callback, so gauge values and battle start come
			// only after it fires.
			AfterLogin();
		});


		//ロングタップオバー
		longTapAttacking = false;
		//ロングタップ再戦目
		longTapAttackTimeRest = longTapAttackTimeBase;


		//アイテムカウンタ０へ
		itemGetCounterController.SetNumber(0);


		//デバッグ情報初期化
		debugTapAttackCount = 0;
		debugTapCount.SetNumber(debugTapAttackCount);




	}

	private void AfterLogin()
	{
		Hide("Enemy/SSImage");

		// Duration and repair time are read by the same long-tap level, and tap magnification by
		// the tap-attack level; each level must be a valid index into its array.
		longTapAttackTimeBase = BattleSetting.longTapSecond[UserData.GetLongTapLevel()];
		longTapAttackRepairTimeBase = BattleSetting.longTapRepairSecond[UserData.GetLongTapLevel()];
		GirlController.tapAttackMagnification = BattleSetting.tapAttackMagnification[UserData.GetTapAttackLevel()];


		battleManager.Reset();


		//女の子放置報酬開け開けシステム
		BattleManager.Absence();


		battleManager.BattleStart();



		//アイコンを切り替えるアニメーションを入れて置くとこ
		SetIconChangeAnimation();

		// Bottom slots 6 and 2 decide whether the real buttons or their _Hatena placeholders are
		// shown.
		if (GlobalLayoutController.IsBottomOpen(6))
		{
			Show("UI/Button_AddCharacter");
			Show("UI/MiniBanner");
			Hide("UI/Button_AddCharacter_Hatena");
		}
		else
		{
			Hide("UI/Button_AddCharacter");
			Hide("UI/MiniBanner");
			Show("UI/Button_AddCharacter_Hatena");
		}
		if (GlobalLayoutController.IsBottomOpen(2))
		{
			Show("UI/Button_PowerUp");
			Hide("UI/Button_PowerUp_Hatena");
		}
		else
		{
			Hide("UI/Button_PowerUp");
			Show("UI/Button_PowerUp_Hatena");
		}


	}


	/// <summary>
	/// Update()の代わり
	/// </summary>
	public override void Loop()
	{
		// Without a boost, charge drops by frame time and stops at 0; with a boost, the bonus
		// charge is spent first and the normal one only after it is empty.
		if (longTapAttacking)
		{
			if (!isMovieBoosting)
			{
				longTapAttackTimeRest -= Time.deltaTime;
				if (longTapAttackTimeRest < 0)
				{
					longTapAttackTimeRest = 0;
				}
			}
			else
			{
				if (boostLongTapAttackTimeRest > 0f)
				{
					boostLongTapAttackTimeRest -= Time.deltaTime;
				}
				else
				{
					longTapAttackTimeRest -= Time.deltaTime;
					if (longTapAttackTimeRest < 0)
					{
						longTapAttackTimeRest = 0;
					}
				}
			}
		}
		else
		{
			//ボーナスが発生していなかったら通常の計算
			longTapAttackTimeRest += (longTapAttackTimeBase / longTapAttackRepairTimeBase) * Time.deltaTime;
			if (longTapAttackTimeRest > longTapAttackTimeBase)
			{
				longTapAttackTimeRest = longTapAttackTimeBase;
			}


			//通常ゲージが満タンならボーナスゲージを回復させる
			if (isMovieBoosting)
			{
				// The bonus gauge refills at the same rate, but only after the normal gauge is
				// full.
				if(longTapAttackTimeRest >= longTapAttackTimeBase)
				{
					boostLongTapAttackTimeRest += (longTapAttackTimeBase / longTapAttackRepairTimeBase) * Time.deltaTime;
					if(boostLongTapAttackTimeRest > boostLongTapAttackTimeBase)
					{
						boostLongTapAttackTimeRest = boostLongTapAttackTimeBase;
					}
				}
			}
		}

		if (isMovieBoosting)
		{
			//ロングタップメーターボーナス分表示
			FindTransform("UI/LongTapMater/Sizer2").localScale = new Vector3(boostLongTapAttackTimeRest / boostLongTapAttackTimeBase, 1f, 1f);

			// The boost timer counts down every frame, whether or not a long tap is running.
			movieBoostRestTime -= Time.deltaTime;
			if (movieBoostRestTime < 0f)
			{
				//ゲージを隠すぜ！
				Hide("UI/LongTapMater/BonusEnable");
				Hide("UI/LongTapMater/Sizer2");

				isMovieBoosting = false;
			}
		}

		//マスク
		FindTransform("UI/LongTapMater/Sizer").localScale = new Vector3(longTapAttackTimeRest / longTapAttackTimeBase, 1f, 1f);

		//バトルシーン滞在時間計算
		UpdateBattleSceneStayTimeCheck();

		DebugFPS();
	}

	#region バトルシーン滞在時間処理

	//バトルシーン滞在時間処理の定期更新間隔
	const float UPDATE_BATTLE_SCENE_STAY_TIME_WAIT = 5.0f;
	float updateBattleSceneStayTimeWait = UPDATE_BATTLE_SCENE_STAY_TIME_WAIT;

	//バトルシーン滞在時間更新判定
	private void UpdateBattleSceneStayTimeCheck()
	{
		// Counts down from 5s; each time it reaches zero, stay time is saved and the wait
		// restarts.
		updateBattleSceneStayTimeWait -= Time.deltaTime;
		if (updateBattleSceneStayTimeWait > 0f) { return; }
		updateBattleSceneStayTimeWait = UPDATE_BATTLE_SCENE_STAY_TIME_WAIT;

		UserData.UpdateBattleSceneStayTime();
	}

	#endregion


	/// <summary>
	/// 動画広告ボーナス発動させる
	/// ロングタップ回復に延長を含むボーナスを与えるんだい！
	/// </summary>
	private void MovieAdBoost()
	{
		// The boost lasts movieBoostRestTimeSetting seconds and starts with a full bonus gauge
		// equal to the current base; clearing the ready flag keeps the switch hidden on later
		// activations.
		isMovieBoosting = true;

		movieBoostRestTime = movieBoostRestTimeSetting;
		boostLongTapAttackTimeBase = longTapAttackTimeBase;
		boostLongTapAttackTimeRest = boostLongTapAttackTimeBase;

		//ゲージを表示するぜ！
		Hide("UI/MoviewBoostSwitch");
		Show("UI/LongTapMater/BonusEnable");
		Show("UI/LongTapMater/Sizer2");

		UserData.SetMovieAdBoostReady(false);
	}


	/// <summary>
	/// Length of each ad boost in seconds.
	/// </summary>
	static float movieBoostRestTimeSetting = 60f;




	#region 動画広告とかの下の方に持たせる見出し的なやつの演出

	//下の方
	private void SetIconChangeAnimation()
	{
		// Cancels pending BottomIconChange tasks first, then shows the bonus icons and queues two
		// 3-second waits; the second wait calls this method again, which keeps the cycle going.
		TaskCancel("BottomIconChange");

		//ストの文字は消しとく
		Show("UI/ClearBonusIcon");
		Hide("UI/NextStory");

		Action aSpanStoryTask = () =>
		{
			// The next story stage is looked up only when the playing stage has changed; the -1
			// start value forces a lookup on the first run.
			if (beforCheckStoryStage != BattleManager.playingStageNumber)
			{
				beforCheckStoryStage = BattleManager.playingStageNumber;
				//ストが読まれるステージを検索
				nextStoryStage = StoryController.GetNextStoryStage(BattleManager.playingStageNumber);
			}

			// A result of 0, or the current stage, leaves the bonus icons showing.
			if (nextStoryStage != 0 && nextStoryStage != BattleManager.playingStageNumber)
			{
				//ストテキスト更新
				FindUILabel("UI/NextStory/Label").text = "" + nextStoryStage;
				Hide("UI/ClearBonusIcon");
				Show("UI/NextStory");
			}

		};

		//3秒後にストきゃら表示
		AddWaitTask("BottomIconChange", 3f, null, aSpanStoryTask);

		Action aSpanBonusTask = () =>
		{
			//もう一度
			SetIconChangeAnimation();
		};

		//3秒後にもう一度
		AddWaitTask("BottomIconChange", 3f, null, aSpanBonusTask);
	}



	//次ストーリーが開放されるステージ情報をひかえておくのよ
	int beforCheckStoryStage = -1;
	int nextStoryStage = 0;


	#endregion


	/// <summary>
	/// バトルシーンからバイバイするかもしれないときよん
	/// </summary>
	public override void OnLeaveLayout()
	{
		// Saves stay time on leaving, in addition to the 5-second saves in Loop.
		UserData.UpdateBattleSceneStayTime();
	}



	/// <summary>
	/// FPS表示
	/// </summary>
	private void DebugFPS()
	{
		//デバッグ起動してなかったら
		if (!Debug.isEnableDebug) { return; }

		// The FPS number is updated only after the initial 1s wait has run out.
		DebugViewWait -= Time.deltaTime;
		if (DebugViewWait > 0f) { return; }

		debugFPS.SetNumber(SystemInfo.GetFPS());
	}

	//デバッグMode時FPS表示
	float DebugViewWait = 1f;
}
