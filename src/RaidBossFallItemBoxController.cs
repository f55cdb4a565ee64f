/*
 * Keeps a pool of item boxes for the raid boss battle that collect dropped food items when the
 * fall item pool has no free slot, and plays the pickup animation for a whole box. Initialize
 * clones the template into the pool, SetItemToBox routes each item id into the first box that can
 * take it, and Flic opens a box, flies item icons to the counter and credits every item it held.
 * Initialize must run before the other two, since both read the pool and the counter icon
 * position.
 */
using System.Collections.Generic;
using UnityEngine;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class RaidBossFallItemBoxController : FallItemBoxController {
	private static RaidBossFallItemBoxController[] instances;

	//-- Method ------------------------------
	//----------------------------
	private static ItemGetCounterController itemGetCounterController { get { return Layout_RaidBossBattle.itemGetCounterController; } }

	//----------------------------
	public static void Initialize () {
		// The counter's local position is the target that the flying icons shrink into during
		// Flic.
		Vector3 itemGetCounterControllerPosition = itemGetCounterController.transform.localPosition;

		iconX = itemGetCounterControllerPosition.x;
		iconY = itemGetCounterController.transform.localPosition.y;

		// The template is hidden first so every clone starts inactive, which is how SetItemToBox
		// tells free boxes from used ones.
		baseObject.SetActive (false);
		baseTransform = baseObject.transform;
		instances = new RaidBossFallItemBoxController[maxInstanceCount];
		for (int i = 0; i < maxInstanceCount; i ++) {
			GameObject newObject = Instantiate (baseObject) as GameObject;
			newObject.transform.parent = parentTransform;
			newObject.transform.localScale = baseTransform.localScale;
			newObject.GetComponent<RaidBossFallItemBoxController>().InstanceInitialize();
			instances[i] = newObject.GetComponent<RaidBossFallItemBoxController>();
		}
	}

	//----------------------------
	public static void SetItemToBox (int setItemId) {
		// Scans in pool order: the first active box holding under 1000 items takes the item,
		// otherwise the first inactive box is opened for it. A full active box is passed over, and
		// if every box is active and full the item is not placed.
		foreach (RaidBossFallItemBoxController fallItemBoxController in instances) {
			if (fallItemBoxController.GO.activeSelf == true
				&& fallItemBoxController.inBoxItemsCount < 1000) {
				fallItemBoxController.AddItem(setItemId);
				return;
			}

			if (!fallItemBoxController.GO.activeSelf) {
				fallItemBoxController.SetNewBox(setItemId);
				return;
			}
		}
	}

	//----------------------------
	public static RaidBossFallItemBoxController[] GetInstances () {
		return instances;
	}

	//----------------------------
	public void Flic () {
		if (getAnimatingFlag) { return; }
		getAnimatingFlag = true;

		animator.AllClear();
		getStartPosition = TF.localPosition;
		List<int> items = new List<int>();
		foreach (KeyValuePair<int, int> itemIdAndCount in inBoxItems) {
			items.Add(itemIdAndCount.Key);
		}

		boxImageGO.SetActive(false);
		openImageGO.SetActive(true);
		// Each child of flyingItemTF is paired by index with the flyingItemSprite and flyingItemGO
		// entries and shows a randomly chosen item id from the box; each lambda captures its own
		// copies of the counter, transform and x offset.
		int objectCounter = -1;
		foreach (Transform token in flyingItemTF) {
			objectCounter ++;
			float randX = Random.Range(-10, 10);
			flyingItemSprite[objectCounter].sprite = FallItemController.spriteCache[ItemSetting.GetRealItemData(items[Random.Range(0, items.Count)]).imageFileName];
			flyingItemGO[objectCounter].SetActive(true);
			token.localPosition = new Vector3(randX, 80, getStartPosition.z);

			int tokenCounter = objectCounter;
			Transform token_copy = token;
			float tokenAnimationTime = getAnimationTime;
			animator.Add("AnimationY_" + tokenCounter, tokenAnimationTime, tokenCounter * 0.02f, 0, 1, Animator.Animation.Linear, () => {}, () => {}, (r) => {
				newX = randX + (iconX - getStartPosition.x) * r;
				newY = 80 + (iconY - getStartPosition.y) * r;
				token_copy.localPosition = new Vector3(newX, newY, getStartPosition.z);

				newScale = 80 - r * 80;
				token_copy.localScale = new Vector3(newScale, newScale, newScale);
			}, () => {});
		}

		// Runs one second; once the open image has faded out, the counter is credited with the
		// box's full item count and the box returns to the free pool.
		animator.Add("boxAlpha", 1, 0, 1, 0, Animator.Animation.Linear, () => {}, () => {}, (r) => {
			openImageSprite.color = new Color(1, 1, 1, r);
		}, () => {
			itemGetCounterController.CountUp(inBoxItemsCount);
			getAnimatingFlag = false;
			this.GO.SetActive(false);
		});
	}
}
