/*
 * Shows a running item count and plays a short scale pop on the icon whenever the count rises.
 * Initialize must run first, because the other methods use the children it caches.
 */
using UnityEngine;
using Animator = com.dornetro.unityLibraries.L2.Animator;
using Animation = com.dornetro.unityLibraries.L2.Animator.Animation;

public class ItemGetCounterController : MonoBehaviour {
	private ImageNumber number;
	public int nowCount;
	Transform iconTransform;
	private Animator animator = new Animator();
	public void Initialize () {
		number = transform.Find("Count").GetComponent<ImageNumber>();
		number.Initialize(com.dornetro.unityLibraries.L2.Asset.LoadAllSprite("CommonSprite"));
		iconTransform = transform.Find("Icon");

		number.SetNumber(0);
	}

	void Update () {
		animator.Update(Time.time);
	}

	public void SetNumber(int setNumber){
		nowCount = setNumber;
		number.SetNumber(nowCount);
	}

	public void CountUp(int upCount){
		nowCount += upCount;
		number.SetNumber(nowCount);

		// Clearing first restarts the pop on rapid pickups instead of stacking animations. Over
		// 0.3 s the icon's scale is set straight from r, eased linearly between 150 and 100.
		animator.AllClear();
		Sound.PlaySE_GetFood();
		animator.Add("IconPoyon", 0.3f, 0f, 150f, 100f, Animation.Linear, () => {
		}, () => {
		}, (float r) => {
			iconTransform.localScale = new Vector3(r, r, r);
		}, () => {
		});
	}
}
