/*
 * Drives a collectible bill on one farm plot. SetOnField shows the image for status 1 to 3 and
 * starts looping sparkle effects. A click pays gold once, clears the plot's stored status, plays a
 * sound, and shrinks the image before hiding the object. All motion runs through one animator that
 * Update advances each frame with Time.time, and the isEnbable flag limits the payout to one click
 * per SetOnField.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

public class WildBillContorller : MonoBehaviour {
	//ビルステータスのベース獲得金額、飛んでいくコインの枚数
	public static int[] getGoldBase			= new int[]{0, 400, 700, 10000};
	private static int[] flyingCoinCount= new int[]{0, 80, 120, 150};

	public int selfNumber;										//自身の圃場番号
	private Dictionary<int, Transform> BillImageTF;	//ビルのステータス毎の画像
	private Transform[] kirakiraTF;						//ビルを収穫すると出現するキラキラエフェクト
	private int billStatus;										//ビルのステータス
	public GameObject GO;											//ゲームオブジェクト
	public Transform TF;											//Transform
	private com.dornetro.unityLibraries.L2.Animator animator						= new com.dornetro.unityLibraries.L2.Animator();		//アニメーション			
	public bool isEnbable;										//機能が有効か否か
	public bool isHarvestAnimation;						//ハーベストアニメーションが実行中か否か

	//初期化
	public void Awake() {
		GO				= gameObject;
		TF				= transform;

		BillImageTF					= new Dictionary<int, Transform>();
		BillImageTF[1]			= TF.Find("BillImage_1");
		BillImageTF[2]			= TF.Find("BillImage_2");
		BillImageTF[3]			= TF.Find("BillImage_3");
		
		kirakiraTF					= new Transform[3];
		kirakiraTF[0]				= TF.Find("Kirakira/1");
		kirakiraTF[1]				= TF.Find("Kirakira/2");
		kirakiraTF[2]				= TF.Find("Kirakira/3");

		TF.Find("ClickTarget").GetComponent<ClickTargetController>().onClickAction	= () => OnClickAction();
		
		GO.SetActive(false);
	}

	//更新
	public void Update() {
		// Without this call no animation advances, so the harvest finish callback would never hide
		// the object.
		animator.Update(Time.time);
	}

	//表示
	public void SetOnField(int setStatus) {
		// Clearing first stops sparkle loops left from an earlier display. Status 0 returns right
		// after that and leaves visibility as it was.
		animator.AllClear();
		if(setStatus == 0){
			return;
		}

		billStatus							= setStatus;
		isEnbable								= true;
		isHarvestAnimation			= false;

		for(int a = 1; a <= 3; a++){
			BillImageTF[a].gameObject.SetActive(a == setStatus);
		}
		// Resets the scale that the harvest update callback overwrote on this image.
		BillImageTF[setStatus].transform.localScale	= new Vector3(125, 125, 125);
		foreach(Transform tf in kirakiraTF)
			SetKirakiraAnimation(tf);

		GO.SetActive(true);
	}

	//クリックされた時
	private void OnClickAction() {
		if(!isEnbable){ return; }										//機能OFFの場合

		// Cleared before paying, so further clicks return early until SetOnField enables the bill
		// again.
		isEnbable				= false;

		//獲得金額計算　＊　ゲームデータ通貨量ベース
		long getGold					= (long) (getGoldBase[billStatus] * Layout_Farm.farmLevelSetting.wildBillBase);

		//座標指定
		Vector3 arTF;
		// The flying coins start from this bill's local position, converted by
		// FarmManager.GetScreenPosition.
		Vector3 clickLP		= base.transform.localPosition;
		arTF							= FarmManager.GetScreenPosition(clickLP.x, base.transform.localPosition.y);

		//金獲得
		UserData.UpGoldCount(getGold);
		UserData.UpGoldLogCount("WildBill", getGold);
		// The payout is the status base times the farm setting, cast to long. For example, status
		// 2 with a wildBillBase of 1.5 gives 1050 gold, carried by 120 flying coins.
		Layout_Farm.flyingCoinController.SetNewCoinsWithCoinGroupId(flyingCoinCount[billStatus], getGold, arTF, false);

		//その圃場のビルステータスをリセット
		UserData.Farm_SetWildBillStatus(selfNumber, 0);

		//収穫SE
		if(billStatus == 3){
			Sound.PlaySEAutoChannel(Asset.Load("SE_WildBill_3Harvest", typeof(AudioClip)) as AudioClip, 1f);
		}else{
			Sound.PlaySEAutoChannel(Asset.Load("SE_WildBill", typeof(AudioClip)) as AudioClip, 1f);
		}

		//アニメーション 収穫
		isHarvestAnimation = true;
		// The update callback writes r into all three scale axes. The finish callback clears
		// isHarvestAnimation and hides the object.
		animator.Add("HarvestAnimation", 0.5f, 0, 125f, 0, com.dornetro.unityLibraries.L2.Animator.Animation.Linear, null, null,
			(r) => {
				BillImageTF[billStatus].transform.localScale = new Vector3(r, r, r);
			},
			() => {
				isHarvestAnimation = false;
				GO.SetActive(false);
			}
		);
	}

	//キラキラのアニメーション
	private void SetKirakiraAnimation(Transform kirakiraTF) {
		kirakiraTF.localScale			= new Vector3(0, 0, 0);
		kirakiraTF.localPosition	= new Vector3(UnityEngine.Random.Range(-150f, 150f), UnityEngine.Random.Range(-70f, 70f), -0.5f);
		// Each sparkle gets its own animation name from its transform name. Its finish callback
		// calls this method again, so every cycle restarts at zero scale at a new random spot
		// within ±150 by ±70 until AllClear stops it.
		animator.Add("kirakiraAnimation"+kirakiraTF.name, 1f, UnityEngine.Random.Range(0f, 1f), 0, 75,
			com.dornetro.unityLibraries.L2.Animator.Animation.QuinticJump, () => {}, () => {},
			(r) => {
				kirakiraTF.localScale = new Vector3(r, r, r);
			},
			() => {
				SetKirakiraAnimation(kirakiraTF);
			}
		);
	}
}
