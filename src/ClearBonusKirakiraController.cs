/*
 * Makes a sparkle pop up at a random spot within 200 units of its parent's origin, its scale
 * driven by a value between 0 and a random 50 to 100. Each time the animation finishes, or the
 * object is enabled again, it restarts with a new spot and size.
 */
using System;
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class ClearBonusKirakiraController : MonoBehaviour {
	private Transform TF;
	private Animator animator = new Animator();
	
	public void Awake () {
		TF = transform;
	}
	
	public void OnEnable () {
		animator.AllClear();
		SetAnimation ();
	}
	
	public void Update () {
		animator.Update (Time.time);
	}

	public void SetAnimation () {
		TF.localScale = new Vector3 (0, 0, 0);
        TF.localPosition = new Vector3(UnityEngine.Random.Range(-200f, 200f), UnityEngine.Random.Range(-200f, 200f), -10); 

		animator.Add ("Animation", 1f, UnityEngine.Random.Range(1f, 2f), 0, UnityEngine.Random.Range(50f, 100f), Animator.Animation.QuinticJump
			, delegate {}
			, delegate {}
			, delegate(float r) {
				TF.localScale = new Vector3(r, r, r);
			}
			, delegate {
				SetAnimation ();
			});
	}
}
