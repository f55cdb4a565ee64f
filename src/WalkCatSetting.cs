/*
 * Holds a fixed catalogue of walking cats in two static dictionaries keyed by the same ids: one
 * for spawn weight and earning or buying numbers, one for art, unlock rule and price. Methods
 * merge the two into RealWalkCatData records on request. Shop and unlock queries read the player's
 * farm level and enabled cats from UserData. WalkCatListUp caches the cats allowed to appear into
 * walkCats, and GetWalkCatRandomize draws from that cache by weight, so WalkCatListUp has to run
 * before the first draw and again after farm level or enabled cats change.
 */
using UnityEngine;
using System.Collections.Generic;

public class WalkCatSetting{
	
	/// <summary>
	/// Runs once, before the first use of any static member, and fills both tables. Dictionary.Add
	/// throws on a repeated key, so a duplicated id makes type initialization fail. Every id added
	/// to one table must also be added to the other, because the merging methods index both
	/// dictionaries with the same key and would throw KeyNotFoundException otherwise.
	/// </summary>
	static WalkCatSetting(){
		
		walkCatBaseData2 = new Dictionary<string, WalkCatSettingBase2>();
		// appearanceOdds is a relative weight for GetWalkCatRandomize, not a percentage. Against
		// the many entries weighted 20, this one at 2 and the BakugaiBoy and BakugaiGirl entries
		// at 1 are drawn far less often.
		walkCatBaseData2.Add("Captain",new WalkCatSettingBase2 () {
			name = "隊長",
			appearanceOdds = 2,
			
			flyingCoinCount = 17,
			getGoldMagnification = 17.0f,
			buyItemTotalCountMin = 4,
			buyItemTotalCountMax = 8,
			buyItemCountMin = 1,
			buyItemCountMax = 5,
			buyItemCycle = 3.0f
		});
		walkCatBaseData2.Add("t_shirtboy", new WalkCatSettingBase2 () {
			name = "男の子",
			appearanceOdds = 10,
			
			flyingCoinCount = 3,
			getGoldMagnification=3.0f,
			buyItemTotalCountMin = 2,
			buyItemTotalCountMax = 8,
			buyItemCountMin = 1,
			buyItemCountMax = 1,
			buyItemCycle = 10.0f
		});
		walkCatBaseData2.Add("t_shirtgirl", new WalkCatSettingBase2 () {
			name = "女の子",
			appearanceOdds = 10,
			
			flyingCoinCount = 3,
			getGoldMagnification=3.0f,
			buyItemTotalCountMin = 2,
			buyItemTotalCountMax = 8,
			buyItemCountMin = 1,
			buyItemCountMax = 1,
			buyItemCycle = 11.0f
		});
		walkCatBaseData2.Add("arabic", new WalkCatSettingBase2 () {
			name = "アラビア風",
			appearanceOdds = 20,
			
			flyingCoinCount = 5,
			getGoldMagnification=5.0f,
			buyItemTotalCountMin = 2,
			buyItemTotalCountMax = 8,
			buyItemCountMin = 1,
			buyItemCountMax = 2,
			buyItemCycle = 12.0f
		});
		walkCatBaseData2.Add("primitive", new WalkCatSettingBase2 () {
			name = "原子にゃんこ",
			appearanceOdds = 20,
			
			flyingCoinCount = 6,
			getGoldMagnification=6.0f,
			buyItemTotalCountMin = 2,
			buyItemTotalCountMax = 8,
			buyItemCountMin = 1,
			buyItemCountMax = 1,
			buyItemCycle = 10.0f
		});
		walkCatBaseData2.Add("schoolgirl", new WalkCatSettingBase2 () {
			name = "女子高生にゃんこ",
			appearanceOdds = 20,
			
			flyingCoinCount = 8,
			getGoldMagnification=8.0f,
			buyItemTotalCountMin = 2,
			buyItemTotalCountMax = 10,
			buyItemCountMin = 1,
			buyItemCountMax = 3,
			buyItemCycle = 11.0f
		});
		walkCatBaseData2.Add("work", new WalkCatSettingBase2 () {
			name = "工事にゃんこ",
			appearanceOdds = 20,
			
			flyingCoinCount = 7,
			getGoldMagnification=7.0f,
			buyItemTotalCountMin = 2,
			buyItemTotalCountMax = 8,
			buyItemCountMin = 1,
			buyItemCountMax = 2,
			buyItemCycle = 12.0f
		});
		walkCatBaseData2.Add("BakugaiBoy", new WalkCatSettingBase2 () {
			name = "爆買いにゃんこ男の子",
			appearanceOdds = 1,
			
			flyingCoinCount = 15,
			getGoldMagnification = 15.0f,
			buyItemTotalCountMin = 10,
			buyItemTotalCountMax = 20,
			buyItemCountMin = 2,
			buyItemCountMax = 8,
			buyItemCycle = 5.0f
		});
		walkCatBaseData2.Add("BakugaiGirl", new WalkCatSettingBase2 () {
			name = "爆買いにゃんこ女の子",
			appearanceOdds = 1,
			
			flyingCoinCount = 15,
			getGoldMagnification = 15.0f,
			buyItemTotalCountMin = 10,
			buyItemTotalCountMax = 20,
			buyItemCountMin = 2,
			buyItemCountMax = 5,
			buyItemCycle = 2.0f
		});
		walkCatBaseData2.Add("lady", new WalkCatSettingBase2 () {
			name = "お嬢様にゃんこ",
			appearanceOdds = 20,
			
			flyingCoinCount = 9,
			getGoldMagnification=9.0f,
			buyItemTotalCountMin = 2,
			buyItemTotalCountMax = 8,
			buyItemCountMin = 1,
			buyItemCountMax = 2,
			buyItemCycle = 10.0f
		});
		walkCatBaseData2.Add("ribbonGirl", new WalkCatSettingBase2 () {
			name = "キティちゃん風",
			appearanceOdds = 20,
			
			flyingCoinCount = 8,
			getGoldMagnification=8.0f,
			buyItemTotalCountMin = 2,
			buyItemTotalCountMax = 8,
			buyItemCountMin = 1,
			buyItemCountMax = 2,
			buyItemCycle = 11.0f
		});
		walkCatBaseData2.Add("princess", new WalkCatSettingBase2 () {
			name = "プリンセス",
			appearanceOdds = 10,
			
			flyingCoinCount = 9,
			getGoldMagnification=9.0f,
			buyItemTotalCountMin = 2,
			buyItemTotalCountMax = 8,
			buyItemCountMin = 1,
			buyItemCountMax = 2,
			buyItemCycle = 12.0f
		});
		walkCatBaseData2.Add("witch", new WalkCatSettingBase2 () {
			name = "女の子魔法使い",
			appearanceOdds = 20,
			
			flyingCoinCount = 8,
			getGoldMagnification=8.0f,
			buyItemTotalCountMin = 2,
			buyItemTotalCountMax = 8,
			buyItemCountMin = 1,
			buyItemCountMax = 2,
			buyItemCycle = 10.0f
		});
		walkCatBaseData2.Add("Baron", new WalkCatSettingBase2 () {
			name = "ひげ男爵",
			appearanceOdds = 20,
			
			flyingCoinCount = 9,
			getGoldMagnification=9.0f,
			buyItemTotalCountMin = 2,
			buyItemTotalCountMax = 8,
			buyItemCountMin = 1,
			buyItemCountMax = 2,
			buyItemCycle = 10.0f
		});
		walkCatBaseData2.Add("Kimono", new WalkCatSettingBase2 () {
			name = "着物にゃんこ",
			appearanceOdds = 20,
			
			flyingCoinCount = 8,
			getGoldMagnification=8.0f,
			buyItemTotalCountMin = 2,
			buyItemTotalCountMax = 8,
			buyItemCountMin = 1,
			buyItemCountMax = 2,
			buyItemCycle = 11.0f
		});
		walkCatBaseData2.Add("Lolita", new WalkCatSettingBase2 () {
			name = "ロリータにゃんこ",
			appearanceOdds = 20,
			
			flyingCoinCount = 8,
			getGoldMagnification=8.0f,
			buyItemTotalCountMin = 2,
			buyItemTotalCountMax = 8,
			buyItemCountMin = 1,
			buyItemCountMax = 2,
			buyItemCycle = 12.0f
		});
		walkCatBaseData2.Add("Gothic", new WalkCatSettingBase2 () {
			name = "ゴスロリにゃんこ",
			appearanceOdds = 20,
			
			flyingCoinCount = 8,
			getGoldMagnification=8.0f,
			buyItemTotalCountMin = 2,
			buyItemTotalCountMax = 8,
			buyItemCountMin = 1,
			buyItemCountMax = 2,
			buyItemCycle = 10.0f
		});
		walkCatBaseData2.Add("Sailor", new WalkCatSettingBase2 () {
			name = "セーラー服にゃんこ",
			appearanceOdds = 20,
			
			flyingCoinCount = 6,
			getGoldMagnification=6.0f,
			buyItemTotalCountMin = 2,
			buyItemTotalCountMax = 8,
			buyItemCountMin = 1,
			buyItemCountMax = 2,
			buyItemCycle = 10.0f
		});
		// The four entries from here on leave appearanceOdds unset, so it is 0. WalkCatListUp also
		// skips them because their buyableType is "dia", so they never take part in the weighted
		// draw.
		walkCatBaseData2.Add("PayCaptain",new WalkCatSettingBase2 () {
			name = "隊長",
			
			flyingCoinCount = 17,
			getGoldMagnification = 17.0f,
			buyItemTotalCountMin = 4,
			buyItemTotalCountMax = 12,
			buyItemCountMin = 1,
			buyItemCountMax = 3,
			buyItemCycle = 5.0f
		});
		walkCatBaseData2.Add("KaneZukin",new WalkCatSettingBase2 () {
			name = "かねずきんちゃん",
			
			flyingCoinCount = 20,
			getGoldMagnification = 20.0f,
			buyItemTotalCountMin = 4,
			buyItemTotalCountMax = 12,
			buyItemCountMin = 1,
			buyItemCountMax = 3,
			buyItemCycle = 5.0f
		});
		walkCatBaseData2.Add("Otohime",new WalkCatSettingBase2 () {
			name = "天女コスプレイヤー",
			
			flyingCoinCount = 25,
			getGoldMagnification = 25.0f,
			buyItemTotalCountMin = 4,
			buyItemTotalCountMax = 12,
			buyItemCountMin = 1,
			buyItemCountMax = 3,
			buyItemCycle = 5.0f
		});
		walkCatBaseData2.Add("Wedding",new WalkCatSettingBase2 () {
			name = "お金好き夫婦",
			
			flyingCoinCount = 30,
			getGoldMagnification = 30.0f,
			buyItemTotalCountMin = 4,
			buyItemTotalCountMax = 12,
			buyItemCountMin = 1,
			buyItemCountMax = 3,
			buyItemCycle = 5.0f
		});

		// Second table, same ids. appearanceType "farmLevel" makes a cat available once the farm
		// level reaches buyableFarmLevel, and "buy" makes it depend on
		// UserData.Farm_IsWalkCatEnable. buyableType "dia" marks the paid cats that IsPayCat and
		// GetEnablePayCatList look for.
		walkCatBaseData = new Dictionary<string, WalkCatSettingBase>();
		walkCatBaseData.Add("Captain",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_Captain",
			imageFileName = "taicho",
			appearanceType = "farmLevel",
			buyableType = "gold",
			buyableFarmLevel = 1,
			price = 100L
		});
		walkCatBaseData.Add("t_shirtboy",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_1",
			imageFileName = "t_shirtboy",
			appearanceType = "farmLevel",
			buyableType = "gold",
			buyableFarmLevel = 1,
			price = 100L
		});
		walkCatBaseData.Add("t_shirtgirl",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_3",
			imageFileName = "t_shirtgirl",
			appearanceType = "farmLevel",
			buyableType = "gold",
			buyableFarmLevel = 1,
			price = 100L
		});
		walkCatBaseData.Add("arabic",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_4",
			imageFileName = "arabic",
			appearanceType = "farmLevel",
			buyableType = "gold",
			buyableFarmLevel = 1,
			price = 100L
		});
		walkCatBaseData.Add("primitive",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_5",
			imageFileName = "primitive",
			appearanceType = "farmLevel",
			buyableType = "gold",
			buyableFarmLevel = 1,
			price = 100L
		});
		walkCatBaseData.Add("schoolgirl",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_11",
			imageFileName = "schoolgirl",
			appearanceType = "farmLevel",
			buyableType = "gold",
			buyableFarmLevel = 1,
			price = 100L
		});
		walkCatBaseData.Add("work",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_6",
			imageFileName = "work",
			appearanceType = "farmLevel",
			buyableType = "gold",
			buyableFarmLevel = 1,
			price = 100L
		});
		// Most farmLevel entries unlock at level 1. Only ribbonGirl (12), princess (14), lady
		// (16), witch (18), Baron (28), Gothic (30) and Lolita (32) need a higher farm level, and
		// these are the values GetNewCatAtFarmLevel_ByFarmLevel matches against.
		walkCatBaseData.Add("ribbonGirl",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_10",
			imageFileName = "ribbonGirl",
			appearanceType = "farmLevel",
			buyableType = "gold",
			buyableFarmLevel = 12,
			price = 100L
		});
		walkCatBaseData.Add("witch",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_8",
			imageFileName = "witch",
			appearanceType = "farmLevel",
			buyableType = "gold",
			buyableFarmLevel = 18,
			price = 100L
		});
		walkCatBaseData.Add("princess",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_9",
			imageFileName = "princess",
			appearanceType = "farmLevel",
			buyableType = "gold",
			buyableFarmLevel = 14,
			price = 100L
		});
		walkCatBaseData.Add("lady",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_7",
			imageFileName = "lady",
			appearanceType = "farmLevel",
			buyableType = "gold",
			buyableFarmLevel = 16,
			price = 100L
		});
		walkCatBaseData.Add("BakugaiBoy",new WalkCatSettingBase () {
			imageTextureName = "BakugaiCatSprite_1",
			imageFileName = "buy_boy",
			appearanceType = "farmLevel",
			buyableType = "gold",
			buyableFarmLevel = 1,
			price = 100L
		});
		walkCatBaseData.Add("BakugaiGirl",new WalkCatSettingBase () {
			imageTextureName = "BakugaiCatSprite_2",
			imageFileName = "buy_girl",
			appearanceType = "farmLevel",
			buyableType = "gold",
			buyableFarmLevel = 1,
			price = 100L
		});
		walkCatBaseData.Add("Baron",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_17",
			imageFileName = "baron",
			appearanceType = "farmLevel",
			buyableType = "gold",
			buyableFarmLevel = 28,
			price = 100L
		});
		walkCatBaseData.Add("Kimono",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_18",
			imageFileName = "kimono",
			appearanceType = "farmLevel",
			buyableType = "gold",
			buyableFarmLevel = 1,
			price = 100L
		});
		walkCatBaseData.Add("Lolita",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_19",
			imageFileName = "lolita",
			appearanceType = "farmLevel",
			buyableType = "gold",
			buyableFarmLevel = 32,
			price = 100L
		});
		walkCatBaseData.Add("Gothic",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_20",
			imageFileName = "gothic",
			appearanceType = "farmLevel",
			buyableType = "gold",
			buyableFarmLevel = 30,
			price = 100L
		});
		walkCatBaseData.Add("Sailor",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_21",
			imageFileName = "sailor",
			appearanceType = "farmLevel",
			buyableType = "gold",
			buyableFarmLevel = 1,
			price = 100L
		});
		// The paid entries: appearanceType "buy", buyableType "dia", prices from 300 to 1000.
		// PayCaptain reuses the Captain art names but has its own numbers in the first table.
		walkCatBaseData.Add("PayCaptain",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_Captain",
			imageFileName = "taicho",
			appearanceType = "buy",
			buyableType = "dia",
			buyableFarmLevel = 1,
			price = 300L
		});
		walkCatBaseData.Add("KaneZukin",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_14",
			imageFileName = "redhood",
			appearanceType = "buy",
			buyableType = "dia",
			buyableFarmLevel = 1,
			price = 500L
		});
		walkCatBaseData.Add("Otohime",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_15",
			imageFileName = "otohimeprincess",
			appearanceType = "buy",
			buyableType = "dia",
			buyableFarmLevel = 1,
			price = 800L
		});
		walkCatBaseData.Add("Wedding",new WalkCatSettingBase () {
			imageTextureName = "walkCatSprite_16",
			imageFileName = "wedding",
			appearanceType = "buy",
			buyableType = "dia",
			buyableFarmLevel = 1,
			price = 1000L
		});
	}

	/// <summary>
	/// Merged view of one cat, built fresh from both tables by each getter. Not every getter fills
	/// every field. Fields a getter skips keep their defaults: null for strings, 0 for numbers.
	/// </summary>
	public class RealWalkCatData
	{
		public string id;
		public string name;
		public string imageTextureName;
		public string imageFileName;
		public int appearanceOdds;
		
		public int flyingCoinCount;
		public float getGoldMagnification;
		
		public int buyItemCountMin;
		public int buyItemCountMax;
		
		public int buyItemTotalCountMin;
		public int buyItemTotalCountMax;
		public float buyItemCycle;
		
		public string appearanceType;
		public string buyableType;
		public int buyableFarmLevel;
		public long price;
	}
	
	/// <summary>
	/// Lists the "buy" cats that the current farm level allows and the player has not yet enabled,
	/// in dictionary enumeration order. With the shown table all four paid entries have level 1, so
	/// the result shrinks as each one gets enabled.
	/// </summary>
	public static RealWalkCatData[] GetWalkCatListForShop ()
	{
		GetWalkCatListForShop_temp = new List<RealWalkCatData> ();
		
		foreach (KeyValuePair<string, WalkCatSettingBase> pair in walkCatBaseData) {
			// The farm level is read from UserData once per entry, not once per call.
			if (pair.Value.appearanceType == "buy" && UserData.Farm_GetFarmLevel () >= pair.Value.buyableFarmLevel && 
			    !UserData.Farm_IsWalkCatEnable (pair.Key)) {
				// Indexing throws KeyNotFoundException if an id in walkCatBaseData has no entry in
				// walkCatBaseData2.
				WalkCatSettingBase2 test = walkCatBaseData2 [pair.Key];
				RealWalkCatData test2 = new RealWalkCatData ();
				test2.id = pair.Key;
				test2.name = test.name;
				test2.appearanceOdds = test.appearanceOdds;
				
				test2.imageTextureName = pair.Value.imageTextureName;
				test2.imageFileName = pair.Value.imageFileName;
				
				test2.flyingCoinCount = test.flyingCoinCount;
				test2.getGoldMagnification = test.getGoldMagnification;
				
				test2.buyItemCountMin = test.buyItemCountMin;
				test2.buyItemCountMax = test.buyItemCountMax;
				test2.buyableType = pair.Value.buyableType;
				
				test2.buyItemTotalCountMin = test.buyItemTotalCountMin;
				test2.buyItemTotalCountMax = test.buyItemTotalCountMax;
				test2.buyItemCycle = test.buyItemCycle;
				
				// appearanceType and buyableFarmLevel are not copied here, so shop records carry
				// null and 0 for them.
				test2.price = pair.Value.price;

				GetWalkCatListForShop_temp.Add (test2);
			}
		}
		
		return GetWalkCatListForShop_temp.ToArray ();
	}
	/// <summary>
	/// Replaced on every call. ToArray copies the list, so an array returned earlier is not changed
	/// by later calls.
	/// </summary>
	private static List<RealWalkCatData> GetWalkCatListForShop_temp;
	
	/// <summary>
	/// Rebuilds the walkCats cache that GetWalkCatRandomize draws from. Entries with buyableType
	/// "dia" are skipped first. Of the rest, a "farmLevel" entry is kept when the farm level
	/// reaches its buyableFarmLevel, and a "buy" entry is kept when UserData reports it as enabled.
	/// name and price are not copied into these records.
	/// </summary>
	public static void WalkCatListUp(){

		walkCats_temp = new List<RealWalkCatData> ();
		
		foreach (KeyValuePair<string, WalkCatSettingBase> item in walkCatBaseData) {
			
			// Paid cats are excluded here whether or not the player has enabled them.
			// GetEnablePayCatList is where they are listed.
			if(item.Value.buyableType == "dia"){
				continue;
			}
			if ((item.Value.appearanceType == "farmLevel" && UserData.Farm_GetFarmLevel () >= item.Value.buyableFarmLevel) || 
			    (item.Value.appearanceType == "buy" && UserData.Farm_IsWalkCatEnable(item.Key))) {
				WalkCatSettingBase2 temp_walkCatSetBase2 = walkCatBaseData2[item.Key];
				// A new object is created for each entry, so every array slot holds its own record
				// even though the static field is reused.
				realCatData_temp = new RealWalkCatData ();
				realCatData_temp.id = item.Key;
				
				realCatData_temp.appearanceOdds = temp_walkCatSetBase2.appearanceOdds;
				
				realCatData_temp.imageTextureName = item.Value.imageTextureName;
				realCatData_temp.imageFileName = item.Value.imageFileName;
				
				realCatData_temp.flyingCoinCount = temp_walkCatSetBase2.flyingCoinCount;
				realCatData_temp.getGoldMagnification = temp_walkCatSetBase2.getGoldMagnification;
				
				realCatData_temp.buyItemCountMin = temp_walkCatSetBase2.buyItemCountMin;
				realCatData_temp.buyItemCountMax = temp_walkCatSetBase2.buyItemCountMax;
				
				realCatData_temp.buyItemTotalCountMin = temp_walkCatSetBase2.buyItemTotalCountMin;
				realCatData_temp.buyItemTotalCountMax = temp_walkCatSetBase2.buyItemTotalCountMax;
				realCatData_temp.buyItemCycle = temp_walkCatSetBase2.buyItemCycle;
				
				walkCats_temp.Add (realCatData_temp);
			}
		}
		// If no entry qualifies, walkCats becomes an empty array rather than null.
		walkCats = walkCats_temp.ToArray ();
	}
	private static List<RealWalkCatData> walkCats_temp;
	private static RealWalkCatData realCatData_temp;
	
	private static RealWalkCatData[] walkCats;
	private static int oddsTotal;
	private static int oddsRand;
	
	/// <summary>
	/// Weighted draw over walkCats. The weights are summed, a number is rolled from 1 to that sum,
	/// and weights are subtracted in array order until the roll reaches 0 or below. Example with
	/// weights 2, 10, 10: the sum is 22; rolls 1–2 pick the first cat, 3–12 the second, 13–22 the
	/// third. A cat with weight 0 is never picked by the loop. Requires WalkCatListUp to have run:
	/// a null cache throws, and an empty one throws at the final index.
	/// </summary>
	public static RealWalkCatData GetWalkCatRandomize(){
		oddsTotal = 0;
		for (int i = 0, end = walkCats.Length; i < end; ++i) {
			oddsTotal += walkCats[i].appearanceOdds;
		}
		
		// Unity's integer Random.Range excludes its upper bound, so the + 1 makes oddsTotal itself
		// a possible roll.
		oddsRand = Random.Range (1, oddsTotal + 1);
		
		for (int i = 0, end = walkCats.Length; i < end; ++i) {
			oddsRand -= walkCats[i].appearanceOdds;
			if(oddsRand <= 0){
				return walkCats[i];
			}
		}
		
		// With a positive total the loop always returns, because the running subtraction reaches
		// the roll by the last entry. This line is reached only when every weight is 0.
		return walkCats[0];
	}
	
	private static RealWalkCatData returnRealWalkCatData;
	
	/// <summary>
	/// Builds the record for the fixed "Captain" id straight from both tables, without checking
	/// farm level or UserData. name and price are left unset.
	/// </summary>
	public static RealWalkCatData GetCaptainData(){
		RealWalkCatData temp_realWalkCatData = new RealWalkCatData ();
		WalkCatSettingBase temp_walkCatSetBase = walkCatBaseData ["Captain"];
		WalkCatSettingBase2 temp_walkCatSetBase2 = walkCatBaseData2 ["Captain"];
		temp_realWalkCatData.id = "Captain";
		
		temp_realWalkCatData.appearanceOdds = temp_walkCatSetBase2.appearanceOdds;
		
		temp_realWalkCatData.imageTextureName = temp_walkCatSetBase.imageTextureName;
		temp_realWalkCatData.imageFileName = temp_walkCatSetBase.imageFileName;
		
		temp_realWalkCatData.flyingCoinCount = temp_walkCatSetBase2.flyingCoinCount;
		temp_realWalkCatData.getGoldMagnification = temp_walkCatSetBase2.getGoldMagnification;
		
		temp_realWalkCatData.buyItemCountMin = temp_walkCatSetBase2.buyItemCountMin;
		temp_realWalkCatData.buyItemCountMax = temp_walkCatSetBase2.buyItemCountMax;
		
		temp_realWalkCatData.buyItemTotalCountMin = temp_walkCatSetBase2.buyItemTotalCountMin;
		temp_realWalkCatData.buyItemTotalCountMax = temp_walkCatSetBase2.buyItemTotalCountMax;
		temp_realWalkCatData.buyItemCycle = temp_walkCatSetBase2.buyItemCycle;
		
		return temp_realWalkCatData;
	}
	
	private static WalkCatSettingBase baseWalkCatSettingBase;
	
	/// <summary>
	/// Returns ids whose appearanceType is not "farmLevel" and whose buyableFarmLevel equals the
	/// argument. With the shown table those are the four "buy" entries, all at level 1, so 1
	/// returns those four ids and any other level returns an empty array.
	/// </summary>
	public static string[] GetNewCatAtFarmLevel(int FarmLevel){
		List<string> test = new List<string> ();
		
		foreach (KeyValuePair<string, WalkCatSettingBase> item in walkCatBaseData) {
			if(item.Value.appearanceType == "farmLevel"){
				continue;
			}
			if(item.Value.buyableFarmLevel != FarmLevel){
				continue;
			}
			test.Add(item.Key);
		}
		return test.ToArray ();
	}
	
	/// <summary>
	/// Returns the "farmLevel" ids whose unlock level equals the argument exactly, not those at or
	/// below it. For example, 12 gives only "ribbonGirl", while 1 gives every farmLevel cat that
	/// needs no extra level.
	/// </summary>
	public static string[] GetNewCatAtFarmLevel_ByFarmLevel(int FarmLevel){
		List<string> test = new List<string> ();
		
		foreach (KeyValuePair<string, WalkCatSettingBase> item in walkCatBaseData) {
			if(item.Value.appearanceType != "farmLevel"){
				continue;
			}
			if(item.Value.buyableFarmLevel != FarmLevel){
				continue;
			}
			test.Add(item.Key);
		}
		return test.ToArray ();
	}

	/// <summary>
	/// Throws KeyNotFoundException for an id that is not in walkCatBaseData.
	/// </summary>
	public static bool IsPayCat(string catId){
		return walkCatBaseData [catId].buyableType == "dia";
	}
	/// <summary>
	/// Lists the "dia" cats that UserData reports as enabled, the reverse of the enabled check in
	/// GetWalkCatListForShop.
	/// </summary>
	public static string[] GetEnablePayCatList(){
		List<string> test = new List<string> ();
		
		foreach (KeyValuePair<string, WalkCatSettingBase> item in walkCatBaseData) {
			if(item.Value.buyableType != "dia"){
				continue;
			}
			if(!UserData.Farm_IsWalkCatEnable(item.Key)){
				continue;
			}
			test.Add(item.Key);
		}
		return test.ToArray ();
	}
	
	/// <summary>
	/// Builds the fullest record of any getter: every field is filled from the two tables. Throws
	/// KeyNotFoundException if either table lacks the id.
	/// </summary>
	public static RealWalkCatData GetRealWalkCatData(string catId){
		RealWalkCatData temp_realWalkCatData = new RealWalkCatData ();
		WalkCatSettingBase temp_walkCatSetBase = walkCatBaseData [catId];
		WalkCatSettingBase2 temp_walkCatSetBase2 = walkCatBaseData2 [catId];
		temp_realWalkCatData.id = catId;
		
		temp_realWalkCatData.imageTextureName = temp_walkCatSetBase.imageTextureName;
		temp_realWalkCatData.imageFileName = temp_walkCatSetBase.imageFileName;
		temp_realWalkCatData.appearanceType = temp_walkCatSetBase.appearanceType;
		temp_realWalkCatData.buyableType = temp_walkCatSetBase.buyableType;
		temp_realWalkCatData.buyableFarmLevel = temp_walkCatSetBase.buyableFarmLevel;
		
		temp_realWalkCatData.name = temp_walkCatSetBase2.name;
		temp_realWalkCatData.appearanceOdds = temp_walkCatSetBase2.appearanceOdds;
		
		temp_realWalkCatData.flyingCoinCount = temp_walkCatSetBase2.flyingCoinCount;
		temp_realWalkCatData.getGoldMagnification = temp_walkCatSetBase2.getGoldMagnification;
		
		temp_realWalkCatData.buyItemCountMin = temp_walkCatSetBase2.buyItemCountMin;
		temp_realWalkCatData.buyItemCountMax = temp_walkCatSetBase2.buyItemCountMax;
		
		temp_realWalkCatData.buyItemTotalCountMin = temp_walkCatSetBase2.buyItemTotalCountMin;
		temp_realWalkCatData.buyItemTotalCountMax = temp_walkCatSetBase2.buyItemTotalCountMax;
		temp_realWalkCatData.buyItemCycle = temp_walkCatSetBase2.buyItemCycle;
		
		temp_realWalkCatData.price = temp_walkCatSetBase.price;
		
		return temp_realWalkCatData;
	}
	
	/// <summary>
	/// Per-cat art names, unlock rule and price. appearanceType and buyableType are compared
	/// against fixed strings ("farmLevel", "buy", "gold", "dia"), so a misspelled value makes an
	/// entry match no filter.
	/// </summary>
	public class WalkCatSettingBase
	{
		public string imageTextureName;
		public string imageFileName;
		
		public string appearanceType;
		public string buyableType;
		public int buyableFarmLevel;
		public long price;
	}
	
	/// <summary>
	/// Per-cat display name, draw weight, coin and gold numbers, and the min/max pairs and cycle
	/// used for buying items.
	/// </summary>
	public class WalkCatSettingBase2
	{
		public string name;
		public int appearanceOdds;
		public int flyingCoinCount;
		public float getGoldMagnification;
		
		public int buyItemCountMin;
		public int buyItemCountMax;
		
		public int buyItemTotalCountMin;
		public int buyItemTotalCountMax;
		public float buyItemCycle;
	}
	
	/// <summary>
	/// Both dictionaries are filled only by the static constructor, and all other members only read
	/// them.
	/// </summary>
	private static Dictionary<string, WalkCatSettingBase2> walkCatBaseData2;
	private static Dictionary<string, WalkCatSettingBase> walkCatBaseData;
}
