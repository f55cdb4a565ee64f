/*
 * Plays the login bonus popup. OpenPopup resets the layout, chooses which bonus panel and stamps
 * apply from UserData.getLoginBonusNumber, fills the Bonus_2 panel with stats from GirlSetting,
 * and starts a chained sequence. In that sequence ViewAnimation fades in a gray overlay,
 * ViewAnimationStep2 swings the curtains open, and ViewAnimationStep3 shows page "1" and stamps
 * the current day. The OK button on page "1" switches to page "2". The OK button on page "2" runs
 * CloseAnimation, which fades through black, clears isViewing and destroys the popup. Every step
 * is queued on one Animator, which Update advances each frame.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class LoginBonusPopupController : L2_LayoutController{
	public static bool isNeedView	= false;
	/// <summary>
	/// Set true by OpenPopup and false only at the end of CloseAnimation.
	/// </summary>
	public static bool isViewing	= false;

	Animator	animator	= new Animator();

	private Transform	curtainTopTF;
	private Transform	curtainTopLeftTF;
	private Transform	curtainTopRightTF;
	private Transform	curtainLeftTF;
	private Transform	curtainRightTF;
	/// <summary>
	/// Static, so every instance shares it; Initialize reassigns it on each open.
	/// </summary>
	private static SpriteRenderer	blackOut;

	/// <summary>
	/// Resting positions that the curtains reach at the end of ViewAnimationStep3.
	/// </summary>
	private float	curtainTopLastY				=  579f;
	private float	curtainTopLeftLastX			= -339f;
	private float	curtainTopRightLastX		=  363f;
	private float	curtainLeftLastX			= -700f;
	private float	curtainRightLastX			=  700f;

	/// <summary>
	/// Starting positions, used by OpenPopup and as the start values in ViewAnimationStep2.
	/// </summary>
	private float	curtainTopFirstY			=  572f;
	private float	curtainTopLeftFirstX		= -350f;
	private float	curtainTopRightFirstX		=  370f;
	private float	curtainLeftFirstX			= -720f;
	private float	curtainRightFirstX			=  720f;

	/// <summary>
	/// Keeps Update idle until Initialize has found the transforms and registered the buttons.
	/// </summary>
	bool	Popup_Initialized;

	public override void Initialize(){
		curtainTopTF		= FindTransform("Curtain/Curtain_Top");
		curtainTopLeftTF	= FindTransform("Curtain/Curtain_TopLeft");
		curtainTopRightTF	= FindTransform("Curtain/Curtain_TopRight");
		curtainLeftTF		= FindTransform("Curtain/Curtain_Left");
		curtainRightTF		= FindTransform("Curtain/Curtain_Right");
		blackOut	= Find("BlackOut").GetComponent<SpriteRenderer>();
		Hide("BlackOut");

		// Page "1" OK swaps to page "2"; the popup stays open.
		ClickEvent.SetOnClickEvent(Find("1/Button_OK"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip);
			Hide("1");
			Show("2");
		}, UIButtonMessage.Trigger.OnClick);

		// Page "2" OK is the only path shown here that closes the popup.
		ClickEvent.SetOnClickEvent(Find("2/Button_OK"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip);
			CloseAnimation();
		}, UIButtonMessage.Trigger.OnClick);

		Popup_Initialized	= true;
	}

  
	public void	Update(){
		if(!Popup_Initialized){ return; }
		animator.Update(Time.time);
		// A negative z turn of 30 degrees per second spins the flash clockwise at a rate that does
		// not depend on frame rate.
		FindTransform("2/Flash").Rotate(0f, 0f, -30f * Time.deltaTime);
	}


	public void	OpenPopup(){
		Start();
		Initialize();
		isViewing		= true;

		// Resets the state so the fade starts from a clear overlay with both pages hidden.
		transform.localScale	= new Vector3(1f, 1f, 1f);
		Hide("Background");
		Hide("1");
		Hide("2");
		FindUISprite("AlphaGray").alpha	= 0f;

		curtainTopTF.localPosition		= new Vector3(0f, curtainTopFirstY, 0f);
		curtainTopLeftTF.localPosition	= new Vector3(curtainLeftFirstX, 0f, 0f);
		curtainTopRightTF.localPosition	= new Vector3(curtainRightFirstX, 0f, 0f);
		curtainLeftTF.localPosition		= new Vector3(curtainLeftFirstX, 0f, 0f);
		curtainRightTF.localPosition	= new Vector3(curtainRightFirstX, 0f, 0f);

		// Shows only the panel for today's number. For example, number 3 activates Bonus_3 and
		// hides the other nine.
		for(int i=1;i<=10;i++){
			Find("2/Bonus_" + i).SetActive(i == UserData.getLoginBonusNumber);
		}

		// Always fills the Bonus_2 panel, whichever day is current.
		GirlSetting.RealGirlData	realGirlData
			= GirlSetting.GetRealGirlData("CandySakura", 0, 1, false);

		Find("2/Bonus_2/AttackNumber").GetComponent<ImageNumber2>().SetNumber(realGirlData.attackPerSecond);
		Find("2/Bonus_2/AbsenceNumber").GetComponent<ImageNumber2>().SetNumber(realGirlData.absenceTimeSecond / 60);
		// The item-rank sprite comes from the sprite manager of the AttackNumber ImageNumber2
		// component.
		Find("2/Bonus_2/ItemRank").GetComponent<SpriteRenderer>().sprite
			= Find("2/Bonus_2/AttackNumber").GetComponent<ImageNumber2>().spriteManager.GetSprite("Item_" + realGirlData.dropItemRank);
		Find("2/Bonus_2/AttackRank").GetComponent<UISprite>().spriteName		= "PowerUp_ListRank_" + realGirlData.attackPerSecondRank;
		Find("2/Bonus_2/AbsenceRank").GetComponent<UISprite>().spriteName	= "PowerUp_ListRank_" + realGirlData.absenceTimeRank;
		Find("2/Bonus_2/ItemRankSprite").GetComponent<UISprite>().spriteName	= "PowerUp_ListRank_" + realGirlData.dropItemRank;


		Show("Curtain");

		ViewAnimation();

		// SetEnable runs right away; the animations continue in later Update calls.
		SetEnable();
	}


	private void	ViewAnimation(){
		Show("AlphaGray");
		// Fades AlphaGray from 0 to 0.5 over 1.5 seconds, and its last callback starts step 2.
		animator.Add("ViewAnimation",						1.5f, 0f,	0f, 0.5f, Animator.Animation.Linear, null, null,  (r) => { FindUISprite("AlphaGray").alpha	= r; }, () => { ViewAnimationStep2(); });
	}

	private void	ViewAnimationStep2(){
		// Drops the top curtain from 572 to 385, then sways it through 0, 1, -1 and 0 degrees.
		animator.Add("curtainTop",		0.1f,	0f, curtainTopFirstY,	385f,	Animator.Animation.Linear, null, null, (r)=>{ curtainTopTF.localPosition = new Vector3(0f, r, 0f);});
		animator.Add("curtainTop",		0.1f,	0f,   0f,  1f, Animator.Animation.Linear, null, null, (r)=>{ curtainTopTF.eulerAngles		= new Vector3(0f, 0f, r);});
		animator.Add("curtainTop",		0.2f,	0f,   1f, -1f, Animator.Animation.Linear, null, null, (r)=>{ curtainTopTF.eulerAngles		= new Vector3(0f, 0f, r);});
		animator.Add("curtainTop",		0.2f,	0f,  -1f,  0f, Animator.Animation.Linear, null, null, (r)=>{ curtainTopTF.eulerAngles		= new Vector3(0f, 0f, r);});

		animator.Add("curtainTopLeft",	0.2f,	0f, curtainTopLeftFirstX,	0f,	Animator.Animation.Linear, null, null,  (r)=>{ curtainTopLeftTF.localPosition	= new Vector3(r, 0f, 0);});
		animator.Add("curtainTopRight",	0.2f,	0f, curtainTopRightFirstX,	0f,	Animator.Animation.Linear, null, null, (r)=>{ curtainTopRightTF.localPosition	= new Vector3(r, 0f, 0);});
		animator.Add("curtainLeft",		0.2f,	0f, curtainLeftFirstX,		0f,	Animator.Animation.Linear, null, null, (r)=>{ curtainLeftTF.localPosition	= new Vector3(r, 0f, 0);});

		// The side curtains slide to x = 0 and wobble in opposite directions: the left one goes 0,
		// -1, 1, 0 and the right one goes 0, 1, -1, 0.
		animator.Add("curtainLeft",		0.1f,	0f,   0f, -1f, Animator.Animation.Linear, null, null, (r)=>{ curtainLeftTF.eulerAngles		= new Vector3(0f, 0f, r);});
		animator.Add("curtainLeft",		0.2f,	0f,  -1f,  1f, Animator.Animation.Linear, null, null, (r)=>{ curtainLeftTF.eulerAngles		= new Vector3(0f, 0f, r);});
		animator.Add("curtainLeft",		0.2f,	0f,   1f,  0f, Animator.Animation.Linear, null, null, (r)=>{ curtainLeftTF.eulerAngles		= new Vector3(0f, 0f, r);});

		animator.Add("curtainRight",	0.2f,	0f, curtainRightFirstX,	0f,	Animator.Animation.Linear, null, null, (r)=>{ curtainRightTF.localPosition	= new Vector3(r, 0f, 0);});
		animator.Add("curtainRight",	0.1f,	0f,   0f,  1f, Animator.Animation.Linear, null, null, (r)=>{ curtainRightTF.eulerAngles		= new Vector3(0f, 0f, r);});
		animator.Add("curtainRight",	0.2f,	0f,   1f, -1f, Animator.Animation.Linear, null, null, (r)=>{ curtainRightTF.eulerAngles		= new Vector3(0f, 0f, r);});
		animator.Add("curtainRight",	0.2f,	0f,  -1f,  0f, Animator.Animation.Linear, null, null, (r)=>{ curtainRightTF.eulerAngles		= new Vector3(0f, 0f, r);});

		// A 1.5-second empty entry whose last callback starts step 3.
		animator.Add("Step2Wait",					1.5f, 0f,	0f, 0f, Animator.Animation.Empty, null, null, null, () => { ViewAnimationStep3(); });

	}


	private void	ViewAnimationStep3(){
		Show("Background");
		Show("1");
		for(int i=1;i<=10;i++){
			// Shows stamps for earlier days only. For example, number 4 shows stamps 1 to 3, and
			// stamp 4 is animated below.
			Find("1/Stamp/" + i).SetActive(i < UserData.getLoginBonusNumber);
		}
		UISprite	stamp	= FindUISprite("1/Stamp/" + UserData.getLoginBonusNumber);
		stamp.alpha							= 0f;
		stamp.transform.localScale			= new Vector3(3f, 3f, 3f);
		stamp.gameObject.SetActive(true);
		// The current stamp shrinks from scale 3 to 1 while fading from 0 to 1 with QuinticIn
		// easing. The alpha entry's last callback plays the stamp sound.
		animator.Add("stampScale",					0.8f, 0.5f, 3f, 1f, Animator.Animation.QuinticIn, null, null, (r)=>{ stamp.transform.localScale	= new Vector3(r, r, r); });
		animator.Add("stampAlpha",					0.8f, 0.5f, 0f, 1f, Animator.Animation.QuinticIn, null, null, (r)=>{ stamp.alpha = r; }, () => { Sound.PlaySEAutoChannel("Common/Sound/SE/Etc/SE_LoginBonusStamp"); } );
		// Moves each curtain from its step 2 position to its Last value over 1 second.
		animator.Add("curtainTop",					1f, 0f, 385f,	curtainTopLastY,	Animator.Animation.Linear, null, null, (r)=>{ curtainTopTF.localPosition	= new Vector3(0f, r, 0);}, () => { });

		animator.Add("curtainTopLeft",				1f, 0f,   0f,	curtainTopLeftLastX,	Animator.Animation.Linear, null, null, (r)=>{ curtainTopLeftTF.localPosition	= new Vector3(r, 0f, 0);});
		animator.Add("curtainTopRight",				1f, 0f,   0f,	curtainTopRightLastX,	Animator.Animation.Linear, null, null, (r)=>{ curtainTopRightTF.localPosition	= new Vector3(r, 0f, 0);});
		animator.Add("curtainLeft",					1f, 0f,   0f,	curtainLeftLastX,		Animator.Animation.Linear, null, null, (r)=>{ curtainLeftTF.localPosition		= new Vector3(r, 0f, 0);});
		animator.Add("curtainRight",				1f, 0f,   0f,	curtainRightLastX,		Animator.Animation.Linear, null, null, (r)=>{ curtainRightTF.localPosition		= new Vector3(r, 0f, 0);});

	}


	private void	CloseAnimation(){
		// Starts the black overlay fully transparent so it can fade in from nothing.
		blackOut.color	= new Color(0f, 0f, 0f, 0f);
		Show("BlackOut");
		animator.Add("CloseAnimation",	0.5f, 0f,	0f, 1f, Animator.Animation.Linear, null, null,  (r) => { blackOut.color	= new Color(0f, 0f, 0f, r); });
		// Fades back out from black. The extra callback hides every popup part, and the final one
		// clears isViewing and destroys this GameObject.
		animator.Add("CloseAnimation",	0.5f, 0f,	1f, 0f, Animator.Animation.Linear, null, () => { Hide("AlphaGray"); Hide("Background"); Hide("Curtain"); Hide("1"); Hide("2"); }, (r) => { blackOut.color	= new Color(0f, 0f, 0f, r); }, () => { isViewing	= false; Destroy(gameObject); });
	}


}
