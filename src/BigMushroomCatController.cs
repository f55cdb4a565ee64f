/*
 * Plays an endless, randomly chosen sprite loop for one big mushroom cat. Initialize stores the
 * image name, takes a SpriteManager from a Resources prefab and calls SetAnimation. SetAnimation
 * queues frame-change callbacks on an Animator, and Update drives that Animator with Time.time.
 * The last entry of each cycle calls SetAnimation again, so every cycle picks a new variant.
 */
using UnityEngine;
using System;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class BigMushroomCatController : MonoBehaviour {
    private Animator animator = new Animator();
    private SpriteManager spriteManager;
    private SpriteRenderer SR;

    private string imageName;
    /// <summary>
    /// Frame counts for the "_2_" variant. imageName must be one of these keys, or that branch
    /// throws KeyNotFoundException.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, int> animationFrameCount = new System.Collections.Generic.Dictionary<string, int>()
    {
        {"mushroom", 4},
        {"bamboo", 6 },
        {"vip", 6 },
    };


    public void Initialize(string setImageName)
    {
        imageName = setImageName;
        spriteManager = (Resources.Load("Scenes/FarmScene/Image/BigMashroom/BigMushroomSprite_1_Prefab") as GameObject).GetComponent<SpriteManager>();
        SR = GetComponent<SpriteRenderer>();
        SetAnimation();
    }
    public void Update()
	{
		animator.Update(Time.time);
    }

    private void SetAnimation()
    {
        // Range(0, 2) on ints returns 0 or 1, so each cycle has an even chance of either variant.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            SR.sprite = spriteManager.GetSprite(imageName + "_2_1");
            // For "mushroom" this is 2 × 4 = 8 entries of 0.2, showing mushroom_2_1 to
            // mushroom_2_4 twice. Then one entry goes back to frame 1 and one random 2–5 pause
            // restarts the cycle.
            for (int i = 1; i <= 2; i++)
            {
                for (int j = 1; j <= animationFrameCount[imageName]; j++)
                {
                    // All iterations share the for variable, so each lambda captures its own copy
                    // to show the right frame.
                    int j_copy = j;
                    animator.Add("Animation", 0.2f, 0, 0, 0, Animator.Animation.Linear, null,null,null, () =>
                    {
                        SR.sprite = spriteManager.GetSprite(imageName + "_2_"+ j_copy);
                    });
                }
            }
            animator.Add("Animation", 0.2f, 0, 0, 0, Animator.Animation.Linear, null, null, null, () =>
            {
                SR.sprite = spriteManager.GetSprite(imageName+"_2_1");
            });
            animator.Add("Animation", UnityEngine.Random.Range(2.0f, 5.0f), 0, 0, 0, Animator.Animation.Linear, null, null, null, () =>
            {
                SetAnimation();
            });
        }
        else
        {
            SR.sprite = spriteManager.GetSprite(imageName + "_1_1");
            // Same shape with a fixed two frames: "_1_1" and "_1_2" twice, then back to "_1_1".
            for (int i = 1; i <= 2; i++)
            {
                for (int j = 1; j <= 2; j++)
                {
                    int j_copy = j;
                    animator.Add("Animation", 0.2f, 0, 0, 0, Animator.Animation.Linear, null, null, null, () =>
                    {
                        SR.sprite = spriteManager.GetSprite(imageName + "_1_" + j_copy);
                    });
                }
            }
            animator.Add("Animation", 0.2f, 0, 0, 0, Animator.Animation.Linear, null, null, null, () =>
            {
                SR.sprite = spriteManager.GetSprite(imageName + "_1_1");
            });
            animator.Add("Animation", UnityEngine.Random.Range(2.0f, 5.0f), 0, 0, 0, Animator.Animation.Linear, null, null, null, () =>
            {
                SetAnimation();
            });
        }
    }
}
