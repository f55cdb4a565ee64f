/*
 * Debug-only screen whose buttons grant currency, food and members, unlock farm shops and plants,
 * set tutorial and bottom-menu flags, or jump straight into the farm or battle scene by writing to
 * UserData and then switching layout or scene. Initialize wires the buttons only when
 * Debug.isEnableDebug is true. Several handlers finish by switching to Layout_DebugRoom itself so
 * the screen is shown again after the data change. Leaving the screen sets two GirlManager cached
 * attack totals to -1.
 */
using UnityEngine;
using System.Collections.Generic;

using static com.dornetro.unityLibraries.L2;
using Debug = com.dornetro.unityLibraries.L2.Debug;

public class Layout_DebugRoom : L2_LayoutController {
	// ==================================================
	
	public override void Initialize() {
		// Returning here leaves every button on this screen without a click handler when debug is
		// off.
		if (Debug.isEnableDebug == false) return;
		
		ClickEvent.SetOnClickEvent(Find("Button_Back"), () => {
			Control.ChangeLayout("Layout_Menu");
		});
		
		ClickEvent.SetOnClickEvent(Find("GoldGet"), () => {
			UserData.UpGoldCount(1000000);
		});
		
		ClickEvent.SetOnClickEvent(Find("MedalGet"), () => {
			UserData.UpMedalCount(100000);
		});
		
		ClickEvent.SetOnClickEvent(Find("Reset"), () => {
			AllDataReset();
		});
		
		ClickEvent.SetOnClickEvent(Find("AllShop_Plant"), () => {
			AllShop_Plant();
		});
		
		ClickEvent.SetOnClickEvent(Find("Train_now"), () => {
			// The restart time is written as 0 before FarmScene loads, so the farm reads the new
			// value on entry.
			UserData.Farm_SetTrainRestartTime(0);
			Control.ChangeScene("FarmScene");
		});
		
		ClickEvent.SetOnClickEvent(Find("FirstStage"), () => {
			// The stay time is refreshed before stage 1 and its boss (enemy 0, where a new save
			// starts) are set, so the jump into the battle scene starts from a fresh timer.
			UserData.UpdateBattleSceneStayTime();
			UserData.SetPlayingStageNumber(1);
			UserData.SetPlayingEnemyNumber(0);
			Control.ChangeScene("BattleScene");
		});
		
		ClickEvent.SetOnClickEvent(Find("AllFood"), () => {
			// Item ids run from 1 to MaxItemCount inclusive, and each food item gets 100 added to
			// its current count.
			for(int i=1; i<=ItemSetting.MaxItemCount; i++) {
				UserData.UpFoodItemCount(i, 100);
			}
			Control.ChangeLayout("Layout_DebugRoom");
		});
		
		ClickEvent.SetOnClickEvent(Find("BottomMenuOpen"), () => {
			UserData.SetBottomMenuOpen(true);
			Control.ChangeLayout("Layout_DebugRoom");
		});
		
		ClickEvent.SetOnClickEvent(Find("FullMember"), () => {
			UserData.Member19();
			Control.ChangeLayout("Layout_DebugRoom");
		});
		
		ClickEvent.SetOnClickEvent(Find("Title"), () => {
			com.dornetro.unityLibraries.L2.ReInitialize();
		});
		
		ClickEvent.SetOnClickEvent(Find("TutorialOff"), () => {
			UserData.SetTutorialOff(true);
			Control.ChangeLayout("Layout_DebugRoom");
		});
		
	}
	
	public override void OnActiveLayout() {
		GlobalLayoutController.SetBottomButtonActive(true);
		FindUILabel("Spec").text = "端末の性能（低いほど優秀）\n" + MachineSpec.GetPerformanceRank();
	}
	
	public override void Loop() {
		
	}
	
	public override void OnLeaveLayout() {
		// Both cached totals are set to -1 on leaving, after debug actions such as FullMember or
		// Reset may have changed the roster they were computed from.
		GirlManager.partyTotalAttackWithoutExCharacter_catch = -1;
		GirlManager.allGirlTotalAttackWithoutExCharacter_catch = -1;
	}
	
	private void AllDataReset() {
		UserData.AllDataReset();
	}
	
	/// <summary>
	/// Every shop goes to level 1 with its present box opened, every plant slot goes to level 1
	/// with its present box opened, then BigMashroom entries 1, 2 and 3 are enabled.
	/// </summary>
	private void AllShop_Plant() {
		// サロンとプラント開放
		Dictionary<string, FarmSetting.ShopSettingBase> shopSettings = FarmSetting.GetAllShopSetting();
		foreach(KeyValuePair<string, FarmSetting.ShopSettingBase> kvp in shopSettings) {
			UserData.Farm_SetShopLevel(kvp.Key, 1);
			UserData.Farm_SetOpenedShopPresentBox(kvp.Key, true);
		}
		
		Dictionary<string, FarmSetting.PlantSettingBase> plantSettings = FarmSetting.GetAllPlantSetting();
		foreach(KeyValuePair<string, FarmSetting.PlantSettingBase> kvp in plantSettings) {
			// Plant slots are 1-based, one per entry of buyableFarmLevel: an array of length 3
			// sets slots 1, 2 and 3.
			for(int j=1; j<=kvp.Value.buyableFarmLevel.Length; j++) {
				UserData.Farm_SetPlantLevel(kvp.Key, j, 1);
				UserData.Farm_SetOpenedPlantPresentBox(kvp.Key, j, true);
			}
		}
		
		UserData.Farm_SetBigMashroomEnable(1, true);
		UserData.Farm_SetBigMashroomEnable(2, true);
		UserData.Farm_SetBigMashroomEnable(3, true);

		// Switching to this same layout shows the screen again after all the writes above.
		Control.ChangeLayout("Layout_DebugRoom");
	}
	
	// ==================================================
}
