/*
 * Runs debug shortcuts that advance saved game state without actual play. Progress1Turn turns a
 * fixed 600 taps of team attack into damage and walks that damage through enemies and stages. It
 * then grants the food drops and sells each filled main shop shelf. It moves the plant, shop, wild
 * bill and park tree timers back farmTimeSlipMinutes and collects the farm.
 * RaidBossAllStaminaAttack computes the damage one stamina point buys, finds the first uncleared
 * sub-stage and starts a callback chain: RaidBossAttack spends stamina, RaidBossBattleEnd sends
 * the result, and its callback attacks again. Both flows share static scratch fields such as
 * realGirlData and enemyHp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using Debug = com.dornetro.unityLibraries.L2.Debug;
using Time = com.dornetro.unityLibraries.L2.LGS.Time;

/// <summary>
/// Every member is static, so scratch fields keep their values between calls and between the stage
/// and raid flows.
/// </summary>
public class DebugHelper {

	//◆ステージ進行————————————————————————————

	static private GirlSetting.RealGirlData realGirlData;

	//指定回数タップしたら何が手に入ってるか
	static private int tapAttacCount = 600;

	/// <summary>
	/// Food drops counted during one Progress1Turn; after the enemy walk it is turned into random
	/// food items.
	/// </summary>
	static private int totalFallFoodCount;

	/// <summary>
	/// Stage and enemy the damage walk has reached; both are reloaded whenever the walk moves on.
	/// </summary>
	static private StageSetting.RealStageData realStageData;
	static private StageSetting.RealEnemyData realEnemyData;
	static private long enemyMaxHp;
	/// <summary>
	/// HP still needed to kill the current enemy; both Progress1Turn and the raid flow overwrite
	/// it.
	/// </summary>
	static private long enemyHp;
	/// <summary>
	/// Item on the shelf being sold; because it is static, the bonus callback below captures a
	/// local copy instead.
	/// </summary>
	static private ItemSetting.ItemSettingBase realItemData;


	//分経過させる
	static private int farmTimeSlipMinutes = 10;

	static public void Progress1Turn()
	{
		// Reset here because the static field would otherwise carry drops over from an earlier
		// call.
		totalFallFoodCount = 0;


		int playingStageNumber = UserData.GetPlayingStageNumber ();
		int playingEnemyNumber = UserData.GetPlayingEnemyNumber ();

		//600回タップした時のトータルダメージ
		long totalDamage = 0;
		long stageOnlyGirlsumAttack = 0;

		int girlListId;

		//case ステージに現れたキャラonlyの1秒ダメージ計算
		for (int i = 1; i <= 19; i++){
			// An index of 0 marks an empty battle slot; slot 1 is passed true when building that
			// girl's data.
			girlListId = UserData.GetBattleMemberGirlListIndex (i);
			if (girlListId == 0){
				continue;
			}
			realGirlData = GirlSetting.GetRealGirlData (UserData.GetGirlListId (girlListId), UserData.GetGirlLimitOverLevel (girlListId), UserData.GetGirlLevel(girlListId), (i == 1));
			stageOnlyGirlsumAttack += realGirlData.attackPerSecond;
		}
		// Example: members with 5 and 7 attack per second give 12 × 600 = 7200 damage.
		totalDamage += stageOnlyGirlsumAttack * tapAttacCount;
		// realGirlData is whichever member the loop read last, so her dropItemCycleCount sets the
		// drop count; a cycle of 50 gives 600 / 50 = 12 foods by integer division.
		totalFallFoodCount += tapAttacCount / realGirlData.dropItemCycleCount;
		UserData.UpFoodLogCount (playingStageNumber + "_Girl", tapAttacCount / realGirlData.dropItemCycleCount);




		long currentAllGirlsumAttack = 0;
		// Girl index in battle slot 1; the roster pass flags that entry the same way slot 1 is
		// flagged above.
		int newGirlListIndex = UserData.GetBattleMemberGirlListIndex(1);

		//case 全キャラの1秒ダメージ値
		for (int i = 1; i <= 200; i++) {
			if (UserData.GetGirlListId (i) == null || UserData.GetGirlListId (i) == string.Empty) {
				continue;
			}
			realGirlData = GirlSetting.GetRealGirlData (UserData.GetGirlListId (i), UserData.GetGirlLimitOverLevel (i), UserData.GetGirlLevel (i), (i == newGirlListIndex));
			currentAllGirlsumAttack += realGirlData.attackPerSecond;
		}

		//case EXキャラ
		string[] exCharacterIdList = GirlSetting.GetExCharacterIdList ();
		foreach (string exCharacterId in exCharacterIdList) {
			if (UserData.GetExCharacterLevel (exCharacterId) == 0) {
				continue;
			}
			// EX damage scales the whole roster's attack, not only the team's: roster sum ×
			// magnification at the EX level × 600 taps.
			totalDamage += currentAllGirlsumAttack * GirlSetting.exGirlBaseData[exCharacterId].exAttackMagnification [UserData.GetExCharacterLevel (exCharacterId)] * tapAttacCount;
			// Each active EX character adds its own drop share, using the fixed EX drop rank.
			totalFallFoodCount += tapAttacCount / GirlSetting.dropItemCycleCountSetting [GirlSetting.exCharacterDropItemRank];
			UserData.UpFoodLogCount (playingStageNumber + "_Girl", tapAttacCount / GirlSetting.dropItemCycleCountSetting [GirlSetting.exCharacterDropItemRank]);
		}






		Debug.Log ("Progress1Turn totalDamage " + totalDamage);




		realStageData = StageSetting.GetRealStageData (playingStageNumber);

		//次の敵の情報を見てそれが到達しなかったらおわり

		Debug.Log ("開始ステージ " + playingStageNumber + " 敵 " + playingEnemyNumber);

		// The team attack sum is passed to the enemy lookup here and for every later enemy.
		realEnemyData = StageSetting.GetRealEnemyData (playingStageNumber, playingEnemyNumber, stageOnlyGirlsumAttack);
		// Damage left on this enemy from earlier play is taken off next, so the walk resumes
		// mid-fight.
		enemyHp = realEnemyData.maxHp;


		//持ち越しダメージ
		enemyHp -= UserData.GetCurrentEnemyDamage();




		// Counts kills and serves as the counter for the 5000 cap below.
		int animCount = 0;
		while (totalDamage > 0) {

			// Each pass spends the current enemy's remaining HP from the pool; a positive rest
			// means the enemy died with damage to spare.
			totalDamage -= enemyHp;
			// An exact hit leaves the pool at 0, which takes the else branch and keeps that enemy
			// alive with all its remaining HP stored as damage.
			if (totalDamage > 0) {
				animCount++;
				if (realEnemyData.isBoss){
					UserData.SetClearStage (playingStageNumber);
					// Bonus types other than gold, girl and itemEnable are ignored; a value that
					// fails to parse is swallowed and grants nothing.
					if (realStageData.clearBonusType != string.Empty){
						switch (realStageData.clearBonusType){
						case "gold":
							try{
								UserData.UpGoldCount (long.Parse(realStageData.clearBonusValue));
							}catch(Exception){

							}
							break;
						case "girl":
							UserData.NewGirlGet (realStageData.clearBonusValue);
							break;
						case "itemEnable":
							try{
								// The food level only rises; a lower bonus level leaves it
								// unchanged.
								if (UserData.GetGetableFoodLevel () < int.Parse (realStageData.clearBonusValue)) {
									UserData.SetGetableFoodLevel (int.Parse (realStageData.clearBonusValue));
								}
							}catch(Exception){
								
							}
							break;
						}
					}

					// A killed enemy yields its damage drops and death drops at once.
					totalFallFoodCount += realEnemyData.damageItemCount + realEnemyData.deadItemCount;


					UserData.UpFoodLogCount (playingStageNumber + "_Enemy", realEnemyData.damageItemCount + realEnemyData.deadItemCount);

					playingStageNumber++;
					// Past the last stage it stays on the last one, as BattleManager.BossDead does.
					if (!StageSetting.IsExistStage (playingStageNumber)) {
						playingStageNumber = StageSetting.GetTotalStageCount ();
					}
					// A new stage starts at enemy 1.
					playingEnemyNumber = 1;
					realStageData = StageSetting.GetRealStageData (playingStageNumber);
				} else {
					totalFallFoodCount += realEnemyData.damageItemCount + realEnemyData.deadItemCount;
					


					UserData.UpFoodLogCount (playingStageNumber + "_Enemy", realEnemyData.damageItemCount + realEnemyData.deadItemCount);

					playingEnemyNumber++;
					// After the last enemy the number wraps to 0, not 1, and the next lookup uses
					// enemy 0.
					if (playingEnemyNumber > realStageData.enemyCount) {
						playingEnemyNumber = 0;
					}
				}
				// Following enemies load at full HP; carried damage applies only to the first.
				realEnemyData = StageSetting.GetRealEnemyData (playingStageNumber, playingEnemyNumber, stageOnlyGirlsumAttack);
				enemyHp = realEnemyData.maxHp;
			} else {
				// Position is saved only here or at the cap; if totalDamage starts at 0 the loop
				// never runs and nothing is saved.
				UserData.SetPlayingStageNumber (playingStageNumber);
				UserData.SetPlayingEnemyNumber (playingEnemyNumber);
				// totalDamage + enemyHp is the damage dealt to the surviving enemy: with 100 HP
				// left and 30 damage, 30 − 100 = −70, and −70 + 100 = 30 is added.
				UserData.AddCurrentEnemyDamage ((int)(totalDamage + enemyHp));
				break;
			}

			// Caps one call at about 5000 kills, so a zero-HP enemy or a huge damage pool cannot
			// keep the loop running forever; the stage and enemy reached are kept.
			if (animCount > 5000) {
				UserData.SetPlayingStageNumber (playingStageNumber);
				UserData.SetPlayingEnemyNumber (playingEnemyNumber);
				break;
			}

		}

		Debug.Log ("倒した数 " + animCount);
		Debug.Log ("終了ステージ " + playingStageNumber + " 敵 " + playingEnemyNumber);

		Debug.Log ("手に入った食材の数 " + totalFallFoodCount);

		// Each counted drop becomes one food item from DropItemLot.
		for (int i = 1; i <= totalFallFoodCount; i++) {
			UserData.UpFoodItemCount (GirlSetting.DropItemLot (), 1);
		}





		// Shelves are read after this call, and each filled slot is sold out in full.
		Layout_ItemSelect.SetOmakase ();
		int totalGold = 0;
		int totalTambourineCount = 0;
		int current_itemId;

		for (int mainShopSlot = 1; mainShopSlot <= 6;mainShopSlot++){
			current_itemId = UserData.Farm_GetMainShopShelfItem (mainShopSlot);
			if (current_itemId == 0) {
				continue;
			}
			realItemData = ItemSetting.GetRealItemData (current_itemId);

			// Gold per slot = mainShopGoldBase × priceMagnification × stock, truncated to int; for
			// example, 100 × 1.5 × 4 = 600.
			totalGold += (int)(Layout_Farm.farmLevelSetting.mainShopGoldBase * realItemData.priceMagnification * UserData.Farm_GetMainShopShelfStockCount (mainShopSlot));
			totalTambourineCount += realItemData.getTambourineCount * UserData.Farm_GetMainShopShelfStockCount (mainShopSlot);

			//商品削除
			UserData.UpFoodItemCount (current_itemId, 0 - UserData.Farm_GetMainShopShelfStockCount (mainShopSlot));
			// Stock is read again by each call, so the shelf stock may only be cut after the item
			// count and sell count have used it.
			UserData.UpFoodTotalSellCount (current_itemId,UserData.Farm_GetMainShopShelfStockCount(mainShopSlot));

			//在庫0
			UserData.Farm_MinusMainShopShelfStockCount (mainShopSlot, UserData.Farm_GetMainShopShelfStockCount (mainShopSlot));
			// 0 marks an empty slot, as tested at the top of the loop.
			UserData.Farm_SetMainShopShelfItem(mainShopSlot,0);


			//ボーナス
			if (realItemData.nextBonusNumber != 0) {
				// Compares lifetime sales, including the sale just recorded, with the item's next
				// bonus threshold.
				if (UserData.GetFoodTotalSellCount (realItemData.id) >= realItemData.nextBonusSellCount) {
					// The callback reads a captured variable, and the static realItemData changes
					// on the next slot, so a local copy keeps the logged name right.
					ItemSetting.ItemSettingBase realItemData_copy = realItemData;
					ItemBonus.GetBonus (realItemData_copy, delegate() {
						UnityEngine.Debug.Log(realItemData_copy.name+"がボーナス発生");
					});
				}
			}


		}
		Debug.Log ("おまかせ補充して完売 " + totalGold + "G");
		UserData.UpGoldCount (totalGold);
		UserData.UpGoldLogCount("MainShop", totalGold);

		// Tambourines from the sale go straight into farm level experience.
		UserData.Farm_SetFarmLevelExp(UserData.Farm_GetFarmLevelExp() + totalTambourineCount);




		//case 薬草回収


		Dictionary<string,FarmSetting.PlantSettingBase> realFarmPlantDict = FarmSetting.GetAllPlantSetting();
		foreach(KeyValuePair<string,FarmSetting.PlantSettingBase> pair in realFarmPlantDict){
			// Plant numbers run from 1 to price.Length; level 0 means not built.
			for (int number = 1;number <= pair.Value.price.Length;number++){
				if (UserData.Farm_GetPlantLevel(pair.Key,number) == 0){
					continue;
				}

				//時間経過
				UserData.Farm_SetPlantGrowStartTime(pair.Key,number, UserData.Farm_GetPlantGrowStartTime(pair.Key,number) - (farmTimeSlipMinutes * 60));
				// Example: with growFinishTime 1800 and 1500 s already elapsed, the shift makes it
				// 2100, so the plant is collected.
				if (Time.GetUnixTime() - UserData.Farm_GetPlantGrowStartTime (pair.Key, number) >= pair.Value.growFinishTime) {
					UnityEngine.Debug.Log(pair.Key + "_" + number + " を回収");
					UserData.UpGoldCount ((long)(Layout_Farm.farmLevelSetting.plantGoldBase * pair.Value.getGoldMagnification));
					UserData.UpGoldLogCount("Plant", (long)(Layout_Farm.farmLevelSetting.plantGoldBase * pair.Value.getGoldMagnification));
					UserData.Farm_SetPlantGrowStartTime (pair.Key, number, Time.GetUnixTime ());
				}
			}
		}


		//case 店回収
		Dictionary<string,FarmSetting.ShopSettingBase> realShopDict = FarmSetting.GetAllShopSetting();

		foreach(KeyValuePair<string,FarmSetting.ShopSettingBase> pair in realShopDict) {

			if (UserData.Farm_GetShopLevel (pair.Key) == 0) {
				continue;
			}

			FarmSetting.RealShopData realShopData = FarmSetting.GetRealShopData (pair.Key);

			UserData.Farm_SetShopRestartTime(pair.Key,UserData.Farm_GetShopRestartTime(pair.Key) - (farmTimeSlipMinutes * 60));

			// Gold = elapsed seconds × goldPerSecondMagnification × plantGoldBase; for example,
			// 600 s × 0.5 × 10 = 3000.
			long gold = (long)((Time.GetUnixTime () - UserData.Farm_GetShopRestartTime (pair.Key)) * realShopData.goldPerSecondMagnification
				* Layout_Farm.farmLevelSetting.plantGoldBase);
			// Capped at maxGoldMagnification × plantGoldBase; with 200 × 10, the 3000 above
			// becomes 2000.
			if (gold > (realShopData.maxGoldMagnification * Layout_Farm.farmLevelSetting.plantGoldBase)) {
				gold = (long)(realShopData.maxGoldMagnification * Layout_Farm.farmLevelSetting.plantGoldBase);
			}
			UnityEngine.Debug.Log (pair.Key + "を回収 " + gold + "G");
			UserData.UpGoldCount (gold);
			UserData.UpGoldLogCount("Shop", gold);
			// Every built shop is collected on each call, even for zero gold, and its timer
			// restarts.
			UserData.Farm_SetShopRestartTime (pair.Key, Time.GetUnixTime ());
		}

		//case とばっちり
		UserData.Farm_SetLastBillFallUnixTime(UserData.Farm_GetLastBillFallUnixTime() - (farmTimeSlipMinutes * 60));
			// One bill falls per full 1800 s, up to 12: 4000 s elapsed gives 2 falls.
			int fallTimes = (Time.GetUnixTime () - UserData.Farm_GetLastBillFallUnixTime ()) / 1800;
			if (fallTimes > 12) {
				fallTimes = 12;
			}
		for (int i = 1; i <= fallTimes; i++) {
			Layout_Farm.farmManager.WildBillFall ();
		}
		long totalWildBillGold = 0;
		// Bills that fell in this call are collected at once; status indexes getGoldBase, and 0
		// marks an empty spot.
		for (int idCounter = 1; idCounter <= 12; idCounter++) {
			if (UserData.Farm_GetWildBillStatus (idCounter) == 0) {
				continue;
			}
			totalWildBillGold += (long)(WildBillContorller.getGoldBase [UserData.Farm_GetWildBillStatus (idCounter)] * Layout_Farm.farmLevelSetting.wildBillBase);
			UserData.Farm_SetWildBillStatus (idCounter, 0);
		}
		UnityEngine.Debug.Log ("落ちてた札束を回収 " + totalWildBillGold + "G");
			UserData.UpGoldCount (totalWildBillGold);
			UserData.UpGoldLogCount("WildBill", totalWildBillGold);
		UserData.Farm_SetLastBillFallUnixTime(Time.GetUnixTime());

		//case 巨大キノコ回収
		for (int i = 1; i <= 3; i ++){
			if (!UserData.Farm_IsBigMashroomEnable(i)) {
				continue;
			}

			long totalMoney = 0;
			// Each of the 30 slots pays a value from LotBigMashroom(i), called once per slot
			// whatever the slot held, and is then zeroed.
			for (int ii = 0; ii <= 29; ii++) {

				totalMoney += (long)(BigMashroomSetting.bigMashroomSettings [BigMashroomSetting.LotBigMashroom (i)].getGoldMagnification * Layout_Farm.farmLevelSetting.bigMashroomBase);
				UserData.Farm_SetGrownBigMashroom (i, ii, 0);
			}

			if (i == 1) {
				UnityEngine.Debug.Log ("巨大キノコを回収 " + totalMoney + "G");
			} else if (i == 2) {
				UnityEngine.Debug.Log ("巨大タケノコを回収 " + totalMoney + "G");
			} else if (i == 3) {
				UnityEngine.Debug.Log ("巨大セレブキノコを回収 " + totalMoney + "G");
			}
				UserData.UpGoldCount (totalMoney);
				UserData.UpGoldLogCount("BigMushroom", totalMoney);
			UserData.Farm_SetBigMashroomGrowStartTime(i,Time.GetUnixTime());
		}

		//case 駅前の木
		UserData.Farm_SetParkTreeGrowStartTime(UserData.Farm_GetParkTreeGrowStartTime() - (farmTimeSlipMinutes * 60));
		// 14400 s is four hours; the tree pays 1000 × plantGoldBase and restarts, with no gold log
		// entry.
		if (Time.GetUnixTime () - UserData.Farm_GetParkTreeGrowStartTime () >= 14400) {
			UnityEngine.Debug.Log ("駅前の木を回収 " + ((long)(1000 * Layout_Farm.farmLevelSetting.plantGoldBase)));
			UserData.UpGoldCount ((long)(1000 * Layout_Farm.farmLevelSetting.plantGoldBase));
			UserData.Farm_SetParkTreeGrowStartTime(Time.GetUnixTime());
		}
	}
	//◆ステージ進行ここまで————————————————————————————



	//◆レイドボス————————————————————————————

	static private int raidbossTapAttackCount = 85;

	/// <summary>
	/// Points from the current stamina's battle; reset in RaidBossAttack and sent by
	/// RaidBossBattleEnd.
	/// </summary>
	static private int getRaidBossPoint;
	/// <summary>
	/// Food total for the run: each stamina's team drop share plus each cleared sub-stage's item
	/// count.
	/// </summary>
	static private int realGetFoodCount;
	/// <summary>
	/// Damage one stamina buys (85 taps of team and EX attack); computed once and reused for every
	/// stamina.
	/// </summary>
	static private long totalDamageAt1Stamina;
	static private int getFoodCountAt1StaminaByGirl;
	/// <summary>
	/// Stage 0 means the raid boss itself rather than a sub-stage.
	/// </summary>
	static private int playingRaidBossStageNumber;
	static private int playingRaidBossSubStageNumber;
	/// <summary>
	/// Kills in the current stamina; used only in the log.
	/// </summary>
	static private int deadRaidBossEnemyCount;
	static private int getPointThisBattle;
	static private int getFoodThisBattle;
	/// <summary>
	/// Item count parsed from a prize value in PrizeFall.
	/// </summary>
	static private int Value_int;

	static public void RaidBossAllStaminaAttack()
	{
		realGetFoodCount = 0;
		totalDamageAt1Stamina = 0;
		getFoodCountAt1StaminaByGirl = 0;

		long stageOnlyGirlsumAttack = 0;
		int girlListId;

		//case バトルメンバーの1秒ダメージ計算
		for (int i = 1; i <= 19; i++) {
			girlListId = UserData.GetBattleMemberGirlListIndex (i);
			if (girlListId == 0) {
				continue;
			}
			realGirlData = GirlSetting.GetRealGirlData (UserData.GetGirlListId (girlListId), UserData.GetGirlLimitOverLevel (girlListId), UserData.GetGirlLevel (girlListId), (i == 1));
			stageOnlyGirlsumAttack += realGirlData.attackPerSecond;
		}
		totalDamageAt1Stamina += stageOnlyGirlsumAttack * raidbossTapAttackCount;
		// The drop share again uses the last team member the loop read.
		getFoodCountAt1StaminaByGirl += raidbossTapAttackCount / realGirlData.dropItemCycleCount;

		long currentAllGirlsumAttack = 0;
		int newGirlListIndex = UserData.GetBattleMemberGirlListIndex (1);

		//case 全キャラの1秒ダメージ値
		for (int i = 1; i <= 200; i++) {
			if (UserData.GetGirlListId (i) == null || UserData.GetGirlListId (i) == string.Empty) {
				continue;
			}
			realGirlData = GirlSetting.GetRealGirlData (UserData.GetGirlListId (i), UserData.GetGirlLimitOverLevel (i), UserData.GetGirlLevel (i), (i == newGirlListIndex));
			currentAllGirlsumAttack += realGirlData.attackPerSecond;
		}

		//case EXキャラ
		string[] exCharacterIdList = GirlSetting.GetExCharacterIdList ();
		foreach (string exCharacterId in exCharacterIdList) {
			if (UserData.GetExCharacterLevel (exCharacterId) == 0) {
				continue;
			}
			totalDamageAt1Stamina += currentAllGirlsumAttack * GirlSetting.exGirlBaseData[exCharacterId].exAttackMagnification [UserData.GetExCharacterLevel (exCharacterId)] * raidbossTapAttackCount;
			getFoodCountAt1StaminaByGirl += raidbossTapAttackCount / GirlSetting.dropItemCycleCountSetting [GirlSetting.exCharacterDropItemRank];
		}

		Debug.Log ("■■■RaidBossAllStaminaAttack totalDamageAt1Stamina " + totalDamageAt1Stamina);

		//未クリアのサブステージを探す
		playingRaidBossStageNumber = 0;
		// Both stay 0 when every sub-stage is cleared, which sends the run straight to the boss.
		playingRaidBossSubStageNumber = 0;
		for (int stageNumber = 1; stageNumber <= RaidBoss.subStageSetting.Count; stageNumber++) {
			for (int subStageNumber = 1; subStageNumber <= RaidBoss.subStageSetting [stageNumber].Count; subStageNumber++) {
				if (!UserData.RaidBoss_IsClearSubStage (RaidBoss.currentRaidBossId, stageNumber, subStageNumber)) {
					playingRaidBossStageNumber = stageNumber;
					playingRaidBossSubStageNumber = subStageNumber;
					break;
				}
			}
			// Leaves the outer loop once the first uncleared sub-stage is found.
			if (playingRaidBossStageNumber != 0) {
				break;
			}
		}

		RaidBossAttack ();
	}

	/// <summary>
	/// Handles one stamina per call; RaidBossBattleEnd's callback calls it again for the next one.
	/// </summary>
	static private void RaidBossAttack()
	{
		//スタミナ切れ
		if (RaidBoss.GetCurrentStamina () <= 0) {
			// With no stamina left the chain stops, and StaminaRepair's callback changes the scene
			// to RaidBossScene.
			RaidBoss.StaminaRepair (delegate() {
				Control.ChangeScene ("RaidBossScene", string.Empty, true);
			});
			return;
		}

		getRaidBossPoint = 0;

		if (playingRaidBossStageNumber == 0) {
			if (RaidBossBattleManager.isBonusBoss) {
				// The bonus boss always starts at full HP.
				enemyMaxHp = RaidBoss.currentBonusBossHpAt1Meter;
				enemyHp = enemyMaxHp;
				getPointThisBattle = RaidBoss.currentBonusBossGetPointAt1Meter;
				getFoodThisBattle = 0;
			} else {
				enemyMaxHp = RaidBoss.currentRaidBossHpAt1Meter;
				// A normal boss has only what remains of the current meter: max 1000 with team
				// damage 2500 gives 1000 − 500 = 500.
				enemyHp = enemyMaxHp - RaidBoss.selfTeamBossDamage % enemyMaxHp;
				getPointThisBattle = RaidBoss.currentRaidBossGetPointAt1Meter;
				getFoodThisBattle = 0;
			}
		} else {
			enemyMaxHp = RaidBoss.subStageSetting [playingRaidBossStageNumber] [playingRaidBossSubStageNumber].enemyHp;
			// Sub-stage HP is reduced by damage carried over from earlier stamina.
			enemyHp = enemyMaxHp - UserData.RaidBoss_GetCurrentEnemyDamage ();
			getPointThisBattle = RaidBoss.subStageSetting [playingRaidBossStageNumber] [playingRaidBossSubStageNumber].getPointCount;
			getFoodThisBattle = RaidBoss.subStageSetting [playingRaidBossStageNumber] [playingRaidBossSubStageNumber].getItemCount;
		}

		UnityEngine.Debug.Log ("■■■ playingRaidBossStageNumber " + playingRaidBossStageNumber + " playingRaidBossSubStageNumber " + playingRaidBossSubStageNumber + " enemyMaxHp " + enemyMaxHp + " enemyHp " + enemyHp);

		deadRaidBossEnemyCount = 0;

		RaidBoss.UseStamina (delegate() {
			// Each stamina adds the team's drop share before any kill.
			realGetFoodCount += getFoodCountAt1StaminaByGirl;
			long totalDamage_temp = totalDamageAt1Stamina;
			int loopCount = 0;
			while (totalDamage_temp > 0) {
				totalDamage_temp -= enemyHp;
				UnityEngine.Debug.Log ("■■■ totalDamage_temp " + totalDamage_temp);
				// Unlike Progress1Turn, >= 0 counts an exact hit as a kill.
				if (totalDamage_temp >= 0) {
					deadRaidBossEnemyCount++;
					UserData.RaidBoss_SetClearSubStage (RaidBoss.currentRaidBossId, playingRaidBossStageNumber, playingRaidBossSubStageNumber);
					realGetFoodCount += getFoodThisBattle;
					getRaidBossPoint += getPointThisBattle;

					// A boss kill drops one randomly picked entry from the boss or bonus-boss
					// prize list; a sub-stage kill drops all of its prizes.
					if (playingRaidBossStageNumber == 0) {
						if (!RaidBossBattleManager.isBonusBoss) {
							PrizeFall (RaidBoss.currentRaidBossGetPrizeAt1Meter [UnityEngine.Random.Range (0, RaidBoss.currentRaidBossGetPrizeAt1Meter.Count)]);
						} else {
							PrizeFall (RaidBoss.currentBonusBossGetPrizeAt1Meter [UnityEngine.Random.Range (0, RaidBoss.currentBonusBossGetPrizeAt1Meter.Count)]);
						}
					} else {
						PrizeFall (RaidBoss.subStageSetting [playingRaidBossStageNumber] [playingRaidBossSubStageNumber].getPrize.ToArray ());
					}

					// At stage 0 nothing advances or reloads, so each further pass spends the same
					// enemyHp value as another boss meter.
					if (playingRaidBossStageNumber != 0) {
						playingRaidBossSubStageNumber++;
						// After the last sub-stage, play moves to sub-stage 1 of the next stage.
						if (playingRaidBossSubStageNumber > RaidBoss.subStageSetting [playingRaidBossStageNumber].Count) {
							playingRaidBossStageNumber++;
							playingRaidBossSubStageNumber = 1;
						}
						// Past the last stage the run drops back to the boss fight, stage 0, and
						// sends a result at once, which ends this round.
						if (playingRaidBossStageNumber > RaidBoss.stageName.Count) {
							playingRaidBossStageNumber = 0;
							RaidBossBattleEnd ();
							break;
						}
						enemyMaxHp = RaidBoss.subStageSetting [playingRaidBossStageNumber] [playingRaidBossSubStageNumber].enemyHp;
						enemyHp = enemyMaxHp;
						getPointThisBattle = RaidBoss.subStageSetting [playingRaidBossStageNumber] [playingRaidBossSubStageNumber].getPointCount;
						getFoodThisBattle = RaidBoss.subStageSetting [playingRaidBossStageNumber] [playingRaidBossSubStageNumber].getItemCount;
					}
				} else {
					UnityEngine.Debug.Log ("■■■ 持ちこしダメージ " + (totalDamage_temp + enemyHp));
					// The leftover is the damage dealt to the surviving enemy, as in
					// Progress1Turn; the result is then sent.
					UserData.RaidBoss_AddCurrentEnemyDamage ((int)(totalDamage_temp + enemyHp));
					RaidBossBattleEnd ();
					break;
				}

				loopCount++;
				// Leaving here skips RaidBossBattleEnd, so no result is sent and the chain stops.
				// A starting damage of 0 stops it the same way, because the loop never runs.
				if (loopCount > 5000) {
					break;
				}
			}
		});
	}

	static private void RaidBossBattleEnd()
	{
		UnityEngine.Debug.Log ("■■■deadRaidBossEnemyCount " + deadRaidBossEnemyCount);
		// The result callback continues the chain. The damage sent is totalDamageAt1Stamina, or 0
		// once lastBossIsDead is set.
		RaidBoss.SendResult (delegate() {
			RaidBossAttack ();
		}, !RaidBoss.lastBossIsDead ? totalDamageAt1Stamina : 0, getRaidBossPoint, playingRaidBossStageNumber, playingRaidBossSubStageNumber, 0);
	}

	static private void PrizeFall(Prize.PrizeSettingBase fallPrize)
	{
		// Wraps a single prize so both overloads share one path.
		PrizeFall (new Prize.PrizeSettingBase[] { fallPrize });
	}

	static private void PrizeFall(Prize.PrizeSettingBase[] fallPrize)
	{
		// Types other than medal, gold and item grant nothing; values go through int.Parse with no
		// catch, so a non-numeric value throws to the caller.
		foreach (Prize.PrizeSettingBase prize in fallPrize) {
			if (prize.type == "medal") {
				UserData.UpMedalCount (int.Parse (prize.value));
			} else if (prize.type == "gold") {
				UserData.UpGoldCount (int.Parse (prize.value));
			} else if (prize.type == "item") {
				// An item prize grants that many food items from DropItemLot, one at a time.
				Value_int = int.Parse (prize.value);
				for (int i = 0; i < Value_int; i++) {
					int itemId = GirlSetting.DropItemLot ();
					UserData.UpFoodItemCount (itemId, 1);
				}
			}
		}
	}
	//◆レイドボスここまで————————————————————————————
}
