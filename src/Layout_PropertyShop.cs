/*
 * Wires the property shop screen's buttons and refreshes its header each time the layout becomes
 * active. Initialize binds one map click target per entry in PropertySetting.areaList. Each target
 * stores its area name in Layout_PropertyArea.viewArea before switching to that layout. It also
 * binds three header buttons that go to FarmScene. OnActiveLayout shows the shared header and
 * bottom buttons, fills in the gold total and shows the icon ad, which OnLeaveLayout hides again.
 */
using UnityEngine;
using com.dornetro.unityLibraries;


/// <summary>
/// 物件ショップレイアウト
/// </summary>
public class Layout_PropertyShop : L2_LayoutController
{

	/// <summary>
	/// 初期化処理
	/// </summary>
	public override void Initialize()
	{

		foreach( string areaName in PropertySetting.areaList ){
			// The loop variable is copied into a local so each lambda keeps its own area name. In
			// older C# versions a foreach variable is shared across iterations, and every handler
			// would then see the last area.
			string captureAreaName = areaName;
			L2.ClickEvent.SetOnClickEvent( Find( "Map/ClickTarget_" + captureAreaName ),
			() =>
			{
				L2.Sound.PlaySEAutoChannel( (AudioClip)L2.Asset.Load( "SE_ButtonTap", typeof( AudioClip ) ), ( float )1 );
				Layout_PropertyArea.viewArea = captureAreaName;
				L2.Control.ChangeLayout( "Layout_PropertyArea" );
			}
			, UIButtonMessage.Trigger.OnClick );

		}

		L2.ClickEvent.SetOnClickEvent( Find( "Header/PropertyShop_ButtonBack" ),
		() => 
		{
			L2.Sound.PlaySEAutoChannel( (AudioClip)L2.Asset.Load( "SE_ButtonTap", typeof( AudioClip ) ), ( float )1 );
			L2.Control.ChangeScene( "FarmScene", string.Empty, false );
		}
		, UIButtonMessage.Trigger.OnClick );

		L2.ClickEvent.SetOnClickEvent( Find( "Header/PropertyShop_ButtonHas" ),
		() => 
		{
			L2.Sound.PlaySEAutoChannel( (AudioClip)L2.Asset.Load( "SE_ButtonTap", typeof( AudioClip ) ), ( float )1 );
			// The return scene and this layout's name go into static fields before the scene
			// change, so the detail layout can come back here. The bonus button below does the
			// same for its own layout.
			Layout_TrainDetail.backSceneName = Application.loadedLevelName;
			Layout_TrainDetail.backLayoutName = this.name;
			L2.Control.ChangeScene( "FarmScene", "Layout_TrainDetail", false);
		}
		, UIButtonMessage.Trigger.OnClick );

		L2.ClickEvent.SetOnClickEvent( Find( "Header/PropertyShop_ButtonBonus" ),
		() => 
		{
			L2.Sound.PlaySEAutoChannel( (AudioClip)L2.Asset.Load( "SE_ButtonTap", typeof( AudioClip ) ), ( float )1 );
			Layout_GotBonusList.backSceneName = Application.loadedLevelName;
			Layout_GotBonusList.backLayoutName = this.name;
			L2.Control.ChangeScene( "FarmScene", "Layout_GotBonusList", false );
		}
		, UIButtonMessage.Trigger.OnClick );
	}

	/// <summary>
	/// レイアウトアクティブ 
    /// </summary>
	public override void OnActiveLayout()
	{
		GlobalLayoutController.SetHeaderActive( true );
		GlobalLayoutController.SetBottomButtonActive( true );

		// The farm level setting is loaded only when no layout has filled it yet, so an object
		// that is already set stays as it is.
		if (Layout_Farm.farmLevelSetting == null) {
			Layout_Farm.farmLevelSetting = FarmSetting.GetRealFarmLevelData (UserData.Farm_GetFarmLevel ());
		}

		UserData.SetBottomMenuOpen (true);

		// The format #,0 inserts group separators and prints zero as 0. For example, 1234567
		// becomes 1,234,567.
		FindUILabel ("Header/TotalGold").text = string.Format ("{0:#,0}", Property.TrainGetGold ());

		AdSetting.ShowIMobileIconAd ();
	}

	/// <summary>
	/// レイアウトから出る
	/// </summary>
	public override void OnLeaveLayout ()
	{
        AdSetting.HideIMobileIconAd();
	}
}
