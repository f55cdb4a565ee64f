/*
 * Runs a raid boss battle screen. Reset picks the first uncleared stage and sub-stage, or the last
 * boss when every one is cleared, and sets up the background, labels, party and enemy. BattleStart
 * then resets the totals and plays the opening animation, and the countdown starts when that
 * animation finishes. Two static flags gate play: timeProgressing drives the timer, and
 * enableBattleProgress needs both it and _enableBattleProgress. Damage and points build up in
 * static totals until a time-up, the final stage clear or a last boss kill. Each of those swipes
 * away the falling items and sends the result before showing its closing UI.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using com.dornetro.unityLibraries;
using static com.dornetro.unityLibraries.L2;
using Task = System.Collections.IEnumerator;
using Int = System.Int32;
using Bool = System.Boolean;

public class RaidBossBattleManager : L2_MonoBehaviour {
  /// <summary>
  /// Stage and sub-stage are counted from 1. Stage 0 marks the last boss part, whether Reset set it
  /// or NextEnemyReady ran past the final stage.
  /// </summary>
  private static int playingStageNumber;
  private static int playingSubStageNumber;

  public static bool isLastBoss;
  public static bool isBonusBoss;

  /// <summary>
  /// Set true when the opening animation finishes, or timeRestartWait seconds after NextEnemyReady.
  /// While it is false the countdown is frozen and enableBattleProgress reads false.
  /// </summary>
  private static bool timeProgressing;

  private static bool _enableBattleProgress;
  /// <summary>
  /// Reads true only when the timer is running and _enableBattleProgress is set, so a stopped clock
  /// also blocks actions such as RaidBossGirlManager.TapAttack.
  /// </summary>
  public static bool enableBattleProgress {
    get {
      if (timeProgressing == false) {
        return false;
      }
      return _enableBattleProgress;
    }
  }

  private com.dornetro.unityLibraries.L2.Animator animator = new com.dornetro.unityLibraries.L2.Animator();

  private static float timeRestartWait = 0.6f;

  public static UITexture backgroundImage;
  public static UILabel stageName;

  public static ImageNumber timeLimitImage;
  /// <summary>
  /// Seconds given to each battle. BattleStart copies it into timeLimit, which TimeLimit lowers
  /// every frame.
  /// </summary>
  private float timeLimitSetting = 10f;
  private float timeLimit;

  public static GameObject timeUpUIObject;

  public static GameObject hpMeterCountObject;
  public static ImageNumber hpMeterCountImage;

  public static GameObject battleStartObject;
  private static SpriteRenderer battleStartText;
  private static Transform battleStartTextTF;

  public static GameObject gekihaObject;
  private static Transform gekihaObjectTF;

  public static GameObject allStageClerObject;

  private static RaidBossGirlManager girlManager { get { return Layout_RaidBossBattle.girlManager; } }
  private static RaidBossEnemyController enemyController { get { return Layout_RaidBossBattle.enemyController; } }

  private static long totalDamage;
  private static int totalPoint;

  /// <summary>
  /// totalHpMeterCount is the last boss's full meter count. hpMeterCount is what remains:
  /// BattleStart sets it and HpMeterCountDown lowers it.
  /// </summary>
  private static int totalHpMeterCount;
  private static int hpMeterCount;

  public static bool timeUpFlag;

  public void Reset() {
    // Clearing the animator drops any animation still pending from an earlier battle, such as
    // AutoSwipe flicks.
    animator.AllClear();

    _enableBattleProgress = false;
    timeUpUIObject.SetActive(false);

    //どこのステージから始めればよいか決める
    playingStageNumber = 0;
    playingSubStageNumber = 0;
    // Scans the stages and their sub-stages in key order from 1 and stops at the first uncleared
    // pair. For example, with stage 1 fully cleared and stage 2 ST1 cleared, it stops at stage 2
    // ST2. The inner break only leaves the sub-stage loop, so the check below ends the outer one.
    for (var i = 1; i <= RaidBoss.subStageSetting.Count; i++) {
      for (var j = 1; j <= RaidBoss.subStageSetting[i].Count; j++) {
        if (!UserData.RaidBoss_IsClearSubStage(RaidBoss.currentRaidBossId, i, j)) {
          playingStageNumber = i;
          playingSubStageNumber = j;
          break;
        }
      }
      if (playingStageNumber != 0) {
        break;
      }
    }
    if (playingStageNumber == 0) {
      //ラストボスのパート
      isLastBoss = true;

      hpMeterCountImage.Initialize(Asset.LoadAllSprite("CommonSprite"));
      stageName.gameObject.SetActive(false);
      hpMeterCountObject.SetActive(true);

      if (RaidBoss.lastBossIsDead) {
        //ラストアタックが確定していた場合
        isBonusBoss = true;
        // The bonus boss has no meter limit, so the infinite mark replaces the count, and
        // HpMeterCountDown never ends this fight.
        hpMeterCountObject.transform.Find("Infinite").gameObject.SetActive(true);
        hpMeterCountObject.transform.Find("Count").gameObject.SetActive(false);

        backgroundImage.mainTexture = (Asset.Load(RaidBoss.currentBonusBossBackground, typeof(Texture2D)) as Texture2D);
      } else {
        isBonusBoss = false;
        hpMeterCountObject.transform.Find("Infinite").gameObject.SetActive(false);
        hpMeterCountObject.transform.Find("Count").gameObject.SetActive(true);

        // Only the full count is stored here. BattleStart subtracts the meters the team has
        // already broken.
        totalHpMeterCount = RaidBoss.currentRaidBossHpMeterCount;

        backgroundImage.mainTexture = (Asset.Load(RaidBoss.currentRaidBossBackground, typeof(Texture2D)) as Texture2D);
      }
    } else {
      //ラストボスの手前までの間だったパート
      isLastBoss = false;

      stageName.text = RaidBoss.stageName[playingStageNumber] + " ST" + playingSubStageNumber;
      stageName.gameObject.SetActive(true);
      backgroundImage.mainTexture = (Asset.Load(RaidBoss.stageBackgroundImageName[playingStageNumber], typeof(Texture2D)) as Texture2D);
      hpMeterCountObject.SetActive(false);
    }

    // The party and enemy are reset only after the stage is chosen, because enemyController needs
    // the stage and sub-stage numbers.
    girlManager.Reset();
    enemyController.Reset(playingStageNumber, playingSubStageNumber);

    battleStartTextTF = battleStartObject.transform.Find("Image");
    battleStartText = battleStartTextTF.GetComponent<SpriteRenderer>();
    battleStartObject.SetActive(false);

    gekihaObjectTF = gekihaObject.transform.Find("Sizer");
    gekihaObject.SetActive(false);

    allStageClerObject.SetActive(false);
  }

  /// <summary>
  /// Resets the per-battle totals and the clock, and keeps the timer stopped until the opening
  /// animation ends. When moreBattleFlag is true, hpMeterCount keeps its current value instead of
  /// being recalculated.
  /// </summary>
  public void BattleStart(bool moreBattleFlag = false) {
    totalDamage = 0;
    totalPoint = 0;
    timeUpFlag = false;

    timeLimit = timeLimitSetting;
    timeLimitImage.Initialize(Asset.LoadAllSprite("CommonSprite"));
    timeLimitImage.SetNumber((Int)timeLimit);
    timeProgressing = false;

    if (playingStageNumber == 0 && !isBonusBoss && !moreBattleFlag) {
      // The remaining meters are the full count minus the whole meters already broken, with the
      // fraction truncated. For example, 10 meters, 2500 damage and 1000 per meter gives 10 - 2 =
      // 8.
      hpMeterCount = totalHpMeterCount - (Int)(RaidBoss.selfTeamBossDamage / RaidBoss.currentRaidBossHpAt1Meter);
      hpMeterCountImage.SetNumber(hpMeterCount);
    }

    BattleStartAnimation();
  }

  private void Update() {
    // The animator ticks every frame even while the clock is stopped, so the opening animation and
    // the flicks still play.
    animator.Update(Time.time);

    if (timeProgressing == false) {
      return;
    }

    TimeLimit();

    if (enableBattleProgress == false) {
      return;
    }
  }

  private void TimeLimit() {
    timeLimit -= Time.deltaTime;
    // Adding 1 before truncating rounds the display up. With 9.3 s left it shows 10, with 0.4 s it
    // shows 1, and 0 appears only once time has run out.
    timeLimitImage.SetNumber((Int)(timeLimit + 1));

    if (0 < timeLimit) {
      return;
    }

    // Time is up. Both flags drop, so TimeLimit is no longer called and this branch runs only once
    // per battle.
    timeLimitImage.SetNumber(0);
    _enableBattleProgress = false;
    timeProgressing = false;

    var staminaCount = RaidBoss.GetCurrentStamina();
    // Continue buttons 5, 4 and 3 carry that many stamina icons, and icon i is lit when stamina is
    // at least i. For example, stamina 2 lights icons 1 and 2 on all three buttons. The continue
    // statements skip Stamina_5 on button 4, and Stamina_4 and Stamina_5 on button 3.
    for (var i = 1; i <= 5; i++) {
      timeUpUIObject.transform.Find("ButtonMoreBattle/5/Stamina_" + i).gameObject.SetActive(staminaCount >= i);
      if (4 < i) {
        continue;
      }
      timeUpUIObject.transform.Find("ButtonMoreBattle/4/Stamina_" + i).gameObject.SetActive(staminaCount >= i);
      if (3 < i) {
        continue;
      }
      timeUpUIObject.transform.Find("ButtonMoreBattle/3/Stamina_" + i).gameObject.SetActive(staminaCount >= i);
    }

    AutoSwipe();
    SendBattleResult(
      delegate {
        timeUpUIObject.SetActive(true);
      }
    );
  }

  public static void AddDamage(long addDamage) {
    totalDamage += addDamage;
  }
  public static void AddPoint(Int addPoint) {
    totalPoint += addPoint;
  }

  /// <summary>
  /// Stops the battle, records the current sub-stage as cleared, then moves on. After the last
  /// sub-stage of a stage it goes to sub-stage 1 of the next stage, so stage 2 at ST3, with 3
  /// sub-stages, becomes stage 3 ST1.
  /// </summary>
  public void EnemyDead() {
    _enableBattleProgress = false;
    timeProgressing = false;

    UserData.RaidBoss_SetClearSubStage(RaidBoss.currentRaidBossId, playingStageNumber, playingSubStageNumber);

    playingSubStageNumber++;
    if (RaidBoss.subStageSetting[playingStageNumber].Count < playingSubStageNumber) {
      playingStageNumber++;
      playingSubStageNumber = 1;
    }

    // Past the final stage, the items are swiped at 0.5 s and the result is sent at 0.7 s. The
    // all-clear UI shows once the send succeeds, and the stage numbers sent are the ones already
    // advanced.
    if (RaidBoss.stageName.Count < playingStageNumber) {
      //ステージ終了処理
      AddWaitTask(
        "autoSwipe", 0.5f, null,
        delegate {
          AutoSwipe();
        }
      );
      AddWaitTask(
        "SendBattleResultWait", 0.7f, null,
        delegate {
          SendBattleResult(
            delegate {
              allStageClerObject.SetActive(true);
            }
          );
        }
      );
      return;
    }
  }

  /// <summary>
  /// After 0.5 s the swipe and the send run together. The success callback then resets the defeat
  /// banner's scale and shows the banner with its paper storm and click target.
  /// </summary>
  public void LastBossDead() {
    _enableBattleProgress = false;
    timeProgressing = false;

    AddWaitTask(
      "autoSwipe", 0.5f, null,
      delegate {
        AutoSwipe();
        SendBattleResult(
          delegate {
            gekihaObjectTF.localScale = new Vector3(1f, 1f, 1f);
            gekihaObject.transform.Find("PaperStorm").gameObject.SetActive(true);
            gekihaObject.transform.Find("ClickTaget").gameObject.SetActive(true);
            gekihaObject.SetActive(true);
          }
        );
      }
    );
  }

  /// <summary>
  /// Past the final stage, stage 0 marks the last boss part and nothing more is prepared here.
  /// Otherwise the timer restarts after timeRestartWait and battle progress resumes when the
  /// enemy's appearance finishes, so enableBattleProgress becomes true only after both.
  /// </summary>
  public void NextEnemyReady() {
    if (RaidBoss.stageName.Count < playingStageNumber) {
      playingStageNumber = 0;
      return;
    }

    stageName.text = RaidBoss.stageName[playingStageNumber] + " ST" + playingSubStageNumber;

    backgroundImage.mainTexture = (Asset.Load(RaidBoss.stageBackgroundImageName[playingStageNumber], typeof(Texture2D)) as Texture2D);

    // Cancelling first leaves only one pending timeProgressingWait task.
    TaskCancel("timeProgressingWait");
    AddWaitTask(
      "timeProgressingWait", timeRestartWait, delegate { },
      delegate {
        timeProgressing = true;
      }
    );
    enemyController.Appearance(playingStageNumber, playingSubStageNumber,
      delegate {
        _enableBattleProgress = true;
      }
    );
  }

  /// <summary>
  /// Returns whether the last boss still has meters left. For the bonus boss it is always true.
  /// Otherwise it removes one meter and returns false at 0 or below, so a count of 1 becomes 0 and
  /// returns false.
  /// </summary>
  public Bool HpMeterCountDown() {
    if (isBonusBoss == true) {
      return true;
    }
    hpMeterCount--;
    hpMeterCountImage.SetNumber(hpMeterCount);

    if (hpMeterCount <= 0) {
      return false;
    }
    return true;
  }


  public void AutoSwipe() {
    // Marks time up and schedules each falling object to be flicked off, with a random timing
    // value between 0.1 and 0.5 to stagger them. Inactive fall items and item boxes are skipped,
    // while every flag, medal and gold is flicked. count runs on across all five groups so each
    // animation name is distinct: two items and one flag give Animation1 to Animation3.
    timeUpFlag = true;

    var items = RaidBossFallItemController.GetInstances();
    var count = 0;
    foreach (var controller in items) {
      if (controller.GO.activeSelf == false) {
        continue;
      }
      count++;
      //Value_copyはforeach用
      var Value_copy = controller;
      animator.Add("Animation" + count, UnityEngine.Random.Range(0.1f, 0.5f), 0, 0, 1, com.dornetro.unityLibraries.L2.Animator.Animation.Linear, null, null,
        onFinish: delegate {
          Value_copy.Flic(true);
        }
      );
    }

    var itemBoxs = RaidBossFallItemBoxController.GetInstances();
    foreach (var controller in itemBoxs) {
      if (controller.GO.activeSelf == false) {
        continue;
      }
      count++;
      //Value_copyはforeach用
      var Value_copy = controller;
      animator.Add("Animation" + count, UnityEngine.Random.Range(0.1f, 0.5f), 0, 0, 1, com.dornetro.unityLibraries.L2.Animator.Animation.Linear, null, null,
        onFinish: delegate {
          Value_copy.Flic();
        }
      );
    }

    var flags = RaidBossFallFlagController.GetInstances();
    foreach (var controller in flags) {
      count++;
      //Value_copyはforeach用
      var Value_copy = controller;
      animator.Add("Animation" + count, UnityEngine.Random.Range(0.1f, 0.5f), 0, 0, 1, com.dornetro.unityLibraries.L2.Animator.Animation.Linear, null, null,
        onFinish: delegate {
          Value_copy.Flic(true);
        }
      );
    }
    var medals = RaidBossFallMedalController.GetInstances();
    foreach (var controller in medals) {
      count++;
      //Value_copyはforeach用
      var Value_copy = controller;
      animator.Add("Animation" + count, UnityEngine.Random.Range(0.1f, 0.5f), 0, 0, 1, com.dornetro.unityLibraries.L2.Animator.Animation.Linear, null, null,
        onFinish: delegate {
          Value_copy.Flic(true);
        }
      );
    }
    var golds = RaidBossFallGoldController.GetInstances();
    foreach (var controller in golds) {
      count++;
      //Value_copyはforeach用
      var Value_copy = controller;
      animator.Add("Animation" + count, UnityEngine.Random.Range(0.1f, 0.5f), 0, 0, 1, com.dornetro.unityLibraries.L2.Animator.Animation.Linear, null, null,
        onFinish: delegate {
          Value_copy.Flic(true);
        }
      );
    }
  }

  /// <summary>
  /// With no action given it returns to the RaidBossScene layout; otherwise it only runs the given
  /// action.
  /// </summary>
  public static void BattleEnd(Action successAction = null) {
    if (successAction == null) {
      successAction = delegate {
        Control.ChangeScene("RaidBossScene", "Layout_RaidBoss", false);
      };
    }

    successAction();
  }

  /// <summary>
  /// Sends the points, the current stage and sub-stage and the party's total attack. Damage goes as
  /// 0 once the last boss is dead, so bonus boss hits are not reported as damage. successAction
  /// runs from the send's callback.
  /// </summary>
  private static void SendBattleResult(Action successAction) {
    RaidBoss.SendResult(delegate {
      successAction();
    },
      !RaidBoss.lastBossIsDead ? totalDamage : 0L, totalPoint, playingStageNumber, playingSubStageNumber, RaidBossGirlManager.GetAllPartyMemberTotalAttack()
    );
  }

  /// <summary>
  /// The text starts flat (y scale 0) and opaque, and every other animation is cleared. It then
  /// grows to height 100, swells from 100 to 10000 and fades out. When the swell finishes, the text
  /// is hidden, both battle flags are set so the countdown begins, and the boss music starts.
  /// </summary>
  private void BattleStartAnimation() {
    battleStartTextTF.localScale = new Vector3(100f, 0f, 100f);
    battleStartText = battleStartTextTF.GetComponent<SpriteRenderer>();
    battleStartText.color = new Color(1f, 1f, 1f, 1f);

    battleStartObject.SetActive(true);
    animator.AllClear();
    animator.Add("BattleStart", 0.5f, 0.3f, 0f, 100f, com.dornetro.unityLibraries.L2.Animator.Animation.Linear, null, null,
      onUpdate: delegate (float r) {
        battleStartTextTF.localScale = new Vector3(100f, r, 100f);
      }
    );
    animator.Add("BattleStart", 0.5f, 0.6f, 100f, 10000f, com.dornetro.unityLibraries.L2.Animator.Animation.QuadraticIn, null, null,
      onUpdate: delegate (float r) {
        battleStartTextTF.localScale = new Vector3(r, r, r);
      }
      , onFinish: delegate {
        battleStartObject.SetActive(false);

        _enableBattleProgress = true;
        timeProgressing = true;

        Sound.PlayBGM("BGM_Boss", 0.4f);
      }
    );
    animator.Add("BattleStartAlpha", 0.5f, 1.4f, 1f, 0f, com.dornetro.unityLibraries.L2.Animator.Animation.QuadraticIn, null, null,
      onUpdate: delegate (float r) {
        battleStartText.color = new Color(1f, 1f, 1f, r);
      }
    );
  }
}
