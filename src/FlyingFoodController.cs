/*
 * Pools flying food icons: the scene object clones itself 50 times under a sibling named
 * FoodParent and hands each start request to the first inactive clone. After an optional wait,
 * each clone moves over 0.8 s from a jittered start point to the fixed local point (345, 320)
 * while spinning and shrinking. It then calls the caller's finish callback and deactivates, which
 * returns it to the pool. Initialize must run on the scene object before SetNewStart, and each
 * clone gets InstanceInitialize when it is created.
 */
using System;
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;

/// <summary>
/// 飛ぶ餌制御
/// </summary>
public class FlyingFoodController : MonoBehaviour
{
    private const float totalAnimationTime=0.8f;

    //セットできるインスタンスの数
    private int maxInstanceCount;
    //このオブジェクト
    private Transform baseTransform;
    //このオブジェクトのゲームオブジェクト
    private GameObject baseObject;
    //親オブジェクト
    private Transform parentTransform;
    //インスタンスの配列
    private FlyingFoodController[] instances;
    //初期化は初めの一回だけ初期化する
    private bool initialized = false;

    //インスタンス自身のゲームオブジェクト
    public GameObject GO;
    //インスタンス自身のTransform
    private Transform TF;
    //自身の画像TF
    private Transform imageTF;
    private SpriteRenderer imageSprite;
    
    //終了時に呼ぶ
    private Action finishAction;

    //Animatorのインスタンス
    Animator animator = new Animator();

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {
        maxInstanceCount = 50;
        //既に初期化済みの場合は初期化をスキップ
        if (initialized) return;

        baseTransform = transform;
        baseObject = baseTransform.gameObject;
        // Needs a sibling named FoodParent; the clones are parented there, not under this object.
        parentTransform = transform.parent.Find("FoodParent");
        // The clones are made after this object is deactivated, so every clone starts inactive and
        // counts as free.
        baseObject.SetActive(false);
        //インスタンス配列の初期化処理
        instances = new FlyingFoodController[maxInstanceCount];
        for (int i = 0; i < maxInstanceCount; i++)
        {
            GameObject instance = Instantiate(baseObject)as GameObject;
            
            //親は別のオブジェクト
            instance.transform.parent=(parentTransform);
            //大きさも他にあわせておく
            instance.transform.localScale=baseTransform.localScale;

            //インスタンスの初期化処理
            instance.GetComponent<FlyingFoodController>().InstanceInitialize();

            instances[i] = instance.GetComponent<FlyingFoodController>();

        }
        //初期化に成功したらフラグを立てる
        initialized = true;
    }

    /// <summary>
    /// 新規セット
    /// </summary>
    /// <param name="setStartPosition"> 開始位置</param>
    /// <param name="itemId"> アイテムのID</param>
    /// <param name="waitTime"> アニメーション開始までの待ち時間</param>
    /// <param name="setFinishAction"> 終了時に呼ぶ処理</param>
    public void SetNewStart(Vector3 setStartPosition, int itemId,float waitTime, Action setFinishAction)
    {
        // When all 50 clones are active the request is dropped: nothing flies and setFinishAction
        // is never called.
        foreach (FlyingFoodController instance in instances)
        {
            //既に使用中だったら次へ
            if (instance.GO.activeSelf) continue;
            //使われていなかったらセットして終了
            instance.SetStart(setStartPosition,itemId, waitTime, setFinishAction);
            return;
        }
    }

    /// <summary>
    /// インスタンスのプレハブで最初に実行される初期化（Add処理など「インスタンスでしか実行されない」処理を行う）
    /// </summary>
    public void InstanceInitialize()
    {
        GO = gameObject;
        TF = transform;
        imageTF=TF.Find("Image");
        imageSprite = TF.Find("Image").GetComponent<SpriteRenderer>();
    }
    private void Update(){
        animator.Update(Time.time);
    }
    
    
    /// <summary>
    /// インスタンスをスタートする
    /// </summary>
    /// <param name="setStartPosition"> 開始位置</param>
    /// <param name="itemId"> アイテムのID</param>
    /// <param name="waitTime"> アニメーション開始までの待ち時間</param>
    /// <param name="setFinishAction"> 終了時に呼ぶ処理</param>
    public void SetStart(Vector3 setStartPosition, int itemId,float waitTime, Action setFinishAction)
    {
        // The start point is jittered by up to 80 units in x and 30 units in y.
        TF.localPosition = new Vector3(
                             setStartPosition.x+UnityEngine.Random.Range(-80f,80f),
                             setStartPosition.y+UnityEngine.Random.Range(-30f,30f),
                             setStartPosition.z);
        finishAction=setFinishAction;
        // The sprite comes from FallItemController.spriteCache under the key Food_ plus the item
        // id.
        imageSprite.sprite = FallItemController.spriteCache["Food_"+itemId];
        // Zero scale hides the icon until the Scale animation first sets it.
        imageTF.localScale = new Vector3(0f,0f,0f);
        imageTF.eulerAngles=new Vector3(0f,0f,UnityEngine.Random.Range(0,360));
        
        // Clearing the animator drops any leftover steps on this clone before the new flight is
        // queued.
        animator.AllClear();
        // X and Y animate separately to 345 and 320; each update reads the other axis back from
        // the transform, so the two do not overwrite each other.
        animator.Add("FlyingAnimationX", totalAnimationTime, waitTime, TF.localPosition.x, 345, Animator.Animation.Linear, ()=>{}, ()=>{}, 
        (result) =>
        {
            TF.localPosition =new Vector3(result, TF.localPosition.y, TF.localPosition.z);
        },()=>{});
        animator.Add("FlyingAnimationY", totalAnimationTime, waitTime, TF.localPosition.y, 320, Animator.Animation.Linear, ()=>{}, ()=>{}, 
        (result) =>
        {
            TF.localPosition =new Vector3(TF.localPosition.x,result, TF.localPosition.z);
        },()=>{});
        animator.Add("FlyingAnimationRotate", totalAnimationTime, waitTime, imageTF.eulerAngles.z, UnityEngine.Random.Range(0,360), Animator.Animation.Linear, ()=>{}, ()=>{}, 
        (result) =>
        {
            imageTF.eulerAngles =new Vector3(0, 0,result);
        },()=>{});
        // QuarticIn shrinks slowly at first and fast near the end, from 100 to 20. Its completion
        // ends the flight, so setFinishAction must not be null.
        animator.Add("Scale", totalAnimationTime, waitTime, 100, 20, Animator.Animation.QuarticIn, ()=>{}, ()=>{}, 
        (result) =>
        {
            imageTF.localScale = new Vector3(result,result,result);
        },() => {
            finishAction();
            GO.SetActive(false);
        });
        // Activating the clone marks it busy for SetNewStart and lets its Update drive the
        // animator.
        GO.SetActive(true);
    }
}
