/*
 * Builds runtime views of property settings: a base setting, indexed per level, plus the player's
 * stored level, becomes a RealPropertyData with current output and next-level upgrade info. Rank
 * bonuses and per-area property lists are read from static tables shared by this class.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class PropertySetting {


	public class RealPropertyData {
		public string id;
		public string propertyName;
		public int maxLevel;
		public int level;
		
		public int itemId;
		public int itemCountAtOneDay;
		public long goldAtOneDayMagnification;
		
		public bool enableLevelUp;
		public long nextLevelGoldAtOneDayMagnification;
		public int levelUpCost;
		
		public string bonusType;
		public float bonusValue;
	}

	public class PropertySettingBase {
		public string id;
		public string propertyName;
		public int itemId;
		public int itemCountAtOneDay;
		public long[] goldAtOneDayMagnification;
		public int[] price;
		public string bonusType;
		public float[] bonusValue;
	}

	//ランクボーナスの％を取得
	public static int getRankBonusPercent(int rank){
		if (rank <= 0) {
			return 0;
		}
		// The first entry whose key is at least rank wins, so the result depends on the order in
		// which rankBonus enumerates; a rank above every key gives 0.
		foreach (KeyValuePair<int,int> pair in rankBonus) {
			if(rank <= pair.Key){
				return pair.Value;
			}
		}
		return 0;
	}

	public static RealPropertyData GetRealPropertyData(PropertySettingBase baseSetting){
		RealPropertyData data = new RealPropertyData ();

		data.id = baseSetting.id;
		data.propertyName = baseSetting.propertyName;
		// Per-level arrays are indexed by level minus one, so level 0 means not owned and produces
		// nothing.
		data.maxLevel = baseSetting.goldAtOneDayMagnification.Length;

		// 農地のレベルを設定
		data.level = UserData.Farm_GetPropertyLevel(data.id);
		// 農地のアイテムID
		data.itemId = baseSetting.itemId;

		if(data.level > 0){
			data.itemCountAtOneDay = baseSetting.itemCountAtOneDay;
			data.goldAtOneDayMagnification = baseSetting.goldAtOneDayMagnification[data.level - 1];
		}else{
			data.itemCountAtOneDay = 0;
			data.goldAtOneDayMagnification = 0;
		}
		// With 3 levels, level 1 gives next output [1] and cost price[1], while level 3 leaves the
		// next-level fields at 0.
		if(baseSetting.goldAtOneDayMagnification.Length > data.level){
			data.enableLevelUp = true;
			data.nextLevelGoldAtOneDayMagnification = baseSetting.goldAtOneDayMagnification[data.level];
			data.levelUpCost = baseSetting.price[data.level];
		}else{
			data.enableLevelUp = false;
		}


		return data;
	}

	public static Dictionary<string, PropertySettingBase[]> PropertyListByArea(string areaName)
	{
		if (!girlBaseData.ContainsKey (areaName)) {
			// A missing area gets a fresh empty dictionary that is not stored in girlBaseData.
			return new Dictionary<string, PropertySettingBase[]>();
		}
		return girlBaseData [areaName];
	}
}
