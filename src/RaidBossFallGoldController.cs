/*
 * Pools 50 falling gold objects that use the same jump, fall, bounce and landing logic as the
 * flags, and SetNewStart picks an inactive clone or the oldest-started one. Gold has no counter
 * icon and no stored amount. PrizeFall in the enemy controller credits gold to UserData before
 * spawning, and Flic only hides a landed coin so it returns to the pool.
 */
using UnityEngine;

using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class RaidBossFallGoldController : MonoBehaviour
{
	static RaidBossFallGoldController[] instances;
	static int maxInstanceCount = 50;

	public static GameObject baseObject;
	static Transform baseTransform;
	public static Transform parentTransform;
	static float iconX;
	static float iconY;

	public GameObject GO;
	public Transform TF;

	static float oldestStartTime;
	static RaidBossFallGoldController oldestStartController;
	float startTime;

	Animator animator = new Animator ();
	float xPositionAnimatinTime = 0.85f;
	float jumpAnimatinTime = 0.2f;
	bool animatorEnable;
	int landingTweensLeft;
	bool enableGet;
	bool getAnimatingFlag;

	float startX;
	float startY;
	float targetX;
	float targetY;

	float newX;
	float newY;
	float newScale;

	public static void Initialize ()
	{
		baseObject.SetActive (false);
		baseTransform = baseObject.transform;

		instances = new RaidBossFallGoldController[maxInstanceCount];
		for (int i = 0; i < maxInstanceCount; i++) {
			GameObject clone = Instantiate (baseObject) as GameObject;
			clone.transform.parent = parentTransform;
			clone.transform.localScale = baseTransform.localScale;
			clone.GetComponent<RaidBossFallGoldController>().InstanceInitialize ();
			instances [i] = clone.GetComponent<RaidBossFallGoldController>();
		}
	}

	public static void SetNewStart (int getPoint, Vector3 setPosition)
	{
		oldestStartController = null;
		oldestStartTime = -1;
		// The search works as in the flag pool: the first inactive clone wins, otherwise the
		// earliest start among all 50.
		foreach (RaidBossFallGoldController instance in instances) {
			if (oldestStartTime == -1 || oldestStartTime > instance.startTime) {
				oldestStartTime = instance.startTime;
				oldestStartController = instance;
			}

			if (instance.GO.activeSelf) {
				continue;
			}
			instance.SetStart (getPoint, setPosition);
			return;
		}
		oldestStartController.SetStart (getPoint, setPosition);
	}

	public static RaidBossFallGoldController[] GetInstances ()
	{
		return instances;
	}

	void Update ()
	{
		if (animatorEnable) {
			animator.Update (Time.time);
		}
	}

	public void InstanceInitialize ()
	{
		GO = gameObject;
		TF = transform;
	}

	public void SetStart (int getPoint, Vector3 setPosition)
	{
		// Collection state, tweens and scale are reset so a reused clone starts its drop fresh.
		enableGet = false;
		getAnimatingFlag = false;

		startTime = Time.time;
		animator.AllClear ();
		TF.localScale = new Vector3 (1, 1, 1);

		targetX = UnityEngine.Random.Range (-500, 500);
		// Coins land between -270 and -210, higher than flags, with z = -400 + targetY for depth
		// order.
		targetY = UnityEngine.Random.Range (-210, -270);

		startX = setPosition.x;
		startY = setPosition.y;

		TF.localPosition = new Vector3 (setPosition.x, setPosition.y, -400f + targetY);

		// Updates stop only after both the sideways slide and the landing bounce have finished.
		landingTweensLeft = 2;
		Jump ();

		// The slide lasts 0.85 s plus startY / 1500, for example 1.03 s from y 270.
		animator.Add ("AnimationX", xPositionAnimatinTime + (startY / 1500f), 0f, startX, targetX, Animator.Animation.Linear,
		delegate() {
		},
		delegate() {
		},
		delegate(float r) {
			TF.localPosition = new Vector3 (r, TF.localPosition.y, TF.localPosition.z);
		},
		delegate() {
			if (--landingTweensLeft == 0) animatorEnable = false;
		}
		);
		animatorEnable = true;

		GO.SetActive (true);
	}

	void Jump ()
	{
		animator.Add ("AnimationY", jumpAnimatinTime, 0f, startY, startY + 70f, Animator.Animation.QuarticOut,
		delegate() {
		},
		delegate() {
		},
		delegate(float r) {
			TF.localPosition = new Vector3 (TF.localPosition.x, r, TF.localPosition.z);
		},
		delegate() {
			Fall ();
		}
		);
	}
	void Fall ()
	{
		float tempStartY = startY + 70f;
		animator.Add ("AnimationY", 0.7f, 0f, tempStartY, startY - 1000f, Animator.Animation.QuadraticIn,
		delegate() {
		},
		delegate() {
		},
		delegate(float r) {
			TF.localPosition = new Vector3 (TF.localPosition.x, r, TF.localPosition.z);
			// Once the fall passes targetY the coin is pinned there, and Bounce cancels this
			// tween.
			if (r < targetY) {
				TF.localPosition = new Vector3 (TF.localPosition.x, targetY, TF.localPosition.z);
				Bounce ();
			}
		},
		delegate() {
		}
		);
	}
	void Bounce ()
	{
		animator.Cancel ("AnimationY");
		// Landing is what allows an unforced Flic to collect the coin.
		enableGet = true;
		animator.Add ("AnimationY", 0.15f, 0f, targetY, targetY + 10f, Animator.Animation.QuinticJump,
		delegate() {
		},
		delegate() {
		},
		delegate(float r) {
			TF.localPosition = new Vector3 (TF.localPosition.x, r, TF.localPosition.z);
		},
		delegate() {
			if (--landingTweensLeft == 0) animatorEnable = false;
		}
		);
	}

	public void Flic (bool force = false)
	{
		// Collection is ignored before landing unless forced, and repeats are ignored. The coin
		// simply disappears, with no flight to an icon and no count.
		if (!enableGet && !force) {
			return;
		}
		if (getAnimatingFlag) {
			return;
		}
		getAnimatingFlag = true;
		animator.AllClear ();
		GO.SetActive (false);
	}
}
