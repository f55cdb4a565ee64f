/*
 * While enableSwipe is set, each frame flicks every active falling item, item box and seed whose
 * local x lies within 70 units of the pointer's x. Instances are fetched again every frame. Only x
 * is compared, so the pointer's height is ignored.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

public class ItemSwipeController : MonoBehaviour {
	public bool enableSwipe;

	private Vector3 mousePosition;
	private int childCount;
	private FallItemController[] fallItem;
	private FallItemBoxController[] fallItemBox;
	private FallSeedController[] fallSeed;
	private Transform fallFoodTransform;
	private Vector3 fallFoodPosition;
	void Update () {
		if (!enableSwipe) return;

		mousePosition = com.dornetro.unityLibraries.L2.Input.GetMousePosition();

		fallItem = FallItemController.GetInstances();
		foreach (FallItemController current in fallItem) {
			if (!current.GO.activeSelf) continue;
			fallFoodPosition = current.TF.localPosition;
			// The bounds are strict: with the pointer at x 100, objects at x 31 through 169 are
			// flicked, but not those at exactly 30 or 170.
			if (fallFoodPosition.x > mousePosition.x - 70f && fallFoodPosition.x < mousePosition.x + 70f) {
				current.Flic();
			}
		}

		fallItemBox = FallItemBoxController.GetInstances();
		foreach (FallItemBoxController current in fallItemBox) {
			if (!current.GO.activeSelf) continue;
			fallFoodPosition = current.TF.localPosition;
			if (fallFoodPosition.x > mousePosition.x - 70f && fallFoodPosition.x < mousePosition.x + 70f) {
				current.Flic();
			}
		}

		fallSeed = FallSeedController.GetInstances();
		foreach (FallSeedController current in fallSeed) {
			if (!current.GO.activeSelf) continue;
			fallFoodPosition = current.TF.localPosition;
			if (fallFoodPosition.x > mousePosition.x - 70f && fallFoodPosition.x < mousePosition.x + 70f) {
				current.Flic();
			}
		}
	}
}
