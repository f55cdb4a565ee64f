/*
 * Holds the farm's giant-mushroom data in static tables and draws a mushroom from one group by
 * weighted lottery. The purchase tables are keyed 1 to 3, the same values that appear as groupId
 * in the mushroom table. LotBigMashroom sums the growOdds of one group and walks that group again
 * to turn a random point into an id. GetRealBigMashroomData turns such an id into a detached copy
 * of its entry. Nothing here changes the tables at runtime.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 牧場での巨大キノコ設定
 **/
public class BigMashroomSetting {

	/// <summary>
	/// One entry of the mushroom table. Its id matches its dictionary key in every shown entry.
	/// growOdds is a relative weight within its group, not a percentage.
	/// </summary>
	public class BigMashroomSettingBase {
		// どのグループか
		public int groupId;
		// どれ か
		public int id;
		// 画像ファイル名
		public string imageFileName;
		// 成長確率
		public int growOdds;
		// 取得できるゴールドの倍率
		public float getGoldMagnification;
		// 飛び上がるコインの数
		public int flyingCoinCount;
	}

	// 購入可能な牧場レベル
	public static Dictionary<int, int> buyableFarmLevel = new Dictionary<int, int>(){
		{1, 7},
		{2, 13},
		{3, 1}
	};

	// 値段
	public static Dictionary<int, int> price = new Dictionary<int, int>(){
		{1, 10000},
		{2, 80000},
		{3, 800}
	};

	// 購入に使う通貨
	public static Dictionary<int, string> buyType = new Dictionary<int, string>(){
		{1, "gold"},
		{2, "gold"},
		{3, "dia"}
	};

	// キノコの設定
	public static Dictionary<int, BigMashroomSettingBase> bigMashroomSettings = new Dictionary<int, BigMashroomSettingBase>(){
		{1, new BigMashroomSettingBase(){
				groupId = 1,
				id = 1,
				imageFileName = "BigMushroom_1",
				growOdds = 30,
				getGoldMagnification = 56f,
				flyingCoinCount = 7
			}
		},
		{2, new BigMashroomSettingBase(){
				groupId = 1,
				id = 2,
				imageFileName = "BigMushroom_2",
				growOdds = 20,
				getGoldMagnification = 112f,
				flyingCoinCount = 13
			}
		},
		{3, new BigMashroomSettingBase(){
				groupId = 1,
				id = 3,
				imageFileName = "BigMushroom_3",
				growOdds = 40,
				getGoldMagnification = 50.4f,
				flyingCoinCount = 6
			}
		},
		{4, new BigMashroomSettingBase(){
				groupId = 1,
				id = 4,
				imageFileName = "BigMushroom_4",
				growOdds = 40,
				getGoldMagnification = 50.4f,
				flyingCoinCount = 6
			}
		},
		{5, new BigMashroomSettingBase(){
				groupId = 1,
				id = 5,
				imageFileName = "BigMushroom_5",
				growOdds = 30,
				getGoldMagnification = 56f,
				flyingCoinCount = 7
			}
		},
		{6, new BigMashroomSettingBase(){
				groupId = 1,
				id = 6,
				imageFileName = "BigMushroom_6",
				growOdds = 30,
				getGoldMagnification = 56f,
				flyingCoinCount = 7
			}
		},
		{7, new BigMashroomSettingBase(){
				groupId = 1,
				id = 7,
				imageFileName = "BigMushroom_7",
				growOdds = 20,
				getGoldMagnification = 112f,
				flyingCoinCount = 13
			}
		},
		{8, new BigMashroomSettingBase(){
				groupId = 1,
				id = 8,
				imageFileName = "BigMushroom_8",
				growOdds = 200,
				getGoldMagnification = 42f,
				flyingCoinCount = 5
			}
		},
		{9, new BigMashroomSettingBase(){
				groupId = 1,
				id = 9,
				imageFileName = "BigMushroom_9",
				growOdds = 20,
				getGoldMagnification = 112f,
				flyingCoinCount = 13
			}
		},
		{10, new BigMashroomSettingBase(){
				groupId = 1,
				id = 10,
				imageFileName = "BigMushroom_10",
				growOdds = 30,
				getGoldMagnification = 50.4f,
				flyingCoinCount = 6
			}
		},
		{11, new BigMashroomSettingBase(){
				groupId = 2,
				id = 11,
				imageFileName = "BigMushroom_11",
				growOdds = 30,
				getGoldMagnification = 56f,
				flyingCoinCount = 7
			}
		},
		{12, new BigMashroomSettingBase(){
				groupId = 2,
				id = 12,
				imageFileName = "BigMushroom_12",
				growOdds = 30,
				getGoldMagnification = 50f,
				flyingCoinCount = 13
			}
		},
		{13, new BigMashroomSettingBase(){
				groupId = 2,
				id = 13,
				imageFileName = "BigMushroom_13",
				growOdds = 40,
				getGoldMagnification = 50f,
				flyingCoinCount = 6
			}
		},
		{14, new BigMashroomSettingBase(){
				groupId = 2,
				id = 14,
				imageFileName = "BigMushroom_14",
				growOdds = 40,
				getGoldMagnification = 50f,
				flyingCoinCount = 6
			}
		},
		{15, new BigMashroomSettingBase(){
				groupId = 2,
				id = 15,
				imageFileName = "BigMushroom_15",
				growOdds = 3,
				getGoldMagnification = 700f,
				flyingCoinCount = 100
			}
		},
		{16, new BigMashroomSettingBase(){
				groupId = 2,
				id = 16,
				imageFileName = "BigMushroom_16",
				growOdds = 30,
				getGoldMagnification = 56f,
				flyingCoinCount = 7
			}
		},
		{17, new BigMashroomSettingBase(){
				groupId = 2,
				id = 17,
				imageFileName = "BigMushroom_17",
				growOdds = 20,
				getGoldMagnification = 112f,
				flyingCoinCount = 13
			}
		},
		{18, new BigMashroomSettingBase(){
				groupId = 2,
				id = 18,
				imageFileName = "BigMushroom_18",
				growOdds = 200,
				getGoldMagnification = 42f,
				flyingCoinCount = 5
			}
		},
		{19, new BigMashroomSettingBase(){
				groupId = 2,
				id = 19,
				imageFileName = "BigMushroom_19",
				growOdds = 20,
				getGoldMagnification = 112f,
				flyingCoinCount = 13
			}
		},
		{20, new BigMashroomSettingBase(){
				groupId = 2,
				id = 20,
				imageFileName = "BigMushroom_20",
				growOdds = 30,
				getGoldMagnification = 50f,
				flyingCoinCount = 6
			}
		},

		{21, new BigMashroomSettingBase(){
				groupId = 3,
				id = 21,
				imageFileName = "BigMushroom_21",
				growOdds = 30,
				getGoldMagnification = 84f,
				flyingCoinCount = 7
			}
		},
		{22, new BigMashroomSettingBase(){
				groupId = 3,
				id = 22,
				imageFileName = "BigMushroom_22",
				growOdds = 20,
				getGoldMagnification = 168f,
				flyingCoinCount = 13
			}
		},
		{23, new BigMashroomSettingBase(){
				groupId = 3,
				id = 23,
				imageFileName = "BigMushroom_23",
				growOdds = 40,
				getGoldMagnification = 75.6f,
				flyingCoinCount = 6
			}
		},
		{24, new BigMashroomSettingBase(){
				groupId = 3,
				id = 24,
				imageFileName = "BigMushroom_24",
				growOdds = 40,
				getGoldMagnification = 75.6f,
				flyingCoinCount = 6
			}
		},
		{25, new BigMashroomSettingBase(){
				groupId = 3,
				id = 25,
				imageFileName = "BigMushroom_25",
				growOdds = 30,
				getGoldMagnification = 84f,
				flyingCoinCount = 7
			}
		},
		{26, new BigMashroomSettingBase(){
				groupId = 3,
				id = 26,
				imageFileName = "BigMushroom_26",
				growOdds = 30,
				getGoldMagnification = 84f,
				flyingCoinCount = 7
			}
		},
		{27, new BigMashroomSettingBase(){
				groupId = 3,
				id = 27,
				imageFileName = "BigMushroom_27",
				growOdds = 20,
				getGoldMagnification = 168f,
				flyingCoinCount = 13
			}
		},
		{28, new BigMashroomSettingBase(){
				groupId = 3,
				id = 28,
				imageFileName = "BigMushroom_28",
				growOdds = 30,
				getGoldMagnification = 63f,
				flyingCoinCount = 5
			}
		},
		{29, new BigMashroomSettingBase(){
				groupId = 3,
				id = 29,
				imageFileName = "BigMushroom_29",
				growOdds = 50,
				getGoldMagnification = 168f,
				flyingCoinCount = 13
			}
		},
		{30, new BigMashroomSettingBase(){
				groupId = 3,
				id = 30,
				imageFileName = "BigMushroom_30",
				growOdds = 50,
				getGoldMagnification = 75.6f,
				flyingCoinCount = 6
			}
		},
	};
	
	/**
	 * 抽選
	 **/
	public static int LotBigMashroom (int groupId) {

		// The group's total weight. For group 1 this is 30+20+40+40+30+30+20+200+20+30 = 460;
		// group 2 gives 443 and group 3 gives 340.
		int totalPoint = 0;
		// Entries of other groups are skipped, so the weights in one group never affect another
		// group's draw.
		foreach (KeyValuePair<int, BigMashroomSettingBase> pair in bigMashroomSettings) {
			// グループが異なるときは確率を足さない
			if (pair.Value.groupId != groupId) continue;
			// Each entry adds its weight, so the 200-weight entries (ids 8 and 18) win far more
			// often than the 3-weight id 15.
			totalPoint += pair.Value.growOdds;
		}
		// Unity's integer Random.Range excludes its upper bound, so the +1 makes the draw run from
		// 1 to totalPoint inclusive. Each unit of weight then maps to exactly one entry.
		int lotPoint = Random.Range(1, totalPoint + 1);
		// The second pass must visit the group's entries in the same order as the first, which is
		// the dictionary's enumeration order, so that the ranges line up.
		foreach (KeyValuePair<int, BigMashroomSettingBase> pair in bigMashroomSettings) {
			// グループが異なるときは確率で減らさない
			if (pair.Value.groupId != groupId) continue;

			// This subtracts cumulative weight. For example, in group 1 with lotPoint 55, id 1
			// leaves 25, id 2 leaves 5, and id 3 leaves -35.
			lotPoint -= pair.Value.growOdds;
			// Using <= instead of < means that a draw landing exactly on a range's upper edge
			// belongs to that entry. For instance, a lotPoint of 30 goes to id 1 and not to id 2.
			if (lotPoint <= 0) {
				// 確率が0以下になった ＝ そのガチャの当選番号
				return pair.Value.id;
			}
		}

		return bigMashroomSettings[0].id;
	}

	/**
	 * idで指定されたキノコ情報を返す
	 **/
	public static BigMashroomSettingBase GetRealBigMashroomData (int bigMashroomId) {
		// Builds a fresh object so callers can change the result without altering the shared
		// static table.
		BigMashroomSetting.BigMashroomSettingBase data = new BigMashroomSetting.BigMashroomSettingBase();
		// The Dictionary indexer throws KeyNotFoundException for an id outside 1 to 30.
		BigMashroomSetting.BigMashroomSettingBase originalData = bigMashroomSettings[bigMashroomId];
		data.groupId = originalData.groupId;
		// The id is taken from the argument rather than from the stored entry. The two agree for
		// every shown entry.
		data.id = bigMashroomId;
		data.imageFileName = originalData.imageFileName;
		data.growOdds = originalData.growOdds;
		data.getGoldMagnification = originalData.getGoldMagnification;
		data.flyingCoinCount = originalData.flyingCoinCount;
		return data;
	}
}
