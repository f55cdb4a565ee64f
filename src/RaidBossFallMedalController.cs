/*
 * Pools the medals that drop in the raid boss battle, animates their landing and collects them
 * into the medal counter with their point value. SetNewStart picks a free medal or recycles the
 * one started earliest, and SetStart launches a horizontal glide alongside a vertical chain of
 * Jump, Fall and Bounce driven by one Animator. Update advances that Animator only while
 * animatorEnable is set, and the landing tweens and Flic clear the flag when they finish. Flic,
 * called from swipe handling, flies a landed medal to the counter.
 */
using System;
using UnityEngine;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class RaidBossFallMedalController : MonoBehaviour {
	private static RaidBossFallMedalController[] instances;
	public static GameObject baseObject;
	private static Transform baseTransform;
	public static Transform parentTransform;
	private static float iconX;
	private static float iconY;
	/// <summary>
	/// Scratch state for SetNewStart, where -1 means no start time has been compared yet.
	/// </summary>
	private static float oldestStartTime;
	private static RaidBossFallMedalController oldestStartController;

	public GameObject GO;
	public Transform TF;
	private float startTime;
	private bool animatorEnable;
	/// <summary>
	/// Counts the glide and the bounce still running, so the Animator is paused only when both have
	/// finished.
	/// </summary>
	private int landingTweensLeft;
	private bool enableGet;
	private bool getAnimatingFlag;
	private Animator animator = new Animator();
	private float xPositionAnimatinTime = 0.85f;
	private float jumpAnimatinTime = 0.2f;
	private float getAnimationTime = 0.3f;
	private float startX;
	private float startY;
	private float targetX;
	private float targetY;
	private int point;
	private Vector3 getStartPosition;
	private float newX;
	private float newY;
	private float newScale;

	//-- Method ------------------------------
	//----------------------------
	private static int maxInstanceCount = 50;
	/// <summary>
	/// Medals credit the medal counter, not the item counter used by the fall item classes.
	/// </summary>
	private static ItemGetCounterController itemGetCounterController { get { return Layout_RaidBossBattle.medalGetCounterController; } }

	//----------------------------
	public static void Initialize () {
		Vector3 itemGetCounterControllerPosition = itemGetCounterController.transform.localPosition;
		
		iconX = itemGetCounterControllerPosition.x;
		iconY = itemGetCounterController.transform.localPosition.y;
		
		baseObject.SetActive (false);
		baseTransform = baseObject.transform;
		instances = new RaidBossFallMedalController[maxInstanceCount];
		for (int i = 0; i < maxInstanceCount; i ++) {
			GameObject newObject = Instantiate (baseObject) as GameObject;
			newObject.transform.parent = parentTransform;
			newObject.transform.localScale = baseTransform.localScale;
			newObject.GetComponent<RaidBossFallMedalController>().InstanceInitialize();
			instances[i] = newObject.GetComponent<RaidBossFallMedalController>();
		}
	}
	
	//----------------------------
	public static void SetNewStart (int getPoint, Vector3 setPosition) {
		oldestStartController = null;
		oldestStartTime = -1;
		foreach (RaidBossFallMedalController fallMedalController in instances) {
			if (oldestStartTime == -1 || oldestStartTime > fallMedalController.startTime) {
				oldestStartTime = fallMedalController.startTime;
				oldestStartController = fallMedalController;
			}
			if (fallMedalController.GO.activeSelf) {
				continue;
			}
			
			fallMedalController.SetStart(getPoint, setPosition);
			return;
		}
		// Every medal was active, so the one started earliest is restarted and its unclaimed
		// points are never counted.
		oldestStartController.SetStart(getPoint, setPosition);
	}

	//----------------------------
	public static RaidBossFallMedalController[] GetInstances () {
		return instances;
	}

	//----------------------------
	void Update () {
		if (animatorEnable) {
			animator.Update(Time.time);
		}
	}

	//----------------------------
	public void InstanceInitialize () {
		GO = this.gameObject;
		TF = this.transform;
	}

	//----------------------------
	public void SetStart (int getPoint, Vector3 setPosition) {
		point = getPoint;
		enableGet = false;
		getAnimatingFlag = false;
		startTime = Time.time;
		animator.AllClear();
		TF.localScale = new Vector3(1, 1, 1);

		targetX = UnityEngine.Random.Range(-500, 500);
		targetY = UnityEngine.Random.Range(-270, -280);
		startX = setPosition.x;
		startY = setPosition.y;
		// Depth is tied to the landing height, so medals with different targetY values sit at
		// different z.
		TF.localPosition = new Vector3(setPosition.x, setPosition.y, -400f + targetY);

		landingTweensLeft = 2;
		Jump();
		// The glide lasts longer the higher the medal starts: from startY 300 it takes 0.85 + 300
		// / 1500 = 1.05 seconds.
		animator.Add("AnimationX", xPositionAnimatinTime + startY / 1500, 0, startX, targetX, Animator.Animation.Linear, () => {}, () => {}, (r) => {
			TF.localPosition = new Vector3(r, TF.localPosition.y, TF.localPosition.z);
		}, () => {
			if (--landingTweensLeft == 0) animatorEnable = false;
		});
		animatorEnable = true;
		GO.SetActive(true);
	}

	//----------------------------
	private void Jump () {
		animator.Add("AnimationY", jumpAnimatinTime, 0, startY, startY + 70, Animator.Animation.QuarticOut, () => {}, () => {}, (r) => {
			TF.localPosition = new Vector3(TF.localPosition.x, r, TF.localPosition.z);
		}, () => {
			Fall();
		});
	}

	//----------------------------
	private void Fall () {
		// Falls towards startY - 1000 on an accelerating curve, but the update below cuts it short
		// as soon as the medal passes its landing height.
		animator.Add("AnimationY", 0.7f, 0f, startY + 70, startY - 1000, Animator.Animation.QuadraticIn, () => {}, () => {}, (r) => {
			TF.localPosition = new Vector3(TF.localPosition.x, r, TF.localPosition.z);

			if (r < targetY) {
				TF.localPosition = new Vector3(TF.localPosition.x, targetY, TF.localPosition.z);
				Bounce();
			}
		}, () => {});
	}

	//----------------------------
	private void Bounce () {
		// Removes the fall tween before starting the bounce under the same name; the medal becomes
		// collectable from here.
		animator.Cancel("AnimationY");
		enableGet = true;
		animator.Add("AnimationY", 0.15f, 0, targetY, targetY + 10, Animator.Animation.QuinticJump, () => {}, () => {}, (r) => {
			TF.localPosition = new Vector3(TF.localPosition.x, r, TF.localPosition.z);
		}, () => {
			// The animator is paused once the bounce and the glide end so idle medals do no
			// per-frame work.
			if (--landingTweensLeft == 0) animatorEnable = false;
		});
	}

	//----------------------------
	public void Flic (bool force = false) {
		// force lets a medal be taken before it has landed, and getAnimatingFlag blocks a repeat
		// while the pickup is flying.
		if (!enableGet && !force) { return; }
		if (getAnimatingFlag) { return; }
		getAnimatingFlag = true;
		// Clears any landing tweens still running so they cannot move the medal during the pickup
		// flight.
		animator.AllClear();
		getStartPosition = TF.localPosition;
		animatorEnable = true;
		animator.Add("AnimationY", getAnimationTime, 0, 0, 1, Animator.Animation.Linear, () => {}, () => {}, (r) => {
			newX = getStartPosition.x + (iconX - getStartPosition.x) * r;
			newY = getStartPosition.y + (iconY - getStartPosition.y) * r;
			TF.localPosition = new Vector3(newX, newY, getStartPosition.z);

			newScale = 1 - r * 0.8f;
			TF.localScale = new Vector3(newScale, newScale, newScale);
		}, () => {
			// Adds this medal's point value to the counter, then hides it so SetNewStart can reuse
			// it.
			itemGetCounterController.CountUp(point);
			animatorEnable = false;
			this.GO.SetActive(false);
		});
	}
}
