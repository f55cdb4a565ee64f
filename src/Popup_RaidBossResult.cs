/*
 * Plays the raid boss result popup. OpenPopup registers the buttons through Initialize, resets the
 * curtains off screen, loads the win and ranking prizes into treasure-box slots and starts a chain
 * of animations on one shared animator. ViewAnimation fades the gray overlay, then calls
 * ViewAnimationStep2, which drops and sways the curtains. A timed empty entry then calls
 * ViewAnimationStep3, which picks the Win or Lose panel from RaidBoss state and pulls the curtains
 * open. When a ranking prize exists, a ClickTarget enabled at the end of the opening swaps to the
 * Ranking panel, and any close button runs CloseAnimation, which fades through black, clears
 * isEnable and destroys the popup.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

using RealGirlData = GirlSetting.RealGirlData;

public class Popup_RaidBossResult : L2_LayoutController {
	/// <summary>
	/// Curtain positions once fully opened; ViewAnimationStep3 spreads the curtains out to these
	/// values.
	/// </summary>
	private float curtainTopLastY = 533;
	private float curtainTopLeftLastX = -80;
	private float curtainTopRightLastX = 120;
	private float curtainLeftLastX = -600;
	private float curtainRightLastX = 600;

	private Transform curtainTopTF;
	private Transform curtainTopLeftTF;
	private Transform curtainTopRightTF;
	private Transform curtainLeftTF;
	private Transform curtainRightTF;

	/// <summary>
	/// Off-screen starting positions that OpenPopup resets the curtains to and that
	/// ViewAnimationStep2 slides them in from.
	/// </summary>
	private float curtainTopFirstY = 572;
	private float curtainTopLeftFirstX = -350;
	private float curtainTopRightFirstX = 370;
	private float curtainLeftFirstX = -720;
	private float curtainRightFirstX = 720;

	/// <summary>
	/// Static, so every instance shares it and each Initialize reassigns it; CloseAnimation drives
	/// its alpha to fade the screen to black and back.
	/// </summary>
	private static SpriteRenderer blackOut;

	/// <summary>
	/// Set true in OpenPopup and false only in CloseAnimation's completion just before the object
	/// is destroyed, so other code can read it to tell whether a result popup is showing.
	/// </summary>
	public static bool isEnable = false;

	/// <summary>
	/// Every timed effect in this popup, from the overlay fade to the close fade, is queued on this
	/// one animator and advanced by Update.
	/// </summary>
	private com.dornetro.unityLibraries.L2.Animator animator = new com.dornetro.unityLibraries.L2.Animator();

	/// <summary>
	/// Guards Update so the animator is not ticked before Initialize has found the curtain
	/// transforms that its callbacks write to.
	/// </summary>
	private bool Popup_Initialized = false;

	public override void Initialize() {
		curtainTopTF = FindTransform("Curtain/Curtain_Top");
		curtainTopLeftTF = FindTransform("Curtain/Curtain_TopLeft");
		curtainTopRightTF = FindTransform("Curtain/Curtain_TopRight");
		curtainLeftTF = FindTransform("Curtain/Curtain_Left");
		curtainRightTF = FindTransform("Curtain/Curtain_Right");
		blackOut = Find("BlackOut").GetComponent<SpriteRenderer>();

		// Stays hidden until CloseAnimation shows it at zero alpha.
		Hide("BlackOut");

		{	// デフォルトの場合。
			// The Win and Ranking panels each have their own present-box button; both leave
			// through a scene change to FarmScene with Layout_PresentBox instead of running
			// CloseAnimation.
			GameObject obj = Find("Win/Button_PresentBox");
			ClickEvent.SetOnClickEvent(obj, () => {
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1);
				Control.ChangeScene("FarmScene", "Layout_PresentBox");
			}, UIButtonMessage.Trigger.OnClick);
		}

		{	// ランキングの場合。
			GameObject obj = Find("Ranking/Button_PresentBox");
			ClickEvent.SetOnClickEvent(obj, () => {
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1);
				Control.ChangeScene("FarmScene", "Layout_PresentBox");
			}, UIButtonMessage.Trigger.OnClick);
		}

		// 閉じるボタン
		{	// 負けの場合
			// All three close buttons take the same path: the tap sound, then CloseAnimation.
			ClickEvent.SetOnClickEvent(Find("Lose/Button_Close"), () => {
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1);
				CloseAnimation();
			}, UIButtonMessage.Trigger.OnClick);
		}

		{	// 勝ってればの場合
			ClickEvent.SetOnClickEvent(Find("Win/Button_Close"), () => {
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1);
				CloseAnimation();
			}, UIButtonMessage.Trigger.OnClick);
		}

		{	// ランキングの場合。
			ClickEvent.SetOnClickEvent(Find("Ranking/Button_Close"), () => {
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1);
				CloseAnimation();
			}, UIButtonMessage.Trigger.OnClick);
		}

		// クリック対象
		ClickEvent.SetOnClickEvent(
			Find("ClickTarget"),
			() => {
				// Only reachable once ViewAnimationStep3 has enabled ClickTarget because a ranking
				// prize exists; it replaces Win or Lose with Ranking and hides itself so it fires
				// once. PaperStorm is shown here even after a loss.
				Hide("Win");
				Hide("Lose");
				Hide("ClickTarget");
				Show("PaperStorm");
				Show("Ranking");
			},
			UIButtonMessage.Trigger.OnClick);

		Popup_Initialized = true;
	}

	public void Update() {
		if (Popup_Initialized == false) {
			return;
		}
		animator.Update(Time.time);
	}

	public void OpenPopup() {
		// Start and Initialize are called directly here, so OpenPopup is the entry point;
		// Initialize registers the handlers and sets Popup_Initialized.
		this.Start();
		this.Initialize();

		transform.localScale = new Vector3(1, 1, 1);

		// 初期設定
		Hide("Background");
		// Every result panel starts hidden; ViewAnimationStep3 decides which one to show.
		Hide("Win");
		Hide("Lose");
		Hide("Ranking");
		Hide("ClickTarget");

		// ポップアップスタートの形まで戻す。
		{	FindUISprite("AlphaGray").alpha = 0f;
			curtainTopTF.localPosition = new Vector3(0, curtainTopFirstY);
			curtainTopLeftTF.localPosition = new Vector3(curtainLeftFirstX, 0);
			curtainTopRightTF.localPosition = new Vector3(curtainRightFirstX, 0);
			curtainLeftTF.localPosition = new Vector3(curtainLeftFirstX, 0);
			curtainRightTF.localPosition = new Vector3(curtainRightFirstX, 0);

			// 報酬。
			{	int prizeCount = 0;
				foreach (Prize.PrizeSettingBase prizeData in RaidBoss.getWinPrize) {
					prizeCount = prizeCount + 1;
					var ptcbc = Find("Win/PrizeImage/Prize" + prizeCount).GetComponent<Popup_RaidBossResultTreasureBoxController>();
					ptcbc.SetAnimation(prizeData);
				}
			}
			{	int prizeCount = 0;
				// Ranking prize boxes start their animation now, even though the Ranking panel
				// stays hidden until ClickTarget is clicked.
				foreach (Prize.PrizeSettingBase prizeData in RaidBoss.getRankingPrize) {
					prizeCount = prizeCount + 1;
					var ptcbc = Find("Ranking/PrizeImage/Prize" + prizeCount).GetComponent<Popup_RaidBossResultTreasureBoxController>();
					ptcbc.SetAnimation(prizeData);
				}
			}

			Show("Curtain");
			ViewAnimation();	// ポップアップ表示時の動き。

			isEnable = true;
			SetEnable();
		}
	}

	/// <summary>
	/// Fades AlphaGray from 0 to 0.5 alpha, then hands off to ViewAnimationStep2 in the completion
	/// callback.
	/// </summary>
	private void ViewAnimation() {
		Show("AlphaGray");
		animator.Add(
			"ViewAnimation",
			1.5f, 0f, 0f, 0.5f,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				FindUISprite("AlphaGray").alpha = step;
			},
			() => {
				ViewAnimationStep2();
			});
	}

	/// <summary>
	/// Drops the top curtain from curtainTopFirstY to 385 and slides the other curtains from their
	/// first X to 0. Entries with the same name have chained values, each rotation starting where
	/// the previous one ended: the top curtain rocks 0→1→-1→0 degrees, so it ends upright.
	/// </summary>
	private void ViewAnimationStep2() {
		float valueY = curtainTopFirstY;
		animator.Add(
			"curtainTop",
			0.1f, 0, valueY, 385,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				curtainTopTF.localPosition = new Vector3(0f, step);
			},
			null
		);
		animator.Add(
			"curtainTop",
			0.1f, 0, 0, 1,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				curtainTopTF.eulerAngles = new Vector3(0, 0, step);
			},
			null
		);
		animator.Add(
			"curtainTop",
			0.2f, 0, 1, -1,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				curtainTopTF.eulerAngles = new Vector3(0, 0, step);
			},
			null
		);
		animator.Add(
			"curtainTop",
			0.2f, 0, -1, 0f,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				curtainTopTF.eulerAngles = new Vector3(0, 0, step);
			},
			null
		);


		// valueY here carries the X start values of the horizontal curtains; it only supplies each
		// entry's starting point.
		valueY = curtainTopLeftFirstX;
		animator.Add(
			"curtainTopLeft",
			0.2f, 0, valueY, 0f,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				curtainTopLeftTF.localPosition = new Vector3(step, 0);
			},
			null
		);
		valueY = curtainTopRightFirstX;
		animator.Add(
			"curtainTopRight",
			0.2f, 0, valueY, 0f,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				curtainTopRightTF.localPosition = new Vector3(step, 0);
			},
			null
		);

		valueY = curtainLeftFirstX;
		animator.Add(
			"curtainLeft",
			0.2f, 0, valueY, 0f,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				curtainLeftTF.localPosition = new Vector3(step, 0);
			},
			null
		);
		// The left curtain rocks 0→-1→1→0, mirroring the right curtain's 0→1→-1→0, so the two sway
		// in opposite directions.
		animator.Add(
			"curtainLeft",
			0.1f, 0, 0, -1,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				curtainLeftTF.eulerAngles = new Vector3(0, 0, step);
			},
			null
		);
		animator.Add(
			"curtainLeft",
			0.2f, 0, -1, 1,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				curtainLeftTF.eulerAngles = new Vector3(0, 0, step);
			},
			null
		);
		animator.Add(
			"curtainLeft",
			0.2f, 0, 1, 0,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				curtainLeftTF.eulerAngles = new Vector3(0, 0, step);
			},
			null
		);

		valueY = curtainRightFirstX;
		animator.Add(
			"curtainRight",
			0.2f, 0, valueY, 0f,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				curtainRightTF.localPosition = new Vector3(step, 0);
			},
			null
		);
		animator.Add(
			"curtainRight",
			0.1f, 0, 0, 1,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				curtainRightTF.eulerAngles = new Vector3(0, 0, step);
			},
			null
		);
		animator.Add(
			"curtainRight",
			0.2f, 0, 1, -1,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				curtainRightTF.eulerAngles = new Vector3(0, 0, step);
			},
			null
		);
		animator.Add(
			"curtainRight",
			0.2f, 0, -1, 0,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				curtainRightTF.eulerAngles = new Vector3(0, 0, step);
			},
			null
		);

		// An Empty entry with no step callback acts as a timer; its completion moves on to
		// ViewAnimationStep3.
		animator.Add(
			"Step2Wait",
			1.5f, 0, 0, 0,
			com.dornetro.unityLibraries.L2.Animator.Animation.Empty,
			null,
			null,
			null,
			() => {
				ViewAnimationStep3();
			}
		);
	}

	// 報酬表示。
	private void ViewAnimationStep3() {
		// The background is shown only now, after the curtains have settled.
		Show("Background");

		// Only team ids 0 and 1 have a badge; any other id leaves both hidden.
		Find("Win/Team0").SetActive(RaidBoss.beforSelfTeamId == 0);
		Find("Win/Team1").SetActive(RaidBoss.beforSelfTeamId == 1);

		// Rank 0 is treated as unranked and shows 圏外. Otherwise the number gets group separators,
		// so 12345 reads 12,345, and the [rrggbb] tags colour the number yellow and the suffix
		// white. The same text goes on all three panels.
		if (RaidBoss.getRankingPrizeRank != 0) {
			FindUILabel("Win/Rank").text = "前回のあなたの順位：" + "[fff600]" + string.Format("{0:#,0}", RaidBoss.getRankingPrizeRank) + "[ffffff]位";
			FindUILabel("Lose/Rank").text = "前回のあなたの順位：" + "[fff600]" + string.Format("{0:#,0}", RaidBoss.getRankingPrizeRank) + "[ffffff]位";
			FindUILabel("Ranking/Rank").text = "前回のあなたの順位：" + "[fff600]" + string.Format("{0:#,0}", RaidBoss.getRankingPrizeRank) + "[ffffff]位";
		} else {
			FindUILabel("Win/Rank").text = "前回のあなたの順位：" + "[ffffff]圏外";
			FindUILabel("Lose/Rank").text = "前回のあなたの順位：" + "[ffffff]圏外";
			FindUILabel("Ranking/Rank").text = "前回のあなたの順位：" + "[ffffff]圏外";
		}

		// クリック演出が必要かどうか。
		bool clickTargetFlag = false;

		// 勝敗判定と報酬表示の有無。
		if (RaidBoss.isTeamWin == true && RaidBoss.getRankingPrize.Count != 0) {
			Hide("Win/Button_PresentBox");
			Hide("Win/Button_Close");
			FindTransform("Win/Prize").localPosition = new Vector3(0, -25f, 0f);
			Show("Win");
			Show("PaperStorm");
			clickTargetFlag = true;
		} else if (RaidBoss.isTeamWin == true) {
			Show("Win/Button_PresentBox");
			Show("Win/Button_Close");
			FindTransform("Win/Prize").localPosition = new Vector3(0, -4f, 0f);
			Show("Win");
			Show("PaperStorm");
		} else if (RaidBoss.isTeamWin == false && RaidBoss.getRankingPrize.Count != 0) {
			Hide("Lose/Button_Close");
			Show("Lose");
			Hide("PaperStorm");
			clickTargetFlag = true;
		} else {
			Show("Lose/Button_Close");
			Show("Lose");
			Hide("PaperStorm");
		}

		// Starts from 385 and 0, the values where ViewAnimationStep2 left the curtains, and
		// spreads them to their last positions to reveal the chosen panel.
		animator.Add(
			"curtainTop",
			1.0f, 0, 385, curtainTopLastY,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				curtainTopTF.localPosition = new Vector3(0f, step);
			},
			() => {
				// ClickTarget is enabled only when the top curtain finishes, so the swap to
				// Ranking cannot be triggered while the curtains are still opening.
				Find("ClickTarget").SetActive(clickTargetFlag);
			});
		animator.Add(
			"curtainTopLeft",
			1.0f, 0, 0, curtainTopLeftLastX,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				curtainTopLeftTF.localPosition = new Vector3(step, 0);
			},
			null
		);
		animator.Add(
			"curtainTopRight",
			1.0f, 0, 0, curtainTopRightLastX,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				curtainTopRightTF.localPosition = new Vector3(step, 0);
			},
			null
		);
		animator.Add(
			"curtainLeft",
			1.0f, 0, 0, curtainLeftLastX,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				curtainLeftTF.localPosition = new Vector3(step, 0);
			},
			null
		);
		animator.Add(
			"curtainRight",
			1.0f, 0, 0, curtainRightLastX,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				curtainRightTF.localPosition = new Vector3(step, 0);
			},
			null
		);
	}

	/// <summary>
	/// The first entry raises blackOut alpha from 0 to 1, and a second entry under the same name
	/// lowers it from 1 to 0. That second entry also takes a callback, placed ahead of its step
	/// callback, which hides every panel. Its completion clears isEnable and destroys this
	/// GameObject, and with it this animator.
	/// </summary>
	private void CloseAnimation() {
		// Alpha is reset to 0 before showing, so the overlay does not appear at its previous
		// opacity.
		blackOut.color = new Color(0f, 0f, 0f, 0f);
		Show("BlackOut");
		animator.Add(
			"CloseAnimation",
			0.5f, 0f, 0f, 1f,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			null,
			(float step) => {
				blackOut.color = new Color(0f, 0f, 0f, step);
			},
			null);
		animator.Add(
			"CloseAnimation",
			0.5f, 0f, 1f, 0f,
			com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
			null,
			() => {
				Hide("AlphaGray");
				Hide("Background");
				Hide("Curtain");
				Hide("Win");
				Hide("Lose");
				Hide("Ranking");
				Hide("PaperStorm");
			},
			(float step) => {
				blackOut.color = new Color(0f, 0f, 0f, step);
			},
			() => {
				isEnable = false;
				Destroy(this.gameObject);
			});
	}
}
