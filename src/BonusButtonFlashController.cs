/*
 * Makes the attached sprite flash: its alpha starts at 0 and follows the animator value between 0
 * and 1, and the animation queues itself again on finish and restarts fresh on each enable.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class BonusButtonFlashController : MonoBehaviour {
    private UISprite sprite;

	private Animator animator = new Animator ();
	

	void Awake () {
        sprite = GetComponent<UISprite>();
	}

	void OnEnable () {
        animator.AllClear();
		SetAnimation ();
	}


	void Update () {
		animator.Update (Time.time);
	}
	
	void SetAnimation () {
		sprite.alpha = 0;
		animator.Add( "AlphaAnimation",1.3f, 0.5f, 0, 1, Animator.Animation.QuinticJump
			, delegate {}
			, delegate {}
			, delegate(float r) {
				sprite.alpha = r;
			}
			, delegate {
				SetAnimation ();
			});
	}
}
