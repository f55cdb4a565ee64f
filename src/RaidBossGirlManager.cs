/*
 * Builds the battle party and acts on it. Reset makes a controller for each filled battle slot and
 * each EX character whose level is not 0, keys them from 1, places them and sums their attack.
 * GetAllPartyMemberTotalAttack and TapAttack then work on that set. The set is kept static, so the
 * attack total is available to RaidBossBattleManager's result sending.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;
using static com.dornetro.unityLibraries.L2;

public class RaidBossGirlManager : MonoBehaviour {
  public static int maxLimitOverLevelInParty;
  public static int maxLevelInParty;

  private static Dictionary<int, RaidBossGirlController> girlController;
  /// <summary>
  /// Sums attackPerSecond over every member, EX characters included. Returns 0 before the first
  /// Reset.
  /// </summary>
  public static long GetAllPartyMemberTotalAttack() {
    if (girlController == null) {
      return 0;
    }
    var result = 0L;
    foreach (var girl in girlController) {
      result += girl.Value.GetRealGirlData().attackPerSecond;
    }
    return result;
  }

  private int normalCharacterCount;
  private int exCharacterCount;
  private int leaderPositionNumber;
  private RaidBossGirlController leaderGirlController;

  public void Reset() {
    maxLimitOverLevelInParty = 0;
    maxLevelInParty = 0;

    girlController = new Dictionary<int, RaidBossGirlController>();
    GirlManager.partyTotalAttackWithoutExCharacter_catch = 0;

    normalCharacterCount = 0;

    //パーティ全員の攻撃値を計算
    for (var i = 1; i <= 19; i++) {
      var id = UserData.GetBattleMemberId(i);
      if (id == null || id == string.Empty) {
        continue;
      }
      normalCharacterCount++;
      girlController[normalCharacterCount] = RaidBossGirlController.MakeNewGirl();
      girlController[normalCharacterCount].enabeleBattleAction = true;
      girlController[normalCharacterCount].Reset(normalCharacterCount, id, false);
      GirlManager.partyTotalAttackWithoutExCharacter_catch += girlController[normalCharacterCount].attackPerSecond;

      // Tracks the highest limit-over level, then the highest level among members at that
      // limit-over level. A new limit-over maximum resets the level to 1, so the next check takes
      // that member's level. For example, (2, lv 30) followed by (3, lv 10) gives 3 and 10.
      if (maxLimitOverLevelInParty < girlController[normalCharacterCount].GetRealGirlData().limitOverLevel) {
        maxLimitOverLevelInParty = girlController[normalCharacterCount].GetRealGirlData().limitOverLevel;
        maxLevelInParty = 1;
      }
      if (maxLimitOverLevelInParty == girlController[normalCharacterCount].GetRealGirlData().limitOverLevel && maxLevelInParty < girlController[normalCharacterCount].GetRealGirlData().level) {
        maxLevelInParty = girlController[normalCharacterCount].GetRealGirlData().level;
      }
    }

    leaderPositionNumber = UserData.GetLeaderPositionNumber();
    leaderGirlController = girlController[leaderPositionNumber];

    string[] exCharacterIdList = GirlSetting.GetExCharacterIdList();
    exCharacterCount = 0;
    for (int i = 0; i < exCharacterIdList.Length; i++) {
      if (UserData.GetExCharacterLevel(exCharacterIdList[i]) == 0) {
        continue;
      }
      exCharacterCount++;
      // EX characters take the keys after the normal members, from normalCharacterCount + 1
      // onward.
      girlController[normalCharacterCount + exCharacterCount] = RaidBossGirlController.MakeNewGirl();
      girlController[normalCharacterCount + exCharacterCount].enabeleBattleAction = true;
      girlController[normalCharacterCount + exCharacterCount].Reset(normalCharacterCount + exCharacterCount, exCharacterIdList[i], true);
    }

    var positionCount = 1;
    // The position table is chosen by total party size. Key 1 takes the first spot, EX characters
    // take the following spots and the other normal members take the rest.
    var position = BattleGirlPositionSetting.battlePosition[girlController.Count];
    //リーダー
    girlController[positionCount].TF.localPosition = position[positionCount];
    //EXキャラ
    for (var i = 1; i <= exCharacterCount; i++) {
      positionCount++;
      girlController[normalCharacterCount + i].TF.localPosition = position[positionCount];
    }
    //リーダー以外のノーマルキャラ
    for (var i = 2; i <= normalCharacterCount; i++) {
      positionCount++;
      girlController[i].TF.localPosition = position[positionCount];
    }
    // The percentage and the attack cycle magnification are both looked up by the total member
    // count.
    GirlManager.useSSPercentage = MachineSpec.GetUseSSPercentage(girlController.Count);

    foreach (var girl in girlController) {
      girl.Value.PositionAdjust();
      girl.Value.AttackCycleAdjust(GirlSetting.battleMemberCountAttackCycleMagnification[normalCharacterCount + exCharacterCount]);
    }
  }

  /// <summary>
  /// Does nothing unless battle progress is enabled. A tap attacks with the leader and with every
  /// EX character, but not with the other normal members.
  /// </summary>
  public void TapAttack() {
    if (RaidBossBattleManager.enableBattleProgress == false) {
      return;
    }

    leaderGirlController.TapAttack();
    foreach (var girl in girlController) {
      if (girl.Value.isExCharacter == false) {
        continue;
      }
      girl.Value.TapAttack();
    }
  }
}
