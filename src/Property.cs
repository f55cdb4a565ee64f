/*
 * Sums per-facility settings over every area and station in PropertySetting.areaList into rewards
 * for one train cycle. Gold is totalled and item counts are grouped by item id, then both are
 * scaled from a daily rate to a 300-second cycle. A lazily built per-station cache records whether
 * every facility at a station has a nonzero level. TrainGetGold and TrainGetItem share two static
 * scratch fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class Property{

	/// <summary>
	/// Only KaishimeFlagCaching adds entries, and it replaces the whole dictionary each time it
	/// runs.
	/// </summary>
	private static Dictionary<string,bool> kaishimeFlagCache = new Dictionary<string, bool>();
	/// <summary>
	/// Both reward methods overwrite these fields for each facility, so after a call they hold the
	/// last facility processed.
	/// </summary>
	static PropertySetting.RealPropertyData realPropertyData_temp;
	static long getGold_temp;
	/// <summary>
	/// トレインボーナスの計算を行います。
	/// </summary>
	public static long TrainGetGold(){
		//１周期（300秒）で取得できる金額
		long getGoldSum = 0;

		//エリア別に処理をまわす
		foreach (string areaName in PropertySetting.areaList) {
			
			Dictionary<string, PropertySetting.PropertySettingBase[]> targetArea = PropertySetting.PropertyListByArea (areaName);
			//駅別に処理をまわす
			foreach (KeyValuePair<string, PropertySetting.PropertySettingBase[]> keyValue in targetArea) {
				//施設別に処理をまわす
				foreach (PropertySetting.PropertySettingBase s in keyValue.Value) {
					//レベル0の施設は対象外
					realPropertyData_temp = PropertySetting.GetRealPropertyData(s);
					if (realPropertyData_temp.level == 0)
						continue;
					// trainBase is cut to one decimal before multiplying. With 1.25, (long)(12.5)
					// gives 12, so a daily 1000 becomes 1000*12/10 = 1200.
					getGold_temp = realPropertyData_temp.goldAtOneDayMagnification
							   * (long)(Layout_Farm.farmLevelSetting.trainBase * 10) / 10;

					// Without the flag, GetAddBonusGold returns the value unchanged, so the
					// 300/86400 scaling happens once, on the total below.
					getGoldSum += GetAddBonusGold(keyValue.Key, getGold_temp);
				}
			}
		}

        //列車演出サイクルに合わせて取得金額を調整
        return (long)(getGoldSum * 300d / 86400d);
	}

    /// <summary>
    /// アイテムの計算を行います。
    /// </summary>
	public static Dictionary<int,int> TrainGetItem(){
		//１周期（300秒）で取得できる個数
		Dictionary<int,int> trainItemList = new Dictionary<int, int> ();
		//1日あたりのアイテム構成
		Dictionary<int, int> itemList1DayTemp = new Dictionary<int, int>();
		//エリア別に処理をまわす
		foreach (string areaName in PropertySetting.areaList) {

			Dictionary<string, PropertySetting.PropertySettingBase[]> targetArea = PropertySetting.PropertyListByArea (areaName);
			//駅別に処理をまわす
			foreach (KeyValuePair<string, PropertySetting.PropertySettingBase[]> keyValue in targetArea) {
				//施設別に処理をまわす
				foreach (PropertySetting.PropertySettingBase s in keyValue.Value) {
					//レベル0の施設は対象外
					realPropertyData_temp = PropertySetting.GetRealPropertyData(s); 
					if (realPropertyData_temp.level == 0)
						continue;

					//アイテムごとに1日あたりの個数を加算
					if (!itemList1DayTemp.ContainsKey(realPropertyData_temp.itemId))
						itemList1DayTemp [realPropertyData_temp.itemId] = 0;
					// Facilities that share an item id add into one daily total, even when they
					// are at different stations.
					itemList1DayTemp [realPropertyData_temp.itemId] += realPropertyData_temp.itemCountAtOneDay;
				}
			}
		}

        //1日あたりを列車演出サイクルに合わせて取得個数を調整
        foreach (KeyValuePair<int, int> kvp in itemList1DayTemp)
        {
            int itemCount = (int)(kvp.Value * 300d / 86400d);
            // The truncating cast drops items that yield under one per cycle. A daily 200 gives
            // 0.69, so nothing is added; 288 per day is needed for one.
            if (itemCount > 0)
                trainItemList[kvp.Key] = itemCount;
        }

        return trainItemList;
	}

	/// <summary>
	/// 金額を返します（指定時は列車演出サイクルに合わせて調整）
	/// </summary>
	public static long GetAddBonusGold(string stationName,long baseGold,bool trainCycleFlag=false){

		//列車演出サイクルに合わせて取得金額を調整
		if (trainCycleFlag) {
			baseGold = (long)(baseGold * 300d / 86400d);
		}

		return baseGold ;
	}

	/// <summary>
	/// 該当駅が３駅とも開始済みかどうか
	/// </summary>
	public static bool IsKaishime(string stationName){

		//キャッシュがあったらキャッシュを返す
		if (kaishimeFlagCache.ContainsKey(stationName))
			return kaishimeFlagCache [stationName];

		//キャッシュが無かったらキャッシュを生成して返す
		KaishimeFlagCaching ();
		// A name that matches no station is still missing after the rebuild, so this lookup throws
		// KeyNotFoundException.
		return kaishimeFlagCache [stationName];
	}

	/// <summary>
	/// 該当駅が３駅とも開始済みかどうかの配列をキャッシュします
	/// </summary>
	public static void KaishimeFlagCaching(){
		kaishimeFlagCache = new Dictionary<string, bool> ();
		//エリア別に処理をまわす
		foreach (string areaName in PropertySetting.areaList) {

			Dictionary<string, PropertySetting.PropertySettingBase[]> targetArea = PropertySetting.PropertyListByArea (areaName);
			//駅別に処理をまわす
			foreach (KeyValuePair<string, PropertySetting.PropertySettingBase[]> keyValue in targetArea) {
				
				// A station with no facilities stays true. Levels here come from UserData rather
				// than from GetRealPropertyData.
				bool kaishime = true;
				//施設別に処理をまわす
				foreach (PropertySetting.PropertySettingBase s in keyValue.Value) {
					//その駅で１つでもレベル0があったら開始フラグを折る
					if (UserData.Farm_GetPropertyLevel (s.id) == 0){
						kaishime = false;
						break;
					}
				}

				// If the same station name appears in a later area, its flag overwrites the
				// earlier one.
				kaishimeFlagCache [keyValue.Key] = kaishime;
			}
		}
	}

	/// <summary>
	/// レイドボスのランキングリスト
	/// ボス毎にキーが設定されていてリストで格納しています
	/// </summary>
	public static Dictionary<string,RaidBoss.RankingDataBase[]> rankingList = new Dictionary<string, RaidBoss.RankingDataBase[]>();
	
}
