/*
 * Runs the raid boss battle screen. Initialize registers staged setup steps that bind scene
 * objects to static fields of the battle controllers, and it also wires tap, long-press and swipe
 * input and the result-screen buttons. OnActiveLayout hides the shared header and bottom bar, logs
 * in to the server, and downloads boss data if no boss is set. AfterLogin then applies the upgrade
 * levels and starts the battle. Loop drains or refills the long-tap gauge each frame, refreshes
 * the stamina icons while battle progress is off, and updates the debug FPS readout. The
 * long-press callbacks and Loop share the gauge through longTapAttackTimeRest and the static
 * longTapAttacking flag.
 */
using UnityEngine;
using com.dornetro.unityLibraries;
using static com.dornetro.unityLibraries.L2;
using Debug = com.dornetro.unityLibraries.L2.Debug;
using SystemInfo = com.dornetro.unityLibraries.L2.SystemInfo;
using System.Collections.Generic;

public class Layout_RaidBossBattle : L2_LayoutController
{
	public static RaidBossGirlManager girlManager;
	public static RaidBossEnemyController enemyController;
	public static RaidBossBattleManager battleManager;

	public static ItemGetCounterController itemGetCounterController;
	public static ItemGetCounterController flagGetCounterController;
	public static ItemGetCounterController medalGetCounterController;
	
	/// <summary>
	/// This is the number of seconds of long-press attacking that a full gauge allows. It stays 5
	/// until AfterLogin looks it up from the long-tap level.
	/// </summary>
	float longTapAttackTimeBase = 5.0f;
	static bool longTapAttacking = false;
	/// <summary>
	/// This is the number of seconds an empty gauge takes to refill completely. Loop divides by it
	/// to get the refill rate.
	/// </summary>
	float longTapAttackRepairTimeBase = 0.0f;
	/// <summary>
	/// Holds the gauge's remaining seconds, kept by Loop between 0 and longTapAttackTimeBase.
	/// </summary>
	float longTapAttackTimeRest;

	static RaidBossItemSwipeController itemSwipeController;

	static ImageNumber debugFPS;
	float DebugViewWait = 1.0f;

	int debugTapAttackCount;
	static ImageNumber debugTapCount;

	public static ImageNumber debugEnemyHp;

	public override void Initialize ()
	{
		isFirstLayout = true;
		
		// init=============
		
		stepInitialize.Add(
			delegate()
			{
				GirlController.MakeSpriteCache();

				itemGetCounterController = Find("UI/ItemGetCount").GetComponent<ItemGetCounterController>();
				itemGetCounterController.Initialize();
				
				flagGetCounterController = Find("UI/PointGetCount").GetComponent<ItemGetCounterController>();
				flagGetCounterController.Initialize();
				
				medalGetCounterController = Find("UI/MedalGetCount").GetComponent<ItemGetCounterController>();
				medalGetCounterController.Initialize();

				// The girl base object is stored as the template first and only then hidden.
				RaidBossGirlController.baseObject = Find("Girls/GirlBase");
				RaidBossGirlController.parentTransform = FindTransform("Girls/GirlParent");
				Hide("Girls/GirlBase");

				AttackEffectController.baseObject = Find("AttackEffects/AttackEffectBase");
				AttackEffectController.parentTransform = FindTransform("AttackEffects/AttackEffectParent");
				AttackEffectController.Initialize();
			});
		
		stepInitialize.Add(
			delegate()
			{
				DamageTextController.baseObject = Find("DamageText/DamageTextBase");
				DamageTextController.parentTransform = FindTransform("DamageText/DamageTextParent");
				DamageTextController.Initialize();

				FallItemController.baseObject = Find("FallItems/FallItemBase");
				FallItemController.parentTransform = FindTransform("FallItems/FallItemParent");
				RaidBossFallItemController.Initialize();

				FallItemBoxController.baseObject = Find("FallItems/FallItemBoxBase");
				FallItemBoxController.parentTransform = FindTransform("FallItems/FallItemBoxParent");
				RaidBossFallItemBoxController.Initialize();

				RaidBossFallFlagController.baseObject = Find("FallItems/FallFlagBase");
				RaidBossFallFlagController.parentTransform = FindTransform("FallItems/FallFlagParent");
				RaidBossFallFlagController.Initialize();

				RaidBossFallMedalController.baseObject = Find("FallItems/FallMedalBase");
				RaidBossFallMedalController.parentTransform = FindTransform("FallItems/FallMedalParent");
				RaidBossFallMedalController.Initialize();

				RaidBossFallGoldController.baseObject = Find("FallItems/FallGoldBase");
				RaidBossFallGoldController.parentTransform = FindTransform("FallItems/FallGoldParent");
				RaidBossFallGoldController.Initialize();

				RaidBossEnemyController.hpMeterTF = FindTransform("UI/EnemyHPMeter/Sizer");

				RaidBossBattleManager.backgroundImage = Find("BackgroundImage").GetComponent<UITexture>();
				RaidBossBattleManager.stageName = FindUILabel("UI/StageName");
				RaidBossBattleManager.timeLimitImage = Find("UI/TimeLimit/Count").GetComponent<ImageNumber>();
				RaidBossBattleManager.timeUpUIObject = Find("UI/TimeUp");

				RaidBossBattleManager.hpMeterCountObject = Find("UI/HPMeterCount");
				RaidBossBattleManager.hpMeterCountImage = Find("UI/HPMeterCount/Count").GetComponent<ImageNumber>();

				RaidBossBattleManager.battleStartObject = Find("UI/BattleStart");
				RaidBossBattleManager.gekihaObject = Find("UI/Gekiha");
				RaidBossBattleManager.allStageClerObject = Find("UI/AllStageClear");
			});
		
		stepInitialize.Add(
			delegate()
			{
				girlManager = Find("Girls").GetComponent<RaidBossGirlManager>();
				enemyController = Find("Enemy").GetComponent<RaidBossEnemyController>();
				battleManager = Find("RaidBossBattleManager").GetComponent<RaidBossBattleManager>();

				itemSwipeController = Find("ItemSwipeArea").GetComponent<RaidBossItemSwipeController>();
			});
		
		
		stepInitialize.Add(
			delegate()
			{
				// The arguments are the single-tap action, a table pairing repeat counts with
				// intervals (0.2 s down to 0.05 s as the count grows), the repeat action and the
				// release action.
				SetLongTapEvent(Find("TapAttackArea"),
				delegate() 
				{
					if(Debug.isEnableDebug && enemyController.IsAlive)
					{
						debugTapAttackCount++;
						debugTapCount.SetNumber(debugTapAttackCount);
					}
					
					girlManager.TapAttack();
				},
				new Dictionary<int,float>{{1,0.2f},{5,0.1f},{15,0.05f}},
				delegate(int id,int count,float time,float deltaTime)
				{
					// While the battle is not progressing, repeats make no attacks and clear the
					// flag, so Loop keeps refilling the gauge.
					if(!RaidBossBattleManager.enableBattleProgress)
					{
						longTapAttacking = false;
						return;
					}
					
					longTapAttacking = true;
					
					if(Debug.isEnableDebug && enemyController.IsAlive)
					{
						debugTapAttackCount++;
						debugTapCount.SetNumber(debugTapAttackCount);
					}
					
					girlManager.TapAttack();
					
					// Once Loop has drained the gauge to 0, this ends the current long press by
					// its id.
					if(longTapAttackTimeRest <= 0)
					{
						LongTapForceFinish(id);
					}
				},
				delegate()
				{
					longTapAttacking = false;
				});
				
				
				// Swiping is enabled only while the swipe area is held down; the release handler
				// below turns it off again.
				ClickEvent.SetOnPressEvent(
					Find("ItemSwipeArea"),
					delegate()
					{
						itemSwipeController.enableSwipe = true;
					});

				ClickEvent.SetOnReleaseEvent(
					Find("ItemSwipeArea"),
					delegate()
					{
						itemSwipeController.enableSwipe = false;
					});
				
				
				NiconicoCommentController.parentTF = FindTransform("NiconicoComment");
				NiconicoCommentController.baseObject = Resources.Load("Scenes/FarmScene/Image/NiconicoComment/NiconicoCommentBase") as GameObject;
				NiconicoCommentController.spriteManager = (Resources.Load("Scenes/FarmScene/Image/NiconicoComment/NiconicoCommentTexture_Prefab") as GameObject).GetComponent<SpriteManager>();
			});
		
		
		ClickEvent.SetOnPressEvent(
			Find("UI/TimeUp/ButtonMoreBattle"),
			delegate() 
			{
				// With no stamina left, the repair popup opens and no stamina is spent.
				if(RaidBoss.GetCurrentStamina() <= 0)
				{
					L2_LayoutController.GetLayout("Popup_StaminaRepair").GetComponent<Popup_StaminaRepair>().OpenPopup();
					return;
				}
				
				
				// The time-up screen is hidden and the battle restarts only after stamina use
				// completes. BattleStart gets true here, while the first start in AfterLogin
				// passes false.
				RaidBoss.UseStamina(
					delegate()
					{
						Hide("UI/TimeUp");
						battleManager.BattleStart(true);
					});

			});
		
		ClickEvent.SetOnPressEvent(
			Find("UI/TimeUp/ButtonBack"),
			delegate() 
			{
				RaidBossBattleManager.BattleEnd();
			});
		
		ClickEvent.SetOnPressEvent(
			Find("UI/TimeUp/DummyForBanner"),
			delegate() 
			{
				// The battle is ended first, and the banner's click action runs in the completion
				// callback.
				RaidBossBattleManager.BattleEnd(
					delegate()
					{
						Find("UI/TimeUp/Banner").GetComponent<BannerController>().OnClick();
					});
			});
		
		ClickEvent.SetOnPressEvent(
			Find("UI/AllStageClear/ClickTaget"),
			delegate() 
			{
				RaidBossBattleManager.BattleEnd();
			});
		
		ClickEvent.SetOnPressEvent(
			Find("UI/Gekiha/ClickTaget"),
			delegate() 
			{
				RaidBossBattleManager.BattleEnd();
			});

		// debug
		debugFPS = Find("Debug/FPS").GetComponent<ImageNumber>();
		debugFPS.Initialize(Asset.LoadAllSprite("CommonSprite"));
		
		debugTapCount = Find("Debug/TapCount").GetComponent<ImageNumber>();
		debugTapCount.Initialize(Asset.LoadAllSprite("CommonSprite"));

		debugEnemyHp = Find("Debug/EnemyHp").GetComponent<ImageNumber>();
		debugEnemyHp.Initialize(Asset.LoadAllSprite("CommonSprite"));

		// The debug readouts are still initialized when hidden, so the SetNumber calls elsewhere
		// always have a target.
		if(!Debug.isEnableDebug)
		{
			Hide("Debug");
		}

		ClickEvent.SetOnClickEvent(Find("Debug/TapCountClear"),
			delegate()
			{
				debugTapAttackCount = 0;
				debugTapCount.SetNumber(debugTapAttackCount);
			});
	}


	public override void OnActiveLayout ()
	{
		GlobalLayoutController.SetHeaderActive(false);
		GlobalLayoutController.SetBottomButtonActive(false);

		AttackEffectController.enableEffect = UserData.Setting_IsEffectEnable();
		DamageTextController.enableEffect = UserData.Setting_IsEffectEnable();
		
		Sound.AllSoundStop();
		
		GlobalAction.ServerLogin(
			delegate() 
			{ 
				// A boss id of 0 means no boss data is loaded yet. Both paths end in AfterLogin.
				if(RaidBoss.currentRaidBossId == 0)
				{
					RaidBoss.DownLoadBossData(
						delegate()
						{
							AfterLogin();
						});
				}
				else
				{
					AfterLogin();
				}
			});


		// These resets run as soon as the layout activates, without waiting for the login
		// callback, and they leave the gauge full.
		longTapAttacking = false;
		longTapAttackTimeRest = longTapAttackTimeBase;

		debugTapAttackCount = 0;
		debugTapCount.SetNumber(debugTapAttackCount);
	}
	
	void AfterLogin()
	{
		// Only the button variant whose child name (3, 4 or 5) equals the maximum stamina is
		// shown.
		for(int i=3;i<=5;i++)
		{
			Find("UI/TimeUp/ButtonMoreBattle/" + i).SetActive(i == RaidBoss.maxStaminaCount);
		}

		// The long-tap level selects both the gauge length and its refill time, and the tap-attack
		// level selects the tap damage multiplier.
		longTapAttackTimeBase =		BattleSetting.longTapSecond			[UserData.GetLongTapLevel()];
		longTapAttackRepairTimeBase = BattleSetting.longTapRepairSecond [(UserData.GetLongTapLevel())];
		GirlController.tapAttackMagnification = BattleSetting.tapAttackMagnification[UserData.GetTapAttackLevel()];

		battleManager.Reset();
		battleManager.BattleStart(false);
	}


	public override void Loop(){
		
		// Draining takes one gauge second per real second. Refilling runs at base / repair per
		// second; with a base of 5 and a repair time of 10 that is 0.5 per second, so an empty
		// gauge is full again after 10 s.
		if(longTapAttacking)
		{
			longTapAttackTimeRest -= Time.deltaTime;
			if(longTapAttackTimeRest < 0)
			{
				longTapAttackTimeRest = 0;
			}
		}
		else
		{
			longTapAttackTimeRest += longTapAttackTimeBase / longTapAttackRepairTimeBase * Time.deltaTime;
			if(longTapAttackTimeRest > longTapAttackTimeBase)
			{
				longTapAttackTimeRest = longTapAttackTimeBase;
			}
		}
		// The meter's x scale is the fraction of the gauge remaining; 2.5 of 5 gives 0.5.
		FindTransform("UI/LongTapMater/Sizer").localScale = new Vector3(longTapAttackTimeRest/longTapAttackTimeBase,1,1);

		
		// Stamina icons are refreshed only while battle progress is off, which is when the time-up
		// buttons can be seen.
		if(!RaidBossBattleManager.enableBattleProgress)
		{
			StaminaUpdate ();
		}
		
		DebugFPS ();
	}
	

	float staminaUpdateWait;
	int nowStamina;
	int nextStaminaRepairTime;
	void StaminaUpdate()
	{
		// Throttles the stamina check to once every 0.2 s.
		staminaUpdateWait -= Time.deltaTime;
		if(staminaUpdateWait > 0)
		{
			return;
		}

		staminaUpdateWait = 0.2f;
		
		nowStamina =  RaidBoss.GetCurrentStamina();
		
		// Each button variant has as many icons as its number, and icon i is lit when stamina ≥ i.
		// With stamina 2, icons 1 and 2 are lit in every variant.
		for(int i=1;i<=5;i++)
		{
			Find("UI/TimeUp/ButtonMoreBattle/5/Stamina_" + i).SetActive(nowStamina >= i);
			if(i > 4) continue;
			
			Find("UI/TimeUp/ButtonMoreBattle/4/Stamina_" + i).SetActive(nowStamina >= i);
			if(i > 3) continue;
			
			Find("UI/TimeUp/ButtonMoreBattle/3/Stamina_" + i).SetActive(nowStamina >= i);
		}
	}
	
	void DebugFPS()
	{
		if(!Debug.isEnableDebug)
		{
			return;
		}
		
		// DebugViewWait only counts down once, so after the first second the FPS readout updates
		// every frame.
		DebugViewWait -= Time.deltaTime;
		if(DebugViewWait > 0)
		{
			return;
		}
		
		debugFPS.SetNumber(SystemInfo.GetFPS());
	}
}
