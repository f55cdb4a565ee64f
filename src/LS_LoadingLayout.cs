/*
 * Drives a loading screen. On activation it picks the backdrop, caches the label, the bar and
 * thirteen jump letters, starts a repeating letter animation and shows one of seven random
 * patterns. Each Loop call advances the animator and shows combined progress, half from the scene
 * change and half from step initialization.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class LS_LoadingLayout : L2_LoadingLayoutController
{
	private Animator animator = new Animator();
	private UILabel label;
	private const int imagePatternCount = 7;
	private int animationStep;
	private float animationWait;
	private Transform[] JumpText = new Transform[13];
	private Transform barTF;
	public override void OnActive()
	{
		Sound.StopAllSE();
		if (targetSceneName == "TitleScene")
		{
			transform.Find("Black").gameObject.SetActive(true);
		}
		else
		{
			transform.Find("Black").gameObject.SetActive(false);
		}

		label = transform.Find("Label").GetComponent<UILabel>();
		barTF = transform.Find("Bar");

		for (int i = 0; i < 13; i++)
		{
			JumpText[i] = transform.Find("JumpText_" + (i + 1));
		}
		label.text = "Loading ";
		SetAnimation();

		// Integer Random.Range excludes its upper bound, so rnd is 1 to 7, one per pattern.
		int rnd = Random.Range(1, 8);
		for (int i = 1; i <= imagePatternCount; i++)
		{
			transform.Find("Pattern_" + i).gameObject.SetActive(i == rnd);
		}
	}

	public override void Loop()
	{
		animator.Update(Time.time);

		float percent = 0;
		percent += ChangeSceneProgress / 2;
		if (sceneChanged)
		{
			percent += GetStepInitializePercentage() / 2;
		}
		// The int cast truncates, so 0.999 shows as 99%.
		label.text = ((int)(percent * 100)) + "%";
		barTF.localScale = new Vector3(percent, 1, 1);
	}

	private void SetAnimation()
	{
		animator.AllClear();
		// Completing "Wait" rebuilds every entry, so the jumps repeat, and AllClear first keeps
		// entries from piling up.
		animator.Add("Wait", 5, 0, 0, 0, Animator.Animation.Empty, null, null, null, () =>
		{
			SetAnimation();
		});

		for (int i = 0; i < 13; i++)
		{
			// The per-iteration copy gives each closure its own index instead of sharing the loop
			// variable.
			int i_copy = i;
			// Start delays step by 0.2, so the thirteenth letter starts at 2.4.
			animator.Add("JumpText_" + i_copy, 0.5f, 0.2f * i_copy, 0, 20, Animator.Animation.QuinticJump, null, null, (float r) =>
			{
				JumpText[i_copy].localPosition = new Vector3(0, r, 0);
			}, null);

			animator.Add("JumpText_" + i_copy, 0.2f, 0f, 0, 3, Animator.Animation.QuinticJump, null, null, (float r) =>
			{
				JumpText[i_copy].localPosition = new Vector3(0, r, 0);
			}, null);
		}
	}
}
