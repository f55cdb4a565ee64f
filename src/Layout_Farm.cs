/*
 * Runs the farm screen's layout: it finds and starts the scene's controllers in queued steps,
 * wires button handlers, and on activation logs in to the server before refreshing farm objects,
 * badges and tutorials. Each frame Loop opens any pending login bonus, story or raid boss popup,
 * then handles two-finger zoom, keeps the scrolled map inside its bounds, and saves the stay time
 * and debug FPS on timers. The many static fields expose the controllers found during Initialize,
 * so they are only usable after those steps have run. Zoom state is shared between PinchInOut,
 * ScrollOverflowCheck and Initialize through the sizer's scale and the scroll's position and clip
 * offset.
 */
using UnityEngine;
using System;
using static com.dornetro.unityLibraries.L2;
using Debug = com.dornetro.unityLibraries.L2.Debug;
using SystemInfo = com.dornetro.unityLibraries.L2.SystemInfo;
using Input = UnityEngine.Input;

public class Layout_Farm : L2_LayoutController
{
	/// <summary>
	/// Countdown in seconds to the next stay-time save; because it starts at 5, the first save
	/// happens five seconds after the layout starts looping.
	/// </summary>
	private float updateFarmSceneStayTimeWait = 5.0f;
	/// <summary>
	/// Countdown in seconds to the next FPS readout refresh on the debug panel.
	/// </summary>
	private float DebugViewWait = 1.0f;

	/// <summary>
	/// Static references set while the initialize steps run and read by other classes; they stay
	/// null until the step that finds them has executed.
	/// </summary>
	public static UIDragScrollView uIDragScrollView;
	public static FarmManager farmManager;
	public static MainShopController mainShopController;
	public static WalkCatManager walkCatManager;
	public static FlyingCoinController flyingCoinController;
	public static FlyingCoinKirakiraController flyingCoinKirakiraController;
	public static FlyingFoodController flyingFoodController;
	public static TrainController trainController;
	public static CoinComboController coinComboController;
	public static ScatterTambourineController scatterTambourineController;
	public static FlyingTambourineController flyingTambourineController;
	
	public static FarmSetting.FarmLevelDataBase farmLevelSetting;

	public static Transform scrollTF = null;
	public static Transform sizerTF = null;
	private static ImageNumber debugFPS = null;
	private static ImageNumber debugZoomSize = null;
	public static ImageNumber debugCatCount = null;
	public static ImageNumber debugDashCatCount = null;
	
	/// <summary>
	/// Touch count seen on the previous frame, compared against Input.touchCount to notice when a
	/// pinch starts or the fingers lift.
	/// </summary>
	private int nowTouchCount;
	private float firstPinchLength;
	private float firstSizerScale;
	private Vector3 firstPinchCenter;
	/// <summary>
	/// Pinch midpoint in panel-centred coordinates, while firstPinchCenter above is the same point
	/// expressed in unscaled map coordinates.
	/// </summary>
	private Vector3 firstPinchCenterAntiSizer;
	/// <summary>
	/// Static so the zoom level survives a reload of the layout; -1 is the marker meaning no zoom
	/// has been chosen yet.
	/// </summary>
	private static float newScale = -1.0f;
	/// <summary>
	/// Smallest allowed sizer scale: PinchInOut clamps newScale up to this value, so despite the
	/// name it is the zoom-out limit.
	/// </summary>
	private float maxZoom;
	
	public override void Initialize()
	{
		isFirstLayout = true;
		// Caches the settings for the player's current farm level once, at initialization.
		farmLevelSetting = FarmSetting.GetRealFarmLevelData(UserData.Farm_GetFarmLevel());
		
		uiScrollView = Find("Scroll").GetComponent<UIScrollView>();
		scrollUIPanel = Find("Scroll").GetComponent<UIPanel>();
		dummySprite = FindUISprite("Scroll/Sizer/Ground/ScrollFlic/Dummy");
		uIDragScrollView = dummySprite.GetComponent<UIDragScrollView>();
		
		sizerTF = FindTransform("Scroll/Sizer");
		scrollTF = FindTransform("Scroll");

		// Each action queued here runs as a separate initialization step, and the order of the
		// list is the order in which controllers are found and started.
		stepInitialize.Add(() => {
			Find("Scroll/Sizer/Plant").GetComponent<PlantAwaker>().Initialize();
		});

		stepInitialize.Add(() => {
			Find("Scroll/Sizer/Shop").GetComponent<ShopAwaker>().Initialize();
		});

		stepInitialize.Add(() => {
			Find("Scroll/Sizer/WalkCat/WalkCatBase").GetComponent<WalkCatController>().Initialize();
			
			// The coin target position is set before the coin controller is initialized.
			FlyingCoinController.globalTargetPosition = FindTransform ("FrontUI/CoinCombo").localPosition;
			flyingCoinController = Find("FlyingCoin/CoinBase").GetComponent<FlyingCoinController>();
			flyingCoinController.Initialize(500);
			
			flyingCoinKirakiraController = Find("FlyingCoin/KirakiraBase").GetComponent<FlyingCoinKirakiraController>();
			flyingCoinKirakiraController.Initialize();
			
			mainShopController = Find("Scroll/Sizer/MainShop").GetComponent<MainShopController>();
			
			trainController = Find("Scroll/Sizer/Train").GetComponent<TrainController>();
			trainController.Initialize();
			
			farmManager = Find("FarmManager").GetComponent<FarmManager>();
			farmManager.Initialize();
			walkCatManager = Find("Scroll/Sizer/WalkCat").GetComponent<WalkCatManager>();
			walkCatManager.Initialize();

			coinComboController = Find("FrontUI/CoinCombo").GetComponent<CoinComboController>();
			coinComboController.Initialize();
			
			scatterTambourineController = Find("Scroll/Sizer/Tambourine/ScatterTambourine/ScatterTambourineBase").GetComponent<ScatterTambourineController>();
			scatterTambourineController.Initialize();
			flyingTambourineController = Find("FlyingTambourine/FlyingTambourineBase").GetComponent<FlyingTambourineController>();
			flyingTambourineController.Initialize();

			ItemBonusCat.prefabParent = FindTransform("Scroll/Sizer/ItemBonusCatPrefabParent");

			WalkCatFukidashiController.Initialize();
			
		});

		stepInitialize.Add(() => {
			// An earlier station image is destroyed first so that running this step again does not
			// stack two images under the same parent.
			if(FindTransform("Scroll/Sizer/Station/ImagePrefab").childCount != 0) {
				Destroy(FindTransform("Scroll/Sizer/Station/ImagePrefab").GetChild(0).gameObject);
			}
			
			// Station level 0 means no station is built, so no image is created and
			// StationController is not initialized; for level 2 the prefab name becomes
			// "Station2Image".
			if(UserData.Farm_GetStationLevel() != 0) {
				GameObject obj = GameObject.Instantiate(Asset.Load("Station" + UserData.Farm_GetStationLevel() + "Image", typeof(GameObject)) as GameObject) as GameObject;
				Transform tf = obj.transform;
				// Assigning parent keeps the world position, so the scale and local position are
				// reset afterwards, the position being copied from the loaded prefab.
				tf.parent = FindTransform("Scroll/Sizer/Station/ImagePrefab");
				tf.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				tf.localPosition = (Asset.Load("Station" + UserData.Farm_GetStationLevel() + "Image", typeof(GameObject)) as GameObject).transform.localPosition;
				
				Find("Scroll/Sizer/Station").GetComponent<StationController>().Initialize(tf);
			}
		});

		stepInitialize.Add(() => {

			debugFPS = Find("FrontUI/Debug/FPS").GetComponent<ImageNumber>();
			debugFPS.Initialize(Asset.LoadAllSprite("CommonSprite"));
			
			debugZoomSize = Find("FrontUI/Debug/ZoomSize").GetComponent<ImageNumber>();
			debugZoomSize.Initialize(Asset.LoadAllSprite("CommonSprite"));
			
			debugCatCount = Find("FrontUI/Debug/CatCount").GetComponent<ImageNumber>();
			debugCatCount.Initialize(Asset.LoadAllSprite("CommonSprite"));
			
			debugDashCatCount = Find("FrontUI/Debug/DashCatCount").GetComponent<ImageNumber>();
			debugDashCatCount.Initialize(Asset.LoadAllSprite("CommonSprite"));

			// The debug panel is only hidden, so the handlers below are still registered when
			// debugging is off.
			if(!Debug.isEnableDebug) {
				Hide("FrontUI/Debug");
			}

			ClickEvent.SetOnClickEvent(Find("FrontUI/Debug/Story"), () => {
				StoryController.SetStoryReady("test", () => {});
			}, UIButtonMessage.Trigger.OnClick);
			
			// Fills the second label with the nine gold log counts, one per line, in the same row
			// order as the names in the first label; "{0:#,0}" adds thousands separators, so
			// 1234567 shows as "1,234,567".
			Action logReload = () => {
				FindUILabel("FrontUI/Debug/GoldLogDetail/White/Label").text = "まんぷく食堂   \n施設           \n通行猫         \n農作物         \nキノコたけのこ \n落ちてる札束   \n電車           \n食材ボーナス   \n牧場LVUP       \n";
				
				FindUILabel("FrontUI/Debug/GoldLogDetail/White/Label2").text =
					string.Format("{0:#,0}", UserData.GetGoldLogCount("MainShop")) + "\n" +
					string.Format("{0:#,0}", UserData.GetGoldLogCount("Shop")) + "\n" +
					string.Format("{0:#,0}", UserData.GetGoldLogCount("WalkCat")) + "\n" +
					string.Format("{0:#,0}", UserData.GetGoldLogCount("Plant")) + "\n" +
					string.Format("{0:#,0}", UserData.GetGoldLogCount("BigMushroom")) + "\n" +
					string.Format("{0:#,0}", UserData.GetGoldLogCount("WildBill")) + "\n" +
					string.Format("{0:#,0}", UserData.GetGoldLogCount("Train")) + "\n" +
					string.Format("{0:#,0}", UserData.GetGoldLogCount("foodBonus")) + "\n" +
					string.Format("{0:#,0}", UserData.GetGoldLogCount("farmLevelUpBonus")) + "\n"
				;
			};
			ClickEvent.SetOnClickEvent(Find("FrontUI/Debug/GoldLog"), () => {
				logReload();
				Find("FrontUI/Debug/GoldLogDetail").SetActive(!Find("FrontUI/Debug/GoldLogDetail").activeSelf);
			}, UIButtonMessage.Trigger.OnClick);
			
			ClickEvent.SetOnClickEvent(Find("FrontUI/Debug/GoldLogDetail/Reload"), () => {
				logReload();
			}, UIButtonMessage.Trigger.OnClick);
			
			ClickEvent.SetOnClickEvent(Find("FrontUI/Debug/ExpGet"), () => {
				// Adds 30 experience, then refreshes the global farm level display without
				// animation.
				UserData.Farm_SetFarmLevelExp(UserData.Farm_GetFarmLevelExp() + 30);
				GlobalLayoutController.UpdateFarmLevelData(false);
			}, UIButtonMessage.Trigger.OnClick);

			ClickEvent.SetOnClickEvent(Find("FrontUI/Debug/LevelUpBonus"), () => {
				Prize.PrizeSettingBase setting = new Prize.PrizeSettingBase();
				setting.type = "medal";
				setting.value = "50";
				FarmLevelUpBonusSpriteController.SetWindow(setting, () => {
					UnityEngine.Debug.Log("うんこ");
				});
			}, UIButtonMessage.Trigger.OnClick);

			ClickEvent.SetOnClickEvent(Find("FrontUI/Debug/LevelUp"), () => {
				if(FarmSetting.IsFarmLevelUp()) {
					Popup_FarmLevelUpController.SetPopup();
					// The layout is fetched by name so the shop badge count is refreshed after the
					// level up popup opens.
					Layout_Farm layout = GetLayout("Layout_Farm").GetComponent<Layout_Farm>();
					layout.BuyableCountCheck();
				}
				GlobalLayoutController.UpdateFarmLevelDataAnimation();
			}, UIButtonMessage.Trigger.OnClick);


			ClickEvent.SetOnClickEvent(Find("FrontUI/Debug/1Turn"), () => {
				DebugHelper.Progress1Turn();
				// Advances the game one turn and reloads FarmScene so every object is rebuilt from
				// the updated user data.
				Control.ChangeScene("FarmScene", string.Empty, true);
			}, UIButtonMessage.Trigger.OnClick);

			ClickEvent.SetOnClickEvent(Find("FrontUI/Debug/TestButton"), () => {
				Popup_FarmLevelUpController.SetPopup();
			}, UIButtonMessage.Trigger.OnClick);

			ClickEvent.SetOnClickEvent(Find("FrontUI/Debug/Dash"), () => {
				walkCatManager.ForceDashAllCat();
			}, UIButtonMessage.Trigger.OnClick);
			
			maxZoom = MachineSpec.GetMaxZoomSize();
			// Only on the first initialization does the zoom start at maxZoom; later reloads reuse
			// the last pinch scale.
			if(newScale < 0) {
				newScale = maxZoom;
			}
			Find("Scroll/Sizer").transform.localScale = new Vector3(newScale, newScale, newScale);

			// The scroll position and the panel clip offset are always set as negatives of each
			// other so the clipped area stays over the same screen region; at scale 0.6 this gives
			// position (282, -456) and clip offset (-282, 456).
			Find("Scroll").transform.localPosition = new Vector3(470 * newScale, -760 * newScale, 0);
			Find("Scroll").GetComponent<UIPanel>().clipOffset = new Vector3(-470 * newScale, 760 * newScale, 0);

			debugZoomSize.SetNumber((int)(Find("Scroll/Sizer").transform.localScale.x * 100));
		});

		stepInitialize.Add(() => {
			
			// Fills the shop button badge with the number of items the player can buy right now.
			BuyableCountCheck();

			NiconicoCommentController.parentTF = FindTransform("NiconicoComment");
			NiconicoCommentController.baseObject = Resources.Load("Scenes/FarmScene/Image/NiconicoComment/NiconicoCommentBase") as GameObject;
			NiconicoCommentController.spriteManager = (Resources.Load("Scenes/FarmScene/Image/NiconicoComment/NiconicoCommentTexture_Prefab") as GameObject).GetComponent<SpriteManager>();

			flyingFoodController = Find("FlyingFood/FoodBase").GetComponent<FlyingFoodController>();
			flyingFoodController.Initialize();

		});
		
		// The three tutorial popups get identical close handlers that play the tap sound and close
		// their own popup.
		ClickEvent.SetOnClickEvent(GetLayout("Popup_Tutorial").Find("Alpha/Contents/Popup_ButtonClose"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f);
			GetLayout("Popup_Tutorial").GetComponent<PopupController>().ClosePopup();
		}, UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(GetLayout("Popup_Tutorial2").Find("Alpha/Contents/Popup_ButtonClose"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f);
			GetLayout("Popup_Tutorial2").GetComponent<PopupController>().ClosePopup();
		}, UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(GetLayout("Popup_Tutorial3").Find("Alpha/Contents/Popup_ButtonClose"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f);
			GetLayout("Popup_Tutorial3").GetComponent<PopupController>().ClosePopup();
		}, UIButtonMessage.Trigger.OnClick);
		
		ClickEvent.SetOnClickEvent(Find("FrontUI/PresentBox/Animation/PresentBox"), () => {
			Control.ChangeLayout("Layout_PresentBox");
		}, UIButtonMessage.Trigger.OnClick);
		
		ClickEvent.SetOnClickEvent(Find("Scroll/Sizer/Station/ClickTarget"), () => {
			// Tapping the station does nothing until a station has been bought.
			if(UserData.Farm_GetStationLevel() == 0) {
				return;
			}
			Control.ChangeLayout("Layout_TrainDetail");
		}, UIButtonMessage.Trigger.OnClick);

		
		ClickEvent.SetOnClickEvent(Find("FrontUI/FarmShop/Button_FarmShop"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f);
			Control.ChangeScene("ShopScene", "Layout_FarmShop", false);
		}, UIButtonMessage.Trigger.OnClick);
		
		// These two attendant cats are assigned directly here rather than in a queued step, so
		// they are in place before any step runs.
		TrainController.attendantCatController[0] = Find("Scroll/Sizer/Attendant/A").GetComponent<AttendantCatController>();
		TrainController.attendantCatController[1] = Find("Scroll/Sizer/Attendant/B").GetComponent<AttendantCatController>();
	}
	
	/// <summary>
	/// Runs each time the layout becomes active: header and bottom buttons are shown and the
	/// present box stays hidden until AfterLogin decides from the server data.
	/// </summary>
	public override void OnActiveLayout()
	{
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);
		
		GlobalLayoutController.antiUpdateHeaderData = false;
		Sound.PlayBGM_Farm();
		
		Show("Scroll/Sizer/BlackOverFlow");
		Show("FrontUI");
		Hide("FrontUI/PresentBox");
		
		// Everything that depends on current server data waits for the login callback.
		GlobalAction.ServerLogin(() => {
			AfterLogin();
		});
	}

	/// <summary>
	/// Refreshes all state that depends on login data; the steps that read component state must
	/// follow the Initialize calls that set it.
	/// </summary>
	private void AfterLogin() {
		if(Prize.presentCount != 0) {
			FindUILabel("FrontUI/PresentBox/Animation/PresentBox_NumberBase/Label").text = "" + Prize.presentCount;
			Show("FrontUI/PresentBox");
		} else {
			Hide("FrontUI/PresentBox");
		}
		
		// The three big mushroom managers are initialized with ids 1, 2 and 3, each with a cat
		// controller of its own type; TreeCheck later reads their isEnable, so these calls must
		// come first.
		Find("Scroll/Sizer/BigMashroom").GetComponent<BigMashroomManager>().Initialize(1);
		Find("Scroll/Sizer/BigMashroom/Cat").GetComponent<BigMushroomCatController>().Initialize("mushroom");
		
		Find("Scroll/Sizer/BigBambooShoot").GetComponent<BigMashroomManager>().Initialize(2);
		Find("Scroll/Sizer/BigBambooShoot/Cat").GetComponent<BigMushroomCatController>().Initialize("bamboo");
		
		Find("Scroll/Sizer/BigSerebuMashroom").GetComponent<BigMashroomManager>().Initialize(3);
		Find("Scroll/Sizer/BigSerebuMashroom/Cat").GetComponent<BigMushroomCatController>().Initialize("vip");


		// Resets the main shop, farm and walking cats before TreeCheck decides which ground
		// objects to hide.
		mainShopController.Absence();
		mainShopController.Reset();
		farmManager.Reset();
		walkCatManager.Reset();
		TreeCheck();
		
		// The farm shop button only appears after its tutorial flag is set; the pointing finger
		// and spotlight stay up until both the wheat in slot 3 and the pudding shop are owned.
		if(UserData.IsTutorialViewed("FrontUI/FarmShop/TutrialFinger View")) {
			if(UserData.Farm_GetPlantLevel("Wheat", 3) == 0 || UserData.Farm_GetShopLevel("Pudding") == 0) {
				Show("FrontUI/FarmShop/TutrialFinger");
				GlobalLayoutController.SpotLightOn(460, -300);
			}
			Show("FrontUI/FarmShop");
		} else {
			Hide("FrontUI/FarmShop");
		}
		
		// Each tutorial start is checked independently, so more than one may be queued in a single
		// login.
		if(UserData.Farm_GetStationLevel() != 0 && !UserData.IsTutorialViewed("Tutorial_StationBuy_Viewed")) {
			TutorialManager.SetTutorialStart("StationBuy");
		}
		
		if(UserData.RaidBoss_IsClearSubStage(RaidBoss.currentRaidBossId, 1, 1) && !UserData.IsTutorialViewed("Tutorial_PropertyBuy_Viewed")) {
			TutorialManager.SetTutorialStart("PropertyBuy");
		}
		
		if(UserData.Farm_GetPlantLevel("Wheat", 3) != 0 && UserData.Farm_GetShopLevel("Pudding") != 0 && !UserData.IsTutorialViewed("Tutorial_BuyPlantAfter_Start")) {
			TutorialManager.SetTutorialStart("BuyPlantAfter");
		}
		
		if(UserData.IsClearStage(1) && !UserData.IsTutorialViewed("Tutorial_MainShopTutorial_Start")) {
			TutorialManager.SetTutorialStart("MainShopTutorial");
		}
		
		// A set "Scroll" or "MushroomBuy" flag jumps the view to a fixed spot at the zoom-out
		// limit and is then cleared, so the jump happens once.
		if(UserData.IsTutorialViewed("Scroll")) {
			maxZoom = MachineSpec.GetMaxZoomSize();
			GetLayout("Layout_Farm").Find("Scroll/Sizer").transform.localScale = new Vector3(maxZoom,maxZoom,maxZoom);
			
			GetLayout("Layout_Farm").Find("Scroll").transform.localPosition = new Vector3(115 * maxZoom, -30 * maxZoom, 0);
			GetLayout("Layout_Farm").Find("Scroll").GetComponent<UIPanel>().clipOffset = new Vector3(-115 * maxZoom, 30 * maxZoom, 0);
			UserData.SetTutorialViewed("Scroll", false);
		}
		if(UserData.IsTutorialViewed("MushroomBuy")) {
			maxZoom = MachineSpec.GetMaxZoomSize();
			GetLayout("Layout_Farm").Find("Scroll/Sizer").transform.localScale = new Vector3(maxZoom,maxZoom,maxZoom);
			GetLayout("Layout_Farm").Find("Scroll").transform.localPosition = new Vector3(1560 * maxZoom, -815 * maxZoom, 0);
			GetLayout("Layout_Farm").Find("Scroll").GetComponent<UIPanel>().clipOffset = new Vector3(-1560 * maxZoom, 815 * maxZoom, 0);
			UserData.SetTutorialViewed("MushroomBuy", false);
		}
		
		UserData.UpdateFarmSceneStayTime();
		// The bonus cat object is shown only when the bottom menu entry with index 5 is open.
		Find("Scroll/Sizer/BonusCatObject").SetActive(GlobalLayoutController.IsBottomOpen(5));
		// Every saved bonus item is placed again as a bonus cat on each activation.
		ItemBonusCat.BonusData[] BaseData = UserData.GetBonusGotItemList();
		foreach(ItemBonusCat.BonusData data in BaseData) {
			ItemBonusCat.SetItemBonusCat(data.itemId, data.bonusNumber);
		}
	}

	/// <summary>
	/// Popups are opened in priority order: the login bonus first, then a story when no login bonus
	/// is on screen, then the raid boss result only when neither is showing.
	/// </summary>
	public override void Loop()
	{
		if(LoginBonusPopupController.isNeedView) {
			GameObject obj = GameObject.Instantiate(Resources.Load("Scenes/FarmScene/LoginBonus/Popup_LoginBonus", typeof(GameObject)) as GameObject) as GameObject;
			obj.transform.parent = transform.parent;
			obj.GetComponent<LoginBonusPopupController>().OpenPopup();
			// The flag is cleared straight after opening so the popup is instantiated only once.
			LoginBonusPopupController.isNeedView = false;
		}
		
		if(StoryController.isReady && !LoginBonusPopupController.isViewing) {
			GameObject obj = GameObject.Instantiate(Resources.Load("Common/Story/Story", typeof(GameObject)) as GameObject) as GameObject;
			obj.transform.parent = transform.parent;
			obj.GetComponent<StoryController>().StoryStart();
		}
		
		if(RaidBoss.isBoosChange && !StoryController.isEnable && !LoginBonusPopupController.isViewing) {
			GameObject obj = GameObject.Instantiate(Resources.Load("Common/Popup/RaidBossResultPopup/Popup_RaidBossResultPrefab", typeof(GameObject)) as GameObject) as GameObject;
			obj.transform.parent = transform.parent;
			obj.GetComponent<Popup_RaidBossResult>().OpenPopup();
			RaidBoss.isBoosChange = false;
		}

		// Pinch runs before the overflow check so any scroll position a pinch produces is clamped
		// within the same frame.
		PinchInOut();
		ScrollOverflowCheck();
		UpdateFarmSceneStayTimeCheck();
		DebugFPS();
	}
	
	private void UpdateFarmSceneStayTimeCheck ()
	{
		// Reset to exactly 5 rather than adding 5, so any overshoot past zero is discarded.
		updateFarmSceneStayTimeWait -= Time.deltaTime;
		if (updateFarmSceneStayTimeWait > 0f)
		{
			return;
		}
		updateFarmSceneStayTimeWait = 5f;

		UserData.UpdateFarmSceneStayTime();
	}
	
	/// <summary>
	/// Leaving only clears the header flag; nothing set up in Initialize is torn down here.
	/// </summary>
	public override void OnLeaveLayout()
	{
		GlobalLayoutController.antiUpdateHeaderData = false;
	}

	/// <summary>
	/// Hides the obstacle objects under numbered tree groups once any related shop, plant or big
	/// mushroom is owned; it only ever hides, so a hidden object stays hidden when the check runs
	/// again.
	/// </summary>
	private void TreeCheck() {
		
		if(UserData.Farm_GetShopLevel("Crab") != 0 || UserData.Farm_GetShopLevel("Sushi") != 0 || UserData.Farm_GetShopLevel("Fugu") != 0 || UserData.Farm_GetShopLevel("Cake") != 0 || UserData.Farm_GetShopLevel("Cafe") != 0) {
			Hide("Scroll/Sizer/Ground/Tree/1/Kieru");
		}
		
		if(UserData.Farm_GetShopLevel("Chicken") != 0 || UserData.Farm_GetShopLevel("Juice") != 0 || UserData.Farm_GetShopLevel("Maid") != 0) {
			Hide("Scroll/Sizer/Ground/Tree/2/Kieru");
		}
		
		if(UserData.Farm_GetShopLevel("Steak") != 0 || UserData.Farm_GetShopLevel("FryPan") != 0) {
			Hide("Scroll/Sizer/Ground/Tree/7/Kieru");
		}
		
		if(UserData.Farm_GetShopLevel("Onigiri") != 0 || UserData.Farm_GetShopLevel("Bakery") != 0 || UserData.Farm_GetShopLevel("Mochi") != 0) {
			Hide("Scroll/Sizer/Ground/Tree/8/Kieru");
		}
		
		if(Find("Scroll/Sizer/BigBambooShoot").GetComponent<BigMashroomManager>().isEnable) {
			Hide("Scroll/Sizer/Ground/Tree/6/Kieru");
		}
		
		if(UserData.Farm_GetShopLevel("KyoukaFruit") != 0 || UserData.Farm_GetShopLevel("SakuraSweets") != 0) {
			Hide("Scroll/Sizer/Ground/Tree/9/Kieru");
		}
		
		if(Find("Scroll/Sizer/BigMashroom").GetComponent<BigMashroomManager>().isEnable) {
			Hide("Scroll/Sizer/Ground/Tree/10/Kieru");
		}
		
		if(UserData.Farm_GetShopLevel("Pudding") != 0 || UserData.Farm_GetShopLevel("Sweets") != 0 || UserData.Farm_GetShopLevel("Milk") != 0) {
			Hide("Scroll/Sizer/Ground/Tree/10/Kieru2");
		}
		
		if(UserData.Farm_GetPlantLevel("Watermelon", 1) != 0 || UserData.Farm_GetPlantLevel("Corn", 1) != 0) {
			Hide("Scroll/Sizer/Ground/Tree/10/Kieru3");
		}
		
		if(Find("Scroll/Sizer/BigSerebuMashroom").GetComponent<BigMashroomManager>().isEnable) {
			Hide("Scroll/Sizer/Ground/Tree/14/Kieru");
		}
	}
	
	/// <summary>
	/// Counts purchasable items for the shop badge: the next train level, the next station level,
	/// big mushrooms 1 and 2, and every walk cat, plant and shop whose buyableType is "gold".
	/// </summary>
	public void BuyableCountCheck() {
		// The level checks come first in each condition, so the requirement arrays are read only
		// at index level + 1, at most 3; with train level 1, the farm level is compared with
		// trainBuyableFarmLevel[2].
		int count = 0;
		
		//列車
		if(UserData.Farm_GetTrainLevel() < 3 && UserData.Farm_GetStationLevel() != 0 && UserData.Farm_GetFarmLevel() >= FarmSetting.trainBuyableFarmLevel[UserData.Farm_GetTrainLevel() + 1]) {
			count++;
		}
		
		//駅舎
		if(UserData.Farm_GetStationLevel() < 3 && UserData.Farm_GetFarmLevel() >= FarmSetting.stationBuyableFarmLevel[UserData.Farm_GetStationLevel() + 1]) {
			count++;
		}
		
		//きのこ
		if(!UserData.Farm_IsBigMashroomEnable(1) && UserData.Farm_GetFarmLevel() >= BigMashroomSetting.buyableFarmLevel[1]) {
			count++;
		}
		
		//たけのこ
		if(!UserData.Farm_IsBigMashroomEnable(2) && UserData.Farm_GetFarmLevel() >= BigMashroomSetting.buyableFarmLevel[2]) {
			count++;
		}

		//通行猫
		WalkCatSetting.RealWalkCatData[] walkCatBase = WalkCatSetting.GetWalkCatListForShop();
		foreach(WalkCatSetting.RealWalkCatData walkCat in walkCatBase) {
			if(walkCat.buyableType == "gold") {
				count++;
			}
		}
		
		//農作物
		FarmSetting.RealPlantData[] farmBase = FarmSetting.GetPlantListForShop();
		foreach(FarmSetting.RealPlantData plant in farmBase) {
			if(plant.buyableType == "gold") {
				count++;
			}
		}

		//お店
		FarmSetting.RealShopData[] shopBase = FarmSetting.GetShopListForShop();
		foreach(FarmSetting.RealShopData farmshop in shopBase) {
			if(farmshop.buyableType == "gold") {
				count++;
			}
		}
		
		// A count of zero hides the badge entirely instead of showing "0".
		if(count == 0) {
			Hide("FrontUI/FarmShop/Button_FarmShop_NumberBase");
		} else {
			Show("FrontUI/FarmShop/Button_FarmShop_NumberBase");
			FindUILabel("FrontUI/FarmShop/Button_FarmShop_NumberBase/Label").text = "" + count;
		}
	}
	
	/// <summary>
	/// Zooms the map around the point where the two fingers first touched, keeping that map point
	/// fixed under the starting midpoint while the scale follows the finger distance. Nothing is
	/// tracked while a story is running.
	/// </summary>
	private void PinchInOut() {
		if(StoryController.isEnable) {
			return;
		}
		if(nowTouchCount != Input.touchCount) {
			// Once all fingers lift the drag scroll view is re-enabled; it is disabled when a
			// pinch starts so dragging does not fight the zoom.
			if(nowTouchCount >= 1 && Input.touchCount == 0) {
				uiScrollView.enabled = true;
			}
			if(nowTouchCount >= 2 && Input.touchCount < 2) {
			}
			if(nowTouchCount < 2 && Input.touchCount >= 2) {
				uiScrollView.enabled = false;
				
				// The starting finger distance and sizer scale are the base values every later
				// frame's scale is computed from.
				firstPinchLength = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
				
				firstSizerScale = sizerTF.localScale.x;
				Debug.Log("ピンチインアウト開始 現在の firstSizerScale:" + firstSizerScale);
				
				touch0 = Input.GetTouch(0);
				touch1 = Input.GetTouch(1);
				
				touch0X = touch0.position.x;
				touch0Y = touch0.position.y;
				touch1X = touch1.position.x;
				touch1Y = touch1.position.y;
				
				screenScale = dornetroUnityPlugin3.screenScale;
				screenWidthHalf	= dornetroUnityPlugin3.getScreenWidth() / 2;
				screenHeightHalf = dornetroUnityPlugin3.getScreenHeight() / 2;
				
				// Converts screen pixels to panel coordinates centred on the screen by subtracting
				// half the screen size and dividing by the screen scale.
				touch0X = (touch0X - screenWidthHalf) / screenScale;
				touch0Y = (touch0Y - screenHeightHalf) / screenScale;
				touch1X = (touch1X - screenWidthHalf) / screenScale;
				touch1Y = (touch1Y - screenHeightHalf) / screenScale;
				
				firstPinchCenterAntiSizer = new Vector3(touch0X + (touch1X - touch0X) / 2 , touch0Y + (touch1Y - touch0Y) / 2, 0); 
				
				sizerX = sizerTF.localScale.x;
				sizerY = sizerTF.localScale.y;
				scrollX = scrollTF.localPosition.x;
				scrollY = scrollTF.localPosition.y;
				
				// Removing the scroll offset and dividing by the current scale turns the touch
				// points into unscaled map coordinates, giving the map point under the pinch
				// midpoint.
				touch0X = (touch0X - scrollX) / sizerX;
				touch0Y = (touch0Y - scrollY) / sizerY;
				touch1X = (touch1X - scrollX) / sizerX;
				touch1Y = (touch1Y - scrollY) / sizerY;
				
				firstPinchCenter = new Vector3(touch0X + (touch1X - touch0X) / 2 , touch0Y + (touch1Y - touch0Y) / 2, 0); 
			}
			
			nowTouchCount = Input.touchCount;
		}
		

		// Only the finger distance changes the view; moving both fingers together does not pan,
		// because the anchor points stay those from the start of the pinch.
		if(nowTouchCount >= 2) {
			
			touch0 = Input.GetTouch(0);
			touch1 = Input.GetTouch(1);
			
			pinchLength = Vector2.Distance(touch0.position, touch1.position);
			// Scale is proportional to the distance change: starting at distance 200 and scale
			// 0.8, a distance of 300 gives 1.2, which is then limited to the range maxZoom to 1.5.
			newScale = pinchLength / firstPinchLength * firstSizerScale;
			
			if(newScale >= 1.5f) {
				newScale = 1.5f;
			}
			
			if(newScale <= maxZoom) {
				newScale = maxZoom;
			}
			
			sizerTF.localScale = new Vector3(newScale, newScale, newScale);
			debugZoomSize.SetNumber((int)(newScale * 100));
			
			newCenterX = 0;
			newCenterY = 0;
			
			// Places the scroll so the anchored map point lands back on the starting midpoint:
			// with a midpoint x of 100, a map point x of 50 and scale 1.2, the scroll x becomes
			// 100 - 60 = 40.
			newCenterX = firstPinchCenterAntiSizer.x - (firstPinchCenter.x * newScale);
			newCenterY = firstPinchCenterAntiSizer.y - (firstPinchCenter.y * newScale);
			
			scrollTF.localPosition = new Vector3(newCenterX, newCenterY, 0);
			// The clip offset mirrors the position with opposite sign, as everywhere else the
			// scroll is moved.
			scrollUIPanel.clipOffset = new Vector3(0 - newCenterX, 0 - newCenterY, 0);
		}
	}
	
	private UIScrollView uiScrollView;
	private UIPanel scrollUIPanel;
	
	private Touch touch0;
	private Touch touch1;
	
	private float touch0X;
	private float touch0Y;
	private float touch1X;
	private float touch1Y;
	
	private float newCenterX;
	private float newCenterY;

	private float pinchLength;
	private float screenScale;
	private float screenWidthHalf;
	private float screenHeightHalf;
	
	private UITexture backgroundTexture;
	private float checkX;
	private float checkY;
	private bool flagHoge;
	private UISprite dummySprite;
	private int dummyWidth;
	private int dummyHeight;
	private float sizerX;
	private float sizerY;
	private float scrollX;
	private float scrollY;
	private float newX;
	private float newY;
	private float checkX2;
	private float checkY2;
	
	/// <summary>
	/// Clamps the scroll position so the scaled map, sized by the dummy sprite, always extends at
	/// least 560 units horizontally and 360 vertically beyond the centre. Writes happen only when a
	/// clamp was needed.
	/// </summary>
	private void ScrollOverflowCheck() {

		dummyWidth = dummySprite.width;
		dummyHeight = dummySprite.height;
		
		sizerX = sizerTF.localScale.x;
		sizerY = sizerTF.localScale.y;
		scrollX = scrollTF.localPosition.x;
		scrollY = scrollTF.localPosition.y;
		
		// Half the scaled map size; integer division of the sprite size happens before scaling, so
		// odd widths lose half a unit.
		checkX2 = (dummyWidth/2) * sizerX;
		checkY2 = (dummyHeight/2) * sizerY;
		
		checkX = checkX2 - scrollX;
		checkY = checkY2 - scrollY;
		
		flagHoge = false;
		newX = scrollX;
		newY = scrollY;
		
		// Both clamps keep the scroll x between -(checkX2 - 560) and checkX2 - 560; for width 4000
		// at scale 0.5, checkX2 is 1000, so x is held within -440 to 440 and a scroll x of 500 is
		// pulled back to 440.
		if(checkX < 560) {
			flagHoge = true;
			newX = checkX2 - 560;
		} else if(checkX > dummyWidth * sizerX - 560) {
			flagHoge = true;
			newX = 0 - (checkX2 - 560);
		}
		
		// The same rule applies vertically with a margin of 720/2 = 360 using the map height.
		if(checkY < 720/2) {
			flagHoge = true;
			newY = checkY2 - 720/2;
		} else if(checkY > dummyHeight * sizerY - 720/2) {
			flagHoge = true;
			newY = 0 - (checkY2 - 720/2);
		}
		
		if(flagHoge) {
			// A corrected position is written with z of 1, together with the mirrored clip offset.
			scrollTF.localPosition = new Vector3(newX, newY, 1);
			scrollUIPanel.clipOffset = new Vector2(0 - newX, 0 - newY);
		}
	}
	
	/// <summary>
	/// Animates only the x axis of the scroll position and of the panel clip offset linearly over
	/// moveTime, leaving y unchanged. At the end position x is -targetPosition.x and clip offset x
	/// is targetPosition.x.
	/// </summary>
	public void ScrollMove(Vector2 targetPosition, float moveTime, Action finishAction) {

		// Cancelling both named tasks first means a new call replaces a move still in progress
		// instead of running alongside it.
		TaskCancel("ScrollMoveX");
		TaskCancel("ScrollMoveX2");

		Vector3 baseVector = Find("Scroll").transform.localPosition;
		float resetBase = baseVector.x - targetPosition.x;
		float goBase = targetPosition.x;
		AddAnimationTask("ScrollMoveX", moveTime, 0f, 0f, resetBase, goBase, Easing.Linear, null, null, (float resultBase) => {
			Find("Scroll").transform.localPosition = new Vector3(0 - resultBase, Find("Scroll").transform.localPosition.y, 0);
		}, null);

		// finishAction is attached only to the clip offset task, and both tasks share the same
		// duration.
		goBase = Find("Scroll").GetComponent<UIPanel>().clipOffset.x - targetPosition.x;
		resetBase = targetPosition.x;
		AddAnimationTask("ScrollMoveX2", moveTime, 0f, 0f, goBase, resetBase, Easing.Linear, null, null, (float resultBase) => {
			Find("Scroll").GetComponent<UIPanel>().clipOffset = new Vector3(resultBase, Find("Scroll").GetComponent<UIPanel>().clipOffset.y, 0);
		}, finishAction);
		
	}
	
	/// <summary>
	/// Downloads the present list and updates the present box badge when the download callback
	/// runs, showing the count or hiding the box when it is zero.
	/// </summary>
	public void PresentCheck() {
		Prize.DownLoadPresentBoxList(() => {
			if(Prize.presentCount != 0) {
				FindUILabel("FrontUI/PresentBox/Animation/PresentBox_NumberBase/Label").text = "" + Prize.presentCount;
				Show("FrontUI/PresentBox");
			} else {
				Hide("FrontUI/PresentBox");
			}
		});
	}
	
	/// <summary>
	/// When debugging is on, refreshes the FPS readout once per second rather than every frame.
	/// </summary>
	private void DebugFPS() {
		if(!Debug.isEnableDebug) {
			return;
		}
		
		DebugViewWait -= Time.deltaTime;
		if (DebugViewWait > 0f)
		{
			return;
		}
		DebugViewWait = 1f;
		debugFPS.SetNumber(SystemInfo.GetFPS());
	}
}
