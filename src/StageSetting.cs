/*
 * Turns a fixed table of six stages into per-play stage and enemy data. Both getters choose a
 * stage setting the same way: the last stage, once cleared, uses a composite from
 * GetAfterAllStageClearStageData; any other stage in the table uses its own entry; an unknown
 * number falls back to stage 1. The composite needs UserData to hold a nonzero stage number, so
 * the getters store a random one first if none is stored. Enemy HP grows with the party's total
 * attack, and item counts are rolled again on every call.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageSetting
{
    /// <summary>
    /// Authoring record for one stage; enemyOrder lists which enemySettings entry appears at each
    /// normal fight, and bossSetting is used for the fight that follows them.
    /// </summary>
    public class StageSettingBase
    {
	public string backgroundImageName;
	public string clearBonusType;
	public string clearBonusValue;
	public string normalBGM;
	public string bossBGM;
	public int enemyHpBase;
	public int bossHpBase;
	/// <summary>
	/// Each value is a key into enemySettings, and the array length is the number of normal
	/// enemies; enemyNumber n reads position n - 1.
	/// </summary>
	public int[] enemyOrder;
	public Dictionary<int, EnemySettingBase> enemySettings;
	public EnemySettingBase bossSetting;
    }
    
    /// <summary>
    /// Tuning for one kind of enemy; each Min/Max pair is an inclusive range that GetRealEnemyData
    /// rolls within.
    /// </summary>
    public class EnemySettingBase
    {
	public string SSFileName;
	/// <summary>
	/// Multiplied by the party's total attack and added to the stage's HP base to give max HP.
	/// </summary>
	public long hpMagnification;
	public int damageItemCountMin;
	public int damageItemCountMax;
	public int deadItemCountMin;
	public int deadItemCountMax;
	public string deadBigPlantSeedId;
	public int deadBigPlantSeedCount;

	/// <summary>
	/// A shallow clone is enough because every field is a value type or an immutable string, so
	/// assigning SSFileName on the copy leaves the table entry unchanged.
	/// </summary>
	public EnemySettingBase Copy()
	{
	    return (EnemySettingBase)MemberwiseClone();
	}
    }

    /// <summary>
    /// Resolved stage data handed to callers; enemyCount is the length of the chosen stage's
    /// enemyOrder.
    /// </summary>
    public class RealStageData
    {
	public string backgroundImageName;
	public int enemyCount;
	public string clearBonusType;
	public string clearBonusValue;
	public string normalBGM;
	public string bossBGM;
    }

    /// <summary>
    /// One resolved enemy with its HP and item counts already fixed, so they stay the same for the
    /// whole fight.
    /// </summary>
    public class RealEnemyData
    {
	public bool isBoss;
	public string SSFileName;
	public long maxHp;
	public int damageItemCount;
	public int deadItemCount;
	public string deadBigPlantSeedId;
	public int deadBigPlantSeedCount;
    }

    /// <summary>
    /// Reassigned to a new instance on every call, so an object returned earlier is not changed by
    /// a later call.
    /// </summary>
    private static RealStageData returnRealStageData;
    private static RealEnemyData returnRealEnemyData;
    
    /// <summary>
    /// Scratch references shared by both getters; stageSetting_temp can point straight into the
    /// table, so writing through it would change the stage for every later call.
    /// </summary>
    private static StageSettingBase stageSetting_temp;
    private static EnemySettingBase enemySetting_temp;

    /// <summary>
    /// Keys run 1 to 6 with no gaps, which GetTotalStageCount relies on: Count doubles as the
    /// number of the last stage.
    /// </summary>
    private static Dictionary<int, StageSettingBase> stageSettings = new Dictionary<int, StageSettingBase>()
    {
	{1, new StageSettingBase(){backgroundImageName="Forest_BG/Sky", clearBonusType="gold", clearBonusValue="10000", normalBGM="Common_1", bossBGM="Common_1", enemyHpBase=200000, bossHpBase=400000,
	    enemyOrder=new int[]{1}, enemySettings=new Dictionary<int, EnemySettingBase>(),
	    bossSetting=new EnemySettingBase(){SSFileName="Forest_Boss_1", hpMagnification=20,
		damageItemCountMin=25, damageItemCountMax=50, deadItemCountMin=200, deadItemCountMax=350,
		deadBigPlantSeedId="1_1_3", deadBigPlantSeedCount=1}
	}},
	{2, new StageSettingBase(){backgroundImageName="Flower_BG/Sky", clearBonusType="girl", clearBonusValue="3", normalBGM="Common_2", bossBGM="Common_1", enemyHpBase=200000, bossHpBase=400000,
	    enemyOrder=new int[]{2,4,1,2,4,1,3},
	    enemySettings=new Dictionary<int, EnemySettingBase>()
	    {
		{1, new EnemySettingBase(){SSFileName="Flower_Enemy_1", hpMagnification=20,
		    damageItemCountMin=25, damageItemCountMax=50, deadItemCountMin=200, deadItemCountMax=350,
		    deadBigPlantSeedId="E_2", deadBigPlantSeedCount=1}},
		{2, new EnemySettingBase(){SSFileName="Flower_Enemy_2", hpMagnification=25,
		    damageItemCountMin=30, damageItemCountMax=60, deadItemCountMin=300, deadItemCountMax=500,
		    deadBigPlantSeedId="E_2", deadBigPlantSeedCount=1}},
		{3, new EnemySettingBase(){SSFileName="Flower_Enemy_3", hpMagnification=30,
		    damageItemCountMin=35, damageItemCountMax=70, deadItemCountMin=400, deadItemCountMax=650,
		    deadBigPlantSeedId="E_2", deadBigPlantSeedCount=1}},
		{4, new EnemySettingBase(){SSFileName="Flower_Enemy_4", hpMagnification=30,
		    damageItemCountMin=35, damageItemCountMax=70, deadItemCountMin=400, deadItemCountMax=650,
		    deadBigPlantSeedId="E_2", deadBigPlantSeedCount=1}}
	    },
	    bossSetting=new EnemySettingBase(){SSFileName="Flower_Boss_1", hpMagnification=25,
		damageItemCountMin=25, damageItemCountMax=50, deadItemCountMin=400, deadItemCountMax=650,
		deadBigPlantSeedId="1_2_4", deadBigPlantSeedCount=1}
	}},
	{3, new StageSettingBase(){backgroundImageName="Rock_BG/EvningSky", clearBonusType="gold", clearBonusValue="50000", normalBGM="Common_2", bossBGM="Common_6", enemyHpBase=200000, bossHpBase=400000,
	    enemyOrder=new int[]{1,3,2,1,2,1,4},
	    enemySettings=new Dictionary<int, EnemySettingBase>()
	    {
		{1, new EnemySettingBase(){SSFileName="Rock_Enemy_1", hpMagnification=30,
		    damageItemCountMin=35, damageItemCountMax=70, deadItemCountMin=400, deadItemCountMax=650,
		    deadBigPlantSeedId="E_3", deadBigPlantSeedCount=1}},
		{2, new EnemySettingBase(){SSFileName="Rock_Enemy_2", hpMagnification=35,
		    damageItemCountMin=45, damageItemCountMax=80, deadItemCountMin=500, deadItemCountMax=750,
		    deadBigPlantSeedId="E_3", deadBigPlantSeedCount=1}},
		{3, new EnemySettingBase(){SSFileName="Rock_Enemy_3", hpMagnification=40,
		    damageItemCountMin=50, damageItemCountMax=85, deadItemCountMin=600, deadItemCountMax=900,
		    deadBigPlantSeedId="E_3", deadBigPlantSeedCount=2}},
		{4, new EnemySettingBase(){SSFileName="Rock_Enemy_4", hpMagnification=40,
		    damageItemCountMin=50, damageItemCountMax=85, deadItemCountMin=600, deadItemCountMax=900,
		    deadBigPlantSeedId="E_3", deadBigPlantSeedCount=2}}
	    },
	    bossSetting=new EnemySettingBase(){SSFileName="Rock_Boss_1", hpMagnification=30,
		damageItemCountMin=45, damageItemCountMax=75, deadItemCountMin=600, deadItemCountMax=900,
		deadBigPlantSeedId="1_3_5", deadBigPlantSeedCount=2}
	}},
	{4, new StageSettingBase(){backgroundImageName="Seremonia_BG/Ceremonia_BG", clearBonusType="girl", clearBonusValue="9", normalBGM="Common_5", bossBGM="Common_6", enemyHpBase=300000, bossHpBase=600000,
	    enemyOrder=new int[]{2,1,3,2,4,3},
	    enemySettings=new Dictionary<int, EnemySettingBase>()
	    {
		{1, new EnemySettingBase(){SSFileName="Seremonia_Enemy_1", hpMagnification=30,
		    damageItemCountMin=35, damageItemCountMax=70, deadItemCountMin=650, deadItemCountMax=900,
		    deadBigPlantSeedId="E_4", deadBigPlantSeedCount=2}},
		{2, new EnemySettingBase(){SSFileName="Seremonia_Enemy_2", hpMagnification=35,
		    damageItemCountMin=45, damageItemCountMax=80, deadItemCountMin=700, deadItemCountMax=950,
		    deadBigPlantSeedId="E_4", deadBigPlantSeedCount=2}},
		{3, new EnemySettingBase(){SSFileName="Seremonia_Enemy_3", hpMagnification=40,
		    damageItemCountMin=50, damageItemCountMax=85, deadItemCountMin=750, deadItemCountMax=1000,
		    deadBigPlantSeedId="E_4", deadBigPlantSeedCount=3}},
		{4, new EnemySettingBase(){SSFileName="Seremonia_Enemy_4", hpMagnification=40,
		    damageItemCountMin=50, damageItemCountMax=85, deadItemCountMin=750, deadItemCountMax=1000,
		    deadBigPlantSeedId="E_4", deadBigPlantSeedCount=3}}
	    },
	    bossSetting=new EnemySettingBase(){SSFileName="Seremonia_Boss_1", hpMagnification=35,
		damageItemCountMin=50, damageItemCountMax=80, deadItemCountMin=900, deadItemCountMax=1000,
		deadBigPlantSeedId="1_4_6", deadBigPlantSeedCount=3}
	}},
	{5, new StageSettingBase(){backgroundImageName="Mushroom_BG/Sky", clearBonusType="gold", clearBonusValue="100000", normalBGM="Common_4", bossBGM="Common_6", enemyHpBase=350000, bossHpBase=700000,
	    enemyOrder=new int[]{3,2,4,3,1,4,4},
	    enemySettings=new Dictionary<int, EnemySettingBase>()
	    {
		{1, new EnemySettingBase(){SSFileName="Mushroom_Enemy_1", hpMagnification=35,
		    damageItemCountMin=45, damageItemCountMax=80, deadItemCountMin=700, deadItemCountMax=950,
		    deadBigPlantSeedId="E_5", deadBigPlantSeedCount=3}},
		{2, new EnemySettingBase(){SSFileName="Mushroom_Enemy_2", hpMagnification=40,
		    damageItemCountMin=50, damageItemCountMax=85, deadItemCountMin=750, deadItemCountMax=1000,
		    deadBigPlantSeedId="E_5", deadBigPlantSeedCount=3}},
		{3, new EnemySettingBase(){SSFileName="Mushroom_Enemy_3", hpMagnification=40,
		    damageItemCountMin=50, damageItemCountMax=85, deadItemCountMin=750, deadItemCountMax=1000,
		    deadBigPlantSeedId="E_5", deadBigPlantSeedCount=3}},
		{4, new EnemySettingBase(){SSFileName="Mushroom_Enemy_4", hpMagnification=40,
		    damageItemCountMin=50, damageItemCountMax=85, deadItemCountMin=750, deadItemCountMax=1000,
		    deadBigPlantSeedId="E_5", deadBigPlantSeedCount=3}}
	    },
	    bossSetting=new EnemySettingBase(){SSFileName="Mushroom_Boss_1", hpMagnification=35,
		damageItemCountMin=50, damageItemCountMax=80, deadItemCountMin=900, deadItemCountMax=1000,
		deadBigPlantSeedId="1_5_6", deadBigPlantSeedCount=3}
	}},
	{6, new StageSettingBase(){backgroundImageName="Nature_BG/Sky", clearBonusType="girl", clearBonusValue="10", normalBGM="Common_3", bossBGM="Common_6", enemyHpBase=350000, bossHpBase=700000,
	    enemyOrder=new int[]{2,3,1,4,2,3,2},
	    enemySettings=new Dictionary<int, EnemySettingBase>()
	    {
		{1, new EnemySettingBase(){SSFileName="Nature_Enemy_1", hpMagnification=35,
		    damageItemCountMin=45, damageItemCountMax=80, deadItemCountMin=700, deadItemCountMax=950,
		    deadBigPlantSeedId="E_6", deadBigPlantSeedCount=3}},
		{2, new EnemySettingBase(){SSFileName="Nature_Enemy_2", hpMagnification=40,
		    damageItemCountMin=50, damageItemCountMax=85, deadItemCountMin=750, deadItemCountMax=1000,
		    deadBigPlantSeedId="E_6", deadBigPlantSeedCount=3}},
		{3, new EnemySettingBase(){SSFileName="Nature_Enemy_3", hpMagnification=40,
		    damageItemCountMin=50, damageItemCountMax=85, deadItemCountMin=750, deadItemCountMax=1000,
		    deadBigPlantSeedId="E_6", deadBigPlantSeedCount=3}},
		{4, new EnemySettingBase(){SSFileName="Nature_Enemy_4", hpMagnification=40,
		    damageItemCountMin=50, damageItemCountMax=85, deadItemCountMin=750, deadItemCountMax=1000,
		    deadBigPlantSeedId="E_6", deadBigPlantSeedCount=3}}
	    },
	    bossSetting=new EnemySettingBase(){SSFileName="Nature_Boss_1", hpMagnification=35,
		damageItemCountMin=50, damageItemCountMax=80, deadItemCountMin=900, deadItemCountMax=1000,
		deadBigPlantSeedId="1_6_6", deadBigPlantSeedCount=3}
	}}
    };

    /// <summary>
    /// Only a key lookup; the post-clear composite is not considered here.
    /// </summary>
    public static bool IsExistStage(int stageNumber)
    {
	return stageSettings.ContainsKey(stageNumber);
    }

    public static RealStageData GetRealStageData(int stageNumber)
    {
	returnRealStageData = new RealStageData();
	// The last stage is switched to the composite only after UserData reports it cleared; before
	// that it is read like any other stage.
	if (stageNumber == GetTotalStageCount() && UserData.IsClearStage(GetTotalStageCount()))
	{
	    if (UserData.GetPlaingStageNumberAfterAllStageClear() == 0)
	    {
		// Random.Range with int arguments excludes the upper bound, so this picks 2 to 6; 0 is
		// never stored, and stage 1, whose enemySettings is empty, is never picked.
		UserData.SetPlaingStageNumberAfterAllStageClear(Random.Range(2, GetTotalStageCount() + 1));
	    }
	    stageSetting_temp = GetAfterAllStageClearStageData();
	}
	else if (stageSettings.ContainsKey(stageNumber))
	{
	    stageSetting_temp = stageSettings[stageNumber];
	}
	else
	{
	    // Any number not in the table, such as 0 or 7, falls back to stage 1.
	    stageSetting_temp = stageSettings[1];
	}
	returnRealStageData.clearBonusType = stageSetting_temp.clearBonusType;
	returnRealStageData.clearBonusValue = stageSetting_temp.clearBonusValue;
	returnRealStageData.backgroundImageName = stageSetting_temp.backgroundImageName;
	// For the composite this is the last stage's order length, 7, whichever stage supplies the
	// visuals.
	returnRealStageData.enemyCount = stageSetting_temp.enemyOrder.Length;
	returnRealStageData.normalBGM = stageSetting_temp.normalBGM;
	returnRealStageData.bossBGM = stageSetting_temp.bossBGM;
	
        return returnRealStageData;
    }

    public static RealEnemyData GetRealEnemyData(int stageNumber, int enemyNumber, long partyTotalAttack)
    {
	returnRealEnemyData = new RealEnemyData();
	// Same selection as GetRealStageData, so stage and enemy data agree on which setting is in
	// play.
	if (stageNumber == GetTotalStageCount() && UserData.IsClearStage(GetTotalStageCount()))
	{
	    if (UserData.GetPlaingStageNumberAfterAllStageClear() == 0)
	    {
		UserData.SetPlaingStageNumberAfterAllStageClear(Random.Range(2, GetTotalStageCount() + 1));
	    }
	    stageSetting_temp = GetAfterAllStageClearStageData();
	}
	else if (stageSettings.ContainsKey(stageNumber))
	{
	    stageSetting_temp = stageSettings[stageNumber];
	}
	else
	{
	    stageSetting_temp = stageSettings[1];
	}

	// An enemyNumber of 0, or an empty enemyOrder, selects the boss; any other number picks a
	// normal enemy.
	if (enemyNumber != 0 && stageSetting_temp.enemyOrder.Length != 0)
	{
	    // For example, stage 2 with enemyNumber 3 reads enemyOrder[2], which is 1, and so uses
	    // Flower_Enemy_1.
	    if (stageSetting_temp.enemyOrder.Length >= enemyNumber)
	    {
		enemySetting_temp = stageSetting_temp.enemySettings[stageSetting_temp.enemyOrder[enemyNumber - 1]];
	    }
	    else
	    {
		// A number past the end of enemyOrder falls back to the first entry instead of throwing.
		enemySetting_temp = stageSetting_temp.enemySettings[stageSetting_temp.enemyOrder[0]];
	    }
	    returnRealEnemyData.isBoss = false;
	    // The int base is widened to long before the add; stage 2, kind 2, with attack 1000 gives
	    // 200000 + 25 * 1000 = 225000.
	    returnRealEnemyData.maxHp = stageSetting_temp.enemyHpBase + enemySetting_temp.hpMagnification * partyTotalAttack;
	}
	else
	{
	    enemySetting_temp = stageSetting_temp.bossSetting;
	    returnRealEnemyData.isBoss = true;
	    // Boss HP uses bossHpBase; stage 3's boss with attack 1000 gives 400000 + 30 * 1000 =
	    // 430000.
	    returnRealEnemyData.maxHp = stageSetting_temp.bossHpBase + enemySetting_temp.hpMagnification * partyTotalAttack;
	}

	returnRealEnemyData.SSFileName = enemySetting_temp.SSFileName;
	// The + 1 makes the max inclusive because Random.Range excludes it for ints; 25 to 50 can
	// yield 50.
	returnRealEnemyData.damageItemCount = Random.Range(enemySetting_temp.damageItemCountMin, enemySetting_temp.damageItemCountMax + 1);
	returnRealEnemyData.deadItemCount = Random.Range(enemySetting_temp.deadItemCountMin, enemySetting_temp.deadItemCountMax + 1);
	returnRealEnemyData.deadBigPlantSeedId = enemySetting_temp.deadBigPlantSeedId;
	returnRealEnemyData.deadBigPlantSeedCount = enemySetting_temp.deadBigPlantSeedCount;

        return returnRealEnemyData;
    }

    /// <summary>
    /// Builds a fresh stage that keeps the last stage's difficulty but takes its background, music
    /// and sprite files from the stage stored in UserData. Clear bonus fields are left unset.
    /// </summary>
    public static StageSettingBase GetAfterAllStageClearStageData()
    {
	StageSettingBase allStageClearStageSetting = new StageSettingBase();
	// Despite the name, this reads the entry at GetTotalStageCount(), which is the last stage.
	StageSettingBase firstStageSetting = stageSettings[GetTotalStageCount()];
	// The stored number must be a key in the table, so a caller has to store one first; both
	// getters do this before calling.
	StageSettingBase playingStageSetting = stageSettings[UserData.GetPlaingStageNumberAfterAllStageClear()];
	
	allStageClearStageSetting.backgroundImageName = playingStageSetting.backgroundImageName;
	allStageClearStageSetting.normalBGM = playingStageSetting.normalBGM;
	allStageClearStageSetting.bossBGM = playingStageSetting.bossBGM;
	allStageClearStageSetting.enemyHpBase = firstStageSetting.enemyHpBase;
	allStageClearStageSetting.bossHpBase = firstStageSetting.bossHpBase;
	// The array is shared rather than copied, so the composite uses the same enemy order and count
	// as the last stage.
	allStageClearStageSetting.enemyOrder = firstStageSetting.enemyOrder;
	allStageClearStageSetting.enemySettings = new Dictionary<int, EnemySettingBase>();
	// Copied so that the SSFileName override below does not change the last stage's table entry.
	allStageClearStageSetting.bossSetting = firstStageSetting.bossSetting.Copy();
	// Every key of the last stage must also exist in the playing stage; stages 2 to 6 each define
	// keys 1 to 4.
	foreach(var kvp in firstStageSetting.enemySettings)
	{
	    allStageClearStageSetting.enemySettings[kvp.Key] = kvp.Value.Copy();
	    // Only the sprite file comes from the playing stage; HP multiplier, item ranges and seed
	    // drops stay those of the last stage.
	    allStageClearStageSetting.enemySettings[kvp.Key].SSFileName = playingStageSetting.enemySettings[kvp.Key].SSFileName;
	}
	allStageClearStageSetting.bossSetting.SSFileName = playingStageSetting.bossSetting.SSFileName;

	return allStageClearStageSetting;
    }

    /// <summary>
    /// The same test the getters use to switch to the composite, but it only reads UserData and
    /// never stores a stage number.
    /// </summary>
    public static bool IsAfterAllStageClearLooping(int playingStageNumber)
    {
	if (playingStageNumber != GetTotalStageCount())
	{
	    return false;
	}
	if (!UserData.IsClearStage(GetTotalStageCount()))
	{
	    return false;
	}
	return true;
    }
    
    /// <summary>
    /// Also serves as the last stage's number, because keys run 1 to Count.
    /// </summary>
    public static int GetTotalStageCount()
    {
	return stageSettings.Count;
    }
}
