/*
 * Pools 100 fallen seeds that follow the same jump, fall and bounce landing as fallen items and
 * can be flicked into the seed counter. Initialize reads the seed counter's position and clones
 * the hidden template, and SetNewStart reuses the first inactive seed. Flic removes one seed from
 * BattleManager's waiting-harvest record, flies the seed to the counter and counts it when the
 * flight ends.
 */
using UnityEngine;

public class FallSeedController : MonoBehaviour
{
	private static FallSeedController[] instances;
	public static GameObject baseObject;
	private static Transform baseTransform;
	public static Transform parentTransform;
	private static float iconX;
	private static float iconY;

	public GameObject GO;
	public Transform TF;
	private bool animatorEnable;
	private bool enableGet;
	private int landingTweensLeft;

	private com.dornetro.unityLibraries.L2.Animator animator = new com.dornetro.unityLibraries.L2.Animator();
	private float xPositionAnimatinTime = 0.85f;
	private float jumpAnimatinTime = 0.2f;

	private float startX;
	private float startY;
	private float targetX;
	private float targetY;
	protected float getAnimationTime = 0.3f;
	private bool getAnimatingFlag;
	private string getSeedId;
	private int getSeedCount;
	
	protected Vector3 getStartPosition;
	protected float newX;
	protected float newY;
	protected float newScale;

	private static int maxInstanceCount = 100;

	private static ItemGetCounterController itemGetCounterController {
		// Resolves to the seed counter, so seed pickups are counted there and Flic flies seeds
		// toward its position.
		get { return Layout_Battle.seedGetCounterController; }
	}

	public static void Initialize ()
	{
		Vector3 i = itemGetCounterController.transform.localPosition;
		iconX = i.x;
		iconY = itemGetCounterController.transform.localPosition.y;

		baseObject.SetActive (false);
		baseTransform = baseObject.transform;
		instances = new FallSeedController [maxInstanceCount];
		for (int i1 = 0; i1 < maxInstanceCount; i1++) {
			GameObject s = Instantiate (baseObject) as GameObject;
			s.transform.parent = parentTransform;
			s.transform.localScale = baseTransform.localScale;
			s.GetComponent<FallSeedController> ().InstanceInitialize ();
			instances[i1] = s.GetComponent<FallSeedController> ();
		}
	}

	public static void SetNewStart (string seedId, Vector3 setPosition, bool directLandingFlag = false)
	{
		// There is no eviction: with all 100 seeds active, the new seed is not shown.
		foreach (FallSeedController instance in instances) {

			if (! instance.GO.activeSelf) {
				instance.SetStart (seedId, setPosition, directLandingFlag);
				break;
			}
		}
	}

	public static FallSeedController[] GetInstances ()
	{
		return instances;
	}

	private void Update ()
	{
		if (animatorEnable) {
			animator.Update (Time.time);
		}
	}

	public void InstanceInitialize ()
	{
		GO = this.gameObject;
		TF = this.transform;
	}

	public void SetStart (string seedId, Vector3 setPosition, bool directLandingFlag = false)
	{
		getSeedId = seedId;
		// Always 1 here, so each flicked seed adds one to the counter.
		getSeedCount = 1;
		enableGet = false;
		getAnimatingFlag = false;

		animator.AllClear ();

		TF.localScale = new Vector3 (1, 1, 1);
		targetX = Random.Range (-500, 500);
		targetY = Random.Range (-280, -290);

		// Start coordinates are stored even for a direct landing, where they go unused.
		startX = setPosition.x;
		startY = setPosition.y;

		if (directLandingFlag) {
			TF.localPosition = new Vector3 (targetX, targetY, -400 + targetY);
			enableGet = true;
		} else {
			TF.localPosition = new Vector3 (setPosition.x, setPosition.y, -400 + targetY);

			// Two finishers, the X tween and the bounce, must both report before updates stop.
			landingTweensLeft = 2;
			Jump ();

			animator.Add (
				"AnimationX", 
				xPositionAnimatinTime + startY / 1500, 0, startX, targetX, com.dornetro.unityLibraries.L2.Animator.Animation.Linear, 
				() => {}, ()=> {}, delegate(float r) {
					TF.localPosition = new Vector3(r, TF.localPosition.y, TF.localPosition.z);
				}, ()=> {
					if (--landingTweensLeft == 0) animatorEnable = false;
				}
			);
			animatorEnable = true;
		}

		GO.SetActive (true); 
	}

	private void Jump ()
	{
		animator.Add (
			"AnimationY", 
			jumpAnimatinTime, 0, startY, startY+70, com.dornetro.unityLibraries.L2.Animator.Animation.QuarticOut, 
			() => {}, () => {}, delegate(float r) {
				TF.localPosition = new Vector3(TF.localPosition.x, r, TF.localPosition.z);
			}, ()=> {
				Fall();
			}
		);
	}

	private void Fall ()
	{
		// The peak matches Jump's end value, so the fall continues from where the rise stopped.
		float top = startY + 70;
		animator.Add (
			"AnimationY", 
			0.7f, 0, top, startY - 1000, com.dornetro.unityLibraries.L2.Animator.Animation.QuadraticIn, 
			() => {}, () => {}, delegate(float r) {
				TF.localPosition = new Vector3(TF.localPosition.x, r, TF.localPosition.z);
				// Landing is detected when the falling value passes targetY; the seed snaps to
				// targetY and Bounce replaces this tween.
				if (r < targetY) {
					TF.localPosition = new Vector3(TF.localPosition.x, targetY, TF.localPosition.z);
					Bounce();
				}
			}, ()=> {
			}
		);
	}

	private void Bounce ()
	{
		// Bounce runs from inside the fall tween's update, so the fall is stopped before the name
		// AnimationY is reused.
		animator.Cancel("AnimationY");

		enableGet = true;
		animator.Add (
			"AnimationY", 
			0.15f, 0, targetY, targetY+10, com.dornetro.unityLibraries.L2.Animator.Animation.QuinticJump, 
			() => {}, ()=> {}, delegate(float r) {
				TF.localPosition = new Vector3(TF.localPosition.x, r, TF.localPosition.z);
			}, ()=> {
				if (--landingTweensLeft == 0) animatorEnable = false;
			}
		);
	}

	public void Flic ()
	{
		// A seed can be collected only after it has landed, and only once per flight.
		if (! enableGet) {
			return;
		}
		
		if (getAnimatingFlag) {
			return;
		}
		Sound.PlaySE_ItemSwipe ();

		getAnimatingFlag = true;
		
		animator.AllClear ();
		getStartPosition = TF.localPosition;
		// Updates are switched back on because landing may have turned them off.
		animatorEnable = true;
		BattleManager.RemoveWaitHarvestSeed (getSeedId, 1);
		
		animator.Add(
			"AnimationY", getAnimationTime, 0, 0, 1, com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			() => {}, ()=> {}, delegate(float r) {
			newX = getStartPosition.x + ((iconX - getStartPosition.x) * r);
			newY = getStartPosition.y + ((iconY - getStartPosition.y) * r);
			TF.localPosition = new Vector3(newX, newY, getStartPosition.z);
			newScale = 1 - (r * 0.8f);
			TF.localScale = new Vector3(newScale, newScale, newScale);
			}, ()=> {
				// The counter rises only when the flight ends, though the waiting-harvest record
				// was reduced at flick time.
				itemGetCounterController.CountUp(getSeedCount);
				animatorEnable = false;
				GO.SetActive(false);
			}
		);
		
	}
}
