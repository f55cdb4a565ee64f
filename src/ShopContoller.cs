/*
 * Runs one farm shop on screen. AwakeByAwaker looks up the shop's settings by id, caches child
 * objects and sprites, and registers the shop, so it must run before the other methods. Reset
 * shows the shop, a present box or nothing, depending on saved data, then spawns scatter coins for
 * the time since the shop's restart time. Buyers come one at a time through SetBuyer, BuyItem and
 * BuyerLeave. OnClick opens the box or pays out accrued gold, while one named animator, ticked in
 * Update, plays every animation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;
using Debug = com.dornetro.unityLibraries.L2.Debug;
using LGS = com.dornetro.unityLibraries.L2.LGS;

public class ShopContoller: MonoBehaviour {

    public SpriteManager spriteManager;
    /// <summary>
    /// Named animation queue shared by every effect here; it advances only in Update, and Reset
    /// clears it.
    /// </summary>
    private Animator animator = new Animator();
    private string shopId;
    public FarmSetting.RealShopData realShopData;
    public bool viewEnable;
    private bool isPresentBox;
    public GameObject GO;
    public Transform TF;
    private Transform smallJumpObjectTF;
    private Transform bigJumpObjectTF;
    private WalkCatController comingBuyer;
    private GameObject[] itemObject;
    private SpriteRenderer waiterImageSprite;
    /// <summary>
    /// Holds the waiter frames loaded in AwakeByAwaker and also the frames of each animation part
    /// loaded by SetAnimationParts, all keyed by sprite name.
    /// </summary>
    private Dictionary<string, Sprite> waiterSpriteCache = new Dictionary<string, Sprite>();
    /// <summary>
    /// Seconds until the next waiter sign; it starts at 5 and is redrawn between 5 and 10 each time
    /// it runs out.
    /// </summary>
    private float waiterSignWait = 5.0f;
    private Transform scatterCoinFolderTF;
    private ScatterCoinController scatterCoinController;
    /// <summary>
    /// Coins spawned since the last harvest or Reset; BuyItem subtracts it from its target, and
    /// OnClick sets it back to zero.
    /// </summary>
    private int nowScatterCoinCount;
    private int firstScatterCoin;
    /// <summary>
    /// Stays null until ViewShop creates it, so SetAnimationParts depends on ViewShop running
    /// first.
    /// </summary>
    private Dictionary<string, SpriteRenderer> animationSprite;
    /// <summary>
    /// Buyer cooldown in seconds, counted down in Update; it starts at zero, so the first buyer is
    /// accepted.
    /// </summary>
    private float buyerComingCycle;
    private int buyItemNumber;
    private int newScatterCoinCount;
    private ScatterCoinController[] harvestTargetCoin;
    private long getGold;
    private int scatterCoinCount;

////////////////////////////////////////////////////////////////////////////////

public void AwakeByAwaker(string setShopId) {
    // On an unknown id the method stops after logging, leaving the other fields unset.
    shopId = setShopId;
    realShopData = FarmSetting.GetRealShopData(shopId);
    
    if(realShopData == null) {
        Debug.LogError("shopId:「" + shopId + "」が定義されていません！");
        return;
    }

    GO = gameObject;
    TF = transform;
    // Find returns null when a child is absent; OnClick checks both jump transforms and skips a
    // missing one.
    smallJumpObjectTF = TF.Find("SmallJumpObecjt");
    bigJumpObjectTF = TF.Find("BigJumpObject");

    FarmManager.SetShopContoller(shopId, this);

    // Items are found as Food_1 through Food_itemCount under itemObjectUrl, so itemObject[0] is
    // Food_1.
    itemObject = new GameObject[realShopData.itemCount];
    for(int c = 0; c < realShopData.itemCount; c++) {
        itemObject[c] = TF.Find(realShopData.itemObjectUrl + "/Food_" + (c + 1)).gameObject;
    }
    waiterImageSprite = TF.Find("Waiter").GetComponent<SpriteRenderer>();
    // Caches frames 1 to 4 of waiter rows 1, 2 and 3: row 1 is used by WaiterBow, row 2 by
    // WaiterSign, and row 3 ends both and holds the idle frame _3_1.
    for(int i = 1; i <= 3; i++) {
        waiterSpriteCache[realShopData.waiterImageName + "_" + i + "_1"] = spriteManager.GetSprite(realShopData.waiterImageName + "_" + i + "_1");
        waiterSpriteCache[realShopData.waiterImageName + "_" + i + "_2"] = spriteManager.GetSprite(realShopData.waiterImageName + "_" + i + "_2");
        waiterSpriteCache[realShopData.waiterImageName + "_" + i + "_3"] = spriteManager.GetSprite(realShopData.waiterImageName + "_" + i + "_3");
        waiterSpriteCache[realShopData.waiterImageName + "_" + i + "_4"] = spriteManager.GetSprite(realShopData.waiterImageName + "_" + i + "_4");
    }
    // Row 2 continues from frame 5 to waiterSignFrameCount so WaiterSign can step through every
    // frame; with a count of 4 or less this loop adds nothing.
    for(int i = 5; i <= realShopData.waiterSignFrameCount; i++) {
        waiterSpriteCache[realShopData.waiterImageName + "_2_" + i] = spriteManager.GetSprite(realShopData.waiterImageName + "_2_" + i);
    }
    waiterImageSprite.sprite = waiterSpriteCache[realShopData.waiterImageName + "_3_1"];
    TF.Find("ScatterCoin/ScatterCoinBase").GetComponent<SpriteRenderer>().sprite = (Resources.Load("Common/Image/CommonSprite/CommonSprite_Prefab") as GameObject).GetComponent<SpriteManager>().GetSprite("ScatterCoin");
    scatterCoinController = TF.Find("ScatterCoin/ScatterCoinBase").GetComponent<ScatterCoinController>();
    scatterCoinController.Initialize(realShopData.maxScatterCoinCount);
    scatterCoinFolderTF = TF.Find("ScatterCoin");
    
    for(int c = 0; c < realShopData.itemCount; c++) {
        // Item sprites come from FallItemController's cache, keyed by Food_ plus the item image,
        // so that cache must already be filled.
        itemObject[c].GetComponent<SpriteRenderer>().sprite = FallItemController.spriteCache["Food_" + realShopData.itemImage[c]];
    }
}

////////////////////////////////////////////////////////////////////////////////

public void Update() {

    //購入者を呼称
    buyerComingCycle -= Time.deltaTime;

    //アニメーション管理
    animator.Update(Time.time);

    //スタッフのやる気演出
    waiterSignWait -= Time.deltaTime;
    // The animator is ticked before this early return, so animations keep running while the sign
    // timer waits.
    if(waiterSignWait > 0.0f) {
        return;
    }
    // The wait is redrawn before WaiterSign runs, so a sign skipped during a bow is retried 5 to
    // 10 seconds later.
    waiterSignWait = UnityEngine.Random.Range(5.0f, 10.0f);
    WaiterSign();
}

////////////////////////////////////////////////////////////////////////////////

public void Initialize() {
            gameObject.AddComponent<UIDragScrollView>().scrollView = Layout_Farm.uIDragScrollView.scrollView;
    realShopData.initializeAction(TF);
}

////////////////////////////////////////////////////////////////////////////////

public void Reset() {

    //初期化
    animator.AllClear();

    //建物無効時は表示しない
    if(UserData.Farm_GetShopLevel(shopId) == 0) {
        // Level zero hides the shop, but the coin spawning below still runs.
        viewEnable = false;
        GO.SetActive(false);
    }
    else {
        viewEnable = true;
        GO.SetActive(true);

        //プレゼントボックスかで表表示処理
        if(UserData.Farm_IsOpenedShopPresentBox(shopId)) {
            // An opened box shows the shop itself; otherwise the unopened box is shown for OnClick
            // to open.
            ViewShop();
        }
        else {
            ViewPresetntBox();
        }
    }

    //前回生成から現在までの時間を考慮して生成数を決定
    if(LGS.Time.GetUnixTime() >= UserData.Farm_GetShopRestartTime(shopId) + realShopData.maxGoldUpSecond) {

        //それ以上経過してたら最大値
        firstScatterCoin = realShopData.maxScatterCoinCount;
    }
    else {
        // One coin per scatterCoinOneSecond of elapsed time, truncated and floored at the minimum:
        // 90 seconds at 30 per coin gives 3, raised to 5 if the minimum is 5.
        firstScatterCoin = (int)((LGS.Time.GetUnixTime() - UserData.Farm_GetShopRestartTime(shopId)) / realShopData.scatterCoinOneSecond);
        if(firstScatterCoin < realShopData.minScatterCoinCount) {
            firstScatterCoin = realShopData.minScatterCoinCount;
        }
    }
    // Counting each spawned coin leaves this equal to firstScatterCoin for BuyItem to build on.
    nowScatterCoinCount = 0;
    for(int i = 1; i <= firstScatterCoin; i++) {
        nowScatterCoinCount += 1;
        scatterCoinController.SetNewStart(true, 300.0f);
    }
}

////////////////////////////////////////////////////////////////////////////////

public void SetAnimationParts(FarmSetting.ShopAnimationPartsSetting animationParts) {

    //アニメーションバーツが切り楽s無い場合は生成
    if(animationSprite.ContainsKey(animationParts.objectUrl) == false) {
        // Only the first call per objectUrl finds the renderer and loads frames imageName_1 to
        // imageName_N, where N is the length of time; looping calls reuse them.
        animationSprite[animationParts.objectUrl] = TF.Find(animationParts.objectUrl).GetComponent<SpriteRenderer>();
        for(int i = 1; i <= animationParts.time.Length; i++) {
            waiterSpriteCache[animationParts.imageName + "_" + i] = spriteManager.GetSprite(animationParts.imageName + "_" + i);
        }
    }

    //最初の画像を設定
    animationSprite[animationParts.objectUrl].sprite = waiterSpriteCache[animationParts.imageName + "_1"];
    // The entry for frame i gets time[i-2] and swaps that frame in from its last callback, so time
    // needs one element per frame. The last element times the entry that restarts the loop, and an
    // empty time array fails at the index below.
    for(int i = 2; i <= animationParts.time.Length; i++) {
        // The loop variable is copied so each callback keeps its own frame number instead of the
        // value left after the loop.
        int i_copy = i;
        animator.Add("AnimationParts " + animationParts.objectUrl,
            animationParts.time[i_copy - 2],
            0.0f, 0.0f, 0.0f, Animator.Animation.Empty, null, null, null,
            () => {
                animationSprite[animationParts.objectUrl].sprite = waiterSpriteCache[animationParts.imageName + "_" + i_copy];
            });
    }

    //最後に自分を再度呼び出し
    animator.Add("AnimationParts " + animationParts.objectUrl,
        animationParts.time[animationParts.time.Length - 1],
        0.0f, 0.0f, 0.0f, Animator.Animation.Empty, null, null, null,
        () => {
            // Calling itself from the last callback repeats the cycle through the animator rather
            // than the call stack, until the animator is cleared.
            SetAnimationParts(animationParts);
        });
}

////////////////////////////////////////////////////////////////////////////////
public bool SetBuyer(WalkCatController buyerWalkCatController) {

    // A shop still showing its present box takes no buyers.
    if(isPresentBox == true) {
        return false;
    }

    //客が来ても良いかの確認しておく
    if(buyerComingCycle > 0.0f) {
        return false;
    }

    //受け取って良い場合は受け取る
    if(comingBuyer == null) {
        // Only one buyer is held at a time; BuyerLeave frees the slot and restarts the cooldown.
        comingBuyer = buyerWalkCatController;
        return true;
    }

    return false;
}

////////////////////////////////////////////////////////////////////////////////

public void BuyItem() {

    //ランダムで何番目の商品を購入するか決定
    buyItemNumber = UnityEngine.Random.Range(0, realShopData.itemCount);

    //その商品を非表示化
    itemObject[buyItemNumber].SetActive(false);

    // This entry lasts 1.7 seconds, and its callback shows the item again.
    animator.Add("BuyItemWait" + buyItemNumber,
        1.7f, 0.0f, 0.0f, 0.0f, Animator.Animation.Empty, null, null, null,
        () => {
            itemObject[buyItemNumber].SetActive(true);
        });

    //お辞儀する
    WaiterBow();

    //生成ゴールドを取得
    if(nowScatterCoinCount == 0) {
        // With no coins out since the last harvest, the count starts from the shop minimum.
        newScatterCoinCount = realShopData.minScatterCoinCount;
    }
    if(LGS.Time.GetUnixTime() >= UserData.Farm_GetShopRestartTime(shopId) + realShopData.maxGoldUpSecond) {
        // Once time is fully accrued, the top-up is the gap between the maximum and the coins
        // already out.
        newScatterCoinCount += realShopData.maxScatterCoinCount - nowScatterCoinCount;
    }
    else {
        // Otherwise it is elapsed seconds over scatterCoinOneSecond, truncated, minus the coins
        // out: with none out and a minimum of 2, 150 seconds at 30 per coin gives 2 + 5 - 0 = 7.
        newScatterCoinCount += (int)((LGS.Time.GetUnixTime() - UserData.Farm_GetShopRestartTime(shopId)) / realShopData.scatterCoinOneSecond);
        newScatterCoinCount -= nowScatterCoinCount;
    }

    //新たに生成させるコインは最低でも３つ
    if(newScatterCoinCount < 3) {
        // Every purchase spawns at least three coins, even when the target is already met.
        newScatterCoinCount = 3;
    }

    //不足化の金額分をコイン生成
    for(int i = 1; i <= newScatterCoinCount; i++) {
        nowScatterCoinCount += 1;
        // The first argument is true only while the shop object is inactive; Reset always passes
        // true.
        scatterCoinController.SetNewStart(!GO.activeSelf, 300.0f);
    }
}

////////////////////////////////////////////////////////////////////////////////

public void BuyerLeave() {
    comingBuyer = null;
    // SetBuyer accepts the next buyer once buyerComingCycleSecond has passed.
    buyerComingCycle = realShopData.buyerComingCycleSecond;
}

////////////////////////////////////////////////////////////////////////////////

public void OnClick() {

    //プレゼントボックスの場合
    if(isPresentBox == true) {
        // The opened flag is saved before the opening plays, so a later Reset shows the shop
        // directly.
        UserData.Farm_SetOpenedShopPresentBox(shopId, true);
        TF.Find("PresentBox").GetComponent<PresentBoxController>().OpenPresentBox(delegate() {
            // Passing true keeps the PresentBox child active, so its opening stays visible.
            ViewShop(true);
        });
        return;
    }

    realShopData.onClickAction(TF);

    //小ジャンプ
    animator.Cancel("SmallJump");
    // Both jumps are cancelled first, so repeated taps restart the jump instead of queuing more
    // steps.
    animator.Cancel("BigJump");
    if(smallJumpObjectTF != null) {
        // Each jump is two steps from 0, first to 12 over 0.3 seconds, then to 2 over 0.15
        // seconds; the value goes to local y, with x set to 0 and z kept.
        animator.Add("SmallJump", 0.3f, 0.0f, 0.0f, 12.0f, Animator.Animation.QuinticJump, ()=> {}, ()=> {}, (r)=> { smallJumpObjectTF.localPosition = new Vector3(0.0f, r, smallJumpObjectTF.localPosition.z); }, ()=> {});
        animator.Add("SmallJump", 0.15f, 0.0f, 0.0f, 2.0f, Animator.Animation.QuinticJump, ()=> {}, ()=> {}, (r)=> { smallJumpObjectTF.localPosition = new Vector3(0.0f, r, smallJumpObjectTF.localPosition.z); }, ()=> {});
    }
    if(bigJumpObjectTF != null) {
        // The big jump has the same shape with a first height of 18 over 0.4 seconds.
        animator.Add("BigJump", 0.4f, 0.0f, 0.0f, 18.0f, Animator.Animation.QuinticJump, ()=> {}, ()=> {}, (r)=> { bigJumpObjectTF.localPosition = new Vector3(0.0f, r, bigJumpObjectTF.localPosition.z); }, ()=> {});
        animator.Add("BigJump", 0.15f, 0.0f, 0.0f, 2.0f, Animator.Animation.QuinticJump, ()=> {}, ()=> {}, (r)=> { bigJumpObjectTF.localPosition = new Vector3(0.0f, r, bigJumpObjectTF.localPosition.z); }, ()=> {});
    }

    //Time.GetUnixTime():この時の時間
    //UserData.Farm_GetShopRestartTime(shopId):ショップのゴールド計算がスタートした時からの時間
    //Layout_Farm.farmLevelSetting.plantGoldBase:農場レベルの何倍のゴールドをベースにするか

    getGold = (long)Math.Ceiling((double)((LGS.Time.GetUnixTime() - UserData.Farm_GetShopRestartTime(shopId)) * realShopData.goldPerSecondMagnification * Layout_Farm.farmLevelSetting.plantGoldBase));
    // Gold is elapsed seconds times goldPerSecondMagnification times plantGoldBase, rounded up,
    // then capped: 100 seconds at 0.5 with base 10 gives 500, which a cap magnification of 30 cuts
    // to 300.
    if(getGold > realShopData.maxGoldMagnification * Layout_Farm.farmLevelSetting.plantGoldBase) {
        getGold = (long)(realShopData.maxGoldMagnification * Layout_Farm.farmLevelSetting.plantGoldBase);
    }
    UserData.UpGoldCount(getGold);
    UserData.UpGoldLogCount("Shop", getGold);

    // The next payout, and the coin targets in BuyItem and Reset, now measure from this harvest.
    UserData.Farm_SetShopRestartTime(shopId, LGS.Time.GetUnixTime());

    // Flying coins start at the scatter coin instances, offset by the coin folder's and the shop's
    // local positions added together.
    Layout_Farm.flyingCoinController.SetNewCoinsForScatterCoin(
            getGold,
            scatterCoinController.GetInstances(),
            scatterCoinFolderTF.localPosition + TF.localPosition);

    //収穫時にSEも流す
    Sound.PlaySE_ShopHarvest(realShopData.harvestSEFileName);

    //ゴールド生成数はリセット
    nowScatterCoinCount = 0;
}

////////////////////////////////////////////////////////////////////////////////

private void WaiterBow() {
    // Cancelling the sign and any earlier bow starts the bow at once, and WaiterSign waits while
    // WaiterAction runs.
    animator.Cancel("WaiterSign");
    animator.Cancel("WaiterAction");
    waiterImageSprite.sprite = waiterSpriteCache[realShopData.waiterImageName + "_1_1"];
    // Five steps run through row 1 frames, then row 3 frames, ending on the idle frame _3_1.
    animator.Add("WaiterAction", 0.15f, 0.15f, 0.0f, 1.0f, Animator.Animation.Empty, null, () => { waiterImageSprite.sprite = waiterSpriteCache[realShopData.waiterImageName + "_1_2"]; }, null, () => { waiterImageSprite.sprite = waiterSpriteCache[realShopData.waiterImageName + "_1_3"]; });
    animator.Add("WaiterAction", 0.30f, 0.15f, 0.0f, 1.0f, Animator.Animation.Empty, null, () => { waiterImageSprite.sprite = waiterSpriteCache[realShopData.waiterImageName + "_1_4"]; }, null, () => { waiterImageSprite.sprite = waiterSpriteCache[realShopData.waiterImageName + "_1_3"]; });
    animator.Add("WaiterAction", 0.15f, 0.15f, 0.0f, 1.0f, Animator.Animation.Empty, null, () => { waiterImageSprite.sprite = waiterSpriteCache[realShopData.waiterImageName + "_1_2"]; }, null, () => { waiterImageSprite.sprite = waiterSpriteCache[realShopData.waiterImageName + "_3_1"]; });
    animator.Add("WaiterAction", 0.15f, 0.15f, 0.0f, 1.0f, Animator.Animation.Empty, null, () => { waiterImageSprite.sprite = waiterSpriteCache[realShopData.waiterImageName + "_3_2"]; }, null, () => { waiterImageSprite.sprite = waiterSpriteCache[realShopData.waiterImageName + "_3_3"]; });
    animator.Add("WaiterAction", 0.15f, 0.15f, 0.0f, 1.0f, Animator.Animation.Empty, null, () => { waiterImageSprite.sprite = waiterSpriteCache[realShopData.waiterImageName + "_3_4"]; }, null, () => { waiterImageSprite.sprite = waiterSpriteCache[realShopData.waiterImageName + "_3_1"]; });
}

////////////////////////////////////////////////////////////////////////////////

private void WaiterSign() {
    // A sign does not start while a bow is playing.
    if(animator.IsAnimaiting("WaiterAction") == true) {
        return;
    }
    // Row 2 plays through twice, 0.2 seconds per entry; a waiterSignFrameCount of 6 gives 12
    // entries, plus one that returns to _3_1.
    for(int c = 1; c <= 2; c++) {
        for(int i = 1; i <= realShopData.waiterSignFrameCount; i++) {
            int i_copy = i;
            animator.Add("WaiterSign", 0.2f, 0.0f, 0.0f, 1.0f, Animator.Animation.Empty, null, () => { waiterImageSprite.sprite = waiterSpriteCache[realShopData.waiterImageName + "_2_" + i_copy]; }, null, null);
        }
    }
    animator.Add("WaiterSign", 0.2f, 0.0f, 0.0f, 1.0f, Animator.Animation.Empty, null, () => { waiterImageSprite.sprite = waiterSpriteCache[realShopData.waiterImageName + "_3_1"]; }, null, null);
}

////////////////////////////////////////////////////////////////////////////////

private void ViewShop(bool openingPresentBoxFlag = false) {
    // Clearing the flag lets SetBuyer accept buyers again.
    isPresentBox = false;
    Control.SetChildrenActive(GO, true);
    if(openingPresentBoxFlag == false) {
        TF.Find("PresentBox").gameObject.SetActive(false);
    }
    // A fresh dictionary makes SetAnimationParts find each part's renderer again and start one
    // loop per part.
    animationSprite = new Dictionary<string, SpriteRenderer>();
    foreach(FarmSetting.ShopAnimationPartsSetting animationParts in realShopData.animationParts) {
        SetAnimationParts(animationParts);
    }
}

////////////////////////////////////////////////////////////////////////////////

private void ViewPresetntBox() {
    // All children are hidden, then the box and FlashMini sprites are loaded from the farm common
    // sprite prefab.
    Control.SetChildrenActive(GO, false);
    TF.Find("PresentBox").GetComponent<SpriteRenderer>().sprite = (Resources.Load("Scenes/FarmScene/Image/Common/FarmCommonSprite_Prefab") as GameObject).GetComponent<SpriteManager>().GetSprite("presentBox");
    TF.Find("PresentBox/FlashMini").GetComponent<SpriteRenderer>().sprite = (Resources.Load("Scenes/FarmScene/Image/Common/FarmCommonSprite_Prefab") as GameObject).GetComponent<SpriteManager>().GetSprite("FlashMini");
    // While this is set, SetBuyer refuses buyers and OnClick opens the box instead of paying gold.
    isPresentBox = true;
    TF.Find("PresentBox").GetComponent<PresentBoxController>().ViewPresentBox();
}

////////////////////////////////////////////////////////////////////////////////

}
