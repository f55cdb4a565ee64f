/*
 * Animates a tutorial finger UISprite through Finger_1 to Finger_3, 0.2 s per step with step 3
 * held 1 s. It starts hidden until something activates it.
 */
using UnityEngine;

public class TutrialFingerController : MonoBehaviour {

	UISprite sprite;
	int animationStep = 1;
	float animationWait = 0.2f;

	public void Awake() {
		this.gameObject.SetActive (false);
	}

	public void OnEnable() {
		// Each activation resets the shown sprite to Finger_1.
		this.sprite = this.GetComponent<UISprite> ();
		this.sprite.spriteName = "Finger_1";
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

		this.sprite.spriteName = "Finger_" + this.animationStep;
	}

}
