/*
 * Collects dropped pickups under the pointer in the raid boss battle. Each frame while enableSwipe
 * is set, it reads the pointer position and calls Flic on every active item, item box, flag, medal
 * and gold whose local x lies strictly within 70 units of the pointer's x, ignoring y.
 */
using UnityEngine;

public class RaidBossItemSwipeController : MonoBehaviour {
	public bool enableSwipe;

	private Vector3 mousePosition;
	private int childCount;
	private RaidBossFallItemController[] fallItem;
	private RaidBossFallItemBoxController[] fallItemBox;
	private RaidBossFallFlagController[] fallFlag;
	private RaidBossFallMedalController[] fallMedal;
	private RaidBossFallGoldController[] fallGold;
	
	private Transform fallFoodTransform;
	private Vector3 fallFoodPosition;

	//----------------------------
	void Update () {
		if (!enableSwipe) { return; }
		mousePosition = com.dornetro.unityLibraries.L2.Input.GetMousePosition();

		// The pools are fetched again each frame, so arrays rebuilt by a later Initialize are
		// picked up.
		fallItem = RaidBossFallItemController.GetInstances();
		foreach (RaidBossFallItemController fallItemController in fallItem) {
			// Inactive instances are free pool slots and are skipped.
			if (!fallItemController.GO.activeSelf) { continue; }
			
			fallFoodPosition = fallItemController.TF.localPosition;
			// Only x is tested: an item at x 100 is flicked for any pointer x between 30 and 170,
			// exclusive, at any height.
			if (fallFoodPosition.x > mousePosition.x - 70
				&& fallFoodPosition.x < mousePosition.x + 70) {
				// Calls repeated on later frames are ignored by Flic's own guards while the pickup
				// is flying.
				fallItemController.Flic();
			}
		}

		fallItemBox = RaidBossFallItemBoxController.GetInstances();
		foreach (RaidBossFallItemBoxController fallItemBoxController in fallItemBox) {
			if (!fallItemBoxController.GO.activeSelf) { continue; }
			
			fallFoodPosition = fallItemBoxController.TF.localPosition;
			if (fallFoodPosition.x > mousePosition.x - 70
				&& fallFoodPosition.x < mousePosition.x + 70) {
				fallItemBoxController.Flic();
			}
		}

		fallFlag = RaidBossFallFlagController.GetInstances();
		foreach (RaidBossFallFlagController fallFlagController in fallFlag) {
			if (!fallFlagController.GO.activeSelf) { continue; }
			
			fallFoodPosition = fallFlagController.TF.localPosition;
			if (fallFoodPosition.x > mousePosition.x - 70
				&& fallFoodPosition.x < mousePosition.x + 70) {
				fallFlagController.Flic();
			}
		}

		fallMedal = RaidBossFallMedalController.GetInstances();
		foreach (RaidBossFallMedalController fallMedalController in fallMedal) {
			if (!fallMedalController.GO.activeSelf) { continue; }

			fallFoodPosition = fallMedalController.TF.localPosition;
			if (fallFoodPosition.x > mousePosition.x - 70
				&& fallFoodPosition.x < mousePosition.x + 70) {
				fallMedalController.Flic();
			}
		}

		fallGold = RaidBossFallGoldController.GetInstances();
		foreach (RaidBossFallGoldController fallGoldController in fallGold) {
			if (!fallGoldController.GO.activeSelf) { continue; }

			fallFoodPosition = fallGoldController.TF.localPosition;
			if (fallFoodPosition.x > mousePosition.x - 70
				&& fallFoodPosition.x < mousePosition.x + 70) {
				fallGoldController.Flic();
			}
		}
	}
}
