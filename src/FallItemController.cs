/*
 * Pools 200 fallen-item sprites that pop up from a drop point, land at a random spot and can then
 * be flicked into the item counter. MakeSpriteCache and Initialize must run before SetNewStart,
 * which takes the first free instance or, when all are busy, pushes the one started earliest into
 * FallItemBoxController and reuses it. Landing chains Jump, Fall and Bounce on one named Y tween
 * while a separate X tween runs. Flic removes one from the waiting-harvest record, flies the
 * sprite to the counter and counts it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FallItemController : MonoBehaviour
{
	/// <summary>
	/// Keyed by sprite name across both textures; a name found in both keeps the sprite from the
	/// later texture.
	/// </summary>
	public static Dictionary<string, Sprite> spriteCache;
	protected static FallItemController[] instances;
	public static GameObject baseObject;
	protected static Transform baseTransform;
	public static Transform parentTransform;

	protected int selfItemId;
	public GameObject GO;
	public Transform TF;
	private SpriteRenderer imageSprite;
	protected float startTime;
	protected static float oldestStartTime;
	private static FallItemController oldestStartController;
	protected bool animatorEnable;
	protected bool enableGet;
	/// <summary>
	/// Counts the X tween and the bounce; animator updates stop only after both have finished.
	/// </summary>
	private int landingTweensLeft;

	protected com.dornetro.unityLibraries.L2.Animator animator = new com.dornetro.unityLibraries.L2.Animator();
	private float xPositionAnimatinTime = 0.85f;
	private float jumpAnimatinTime = 0.2f;

	private float startX;
	private float startY;
	private float targetX;
	private float targetY;
	private static string[] textures = { "ItemTexture_1", "ItemTexture_2" };
	protected float getAnimationTime = 0.3f;
	protected bool getAnimatingFlag;
		
	protected Vector3 getStartPosition;
	protected static float iconX;
	protected static float iconY;
	protected float newX;
	protected float newY;
	protected float newScale;

	protected static int maxInstanceCount = 200;

	private static ItemGetCounterController itemGetCounterController {
		get { return Layout_Battle.itemGetCounterController; }
	}

	public static void Initialize ()
	{
		Vector3 i = itemGetCounterController.transform.localPosition;
		iconX = i.x;
		iconY = itemGetCounterController.transform.localPosition.y;

		baseObject.SetActive (false);
		baseTransform = baseObject.transform;
		instances = new FallItemController [maxInstanceCount];
		for (int i1 = 0; i1 < maxInstanceCount; i1++) {
			GameObject s = Instantiate (baseObject) as GameObject;
			s.transform.parent = parentTransform;
			s.transform.localScale = baseTransform.localScale;
			s.GetComponent<FallItemController> ().InstanceInitialize ();
			instances[i1] = s.GetComponent<FallItemController> ();
		}
	}

	public static void SetNewStart (int setItemId, Vector3 setPosition, bool directLandingFlag = false)
	{
		oldestStartController = null;
		oldestStartTime = -1; 
		foreach (FallItemController instance in instances) {
			// -1 marks that nothing is picked yet. Example: with every instance active and start
			// times 3.0, 1.5 and 2.2, the second is evicted.
			if (oldestStartTime == -1 || oldestStartTime > instance.startTime) {
				oldestStartTime = instance.startTime;
				oldestStartController = instance;
			}
			if (! instance.GO.activeSelf) {
				instance.SetStart (setItemId, setPosition, directLandingFlag);
				return;
			}
		}

		// Reached only when every instance is active; the evicted item goes into a box rather than
		// vanishing, then the instance restarts for the new item.
		oldestStartController.ToItemBox ();
		oldestStartController.SetStart (setItemId, setPosition, directLandingFlag);
	}

	public static FallItemController[] GetInstances ()
	{
		return instances;
	}

	public static void MakeSpriteCache ()
	{
		spriteCache = new Dictionary<string, Sprite> ();
		foreach (string texName in textures) {
			Sprite[] sprites = com.dornetro.unityLibraries.L2.Asset.LoadAllSprite (texName);
			foreach (Sprite sprite in sprites) {
				spriteCache [sprite.name] = sprite;
			}
		}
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
		imageSprite = TF.Find("Image").GetComponent<SpriteRenderer> ();
	}

	public void SetStart (int setItemId, Vector3 setPosition, bool directLandingFlag)
	{
		selfItemId = setItemId;
		enableGet = false;
		getAnimatingFlag = false;

		startTime = Time.time;

		animator.AllClear ();

		// Needs MakeSpriteCache to have loaded a sprite with the item's image name; the dictionary
		// indexer throws otherwise.
		imageSprite.sprite = spriteCache [ItemSetting.GetRealItemData (selfItemId).imageFileName];
		TF.localScale = new Vector3 (1, 1, 1);
		targetX = Random.Range (-500, 500);
		targetY = Random.Range (-210, -270);

		// Direct landing places the item at its target and makes it gettable at once, with no
		// landing tweens.
		if (directLandingFlag) {
			TF.localPosition = new Vector3 (targetX, targetY, -400 + targetY);
			enableGet = true;
		} else {
			startX = setPosition.x;
			startY = setPosition.y;

			// z stays fixed from targetY for the whole flight, e.g. targetY = -240 gives z = -640.
			TF.localPosition = new Vector3 (setPosition.x, setPosition.y, -400 + targetY);

			landingTweensLeft = 2;
			Jump ();

			// The X duration grows with start height: startY = 150 gives 0.85 + 0.1 = 0.95
			// seconds.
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
		// Fall aims 1000 units below the start, well past the landing spot, and its update cuts it
		// short once y drops under targetY.
		float top = startY + 70;
		animator.Add (
			"AnimationY", 
			0.7f, 0, top, startY - 1000, com.dornetro.unityLibraries.L2.Animator.Animation.QuadraticIn, 
			() => {}, () => {}, delegate(float r) {
				TF.localPosition = new Vector3(TF.localPosition.x, r, TF.localPosition.z);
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
		// Bounce is called from inside the fall tween's update, so that tween is stopped before a
		// new tween reuses the name AnimationY.
		animator.Cancel("AnimationY");

		// The item becomes flickable on first touching the ground, before the bounce ends.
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
		if (! enableGet) {
			return;
		}

		if (getAnimatingFlag) {
			return;
		}
		Sound.PlaySE_ItemSwipe ();

		getAnimatingFlag = true;

		// Clears any landing tweens still running and turns updates back on, since landing may
		// have switched them off.
		animator.AllClear ();
		getStartPosition = TF.localPosition;
		animatorEnable = true;
		BattleManager.RemoveWaitHarvestItem (selfItemId, 1);

		animator.Add(
			"AnimationY", getAnimationTime, 0, 0, 1, com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			() => {}, ()=> {}, delegate(float r) {
			newX = getStartPosition.x + ((iconX - getStartPosition.x) * r);
			newY = getStartPosition.y + ((iconY - getStartPosition.y) * r);
			TF.localPosition = new Vector3(newX, newY, getStartPosition.z);
			// Scale shrinks linearly from 1 to 0.2 over 0.3 seconds while the item moves to the
			// counter.
			newScale = 1 - (r * 0.8f);
			TF.localScale = new Vector3(newScale, newScale, newScale);
			}, ()=> {
				itemGetCounterController.CountUp(1);
				animatorEnable = false;
				GO.SetActive(false);
			}
		);
	}

	public void ToItemBox ()
	{
		// This does not touch the waiting-harvest record; the box removes it when the box itself
		// is flicked.
		FallItemBoxController.SetItemToBox (selfItemId);
		GO.SetActive (false);
	}
}
