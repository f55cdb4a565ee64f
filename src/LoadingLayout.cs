/*
 * Shows a loading layout with a two-frame captain animation and leaves the loading scene after at
 * least half a second. OnActiveLayout resets the timer and starts the animation. Each Loop
 * advances the animator and counts the timer down.
 */
using UnityEngine;

using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;


public class LoadingLayout : L2_LayoutController {

    public override void Initialize() {
        isFirstLayout = true;
    }

    static float forceMinimumWait = 0.5f;

    static float forceWaiting;

    Animator animator = new Animator();


    public override void OnActiveLayout() {
        forceWaiting = forceMinimumWait;

        SetCaptainWarking();
    }

    public override void Loop() {
        animator.Update(Time.time);

        forceWaiting -= Time.deltaTime;
        if(forceWaiting > 0F)return;
        // A large value keeps the countdown from reaching zero on the following frames, so the
        // scene change is not requested again every frame.
        forceWaiting = 100F;

        Control.ChangeSceneFromLoadingScene();
    }

    void SetCaptainWarking() {
        FindUISprite("Captain").spriteName = "Captain_1";

        // パタパタ
        animator.Add( "SetCaptainWarking", 0.5F, 0, 0, 0, Animator.Animation.Empty, null, null, null,
            delegate() {
                FindUISprite("Captain").spriteName = "Captain_2";
            }
        );

        animator.Add( "SetCaptainWarking", 0.5F, 0, 0, 0, Animator.Animation.Empty, null, null, null,
            delegate() {
                // Restarting resets the sprite and re-adds both entries, so the frames keep
                // alternating.
                SetCaptainWarking();
            }
        );
    }

}
