/*
 * Loops a present-box animation. Awake caches the box child and queues entries on two tracks,
 * "AnimationBox" for the box's squash and "AnimationJump" for the whole object's height, and
 * Update advances them with game time. The last jump entry is an Empty step whose final callback
 * calls SetAnimation again, which queues the next cycle.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

public class UIPresentBoxAnimation : MonoBehaviour
{
	private Transform TF;

	private Transform presentBoxTF;

	private com.dornetro.unityLibraries.L2.Animator animator = new com.dornetro.unityLibraries.L2.Animator();

	public void Awake()
	{
		TF = base.transform;
		presentBoxTF = TF.Find("PresentBox");
		SetAnimation();
	}

	public void Update()
	{
		animator.Update(Time.time);
	}

	private void SetAnimation()
	{
		animator.Add("AnimationBox", 0.5f, 0f, 1f, 0.7f, com.dornetro.unityLibraries.L2.Animator.Animation.Linear, null, null, delegate(float r)
		{
			// The box widens as it flattens. At r = 0.7 it is 1.15 wide and 0.7 tall, and at r = 1
			// it is 1 by 1.
			presentBoxTF.localScale = new Vector3(1f + (1f - r) * 0.5f, r, 1f);
		});
		animator.Add("AnimationBox", 0.1f, 0f, 0.7f, 1f, com.dornetro.unityLibraries.L2.Animator.Animation.Linear, null, null, delegate(float r)
		{
			presentBoxTF.localScale = new Vector3(1f, r, 1f);
		});
		animator.Add("AnimationBox", 0.4f, 0.8f, 1f, 0.8f, com.dornetro.unityLibraries.L2.Animator.Animation.QuinticJump, null, null, delegate(float r)
		{
			presentBoxTF.localScale = new Vector3(1f + (1f - r) * 0.5f, r, 1f);
		});
		animator.Add("AnimationJump", 1f, 0.5f, 0f, 100f, com.dornetro.unityLibraries.L2.Animator.Animation.QuinticJump, delegate
		{
		}, delegate
		{
		}, delegate(float r)
		{
			// r sets only the height, so the whole object moves straight up and down while its
			// child box squashes.
			TF.localPosition = new Vector3(0f, r, 0f);
		});
		animator.Add("AnimationJump", 2f, 0f, 0f, 0f, com.dornetro.unityLibraries.L2.Animator.Animation.Empty, delegate
		{
		}, delegate
		{
		}, null, delegate
		{
			SetAnimation();
		});
	}
}
