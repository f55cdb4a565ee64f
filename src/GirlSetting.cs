using System.Collections.Generic;

public partial class GirlSetting
{
	public const int MaxGirlListIndex = 200;

	public const int MaxBattleMemberCount = 25;

	public const int MaxBattleMemberCountWithOutExCharacter = 19;

	public static int rockOnItem = 1;

	/// <summary>
	/// Must match one of the rank keys used in dropItemCycleCountSetting. Keys compare
	/// case-sensitively, so "s" would not match.
	/// </summary>
	public static string exCharacterDropItemRank = "S";

	/// <summary>
	/// Each value is read from BaseItemListForItemList.RANK_QUALITY while this class is being
	/// initialized, so that table must already hold the keys C, B, A and S. A missing key makes the
	/// first use of GirlSetting fail with a type-initialization error.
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
	/// This table and the two absence-item tables below share the same nine string ids. Add or
	/// remove an id in all three together. Values are in seconds: 14400 is 4 hours.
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
		}
	};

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
		}
	};

	/// <summary>
	/// Keys are the team sizes 19 to 23, starting at MaxBattleMemberCountWithOutExCharacter. Every
	/// id listed must also exist in the absence tables above.
	/// </summary>
	private static Dictionary<int, string[]> addCharacterListSetting = new Dictionary<int, string[]>
	{
		{
			19,
			new string[5] { "28", "29", "10", "14", "37" }
		},
		{
			20,
			new string[5] { "28", "29", "9", "10", "14" }
		},
		{
			21,
			new string[5] { "28", "29", "1", "9", "10" }
		},
		{
			22,
			new string[5] { "28", "29", "1", "2", "10" }
		},
		{
			23,
			new string[5] { "28", "29", "1", "2", "3" }
		}
	};

	/// <summary>
	/// Only the sizes 19, 23 and 24 have entries. A plain indexer lookup for any other size, such
	/// as 20, throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<int, float> battleMemberCountAttackCycleMagnification = new Dictionary<int, float>
	{
		{
			19,
			1.5f
		},
		{
			23,
			1.78f
		},
		{
			24,
			1.9f
		}
	};

	private static int oddsTotal = 0;

	private static int oddsRand = 0;

	private static List<DropItemSettingBase> dropItemTable = null;

	private static List<string> girlImageNameList = null;

	private static string[] GetAllGirlIdList_cache = null;

	private static Dictionary<string, GirlSettingBase2> girlBaseData2 = null;

	private static Dictionary<string, GirlSettingBase> girlBaseData = null;

	public static Dictionary<string, GirlSettingBase> exGirlBaseData = null;

	public static Dictionary<string, GirlSettingBase2> exGirlBaseData2 = null;

	/// <summary>
	/// Limit-over levels 1 to 4 only. Level 4 caps at 200.
	/// </summary>
	private static Dictionary<int, int> maxLvAtLimitOverLevel = new Dictionary<int, int>
	{
		{
			1,
			100
		},
		{
			2,
			140
		},
		{
			3,
			160
		},
		{
			4,
			200
		}
	};

	/// <summary>
	/// Tiers 0 to 5. Tier 0 costs nothing for every rank, and ranks A and S keep the same cost at
	/// every tier.
	/// </summary>
	private static Dictionary<int, Dictionary<string, int>> levelUpCostBase = new Dictionary<int, Dictionary<string, int>>
	{
		{
			0,
			new Dictionary<string, int>
			{
				{
					"C",
					0
				},
				{
					"B",
					0
				},
				{
					"A",
					0
				},
				{
					"S",
					0
				}
			}
		},
		{
			1,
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
			2,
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
			3,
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
			4,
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
			5,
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
	/// Tiers 1 to 8, with no tier 0. Ranks rise by 100 per step, but B, A and S do not change
	/// between tiers 1 and 2.
	/// </summary>
	private static Dictionary<int, Dictionary<string, int>> attackBase = new Dictionary<int, Dictionary<string, int>>
	{
		{
			1,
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
			2,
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
			3,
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
			4,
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
			5,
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
			6,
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
			7,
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
			8,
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

	private static float returnlevelUpCost = 0f;

	private static Dictionary<int, Dictionary<string, int>> attackCache = null;

	private static Dictionary<int, List<DropItemSettingBase>> dropItemSetting = null;
}
