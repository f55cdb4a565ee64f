/*
 * Drives scripted, multi-step tutorials from a table of steps keyed by tutorial name, where each
 * step pairs a target scene and layout with a check function and an action. SetTutorialStart marks
 * a tutorial as running and creates a persistent GameObject carrying a TutorialManager, whose
 * SetStart reads the saved step index from UserData. Every frame, Update waits until the current
 * step's scene is loaded and its layout is initialized and active, adds frame time to timer, and
 * runs the step's action once its check returns true; SkipStep then saves the next index. Checks
 * may rewind one or two steps through ReverseStep or ReverseTwoStep so an earlier action runs
 * again, and actions reset timer to time the following step. When the index reaches the end of a
 * tutorial's array, its running flag returns to false and the GameObject is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static com.dornetro.unityLibraries.L2.Control;

/// <summary>
/// チュートリアルマネージャー
/// </summary>
public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// チュートリアルセッティング
	/// </summary>
	private static Dictionary<string,TutorialSettingBase[]> tutorialSetting;
	
	/// <summary>
	/// チュートリアル中判定
	/// </summary>
	private static Dictionary<string,bool> _isEnable;
	/// <summary>
	/// Returns the same dictionary instance that SetTutorialStart and SkipStep write, so entries
	/// changed through it change those flags too. The static constructor fills it with the same
	/// sixteen names as the step table.
	/// </summary>
	public static Dictionary<string,bool> isEnable{get{return _isEnable;} }
	
	/// <summary>
	/// 自GameObject
	/// </summary>
	private static GameObject GO;
	
	/// <summary>
	/// 現在のステップの経過時間
	/// </summary>
	private float timer = 0.0f;
	
	/// <summary>
	/// 準備完了
	/// </summary>
	private bool isReady = false;
	
	/// <summary>
	/// チュートリアル名
	/// </summary>
	private string tutorialName;
	
	/// <summary>
	/// ステップ
	/// </summary>
	public int step;
	
	/// <summary>
	/// チュートリアルのセッティング
	/// </summary>
	private TutorialSettingBase[] tutorialData;
	
	/// <summary>
	/// チュートリアルのセッティング初期化
	/// </summary>
	static TutorialManager()
	{
		// 専用Dictionary作成
		tutorialSetting = new Dictionary<string,TutorialSettingBase[]>();
		
		// Main
		tutorialSetting.Add("MainTutorial",new TutorialSettingBase[]
		{
			// OPストーリー
			new TutorialSettingBase()
			{
				// MainTutorial step 0 waits only for the farm layout to finish initializing, then
				// writes the start and story flags and queues the opening story. Step 1 waits for
				// StoryController.isEnable to be false, so it follows that story.
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return L2_LayoutController.GetLayout("Layout_Farm").initialized;},
				action = delegate(TutorialManager tutorialManager)
				{
					UserData.SetTutorialViewed("Tutorial_MainTutorial_Start",true);
					UserData.SetTutorialViewed("Story_OPStart",true);
					// Only queues the story with an empty callback; unlike later steps, it does
					// not instantiate the Story prefab or call StoryStart here.
					StoryController.SetStoryReady("OP",delegate{});
				},
			},
			
			// チュートリアルバル説明1
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return !StoryController.isEnable;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 1 runs once no story is active. The shared Popup_Tutorial layout is
					// reused for every text hint: its label text is set before OpenPopup, and
					// later steps detect that it has closed through gameObject.activeSelf.
					L2_LayoutController layout = L2_LayoutController.GetLayout("Popup_Tutorial");
					layout.FindUILabel("Alpha/Contents/Label").text = "村に札束や財宝が捨てられています♪\n拾いに行きましょう！";
					layout.GetComponent<PopupController>().OpenPopup();
				},
			},
			// チュートリアルバル説明2
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return !L2_LayoutController.GetLayout("Popup_Tutorial").gameObject.activeSelf;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 2 fires when the popup has closed. Resetting timer here starts the
					// 3-second wait that step 3 checks, because SkipStep never resets timer
					// itself.
					tutorialManager.timer = 0.0f;
				}
			},
			// バル出現
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return tutorialManager.timer > 3.0f;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 3 runs once timer passes 3 seconds. That time counts only frames in
					// which Update gets past its gates, that is, while the farm layout is loaded,
					// initialized and active.
					NiconicoCommentController.SetNewComment(23);
				}
			},
			// チュートリアル猫説明3
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return UserData.GetGoldCount() >= 2100;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 4 waits for the gold count to reach 2100 or more, then reuses
					// Popup_Tutorial with new text.
					L2_LayoutController layout = L2_LayoutController.GetLayout("Popup_Tutorial");
					layout.FindUILabel("Alpha/Contents/Label").text = "村を歩いてる猫さんをタップすると\nゴールドがもらえます♪\n猫さんをタップしまくってみましょう！！";
					layout.GetComponent<PopupController>().OpenPopup();
				},
			},
			// チュートリアル猫説明4
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return !L2_LayoutController.GetLayout("Popup_Tutorial").gameObject.activeSelf;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 5 runs after that popup closes and restarts timer for the 8-second wait
					// of step 6.
					tutorialManager.timer = 0.0f;
				}
			},
			// 猫説明保険（タップできなかった場合のみ）
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return tutorialManager.timer > 8.0f;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 6 has no condition besides timer passing 8 seconds after step 5, so
					// this story is queued every time the tutorial reaches this point.
					StoryController.SetStoryReady("2000G",delegate{});
				}
			},
			// 食材屋さんを紹介
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return !StoryController.isEnable;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 7 waits for the queued story to end, then sets the finger's viewed flag
					// before showing the shop button and its finger. The same finger path and
					// spotlight point (460, -300) recur in PowerUpOpen and FarmLV5.
					UserData.SetTutorialViewed("FrontUI/FarmShop/TutrialFinger View",true);
					L2_LayoutController.GetLayout("Layout_Farm").Show("FrontUI/FarmShop");
					L2_LayoutController.GetLayout("Layout_Farm").Show("FrontUI/FarmShop/TutrialFinger");
					GlobalLayoutController.SpotLightOn(460f, -300f);
				}
			},
			// 食材屋さんへ遷移
			new TutorialSettingBase()
			{
				targetScene = "ShopScene",
				targetLayout = "Layout_FarmShop",
				checkAction = delegate(TutorialManager tutorialManager){return L2_LayoutController.GetLayout("Layout_FarmShop").initialized;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 8 is the first step in ShopScene; the manager's GameObject survives the
					// scene change through DontDestroyOnLoad. The list scroll is locked so the
					// highlighted entry stays under the finger. Steps 9 and 10 rewind to this
					// step, so this action is what shows the list finger again after they go back.
					L2_LayoutController.GetLayout("Layout_FarmShop").Show("Scroll/TutorialFinger_1/Finger");
					GlobalLayoutController.SpotLightOn(-360f, -160f);
					L2_LayoutController.GetLayout("Layout_FarmShop").Find("Scroll").GetComponent<UIScrollView>().enabled = false;
				},
			},
			// 小麦1を購入
			new TutorialSettingBase()
			{
				targetScene = "ShopScene",
				targetLayout = "Layout_FarmShop",
				checkAction = delegate(TutorialManager tutorialManager){if(!L2_LayoutController.GetLayout("Layout_FarmShop").Find("Scroll/TutorialFinger_1/Finger").activeSelf){tutorialManager.ReverseStep();return false;} return L2_LayoutController.GetLayout("Popup_FarmShop_BuyConfirm").gameObject.activeSelf;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 9's check rewinds to step 8 whenever the list finger is hidden. Step
					// 8's check needs only an initialized layout, so its action re-runs on the
					// next frame. Otherwise the step waits for the buy-confirm popup to open and
					// then moves the finger onto the popup's gold button.
					L2_LayoutController.GetLayout("Layout_FarmShop").Hide("Scroll/TutorialFinger_1/Finger");
					L2_LayoutController.GetLayout("Popup_FarmShop_BuyConfirm").Show("Alpha/Contents/Gold/Finger");
					GlobalLayoutController.SpotLightOn(100f, -130f);
				}
			},
			// 小麦1を購入注意
			new TutorialSettingBase()
			{
				targetScene = "ShopScene",
				targetLayout = "Layout_FarmShop",
				checkAction = delegate(TutorialManager tutorialManager){if(UserData.Farm_GetPlantLevel("Wheat",3) == 0 && !L2_LayoutController.GetLayout("Popup_FarmShop_BuyConfirm").Find("Alpha/Contents/Gold/Finger").activeSelf){tutorialManager.ReverseTwoStep();return false;} return UserData.Farm_GetPlantLevel("Wheat",3) != 0 && !L2_LayoutController.GetLayout("Popup_FarmShop_BuyConfirm").gameObject.activeSelf;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 10's check rewinds two steps, back to step 8, when Wheat level 3 is
					// still 0 and the popup finger is hidden. It advances only when Wheat level 3
					// is non-zero and the popup is inactive. Example: with level 3 at 0 and the
					// popup finger hidden, step goes from 10 to 8 on that frame and the list
					// finger returns on the next.
					L2_LayoutController.GetLayout("Popup_FarmShop_BuyConfirm").Hide("Alpha/Contents/Gold/Finger");
					L2_LayoutController.GetLayout("Layout_FarmShop").Show("Scroll/TutorialFinger_1/Finger2");
					GlobalLayoutController.SpotLightOn(-80f, -160f);
					L2_LayoutController.GetLayout("Layout_FarmShop").Find("Scroll").GetComponent<UIScrollView>().enabled = false;
					// List_1 may be absent under ListParent. The early return then skips the five
					// Hide calls, but the finger, spotlight and scroll lock set above stay in
					// place.
					if(L2_LayoutController.GetLayout("Layout_FarmShop").FindTransform("Scroll/ListParent").Find("List_1") == null){return;}
					L2_LayoutController.GetLayout("Layout_FarmShop").Hide("Scroll/ListParent/List_1/FarmShop_ListBase");
					L2_LayoutController.GetLayout("Layout_FarmShop").Hide("Scroll/ListParent/List_1/Gold");
					L2_LayoutController.GetLayout("Layout_FarmShop").Hide("Scroll/ListParent/List_1/Icon");
					L2_LayoutController.GetLayout("Layout_FarmShop").Hide("Scroll/ListParent/List_1/Dummy");
					L2_LayoutController.GetLayout("Layout_FarmShop").Hide("Scroll/ListParent/List_1/Image");
				}
			},
			// プリン3（プレミアム）を購入
			new TutorialSettingBase()
			{
				targetScene = "ShopScene",
				targetLayout = "Layout_FarmShop",
				checkAction = delegate(TutorialManager tutorialManager){if(!L2_LayoutController.GetLayout("Layout_FarmShop").Find("Scroll/TutorialFinger_1/Finger2").activeSelf){tutorialManager.ReverseStep();return false;}return L2_LayoutController.GetLayout("Popup_FarmShop_BuyConfirm").gameObject.activeSelf && UserData.Farm_GetPlantLevel("Wheat",3) != 0;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 11's check rewinds to step 10 when Finger2 is hidden, and step 10's
					// action shows Finger2 again once its own condition holds. The step advances
					// when the buy-confirm popup is open and Wheat level 3 is non-zero.
					L2_LayoutController.GetLayout("Layout_FarmShop").Hide("Scroll/TutorialFinger_1/Finger2");
					L2_LayoutController.GetLayout("Popup_FarmShop_BuyConfirm").Show("Alpha/Contents/Gold/Finger");
					GlobalLayoutController.SpotLightOn(100f, -130f);
				}
			},
			// プリン3（プレミアム）を購入注意
			new TutorialSettingBase()
			{
				targetScene = "ShopScene",
				targetLayout = "Layout_FarmShop",
				checkAction = delegate(TutorialManager tutorialManager){if(!L2_LayoutController.GetLayout("Popup_FarmShop_BuyConfirm").Find("Alpha/Contents/Gold/Finger").activeSelf){tutorialManager.ReverseTwoStep();return false;}return (UserData.Farm_GetPlantLevel("Wheat",3) != 0 || UserData.Farm_GetPlantLevel("Wheat",4) != 0) && UserData.Farm_GetShopLevel("Pudding") != 0;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 12 is the last MainTutorial step. Its check rewinds two steps to step
					// 10 when the popup finger is hidden, and it passes once Wheat level 3 or 4 is
					// non-zero and the Pudding shop level is non-zero. After this action SkipStep
					// reaches 13, the array length, and the tutorial ends.
					UserData.SetTutorialViewed("Tutorial_MainTutorial_End",true);
					L2_LayoutController.GetLayout("GlobalLayout").Show("BottomButtons/BottomButton_1/BottomButton_3_Finger");
					GlobalLayoutController.SpotLightOn(-462f, -300f);
					L2_LayoutController.GetLayout("Layout_FarmShop").Hide("Scroll/TutorialFinger_1");
					L2_LayoutController.GetLayout("Popup_FarmShop_BuyConfirm").Hide("Alpha/Contents/Gold/Finger");
					UserData.SetTutorialViewed("Scroll",true);
				},
			},
		});
		
		// 植物購入後チュートリアル
		tutorialSetting.Add("BuyPlantAfter",new TutorialSettingBase[]
		{
			// 説明開始
			new TutorialSettingBase()
			{
				// BuyPlantAfter step 0 uses the same purchase condition that MainTutorial's last
				// step checks.
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return (UserData.Farm_GetPlantLevel("Wheat",3) != 0 || UserData.Farm_GetPlantLevel("Wheat",4) != 0) && UserData.Farm_GetShopLevel("Pudding") != 0;},
				action = delegate(TutorialManager tutorialManager)
				{
					UserData.SetTutorialViewed("Tutorial_BuyPlantAfter_Start",true);
					// The farm is zoomed to the device's maximum, and both the scroll position and
					// clipOffset are scaled by it, so the pointed-at area stays centred. With a
					// zoom of 2, the position is (230, -60) and the clipOffset is (-230, 60).
					float zoomsize = MachineSpec.GetMaxZoomSize();
					L2_LayoutController.GetLayout("Layout_Farm").Find("Scroll/Sizer").transform.localScale
						= new Vector3 (zoomsize, zoomsize, zoomsize);
					L2_LayoutController.GetLayout("Layout_Farm").Find("Scroll").transform.localPosition
						= new Vector3 (115 * zoomsize, -30 * zoomsize, 0);
					L2_LayoutController.GetLayout("Layout_Farm").Find("Scroll").GetComponent<UIPanel>().clipOffset
						= new Vector3 (-115 * zoomsize, 30 * zoomsize, 0);
					L2_LayoutController layout = L2_LayoutController.GetLayout("Popup_Tutorial2");
					layout.GetComponent<PopupController>().OpenPopup();
					// The farm scroll stays locked until step 2 unlocks it, so the zoomed view
					// cannot be dragged away while the popup and the finger are shown.
					L2_LayoutController.GetLayout("Layout_Farm").Find("Scroll").GetComponent<UIScrollView>().enabled = false;
				},
			},
			// チュートリアル説明
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return (UserData.Farm_GetPlantLevel("Wheat",3) != 0 || UserData.Farm_GetPlantLevel("Wheat",4) != 0) && UserData.Farm_GetShopLevel("Pudding") != 0 && !L2_LayoutController.GetLayout("Popup_Tutorial2").gameObject.activeSelf;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 1 runs after Popup_Tutorial2 closes while the purchase condition still
					// holds. Wheat level 3 takes precedence, so the Wheat4 finger is shown only
					// when level 3 is 0 and level 4 is not.
					if(UserData.Farm_GetPlantLevel("Wheat",3) != 0){
						L2_LayoutController.GetLayout("Layout_Farm").Show("Scroll/Sizer/TutorialFinger/Wheat3");
					}else if(UserData.Farm_GetPlantLevel("Wheat",4) != 0){
						L2_LayoutController.GetLayout("Layout_Farm").Show("Scroll/Sizer/TutorialFinger/Wheat4");
					}
				}
			},
			// チュートリアル説明終了
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return (UserData.Farm_GetPlantLevel("Wheat",3) != 0 || UserData.Farm_GetPlantLevel("Wheat",4) != 0) && UserData.Farm_GetShopLevel("Pudding") != 0 && (UserData.Farm_IsOpenedPlantPresentBox("Wheat",3) || UserData.Farm_IsOpenedPlantPresentBox("Wheat",4));},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 2 waits until a Wheat 3 or Wheat 4 present box has been opened. It then
					// restarts timer for step 3's half-second wait and unlocks the farm scroll.
					tutorialManager.timer = 0.0f;
					L2_LayoutController.GetLayout("Layout_Farm").Find("Scroll").GetComponent<UIScrollView>().enabled = true;
				}
			},
			// もう少し待つ
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return tutorialManager.timer > 0.5f;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 3 runs 0.5 seconds later. It hides both wheat fingers, whichever one
					// was shown, and shows the Pudding finger in their place.
					L2_LayoutController.GetLayout("Layout_Farm").Hide("Scroll/Sizer/TutorialFinger/Wheat3");
					L2_LayoutController.GetLayout("Layout_Farm").Hide("Scroll/Sizer/TutorialFinger/Wheat4");
					L2_LayoutController.GetLayout("Layout_Farm").Show("Scroll/Sizer/TutorialFinger/Pudding");
					GlobalLayoutController.SpotLightOff();
					tutorialManager.timer = 0.0f;
					// Starts FingerDelete as a separate manager that runs alongside this one. Its
					// single step hides the Pudding finger once the Pudding present box is opened,
					// while step 4 below hides the finger after 8 seconds in any case. If
					// FingerDelete is already running, this call returns without starting another.
					SetTutorialStart("FingerDelete");
				}
			},
			// プリンも手に入った
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return tutorialManager.timer > 8.0f;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 4 hides the same Pudding finger path whether or not FingerDelete
					// already hid it, then sets BattleOpen viewed and queues the story.
					L2_LayoutController.GetLayout("Layout_Farm").Hide("Scroll/Sizer/TutorialFinger/Pudding");
					UserData.SetTutorialViewed("BattleOpen",true);
					StoryController.SetStoryReady("BattleOpen",delegate{});
				}
			},
			// フッター表示
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return !StoryController.isEnable;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 5 waits for that story to end, then shows bottom button 3 with its
					// finger and hides the matching question-mark button.
					L2_LayoutController.GetLayout("GlobalLayout").Show("BottomButtons/BottomButton_3");
					L2_LayoutController.GetLayout("GlobalLayout").Show("BottomButtons/BottomButton_3/BottomButton_3_Finger");
					GlobalLayoutController.SpotLightOn(-330f, -300f);
					L2_LayoutController.GetLayout("GlobalLayout").Hide("BottomButtons/BottomButton_3_Hatena");
				}
			},
			// バトルシーンへ遷移
			new TutorialSettingBase()
			{
				targetScene = "BattleScene",
				targetLayout = "Layout_Battle",
				checkAction = delegate(TutorialManager tutorialManager){return BattleManager.enableBattleProgress;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 6 is in BattleScene and waits for BattleManager.enableBattleProgress.
					// The timer reset here is overwritten by step 7, which restarts timer only
					// after the popup closes.
					L2_LayoutController layout = L2_LayoutController.GetLayout("Popup_Tutorial");
					layout.FindUILabel("Alpha/Contents/Label").text = "・敵をタップすると攻撃することができます\n・ロングタップ（押しっぱなし）で連続攻撃ができます！！";
					layout.GetComponent<PopupController>().OpenPopup();
					tutorialManager.timer = 0.0f;
				}
			},
			// チュートリアル説明終了
			new TutorialSettingBase()
			{
				targetScene = "BattleScene",
				targetLayout = "Layout_Battle",
				checkAction = delegate(TutorialManager tutorialManager){return !L2_LayoutController.GetLayout("Popup_Tutorial").gameObject.activeSelf;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 7 runs when Popup_Tutorial closes and sets BattleOpen viewed again. Its
					// timer reset starts the 5 seconds that step 8 waits for.
					NiconicoCommentController.SetNewComment(18);
					UserData.SetTutorialViewed("BattleOpen",true);
					tutorialManager.timer = 0.0f;
				}
			},
			//　敵の攻撃説明
			new TutorialSettingBase()
			{
				targetScene = "BattleScene",
				targetLayout = "Layout_Battle",
				checkAction = delegate(TutorialManager tutorialManager){return tutorialManager.timer > 5.0f;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 8 posts the next comment 5 seconds after the popup closed.
					NiconicoCommentController.SetNewComment(19);
				}
			},
			//　チュートリアル終了
			new TutorialSettingBase()
			{
				targetScene = "BattleScene",
				targetLayout = "Layout_Battle",
				checkAction = delegate(TutorialManager tutorialManager){return UserData.IsClearStage(1);},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 9 waits for stage 1 to be cleared and records the end flag, but the
					// tutorial continues with the battle-scene steps that follow.
					UserData.SetTutorialViewed("Tutorial_BuyPlantAfter_End",true);
				}
			},
			//　チュートリアルリザルト
			new TutorialSettingBase()
			{
				targetScene = "BattleScene",
				targetLayout = "Layout_Battle",
				checkAction = delegate(TutorialManager tutorialManager){return L2_LayoutController.GetLayout("Layout_Battle").Find("UI/ClearBonus").gameObject.activeSelf;},
				action = delegate(TutorialManager tutorialManager)
				{
				}
			},
			//　ストーリー表示
			new TutorialSettingBase()
			{
				targetScene = "BattleScene",
				targetLayout = "Layout_Battle",
				checkAction = delegate(TutorialManager tutorialManager){return UserData.IsClearStage(1) && !L2_LayoutController.GetLayout("Layout_Battle").Find("UI/ClearBonus").gameObject.activeSelf;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 11 needs stage 1 cleared and the ClearBonus UI inactive again, after
					// step 10 waited for it to become active. Instead of only queuing the story,
					// this step loads the Story prefab, parents it to the layout root and starts
					// it at once.
					UserData.SetTutorialViewed("Story_BattleGreenDragonClearStar",true);
					StoryController.SetStoryReady("BattleGreenDragonClear",delegate{});
					GameObject obj = MonoBehaviour.Instantiate(Resources.Load("Common/Story/Story", typeof(GameObject)) as GameObject) as GameObject;
					obj.transform.parent = L2_LayoutRoot.lyaoutRootObject.transform;
					obj.GetComponent<StoryController>().StoryStart();
				},
			},
			// ストーリー終了
			new TutorialSettingBase()
			{
				targetScene = "BattleScene",
				targetLayout = "Layout_Battle",
				checkAction = delegate(TutorialManager tutorialManager){return !StoryController.isEnable;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 12 waits for the story to end, then opens the swipe popup and sets
					// BattleEndPopup viewed, which step 13's check requires.
					L2_LayoutController layout = L2_LayoutController.GetLayout("Popup_Tutorial");
					layout.FindUILabel("Alpha/Contents/Label").text = "食材をスワイプ（画面を指でなぞる）すると食材が回収できます。";
					layout.GetComponent<PopupController>().OpenPopup();
					UserData.SetTutorialViewed("BattleEndPopup",true);
				},
			},
			// ボタン表示
			new TutorialSettingBase()
			{
				targetScene = "BattleScene",
				targetLayout = "Layout_Battle",
				checkAction = delegate(TutorialManager tutorialManager){return UserData.IsTutorialViewed("BattleEndPopup") && !L2_LayoutController.GetLayout("Popup_Tutorial").gameObject.activeSelf;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 13 runs once BattleEndPopup is viewed and the popup is closed.
					L2_LayoutController.GetLayout("Layout_Battle").Show("UI/TutorialFinger/Finger_3");
				},
			},
			// onigiriが一定数になるまで待つ
			new TutorialSettingBase()
			{
				targetScene = "BattleScene",
				targetLayout = "Layout_Battle",
				checkAction = delegate(TutorialManager tutorialManager){return (Layout_Battle.itemGetCounterController.nowCount >= 40);},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 14 waits for itemGetCounterController.nowCount to reach 40. After step
					// 13's check has used BattleEndPopup, the flag is cleared again.
					tutorialManager.timer = 0.0f;
					UserData.SetTutorialViewed("BattleEndPopup",false);
				}
			},
			// もう一度だけ待つ
			new TutorialSettingBase()
			{
				targetScene = "BattleScene",
				targetLayout = "Layout_Battle",
				checkAction = delegate(TutorialManager tutorialManager){return tutorialManager.timer > 1.0f;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 15, the last BuyPlantAfter step, runs one second later and swaps the
					// collection finger for the back button and its finger.
					L2_LayoutController.GetLayout("Layout_Battle").Hide("UI/TutorialFinger/Finger_3");
					L2_LayoutController.GetLayout("Layout_Battle").Show("UI/Button_Back");
					L2_LayoutController.GetLayout("Layout_Battle").Show("UI/Button_Back/Finger");
					GlobalLayoutController.SpotLightOn(-500f, 280f);
					UserData.SetTutorialViewed("Button_BackOpen",true);
				},
			}
		});
		
		// メインショップチュートリアル
		tutorialSetting.Add("MainShopTutorial",new TutorialSettingBase[]
		{
			// 説明開始
			new TutorialSettingBase()
			{
				// MainShopTutorial step 0 returns false until the farm layout is initialized.
				// After that it needs stage 1 cleared and a food count of at least 20, so a count
				// of 19 keeps waiting and 20 passes.
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){if(!L2_LayoutController.GetLayout("Layout_Farm").initialized){return false;} return UserData.IsClearStage(1) && !(UserData.foodCount < 20);},
				action = delegate(TutorialManager tutorialManager)
				{
					UserData.SetTutorialViewed("Tutorial_MainShopTutorial_Start",true);
					StoryController.SetStoryReady("Stage1Clear",delegate{});
				},
			},
			// ストーリー終了
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return !StoryController.isEnable;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 1 waits for the Stage1Clear story to end, then points at the main shop
					// on the farm and locks the farm scroll.
					L2_LayoutController.GetLayout("Layout_Farm").Show("Scroll/Sizer/TutorialFinger/MainShop");
					GlobalLayoutController.SpotLightOn(36f, 102f);
					L2_LayoutController.GetLayout("Layout_Farm").Find("Scroll").GetComponent<UIScrollView>().enabled = false;
				},
			},
			// ボタンタップ、メインショップ起動
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_ItemSelect",
				checkAction = delegate(TutorialManager tutorialManager){return true;},
				action = delegate(TutorialManager tutorialManager)
				{
					// The checks of steps 2 and 3 always pass, so each advances on the first frame
					// Update finds its target layout initialized and active. Opening
					// Layout_ItemSelect and then Layout_ItemSelectList is what moves them on.
					L2_LayoutController.GetLayout("Layout_ItemSelect").Show("TutorialFinger");
					GlobalLayoutController.SpotLightOn(-65f, 0f);
				},
			},
			// ボタン指移動、大タップ
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_ItemSelectList",
				checkAction = delegate(TutorialManager tutorialManager){return true;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 3 hides step 2's finger and points at the first list entry with the
					// list scroll locked.
					L2_LayoutController.GetLayout("Layout_ItemSelect").Hide("TutorialFinger");
					L2_LayoutController.GetLayout("Layout_ItemSelectList").Show("Scroll/TutorialFinger/Finger1");
					GlobalLayoutController.SpotLightOn(-385f, 120f);
					L2_LayoutController.GetLayout("Layout_ItemSelectList").Find("Scroll").GetComponent<UIScrollView>().enabled = false;
				},
			},
			// 小タップ
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_ItemSelectList",
				checkAction = delegate(TutorialManager tutorialManager){if(UserData.Farm_GetMainShopShelfItem(1) == 0 && !L2_LayoutController.GetLayout("Layout_ItemSelectList").Find("Scroll/TutorialFinger/Finger1").activeSelf){tutorialManager.ReverseStep();return false;}return !(UserData.Farm_GetMainShopShelfItem(1) == 0);},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 4's check rewinds to step 3 while shelf item 1 is 0 and Finger1 is
					// hidden, so step 3's action shows Finger1 again. The step advances once shelf
					// item 1 is non-zero.
					L2_LayoutController.GetLayout("Layout_ItemSelectList").Hide("Scroll/TutorialFinger/Finger1");
					L2_LayoutController.GetLayout("Layout_ItemSelectList").Show("Scroll/TutorialFinger/Finger2");
					GlobalLayoutController.SpotLightOn(-180f, 120f);
					L2_LayoutController.GetLayout("Layout_ItemSelectList").Find("Scroll").GetComponent<UIScrollView>().enabled = false;
				},
			},
			// 選ばれたメニュー拡大表示
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_ItemSelectList",
				checkAction = delegate(TutorialManager tutorialManager){return !(UserData.Farm_GetMainShopShelfItem(2) == 0);},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 5 advances when shelf item 2 becomes non-zero.
					L2_LayoutController.GetLayout("Layout_ItemSelectList").Hide("Scroll/TutorialFinger/Finger2");
					L2_LayoutController.GetLayout("Layout_ItemSelectList").Show("Fukidashi/Finger");
					GlobalLayoutController.SpotLightOn(465f, -300f);
				},
			},
			// 小タップ終了
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_ItemSelect",
				checkAction = delegate(TutorialManager tutorialManager){return !(UserData.Farm_GetMainShopShelfItem(2) == 0);},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 6 has the same check as step 5 but targets Layout_ItemSelect, so it
					// also waits for that layout to be active again. It then unlocks the list
					// scroll.
					L2_LayoutController.GetLayout("Layout_ItemSelectList").Hide("Fukidashi/Finger");
					L2_LayoutController.GetLayout("Layout_ItemSelect").Show("TutorialFinger2");
					GlobalLayoutController.SpotLightOn(285f, -300f);
					L2_LayoutController.GetLayout("Layout_ItemSelectList").Find("Scroll").GetComponent<UIScrollView>().enabled = true;
				},
			},
			// 説明終了
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return true;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 7's check always passes, so it fires when Layout_Farm is active again.
					// It unlocks the farm scroll locked in step 1 and queues the OpenMainShop
					// story, and the final step waits for that story to end.
					UserData.SetTutorialViewed("Tutorial_MainShopTutorial_End",true);
					L2_LayoutController.GetLayout("Layout_ItemSelect").Hide("TutorialFinger2");
					UserData.SetTutorialViewed("ItemSellStart",true);
					GlobalLayoutController.SpotLightOff();
					StoryController.SetStoryReady("OpenMainShop",delegate{});
					L2_LayoutController.GetLayout("Layout_Farm").Find("Scroll").GetComponent<UIScrollView>().enabled = true;
				},
			},
			// バトル示唆ストーリー
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return !StoryController.isEnable;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Last MainShopTutorial step: it opens a closing popup after the story and
					// writes no flag.
					L2_LayoutController layout = L2_LayoutController.GetLayout("Popup_Tutorial");
					layout.FindUILabel("Alpha/Contents/Label").text = "バトルにでかけて\nおにぎりをたくさんゲットしましょう！";
					layout.GetComponent<PopupController>().OpenPopup();
				},
			},
		});

		// パワーアップ
		tutorialSetting.Add("PowerUpOpen",new TutorialSettingBase[]
		{
			// 説明開始
			new TutorialSettingBase()
			{
				// PowerUpOpen has two steps. The first points at the farm shop button once the
				// farm layout is initialized, and the second opens a popup when the shop layout
				// initializes. Neither writes a viewed flag.
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return L2_LayoutController.GetLayout("Layout_Farm").initialized;},
				action = delegate(TutorialManager tutorialManager)
				{
					L2_LayoutController.GetLayout("Layout_Farm").Show("FrontUI/FarmShop/TutrialFinger");
					GlobalLayoutController.SpotLightOn(460f, -300f);
				},
			},
			// ショップヘ移動・ポップアップ開く
			new TutorialSettingBase()
			{
				targetScene = "ShopScene",
				targetLayout = "Layout_FarmShop",
				checkAction = delegate(TutorialManager tutorialManager){return L2_LayoutController.GetLayout("Layout_FarmShop").initialized;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 1 in ShopScene opens the popup, and PowerUpOpen ends after this action.
					L2_LayoutController layout = L2_LayoutController.GetLayout("Popup_Tutorial");
					layout.FindUILabel("Alpha/Contents/Label").text = "おにぎり屋さんが追加されています♪\nゴールドを貯めて購入しましょう。";
					layout.GetComponent<PopupController>().OpenPopup();
				},
			},
		});
		
		// メンバー追加
		tutorialSetting.Add("AddCharacter",new TutorialSettingBase[]
		{
			// メイン画面
			new TutorialSettingBase()
			{
				// AddCharacter step 0 reveals bottom button 2 with its finger and hides the
				// question-mark version of that button.
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return L2_LayoutController.GetLayout("Layout_Farm").initialized;},
				action = delegate(TutorialManager tutorialManager)
				{
					UserData.SetTutorialViewed("Tutorial_AddCharacter_Start",true);
					
					L2_LayoutController.GetLayout("GlobalLayout").Show("BottomButtons/BottomButton_2");
					L2_LayoutController.GetLayout("GlobalLayout").Show("BottomButtons/BottomButton_2/BottomButton_3_Finger");
					GlobalLayoutController.SpotLightOn(-210f, -300f);
					L2_LayoutController.GetLayout("GlobalLayout").Hide("BottomButtons/BottomButton_2_Hatena");
					
					UserData.SetTutorialViewed("PowerUpOpen",true);
				},
			},
			// パワーアップ画面
			new TutorialSettingBase()
			{
				targetScene = "PowerUpScene",
				targetLayout = "Layout_PowerUp",
				checkAction = delegate(TutorialManager tutorialManager){return L2_LayoutController.GetLayout("Layout_PowerUp").initialized;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 1 runs once Layout_PowerUp is initialized in PowerUpScene.
					L2_LayoutController layout = L2_LayoutController.GetLayout("Popup_Tutorial");
					layout.FindUILabel("Alpha/Contents/Label").text = "ゴールドを使って女の子の\nレベルを上げることができます。\nレベルUPさせたい女の子を\nタップしてください。";
					layout.GetComponent<PopupController>().OpenPopup();
				},
			},
			// 常設メンバーレベルアップチュートリアル説明終了
			new TutorialSettingBase()
			{
				targetScene = "PowerUpScene",
				targetLayout = "Layout_PowerUp",
				checkAction = delegate(TutorialManager tutorialManager){return !L2_LayoutController.GetLayout("Popup_Tutorial").gameObject.activeSelf;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 2 records the end flag when the popup closes, yet step 3 still runs
					// after it, and the timer reset here begins step 3's interval. Step 3 has an
					// empty action. Its check returns true once girl 1 or girl 2 has a level other
					// than 1. Until then, whenever timer passes 5 seconds, the check resets timer
					// and posts comment 20, so that comment repeats about every 5 seconds.
					UserData.SetTutorialViewed("Tutorial_AddCharacter_End",true);
					NiconicoCommentController.SetNewComment(20);
					tutorialManager.timer = 0.0f;
				}
			},
			// 女の子を5人にするまでまつ
			new TutorialSettingBase()
			{
				targetScene = "PowerUpScene",
				targetLayout = "Layout_PowerUp",
				checkAction = delegate(TutorialManager tutorialManager){if(UserData.GetGirlLevel(1) != 1 || UserData.GetGirlLevel(2) != 1){return true;}if(tutorialManager.timer > 5.0f){tutorialManager.timer = 0.0f;NiconicoCommentController.SetNewComment(20);}return false;},
				action = delegate(TutorialManager tutorialManager){},
			},
		});
		
		// ファーム４チュートリアル
		tutorialSetting.Add("FarmLV4",new TutorialSettingBase[]
		{
			// 説明開始
			new TutorialSettingBase()
			{
				// FarmLV4 step 0 waits for 20000 gold, then queues the FarmLV4_test story and
				// starts it immediately.
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return UserData.GetGoldCount() >= 20000;},
				action = delegate(TutorialManager tutorialManager)
				{
					StoryController.SetStoryReady("FarmLV4_test",delegate{});
					GameObject obj = MonoBehaviour.Instantiate(Resources.Load("Common/Story/Story", typeof(GameObject)) as GameObject) as GameObject;
					obj.transform.parent = L2_LayoutRoot.lyaoutRootObject.transform;
					obj.GetComponent<StoryController>().StoryStart();
				},
			},
			// ストーリー開放
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return !StoryController.isEnable;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 1 reveals bottom button 6, clears Level4Visit and sets ShopOpen viewed.
					L2_LayoutController.GetLayout("GlobalLayout").Show("BottomButtons/BottomButton_6");
					L2_LayoutController.GetLayout("GlobalLayout").Show("BottomButtons/BottomButton_6/BottomButton_3_Finger");
					GlobalLayoutController.SpotLightOn(180f, -300f);
					L2_LayoutController.GetLayout("GlobalLayout").Hide("BottomButtons/BottomButton_6_Hatena");
					UserData.SetTutorialViewed("Level4Visit",false);
					
					UserData.SetTutorialViewed("ShopOpen",true);
				},
			},
			// ショップ
			new TutorialSettingBase()
			{
				targetScene = "ShopScene",
				targetLayout = "Layout_ShopTop",
				checkAction = delegate(TutorialManager tutorialManager){return true;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 2's check always passes, so it fires on the first frame Layout_ShopTop
					// is initialized and active in ShopScene.
					UserData.SetTutorialViewed("CampaignPopupOn",true);
					L2_LayoutController.GetLayout("Layout_ShopTop").Show("Finger");
					GlobalLayoutController.SpotLightOn(12f, 83f);
				},
			},
			// パワーアップ表示
			new TutorialSettingBase()
			{
				targetScene = "PowerUpScene",
				targetLayout = "Layout_AddCharacter",
				checkAction = delegate(TutorialManager tutorialManager){return UserData.GetGoldCount() >= 20000;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 3 needs 20000 gold again, this time in PowerUpScene. The scroll
					// position (0, 280) and clipOffset (0, -280) are set as opposites so the
					// clipped view follows the moved panel. The scroll is locked so the finger
					// stays on its entry.
					L2_LayoutController.GetLayout("Layout_AddCharacter").Find("Scroll").transform.localPosition = new Vector3(0f,280f,0f);
					L2_LayoutController.GetLayout("Layout_AddCharacter").Find("Scroll").GetComponent<UIPanel>().clipOffset = new Vector3(0f,-280f,0f);
					L2_LayoutController.GetLayout("Layout_AddCharacter").Show("Scroll/Finger");
					GlobalLayoutController.SpotLightOn(-280f, -150f);
					L2_LayoutController.GetLayout("Layout_AddCharacter").Find("Scroll").GetComponent<UIScrollView>().enabled = false;
				}
			},
			// もこもカシュー購入モーダル
			new TutorialSettingBase()
			{
				targetScene = "PowerUpScene",
				targetLayout = "Layout_AddCharacter",
				checkAction = delegate(TutorialManager tutorialManager){return L2_LayoutController.GetLayout("Popup_CharaBuyConfirm").FindGameObject().activeSelf;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 4 waits for Popup_CharaBuyConfirm to become active.
					L2_LayoutController.GetLayout("Layout_AddCharacter").Hide("Scroll/Finger");
					L2_LayoutController.GetLayout("Popup_CharaBuyConfirm").Show("Alpha/Contents/Finger");
					GlobalLayoutController.SpotLightOn(150f, -150f);
				}
			},
			// もこもカシュー購入置いてきぼり
			new TutorialSettingBase()
			{
				targetScene = "PowerUpScene",
				targetLayout = "Layout_AddCharacter",
				checkAction = delegate(TutorialManager tutorialManager){
					// Step 5 advances when the purchase-done popup is active. Otherwise, if the
					// confirm popup is inactive as well, it rewinds two steps to step 3, whose
					// action re-runs while gold is at least 20000. Example: with both popups
					// inactive, step drops from 5 to 3 on that frame.
					bool result = false;
					if(L2_LayoutController.GetLayout("Popup_CharaBuyDone").FindGameObject().activeSelf){
						result = true;
					}else if(!L2_LayoutController.GetLayout("Popup_CharaBuyConfirm").FindGameObject().activeSelf){
						tutorialManager.ReverseTwoStep();
					}
					return result;
				},
				action = delegate(TutorialManager tutorialManager)
				{
					// FingerFinish is set, and the scroll locked in step 3 is released.
					UserData.SetTutorialViewed("FingerFinish",true);
					L2_LayoutController.GetLayout("Popup_CharaBuyConfirm").Hide("Alpha/Contents/Finger");
					L2_LayoutController.GetLayout("Popup_CharaBuyDone").Show("Alpha/Contents/Finger");
					GlobalLayoutController.SpotLightOn(20f, -95f);
					L2_LayoutController.GetLayout("Layout_AddCharacter").Find("Scroll").GetComponent<UIScrollView>().enabled = true;
				}
			},
			// MemberEdit画面表示
			new TutorialSettingBase()
			{
				targetScene = "PowerUpScene",
				targetLayout = "Layout_MemberEdit",
				checkAction = delegate(TutorialManager tutorialManager){return true;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 6's check always passes, so it fires as soon as Layout_MemberEdit is
					// active.
					GlobalLayoutController.SpotLightOff();
					L2_LayoutController layout = L2_LayoutController.GetLayout("Popup_Tutorial");
					layout.FindUILabel("Alpha/Contents/Label").text = "追加したいキャラを\nタップしましょう";
					layout.GetComponent<PopupController>().OpenPopup();
				}
			},
			// なかま達なメニュー開く
			new TutorialSettingBase()
			{
				targetScene = "PowerUpScene",
				targetLayout = "Layout_MemberEdit",
				checkAction = delegate(TutorialManager tutorialManager){return !L2_LayoutController.GetLayout("Popup_Tutorial").gameObject.activeSelf;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 7 positions the finger from the member count: counts below 5 use the
					// row at y = 88, others the row at y = -112 with the count reduced by 5, and
					// slots are 200 apart from x = -600. Example: 3 members put the finger at (0,
					// 88) and the spotlight at (20, 88); 7 members give (-200, -112) and (-180,
					// -112).
					if (Layout_MemberEdit.battleMemberData.Count < 5) {
						L2_LayoutController.GetLayout("Layout_MemberEdit").Find("Scroll/FingerPanel/Finger").transform.localPosition
							= new Vector3 (-600 + 200 * Layout_MemberEdit.battleMemberData.Count, 88f, 0f);
						L2_LayoutController.GetLayout("Layout_MemberEdit").Show("Scroll/FingerPanel/Finger");
						GlobalLayoutController.SpotLightOn(-580 + 200 * Layout_MemberEdit.battleMemberData.Count, 88f);
					} else {
						L2_LayoutController.GetLayout("Layout_MemberEdit").Find("Scroll/FingerPanel/Finger").transform.localPosition
							= new Vector3 (-600 + 200 * (Layout_MemberEdit.battleMemberData.Count - 5), -112f, 0f);
						L2_LayoutController.GetLayout("Layout_MemberEdit").Show("Scroll/FingerPanel/Finger");
						GlobalLayoutController.SpotLightOn(-580 + 200 * (Layout_MemberEdit.battleMemberData.Count - 5), -112f);
					}
					L2_LayoutController.GetLayout("Layout_MemberEdit").Find("Scroll").GetComponent<UIScrollView>().enabled = false;
				}
			},
			// もこもカシュー追加
			new TutorialSettingBase()
			{
				targetScene = "PowerUpScene",
				targetLayout = "Layout_MemberEdit",
				checkAction = delegate(TutorialManager tutorialManager){return Layout_MemberEdit.buttleGirlUp;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 8 waits for Layout_MemberEdit.buttleGirlUp, then hides the finger,
					// reopens the popup with confirmation text and unlocks the scroll.
					L2_LayoutController.GetLayout("Layout_MemberEdit").Hide("Scroll/FingerPanel/Finger");
					GlobalLayoutController.SpotLightOff();
					
					L2_LayoutController layout = L2_LayoutController.GetLayout("Popup_Tutorial");
					layout.FindUILabel("Alpha/Contents/Label").text = "これでメインメンバーに\nキャラを追加できました！";
					layout.GetComponent<PopupController>().OpenPopup();
					L2_LayoutController.GetLayout("Layout_MemberEdit").Find("Scroll").GetComponent<UIScrollView>().enabled = true;
				}
			},
			// もこもカシュー追加チュートリアル説明終了
			new TutorialSettingBase()
			{
				targetScene = "PowerUpScene",
				targetLayout = "Layout_MemberEdit",
				checkAction = delegate(TutorialManager tutorialManager){return !L2_LayoutController.GetLayout("Popup_Tutorial").gameObject.activeSelf;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 9 points back at bottom button 2 after the popup closes.
					UserData.SetTutorialViewed("StatusOpen",true);
					L2_LayoutController.GetLayout("GlobalLayout").Show("BottomButtons/BottomButton_2/BottomButton_3_Finger");
					GlobalLayoutController.SpotLightOn(-210f, -300f);
				}
			},
			// 強化画面表示
			new TutorialSettingBase()
			{
				targetScene = "PowerUpScene",
				targetLayout = "Layout_PowerUp",
				checkAction = delegate(TutorialManager tutorialManager){return true;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 10's check always passes, so it fires when Layout_PowerUp is active
					// again.
					GlobalLayoutController.SpotLightOff();
					L2_LayoutController.GetLayout("Layout_PowerUp").Show("Scroll/Finger");
					L2_LayoutController.GetLayout("GlobalLayout").Hide("BottomButtons/BottomButton_2/BottomButton_3_Finger");
				}
			},
			// ストーリー開放
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return !(UserData.GetBattleMemberGirlListIndex(3) == 0);},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 11 returns to the farm and waits until the battle-member list entry at
					// index 3 is non-zero. It then records the end flag and starts the
					// KaraBuyFinish story.
					UserData.SetTutorialViewed("Tutorial_FarmLV4_End",true);
					StoryController.SetStoryReady("KaraBuyFinish",delegate{});
					GameObject obj = MonoBehaviour.Instantiate(Resources.Load("Common/Story/Story", typeof(GameObject)) as GameObject) as GameObject;
					obj.transform.parent = L2_LayoutRoot.lyaoutRootObject.transform;
					obj.GetComponent<StoryController>().StoryStart();
				},
			},
		});
		
		// ファーム５チュートリアル
		tutorialSetting.Add("FarmLV5",new TutorialSettingBase[]
		{
			// 説明開始
			new TutorialSettingBase()
			{
				// FarmLV5 starts with the same 20000-gold check as FarmLV4.
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return UserData.GetGoldCount() >= 20000;},
				action = delegate(TutorialManager tutorialManager)
				{
					StoryController.SetStoryReady("FarmLV5_test",delegate{});
					GameObject obj = MonoBehaviour.Instantiate(Resources.Load("Common/Story/Story", typeof(GameObject)) as GameObject) as GameObject;
					obj.transform.parent = L2_LayoutRoot.lyaoutRootObject.transform;
					obj.GetComponent<StoryController>().StoryStart();
				},
			},
			// ストーリー開放
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return !StoryController.isEnable;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 1 points at the farm shop button and clears Level5Visit.
					L2_LayoutController.GetLayout("Layout_Farm").Show("FrontUI/FarmShop/TutrialFinger");
					GlobalLayoutController.SpotLightOn(460f, -300f);
					UserData.SetTutorialViewed("Level5Visit",false);
				},
			},
			// 食材ショップへ遷移
			new TutorialSettingBase()
			{
				targetScene = "ShopScene",
				targetLayout = "Layout_FarmShop",
				checkAction = delegate(TutorialManager tutorialManager){return UserData.GetGoldCount() >= 20000;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 2 needs 20000 gold in ShopScene. It points at the first-train entry and
					// locks the list scroll.
					L2_LayoutController.GetLayout("Layout_FarmShop").Show("Scroll/FirstTrain/Finger");
					GlobalLayoutController.SpotLightOn(-360f, -160f);
					L2_LayoutController.GetLayout("Layout_FarmShop").Find("Scroll").GetComponent<UIScrollView>().enabled = false;
				},
			},
			// 駅１を購入
			new TutorialSettingBase()
			{
				targetScene = "ShopScene",
				targetLayout = "Layout_FarmShop",
				checkAction = delegate(TutorialManager tutorialManager){if(UserData.Farm_GetStationLevel() == 0 && !L2_LayoutController.GetLayout("Layout_FarmShop").Find("Scroll/FirstTrain/Finger").activeSelf){tutorialManager.ReverseStep();return false;}return L2_LayoutController.GetLayout("Popup_FarmShop_FirstStation").gameObject.activeSelf;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 3's check rewinds to step 2 while the station level is 0 and the entry
					// finger is hidden. The step advances when the first-station popup opens.
					L2_LayoutController.GetLayout("Popup_FarmShop_FirstStation").Show("Alpha/Contents/Finger");
					GlobalLayoutController.SpotLightOn(150f, -130f);
				}
			},
			// チュートリアル説明
			new TutorialSettingBase()
			{
				targetScene = "ShopScene",
				targetLayout = "Layout_FarmShop",
				checkAction = delegate(TutorialManager tutorialManager){return !L2_LayoutController.GetLayout("Popup_FarmShop_FirstStation").gameObject.activeSelf && UserData.Farm_GetStationLevel() == 1;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 4 waits for that popup to close with the station level at 1. It swaps
					// bottom buttons 4 and 5 for their question-mark versions, and StationBuy step
					// 0 swaps them back.
					L2_LayoutController.GetLayout("GlobalLayout").Show("BottomButtons/BottomButton_4_Hatena");
					L2_LayoutController.GetLayout("GlobalLayout").Show("BottomButtons/BottomButton_5_Hatena");
					L2_LayoutController.GetLayout("GlobalLayout").Hide("BottomButtons/BottomButton_4");
					L2_LayoutController.GetLayout("GlobalLayout").Hide("BottomButtons/BottomButton_5");
					GlobalLayoutController.SpotLightOff();
					L2_LayoutController layout = L2_LayoutController.GetLayout("Popup_TutorialTrain");
					layout.GetComponent<PopupController>().OpenPopup();
				}
			},
			// チュートリアル説明終了
			new TutorialSettingBase()
			{
				targetScene = "ShopScene",
				targetLayout = "Layout_FarmShop",
				checkAction = delegate(TutorialManager tutorialManager){return !L2_LayoutController.GetLayout("Popup_TutorialTrain").gameObject.activeSelf;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 5 waits for the train popup to close, then points at bottom button 1.
					L2_LayoutController.GetLayout("GlobalLayout").Show("BottomButtons/BottomButton_1/BottomButton_3_Finger");
					GlobalLayoutController.SpotLightOn(-460f, -300f);
				}
			},
			// ファームへ遷移
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return UserData.Farm_GetStationLevel() == 1;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 6, back in FarmScene, passes once the station level is 1.
					StoryController.SetStoryReady("StationBuy",delegate{});
				}
			},
			// ストーリー終了
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return !StoryController.isEnable;},
				action = delegate(TutorialManager tutorialManager)
				{
					// プレハブを拡大する
					float zoomsize = MachineSpec.GetMaxZoomSize();
					// Example: with a zoom of 2, the scroll moves to (-3400, -2400) and clipOffset
					// becomes (3400, 2400), again mirrored.
					L2_LayoutController.GetLayout("Layout_Farm").Find("Scroll/Sizer").transform.localScale
						= new Vector3 (zoomsize, zoomsize, zoomsize);
					L2_LayoutController.GetLayout("Layout_Farm").Find("Scroll").transform.localPosition
						= new Vector3 (-1700 * zoomsize, -1200 * zoomsize, 0);
					L2_LayoutController.GetLayout("Layout_Farm").Find("Scroll").GetComponent<UIPanel>().clipOffset
						= new Vector3 (1700 * zoomsize, 1200 * zoomsize, 0);
					
					// The train restart time is set to 0, and timer restarts for step 8's 2-second
					// wait.
					UserData.Farm_SetTrainRestartTime(0);
					tutorialManager.timer = 0.0f;
				}
			},
			// 列車の移動が始まるのを待つ
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return tutorialManager.timer > 2.0f;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Last FarmLV5 step, 2 seconds after the restart time was cleared. It only
					// queues TrainWait.
					UserData.SetTutorialViewed("Tutorial_FarmLV5_End",true);
					StoryController.SetStoryReady("TrainWait",delegate{});
				}
			}
		});
		
		// 駅購入後チュートリアル
		tutorialSetting.Add("StationBuy",new TutorialSettingBase[]
		{
			// 説明開始
			new TutorialSettingBase()
			{
				// StationBuy step 0 waits for the Train gold log count to reach 10.
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return UserData.GetGoldLogCount("Train") >= 10;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Undoes FarmLV5's button swap: the question-mark versions of bottom buttons 4
					// and 5 are hidden and the real buttons are shown.
					UserData.SetTutorialViewed("Tutorial_StationBuy_Start",true);
					L2_LayoutController.GetLayout("Layout_Farm").Hide("Scroll/Sizer/TutorialFinger/Train");
					L2_LayoutController.GetLayout("GlobalLayout").Hide("BottomButtons/BottomButton_4_Hatena");
					L2_LayoutController.GetLayout("GlobalLayout").Hide("BottomButtons/BottomButton_5_Hatena");
					L2_LayoutController.GetLayout("GlobalLayout").Show("BottomButtons/BottomButton_4");
					L2_LayoutController.GetLayout("GlobalLayout").Show("BottomButtons/BottomButton_5");
					UserData.SetTutorialViewed("Tutorial_StationBuy_Viewed",true);
					UserData.SetTutorialViewed("RaidBoss&PropertyOpen",true);
					StoryController.SetStoryReady("EastAndWestBattle",delegate{});
				},
			},
			// ストーリー終了
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return !StoryController.isEnable;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 1 points at bottom button 4, which step 0 revealed, once the story
					// ends.
					L2_LayoutController.GetLayout("GlobalLayout").Show("BottomButtons/BottomButton_4/BottomButton_3_Finger");
					GlobalLayoutController.SpotLightOn(-75f, -300f);
				},
			},
			// ユーザー名入力後ストーリー
			new TutorialSettingBase()
			{
				targetScene = "RaidBossScene",
				targetLayout = "Layout_RaidBossTop",
				checkAction = delegate(TutorialManager tutorialManager){return L2_LayoutController.GetLayout("Layout_RaidBossTop").FindUILabel("Data/UserName").text != string.Empty;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 2 advances once the user-name label holds text.
					StoryController.SetStoryReady("UserName",delegate{});
					GameObject obj = MonoBehaviour.Instantiate(Resources.Load("Common/Story/Story", typeof(GameObject)) as GameObject) as GameObject;
					obj.transform.parent = L2_LayoutRoot.lyaoutRootObject.transform;
					obj.GetComponent<StoryController>().StoryStart();
				},
			},
			// ルール説明表示
			new TutorialSettingBase()
			{
				targetScene = "RaidBossScene",
				targetLayout = "Layout_RaidBossTop",
				checkAction = delegate(TutorialManager tutorialManager){return !StoryController.isEnable;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Story_UserName_Viewed is set here. Step 4's check requires it together with
					// a closed rule popup.
					L2_LayoutController layout = L2_LayoutController.GetLayout("Popup_Rule");
					layout.GetComponent<PopupController>().OpenPopup();
					UserData.SetTutorialViewed("Story_UserName_Viewed",true);
				},
			},
			// ルール説明終了
			new TutorialSettingBase()
			{
				targetScene = "RaidBossScene",
				targetLayout = "Layout_RaidBossTop",
				checkAction = delegate(TutorialManager tutorialManager){return !L2_LayoutController.GetLayout("Popup_Rule").gameObject.activeSelf && UserData.IsTutorialViewed("Story_UserName_Viewed");},
				action = delegate(TutorialManager tutorialManager)
				{
					StoryController.SetStoryReady("RuleDescriptionClose",delegate{});
					GameObject obj = MonoBehaviour.Instantiate(Resources.Load("Common/Story/Story", typeof(GameObject)) as GameObject) as GameObject;
					obj.transform.parent = L2_LayoutRoot.lyaoutRootObject.transform;
					obj.GetComponent<StoryController>().StoryStart();
				},
			},
			// レイドボスボタン表示
			new TutorialSettingBase()
			{
				targetScene = "RaidBossScene",
				targetLayout = "Layout_RaidBossTop",
				checkAction = delegate(TutorialManager tutorialManager){return !StoryController.isEnable;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 5 follows the RuleDescriptionClose story and points at the raid boss
					// button.
					L2_LayoutController.GetLayout("Layout_RaidBossTop").Show("Bottom/Button_RaidBoss/TutrialFinger");
					GlobalLayoutController.SpotLightOn(420f, -255f);
				},
			},
			// ステージ選択画面
			new TutorialSettingBase()
			{
				targetScene = "RaidBossScene",
				targetLayout = "Layout_RaidBoss",
				checkAction = delegate(TutorialManager tutorialManager){return true;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 6's check always passes, so it fires when Layout_RaidBoss is active.
					L2_LayoutController.GetLayout("Layout_RaidBoss").Show("StageList/TutrialFinger");
					GlobalLayoutController.SpotLightOn(-30f, 170f);
				},
			},
			// ステージ確認ポップアップ
			new TutorialSettingBase()
			{
				targetScene = "RaidBossScene",
				targetLayout = "Layout_RaidBoss",
				checkAction = delegate(TutorialManager tutorialManager){return L2_LayoutController.GetLayout("Popup_StageKakunin").gameObject.activeSelf;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 7 only turns off the spotlight, once the stage confirmation popup
					// opens.
					GlobalLayoutController.SpotLightOff();
				},
			},
			// バトル画面
			new TutorialSettingBase()
			{
				targetScene = "RaidBossBattleScene",
				targetLayout = "Layout_RaidBossBattle",
				checkAction = delegate(TutorialManager tutorialManager){return true;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 8 in RaidBossBattleScene sets FirstBattleVisit, which step 10 requires
					// after the return to RaidBossScene.
					GlobalLayoutController.SpotLightOff();
					NiconicoCommentController.SetNewComment(18);
					tutorialManager.timer = 0.0f;
					UserData.SetTutorialViewed("FirstBattleVisit",true);
				},
			},
			// 敵の攻撃説明
			new TutorialSettingBase()
			{
				targetScene = "RaidBossBattleScene",
				targetLayout = "Layout_RaidBossBattle",
				checkAction = delegate(TutorialManager tutorialManager){return tutorialManager.timer > 5.0f;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 9 posts the next comment 5 seconds after step 8 reset timer.
					NiconicoCommentController.SetNewComment(19);
				},
			},
			// バトル後ストーリー
			new TutorialSettingBase()
			{
				targetScene = "RaidBossScene",
				targetLayout = "Layout_RaidBoss",
				checkAction = delegate(TutorialManager tutorialManager){if(!L2_LayoutController.GetLayout("Layout_RaidBoss").initialized){return false;} return UserData.IsTutorialViewed("FirstBattleVisit");},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 10 waits for Layout_RaidBoss to be initialized and for FirstBattleVisit
					// to be viewed.
					UserData.SetTutorialViewed("Tutorial_StationBuy_End",true);
					StoryController.SetStoryReady("RaidBossFirstBattle",delegate{});
					GameObject obj = MonoBehaviour.Instantiate(Resources.Load("Common/Story/Story", typeof(GameObject)) as GameObject) as GameObject;
					obj.transform.parent = L2_LayoutRoot.lyaoutRootObject.transform;
					obj.GetComponent<StoryController>().StoryStart();
				},
			},
		});
		
		// 物件購入チュートリアル
		tutorialSetting.Add("PropertyBuy",new TutorialSettingBase[]
		{
			// 説明開始
			new TutorialSettingBase()
			{
				// PropertyBuy step 0 waits until substage 1, 1 of the current raid boss is
				// cleared.
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return UserData.RaidBoss_IsClearSubStage(RaidBoss.currentRaidBossId,1,1);},
				action = delegate(TutorialManager tutorialManager)
				{
					UserData.SetTutorialViewed("Tutorial_PropertyBuy_Start",true);
					UserData.SetTutorialViewed("Tutorial_PropertyBuy_Viewed",true);
					StoryController.SetStoryReady("RaidBossFirstBattleClear",delegate{});
					GameObject obj = MonoBehaviour.Instantiate(Resources.Load("Common/Story/Story", typeof(GameObject)) as GameObject) as GameObject;
					obj.transform.parent = L2_LayoutRoot.lyaoutRootObject.transform;
					obj.GetComponent<StoryController>().StoryStart();
				},
			},
			// ストーリー開放
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return !StoryController.isEnable;},
				action = delegate(TutorialManager tutorialManager)
				{
					L2_LayoutController.GetLayout("GlobalLayout").Show("BottomButtons/BottomButton_5/BottomButton_3_Finger");
					GlobalLayoutController.SpotLightOn(55f, -300f);
				},
			},
			// ショップへ
			new TutorialSettingBase()
			{
				targetScene = "RaidBossScene",
				targetLayout = "Layout_PropertyShop",
				checkAction = delegate(TutorialManager tutorialManager){return L2_LayoutController.GetLayout("Layout_PropertyShop").initialized;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 2 runs when Layout_PropertyShop initializes in RaidBossScene.
					StoryController.SetStoryReady("PropertyVisit",delegate{});
					GameObject obj = MonoBehaviour.Instantiate(Resources.Load("Common/Story/Story", typeof(GameObject)) as GameObject) as GameObject;
					obj.transform.parent = L2_LayoutRoot.lyaoutRootObject.transform;
					obj.GetComponent<StoryController>().StoryStart();
				},
			},
			// ストーリー開放
			new TutorialSettingBase()
			{
				targetScene = "RaidBossScene",
				targetLayout = "Layout_PropertyShop",
				checkAction = delegate(TutorialManager tutorialManager){return !StoryController.isEnable;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 3 moves the finger from the bottom button to the map.
					L2_LayoutController.GetLayout("GlobalLayout").Hide("BottomButtons/BottomButton_5/BottomButton_3_Finger");
					L2_LayoutController.GetLayout("Layout_PropertyShop").Show("Map/TutrialFinger");
					GlobalLayoutController.SpotLightOn(300f, 40f);
				},
			},
			// 地方画面
			new TutorialSettingBase()
			{
				targetScene = "RaidBossScene",
				targetLayout = "Layout_PropertyArea",
				checkAction = delegate(TutorialManager tutorialManager){return L2_LayoutController.GetLayout("Layout_PropertyArea").initialized && Layout_PropertyArea.viewArea == "Hokkaido";},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 4 waits until the area layout is initialized and viewArea equals
					// "Hokkaido". It then locks the area scroll.
					L2_LayoutController.GetLayout("Layout_PropertyShop").Hide("Map/TutrialFinger");
					L2_LayoutController.GetLayout("Layout_PropertyArea").Show("Scroll/TutrialFinger");
					GlobalLayoutController.SpotLightOn(-335f, 50f);
					L2_LayoutController.GetLayout("Layout_PropertyArea").Find("Scroll").GetComponent<UIScrollView>().enabled = false;
				},
			},
			// 駅選択画面
			new TutorialSettingBase()
			{
				targetScene = "RaidBossScene",
				targetLayout = "Layout_PropertyList",
				checkAction = delegate(TutorialManager tutorialManager){return L2_LayoutController.GetLayout("Layout_PropertyList").initialized && Layout_PropertyList.stationName == "猫の里";},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 5 requires the property list to show the station whose name matches the
					// literal. The area scroll locked in step 4 is unlocked here.
					L2_LayoutController.GetLayout("Layout_PropertyArea").Hide("Scroll/TutrialFinger");
					L2_LayoutController.GetLayout("Layout_PropertyList").Show("Scroll/TutrialFinger");
					GlobalLayoutController.SpotLightOff();
					L2_LayoutController.GetLayout("Layout_PropertyList").Find("Scroll").GetComponent<UIScrollView>().enabled = false;
					L2_LayoutController.GetLayout("Layout_PropertyArea").Find("Scroll").GetComponent<UIScrollView>().enabled = true;
				},
			},
			//　施設画面
			new TutorialSettingBase()
			{
				targetScene = "RaidBossScene",
				targetLayout = "Layout_PropertyList",
				checkAction = delegate(TutorialManager tutorialManager){if(!L2_LayoutController.GetLayout("Layout_PropertyList").initialized){return false;}return UserData.Farm_GetPropertyLevel("Nekono_Sento") == 1 || UserData.Farm_GetPropertyLevel("IshikiTakai_Manekineko") == 1;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 6 finishes when either of the two listed properties reaches level 1.
					L2_LayoutController.GetLayout("Layout_PropertyList").Hide("Scroll/TutrialFinger");
					UserData.SetTutorialViewed("Tutorial_PropertyBuy_End",true);
					UserData.SetTutorialViewed("Story_PropertyBuy_End",true);
					StoryController.SetStoryReady("PropertyBuy",delegate{});
					GameObject obj = MonoBehaviour.Instantiate(Resources.Load("Common/Story/Story", typeof(GameObject)) as GameObject) as GameObject;
					obj.transform.parent = L2_LayoutRoot.lyaoutRootObject.transform;
					obj.GetComponent<StoryController>().StoryStart();
				},
			},
		});
		
		// ファーム６チュートリアル
		tutorialSetting.Add("FarmLV6",new TutorialSettingBase[]
		{
			//　説明開始
			new TutorialSettingBase()
			{
				// FarmLV6 writes no viewed flags; step 0 just waits for the farm layout.
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){if(!L2_LayoutController.GetLayout("Layout_Farm").initialized){return false;} return true;},
				action = delegate(TutorialManager tutorialManager)
				{
					L2_LayoutController.GetLayout("GlobalLayout").Show("BottomButtons/BottomButton_2/BottomButton_3_Finger");
					GlobalLayoutController.SpotLightOn(-210f, -300f);
				},
			},
			// 強化画面
			new TutorialSettingBase()
			{
				targetScene = "PowerUpScene",
				targetLayout = "Layout_PowerUp",
				checkAction = delegate(TutorialManager tutorialManager){if(!L2_LayoutController.GetLayout("Layout_PowerUp").initialized){return false;}return L2_LayoutController.GetLayout("Layout_PowerUp").initialized;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 1 passes once Layout_PowerUp is initialized. It moves the finger into
					// the header and locks the scroll.
					L2_LayoutController.GetLayout("GlobalLayout").Hide("BottomButtons/BottomButton_2/BottomButton_3_Finger");
					L2_LayoutController.GetLayout("Layout_PowerUp").Show("Scroll/Header/TutrialFinger");
					GlobalLayoutController.SpotLightOn(400f, 95f);
					L2_LayoutController.GetLayout("Layout_PowerUp").Find("Scroll").GetComponent<UIScrollView>().enabled = false;
				},
			},
			// 編成画面
			new TutorialSettingBase()
			{
				targetScene = "PowerUpScene",
				targetLayout = "Layout_LeaderEdit",
				checkAction = delegate(TutorialManager tutorialManager){if(!L2_LayoutController.GetLayout("Layout_LeaderEdit").initialized){return false;} return L2_LayoutController.GetLayout("Layout_LeaderEdit").initialized;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 2 unlocks the power-up scroll that step 1 locked.
					GlobalLayoutController.SpotLightOff();
					L2_LayoutController.GetLayout("Layout_PowerUp").Hide("Scroll/Header/TutrialFinger");
					L2_LayoutController layout = L2_LayoutController.GetLayout("Popup_Tutorial");
					layout.FindUILabel("Alpha/Contents/Label").text = "リーダーにしたいキャラを\nタップしてみましょう！";
					layout.GetComponent<PopupController>().OpenPopup();
					L2_LayoutController.GetLayout("Layout_PowerUp").Find("Scroll").GetComponent<UIScrollView>().enabled = true;
				},
			},
			new TutorialSettingBase()
			{
				targetScene = "PowerUpScene",
				targetLayout = "Layout_LeaderEdit",
				checkAction = delegate(TutorialManager tutorialManager){if(!L2_LayoutController.GetLayout("Layout_LeaderEdit").initialized){return false;} return UserData.GetLeaderGirlId() != "PrKyouka";},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 3 waits until the leader id differs from the literal. If it already
					// differs, the check passes on the first frame and the confirmation popup
					// shows without any tap.
					L2_LayoutController layout = L2_LayoutController.GetLayout("Popup_Tutorial");
					layout.FindUILabel("Alpha/Contents/Label").text = "リーダーを変更しました！\nまたリーダーを別のキャラに変更したいときはいつでもここから変更できます。";
					layout.GetComponent<PopupController>().OpenPopup();
				},
			},
		});
		
		// ファーム7チュートリアル
		tutorialSetting.Add("FarmLV7",new TutorialSettingBase[]
		{
			// ログインボーナス表示準備
			new TutorialSettingBase()
			{
				// FarmLV7 step 0 sets the login bonus number to 1 and marks the bonus popup as
				// needed.
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return L2_LayoutController.GetLayout("Layout_Farm").initialized;},
				action = delegate(TutorialManager tutorialManager)
				{
					UserData.getLoginBonusNumber = 1;
					LoginBonusPopupController.isNeedView = true;
				},
			},
			// ログインボーナス表示待ち
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return LoginBonusPopupController.isViewing;},
				action = delegate(TutorialManager tutorialManager){},
			},
			// ログインボーナス終了後ストーリー
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return !LoginBonusPopupController.isViewing;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 1 waited for the login bonus popup to start viewing, and this step
					// waits for it to stop, so the story is queued only after the popup has opened
					// and closed. The story's callback loads TitleScene.
					StoryController.SetStoryReady("LoginBonusGet",delegate{
						com.dornetro.unityLibraries.L2.Control.ChangeScene("TitleScene", string.Empty, false);
					});
				},
			},
		});
		
		// 売り切れた時にＸをおし間に合わせ
		tutorialSetting.Add("SoldOut",new TutorialSettingBase[]
		{
			// 説明開始
			new TutorialSettingBase()
			{
				// SoldOut step 0 targets Layout_ItemSelect in FarmScene.
				targetScene = "FarmScene",
				targetLayout = "Layout_ItemSelect",
				checkAction = delegate(TutorialManager tutorialManager){return L2_LayoutController.GetLayout("Layout_ItemSelect").initialized;},
				action = delegate(TutorialManager tutorialManager)
				{
					GlobalLayoutController.SpotLightOff();
					L2_LayoutController layout = L2_LayoutController.GetLayout("Popup_Tutorial3");
					layout.GetComponent<PopupController>().OpenPopup();
				},
			},
			// OMAKASEボタンタップ任せる
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_ItemSelect",
				checkAction = delegate(TutorialManager tutorialManager){return !L2_LayoutController.GetLayout("Popup_Tutorial3").gameObject.activeSelf;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Sets ItemSellStart viewed, as MainShopTutorial's step 7 also does.
					UserData.SetTutorialViewed("ItemSellStart",true);
					L2_LayoutController.GetLayout("Layout_ItemSelect").Show("ItemSelect_ButtonOmakase");
					L2_LayoutController.GetLayout("Layout_ItemSelect").Show("TutorialFinger3");
					GlobalLayoutController.SpotLightOn(-275f, -300f);
				},
			},
			// 小タップ
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_ItemSelect",
				checkAction = delegate(TutorialManager tutorialManager){return !(UserData.Farm_GetMainShopShelfItem(1) == 0);},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 2 advances when shelf item 1 is non-zero.
					L2_LayoutController.GetLayout("Layout_ItemSelect").Hide("TutorialFinger3");
					L2_LayoutController.GetLayout("Layout_ItemSelect").Show("TutorialFinger2");
					GlobalLayoutController.SpotLightOn(285f, -300f);
				},
			},
			// 説明終了
			new TutorialSettingBase()
			{
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return true;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 3's check always passes, so it fires when Layout_Farm is active again.
					L2_LayoutController.GetLayout("Layout_ItemSelect").Hide("TutorialFinger2");
					GlobalLayoutController.SpotLightOff();
				},
			},
		});

		// おにぎりボーナス開放
		tutorialSetting.Add("OnigiriBonus",new TutorialSettingBase[]
		{
			new TutorialSettingBase()
			{
				// OnigiriBonus is a single step whose check always passes. It starts the
				// SalesBonus story on the first frame the farm layout is ready, and the tutorial
				// then ends.
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return true;},
				action = delegate(TutorialManager tutorialManager)
				{
					StoryController.SetStoryReady("SalesBonus",delegate{});
					GameObject obj = MonoBehaviour.Instantiate(Resources.Load("Common/Story/Story", typeof(GameObject)) as GameObject) as GameObject;
					obj.transform.parent = L2_LayoutRoot.lyaoutRootObject.transform;
					obj.GetComponent<StoryController>().StoryStart();
				},
			},
		});
		
		// プリンの削除指レクチャー
		tutorialSetting.Add("FingerDelete",new TutorialSettingBase[]
		{
			new TutorialSettingBase()
			{
				// Single step: hides the Pudding finger once the Pudding shop is owned and its
				// present box is opened.
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return UserData.Farm_GetShopLevel("Pudding") != 0 && UserData.Farm_IsOpenedShopPresentBox("Pudding");},
				action = delegate(TutorialManager tutorialManager)
				{
					L2_LayoutController.GetLayout("Layout_Farm").Hide("Scroll/Sizer/TutorialFinger/Pudding");
				},
			},
		});
		
		// 汽車出現指レクチャー
		tutorialSetting.Add("TrainFinger",new TutorialSettingBase[]
		{
			// もう少し待つ
			new TutorialSettingBase()
			{
				// TrainFinger shows the train finger once the farm train's moveStatus is Stay.
				// StationBuy step 0 hides it.
				targetScene = "FarmScene",
				targetLayout = "Layout_Farm",
				checkAction = delegate(TutorialManager tutorialManager){return Layout_Farm.trainController.moveStatus == TrainController.MoveStatus.Stay;},
				action = delegate(TutorialManager tutorialManager)
				{
					L2_LayoutController.GetLayout("Layout_Farm").Show("Scroll/Sizer/TutorialFinger/Train");
				}
			},
		});

		// ランキングチュートリアル
		tutorialSetting.Add("Ranking",new TutorialSettingBase[]
		{
			// 説明開始
			new TutorialSettingBase()
			{
				// Ranking step 0 always passes, so it starts the RankingCheck story once
				// Layout_RaidBossTop is active.
				targetScene = "RaidBossScene",
				targetLayout = "Layout_RaidBossTop",
				checkAction = delegate(TutorialManager tutorialManager){return true;},
				action = delegate(TutorialManager tutorialManager)
				{
					StoryController.SetStoryReady("RankingCheck",delegate{});
					GameObject obj = MonoBehaviour.Instantiate(Resources.Load("Common/Story/Story", typeof(GameObject)) as GameObject) as GameObject;
					obj.transform.parent = L2_LayoutRoot.lyaoutRootObject.transform;
					obj.GetComponent<StoryController>().StoryStart();
				},
			},
			// ストーリー開放
			new TutorialSettingBase()
			{
				targetScene = "RaidBossScene",
				targetLayout = "Layout_RaidBossTop",
				checkAction = delegate(TutorialManager tutorialManager){return !StoryController.isEnable;},
				action = delegate(TutorialManager tutorialManager)
				{
					L2_LayoutController.GetLayout("Layout_RaidBossTop").Show("Bottom/Button_Ranking/TutrialFinger");
					GlobalLayoutController.SpotLightOn(-380f, -250f);
				}
			},
			// ランキング画面
			new TutorialSettingBase()
			{
				targetScene = "RaidBossScene",
				targetLayout = "Layout_RaidBossRanking",
				checkAction = delegate(TutorialManager tutorialManager){return L2_LayoutController.GetLayout("Layout_RaidBossRanking").initialized;},
				action = delegate(TutorialManager tutorialManager)
				{
					// timer restarts for step 3's 2-second wait before the popup.
					L2_LayoutController.GetLayout("Layout_RaidBossTop").Hide("Bottom/Button_Ranking/TutrialFinger");
					GlobalLayoutController.SpotLightOn(-220f, 100f);
					tutorialManager.timer = 0.0f;
				}
			},
			// ランキング画面
			new TutorialSettingBase()
			{
				targetScene = "RaidBossScene",
				targetLayout = "Layout_RaidBossRanking",
				checkAction = delegate(TutorialManager tutorialManager){return tutorialManager.timer > 2.0f;},
				action = delegate(TutorialManager tutorialManager)
				{
					GlobalLayoutController.SpotLightOff();
					L2_LayoutController layout = L2_LayoutController.GetLayout("Popup_Tutorial");
					layout.FindUILabel("Alpha/Contents/Label").text = "ここで自分の順位を確認できます。";
					layout.GetComponent<PopupController>().OpenPopup();
				}
			},
			// ランキング説明終了
			new TutorialSettingBase()
			{
				targetScene = "RaidBossScene",
				targetLayout = "Layout_RaidBossRanking",
				checkAction = delegate(TutorialManager tutorialManager){return !L2_LayoutController.GetLayout("Popup_Tutorial").gameObject.activeSelf;},
				action = delegate(TutorialManager tutorialManager)
				{
					StoryController.SetStoryReady("RankingReward",delegate{});
					GameObject obj = MonoBehaviour.Instantiate(Resources.Load("Common/Story/Story", typeof(GameObject)) as GameObject) as GameObject;
					obj.transform.parent = L2_LayoutRoot.lyaoutRootObject.transform;
					obj.GetComponent<StoryController>().StoryStart();
				}
			},
			// 戻る表示
			new TutorialSettingBase()
			{
				targetScene = "RaidBossScene",
				targetLayout = "Layout_RaidBossRanking",
				checkAction = delegate(TutorialManager tutorialManager){return !StoryController.isEnable;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Step 5 follows the RankingReward story.
					L2_LayoutController.GetLayout("Layout_RaidBossRanking").Show("Scroll/Ranking_ButtonPrize/TutrialFinger");
					GlobalLayoutController.SpotLightOn(-435f, 140f);
				}
			},
			// ランキング報酬画面、説明開始
			new TutorialSettingBase()
			{
				targetScene = "RaidBossScene",
				targetLayout = "Layout_RaidBossRankingPrize",
				checkAction = delegate(TutorialManager tutorialManager){return L2_LayoutController.GetLayout("Layout_RaidBossRankingPrize").initialized;},
				action = delegate(TutorialManager tutorialManager)
				{
					// Last Ranking step: when the prize layout initializes, it opens the popup and
					// clears the finger and spotlight left by step 5.
					L2_LayoutController layout = L2_LayoutController.GetLayout("Popup_Tutorial");
					layout.FindUILabel("Alpha/Contents/Label").text = "ここでランキングの報酬と東西戦での勝利報酬が確認できます。";
					layout.GetComponent<PopupController>().OpenPopup();
					L2_LayoutController.GetLayout("Layout_RaidBossRanking").Hide("Scroll/Ranking_ButtonPrize/TutrialFinger");
					GlobalLayoutController.SpotLightOff();
				}
			}
		});
		
		// チュートリアル中判定初期化
		_isEnable = new Dictionary<string,bool>();
		// Every tutorial name starts as not running. The keys must match the tutorialSetting keys
		// because SetTutorialStart indexes this dictionary first. Dictionary.Add throws on a
		// repeated key, so each name appears exactly once.
		_isEnable.Add("MainTutorial",false);
		_isEnable.Add("BuyPlantAfter",false);
		_isEnable.Add("MainShopTutorial",false);
		_isEnable.Add("PowerUpOpen",false);
		_isEnable.Add("AddCharacter",false);
		_isEnable.Add("FarmLV4",false);
		_isEnable.Add("FarmLV5",false);
		_isEnable.Add("StationBuy",false);
		_isEnable.Add("PropertyBuy",false);
		_isEnable.Add("FarmLV6",false);
		_isEnable.Add("FarmLV7",false);
		_isEnable.Add("SoldOut",false);
		_isEnable.Add("OnigiriBonus",false);
		_isEnable.Add("FingerDelete",false);
		_isEnable.Add("TrainFinger",false);
		_isEnable.Add("Ranking",false);
	}
	
	/// <summary>
	/// Sets the tutorial start.
	/// </summary>
	public static void SetTutorialStart(string tutorialName)
	{
		// Returns at once if this tutorial already has a running manager, so repeated calls never
		// create duplicates. A name missing from the dictionary throws KeyNotFoundException here.
		if(_isEnable[tutorialName]){return;}
		_isEnable[tutorialName] = true;
		// GO holds only the most recently created manager object; starting another tutorial
		// replaces the reference while earlier objects keep running.
		GO = new GameObject("TutorialManager_" + tutorialName);
		// DontDestroyOnLoad keeps the manager alive across scene loads, which the tutorials that
		// span several scenes depend on.
		GameObject.DontDestroyOnLoad(GO);
		TutorialManager tutorialManager = GO.AddComponent<TutorialManager>();
		tutorialManager.SetStart(tutorialName);
	}
	
	/// <summary>
	/// チュートリアル開始処理
	/// </summary>
	public void SetStart(string setTutorialName)
	{
		// チュートリアルOFFなら終了
		if(UserData.IsTutorialOff()){return;}
		
		// Reached only when tutorials are on. When they are off, isReady stays false and this
		// object's Update returns every frame.
		tutorialName = setTutorialName;
		
		// 現在のステップを取得
		step = UserData.GetTutorialStep(tutorialName);
		
		// 現在のステップに対応したチュートリアルデータを取得
		tutorialData = tutorialSetting[tutorialName];
		
		// The saved step may already be at or past the end. Example: MainTutorial started again
		// with a saved step of 13 (its length) clears the flag and destroys the object without
		// running any step.
		if(step >= tutorialData.Length)
		{
			// チュートリアル終了
			_isEnable[tutorialName] = false;
			Destroy(gameObject);
			return;
		}
		
		// 準備完了フラグ
		isReady = true;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update()
	{
		// The gates run in order every frame, and each failing one returns before timer advances.
		// Step timers therefore count only time spent in the step's target scene with its layout
		// initialized and active.
		if(!isReady){return;}
		
		// 対象シーンでない場合は実行不可
		if(Application.loadedLevelName != tutorialData[step].targetScene){return;}
		
		// 対象Layout初期化完了していない場合は実行不可
		if(!L2_LayoutController.GetLayout(tutorialData[step].targetLayout).initialized){return;}
		
		// 対象Layout起動していない場合は実行不可
		if(!L2_LayoutController.GetLayout(tutorialData[step].targetLayout).FindGameObject().activeSelf){return;}
		
		// チュートリアル強制OFFなら終了
		if(UserData.IsTutorialOff())
		{
			// Forces the index past every tutorial length so that SkipStep ends the tutorial: step
			// becomes 100001, is saved, and fails the length comparison. This check is reached
			// only after the scene and layout gates pass.
			step = 100000;
			SkipStep();
			return;
		}
		
		// 経過時間加算
		timer += Time.deltaTime;
		
		// 評価チェック
		if(!tutorialData[step].checkAction(this)){return;}
		
		// アクション
		tutorialData[step].action(this);
		
		// ステップ進行
		SkipStep();
	}
	
	/// <summary>
	/// ステップ進行
	/// </summary>
	public void SkipStep()
	{
		// The new step is saved before the end check, so a finished tutorial's stored step equals
		// its length (or 100001 when forced off). SetStart then destroys the manager the next time
		// that tutorial is started.
		step++;
		UserData.SetTutorialStep(tutorialName,step);
		
		if(step >= tutorialData.Length)
		{
			// チュートリアル終了
			_isEnable[tutorialName] = false;
			Destroy(gameObject);
			return;
		}
	}
	
	/// <summary>
	/// ステップをさかのぼる
	/// </summary>
	private void ReverseStep()
	{
		// Called only from check functions, which return false afterwards. Update therefore skips
		// the action on that frame and evaluates the earlier step's check on the next frame.
		step--;
		UserData.SetTutorialStep(tutorialName,step);
	}
	
	/// <summary>
	/// ステップ2つさかのぼる
	/// </summary>
	private void ReverseTwoStep()
	{
		// Works like ReverseStep but goes back two steps. The saved step is updated too, so the
		// rewind persists through UserData.
		step -= 2;
		UserData.SetTutorialStep(tutorialName,step);
	}

	/// <summary>
	/// One tutorial step. Update acts only in targetScene while targetLayout is initialized and
	/// active, calls checkAction on each such frame, and calls action once, on the first frame the
	/// check returns true. A checkAction may change the manager's timer or rewind its step, and
	/// must return false after rewinding so that the action of a different step is not run.
	/// </summary>
	public class TutorialSettingBase
	{
		/// <summary>
		/// チュートリアル対象シーン
		/// </summary>
		public string targetScene;
		
		/// <summary>
		/// チュートリアル対象Layout
		/// </summary>
		public string targetLayout;
		
		/// <summary>
		/// チュートリアル移行確認関数
		/// </summary>
		public Func<TutorialManager,bool> checkAction;
		
		/// <summary>
		/// チュートリアルのアクション時実行関数
		/// </summary>
		public Action<TutorialManager> action;
	}
}
