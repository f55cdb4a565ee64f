/*
 * Runs a fixed pool of walking cats cloned from a template. Initialize fills the static pool, and
 * the static start methods activate the first inactive clone. Each clone then walks between road
 * corners and may detour to the main shop or to roadside shops to buy. Update throttles work with
 * a frame-skip counter and sums elapsed time in selfDeltaTime, which movement and frame animation
 * consume before it is reset. Direction codes are 1 for x down and y up, 2 for both up, 3 for x up
 * and y down, and 4 for both down.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class WalkCatController : MonoBehaviour {

	const float walkFrameAnimationCycle = 0.2f;
	const float dashFrameAnimationCycle = 0.08f;

	/// <summary>
	/// Fixes the pool size at Initialize time from the farm level setting.
	/// </summary>
	static int maxInstanceCount;
	/// <summary>
	/// Filled by Initialize; every static method here iterates it, so Initialize must run before
	/// any of them.
	/// </summary>
	static WalkCatController[] instances;

	static GameObject baseObject;
	static Transform baseTransform;
	static Transform parentTransform;

	public GameObject GO;
	public Transform TF;

	public GameObject catImageObject;
	SpriteRenderer catImageSprite;
	Animator animator = new Animator();
	bool animatorEnable;
	bool isWalking = true;
	bool enableFrameAnimation = true;
	int nowFrame = 1;

	public GameObject shadowObject;

	/// <summary>
	/// Shared by all cats and keyed by sprite name; loading a cat's texture adds or overwrites its
	/// entries, and nothing here removes them.
	/// </summary>
	static Dictionary<string, Sprite> spriteCache = new Dictionary<string, Sprite> ();

	WalkCatFukidashiController fukidashiController;

	public WalkCatSetting.RealWalkCatData realWalkCatData;
	float _walkSpeed;
	int walkDirection;
	float moveYRatio;
	FarmRoadSetting.CornerSettingBase fromCorner;
	FarmRoadSetting.CornerSettingBase toCorner;
	/// <summary>
	/// Sideways offset applied only when converting to the real position, so cats spread across the
	/// road while antiDifferenceXPosition stays on the corner-to-corner line; the int Random.Range
	/// gives -75 to 59.
	/// </summary>
	float walkLineDifferenceX;
	Vector2 antiDifferenceXPosition;
	bool isPayCat;

	/// <summary>
	/// Must be called on the template, which is deactivated first so every clone starts inactive
	/// and counts as a free slot. The drag component is added before cloning, so each clone carries
	/// it.
	/// </summary>
	public void Initialize() {
		maxInstanceCount = Layout_Farm.farmLevelSetting.maxWalkCatCount;

		baseObject = gameObject;
		baseTransform = transform;

		parentTransform = baseTransform.parent.Find("WalkCatParent");

		baseObject.SetActive (false);

		baseObject.AddComponent<UIDragScrollView> ().scrollView = Layout_Farm.uIDragScrollView.scrollView;

		instances = new WalkCatController[maxInstanceCount];
		for(int i=0;i<maxInstanceCount;i++) {
			GameObject instance = (GameObject)Instantiate(baseObject);
			instance.transform.parent = parentTransform;
			instance.transform.localScale = baseTransform.localScale;
			instance.GetComponent<WalkCatController>().InstanceInitialize();
			instances[i] = instance.GetComponent<WalkCatController>();
		}

		frameSkipOutScreenCycle = MachineSpec.GetFarmWalkCatFrameSkipOutScreenCycle ();
	}

	/// <summary>
	/// Starts the first inactive cat, and a non-empty forceId wins over forceCaptain. If every cat
	/// is active and forceCaptain is set, the first off-screen cat that is not already Captain is
	/// restarted as Captain; otherwise the request is dropped.
	/// </summary>
	public static void SetNewStart(bool directFieldFlag = false,bool forceCaptain = false, bool forceDashFlag = false, string forceId = "") {
		foreach(WalkCatController walkCatController in instances) {
			if(walkCatController.GO.activeSelf) continue;

			if(forceId != string.Empty) {
				walkCatController.SetStartWidthCatId(forceId,directFieldFlag,forceDashFlag);
			} else {
				walkCatController.SetStart(directFieldFlag,forceCaptain,forceDashFlag);
			}
			return;
		}

		if(forceCaptain) {
			foreach(WalkCatController walkCatController in instances) {
				Vector3 position = walkCatController.TF.localPosition;
				if(FarmManager.IsInScreen(position.x,walkCatController.TF.localPosition.y,0)) continue;
				if(walkCatController.realWalkCatData.id == "Captain") continue;
				walkCatController.SetStart(false,true,false);
				break;
			}
		}
	}

	/// <summary>
	/// Hands the saved cat's state to the first inactive pooled cat; with no free slot nothing
	/// happens.
	/// </summary>
	public static void SetNewSavedInMainShopCat(WalkCatController savedWalkCatController) {
		foreach(WalkCatController walkCatController in instances) {
			if(walkCatController.GO.activeSelf) continue;
			
			walkCatController.SetSavedInMainShopCat(savedWalkCatController);
			return;
		}
	}

	public static WalkCatController[] GetInstances() {
		return instances;
	}
	
	string imageFileName {
		get {
			if(dashFlag) {
				return realWalkCatData.imageFileName + "Dash";
			}
			return realWalkCatData.imageFileName;
		}
	}
	float walkSpeed {
		get {
			if(dashFlag) {
				return _walkSpeed * 5;
			}
			return _walkSpeed;
		}
	}

	bool _dashFlag ;
	public bool dashFlag {
		get {return _dashFlag;}
		set{_dashFlag = value;}
	}

	public bool conboBonusDashFlag;

	void Update() {
		if(TF == null) return;
		if(animatorEnable) animator.Update(Time.time);
		if(! Layout_Farm.farmManager.enableTimeProgress) return;

		selfDeltaTime += Time.deltaTime;

		isInScreen = FarmManager.IsInScreen (TF.localPosition.x, TF.localPosition.y, 0);

		if(isInScreen) {
			frameSkipCountCycle = 1;
		} else {
			frameSkipCountCycle = frameSkipOutScreenCycle;
		}


		// With a cycle of 1 the counter goes 1 (skip), then 2 (process), so on-screen cats move
		// every second frame; off-screen cats process every cycle+1 frames. selfDeltaTime keeps
		// summing over skipped frames, so distance follows elapsed time.
		frameSkipCount++;
		if(frameSkipCount <= frameSkipCountCycle) return;
		frameSkipCount = 0;

		if(isWalking) {
			Move ();
			if(isInScreen) {
				FrameAnimation ();
			}
		}

		selfDeltaTime = 0;
	}

	/// <summary>
	/// Caches the child image and shadow; the animation methods need catImageSprite, so this must
	/// run before any start method.
	/// </summary>
	public void InstanceInitialize() {
		GO = gameObject;
		TF = transform;
		catImageObject =TF.Find("CatImage").gameObject;
		catImageSprite = TF.Find("CatImage").GetComponent<SpriteRenderer>();
		shadowObject = TF.Find("Shadow").gameObject;
	}

	public void OnClick() {
		// The coin burst starts 60 units above the cat. Gold is base times the cat's
		// magnification, truncated: base 10 with magnification 1.5 gives 15.
		screenPosition = FarmManager.GetScreenPosition (TF.localPosition.x, TF.localPosition.y + 60);

		////////////////
		////CATMONEY////
		getGold_temp = (long)(Layout_Farm.farmLevelSetting.walkCatTapGoldBase * realWalkCatData.getGoldMagnification);
		UserData.UpGoldCount ( getGold_temp );
		UserData.UpGoldLogCount ("WalkCat", getGold_temp);

		Layout_Farm.flyingCoinController.SetNewCoinsWithCoinGroupId (realWalkCatData.flyingCoinCount, getGold_temp, screenPosition);
	}
	float selfDeltaTime;
	int frameSkipCount;
	int frameSkipCountCycle;
	static int frameSkipOutScreenCycle;
	public Vector3 positionSave;
	bool isInScreen;
	Vector3 screenPosition;
	long getGold_temp;
	float plusX;



	//////////////////////////////////////////////////////


	public void SetStart(bool directFieldFlag, bool forceCaptain = false, bool forceDashFlag = false) {
		string catId;
		if(forceCaptain) {
			catId = "Captain";
		} else {
			catId = WalkCatSetting.GetWalkCatRandomize().id;
		}

		SetStartWidthCatId (catId,directFieldFlag,forceDashFlag);
	}

	/// <summary>
	/// Configures a free cat and activates it only as the last step, so any early return leaves the
	/// slot inactive and reusable.
	/// </summary>
	public void SetStartWidthCatId(string catId, bool directFieldFlag, bool forceDashFlag = false) {
		realWalkCatData = WalkCatSetting.GetRealWalkCatData(catId);

		Sprite[] cachedSprites = com.dornetro.unityLibraries.L2.Asset.LoadAllSprite(realWalkCatData.imageTextureName);
		// Only the cache loop is guarded: a null sprite array makes it throw, which opens the
		// download error and skips activation.
		try {
			foreach(Sprite cachedSprite in cachedSprites) {
				spriteCache[cachedSprite.name] = cachedSprite;
			}
		} catch (Exception) {
			GlobalLayoutController.OpenDownLoadError ();
			return;
		}

		if(TF.Find("Fukidashi") != null) {
			fukidashiController = TF.Find("Fukidashi").GetComponent<WalkCatFukidashiController>();
			fukidashiController.Reset();
		}

		_walkSpeed = UnityEngine.Random.Range(30f, 35f);
		dashFlag = forceDashFlag;
		isPayCat = WalkCatSetting.IsPayCat (realWalkCatData.id);
		GetComponent<BoxCollider>().enabled = true;
		frameSkipCount = UnityEngine.Random.Range (0, 30);
		walkLineDifferenceX = UnityEngine.Random.Range (-75, 60);

		goMainShopCheckFlag = false;

		// With directFieldFlag the cat starts on the first corner's segment; otherwise it enters
		// from the out corner.
		if(directFieldFlag) {
			fromCorner = FarmRoadSetting.GetFirstCorner();
		} else {
			fromCorner = FarmRoadSetting.GetOutCorner();
		}
		toCorner = FarmRoadSetting.GetNextCorner(fromCorner, false);
		
		moveYRatio = toCorner.realNextCornerPositionRatio;
		walkDirection= toCorner.realNextCornerDirection;

		if(directFieldFlag) {
			// Places the cat a random distance along the first segment. Range gets a negative
			// bound when toCorner lies to the left, e.g. from x 100 to x -200 gives down to -300,
			// so the sign is flipped and the direction decides whether to add or subtract.
			plusX = UnityEngine.Random.Range(0f, (toCorner.conerCenter.x - fromCorner.conerCenter.x));
			if(plusX < 0) plusX *= -1;
			
			if(walkDirection == 2 || walkDirection == 3) {
				newX = fromCorner.conerCenter.x + plusX;
			} else {
				newX = fromCorner.conerCenter.x - plusX;
			}
			
			if(walkDirection == 1 || walkDirection == 2) {
				newY = fromCorner.conerCenter.y + plusX * moveYRatio;
			} else {
				newY = fromCorner.conerCenter.y - plusX * moveYRatio;
			}

			antiDifferenceXPosition = new Vector2(newX,newY);
		} else {
			antiDifferenceXPosition = new Vector2(fromCorner.conerCenter.x,fromCorner.conerCenter.y);
		}

		TF.localPosition = FarmManager.GetRealPosition(antiDifferenceXPosition.x + walkLineDifferenceX, antiDifferenceXPosition.y, 0);

		// On road 0 with no train crossing, a cat that would start right of x 400 is not spawned;
		// it returns before activation, leaving the slot free.
		if(! Layout_Farm.trainController.isWalkCatCrossing &&
		   toCorner.realWalkRoadId == 0 &&
		   TF.localPosition.x > 400) {
			return;
		}

		// On road 0 a waiter seat is drawn; a cat already past that seat's entrance in its walking
		// direction marks the main shop as checked for this segment.
		if(toCorner.realWalkRoadId == 0) {
			goingMainShopWaiterNumber = MainShopController.LotWaiterCat();

			if(((walkDirection == 2 || walkDirection == 3) && TF.localPosition.x >= MainShopController.GetWaiterEntransPositionX (goingMainShopWaiterNumber)) ||
			   ((walkDirection == 1 || walkDirection == 4) && TF.localPosition.x <= MainShopController.GetWaiterEntransPositionX (goingMainShopWaiterNumber))) {
				goMainShopCheckFlag = true;
			}
		}

		EventOnRoadLot (toCorner.realWalkRoadId);

		isWalking = true;
		enableFrameAnimation = true;
		walkDirection = toCorner.realNextCornerDirection;
		ResetAnimation ();
		GO.SetActive (true);
	}

	/// <summary>
	/// Copies another cat's walking and main-shop state into this free cat, placing it at the
	/// source's positionSave.
	/// </summary>
	public void SetSavedInMainShopCat(WalkCatController savedWalkCatController) {
		realWalkCatData = savedWalkCatController.realWalkCatData;

		Sprite[] cachedSprites = com.dornetro.unityLibraries.L2.Asset.LoadAllSprite(realWalkCatData.imageTextureName);
		foreach(Sprite cachedSprite in cachedSprites) {
			spriteCache[cachedSprite.name] = cachedSprite;
		}

		if(TF.Find("Fukidashi") != null) {
			fukidashiController = TF.Find("Fukidashi").GetComponent<WalkCatFukidashiController>();
			fukidashiController.Reset();
		}

		_walkSpeed = UnityEngine.Random.Range(30f, 35f);
		dashFlag = savedWalkCatController.dashFlag;
		isPayCat = savedWalkCatController.isPayCat;
		GetComponent<BoxCollider>().enabled = true;
		frameSkipCount = UnityEngine.Random.Range (0, 30);
		walkLineDifferenceX = savedWalkCatController.walkLineDifferenceX;
		goMainShopCheckFlag = savedWalkCatController.goMainShopCheckFlag;

		fromCorner = savedWalkCatController.fromCorner;
		toCorner = savedWalkCatController.toCorner;

		moveYRatio = savedWalkCatController.moveYRatio;
		walkDirection = savedWalkCatController.walkDirection;

		antiDifferenceXPosition = savedWalkCatController.antiDifferenceXPosition ;

		TF.localPosition = savedWalkCatController.positionSave;


		isWalking = savedWalkCatController.isWalking;
		enableFrameAnimation = savedWalkCatController.enableFrameAnimation;

		//////////////////// going main shop
		visitShopContoller = savedWalkCatController.visitShopContoller;
		goingMainShopXGap = savedWalkCatController.goingMainShopXGap;
		goingMainShopStartX =savedWalkCatController.goingMainShopStartX;
		goingMainShopTotalBuyCount = savedWalkCatController.goingMainShopTotalBuyCount;
		goingMainShopTotalBuyCycle = savedWalkCatController.goingMainShopTotalBuyCycle;
		goingMainShopWaiterNumber = savedWalkCatController.goingMainShopWaiterNumber;
		goMainShopCheckFlag = savedWalkCatController.goMainShopCheckFlag;
		goingMainShopFlag = savedWalkCatController.goingMainShopFlag;
		goingMainShopMoveYRatio = savedWalkCatController.goingMainShopMoveYRatio;
		goingMainShopStep = savedWalkCatController.goingMainShopStep;

		// The source's animator callbacks are not copied. A cat at step 2 or more, except 4,
		// therefore gets a new wait of random length up to one buy cycle and then resumes at step
		// 1. Steps 0, 1 and 4 resume directly.
		if(goingMainShopStep == 0) {

		} else if(goingMainShopStep == 4) {

		} else if(goingMainShopStep >= 2) {
			goingMainShopStep = 99;
			animatorEnable = true;

			animator.Add ("GoingMainShopStep3",
			              UnityEngine.Random.Range(
				0f,
				goingMainShopTotalBuyCycle),
			              0f,0f,0f, Animator.Animation.Empty,null,() => {},null,
			              () => {
				goingMainShopStep = 1;
				animatorEnable = false;
			});
		}

		beforX = savedWalkCatController.beforX;
		beforY = savedWalkCatController.beforY;
		buyCount = savedWalkCatController.buyCount;

		catImageSprite.sprite = spriteCache[imageFileName + "_" +walkDirection + "_1"];

		GO.SetActive (true);
	}

	/// <summary>
	/// Advances at most one frame per processed update, counting frameAnimationWait down by
	/// selfDeltaTime: walking cycles frames 1 to 8 every 0.2 s, dashing 1 to 6 every 0.08 s.
	/// </summary>
	void FrameAnimation () {
		if(! enableFrameAnimation) return;

		frameAnimationWait -= selfDeltaTime;
		if(frameAnimationWait > 0) return;

		if(dashFlag) {
			frameAnimationWait = dashFrameAnimationCycle;
		} else {
			frameAnimationWait = walkFrameAnimationCycle;
		}
		nowFrame ++;
		if((! dashFlag && nowFrame > 8) ||
		   (dashFlag && nowFrame > 6)) {//イナヅマはフレーム多い
			nowFrame = 1;
		}

		// Keys follow name_direction_frame: file name X in direction 2 on frame 3 looks up X_2_3,
		// or XDash_2_3 when dashing; a missing key throws.
		catImageSprite.sprite = spriteCache[imageFileName + "_" +walkDirection + "_" + nowFrame];
	}

	void ResetAnimation() {
		nowFrame = 1;
		if(dashFlag) {
			frameAnimationWait = dashFrameAnimationCycle;
		} else {
			frameAnimationWait = walkFrameAnimationCycle;
		}
		catImageSprite.sprite = spriteCache[imageFileName + "_" +walkDirection + "_" + nowFrame];
	}

	float frameAnimationWait;
	float moveX;
	float newX;
	float newY;
	bool isArrival;
	/// <summary>
	/// While a shop detour flag is set, that detour takes over movement; otherwise the cat advances
	/// along the logical line toward toCorner.
	/// </summary>
	void Move () {

		if(goingMainShopFlag) {
			GoingMainShop ();
			return;
		}
		if(goingShopFlag) {
			GoingShop();
			return;
		}

		// Example: speed 32 and selfDeltaTime 0.05 give moveX 1.6; in direction 2 with ratio 0.5,
		// x grows by 1.6 and y by 0.8.
		moveX = walkSpeed * selfDeltaTime;

		if(walkDirection == 2 || walkDirection == 3) {
			newX = antiDifferenceXPosition.x + moveX;
		} else {
			newX = antiDifferenceXPosition.x - moveX;
		}

		if(walkDirection == 1 || walkDirection == 2) {
			newY = antiDifferenceXPosition.y + moveX * moveYRatio;
		} else {
			newY = antiDifferenceXPosition.y - moveX * moveYRatio;
		}


		isArrival = false;
		// On road 0 with no train crossing, a cat heading right past x 530 turns back: direction
		// becomes 4 and the corners swap, so it walks back toward the previous corner.
		if((! Layout_Farm.trainController.isWalkCatCrossing)
		   && toCorner.realWalkRoadId == 0
		   && walkDirection == 2
		   && newX > 530) {
			walkDirection = 4;
			FarmRoadSetting.CornerSettingBase temp_corner = toCorner;
			toCorner = fromCorner;
			fromCorner = temp_corner;
			ResetAnimation();
		} else if(((walkDirection == 2 || walkDirection == 3) && newX >= toCorner.conerCenter.x) ||
		          ((walkDirection == 1 || walkDirection == 4) && newX <= toCorner.conerCenter.x)) {
			newX = toCorner.conerCenter.x;
			newY = toCorner.conerCenter.y;

			// Only a non-dashing, non-paying cat leaves at an out corner; the method still
			// continues, picking a next corner for the now-inactive cat.
			if(! dashFlag && ! isPayCat && toCorner.isOut) {
				WalkCatManager.CatOut();
				GO.SetActive (false);
			}

			fromCorner = toCorner;
			toCorner = FarmRoadSetting.GetNextCorner(fromCorner, dashFlag);
			
			moveYRatio = toCorner.realNextCornerPositionRatio;
			walkDirection= toCorner.realNextCornerDirection;

			ResetAnimation();

			// The sideways offset is re-rolled only when off screen, so visible cats do not jump.
			if(! FarmManager.IsInScreen(TF.localPosition.x, TF.localPosition.y, 0)) {
				walkLineDifferenceX = UnityEngine.Random.Range (-75, 60);
			}

			EventOnRoadLot (toCorner.realWalkRoadId);

			goMainShopCheckFlag = false;
			goingMainShopWaiterNumber = MainShopController.LotWaiterCat();
			goingMainShopXGap = UnityEngine.Random.Range(-140, 80);		//初めて到達する座席が取れるのを防止する

			isArrival = true;
		}

		antiDifferenceXPosition = new Vector2(newX,newY);

		TF.localPosition = FarmManager.GetRealPosition(antiDifferenceXPosition.x + walkLineDifferenceX, antiDifferenceXPosition.y, 0);


		// These checks are skipped on the arrival frame. On road 0, crossing the waiter entrance
		// plus gap (measured with the sideways offset) triggers at most one main-shop attempt per
		// segment, because SetGoToMainShopFlag sets the check flag.
		if(! isArrival) {
			//歩みでの判定
			if(toCorner.realWalkRoadId == 0 &&
			   ! goMainShopCheckFlag) {
				if(((walkDirection == 2 || walkDirection == 3) && newX + walkLineDifferenceX >= MainShopController.GetWaiterEntransPositionX (goingMainShopWaiterNumber) + goingMainShopXGap) ||
				   ((walkDirection == 1 || walkDirection == 4) && newX + walkLineDifferenceX <= MainShopController.GetWaiterEntransPositionX (goingMainShopWaiterNumber) + goingMainShopXGap)) {
					SetGoToMainShopFlag();
				}
			}

			// Iterates a copy because SetGoToShopFlag removes shops from visitShopContoller.
			visitShopContoller_copy = visitShopContoller.ToArray();
			foreach(ShopContoller shopContoller in visitShopContoller_copy) {
				if(((walkDirection == 2 || walkDirection == 3) && newX + walkLineDifferenceX >= shopContoller.realShopData.entrancePositionX) ||
				   ((walkDirection == 1 || walkDirection == 4) && newX + walkLineDifferenceX <= shopContoller.realShopData.entrancePositionX)) {
					SetGoToShopFlag(shopContoller);
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the list of shops still ahead on the road: visible shops whose entrance the cat has
	/// not yet passed in its current direction.
	/// </summary>
	void EventOnRoadLot(int roadId) {
		shopContollerListOnRoad = FarmManager.GetShopContollerListByRoadId(roadId);
		visitShopContoller = new List<ShopContoller>();
		foreach(ShopContoller shopContoller in shopContollerListOnRoad) {
			if(! shopContoller.viewEnable) continue;
			if(((walkDirection == 2 || walkDirection == 3) && TF.localPosition.x >=shopContoller.realShopData.entrancePositionX) ||
			   ((walkDirection == 1 || walkDirection == 4) && TF.localPosition.x <= shopContoller.realShopData.entrancePositionX)) {
				continue;
			}
			visitShopContoller.Add(shopContoller);
		}
	}


	bool goMainShopCheckFlag;
	/// <summary>
	/// A non-dashing cat goes in only when Range(0,100) yields 0 to 70, i.e. 71 in 100; a dashing
	/// cat always goes and stops dashing. The check flag is set first, so a refusal is final for
	/// this segment. The collider stays off for the whole visit.
	/// </summary>
	void SetGoToMainShopFlag() {
		goMainShopCheckFlag = true;
		if(! dashFlag) {
			if(UnityEngine.Random.Range(0, 100) > 70) return;
		}

		GetComponent<BoxCollider>().enabled = false;
		dashFlag = false;

		goingMainShopFlag = true;
		goingMainShopStep = 0;
		walkDirection = 1;
		goingMainShopMoveYRatio = 0.5f;
		goingMainShopStartX = TF.localPosition.x;
		if(goingMainShopMoveYRatio < 0) {
			goingMainShopMoveYRatio *= -1;
		}
		goingMainShopTotalBuyCount = UnityEngine.Random.Range(realWalkCatData.buyItemTotalCountMin, realWalkCatData.buyItemTotalCountMax+1);
		goingMainShopTotalBuyCycle = realWalkCatData.buyItemCycle;
		ResetAnimation ();

		WalkCatManager.MainShopCatCountCheck ();
	}

	ShopContoller[] visitShopContoller_copy;
	ShopContoller[] shopContollerListOnRoad;
	List<ShopContoller> visitShopContoller;

	float goingMainShopXGap;
	float goingMainShopStartX;
	int goingMainShopTotalBuyCount;
	float goingMainShopTotalBuyCycle;
	int goingMainShopWaiterNumber;
	public bool goingMainShopFlag;
	float goingMainShopMoveYRatio;
	int goingMainShopStep;
	float beforX;
	float beforY;
	int buyCount;
	/// <summary>
	/// Main-shop steps: 0 walk up-left to the counter, 1 start a buy or a no-item wait, 2 idle
	/// while the animator runs, 3 count the purchase and wait or head back, 4 walk down-right to
	/// the start x, 99 idle during a repeat wait. antiDifferenceXPosition is untouched, so Move
	/// resumes from it.
	/// </summary>
	void GoingMainShop() {
		switch(goingMainShopStep) {
		case 0:
			moveX = walkSpeed * selfDeltaTime;
			beforX = TF.localPosition.x;
			beforY = TF.localPosition.y;
			newX = beforX - moveX;
			newY = beforY + moveX * goingMainShopMoveYRatio;

			// The counter lies 175 units left of where the detour began, adjusted by the offset:
			// start 300 with offset -20 stops at x 145.
			if(newX <= goingMainShopStartX - 175 - walkLineDifferenceX) {
				newX = goingMainShopStartX - 175 - walkLineDifferenceX;
				goingMainShopStep ++;
				enableFrameAnimation = false;
			}

			TF.localPosition = FarmManager.GetRealPosition(newX, newY, 0);
			break;
		case 1:
			animatorEnable = true;
			// When SetBuyer refuses, the cat waits 2 s and then goes straight to the return walk
			// in step 4.
			if(! MainShopController.SetBuyer()) {
				animator.Add ("NoItem",
				              2.0f,
				              0,0,0, Animator.Animation.Empty,null,null,null,

				              () => {
					walkDirection = 3;
					enableFrameAnimation = true;
					ResetAnimation ();
					goingMainShopStep = 4;
					animatorEnable = false;
				}); 
				goingMainShopStep = 2;
				return;
			}

				buyCount = UnityEngine.Random.Range(realWalkCatData.buyItemCountMin, realWalkCatData.buyItemCountMax+1);

				// The speech bubble shows the buy count when the animation starts and is hidden
				// 0.7 s later; at the end the purchase and leave are sent and the step moves from
				// 2 to 3.
				animator.Add ("GoingMainShopStep1",
				              2.0f,
				              0,0,0, Animator.Animation.Empty,null,
				              () => {
					fukidashiController.SpeakBuyCount(buyCount, TF.localPosition.z + TF.localPosition.x /10);
					animator.Add("fukidashiController", 0.7f, 0,0,0, Animator.Animation.Empty, null, null, null, () => {
						fukidashiController.FukidashiOff();
					});
				}, null,

				              () => {
					MainShopController.BuyItem (buyCount,goingMainShopWaiterNumber);
					MainShopController.BuyerLeave(goingMainShopWaiterNumber);
					goingMainShopStep ++;
					animatorEnable = false;
				});
			goingMainShopStep++;
			break;
		case 2:
			break;
		case 3:
			fukidashiController.FukidashiOff();
			// Each visit uses up one of goingMainShopTotalBuyCount: with 3, the cat buys, waits a
			// cycle, buys, waits, buys, then leaves.
			goingMainShopTotalBuyCount --;
			if(goingMainShopTotalBuyCount <= 0) {
				walkDirection = 3;

				enableFrameAnimation = true;
				ResetAnimation ();
				goingMainShopStep ++;
			} else {
				goingMainShopStep = 99;
				animatorEnable = true;
				animator.Add ("GoingMainShopStep3",
				              goingMainShopTotalBuyCycle,
				              0,0,0, Animator.Animation.Empty,null,() => {},null,
				              () => {
					goingMainShopStep = 1;
					animatorEnable = false;
				});
			}
			break;
		case 4:
			moveX = walkSpeed * selfDeltaTime;
			newX = TF.localPosition.x + moveX;
			newY = TF.localPosition.y - moveX * goingMainShopMoveYRatio;

			if(newX >= goingMainShopStartX) {
				walkDirection = toCorner.realNextCornerDirection;
				ResetAnimation();
				GetComponent<BoxCollider>().enabled = true;
				goingMainShopFlag = false;

				goingMainShopStep ++;
				
				WalkCatManager.MainShopCatCountCheck ();
			}
			TF.localPosition = FarmManager.GetRealPosition(newX, newY, 0);
			break;
		case 99:
			//animator 操作中
			break;
		
		}
	}

	/// <summary>
	/// The shop is removed from the pending list before SetBuyer, so a refusing shop is not tried
	/// again on this segment.
	/// </summary>
	void SetGoToShopFlag(ShopContoller shopContoller) {
		//ダッシュ中の場合は店には行けない
		if(dashFlag) return ;

		visitShopContoller.Remove (shopContoller);
		if(! shopContoller.SetBuyer(this)) return;

		goingShopFlag = true;
		goingShopStep = 0;
		goingShopContoller = shopContoller;
		
		// The direction code comes from the table's quadrant relative to the cat, and the slope
		// |dy/dx| becomes the y step per x step. Example: a cat at (100, 50) with the table at
		// (40, 80) gives direction 1 and ratio 0.5.
		if(shopContoller.realShopData.tablePosition.x < TF.localPosition.x &&
		   shopContoller.realShopData.tablePosition.y > TF.localPosition.y) {
			walkDirection = 1;
		} else if(shopContoller.realShopData.tablePosition.x > TF.localPosition.x &&
		          shopContoller.realShopData.tablePosition.y > TF.localPosition.y) {
			walkDirection = 2;
		} else if(shopContoller.realShopData.tablePosition.x > TF.localPosition.x &&
		          shopContoller.realShopData.tablePosition.y < TF.localPosition.y) {
			walkDirection = 3;
		} else {
			walkDirection = 4;
		}

		goingShopMoveYRatio = (TF.localPosition.y - shopContoller.realShopData.tablePosition.y)/(TF.localPosition.x - shopContoller.realShopData.tablePosition.x);
		if(goingShopMoveYRatio < 0) {
			goingShopMoveYRatio *= -1;
		}
		ResetAnimation();
	}
	bool goingShopFlag;
	int goingShopStep;
	float goingShopMoveYRatio;
	ShopContoller goingShopContoller;
	/// <summary>
	/// Roadside-shop steps: 0 walk to the table and snap onto it, 1 schedule a 3 s stay, 2 idle, 3
	/// walk back until the entrance x and resume the road direction. The stay reverses the
	/// direction (1 with 3, 2 with 4), so the return retraces the same slope.
	/// </summary>
	void GoingShop() {
		switch(goingShopStep) {
		case 0:
			moveX = walkSpeed * selfDeltaTime;
			
			if(walkDirection == 2 || walkDirection == 3) {
				newX = TF.localPosition.x + moveX;
			} else {
				newX = TF.localPosition.x - moveX;
			}
			
			if(walkDirection == 1 || walkDirection == 2) {
				newY = TF.localPosition.y + moveX * goingShopMoveYRatio;
			} else {
				newY = TF.localPosition.y - moveX * goingShopMoveYRatio;
			}

			if(((walkDirection == 2 || walkDirection == 3) && newX >= goingShopContoller.realShopData.tablePosition.x) ||
			   ((walkDirection == 1 || walkDirection == 4) && newX <= goingShopContoller.realShopData.tablePosition.x)) {
				newX = goingShopContoller.realShopData.tablePosition.x;
				newY = goingShopContoller.realShopData.tablePosition.y;
				goingShopStep ++;
				enableFrameAnimation = false;
			}

			TF.localPosition = FarmManager.GetRealPosition(newX, newY, 0);
			break;
		case 1:
			animatorEnable = true;
			animator.Add("GoingShopStep1",
			             3.0f,
			             0,0,0, Animator.Animation.Empty,null,null,null,
			             () => {
				if(walkDirection == 1) {
					walkDirection = 3;
				} else if(walkDirection == 2) {
					walkDirection = 4;
				} else if(walkDirection == 3) {
					walkDirection = 1;
				} else if(walkDirection == 4) {
					walkDirection = 2;
				}

				goingShopContoller.BuyItem();
				enableFrameAnimation = true;
				ResetAnimation();
				goingShopStep ++;
				animatorEnable = false;
			});

			goingShopStep++;
			break;
		case 2:
			break;
		case 3:
			moveX = walkSpeed * selfDeltaTime;
			
			if(walkDirection == 2 || walkDirection == 3) {
				newX = TF.localPosition.x + moveX;
			} else {
				newX = TF.localPosition.x - moveX;
			}
			
			if(walkDirection == 1 || walkDirection == 2) {
				newY = TF.localPosition.y + moveX * goingShopMoveYRatio;
			} else {
				newY = TF.localPosition.y - moveX * goingShopMoveYRatio;
			}

			if(((walkDirection == 2 || walkDirection == 3) && newX >= goingShopContoller.realShopData.entrancePositionX) ||
			   ((walkDirection == 1 || walkDirection == 4) && newX <= goingShopContoller.realShopData.entrancePositionX)) {
				walkDirection = toCorner.realNextCornerDirection;
				ResetAnimation();
				goingShopFlag = false;
				goingShopStep ++;
			}


			goingShopContoller.BuyerLeave();
			TF.localPosition = FarmManager.GetRealPosition(newX, newY, 0);
			break;
		}
	}

	/// <summary>
	/// Shows frame 1 of direction 4 for the given cat data, apart from the pool and walking state.
	/// It finds CatImage itself, so InstanceInitialize is not required.
	/// </summary>
	public void ShopMode(WalkCatSetting.RealWalkCatData realData) {
		Sprite[] cachedSprites = com.dornetro.unityLibraries.L2.Asset.LoadAllSprite(realData.imageTextureName);
		
		foreach(Sprite cachedSprite in cachedSprites) {
			spriteCache[cachedSprite.name] = cachedSprite;
		}

		transform.Find ("CatImage").GetComponent<SpriteRenderer>().sprite = spriteCache [realData.imageFileName + "_4_1"];
	}
}
