/*
 * Keeps a fixed pool of 100 falling flags cloned from baseObject by Initialize. SetNewStart gives
 * a drop to the first inactive clone or, when every clone is busy, restarts the one started
 * earliest. Each flag jumps, falls and bounces on its own Animator while it slides sideways. Only
 * after landing can Flic fly it to the counter icon and add its point. Initialize must run after
 * baseObject, parentTransform and the counter exist and before any SetNewStart.
 */
using UnityEngine;

using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class RaidBossFallFlagController : MonoBehaviour
{
	static RaidBossFallFlagController[] instances;
	static int maxInstanceCount = 100;

	public static GameObject baseObject;
	static Transform baseTransform;
	public static Transform parentTransform;
	static ItemGetCounterController itemGetCounterController { get { return Layout_RaidBossBattle.flagGetCounterController; } }
	/// <summary>
	/// Counter icon position is read once in Initialize, and collected flags fly to it.
	/// </summary>
	static float iconX;
	static float iconY;

	public GameObject GO;
	public Transform TF;

	static float oldestStartTime;
	static RaidBossFallFlagController oldestStartController;
	float startTime;

	Animator animator = new Animator ();
	float xPositionAnimatinTime = 0.85f;
	float jumpAnimatinTime = 0.2f;
	float getAnimationTime = 0.3f;
	bool animatorEnable;
	int landingTweensLeft;
	bool enableGet;
	bool getAnimatingFlag;

	float startX;
	float startY;
	float targetX;
	float targetY;

	int point;
	Vector3 getStartPosition;
	float newX;
	float newY;
	float newScale;

	public static void Initialize ()
	{
		Vector3 pos = itemGetCounterController.transform.localPosition;
		iconX = pos.x;
		iconY = itemGetCounterController.transform.localPosition.y;

		baseObject.SetActive (false);
		baseTransform = baseObject.transform;

		instances = new RaidBossFallFlagController[maxInstanceCount];
		for (int i = 0; i < maxInstanceCount; i++) {
			GameObject clone = Instantiate (baseObject) as GameObject;
			clone.transform.parent = parentTransform;
			clone.transform.localScale = baseTransform.localScale;
			clone.GetComponent<RaidBossFallFlagController>().InstanceInitialize ();
			instances [i] = clone.GetComponent<RaidBossFallFlagController>();
		}
	}

	public static void SetNewStart (int getPoint, Vector3 setPosition)
	{
		// -1 means nothing seen yet, since start times come from Time.time and are never negative.
		// The earliest start seen so far is tracked, so when every clone is active the whole pool
		// has been compared and the oldest is reused.
		oldestStartController = null;
		oldestStartTime = -1;
		foreach (RaidBossFallFlagController instance in instances) {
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

	public static RaidBossFallFlagController[] GetInstances ()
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

	void SetStart (int getPoint, Vector3 setPosition)
	{
		point = getPoint;
		enableGet = false;
		getAnimatingFlag = false;

		startTime = Time.time;
		animator.AllClear ();
		TF.localScale = new Vector3 (1, 1, 1);

		targetX = UnityEngine.Random.Range (-500, 500);
		targetY = UnityEngine.Random.Range (-270, -280);

		startX = setPosition.x;
		startY = setPosition.y;

		// z is -400 + targetY, so a landing near -275 gives about -675 and lower landings get
		// smaller z.
		TF.localPosition = new Vector3 (setPosition.x, setPosition.y, -400f + targetY);

		// Updates stop only after two tweens end, the sideways slide and the landing bounce, and
		// each decrements this counter.
		landingTweensLeft = 2;
		Jump ();

		// Slide time grows with start height: startY 270 gives 0.85 + 0.18 = 1.03 s, and startY
		// -150 gives 0.75 s.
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
		// The fall aims 1000 units below the start, far past targetY, so it is cut short: once r
		// drops below targetY the flag is pinned there and Bounce takes over.
		animator.Add ("AnimationY", 0.7f, 0f, tempStartY, startY - 1000f, Animator.Animation.QuadraticIn,
		delegate() {
		},
		delegate() {
		},
		delegate(float r) {
			TF.localPosition = new Vector3 (TF.localPosition.x, r, TF.localPosition.z);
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
		// Bounce cancels the falling tween and enables collection, and its finish counts as the
		// second landing tween.
		animator.Cancel ("AnimationY");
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
		// Unless forced, a flag can be collected only after it has landed and only once per drop.
		if (!enableGet && !force) {
			return;
		}
		if (getAnimatingFlag) {
			return;
		}
		getAnimatingFlag = true;
		animator.AllClear ();
		getStartPosition = TF.localPosition;
		animatorEnable = true;
		// Position is lerped toward the icon and scale shrinks as 1 - 0.8r, so it is 0.6 halfway
		// and 0.2 on arrival.
		animator.Add ("AnimationY", getAnimationTime, 0f, 0f, 1f, Animator.Animation.Linear,
		delegate() {
		},
		delegate() {
		},
		delegate(float r) {
			newX = getStartPosition.x + ((iconX - getStartPosition.x) * r);
			newY = getStartPosition.y + ((iconY - getStartPosition.y) * r);
			TF.localPosition = new Vector3 (newX, newY, getStartPosition.z);
			newScale = 1f - (r * 0.8f);
			TF.localScale = new Vector3 (newScale, newScale, newScale);
		},
		delegate() {
			itemGetCounterController.CountUp (point);
			animatorEnable = false;
			// Deactivating returns the clone to the pool for SetNewStart.
			GO.SetActive (false);
		}
		);
	}
}
