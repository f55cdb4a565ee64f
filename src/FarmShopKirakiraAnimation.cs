/*
 * Makes the object sparkle in a loop: OnEnable zeroes its scale, clears old tasks and calls
 * SetAnimation, whose completion callback reruns it at a new random position.
 */
using com.dornetro.unityLibraries;
using System;
using UnityEngine;

public class FarmShopKirakiraAnimation : L2_MonoBehaviour
{
	private Transform TF;

	private void OnEnable()
	{
		this.TF = base.transform;
		this.TF.localScale = new Vector3(0f, 0f, 0f);
		this.TaskAllClear();
		this.SetAnimation();
	}

	private void SetAnimation()
	{
		// Integer Random.Range excludes its maximum, so x is -100..99 and y is -30..69.
		this.TF.localPosition = new Vector3((float)UnityEngine.Random.Range(-100, 100), (float)UnityEngine.Random.Range(-30, 70), 0f);
		float waitNextTime = UnityEngine.Random.Range(0f, 2f);
		Action onComplete = new Action(delegate
		{
			this.SetAnimation();
		});
		base.AddAnimationTask("Animation1", 1f, waitNextTime, 0f, 0f, UnityEngine.Random.Range(0.8f, 1.5f), new Func<float, float, float, float, float>(com.dornetro.unityLibraries.L2.Easing.QuinticJump), null, null, new Action<float>(delegate(float r)
		{
			this.TF.localScale = new Vector3(r, r, r);
		}), onComplete);
	}
}
