/*
 * Runs the farm's main shop. It builds the shop image and waiter sprites for the saved shop level.
 * It fills each waiter's table from the six saved shelves. Items sell either live through BuyItem
 * or in bulk for time spent away through Absence. Earned gold and tambourines collect in static
 * stocks, mirrored to UserData, until a click on the shop pays them out. Awake must run before
 * Reset, which needs the instantiated image, and both must run before any buying, since Reset
 * creates the table arrays.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class MainShopController : MonoBehaviour
{	
	private const int maxBuyerCount = 3;//客が待てる最大人数を表す定数
	/// <summary>
	/// Per-waiter countdowns in seconds until the next sign animation. The differing starting
	/// values stagger the first signs. After that, WaiterSignWait refills each one with a random 5
	/// to 10 seconds.
	/// </summary>
	private float[] waiterSignWait = new float[3]{5,6,7};
	
	/// <summary>
	/// Shared by the whole class and cleared in Awake. Entries are added under string keys such as
	/// "WaiterSign0" or "BuyItemWait7", and Cancel and IsAnimaiting look them up by the same keys.
	/// </summary>
	private static Animator animator = new Animator();
	/// <summary>
	/// Read from UserData in Awake. It is the number of active waiters and also the key into the
	/// position tables below, which only hold keys 1 to 3.
	/// </summary>
	private static int mainShopLevel;//店のレベル
	private static Transform TF;
	public static float entrancePositionX = -103;//買い物客の入店位置
	public static Vector2 tablePosition = new Vector2(-320,889);//テーブルの位置
	//お店のレベルによって、表示される店員の数と、テーブルの位置が変わるため、それを管理
	private static Dictionary<int,float[]> waiterEntransPositionX = new Dictionary<int, float[]>(){
		{1,new float[1]{-118}},
		{2,new float[2]{-145,206}},
		{3,new float[3]{-190,206,540}}
	};
	private static Dictionary<int,Vector2[]> waiterTablePosition = new Dictionary<int, Vector2[]>(){
		{1,new Vector2[1]{new Vector2(-312,896)}},
		{2,new Vector2[2]{new Vector2(-297,865),new Vector2(33,1018)}},
		{3,new Vector2[3]{new Vector2(-312,835),new Vector2(45,1021),new Vector2(371,1191)}}
	};
	/// <summary>
	/// One coin pile position per level. Levels below 3 put the unused piles at the origin, because
	/// Awake positions all three piles whatever the level.
	/// </summary>
	private static Dictionary<int,Vector2[]> scatterCoinPosition = new Dictionary<int, Vector2[]>(){
		{1,new Vector2[]{new Vector2(-381,981),new Vector2(0,0),new Vector2(0,0)}},
		{2,new Vector2[]{new Vector2(-367,950),new Vector2(-25,1118),new Vector2(0,0)}},
		{3,new Vector2[]{new Vector2(-371,931),new Vector2(-11,1121),new Vector2(308,1287)}}
	};
	/// <summary>
	/// Keys follow "Waiter{Color}_{row}_{column}", as in "WaiterRed_2_3". WaiterBow and WaiterSign
	/// build the same strings from waiterColor and the waiter number.
	/// </summary>
	private static Dictionary<string,Sprite> waiterSpriteCache = new Dictionary<string, Sprite>();//ウェイター用のスプライトのキャッシュ
	
	private static SpriteRenderer[] waiterImageSprite = new SpriteRenderer[3];
	
	/// <summary>
	/// Maps waiter number 0 to 2 to its queue of up to maxBuyerCount buyers, with the front at
	/// index 0. ResetBuyerLine creates it.
	/// </summary>
	private static Dictionary<int,WalkCatController[]> comingBuyer;//お会計待ちしている人
	
	private static Transform[] scatterCoinFolderTF = new Transform[3];
	
	private static ScatterCoinController[] scatterCoinController = new ScatterCoinController[3];

	private GameObject shopImageGO;
	private Transform shopImageTF;//店の画像を表示する用のGameobjectのTransform
	
	private Transform smallJumpObjectTF;
	private Transform bigJumpObjectTF;
	
	//-------------ここから下はウェイターが取引中に出していい物
	public static int LotWaiterCat(){//客の買い物を受け付けているウェイターを選ぶ
		// The integer Random.Range excludes its upper bound, so at level 2 this returns 0 or 1,
		// which are the waiters actually shown.
		return Random.Range(0,mainShopLevel);
	}
	public static float GetWaiterEntransPositionX(int waiterNumber){//店のレベルに応じて客の入店位置を返す
		return waiterEntransPositionX[mainShopLevel][waiterNumber];
	}
	public static Vector2 GetWaiterTablePosition(int waiterNumber){//店のレベルに応じてレジのテーブルの位置を返す
		return waiterTablePosition[mainShopLevel][waiterNumber];
	}
	//-------------ここから下は全て初期化やリセットなどの為のメソッド
	public void Awake(){//最初のみの処理はここに
		animator.AllClear();
		
		mainShopLevel = UserData.Farm_GetMainShopLevel();
		TF = transform;
		
		if(TF.Find("ImagePrefab").childCount != 0){
			Destroy(TF.Find("ImagePrefab").GetChild(0).gameObject);
		}
		// The prefab path is chosen by level, so level 2 loads MainShop2Image. Any image left from
		// an earlier Awake is destroyed first, so only one image stays under ImagePrefab.
		shopImageGO = Instantiate(Resources.Load("Scenes/FarmScene/Prefab/MainShop/MainShop"+ mainShopLevel +"Image"))as GameObject;
		shopImageTF = shopImageGO.transform;
		shopImageTF.parent = TF.Find("ImagePrefab");
		shopImageTF.localScale = new Vector3(1,1,1);
		// Setting transform.parent keeps the world position. The prefab's own local position is
		// therefore reapplied, so the image sits where the prefab defines it.
		shopImageTF.localPosition = (Resources.Load("Scenes/FarmScene/Prefab/MainShop/MainShop"+ mainShopLevel +"Image")as GameObject).transform.localPosition;//プレハブを読み込んだときのローカルポジションをコピーして、同じ位置に
		
		smallJumpObjectTF = shopImageTF.Find("SmallJumpObecjt");
		bigJumpObjectTF = shopImageTF.Find("BigJumpObject");
		
		// Clicks on the image's ClickTarget are routed to ClickMainShop.
		shopImageTF.Find("ClickTarget").GetComponent<ClickTargetController>().onClickAction = ()=>{
			ClickMainShop();
		};
		
		// All three coin piles are initialized and moved every time, even at level 1, because
		// ClickMainShop always reads piles 0, 1 and 2.
		for(int i=0;i<3;i++){
			scatterCoinController[i] = TF.Find("ScatterCoin"+(i+1)+"/ScatterCoinBase").GetComponent<ScatterCoinController>();
			scatterCoinController[i].Initialize(50);
			scatterCoinFolderTF[i] = TF.Find("ScatterCoin"+(i+1));
			scatterCoinFolderTF[i].localPosition = new Vector3(scatterCoinPosition[mainShopLevel][i].x,scatterCoinPosition[mainShopLevel][i].y,scatterCoinFolderTF[i].localPosition.z);
		}
		waiterImageSprite = new SpriteRenderer[3];
		// Only waiters present at this level get a renderer; the rest stay null. The per-waiter
		// loops in Absence and WaiterSignWait stop at mainShopLevel.
		for(int i=0;i<mainShopLevel;i++){
			waiterImageSprite[i] = shopImageTF.Find("Waiter"+(i+1)).GetComponent<SpriteRenderer>();
		}
		//-------------------ウェイターのスプライトのキャッシュを登録
		Sprite[] sprites = Resources.LoadAll<Sprite>("Scenes/FarmScene/Image/MainShop/MainShopWaiterSprite1");
		// Caches rows 1 to 3 and columns 1 to 4 of the blue and red frames. A name missing from
		// the sheet is stored as null, since Array.Find returns the default when nothing matches.
		for(int i=1;i<=3;i++){
			waiterSpriteCache["WaiterBlue_"+i+"_1"] = System.Array.Find(sprites,(Sprite sprite)=>sprite.name.Equals("WaiterBlue_"+i+"_1"));
			waiterSpriteCache["WaiterBlue_"+i+"_2"] = System.Array.Find(sprites,(Sprite sprite)=>sprite.name.Equals("WaiterBlue_"+i+"_2"));
			waiterSpriteCache["WaiterBlue_"+i+"_3"] = System.Array.Find(sprites,(Sprite sprite)=>sprite.name.Equals("WaiterBlue_"+i+"_3"));
			waiterSpriteCache["WaiterBlue_"+i+"_4"] = System.Array.Find(sprites,(Sprite sprite)=>sprite.name.Equals("WaiterBlue_"+i+"_4"));
			
			waiterSpriteCache["WaiterRed_"+i+"_1"] = System.Array.Find(sprites,(Sprite sprite)=>sprite.name.Equals("WaiterRed_"+i+"_1"));
			waiterSpriteCache["WaiterRed_"+i+"_2"] = System.Array.Find(sprites,(Sprite sprite)=>sprite.name.Equals("WaiterRed_"+i+"_2"));
			waiterSpriteCache["WaiterRed_"+i+"_3"] = System.Array.Find(sprites,(Sprite sprite)=>sprite.name.Equals("WaiterRed_"+i+"_3"));
			waiterSpriteCache["WaiterRed_"+i+"_4"] = System.Array.Find(sprites,(Sprite sprite)=>sprite.name.Equals("WaiterRed_"+i+"_4"));
		}
		// The yellow frames come from a second sheet and are only used by the third waiter, who
		// appears from level 3.
		if(mainShopLevel >= 3){
			sprites = Resources.LoadAll<Sprite>("Scenes/FarmScene/Image/MainShop/MainShopWaiterSprite2");
			for(int i=1;i<=3;i++){
				waiterSpriteCache["WaiterYellow_"+i+"_1"] = System.Array.Find(sprites,(Sprite sprite)=>sprite.name.Equals("WaiterYellow_"+i+"_1"));
				waiterSpriteCache["WaiterYellow_"+i+"_2"] = System.Array.Find(sprites,(Sprite sprite)=>sprite.name.Equals("WaiterYellow_"+i+"_2"));
				waiterSpriteCache["WaiterYellow_"+i+"_3"] = System.Array.Find(sprites,(Sprite sprite)=>sprite.name.Equals("WaiterYellow_"+i+"_3"));
				waiterSpriteCache["WaiterYellow_"+i+"_4"] = System.Array.Find(sprites,(Sprite sprite)=>sprite.name.Equals("WaiterYellow_"+i+"_4"));
			}
		}
	}
	
	private List<ScatterCoinController> harvestTargetCoin;
	private ScatterCoinController[] scatterCoinController_temp;
	
	/// <summary>
	/// Indexed by waiter number to pick the sprite key colour: waiter 0 is blue, 1 is red and 2 is
	/// yellow.
	/// </summary>
	private static string[] waiterColor = new string[3]{"Blue","Red","Yellow"};
	
	public void Reset(){//初期化、リセットのときに実行したいならここに
		ResetBuyerLine();
		
		// Each waiter has six slots, and index 0 is left unused so slots run from 1 to
		// itemOnTableCount. At level 2 there are 12 slots, and slot 9 belongs to waiter 1 and
		// shows shelf 3.
		itemOnTableCount = 6 * mainShopLevel;
		itemOnTableObject = new GameObject[itemOnTableCount+1];
		itemOnTableSprite = new SpriteRenderer[itemOnTableCount+1];
		itemOnTableRealData = new ItemSetting.ItemSettingBase[itemOnTableCount+1];
		for(int i=1;i<=itemOnTableCount;i++){
			itemOnTableObject[i] = shopImageTF.Find("SmallJumpObecjt/Food/Food_"+i).gameObject;
			itemOnTableSprite[i] = itemOnTableObject[i].GetComponent<SpriteRenderer>();
		}
		
		// Every waiter's table shows the six shelves: slot i holds shelf (i-1)%6+1.
		for(int i=1;i<=itemOnTableCount;i++){
			int shelfNumber = (i-1)%6+1;
			int id = UserData.Farm_GetMainShopShelfItem(shelfNumber);
			
			// Empty shelves, and shelves with no stock, leave the slot hidden with null data.
			// SetBuyer and BuyableItemLot read null as nothing to sell.
			if(id==0){
				itemOnTableObject[i].SetActive(false);
				continue;
			}
		
			if(UserData.Farm_GetMainShopShelfStockCount(shelfNumber) <= 0){
				itemOnTableObject[i].SetActive(false);
				continue;
			}
			
			itemOnTableRealData[i] = ItemSetting.GetRealItemData(id);
			itemOnTableSprite[i].sprite = FallItemController.spriteCache[itemOnTableRealData[i].imageFileName];
			
			itemOnTableObject[i].SetActive(true);
		}
		
		// Hands drags that start on the click target to the farm layout's scroll view.
		shopImageTF.Find("ClickTarget").gameObject.AddComponent<UIDragScrollView>().scrollView = Layout_Farm.uIDragScrollView.scrollView;
		
		restCountCatController = TF.Find ("RestCountCat").GetComponent<RestCountCatController> ();
		restCountCatController.Initialize ();
	}
	
	private RestCountCatController restCountCatController;
	
	public void Update(){
		// Passes the current time to the shared animator every frame, then counts down each
		// waiter's sign timer.
		animator.Update(Time.time);
		
		WaiterSignWait();
	}
	//-------------ここから下はアイテムの取引に関すること
	private List<ItemSetting.ItemSettingBase> itemStockData_temp;
	
	private static int itemOnTableCount;
	
	private static List<ItemSetting.ItemSettingBase> itemStockData = new List<ItemSetting.ItemSettingBase>();//店員が売れるアイテム一覧
	
	private static GameObject[] itemOnTableObject;//ウェイターの商品のゲームオブジェクト
	
	private static SpriteRenderer[] itemOnTableSprite;
	
	private static ItemSetting.ItemSettingBase[] itemOnTableRealData;//商品台の商品
	
	/// <summary>
	/// Set on the first Absence call, so any later call returns at once.
	/// </summary>
	private bool absencedFlag = false;
	
	/// <summary>
	/// Gold and tambourines earned but not yet collected. BuyItem and Absence add to them and save
	/// them; ClickMainShop pays them out and sets them to zero.
	/// </summary>
	private static long getGoldStock = 0;
	
	private static int getTambourineStock = 0;
	
	private int lastFarmSceneStayTime;
	private int farmSceneStayTimeGap;
	/// <summary>
	/// Simulates sales for the time since the last recorded farm visit, then shows coins and
	/// tambourines for everything waiting to be collected.
	/// </summary>
	public void Absence(){
		if(absencedFlag){
			return;
		}
		absencedFlag = true;//Farm_Initialize()で2回実行されないように
		
		//前回記録したGetGoldStock、GetTambourineStockを後でローカルに保存するためグローバルに移す
		getGoldStock = UserData.Farm_GetMainShopGoldStock();
		getTambourineStock = UserData.Farm_GetMainShopTambourineStock();
		
		//前回記録した時間を取得
		lastFarmSceneStayTime = UserData.GetFarmSceneStayTime();
		
		// A stored time of zero means no visit has been recorded yet. The time is stored and
		// nothing is sold, so the stocks loaded above stay unchanged.
		if(lastFarmSceneStayTime==0){
			//初めての記録ならここで時間を記録してreturn
			UserData.UpdateFarmSceneStayTime();
			return;
		}
		
		//何秒経過したか
		farmSceneStayTimeGap = LGS.Time.GetUnixTime() - lastFarmSceneStayTime;
		
		//時間の間に最大で何個売れるか
		int maxPossibleSellCount = (int)(farmSceneStayTimeGap / 60f * Layout_Farm.farmLevelSetting.absenceSellCountAtOneMinute);
		int itemSellCount = 0;
		
		//売れる可能性のある商品一量
		Dictionary<int,ItemSetting.ItemSettingBase> absenceSellitemList = new Dictionary<int,ItemSetting.ItemSettingBase>();
		
		// Only shelves 1 to 6 that have an item and stock at this moment take part.
		for(int i=1;i<=6;i++){
			int foodId = UserData.Farm_GetMainShopShelfItem(i);
			
			if(foodId == 0){//アイテムが出品されていない場合はcontinue
				continue;
			}
			
			if(UserData.Farm_GetMainShopShelfStockCount(i) <= 0){//在庫が無い場合はcontinue
				continue;
			}
			
			absenceSellitemList[i] = ItemSetting.GetRealItemData(foodId);
		}
		//在庫が0以下のアイテムを、棚から消す
		int maxPossibleSellCount_temp = maxPossibleSellCount;
		// Sales go round robin: each outer pass sells one unit from every listed shelf that still
		// has stock, until the count runs out. With 20 sales and shelves holding 3 and 50 units,
		// the first shelf sells out after three passes and the other sells 17 in all.
		for(int i=1;i<=maxPossibleSellCount;i++){
			foreach(KeyValuePair<int,ItemSetting.ItemSettingBase> item in absenceSellitemList){
				// This break leaves only the inner loop. Once the count reaches zero, each
				// remaining outer pass ends immediately at this check.
				if(maxPossibleSellCount_temp<=0){
					break;//フォーループ終了
				}
				
				// The shelf is re-read from UserData each time because a sale below can clear it
				// in the middle of the loop.
				if(UserData.Farm_GetMainShopShelfItem(item.Key)==0){
					continue;//商品が出品されていない場合はcontinue
				}
				
				if(UserData.Farm_GetMainShopShelfStockCount(item.Key) <= 0){
					continue;//商品の在庫が0の場合はcontinue
				}
				
				itemSellCount++;
				
				getTambourineStock += item.Value.getTambourineCount;
				
				maxPossibleSellCount_temp--;
				
				// Gold is truncated to whole units for each item sold, so a base of 10 with a
				// magnification of 1.25 yields 12.
				getGoldStock += (long)(Layout_Farm.farmLevelSetting.mainShopGoldBase * item.Value.priceMagnification);
				
				UserData.UpFoodItemCount(item.Value.id,-1);
				
				UserData.Farm_MinusMainShopShelfStockCount(item.Key,1);
				UserData.UpFoodTotalSellCount(item.Value.id,1);
				if(UserData.Farm_GetMainShopShelfStockCount(item.Key) <= 0){
					//売切れの場合、棚から消す
					UserData.Farm_SetMainShopShelfItem(item.Key,0);
				}
				
			}
		}
		
		// Bonus checks run once per listed item, after all sales are done.
		foreach(KeyValuePair<int,ItemSetting.ItemSettingBase> item in absenceSellitemList){
			ItemBonusCheck(item.Value);
		}
		
		com.dornetro.unityLibraries.L2.Debug.Log("MainShopController.Absence()\n対象時間："+farmSceneStayTimeGap+"\n売れた個数："+itemSellCount);
		
		CheckSoldOut();
		
		UserData.Farm_SetMainShopGoldStock(getGoldStock);
		UserData.Farm_SetMainShopTambourineStock(getTambourineStock);
		
		if(getGoldStock == 0){
			return;
		}
		
		// One coin is shown per 5 gold, capped at 50 per waiter, then split evenly by integer
		// division. For example, 47 gold at level 3 gives 9 coins, 3 per pile, and 1000 gold at
		// level 2 gives 100 coins, 50 per pile.
		int emitCount = (int)(getGoldStock/5);
		
		if(emitCount>50 * mainShopLevel){
			emitCount = 50 * mainShopLevel;
		}
		
		for(int i=0;i<mainShopLevel;i++){
			for(int k=1;k<=emitCount/mainShopLevel;k++){
				scatterCoinController[i].SetNewStart(true,500);
			}
		}
		
		// Tambourines are shown one for one, up to 50.
		int emitTambourineCount = getTambourineStock;
		if(emitTambourineCount>50){
			emitTambourineCount = 50;
		}
		for(int i=1;i<=emitTambourineCount;i++){
			Layout_Farm.scatterTambourineController.SetNewStart(true,500);
		}
	}
	
	public static void ResetBuyerLine(){//お会計待ちしている人をリセットするメソッド
		// Creates three queues whatever the level, so GetLineNumber and BuyerLeave can index any
		// waiter from 0 to 2.
		comingBuyer = new Dictionary<int,WalkCatController[]>();
		comingBuyer.Add(0,new WalkCatController[maxBuyerCount]);
		comingBuyer.Add(1,new WalkCatController[maxBuyerCount]);
		comingBuyer.Add(2,new WalkCatController[maxBuyerCount]);
	}
	
	public static bool SetBuyer(){//True:入ってくるお客さんを生産
		
		// Slot 0 is never filled, so only real table slots can make this true. The array is
		// created in Reset, so Reset has to have run first.
		foreach(ItemSetting.ItemSettingBase item in itemOnTableRealData){//1つでも商品が存在していたら商品を買いに来るお客さんを生成
			if(item != null){
				return true;
			}
		}
		
		return false;//全て売り切れていたため
	}
	
	private static List<int> BuyableItemLot_temp;
	private static int BuyableItemLot(int waiterNumber){//買えるアイテム一覧から抽選した番号を返す
		// Waiter w owns slots 6w+1 to 6w+6, so waiter 1 picks among the filled slots 7 to 12. Zero
		// can mean "nothing" because slot 0 is never used.
		BuyableItemLot_temp = new List<int>();
		for(int i=1;i<=6;i++){
			if(itemOnTableRealData[i+ waiterNumber*6] == null){
				continue;//はいけんされなかったらスルー（在庫が無いとか）
			}
			BuyableItemLot_temp.Add(i+ waiterNumber*6);
		}
		
		if(BuyableItemLot_temp.Count == 0){
			return 0;//買える商品無い
		}
		
		return BuyableItemLot_temp[Random.Range(0,BuyableItemLot_temp.Count)];//買えるアイテム一覧からどれかを返す
	}
	
	public static void BuyItem(int buyCount,int waiterNumber){//アイテム購入処理
		
		// Sells up to buyCount units from a random filled slot of the given waiter. It books the
		// earnings, lowers stock on both the table and the shelf, and schedules the slot to
		// reappear.
		int buyItemNumber=BuyableItemLot(waiterNumber);//商品番号を抽選
		
		if(buyItemNumber==0){
			//商品が選べなかったらゼロがかえってくる
			return;//購入処理を終了
		}
		
		//在庫より購入個数が多い場合は、在庫数で制限
		if(itemOnTableRealData[buyItemNumber].stock < buyCount){
			// With stock 2 and buyCount 5, only 2 units are sold and paid for.
			buyCount = itemOnTableRealData[buyItemNumber].stock;
		}
		
		//たんばり加算
		int getTambourine = itemOnTableRealData[buyItemNumber].getTambourineCount * buyCount;
		getTambourineStock += getTambourine;
		UserData.Farm_SetMainShopTambourineStock(getTambourineStock);

		//ゴールド加算
		getGoldStock += (long)(Layout_Farm.farmLevelSetting.mainShopGoldBase * itemOnTableRealData[buyItemNumber].priceMagnification * buyCount);
		UserData.Farm_SetMainShopGoldStock(getGoldStock);

		//暇人商品を減らす
		UserData.UpFoodItemCount(itemOnTableRealData[buyItemNumber].id,0-buyCount);
		// The table copy's stock is lowered too, so a later buy from the same slot clamps against
		// the new amount.
		itemOnTableRealData[buyItemNumber].stock -= buyCount;

		//棚の方も減らす
		int shelfNumber = (buyItemNumber-1)%6+1;
		// The shelf is derived from the slot because all waiters share the six shelves; for
		// example, slot 14 maps to shelf 2.
		UserData.Farm_MinusMainShopShelfStockCount(shelfNumber,buyCount);
		
		UserData.UpFoodTotalSellCount(itemOnTableRealData[buyItemNumber].id,buyCount);
		

		//ウェイターの商品を取り下げる
		itemOnTableObject[buyItemNumber].SetActive(false);
		
		//ボーナスチェックを先に実行しておかないと、補充した値を商品を購入してしまうバグが起こる可能性がある
		ItemBonusCheck(itemOnTableRealData[buyItemNumber]);
		
		//ボーナスで消された可能性があるので、IDから再度取得しなおす
		itemOnTableRealData[buyItemNumber] = ItemSetting.GetRealItemData(itemOnTableRealData[buyItemNumber].id);

		//売り切れの場合
		if(UserData.Farm_GetMainShopShelfStockCount(shelfNumber) <=0){
			//棚から消す
			UserData.Farm_SetMainShopShelfItem(shelfNumber,0);
			//売り切れはnull, on every waiter's table
			for(int i=shelfNumber;i<=itemOnTableCount;i+=6){
				// Stepping by six empties the same shelf on every waiter's table. At level 3,
				// shelf 2 clears slots 2, 8 and 14 and cancels any pending reappearance on them.
				itemOnTableRealData[i] = null;
				itemOnTableObject[i].SetActive(false);
				animator.Cancel("BuyItemWait"+i);
			}
		}

		//取引完了してから何秒後に補充されるかはここでしてしてる。
		animator.Cancel("BuyItemWait"+buyItemNumber);	
		//売り切れ時はnullなので、注文完了してから一定時間後に、商品を補充する処理
		if(itemOnTableRealData[buyItemNumber]!=null){
			// After 1.7 seconds the sold slot is shown again. The slot's earlier timer was
			// cancelled just above, so repeated buys leave only one timer.
			animator.Add("BuyItemWait"+buyItemNumber,1.7f,0,0,0,Animator.Animation.Empty,null,null,null,()=>{
				itemOnTableObject[buyItemNumber].SetActive(true);
			});
		}
		
		WaiterBow(waiterNumber);
		// Five coins drop on this waiter's pile per sale, whatever the amount earned. The loop
		// below then adds one tambourine for each tambourine earned.
		scatterCoinController[waiterNumber].SetNewStart(false,500);
		scatterCoinController[waiterNumber].SetNewStart(false,500);
		scatterCoinController[waiterNumber].SetNewStart(false,500);
		scatterCoinController[waiterNumber].SetNewStart(false,500);
		scatterCoinController[waiterNumber].SetNewStart(false,500);
		for(int i=1;i<=getTambourine;i++){
			Layout_Farm.scatterTambourineController.SetNewStart(false,500);
		}
		
		CheckSoldOut();
	}
	
	//渡された要素と、キャッシュした要素を比較し、同じだったら、そのインデックスを返す
	public static int GetLineNumber(WalkCatController buyerWalkCatController,int waiterNumber){
		// Compares references across the three slots. A buyer who is not found also gives 0.
		for(int i=0;i<3;i++){
			if(comingBuyer[waiterNumber][i] == buyerWalkCatController){
				return i;
			}
		}
		return 0;
	}
	
	public static void BuyerLeave(int waiterNumber){//客が帰るとき
		for(int i=0;i<2;i++){//LineList[0]を、抜いたら、その列の更新。
			// Shifts the queue forward by one, so [A, B, C] becomes [B, C, null].
			comingBuyer[waiterNumber][i] = comingBuyer[waiterNumber][i+1];
		}
		comingBuyer[waiterNumber][2] = null;//LineList[2]はnull
	}
	//-------------ここから下はクリックされたときの処理
	private void ClickMainShop(){
		
		// Returns only when stage 1 is uncleared and the bottom menu is closed. Either condition
		// on its own lets the click through.
		if(!UserData.IsClearStage(1) && !UserData.IsBottomMenuOpen()){//ステージ１をクリアしてから押されるように
			return;
		}
		
		if(getGoldStock > 0){//在庫がある場合の処理
			//金貨を画面にとばす
			UserData.UpGoldCount(getGoldStock);
			UserData.UpGoldLogCount("MainShop",getGoldStock);
			// The whole gold amount is passed with the first pile. The other two piles are sent
			// with zero, so their coins animate without the gold being counted again.
			Layout_Farm.flyingCoinController.SetNewCoinsForScatterCoin(getGoldStock,scatterCoinController[0].GetInstances(),scatterCoinFolderTF[0].localPosition+TF.localPosition);
			Layout_Farm.flyingCoinController.SetNewCoinsForScatterCoin(0,scatterCoinController[1].GetInstances(),scatterCoinFolderTF[1].localPosition+TF.localPosition);
			Layout_Farm.flyingCoinController.SetNewCoinsForScatterCoin(0,scatterCoinController[2].GetInstances(),scatterCoinFolderTF[2].localPosition+TF.localPosition);
			getGoldStock = 0;
			UserData.Farm_SetMainShopGoldStock(getGoldStock);
			
			//タンバリンをとばす
			UserData.Farm_SetFarmLevelExp(UserData.Farm_GetFarmLevelExp()+getTambourineStock);
			Layout_Farm.scatterTambourineController.HarvestAll(getTambourineStock);
			getTambourineStock = 0;
			UserData.Farm_SetMainShopTambourineStock(getTambourineStock);
			
			if(FarmSetting.IsFarmLevelUp()){
				Popup_FarmLevelUpController.SetPopup();
				L2_LayoutController.GetLayout("Layout_Farm").GetComponent<Layout_Farm>().BuyableCountCheck();
			}
			
			GlobalLayoutController.UpdateFarmLevelDataAnimation();
			
			// Each jump is added as two entries under one key, with heights 12 then 2 for the
			// small object and 18 then 2 for the big one. Cancelling first drops any entries left
			// from an earlier click.
			animator.Cancel("SmallJump");
			animator.Cancel("BigJump");
			
			if(smallJumpObjectTF != null){
				animator.Add("SmallJump",0.3f,0,0,12,Animator.Animation.QuinticJump,()=>{},()=>{},
					(float y)=>{
					smallJumpObjectTF.localPosition = new Vector3(0,y,0);
					},()=>{});
				
				animator.Add("SmallJump",0.15f,0,0,2,Animator.Animation.QuinticJump,()=>{},()=>{},
					(float y)=>{
					smallJumpObjectTF.localPosition = new Vector3(0,y,0);
					},()=>{});
			}
			if(bigJumpObjectTF != null){
				
				animator.Add("BigJump",0.4f,0,0,18,Animator.Animation.QuinticJump,()=>{},()=>{},
					(float y)=>{
					bigJumpObjectTF.localPosition = new Vector3(0,y,0);
					},()=>{});
				
				animator.Add("BigJump",0.15f,0,0,2,Animator.Animation.QuinticJump,()=>{},()=>{},
					(float y)=>{
					bigJumpObjectTF.localPosition = new Vector3(0,y,0);
					},()=>{});
			}
			
			//コインが飛んでくるときの音
			Sound.PlaySE_ShopHarvest("SE_0007_");
			return;
		}
		
		//チュートリアルはここで
		if(ItemBonusCat.isCatEnable){
			ItemBonusCat.GO.SetActive(false);
			ItemBonusFullScreenController.SetWindow();
			return;
		}
		//レイアウト遷移のよろこびでのめんどいチュートリアル処理はここでします
		if(!UserData.IsTutorialViewed("Layout_ItemSelect_visitCount_1")){
			UserData.SetTutorialViewed("Layout_ItemSelect_visitCount_1",true);
		}else if(!UserData.IsTutorialViewed("Layout_ItemSelect_visitCount_2")){
			UserData.SetTutorialViewed("Layout_ItemSelect_visitCount_2",true);
		}else if(!UserData.IsTutorialViewed("Layout_ItemSelect_visitCount_3")){
			UserData.SetTutorialViewed("Layout_ItemSelect_visitCount_3",true);
		}
		
		L2_LayoutController.GetLayout("Layout_Farm").Hide("Scroll/Sizer/TutorialFinger/MainShop");
		
		Layout_ItemSelect.firstFoodCount = -1;//Layout_ItemSelectの初期化時に、ちらつくのを無くす為
		Control.ChangeLayout("Layout_ItemSelect");
	}
	
	private static void WaiterBow(int waiterNumber){//ご購入いただいたときのウェイターお辞儀	
		// Cancels any sign or earlier bow for this waiter, shows frame 2_1, then queues five timed
		// entries that swap frames through rows 1 and 3 and end on 3_1.
		animator.Cancel("WaiterSign"+waiterNumber);
		animator.Cancel("WaiterAction"+waiterNumber);
		
		waiterImageSprite[waiterNumber].sprite = waiterSpriteCache["Waiter"+waiterColor[waiterNumber]+"_2_1"];
		animator.Add("WaiterAction"+waiterNumber,0.15f,0.15f,0,1,Animator.Animation.Empty,null,()=>{
			waiterImageSprite[waiterNumber].sprite = waiterSpriteCache["Waiter"+waiterColor[waiterNumber]+"_1_2"];
		},null,()=>{
			waiterImageSprite[waiterNumber].sprite = waiterSpriteCache["Waiter"+waiterColor[waiterNumber]+"_1_3"];
		});
		
		animator.Add("WaiterAction"+waiterNumber,0.3f,0.15f,0,1,Animator.Animation.Empty,null,()=>{
			waiterImageSprite[waiterNumber].sprite = waiterSpriteCache["Waiter"+waiterColor[waiterNumber]+"_1_4"];
		},null,()=>{
			waiterImageSprite[waiterNumber].sprite = waiterSpriteCache["Waiter"+waiterColor[waiterNumber]+"_1_3"];
		});
		
		animator.Add("WaiterAction"+waiterNumber,0.15f,0.15f,0,1,Animator.Animation.Empty,null,()=>{
			waiterImageSprite[waiterNumber].sprite = waiterSpriteCache["Waiter"+waiterColor[waiterNumber]+"_1_2"];
		},null,()=>{
			waiterImageSprite[waiterNumber].sprite = waiterSpriteCache["Waiter"+waiterColor[waiterNumber]+"_3_1"];
		});
		
		animator.Add("WaiterAction"+waiterNumber,0.15f,0.15f,0,1,Animator.Animation.Empty,null,()=>{
			waiterImageSprite[waiterNumber].sprite = waiterSpriteCache["Waiter"+waiterColor[waiterNumber]+"_3_2"];
		},null,()=>{
			waiterImageSprite[waiterNumber].sprite = waiterSpriteCache["Waiter"+waiterColor[waiterNumber]+"_3_3"];
		});
		
		animator.Add("WaiterAction"+waiterNumber,0.15f,0.15f,0,1,Animator.Animation.Empty,null,()=>{
			waiterImageSprite[waiterNumber].sprite = waiterSpriteCache["Waiter"+waiterColor[waiterNumber]+"_3_4"];
		},null,()=>{
			waiterImageSprite[waiterNumber].sprite = waiterSpriteCache["Waiter"+waiterColor[waiterNumber]+"_3_1"];
		});
	}

	private void WaiterSignWait(){
		for(int i=0;i<mainShopLevel;i++){
			WaiterSignWait(i);
		}
	}

	//5～10秒に一回、ウェイターはサインを出すようにする。
	private void WaiterSignWait(int waiterNumber){
		
		// Frame time is subtracted on each update. When the timer drops to zero or below, a sign
		// is attempted and the timer is reset to a random 5 to 10 seconds.
		waiterSignWait[waiterNumber] -= Time.deltaTime;
		if(0<waiterSignWait[waiterNumber]){
			return;
		}
		waiterSignWait[waiterNumber] = Random.Range(5f,10f);
		
		WaiterSign(waiterNumber);
	}
	
	//ウェイターのサイン
	private void WaiterSign(int waiterNumber){
		
		// A running bow takes precedence. The sign is skipped, but the timer has already been
		// reset, so the next try comes after the new wait.
		if(animator.IsAnimaiting("WaiterAction"+waiterNumber)){
			return;
		}
		
		for(int i=1;i<=2;i++){
			for(int k=1;k<=4;k++){
				// The lambda needs its own copy of k, because closures in a for loop share one
				// loop variable and would all see 5 when they run. Two rounds of frames 2_1 to 2_4
				// are queued, followed by 3_1.
				int i_copy = k;
				animator.Add("WaiterSign"+waiterNumber,0.2f,0,0,1,Animator.Animation.Empty,null,()=>{
					waiterImageSprite[waiterNumber].sprite = waiterSpriteCache["Waiter"+waiterColor[waiterNumber]+"_2_"+i_copy];
				},null,null);
			}
		}
		animator.Add("WaiterSign"+waiterNumber,0.2f,0,0,1,Animator.Animation.Empty,null,()=>{
			waiterImageSprite[waiterNumber].sprite = waiterSpriteCache["Waiter"+waiterColor[waiterNumber]+"_3_1"];
		},null,null);
	}
	
	private static void ItemBonusCheck(ItemSetting.ItemSettingBase realItemData){//商品ボーナスは一気に増える可能性があるので、ここで実行チェックをしておく
		// An item whose nextBonusNumber is 0 has no further bonus to check.
		if(realItemData.nextBonusNumber == 0){
			return;
		}
		
		// When total sales have reached the threshold, the bonus is granted. Its callback re-reads
		// the item and checks again, so with thresholds 10 and 20 and 25 sold, both bonuses are
		// granted in turn.
		if(UserData.GetFoodTotalSellCount(realItemData.id) >= realItemData.nextBonusSellCount){
			ItemBonus.GetBonus(realItemData,()=>{
				UnityEngine.Debug.Log(realItemData.name+"がボーナス発生");
				
				ItemSetting.ItemSettingBase realItemData_new = ItemSetting.GetRealItemData(realItemData.id);
				
				ItemBonusCheck(realItemData_new);
			});
		}
	}
	
	public static int GetShelfItemCount(){
		// Sums the stock counts of listed shelves rather than counting shelves, so shelves holding
		// 3 and 5 units give 8.
		int itemTypeCount = 0;
		
		for(int i=1;i<=6;i++){
			int foodId = UserData.Farm_GetMainShopShelfItem(i);
			
			if(foodId == 0){//アイテムが出品されていない場合はcontinue
				continue;
			}
			
			itemTypeCount += UserData.Farm_GetMainShopShelfStockCount(i);
		}
		
		return itemTypeCount;
	}
	
	private static void CheckSoldOut(){
		
		// Queues the sales story once, when food id 3 has sold 30 units, no story is running and
		// the global spotlight is off. The flag set afterwards stops it from repeating.
		if(!UserData.IsTutorialViewed("omusubi30") && UserData.GetFoodTotalSellCount(3)>=30 && !StoryController.isEnable && !L2_LayoutController.GetLayout("GlobalLayout").Find("SpotLight").activeSelf){
			StoryController.SetStoryReady("SalesBonus",()=>{
				//特に無し
			});
			UserData.SetTutorialViewed("omusubi30",true);
		}
		
		if(GetShelfItemCount() != 0){//棚に出品されている商品が一つでもあるかどうか
			return;
		}
		// Sold-out prompts start only after the ItemSellStart flag is set.
		if(!UserData.IsTutorialViewed("ItemSellStart")){
			return;
		}
		
		// Finds the first unseen of five sold-out flags. The first starts the sold-out tutorial,
		// later ones post comment 22, and once all five are set nothing happens. With no food at
		// all, it returns before setting any flag.
		for(int i=1;i<=5;i++){
			if(UserData.foodCount==0){
				return;//フードがOだったら、スルー
			}
			if(!UserData.IsTutorialViewed("MainShopSoldOut_"+i)){
				if(i==1){
					UserData.SetTutorialViewed("MainShopSoldOut_1",true);
					UserData.SetTutorialViewed("ItemSellStart",true);
					TutorialManager.SetTutorialStart("SoldOut");
				}
				else{
					UserData.SetTutorialViewed("MainShopSoldOut_"+i,true);
					NiconicoCommentController.SetNewComment(22);
				}
				break;
			}
		}
	}
}
