/*
 * Plays an endlessly repeating frame animation on this object's SpriteRenderer, using sprites from
 * the farm's common sprite prefab. Awake loads the sprite manager and queues the first round, and
 * Update advances the animator with Time.time every frame. Each round picks one of two frame sets
 * at random and ends by queueing the next round.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using L2 = com.dornetro.unityLibraries.L2;

public class BigPlantManageCatController : MonoBehaviour
{
    SpriteManager spriteManager;

    SpriteRenderer SR;
    L2.Animator animator = new L2.Animator();

    public void Awake()
    {
        spriteManager = (Resources.Load("Scenes/FarmScene/Image/Common/FarmCommonSprite_Prefab") as GameObject).GetComponent<SpriteManager>();

        SR = GetComponent<SpriteRenderer>();

        SetAnimation();
    }

    public void Update()
    {
        animator.Update(UnityEngine.Time.time);
    }

    void SetAnimation()
    {
        // 種の数字１のアニメーション
        if (Random.Range(0, 2) == 0)
        {
            SR.sprite = spriteManager.GetSprite("seed_1_1");

            // Two passes over frames 1 to 6 give twelve 0.2 s steps, followed by one step back to
            // frame 1.
            for (int i = 1; i <= 2; i++)
            {
                for (int j = 1; j <= 6; j++)
                {
                    // A C# for loop shares one j across iterations, so each closure captures
                    // copy_j. Without it, every step would read j after the loop ends, 7, and
                    // request seed_1_7.
                    int copy_j = j;
                    animator.Add("Animation", 0.2f, 0, 0, 0, L2.Animator.Animation.Linear, null, null, null, () =>
                    {
                        SR.sprite = spriteManager.GetSprite("seed_1_" + copy_j);
                    });
                }
            }

            animator.Add("Animation", 0.2f, 0, 0, 0, L2.Animator.Animation.Linear, null, null, null, () =>
            {
                SR.sprite = spriteManager.GetSprite("seed_1_1");
            });

            animator.Add("Animation", Random.Range(2f, 5f), 0, 0, 0, L2.Animator.Animation.Linear, null, null, null, () =>
            {
                // A random 2 to 5 s pause ends by calling SetAnimation again, which queues the
                // next round, so the cycle never stops while Update runs.
                SetAnimation();
            });
        }
        else
        {

            SR.sprite = spriteManager.GetSprite("seed_2_1");

            // This frame set has only frames 1 and 2, so two passes give four steps.
            for (int i = 1; i <= 2; i++)
            {
                for (int j = 1; j <= 2; j++)
                {
                    int copy_j = j;
                    animator.Add("Animation", 0.2f, 0, 0, 0, L2.Animator.Animation.Linear, null, null, null, () =>
                    {
                        SR.sprite = spriteManager.GetSprite("seed_2_" + copy_j);
                    });
                }
            }

            animator.Add("Animation", 0.2f, 0, 0, 0, L2.Animator.Animation.Linear, null, null, null, () =>
            {
                SR.sprite = spriteManager.GetSprite("seed_2_1");
            });

            animator.Add("Animation", Random.Range(2f, 5f), 0, 0, 0, L2.Animator.Animation.Linear, null, null, null, () =>
            {
                SetAnimation();
            });
        }
    }
}
