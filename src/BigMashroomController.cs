/*
 * Shows a big mushroom on the farm with a grow-in effect and pays gold when it is harvested. Awake
 * caches the child renderers and transforms, loads the shared sprite manager once, and hides the
 * object. GrowUp loads settings by id, resets the sprite, and either shows it at once or queues
 * smoke puffs and squash-and-stretch scaling on the L2 animator. Harvest waits a random moment,
 * then HarvestStep2 queues a puff-up, a jump, smoke, and a payout step. Update only drives the
 * animator while animatorEnable is set, and the object only runs Update while it is active.
 */
using UnityEngine;
using com.dornetro.unityLibraries;
using static com.dornetro.unityLibraries.L2;
using static com.dornetro.unityLibraries.L2.LGS;
using System;
using static com.dornetro.unityLibraries.L2.Unity5;
using L2 = com.dornetro.unityLibraries.L2;

public class BigMashroomController : L2_MonoBehaviour
{
    /// <summary>
    /// Static and shared by every instance; Awake loads it only while it is still null, so the
    /// sprite prefab is loaded once and reused by later instances.
    /// </summary>
    static SpriteManager spriteManager;

    Transform parentTF;
    public int selfNumber;

    public GameObject GO;
    Transform TF;

    SpriteRenderer mashroomSR;
    SpriteRenderer shadowSR;
    Transform mashroomTF;

    /// <summary>
    /// Set by GrowUp and read again in HarvestStep2 for the reward and coin count, so a harvest
    /// depends on an earlier GrowUp; the active-object guard in Harvest covers this because only
    /// GrowUp activates the object.
    /// </summary>
    BigMashroomSetting.BigMashroomSettingBase realBigMashroomData;

    SpriteRenderer[] smokeSR;
    GameObject[] smokeGO;
    Transform[] smokeTF;

    // 生成中フラグ
    bool animatorEnable = false;

    /// <summary>
    /// Reward from the latest harvest: the magnification times the farm level's bigMashroomBase,
    /// truncated to a whole number by the long cast.
    /// </summary>
    long getGold_temp;

    // animateするやつ
    L2.Animator animator = new L2.Animator();

    public void Awake()
    {
        // 参照系
        GO = gameObject;
        TF = transform;

        // 画像ファイル参照系
        mashroomTF = TF.Find("Image");
        mashroomSR = mashroomTF.GetComponent<SpriteRenderer>();
        shadowSR = TF.Find("Shadow").GetComponent<SpriteRenderer>();
        if (spriteManager == null)
        {
            // でっかい本体
            spriteManager = (Resources.Load("Scenes/FarmScene/Image/BigMashroom/BigMushroomSprite_1_Prefab") as GameObject).GetComponent<SpriteManager>();
        }

        parentTF = TF.parent;

        // 煙
        smokeSR = new SpriteRenderer[4];
        smokeGO = new GameObject[4];
        smokeTF = new Transform[4];
        // Children named Smoke_1 to Smoke_4 fill indexes 0 to 3 of the three parallel smoke
        // arrays.
        for (int i = 0; i < 4; i++)
        {
            smokeTF[i] = TF.Find("Smoke_" + (i + 1));
            smokeGO[i] = smokeTF[i].gameObject;
            smokeSR[i] = smokeTF[i].GetComponent<SpriteRenderer>();
        }

        // 非表示
        GO.SetActive(false);
    }

    public void Update()
    {
        // The animator only advances while animatorEnable is set, and it is given the absolute
        // game time from Time.time rather than a per-frame delta.
        if (animatorEnable)
        {
            animator.Update(UnityEngine.Time.time);
        }
    }

    /// <summary>ビッグマッシュルーム生成(表示)</summary>
    public void GrowUp(int bigMashroomId, bool directFlag = false)
    {
        // The settings chosen here pick the sprite now and decide the reward and the coin count at
        // harvest time.
        realBigMashroomData = BigMashroomSetting.GetRealBigMashroomData(bigMashroomId);

        // 表示系
        mashroomSR.sprite = spriteManager.GetSprite(realBigMashroomData.imageFileName);
        // Full alpha is restored because HarvestStep2 fades the sprite and shadow to 0, and
        // Harvest ignores a mushroom whose sprite alpha is 0. This reset makes it harvestable
        // again; the shadow returns at 0.3 alpha.
        mashroomSR.color = new Color(1, 1, 1, 1);
        shadowSR.color = new Color(1, 1, 1, 0.3f);

        // 向きをランダムに
        mashroomTF.eulerAngles = new Vector3(0, UnityEngine.Random.Range(0, 2) * 180, 0);
        // Random.Range with int arguments excludes its maximum, so the Y rotation is 0 or 180
        // degrees, which mirrors the sprite left or right at random.
        mashroomTF.localPosition = new Vector3(0, 0, -1);

        // 本当に直接表示する場合
        if (directFlag == true)
        {
            // The direct path skips the smoke and grow effects, leaves animatorEnable untouched,
            // and keeps whatever local scale the transform already had.
            GO.SetActive(true);
            return;
        }

        // 出現する際のエフェクト
        this.animator.AllClear();
        // Queued entries, such as an unfinished harvest, are dropped before the appearance effect
        // is queued.
        this.animatorEnable = true;

        // エフェクト
        animator.Add("smoke0", 1.2f, 0, 0, 1, L2.Animator.Animation.QuadraticOut, null, () =>
        {
            // 煙出現
            smokeTF[0].localPosition = new Vector3(0, 70, -2);
            // Each puff starts opaque at (0, 70). As r eases from 0 to 1, it fades out and drifts:
            // puff 0 ends at (120, 190), puff 1 at (-120, 190), and puff 2 at (-60, 310).
            smokeSR[0].color = new Color(1, 1, 1, 1);
            smokeGO[0].SetActive(true);
        }, (r) =>
        {
            // 昇華しながら消える
            smokeSR[0].color = new Color(1, 1, 1, 1 - r);
            smokeTF[0].localPosition = new Vector3(0 + r * 120, 70 + r * 120, -2);
        }, () =>
        {
            smokeGO[0].SetActive(false);
        });

        animator.Add("smoke1", 1.2f, 0, 0, 1, L2.Animator.Animation.QuadraticOut, null, () =>
        {
            // 煙出現
            smokeTF[1].localPosition = new Vector3(0, 70, -2);
            smokeSR[1].color = new Color(1, 1, 1, 1);
            smokeGO[1].SetActive(true);
        }, (r) =>
        {
            // 昇華しながら消える
            smokeSR[1].color = new Color(1, 1, 1, 1 - r);
            smokeTF[1].localPosition = new Vector3(0 - r * 120, 70 + r * 120, -2);
        }, () =>
        {
            smokeGO[1].SetActive(false);
        });

        animator.Add("smoke2", 1.2f, 0, 0, 1, L2.Animator.Animation.QuadraticOut, null, () =>
        {
            // 煙出現
            smokeTF[2].localPosition = new Vector3(0, 70, -2);
            smokeSR[2].color = new Color(1, 1, 1, 1);
            smokeGO[2].SetActive(true);
        }, (r) =>
        {
            // 昇華しながら消える
            smokeSR[2].color = new Color(1, 1, 1, 1 - r);
            smokeTF[2].localPosition = new Vector3(0 - r * 60, 70 + r * 240, -2);
        }, () =>
        {
            smokeGO[2].SetActive(false);

            // On this path, only smoke2's completion clears animatorEnable, so Update stops
            // advancing the animator once that puff has ended.
            this.animatorEnable = false;
        });

        // 本体にアニメーション
        mashroomTF.localScale = new Vector3(100, 20, 100);

        // y
        animator.Add("MashroomGrowY", 0.21f, 0, 20, 120, L2.Animator.Animation.Linear, null, null, (r) =>
        {
            // Scale is on a 100 base here, with height starting at 20. The five MashroomGrowY
            // steps run 20→120→90→100→95→100 over 0.21, 0.14, 0.07, 0.07 and 0.07 s, an overshoot
            // that settles at 100. Each step keeps the current width and forces z to 100.
            mashroomTF.localScale = new Vector3(mashroomTF.localScale.x, r, 100);
        }, null);

        animator.Add("MashroomGrowY", 0.14f, 0, 120, 90, L2.Animator.Animation.Linear, null, null, (r) =>
        {
            mashroomTF.localScale = new Vector3(mashroomTF.localScale.x, r, 100);
        }, null);

        animator.Add("MashroomGrowY", 0.07f, 0, 90, 100, L2.Animator.Animation.Linear, null, null, (r) =>
        {
            mashroomTF.localScale = new Vector3(mashroomTF.localScale.x, r, 100);
        }, null);

        animator.Add("MashroomGrowY", 0.07f, 0, 100, 95, L2.Animator.Animation.Linear, null, null, (r) =>
        {
            mashroomTF.localScale = new Vector3(mashroomTF.localScale.x, r, 100);
        }, null);

        animator.Add("MashroomGrowY", 0.07f, 0, 95, 100, L2.Animator.Animation.Linear, null, null, (r) =>
        {
            mashroomTF.localScale = new Vector3(mashroomTF.localScale.x, r, 100);
        }, null);

        // x
        animator.Add("MashroomGrowX", 0.21f, 0, 100, 80, L2.Animator.Animation.Linear, null, null, (r) =>
        {
            // The MashroomGrowX steps change the width alongside the height steps, first narrowing
            // 100→80 while the height shoots up, then widening to 110 as the height drops back.
            mashroomTF.localScale = new Vector3(r, mashroomTF.localScale.y, 100);
        }, null);

        animator.Add("MashroomGrowX", 0.14f, 0, 80, 110, L2.Animator.Animation.Linear, null, null, (r) =>
        {
            mashroomTF.localScale = new Vector3(r, mashroomTF.localScale.y, 100);
        }, null);

        animator.Add("MashroomGrowX", 0.07f, 0, 110, 100, L2.Animator.Animation.Linear, null, null, (r) =>
        {
            mashroomTF.localScale = new Vector3(r, mashroomTF.localScale.y, 100);
        }, null);

        animator.Add("MashroomGrowX", 0.07f, 0, 100, 105, L2.Animator.Animation.Linear, null, null, (r) =>
        {
            mashroomTF.localScale = new Vector3(r, mashroomTF.localScale.y, 100);
        }, null);

        animator.Add("MashroomGrowX", 0.07f, 0, 110, 100, L2.Animator.Animation.Linear, null, null, (r) =>
        {
            mashroomTF.localScale = new Vector3(r, mashroomTF.localScale.y, 100);
        }, () =>
        {
        });

        // Activating the object lets Unity call Update, and that is what starts the queued effects
        // running.
        GO.SetActive(true);
    }

    /// <summary>収穫です!</summary>
    public void Harvest()
    {
        // Ignores the call for a hidden or already paid-out mushroom, so a harvest cannot pay twice.
        if (!GO.activeSelf || mashroomSR.color.a == 0)
        {
            return;
        }

        // エフェクト
        this.animator.AllClear();
        // The rest of the appearance effect is cleared so it cannot mix with the harvest.
        // animatorEnable is set again because the appearance's last puff may already have cleared
        // it.
        this.animatorEnable = true;

        // ランダムで待ってから収穫
        animator.Add("Harvest", UnityEngine.Random.Range(0.0f, 0.7f), 0, 0, 0, L2.Animator.Animation.Linear, null, null, null, () =>
        {
            // This step waits a random 0 to 0.7 s without changing any value, and its completion
            // starts HarvestStep2, so mushrooms harvested together begin at different moments.
            HarvestStep2();
        });
    }

    /// <summary>収穫2</summary>
    void HarvestStep2()
    {
        // 丸くなる
        animator.Add("HarvestHeight", 0.5f, 0, 100, 150, L2.Animator.Animation.Linear, null, null, (r) =>
        {
            // Height rises 100→150 over 0.5 s while width falls 100→70. The second step of each
            // pair has a 0.3 s delay and returns the size to 100 in 0.1 s, so the mushroom puffs
            // up before it jumps.
            mashroomTF.localScale = new Vector3(mashroomTF.localScale.x, r, 100);
        }, null);
        animator.Add("HarvestHeight", 0.1f, 0.3f, 150, 100, L2.Animator.Animation.Linear, null, null, (r) =>
        {
            mashroomTF.localScale = new Vector3(mashroomTF.localScale.x, r, 100);
        }, null);

        animator.Add("HarvestWidth", 0.5f, 0, 100, 70, L2.Animator.Animation.Linear, null, null, (r) =>
        {
            mashroomTF.localScale = new Vector3(r, mashroomTF.localScale.y, 100);
        }, null);
        animator.Add("HarvestWidth", 0.1f, 0.3f, 70, 100, L2.Animator.Animation.Linear, null, null, (r) =>
        {
            mashroomTF.localScale = new Vector3(r, mashroomTF.localScale.y, 100);
        }, null);

        // 本体飛ばす
        animator.Add("HarvestY", 0.1f, 0.8f, 0, 90, L2.Animator.Animation.Linear, null, null, (r) =>
        {
            // After a 0.8 s delay, the body moves from y 0 to 90 in 0.1 s. The harvest smoke,
            // delayed 0.9 s, starts at that height.
            mashroomTF.localPosition = new Vector3(0, r, -1);
        }, null);

        // 同時に煙を出す
        animator.Add("smoke0", 1.2f, 0.9f, 0, 1, L2.Animator.Animation.QuadraticOut, null, () =>
        {
            // 煙出現
            smokeTF[0].localPosition = new Vector3(0, 90, -2);
            // The puff paths match the appearance effect but are shifted up 20, starting at y 90
            // and ending at y 210 or 330.
            smokeSR[0].color = new Color(1, 1, 1, 1);
            smokeGO[0].SetActive(true);
        }, (r) =>
        {
            // 昇華しながら消える
            smokeSR[0].color = new Color(1, 1, 1, 1 - r);
            smokeTF[0].localPosition = new Vector3(0 + r * 120, 90 + r * 120, -2);
        }, () =>
        {
            smokeGO[0].SetActive(false);
        });

        animator.Add("smoke1", 1.2f, 0.9f, 0, 1, L2.Animator.Animation.QuadraticOut, null, () =>
        {
            // 煙出現
            smokeTF[1].localPosition = new Vector3(0, 90, -2);
            smokeSR[1].color = new Color(1, 1, 1, 1);
            smokeGO[1].SetActive(true);
        }, (r) =>
        {
            // 昇華しながら消える
            smokeSR[1].color = new Color(1, 1, 1, 1 - r);
            smokeTF[1].localPosition = new Vector3(0 - r * 120, 90 + r * 120, -2);
        }, () =>
        {
            smokeGO[1].SetActive(false);
        });

        animator.Add("smoke2", 1.2f, 0.9f, 0, 1, L2.Animator.Animation.QuadraticOut, null, () =>
        {
            // 煙出現
            smokeTF[2].localPosition = new Vector3(0, 90, -2);
            smokeSR[2].color = new Color(1, 1, 1, 1);
            smokeGO[2].SetActive(true);
        }, (r) =>
        {
            // 昇華しながら消える
            smokeSR[2].color = new Color(1, 1, 1, 1 - r);
            smokeTF[2].localPosition = new Vector3(0 - r * 60, 90 + r * 240, -2);
        }, () =>
        {
            smokeGO[2].SetActive(false);
        });

        // Control changes no value. Its start callback, after a 0.9 s delay, hides the sprites and
        // pays out, and its completion 1.5 s later deactivates the object.
        animator.Add("Control", 1.5f, 0.9f, 0, 0, L2.Animator.Animation.Linear, null, () =>
        {
            // 透明に
            mashroomSR.color = new Color(1, 1, 1, 0);
            // Sprite alpha is set to 0 before the gold is granted, and that zero alpha is what the
            // guard in Harvest checks.
            shadowSR.color = new Color(1, 1, 1, 0);

            // 収穫！
            L2.Sound.PlaySE(L2.Asset.Load("SE_Punyo", typeof(AudioClip)) as AudioClip, 9, 0.4f);

            // 報酬
            getGold_temp = (long)(realBigMashroomData.getGoldMagnification * Layout_Farm.farmLevelSetting.bigMashroomBase);
            // Example: a magnification of 1.5 with a bigMashroomBase of 101 gives 151.5, which the
            // cast truncates to 151. The same amount is then logged under "BigMushroom".
            UserData.UpGoldCount(getGold_temp);
            // The coin effect recomputes the same amount and spawns flyingCoinCount coins. They
            // appear at the screen point of the parent plus own local position, offset by the
            // mushroom's current local scale.
            UserData.UpGoldLogCount("BigMushroom", getGold_temp);

            // 金色コインを飛ばす
            Layout_Farm.flyingCoinController.SetNewCoinsWithCoinGroupId(realBigMashroomData.flyingCoinCount, (long)(realBigMashroomData.getGoldMagnification * Layout_Farm.farmLevelSetting.bigMashroomBase), FarmManager.GetScreenPosition(parentTF.localPosition.x + TF.localPosition.x + mashroomTF.localScale.x, parentTF.localPosition.y + TF.localPosition.y + mashroomTF.localScale.y));
        }, null, () =>
        {
            // Deactivation stops Update, and the object waits hidden for the next GrowUp.
            GO.SetActive(false);
        });

    }
}
