/*
 * Keeps a fixed pool of 50 item boxes that gather fallen items and, when flicked, fly sample
 * sprites to the item counter. Initialize must run first: it reads the counter's position and
 * clones the hidden template under parentTransform. SetItemToBox routes each item id into the
 * first usable box, and each box tallies its ids in inBoxItems. Flic hands those tallies to
 * BattleManager.RemoveWaitHarvestItem, animates the flying children toward the counter, then adds
 * the box total to the counter and hides the box, which returns it to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class FallItemBoxController : MonoBehaviour
{
	protected static FallItemBoxController[] instances;
	public static GameObject baseObject;
	protected static Transform baseTransform;
	public static Transform parentTransform;
	protected static float iconX;
	protected static float iconY;

	public GameObject GO;
	public Transform TF;

	protected GameObject boxImageGO;
	protected GameObject openImageGO;
	protected SpriteRenderer openImageSprite;
	protected Transform flyingItemParent;
	protected Transform[] flyingItemTF;
	protected GameObject[] flyingItemGO;
	protected SpriteRenderer[] flyingItemSprite;

	/// <summary>
	/// Per-item-id counts for the current box; inBoxItemsCount is their sum, and that sum is what
	/// Flic adds to the counter.
	/// </summary>
	protected Dictionary<int, int> inBoxItems;
	protected int inBoxItemsCount;

	protected com.dornetro.unityLibraries.L2.Animator animator = new com.dornetro.unityLibraries.L2.Animator();
	private float targetX;
	private float targetY;
	protected float getAnimationTime = 0.5f;
	protected bool getAnimatingFlag;
	protected Vector3 getStartPosition;

	protected float newX;
	protected float newY;
	protected float newScale;

	protected static int maxInstanceCount = 50;

	private static ItemGetCounterController itemGetCounterController {
		get { return Layout_Battle.itemGetCounterController; }
	}

	public static void Initialize ()
	{
		Vector3 i = itemGetCounterController.transform.localPosition;
		iconX = i.x;
		iconY = itemGetCounterController.transform.localPosition.y;

		// The template is deactivated before cloning, so every clone starts inactive and counts as
		// free in SetItemToBox.
		baseObject.SetActive (false);
		baseTransform = baseObject.transform;
		instances = new FallItemBoxController [maxInstanceCount];

		for (int i1 = 0; i1 < maxInstanceCount; i1++) {
			GameObject s = Instantiate (baseObject) as GameObject;
			s.transform.parent = parentTransform;
			s.transform.localScale = baseTransform.localScale;
			s.GetComponent<FallItemBoxController> ().InstanceInitialize ();
			instances[i1] = s.GetComponent<FallItemBoxController> ();
		}
	}

	public static void SetItemToBox (int setItemId)
	{
		// Picks the first instance in array order that is either an active box with fewer than
		// 1000 items that is not being collected, or an inactive box. If every box is full or
		// animating, the item is placed nowhere.
		foreach (FallItemBoxController instance in instances) {
			if (instance.GO.activeSelf && instance.inBoxItemsCount < 1000 && ! instance.getAnimatingFlag) {
				instance.AddItem (setItemId);
				break;
			}
			if (! instance.GO.activeSelf) {
				instance.SetNewBox (setItemId);
				break;
			}
		}
	}

	public static FallItemBoxController[] GetInstances ()
	{
		return instances;
	}

	private void Update ()
	{
		animator.Update (Time.time);
	}

	public void InstanceInitialize ()
	{
		GO = this.gameObject;
		TF = this.transform;

		boxImageGO = TF.Find("Image").gameObject;
		openImageGO = TF.Find("OpenImage").gameObject;
		openImageSprite = openImageGO.GetComponent<SpriteRenderer> ();

		flyingItemParent = TF.Find("FlyingItems");
		flyingItemGO = new GameObject[flyingItemParent.childCount];
		flyingItemTF = new Transform[flyingItemParent.childCount];
		flyingItemSprite = new SpriteRenderer[flyingItemParent.childCount];
		for (int i = 0; i < flyingItemParent.childCount; i++) {
			flyingItemTF[i] = flyingItemParent.GetChild(i);
			flyingItemGO[i] = flyingItemTF[i].gameObject;
			flyingItemSprite[i] = flyingItemTF[i].GetComponent<SpriteRenderer> ();
			flyingItemGO[i].SetActive (false);
		}


	}

	public void AddItem (int itemId)
	{
		if (! inBoxItems.ContainsKey (itemId)) {
			inBoxItems [itemId] = 0;
		}

		inBoxItems [itemId] ++;
		inBoxItemsCount ++;

		// Clearing first restarts the bump each time an item is added; the update writes the
		// tweened value straight into the scale, so the box pops to 1.2 and settles at 1.
		animator.AllClear ();
		animator.Add(
			"IconPoyon", 0.3f, 0, 1.2f, 1, com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			() => {}, ()=> {}, delegate(float r) {
			TF.localScale = new Vector3(r, r, r);
			}, ()=> {}
		);
	}

	public void SetNewBox (int itemId)
	{
		// A fresh dictionary, followed by AddItem below, means a shown box always holds at least
		// one id, which Flic needs when it picks sample sprites.
		inBoxItems = new Dictionary<int, int>();
		inBoxItemsCount = 0;
		targetX = Random.Range (-500, 500);
		targetY = Random.Range (-250, -260);
		// z is derived from y, e.g. y = -255 gives z = -755.
		TF.localPosition = new Vector3 (targetX, targetY, -500 + targetY);

		getAnimatingFlag = false;

		TF.localScale = new Vector3 (1, 1, 1);
		boxImageGO.SetActive (true);
		openImageGO.SetActive (false);

		openImageSprite.color = new Color (1, 1, 1, 1);

		GO.SetActive (true);

		AddItem (itemId);

	}

	public void Flic ()
	{
		// Blocks repeat flicks while the collection runs; SetItemToBox also skips boxes in this
		// state.
		if (getAnimatingFlag) {
			return;
		}

		getAnimatingFlag = true;

		animator.AllClear ();
		getStartPosition = TF.localPosition;

		List<int> sampleItemIds = new List<int> ();

		foreach (KeyValuePair<int, int> inBoxItem in inBoxItems) {
			// The whole tally is removed from the waiting-harvest record at flick time, before any
			// animation finishes.
			BattleManager.RemoveWaitHarvestItem (inBoxItem.Key, inBoxItem.Value);
			sampleItemIds.Add (inBoxItem.Key);
		}

		boxImageGO.SetActive(false);
		openImageGO.SetActive(true);

		int n = -1;
		foreach (Transform t in flyingItemTF) {
			n ++;

			float randX = Random.Range (-10, 10);
			// Each flying child shows a randomly chosen id from this box, so a box with several
			// ids mixes their images.
			flyingItemSprite [n].sprite = FallItemController.spriteCache [ItemSetting.GetRealItemData ((sampleItemIds [Random.Range (0, sampleItemIds.Count)])).imageFileName];

			flyingItemGO[n].SetActive(true);
			t.localPosition = new Vector3(randX, 80, getStartPosition.z);

			// Per-iteration copies give each closure its own child and its own delay of k * 0.02
			// seconds, e.g. the fourth child (k = 3) starts 0.06 seconds late.
			int k = n;
			Transform tr = t;
			animator.Add(
				"AnimationY_" + k, getAnimationTime, k * 0.02f, 0, 1, com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
				() => {}, ()=> {}, delegate(float r) {
				// The child moves from (randX, 80) by the distance between the box's start
				// position and the icon, while its scale shrinks from 80 to 0.
				newX = randX + ((iconX - getStartPosition.x) * r);
				newY = 80 + ((iconY - getStartPosition.y) * r);
				tr.localPosition = new Vector3(newX, newY, getStartPosition.z);
				newScale = 80 - (r * 80);
				tr.localScale = new Vector3(newScale, newScale, newScale);
				}, ()=> {}
			);
		}

		// The counter rises by the box total, the flag clears and the box hides only when this
		// one-second fade completes.
		animator.Add (
			"boxAlpha", 1, 0, 1, 0, com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			() => {}, ()=> {}, delegate(float r) {
				openImageSprite.color = new Color (1, 1, 1, r);
			}, ()=> {
				itemGetCounterController.CountUp(inBoxItemsCount);
				getAnimatingFlag = false;
				GO.SetActive(false); 
			}
		);

	}
}
