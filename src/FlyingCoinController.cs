/*
 * Pools coin sprites that fly from a start point to a shared landing point, with a sideways sway,
 * a bob, a six-frame spin and a random start delay. One component acts as the template. Its
 * Initialize hides it and clones it into a fixed pool under the sibling "CoinParent", and each
 * clone caches its own parts in InstanceInitialize. The SetNew* methods hand each coin to an
 * inactive clone, or else to the clone with the earliest startTime, through SetStart. Each clone's
 * Update then waits out its delay via the animator, flies until its time runs out, reports arrival
 * through its finish action and deactivates itself.
 */
using UnityEngine;
using com.dornetro.unityLibraries;
using static com.dornetro.unityLibraries.L2;
using System;
using System.Collections.Generic;

/// <summary>
/// The same class plays two roles: the template owns the pool and static settings, while each clone
/// holds the per-flight state below.
/// </summary>
public class FlyingCoinController : MonoBehaviour {

	/// <summary>
	/// Per-instance animator used only to time the start delay; SetStart clears it before queuing a
	/// new wait, so a reused clone drops any pending delay.
	/// </summary>
	private L2.Animator animator = new L2.Animator();

	// スプライトキャッシュ用
	private static Dictionary<int, Sprite> spriteCache;

	// 着地地点
	public static Vector3 globalTargetPosition;

	// 最大可能発行数
	private int maxInstanceCount;

	// 基準となるオブジェクト
	private Transform baseTransform;
	private GameObject baseObject;
	private Transform parentTransform;

	/// <summary>
	/// Pool of clones, built only on the template; clones leave it null.
	/// </summary>
	private FlyingCoinController[] instances;

	// 初期化済みフラグ
	private bool initialized = false;

	// いま一番古いstartTimeを格納
	private float oldestStartTime;
	private FlyingCoinController oldestStartController;

	// IDオートインクリメント用カウンタ
	private static int coinGroupIdAutoIncrement = 0;

	/// <summary>
	/// Public so the template can test each clone's activeSelf; set by InstanceInitialize, so it is
	/// null on the template.
	/// </summary>
	public GameObject GO;
	private Transform TF;
	private SpriteRenderer imageSprite;

	// 開始時間
	private float startTime;
	// フラグ
	private bool enableAnimation;

	// 最終的な到着地点
	private Vector3 targetPosition;

	// スタート地点
	private Vector3 startPosition;

	// X座標を揺らすためのギャップ
	private float gapX;

	// 左揺れ開始までの時間
	private float gapTime;

	// easingの種類
	private int easingType;

	// コイン到着時の動作
	private Action finishAction;

	// 揺れを上下に適用するか
	private bool rotateFlag;

	// 開始遅延
	private float startWait;

	// 飛行時間
	private float totalAnimationTimeSetting;

	// 全体の飛行アニメーションする時間
	private float totalAnimationTime;

	// 飛行アニメーションが経過した時間
	private float passTime;

	// 座標計算用
	private float x;
	private float y;
	private float gap;


	// 弾んだ振動幅
	private float gapY;
	// 弾んだ振動幅
	private float gapYSetting;

	// フレームアニメーション時間
	private float frameAnimationWait;
	// フレームアニメーション時間
	private float frameAnimationWaitSetting;

	// アニメーションするフレーム
	private int coinAnimationFrame;

	// アニメーションする方向 : 飛行開始時のみに使用
	private int coinAnimationDirection;


	/// <summary>
	/// A later call only overwrites maxInstanceCount and returns; the pool keeps the size it was
	/// built with on the first call.
	/// </summary>
	public void Initialize(int maxCoinCount){
		// 生成する個数をアップデートする
		maxInstanceCount = maxCoinCount;

		// 一度初期化した場合、飛行数だけ変更して終了
		if (initialized) {
			return;
		}
		

		// スプライトキャッシュが無かったら生成
		if(spriteCache == null){
			// Static, so the first controller to initialize fills it for all; keys 1 to 6 match
			// coinAnimationFrame, and Array.Find stores null for a missing name.
			spriteCache = new Dictionary<int, Sprite>();
			Sprite[] allSprites = Asset.LoadAllSprite("CommonSprite");
			spriteCache[1] = Array.Find(allSprites, sprite => sprite.name.Equals("fryingCoin_1"));
			spriteCache[2] = Array.Find(allSprites, sprite => sprite.name.Equals("fryingCoin_2"));
			spriteCache[3] = Array.Find(allSprites, sprite => sprite.name.Equals("fryingCoin_3"));
			spriteCache[4] = Array.Find(allSprites, sprite => sprite.name.Equals("fryingCoin_4"));
			spriteCache[5] = Array.Find(allSprites, sprite => sprite.name.Equals("fryingCoin_5"));
			spriteCache[6] = Array.Find(allSprites, sprite => sprite.name.Equals("fryingCoin_6"));
		}
		
		// ベースGameObject取得
		baseTransform = transform;
		baseObject = baseTransform.gameObject;
		// Requires the template's parent to have a child named "CoinParent".
		parentTransform = transform.parent.Find("CoinParent");
		// 複製元を不可視化
		baseObject.SetActive(false);
		
		instances = new FlyingCoinController[maxInstanceCount];
		for(var i = 0; i < maxInstanceCount; i++){
			// The template is already inactive here, so every clone starts inactive: it counts as
			// free in SetNewStart and its Update does not run until SetStart activates it.
			GameObject temp = Instantiate( baseObject ) as GameObject;
			// 親フォルダを作業場所に指定
			temp.transform.parent = parentTransform;
			// サイズ補正
			temp.transform.localScale = baseTransform.localScale;
			// インスタンス化
			temp.GetComponent<FlyingCoinController>().InstanceInitialize();
			instances[i] = temp.GetComponent<FlyingCoinController>();
		}
		
		initialized = true;

	}


	/// <summary>
	/// 空いている場所にコインを飛ばす
	/// </summary>
	/// <param name="setStartPosition">始点となるワールド座標</param>
	public void SetNewStartAntiFirstWait(Vector3 setStartPosition, Action finishAction){
		// antiFirstWait true makes the coin appear with no random delay.
		SetNewStart(globalTargetPosition, setStartPosition, false, true, coinGroupId: 0, setFinishAction: finishAction);
	}
	public void SetNewStart(Vector3 setStartPosition, Action finishAction = null){
		SetNewStart(globalTargetPosition, setStartPosition, false, false, coinGroupId: 0, setFinishAction: finishAction);
	}

	/// <summary>
	/// 空いている場所にコインを飛ばす
	/// </summary>
	/// <param name="setStartPosition">始点となるワールド座標</param>
	private void SetNewStart(Vector3 setTargetPosition, Vector3 setStartPosition, bool rotateFlag = false, bool antiFirstWait = false, int coinGroupId = 0, Action setFinishAction = null){
		// 上限カウンタ
		oldestStartController = null;
		// -1 is a sentinel; startTime comes from Time.time and is never negative, so the first
		// clone scanned replaces it, and a never-used clone (startTime 0) wins.
		oldestStartTime = -1;
		// 空いている物を探す
		foreach(FlyingCoinController obj in instances) {
			// Example: a full pool with startTimes 5.0, 2.0 and 7.0 leaves the 2.0 clone chosen,
			// and the call below restarts it. The scan stops at the first inactive clone, so only
			// clones before it are compared.
			if(oldestStartTime == -1 || oldestStartTime > obj.startTime){
				oldestStartTime = obj.startTime;
				oldestStartController = obj;
			}
			if(!obj.GO.activeSelf){
				obj.SetStart(setTargetPosition, setStartPosition, setRotateFlag: rotateFlag, antiFirstWait: antiFirstWait, setCoinGroupId: coinGroupId, setFinishAction: setFinishAction);
				return;
			}
		}

		// すでに上限まで表示されている場合は、強制的に古いものを使い回す
		oldestStartController.SetStart(setTargetPosition, setStartPosition, setRotateFlag: rotateFlag, antiFirstWait: antiFirstWait, setCoinGroupId: coinGroupId, setFinishAction: setFinishAction);
	}


	/// <summary>
	/// コインが複数枚自動で飛んでくるエフェクトを追加する！
	/// </summary>
	/// <param name="coinCount">Coin count.</param>
	/// <param name="getGold">Get gold.</param>
	public void SetNewCoinsWithCoinGroupId(int coinCount, long getGold, Vector3 setStartPosition, bool antiFirstWait = false){

		// 通貨を再生成しようぜ
		GlobalLayoutController.antiUpdateHeaderData = true;

		// グループIDを消費
		coinGroupIdAutoIncrement++;
		// グループ問い合わせ
		CoinComboController.AddCoinGroup(
			coinGroupIdAutoIncrement , // IDを渡す
			getGold
		);

		// The copy is captured by the lambda so every arrival reports this call's group id, not
		// the static counter that later calls advance.
		int coinGroupIdAutoIncrement_copy = coinGroupIdAutoIncrement;
		// A coinCount of zero or less starts no coins, but the group is still registered above.
		for(int i = 1; i <= coinCount; i++){

			// スタート
			SetNewStart(
				setTargetPosition: FlyingCoinController.globalTargetPosition , // static
				setStartPosition: setStartPosition,
				rotateFlag: false,
				antiFirstWait: antiFirstWait,
				coinGroupId: coinGroupIdAutoIncrement_copy,
				setFinishAction : ()=>{
					Layout_Farm.coinComboController.ArrivalFlyingCoin(coinGroupIdAutoIncrement_copy);
				}
			);

		}


	}


	/// <summary>
	/// 散らばったコインを回収して飛ばす
	/// </summary>
	public void SetNewCoinsForScatterCoin(long getGold, ScatterCoinController[] scatterCoins, Vector3 parentTFPosition){

		// 通貨を再生成しようぜ
		GlobalLayoutController.antiUpdateHeaderData = true;

		// グループIDを消費
		coinGroupIdAutoIncrement++;
		// グループ問い合わせ
		CoinComboController.AddCoinGroup(
			coinGroupIdAutoIncrement , getGold // IDを渡す
		);

		// セットするグループID
		int coinGroupIdAutoIncrement_copy = coinGroupIdAutoIncrement;

		// コインを飛ばす
		foreach(ScatterCoinController scatterCoin in scatterCoins){
			// Only visible scatter coins are launched; each is hidden once its flying coin starts,
			// so a repeat call skips it.
			if(scatterCoin.GO.activeSelf){

				// コインをスタック
				scatterCoin.HarvestReady();


				// 位置 (固定)
				Vector3 start = FarmManager.GetScreenPosition(
					scatterCoin.TF.localPosition.x + parentTFPosition.x,
					scatterCoin.TF.localPosition.y + parentTFPosition.y
				);

				// スタート
				SetNewStart(
					setTargetPosition: FlyingCoinController.globalTargetPosition,
					setStartPosition: start,
					rotateFlag: false,
					antiFirstWait: false,
					coinGroupId:coinGroupIdAutoIncrement_copy,
					setFinishAction: ()=>{
						Layout_Farm.coinComboController.ArrivalFlyingCoin(coinGroupIdAutoIncrement_copy);
					}
				);
				// 描画を削除
				scatterCoin.GO.SetActive(false);
			}
		}
	}


	/// <summary>
	/// インスタンスを初期化する
	/// </summary>
	public void InstanceInitialize(){

		GO = gameObject;
		TF = transform;

		// Requires a child named "Image" carrying a SpriteRenderer.
		imageSprite = TF.Find("Image").GetComponent<SpriteRenderer>();

	}


	/// <summary>
	/// Resets every per-flight field so a reused clone starts fresh; the coin stays transparent and
	/// frozen until the wait below completes.
	/// </summary>
	public void SetStart(
		Vector3 setTargetPosition,
		Vector3 setStartPosition,
		bool setRotateFlag,
		bool antiFirstWait,
		int setCoinGroupId = 0,
		Action setFinishAction = null
	){

		if(setFinishAction == null){
			// An empty action lets FlyAnimation call finishAction without a null check.
			setFinishAction = ()=>{
				// なんもしない
			};
		}
		// 到着時の動作を設定
		finishAction = setFinishAction;
		// 開始時間を記録
		startTime = Time.time;

		// アニメーション初期化
		animator.AllClear();

		// 設定を反映
		targetPosition = setTargetPosition;
		// Both points are applied as localPosition under CoinParent.
		startPosition = setStartPosition;

		// 位置リセット (ずらしたもの戻す)
		TF.localPosition = startPosition;
		rotateFlag = setRotateFlag;
		coinAnimationFrame = 1; // 描画初期化
		imageSprite.sprite = spriteCache[coinAnimationFrame];
		imageSprite.color = new Color(1, 1, 1, 0); // 初期は見えねぇ
		// easeInQuartか、easeInquadraticを使用するかランダム
		easingType = UnityEngine.Random.Range(0, 2);
		// アニメーション時間設定
		totalAnimationTimeSetting = UnityEngine.Random.Range(1.2f, 1.4f);
		//フラグ設定
		totalAnimationTime = totalAnimationTimeSetting;
		// サイズ初期化
		TF.localScale = new Vector3(1f, 1f, 1f);
		// 揺れ幅
		gapX = UnityEngine.Random.Range(-150, 150);
		// 弾みの振動幅
		gapYSetting = 50;
		// フレームアニメーション時間
		frameAnimationWaitSetting = 0.1f;
		// Gap time is 20 to 40 percent of the flight, e.g. a 1.3 s flight with factor 0.3 switches
		// phase at 0.39 s.
		frameAnimationWait = frameAnimationWaitSetting;
		// アニメーション初期化
		coinAnimationDirection = 1;
		// ギャップ時間
		gapTime = totalAnimationTimeSetting * UnityEngine.Random.Range(0.2f, 0.4f);
		// flag
		enableAnimation = false;


		// 表示する
		GO.SetActive(true);


		// decide delay time
		if(antiFirstWait){
			startWait = 0f;
		} else {
			startWait = UnityEngine.Random.Range(0.0f, 0.4f);
		}

		// 発行を遅らせる処理
		animator.Add(
			"wait", startWait, 0f, 0f, 1, L2.Animator.Animation.Linear, ()=>{}, ()=>{}, (r)=>{}, ()=>{
				// Completion of the wait shows the coin and enables flight; flight time only
				// starts counting down from here, so the delay adds to it.
				imageSprite.color = new Color(1, 1, 1, 1);
				enableAnimation = true;
			}
		);

	}



	/// <summary>
	/// 以下はインスタンス用の、更新・削除時の挙動。
	/// </summary>
	private void Update(){
		// update animator
		animator.Update( Time.time );
		// coin animation
		if(!enableAnimation){ return; }
		FlyAnimation();
		FrameAnimation();
	}
	private void OnDisable(){
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// アニメーション
	/// </summary>
	private void FlyAnimation(){
		// 飛行アニメーションを行う
		totalAnimationTime -= Time.deltaTime;
		if(totalAnimationTime < 0){
			totalAnimationTime = 0;
		}
		// Elapsed flight time, clamped to the total; e.g. with a 1.3 s setting and 0.8 s left this
		// is 0.5 s.
		float getPassTime = totalAnimationTimeSetting - totalAnimationTime;

		// 座標計算
		x = 0f;
		y = 0f;
		// The easing calls take elapsed time, start value, change and duration, so at getPassTime
		// equal to the full duration the coin sits on the target.
		if(easingType == 0){
			x = L2.Animator.Animation.QuarticIn(
				getPassTime, startPosition.x, targetPosition.x - startPosition.x, totalAnimationTimeSetting
			);
			y = L2.Animator.Animation.QuarticIn(
				getPassTime, startPosition.y, targetPosition.y - startPosition.y, totalAnimationTimeSetting
			);
		}else{
			x = L2.Animator.Animation.QuadraticIn(
				getPassTime, startPosition.x, targetPosition.x - startPosition.x, totalAnimationTimeSetting
			);
			y = L2.Animator.Animation.QuadraticIn(
				getPassTime, startPosition.y, targetPosition.y - startPosition.y, totalAnimationTimeSetting
			);
		}

		// 揺らし幅
		gap = 0;
		// The sway rises with ease-out from 0 to gapX by gapTime, then falls back to 0 by the end;
		// e.g. gapX 100 and gapTime 0.39 give 100 at 0.39 s and 0 at landing.
		if(getPassTime < gapTime){
			// 前半は近づくが減速
			gap = L2.Animator.Animation.QuadraticOut(
				getPassTime, 0f, gapX, gapTime
			);
		}else{
			gap = L2.Animator.Animation.QuarticIn(
				getPassTime - gapTime, gapX, -gapX, totalAnimationTimeSetting - gapTime
			);
		}
		// rotateFlag picks the axis; every public entry point passes false, so the sway is
		// horizontal.
		if(!rotateFlag){
			// 左右
			x += gap;
		}else{
			// 上下の場合
			y += gap;
		}

		// 着地振動
		gapY = 0;
		// The bob climbs linearly to gapYSetting (50) by gapTime, then returns to 0 at landing, on
		// the axis perpendicular to the sway.
		if(getPassTime < gapTime){
			gapY = L2.Animator.Animation.Linear(
				getPassTime, 0f, gapYSetting, gapTime
			);
		}else{
			gapY = L2.Animator.Animation.QuarticIn(
				getPassTime - gapTime, gapYSetting, 0 - gapYSetting, totalAnimationTimeSetting - gapTime
			);
		}
		if(!rotateFlag){
			// 左右
			y += gapY;
		}else{
			// 上下の場合
			x += gapY;
		}

		// 推移
		transform.localPosition = new Vector3(x, y, 0);

		// 飛行アニメーション終了
		if(totalAnimationTime <= 0){
			// 効果音再生
			Sound.PlaySE_Coin();

			// 画面を解放・終了
			finishAction();
			// finishAction runs before deactivation; going inactive returns the clone to the free
			// pool and stops its Update.
			gameObject.SetActive(false);

			return;
		}
	}

	/// <summary>
	/// フレームアニメーション
	/// </summary>
	private void FrameAnimation(){
		// フレームアニメーション
		frameAnimationWait -= Time.deltaTime;
		// Counts down to the next frame change every frameAnimationWaitSetting (0.1 s).
		if(frameAnimationWait > 0){ 
			return;
		}
		frameAnimationWait = frameAnimationWaitSetting;

		// With coinAnimationDirection set to 1, frames cycle 1, 2, up to 6, then back to 1.
		coinAnimationFrame += coinAnimationDirection;
		// 最終フレームを超えた場合、先頭に戻す
		if(coinAnimationFrame > 6){
			// ループ再生
			coinAnimationFrame = 1;
		}
		// 先頭より前になった場合、最終フレームに戻す
		if(coinAnimationFrame < 1){
			// ループ再生
			coinAnimationFrame = 6;
		}

		// 描画更新
		imageSprite.sprite = spriteCache[coinAnimationFrame];
	}


}
