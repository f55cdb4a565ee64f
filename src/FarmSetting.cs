/*
 * Holds the farm's fixed balance and layout tables (level progression, shops, plants, big plants,
 * and train and station tiers) and builds fresh result objects from them on each call. Shop data
 * is split across two dictionaries with the same string keys: shopSettings holds layout, art and
 * animation, and shopSettings2 holds coin and price figures. GetRealShopData and
 * GetShopListForShop merge the two into RealShopData. Plant entries hold per-slot arrays that
 * GetRealPlantData and GetPlantListForShop index by a 1-based slot number. The list builders read
 * the player's farm level and stored shop or plant levels through UserData, and return only
 * entries that are reachable and whose stored level is still 0. IsFarmLevelUp asks
 * GetRealFarmLevelData for the next threshold and writes the new level and leftover experience
 * back through UserData.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every member is static, so the tables are built once when the class is first used. The public
/// dictionaries can be edited by any caller, and an edit changes what every later lookup in the
/// program sees.
/// </summary>
public class FarmSetting
{

    /// <summary>
    /// Has keys 2 and 3 only, mapping to farm levels 3 and 5. There is no key 1, so reading key 1
    /// or any key above 3 with the indexer throws KeyNotFoundException instead of returning a
    /// default.
    /// </summary>
    public static Dictionary<int, int> mainShopBuyableFarmLevel = new Dictionary<int, int>()
    {
        { 2, 3 },
        { 3, 5 },
    };
    /// <summary>
    /// Uses the same keys as mainShopBuyableFarmLevel (2 and 3). The two tables must gain or lose
    /// keys together, or a lookup on one will find no match in the other.
    /// </summary>
    public static Dictionary<int, int> mainShopPrice = new Dictionary<int, int>()
    {
        { 2, 222 },
        { 3, 333 },
    };
    /// <summary>
    /// Maps train tiers 1 to 3 to a farm level: 5, 15 and 24. Unlike trainBonus, it has no tier 0.
    /// </summary>
    public static Dictionary<int, int> trainBuyableFarmLevel = new Dictionary<int, int>()
    {
        { 1, 5 },
        { 2, 15 },
        { 3, 24 },
    };
    /// <summary>
    /// Tier 1 is priced at 0 and tiers 2 and 3 at 100000. Its keys match trainBuyableFarmLevel, so
    /// a tier read from one table can be looked up in the other.
    /// </summary>
    public static Dictionary<int, int> trainPrice = new Dictionary<int, int>()
    {
        { 1, 0 },
        { 2, 100000 },
        { 3, 100000 },
    };
    /// <summary>
    /// Starts at key 0, one key earlier than the train price and level tables, so a lookup for tier
    /// 0 succeeds here but throws in those. Tiers 0 and 1 both give 0.0, then 10.0 for tier 2 and
    /// 20.0 for tier 3.
    /// </summary>
    public static Dictionary<int, float> trainBonus = new Dictionary<int, float>()
    {
        { 0, 0.0f },
        { 1, 0.0f },
        { 2, 10.0f },
        { 3, 20.0f },
    };
    /// <summary>
    /// Keyed by train tier 1 to 3, with values rising from 180 to 210. Like the other train tables,
    /// it has no entry for tier 0.
    /// </summary>
    public static Dictionary<int, int> trainFlyingCoinCount = new Dictionary<int, int>()
    {
        { 1, 180 },
        { 2, 200 },
        { 3, 210 },
    };
    /// <summary>
    /// The station counterpart of trainBuyableFarmLevel, with the same tier keys 1 to 3 but later
    /// farm levels: 5, 17 and 26.
    /// </summary>
    public static Dictionary<int, int> stationBuyableFarmLevel = new Dictionary<int, int>()
    {
        { 1, 5 },
        { 2, 17 },
        { 3, 26 },
    };
    /// <summary>
    /// Unlike the train, station tier 1 is not free: it costs 20000, and tiers 2 and 3 cost 100000
    /// each.
    /// </summary>
    public static Dictionary<int, int> stationPrice = new Dictionary<int, int>()
    {
        { 1, 20000 },
        { 2, 100000 },
        { 3, 100000 },
    };
    /// <summary>
    /// Holds the same values as trainBonus, including the extra key 0. Changing one table does not
    /// change the other.
    /// </summary>
    public static Dictionary<int, float> stationBonus = new Dictionary<int, float>()
    {
        { 0, 0.0f },
        { 1, 0.0f },
        { 2, 10.0f },
        { 3, 20.0f },
    };


    /// <summary>
    /// Serves as both the stored row for one farm level and the result type of
    /// GetRealFarmLevelData. In a result, the gold bases are already scaled by the sale bonus and
    /// the last two fields are filled in. Table rows leave those two fields at their defaults.
    /// </summary>
    public class FarmLevelDataBase
    {
        /// <summary>
        /// In a table row, this is the experience needed to move from the previous level into this
        /// one. GetRealFarmLevelData reads it only from the row for farmLevel + 1. Level 1's row
        /// leaves it at 0, and that value is not consulted by the shown code.
        /// </summary>
        public int levelUpExp;
        public int maxWalkCatCount;
        public float walkCatTapGoldBase;
        public float specialWalkCatTapGoldBase;
        public float mainShopGoldBase;
        public float shopGoldBase;
        public float plantGoldBase;
        public float bigPlantGoldBase;
        public float trainBase;
        public float bigMashroomBase;
        public float wildBillBase;
        public int absenceSellCountAtOneMinute;
        /// <summary>
        /// Set only on the rows for levels 4 and 5, each a gold prize. Every other row leaves it
        /// null, and GetRealFarmLevelData passes it through as is.
        /// </summary>
        public Prize.PrizeSettingBase levelUpBonus;

        /// <summary>
        /// Set by GetRealFarmLevelData, not by the table: true when a row for the next level
        /// exists. Level 33, the last key, is the only level that gets false.
        /// </summary>
        public bool enableLevelUp;
        /// <summary>
        /// Copied from the next level's levelUpExp. It is 0 when enableLevelUp is false, so callers
        /// must check that flag first, because 0 would otherwise pass any experience comparison.
        /// </summary>
        public int nextLevelUpExp;
    }
    static FarmLevelDataBase returnFarmLevelDataBase;


    /// <summary>
    /// Keys run from 1 to 33 with no gaps. MaxFarmLevel and the next-level check in
    /// GetRealFarmLevelData both depend on that. Every gold base is 1, maxWalkCatCount is 20 and
    /// absenceSellCountAtOneMinute is 20 on every row. levelUpExp climbs by 20 up to level 5, then
    /// 90 and 100, then jumps to 400 at level 8 and adds 100 for each level after.
    /// </summary>
    static Dictionary<int, FarmLevelDataBase> farmLevelSettings = new Dictionary<int, FarmLevelDataBase>
    {
        {
            1, new FarmLevelDataBase {
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },
        {
            2, new FarmLevelDataBase {
                levelUpExp = 20,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },
        {
            3, new FarmLevelDataBase {
                levelUpExp = 40,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },
        {
            4, new FarmLevelDataBase {
                levelUpExp = 60,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20,
                levelUpBonus = new Prize.PrizeSettingBase
                {
                    type = "gold",
                    value = "20000",
                }
            }
        },
        {
            5, new FarmLevelDataBase {
                levelUpExp = 80,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20,
                levelUpBonus = new Prize.PrizeSettingBase
                {
                    type = "gold",
                    value = "20000",
                }
            }
        },
        {
            6, new FarmLevelDataBase {
                levelUpExp = 90,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },
        {
            7, new FarmLevelDataBase {
                levelUpExp = 100,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            8, new FarmLevelDataBase {
                levelUpExp = 400,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            9, new FarmLevelDataBase {
                levelUpExp = 500,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            10, new FarmLevelDataBase {
                levelUpExp = 600,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            11, new FarmLevelDataBase {
                levelUpExp = 700,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            12, new FarmLevelDataBase {
                levelUpExp = 800,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            13, new FarmLevelDataBase {
                levelUpExp = 900,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            14, new FarmLevelDataBase {
                levelUpExp = 1000,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            15, new FarmLevelDataBase {
                levelUpExp = 1100,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            16, new FarmLevelDataBase {
                levelUpExp = 1200,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            17, new FarmLevelDataBase {
                levelUpExp = 1300,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            18, new FarmLevelDataBase {
                levelUpExp = 1400,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            19, new FarmLevelDataBase {
                levelUpExp = 1500,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            20, new FarmLevelDataBase {
                levelUpExp = 1600,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            21, new FarmLevelDataBase {
                levelUpExp = 1700,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            22, new FarmLevelDataBase {
                levelUpExp = 1800,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            23, new FarmLevelDataBase {
                levelUpExp = 1900,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            24, new FarmLevelDataBase {
                levelUpExp = 2000,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            25, new FarmLevelDataBase {
                levelUpExp = 2100,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            26, new FarmLevelDataBase {
                levelUpExp = 2200,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            27, new FarmLevelDataBase {
                levelUpExp = 2300,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            28, new FarmLevelDataBase {
                levelUpExp = 2400,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            29, new FarmLevelDataBase {
                levelUpExp = 2500,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            30, new FarmLevelDataBase {
                levelUpExp = 2600,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            31, new FarmLevelDataBase {
                levelUpExp = 2700,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            32, new FarmLevelDataBase {
                levelUpExp = 2800,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },{
            33, new FarmLevelDataBase {
                levelUpExp = 2900,
                maxWalkCatCount = 20,
                walkCatTapGoldBase = 1,
                specialWalkCatTapGoldBase = 1,
                mainShopGoldBase = 1,
                shopGoldBase = 1,
                plantGoldBase = 1,
                bigPlantGoldBase = 1,
                trainBase = 1,
                bigMashroomBase = 1,
                wildBillBase = 1,
                absenceSellCountAtOneMinute = 20
            }
        },
    };
    /// <summary>
    /// Returns the entry count, which is 33. This equals the highest level only because the keys
    /// run from 1 to 33 without gaps. Adding level 35 while skipping 34 would make this report 34.
    /// </summary>
    public static int MaxFarmLevel
    {
        get
        {
            return farmLevelSettings.Count;
        }
    }

    /// <summary>
    /// Holds the per-shop layout, art and behaviour half of a shop definition. Its key in
    /// shopSettings must also exist in shopSettings2, because the merging methods index that table
    /// with the same key without checking.
    /// </summary>
    public class ShopSettingBase
    {
        public string name;
        public string spriteTextureName;
        public string waiterImageName;
        /// <summary>
        /// 4 for most shops, 6 for Mochi and 8 for Juice. It is copied unchanged into RealShopData.
        /// </summary>
        public int waiterSignFrameCount;
        /// <summary>
        /// In every entry of shopSettings this equals the length of itemImage: 1 for Pudding, 5 for
        /// the two "dia" shops and 3 for the rest. A new entry should keep the two in step.
        /// </summary>
        public int itemCount;
        public int[] itemImage;
        public string itemObjectUrl;
        public int roadNumber;
        public float entrancePositionX;
        public Vector2 tablePosition;

        /// <summary>
        /// Defaults to an empty lambda, so a shop that sets no action still carries a callable
        /// delegate. Only Pudding and Mochi replace this default.
        /// </summary>
        public System.Action<Transform> initializeAction = new System.Action<Transform>(t => { });
        public System.Action<Transform> onClickAction = new System.Action<Transform>(t => { });
        /// <summary>
        /// Defaults to an empty array, so shops that list no parts still give an array of length 0
        /// rather than null.
        /// </summary>
        public ShopAnimationPartsSetting[] animationParts = new ShopAnimationPartsSetting[] { };

        /// <summary>
        /// Compared with the player's farm level. GetShopListForShop includes a shop when the farm
        /// level is at least this, while GetNewShopAtFarmLevel needs an exact match.
        /// </summary>
        public int buyableFarmLevel;

        public string harvestSEFileName;//回収SE
    }
    /// <summary>
    /// Holds the economic half of a shop definition. Its entries are keyed the same way as
    /// shopSettings, and GetRealShopData derives two timing values from goldPerSecondMagnification
    /// and maxGoldMagnification.
    /// </summary>
    public class ShopSettingBase2
    {
        public int minScatterCoinCount;
        public int maxScatterCoinCount;
        /// <summary>
        /// Used as the divisor for maxGoldUpSecond in GetRealShopData. A value of 0 would give an
        /// infinite float there rather than an exception, since float division by zero does not
        /// throw.
        /// </summary>
        public float goldPerSecondMagnification;
        public float maxGoldMagnification;
        public float buyerComingCycleSecond;
        /// <summary>
        /// Holds "gold" for the first sixteen shops and "dia" for the last two. It is paired with
        /// price to describe what a purchase costs.
        /// </summary>
        public string buyableType;
        public long price;
    }
    /// <summary>
    /// Combines one ShopSettingBase and one ShopSettingBase2 under a single id, plus two derived
    /// fields. GetRealShopData fills every field. GetShopListForShop fills only name, id,
    /// maxGoldMagnification, buyableType and price, and leaves the rest at null or 0.
    /// </summary>
    public class RealShopData
    {
        public string name;
        public string id;
        public string spriteTextureName;
        public string waiterImageName;
        public int waiterSignFrameCount;
        public int minScatterCoinCount;
        public int maxScatterCoinCount;
        public float goldPerSecondMagnification;
        public float maxGoldMagnification;
        public float buyerComingCycleSecond;
        /// <summary>
        /// Set to maxGoldMagnification divided by goldPerSecondMagnification. For Pudding that is
        /// 1470 / 1 = 1470.
        /// </summary>
        public float maxGoldUpSecond;
        /// <summary>
        /// Set to maxGoldUpSecond divided by maxScatterCoinCount. For Pudding that is 1470 / 100 =
        /// 14.7, and for Sweets it is (1813 / 2) / 110 ≈ 8.24.
        /// </summary>
        public float scatterCoinOneSecond;
        public int itemCount;
        public int[] itemImage;
        public string itemObjectUrl;
        public int roadNumber;
        public float entrancePositionX;
        public Vector2 tablePosition;

        /// <summary>
        /// Unlike ShopSettingBase, these have no default here. They stay null on rows built by
        /// GetShopListForShop and are only copied over by GetRealShopData.
        /// </summary>
        public System.Action<Transform> initializeAction;
        public System.Action<Transform> onClickAction;
        public ShopAnimationPartsSetting[] animationParts;

        public string buyableType;
        public int buyableFarmLevel;
        public long price;

        public string harvestSEFileName;
    }

    /// <summary>
    /// Describes one animated child of a shop: a child path, a sprite texture and an image name,
    /// plus a float list in time. The length of that list ranges from 2 entries (FryPan egg, Steak
    /// meat) to 28 (the Sweets magician, cook, spoon, vase and star parts).
    /// </summary>
    public class ShopAnimationPartsSetting
    {
        public string objectUrl;
        public string spriteTextureName;
        public string imageName;
        public float[] time;
    }


    /// <summary>
    /// Expects a child named exactly "SSImage" with an SsSprite component. Transform.Find returns
    /// null when the child is missing, so GetComponent would then throw. The sprite is rewound to
    /// frame 0, limited to one play and paused.
    /// </summary>
    static System.Action<Transform> resetSsImage = new System.Action<Transform>(t =>
    {
        var ss = t.Find("SSImage").GetComponent<SsSprite>();
        ss.AnimFrame = 0;
        ss.PlayCount = 1;
        ss.Pause();
    });

    /// <summary>
    /// Rewinds to frame 0 and plays without touching PlayCount. The play count therefore stays at
    /// whatever resetSsImage set, which is why Pudding pairs the two as its initialize and click
    /// actions.
    /// </summary>
    static System.Action<Transform> playSsImage = new System.Action<Transform>(t =>
    {
        var ss = t.Find("SSImage").GetComponent<SsSprite>();
        ss.AnimFrame = 0;
        ss.Play();
    });

    /// <summary>
    /// Applies the same rewind, one-play and pause steps to two sprites, at BigJumpObject/mochiSS1
    /// and BigJumpObject/mochiSS2. Both paths must exist under the shop's transform, or the call
    /// throws on the missing one.
    /// </summary>
    static System.Action<Transform> resetMochiSs = new System.Action<Transform>(t =>
    {
        var ss = t.Find("BigJumpObject/mochiSS1").GetComponent<SsSprite>();
        ss.AnimFrame = 0;
        ss.PlayCount = 1;
        ss.Pause();

        var ss2 = t.Find("BigJumpObject/mochiSS2").GetComponent<SsSprite>();
        ss2.AnimFrame = 0;
        ss2.PlayCount = 1;
        ss2.Pause();

    });

    /// <summary>
    /// Restarts both Mochi sprites from frame 0, in the same order that resetMochiSs prepared them.
    /// </summary>
    static System.Action<Transform> playMochiSs = new System.Action<Transform>(t =>
    {
        var ss = t.Find("BigJumpObject/mochiSS1").GetComponent<SsSprite>();
        ss.AnimFrame = 0;
        ss.Play();

        var ss2 = t.Find("BigJumpObject/mochiSS2").GetComponent<SsSprite>();
        ss2.AnimFrame = 0;
        ss2.Play();
    });

    /// <summary>
    /// Has the same 18 keys as shopSettings. GetShopListForShop and GetRealShopData index this
    /// table with shopSettings' key without checking it. The gold shops' maxGoldMagnification
    /// climbs from 1470 to 2302 as price rises from 1000 to 19000, and the two "dia" shops each use
    /// 3200 and price 1000.
    /// </summary>
    static Dictionary<string, ShopSettingBase2> shopSettings2 = new Dictionary<string, ShopSettingBase2>
    {
                //コインをspawnする数, 上限額、一秒に一人のお客，一回の上限まで加算するのにかかる時間, buyerが来るスパン,購入時のお金の単位，購入時の値段
        {"Pudding", new ShopSettingBase2{
            minScatterCoinCount = 30,
            maxScatterCoinCount = 100,
            goldPerSecondMagnification = 1,
            maxGoldMagnification = 1470,
            buyerComingCycleSecond = 10,
            buyableType = "gold",
            price = 1000,
        }},
        {"Onigiri", new ShopSettingBase2{
            minScatterCoinCount = 40,
            maxScatterCoinCount = 105,
            goldPerSecondMagnification = 1,
            maxGoldMagnification = 1715,
            buyerComingCycleSecond = 10,
            buyableType = "gold",
            price = 5000,
        }},
        {"Sweets", new ShopSettingBase2{
            minScatterCoinCount = 50,
            maxScatterCoinCount = 110,
            goldPerSecondMagnification = 2,
            maxGoldMagnification = 1813,
            buyerComingCycleSecond = 10,
            buyableType = "gold",
            price = 6000,
        }},
        {"Bakery", new ShopSettingBase2{
            minScatterCoinCount = 60,
            maxScatterCoinCount = 115,
            goldPerSecondMagnification = 2,
            maxGoldMagnification = 1911,
            buyerComingCycleSecond = 10,
            buyableType = "gold",
            price = 7000,
        }},
        {"Mochi", new ShopSettingBase2{
            minScatterCoinCount = 60,
            maxScatterCoinCount = 120,
            goldPerSecondMagnification = 2,
            maxGoldMagnification = 2009,
            buyerComingCycleSecond = 10,
            buyableType = "gold",
            price = 8000,
        }},
        {"Milk", new ShopSettingBase2{
            minScatterCoinCount = 60,
            maxScatterCoinCount = 125,
            goldPerSecondMagnification = 2,
            maxGoldMagnification = 2036,
            buyerComingCycleSecond = 10,
            buyableType = "gold",
            price = 9000,
        }},
        {"FryPan", new ShopSettingBase2{
            minScatterCoinCount = 60,
            maxScatterCoinCount = 130,
            goldPerSecondMagnification = 2,
            maxGoldMagnification = 2062,
            buyerComingCycleSecond = 10,
            buyableType = "gold",
            price = 10000,
        }},
        {"Steak", new ShopSettingBase2{
            minScatterCoinCount = 60,
            maxScatterCoinCount = 133,
            goldPerSecondMagnification = 2,
            maxGoldMagnification = 2089,
            buyerComingCycleSecond = 10,
            buyableType = "gold",
            price = 11000,
        }},
        {"Crab", new ShopSettingBase2{
            minScatterCoinCount = 60,
            maxScatterCoinCount = 136,
            goldPerSecondMagnification = 2,
            maxGoldMagnification = 2115,
            buyerComingCycleSecond = 10,
            buyableType = "gold",
            price = 12000,
        }},
        {"Chicken", new ShopSettingBase2{
            minScatterCoinCount = 60,
            maxScatterCoinCount = 139,
            goldPerSecondMagnification = 2,
            maxGoldMagnification = 2142,
            buyerComingCycleSecond = 10,
            buyableType = "gold",
            price = 13000,
        }},
        {"Fugu", new ShopSettingBase2{
            minScatterCoinCount = 60,
            maxScatterCoinCount = 142,
            goldPerSecondMagnification = 2,
            maxGoldMagnification = 2169,
            buyerComingCycleSecond = 10,
            buyableType = "gold",
            price = 14000,
        }},
        {"Juice", new ShopSettingBase2{
            minScatterCoinCount = 60,
            maxScatterCoinCount = 145,
            goldPerSecondMagnification = 2,
            maxGoldMagnification = 2195,
            buyerComingCycleSecond = 10,
            buyableType = "gold",
            price = 15000,
        }},
        {"Cake", new ShopSettingBase2{
            minScatterCoinCount = 60,
            maxScatterCoinCount = 148,
            goldPerSecondMagnification = 2,
            maxGoldMagnification = 2222,
            buyerComingCycleSecond = 10,
            buyableType = "gold",
            price = 16000,
        }},
        {"Sushi", new ShopSettingBase2{
            minScatterCoinCount = 60,
            maxScatterCoinCount = 151,
            goldPerSecondMagnification = 2,
            maxGoldMagnification = 2248,
            buyerComingCycleSecond = 10,
            buyableType = "gold",
            price = 17000,
        }},
        {"Maid", new ShopSettingBase2{
            minScatterCoinCount = 60,
            maxScatterCoinCount = 154,
            goldPerSecondMagnification = 2,
            maxGoldMagnification = 2275,
            buyerComingCycleSecond = 10,
            buyableType = "gold",
            price = 18000,
        }},
        {"Cafe", new ShopSettingBase2{
            minScatterCoinCount = 60,
            maxScatterCoinCount = 157,
            goldPerSecondMagnification = 2,
            maxGoldMagnification = 2302,
            buyerComingCycleSecond = 10,
            buyableType = "gold",
            price = 19000,
        }},
        {"KyoukaFruit", new ShopSettingBase2{
            minScatterCoinCount = 60,
            maxScatterCoinCount = 180,
            goldPerSecondMagnification = 5,
            maxGoldMagnification = 3200,
            buyerComingCycleSecond = 10,
            buyableType = "dia",
            price = 1000,
        }},
        {"SakuraSweets", new ShopSettingBase2{
            minScatterCoinCount = 60,
            maxScatterCoinCount = 180,
            goldPerSecondMagnification = 5,
            maxGoldMagnification = 3200,
            buyerComingCycleSecond = 10,
            buyableType = "dia",
            price = 1000,
        }},
    };
    /// <summary>
    /// Lists 18 shops. buyableFarmLevel ranges from 1 to 33 and is 1 for Pudding and both "dia"
    /// shops. Entries name child paths under either "SmallJumpObecjt" or "BigJumpObject", and these
    /// strings must match the shop's object hierarchy exactly as spelled.
    /// </summary>
    static Dictionary<string, ShopSettingBase> shopSettings = new Dictionary<string, ShopSettingBase>
    {
        {"Pudding", new ShopSettingBase{
            name = "プリン屋さん",
            spriteTextureName = "ShopSprite_2",
            waiterImageName = "Waiter", waiterSignFrameCount = 4,
            itemCount = 1,
            itemObjectUrl = "SmallJumpObecjt/Food",
            itemImage = new int[]{ 111 },
            roadNumber = 3,
            entrancePositionX = -1102,
            tablePosition = new Vector2(-1224, 355),
            initializeAction = resetSsImage,
            onClickAction = playSsImage,
            buyableFarmLevel = 1,
            harvestSEFileName = "SE_0008_",
        }},
        {"Onigiri", new ShopSettingBase{
            name = "おにぎり屋さん",
            spriteTextureName = "ShopSprite_4",
            waiterImageName = "Onigiri_Waiter", waiterSignFrameCount = 4,
            itemCount = 3,
            itemObjectUrl = "SmallJumpObecjt/Food",
            itemImage = new int[]{ 3, 4, 60 },
            roadNumber = 2,
            entrancePositionX = -326,
            tablePosition = new Vector2(-202, 523),
            animationParts = new ShopAnimationPartsSetting[]{
                new ShopAnimationPartsSetting {
                    // Onigiri has one part: nine equal 0.2 entries that sum to 1.8.
                    objectUrl = "BigJumpObject/Fire",
                    spriteTextureName = "ShopSprite_4",
                    imageName = "Onigiri_Fire",
                    time = new float[]{ 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f }
                }
            },
            buyableFarmLevel = 2,
            harvestSEFileName = "SE_0007_",
        }},
        {"Sweets", new ShopSettingBase{
            name = "お菓子屋さん",
            spriteTextureName = "ShopSprite_9",
            waiterImageName = "Sweets_Waiter",
            waiterSignFrameCount = 4,
            itemCount = 3,
            itemObjectUrl = "SmallJumpObecjt/Food",
            itemImage = new int[]{ 24, 94, 142 },
            roadNumber = 3,
            entrancePositionX = -1343,
            tablePosition = new Vector2(-1514, 276),
            animationParts = new ShopAnimationPartsSetting[]{
                new ShopAnimationPartsSetting {
                    // The magician part opens with 4 and closes with 1.2, around 26 entries of
                    // 0.2. The Star2 part below repeats this same list.
                    objectUrl = "BigJumpObject/Magician",
                    spriteTextureName = "ShopSprite_9",
                    imageName = "Sweets_MagicianCat",
                    time = new float[]{ 4f,0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f,1.2f }//28,
                },
                new ShopAnimationPartsSetting {
                    objectUrl = "BigJumpObject/CookCat",
                    spriteTextureName = "ShopSprite_9",
                    imageName = "Sweets_CookingCat",
                    time = new float[]{ 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f , 3.2f , 0.2f , 2f , 0.206f}//28,
                },
                new ShopAnimationPartsSetting {
                    objectUrl = "BigJumpObject/Spoon",
                    spriteTextureName = "ShopSprite_9",
                    imageName = "Sweets_Spoon",
                    time = new float[]{ 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 3.2f, 0.2f , 2f , 0.206f }
                },
                new ShopAnimationPartsSetting {
                    objectUrl = "BigJumpObject/Vase",
                    spriteTextureName = "ShopSprite_9",
                    imageName = "Sweets_VaseTop",
                    time = new float[]{ 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f ,3.2f ,0.2f , 2f , 0.206f}
                },
                new ShopAnimationPartsSetting {
                   objectUrl = "SmallJumpObecjt/Star",
                    spriteTextureName = "ShopSprite_9",
                    imageName = "Sweets_WaiterStar",
                    time = new float[]{ 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.6f }
                },
                new ShopAnimationPartsSetting {
                    objectUrl = "BigJumpObject/Star2",
                    spriteTextureName = "ShopSprite_9",
                    imageName = "Sweets_MagicianCatStar",
                    time = new float[]{ 4f,0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f,1.2f }
                }
            },
            buyableFarmLevel = 3,
            harvestSEFileName = "SE_0008_",
        }},
        {"Bakery", new ShopSettingBase{
            name = "パン屋さん",
            spriteTextureName = "ShopSprite_1",
            waiterImageName = "Waiter", waiterSignFrameCount = 4,
            itemCount = 3,
            itemObjectUrl = "SmallJumpObecjt/Food",
            itemImage = new int[]{ 8,106,69 },
            roadNumber = 2,
            entrancePositionX = 34,
            tablePosition = new Vector2(154, 349),
            animationParts = new ShopAnimationPartsSetting[]{
                new ShopAnimationPartsSetting {
                    // Bakery's only part has five uneven entries (0.2, 0.175, 0.15, 0.15, 0.175)
                    // that sum to 0.85.
                    objectUrl = "BigJumpObject/Fire",
                    spriteTextureName = "ShopSprite_1",
                    imageName = "Fire",
                    time = new float[]{ 0.2f, 0.175f, 0.15f, 0.15f, 0.175f },
                },
            },
            buyableFarmLevel = 4,
            harvestSEFileName = "SE_0007_",
        }},
        {"Mochi", new ShopSettingBase{
            name = "お餅屋さん",
            spriteTextureName = "ShopSprite_11",
            waiterImageName = "Mochi_Waiter",
            waiterSignFrameCount = 6,
            itemCount = 3,
            itemImage = new int[]{ 91,129, 152},
            itemObjectUrl = "SmallJumpObecjt/Food",
            roadNumber = 2,
            entrancePositionX = 487,
            tablePosition = new Vector2(594, 120),
            initializeAction = resetMochiSs,
            onClickAction = playMochiSs,
            animationParts = new ShopAnimationPartsSetting[]{
                new ShopAnimationPartsSetting {
                    // Mochi is the one shop with both custom actions and animation parts. The
                    // actions drive the mochiSS sprites under BigJumpObject, while these parts sit
                    // under both child roots.
                    objectUrl = "SmallJumpObecjt/CookCat",
                    spriteTextureName = "ShopSprite_11",
                    imageName = "Mochi_CookingCat",
                    time = new float[] { 0.2f, 0.2f, 0.2f, 0.2f }
                },
                new ShopAnimationPartsSetting {
                    objectUrl = "SmallJumpObecjt/Tail",
                    spriteTextureName = "ShopSprite_11",
                    imageName = "Mochi_CookingCatTail",
                    time = new float[] { 2f, 0.2f,0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f }
                },
                new ShopAnimationPartsSetting {
                    objectUrl = "BigJumpObject/Fire",
                    spriteTextureName = "ShopSprite_11",
                    imageName = "Mochi_Fire",
                    time = new float[] { 0.2f,0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f }
                }
            },
            buyableFarmLevel = 6,
            harvestSEFileName = "SE_0007_",
        }},
        {"Milk", new ShopSettingBase{
            name = "牛乳屋さん",
            spriteTextureName = "ShopSprite_8",
            waiterImageName = "Milk_Waiter",
            waiterSignFrameCount = 4,
            itemCount = 3,
            itemImage = new int[]{ 153, 93, 154 },
            itemObjectUrl = "SmallJumpObecjt/Food",
            roadNumber = 3,
            entrancePositionX = -1719,
            tablePosition = new Vector2(-1871, 104),
            animationParts = new ShopAnimationPartsSetting[]{
                new ShopAnimationPartsSetting {//SsParts
                    // Milk's single part has twelve entries. One of them, the third, is 2 and
                    // stands well above the rest.
                    objectUrl = "BigJumpObject/Cow",
                    spriteTextureName = "ShopSprite_8",
                    imageName = "Milk_Cow",
                    time = new float[] { 0.15f, 0.2f, 2f, 0.35f, 0.25f, 0.2f, 0.15f, 0.2f, 0.25f, 0.35f, 0.25f, 0.2f }
                 },
            },
            buyableFarmLevel = 9,
            harvestSEFileName = "SE_0008_",
        }},
        {"FryPan", new ShopSettingBase{
            name = "フライパン屋さん",
            spriteTextureName = "ShopSprite_6",
            waiterImageName = "FryPan_Waiter", waiterSignFrameCount = 4,
            itemCount = 3,
            itemImage = new int[]{ 1,17, 86 },
            itemObjectUrl = "SmallJumpObecjt/Food",
            roadNumber = 1,
            entrancePositionX = -1535,
            tablePosition = new Vector2(-1426, 1139),
            animationParts = new ShopAnimationPartsSetting[]{
                new ShopAnimationPartsSetting {
                    // FryPan has three parts with 16, 7 and 2 entries. The first opens with a 2
                    // before fifteen 0.2 entries.
                    objectUrl = "BigJumpObject/CookCatTail",
                    spriteTextureName = "ShopSprite_6",
                    imageName = "FryPan_CookingCatTail",
                    time = new float[]{ 2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f }
                },
                new ShopAnimationPartsSetting {
                    objectUrl = "BigJumpObject/Fire",
                    spriteTextureName = "ShopSprite_6",
                    imageName = "FryPan_Fire",
                    time = new float[]{ 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f }
                },
                new ShopAnimationPartsSetting {
                    objectUrl = "BigJumpObject/Egg",
                    spriteTextureName = "ShopSprite_6",
                    imageName = "FryPan_BaconEgg",
                    time = new float[]{ 0.1f, 0.1f }
                }
            },
            buyableFarmLevel = 19,
            harvestSEFileName = "SE_0008_",
        }},
        {"Steak", new ShopSettingBase{
            name = "ステーキ屋さん",
            spriteTextureName = "ShopSprite_7",
            waiterImageName = "Steak_Waiter", waiterSignFrameCount = 4,
            itemCount = 3,
            itemImage = new int[]{ 65, 79, 155 },
            itemObjectUrl = "SmallJumpObecjt/Food",
            roadNumber = 1,
            entrancePositionX = -2000,
            tablePosition = new Vector2(-1870, 1348),
            animationParts = new ShopAnimationPartsSetting[]{
                new ShopAnimationPartsSetting {
                    // The meat part below uses the object path "BigJumpObject/Stake" with the
                    // image "Steak_Meat". The path must match the child's name as spelled, not the
                    // shop key.
                    objectUrl = "SmallJumpObecjt/CookCatTail",
                    spriteTextureName = "ShopSprite_7",
                    imageName = "Steak_CookingCatTail",
                    time = new float[]{  0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f , 3f , 0.2f , 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f}
                },
                new ShopAnimationPartsSetting {
                    objectUrl = "BigJumpObject/Fire",
                    spriteTextureName = "ShopSprite_7",
                    imageName = "Steak_Fire",
                    time = new float[]{  0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, }
                },
                new ShopAnimationPartsSetting {
                    objectUrl = "BigJumpObject/Stake",
                    spriteTextureName = "ShopSprite_7",
                    imageName = "Steak_Meat",
                    time = new float[]{  0.1f, 0.1f }
                },
            },
            buyableFarmLevel = 20,
            harvestSEFileName = "SE_0008_",
        }},
        {"Crab", new ShopSettingBase{
            name = "カニ屋さん",
            spriteTextureName = "ShopSprite_1",
            waiterImageName = "Crab_Waiter", waiterSignFrameCount = 4,
            itemCount = 3,
            itemImage = new int[]{ 57, 156, 157 },
            itemObjectUrl = "SmallJumpObecjt/Food",
            roadNumber = 4,
            entrancePositionX = 1047,
            tablePosition = new Vector2(1144, 1899),
            animationParts = new ShopAnimationPartsSetting[]{},
            buyableFarmLevel = 21,
            harvestSEFileName = "SE_0008_",
        }},
        {"Chicken", new ShopSettingBase{
            name = "チキンの丸焼き屋さん",
            spriteTextureName = "ShopSprite_5",
            waiterImageName = "Chicken_Waiter", waiterSignFrameCount = 4,
            itemCount = 3,
            itemImage = new int[]{ 25, 29, 151 },
            itemObjectUrl = "SmallJumpObecjt/Food",
            roadNumber = 6,
            entrancePositionX = 1730,
            tablePosition = new Vector2(1819, 1562),
            animationParts = new ShopAnimationPartsSetting[]{},
            buyableFarmLevel = 22,
            harvestSEFileName = "SE_0008_",
        }},
        {"Fugu", new ShopSettingBase{
            name = "ふぐ屋さん",
            spriteTextureName = "ShopSprite_6",
            waiterImageName = "Fugu_Waiter", waiterSignFrameCount = 4,
            itemCount = 3,
            itemImage = new int[]{ 158, 159, 160 },
            itemObjectUrl = "SmallJumpObecjt/Food",
            roadNumber = 4,
            entrancePositionX = 635,
            tablePosition = new Vector2(726, 2100),
            animationParts = new ShopAnimationPartsSetting[]{},
            buyableFarmLevel = 23,
            harvestSEFileName = "SE_0008_",
        }},
        {"Juice", new ShopSettingBase{
            name = "ジュース屋さん",
            spriteTextureName = "ShopSprite_3",
            waiterImageName = "Juice_Waiter", waiterSignFrameCount = 8,
            itemCount = 3,
            itemImage = new int[]{ 70, 144, 141 },
            itemObjectUrl = "SmallJumpObecjt/Food",
            roadNumber = 6,
            entrancePositionX = 2100,
            tablePosition = new Vector2(2194, 1373),
            animationParts = new ShopAnimationPartsSetting[]{
                new ShopAnimationPartsSetting {//SsParts
                    // Juice lists five parts, two of them under SmallJumpObecjt. Its
                    // waiterSignFrameCount of 8 is the highest of any shop.
                    objectUrl = "BigJumpObject/TaruNaka",
                    spriteTextureName = "ShopSprite_3",
                    imageName = "Juice_BarrelScrew",
                    time = new float[]{0.25f, 0.25f, 0.25f, 0.25f, 0.25f},
                },
                new ShopAnimationPartsSetting {//SsParts
                    objectUrl = "BigJumpObject/Haguruma1",
                    spriteTextureName = "ShopSprite_3",
                    imageName = "Juice_SmallGear",
                    time = new float[]{0.2f, 0.2f, 0.2f},
                },
                new ShopAnimationPartsSetting {//SsParts
                    objectUrl = "BigJumpObject/FruitCat",
                    spriteTextureName = "ShopSprite_3",
                    imageName = "Juice_FruitCat",
                    time = new float[]{3f,0.2f,1f,0.2f},
                },
                new ShopAnimationPartsSetting {//SsParts
                    objectUrl = "SmallJumpObecjt/BicycleCat",
                    spriteTextureName = "ShopSprite_3",
                    imageName = "Juice_BicycleCat",
                    time = new float[]{0.2f, 0.2f, 0.2f, 0.2f},
                },
                new ShopAnimationPartsSetting {//SsParts
                    objectUrl = "SmallJumpObecjt/Haguruma2",
                    spriteTextureName = "ShopSprite_3",
                    imageName = "Juice_BigGear",
                    time = new float[]{0.2f, 0.2f, 0.2f},
                },
            },
            buyableFarmLevel = 25,
            harvestSEFileName = "SE_0008_",
        }},
        {"Cake", new ShopSettingBase{
            name = "ケーキ屋さん",
            spriteTextureName = "ShopSprite_11",
            waiterImageName = "Cake_Waiter", waiterSignFrameCount = 4,
            itemCount = 3,
            itemImage = new int[]{ 19, 11, 9 },
            itemObjectUrl = "SmallJumpObecjt/Food",
            roadNumber = 5,
            entrancePositionX = 2095,
            tablePosition = new Vector2(1969, 2009),
            animationParts = new ShopAnimationPartsSetting[]{
                new ShopAnimationPartsSetting {//SsParts
                    // Cake has three candle parts at centre, left and right, each with six entries
                    // of 0.1.
                    objectUrl = "BigJumpObject/FireCenter",
                    spriteTextureName = "ShopSprite_11",
                    imageName = "Cake_CandleCenter",
                    time = new float[]{  0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f },
                },
                new ShopAnimationPartsSetting {//SsParts
                    objectUrl = "BigJumpObject/FireLeft",
                    spriteTextureName = "ShopSprite_11",
                    imageName = "Cake_CandleLeft",
                    time = new float[]{ 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f },
                },
                new ShopAnimationPartsSetting {//SsParts
                    objectUrl = "BigJumpObject/FireRight",
                    spriteTextureName = "ShopSprite_11",
                    imageName = "Cake_CandleRight",
                    time = new float[]{ 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f }
                },
            },
            buyableFarmLevel = 27,
            harvestSEFileName = "SE_0007_",
        }},
        {"Sushi", new ShopSettingBase{
            name = "お寿司屋さん",
            spriteTextureName = "ShopSprite_4",
            waiterImageName = "Sushi_Waiter", waiterSignFrameCount = 4,
            itemCount = 3,
            itemImage = new int[]{ 41, 40, 42 },
            itemObjectUrl = "SmallJumpObecjt/Food",
            roadNumber = 4,
            entrancePositionX = 220,
            tablePosition = new Vector2(296, 2304),
            animationParts = new ShopAnimationPartsSetting[]{},
            buyableFarmLevel = 29,
            harvestSEFileName = "SE_0008_",
        }},
        {"Maid", new ShopSettingBase{
            name = "メイド喫茶",
            spriteTextureName = "ShopSprite_10",
            waiterImageName = "Maid_Waiter", waiterSignFrameCount = 4,
            itemCount = 3,
            itemImage = new int[]{ 97, 133, 116 },
            itemObjectUrl = "SmallJumpObecjt/Food",
            roadNumber = 6,
            entrancePositionX = 2515,
            tablePosition = new Vector2(2616, 1166),
            animationParts = new ShopAnimationPartsSetting[]{},
            buyableFarmLevel = 31,
            harvestSEFileName = "SE_0008_",
        }},
        {"Cafe", new ShopSettingBase{
            name = "アリスのティーカップ",
            spriteTextureName = "ShopSprite_5",
            waiterImageName = "Cafe_Waiter", waiterSignFrameCount = 4,
            itemCount = 3,
            itemImage = new int[]{ 118, 120, 117 },
            itemObjectUrl = "SmallJumpObecjt/Food",
            roadNumber = 5,
            entrancePositionX = 2534,
            tablePosition = new Vector2(2394, 2213),
            animationParts = new ShopAnimationPartsSetting[]{
                new ShopAnimationPartsSetting {//SsParts
                    // Cafe's single tail part holds 3 followed by five entries of 0.2.
                    objectUrl = "SmallJumpObecjt/Tail",
                    spriteTextureName = "ShopSprite_5",
                    imageName = "Cafe_Tail",
                    time = new float[]{  3f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f }
                },
            },
            buyableFarmLevel = 33,
            harvestSEFileName = "SE_0008_",
        }},
        {"KyoukaFruit", new ShopSettingBase{
            name = "京香のフルーツ屋さん",
            spriteTextureName = "ShopSprite_102",
            waiterImageName = "KyoukaFruit_Waiter", waiterSignFrameCount = 4,
            itemCount = 5,
            itemImage = new int[]{ 50, 76, 128, 51, 54 },
            itemObjectUrl = "SmallJumpObecjt/Food",
            roadNumber = 2,
            entrancePositionX = 1416,
            tablePosition = new Vector2(1569, -305),
            animationParts = new ShopAnimationPartsSetting[]{},
            buyableFarmLevel = 1,
            harvestSEFileName = "SE_0007_",
        }},
        {"SakuraSweets", new ShopSettingBase{
            name = "サクラのお菓子屋さん",
            spriteTextureName = "ShopSprite_101",
            waiterImageName = "SakuraSweets_Waiter", waiterSignFrameCount = 4,
            itemCount = 5,
            itemImage = new int[]{ 139, 135, 10, 134, 96 },
            itemObjectUrl = "SmallJumpObecjt/Food",
            roadNumber = 8,
            entrancePositionX = 2291,
            tablePosition = new Vector2(2406, -755),
            animationParts = new ShopAnimationPartsSetting[]{},
            buyableFarmLevel = 1,
            harvestSEFileName = "SE_0007_",
        }},
    };

    /// <summary>
    /// Replaced with a new list on every call. Because the method returns ToArray, an earlier
    /// caller's array is a separate copy and is not changed by later calls.
    /// </summary>
    private static List<RealPlantData> GetPlantListForShop_temp;
    /// <summary>
    /// Walks every plant and every slot index in its buyableFarmLevel array, and yields one row per
    /// slot that is reachable and whose stored level is still 0. At farm level 5 with nothing
    /// planted, the result has Wheat slots 1 to 4 and Strawberry slots 1 to 4. Rows follow the
    /// dictionary's enumeration order.
    /// </summary>
    public static RealPlantData[] GetPlantListForShop()
    {
        var farmLevel = UserData.Farm_GetFarmLevel();
        GetPlantListForShop_temp = new List<RealPlantData>();
        foreach (var plant in plantSettings)
        {
            // Treats buyableFarmLevel's length as the slot count. price must be at least as long,
            // since it is indexed with the same i.
            for (var i = 0; i < plant.Value.buyableFarmLevel.Length; i++)
            {
                if (farmLevel < plant.Value.buyableFarmLevel[i]) continue;

                // UserData takes slot numbers starting at 1, so the 0-based index i is shifted
                // before the lookup.
                if (UserData.Farm_GetPlantLevel(plant.Key, i + 1) != 0) continue;

                // Only name, id, number, growFinishTime, getGoldMagnification, buyableType and
                // price are set. spriteTextureName, growCount, harvestGroup and the rest stay at
                // null or 0, so use GetRealPlantData when those are needed.
                RealPlantData data = new RealPlantData();
                {//コンストラクタ
                    data.name = plant.Value.name;
                    data.id = plant.Key;
                    data.number = i + 1;
                    data.growFinishTime = plant.Value.growFinishTime;
                    data.getGoldMagnification = plant.Value.getGoldMagnification;
                    data.buyableType = plant.Value.buyableType;
                    // Takes the price for this slot from the per-slot array. Watermelon slot 3
                    // gives price[2] = 3000.
                    data.price = plant.Value.price[i];
                }
                GetPlantListForShop_temp.Add(data);
            }
        }
        return GetPlantListForShop_temp.ToArray();
    }

    private static List<RealShopData> GetShopListForShop_temp;
    /// <summary>
    /// Yields one sparse RealShopData per shop that is reachable at the current farm level and has
    /// a stored shop level of 0. At farm level 1 with nothing bought, that means Pudding and the
    /// two "dia" shops.
    /// </summary>
    public static RealShopData[] GetShopListForShop()
    {
        var farmLevel = UserData.Farm_GetFarmLevel();
        GetShopListForShop_temp = new List<RealShopData>();
        foreach (var shop in shopSettings)
        {
            // Uses at-least matching, so shops unlocked at earlier levels but not yet bought stay
            // in the list.
            if (farmLevel < shop.Value.buyableFarmLevel) continue;
            if (UserData.Farm_GetShopLevel(shop.Key) != 0) continue;

            RealShopData data = new RealShopData();
            // Indexed without ContainsKey, so a shop present in shopSettings but absent from
            // shopSettings2 throws KeyNotFoundException here.
            var shopData2 = shopSettings2[shop.Key];
            {//コンストラクタ
                data.name = shop.Value.name;
                data.id = shop.Key;
                data.maxGoldMagnification = shopData2.maxGoldMagnification;
                data.buyableType = shopData2.buyableType;
                data.price = shopData2.price;
            }
            GetShopListForShop_temp.Add(data);
        }
        return GetShopListForShop_temp.ToArray();
    }





    /// <summary>
    /// Performs at most one level step per call, carrying over any leftover experience. It returns
    /// true only when a step happened. At level 3 with 130 experience, one call moves to level 4
    /// with 70 left. A second call returns false, because level 5 needs 80.
    /// </summary>
    public static bool IsFarmLevelUp()
    {
        // The snapshot is taken before anything is written, so nextLevelUpExp stays the old
        // level's threshold even after the level changes on the following lines.
        var levelData = GetRealFarmLevelData(UserData.Farm_GetFarmLevel());
        // At level 33 there is no next row, so this returns false whatever the experience.
        if (!levelData.enableLevelUp) return false;
        if (UserData.Farm_GetFarmLevelExp() < levelData.nextLevelUpExp) return false;

        UserData.Farm_SetFarmLevel(UserData.Farm_GetFarmLevel() + 1);
        // Subtracts the threshold instead of zeroing the experience. Level 3 with 70 experience
        // and a threshold of 60 becomes level 4 with 10.
        UserData.Farm_SetFarmLevelExp(UserData.Farm_GetFarmLevelExp() - levelData.nextLevelUpExp);
        // Receives the level just reached, not the previous one, together with a callback that
        // does nothing.
        ItemBonus.GetFarmLevelUpBonus(UserData.Farm_GetFarmLevel(), () => { });//確認しないので何もしない

        // Since each call rises by one level, reaching level 4 or 5 always passes through one of
        // these checks. The flag is marked viewed as soon as that level is entered.
        if (UserData.Farm_GetFarmLevel() == 4)
        {
            UserData.SetTutorialViewed("Tutorial_FarmLV4_Start", true);
        }
        if (UserData.Farm_GetFarmLevel() == 5)
        {
            UserData.SetTutorialViewed("Tutorial_FarmLV5_Start", true);
        }
        return true;
    }

    /// <summary>
    /// Builds a new object on every call, so the bonus scaling below never changes the table row.
    /// levelUpBonus is the same reference as the row's. levelUpExp is not copied and stays 0 in the
    /// result. A farmLevel outside 1 to 33, such as 0, throws KeyNotFoundException.
    /// </summary>
    public static FarmLevelDataBase GetRealFarmLevelData(int farmLevel)
    {
        FarmLevelDataBase ret = new FarmLevelDataBase();
        var temp = farmLevelSettings[farmLevel];
        ret.maxWalkCatCount = temp.maxWalkCatCount;
        ret.walkCatTapGoldBase = temp.walkCatTapGoldBase;
        ret.specialWalkCatTapGoldBase = temp.specialWalkCatTapGoldBase;
        ret.mainShopGoldBase = temp.mainShopGoldBase;
        ret.shopGoldBase = temp.shopGoldBase;
        ret.plantGoldBase = temp.plantGoldBase;
        ret.bigPlantGoldBase = temp.bigPlantGoldBase;
        ret.trainBase = temp.trainBase;
        ret.bigMashroomBase = temp.bigMashroomBase;
        ret.wildBillBase = temp.wildBillBase;
        ret.absenceSellCountAtOneMinute = temp.absenceSellCountAtOneMinute;
        ret.levelUpBonus = temp.levelUpBonus;
        // Scales eight gold bases by the "farmSaleUp" bonus read as a percentage. A value of 10
        // gives 1 × 1.1 = 1.1. trainBase, maxWalkCatCount and absenceSellCountAtOneMinute are
        // copied without scaling.
        ret.walkCatTapGoldBase *= (1 + UserData.GetBonusValue("farmSaleUp") / 100f);
        ret.specialWalkCatTapGoldBase *= (1 + UserData.GetBonusValue("farmSaleUp") / 100f);
        ret.mainShopGoldBase *= (1 + UserData.GetBonusValue("farmSaleUp") / 100f);
        ret.shopGoldBase *= (1 + UserData.GetBonusValue("farmSaleUp") / 100f);
        ret.plantGoldBase *= (1 + UserData.GetBonusValue("farmSaleUp") / 100f);
        ret.bigPlantGoldBase *= (1 + UserData.GetBonusValue("farmSaleUp") / 100f);
        ret.bigMashroomBase *= (1 + UserData.GetBonusValue("farmSaleUp") / 100f);
        ret.wildBillBase *= (1 + UserData.GetBonusValue("farmSaleUp") / 100f);

        // Decides level-up availability only by whether the next key exists, which relies on the
        // keys having no gaps. Asking for level 32 reads level 33's 2900.
        if (farmLevelSettings.ContainsKey(farmLevel + 1))
        {
            ret.enableLevelUp = true;
            ret.nextLevelUpExp = farmLevelSettings[farmLevel + 1].levelUpExp;
        }
        else
        {
            ret.enableLevelUp = false;
            ret.nextLevelUpExp = 0;
        }
        return ret;
    }




    /// <summary>
    /// Returns null for an unknown id. A known id missing from shopSettings2 still throws at the
    /// next lookup.
    /// </summary>
    public static RealShopData GetRealShopData(string shopId)
    {
        if (!shopSettings.ContainsKey(shopId)) return null;

        var temp = shopSettings[shopId];
        var temp2 = shopSettings2[shopId];

        RealShopData ret = new RealShopData();
        ret.name = temp.name;
        ret.id = shopId;
        ret.spriteTextureName = temp.spriteTextureName;
        ret.waiterImageName = temp.waiterImageName;
        ret.waiterSignFrameCount = temp.waiterSignFrameCount;
        ret.minScatterCoinCount = temp2.minScatterCoinCount;
        ret.maxScatterCoinCount = temp2.maxScatterCoinCount;
        ret.goldPerSecondMagnification = temp2.goldPerSecondMagnification;
        ret.maxGoldMagnification = temp2.maxGoldMagnification;
        ret.buyerComingCycleSecond = temp2.buyerComingCycleSecond;
        // This is the one place maxGoldUpSecond and scatterCoinOneSecond are computed. Onigiri
        // gives 1715 / 1 = 1715 and then 1715 / 105 ≈ 16.33.
        ret.maxGoldUpSecond = ret.maxGoldMagnification / ret.goldPerSecondMagnification;
        ret.scatterCoinOneSecond = ret.maxGoldUpSecond / ret.maxScatterCoinCount;
        ret.roadNumber = temp.roadNumber;
        ret.itemCount = temp.itemCount;
        // Arrays and delegates are reference types, so itemImage, animationParts and the two
        // actions returned here are the table's own instances. Editing an element through the
        // result changes the setting for every later call.
        ret.itemImage = temp.itemImage;
        ret.itemObjectUrl = temp.itemObjectUrl;
        ret.entrancePositionX = temp.entrancePositionX;
        ret.tablePosition = temp.tablePosition;
        ret.initializeAction = temp.initializeAction;
        ret.onClickAction = temp.onClickAction;
        ret.animationParts = temp.animationParts;
        ret.buyableType = temp2.buyableType;
        ret.buyableFarmLevel = temp.buyableFarmLevel;
        ret.price = temp2.price;
        ret.harvestSEFileName = temp.harvestSEFileName;
        return ret;
    }

    /// <summary>
    /// Matches the unlock level exactly, so it lists only shops first reachable at that level.
    /// Level 6 gives Mochi, level 1 gives Pudding and the two "dia" shops, and level 5 gives an
    /// empty array.
    /// </summary>
    public static string[] GetNewShopAtFarmLevel(int FarmLevel)
    {
        List<string> ret = new List<string>();
        foreach (var shop in shopSettings)
        {
            if (shop.Value.buyableFarmLevel != FarmLevel) continue;

            ret.Add(shop.Key);
        }
        return ret.ToArray();
    }

    /// <summary>
    /// Returns the live dictionary rather than a copy. Adding, removing or altering entries through
    /// it changes every later result of the shop methods.
    /// </summary>
    public static Dictionary<string, ShopSettingBase> GetAllShopSetting()
    {
        return shopSettings;
    }

    /// <summary>
    /// The three arrays harvestGroup, buyableFarmLevel and price are indexed per slot, at slot
    /// number minus 1. In this table all three have length 4 for every plant.
    /// </summary>
    public class PlantSettingBase
    {
        public string name;
        public string spriteTextureName;
        public int growCount;
        public float growFinishTime;
        public int[] harvestGroup;
        public int flyingCoinCount;
        public float getGoldMagnification;
        public string buyableType;
        public int[] buyableFarmLevel;
        public long[] price;
        public string harvestSE;
    }
    /// <summary>
    /// Holds the single-slot form of a plant. harvestGroup, buyableFarmLevel and price are chosen
    /// scalars taken from PlantSettingBase's arrays at number - 1.
    /// </summary>
    public class RealPlantData
    {
        public string name;
        public string id;
        public int number;
        public string spriteTextureName;
        public int growCount;
        public float growFinishTime;
        public int harvestGroup;
        public int flyingCoinCount;
        public float getGoldMagnification;
        public string buyableType;
        public int buyableFarmLevel;
        public long price;
        public string harvestSE;
    }
    /// <summary>
    /// Defines five plants with four slots each. Unlock levels are 1, 5, 10, 8 and 11 in listing
    /// order, so Pumpkin opens before Watermelon. All five are bought with "gold", and every slot
    /// of one plant shares its unlock level and price.
    /// </summary>
    static Dictionary<string, PlantSettingBase> plantSettings = new Dictionary<string, PlantSettingBase>
    {
        {"Wheat", new PlantSettingBase{
            name ="麦",
            spriteTextureName = "PlantSprite_1",
            growCount = 3,
            growFinishTime = 10,
            harvestGroup = new int[]{ 1, 2, 3, 4 },
            flyingCoinCount = 8,
            getGoldMagnification = 60,
            buyableType = "gold",
            buyableFarmLevel = new int[]{ 1, 1, 1, 1 },
            price = new long[]{ 1000, 1000, 1000, 1000 },
            harvestSE="SE_PlantHarvest",
        }},
        {"Strawberry", new PlantSettingBase{
            name ="いちご",
            spriteTextureName = "PlantSprite_1",
            growCount = 3,
            growFinishTime = 30,
            harvestGroup = new int[]{ 1, 2, 3, 4 },
            flyingCoinCount = 9,
            getGoldMagnification = 100,
            buyableType = "gold",
            buyableFarmLevel = new int[]{ 5, 5, 5, 5 },
            price = new long[]{ 1500, 1500, 1500, 1500 },
            harvestSE="SE_PlantHarvest",
        }},
        {"Watermelon", new PlantSettingBase{
            name ="スイカ",
            spriteTextureName = "PlantSprite_2",
            growCount = 3,
            growFinishTime = 300,
            harvestGroup = new int[]{ 1, 2, 3, 4 },
            flyingCoinCount = 12,
            getGoldMagnification = 200,
            buyableType = "gold",
            buyableFarmLevel = new int[]{ 10, 10, 10, 10 },
            price = new long[]{ 3000, 3000, 3000, 3000 },
            harvestSE="SE_PlantHarvest2",
        }},
        {"Pumpkin", new PlantSettingBase{
            name ="かぼちゃ",
            spriteTextureName = "PlantSprite_1",
            growCount = 3,
            growFinishTime = 900,
            harvestGroup = new int[]{ 1, 2, 3, 4 },
            flyingCoinCount = 13,
            getGoldMagnification = 360,
            buyableType = "gold",
            buyableFarmLevel = new int[]{ 8, 8, 8, 8 },
            price = new long[]{ 2000,2000, 2000, 2000 },
            harvestSE="SE_PlantHarvest2",
        }},
        {"Corn", new PlantSettingBase{
            name ="とうもろこし",
            spriteTextureName = "PlantSprite_2",
            growCount = 3,
            growFinishTime = 1200,
            harvestGroup = new int[]{ 1, 2, 3, 4 },
            flyingCoinCount = 18,
            getGoldMagnification = 600,
            buyableType = "gold",
            buyableFarmLevel = new int[]{ 11, 11, 11, 11 },
            price = new long[]{ 2500, 2500, 2500, 2500 },
            harvestSE="SE_PlantHarvest",
        }},
    };
    /// <summary>
    /// plantNumber counts from 1. For ("Watermelon", 2) the result has harvestGroup 2,
    /// buyableFarmLevel 10 and price 3000. An unknown plantId returns null.
    /// </summary>
    public static RealPlantData GetRealPlantData(string plantId, int plantNumber)
    {
        if (!plantSettings.ContainsKey(plantId)) return null;

        var temp = plantSettings[plantId];

        RealPlantData ret = new RealPlantData();
        ret.name = temp.name;
        ret.id = plantId;
        ret.number = plantNumber;
        ret.spriteTextureName = temp.spriteTextureName;
        ret.growCount = temp.growCount;
        ret.growFinishTime = temp.growFinishTime;
        // Only harvestGroup falls back, to 0, when plantNumber runs past its array. The
        // buyableFarmLevel and price lookups below have no such check, so plantNumber 5, or 0 or
        // less, throws IndexOutOfRangeException there.
        if (temp.harvestGroup.Length < plantNumber)
        {
            ret.harvestGroup = 0;
        }
        else
        {
            ret.harvestGroup = temp.harvestGroup[plantNumber - 1];
        }
        ret.flyingCoinCount = temp.flyingCoinCount;
        ret.getGoldMagnification = temp.getGoldMagnification;
        ret.buyableType = temp.buyableType;
        ret.buyableFarmLevel = temp.buyableFarmLevel[plantNumber - 1];
        ret.price = temp.price[plantNumber - 1];
        ret.harvestSE = temp.harvestSE;
        return ret;
    }

    /// <summary>
    /// Returns, for each plant that has at least one slot unlocking exactly at FarmLevel, the
    /// number of such slots. Level 5 gives {"Strawberry": 4}, level 1 gives {"Wheat": 4}, and level
    /// 2 gives an empty dictionary.
    /// </summary>
    public static Dictionary<string, int> GetNewPlantAtFarmLevel(int FarmLevel)
    {
        Dictionary<string, int> ret = new Dictionary<string, int>();
        foreach (var plant in plantSettings)
        {
            int count = 0;
            foreach (var farmLevel in plant.Value.buyableFarmLevel)
            {
                if (farmLevel == FarmLevel)
                {
                    count += 1;
                    // Rewritten with the running count on each match, so the stored value ends as
                    // that plant's total. Plants with no matching slot are never added.
                    ret[plant.Key] = count;
                    continue;
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Like GetAllShopSetting, this returns the live dictionary, and changes made through it affect
    /// GetRealPlantData and both plant list methods.
    /// </summary>
    public static Dictionary<string, PlantSettingBase> GetAllPlantSetting()
    {
        return plantSettings;
    }




    /// <summary>
    /// Holds one big plant's fixed figures. None of the methods in this class read it.
    /// bigPlantSettings is public, so other code indexes it by key directly.
    /// </summary>
    public class BigPlantSettingBase
    {
        public string name;
        /// <summary>
        /// Left at its default false on the six "Middle_" entries and set true on the three "Big_"
        /// entries.
        /// </summary>
        public bool isSuperBigPlant;
        public int growCount;
        public float growFinishTime;
        public int deadTimeSecond;//枯れるまでの時間
        public int flyingCoinCount;
        public float getGoldMagnification;
    }
    /// <summary>
    /// Lists nine entries. Growth figures are the same for all of them (3, 5f and 1800 seconds) and
    /// getGoldMagnification is 3 throughout. flyingCoinCount rises by 10 per entry, from 100 to
    /// 180. Being public and mutable, it can be changed by any caller.
    /// </summary>
    public static Dictionary<string, BigPlantSettingBase> bigPlantSettings = new Dictionary<string, BigPlantSettingBase>
    {
        {"Middle_Kaki", new BigPlantSettingBase{
            name ="柿",
            growCount = 3,
            growFinishTime = 5f,
            deadTimeSecond = 1800,//30分
            flyingCoinCount = 100,
            getGoldMagnification = 3,
        }},
        {"Middle_Mikan", new BigPlantSettingBase{
            name ="みかん",
            growCount = 3,
            growFinishTime = 5f,
            deadTimeSecond = 1800,
            flyingCoinCount = 110,
            getGoldMagnification = 3,
        }},
        {"Middle_Grape", new BigPlantSettingBase{
            name ="ぶどう",
            growCount = 3,
            growFinishTime = 5f,
            deadTimeSecond = 1800,
            flyingCoinCount = 120,
            getGoldMagnification = 3,
        }},
        {"Middle_Apple", new BigPlantSettingBase{
            name ="リンゴ",
            growCount = 3,
            growFinishTime = 5f,
            deadTimeSecond = 1800,
            flyingCoinCount = 130,
            getGoldMagnification = 3,
        }},
        {"Middle_Kiwi", new BigPlantSettingBase{
            name ="キウイ",
            growCount = 3,
            growFinishTime = 5f,
            deadTimeSecond = 1800,
            flyingCoinCount = 140,
            getGoldMagnification = 3,
        }},
        {"Middle_Banana", new BigPlantSettingBase{
            name ="バナナ",
            growCount = 3,
            growFinishTime = 5f,
            deadTimeSecond = 1800,
            flyingCoinCount = 150,
            getGoldMagnification = 3,
        }},
        {"Big_Watermelon", new BigPlantSettingBase{
            name ="四角いスイカ",
            isSuperBigPlant = true,
            growCount = 3,
            growFinishTime = 5f,
            deadTimeSecond = 1800,
            flyingCoinCount = 160,
            getGoldMagnification = 3,
        }},
        {"Big_Peach", new BigPlantSettingBase{
            name ="モモ",
            isSuperBigPlant = true,
            growCount = 3,
            growFinishTime = 5f,
            deadTimeSecond = 1800,
            flyingCoinCount = 170,
            getGoldMagnification = 3,
        }},
        {"Big_Pineapple", new BigPlantSettingBase{
            name ="パイナップル",
            isSuperBigPlant = true,
            growCount = 3,
            growFinishTime = 5f,
            deadTimeSecond = 1800,
            flyingCoinCount = 180,
            getGoldMagnification = 3,
        }},
    };

}
