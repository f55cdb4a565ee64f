/*
 * Animates a tutorial finger SpriteRenderer through Finger_1 to Finger_3, 0.2 s per step with step
 * 3 held 1 s. It starts inactive and is shown only when something activates it.
 */
using UnityEngine;

public class TutrialFingerControllerSR : MonoBehaviour {

	SpriteRenderer sprite;
	int animationStep = 1;
	float animationWait = 0.2f;

	/// <summary>
	/// Loaded from Resources on the first activation of any instance and then shared by all
	/// instances.
	/// </summary>
	private static SpriteManager spriteManager;

	public void Awake() {
		this.gameObject.SetActive (false);
	}
		
	public void OnEnable() {
		if (spriteManager == null) {
			spriteManager = (Resources.Load ("Common/Image/CommonSprite/CommonSprite_Prefab") as GameObject).GetComponent<SpriteManager> ();
		}
		this.sprite = this.GetComponent<SpriteRenderer> ();
		this.sprite.sprite = spriteManager.GetSprite("Finger_1");
	}

	public void Update() {
		this.animationWait -= Time.deltaTime;
		if (this.animationWait > 0) {
			return;
		}
		this.animationStep++;
		if (this.animationStep > 3) {
			this.animationStep = 1;
		}
		if (this.animationStep == 3) {
			this.animationWait = 1f;
		} else {
			this.animationWait = 0.2f;
		}

		this.sprite.sprite = spriteManager.GetSprite("Finger_" + this.animationStep);
	}

}
