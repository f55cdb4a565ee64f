/*
 * Holds the static tables that describe each character and the tuning values read alongside them.
 * These cover party size limits, drop and absence rates by rank, the weekly lineup, attack-cycle
 * multipliers by party size, limit-over level caps, and level-up cost and attack bases by tier. A
 * character's girlBaseData2 entry names its ranks and absenceTimeRank, which match the keys of the
 * rank tables, and its girlBaseData entry holds its display and image names under the same id. EX
 * characters have their own pair of tables, exGirlBaseData and exGirlBaseData2, keyed by their own
 * ids. Static field initializers fill the tables in textual order, and a few further static fields
 * start at zero, null or empty and hold state shared across the whole class.
 */
using System.Collections.Generic;

public partial class GirlSetting
{
	/// <summary>
	/// This and the next two values are const, so each is copied into any assembly that reads it
	/// when that assembly compiles, and changing one means recompiling those readers too.
	/// </summary>
	public const int MaxGirlListIndex = 200;

	/// <summary>
	/// Equals the highest key in battleMemberCountAttackCycleMagnification, which has one entry for
	/// every size from 1 to 25. Raising this limit without adding keys there leaves the larger
	/// sizes with no entry, and the Dictionary indexer throws KeyNotFoundException for a missing
	/// key.
	/// </summary>
	public const int MaxBattleMemberCount = 25;

	/// <summary>
	/// Six less than MaxBattleMemberCount, and also the largest party size that still maps to the
	/// 1.5 magnification.
	/// </summary>
	public const int MaxBattleMemberCountWithOutExCharacter = 19;

	/// <summary>
	/// A public static field, not a const: it starts at 1, any code can reassign it at run time,
	/// and every reader in the process then sees the new value.
	/// </summary>
	public static int rockOnItem = 1;

	/// <summary>
	/// "S" is a key in dropItemCycleCountSetting and in both absence-item tables, so it must stay
	/// one of their keys or an indexer lookup by it throws KeyNotFoundException.
	/// </summary>
	public static string exCharacterDropItemRank = "S";

	/// <summary>
	/// Copies the C, B, A and S entries of BaseItemListForItemList.RANK_QUALITY once, during this
	/// class's static initialization. The values are ints, so later changes to RANK_QUALITY do not
	/// reach this table. If RANK_QUALITY lacks any of the four keys, the indexer throws while
	/// initializing and the class fails to load with a TypeInitializationException.
	/// </summary>
	public static Dictionary<string, int> dropItemCycleCountSetting = new Dictionary<string, int>
	{
		{
			"C",
			BaseItemListForItemList.RANK_QUALITY["C"]
		},
		{
			"B",
			BaseItemListForItemList.RANK_QUALITY["B"]
		},
		{
			"A",
			BaseItemListForItemList.RANK_QUALITY["A"]
		},
		{
			"S",
			BaseItemListForItemList.RANK_QUALITY["S"]
		}
	};

	/// <summary>
	/// This table and the two absence-item tables below are keyed by a character's absenceTimeRank
	/// in girlBaseData2, one of the same nine string ids (a lineup character has its own id). The
	/// two item tables also hold "S", the exCharacterDropItemRank by which EX characters read them.
	/// Add or remove an id in all three together. Values are in seconds: 14400 is 4 hours.
	/// </summary>
	private static Dictionary<string, int> absenceTimeSecondSetting = new Dictionary<string, int>
	{
		{
			"1",
			14400
		},
		{
			"2",
			14400
		},
		{
			"3",
			26400
		},
		{
			"9",
			115200
		},
		{
			"10",
			136800
		},
		{
			"14",
			136800
		},
		{
			"28",
			244800
		},
		{
			"29",
			244800
		},
		{
			"37",
			255600
		}
	};

	/// <summary>
	/// Read beside absenceTimeSecondSetting, rank "28" has 244800 / 60 = 4080 minutes, and 4080 ×
	/// 0.011 comes to about 44.88, its entry in absenceItemMaxSetting. The other ranks do not line
	/// up this way: rank "1" gives 240 × 0.0022 = 0.528 against a maximum of 1.6.
	/// </summary>
	private static Dictionary<string, float> absenceItemAt1MinutesSetting = new Dictionary<string, float>
	{
		{
			"1",
			0.0022f
		},
		{
			"2",
			0.0022f
		},
		{
			"3",
			0.004f
		},
		{
			"9",
			0.0055f
		},
		{
			"10",
			0.0065f
		},
		{
			"14",
			0.0065f
		},
		{
			"28",
			0.011f
		},
		{
			"29",
			0.011f
		},
		{
			"37",
			0.012f
		},
		{
			"S",
			0.012f
		}
	};

	/// <summary>
	/// Values come in equal pairs that follow the rate table: "1" and "2" share 1.6, "10" and "14"
	/// share 17.76, "28" and "29" share 44.88, and "37" and "S" share 51.84. They are floats, so a
	/// maximum need not be a whole number.
	/// </summary>
	private static Dictionary<string, float> absenceItemMaxSetting = new Dictionary<string, float>
	{
		{
			"1",
			1.6f
		},
		{
			"2",
			1.6f
		},
		{
			"3",
			5.04f
		},
		{
			"9",
			15.84f
		},
		{
			"10",
			17.76f
		},
		{
			"14",
			17.76f
		},
		{
			"28",
			44.88f
		},
		{
			"29",
			44.88f
		},
		{
			"37",
			51.84f
		},
		{
			"S",
			51.84f
		}
	};

	/// <summary>
	/// Keys are the days of the week 0 (Sunday) to 6, as DayOfWeek gives them. Every id listed must
	/// also exist in girlBaseData and girlBaseData2.
	/// </summary>
	private static Dictionary<int, string[]> addCharacterListSetting = new Dictionary<int, string[]>
	{
		{
			0,
			new string[5] { "28", "29", "10", "14", "37" }
		},
		{
			1,
			new string[5] { "28", "29", "9", "10", "14" }
		},
		{
			2,
			new string[5] { "28", "29", "1", "9", "10" }
		},
		{
			3,
			new string[5] { "28", "29", "1", "2", "10" }
		},
		{
			4,
			new string[5] { "28", "29", "1", "2", "3" }
		},
		{
			5,
			new string[5] { "28", "29", "10", "14", "37" }
		},
		{
			6,
			new string[5] { "28", "29", "9", "10", "14" }
		}
	};

	/// <summary>
	/// Keyed by every party size 1 to 25. Each value holds for the sizes up to its own: 1.5 up to
	/// 19, 1.78 up to 23, and 1.9 for 24 and 25.
	/// </summary>
	public static Dictionary<int, float> battleMemberCountAttackCycleMagnification = new Dictionary<int, float>
	{
		{
			1,
			1.5f
		},
		{
			2,
			1.5f
		},
		{
			3,
			1.5f
		},
		{
			4,
			1.5f
		},
		{
			5,
			1.5f
		},
		{
			6,
			1.5f
		},
		{
			7,
			1.5f
		},
		{
			8,
			1.5f
		},
		{
			9,
			1.5f
		},
		{
			10,
			1.5f
		},
		{
			11,
			1.5f
		},
		{
			12,
			1.5f
		},
		{
			13,
			1.5f
		},
		{
			14,
			1.5f
		},
		{
			15,
			1.5f
		},
		{
			16,
			1.5f
		},
		{
			17,
			1.5f
		},
		{
			18,
			1.5f
		},
		{
			19,
			1.5f
		},
		{
			20,
			1.78f
		},
		{
			21,
			1.78f
		},
		{
			22,
			1.78f
		},
		{
			23,
			1.78f
		},
		{
			24,
			1.9f
		},
		{
			25,
			1.9f
		}
	};

	/// <summary>
	/// Starts at 0. Every list in dropItemSetting has odds that add up to 100: 100 for level 1, 60
	/// + 40 for level 2, and 50 + 30 + 20 for level 3.
	/// </summary>
	private static int oddsTotal = 0;

	/// <summary>
	/// Starts at 0, as a single static value shared by every caller of the class.
	/// </summary>
	private static int oddsRand = 0;

	/// <summary>
	/// Has the same element type as the lists in dropItemSetting and starts null, so it must be
	/// assigned a list before any Count, indexer or foreach on it, or a NullReferenceException
	/// follows.
	/// </summary>
	private static List<DropItemSettingBase> dropItemTable = null;

	/// <summary>
	/// Starts null and has to be assigned a new list before Add or Count is used on it. In
	/// girlBaseData, each character's imageFileName equals its imageTextureName, so either field
	/// gives the same name.
	/// </summary>
	private static List<string> girlImageNameList = null;

	/// <summary>
	/// Starts null. girlBaseData2 and girlBaseData each hold the same 14 ids: five named characters
	/// and the nine lineup ids. The EX id "ExKyouka" appears only in exGirlBaseData and
	/// exGirlBaseData2.
	/// </summary>
	private static string[] GetAllGirlIdList_cache = null;

	/// <summary>
	/// Every character id the game names: the two starting characters, the paid-pack and login
	/// bonus characters, and the ids of the daily lineup in addCharacterListSetting. An id must be
	/// in both this table and girlBaseData; price needs at least two entries (index 1 is read).
	/// </summary>
	private static Dictionary<string, GirlSettingBase2> girlBaseData2 = new Dictionary<string, GirlSettingBase2>
	{
		{ "PrKyouka", new GirlSettingBase2 { attackPerSecondBase = 1000, attackCycleSecond = 1f, attackCount = 1,
			levelUpCostRank = "C", attackPerSecondRank = "C", absenceTimeRank = "1", dropItemRank = "C",
			priceType = FirstPriceType.Gold, price = new int[] { 0, 1000 } } },
		{ "PrSakura", new GirlSettingBase2 { attackPerSecondBase = 1000, attackCycleSecond = 1f, attackCount = 1,
			levelUpCostRank = "C", attackPerSecondRank = "C", absenceTimeRank = "1", dropItemRank = "C",
			priceType = FirstPriceType.Gold, price = new int[] { 0, 1000 } } },
		{ "TrainidolSakura", new GirlSettingBase2 { attackPerSecondBase = 5000, attackCycleSecond = 1f, attackCount = 1,
			levelUpCostRank = "S", attackPerSecondRank = "S", absenceTimeRank = "37", dropItemRank = "S",
			priceType = FirstPriceType.Dia, price = new int[] { 0, 500 } } },
		{ "TrainidolKyouka", new GirlSettingBase2 { attackPerSecondBase = 5000, attackCycleSecond = 1f, attackCount = 1,
			levelUpCostRank = "S", attackPerSecondRank = "S", absenceTimeRank = "37", dropItemRank = "S",
			priceType = FirstPriceType.Dia, price = new int[] { 0, 500 } } },
		{ "CandySakura", new GirlSettingBase2 { attackPerSecondBase = 3000, attackCycleSecond = 1f, attackCount = 1,
			levelUpCostRank = "A", attackPerSecondRank = "A", absenceTimeRank = "9", dropItemRank = "A",
			priceType = FirstPriceType.Dia, price = new int[] { 0, 300 } } },
		{ "1", new GirlSettingBase2 { attackPerSecondBase = 1000, attackCycleSecond = 1f, attackCount = 1,
			levelUpCostRank = "C", attackPerSecondRank = "C", absenceTimeRank = "1", dropItemRank = "C",
			priceType = FirstPriceType.Gold, price = new int[] { 0, 1000 } } },
		{ "2", new GirlSettingBase2 { attackPerSecondBase = 1000, attackCycleSecond = 1f, attackCount = 1,
			levelUpCostRank = "C", attackPerSecondRank = "C", absenceTimeRank = "2", dropItemRank = "C",
			priceType = FirstPriceType.Gold, price = new int[] { 0, 2000 } } },
		{ "3", new GirlSettingBase2 { attackPerSecondBase = 1000, attackCycleSecond = 1f, attackCount = 1,
			levelUpCostRank = "C", attackPerSecondRank = "C", absenceTimeRank = "3", dropItemRank = "C",
			priceType = FirstPriceType.Gold, price = new int[] { 0, 3000 } } },
		{ "9", new GirlSettingBase2 { attackPerSecondBase = 2000, attackCycleSecond = 1f, attackCount = 1,
			levelUpCostRank = "B", attackPerSecondRank = "B", absenceTimeRank = "9", dropItemRank = "B",
			priceType = FirstPriceType.Gold, price = new int[] { 0, 10000 } } },
		{ "10", new GirlSettingBase2 { attackPerSecondBase = 2000, attackCycleSecond = 1f, attackCount = 1,
			levelUpCostRank = "B", attackPerSecondRank = "B", absenceTimeRank = "10", dropItemRank = "B",
			priceType = FirstPriceType.Gold, price = new int[] { 0, 20000 } } },
		{ "14", new GirlSettingBase2 { attackPerSecondBase = 2000, attackCycleSecond = 1f, attackCount = 1,
			levelUpCostRank = "B", attackPerSecondRank = "B", absenceTimeRank = "14", dropItemRank = "B",
			priceType = FirstPriceType.Gold, price = new int[] { 0, 30000 } } },
		{ "28", new GirlSettingBase2 { attackPerSecondBase = 5000, attackCycleSecond = 1f, attackCount = 1,
			levelUpCostRank = "S", attackPerSecondRank = "S", absenceTimeRank = "28", dropItemRank = "S",
			priceType = FirstPriceType.Dia, price = new int[] { 0, 500 } } },
		{ "29", new GirlSettingBase2 { attackPerSecondBase = 5000, attackCycleSecond = 1f, attackCount = 1,
			levelUpCostRank = "S", attackPerSecondRank = "S", absenceTimeRank = "29", dropItemRank = "S",
			priceType = FirstPriceType.Dia, price = new int[] { 0, 500 } } },
		{ "37", new GirlSettingBase2 { attackPerSecondBase = 3000, attackCycleSecond = 1f, attackCount = 1,
			levelUpCostRank = "A", attackPerSecondRank = "A", absenceTimeRank = "37", dropItemRank = "A",
			priceType = FirstPriceType.Gold, price = new int[] { 0, 100000 } } }
	};

	/// <summary>
	/// In every entry, iconTextureName is imageTextureName followed by "_Icon", and imageFileName
	/// equals imageTextureName. Named characters use their own id as the texture name, while lineup
	/// ids use "Girl_" plus the id, so id "10" gives Girl_10 and Girl_10_Icon. attackEffectName is
	/// the one field that follows no pattern.
	/// </summary>
	private static Dictionary<string, GirlSettingBase> girlBaseData = new Dictionary<string, GirlSettingBase>
	{
		{ "PrKyouka", new GirlSettingBase { name = "プリンセスキョウカ", imageTextureName = "PrKyouka",
			iconTextureName = "PrKyouka_Icon", imageFileName = "PrKyouka", attackEffectName = "princessKyoka_01" } },
		{ "PrSakura", new GirlSettingBase { name = "プリンセスサクラ", imageTextureName = "PrSakura",
			iconTextureName = "PrSakura_Icon", imageFileName = "PrSakura", attackEffectName = "princessSakura_01" } },
		{ "TrainidolSakura", new GirlSettingBase { name = "トレインアイドルサクラ", imageTextureName = "TrainidolSakura",
			iconTextureName = "TrainidolSakura_Icon", imageFileName = "TrainidolSakura", attackEffectName = "idol_magican" } },
		{ "TrainidolKyouka", new GirlSettingBase { name = "トレインアイドルキョウカ", imageTextureName = "TrainidolKyouka",
			iconTextureName = "TrainidolKyouka_Icon", imageFileName = "TrainidolKyouka", attackEffectName = "trainkyouka" } },
		{ "CandySakura", new GirlSettingBase { name = "キャンディサクラ", imageTextureName = "CandySakura",
			iconTextureName = "CandySakura_Icon", imageFileName = "CandySakura", attackEffectName = "CandySakura" } },
		{ "1", new GirlSettingBase { name = "キャラクター1", imageTextureName = "Girl_1",
			iconTextureName = "Girl_1_Icon", imageFileName = "Girl_1", attackEffectName = "fire01" } },
		{ "2", new GirlSettingBase { name = "キャラクター2", imageTextureName = "Girl_2",
			iconTextureName = "Girl_2_Icon", imageFileName = "Girl_2", attackEffectName = "thunder01" } },
		{ "3", new GirlSettingBase { name = "キャラクター3", imageTextureName = "Girl_3",
			iconTextureName = "Girl_3_Icon", imageFileName = "Girl_3", attackEffectName = "hammer01" } },
		{ "9", new GirlSettingBase { name = "キャラクター9", imageTextureName = "Girl_9",
			iconTextureName = "Girl_9_Icon", imageFileName = "Girl_9", attackEffectName = "wind_anime" } },
		{ "10", new GirlSettingBase { name = "キャラクター10", imageTextureName = "Girl_10",
			iconTextureName = "Girl_10_Icon", imageFileName = "Girl_10", attackEffectName = "sword01" } },
		{ "14", new GirlSettingBase { name = "キャラクター14", imageTextureName = "Girl_14",
			iconTextureName = "Girl_14_Icon", imageFileName = "Girl_14", attackEffectName = "spear03" } },
		{ "28", new GirlSettingBase { name = "キャラクター28", imageTextureName = "Girl_28",
			iconTextureName = "Girl_28_Icon", imageFileName = "Girl_28", attackEffectName = "magical01" } },
		{ "29", new GirlSettingBase { name = "キャラクター29", imageTextureName = "Girl_29",
			iconTextureName = "Girl_29_Icon", imageFileName = "Girl_29", attackEffectName = "PinkLaser" } },
		{ "37", new GirlSettingBase { name = "キャラクター37", imageTextureName = "Girl_37",
			iconTextureName = "Girl_37_Icon", imageFileName = "Girl_37", attackEffectName = "bazooka01" } }
	};

	/// <summary>
	/// EX characters. EX levels run from 0 (not bought) to price.Length - 1, and every per-level
	/// array is that long.
	/// </summary>
	public static Dictionary<string, GirlSettingBase> exGirlBaseData = new Dictionary<string, GirlSettingBase>
	{
		{ "ExKyouka", new GirlSettingBase { name = "EXキョウカ", imageTextureName = "ExKyouka",
			iconTextureName = "ExKyouka_Icon", imageFileName = "ExKyouka", attackEffectName = "kyouka_su",
			exAttackCycleSecond = new float[] { 1f, 1f, 1f, 1f }, exAttackCount = new int[] { 1, 1, 1, 1 },
			exAttackMagnification = new int[] { 0, 1, 2, 3 }, exAbsenceTimeMinutes = new int[] { 0, 240, 240, 240 } } }
	};

	/// <summary>
	/// ExKyouka's price array has four entries, so its EX levels run from 0 to 3, and each of its
	/// four per-level arrays in exGirlBaseData also has four entries to match. Index 0 costs 0, in
	/// line with level 0 meaning not bought, and later levels cost 300, 500 and 1000 in Dia. Only
	/// priceType and price are set here, not the rank or attack fields.
	/// </summary>
	public static Dictionary<string, GirlSettingBase2> exGirlBaseData2 = new Dictionary<string, GirlSettingBase2>
	{
		{ "ExKyouka", new GirlSettingBase2 { priceType = FirstPriceType.Dia,
			price = new int[] { 0, 300, 500, 1000 } } }
	};

	/// <summary>
	/// Limit-over levels 0 to 3, as stored for each character (a new one starts at 0). Level 3 caps
	/// at 200.
	/// </summary>
	private static Dictionary<int, int> maxLvAtLimitOverLevel = new Dictionary<int, int>
	{
		{
			0,
			100
		},
		{
			1,
			140
		},
		{
			2,
			160
		},
		{
			3,
			200
		}
	};

	/// <summary>
	/// Tiers 0 to 4, read with the limit-over level from 0 like maxLvAtLimitOverLevel. Ranks A and S
	/// keep the same cost at every tier.
	/// </summary>
	private static Dictionary<int, Dictionary<string, int>> levelUpCostBase = new Dictionary<int, Dictionary<string, int>>
	{
		{
			0,
			new Dictionary<string, int>
			{
				{
					"C",
					125
				},
				{
					"B",
					250
				},
				{
					"A",
					500
				},
				{
					"S",
					1000
				}
			}
		},
		{
			1,
			new Dictionary<string, int>
			{
				{
					"C",
					150
				},
				{
					"B",
					300
				},
				{
					"A",
					500
				},
				{
					"S",
					1000
				}
			}
		},
		{
			2,
			new Dictionary<string, int>
			{
				{
					"C",
					175
				},
				{
					"B",
					350
				},
				{
					"A",
					500
				},
				{
					"S",
					1000
				}
			}
		},
		{
			3,
			new Dictionary<string, int>
			{
				{
					"C",
					200
				},
				{
					"B",
					400
				},
				{
					"A",
					500
				},
				{
					"S",
					1000
				}
			}
		},
		{
			4,
			new Dictionary<string, int>
			{
				{
					"C",
					250
				},
				{
					"B",
					500
				},
				{
					"A",
					500
				},
				{
					"S",
					1000
				}
			}
		}
	};

	/// <summary>
	/// Tiers 0 to 7, read with the limit-over level from 0. Ranks rise by 100 per step, but B, A and
	/// S do not change between tiers 0 and 1.
	/// </summary>
	private static Dictionary<int, Dictionary<string, int>> attackBase = new Dictionary<int, Dictionary<string, int>>
	{
		{
			0,
			new Dictionary<string, int>
			{
				{
					"C",
					1000
				},
				{
					"B",
					1200
				},
				{
					"A",
					1300
				},
				{
					"S",
					1400
				}
			}
		},
		{
			1,
			new Dictionary<string, int>
			{
				{
					"C",
					1100
				},
				{
					"B",
					1200
				},
				{
					"A",
					1300
				},
				{
					"S",
					1400
				}
			}
		},
		{
			2,
			new Dictionary<string, int>
			{
				{
					"C",
					1200
				},
				{
					"B",
					1300
				},
				{
					"A",
					1400
				},
				{
					"S",
					1500
				}
			}
		},
		{
			3,
			new Dictionary<string, int>
			{
				{
					"C",
					1300
				},
				{
					"B",
					1400
				},
				{
					"A",
					1500
				},
				{
					"S",
					1600
				}
			}
		},
		{
			4,
			new Dictionary<string, int>
			{
				{
					"C",
					1400
				},
				{
					"B",
					1500
				},
				{
					"A",
					1600
				},
				{
					"S",
					1700
				}
			}
		},
		{
			5,
			new Dictionary<string, int>
			{
				{
					"C",
					1500
				},
				{
					"B",
					1600
				},
				{
					"A",
					1700
				},
				{
					"S",
					1800
				}
			}
		},
		{
			6,
			new Dictionary<string, int>
			{
				{
					"C",
					1600
				},
				{
					"B",
					1700
				},
				{
					"A",
					1800
				},
				{
					"S",
					1900
				}
			}
		},
		{
			7,
			new Dictionary<string, int>
			{
				{
					"C",
					1700
				},
				{
					"B",
					1800
				},
				{
					"A",
					1900
				},
				{
					"S",
					2000
				}
			}
		}
	};

	/// <summary>
	/// A float, though every entry in levelUpCostBase is an int. It starts at 0f and, being static,
	/// is one value shared by every caller.
	/// </summary>
	private static float returnlevelUpCost = 0f;

	/// <summary>
	/// Has the same nested shape as attackBase, tier to rank to int, but starts empty rather than
	/// filled. Reading a tier not yet added with the indexer throws KeyNotFoundException, while
	/// TryGetValue returns false instead.
	/// </summary>
	private static Dictionary<int, Dictionary<string, int>> attackCache = new Dictionary<int, Dictionary<string, int>>();

	/// <summary>
	/// Keyed by the food level the user can get (UserData.GetGetableFoodLevel, 3 on a new save).
	/// </summary>
	private static Dictionary<int, List<DropItemSettingBase>> dropItemSetting = new Dictionary<int, List<DropItemSettingBase>>
	{
		{ 1, new List<DropItemSettingBase> { new DropItemSettingBase { odds = 100, itemId = 1 } } },
		{ 2, new List<DropItemSettingBase> { new DropItemSettingBase { odds = 60, itemId = 1 },
			new DropItemSettingBase { odds = 40, itemId = 2 } } },
		{ 3, new List<DropItemSettingBase> { new DropItemSettingBase { odds = 50, itemId = 1 },
			new DropItemSettingBase { odds = 30, itemId = 2 },
			new DropItemSettingBase { odds = 20, itemId = 3 } } }
	};
}
