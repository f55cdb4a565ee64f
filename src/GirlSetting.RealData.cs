/*
 * Builds per-character stat snapshots by combining two static setting tables per character id with
 * per-rank growth tables, limit-over level caps and the user's percentage bonuses. GetRealGirlData
 * serves ordinary characters and GetRealExGirlData serves EX characters, whose attack scales from
 * the combined attack of all other characters. Both fill a RealGirlData, which tells the caller
 * whether a level-up or limit-over is available and what it costs. Several static fields are
 * shared between calls: the drop table and odds fields, the level-up cost accumulator, and lazily
 * built caches for image names, id lists and attack offsets.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 女の子のデータ（設定）管理
 **/ 
public partial class GirlSetting
{
    /// <summary>
    /// Result object filled by GetRealGirlData or GetRealExGirlData; it is a fresh instance per
    /// call, so changing it does not touch the setting tables.
    /// </summary>
    public class RealGirlData
    {
        /** 女の子的ID **/
        public string girlId;
        /** 名前 **/
        public string name;
        /** 画像のテクスチャ名 **/
        public string imageTextureName;
        /** 画像のアイコンテクスチャ名 **/
        public string iconTextureName; 
        /** 画像のファイル名 **/
        public string imageFileName;
        /** 特大キャラクターか **/
        public bool isBigCharacter;
        /** 画像表示位置調整 **/
        public Vector3 positionAdjust;
        /** 現在レベル **/
        public int level;
        /** 現在的突破等級 **/
        public int limitOverLevel;
        /** 1秒あたりの攻撃力 **/
        public int attackPerSecond;
        /** 攻撃サイクル（１回の攻撃に要する秒数） **/
        public float attackCycleSecond;
        /** 攻撃サイクル基礎値 **/
        public float attackCycleSecondBase;
        /** 攻撃エフェクト名 **/
        public string attackEffectName;
        /** 攻撃回数 **/
        public int attackCount;
        /** 攻撃エフェクトのアニメーションのフレーム数 **/
        public int attackAnimationFrameCount;
        /** 攻撃エフェクトを繰り返し再生するか **/
        public bool antiAttackAnimationLoop;
        /** 放置可能時間（秒） **/
        public int absenceTimeSecond;
        /** 放置アイテム獲得量（1分あたりx個） **/
        public float absenceItemAt1Minutes;
        /** 放置アイテム最大獲得量 **/
        public float absenceItemMax;
        /** この子の１秒あたりの攻撃力のランク **/
        public string attackPerSecondRank;
        /** この子の放置可能時間のランク **/
        public string absenceTimeRank;
        /** この子のドロップアイテムのランク **/
        public string dropItemRank;
        /** アイテムをドロップする周期（攻撃n回につき） **/
        public int dropItemCycleCount;
        /** ドロップアイテムテーブル **/
        public GirlSetting.DropItemSettingBase[] dropItemTable;
        /** 初回入手時に必要な通貨の種類 **/
        public GirlSetting.FirstPriceType priceType;
        /** 初回入手時に必要な金額 **/
        public int price;
        /** レベルアップできるかどうか **/
        public bool enableLevelUp;
        /** 限界突破できるかどうか **/
        public bool enableLimitOver;
        /** 現在のレベルでレベルアップするのに必要なコスト **/
        public int levelUpCost;
        /** 同上　限界突破**/
        public int limitOverCost;
        /** 次のレベルになったらの攻撃力 **/
        public int nextLevelAttack;
        /** 最大レベル **/
        public int maxLevel;
        /** 最大限界突破等級 **/
        public int maxLimitOverLevel;
        /** 覚醒したEXキャラクターか */
        public bool isExCharacter;
        /** 現在レベルの枠攻撃力倍率　**/
        public int exAttackMagnification;
        /** 次のレベルになったらの枠攻撃力倍率　*/
        public int nextLevelExAttackMagnification;
    }
    public class GirlSettingBase
    {
        /** 名前 **/
        public string name;
        /** 画像のテクスチャ名 **/
        public string imageTextureName;
        /** 画像のアイコンテクスチャ名 **/
        public string iconTextureName;
        /** 画像のファイル名 **/
        public string imageFileName;
        /** 特大キャラクターか **/
        public bool isBigCharacter;
        /** 画像表示位置調整 **/
        public Vector3 positionAdjust = new Vector3(0, 0, 0);
        /** 攻撃エフェクト名 **/
        public string attackEffectName;
        /** 攻撃エフェクトのアニメーションのフレーム数 **/
        public int attackAnimationFrameCount;
        /** 攻撃エフェクトを繰り返し再生するか **/
        public bool antiAttackAnimationLoop;

        /// <summary>
        /// These four arrays are indexed by EX level, and GetRealExGirlData also reads index level
        /// + 1 when a level-up is possible.
        /// </summary>
        public float[] exAttackCycleSecond;
        public int[] exAttackCount;
        public int[] exAttackMagnification;
        public int[] exAbsenceTimeMinutes;
    }
    /// <summary>
    /// Ordinary characters read only price[1] from the price array, while EX characters treat it as
    /// a cost per level whose length minus one is the level cap.
    /// </summary>
    public class GirlSettingBase2
    {
        /** この子の1秒あたりの攻撃力 **/
        public int attackPerSecondBase;
        /** 攻撃サイクル（１回の攻撃に要する秒数） **/
        public float attackCycleSecond;
        /** 攻撃回数 **/
        public int attackCount;
        /** この子のレベルアップコストのランク **/
        public string levelUpCostRank;
        /** この子の１秒あたりの攻撃力のランク **/
        public string attackPerSecondRank;
        /** この子の放置可能時間のランク **/
        public string absenceTimeRank;
        /** この子のドロップアイテムのランク **/
        public string dropItemRank;
        /** 初回入手時に必要な通貨の種類 **/
        public GirlSetting.FirstPriceType priceType;
        /** 初回入手時に必要な金額 **/
        public int[] price;
    }
    public class DropItemSettingBase {
        public int odds;
        public int itemId;
    }
    public enum FirstPriceType
    {
        Gold,
        Dia,
    }

    /// <summary>
    /// Draws one item id with weighted odds from the table for the user's current food level. Each
    /// call rebuilds the shared dropItemTable, oddsTotal and oddsRand.
    /// </summary>
    public static int DropItemLot(){
        // The table is copied into a new list so the extra entry below never alters
        // dropItemSetting.
        dropItemTable = new List<DropItemSettingBase>(dropItemSetting[UserData.GetGetableFoodLevel ()]);

        //rockonルート
        if(rockOnItem != 0){
            dropItemTable.Add(new DropItemSettingBase(){odds = 20, itemId = rockOnItem
            });
        }

        oddsTotal = 0;
        foreach(DropItemSettingBase item in dropItemTable){
            oddsTotal += item.odds;
        }
        // Unity's integer Random.Range excludes the upper bound, so the draw runs from 1 to
        // oddsTotal. For example, odds 10, 30 and 20 give a total of 60, and a draw of 25 leaves
        // 15 after the first entry and -15 after the second, so the second item is returned.
        oddsRand = Random.Range(1, oddsTotal+1);

        foreach(DropItemSettingBase item in dropItemTable){
            oddsRand -= item.odds;
            if( oddsRand <= 0){
                return item.itemId;
            }
        }
        // Reached only if subtracting every entry's odds leaves the draw above zero.
        return dropItemTable[0].itemId;
    }

    /**
     * 週ごとの追加キャラクターの取得
     **/
    public static RealGirlData[] GetAddCharacterList(int weekNumber)
    {
        List<RealGirlData> realGirlDatas = new List<RealGirlData>();
        foreach(string name in addCharacterListSetting[weekNumber])
        {
            // Every candidate is built at limit-over 0 and level 1, so the list shows
            // first-purchase stats and prices.
            RealGirlData m = GetRealGirlData(name, 0, 1); 
            // Gold-priced characters the user already owns are dropped from the list, while
            // Dia-priced ones are always listed.
            if (m.priceType == FirstPriceType.Gold && UserData.IsPossessedGirl(name))
                continue;
            realGirlDatas.Add(m);
        } 
        return realGirlDatas.ToArray();
    }

    /**
     * 実際の値に計算したGirlSetting.RealGirlData的實例を取得
     */
    public static GirlSetting.RealGirlData GetRealGirlData(string girlId, int limitOverLevel = 0, int level = 1 ,bool leaderFlag = false)
    {
		//データが無いときはプラクティス子を返す
		if(!IsExistGirlData (girlId))
		{
			// Ids missing from either base table are replaced by this fallback id, and the
			// result's girlId carries the fallback, not the requested id.
			girlId = "PrKyouka";
		}
        GirlSettingBase b1 = girlBaseData[girlId];
        GirlSettingBase2 b2 = girlBaseData2[girlId];

        RealGirlData m = new RealGirlData();
        m.girlId = girlId;
        m.name = b1.name;
        m.imageTextureName = b1.imageTextureName;
        m.iconTextureName = b1.iconTextureName;
        m.imageFileName = b1.imageFileName;
        m.isBigCharacter = b1.isBigCharacter;
        m.positionAdjust = b1.positionAdjust;
        m.attackPerSecondRank = b2.attackPerSecondRank;
        m.absenceTimeRank = b2.absenceTimeRank;
        m.dropItemRank = b2.dropItemRank;
        // Both inputs are clamped only from above: limit-over to the last index of
        // maxLvAtLimitOverLevel, then level to the cap for that limit-over level. Negative or zero
        // values pass through unchanged.
        m.maxLimitOverLevel = maxLvAtLimitOverLevel.Count - 1;        
        if (limitOverLevel > m.maxLimitOverLevel)
            limitOverLevel = m.maxLimitOverLevel;
        m.maxLevel = maxLvAtLimitOverLevel[limitOverLevel];
        if (level > m.maxLevel)
            level = m.maxLevel;
        m.level = level;
        m.limitOverLevel = limitOverLevel;
        // The level-based growth comes from GetRealAttackPerSecond and is added to the character's
        // own base.
        m.attackPerSecond = b2.attackPerSecondBase + GetRealAttackPerSecond(m.attackPerSecondRank, limitOverLevel, level);

        m.attackCycleSecond = b2.attackCycleSecond;
        m.attackCycleSecondBase = b2.attackCycleSecond;
        m.attackEffectName = b1.attackEffectName;
        m.attackCount = b2.attackCount;
        // A frame count of 0 in the settings is treated as 5.
        m.attackAnimationFrameCount = b1.attackAnimationFrameCount == 0 ? 5 : b1.attackAnimationFrameCount;
        m.antiAttackAnimationLoop = b1.antiAttackAnimationLoop;
        //攻撃力ボーナスを加算（リーダーはリーダーボーナスも加算）
        if(leaderFlag == true)
            m.attackPerSecond += (int)(m.attackPerSecond * ((UserData.GetBonusValue("attackUp") + UserData.GetBonusValue("leaderAttackUp")) / 100f));
        else
            m.attackPerSecond += (int)(m.attackPerSecond * (UserData.GetBonusValue("attackUp") / 100f));

        // Absence time and item rates are all looked up by the absence-time rank, and the drop
        // cycle is looked up by the drop rank.
        m.absenceTimeSecond = absenceTimeSecondSetting[b2.absenceTimeRank];
        
        m.absenceItemAt1Minutes = absenceItemAt1MinutesSetting[b2.absenceTimeRank];
        m.absenceItemMax = absenceItemMaxSetting[b2.absenceTimeRank];
        m.dropItemRank = b2.dropItemRank;
        m.dropItemCycleCount = dropItemCycleCountSetting[m.dropItemRank];

        if (level < m.maxLevel)
        {
            m.enableLevelUp = true;
            //レベルアップコスト計算
            m.levelUpCost = GetRealLevelUpCost(b2.levelUpCostRank, limitOverLevel, level);

            m.nextLevelAttack = b2.attackPerSecondBase + GetRealAttackPerSecond(m.attackPerSecondRank, limitOverLevel, level + 1);

            //攻撃力ボーナスを加算（リーダーはリーダーボーナスも加算）
            if(leaderFlag == true)
                m.nextLevelAttack += (int)(m.nextLevelAttack * ((UserData.GetBonusValue("attackUp") + UserData.GetBonusValue("leaderAttackUp")) / 100f));
            else
                m.nextLevelAttack += (int)(m.nextLevelAttack * (UserData.GetBonusValue("attackUp") / 100f));
        }

        // Limit-over is offered only when the level is at its cap. nextLevelAttack is then
        // overwritten with the level-1 attack of the next limit-over level, and this value gets no
        // bonus, unlike the level-up branch.
        if (!m.enableLevelUp && limitOverLevel < m.maxLimitOverLevel)
        {
            m.enableLimitOver = true;
            //限界突破コスト計算
            m.limitOverCost = GetRealLimitOverCost(b2.levelUpCostRank, limitOverLevel);

            m.nextLevelAttack = b2.attackPerSecondBase + GetRealAttackPerSecond(m.attackPerSecondRank, limitOverLevel + 1, 1);
        }

        m.priceType = b2.priceType;
        // Only index 1 of the price array is used for ordinary characters.
        m.price = b2.price[1];

        return m;
    }

    /// <summary>
    /// Unlike GetRealGirlData, this has no fallback for an unknown id, and level is clamped only
    /// from above.
    /// </summary>
    public static GirlSetting.RealGirlData GetRealExGirlData(string girlId, int level)
    {
        GirlSettingBase b1 = exGirlBaseData[girlId];
        GirlSettingBase2 b2 = exGirlBaseData2[girlId];
    
        RealGirlData m = new RealGirlData();
        m.girlId = girlId;
        m.name = b1.name;
        m.imageTextureName = b1.imageTextureName;
        m.iconTextureName = b1.iconTextureName;
        m.imageFileName = b1.imageFileName;
        m.isBigCharacter = b1.isBigCharacter;
        m.positionAdjust = b1.positionAdjust;
        m.maxLevel = b2.price.Length - 1;
        if (level > m.maxLevel)
            level = m.maxLevel;
        m.level = level;

        //最終的な攻撃力 = すべての子の攻撃力（EXキャラクター除外計算）×レベルごとの倍率
        m.attackPerSecond = GirlManager.GetAllGirlTotalAttackWithoutExCharacter () * b1.exAttackMagnification [level];
        m.attackCycleSecond = b1.exAttackCycleSecond[level];
        m.attackCycleSecondBase = m.attackCycleSecond;
        m.attackEffectName = b1.attackEffectName;
        m.attackCount = b1.exAttackCount[level];
        m.attackAnimationFrameCount = b1.attackAnimationFrameCount == 0 ? 5 : b1.attackAnimationFrameCount;
        m.antiAttackAnimationLoop = b1.antiAttackAnimationLoop;

        // The EX table stores minutes, which are converted here to the seconds the field expects.
        m.absenceTimeSecond = b1.exAbsenceTimeMinutes[level] * 60;
        
        m.dropItemRank = exCharacterDropItemRank;
        m.dropItemCycleCount = dropItemCycleCountSetting[m.dropItemRank];
        
        // EX characters key their absence item rates by the drop rank instead of an absence-time
        // rank.
        m.absenceItemAt1Minutes = absenceItemAt1MinutesSetting[m.dropItemRank];
        m.absenceItemMax = absenceItemMaxSetting[m.dropItemRank];

        
        if (level < m.maxLevel)
        {
            m.enableLevelUp = true;
            //レベルアップコスト計算
            m.levelUpCost = b2.price[level + 1];
            m.nextLevelExAttackMagnification = b1.exAttackMagnification[level + 1]; 
        }
        m.isExCharacter = true;
        m.exAttackMagnification = b1.exAttackMagnification [level];

        return m;
    }



    /**
     * データが存在するかチェック
     */
    public static bool IsExistGirlData(string girlId)
    {
        // True only when the id has an entry in both base tables, which is the condition
        // GetRealGirlData needs to avoid its fallback.
        return girlBaseData.ContainsKey(girlId) && girlBaseData2.ContainsKey(girlId);
    }

    /**
     * 画像があるか否か
     */
    public static bool IsExistGirlImage(string imageName)
    {
        // The list is built once on first use from ids present in both tables and is never
        // rebuilt, so later changes to girlBaseData are not seen.
        if (girlImageNameList == null)
        {
            girlImageNameList = new List<string>();
            foreach(KeyValuePair<string, GirlSettingBase> kv in GirlSetting.girlBaseData)
            {
                if (IsExistGirlData(kv.Key) == false)
                    continue;

                girlImageNameList.Add(kv.Value.imageFileName);
            }
        }

        return girlImageNameList.IndexOf(imageName) != -1;

    }
    public static string[] GetAllGirlIdList()
    {
        // The same cached array is returned on every call, so a caller that changes its contents
        // changes every later result. Ids come from girlBaseData2 alone.
        if (GetAllGirlIdList_cache == null)
        {
            GetAllGirlIdList_cache = new string[girlBaseData2.Count];
            girlBaseData2.Keys.CopyTo(GetAllGirlIdList_cache, 0);
        }
        return GetAllGirlIdList_cache;
    }

    /**
     * EXキャラクターのIDリストを取得
     */
    public static string[] GetExCharacterIdList()
    {
        // A new array is built on each call, in the dictionary's enumeration order.
        List<string> girlIdList = new List<string>();
        foreach(KeyValuePair<string, GirlSetting.GirlSettingBase> item in exGirlBaseData)
        {
             girlIdList.Add(item.Key);
        }
        return girlIdList.ToArray();
    }

    /***
     * 実際のレベルアップコストを取得
     */
    static int GetRealLevelUpCost(string levelUpCostRank, int limitOverLevel, int level)
    { 
        // After the increment, the loop runs level - 1 times, so the cost is base × 1.03^(level -
        // 1), truncated. For example, base 100 at level 3 gives 100 × 1.03 × 1.03 = 106.09, which
        // becomes 106. The running value is kept in the shared static returnlevelUpCost.
        level++;
        returnlevelUpCost = levelUpCostBase[limitOverLevel][levelUpCostRank];
        for (int i = 2; i < level; i++)
            returnlevelUpCost *= 1.03f;
        return (int)returnlevelUpCost;
    }


    /**
     * 実際の限界突破コストを取得
     */
    static int GetRealLimitOverCost(string levelUpCostRank, int limitOverLevel)
    {
        // Costs five times the level-up cost at the step just below the cap, and truncation
        // happens before the multiplication. For example, cap 50 and base 100 give (int)(100 ×
        // 1.03^48) = 413, then 2065.
        return GetRealLevelUpCost(levelUpCostRank, limitOverLevel, maxLvAtLimitOverLevel[limitOverLevel]-1) * 5;
    }

    /**
     * 実際のアタックパーセカンドを取得
     */
    static int GetRealAttackPerSecond(string attackPerSecondRank, int limitOverLevel, int level)
    { 
        // attackCache stores the growth offset at level 1 of each limit-over tier and rank. Tier 0
        // starts at 0, and each higher tier starts at the previous tier's value at its cap plus
        // one step of the new tier. The recursion fills lower tiers on the way, and entries are
        // never cleared.
        if (attackCache.ContainsKey(limitOverLevel) == false)
            attackCache[limitOverLevel] = new Dictionary<string, int>();
        if (attackCache[limitOverLevel].ContainsKey(attackPerSecondRank) == false)
        {
            if (limitOverLevel == 0)
                attackCache[limitOverLevel][attackPerSecondRank] = 0;
            else
                attackCache[limitOverLevel][attackPerSecondRank] = GetRealAttackPerSecond(attackPerSecondRank, limitOverLevel - 1, maxLvAtLimitOverLevel[limitOverLevel-1]) + attackBase[limitOverLevel][attackPerSecondRank];
        }

        // For example, with step 10 and cap 20 in tier 0, and step 15 in tier 1, tier 1 starts at
        // 190 + 15 = 205, so level 3 in tier 1 gives 205 + 2 × 15 = 235.
        return attackCache[limitOverLevel][attackPerSecondRank] + (level - 1) * attackBase[limitOverLevel][attackPerSecondRank];
    }
}
