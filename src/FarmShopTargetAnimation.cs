/*
 * Bobs the object vertically in an endless loop: each QuinticJump task writes its value as local y
 * at a fixed x of -80, and its completion callback starts the next task.
 */
using com.dornetro.unityLibraries;
using static com.dornetro.unityLibraries.L2;
using System;
using UnityEngine;

public class FarmShopTargetAnimation : L2_MonoBehaviour
{
	private Transform TF;

	private void OnEnable()
	{
		this.TF = base.transform;
		this.TaskAllClear();
		this.SetAnimation();
	}

	private void SetAnimation()
	{
		base.AddAnimationTask("Animation1", 1f, 0f, 0f, -55f, -20f, new Func<float, float, float, float, float>(Easing.QuinticJump), null, null, new Action<float>(delegate(float r)
		{
			this.TF.localPosition = new Vector3(-80f, r, 0f);
		}), new Action(delegate
		{
			this.SetAnimation();
		}));
	}
}
