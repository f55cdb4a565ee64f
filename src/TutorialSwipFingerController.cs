/*
 * Loops a swipe hint on its own. It shows three finger sprites 0.2 s apart, then slides the finger
 * from x -350 to 350 at y -220 over 2 s after a 0.3 s delay. After 0.5 s, SetAnimation runs again.
 * Each OnEnable starts a fresh chain from the left.
 */
using UnityEngine;
using Animator = com.dornetro.unityLibraries.L2.Animator;
using Animation = com.dornetro.unityLibraries.L2.Animator.Animation;

public class TutorialSwipFingerController : MonoBehaviour {
	private Transform TF;
	private UISprite sprite;
	private Animator animator = new Animator();

	public void OnEnable () {
		TF = transform;
		sprite = GetComponent<UISprite>();

		SetAnimation();
	}

	public void Update () {
		animator.Update(UnityEngine.Time.time);
	}

	private void SetAnimation () {
		sprite.spriteName = "Finger_1";
		TF.localPosition = new Vector3(-350f, -220f, 0f);

		animator.Add("Animation", 0.2f, 0f, 0f, 0f, Animation.Empty, null, null, null, () => {
			sprite.spriteName = "Finger_2";
		});
		animator.Add("Animation", 0.2f, 0f, 0f, 0f, Animation.Empty, null, null, null, () => {
			sprite.spriteName = "Finger_3";
		});
		animator.Add("Animation", 2f, 0.3f, -350f, 350f, Animation.Linear, () => {
		}, () => {
		}, (float r) => {
			// r goes linearly from -350 to 350 and is used directly as the x position.
			TF.localPosition = new Vector3(r, -220f, 0f);
		}, () => {
		});
		animator.Add("Animation", 0.5f, 0f, 0f, 0f, Animation.Empty, null, null, null, () => {
			SetAnimation();
		});
	}
}
