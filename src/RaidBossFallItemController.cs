/*
 * Pools the falling food items of the raid boss battle and handles their pickup. SetNewStart
 * credits the user's food count at once, then reuses a free pooled item or, when none is free,
 * pushes the oldest started item into an item box and reuses it. Flic, called from swipe handling,
 * flies an item to the counter icon and counts it.
 */
using UnityEngine;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class RaidBossFallItemController : FallItemController {
	private static RaidBossFallItemController[] instances;
	private static RaidBossFallItemController oldestStartController;

	//-- Method ------------------------------
	//----------------------------
	private static ItemGetCounterController itemGetCounterController { get { return Layout_RaidBossBattle.itemGetCounterController; } }

	//----------------------------
	public static void Initialize () {
		Vector3 itemGetCounterControllerPosition = itemGetCounterController.transform.localPosition;

		iconX = itemGetCounterControllerPosition.x;
		iconY = itemGetCounterController.transform.localPosition.y;

		baseObject.SetActive (false);
		baseTransform = baseObject.transform;
		instances = new RaidBossFallItemController[maxInstanceCount];
		for (int i = 0; i < maxInstanceCount; i ++) {
			GameObject newObject = Instantiate (baseObject) as GameObject;
			newObject.transform.parent = parentTransform;
			newObject.transform.localScale = baseTransform.localScale;
			newObject.GetComponent<RaidBossFallItemController>().InstanceInitialize();
			instances[i] = newObject.GetComponent<RaidBossFallItemController>();
		}
	}

	//----------------------------
	public static void SetNewStart (int setItemId, Vector3 setPosition, bool directLandingFlag = false) {
		// The item is credited to user data here, at drop time, before any pickup animation.
		UserData.UpFoodItemCount(setItemId, 1);

		// Reset on each call, with -1 marking that no start time has been seen yet. The scan stops
		// at the first inactive item, so the whole pool is searched for the oldest only when every
		// item is active.
		oldestStartController = null;
		oldestStartTime = -1;
		foreach (RaidBossFallItemController fallItemController in instances) {
			if (oldestStartTime == -1 || oldestStartTime > fallItemController.startTime) {
				oldestStartTime = fallItemController.startTime;
				oldestStartController = fallItemController;
			}
			if (fallItemController.GO.activeSelf != false) {
				continue;
			}

			fallItemController.SetStart(setItemId, setPosition, directLandingFlag);
			return;
		}
		// Every item was busy, so the oldest one hands its id to an item box before being
		// restarted with the new item.
		oldestStartController.ToItemBox();
		oldestStartController.SetStart(setItemId, setPosition, directLandingFlag);
	}

	//----------------------------
	public static RaidBossFallItemController[] GetInstances () {
		return instances;
	}

	//----------------------------
	public void Flic (bool force = false) {
		// force skips the wait for the item to become collectable, and getAnimatingFlag stops a
		// second Flic from restarting a pickup in flight.
		if (!enableGet && !force) { return; }
		if (getAnimatingFlag) { return; }
		getAnimatingFlag = true;
		Sound.PlaySE_ItemSwipe();
		animator.AllClear();
		getStartPosition = TF.localPosition;
		animatorEnable = true;
		BattleManager.RemoveWaitHarvestItem(selfItemId);
		animator.Add("AnimationY", getAnimationTime, 0, 0, 1, Animator.Animation.Linear, () => {}, () => {}, (r) => {
			// r goes from 0 to 1, so the item moves in a straight line to the counter icon and
			// shrinks from scale 1 to 0.2; at r = 0.5 it is halfway there at scale 0.6.
			newX = getStartPosition.x + (iconX - getStartPosition.x) * r;
			newY = getStartPosition.y + (iconY - getStartPosition.y) * r;
			TF.localPosition = new Vector3(newX, newY, getStartPosition.z);

			newScale = 1 - r * 0.8f;
			TF.localScale = new Vector3(newScale, newScale, newScale);
		}, () => {
			itemGetCounterController.CountUp(1);
			animatorEnable = false;
			this.GO.SetActive(false);
		});
	}

	//----------------------------
	public void ToItemBox () {
		RaidBossFallItemBoxController.SetItemToBox(selfItemId);
		this.GO.SetActive(false);
	}
}
