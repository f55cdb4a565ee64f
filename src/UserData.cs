/*
 * Holds a player's local progress as static accessors over a set of keyed Savable stores, each
 * value addressed by a composed string key such as "food_" plus an item id, or by a numeric slot
 * in the character stores. The food, gold, medal, seed, log and sell counters pass through private
 * setters that clamp into fixed ranges, while levels, times and flags are written as given.
 * Initialize must run first: it seeds a new save, totals food and builds the three bonus caches
 * that GetBonusValue sums. ServerLogin chains into DownLoadBasicData, which copies server state
 * into other classes' statics before reporting success.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using PreviewLabs;
using static com.dornetro.unityLibraries.L2;
using Savable = com.dornetro.unityLibraries.L2.Savable;
using Debug = com.dornetro.unityLibraries.L2.Debug;

public class UserData {

    /// <summary>
    /// Per-type sums of earned food bonuses, rebuilt by SetItemBonusCache; it stays null until that
    /// first runs, and GetBonusValue then gets nothing from any cache because its sum throws and is
    /// caught.
    /// </summary>
    private static Dictionary<string, float> itemBonusValue; // 未初期化
    /// <summary>
    /// Per-type sums of the bonuses of every built property at its current level, rebuilt only by
    /// SetPropertyBonusCache.
    /// </summary>
    private static Dictionary<string, float> propertyBonusValue; // 未初期化
    /// <summary>
    /// Per-type sums of the kaishimeBonus entries for each property group that Property.IsKaishime
    /// reports, rebuilt in the same pass as propertyBonusValue.
    /// </summary>
    private static Dictionary<string, float> kaishimeBonusValue; // 未初期化

    /// <summary>
    /// Null until DownLoadBasicData reads "userName" from the server or a Rename succeeds;
    /// ServerLogin sends it through JsonEscape, which turns null into an empty string.
    /// </summary>
    private static string userName; // 未初期化

    /// <summary>
    /// Running total of every food item's count, recomputed from the stored counts in Initialize
    /// and afterwards changed only by UpFoodItemCount.
    /// </summary>
    public static int foodCount = 0;

    //////////////////// ローカル保存系変数 ////////////////////

    // 全データいきなり保存
    static Savable.SavableString basicData = Savable.SavableString.GetInstance("basicData");

    // 番号指定の場合
    static Savable.SavableInt basicDataInt = Savable.SavableInt.GetInstance("basicDataInt");
    /// <summary>
    /// The getters throughout treat a read of 0, false, null or empty as "never set" and choose
    /// defaults from that, as Farm_GetFarmLevel and GetGirlLevel do.
    /// </summary>
    static Savable.SavableBool basicDataBool = Savable.SavableBool.GetInstance("basicDataBool");
    /// <summary>
    /// Holds values that can pass int range: gold, medals, the food and gold logs and the current
    /// enemy's total damage.
    /// </summary>
    static Savable.SavableLong basicDataLong = Savable.SavableLong.GetInstance("basicDataLong");

    //////////////////// 店＆畑 ////////////////////

    static Savable.SavableInt farmDataInt = Savable.SavableInt.GetInstance("farmDataInt");
    static Savable.SavableBool farmDataBool = Savable.SavableBool.GetInstance("farmDataBool");
    /// <summary>
    /// Holds the seed ids planted on the middle and super big soils, the bonus-got list and the
    /// ranking caches.
    /// </summary>
    static Savable.SavableString farmDataString = Savable.SavableString.GetInstance("farmDataString");
    static Savable.SavableLong farmDataLong = Savable.SavableLong.GetInstance("farmDataLong");


    //////////////////// キャラ系 ////////////////////

    static Savable.SavableString girlList = Savable.SavableString.GetInstance("girlList"); // 所持キャラの配列（1:~200:）
    /// <summary>
    /// Keyed by girlList slot, not by character id; GetGirlLevel reads a stored 0 as level 1.
    /// </summary>
    static Savable.SavableInt girlLevel = Savable.SavableInt.GetInstance("girlLevel"); // 基本、ID指定で登録
    /// <summary>
    /// Also keyed by girlList slot; SetGirlLimitOverLevel drops the slot's level back to 1 whenever
    /// this changes.
    /// </summary>
    static Savable.SavableInt girlLimitOverLevel = Savable.SavableInt.GetInstance("girlLimitOverLevel"); // 基本、ID指定で登録
    static Savable.SavableInt battleMember = Savable.SavableInt.GetInstance("battleMember"); // 配列要素（パーティメンバー19人）には、girlListのキー番号を入力
    /// <summary>
    /// Unlike the other character stores this one is keyed by a string id instead of a girlList
    /// slot.
    /// </summary>
    static Savable.SavableInt exCharacterLevel = Savable.SavableInt.GetInstance("exCharacterLevel");



    //////////////////// レイドボス ////////////////////

    static Savable.SavableInt raidBossDataInt = Savable.SavableInt.GetInstance("raidBossDataInt");
    /// <summary>
    /// Clear flags keyed "raidBossId_stage_subStage"; the matching int store holds the running
    /// damage and one team id per boss.
    /// </summary>
    static Savable.SavableBool raidBossDataBool = Savable.SavableBool.GetInstance("raidBossDataBool");

    //////////////////// その他 ////////////////////

    // サーバーIDは強制的に未ログイン状態にすることがある
    public static string serverUserId = "0";

    /// <summary>
    /// Set from "loginBonusGet" in DownLoadBasicData; any non-zero value also sets
    /// LoginBonusPopupController.isNeedView.
    /// </summary>
    public static int getLoginBonusNumber = 0;

    /// <summary>
    /// Sums the three cached bonus tables for one type and, for "farmSaleUp" only, adds the train
    /// and station bonuses looked up by their current levels.
    /// </summary>
    public static float GetBonusValue(string bonusType)
    {
        float returnValue = 0;
        try
        {
            // The sum is all or nothing: if one cache is null or lacks the type, the exception is
            // caught before the assignment, so the other two caches add nothing either and
            // returnValue stays 0.
            returnValue = propertyBonusValue[bonusType]
            + itemBonusValue[bonusType]
            + kaishimeBonusValue[bonusType];
        }
        catch (System.Exception e)
        {
        }

        // Both levels are used directly as table indices, so an unset level 0 reads entry 0 of
        // each table; with property 0.1 and item 0.05, the result is 0.15 plus trainBonus[train
        // level] plus stationBonus[station level].
        if (bonusType == "farmSaleUp")
        {
            returnValue += FarmSetting.trainBonus[Farm_GetTrainLevel()] + FarmSetting.stationBonus[Farm_GetStationLevel()];
        }

        return returnValue;
    }

    public static int totalRankingPoint = 0;

    public static int maxWeeklyRank = 0;
    public static int maxTotalRank = 0;

    /// <summary>
    /// Must run before bonus or food totals are read; it is written so it can run again, since each
    /// step either checks the firstBoot flag or rebuilds its value from the stored data.
    /// </summary>
    public static void Initialize()
    {

        #region firstBoot

        // A fresh save reads false here, so the starting data below is written once; later calls
        // skip the whole block because the flag is stored as true.
        if (basicDataBool["firstBoot"] == false)
        {
            // SetPlayingEnemyNumber also zeroes the current enemy damage, so a new save starts
            // with none.
            SetPlayingStageNumber(1);
            SetPlayingEnemyNumber(0);

            basicDataBool["firstBoot"] = true;

            // The two starting characters take girlList slots 1 and 2, and the party below points
            // at those slots.
            girlList[1] = "PrKyouka";
            girlList[2] = "PrSakura";

            // Party slots hold girlList indices rather than character ids, so 1 and 2 refer to the
            // slots just filled.
            battleMember[1] = 1;
            battleMember[2] = 2;

            farmDataInt["plantLevel_Wheat_1"] = 1;
            farmDataInt["plantLevel_Wheat_2"] = 1;
            farmDataBool["openedPlantPresentBox_Wheat_1"] = true;
            farmDataBool["openedPlantPresentBox_Wheat_2"] = true;

            basicDataBool["effectEnambe"] = true;

            // These starting counts are written before the food loop below runs, so they are part
            // of the first foodCount total.
            basicDataInt["food_3"] = 1;
            basicDataInt["food_2"] = 1;
            // All twelve wildBill entries start at status 2, the same value written for each of 1
            // to 12.
            farmDataInt["wildBillStatus_1"] = 2;
            farmDataInt["wildBillStatus_2"] = 2;
            farmDataInt["wildBillStatus_3"] = 2;
            farmDataInt["wildBillStatus_4"] = 2;
            farmDataInt["wildBillStatus_5"] = 2;
            farmDataInt["wildBillStatus_6"] = 2;
            farmDataInt["wildBillStatus_7"] = 2;
            farmDataInt["wildBillStatus_8"] = 2;
            farmDataInt["wildBillStatus_9"] = 2;
            farmDataInt["wildBillStatus_10"] = 2;
            farmDataInt["wildBillStatus_11"] = 2;
            farmDataInt["wildBillStatus_12"] = 2;
            basicDataInt["getableFoodLevel"] = 3;
            farmDataInt["propertyLevel_Nkukyu_Massage"] = 1;
        }
        #endregion

        // Reset before summing so a second call to Initialize doesn't add the counts on top of the
        // previous total.
        foodCount = 0;
        // The bound is inclusive, so items 0 to MaxItemCount are summed; iid captures MaxItemCount
        // once before the loop starts.
        for (int iid = ItemSetting.MaxItemCount, i = 0; i <= iid; i++)
        {
            foodCount += GetFoodItemCount(i);
        }

        // Both caches must exist before anything calls GetBonusValue; this call also fills
        // kaishimeBonusValue, so it needs the property levels already stored.
        SetPropertyBonusCache();
        SetItemBonusCache();

        // Copies the stored lock-on item into GirlSetting.rockOnItem; Farm_SetLockOnItemId keeps
        // the two in step after this.
        GirlSetting.rockOnItem = Farm_GetLockOnItemId();
    }

    public static bool IsBottomMenuOpen()
    {
        // The Debug-prefixed keys are ordinary stored flags, kept across sessions like any other
        // value.
        return basicDataBool["Debug_BottomMenuOpen"];
    }

    public static void SetBottomMenuOpen(bool setFlag)
    {
        basicDataBool["Debug_BottomMenuOpen"] = setFlag;
    }

    public static bool IsTutorialOff()
    {
        return basicDataBool["Debug_TutorialOff"];
    }

    public static void SetTutorialOff(bool setFlag)
    {
        basicDataBool["Debug_TutorialOff"] = setFlag;
    }

    public static int GetLastPayDate()
    {
        return basicDataInt["lastPayDate"];
    }

    public static void SetLastPayDate(int Ymd)
    {
        basicDataInt["lastPayDate"] = Ymd;
    }

    //////////////////// ユーザー名 ////////////////////

    /// <summary>
    /// ユーザー名を返す（変更の関係で名前を分けてる）
    /// </summary>
    /// <returns>the user name.</returns>
    public static string GetUserName()
    {
        return userName;
    }

    /// <summary>
    /// Saying the same name or an empty name counts as success without any request. Longer names
    /// are cut to 10 characters. The name changes locally once the server has taken it, so a retry
    /// after a failed request sends it again.
    /// </summary>
    public static void Rename(string newName, System.Action successAction, System.Action errorAction)
    {
        // An unchanged name reports success without a request; this also holds when both the new
        // and the current name are null.
        if (newName == GetUserName())
        {
            successAction.Invoke();
            return;
        }

        if (newName == string.Empty)
        {
            successAction.Invoke();
            return;
        }

        if (newName.Length > 10)
        {
            newName = newName.Substring(0, 10);
        }

        // The name is escaped with JsonEscape while the UUID and device id are inserted as they
        // are; the "rename_flag" field is what separates this body from the one ServerLogin sends.
        LGS.APIRequestStringDictionary("base_api/user_login.php", "{\"uuid\":\"" + Globals.UUID + "\",\"name\":\"" + JsonEscape(newName) + "\",\"rename_flag\":\"1\",\"deviceId\":\"" + Globals.DeviceId + "\"}",
            "KEY1", "KEY2", "KEY3", "KEY4", 2, 2.0f, delegate (Dictionary<string, string> s)
            {
                // Assigned only inside the success callback, so a failed request leaves the old
                // name in place.
                userName = newName;
                successAction.Invoke();
            }, delegate()
            {
                Debug.Log("ログイン失敗");
                errorAction.Invoke();
            });
    }

    /// <summary>The text as the inside of a JSON string: a backslash or quote is escaped; null is empty.</summary>
    private static string JsonEscape(string text)
    {
        // Backslashes are doubled before quotes are escaped, so the backslashes added for quotes
        // aren't doubled again: a"b\ becomes a\"b\\.
        return (text ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"");
    }

    ////////////////////  食材の処理 ////////////////////

    public static int GetFoodItemCount(int itemId)
    {
        // Each item has its own key, "food_" plus the id; an item never stored reads as 0.
        return basicDataInt["food_" + itemId];
    }

    public static void UpFoodItemCount(int itemId, int upCount)
    {
        // The running total moves by the raw upCount and is floored at 0, while the stored
        // per-item value goes through SetFoodItemCount's own 0 to 99999 clamp.
        foodCount += upCount;
        if (foodCount < 0)
        {
            foodCount = 0;
        }
        SetFoodItemCount(itemId, GetFoodItemCount(itemId) + upCount);
    }

    private static void SetFoodItemCount(int itemId, int setCount)
    {
        // Clamps into 0 to 99999: 99990 plus 20 stores 99999, and 3 minus 5 stores 0.
        if (setCount > 99999)
        {
            setCount = 99999;
        }

        if (setCount < 0)
        {
            setCount = 0;
        }

        basicDataInt["food_" + itemId] = setCount;
    }

    public static int GetGetableFoodLevel()
    {
        return basicDataInt["getableFoodLevel"];
    }

    public static void SetGetableFoodLevel(int setLevel)
    {
        basicDataInt["getableFoodLevel"] = setLevel;
    }

    public static long GetFoodLogCount(string logTarget)
    {
        // Log totals are kept per target string, as longs, separately from the item counts.
        return basicDataLong["food_log_" + logTarget];
    }

    public static void UpFoodLogCount(string logTarget, long upCount)
    {
        SetFoodLogCount(logTarget, GetFoodLogCount(logTarget) + upCount);
    }

    private static void SetFoodLogCount(string logTarget, long setCount)
    {
        // The cap is eighteen nines, below long.MaxValue, so a capped total plus a further upCount
        // of ordinary size doesn't wrap before it is clamped again.
        if (setCount > 999999999999999999)
        {
            setCount = 999999999999999999;
        }

        if (setCount < 0)
        {
            setCount = 0;
        }

        basicDataLong["food_log_" + logTarget] = setCount;
    }

    // ゲットしたボーナス

    public static bool IsFoodBonusGot(int itemBonusId) // itemId * 100 + bounsNumber
    {
        // SetItemBonusCache reads these flags at ids of item plus bonus key times 10000, so bonus
        // 2 of item 7 is the key "foodBonusGot_20007".
        return basicDataBool["foodBonusGot_" + itemBonusId];
    }

    public static void SetFoodBonusGot(int itemBonusId, bool flag) // itemId * 100 + bounsNumber
    {
        basicDataBool["foodBonusGot_" + itemBonusId] = flag;

        // Every flag change rebuilds the whole item cache at once, so GetBonusValue reflects the
        // new flag straight away.
        SetItemBonusCache();

    }

    /// <summary>
    /// Rebuilds itemBonusValue from scratch by walking every item and adding each earned bonus's
    /// value to the total for its type.
    /// </summary>
    public static void SetItemBonusCache()
    {
        // Only these three types are ever summed; a bonus of any other type is skipped by the
        // ContainsKey check below.
        itemBonusValue = new Dictionary<string, float>()
        {
            {"leaderAttackUp",0},
            {"attackUp",0},
            {"farmSaleUp",0},
        };

        int maxId = ItemSetting.MaxItemCount;
        for (int i = 0; i <= maxId; i++)
        {
            // Flag i + 10000 is the id a bonus key of 1 would use; an item without it contributes
            // none of its bonuses, whatever its other flags say.
            if (IsFoodBonusGot(i + 10000) == false) continue;

            ItemSetting.ItemSettingBase itemData = ItemSetting.GetRealItemData(i);

            foreach (KeyValuePair<int, Prize.PrizeSettingBase> pair in itemData.bonusData)
            {
                if (itemBonusValue.ContainsKey(pair.Value.type) == false) continue;
                // For item 7, a bonus under key 3 counts only if both foodBonusGot_10007 and
                // foodBonusGot_30007 are true.
                if (IsFoodBonusGot(i + pair.Key * 10000) == false) continue;

                try
                {
                    // Values are stored as strings and parsed on every rebuild; a value that
                    // doesn't parse adds nothing and the loop moves on.
                    itemBonusValue[pair.Value.type] += float.Parse(pair.Value.value);
                }
                catch (System.Exception e)
                {
                }
            }
        }
    }

    ////////////////////  ゴールドの処理 ////////////////////

    public static long GetGoldCount()
    {
        return basicDataLong["gold"];
    }

    public static void UpGoldCount(long upCount)
    {
        // Spending passes a negative upCount; a cost larger than the balance leaves 0, since the
        // floor is applied instead of going negative, and IsGoldBuyable is the separate test for
        // whether a cost fits.
        SetGoldCount(GetGoldCount() + upCount);
    }

    private static void SetGoldCount(long setCount)
    {
        // Gold is clamped into 0 to 99,999,999 on every change.
        if (setCount > 99999999)
        {
            setCount = 99999999;
        }

        if (setCount < 0)
        {
            setCount = 0;
        }

        basicDataLong["gold"] = setCount;
    }

    public static bool IsGoldBuyable(long goldCount)
    {
        // Compares the raw stored balance, so a cost of 0 or below is always affordable.
        return basicDataLong["gold"] >= goldCount;
    }

    public static long GetGoldLogCount(string logTarget)
    {
        return basicDataLong["gold_log_" + logTarget];
    }

    public static void UpGoldLogCount(string logTarget, long upCount)
    {
        SetGoldLogCount(logTarget, GetGoldLogCount(logTarget) + upCount);
    }

    private static void SetGoldLogCount(string logTarget, long setCount)
    {
        if (setCount > 999999999999999999)
        {
            setCount = 999999999999999999;
        }

        if (setCount < 0)
        {
            setCount = 0;
        }

        basicDataLong["gold_log_" + logTarget] = setCount;
    }

    ////////////////////  メダルの処理 ////////////////////
    public static long GetMedalCount()
    {
        return basicDataLong["Medal"];
    }

    public static void UpMedalCount(int upCount)
    {
        // The int upCount is widened to long before the sum, then clamped by SetMedalCount.
        SetMedalCount(GetMedalCount() + upCount);
    }

    private static void SetMedalCount(long setCount)
    {
        // Medals are clamped into 0 to 9,999,999.
        if (setCount > 9999999)
        {
            setCount = 9999999;
        }

        if (setCount < 0)
        {
            setCount = 0;
        }

        basicDataLong["Medal"] = setCount;
    }

    public static bool IsMedalBuyable(long medalCount)
    {
        return basicDataLong["Medal"] >= medalCount;
    }

    ////////////////////  種の処理 ////////////////////

    public static int GetSeedCount(string seedId)
    {
        // Seeds are keyed by a string id, unlike food, which is keyed by an int item id.
        return basicDataInt["Seed_" + seedId];
    }

    public static void UpSeedCount(string seedId, int upCount)
    {
        SetSeedCount(seedId, GetSeedCount(seedId) + upCount);
    }

    private static void SetSeedCount(string seedId, int setCount)
    {
        // Seed counts are clamped into 0 to 999,999,999.
        if (setCount > 999999999)
        {
            setCount = 999999999;
        }

        if (setCount < 0)
        {
            setCount = 0;
        }

        basicDataInt["Seed_" + seedId] = setCount;
    }

    ////////////////////  畑の処理 ////////////////////

    public static int Farm_GetFarmLevel()
    {
        // A save that never set the farm level reads level 1 instead of 0.
        return farmDataInt["farmLevel"] == 0 ? 1 : farmDataInt["farmLevel"];
    }

    public static void Farm_SetFarmLevel(int setLevel)
    {
        farmDataInt["farmLevel"] = setLevel;
    }

    public static int Farm_GetFarmLevelExp()
    {
        return farmDataInt["farmLevelExp"];
    }

    public static void Farm_SetFarmLevelExp(int setExp)
    {
        farmDataInt["farmLevelExp"] = setExp;

        // The cap is applied after the write and there is no lower bound, so a negative value
        // stays stored as given.
        if (farmDataInt["farmLevelExp"] > 999999999)
        {
            farmDataInt["farmLevelExp"] = 999999999;
        }

    }

    // お店

    public static int Farm_GetMainShopLevel()
    {
        // As with the farm level, a stored 0 reads as level 1.
        return farmDataInt["mainShopLevel"] == 0 ? 1 : farmDataInt["mainShopLevel"];
    }

    public static void Farm_SetMainShopLevel(int setLevel)
    {
        farmDataInt["mainShopLevel"] = setLevel;
    }

    public static long Farm_GetMainShopGoldStock()
    {
        // The shop's gold and tambourine stock are stored without any clamping.
        return farmDataLong["mainShopGoldStock"];
    }

    public static void Farm_SetMainShopGoldStock(long setGold)
    {
        farmDataLong["mainShopGoldStock"] = setGold;
    }

    public static int Farm_GetMainShopTambourineStock()
    {
        return farmDataInt["mainShopTambourineStock"];
    }

    public static void Farm_SetMainShopTambourineStock(int setCount)
    {
        farmDataInt["mainShopTambourineStock"] = setCount;
    }

    public static int GetFarmSceneStayTime()
    {
        return farmDataInt["farmSceneStayTime"];
    }

    public static void UpdateFarmSceneStayTime()
    {
        // Stores the current Unix time; Debug_30minutes moves this stamp back by 1800 seconds.
        farmDataInt["farmSceneStayTime"] = LGS.Time.GetUnixTime();
    }

    public static int Farm_GetStationLevel()
    {
        // An unset station reads 0, which GetBonusValue uses directly as an index into
        // FarmSetting.stationBonus; the train level is used the same way.
        return farmDataInt["stationLevel"];
    }

    public static void Farm_SetStationLevel(int setLevel)
    {
        farmDataInt["stationLevel"] = setLevel;
    }

    public static int Farm_GetTrainLevel()
    {
        return farmDataInt["trainLevel"];
    }

    public static void Farm_SetTrainLevel(int setLevel)
    {
        farmDataInt["trainLevel"] = setLevel;
    }

    public static int Farm_GetShopLevel(string shopId)
    {
        // Debug_30minutes treats a shop level of 0 as a shop that hasn't been built.
        return farmDataInt["shopLevel_" + shopId];
    }

    public static void Farm_SetShopLevel(string shopId, int setLevel)
    {
        farmDataInt["shopLevel_" + shopId] = setLevel;
    }

    public static bool Farm_IsOpenedShopPresentBox(string shopId)
    {
        return farmDataBool["openedShopPresentBox_" + shopId];
    }

    public static void Farm_SetOpenedShopPresentBox(string shopId, bool setFlag)
    {
        farmDataBool["openedShopPresentBox_" + shopId] = setFlag;
    }

    public static int Farm_GetShopRestartTime(string shopId)
    {
        return farmDataInt["shopRestartTime_" + shopId];
    }

    public static void Farm_SetShopRestartTime(string shopId, int unixTime)
    {
        farmDataInt["shopRestartTime_" + shopId] = unixTime;
    }

    // 植物

    public static int Farm_GetPlantLevel(string plantId, int plantNumber)
    {
        // The key is "plantLevel_" plus plant id, "_" and number; the first boot sets Wheat 1 and
        // Wheat 2 to level 1.
        return farmDataInt["plantLevel_" + plantId + "_" + plantNumber];
    }

    public static void Farm_SetPlantLevel(string plantId, int plantNumber, int setLevel)
    {
        farmDataInt["plantLevel_" + plantId + "_" + plantNumber] = setLevel;
    }

    public static bool Farm_IsOpenedPlantPresentBox(string plantId, int plantNumber)
    {
        return farmDataBool["openedPlantPresentBox_" + plantId + "_" + plantNumber];
    }

    public static void Farm_SetOpenedPlantPresentBox(string plantId, int plantNumber, bool setFlag)
    {
        farmDataBool["openedPlantPresentBox_" + plantId + "_" + plantNumber] = setFlag;
    }

    public static int Farm_GetPlantGrowStartTime(string plantId, int plantNumber)
    {
        return farmDataInt["plantGrowStartTime_" + plantId + "_" + plantNumber];
    }

    public static void Farm_SetPlantGrowStartTime(string plantId, int plantNumber, int unixTime)
    {
        farmDataInt["plantGrowStartTime_" + plantId + "_" + plantNumber] = unixTime;
    }

    // 電車

    public static int Farm_GetTrainRestartTime()
    {
        return farmDataInt["trainRestartTime"];
    }

    public static void Farm_SetTrainRestartTime(int unixTime)
    {
        // Stored as a Unix time; Debug_30minutes overwrites it with the time 1800 seconds ago.
        farmDataInt["trainRestartTime"] = unixTime;
    }

    public static bool Farm_IsTrainInField()
    {
        return farmDataBool["isTrainInField"];
    }

    public static void Farm_SetTrainInField(bool setFlag)
    {
        farmDataBool["isTrainInField"] = setFlag;
    }

    // 歩く猫

    public static bool Farm_IsWalkCatEnable(string catId)
    {
        return farmDataBool["isWalkCatEnable_" + catId];
    }

    public static void Farm_SetWalkCatFlag(string catId, bool setFlag)
    {
        farmDataBool["isWalkCatEnable_" + catId] = setFlag;
    }

    // 中畑

    public static string Farm_GetMiddleSoilSeedId(int soilNumber)
    {
        // Null and empty both come back as string.Empty, so callers only need to compare against
        // string.Empty.
        if (farmDataString["MiddleSoilSeedId_" + soilNumber] == string.Empty || farmDataString["MiddleSoilSeedId_" + soilNumber] == null)
        {

            return string.Empty;
        }

        return farmDataString["MiddleSoilSeedId_" + soilNumber];
    }

    public static void Farm_SetMiddleSoilSeedId(int soilNumber, string seedId)
    {
        // Planting stamps both the set time and the grow start time with the current time;
        // Farm_SetMiddleSoilGrowStartTime can later move the grow start alone, while the set time
        // keeps the planting moment.
        farmDataString["MiddleSoilSeedId_" + soilNumber] = seedId;
        farmDataInt["MiddleSoilSetTime_" + soilNumber] = LGS.Time.GetUnixTime();
        farmDataInt["MiddleSoilGrowStartTime_" + soilNumber] = LGS.Time.GetUnixTime();
    }

    public static int Farm_GetMiddleSoilGrowStartTime(int soilNumber)
    {
        return farmDataInt["MiddleSoilGrowStartTime_" + soilNumber];
    }

    public static void Farm_SetMiddleSoilGrowStartTime(int soilNumber, int unixTime)
    {
        farmDataInt["MiddleSoilGrowStartTime_" + soilNumber] = unixTime;
    }

    public static int Farm_GetMiddleSoilSetTime(int soilNumber)
    {
        return farmDataInt["MiddleSoilSetTime_" + soilNumber];
    }

    // 特大畑

    public static string Farm_GetSuperBigSoilSeedId(int soilNumber)
    {
        if (farmDataString["SuperBigSoilSeedId_" + soilNumber] == string.Empty || farmDataString["SuperBigSoilSeedId_" + soilNumber] == null)
        {

            return string.Empty;
        }

        return farmDataString["SuperBigSoilSeedId_" + soilNumber];
    }

    public static void Farm_SetSuperBigSoilSeedId(int soilNumber, string seedId)
    {
        // Same as the middle soil: both the set time and the grow start time are stamped with the
        // current time.
        farmDataString["SuperBigSoilSeedId_" + soilNumber] = seedId;
        farmDataInt["SuperBigSoilSetTime_" + soilNumber] = LGS.Time.GetUnixTime();
        farmDataInt["SuperBigSoilGrowStartTime_" + soilNumber] = LGS.Time.GetUnixTime();
    }

    public static int Farm_GetSuperBigSoilGrowStartTime(int soilNumber)
    {
        return farmDataInt["SuperBigSoilGrowStartTime_" + soilNumber];
    }

    public static void Farm_SetSuperBigSoilGrowStartTime(int soilNumber, int unixTime)
    {
        farmDataInt["SuperBigSoilGrowStartTime_" + soilNumber] = unixTime;
    }

    public static int Farm_GetSuperBigSoilSetTime(int soilNumber)
    {
        return farmDataInt["SuperBigSoilSetTime_" + soilNumber];
    }

    // きのこ

    public static bool Farm_IsBigMashroomEnable(int number)
    {
        return farmDataBool["isBigMasroomEnable_" + number];
    }

    public static void Farm_SetBigMashroomEnable(int number, bool flag)
    {
        farmDataBool["isBigMasroomEnable_" + number] = flag;
    }

    public static int Farm_GetBigMashroomGrowStartTime(int number)
    {
        return farmDataInt["BigMasroomGrowStartTime_" + number];
    }

    public static void Farm_SetBigMashroomGrowStartTime(int number, int unixTime)
    {
        farmDataInt["BigMasroomGrowStartTime_" + number] = unixTime;
    }

    public static int Farm_GetGrownBigMashroom(int number, int mashroomPlaceNumber) // idだけ取れれば良いので即0が返されるケースがある
    {
        // The key puts the place number before number, the reverse of the parameter order; an
        // unset entry reads 0.
        return farmDataInt["GrownBigMashroom_" + mashroomPlaceNumber + "_" + number];
    }

    public static void Farm_SetGrownBigMashroom(int number, int mashroomPlaceNumber, int mashRoomId)
    {
        farmDataInt["GrownBigMashroom_" + mashroomPlaceNumber + "_" + number] = mashRoomId;
    }

    public static int Farm_GetParkTreeGrowStartTime()
    {
        return farmDataInt["ParkTreeGrowStartTime"];
    }

    public static void Farm_SetParkTreeGrowStartTime(int unixTime)
    {
        farmDataInt["ParkTreeGrowStartTime"] = unixTime;
    }

    // お店棚

    public static bool Farm_IsUsefulShelf(int shelfNumber)
    {
        // Shelves 1 and 2 are always usable and their stored flags are never read; any other shelf
        // uses its stored flag, which is false if never set.
        if (shelfNumber == 1 || shelfNumber == 2)
        {
            return true;
        }

        return farmDataBool["IsUsefulShelf_" + shelfNumber];
    }

    public static void Farm_SetUsefulShelf(int shelfNumber, bool flag)
    {
        farmDataBool["IsUsefulShelf_" + shelfNumber] = flag;
    }

    public static int Farm_GetMainShopShelfItem(int shelfNumber)
    {
        return farmDataInt["shelfItem_" + shelfNumber];
    }

    public static void Farm_SetMainShopShelfItem(int shelfNumber, int itemId)
    {
        farmDataInt["shelfItem_" + shelfNumber] = itemId;
    }

    // 重複するとダメなんで

    public static void Farm_SetMainShopShelfItemInEmpty(int itemId)
    {
        // First pass makes this a toggle: if the item is already on any of shelves 1 to 6, whether
        // usable or not, that shelf is emptied and nothing is placed.
        for (int i = 1; i <= 6; i++)
        {
            if (farmDataInt["shelfItem_" + i] == itemId)
            {
                // Both the item and its stock are zeroed, so the shelf reads as empty for the
                // second pass of a later call.
                farmDataInt["shelfItem_" + i] = 0;
                farmDataInt["shelfItemStockCount_" + i] = 0;
                return;
            }
        }

        // Second pass places the item on the lowest-numbered usable empty shelf; when none is free
        // the call changes nothing.
        for (int i = 1; i <= 6; i++)
        {
            if (Farm_IsUsefulShelf(i) == false) continue;

            if (farmDataInt["shelfItem_" + i] == 0)
            {
                farmDataInt["shelfItem_" + i] = itemId;
                // Stock starts at the player's current count of the food, so an item held 12 times
                // goes on the shelf with 12 in stock.
                farmDataInt["shelfItemStockCount_" + i] = GetFoodItemCount(itemId);
                return;
            }
        }
    }

    public static int Farm_GetMainShopShelfStockCount(int shelfNumber)
    {
        return farmDataInt["shelfItemStockCount_" + shelfNumber];
    }

    public static void Farm_SetMainShopShelfStockCount(int shelfNumber, int count)
    {
        farmDataInt["shelfItemStockCount_" + shelfNumber] = count;

        // Capped at 99999 after the write; this setter has no lower bound, while
        // Farm_MinusMainShopShelfStockCount floors at 0.
        if (farmDataInt["shelfItemStockCount_" + shelfNumber] > 99999)
        {
            farmDataInt["shelfItemStockCount_" + shelfNumber] = 99999;
        }
    }

    public static void Farm_MinusMainShopShelfStockCount(int shelfNumber, int count)
    {
        // Subtracts, then floors at 0, so a stock of 5 minus 8 stores 0.
        farmDataInt["shelfItemStockCount_" + shelfNumber] -= count;

        if (farmDataInt["shelfItemStockCount_" + shelfNumber] < 0)
        {
            farmDataInt["shelfItemStockCount_" + shelfNumber] = 0;
        }
    }

    public static int GetFoodTotalSellCount(int itemId)
    {
        return farmDataInt["totalSellCount_" + itemId];
    }

    public static void UpFoodTotalSellCount(int itemId, int upCount)
    {
        SetFoodTotalSellCount(itemId, GetFoodTotalSellCount(itemId) + upCount);
    }

    private static void SetFoodTotalSellCount(int itemId, int setCount)
    {
        // Total sales are clamped into 0 to 999,999,999.
        if (setCount > 999999999)
        {
            setCount = 999999999;
        }

        if (setCount < 0)
        {
            setCount = 0;
        }

        farmDataInt["totalSellCount_" + itemId] = setCount;
    }

    // ロックオン用の設定

    public static bool Farm_IsEnableLockOn()
    {
        return farmDataBool["isEnableLockOn"];
    }

    public static void Farm_SetLockOnStatus(bool flag)
    {
        farmDataBool["isEnableLockOn"] = flag;
    }

    public static int Farm_GetLockOnItemId()
    {
        return farmDataInt["lockOnItem_1"];
    }

    public static void Farm_SetLockOnItemId(int itemId)
    {
        // Updates GirlSetting.rockOnItem as well as the stored value, matching the copy Initialize
        // makes at startup.
        GirlSetting.rockOnItem = itemId;
        farmDataInt["lockOnItem_1"] = itemId;
    }

    public static ItemBonusCat.BonusData[] GetBonusGotItemList()
    {
        // A null list is stored as empty first, so the Split below always gets a string.
        if (farmDataString["bonusGotItemList"] == null)
        {
            farmDataString["bonusGotItemList"] = string.Empty;
        }

        // AddBonusGotItemList puts a comma before every entry, so the first piece is empty and its
        // parse throws and is dropped: ",12:1,30:2" gives {12,1} and {30,2}.
        string[] itemBonusIdList = farmDataString["bonusGotItemList"].Split(',');
        List<ItemBonusCat.BonusData> returnList = new List<ItemBonusCat.BonusData>();

        foreach (string item in itemBonusIdList)
        {
            string[] split = item.Split(':');

            try
            {
                // A piece without ':' throws on split[1] and a piece that isn't numeric throws in
                // int.Parse; both are dropped in the same way.
                returnList.Add(new ItemBonusCat.BonusData()
                {
                    itemId = int.Parse(split[0]),
                    bonusNumber = int.Parse(split[1]),
                });
            }
            catch (System.Exception e)
            {
            }
        }

        return returnList.ToArray();
    }

    public static void AddBonusGotItemList(int addItemId, int bonusNumber)
    {
        // Entries are appended without any check for duplicates, and GetBonusGotItemList returns
        // repeated entries as separate items.
        farmDataString["bonusGotItemList"] += "," + addItemId + ":" + bonusNumber;
    }

    public static void ClearBonusGotItemList()
    {
        farmDataString["bonusGotItemList"] = string.Empty;
    }

    public static int Farm_GetLastBillFallUnixTime()
    {
        return farmDataInt["lastBillFallUnixTime"];
    }

    public static void Farm_SetLastBillFallUnixTime(int setUnixTime)
    {
        farmDataInt["lastBillFallUnixTime"] = setUnixTime;
    }

    public static int Farm_GetWildBillStatus(int wildBillNumber)
    {
        // Keyed by number; the first boot sets numbers 1 to 12 to status 2.
        return farmDataInt["wildBillStatus_" + wildBillNumber];
    }

    public static void Farm_SetWildBillStatus(int wildBillNumber, int setStatus)
    {
        farmDataInt["wildBillStatus_" + wildBillNumber] = setStatus;
    }

    public static int Farm_GetPropertyLevel(string propertyId)
    {
        return farmDataInt["propertyLevel_" + propertyId];
    }

    public static void Farm_SetPropertyLevel(string propertyId, int setLevel)
    {
        // Changing any property level refreshes the stations' buy-out flags, then rebuilds both
        // property and kaishime bonus caches from them, so GetBonusValue reflects it at once.
        farmDataInt["propertyLevel_" + propertyId] = setLevel;

        //開始めボーナスのフラグ立て直し
        Property.KaishimeFlagCaching();
        SetPropertyBonusCache();
    }

    // ランキングのキャッシュ系

    public static string PropertyRank_GetCacheDate(string place)
    {
        return farmDataString["rankingCacheDate_" + place];
    }

    public static void PropertyRank_SetCacheDate(string place, string date)
    {
        farmDataString["rankingCacheDate_" + place] = date;
    }

    public static int PropertyRank_GetCacheTopPoint(string place)
    {
        return farmDataInt["rankingCacheTopPoint_" + place];
    }

    public static void PropertyRank_SetCacheTopPoint(string place, int point)
    {
        farmDataInt["rankingCacheTopPoint_" + place] = point;
    }


    public static string PropertyRank_GetCacheJson(string place)
    {
        return farmDataString["rankingCacheJson_" + place];
    }

    public static void PropertyRank_SetCacheJson(string place, string json)
    {
        farmDataString["rankingCacheJson_" + place] = json;
    }

    // 使用メダル

    public static int PropertyRank_GetTotalUseMedalCount(string place)
    {
        return farmDataInt["totalUseMedalCount_" + place];
    }

    public static void PropertyRank_AddUseMedalCount(string place, int addPoint)
    {
        // Adds onto the stored total; a place never written starts from 0.
        farmDataInt["totalUseMedalCount_" + place] += addPoint;
    }

    /// <summary>
    /// Rebuilds propertyBonusValue and kaishimeBonusValue together from the property levels and the
    /// kaishime state of every property group in every area.
    /// </summary>
    public static void SetPropertyBonusCache()
    {
        propertyBonusValue = new Dictionary<string, float>()
        {
            {"leaderAttackUp",0},
            {"attackUp",0},
            {"farmSaleUp",0},
        };

        kaishimeBonusValue = new Dictionary<string, float>()
        {
            {"leaderAttackUp",0},
            {"attackUp",0},
            {"farmSaleUp",0},
        };

        // Each area maps group keys to arrays of property settings; a group's kaishime bonus is
        // checked once per key, then each property in it is summed.
        foreach (string areaName in PropertySetting.areaList)
        {
            Dictionary<string, PropertySetting.PropertySettingBase[]> dic = PropertySetting.PropertyListByArea(areaName);

            foreach (KeyValuePair<string, PropertySetting.PropertySettingBase[]> pair in dic)
            {
                if (Property.IsKaishime(pair.Key))
                {
                    try
                    {
                        // A group with no kaishimeBonus entry, a type outside the three seeded
                        // ones, or a value that doesn't parse throws here and adds nothing.
                        kaishimeBonusValue[PropertySetting.kaishimeBonus[pair.Key].type] += float.Parse(PropertySetting.kaishimeBonus[pair.Key].value);
                    }
                    catch (System.Exception e)
                    {
                    }
                }

                foreach (PropertySetting.PropertySettingBase setting in pair.Value)
                {
                    // Properties never built, at level 0, add nothing.
                    if (Farm_GetPropertyLevel(setting.id) == 0) continue;

                    if (propertyBonusValue.ContainsKey(setting.bonusType) == false) continue;

                    // Levels start at 1, so level 3 reads bonusValue[2].
                    propertyBonusValue[setting.bonusType] += setting.bonusValue[Farm_GetPropertyLevel(setting.id) - 1];
                }
            }
        }
    }

    ///////////////////////// バトル /////////////////////////

    // 最初に遊んだか？
    public static bool IsFirstVisitedBattleScene()
    {
        return basicDataBool["isFirstVisitedBattleScene"];
    }

    public static void SetFirstVisitedBattleScene()
    {
        basicDataBool["isFirstVisitedBattleScene"] = true;
    }

    public static bool IsClearStage(int stageNumber)
    {
        // A clear flag is only ever set to true by SetClearStage; a stage never cleared reads
        // false.
        return basicDataBool["isClear_" + stageNumber];
    }

    public static void SetClearStage(int stageNumber)
    {
        basicDataBool["isClear_" + stageNumber] = true;
    }

    public static int GetBattleSceneStayTime()
    {
        return basicDataInt["battleSceneStayTime"];
    }

    public static void UpdateBattleSceneStayTime()
    {
        basicDataInt["battleSceneStayTime"] = LGS.Time.GetUnixTime();
    }

    public static int GetPlayingStageNumber()
    {
        return basicDataInt["playingStageNumber"];
    }

    public static void SetPlayingStageNumber(int setNumber)
    {
        basicDataInt["playingStageNumber"] = setNumber;
    }

    public static int GetPlayingEnemyNumber()
    {
        return basicDataInt["playingEnemyNumber"];
    }

    public static void SetPlayingEnemyNumber(int setNumber)
    {
        // The damage is reset before the enemy changes, so damage dealt to the previous enemy
        // doesn't count against the next.
        ResetCurrentEnemyDamage();
        basicDataInt["playingEnemyNumber"] = setNumber;
    }

    public static int GetPlaingStageNumberAfterAllStageClear()
    {
        return basicDataInt["plaingStageNumberAfterAllStageClear"];
    }

    public static void SetPlaingStageNumberAfterAllStageClear(int setNumber)
    {
        basicDataInt["plaingStageNumberAfterAllStageClear"] = setNumber;
    }

    // 今のエネミー総ダメージ

    public static long GetCurrentEnemyDamage()
    {
        return basicDataLong["currentEnemyDamage"];
    }

    public static void AddCurrentEnemyDamage(long addPoint)
    {
        // Added without any clamping; it is cleared only when SetPlayingEnemyNumber picks an
        // enemy.
        basicDataLong["currentEnemyDamage"] += addPoint;
    }

    private static void ResetCurrentEnemyDamage()
    {
        basicDataLong["currentEnemyDamage"] = 0;
    }

    public static int GetCurrentEnemyFallItemCount()
    {
        return basicDataInt["currentEnemyFallItemCount"];
    }

    public static void SetCurrentEnemyFallItemCount(long setPoint)
    {
        // The long argument is cast to int before storing, since this count lives in the int
        // store.
        basicDataInt["currentEnemyFallItemCount"] = (int)setPoint;
    }

    // 保留中の素材回収

    static string waitHarvestItemSaveString;
    /// <summary>
    /// These statics are scratch fields shared by the Set and Get pair below and reset at the start
    /// of each call; Get creates a new dictionary every time, so a caller's earlier result isn't
    /// changed by later calls.
    /// </summary>
    static int waitHarvestItem_count = 0;
    static string[] waitHarvestItemSplited;
    static string[] waitHarvestItemSplited2;
    static Dictionary<int, int> getWaitHarvestItem_returnValue;

    /// <summary>
    /// Writes the pending items as "key:value" pairs joined by commas into one stored string,
    /// replacing whatever was stored before.
    /// </summary>
    public static void SetWaitHarvestItem(Dictionary<int, int> waitHarvestItem)
    {
        waitHarvestItemSaveString = string.Empty;
        waitHarvestItem_count = 0;

        foreach (KeyValuePair<int, int> pair in waitHarvestItem)
        {
            // Counts of 0 or less are left out, so they read back as absent rather than as 0.
            if (pair.Value <= 0) continue; // 0以下はカット、もしくは0でもいいかも

            // The running count only decides whether a comma is needed, so the string never starts
            // or ends with one.
            if (waitHarvestItem_count != 0)
            {
                waitHarvestItemSaveString += ",";
            }

            // For example {3:5, 8:0, 9:2} stores "3:5,9:2", in the order the dictionary yields its
            // entries; an empty dictionary stores an empty string.
            waitHarvestItemSaveString += pair.Key + ":" + pair.Value;
            waitHarvestItem_count++;
        }

        // 保存
        basicData["waitHarvestItem"] = waitHarvestItemSaveString;
    }

    public static Dictionary<int, int> GetWaitHarvestItem()
    {
        getWaitHarvestItem_returnValue = new Dictionary<int, int>();

        // A missing or empty stored string yields an empty dictionary.
        if (basicData["waitHarvestItem"] == string.Empty || basicData["waitHarvestItem"] == null) return getWaitHarvestItem_returnValue;

        waitHarvestItemSplited = basicData["waitHarvestItem"].Split(new char[] { ',' });

        foreach (string item in waitHarvestItemSplited)
        {
            waitHarvestItemSplited2 = item.Split(new char[] { ':' });
            try
            {
                // If a key appears twice the later value wins; a piece that fails to parse is
                // skipped.
                getWaitHarvestItem_returnValue[int.Parse(waitHarvestItemSplited2[0])] = int.Parse(waitHarvestItemSplited2[1]);
            }
            catch(System.Exception e)
            {
            }
        }
        return getWaitHarvestItem_returnValue;
    }

    static string waitHarvestSeedSaveString;
    static int waitHarvestSeed_count = 0;
    static string[] waitHarvestSeedSplited;
    static string[] waitHarvestSeedSplited2;
    static Dictionary<string, int> getWaitHarvestSeed_returnValue;

    public static void SetWaitHarvestSeed(Dictionary<string, int> waitHarvestSeed)
    {
        waitHarvestSeedSaveString = string.Empty;
        waitHarvestSeed_count = 0;

        foreach (KeyValuePair<string, int> pair in waitHarvestSeed)
        {
            if (pair.Value <= 0) continue; // 0以下はカット、もしくは0でもいいかも

            if (waitHarvestSeed_count != 0)
            {
                waitHarvestSeedSaveString += ",";
            }

            // Seed ids are written as they are, so an id containing ',' or ':' doesn't come back
            // the same after GetWaitHarvestSeed splits it.
            waitHarvestSeedSaveString += pair.Key + ":" + pair.Value;
            waitHarvestSeed_count++;
        }

        // 保存
        basicData["waitHarvestSeed"] = waitHarvestSeedSaveString;
    }

    public static Dictionary<string, int> GetWaitHarvestSeed()
    {
        getWaitHarvestSeed_returnValue = new Dictionary<string, int>();

        if (basicData["waitHarvestSeed"] == string.Empty || basicData["waitHarvestSeed"] == null) return getWaitHarvestSeed_returnValue;

        waitHarvestSeedSplited = basicData["waitHarvestSeed"].Split(new char[] { ',' });

        foreach (string item in waitHarvestSeedSplited)
        {
            waitHarvestSeedSplited2 = item.Split(new char[] { ':' });
            try
            {
                // The key is kept as a string; only the count is parsed, and a bad count drops
                // that entry.
                getWaitHarvestSeed_returnValue[waitHarvestSeedSplited2[0]] = int.Parse(waitHarvestSeedSplited2[1]);
            }
            catch (System.Exception e)
            {
            }
        }

        return getWaitHarvestSeed_returnValue;
    }


    //////////////////// キャラ系 ////////////////////

    public static string GetGirlListId(int girlListIndex)
    {
        // Valid slots are 1 to 200; a null or empty id marks a free slot, as NewGirlGet reads it.
        return girlList[girlListIndex];
    }

    public static int GetGirlLevel(int girlListIndex)
    {
        // A slot whose level was never written reads as level 1.
        return girlLevel[girlListIndex] == 0 ? 1 : girlLevel[girlListIndex];
    }

    public static void SetGirlLevel(int girlListIndex, int setLevel)
    {
        girlLevel[girlListIndex] = setLevel;
    }

    public static int GetGirlLimitOverLevel(int girlListIndex)
    {
        return girlLimitOverLevel[girlListIndex];
    }

    public static void SetGirlLimitOverLevel(int girlListIndex, int setLevel)
    {
        // The level reset comes after the limit change, so after any limit change the slot's level
        // is always 1.
        girlLimitOverLevel[girlListIndex] = setLevel;

        // レベルを1にしてハートリソート
        SetGirlLevel(girlListIndex, 1);
    }

    /// <summary>
    /// 指定のキャラを持っているなら取る
    /// </summary>
    /// <returns><c>true</c>, if possessed girl was ised, <c>false</c> otherwise.</returns>
    /// <param name="girlId">Girl identifier.</param>
    public static bool IsPossessedGirl(string girlId)
    {
        // Linear scan over all 200 slots, comparing ids.
        for (int i = 1; i <= 200; i++)
        {
            if (girlList[i] == girlId) return true;
        }

        return false;
    }

    /// <summary>
    /// 新しいキャラを獲得したのでリストに差し込む
    /// </summary>
    /// <returns>returns GirlList-Index number.</returns>
    /// <param name="girlId">Girl identifier.</param>
    public static int NewGirlGet(string girlId)
    {
        int index = 0;
        // Takes the lowest free slot; it doesn't check whether the id is already owned, so a
        // repeated id fills another slot.
        for (int i = 1; i <= 200; i++)
        {
            if (girlList[i] == string.Empty || girlList[i] == null)
            {
                index = i;
                break;
            }
        }

        // No slot is ever numbered 0, so returning 0 means all 200 slots are taken and nothing was
        // stored.
        if (index == 0) return 0;

        girlList[index] = girlId;
        // Level and limit are rewritten, so a reused slot doesn't keep values from an earlier
        // character.
        girlLevel[index] = 1;
        girlLimitOverLevel[index] = 0;

        return index;
    }

    public static string GetBattleMemberId(int battleMemberIndex)
    {
        // Party slot to girlList slot to id; an empty party slot holds 0 and so reads girlList[0].
        return GetGirlListId(battleMember[battleMemberIndex]);
    }

    // 実際に出撃しているのはどのキャラのGirlListIndexか返す（レベル処理とかはそっちだから）
    public static int GetBattleMemberGirlListIndex(int battleMemberIndex)
    {
        return battleMember[battleMemberIndex];
    }

    public static void SetNewMember(int setGirlListIndex)
    {
        // 既に同じキャラがいたらそれを-して再詰め。それ以外ならば空いたところに突っ込む。

        for (int i = 1; i <= 19; i++)
        {
            // Choosing a character already in the party takes them out: the slot is zeroed and the
            // party is packed toward slot 1.
            if (battleMember[i] == setGirlListIndex)
            {
                battleMember[i] = 0;
                ReNumberBattleMember();
                return;
            }
        }

        // Otherwise the index goes into the first empty party slot; with all 19 slots full nothing
        // changes.
        for (int i = 1; i <= 19; i++)
        {
            if (battleMember[i] == 0)
            {
                battleMember[i] = setGirlListIndex;
                return;
            }
        }
    }

    // 中身をもう一度つめなおす
    static Dictionary<int, int> battleMember_temp;
    /// <summary>
    /// Packs the 19 party slots toward slot 1 and keeps their order: [5,0,7,0,...] becomes
    /// [5,7,0,...].
    /// </summary>
    private static void ReNumberBattleMember()
    {
        battleMember_temp = new Dictionary<int, int>();

        for (int i = 1; i <= 19; i++)
        {
            battleMember_temp[i] = battleMember[i];
            battleMember[i] = 0;
        }

        int nextNumber = 0;
        for (int i = 1; i <= 19; i++)
        {
            if (battleMember_temp[i] == 0) continue; // 差し込み

            nextNumber++;

            battleMember[nextNumber] = battleMember_temp[i];
        }
    }

    public static int GetExCharacterLevel(string exCharaID)
    {
        return exCharacterLevel[exCharaID];
    }

    public static void SetExCharacterLevel(string exCharaID, int setLevel)
    {
        exCharacterLevel[exCharaID] = setLevel;
    }


    // リーダー

    public static int GetLeaderPositionNumber()
    {
        // A stored 0 reads as position 1.
        int returnValue = basicDataInt["leaderPositionNumber"];

        if (returnValue == 0)
        {
            returnValue = 1;
        }

        // A position whose party slot has no character falls back to 1; slot 1 itself isn't
        // checked.
        if (GetBattleMemberId(returnValue) == string.Empty || GetBattleMemberId(returnValue) == null)
        {
            returnValue = 1;
        }

        return returnValue;
    }

    public static string GetLeaderGirlId()
    {
        return girlList[battleMember[GetLeaderPositionNumber()]];
    }

    public static void ChangeLeader(int newLeaderPosition)
    {
        // 中身をもう一度つめなおす
        battleMember_temp = new Dictionary<int, int>();

        // newLeaderPosition must be 1 to 19, since only those keys are copied into
        // battleMember_temp.
        for (int i = 1; i <= 19; i++)
        {
            battleMember_temp[i] = battleMember[i];
            battleMember[i] = 0;
        }

        // The chosen slot moves to the front and the others follow in their old order, gaps
        // included: with [A,B,C,D] and position 3 the party becomes [C,A,B,D].
        battleMember[1] = battleMember_temp[newLeaderPosition];

        int nextNumber = 1;
        for (int i = 1; i <= 19; i++)
        {
            // Skipping the leader leaves 18 other slots, which fill positions 2 to 19.
            if (i == newLeaderPosition) continue; // 既に差し込み済みだからいい

            nextNumber++;

            battleMember[nextNumber] = battleMember_temp[i];
        }
    }

    //////////////////////// レイドボス ////////////////////////

    public static bool RaidBoss_IsClearSubStage(int raidBossId, int stageNumber, int subStageNumber)
    {
        return raidBossDataBool[raidBossId + "_" + stageNumber + "_" + subStageNumber];
    }

    public static void RaidBoss_SetClearSubStage(int raidBossId, int stageNumber, int subStageNumber)
    {
        // Clearing a sub stage zeroes the running raid damage before setting the flag, so the next
        // fight starts from 0.
        RaidBoss_ResetCurrentEnemyDamage();
        raidBossDataBool[raidBossId + "_" + stageNumber + "_" + subStageNumber] = true;
    }

    // 今のエネミー総ダメージ

    public static int RaidBoss_GetCurrentEnemyDamage()
    {
        return raidBossDataInt["currentEnemyDamage"];
    }

    public static void RaidBoss_AddCurrentEnemyDamage(int addPoint)
    {
        // Added without clamping; the only reset is RaidBoss_SetClearSubStage.
        raidBossDataInt["currentEnemyDamage"] += addPoint;
    }

    private static void RaidBoss_ResetCurrentEnemyDamage()
    {
        raidBossDataInt["currentEnemyDamage"] = 0;
    }

    public static int RaidBoss_GetSelfTeamId(int raidBossId) // 0が取れた場合は、新規。
    {
        return raidBossDataInt["teamId_" + raidBossId];
    }

    public static void RaidBoss_SetSelfTeamId(int raidBossId, int teamId)
    {
        raidBossDataInt["teamId_" + raidBossId] = teamId;
    }

    ///////////////////////// サーバー通信 /////////////////////////

    public static void ServerLogin(System.Action successAction, System.Action errorAction, bool forceFlag = false)
    {
        // Already logged in and not forced means success at once, with no request and no basic
        // data download.
        if (IsLogin && forceFlag == false)
        {
            successAction.Invoke();
            return;
        }

        // The same endpoint as Rename, but without "rename_flag", and with the current name
        // escaped by JsonEscape.
        LGS.APIRequestStringDictionary("base_api/user_login.php", "{\"uuid\":\"" + Globals.UUID + "\",\"name\":\"" + JsonEscape(GetUserName()) + "\",\"deviceId\":\"" + Globals.DeviceId + "\"}",
            "KEY1", "KEY2", "KEY3", "KEY4", 2, 2.0f, delegate (Dictionary<string, string> s)
            {
                // A lastLoginDate of 0 means this is the first successful login on this save.
                if (basicDataInt["lastLoginDate"] == 0)
                {
                    Analysis.SendActiveUserData("firstLogin");
                }
                // The active-user event goes out once per day: the stored date is updated right
                // after sending, so later logins that day skip it.
                if (basicDataInt["lastLoginDate"] != LGS.Time.Ymd)
                {
                    Analysis.SendActiveUserData("activeUser");
                    basicDataInt["lastLoginDate"] = LGS.Time.Ymd;
                }

                // Set before DownLoadBasicData because its body sends serverUserId, and setting it
                // also makes IsLogin true.
                serverUserId = s["id"];

                Debug.Log("ログイン成功 id:" + s["id"]);
                GentlmanStone.GetCurrentStoneCount();

                // The callback given here is empty, so the login doesn't wait for this retry to
                // finish.
                GentlmanStone.RetryConsumeAndPointUp(delegate ()
                {
                });

                // successAction and errorAction are handed on, so the caller hears success only
                // after the basic data request also succeeds.
                DownLoadBasicData(successAction, errorAction);

            }, delegate ()
            {
                Debug.Log("ログイン失敗");
                errorAction.Invoke();
            });
    }

    static void DownLoadBasicData(System.Action successAction, System.Action errorAction)
    {
        // The body reports the player's current leader, gold, medals, farm level, stage, play time
        // and boot count along with the user id.
        LGS.APIRequestSimpleText("app_api/user/basic_data.php", "{\"user_id\":\"" + serverUserId + "\",\"leader_girl_id\":\"" + GetLeaderGirlId() + "\",\"gold\":\"" + GetGoldCount() + "\",\"medal\":\"" + GetMedalCount() + "\",\"farmLevel\":\"" + Farm_GetFarmLevel() + "\",\"playingStage\":\"" + GetPlayingStageNumber() + "\",\"totalPlayTime\":\"" + Globals.GetTotalPlayTime() + "\",\"bootCount\":\"" + Globals.appStartCount + "\"}",
        "KEY5", "KEY6", "KEY7", "KEY8", 2, 2.0f, delegate (string res)
        {
            try
            {
                // Every field is expected as a string and cast; a missing key or a value that
                // doesn't parse throws to the catch below.
                Dictionary<string, object> json = MiniJSON.Json.Deserialize(res) as Dictionary<string, object>;
                userName = (string)json["userName"];

                RaidBoss.staminaRepairTime = int.Parse((string)json["raidBossStaminaRepairTime"]);
                RaidBoss.maxStaminaCount = int.Parse((string)json["raidBossStaminaMax"]);
                RaidBoss.staminaRepairTimeCycle = int.Parse((string)json["raidBossStaminaRepairCycle"]);
                RaidBoss.staminaBoosterLevel = int.Parse((string)json["raid_boss_stamina_booster"]);
                RaidBoss.teamId = int.Parse((string)json["raidBossTeamId"]);

                // The boss-change result fields and both prize lists are read only when
                // "isBossChange" is "1".
                if ((string)json["isBossChange"] == "1")
                {
                    Layout_RaidBossTop.needTeamChangeEffect = true;

                    RaidBoss.isBoosChange = true;
                    RaidBoss.beforSelfTeamId = int.Parse((string)json["beforSelfTeamId"]);
                    RaidBoss.isTeamWin = ((string)json["isTeamWin"] == "1" ? true : false);
                    RaidBoss.getRankingPrizeRank = int.Parse((string)json["getRankingPrizeRank"]);
                    // ラストチャレンジ
                    List<object> prize1 = json["getWinPrize"] as List<object>;
                    RaidBoss.getWinPrize = new List<Prize.PrizeSettingBase>();

                    foreach (object prize in prize1)
                    {
                        Dictionary<string, object> dic = prize as Dictionary<string, object>;
                        RaidBoss.getWinPrize.Add(new Prize.PrizeSettingBase()
                        {
                            type = (string)dic["type"],
                            value = (string)dic["value"],
                            value2 = (dic.ContainsKey("value2")) ? (string)dic["value2"] : string.Empty,
                        });
                    }

                    // ランキング報酬
                    List<object> prize2 = json["getRankingPrize"] as List<object>;
                    RaidBoss.getRankingPrize = new List<Prize.PrizeSettingBase>();

                    foreach (object prize in prize2)
                    {
                        Dictionary<string, object> dic = prize as Dictionary<string, object>;
                        RaidBoss.getRankingPrize.Add(new Prize.PrizeSettingBase()
                        {
                            type = (string)dic["type"],
                            value = (string)dic["value"],
                            value2 = (dic.ContainsKey("value2")) ? (string)dic["value2"] : string.Empty,
                        });
                    }
                }

                // Zero means no login bonus to show; any other value flags the popup.
                getLoginBonusNumber = int.Parse((string)json["loginBonusGet"]);
                if (getLoginBonusNumber != 0)
                {
                    LoginBonusPopupController.isNeedView = true;

                }

                // The item bonus list is rebuilt only when the field isn't empty; empty pieces
                // from stray commas are skipped.
                if ((string)json["getItemBonus"] != string.Empty)
                {
                    ItemBonus.gotBonusList = new List<string>();
                    string[] split = ((string)json["getItemBonus"]).Split(',');
                    foreach (string item in split)
                    {
                        if (item == string.Empty) continue;
                        ItemBonus.gotBonusList.Add(item);
                    }
                }


                Prize.presentCount = int.Parse((string)json["presentCount"]);
                Notice.newestNoticeId = int.Parse((string)json["lastNoticeId"]);
            }
            catch (System.Exception e)
            {
                // On any parse failure the error callback runs and success doesn't; fields
                // assigned before the failure keep their new values.
                UnityEngine.Debug.Log(e);
                errorAction.Invoke();
                return;
            }

            // Invoked outside the try, so an exception thrown by successAction isn't turned into a
            // call to errorAction.
            successAction.Invoke();
        }, delegate ()
        {
            Debug.Log("ログイン失敗");
            errorAction.Invoke();
        });
    }

    /// <summary>
    /// "0" is the logged-out marker; putting serverUserId back to "0" makes the next ServerLogin
    /// send a request again.
    /// </summary>
    public static bool IsLogin
    {
        get
        {
            if (serverUserId == "0")
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }


    ///////////////////////// その他個別セーブ /////////////////////////

    public static int GetLongTapLevel()
    {
        return basicDataInt["longTapLevel"];
    }

    public static void SetLongTapLevel(int setLevel)
    {
        basicDataInt["longTapLevel"] = setLevel;
    }

    public static int GetTapAttackLevel()
    {
        return basicDataInt["tapAttackLevel"];
    }

    public static void SetTapAttackLevel(int setLevel)
    {
        basicDataInt["tapAttackLevel"] = setLevel;
    }

    // 広告OFF

    public static bool IsAdOff()
    {
        return basicDataBool["AdOff"];
    }

    public static void SetAdOff(bool setFlag)
    {
        basicDataBool["AdOff"] = setFlag;
    }

    // お知らせの確認状態

    public static int GetCheckNoticeId()
    {
        return basicDataInt["lastCheckNoticeId"];
    }

    public static void SetCheckNoticeId(int noticeId)
    {
        basicDataInt["lastCheckNoticeId"] = noticeId;
    }

    // エフェクトを出すかどうか（デフォルト）

    public static bool Setting_IsEffectEnable()
    {
        // The key is stored as spelled here; the first boot writes true, so effects start enabled.
        return basicDataBool["effectEnambe"];
    }

    public static void Setting_SetEffectEnable(bool setFlag)
    {
        basicDataBool["effectEnambe"] = setFlag;
    }

    /// <summary>
    /// チュートリアルが見ているかどうかを返す
    /// 配列なんてないんで、注意して使ってね☆
    /// </summary>
    /// <returns><c>true</c>, if tutorial viewed? <c>false</c> otherwise.</returns>
    /// <param name="tutorialId">Tutorial identifier.</param>
    public static bool IsTutorialViewed(string tutorialId)
    {
        // Tutorial ids are free-form strings added to a key prefix, so any new id works without
        // declaring it.
        return basicDataBool["tutorialViewed_" + tutorialId];
    }

    public static void SetTutorialViewed(string tutorialId, bool setFlag)
    {
        basicDataBool["tutorialViewed_" + tutorialId] = setFlag;
    }

    // キャンペーン等含むチュートリアルのステップ保存用
    public static int GetTutorialStep(string tutorialName)
    {
        return basicDataInt["tutorialStep_" + tutorialName];
    }

    public static void SetTutorialStep(string tutorialName, int setStep)
    {
        basicDataInt["tutorialStep_" + tutorialName] = setStep;
    }

    // キャンペーン用
    public static bool IsCampaignPopupViewed(int campaignId)
    {
        return basicDataBool["campaignPopupViewed_" + campaignId];
    }

    public static void SetCampaignPopupViewed(int campaignId, bool flag)
    {
        basicDataBool["campaignPopupViewed_" + campaignId] = flag;
    }

    /// <summary>
    /// AdMob広告視聴記録用
    /// </summary>
    /// <returns>The last movie ad view time.</returns>
    public static int GetLastMovieAdViewTime()
    {
        return basicDataInt["LastMovieAdViewTime"];
    }

    public static void SetLastMovieAdViewTime(int setTime)
    {
        basicDataInt["LastMovieAdViewTime"] = setTime;
    }

    public static bool IsMovieAdBoostReady()
    {
        return basicDataBool["IsMovieAdBoostReady"];
    }

    public static void SetMovieAdBoostReady(bool flag)
    {
        basicDataBool["IsMovieAdBoostReady"] = flag;
    }


    ///////////////////////// デバッグ用 /////////////////////////

    // UnityEditorには自動設定済み。これが使われることがないように
    public static void AllDataReset()
    {
        // Does nothing unless debug is enabled.
        if (Debug.isEnableDebug == false) return;

        // Clears both Unity's PlayerPrefs and the PreviewLabs.PlayerPrefs store, then flushes the
        // latter before quitting.
        UnityEngine.PlayerPrefs.DeleteAll();
        PreviewLabs.PlayerPrefs.SetString("dummy", string.Empty);
        PreviewLabs.PlayerPrefs.DeleteAll();
        PreviewLabs.PlayerPrefs.Flush();

        Application.Quit();
    }

    public static void Member19()
    {
        // Fills only the empty slots among 1 to 19 and leaves existing characters in place.
        if (girlList[1] == string.Empty || girlList[1] == null) girlList[1] = "PrKyouka";
        if (girlList[2] == string.Empty || girlList[2] == null) girlList[2] = "PrCharlotte";
        if (girlList[3] == string.Empty || girlList[3] == null) girlList[3] = "DevilManami";
        if (girlList[4] == string.Empty || girlList[4] == null) girlList[4] = "PrManami";
        if (girlList[5] == string.Empty || girlList[5] == null) girlList[5] = "BlackPrincess";
        if (girlList[6] == string.Empty || girlList[6] == null) girlList[6] = "Aviaura";
        if (girlList[7] == string.Empty || girlList[7] == null) girlList[7] = "MagicianLily";
        if (girlList[8] == string.Empty || girlList[8] == null) girlList[8] = "MagicianSophia";
        if (girlList[9] == string.Empty || girlList[9] == null) girlList[9] = "MagicianReira";
        if (girlList[10] == string.Empty || girlList[10] == null) girlList[10] = "MagicianMary";
        if (girlList[11] == string.Empty || girlList[11] == null) girlList[11] = "Abery";
        if (girlList[12] == string.Empty || girlList[12] == null) girlList[12] = "MagicianEva";
        if (girlList[13] == string.Empty || girlList[13] == null) girlList[13] = "MagicianRuka";
        if (girlList[14] == string.Empty || girlList[14] == null) girlList[14] = "KashiwabaraYuuri";
        if (girlList[15] == string.Empty || girlList[15] == null) girlList[15] = "ShiroishiMahiro";
        if (girlList[16] == string.Empty || girlList[16] == null) girlList[16] = "Lyra";
        if (girlList[17] == string.Empty || girlList[17] == null) girlList[17] = "Rosmarinus";
        if (girlList[18] == string.Empty || girlList[18] == null) girlList[18] = "BathKyouka";
        if (girlList[19] == string.Empty || girlList[19] == null) girlList[19] = "AngelKyouka";

        // The party is overwritten so slot i points at girlList slot i, whatever was there before.
        for (int i = 1; i <= 19; i++)
        {
            battleMember[i] = i;
        }
        GirlController.MakeSpriteCache();
    }

    /// <summary>
    /// 滞在時間で作業を例外処理させるためのショートカット用の
    /// 30分前ぽくしちゃうやつ
    /// </summary>       
    public static void Debug_30minutes()
    {
        // The battle stay time is moved back only when it was already set, so an unset time stays
        // 0.
        if (basicDataInt["battleSceneStayTime"] != 0)
        {
            basicDataInt["battleSceneStayTime"] = LGS.Time.GetUnixTime() - 1800;
        }

        farmDataInt["farmSceneStayTime"] = LGS.Time.GetUnixTime() - 1800;

        Dictionary<string, FarmSetting.ShopSettingBase> dic = FarmSetting.GetAllShopSetting();
        foreach (KeyValuePair<string, FarmSetting.ShopSettingBase> pair in dic)
        {
            // Only shops that are built and have a restart time are moved back 1800 seconds; the
            // others keep 0.
            if (Farm_GetShopLevel(pair.Key) == 0) continue;

            if (Farm_GetShopRestartTime(pair.Key) == 0) continue;

            Farm_SetShopRestartTime(pair.Key, Farm_GetShopRestartTime(pair.Key) - 1800);
        }

        // The train restart time is set to 1800 seconds ago even if it was never set.
        farmDataInt["trainRestartTime"] = LGS.Time.GetUnixTime() - 1800;

        // Returns to the title scene so the changed times are read again on the way back in.
        Control.ChangeScene("TitleScene", "Layout_Title", false);
    }

}
