/*
 * Plays the title screen's opening animation on sprites and transforms that the title layout
 * passes in through static fields before any method runs. A private animator advanced in Update
 * drives every tween. Step0 puts each element at its start value, and Step1 schedules the stages
 * as delayed empty tweens whose completion callbacks launch each stage. ForceFinish instead clears
 * pending tweens, writes each element's final value and starts only the looping text pulse. Click
 * builds on ForceFinish to hide the text and the sparkles.
 */
using UnityEngine;
using com.dornetro.unityLibraries;

public class TitleAnimationController : MonoBehaviour {
	public static Transform CatsTF;
	public static UISprite Girls;
	public static Transform GirlsTF;
	public static UISprite Text;
	public static UISprite Title;
	public static Transform TitleTF;
	public static UISprite Rainbow;
	public static UISprite Sky_tenten_Top;
	public static UISprite Sky_tenten_Botom;
	public static UISprite[] Star;
	public static TitleKirakiraController[] kirakira;

	/// <summary>
	/// Every pending tween lives here, so the AllClear at the start of Click, ForceFinish and Step0
	/// cancels whatever stage is still queued.
	/// </summary>
	L2.Animator animator = new L2.Animator();
	
	/////////////////////////////////////////////////////////////////
	
	// Update is called once per frame
	public void Update() {
		animator.Update(Time.time);
	}
	
	public void Click() {
		ForceFinish();
		// ForceFinish has just started the text pulse, so clearing again removes it and the text
		// stays hidden after the tap.
		animator.AllClear();
		Text.alpha = 0;

		foreach(TitleKirakiraController obj in kirakira) {
			obj.gameObject.SetActive(false);
		}
	}
	
	public void ForceFinish() {
		animator.AllClear();
		
		// This works out to -360, the value CatsAnimation tweens to from -850.
		CatsTF.localPosition = new Vector3(0, -(-850+1210), 0);
		Girls.alpha = 1f;
		GirlsTF.localPosition = new Vector3(0, 0, 0);
		GirlsTF.localScale = new Vector3(1, 1, 1);
		Title.alpha = 1f;
		TitleTF.localScale = new Vector3(1, 1, 1);
		Rainbow.alpha = 1f;
		Rainbow.spriteName = "Rainbow_5";
		Sky_tenten_Top.alpha = 1f;
		Sky_tenten_Botom.alpha = 1f;
		foreach(UISprite sprite in Star) {
			sprite.alpha = 1f;
		}
		foreach(TitleKirakiraController obj in kirakira) {
			obj.gameObject.SetActive(true);
		}

		TextAnimation();
	}

	public void Step0() {
		animator.AllClear();
		
		CatsTF.localPosition = new Vector3(0, -850, 0);
		Girls.alpha = 0f;
		GirlsTF.localPosition = new Vector3(0, 0, 0);
		GirlsTF.localScale = new Vector3(5f, 5f, 5f);
		Text.alpha = 0f;
		Title.alpha = 0f;
		TitleTF.localScale = new Vector3(1, 1, 1);
		Rainbow.alpha = 0f;
		Sky_tenten_Top.alpha = 0f;
		Sky_tenten_Botom.alpha = 0f;
		foreach(UISprite sprite in Star) {
			sprite.alpha = 0f;
		}
		
		Step1();
	}
	
	void Step1() {
		CatsAnimation();
		
		// Tweens from 0 to 0 with no update callback act as timers: only the completion callback
		// runs, after the given number of seconds.
		animator.Add("GirlsAnimation_Wait", 2.8f, 0f, 0f, 0f, L2.Animator.Animation.Linear, null, null, null, () => {
			GirlsAnimation();
		});
		animator.Add("RainbowAnimation_Wait", 4f, 0f, 0f, 0f, L2.Animator.Animation.Linear, null, null, null, () => {
			RainbowAnimation();
		});

		animator.Add("TentenAnimation_Wait", 4f, 0f, 0f, 0f, L2.Animator.Animation.Linear, null, null, null, () => {
			TentenAnimation();
		});
		animator.Add("StarAnimation_Wait", 4f, 0f, 0f, 0f, L2.Animator.Animation.Linear, null, null, null, () => {
			StarAnimation();
		});
		animator.Add("TitleAnimation_Wait", 4f, 0f, 0f, 0f, L2.Animator.Animation.Linear, null, null, null, () => {
			TitleAnimation();
		});
		// The wait is zero, so the text pulse begins at once alongside the cats.
		animator.Add("TextAnimation_Wait", 0f, 0f, 0f, 0f, L2.Animator.Animation.Linear, null, null, null, () => {
			TextAnimation();
		});

		animator.Add("KirakiraAnimation_Wait", 5f, 0f, 0f, 0f, L2.Animator.Animation.Linear, null, null, null, () => {
			foreach(TitleKirakiraController obj in kirakira) {
				obj.gameObject.SetActive(true);
			}
		});
	}

	void CatsAnimation() {
		animator.Add("CatsTF", 4f, 0f, -850, -360, L2.Animator.Animation.Linear, null, null,
		             (float r) => CatsTF.localPosition = new Vector3(0, r, 0), null);
	}

	void GirlsAnimation() {
		animator.Add("Girls_Alpha", 0.8f, 0f, 0f, 1f, L2.Animator.Animation.Linear, null, null,
		             (float r) => Girls.alpha = r, null);
		
		animator.Add("Girls_Scale", 1.2f, 0f, 5f, 1f, L2.Animator.Animation.Linear, null, null,
		             (float r) => GirlsTF.localScale = new Vector3(r, r, r), null);
		
		animator.Add("Girls_Position", 1.2f, 0f, 0f, 200, L2.Animator.Animation.QuinticJump, null, null,
		             (float r) => GirlsTF.localPosition = new Vector3(0, r, 0), null);
	}

	void RainbowAnimation() {
		Rainbow.spriteName = "Rainbow_1";
		Rainbow.alpha = 1f;
		animator.Add("Wait", 0.03f, 0f, 0f, 0f, L2.Animator.Animation.Empty, null, null, null, () => {
			Rainbow.spriteName = "Rainbow_2";
		});
		animator.Add("Wait", 0.03f, 0f, 0f, 0f, L2.Animator.Animation.Empty, null, null, null, () => {
			Rainbow.spriteName = "Rainbow_3";
		});
		animator.Add("Wait", 0.03f, 0f, 0f, 0f, L2.Animator.Animation.Empty, null, null, null, () => {
			Rainbow.spriteName = "Rainbow_4";
		});
		animator.Add("Wait", 0.03f, 0f, 0f, 0f, L2.Animator.Animation.Empty, null, null, null, () => {
			Rainbow.spriteName = "Rainbow_5";
		});
	}

	void TentenAnimation() {
		Sky_tenten_Top.alpha = 1f;
		Sky_tenten_Botom.alpha = 1f;
	}
	
	void StarAnimation() {
		int i = 0;
		foreach(UISprite sprite in Star) {
			// Each callback captures its own local copy, so every delayed tween lights its own
			// star. Each delay is random between 0 and 0.2 seconds, and the numbered names keep
			// the tweens distinct.
			UISprite spriteCopy = sprite;
			i++;
			animator.Add("StarAnimation" + i, Random.Range(0f, 0.2f), 0f, 0f, 0f, L2.Animator.Animation.Empty, null, null, null, () => {
				spriteCopy.alpha = 1f;
			});
		}
	}
	
	void TitleAnimation() {
		animator.Add("TitleAnimation_Alpha", 0.2f, 0f, 0f, 1f, L2.Animator.Animation.Linear, null, null,
		             (float r) => Title.alpha = r, null);
		animator.Add("TitleAnimation_Scale", 0.2f, 0f, 1f, 1.1f, L2.Animator.Animation.Linear, null, null,
		             (float r) => TitleTF.localScale = new Vector3(r, r, r), null);
		animator.Add("TitleAnimation_Scale", 0.2f, 0f, 1.1f, 1f, L2.Animator.Animation.Linear, null, null,
		             (float r) => TitleTF.localScale = new Vector3(r, r, r), null);
	}

	void TextAnimation() {
		// The method passes itself as its own completion callback, so the pulse restarts until an
		// AllClear cancels it.
		System.Action repeat = () => {
			TextAnimation();
		};
		animator.Add("TextAnimation_Alpha", 2f, 0f, 0f, 1f, L2.Animator.Animation.QuinticJump, null, null,
		             (float r) => Text.alpha = r, repeat);
	}

}
