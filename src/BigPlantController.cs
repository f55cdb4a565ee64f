/*
 * Runs one big plant on a middle soil slot whose index comes from the object's name. Reset reads
 * the slot's seed from UserData, replaces the child prefab, and arms an immediate growth check.
 * Update re-evaluates the stage from Unix time once per 10 frames, toggling GrowImage1 to
 * GrowImage3 until the final stage makes the plant harvestable. A click shows the remaining time
 * or harvests. Harvest pays gold, restarts growth, animates the image, and clears the slot if the
 * plant has outlived deadTimeSecond.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2.LGS;
using System;
using static com.dornetro.unityLibraries.L2;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2.Unity5;
using L2 = com.dornetro.unityLibraries.L2;
using LGS = com.dornetro.unityLibraries.L2.LGS;

public class BigPlantController : MonoBehaviour
{
    /// <summary>
    /// Awake parses this from the last '_'-separated part of the object name, so "BigPlant_2" gives
    /// 2. It keys the FarmManager registration and every middle-soil UserData call, and int.Parse
    /// throws if that part is not a number.
    /// </summary>
    int selfNumber;

    string seedId;

    Transform prefabParentTF;
    Transform prefabTF;

    public GameObject GO;
    public Transform TF;

    RestTimeController restTimeController;

    L2.Animator animator = new L2.Animator();

    SpriteRenderer[] plantImageSprite = new SpriteRenderer[4];

    FarmSetting.BigPlantSettingBase bigPlantSetting;

    bool isSeedPlanting;

    // phase3画像のTF
    Transform plantImage3Transform;

    // 収穫可能か
    bool isEnableHarvest = false;

    // 収穫アニメーション中
    bool harvestAnimating;

    /// <summary>フレームあたりのスキップ数</summary>
    int frameSkip;

    /// <summary>スキップ周期</summary>
    int frameSkipCycle = 10;

    // 計算用
    int nowTime;

    int growStartTime;

    float timeGap;

    int nowGrowStatus;

    /// <summary>
    /// The last applied stage starts at -1, and Reset sets it to 0. GrowUp only touches the images
    /// when the computed stage differs from this value.
    /// </summary>
    int beforGrowStatus = -1;

    // COIN出現用transform
    Vector3 screenPosition;

    public void Awake()
    {
        string[] names = name.Split('_');
        selfNumber = int.Parse(names[names.Length - 1]);

        GO = gameObject;
        TF = transform;

        prefabParentTF = TF.Find("PrefabParent");

        // Managerに登録
        FarmManager.SetBigPlantContoller(selfNumber, this);

        restTimeController = TF.Find("RestTime").GetComponent<RestTimeController>();
    }

    /// <summary>
    /// Adds a UIDragScrollView tied to the farm layout's scroll view, so a drag that starts on this
    /// plant scrolls the farm.
    /// </summary>
    public void Initialize()
    {
        // ドラッグ移動に付随
        gameObject.AddComponent<UIDragScrollView>().scrollView = Layout_Farm.uIDragScrollView.scrollView;
    }

    public void Reset()
    {
        // An empty seed id leaves the slot unloaded; only a planted slot loads settings and a
        // prefab.
        seedId = UserData.Farm_GetMiddleSoilSeedId(selfNumber);

        if (seedId != string.Empty)
        {
            isSeedPlanting = true;
            bigPlantSetting = FarmSetting.bigPlantSettings[seedId];

            List<GameObject> destroyList = new List<GameObject>();

            // Every existing child of PrefabParent is gathered and destroyed, leaving only the
            // prefab for the current seed.
            int count = prefabParentTF.childCount;
            for (var i = 0; i < count; i = i + 1)
            {
                destroyList.Add(prefabParentTF.GetChild(i).gameObject);
            }
            foreach (var deleteGameObject_loopVar in destroyList)
            {
                Destroy(deleteGameObject_loopVar);
            }

            // The seed id must match a prefab name under Scenes/FarmScene/Prefab/BigPlant.
            GameObject instantiatedGameObject = (GameObject)Instantiate(Resources.Load("Scenes/FarmScene/Prefab/BigPlant/" + seedId));

            prefabTF = instantiatedGameObject.transform;
            prefabTF.parent = prefabParentTF;
            prefabTF.localScale = new Vector3(1, 1, 1);
            prefabTF.localPosition = new Vector3(0, 0, 0);

            // 初期化
            plantImage3Transform = prefabTF.Find("GrowImage3");
            // Only GrowImage3/Image_1 is cached: Harvest fades it, and GrowUp restores its alpha.
            plantImageSprite[0] = prefabTF.Find("GrowImage3/Image_1").GetComponent<SpriteRenderer>();
            isEnableHarvest = false;
            // Stage 0 becomes the baseline. frameSkip is set far above the cycle so that the next
            // Update runs GrowUp at once instead of waiting 10 frames.
            beforGrowStatus = 0;

            // 即時実行させる
            frameSkip = 10000;
        }

        restTimeController.GO.SetActive(false);
    }

    public void Update()
    {
        if (isSeedPlanting == false)
        {
            return;
        }

        // The harvest animation advances every frame with absolute Time.time, outside the
        // frame-skip cycle.
        if (harvestAnimating == true)
        {
            animator.Update(UnityEngine.Time.time);
        }

        // frameSkip counts 1 to 9 and returns early. On the 10th frame it resets to 0 and growth
        // is checked, so GrowUp runs once every 10 frames.
        frameSkip = frameSkip + 1;

        if (frameSkip < frameSkipCycle)
        {
            return;
        }

        frameSkip = 0;

        // Once the plant is harvestable, growth checks stop until Harvest clears isEnableHarvest.
        if (isEnableHarvest == false)
        {
            GrowUp();
        }

    }

    public void OnClick()
    {
        if (isSeedPlanting == false)
        {
            return;
        }

        // Before harvest, a click shows the finish time as the grow start time plus
        // growFinishTime; for example, a start of 1000 with 600 gives 1600.
        if (isEnableHarvest == false)
        {
            // 発芽にかかる時間を次クリックまで利用
            restTimeController.SetFinishTimeAndView(((int)bigPlantSetting.growFinishTime) + UserData.Farm_GetMiddleSoilGrowStartTime(selfNumber), seedId);
        }
        else
        {
            // 収穫
            Harvest();
        }
    }

    void GrowUp()
    {
        if (isEnableHarvest == true)
        {
            return;
        }

        // 収穫中なら
        if (harvestAnimating == true)
        {
            return;
        }

        // 画像変化
        nowTime = LGS.Time.GetUnixTime();

        growStartTime = UserData.Farm_GetMiddleSoilGrowStartTime(selfNumber);

        // timeGap is a float, so the stage division below is done in floating point rather than
        // integer arithmetic.
        timeGap = nowTime - growStartTime;

        // MAXまでならMAXにする
        if (timeGap >= bigPlantSetting.growFinishTime)
        {
            // At or past growFinishTime the stage is capped at growCount, which then marks the
            // plant harvestable.
            nowGrowStatus = bigPlantSetting.growCount;
        }
        else
        {
            // Stage formula from elapsed time; e.g. gap 50, finish 100, growCount 3 gives
            // (int)(50/100*3) = 1.
            nowGrowStatus = (int)(timeGap / bigPlantSetting.growFinishTime * bigPlantSetting.growCount);
        }

        // 変化量なし確認
        if (beforGrowStatus == nowGrowStatus)
        {
            return;
        }
        beforGrowStatus = nowGrowStatus;

        // 最終段階なら収穫可能にする
        if (beforGrowStatus == bigPlantSetting.growCount)
        {
            isEnableHarvest = true;
        }

        // 変更
        if (nowGrowStatus <= 1)
        {
            // レベル1の状態
            prefabTF.Find("GrowImage1").gameObject.SetActive(true);
            // Stages 0 and 1 both show GrowImage1; stage 2 shows GrowImage2, and stage 3 shows
            // GrowImage3.
            prefabTF.Find("GrowImage2").gameObject.SetActive(false);
            prefabTF.Find("GrowImage3").gameObject.SetActive(false);
        }
        else
        {
            prefabTF.Find("GrowImage1").gameObject.SetActive(false);
            prefabTF.Find("GrowImage2").gameObject.SetActive(nowGrowStatus == 2);
            prefabTF.Find("GrowImage3").gameObject.SetActive(nowGrowStatus == 3);

            // 画像戻し
            plantImageSprite[0].color = new Color(1, 1, 1, 255 / 255f);
            // Undoes Harvest's fade, 200-unit lift and 1.7x scale on GrowImage3, so the image is
            // back to normal when it is shown again.
            plantImage3Transform.localPosition = new Vector3(0, 0, 0);
            plantImage3Transform.localScale = new Vector3(100 / 100f, 100 / 100f, 100 / 100f);
        }
    }

    public void Harvest()
    {
        // 収穫可能でないなら何もしない
        if (isEnableHarvest == false)
        {
            return;
        }

        // 収穫の SEを再生
        Sound.PlaySE_PlantHarvest("SE_PlantHarvest");

        // Clearing the flag first makes further clicks do nothing. Resetting the start time to now
        // restarts growth, so the next check computes a new low stage and swaps the images.
        isEnableHarvest = false;

        // 収穫したことを UserDataに反映
        UserData.Farm_SetMiddleSoilGrowStartTime(selfNumber, LGS.Time.GetUnixTime());

        // 収穫 画像アニメーション
        screenPosition = FarmManager.GetScreenPosition(TF.localPosition.x, TF.localPosition.y);

        // 小判を増やす
        UserData.UpGoldCount((long)(Layout_Farm.farmLevelSetting.bigPlantGoldBase * bigPlantSetting.getGoldMagnification));

        // 収穫 コインアニメーション
        Layout_Farm.flyingCoinController.SetNewCoinsWithCoinGroupId(bigPlantSetting.flyingCoinCount, (long)(Layout_Farm.farmLevelSetting.bigPlantGoldBase * bigPlantSetting.getGoldMagnification), screenPosition);

        // Setting the flag lets Update advance the animator, and GrowUp stays blocked until the
        // fade's completion clears it. The gold granted above is bigPlantGoldBase times the
        // magnification, truncated by the long cast.
        harvestAnimating = true;
        animator.Add("HarvestAlpha", 0.4f, 0, 1, 0, L2.Animator.Animation.Linear, null, null, (r) =>
        {
            plantImageSprite[0].color = new Color(1, 1, 1, r);
        }, () =>
        {
            // The slot's seed is cleared, growth stops and the prefab is destroyed only when the
            // current time is past the plant's set time plus deadTimeSecond. Otherwise the plant
            // regrows.
            harvestAnimating = false;

            // 期限切れかチェック
            if (LGS.Time.GetUnixTime() > UserData.Farm_GetMiddleSoilSetTime(selfNumber) + bigPlantSetting.deadTimeSecond)
            {
                UserData.Farm_SetMiddleSoilSeedId(selfNumber, string.Empty);
                isSeedPlanting = false;
                GameObject.Destroy(prefabTF.gameObject);
            }
        });

        animator.Add("Harvest", 0.4f, 0, 0, 1, L2.Animator.Animation.Linear, null, null, (r) =>
        {
            // r runs from 0 to 1 over 0.4 s. At r 0.5 the image is 100 up and scaled 1.35, and it
            // ends 200 up at 1.7.
            plantImage3Transform.localPosition = new Vector3(0, r * 200, 0);

            plantImage3Transform.localScale = new Vector3(100 / 100f + r * 70 / 100f, 100 / 100f + r * 70 / 100f, 100 / 100f + r * 70 / 100f);
        }, null);
    }

}
