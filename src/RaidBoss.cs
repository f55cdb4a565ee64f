/*
 * Keeps the raid boss state for the client in static fields and fills it from server calls made
 * through LGS.APIRequestSimpleText. Each request method follows the same pattern. It stores a
 * closure in GlobalLayoutController.serverErrorRetryAction, shows the connecting view and sends a
 * JSON body built by string concatenation. Its success callback parses the reply, hides the
 * connecting view and runs the caller's successAction, while a caught parse error or the failure
 * callback shows the server error view and skips successAction. DownLoadBossData fills most
 * fields, so the stamina, clap and boss-death values read later depend on it having run first.
 * UseStamina stores the attackId that SendResult later sends.
 */
using System;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;


public class RaidBoss {
	/// <summary>
	/// Moment at which stamina is full again, compared with LGS.Time.GetUnixTime. A value of 0 also
	/// means full in GetCurrentStamina. DownLoadBossData loads it, UseStamina moves it one cycle
	/// later and StaminaRepair resets it to 0.
	/// </summary>
	public static int staminaRepairTime;
    public static int staminaBoosterLevel;
    /// <summary>
    /// Upper bound returned by GetCurrentStamina. StaminaBoosterGet raises it by one on each
    /// successful call.
    /// </summary>
    public static int maxStaminaCount;
    /// <summary>
    /// Time needed to regain one stamina point. GetCurrentStamina and GetNextStaminaRepairTime
    /// divide by it, but only when stamina is below full.
    /// </summary>
    public static int staminaRepairTimeCycle;
    public static int rankingPoint;
    /// <summary>
    /// Chooses whose damage DownLoadBossData copies into selfTeamBossDamage: 0 picks boss 0, and
    /// any other value picks boss 1.
    /// </summary>
    public static int teamId;
    /// <summary>
    /// Same meaning as staminaRepairTime, but for claps: 0 or a past time means maxclapCount claps
    /// are available.
    /// </summary>
    public static int clapCountRepairTime;
    public static int maxclapCount;
    public static int clapCountRepairTimeCycle;

	public static int beforSelfTeamId;
	public static bool isTeamWin;
    public static bool isBoosChange = false;
    public static bool lastBossIsDead;

	public static int getRankingPrizeRank;
	public static List<Prize.PrizeSettingBase> getWinPrize = new List<Prize.PrizeSettingBase>();
	public static List<Prize.PrizeSettingBase> getRankingPrize = new List<Prize.PrizeSettingBase>();

    /// <summary>
    /// Zero means no boss is known, and IsBassChangeInPlaying then returns false without reloading.
    /// </summary>
    public static int currentRaidBossId = 0;
    public static int currentRaidBossAttackTimeLimit;
    /// <summary>
    /// HP of one meter of the last boss's bar. DownLoadBossData divides the team damage by it to
    /// count cleared meters.
    /// </summary>
    public static int currentRaidBossHpAt1Meter;
    public static int currentRaidBossHpMeterCount;
    public static string currentRaidBossImage;
    public static string currentRaidBossBackground;
    public static string currentRaidBossBGM;
    public static int currentRaidBossGetPointAtDead;
    public static int currentRaidBossGetPointAt1Meter;
    /// <summary>
    /// Holds up to five entries, one for each non-empty prize slot in the boss setting.
    /// </summary>
    public static List<Prize.PrizeSettingBase> currentRaidBossGetPrizeAt1Meter;

    public static int currentBonusBossHpAt1Meter;
    public static string currentBonusBossImage;
    public static string currentBonusBossBackground;
    public static string currentBonusBossBGM;
    public static int currentBonusBossGetPointAt1Meter;
    public static List<Prize.PrizeSettingBase> currentBonusBossGetPrizeAt1Meter;

    /// <summary>
    /// Total damage per boss as sent by the server. Only the one matching teamId is copied to
    /// selfTeamBossDamage.
    /// </summary>
    private static long damageBoss0;
    private static long damageBoss1;
    public static long pointBoss0;
    public static long pointBoss1;
    public static long selfTeamBossDamage;
    public static long clearPlayerCount0;
    public static long clearPlayerCount1;
    /// <summary>
    /// Id returned by the last successful UseStamina call and sent back unchanged by SendResult. It
    /// keeps its value until the next UseStamina.
    /// </summary>
    private static int attackId;

    /// <summary>
    /// Shared static loop counters reused by every parse in DownLoadBossData. They are reset before
    /// each loop, so the stored keys start at 1.
    /// </summary>
    private static int count = 0;
    private static int count2 = 0;
    /// <summary>
    /// Keyed 1, 2, 3... in the order the deserialized stage_setting dictionary enumerates its
    /// entries; the server's own keys are dropped.
    /// </summary>
    public static Dictionary<int, string> stageName;
    public static Dictionary<int, string> stageBackgroundImageName;
    public static Dictionary<int, string> stageBGMFileName;
    /// <summary>
    /// Outer key is the 1-based link stage index and inner key the 1-based sub-stage index. Both
    /// come from counters, not from server keys.
    /// </summary>
    public static Dictionary<int, Dictionary<int, SubStageSettingBase>> subStageSetting;
    /// <summary>
    /// Settings for one sub-stage enemy, parsed from one entry of sub_stage_setting. Its getPrize
    /// holds only the non-empty slots among get1 to get5.
    /// </summary>
    public class SubStageSettingBase{
        public long enemyHp;
        public string enemyImage;
        public int getItemCount;
        public int getPointCount;
        public List<Prize.PrizeSettingBase> getPrize;
    }

    public static List<Prize.PrizeSettingBase> currentWinPrize;
    /// <summary>
    /// Keyed by the ranking prize keys parsed as int, each mapping to that key's prize list. A key
    /// that is not an integer makes int.Parse throw, and the whole download then fails.
    /// </summary>
    public static Dictionary<int, List<Prize.PrizeSettingBase>> currentRankingPrize;

    /// <summary>
    /// Refreshes only currentRaidBossId. Unlike the other downloads, its parsing is not wrapped in
    /// a try, so a malformed reply is not routed to ViewServerError here.
    /// </summary>
    public static void DownLoadCurrentBossId(System.Action successAction){
        // Holds a closure that repeats this same call with the same successAction. Every request
        // method sets its own closure before sending.
        GlobalLayoutController.serverErrorRetryAction = () => {DownLoadCurrentBossId(successAction);};
        GlobalLayoutController.ViewConnecting();
        LGS.APIRequestSimpleText(
            "app_api/raidboss/current_boss_id.php",
            "{}",
            "aaaa",
            "yjjs",
            "5amk",
            "zkqk",
            2,
            5,
            (string res) => {
                var JSON = MiniJSON.Json.Deserialize(res) as Dictionary<string, object>;
                // bossId must arrive as a JSON string: the (string) cast throws on a JSON number
                // before int.Parse runs.
                currentRaidBossId = int.Parse((string)JSON["bossId"]);
                GlobalLayoutController.HideConnecting();
                successAction();
            },
            () => {GlobalLayoutController.ViewServerError();}
        );
    }

    private static int timeGap;
    private static int returnStamina;
    /// <summary>
    /// Loads the full boss state in one reply: times and damage, the player's stamina and clap
    /// counters, the last and bonus boss settings, stages, sub-stages, win prizes and ranking
    /// prizes. Any missing key, wrong type or bad number throws inside the try and ends in
    /// ViewServerError without calling successAction.
    /// </summary>
    public static void DownLoadBossData(System.Action successAction){
        GlobalLayoutController.serverErrorRetryAction = () => {DownLoadBossData(successAction);};
        GlobalLayoutController.ViewConnecting();
        LGS.APIRequestSimpleText(
            "app_api/raidboss/raid_boss_data.php",
            "{\"user_id\":\""+UserData.serverUserId+"\"}",
            "q3a5","64sx","ajks","rnul",
            2,
            5,
            (string res) => {
                // The stage dictionaries are replaced before the try. A failed parse therefore
                // leaves them holding only the entries added before the exception.
                stageName = new Dictionary<int, string>();
                stageBackgroundImageName = new Dictionary<int, string>();
                stageBGMFileName = new Dictionary<int, string>();
                subStageSetting = new Dictionary<int, Dictionary<int, SubStageSettingBase>>();
                try{
                    // Every scalar is expected as a JSON string and parsed with int.Parse or
                    // long.Parse. A number sent as a JSON number fails the cast and lands in the
                    // catch.
                    var JSON = MiniJSON.Json.Deserialize(res) as Dictionary<string, object>;
                    currentRaidBossId = int.Parse((string)JSON["raidBossId"]);
                    currentRaidBossAttackTimeLimit = int.Parse((string)JSON["attackTimeLimit"]);
                    damageBoss0 = long.Parse((string)JSON["damageBoss0"]);
                    damageBoss1 = long.Parse((string)JSON["damageBoss1"]);
                    pointBoss0 = long.Parse((string)JSON["pointBoss0"]);
                    pointBoss1 = long.Parse((string)JSON["pointBoss1"]);
                    clearPlayerCount0 = long.Parse((string)JSON["clearPlayerCount0"]);
                    clearPlayerCount1 = long.Parse((string)JSON["clearPlayerCount1"]);
                    staminaRepairTimeCycle = int.Parse((string)JSON["raid_boss_stamina_repair_time_cycle"]);
                    maxclapCount = int.Parse((string)JSON["dornetroCountMaxCount"]);
                    clapCountRepairTimeCycle = int.Parse((string)JSON["dornetroCountRepairCycleSecond"]);

                    var playerData = JSON["userData"] as Dictionary<string, object>;
                    staminaRepairTime = int.Parse((string)playerData["raid_boss_stamina_repair_time"]);
                    staminaBoosterLevel = int.Parse((string)playerData["raid_boss_stamina_booster"]);
                    maxStaminaCount = int.Parse((string)playerData["raid_boss_stamina_max"]);
                    rankingPoint = int.Parse((string)playerData["raid_boss_ranking_point"]);
                    teamId = int.Parse((string)playerData["raid_boss_team_id"]);
                    // Passes the loaded boss id and team id on to UserData right after teamId is
                    // parsed.
                    UserData.RaidBoss_SetSelfTeamId(currentRaidBossId, teamId);
                    clapCountRepairTime = int.Parse((string)playerData["raid_boss_clap_count_repair_time"]);

                    if(teamId == 0){
                        selfTeamBossDamage = damageBoss0;
                    }
                    else{
                        selfTeamBossDamage = damageBoss1;
                    }

                    var bossSetting = JSON["raidBossSetting"] as Dictionary<string, object>;
                    currentRaidBossHpAt1Meter = int.Parse((string)bossSetting["last_boss_hp_at_1meter"]);
                    currentRaidBossHpMeterCount = int.Parse((string)bossSetting["last_boss_hp_meter_count"]);
                    currentRaidBossImage = (string)bossSetting["last_boss_image"];
                    currentRaidBossBackground = (string)bossSetting["last_boss_background"];
                    currentRaidBossBGM = (string)bossSetting["last_boss_bgm"];
                    currentRaidBossGetPointAtDead = int.Parse((string)bossSetting["last_boss_get_point_at_dead"]);
                    currentRaidBossGetPointAt1Meter = int.Parse((string)bossSetting["last_boss_get_point_at_1meter"]);
                    currentRaidBossGetPrizeAt1Meter = new List<Prize.PrizeSettingBase>();
                    // Reads five fixed prize slots named last_boss_at_1meter_get1_type to
                    // get5_type. All five keys must exist even when a slot is empty, or the lookup
                    // throws.
                    for(int i=1; i<=5; i++){
                        // An empty type marks an unused slot and is skipped. With slots 1 and 3
                        // filled, the list gets two entries, in slot order.
                        if((string)bossSetting["last_boss_at_1meter_get"+i+"_type"] == string.Empty){
                            continue;
                        }
                        currentRaidBossGetPrizeAt1Meter.Add(
                            new Prize.PrizeSettingBase{
                                type = (string)bossSetting["last_boss_at_1meter_get"+i+"_type"],
                                value = (string)bossSetting["last_boss_at_1meter_get"+i+"_value"],
                            }
                        );
                    }
                    currentBonusBossHpAt1Meter = int.Parse((string)bossSetting["bonus_boss_hp_at_1meter"]);
                    currentBonusBossImage = (string)bossSetting["bonus_boss_image"];
                    currentBonusBossBackground = (string)bossSetting["bonus_boss_background"];
                    currentBonusBossBGM = (string)bossSetting["bonus_boss_bgm"];
                    currentBonusBossGetPointAt1Meter = int.Parse((string)bossSetting["bonus_boss_get_point_at_1meter"]);
                    currentBonusBossGetPrizeAt1Meter = new List<Prize.PrizeSettingBase>();
                    // Same five-slot scheme as the last boss, using the bonus_boss_ key prefix.
                    for(int i=1; i<=5; i++){
                        if((string)bossSetting["bonus_boss_at_1meter_get"+i+"_type"] == string.Empty){
                            continue;
                        }
                        currentBonusBossGetPrizeAt1Meter.Add(
                            new Prize.PrizeSettingBase{
                                type = (string)bossSetting["bonus_boss_at_1meter_get"+i+"_type"],
                                value = (string)bossSetting["bonus_boss_at_1meter_get"+i+"_value"],
                            }
                        );
                    }

                    //討伐済み
                    if(currentRaidBossHpMeterCount <= selfTeamBossDamage / currentRaidBossHpAt1Meter){
                        // The team's damage is counted in whole meters by integer division. With
                        // 1000 HP per meter, 10 meters and 10500 damage, 10500/1000 = 10, and 10
                        // <= 10 marks the boss dead. With 9999 damage it gives 9, so not dead. An
                        // HP per meter of 0 throws DivideByZeroException, which the catch below
                        // handles.
                        lastBossIsDead = true;
                    }
                    else{
                        lastBossIsDead = false;
                    }

                    var stageSetting = bossSetting["stage_setting"] as Dictionary<string, object>;
                    // count restarts at 0 so stage keys begin at 1. The same counter is then
                    // reused for the sub-stage loop.
                    count = 0;
                    foreach(var stage in stageSetting){
                        count++;
                        var stageData = stage.Value as Dictionary<string, object>;
                        stageName[count] = (string)stageData["name"];
                        stageBackgroundImageName[count] = (string)stageData["background"];
                        stageBGMFileName[count] = (string)stageData["bgm"];
                    }

                    var subStageSettingData = bossSetting["sub_stage_setting"] as Dictionary<string, object>;
                    count = 0;
                    foreach(var linkStaging in subStageSettingData){
                        count++;
                        var linkStagingData = linkStaging.Value as Dictionary<string, object>;
                        subStageSetting[count] = new Dictionary<int, SubStageSettingBase>();
                        // count2 restarts for each link stage, so every inner dictionary is
                        // numbered from 1 on its own.
                        count2 = 0;
                        foreach(var subStage in linkStagingData){
                            count2++;
                            var data = subStage.Value as Dictionary<string, object>;
                            subStageSetting[count][count2] = new SubStageSettingBase();
                            subStageSetting[count][count2].enemyHp = long.Parse((string)data["enemy_hp"]);
                            subStageSetting[count][count2].enemyImage = (string)data["enemy_image"];
                            subStageSetting[count][count2].getItemCount = int.Parse((string)data["get_item_count"]);
                            subStageSetting[count][count2].getPointCount = int.Parse((string)data["get_point"]);
                            subStageSetting[count][count2].getPrize = new List<Prize.PrizeSettingBase>();
                            // Sub-stage prizes use the same five-slot rule with keys get1_type to
                            // get5_type.
                            for(int i=1; i<=5; i++){
                                if((string)data["get"+i+"_type"] == string.Empty){
                                    continue;
                                }
                                subStageSetting[count][count2].getPrize.Add(
                                    new Prize.PrizeSettingBase{
                                        type = (string)data["get"+i+"_type"],
                                        value = (string)data["get"+i+"_value"],
                                    }
                                );
                            }
                        }
                    }
                    currentWinPrize = new List<Prize.PrizeSettingBase>();
                    // win_prize must be a JSON array of objects with type and value. A non-array
                    // gives null, and the foreach then throws into the catch.
                    var winPrizeData = JSON["win_prize"] as List<object>;
                    foreach(var prize in winPrizeData){
                        var data = prize as Dictionary<string, object>;
                        currentWinPrize.Add(
                            new Prize.PrizeSettingBase{
                                type = (string)data["type"],
                                value = (string)data["value"],
                            }
                        );
                    }
                    currentRankingPrize = new Dictionary<int, List<Prize.PrizeSettingBase>>();
                    var rankingPrizeData = JSON["ranking_prize"] as Dictionary<string, object>;
                    foreach(var ranking in rankingPrizeData){
                        // The ranking key is parsed twice, once to create the list and once on
                        // each add. Both parse the same string, so they hit the same entry.
                        currentRankingPrize[int.Parse(ranking.Key)] = new List<Prize.PrizeSettingBase>();
                        var rankingData = ranking.Value as List<object>;
                        foreach(var prize in rankingData){
                            var data = prize as Dictionary<string, object>;
                            currentRankingPrize[int.Parse(ranking.Key)].Add(
                                new Prize.PrizeSettingBase{
                                    type = (string)data["type"],
                                    value = (string)data["value"],
                                }
                            );
                        }
                    }
                }
                catch(Exception e){
                    // Logs the exception, shows the server error view and returns before
                    // HideConnecting and successAction.
                    UnityEngine.Debug.Log(e);
                    GlobalLayoutController.ViewServerError();
                    return;
                }
                GlobalLayoutController.HideConnecting();
                successAction();
            },
            () => {GlobalLayoutController.ViewServerError();}
        );
    }

    /// <summary>
    /// Derives current stamina from how far away staminaRepairTime still is. Full when the time is
    /// 0 or already past; otherwise max minus the whole cycles still remaining, minus one for the
    /// point being rebuilt.
    /// </summary>
    public static int GetCurrentStamina(){
        // timeGap and returnStamina are shared static fields, not locals, so each call overwrites
        // them.
        timeGap = staminaRepairTime - LGS.Time.GetUnixTime();
        returnStamina = 0;
        if(staminaRepairTime == 0  ||  timeGap <= 0){
            returnStamina = maxStaminaCount;
        }
        else{
            // Example: max 5 and cycle 600. A gap of 1000 gives 1000/600 = 1, so 5-1-1 = 3. A gap
            // of 599 gives 5-0-1 = 4. A gap of exactly 600 already gives 3.
            returnStamina = maxStaminaCount - timeGap / staminaRepairTimeCycle - 1;
        }
        return returnStamina;
    }

    /// <summary>
    /// Returns the time until the next point is regained, or 0 when stamina is full.
    /// </summary>
    public static int GetNextStaminaRepairTime(){
        int time = 0;
        if(GetCurrentStamina() != maxStaminaCount){
            // The remainder of the gap within one cycle. A gap of 1000 with a 600 cycle gives 400.
            // A gap of 1200 gives 0 although stamina is not full.
            time = ((staminaRepairTime - LGS.Time.GetUnixTime()) % staminaRepairTimeCycle);
        }
        return time;
    }

    /// <summary>
    /// Asks the server to spend one stamina point. On a numeric reply it keeps that number as
    /// attackId and moves the local full-again time one cycle later.
    /// </summary>
    public static void UseStamina(System.Action successAction){
        GlobalLayoutController.serverErrorRetryAction = () => {UseStamina(successAction);};
        GlobalLayoutController.ViewConnecting();
        LGS.APIRequestSimpleText(
            "app_api/raidboss/stamina_use.php",
            "{\"user_id\":\""+UserData.serverUserId+"\"}",
            "a547","sb5r","cfny","dx45",
            0,
            5,
            (string res) => {
                try{
                    // The reply must be an integer. Anything else is logged and shown as a server
                    // error, and staminaRepairTime is left unchanged.
                    attackId = int.Parse(res);
                }
                catch(Exception e){
                    UnityEngine.Debug.Log(e);
                    GlobalLayoutController.ViewServerError();
                    return;
                }

                // Stamina is read before the change. From full (repair time 0 or past) the
                // countdown restarts at now plus one cycle. Otherwise one cycle is added to the
                // pending time: for example, 1000 left with a 600 cycle becomes 1600, which
                // GetCurrentStamina turns from 3 into 2.
                if(GetCurrentStamina() == maxStaminaCount){
                    staminaRepairTime = LGS.Time.GetUnixTime() + staminaRepairTimeCycle;
                }
                else{
                    staminaRepairTime = staminaRepairTime + staminaRepairTimeCycle;
                }
                GlobalLayoutController.HideConnecting();
                successAction();
            },
            () => {GlobalLayoutController.ViewServerError();}
        );
    }

    /// <summary>
    /// Asks the server to refill stamina. Any reply except "0" is taken as success.
    /// </summary>
    public static void StaminaRepair(System.Action successAction){
        GlobalLayoutController.serverErrorRetryAction = () => {StaminaRepair(successAction);};
        GlobalLayoutController.ViewConnecting();
        LGS.APIRequestSimpleText(
            "app_api/raidboss/stamina_repair.php",
            "{\"user_id\":\""+UserData.serverUserId+"\"}",
            "aki3","n65q","lria","x8o1",
            0,
            5,
            (string res) => {
                try{
                    // "0" is the only reply treated as refusal. It shows the server error view and
                    // leaves stamina and stones untouched.
                    if(res == "0"){
                        GlobalLayoutController.ViewServerError();
                        return;
                    }
                }
                catch(Exception e){
                    UnityEngine.Debug.Log(e);
                    GlobalLayoutController.ViewServerError();
                    return;
                }
                // 0 makes GetCurrentStamina return maxStaminaCount at once.
                staminaRepairTime = 0;
                // Only the local stone count is reduced by 100. This class does not reload the
                // server value.
                GentlmanStone.currentStoneCount = GentlmanStone.currentStoneCount - 100;
                
                GlobalLayoutController.HideConnecting();
                // Two sound effects are started in turn, each on a channel chosen by
                // Sound.PlaySEAutoChannel, before successAction runs.
                Sound.PlaySEAutoChannel(Asset.Load("SE_okaiage_fukatu", typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip, 1f);
                Sound.PlaySEAutoChannel(Asset.Load("SE_okaiage_charlotte", typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip, 1f);
                successAction();
            },
            () => {GlobalLayoutController.ViewServerError();}
        );
    }

    /// <summary>
    /// Asks the server for a stamina booster. Success requires the exact reply "1".
    /// </summary>
    public static void StaminaBoosterGet(System.Action successAction){
        GlobalLayoutController.serverErrorRetryAction = () => {StaminaBoosterGet(successAction);};
        GlobalLayoutController.ViewConnecting();
        LGS.APIRequestSimpleText(
            "app_api/raidboss/stamina_booster_get.php",
            "{\"user_id\":\""+UserData.serverUserId+"\"}",
            "a6nn","xghi","bs4i","25ja",
            0,
            5,
            (string res) => {
                try{
                    if(res != "1"){
                        GlobalLayoutController.ViewServerError();
                        return;
                    }
                }
                catch(Exception e){
                    UnityEngine.Debug.Log(e);
                    GlobalLayoutController.ViewServerError();
                    return;
                }
                // Both counters are raised by one. The level is then clamped to at most 2, while
                // maxStaminaCount keeps its increment.
                staminaBoosterLevel++;
                maxStaminaCount++;
                if(staminaBoosterLevel > 2){
                    staminaBoosterLevel = 2;
                }
                GlobalLayoutController.HideConnecting();
                successAction();
            },
            () => {GlobalLayoutController.ViewServerError();}
        );
    }

    /// <summary>
    /// Returns true once the current boss's attack time limit has been reached, and at the same
    /// time starts a DownLoadBossData reload. The reload uses an empty callback, so true comes back
    /// before the new data has arrived.
    /// </summary>
    public static bool IsBassChangeInPlaying(){
        if(currentRaidBossId == 0){
            return false;
        }
        if(LGS.Time.GetUnixTime() < currentRaidBossAttackTimeLimit){
            return false;
        }
        // The reload also replaces serverErrorRetryAction and shows the connecting view while it
        // runs.
        DownLoadBossData(() => {});
        return true;
    }

    /// <summary>
    /// Reports one attack to the server, using the attackId from the most recent UseStamina call.
    /// The reply text is not read, so any successful response runs successAction.
    /// </summary>
    public static void SendResult(System.Action successAction, long damage, int getPoint, int lastPlayStageNumber, int lastPlaySubStageNumber, long partyAttack){
        GlobalLayoutController.serverErrorRetryAction = () => {SendResult(successAction,damage,getPoint,lastPlayStageNumber,lastPlaySubStageNumber,partyAttack);};
        GlobalLayoutController.ViewConnecting();
        LGS.APIRequestSimpleText(
            "app_api/raidboss/attack_result.php",
            "{\"user_id\":\""+UserData.serverUserId+"\",\"attack_id\":\""+attackId+"\",\"damage\":\""+damage+"\",\"get_point\":\""+getPoint+"\",\"last_play_stageNumber\":\""+lastPlayStageNumber+"\",\"last_play_subStageNumber\":\""+lastPlaySubStageNumber+"\",\"partyAttack\":\""+partyAttack+"\"}",
            "1nka","0okm","6rds","5res",
            0,
            5,
            (string res) => {
                try{
                }
                catch(Exception e){
                    UnityEngine.Debug.Log(e);
                    GlobalLayoutController.ViewServerError();
                    return;
                }

                GlobalLayoutController.HideConnecting();
                successAction();
            },
            () => {GlobalLayoutController.ViewServerError();}
        );
    }




     
    /// <summary>
    /// Summary of the ranking period filled by DownLoadRankingList. Each field is 0 until that call
    /// succeeds.
    /// </summary>
    public static int rankingBossId = 0;
    public static int rankingStartTime = 0;
    public static int rankingAttackTimeLimit = 0;
    public static int rankingEndTime = 0;
    public static int rankingWinTeam = 0;
    /// <summary>
    /// One row of the ranking. nextGap is filled only for rankingSelfData, and userId and team only
    /// for rows in rankingList.
    /// </summary>
    public class RankingDataBase{
        public int rank;
        public string userId;
        public string name;
        public int point;
        public int team;
        public int nextGap;
    }
    static int count_ranking = 0;
    public static RankingDataBase rankingSelfData;
    public static Dictionary<int, RankingDataBase> rankingList;
    /// <summary>
    /// Loads the player's own rank, the ranking period details and the ranking rows for
    /// rankingIndex. The body always sends onlySelfRank as "0".
    /// </summary>
    public static void DownLoadRankingList(System.Action successAction, int rankingIndex){
        GlobalLayoutController.serverErrorRetryAction = () => {DownLoadRankingList(successAction,rankingIndex);};
        GlobalLayoutController.ViewConnecting();
        LGS.APIRequestSimpleText(
            "app_api/raidboss/ranking_list.php",
            "{\"user_id\":\""+UserData.serverUserId+"\",\"rankingIndex\":\""+rankingIndex+"\",\"onlySelfRank\":\"0\"}",
            "725g","ae56","cghk","mgre",
            2,
            5,
            (string res) => {
                try{
                    var JSON = MiniJSON.Json.Deserialize(res) as Dictionary<string, object>;
                    // rankingSelfData and rankingList are replaced before parsing. A failure
                    // partway leaves them partly filled.
                    rankingSelfData = new RankingDataBase();

                    rankingList = new Dictionary<int, RankingDataBase>();
                    var selfRankData = JSON["selfRank"] as Dictionary<string, object>;
                    rankingSelfData.rank = int.Parse((string)selfRankData["rank"]);
                    // The player's name comes from local UserData, not from the reply. userId and
                    // team stay at their defaults.
                    rankingSelfData.name = UserData.GetUserName();
                    
                    rankingSelfData.point = int.Parse((string)selfRankData["point"]);
                    rankingSelfData.nextGap = int.Parse((string)selfRankData["nextGap"]);

                    var detailData = JSON["rankingDetail"] as Dictionary<string, object>;
                    // rankingBossId is filled from the startDate field of rankingDetail.
                    rankingBossId = int.Parse((string)detailData["startDate"]);
                    rankingStartTime = int.Parse((string)detailData["startTime"]);
                    rankingAttackTimeLimit = int.Parse((string)detailData["attackTimeLimit"]);
                    rankingEndTime = int.Parse((string)detailData["endTime"]);
                    rankingWinTeam = int.Parse((string)detailData["winTeam"]);

                    var rankingData = JSON["ranking"] as Dictionary<string, object>;
                    // The ranking key must exist, but a value that is not a JSON object gives
                    // null, and rankingList then stays empty instead of failing.
                    if(rankingData != null){
                        count_ranking = 0;
                        foreach(var ranking in rankingData){
                            count_ranking++;
                            var data = ranking.Value as Dictionary<string, object>;

                            RankingDataBase model = new RankingDataBase();
                            model.rank = int.Parse((string)data["rank"]);
                            model.userId = (string)data["user_id"];
                            model.name = (string)data["name"];
                            model.point = int.Parse((string)data["point"]);
                            model.team = int.Parse((string)data["team"]);

                            // Rows are keyed 1, 2, 3... by enumeration order, separately from each
                            // row's rank field.
                            rankingList[count_ranking] = model;
                        }
                    }
                }
                catch(Exception e){
                    UnityEngine.Debug.Log(e);
                    GlobalLayoutController.ViewServerError();
                    return;
                }
                GlobalLayoutController.HideConnecting();
                successAction();
            },
            () => {GlobalLayoutController.ViewServerError();}
        );
    }




    /// <summary>
    /// Taken from the reply's count field, which can differ from teamMemberList.Count.
    /// </summary>
    public static int teamMemberCount;
    public class TeamMemberDataBase{
        public string userId;
        public string name;
        public string leaderGirlId;
        public int lastAttackTime;
        public int playingStageNumber;
    }
    public static List<TeamMemberDataBase> teamMemberList;
    /// <summary>
    /// Replaces teamMemberList with the entries of the reply's list array. Every member needs all
    /// five keys, with the two time and stage values as numeric strings.
    /// </summary>
    public static void DownLoadTeamMemberList(System.Action successAction){
        GlobalLayoutController.serverErrorRetryAction = () => {DownLoadTeamMemberList(successAction);};
        GlobalLayoutController.ViewConnecting();
        LGS.APIRequestSimpleText(
            "app_api/raidboss/team_member_list.php",
            "{\"user_id\":\""+UserData.serverUserId+"\"}",
            "swjk","3mdi","1nls","9tzz",
            2,
            2,
            (string res) => {
                try{
                    var JSON = MiniJSON.Json.Deserialize(res) as Dictionary<string, object>;

                    teamMemberCount = int.Parse((string)JSON["count"]);
                    teamMemberList = new List<TeamMemberDataBase>();
                    var dataList = JSON["list"] as List<object>;
                    foreach(var data in dataList){
                        var member = data as Dictionary<string, object>;
                        TeamMemberDataBase tmp = new TeamMemberDataBase();
                        tmp.userId = (string)member["user_id"];
                        tmp.name = (string)member["name"];
                        tmp.leaderGirlId = (string)member["leader_girl_id"];
                        tmp.lastAttackTime = int.Parse((string)member["raid_boss_last_attack_time"]);
                        tmp.playingStageNumber = int.Parse((string)member["raid_boss_playing_stage_number"]);
                        teamMemberList.Add(tmp);
                    }
                }
                catch(Exception e){
                    UnityEngine.Debug.Log(e);
                    GlobalLayoutController.ViewServerError();
                    return;
                }
                GlobalLayoutController.HideConnecting();
                successAction();
            },
            () => {GlobalLayoutController.ViewServerError();}
        );
    }


    /// <summary>
    /// One clap entry. userId holds the other player: the sender in recieveClapList and the
    /// receiver in sendClapList.
    /// </summary>
    public class DorneTroDataBase{
        public string userId;
        public string name;
        public string leaderGirlId;
        public int sendTime;
    }
    public static List<DorneTroDataBase> recieveClapList, sendClapList;
    /// <summary>
    /// Sends one clap from the player to targetUserId. Only the request outcome matters, since the
    /// reply text is not examined.
    /// </summary>
    public static void SendDorneTro(System.Action successAction, string targetUserId){
        GlobalLayoutController.serverErrorRetryAction = () => {SendDorneTro(successAction,targetUserId);};
        GlobalLayoutController.ViewConnecting();
        LGS.APIRequestSimpleText(
            "app_api/raidboss/send_clap.php",
            "{\"from_id\":\""+UserData.serverUserId+"\",\"to_id\":\""+targetUserId+"\"}",
            "qn32","qskl","cguq","w46r",
            0,
            2,
            (string res) => {
                try{
                    UnityEngine.Debug.Log("応援送信完了 "+targetUserId);
                }
                catch(Exception e){
                    UnityEngine.Debug.Log(e);
                    GlobalLayoutController.ViewServerError();
                    return;
                }
                
                GlobalLayoutController.HideConnecting();
                successAction();
            },
            () => {GlobalLayoutController.ViewServerError();}
        );
    }

    /// <summary>
    /// Replaces recieveClapList from a reply whose top level must be a JSON array. Any other shape
    /// gives null, and the foreach throws into the catch.
    /// </summary>
    public static void DownLoadRecieveClapList(System.Action successAction){
        GlobalLayoutController.serverErrorRetryAction = () => {DownLoadRecieveClapList(successAction);};
        GlobalLayoutController.ViewConnecting();
        LGS.APIRequestSimpleText(
            "app_api/raidboss/recieve_clap_list.php",
            "{\"user_id\":\""+UserData.serverUserId+"\"}",
            "lkds","2467","sery","0szi",
            2,
            2,
            (string res) => {
                try{
                    var JSON = MiniJSON.Json.Deserialize(res) as List<object>;
                    recieveClapList = new List<DorneTroDataBase>();
                    foreach(var data in JSON){
                        var model = data as Dictionary<string, object>;
                        DorneTroDataBase tmp = new DorneTroDataBase();
                        // In this list userId is read from from_user_id.
                        tmp.userId = (string)model["from_user_id"];
                        tmp.name = (string)model["name"];
                        tmp.leaderGirlId = (string)model["leader_girl_id"];
                        tmp.sendTime = int.Parse((string)model["send_time"]);
                        recieveClapList.Add(tmp);
                    }
                }
                catch(Exception e){
                    UnityEngine.Debug.Log(e);
                    GlobalLayoutController.ViewServerError();
                    return;
                }
                GlobalLayoutController.HideConnecting();
                successAction();
            },
            () => {GlobalLayoutController.ViewServerError();}
        );
    }

    /// <summary>
    /// Same parsing as DownLoadRecieveClapList, filling sendClapList instead.
    /// </summary>
    public static void DownLoadSendClapList(System.Action successAction){
        GlobalLayoutController.serverErrorRetryAction = () => {DownLoadSendClapList(successAction);};
        GlobalLayoutController.ViewConnecting();
        LGS.APIRequestSimpleText(
            "app_api/raidboss/send_clap_list.php",
            "{\"user_id\":\""+UserData.serverUserId+"\"}",
            "1qad","rgny","k3bb","156j",
            2,
            2,
            (string res) => {
                try{
                    var JSON = MiniJSON.Json.Deserialize(res) as List<object>;
                    sendClapList = new List<DorneTroDataBase>();
                    foreach(var data in JSON){
                        var model = data as Dictionary<string, object>;
                        DorneTroDataBase tmp = new DorneTroDataBase();
                        // In this list userId is read from to_user_id.
                        tmp.userId = (string)model["to_user_id"];
                        tmp.name = (string)model["name"];
                        tmp.leaderGirlId = (string)model["leader_girl_id"];
                        tmp.sendTime = int.Parse((string)model["send_time"]);
                        sendClapList.Add(tmp);
                    }
                }
                catch(Exception e){
                    UnityEngine.Debug.Log(e);
                    GlobalLayoutController.ViewServerError();
                    return;
                }
                GlobalLayoutController.HideConnecting();
                successAction();
            },
            () => {GlobalLayoutController.ViewServerError();}
        );
    }

    private static int timeGap_clap;
    private static int returnClap;
    /// <summary>
    /// Same formula as GetCurrentStamina, applied to the clap fields. It also uses its own shared
    /// static fields, timeGap_clap and returnClap.
    /// </summary>
    public static int GetCurrentEnableClapCount(){
        timeGap_clap = clapCountRepairTime - LGS.Time.GetUnixTime();
        returnClap = 0;
        if(clapCountRepairTime == 0  ||  timeGap_clap <= 0){
            returnClap = maxclapCount;
        }
        else{
            // Example: max 3 and a 3600 cycle. A gap of 4000 gives 4000/3600 = 1, so 3-1-1 = 1
            // clap. A gap of 100 gives 3-0-1 = 2.
            returnClap = maxclapCount - timeGap_clap / clapCountRepairTimeCycle - 1;
        }
        return returnClap;
    }
}
