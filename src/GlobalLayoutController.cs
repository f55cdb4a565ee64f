/*
 * Runs an always-active shared layout made of a header, a bottom row of scene buttons, several
 * popups and a spotlight overlay. The header shows farm level, an experience meter, and meat, gold
 * and medal counts; the popups cover connecting, server error, download error and shortage
 * messages. Initialize caches the widgets in static fields so the static helpers can be called
 * from anywhere, and OnActiveLayout deactivates all children, rebinds button clicks and restores
 * the header and bottom row from stored flags. Loop advances one shared animator that drives the
 * meat icon, experience bar and spotlight tweens, and refreshes the header counters from UserData
 * every 0.2 seconds.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using L2 = com.dornetro.unityLibraries.L2;

public class GlobalLayoutController : L2_LayoutController
{
	/// <summary>
	/// Shared by every static tween method below, with tweens keyed by names such as "SpotLight";
	/// it only advances while Loop calls Update.
	/// </summary>
	static L2.Animator animator = new L2.Animator();
	public static L2_LayoutController selfLayoutController;
	/// <summary>
	/// Callers assign this before showing the server error; the retry button reads it at click
	/// time, so the latest assignment runs, and it defaults to a no-op.
	/// </summary>
	public static System.Action serverErrorRetryAction = () => {};
	static ImageNumber levelCountNumber;
	static ImageNumber goldCountNumber;
	static ImageNumber medalCountNumber;
	static ImageNumber meatCountNumber;
	static GameObject farmLevelMaxObject;

	/// <summary>
	/// When true, DataUpdate still refreshes the meat count but skips gold, medal and raid boss
	/// stamina; OnActiveLayout resets it to false.
	/// </summary>
	public static bool antiUpdateHeaderData = false;
	static Transform MeatIconTF;
	/// <summary>
	/// Seconds left until the next counter refresh; DataUpdate counts it down and resets it to 0.2.
	/// </summary>
	float dataUpdateWait = 0.2f;

	static FarmSetting.FarmLevelDataBase farmLevelData;
	static UILabel expLabel;
	static Transform expMeterTF;

	static SpriteRenderer spotLightSR;

	static UILabel raidBossStaminaUL;

	/// <summary>
	/// Remembered visibility of the header and bottom row, reapplied by OnActiveLayout after it
	/// deactivates all children; headerFlag also gates DataUpdate in Loop.
	/// </summary>
	static bool headerFlag = true;
	static bool bottomButtonsFlag = true;

	public override void Initialize()
	{
		// Reset so flags left from an earlier run of this layout do not carry over.
		headerFlag = true;
		bottomButtonsFlag = true;
		OpenDownLoadErrorFlah = false;

		// Stored statically so the static helpers can reach Find, Show and Hide on this instance.
		selfLayoutController = this;
		alwaysActive = true;

		levelCountNumber = Find( "Header/LevelNumber" ).GetComponent<ImageNumber>();
		levelCountNumber.Initialize( Asset.LoadAllSprite( "CommonSprite" ) );
        
		goldCountNumber = Find( "Header/GoldNumber" ).GetComponent<ImageNumber>();
		goldCountNumber.Initialize( Asset.LoadAllSprite( "CommonSprite" ) );
        
		medalCountNumber = Find( "Header/MedalNumber" ).GetComponent<ImageNumber>();
		medalCountNumber.Initialize( Asset.LoadAllSprite( "CommonSprite" ) );
        
		meatCountNumber = Find( "Header/MeatNumber" ).GetComponent<ImageNumber>();
		meatCountNumber.Initialize( Asset.LoadAllSprite( "CommonSprite" ) );
        
		MeatIconTF = FindTransform( "Header/MeatIcon" );
		// Starts at 100, the same scale MeatIconPoyon settles on after its bounce.
		MeatIconTF.localScale = new Vector3( 100f, 100f, 100f );
        
		farmLevelMaxObject = Find( "Header/FarmLevelMax" );
		expLabel = Find( "Header/Exp" ).GetComponent<UILabel>();
		expMeterTF = FindTransform( "Header/MeterSizer" );
		spotLightSR = Find( "SpotLight" ).GetComponent<SpriteRenderer>();
		spotLightSR.gameObject.SetActive( false );
        
		// Reads levelCountNumber, expLabel, expMeterTF and farmLevelMaxObject, so it must run
		// after they are cached above.
		UpdateFarmLevelData();
		raidBossStaminaUL = Find( "BottomButtons/BottomButton_4/Bottom_NumberBase/Label" ).GetComponent<UILabel>();
	}
	
	public override void OnActiveLayout()
	{
		antiUpdateHeaderData = false;
		// Clears pending tasks and deactivates every child, so the header, bottom row and popups
		// come back below only as the flags decide.
		TaskAllClear();
		Control.SetChildrenActive( FindGameObject(), false );

		{
			// Click handlers are rebound every time the layout becomes active.
			var t = Find( "ServerError/ButtonRetry" );
			ClickEvent.SetOnClickEvent( t, () => {
				Sound.PlaySEAutoChannel( Asset.Load( "SE_ButtonTap", typeof( AudioClip )) as AudioClip, 1f );
				serverErrorRetryAction();
			} );
		}
		{
			var t = Find( "ServerError/ButtonBack" );
			ClickEvent.SetOnClickEvent( t, () => {
				Sound.PlaySEAutoChannel( Asset.Load( "SE_ButtonTap", typeof( AudioClip )) as AudioClip, 1f );
				Control.ChangeScene( "BootScene", string.Empty );
			} );
		}
		
		{
			var t = Find( "BottomButtons/BottomButton_1" );
			ClickEvent.SetOnClickEvent( t, () => {
				Sound.PlaySEAutoChannel( Asset.Load( "SE_ButtonTap", typeof( AudioClip )) as AudioClip, 1f );
				Control.ChangeScene( "FarmScene", string.Empty );
			} );
		}
		
		{
			var t = Find( "BottomButtons/BottomButton_2" );
			ClickEvent.SetOnClickEvent( t, () => {
				Sound.PlaySEAutoChannel( Asset.Load( "SE_ButtonTap", typeof( AudioClip )) as AudioClip, 1f );
				Control.ChangeScene( "PowerUpScene", string.Empty );
			} );
		}
		
		{
			var t = Find( "BottomButtons/BottomButton_3" );
			ClickEvent.SetOnClickEvent( t, () => {
				Sound.PlaySEAutoChannel( Asset.Load( "SE_ButtonTap", typeof( AudioClip )) as AudioClip, 1f );
				Control.ChangeScene( "BattleScene", string.Empty );
			} );
		}
		
		{
			var t = Find( "BottomButtons/BottomButton_4" );
			ClickEvent.SetOnClickEvent( t, () => {
				Sound.PlaySEAutoChannel( Asset.Load( "SE_ButtonTap", typeof( AudioClip )) as AudioClip, 1f );
				Control.ChangeScene( "RaidBossScene", string.Empty );
			} );
		}

		{
			var t = Find( "BottomButtons/BottomButton_5" );
			ClickEvent.SetOnClickEvent( t, () => {
				Sound.PlaySEAutoChannel( Asset.Load( "SE_ButtonTap", typeof( AudioClip )) as AudioClip, 1f );
				Control.ChangeScene( "RaidBossScene", "Layout_PropertyShop" );
			} );
		}

		{
			var t = Find( "BottomButtons/BottomButton_6" );
			ClickEvent.SetOnClickEvent( t, () => {
				Sound.PlaySEAutoChannel( Asset.Load( "SE_ButtonTap", typeof( AudioClip )) as AudioClip, 1f );
				Control.ChangeScene( "ShopScene", string.Empty );
			} );
		}
		
		{
			var t = Find( "BottomButtons/BottomButton_7" );
			ClickEvent.SetOnClickEvent( t, () => {
				Sound.PlaySEAutoChannel( Asset.Load( "SE_ButtonTap", typeof( AudioClip )) as AudioClip, 1f );
				Control.ChangeScene( "MenuScene", string.Empty );
			} );
		}
		
		//header bottom show or hide
		if( headerFlag ) selfLayoutController.Show( "Header" );
		else selfLayoutController.Hide( "Header" );
		if( bottomButtonsFlag ) selfLayoutController.Show( "BottomButtons" );
		else selfLayoutController.Hide( "BottomButtons" );

		// A download error opened earlier stays flagged, so it is shown again after the children
		// were deactivated above.
		if( OpenDownLoadErrorFlah ) OpenDownLoadError();
	}

	public override void Loop()
	{
		animator.Update( Time.time );
		// Tweens run regardless of the header, but counter refresh pauses while the header is
		// hidden.
		if( headerFlag ) DataUpdate();
	}

	void DataUpdate()
	{
		dataUpdateWait -= Time.deltaTime;
		if( dataUpdateWait <= 0f ){
			dataUpdateWait = 0.2f;
			// Meat is capped for display, so a foodCount of 1,234,567 shows 999999; it refreshes
			// even while antiUpdateHeaderData holds the other counters.
			meatCountNumber.SetNumber( UserData.foodCount <= 999999 ? UserData.foodCount : 999999 );
			if( antiUpdateHeaderData ) return;
			goldCountNumber.SetNumber( (int)UserData.GetGoldCount() );
			medalCountNumber.SetNumber( (int)UserData.GetMedalCount() );
			
			UpdateRaidBossStamina();
		}
	}
	
	public static void SetHeaderActive( bool flag )
	{
		// Stored so OnActiveLayout can restore it and Loop pauses counter refresh while hidden.
		headerFlag = flag;
		if( flag ) selfLayoutController.Show( "Header" );
		else selfLayoutController.Hide( "Header" );
	}
	
	public static void SetBottomButtonActive( bool flag )
	{
		// Each of tabs 2 to 7 shows either its real button or its _Hatena counterpart, as
		// IsBottomOpen decides. This is recomputed on every call, even when hiding the row, and
		// tab 1 is never swapped.
		bottomButtonsFlag = flag;
		selfLayoutController.Find( "BottomButtons/BottomButton_2_Hatena" ).SetActive( !IsBottomOpen( 2 ) );
		selfLayoutController.Find( "BottomButtons/BottomButton_2" ).SetActive( IsBottomOpen( 2 ) );
		
		selfLayoutController.Find( "BottomButtons/BottomButton_3_Hatena" ).SetActive( !IsBottomOpen( 3 ) );
		selfLayoutController.Find( "BottomButtons/BottomButton_3" ).SetActive( IsBottomOpen( 3 ) );
		
		selfLayoutController.Find( "BottomButtons/BottomButton_4_Hatena" ).SetActive( !IsBottomOpen( 4 ) );
		selfLayoutController.Find( "BottomButtons/BottomButton_4" ).SetActive( IsBottomOpen( 4 ) );
		
		selfLayoutController.Find( "BottomButtons/BottomButton_5_Hatena" ).SetActive( !IsBottomOpen( 5 ) );
		selfLayoutController.Find( "BottomButtons/BottomButton_5" ).SetActive( IsBottomOpen( 5 ) );
		
		selfLayoutController.Find( "BottomButtons/BottomButton_6_Hatena" ).SetActive( !IsBottomOpen( 6 ) );
		selfLayoutController.Find( "BottomButtons/BottomButton_6" ).SetActive( IsBottomOpen( 6 ) );
		
		selfLayoutController.Find( "BottomButtons/BottomButton_7_Hatena" ).SetActive( !IsBottomOpen( 7 ) );
		selfLayoutController.Find( "BottomButtons/BottomButton_7" ).SetActive( IsBottomOpen( 7 ) );
		
		if( flag ){
			selfLayoutController.Show( "BottomButtons" );
			// Refreshes the stamina label at once instead of waiting for the next DataUpdate tick.
			UpdateRaidBossStamina();
		}else{
			selfLayoutController.Hide( "BottomButtons" );
		}
	}

	public static bool IsBottomOpen( int tabNumber )
	{
		// When UserData.IsBottomMenuOpen is true, every tab counts as open; otherwise tabs outside
		// 2 to 6, such as 1 and 7, fall through to true.
		if( UserData.IsBottomMenuOpen() ) return true;
		switch( tabNumber )
		{
		// 強化
		case 2:
			if( UserData.IsTutorialViewed( "PowerUpOpen" ) ) return true;
			if( UserData.Farm_GetFarmLevel() >= 3 ) return true;
			return false;
			
		// バトル
		case 3:
			return UserData.IsTutorialViewed( "BattleOpen" );
		
		// トレーニング
		case 4:
		
		// ガチャ
		case 5:
			return UserData.IsTutorialViewed( "trainFingerOut" );
		
		// ショップ
		case 6:
			// Tab 6 opens through its tutorial or at farm level 4 or higher, so level 3 without
			// the tutorial stays locked.
			if( UserData.IsTutorialViewed( "ShopOpen" ) ) return true;
			if( UserData.Farm_GetFarmLevel() >= 4 ) return true;
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Redraws the level number, the "exp / next" label and the meter from UserData. It then
	/// records level, exp and threshold as the starting point for UpdateFarmLevelDataAnimation.
	/// meterZeroFlag forces the label, meter and recorded exp to zero, as used right after a
	/// level-up.
	/// </summary>
	public static void UpdateFarmLevelData( bool meterZeroFlag = false )
	{
		farmLevelData = FarmSetting.GetRealFarmLevelData( UserData.Farm_GetFarmLevel() );
		levelCountNumber.SetNumber( UserData.Farm_GetFarmLevel() );
		if( meterZeroFlag ) expLabel.text = "0 / ";
		else expLabel.text = string.Format( "{0:#,0}", UserData.Farm_GetFarmLevelExp() ) + " / ";
		if( farmLevelData.enableLevelUp ){
			expLabel.text += string.Format( "{0:#,0}", farmLevelData.nextLevelUpExp );
			// The meter's x scale falls from 1 to 0 as exp nears the threshold: 250 of 1000 gives
			// 1 - 0.25 = 0.75, and exp above the threshold would go negative, so it is clamped to
			// 0.
			float k = 1f - (float)UserData.Farm_GetFarmLevelExp() / (float)farmLevelData.nextLevelUpExp;
			if( k < 0f || meterZeroFlag ) k = 0f;
			expMeterTF.localScale = new Vector3( k, 1.1f, 1f );
			farmLevelMaxObject.SetActive( false );
		}else{
			// At max level the label shows MAX in red markup, the meter is zeroed, and the level
			// number is swapped for the max marker.
			expLabel.text += "[ff6363]MAX";
			expMeterTF.localScale = new Vector3( 0f, 1.1f, 1f );
			levelCountNumber.gameObject.SetActive( false );
			farmLevelMaxObject.SetActive( true );
		}
		nowFarmLevel = UserData.Farm_GetFarmLevel();
		if( meterZeroFlag ) nowExp = 0;
		else nowExp = UserData.Farm_GetFarmLevelExp();
		nowNextLevelExp = farmLevelData.nextLevelUpExp;
	}
	
	/// <summary>
	/// Values last drawn by UpdateFarmLevelData; they are the start point of the next animated
	/// update.
	/// </summary>
	static int nowFarmLevel;
	static int nowExp;
	static int nowNextLevelExp;
	/// <summary>
	/// Animates the bar from the last drawn exp to UserData's. At the same level it tweens nowExp
	/// to the current exp and then redraws. After a level-up it first tweens to the old threshold
	/// using the still-old farmLevelData, then redraws with zero exp, which records the new level,
	/// and calls itself to tween up from 0. Example: 800 of 1000 at level 3 rising to level 4 with
	/// 200 runs the bar 800 to 1000, resets, then 0 to 200.
	/// </summary>
	public static void UpdateFarmLevelDataAnimation()
	{
		if( nowFarmLevel == UserData.Farm_GetFarmLevel() ){
			animator.Add( "UpdateFarmLevelDataAnimation_Bar", 1f, 0.1f, nowExp, UserData.Farm_GetFarmLevelExp(), L2.Animator.Animation.Linear, () => {}, () => {}, ( float f ) => {
				expLabel.text = string.Format( "{0:#,0}", (int)f ) + " / ";
				if( farmLevelData.enableLevelUp ){
					expLabel.text += string.Format( "{0:#,0}", farmLevelData.nextLevelUpExp );
					float j = 1f - f / farmLevelData.nextLevelUpExp;
					if( j < 0f ) j = 0f;
					expMeterTF.localScale = new Vector3( j, 1.1f, 1f );
				}else{
					expLabel.text += "[ff6363]MAX";
					expMeterTF.localScale = new Vector3( 0f, 1.1f, 1f );
				}
			}, () => {
				// This final redraw also records the current exp for the next call.
				UpdateFarmLevelData();
			}  );
		}else{
			animator.Add( "UpdateFarmLevelDataAnimation_Bar", 1f, 0.1f, nowExp, nowNextLevelExp, L2.Animator.Animation.Linear, () => {}, () => {}, ( float f ) => {
				expLabel.text = string.Format( "{0:#,0}", (int)f ) + " / ";
				expLabel.text += string.Format( "{0:#,0}", farmLevelData.nextLevelUpExp );
				float j = 1f - f / farmLevelData.nextLevelUpExp;
				if( j < 0f ) j = 0f;
				expMeterTF.localScale = new Vector3( j, 1.1f, 1f );
			}, () => {
				UpdateFarmLevelData( true );
				// nowFarmLevel now equals the current level, so this call takes the same-level
				// branch.
				UpdateFarmLevelDataAnimation();
			}  );
		}
	}

	/// <summary>
	/// Called from DataUpdate and whenever the bottom row is shown.
	/// </summary>
	static void UpdateRaidBossStamina()
	{
		raidBossStaminaUL.text = "" + RaidBoss.GetCurrentStamina();
	}

	public static void ViewConnecting()
	{
		// Connecting and ServerError are mutually exclusive: showing one hides the other.
		selfLayoutController.Hide( "ServerError" );
		selfLayoutController.Show( "Connecting" );
	}
	
	public static void HideConnecting()
	{
		selfLayoutController.Hide( "Connecting" );
	}
	
	public static void ViewServerError()
	{
		selfLayoutController.Hide( "Connecting" );
		selfLayoutController.Show( "ServerError" );
	}
	
	public static void HideServerError()
	{
		selfLayoutController.Hide( "ServerError" );
	}
	
	public static void ViewDiaTarinaiPopup()
	{
		// Handlers are rebound on each open; the buy button changes to the "Layout_BuyDia" layout
		// of ShopScene and also closes the popup.
		selfLayoutController.Find( "DiaTarinai" ).SetActive( true );
		var t = selfLayoutController.Find( "DiaTarinai/Alpha/Small/PopUp_Peke" );
		ClickEvent.SetOnClickEvent( t, () => {
			Sound.PlaySEAutoChannel( Asset.Load( "SE_ButtonTap", typeof( AudioClip )) as AudioClip, 1f );
			selfLayoutController.Find( "DiaTarinai" ).SetActive( false );
		} );
		var t2 = selfLayoutController.Find( "DiaTarinai/Alpha/Contents/Button_DiaBuy" );
		ClickEvent.SetOnClickEvent( t2, () => {
			Sound.PlaySEAutoChannel( Asset.Load( "SE_ButtonTap", typeof( AudioClip )) as AudioClip, 1f );
			Control.ChangeScene( "ShopScene", "Layout_BuyDia" );
			selfLayoutController.Find( "DiaTarinai" ).SetActive( false );
		} );
	}
	
	public static void ViewMedalTarinaiPopup()
	{
		selfLayoutController.Find( "MedalTarinai" ).SetActive( true );
		var t = selfLayoutController.Find( "MedalTarinai/Alpha/Small/PopUp_Peke" );
		ClickEvent.SetOnClickEvent( t, () => {
			Sound.PlaySEAutoChannel( Asset.Load( "SE_ButtonTap", typeof( AudioClip )) as AudioClip, 1f );
			selfLayoutController.Find( "MedalTarinai" ).SetActive( false );
		} );
	}
	
	public static void ViewGoldTarinaiPopup()
	{
		selfLayoutController.Find( "GoldTarinai" ).SetActive( true );
		var t = selfLayoutController.Find( "GoldTarinai/Alpha/Small/PopUp_Peke" );
		ClickEvent.SetOnClickEvent( t, () => {
			Sound.PlaySEAutoChannel( Asset.Load( "SE_ButtonTap", typeof( AudioClip )) as AudioClip, 1f );
			selfLayoutController.Find( "GoldTarinai" ).SetActive( false );
		} );
	}

	/// <summary>
	/// Cancels any running bounce so repeated calls restart it, scaling the meat icon from 150 down
	/// to 100. A nonzero countUpStart also counts the meat number from countUpStart + 1 up to
	/// countUpEnd, so 10 and 15 give 11 rising to 15; zero skips the count.
	/// </summary>
	public static void MeatIconPoyon( int countUpStart = 0, int countUpEnd = 0 )
	{
		animator.Cancel( "MeatIconPoyon" );
		Sound.PlaySE_GetFood();
		animator.Add( "MeatIconPoyon", 0.4f, 0f, 150f, 100f, L2.Animator.Animation.Linear, null, null, ( float f ) => {
			MeatIconTF.localScale = new Vector3( f, f, f );
		}, () => {} );
		if( countUpStart != 0 ){
			meatCountNumber.SetNumber( countUpStart + 1 );
			animator.Add( "MeatIconCount", 0.5f, 0f, countUpStart + 1, countUpEnd, L2.Animator.Animation.Linear, null, null, ( float f ) => {
				meatCountNumber.SetNumber( (int)f );
			}, null );
		}
	}

	/// <summary>
	/// Set when the download error opens and reset only by Initialize; while it is true,
	/// OnActiveLayout reopens the popup.
	/// </summary>
	public static bool OpenDownLoadErrorFlah = false;
	public static void OpenDownLoadError()
	{
		OpenDownLoadErrorFlah = true;
		var t = selfLayoutController.Find( "DownLoadError/Alpha/Contents/ButtonBack" );
		ClickEvent.SetOnClickEvent( t, () => {
			Sound.PlaySEAutoChannel( Asset.Load( "SE_ButtonTap", typeof( AudioClip )) as AudioClip, 1f );
			ReInitialize();
		} );
		selfLayoutController.Show( "DownLoadError" );
	}
	
	/// <summary>
	/// Moves the spotlight to the given local position and fades its alpha from 0 up to 0.5.
	/// </summary>
	public static void SpotLightOn( float positionX, float positionY )
	{
		spotLightSR.transform.localPosition = new Vector3( positionX, positionY, 0f );
		spotLightSR.color = new Color( 1f, 1f, 1f, 0f );
		spotLightSR.gameObject.SetActive( true );
		animator.Add( "SpotLight", 0.5f, 0f, 0f, 0.5f, Easing.Linear, null, null, ( float f ) => {
			spotLightSR.color = new Color( 1f, 1f, 1f, f );
		}, null );
	}
	
	/// <summary>
	/// Fades alpha from 0.5 back to 0, then deactivates the sprite once the tween completes.
	/// </summary>
	public static void SpotLightOff()
	{
		animator.Add( "SpotLight", 0.2f, 0f, 0.5f, 0f, Easing.Linear, null, null, ( float f ) => {
			spotLightSR.color = new Color( 1f, 1f, 1f, f );
		}, () => {
			spotLightSR.gameObject.SetActive( false );
		} );
	}
}
