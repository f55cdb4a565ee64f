/*
 * Plays a present-box opening effect. ViewPresentBox caches the transform, both sprites and the
 * starting scale, then shows the box with the flash hidden. OpenPresentBox queues squash steps on
 * the box's Y scale. Completion of the third step starts FlashAnimation, which plays a sound,
 * grows the flash and fades it out. ViewPresentBox must run first because the tweens read TF and
 * baseScale, and no tween advances unless Update feeds Time.time into the shared animator.
 */
using UnityEngine;
using System;

using L2 = com.dornetro.unityLibraries.L2;

public class PresentBoxController : MonoBehaviour
{
	#region  ViewPresentBox Var

	Transform			TF;
	SpriteRenderer		presentBoxSprite;
	Transform			flashTF;
	SpriteRenderer		flashSprite;
	/// <summary>
	/// Scale captured in ViewPresentBox; the squash lambdas change only Y relative to it, so X and
	/// Z keep their original values.
	/// </summary>
	Vector3				baseScale;

	#endregion

	#region Animation Var

	bool				animatingFlag = false;

	L2.Animator			animator = new L2.Animator();

	#endregion

	#region Unity Function

	public void Update()
	{
		animator.Update(Time.time);
	}

	#endregion


	#region Public Function

	public void ViewPresentBox()
	{
		this.TF				= transform;
		this.presentBoxSprite = GetComponent<SpriteRenderer>();
		this.flashTF		= this.TF.Find("FlashMini");
		this.flashSprite	= this.flashTF.GetComponent<SpriteRenderer>();
		this.baseScale		= this.TF.localScale;

		this.presentBoxSprite.color	= new Color(1.0f, 1.0f, 1.0f, 1.0f);
		// The flash starts fully transparent and inactive; FlashAnimation makes it opaque and
		// active.
		this.flashSprite.color		= new Color(1.0f, 1.0f, 1.0f, 0.0f);
		this.flashTF.gameObject.SetActive(false);

		gameObject.SetActive(true);
	}

	public void OpenPresentBox(Action finishAction)
	{
		// Once an opening has started, later calls return immediately, so the sequence is never
		// queued twice.
		if(animatingFlag)
			return;

		animatingFlag = true;

		// Four steps take Y from 100% to 70% of baseScale and back, twice: 0.5 s for the first
		// squash, then 0.1 s each.
		animator.Add("OpenPresentBox", 0.5f, 0, 1.0f * this.baseScale.y, 0.7f * this.baseScale.y, L2.Animator.Animation.QuadraticOut, null, null, r =>
		{
			this.TF.localScale = new Vector3(this.baseScale.x, r, this.baseScale.z);
		}, null);
		animator.Add("OpenPresentBox", 0.1f, 0, 0.7f * this.baseScale.y, 1.0f * this.baseScale.y, L2.Animator.Animation.QuadraticOut, null, null, r =>
		{
			this.TF.localScale = new Vector3(this.baseScale.x, r, this.baseScale.z);
		}, null);
		animator.Add("OpenPresentBox", 0.1f, 0, 1.0f * this.baseScale.y, 0.7f * this.baseScale.y, L2.Animator.Animation.QuadraticOut, null, null, r =>
		{
			this.TF.localScale = new Vector3(this.baseScale.x, r, this.baseScale.z);
		}, () => FlashAnimation(finishAction));
		animator.Add("OpenPresentBox", 0.1f, 0, 0.7f * this.baseScale.y, 1.0f * this.baseScale.y, L2.Animator.Animation.QuadraticOut, null, null, r =>
		{
			this.TF.localScale = new Vector3(this.baseScale.x, r, this.baseScale.z);
		}, () =>
		{
			// Zero alpha hides the box once the last bounce ends, leaving only the flash visible.
			this.presentBoxSprite.color	= new Color(1.0f, 1.0f, 1.0f, 0.0f);
		});
	}

	void FlashAnimation(Action finishAction)
	{
		this.flashTF.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		this.flashSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		L2.Sound.PlaySEAutoChannel(L2.Asset.Load("SE_farm_box", typeof(AudioClip))as AudioClip, 1.0f);
		this.flashTF.gameObject.SetActive(true);
		animator.Add("FlashAnimation", 0.1f, 0, 0.1f, 4.0f, L2.Animator.Animation.Linear, null, null, r =>
		{
			this.flashTF.localScale = new Vector3(r, r, r);
		}, () => finishAction());
		animator.Add("FlashAnimation", 2f, 0, 1.0f, 0f, L2.Animator.Animation.Linear, null, null, r =>
		{
			this.flashSprite.color = new Color(1.0f, 1.0f, 1.0f, r);
		}, null);
	}

	#endregion
}
