/*
 * Drives the farm's train through one visit: it appears at a start point, waits, rolls toward the
 * station, brakes, stays until clicked, then accelerates off and hides. Awake builds the train
 * image for the user's train level and caches its parts. TrainCome, TrainComeHalfStart or
 * TrainInField begin a visit. Update advances the state machine on skipped frames, using delta
 * time summed across the skipped frames. ClickTrain pays out gold and food at most once per reward
 * period and sends the train away. The brake and departure motions run as callbacks of the shared
 * animator, which Update ticks every frame.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using System.Collections.Generic;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class TrainController : MonoBehaviour {

	//================================================================================
	//　ステータス
	//================================================================================

	public const int trainCycleSecond = 5 * 60;
	/// <summary>
	/// Visit states in order; Update, ClickTrain and the animator callbacks move between them, and
	/// Absence is both the idle state and the end of a visit.
	/// </summary>
	public enum MoveStatus
	{
		Absence			= 0,
		WaitAttendant	= 1,
		MoveToStation	= 2,
		Stopping		= 3,
		Stay			= 4,
		MoveToLeave		= 5,
	}

	/// <summary>
	/// True only while no train is on the field.
	/// </summary>
	public bool isWalkCatCrossing		{ get{if(moveStatus == MoveStatus.Absence){return true;}else{return false;} } }

	//================================================================================
	//　固有情報
	//================================================================================

	const float waitAttendantWait_Setting 	= 15.0f;
	
	/// <summary>
	/// Ticked every frame in Update and used for the brake, departure, harvest and delayed-sound
	/// animations; entries added under the same name, such as the two "Stopping" entries, are
	/// queued one after the other.
	/// </summary>
	Animator animator						= new Animator();
	/// <summary>
	/// Unconverted field coordinates; each use passes them through FarmManager.GetRealPosition at
	/// depth -15.
	/// </summary>
	Vector2 startPosition					= new Vector2(-2380,3214);
	Vector2 stationPosition					= new Vector2(1670,1180);
	Vector2 endPosition						= new Vector2(4603,-295);
	float autoMessageWait					= 0;
	/// <summary>
	/// Seconds between automatic comments while the train is approaching, braking or staying.
	/// </summary>
	float autoMessageWaitCycle				= 5.0f;

	//================================================================================
	//	キャッシュ
	//================================================================================

	GameObject 				GO;
	Transform				TF;
	Transform				trainTF;
	float					moveYRatio;
	/// <summary>
	/// Shared by all train instances and filled outside this class; each visit-changing method
	/// calls every entry, so both slots must hold a controller before a visit starts.
	/// </summary>
	public static AttendantCatController[]	attendantCatController = new AttendantCatController[2];

	public MoveStatus		moveStatus;
	float					waitAttendantWait;

	/// <summary>
	/// Shaking sub-parts of the train image and their rest positions, index-matched; GataGata
	/// offsets from the rest positions and StopAtStation restores them.
	/// </summary>
	Transform[]				gatagataTF;
	Vector3[]				gatagataTFBase;
	GameObject 				smokeBaseGO;
	Transform				smokeBaseTF;
	Transform				smokeBaseParent;
	Transform				smokeParent;

	List<Transform>				baggageTF;
	List<SpriteRenderer>		baggageSprite;
	/// <summary>
	/// Maps each baggage transform to its original parent, so ClickTrain can move it under the
	/// train root to read its position and then put it back. The gold and bag lists hold the same
	/// transforms as baggageTF, so every lookup finds a key.
	/// </summary>
	Dictionary<Transform,Transform>	baggageParent;

	List<Transform>				carrierGoldTF;
	List<SpriteRenderer>		carrierGoldSprite;
	Dictionary<Transform,Transform>	carrierGoldParent;

	List<Transform>				carrierFukuroTF;
	List<SpriteRenderer>		carrierFukuroSprite;
	Dictionary<Transform,Transform>	carrierFukuroParent;

	/// <summary>
	/// Set by a click; if the click comes before the train reaches the station, StopAtStation sends
	/// it away at once instead of staying.
	/// </summary>
	bool					itemGot;

	/// <summary>
	/// Zero means the user has no train: Awake stops before caching anything, and Initialize,
	/// Update and the other guarded methods return immediately.
	/// </summary>
	int						trainLevel;
	GameObject				trainImageGO;
	Transform				trainImageTF;

	int						wheelCount;
	SpriteManager spriteManager;
	SpriteRenderer[]	wheelSR;
	/// <summary>
	/// Current wheel sprite frame (1 to 3) for each wheel in wheelSR.
	/// </summary>
	int[]				wheelStatus;

	/// <summary>
	/// X position at the last wheel-frame change; the -5000 start makes the first moving update
	/// advance the wheels.
	/// </summary>
	float		beforTrainX;
	Vector3		newMoveXVector;
	Vector3		newMoveXYVector;


	//================================================================================
	//	Awake
	//================================================================================

	
	public void Awake()
	{
		trainLevel = UserData.Farm_GetTrainLevel();
		if(trainLevel == 0){return;}


		TF						= transform;
		GO						= gameObject;
		trainTF					= TF.Find("TrainImage");

		// Removes an earlier train image so that only the one for the current level is shown.
		if(TF.Find("TrainImage").childCount != 0)
		{
			Destroy(TF.Find("TrainImage").GetChild(0).gameObject);
		}
		trainImageGO			= Instantiate(Asset.Load("Train" + trainLevel + "Image", typeof(GameObject)) as GameObject) as GameObject;
		trainImageTF			= trainImageGO.transform;
		trainImageTF.parent		= TF.Find("TrainImage");
		trainImageTF.localScale	= new Vector3(1,1,1);
		// Copies the prefab's own local offset, because reparenting the instance does not keep
		// that offset.
		trainImageTF.localPosition = (Asset.Load("Train" + trainLevel + "Image", typeof(GameObject)) as GameObject).transform.localPosition;

		spriteManager			= (Asset.Load("Train" + trainLevel + "Sprite_Prefab", typeof(GameObject)) as GameObject).GetComponent<SpriteManager>();
		moveStatus				= MoveStatus.Absence;

		GO.SetActive(false);

		// Collects GataGata_1 to GataGata_5 and skips any the level's image lacks, so the shake
		// arrays only ever hold parts that exist.
		List<Transform>	gataGataList = new List<Transform>();
		Transform		gatagataOneTF;
		for(int gatagatacnt  = 1; gatagatacnt <= 5 ; gatagatacnt++)
		{
			gatagataOneTF = trainImageTF.Find("GataGata_" + gatagatacnt);
			if(gatagataOneTF == null){continue;}
			gataGataList.Add(gatagataOneTF);
		}
		gatagataTF				= gataGataList.ToArray();
		gatagataTFBase			= new Vector3[gatagataTF.Length];
		for(int gatagatacnt = 0; gatagatacnt < gatagataTF.Length ; gatagatacnt++)
		{
			gatagataTFBase[gatagatacnt]	= gatagataTF[gatagatacnt].localPosition;
		}

		gatagataWait			= new float[gatagataTF.Length];

		smokeBaseTF				= trainImageTF.Find("SmakeBase");
		smokeBaseGO				= smokeBaseTF.gameObject;
		smokeBaseGO.SetActive(false);
		smokeBaseParent			= smokeBaseGO.transform.parent;

		smokeParent				= TF.Find("SmokeParent");

		baggageTF				= new List<Transform>();
		baggageSprite			= new List<SpriteRenderer>();
		carrierGoldTF			= new List<Transform>();
		carrierGoldSprite		= new List<SpriteRenderer>();
		carrierFukuroTF			= new List<Transform>();
		carrierFukuroSprite		= new List<SpriteRenderer>();
		// Level 3 has a third carrier (Carrier3 under GataGata_2), so it gets three gold and three
		// bag entries; every other level gets two of each.
		if(trainLevel != 3)
		{
			baggageTF.Add(					trainImageTF.Find("GataGata_2/Carrier1/Gold")			);
			baggageTF.Add(					trainImageTF.Find("GataGata_3/Carrier2/Gold")			);
			baggageTF.Add(					trainImageTF.Find("GataGata_2/Carrier1/Bag2")			);
			baggageTF.Add(					trainImageTF.Find("GataGata_3/Carrier2/Bag2")			);
			baggageSprite.Add(	trainImageTF.Find("GataGata_2/Carrier1/Gold").GetComponent<SpriteRenderer>()		);
			baggageSprite.Add(	trainImageTF.Find("GataGata_3/Carrier2/Gold").GetComponent<SpriteRenderer>()		);
			baggageSprite.Add(	trainImageTF.Find("GataGata_2/Carrier1/Bag2").GetComponent<SpriteRenderer>()		);
			baggageSprite.Add(	trainImageTF.Find("GataGata_3/Carrier2/Bag2").GetComponent<SpriteRenderer>()		);

			carrierGoldTF.Add(					trainImageTF.Find("GataGata_2/Carrier1/Gold")									);
			carrierGoldTF.Add(					trainImageTF.Find("GataGata_3/Carrier2/Gold")									);
			carrierFukuroTF.Add(					trainImageTF.Find("GataGata_2/Carrier1/Bag2")									);
			carrierFukuroTF.Add(					trainImageTF.Find("GataGata_3/Carrier2/Bag2")									);
			carrierGoldSprite.Add(	trainImageTF.Find("GataGata_2/Carrier1/Gold").GetComponent<SpriteRenderer>()		);
			carrierGoldSprite.Add(	trainImageTF.Find("GataGata_3/Carrier2/Gold").GetComponent<SpriteRenderer>()		);
			carrierFukuroSprite.Add(	trainImageTF.Find("GataGata_2/Carrier1/Bag2").GetComponent<SpriteRenderer>()	);
			carrierFukuroSprite.Add(	trainImageTF.Find("GataGata_3/Carrier2/Bag2").GetComponent<SpriteRenderer>()	);
		}
		else
		{
			baggageTF.Add(					trainImageTF.Find("GataGata_2/Carrier1/Gold")			);
			baggageTF.Add(					trainImageTF.Find("GataGata_2/Carrier3/Gold")			);
			baggageTF.Add(					trainImageTF.Find("GataGata_3/Carrier2/Gold")			);
			baggageTF.Add(					trainImageTF.Find("GataGata_2/Carrier1/Bag2")			);
			baggageTF.Add(					trainImageTF.Find("GataGata_2/Carrier3/Bag2")			);
			baggageTF.Add(					trainImageTF.Find("GataGata_3/Carrier2/Bag2")			);
			baggageSprite.Add(	trainImageTF.Find("GataGata_2/Carrier1/Gold").GetComponent<SpriteRenderer>()		);
			baggageSprite.Add(	trainImageTF.Find("GataGata_2/Carrier3/Gold").GetComponent<SpriteRenderer>()		);
			baggageSprite.Add(	trainImageTF.Find("GataGata_3/Carrier2/Gold").GetComponent<SpriteRenderer>()		);
			baggageSprite.Add(	trainImageTF.Find("GataGata_2/Carrier1/Bag2").GetComponent<SpriteRenderer>()		);
			baggageSprite.Add(	trainImageTF.Find("GataGata_2/Carrier3/Bag2").GetComponent<SpriteRenderer>()		);
			baggageSprite.Add(	trainImageTF.Find("GataGata_3/Carrier2/Bag2").GetComponent<SpriteRenderer>()		);
			
			carrierGoldTF.Add(					trainImageTF.Find("GataGata_2/Carrier1/Gold")									);
			carrierGoldTF.Add(					trainImageTF.Find("GataGata_2/Carrier3/Gold")									);
			carrierGoldTF.Add(					trainImageTF.Find("GataGata_3/Carrier2/Gold")									);
			carrierFukuroTF.Add(					trainImageTF.Find("GataGata_2/Carrier1/Bag2")									);
			carrierFukuroTF.Add(					trainImageTF.Find("GataGata_2/Carrier3/Bag2")									);
			carrierFukuroTF.Add(					trainImageTF.Find("GataGata_3/Carrier2/Bag2")									);
			carrierGoldSprite.Add(	trainImageTF.Find("GataGata_2/Carrier1/Gold").GetComponent<SpriteRenderer>()		);
			carrierGoldSprite.Add(	trainImageTF.Find("GataGata_2/Carrier3/Gold").GetComponent<SpriteRenderer>()		);
			carrierGoldSprite.Add(	trainImageTF.Find("GataGata_3/Carrier2/Gold").GetComponent<SpriteRenderer>()		);
			carrierFukuroSprite.Add(	trainImageTF.Find("GataGata_2/Carrier1/Bag2").GetComponent<SpriteRenderer>()	);
			carrierFukuroSprite.Add(	trainImageTF.Find("GataGata_2/Carrier3/Bag2").GetComponent<SpriteRenderer>()	);
			carrierFukuroSprite.Add(	trainImageTF.Find("GataGata_3/Carrier2/Bag2").GetComponent<SpriteRenderer>()	);
		}


		baggageParent			= new Dictionary<Transform,Transform>();
		foreach(Transform thisTF in baggageTF)
		{
			baggageParent[thisTF] = thisTF.parent;
		}


		wheelCount				= 0;
		// Level 1 has 4 wheels, level 2 has 5, and any other level has 10, matching the
		// Wheel_1..Wheel_n children the loop looks up.
		if(trainLevel == 1){wheelCount = 4;}
		else if(trainLevel == 2){wheelCount = 5;}
		else{wheelCount = 10;}
		wheelSR					= new SpriteRenderer[wheelCount];
		wheelStatus				= new int[wheelCount];
		for(int wheelcnt = 0 ; wheelcnt < wheelCount ; wheelcnt++)
		{
			wheelSR[wheelcnt]	= trainImageTF.Find("Wheel_" + (wheelcnt+1)).GetComponent<SpriteRenderer>();
			// Staggers the starting frames so neighbouring wheels differ: wheels 1, 2, 3, 4 start
			// at frames 2, 3, 1, 2.
			wheelStatus[wheelcnt] = (wheelcnt + 1) % 3 + 1;
			wheelSR[wheelcnt].sprite	= spriteManager.GetSprite("wheel_" + wheelStatus[wheelcnt]);
		}

		beforTrainX				= -5000;

		autoMessageWait			= autoMessageWaitCycle;
	}

	//================================================================================
	//	Initialize
	//================================================================================
	
	public void Initialize()
	{
		if(trainLevel == 0){return;}
		// A drag on the train's click target scrolls the farm view, and a tap calls ClickTrain.
		trainImageTF.Find("ClickTarget").gameObject.AddComponent<UIDragScrollView>().scrollView = Layout_Farm.uIDragScrollView.scrollView;
		trainImageTF.Find("ClickTarget").GetComponent<ClickTargetController>().onClickAction = delegate(){
			ClickTrain();
		};
	}

	//================================================================================
	//	Update
	//================================================================================

	void Update ()
	{
		if(trainLevel == 0){return;}

		animator.Update(UnityEngine.Time.time);
		// Sums time over skipped frames so that movement, timers and shake speeds stay per-second;
		// it is reset at the end of each processed update.
		selfDeltaTime += UnityEngine.Time.deltaTime;

		// On screen, with cycle 1, every second frame is processed; off screen, with cycle 40,
		// only every 41st frame is.
		if(FarmManager.IsInScreen(trainTF.localPosition.x,trainTF.localPosition.y,3))
		{
			frameSkipCountCycle = 1;
		}
		else
		{
			frameSkipCountCycle = 40;
		}

		// フレームスキップ
		frameSkipCount++;
		if(frameSkipCount <= frameSkipCountCycle){return;}
		frameSkipCount = 0;

		// 必要な移動以外は行わない
		if(moveStatus == MoveStatus.WaitAttendant)
		{
			// The state checks below are separate ifs, so the update in which the wait runs out
			// also makes the first move toward the station.
			waitAttendantWait -= selfDeltaTime;
			if(waitAttendantWait < 0){
				moveStatus = MoveStatus.MoveToStation;
				Sound.PlaySEAutoChannel(Asset.Load("SE_0006_take03_", typeof(AudioClip)) as AudioClip , 0.6f);
			}
		}
		if(moveStatus == MoveStatus.MoveToStation){
			MoveToStation();
		}
		if(moveStatus != MoveStatus.Stay && moveStatus != MoveStatus.Absence)
		{
			GataGata();
			Smoke();

			// The wheels advance one frame, 3 to 2 to 1 and back to 3, each time the train has
			// moved more than 22 units in x since the last change.
			if( trainTF.localPosition.x - beforTrainX > 22.0f )
			{
				for(int wheelcnt = 0 ; wheelcnt < wheelCount ; wheelcnt++)
				{
					wheelStatus[wheelcnt]--;
					if(wheelStatus[wheelcnt] < 1){
						wheelStatus[wheelcnt] = 3;
					}
					wheelSR[wheelcnt].sprite	= spriteManager.GetSprite("wheel_" + wheelStatus[wheelcnt]);
				}
				beforTrainX = trainTF.localPosition.x;
			}
		}

		// Every 5 s of accumulated time during the approach, braking or stay, a comment is posted;
		// the reset to the full cycle drops any overshoot.
		if(moveStatus == MoveStatus.MoveToStation || moveStatus == MoveStatus.Stopping || moveStatus == MoveStatus.Stay)
		{
			autoMessageWait -= selfDeltaTime;
			if(autoMessageWait < 0)
			{
				autoMessageWait = autoMessageWaitCycle;
				NiconicoCommentController.SetNewComment(1);
			}
		}

		//　チュートリアル指矢印
		if(fingerOn == false && moveStatus == MoveStatus.Stay && UserData.IsTutorialViewed("trainFingerOut") == false)
		{
			// Shows the tutorial arrow once per instance, and only while the train stays and the
			// user has not yet tapped it there.
			L2_LayoutController.GetLayout("Layout_Farm").Show("Scroll/Sizer/TutorialFinger/Train");
			fingerOn = true;
		}

		// Clears the accumulated time only on processed frames, so skipped frames keep adding to
		// it.
		selfDeltaTime = 0;
	}


	//================================================================================
	//	電車クリック時の処理
	//================================================================================

	bool	fingerOn;

	/// <summary>
	/// Accepts taps only while the train approaches, brakes or stays. Gold and food are paid out
	/// only if more than trainCycleSecond (300 s) have passed since the stored restart time. A tap
	/// while staying starts the departure; a tap during the approach sets itemGot, so StopAtStation
	/// sends the train away on arrival.
	/// </summary>
	void ClickTrain()
	{
		if( moveStatus == MoveStatus.Absence ||moveStatus == MoveStatus.WaitAttendant || moveStatus == MoveStatus.MoveToLeave ){return;}
		if(moveStatus == MoveStatus.MoveToStation || moveStatus == MoveStatus.Stay){
			UserData.SetTutorialViewed("trainFingerOut",true);
		}
		UserData.SetBottomMenuOpen(true);

		Sound.PlaySEAutoChannel(Asset.Load("SE_WildBill_3Harvest", typeof(AudioClip)) as AudioClip,1f);
		gotItemList = new List<int>();
		getFoodCountStart = UserData.foodCount;
		itemGot = true;

		// The restart time is reset only when a reward is paid, so taps within 300 s of the last
		// payout play the effects but give nothing.
		if( LGS.Time.GetUnixTime() > UserData.Farm_GetTrainRestartTime() + trainCycleSecond )
		{
			long coin = Property.TrainGetGold();
			UserData.UpGoldCount(coin);
			UserData.UpGoldLogCount("Train",coin);
			Dictionary<int,int> food = Property.TrainGetItem();
			foreach(KeyValuePair<int, int> thisItem in food)
			{
				UserData.UpFoodItemCount(thisItem.Key, thisItem.Value);
				gotItemList.Add(thisItem.Key);
				flyingFoodCount		+= thisItem.Value;
				getFoodCount		+= thisItem.Value;
			}
			UserData.Farm_SetTrainRestartTime( LGS.Time.GetUnixTime() );

			int carrierCnt;

			carrierCnt = 0;
			foreach(Transform thisAttachTF in carrierGoldTF)
			{
				carrierCnt++;

				thisAttachTF.parent = TF;
				// Splits the flying coins and the gold evenly over the carriers using integer
				// division. On level 3 the first carrier gets one extra gold, so 100 gold is shown
				// as 34 + 33 + 33.
				Layout_Farm.flyingCoinController.SetNewCoinsWithCoinGroupId(
					FarmSetting.trainFlyingCoinCount[trainLevel] / carrierGoldTF.Count,
					coin / carrierGoldTF.Count + (trainLevel == 3 && carrierCnt == 1 ? 1 : 0),
					FarmManager.GetScreenPosition(
						thisAttachTF.localPosition.x,
						thisAttachTF.localPosition.y
					),
					false
				);
				// Restores the parent saved in Awake; the move under TF only let the carrier's
				// position be read in root-local space for the screen conversion.
				thisAttachTF.parent = baggageParent[thisAttachTF];
			}
		}
		if(gotItemList.Count != 0)
		{
			// Caps the flying food icons at 50, however much food was granted.
			if(flyingFoodCount > 50)
			{
				flyingFoodCount = 50;
			}

			// The first icon starts from the first bag and carries the callback that animates the
			// meat counter from its value before the tap to the current one; the rest use a
			// callback that passes zeros.
			carrierFukuroTF[0].parent = TF;
			Layout_Farm.flyingFoodController.SetNewStart(
				FarmManager.GetScreenPosition(
					carrierFukuroTF[0].localPosition.x,
					carrierFukuroTF[0].localPosition.y
				),
				gotItemList[Random.Range(0,gotItemList.Count)],
				Random.Range(0f,0.4f),
				delegate(){
					GlobalLayoutController.MeatIconPoyon(getFoodCountStart, UserData.foodCount);
				}
			);
			carrierFukuroTF[0].parent = baggageParent[carrierFukuroTF[0]];
			flyingFoodCount--;
			foreach(Transform thisAttachTF in carrierFukuroTF)
			{
				thisAttachTF.parent = TF;
				// The remaining icons are split evenly across the bags by integer division: 50
				// icons leave 49, so two bags emit 24 each, 49 in total, and three bags emit 16
				// each, 49 in total.
				for(int flyingFood = 1 ; flyingFood <= flyingFoodCount / carrierFukuroTF.Count; flyingFood++)
				{
					Layout_Farm.flyingFoodController.SetNewStart(
						FarmManager.GetScreenPosition(
							thisAttachTF.localPosition.x,
							thisAttachTF.localPosition.y
						),
						gotItemList[Random.Range(0,gotItemList.Count)],
						Random.Range(0f,0.3f),
						delegate(){
							GlobalLayoutController.MeatIconPoyon(0, 0);
						}
					);
				}
				thisAttachTF.parent = baggageParent[thisAttachTF];
			}
		}

		// Only a staying train starts leaving here; a tap during the approach or the brake leaves
		// it to StopAtStation via itemGot. The departure sound is delayed by 0.8 s.
		if(moveStatus == MoveStatus.Stay)
		{
			MoveLeave();
			foreach(AttendantCatController thisCatCont in attendantCatController)
			{
				thisCatCont.Leave();
			}
			animator.Add("SE_Wait",0.8f, 0, 0, 1, Animator.Animation.Empty, ()=>{}, ()=>{},(float r)=>{},()=>{
				Sound.PlaySEAutoChannel(Asset.Load("SE_0006_take03_", typeof(AudioClip)) as AudioClip , 0.6f);
			});
		}
		UserData.Farm_SetTrainInField(false);
		// The fade and enlarge of the cargo play only on the first tap of a visit; TrainCome
		// clears this flag.
		if(trainTapFlag){return;}
		// Over 0.4 s the gold and bag sprites fade out while growing to 1.7 times their size;
		// SetCarrierImage restores both at the next visit.
		animator.Add("HarvestAlpha", 0.4f, 0, 1, 0, Animator.Animation.Linear, null, null, (float r)=>{
			foreach(SpriteRenderer thisSprite in carrierGoldSprite)
			{
				thisSprite.color = new Color(1, 1,1, r);
			}
			foreach(SpriteRenderer thisSprite in carrierFukuroSprite)
			{
				thisSprite.color = new Color(1, 1,1, r);
			}
		}, null);
		animator.Add("Harvest", 0.4f, 0, 0, 1, Animator.Animation.Linear, null, null, (float r)=>{
			foreach(Transform thisTransform in carrierGoldTF)
			{
				thisTransform.localScale = new Vector3(
					1 + r * 0.7f,
					1 + r * 0.7f,
					1 + r * 0.7f);
			}
			foreach(Transform thisTransform in carrierFukuroTF)
			{
				thisTransform.localScale = new Vector3(
					1 + r * 0.7f,
					1 + r * 0.7f,
					1 + r * 0.7f);
			}
		}, null);
		trainTapFlag = true;
	}
	bool	trainTapFlag;

	int		flyingFoodCount;




	/// <summary>
	/// Starts a full visit from Absence only: the attendants are set up, the train is placed at the
	/// start point, and it waits 15 s before moving.
	/// </summary>
	public void TrainCome()
	{
		if(moveStatus != MoveStatus.Absence){return;}
		waitAttendantWait		= waitAttendantWait_Setting;
		moveStatus 				= MoveStatus.WaitAttendant;
		foreach(AttendantCatController thisCatCont in attendantCatController)
		{
			thisCatCont.SetStart();
		}
		trainTF.localPosition	= FarmManager.GetRealPosition(startPosition.x, startPosition.y, -15);
		beforTrainX				= trainTF.localPosition.x;
		// Slope of the straight track from the start to the station, so that each x step also
		// moves y along the track.
		moveYRatio				= (trainTF.localPosition.y - stationPosition.y) / (trainTF.localPosition.x - stationPosition.x);

		UserData.Farm_SetTrainInField(true);
		trainTapFlag			= false;
		itemGot					= false;
		SetCarrierImage(17.0f);

		GO.SetActive(true);
	}
	/// <summary>
	/// Places the train directly at the station in the Stay state without animation, with the
	/// attendants already there.
	/// </summary>
	public void TrainInField()
	{
		itemGot					= false;
		SetCarrierImage(0);
		trainTF.localPosition	= FarmManager.GetRealPosition(stationPosition.x, stationPosition.y, -15);
		beforTrainX				= trainTF.localPosition.x;

		GO.SetActive(true);
		foreach(AttendantCatController thisCatCont in attendantCatController)
		{
			thisCatCont.DirectField();
		}
		StopAtStation();
	}
	/// <summary>
	/// Like TrainCome, but with the attendants started half way and a negative wait, so the first
	/// processed update sends the train moving.
	/// </summary>
	public void TrainComeHalfStart()
	{
		if(moveStatus != MoveStatus.Absence){return;}
		waitAttendantWait		= - 4;
		moveStatus 				= MoveStatus.WaitAttendant;
		foreach(AttendantCatController thisCatCont in attendantCatController)
		{
			thisCatCont.HalfStart();
		}
		trainTF.localPosition	= FarmManager.GetRealPosition(startPosition.x, startPosition.y, -15);
		beforTrainX				= trainTF.localPosition.x;
		moveYRatio				= (trainTF.localPosition.y - stationPosition.y) / (trainTF.localPosition.x - stationPosition.x);

		UserData.Farm_SetTrainInField(true);
		itemGot					= false;
		SetCarrierImage(2f);

		GO.SetActive(true);
	}

	/// <summary>
	/// Resets the cargo for a new visit: bags are shown only if there are train items to give, gold
	/// is always shown, and scale, position and alpha are cleared after an earlier harvest
	/// animation. The argument is the delay before the first comment.
	/// </summary>
	void SetCarrierImage(float commentWait)
	{
		if(Property.TrainGetItem().Count == 0)
		{
			foreach(SpriteRenderer thisSprite in carrierFukuroSprite)
			{
				thisSprite.gameObject.SetActive(false);
			}
		}
		else
		{
			foreach(SpriteRenderer thisSprite in carrierFukuroSprite)
			{
				thisSprite.sprite = spriteManager.GetSprite("Bag2");
				thisSprite.gameObject.SetActive(true);
			}
		}

		foreach(SpriteRenderer thisSprite in carrierGoldSprite)
		{
			thisSprite.gameObject.SetActive(true);
		}
		NiconicoCommentController.SetNewComment(1,commentWait);
		foreach(Transform thisSprite in baggageTF)
		{
			thisSprite.localScale = new Vector3(1,1,1);
			thisSprite.localPosition = new Vector3(0,0,thisSprite.localPosition.z);
		}
		foreach(SpriteRenderer thisSprite in baggageSprite)
		{
			thisSprite.color = new Color(1,1,1,1);
		}
	}
	/// <summary>
	/// Called once per processed update while approaching, at 300 units per second of accumulated
	/// time; for example, 0.033 s moves 9.9 units in x, and y follows by the slope.
	/// </summary>
	void MoveToStation()
	{
		// While more than 500 units short of the station in x, the train moves at constant speed;
		// once closer, braking takes over.
		if(stationPosition.x - trainTF.localPosition.x > 500)
		{
			moveX						= 300 * selfDeltaTime;
		}
		else
		{
			// Braking eases over 3 s from the current point by the remaining x distance, with y
			// following the slope; a second queued 1 s entry then calls StopAtStation.
			moveStatus					= MoveStatus.Stopping;
			brakeingPosition			= trainTF.localPosition;

			animator.Add("Stopping", 3, 0,0,stationPosition.x - brakeingPosition.x, Animator.Animation.QuadraticOut, null, null, (float r)=>{
				trainTF.localPosition	= FarmManager.GetRealPosition(brakeingPosition.x + r, brakeingPosition.y + r * moveYRatio, -15);
			}, null);
			animator.Add("Stopping", 1, 0,0,0, Animator.Animation.Empty, null, null, null, ()=>{
				StopAtStation();
			});
			return;
		}


		newX			= trainTF.localPosition.x + moveX;
		newY			= trainTF.localPosition.y + moveX * moveYRatio;
		trainTF.localPosition = FarmManager.GetRealPosition(newX, newY, -15);
	}
	float	moveX;
	float	newX;
	float	newY;
	Vector3	brakeingPosition;





	/// <summary>
	/// Stops the shaking by restoring every part's rest position. If a tap already came during the
	/// approach, the train leaves right away with its sound.
	/// </summary>
	void StopAtStation()
	{


		moveStatus					= MoveStatus.Stay;

		for(int gatagatacnt = 0; gatagatacnt < gatagataTF.Length ; gatagatacnt++)
		{
			gatagataTF[gatagatacnt].localPosition	= gatagataTFBase[gatagatacnt];
		}
		if(itemGot)
		{
			MoveLeave();
			foreach(AttendantCatController thisCatCont in attendantCatController)
			{
				thisCatCont.Leave();
			}
			Sound.PlaySEAutoChannel(Asset.Load("SE_0006_take03_", typeof(AudioClip)) as AudioClip , 0.6f);

		}
	}

	/// <summary>
	/// Switches the slope to the station-to-end track, (1180 + 295) / (1670 - 4603), about -0.503,
	/// then waits 1 s and eases away over 15 s. On completion the train returns to Absence and its
	/// object is deactivated.
	/// </summary>
	void MoveLeave()
	{
		moveYRatio					= (stationPosition.y - endPosition.y) / (stationPosition.x - endPosition.x);
		moveStatus					= MoveStatus.MoveToLeave;
		animator.Add("MoveStart", 1, 0,0,0, Animator.Animation.Empty, null, null, null, null);
		animator.Add("MoveStart", waitAttendantWait_Setting, 0,0,endPosition.x - startingPosition.x, Animator.Animation.QuadraticIn, null, null, (float r)=>{
			trainTF.localPosition	= FarmManager.GetRealPosition(stationPosition.x + r, stationPosition.y + r * moveYRatio, -15);
		}, delegate(){
			moveStatus				= MoveStatus.Absence;
			GO.SetActive(false);
		});

	}
	Vector3	startingPosition;


	float[]				gatagataWait;
	/// <summary>
	/// Each part moves to a new random height of 0 to 9 units above its rest position every 0.1 s,
	/// with its own timer.
	/// </summary>
	void GataGata()
	{
		for(int gatagatacnt = 0; gatagatacnt < gatagataTF.Length ; gatagatacnt++)
		{
			gatagataWait[gatagatacnt] -= selfDeltaTime ;
			if(gatagataWait[gatagatacnt] > 0){continue;}
			gatagataWait[gatagatacnt] = 0.1f;
			gatagataTF[gatagatacnt].localPosition	= new Vector3(gatagataTFBase[gatagatacnt].x, gatagataTFBase[gatagatacnt].y + Random.Range(0,10) , gatagataTFBase[gatagatacnt].z);
		}
	}
	float		smokeWait;
	/// <summary>
	/// Spawns a puff every 0.3 s of accumulated time.
	/// </summary>
	void Smoke()
	{
		smokeWait -= selfDeltaTime;
		if(smokeWait > 0){return;}
		smokeWait = 0.3f;

		// The clone is first placed under the template's parent so it takes the template's local
		// placement, then moved under smokeParent; Unity keeps its world position there, so the
		// puff stays behind as the train moves.
		GameObject		smokeBaseInstant = Instantiate(smokeBaseGO) as GameObject;
		newSmokeTF					= smokeBaseInstant.transform;
		newSmokeTF.parent			= smokeBaseParent;
		newSmokeTF.localScale		= smokeBaseTF.localScale;
		newSmokeTF.localPosition	= smokeBaseTF.localPosition;
		newSmokeTF.parent			= smokeParent;
		smokeBaseInstant.GetComponent<TrainSmokeAnimation>().SmokeStart();
	}
	Transform		newSmokeTF;

	float selfDeltaTime;

	int frameSkipCount;
	int frameSkipCountCycle;
	List<int> gotItemList;
	int getFoodCountStart;
	int getFoodCount;
}
