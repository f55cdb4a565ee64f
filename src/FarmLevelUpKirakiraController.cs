/*
 * Makes a sparkle pop up at a random spot, then repeat. Enabling clears the animator and queues
 * one scaling animation, and Update advances it with game time. The last callback calls
 * SetAnimation again, so each cycle gets a new position and new random timing.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

public class FarmLevelUpKirakiraController : MonoBehaviour
{
	private Transform TF;

	private com.dornetro.unityLibraries.L2.Animator animator = new com.dornetro.unityLibraries.L2.Animator();

	public void Awake()
	{
		TF = base.transform;
	}

	public void OnEnable()
	{
		animator.AllClear();
		SetAnimation();
	}

	public void Update()
	{
		animator.Update(Time.time);
	}

	public void SetAnimation()
	{
		// Starting at zero scale hides the sparkle until the per-frame callback sets the scale to
		// r.
		TF.localScale = new Vector3(0f, 0f, 0f);
		TF.localPosition = new Vector3(Random.Range(-200f, 200f), Random.Range(-200f, 200f), -10f);
		animator.Add("Animation", 1f, Random.Range(1f, 2f), 0f, Random.Range(0.5f, 1f), com.dornetro.unityLibraries.L2.Animator.Animation.QuinticJump, delegate
		{
		}, delegate
		{
		}, delegate(float r)
		{
			TF.localScale = new Vector3(r, r, r);
		}, delegate
		{
			SetAnimation();
		});
	}
}
