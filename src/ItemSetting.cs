/*
 * Holds a fixed catalogue of 181 food items, keyed by ID from 1 to 181, and builds a per-call
 * record for one item. Each catalogue entry stores a display name, an image file name, a
 * sell-price multiplier, a tambourine count and a small dictionary of bonuses reached by selling
 * the item. GetRealItemData looks up an entry, or falls back to ID 1, and copies its static fields
 * into a new ItemSettingBase. It then adds the player's current stock from UserData and walks the
 * bonus numbers upward, asking ItemBonus which ones are already got, to pick the next bonus to
 * show. The catalogue entry it is working from is kept in the static returnItemSettingBase, which
 * every call overwrites.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 食材の設定UTF-8
/// </summary>
public class ItemSetting
{
	/// <summary>
	/// アイテムの基本データ
	/// </summary>
	public class ItemSettingBase
	{
		/// <summary>
		/// The catalogue entries never set this, so it stays 0 in the table; only the copy built by
		/// GetRealItemData carries a real ID, taken from the dictionary key or set to 1 after the
		/// fallback.
		/// </summary>
		public int						id;							// 食材ID
		/// <summary>
		/// Display name copied as is into the returned record; several entries share a category
		/// comment but each name differs.
		/// </summary>
		public string					name;						// 名前
		/// <summary>
		/// Each catalogue entry uses "Food_" followed by its own ID, for example "Food_12" for ID
		/// 12, so renumbering an entry means renaming this string as well.
		/// </summary>
		public string					imageFileName;				// 画像ファイル名
		/// <summary>
		/// Per-item multiplier copied unchanged into the returned record; the table holds values
		/// from 40.0 up to 160.0, with most later entries at 100.0.
		/// </summary>
		public float					priceMagnification;			// 売値の倍率
		/// <summary>
		/// Keyed by bonus number starting at 1. Each value holds the sell count needed, a reward
		/// type such as "gold", "medal", "attackUp" or "leaderAttackUp", and the reward amount as a
		/// string. GetRealItemData stops its search at the first missing number, so the keys must
		/// run 1, 2, … with no gaps. The table gives each item one or two bonuses.
		/// </summary>
		public Dictionary<int, Prize.PrizeSettingBase>
										bonusData;					// ボーナスデータ
		/// <summary>
		/// Copied unchanged into the returned record; every catalogue entry sets it to 1.
		/// </summary>
		public int						getTambourineCount;			// 取得タンバリン数
		
		/// <summary>
		/// Left at 0 in the catalogue. It is filled only on the returned copy, from UserData at the
		/// moment of the call, so it does not follow later sales.
		/// </summary>
		public int						stock;						// 在庫
		/// <summary>
		/// Set only on the returned copy. It holds the lowest bonus number not yet got. It is 0
		/// once every bonus of the item is got, and in that case nextBonusSellCount and
		/// nextBonusDetail still describe the last bonus in bonusData.
		/// </summary>
		public int						nextBonusNumber;			// 次のボーナス番号（０は登録無）
		/// <summary>
		/// Copied from the chosen bonus's sellCount. For item 2, with bonus 1 got and bonus 2 not,
		/// this is 200.
		/// </summary>
		public int						nextBonusSellCount;			// 次のボーナスまでの売却数
		/// <summary>
		/// Refers to the same PrizeSettingBase object that sits in the catalogue, not a copy of it.
		/// </summary>
		public Prize.PrizeSettingBase	nextBonusDetail;			// 次のボーナスの詳細
	}

	/// <summary>
	/// アイテムの総数
	/// </summary>
	public static int MaxItemCount
	{
		get
		{
			// The dictionary's entry count, 181. It matches the highest ID only because the keys
			// run from 1 to 181 without gaps, so adding an entry with a skipped or out-of-order
			// key would make the two differ.
			return ItemBaseData.Count;
		}
	}

	/// <summary>
	/// アイテム基本データの取得
	/// </summary>
	public static ItemSettingBase GetRealItemData(int itemId)
	{
		//===== データが存在するか調べる =====
		if (ItemBaseData.ContainsKey(itemId) == false)
		{
			// An ID not found in the table is replaced by 1. The returned id, name, stock and
			// bonus state then all describe item 1, so a caller can spot the fallback by comparing
			// the returned id with the one it passed.
			itemId = 1;
		}
		//===== インスタンスを生成 =====
		ItemSettingBase itemSettingBaseWork = new ItemSettingBase();
		// Stores the catalogue entry itself in the shared static field, not a copy, and each call
		// replaces it. Writing to its fields through this reference would change the table for
		// every later lookup.
		returnItemSettingBase = ItemBaseData[itemId];
		//===== 各データのセット =====
		itemSettingBaseWork.id					= itemId;
		// The string fields and the number fields are copied one by one. Because the returned
		// object is new, changing these on it leaves the catalogue entry untouched.
		itemSettingBaseWork.name				= returnItemSettingBase.name;
		// The image name is copied from the entry looked up by the possibly replaced ID, so after
		// the fallback it is "Food_1".
		itemSettingBaseWork.imageFileName		= returnItemSettingBase.imageFileName;
		// The multiplier is copied unchanged; the record computes no price itself.
		itemSettingBaseWork.priceMagnification	= returnItemSettingBase.priceMagnification;
		// The tambourine count is copied unchanged, 1 for all entries in the table.
		itemSettingBaseWork.getTambourineCount	= returnItemSettingBase.getTambourineCount;
		// Stock is read using the final itemId, after any fallback to 1, so an unknown ID reports
		// item 1's stock.
		itemSettingBaseWork.stock				= UserData.GetFoodItemCount(itemId);

		// ボーナスデータの取得
		itemSettingBaseWork.bonusData = returnItemSettingBase.bonusData;

		//===== 次のボーナスを探す =====
		for (int i = 1; i <= 99; i++)
		{
			//===== 指定のボーナスが存在するか =====
			if (returnItemSettingBase.bonusData.ContainsKey(i) == false)
			{
				// 次のボーナス番号（０は登録無）
				itemSettingBaseWork.nextBonusNumber		= 0;
				// 次のボーナスまでの売却数
				itemSettingBaseWork.nextBonusSellCount	= returnItemSettingBase.bonusData[i - 1].sellCount;
				// 次のボーナスの詳細
				itemSettingBaseWork.nextBonusDetail		= returnItemSettingBase.bonusData[i - 1];
				// The first bonus number missing from bonusData means every lower bonus was
				// already got, so the search ends here with number 0 and points at the last bonus,
				// number i − 1. For item 1, which has only bonus 1, once bonus 1 is got the loop
				// reaches i = 2 and reports number 0 with sell count 100.
				break;
			}
			//===== 出現ボーナスか =====
			if (ItemBonus.IsBonusGot(itemSettingBaseWork.id, i) == false)
			{
				// 次のボーナス番号（０は登録無）
				itemSettingBaseWork.nextBonusNumber		= i;
				// 次のボーナスまでの売却数
				itemSettingBaseWork.nextBonusSellCount	= returnItemSettingBase.bonusData[i].sellCount;
				// 次のボーナスの詳細
				itemSettingBaseWork.nextBonusDetail		= returnItemSettingBase.bonusData[i];
				// The first bonus number that ItemBonus reports as not got becomes the next bonus,
				// and the loop stops. For item 6, with bonus 1 not got, this gives number 1, sell
				// count 300 and a gold reward of "30000". With bonus 1 got, it gives number 2,
				// sell count 500 and "60000".
				break;
			}
		}
		// A new object is returned on every call, so callers may keep or change it without
		// affecting the catalogue, except for bonusData and nextBonusDetail, which still refer to
		// the catalogue's own objects.
		return itemSettingBaseWork;
	}

	/// <summary>
	/// アイテムの元となるデータ
	/// </summary>
	private static Dictionary<int, ItemSettingBase> ItemBaseData = new Dictionary<int, ItemSettingBase>
	{
		//===== ベーコンエッグ =====
		{1,
			new ItemSettingBase
			{
				name				= "ドクロなベーコンエッグ",
				imageFileName		= "Food_1",
				priceMagnification	= 40.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "gold" , value = "15000"}},
				},
				getTambourineCount	= 1,
			}
		},
		//===== しょうゆラーメン =====
		{2,
			new ItemSettingBase
			{
				name				= "屋台の醤油ラーメン",
				imageFileName		= "Food_2",
				priceMagnification	= 45.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 150, type = "gold" , value = "18000"}},
					{2, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "28000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== おにぎり =====
		{3,
			new ItemSettingBase
			{
				name				= "昔ながらのおにぎり",
				imageFileName		= "Food_3",
				priceMagnification	= 50.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 30, type = "gold" , value = "10000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ゴールドおにぎり =====
		{4,
			new ItemSettingBase
			{
				name				= "ゴールデンおにぎり",
				imageFileName		= "Food_4",
				priceMagnification	= 140.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ぶた汁 =====
		{5,
			new ItemSettingBase
			{
				name				= "ぶたぶた豚汁",
				imageFileName		= "Food_5",
				priceMagnification	= 60.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "medal" , value = "15"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ご飯 =====
		{6,
			new ItemSettingBase
			{
				name				= "メガ盛りごはん",
				imageFileName		= "Food_6",
				priceMagnification	= 70.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 300, type = "gold" , value = "30000"}},
					{2, new Prize.PrizeSettingBase{sellCount = 500, type = "gold" , value = "60000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== つぶあん =====
		{7,
			new ItemSettingBase
			{
				name				= "つぶあんどら焼き",
				imageFileName		= "Food_7",
				priceMagnification	= 45.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "16000"}},
					{2, new Prize.PrizeSettingBase{sellCount = 280, type = "gold" , value = "30000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ホットケーキ =====
		{8,
			new ItemSettingBase
			{
				name				= "ぶあついホットケーキ",
				imageFileName		= "Food_8",
				priceMagnification	= 50.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 220, type = "gold" , value = "19000"}},
					{2, new Prize.PrizeSettingBase{sellCount = 300, type = "gold" , value = "33000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== カップケーキ =====
		{9,
			new ItemSettingBase
			{
				name				= "あまあまカップケーキ",
				imageFileName		= "Food_9",
				priceMagnification	= 55.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 240, type = "medal" , value = "15"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ベリーケーキ =====
		{10,
			new ItemSettingBase
			{
				name				= "おニャンこベリーケーキ",
				imageFileName		= "Food_10",
				priceMagnification	= 150.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "gold" , value = "51000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ロールケーキ =====
		{11,
			new ItemSettingBase
			{
				name				= "ぐるぐるロールケーキ",
				imageFileName		= "Food_11",
				priceMagnification	= 65.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 260, type = "medal" , value = "15"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== たべあるきパンケーキ =====
		{12,
			new ItemSettingBase
			{
				name				= "スライムパンケーキ",
				imageFileName		= "Food_12",
				priceMagnification	= 70.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 400, type = "gold" , value = "31000"}},
					{2, new Prize.PrizeSettingBase{sellCount = 600, type = "gold" , value = "70000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== きのこ =====
		{13,
			new ItemSettingBase
			{
				name				= "高級まつたけ",
				imageFileName		= "Food_13",
				priceMagnification	= 70.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 205, type = "gold" , value = "17000"}},
					{2, new Prize.PrizeSettingBase{sellCount = 300, type = "gold" , value = "30000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== きのこ =====
		{14,
			new ItemSettingBase
			{
				name				= "ゴールデンキノコ",
				imageFileName		= "Food_14",
				priceMagnification	= 160.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "gold" , value = "52000"}},
					{2, new Prize.PrizeSettingBase{sellCount = 120, type = "gold" , value = "52000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== きのこ =====
		{15,
			new ItemSettingBase
			{
				name				= "キノコの盛り合わせ",
				imageFileName		= "Food_15",
				priceMagnification	= 55.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 245, type = "gold" , value = "20000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== きのこ =====
		{16,
			new ItemSettingBase
			{
				name				= "ホッときのこスープ",
				imageFileName		= "Food_16",
				priceMagnification	= 60.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 225, type = "medal" , value = "15"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== きのこ =====
		{17,
			new ItemSettingBase
			{
				name				= "ジュ～ジュ～焼きキノコ",
				imageFileName		= "Food_17",
				priceMagnification	= 65.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 265, type = "medal" , value = "15"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== きのこ =====
		{18,
			new ItemSettingBase
			{
				name				= "森のキノコシチュー",
				imageFileName		= "Food_18",
				priceMagnification	= 50.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 405, type = "gold" , value = "32000"}},
					{2, new Prize.PrizeSettingBase{sellCount = 600, type = "gold" , value = "71000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ショートケーキ =====
		{19,
			new ItemSettingBase
			{
				name				= "いちごのショートケーキ",
				imageFileName		= "Food_19",
				priceMagnification	= 55.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 210, type = "gold" , value = "18000"}},
					{2, new Prize.PrizeSettingBase{sellCount = 300, type = "gold" , value = "31000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ドーナッツ =====
		{20,
			new ItemSettingBase
			{
				name				= "どんどんドーナッツ",
				imageFileName		= "Food_20",
				priceMagnification	= 60.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 230, type = "gold" , value = "21000"}},
					{2, new Prize.PrizeSettingBase{sellCount = 320, type = "gold" , value = "34000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== チェリーパイ =====
		{21,
			new ItemSettingBase
			{
				name				= "欧米名物チェリーパイ",
				imageFileName		= "Food_21",
				priceMagnification	= 65.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 250, type = "medal" , value = "15"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ドーニャッツタワー =====
		{22,
			new ItemSettingBase
			{
				name				= "ドーニャッツタワー",
				imageFileName		= "Food_22",
				priceMagnification	= 155.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "gold" , value = "52000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== リングドーナッツ =====
		{23,
			new ItemSettingBase
			{
				name				= "ポンっとリングドーナッツ",
				imageFileName		= "Food_23",
				priceMagnification	= 75.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 270, type = "medal" , value = "15"}},
					{2, new Prize.PrizeSettingBase{sellCount = 330, type = "gold" , value = "35000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== エクレア =====
		{24,
			new ItemSettingBase
			{
				name				= "うさぎなエクレア",
				imageFileName		= "Food_24",
				priceMagnification	= 85.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 410, type = "gold" , value = "33000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== チキンの丸焼き =====
		{25,
			new ItemSettingBase
			{
				name				= "大きなチキンの丸焼き",
				imageFileName		= "Food_25",
				priceMagnification	= 60.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 215, type = "gold" , value = "19000"}},
					{2, new Prize.PrizeSettingBase{sellCount = 300, type = "gold" , value = "32000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 焼き鳥 =====
		{26,
			new ItemSettingBase
			{
				name				= "親父が愛した焼き鳥",
				imageFileName		= "Food_26",
				priceMagnification	= 65.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 235, type = "gold" , value = "22000"}},
					{2, new Prize.PrizeSettingBase{sellCount = 320, type = "gold" , value = "35000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 親子丼 =====
		{27,
			new ItemSettingBase
			{
				name				= "なかよし親子丼",
				imageFileName		= "Food_27",
				priceMagnification	= 70.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 255, type = "medal" , value = "15"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ラーメン =====
		{28,
			new ItemSettingBase
			{
				name				= "すぐおいしいピヨラーメン",
				imageFileName		= "Food_28",
				priceMagnification	= 80.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 275, type = "medal" , value = "15"}},
					{2, new Prize.PrizeSettingBase{sellCount = 330, type = "gold" , value = "36000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== キングチキン焼き丸焼き =====
		{29,
			new ItemSettingBase
			{
				name				= "あの日のキングチキン",
				imageFileName		= "Food_29",
				priceMagnification	= 160.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "gold" , value = "53000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== チキンライス =====
		{30,
			new ItemSettingBase
			{
				name				= "お山のチキンライス",
				imageFileName		= "Food_30",
				priceMagnification	= 90.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 415, type = "gold" , value = "34000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== パンダドリンク =====
		{31,
			new ItemSettingBase
			{
				name				= "パンダなクリームソーダ",
				imageFileName		= "Food_31",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== スノーマンアイス =====
		{32,
			new ItemSettingBase
			{
				name				= "スノーマン・アイス",
				imageFileName		= "Food_32",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 虹のかき氷 =====
		{33,
			new ItemSettingBase
			{
				name				= "虹のかき氷",
				imageFileName		= "Food_33",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== シロクマアイス =====
		{34,
			new ItemSettingBase
			{
				name				= "しろくまアイス",
				imageFileName		= "Food_34",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 初夏のかき氷 =====
		{35,
			new ItemSettingBase
			{
				name				= "初夏のかき氷",
				imageFileName		= "Food_35",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 麺 =====
		{36,
			new ItemSettingBase
			{
				name				= "さっぱり冷やし中華",
				imageFileName		= "Food_36",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== お寿司 =====
		{37,
			new ItemSettingBase
			{
				name				= "お祝いちらし寿司",
				imageFileName		= "Food_37",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== お寿司 =====
		{38,
			new ItemSettingBase
			{
				name				= "ドラゴン寿司",
				imageFileName		= "Food_38",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== お寿司 =====
		{39,
			new ItemSettingBase
			{
				name				= "まきまき手巻き寿司",
				imageFileName		= "Food_39",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== お寿司 =====
		{40,
			new ItemSettingBase
			{
				name				= "職人のかっぱ巻き",
				imageFileName		= "Food_40",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== お寿司 =====
		{41,
			new ItemSettingBase
			{
				name				= "お寿司の盛り合わせ",
				imageFileName		= "Food_41",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 寿司 ネコ寿司 =====
		{42,
			new ItemSettingBase
			{
				name				= "職人のねこ寿司",
				imageFileName		= "Food_42",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 肉まん =====
		{43,
			new ItemSettingBase
			{
				name				= "ハフハフ肉まん",
				imageFileName		= "Food_43",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== とんかつ =====
		{44,
			new ItemSettingBase
			{
				name				= "あげたてとんかつ",
				imageFileName		= "Food_44",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 豚肉 =====
		{45,
			new ItemSettingBase
			{
				name				= "ぶたの丸焼き",
				imageFileName		= "Food_45",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== チャーハン =====
		{46,
			new ItemSettingBase
			{
				name				= "ぱらぱらチャーハン",
				imageFileName		= "Food_46",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ぶた鍋 =====
		{47,
			new ItemSettingBase
			{
				name				= "ぶた鍋しゃぶしゃぶ",
				imageFileName		= "Food_47",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ハム =====
		{48,
			new ItemSettingBase
			{
				name				= "ぶひぶひボンレスハム",
				imageFileName		= "Food_48",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== すいか =====
		{49,
			new ItemSettingBase
			{
				name				= "ひえひえスイカ",
				imageFileName		= "Food_49",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ココナッツジュース =====
		{50,
			new ItemSettingBase
			{
				name				= "南国ココナッツジュース",
				imageFileName		= "Food_50",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== スイカ =====
		{51,
			new ItemSettingBase
			{
				name				= "スイカなフルーツポンチ",
				imageFileName		= "Food_51",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ゼリー =====
		{52,
			new ItemSettingBase
			{
				name				= "きらめくレインボーゼリー",
				imageFileName		= "Food_52",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ソーダ水 =====
		{53,
			new ItemSettingBase
			{
				name				= "わたあめソーダ水",
				imageFileName		= "Food_53",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== パイナップル =====
		{54,
			new ItemSettingBase
			{
				name				= "真夏のパイナップルボート",
				imageFileName		= "Food_54",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== さかな =====
		{55,
			new ItemSettingBase
			{
				name				= "ぴっちぴちのさかな",
				imageFileName		= "Food_55",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 船盛り =====
		{56,
			new ItemSettingBase
			{
				name				= "伝説の船盛り",
				imageFileName		= "Food_56",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== カメ食材 =====
		{57,
			new ItemSettingBase
			{
				name				= "ぐつぐつカニ鍋",
				imageFileName		= "Food_57",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== カメ食材 =====
		{58,
			new ItemSettingBase
			{
				name				= "まるごとロブスター",
				imageFileName		= "Food_58",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 丼 =====
		{59,
			new ItemSettingBase
			{
				name				= "衣サクサク天丼",
				imageFileName		= "Food_59",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 丼 =====
		{60,
			new ItemSettingBase
			{
				name				= "職人のてんむす",
				imageFileName		= "Food_60",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 餃子 =====
		{61,
			new ItemSettingBase
			{
				name				= "ジューシー餃子",
				imageFileName		= "Food_61",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== チーズフォンデュ =====
		{62,
			new ItemSettingBase
			{
				name				= "とろとろチーズフォンデュ",
				imageFileName		= "Food_62",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== くじら =====
		{63,
			new ItemSettingBase
			{
				name				= "くじらなロコモコ",
				imageFileName		= "Food_63",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 牛肉 =====
		{64,
			new ItemSettingBase
			{
				name				= "特売安売り肉",
				imageFileName		= "Food_64",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{65,
			new ItemSettingBase
			{
				name				= "キング牛ステーキ",
				imageFileName		= "Food_65",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{66,
			new ItemSettingBase
			{
				name				= "がっつり牛丼",
				imageFileName		= "Food_66",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== フライドポテト =====
		{67,
			new ItemSettingBase
			{
				name				= "厚切りフライドポテト",
				imageFileName		= "Food_67",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ピッツァ =====
		{68,
			new ItemSettingBase
			{
				name				= "石釜ピッツァ",
				imageFileName		= "Food_68",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== サンドイッチ =====
		{69,
			new ItemSettingBase
			{
				name				= "フレッシュサンドイッチ",
				imageFileName		= "Food_69",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 野菜 =====
		{70,
			new ItemSettingBase
			{
				name				= "健康グリーンスムージー",
				imageFileName		= "Food_70",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== バーガー =====
		{71,
			new ItemSettingBase
			{
				name				= "クマさんバーガー",
				imageFileName		= "Food_71",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== バーガー =====
		{72,
			new ItemSettingBase
			{
				name				= "キングバーガー",
				imageFileName		= "Food_72",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ブドウ =====
		{73,
			new ItemSettingBase
			{
				name				= "おおつぶブドウ",
				imageFileName		= "Food_73",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== みかん =====
		{74,
			new ItemSettingBase
			{
				name				= "ひえひえ冷凍みかん",
				imageFileName		= "Food_74",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== フラミンゴ =====
		{75,
			new ItemSettingBase
			{
				name				= "フラミンゴ・ジュース",
				imageFileName		= "Food_75",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== メロン =====
		{76,
			new ItemSettingBase
			{
				name				= "高級マスクメロン",
				imageFileName		= "Food_76",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== みかん =====
		{77,
			new ItemSettingBase
			{
				name				= "ねこオレンジ",
				imageFileName		= "Food_77",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== すいか =====
		{78,
			new ItemSettingBase
			{
				name				= "スイカなゼリーケーキ",
				imageFileName		= "Food_78",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== マンモス肉 =====
		{79,
			new ItemSettingBase
			{
				name				= "夢のマンモス肉",
				imageFileName		= "Food_79",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 焼き野菜 =====
		{80,
			new ItemSettingBase
			{
				name				= "ヘルシー野菜焼き",
				imageFileName		= "Food_80",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ほたて =====
		{81,
			new ItemSettingBase
			{
				name				= "新鮮ホタテのバター焼き",
				imageFileName		= "Food_81",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 焼き肉 =====
		{82,
			new ItemSettingBase
			{
				name				= "わいわいバーベキュー",
				imageFileName		= "Food_82",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 焼肉 =====
		{83,
			new ItemSettingBase
			{
				name				= "豪快!マンモスの丸焼き",
				imageFileName		= "Food_83",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 焼きもろこし =====
		{84,
			new ItemSettingBase
			{
				name				= "しろねこ焼きもろこし",
				imageFileName		= "Food_84",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 焼きタコ =====
		{85,
			new ItemSettingBase
			{
				name				= "ジャンボたこ焼き",
				imageFileName		= "Food_85",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 焼きニンニク =====
		{86,
			new ItemSettingBase
			{
				name				= "きんぴか焼きニンニク",
				imageFileName		= "Food_86",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 焼きトウモロコシ =====
		{87,
			new ItemSettingBase
			{
				name				= "にゃんこなコーンバター",
				imageFileName		= "Food_87",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== お好みやき =====
		{88,
			new ItemSettingBase
			{
				name				= "カメ鉄板のお好みやき",
				imageFileName		= "Food_88",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 焼きそば =====
		{89,
			new ItemSettingBase
			{
				name				= "漢の焼きそば",
				imageFileName		= "Food_89",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ネギ玉 =====
		{90,
			new ItemSettingBase
			{
				name				= "シンプルねぎ玉焼き",
				imageFileName		= "Food_90",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 桜餅 =====
		{91,
			new ItemSettingBase
			{
				name				= "春風の桜餅",
				imageFileName		= "Food_91",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== チョコケーキ =====
		{92,
			new ItemSettingBase
			{
				name				= "チェリーのせチョコケーキ",
				imageFileName		= "Food_92",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ミルクプリン =====
		{93,
			new ItemSettingBase
			{
				name				= "しろねこ牛乳プリン",
				imageFileName		= "Food_93",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 甘いシュークリーム =====
		{94,
			new ItemSettingBase
			{
				name				= "にゃんこなチョコシュー",
				imageFileName		= "Food_94",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== チョコレート =====
		{95,
			new ItemSettingBase
			{
				name				= "義理チョコ",
				imageFileName		= "Food_95",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== チョコレート =====
		{96,
			new ItemSettingBase
			{
				name				= "ドラゴン・ラブチョコ",
				imageFileName		= "Food_96",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== オムライス =====
		{97,
			new ItemSettingBase
			{
				name				= "おおきなオムライス",
				imageFileName		= "Food_97",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 麺類 =====
		{98,
			new ItemSettingBase
			{
				name				= "つるつるうどん",
				imageFileName		= "Food_98",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ゆで卵 =====
		{99,
			new ItemSettingBase
			{
				name				= "ヒヨコ器のゆで卵",
				imageFileName		= "Food_99",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== タマゴ =====
		{100,
			new ItemSettingBase
			{
				name				= "伝説のレインボータマゴ",
				imageFileName		= "Food_100",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== たまご =====
		{101,
			new ItemSettingBase
			{
				name				= "顔つきうずらタマゴ",
				imageFileName		= "Food_101",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 卵かけごはん =====
		{102,
			new ItemSettingBase
			{
				name				= "高級卵かけごはん",
				imageFileName		= "Food_102",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 鍋 =====
		{103,
			new ItemSettingBase
			{
				name				= "あちちっ!チゲ鍋",
				imageFileName		= "Food_103",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== カレーライス =====
		{104,
			new ItemSettingBase
			{
				name				= "我が家のカレーライス",
				imageFileName		= "Food_104",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== カレー =====
		{105,
			new ItemSettingBase
			{
				name				= "大噴火!ボルケーノカレー",
				imageFileName		= "Food_105",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== カレーパン =====
		{106,
			new ItemSettingBase
			{
				name				= "辛口カレーパン",
				imageFileName		= "Food_106",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== カレー =====
		{107,
			new ItemSettingBase
			{
				name				= "燃えよドラゴンカレー",
				imageFileName		= "Food_107",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== カレー =====
		{108,
			new ItemSettingBase
			{
				name				= "中辛カレーうどん",
				imageFileName		= "Food_108",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ハンバーグ =====
		{109,
			new ItemSettingBase
			{
				name				= "目玉焼きハンバーグ",
				imageFileName		= "Food_109",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== アイスクリーム =====
		{110,
			new ItemSettingBase
			{
				name				= "からふる♪アイスクリーム",
				imageFileName		= "Food_110",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== プリン =====
		{111,
			new ItemSettingBase
			{
				name				= "おやつのプリン",
				imageFileName		= "Food_111",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== お子様ランチ =====
		{112,
			new ItemSettingBase
			{
				name				= "ぼくらのお子様ランチ",
				imageFileName		= "Food_112",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== スパゲティ =====
		{113,
			new ItemSettingBase
			{
				name				= "真っ赤なトマトスパゲティ",
				imageFileName		= "Food_113",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== おにぎり =====
		{114,
			new ItemSettingBase
			{
				name				= "オムすび",
				imageFileName		= "Food_114",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== グラタン =====
		{115,
			new ItemSettingBase
			{
				name				= "迷いの森のグラタン",
				imageFileName		= "Food_115",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== お紅茶 =====
		{116,
			new ItemSettingBase
			{
				name				= "癒しのローズヒップティー",
				imageFileName		= "Food_116",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ケーキ =====
		{117,
			new ItemSettingBase
			{
				name				= "白ウサギのカップケーキ",
				imageFileName		= "Food_117",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ケーキ =====
		{118,
			new ItemSettingBase
			{
				name				= "不思議の国のケーキ",
				imageFileName		= "Food_118",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ご飯 =====
		{119,
			new ItemSettingBase
			{
				name				= "おばけパンプキンごはん",
				imageFileName		= "Food_119",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ソーダ =====
		{120,
			new ItemSettingBase
			{
				name				= "アリスのティーソーダ",
				imageFileName		= "Food_120",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 肉 =====
		{121,
			new ItemSettingBase
			{
				name				= "アメリカンどっぐ",
				imageFileName		= "Food_121",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 肉 =====
		{122,
			new ItemSettingBase
			{
				name				= "フランクフルとん",
				imageFileName		= "Food_122",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== イカ焼き =====
		{123,
			new ItemSettingBase
			{
				name				= "祭トラのイカ焼き",
				imageFileName		= "Food_123",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 羊 =====
		{124,
			new ItemSettingBase
			{
				name				= "わたがしヒツジ",
				imageFileName		= "Food_124",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== サル =====
		{125,
			new ItemSettingBase
			{
				name				= "祭おサルのチョコバナナ",
				imageFileName		= "Food_125",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 肉 =====
		{126,
			new ItemSettingBase
			{
				name				= "お肉の丸焼き",
				imageFileName		= "Food_126",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== プリン =====
		{127,
			new ItemSettingBase
			{
				name				= "ウサギなプリン",
				imageFileName		= "Food_127",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ゼリー =====
		{128,
			new ItemSettingBase
			{
				name				= "まるごとオレンジゼリー",
				imageFileName		= "Food_128",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ぷにぷにゼリー =====
		{129,
			new ItemSettingBase
			{
				name				= "わらび餅",
				imageFileName		= "Food_129",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ババロア =====
		{130,
			new ItemSettingBase
			{
				name				= "ひつじのババロア",
				imageFileName		= "Food_130",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== おやつ =====
		{131,
			new ItemSettingBase
			{
				name				= "ねこプリンのアラモード",
				imageFileName		= "Food_131",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== あんこ =====
		{132,
			new ItemSettingBase
			{
				name				= "黄金のたい焼き",
				imageFileName		= "Food_132",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{133,
			new ItemSettingBase
			{
				name				= "姫ハートのハンバーグ",
				imageFileName		= "Food_133",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ゼリー =====
		{134,
			new ItemSettingBase
			{
				name				= "雪の女王が愛したゼリー",
				imageFileName		= "Food_134",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ケーキ =====
		{135,
			new ItemSettingBase
			{
				name				= "クラウンの木苺ケーキ",
				imageFileName		= "Food_135",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== サンドイッチ =====
		{136,
			new ItemSettingBase
			{
				name				= "クローバーのサンドイッチ",
				imageFileName		= "Food_136",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== パスタ =====
		{137,
			new ItemSettingBase
			{
				name				= "ハートのカルボナーラ",
				imageFileName		= "Food_137",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== スープ =====
		{138,
			new ItemSettingBase
			{
				name				= "ティアラのコンソメスープ",
				imageFileName		= "Food_138",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 月 =====
		{139,
			new ItemSettingBase
			{
				name				= "月夜のゼリーケーキ",
				imageFileName		= "Food_139",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== チョコ =====
		{140,
			new ItemSettingBase
			{
				name				= "ペロペロにゃんこチョコ",
				imageFileName		= "Food_140",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== フラッペラテ =====
		{141,
			new ItemSettingBase
			{
				name				= "ベリー・フラッペラテ",
				imageFileName		= "Food_141",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== お菓子 =====
		{142,
			new ItemSettingBase
			{
				name				= "メルヘンお菓子の家",
				imageFileName		= "Food_142",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== チョコケーキ =====
		{143,
			new ItemSettingBase
			{
				name				= "デビルなチョコケーキ",
				imageFileName		= "Food_143",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ジュース =====
		{144,
			new ItemSettingBase
			{
				name				= "恋するピンクレモネード",
				imageFileName		= "Food_144",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== サラダ =====
		{145,
			new ItemSettingBase
			{
				name				= "シーフードサラダ",
				imageFileName		= "Food_145",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== フライ =====
		{146,
			new ItemSettingBase
			{
				name				= "乙姫様のエビフライ",
				imageFileName		= "Food_146",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 丼 =====
		{147,
			new ItemSettingBase
			{
				name				= "竜宮城名物・うな重",
				imageFileName		= "Food_147",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ラーメン =====
		{148,
			new ItemSettingBase
			{
				name				= "まるごと鯛ラーメン",
				imageFileName		= "Food_148",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ご飯 =====
		{149,
			new ItemSettingBase
			{
				name				= "たつのおとしごはん",
				imageFileName		= "Food_149",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== パン =====
		{150,
			new ItemSettingBase
			{
				name				= "かめロンパン",
				imageFileName		= "Food_150",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 唐揚げ =====
		{151,
			new ItemSettingBase
			{
				name				= "チューリップの唐揚げ",
				imageFileName		= "Food_151",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 餅 =====
		{152,
			new ItemSettingBase
			{
				name				= "焼きもち",
				imageFileName		= "Food_152",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 乳製品 =====
		{153,
			new ItemSettingBase
			{
				name				= "牛乳パック",
				imageFileName		= "Food_153",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 200, type = "gold" , value = "50000"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 乳製品 =====
		{154,
			new ItemSettingBase
			{
				name				= "牛乳ビン",
				imageFileName		= "Food_154",
				priceMagnification	= 80.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "attackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{155,
			new ItemSettingBase
			{
				name				= "サイコロステーキ",
				imageFileName		= "Food_155",
				priceMagnification	= 85.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "attackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{156,
			new ItemSettingBase
			{
				name				= "ゆでガニ",
				imageFileName		= "Food_156",
				priceMagnification	= 90.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "attackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{157,
			new ItemSettingBase
			{
				name				= "かに釜飯",
				imageFileName		= "Food_157",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "attackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{158,
			new ItemSettingBase
			{
				name				= "ふぐ刺し",
				imageFileName		= "Food_158",
				priceMagnification	= 100.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "attackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{159,
			new ItemSettingBase
			{
				name				= "アツアツ鍋",
				imageFileName		= "Food_159",
				priceMagnification	= 95.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "attackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{160,
			new ItemSettingBase
			{
				name				= "ふぐの唐揚げ",
				imageFileName		= "Food_160",
				priceMagnification	= 70.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "leaderAttackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{161,
			new ItemSettingBase
			{
				name				= "イカ",
				imageFileName		= "Food_161",
				priceMagnification	= 70.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "leaderAttackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{162,
			new ItemSettingBase
			{
				name				= "いちご",
				imageFileName		= "Food_162",
				priceMagnification	= 80.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "attackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{163,
			new ItemSettingBase
			{
				name				= "お茶",
				imageFileName		= "Food_163",
				priceMagnification	= 70.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "leaderAttackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{164,
			new ItemSettingBase
			{
				name				= "お饅頭",
				imageFileName		= "Food_164",
				priceMagnification	= 80.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "leaderAttackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{165,
			new ItemSettingBase
			{
				name				= "かまぼこ",
				imageFileName		= "Food_165",
				priceMagnification	= 70.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "leaderAttackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{166,
			new ItemSettingBase
			{
				name				= "さくらんぼ",
				imageFileName		= "Food_166",
				priceMagnification	= 75.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "leaderAttackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{167,
			new ItemSettingBase
			{
				name				= "ざるそば",
				imageFileName		= "Food_167",
				priceMagnification	= 70.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "leaderAttackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{168,
			new ItemSettingBase
			{
				name				= "せんべい",
				imageFileName		= "Food_168",
				priceMagnification	= 70.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "leaderAttackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{169,
			new ItemSettingBase
			{
				name				= "りんご",
				imageFileName		= "Food_169",
				priceMagnification	= 75.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "leaderAttackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{170,
			new ItemSettingBase
			{
				name				= "柿",
				imageFileName		= "Food_170",
				priceMagnification	= 80.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "attackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{171,
			new ItemSettingBase
			{
				name				= "栗",
				imageFileName		= "Food_171",
				priceMagnification	= 70.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "leaderAttackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{172,
			new ItemSettingBase
			{
				name				= "焼肉",
				imageFileName		= "Food_172",
				priceMagnification	= 85.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "attackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{173,
			new ItemSettingBase
			{
				name				= "生牡蠣",
				imageFileName		= "Food_173",
				priceMagnification	= 85.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "attackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{174,
			new ItemSettingBase
			{
				name				= "生八橋",
				imageFileName		= "Food_174",
				priceMagnification	= 70.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "leaderAttackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{175,
			new ItemSettingBase
			{
				name				= "桃",
				imageFileName		= "Food_175",
				priceMagnification	= 70.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "leaderAttackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ラーメン =====
		{176,
			new ItemSettingBase
			{
				name				= "豚骨ラーメン",
				imageFileName		= "Food_176",
				priceMagnification	= 75.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "leaderAttackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{177,
			new ItemSettingBase
			{
				name				= "納豆",
				imageFileName		= "Food_177",
				priceMagnification	= 75.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "leaderAttackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{178,
			new ItemSettingBase
			{
				name				= "梅干",
				imageFileName		= "Food_178",
				priceMagnification	= 80.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "leaderAttackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== ラーメン =====
		{179,
			new ItemSettingBase
			{
				name				= "味噌ラーメン",
				imageFileName		= "Food_179",
				priceMagnification	= 70.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "leaderAttackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{180,
			new ItemSettingBase
			{
				name				= "落花生",
				imageFileName		= "Food_180",
				priceMagnification	= 75.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "leaderAttackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
		//===== 食材 =====
		{181,
			new ItemSettingBase
			{
				name				= "梨",
				imageFileName		= "Food_181",
				priceMagnification	= 75.0f,
				bonusData			= new Dictionary<int, Prize.PrizeSettingBase>
				{
					{1, new Prize.PrizeSettingBase{sellCount = 100, type = "leaderAttackUp" , value = "1"}},
				},
				getTambourineCount	= 1,

			}
		},
	};

	/// <summary>
	/// 取得中のアイテム基本データ
	/// </summary>
	private static ItemSettingBase returnItemSettingBase;
}
