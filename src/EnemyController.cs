/*
 * Drives the single on-screen battle enemy: its HP and HP meter, item drops as damage builds up,
 * its sprite animations and its death. Reset or Appearance loads the stage's enemy data and
 * animations. Damage and SetAbsenceDamage lower HP and drop one item each time the damage dealt
 * passes another equal share of max HP, saving the drop count to UserData. Update must run every
 * frame, since every timed step here, from the damage flash to the four-step boss death, is queued
 * on one animator that only advances there. On death, control passes back to the battle manager
 * for the next enemy.
 */
using System.Collections.Generic;
using System;
using static com.dornetro.unityLibraries.L2;
using UnityEngine;
using Animator = com.dornetro.unityLibraries.L2.Animator;
using Debug = com.dornetro.unityLibraries.L2.Debug;

public class EnemyController : MonoBehaviour {
	// オリジナルプロパティ
	private static GirlManager girlManager {get{return Layout_Battle.girlManager; }}
	public static BattleManager battleManager {get{return Layout_Battle.battleManager; }}
	
	private Transform TF;
	
	// SS(Sprite Studio)
	public bool IsAlive {
        // Damage and DamageAction use the same test to ignore a dead enemy.
        get { return hp > 0; }
    }
	public void ssObjectFalse () {
		ssObject.SetActive (false);
	}

	private long hp;
	private long maxHp;
	/// <summary>
	/// Shared by all instances: its x scale is set to hp / maxHp, so 1 at full health and 0 when
	/// dead.
	/// </summary>
	public static Transform hpMeterTF;

	/// <summary>
	/// Number of drops spread over the enemy's whole HP, while nowDamageItemFallCount counts how
	/// many have already fallen.
	/// </summary>
	private long totalDamageItemFallCount;
	private long nowDamageItemFallCount;
	private int deadItemCount;

	private GameObject ssObject;
	private SsSprite ssSprite;

	private StageSetting.RealEnemyData realEnemyData;

	private SsAnimation SS_Appeared;
	private SsAnimation SS_Damage;
	private SsAnimation SS_Wait;
	
	private SpriteRenderer textureSprite;
	private GameObject textureSpriteObject;
	public static Transform effectRoot;

	/// <summary>
	/// Scratch holder for the latest lotted item id, overwritten on each drop.
	/// </summary>
	private static int fallItemId;
	private long totalFallItem_temp;
	private float appearanceAnimationTime;
	private SpriteRenderer bossDeadWhiteOut;

	/// <summary>
	/// ------------初期化(Initialize)
	/// </summary>
	///
	public void Reset (int stageNumber, int enemyNumber) {
		// Child lookups happen only on the first call, while ssSprite is still null, and later
		// calls reuse them.
		if (ssSprite == null) {
			ssObject = (transform.Find ("SSImage") as Transform).gameObject;
			ssSprite = (transform.Find ("SSImage") as Transform).GetComponent<SsSprite> ();
			textureSprite = (transform.Find ("Sprite") as Transform).GetComponent<SpriteRenderer> ();
			textureSpriteObject = (textureSprite as SpriteRenderer).gameObject;
		}

		// Stats come from the stage, the enemy number and the party's total attack, so HP can
		// differ between parties.
		realEnemyData = StageSetting.GetRealEnemyData (stageNumber, enemyNumber, GirlManager.GetPartyTotalAttackWithoutExCharacter());

		maxHp = realEnemyData.maxHp;
		hp = maxHp;
		
		hpMeterTF.localScale = new Vector3 (1, 1, 1);
		if (Debug.isEnableDebug)
			Layout_Battle.debugEnemyHp.SetNumber ((int)hp);

		totalDamageItemFallCount = realEnemyData.damageItemCount;
		// Unlike Appearance, Reset resumes the drop count saved in UserData, so thresholds already
		// passed earlier do not drop again.
		nowDamageItemFallCount = UserData.GetCurrentEnemyFallItemCount ();
		deadItemCount = realEnemyData.deadItemCount;

		// If any of the three animation loads throws, the download error opens, the battle is
		// flagged as stopped and the rest of the setup is skipped.
		try {
			SS_Appeared = (Asset.Load (realEnemyData.SSFileName + "_appeared_ssa", typeof(GameObject)) as GameObject).GetComponent<SsSprite> ().Animation;
			SS_Damage = (Asset.Load (realEnemyData.SSFileName + "_damages_ssa", typeof(GameObject)) as GameObject).GetComponent<SsSprite> ().Animation;
			SS_Wait = (Asset.Load (realEnemyData.SSFileName + "_wait_ssa", typeof(GameObject)) as GameObject).GetComponent<SsSprite> ().Animation;
		}
		catch (Exception) {
			GlobalLayoutController.OpenDownLoadError ();
			BattleManager.battleStopByError = true;
			return;
		}

		ssSprite.Animation = SS_Wait;
		textureSpriteObject.SetActive (false);
		ssObject.SetActive (true);
		// TF is assigned only here, and the boss death shake in step 3 relies on it.
		TF = transform;
		TF.localPosition = new Vector3 (0,0,0);

		// effectRoot must be set before Reset. The white-out stays hidden until a boss dies.
		bossDeadWhiteOut = effectRoot.Find ("BossDead/WhiteOut").GetComponent<SpriteRenderer>();
		bossDeadWhiteOut.gameObject.SetActive (false);
	}

	private Animator animator = new Animator();
	/// <summary>
	/// 毎フレーム呼び出されます
	/// </summary>
	public void Update () {
		animator.Update( Time.time );
	}

	/// <summary>
	/// 直接ダメージを与える。HPが0になるとそのままエネミーが倒される処理を行う。
	/// ダメージによるドロップアイテムの呼び出しも行う。
	/// </summary>
	/// <param name="setDamage">Set damage.</param>
	public void Damage (long setDamage, Vector3 position, GirlSetting.DropItemSettingBase[] dropItemTable) {
		// A dead enemy ignores further hits, so EnemyDead and the death animation run once.
		if (hp <= 0) {
			return;
		}
		hp -= setDamage;
		UserData.AddCurrentEnemyDamage (setDamage);
		// The clamp keeps the meter from going negative and caps the drop count at the full share
		// count.
		if (hp < 0)
			hp = 0;
		
		hpMeterTF.localScale = new Vector3 ((float)hp/(float)maxHp, 1, 1);
		if (Debug.isEnableDebug)
			Layout_Battle.debugEnemyHp.SetNumber (hp);
		
		// Integer step: with maxHp 1000 and 4 drops the step is 250. If hp falls from 1000 to 420,
		// 580 / 250 = 2, so items 1 and 2 fall. A later hit to 300 gives 700 / 250 = 2 again and
		// drops nothing.
		totalFallItem_temp = (maxHp - hp) / (maxHp / totalDamageItemFallCount);
		for (long fallItemCount = nowDamageItemFallCount + 1; fallItemCount <= totalFallItem_temp; fallItemCount++) {
			//ランダムなアイテムを1つずつ落としていきます。
			fallItemId = GirlSetting.DropItemLot ();
			BattleManager.AddWaitHarvestItem (fallItemId , 1);
			FallItemController.SetNewStart (fallItemId, position, false);
			UserData.UpFoodLogCount (BattleManager.playingStageNumber + (realEnemyData.isBoss ? "_Boss" : "_Enemy"), 1);
		}
		// Kept locally and in UserData so each threshold drops once, including across a Reset.
		nowDamageItemFallCount = totalFallItem_temp;
		UserData.SetCurrentEnemyFallItemCount (nowDamageItemFallCount);
		
		// The manager is told first, then the death animation starts.
		if (hp <= 0) {
			battleManager.EnemyDead ();
			DeadAnimation (dropItemTable);
		}
	}
	
	/// <summary>
	/// Plays the damage clip once. Cancelling the pending restore first means rapid hits restart
	/// its timer instead of queueing several restores.
	/// </summary>
	public void DamageAction () {
		if (hp <= 0) {
			return;
		}
		ssSprite.Animation = SS_Damage;
		ssSprite.AnimFrame = 0;
		ssSprite.PlayCount = 1;
		animator.Cancel ("DamageAction");
		animator.Add ("DamageAction", 0.3f, 0, 0, 0, Animator.Animation.Empty, null, null, null
			, delegate() {
				// Goes back to the wait clip with PlayCount 0, the same setting Appearance uses
				// for it.
				ssSprite.Animation = SS_Wait;
				ssSprite.PlayCount = 0;
			});
	}

	void DeadAnimation (GirlSetting.DropItemSettingBase[] dropItemTable) {
		// Cancelled so a pending restore cannot switch the dead sprite back to the wait clip.
		animator.Cancel ("DamageAction");
		if (!realEnemyData.isBoss) {	// realEnemyData.isBoss が false で通常エネミー
			ssObject.SetActive (false);

			// A normal enemy drops deadItemCount more items at random screen positions on top of
			// its damage drops, and the next enemy is readied at once.
			for (int deadItemCountIndex = 1; deadItemCountIndex <= deadItemCount; deadItemCountIndex ++) {
				fallItemId = GirlSetting.DropItemLot ();
				BattleManager.AddWaitHarvestItem (fallItemId, 1);
				FallItemController.SetNewStart (fallItemId, new Vector3 (UnityEngine.Random.Range (100, 490), UnityEngine.Random.Range (270, -150), 0), false);
				UserData.UpFoodLogCount (BattleManager.playingStageNumber + (realEnemyData.isBoss ? "_Boss" : "_Enemy"), 1);
			}

			battleManager.NextEnemyReady ();
		}
		else {	// realEnemyData.isBoss が true でボスエネミー
			BossDeadAnimation (dropItemTable);
		}
		return;
	}

	public void Appearance (int stageNumber, int enemyNumber, Action finishAction) {
		realEnemyData = StageSetting.GetRealEnemyData (stageNumber, enemyNumber, GirlManager.GetPartyTotalAttackWithoutExCharacter());

		// hp is left as it was until the appearance finishes, so an enemy still at 0 from the last
		// death ignores Damage during the entrance.
		maxHp = realEnemyData.maxHp;
		
		totalDamageItemFallCount = realEnemyData.damageItemCount;
		// A new enemy starts its drop count at zero, in UserData as well.
		nowDamageItemFallCount = 0;
		UserData.SetCurrentEnemyFallItemCount (nowDamageItemFallCount);
		deadItemCount = realEnemyData.deadItemCount;

		SS_Appeared = (Asset.Load (realEnemyData.SSFileName + "_appeared_ssa", typeof(GameObject)) as GameObject).GetComponent<SsSprite> ().Animation;
		SS_Damage = (Asset.Load (realEnemyData.SSFileName + "_damages_ssa", typeof(GameObject)) as GameObject).GetComponent<SsSprite> ().Animation;
		SS_Wait = (Asset.Load (realEnemyData.SSFileName + "_wait_ssa", typeof(GameObject)) as GameObject).GetComponent<SsSprite> ().Animation;
		
		// Bosses get a longer timing value for their entrance, 2 instead of 0.5.
		if (!realEnemyData.isBoss) {
			appearanceAnimationTime = 0.5f;
		}
		else {
			appearanceAnimationTime = 2f;
		}
			
		animator.Add( "Appearance",appearanceAnimationTime, 0.2f, 0, 0, Animator.Animation.Empty
			, null
			, delegate {
				// When the animation starts, the sprite is shown and the appeared clip plays once
				// from frame 0.
				ssObject.SetActive (true);
				
				ssSprite.Animation = SS_Appeared;
				ssSprite.AnimFrame = 0f;
				ssSprite.PlayCount = 1;
			}
			, null
			, delegate {
			
				// Full HP, the meter and the wait clip are restored only now, and finishAction
				// runs last.
				hp = maxHp;
				//HPメータをリセット
				hpMeterTF.localScale = new Vector3 (1, 1, 1);
				if (Debug.isEnableDebug)
					Layout_Battle.debugEnemyHp.SetNumber ((int)hp);
				
				ssSprite.Animation = SS_Wait;
				ssSprite.AnimFrame = 0f;
				ssSprite.PlayCount = 0;
				finishAction ();
			});
	}

	/// <summary>
	/// Item ids lotted for a dying boss, dropped in two batches by steps 3 and 4.
	/// </summary>
	List<int> bossDropItem;
	int bossDropItem_temp;
	int bossDropItemCount_temp;
	int bossDropItemCount_temp2;

	public void BossDeadAnimationByAbsence (GirlSetting.DropItemSettingBase[] dropItemTable) {
		BossDeadAnimation (dropItemTable);
	}
	void BossDeadAnimation (GirlSetting.DropItemSettingBase[] dropItemTable) {
		// All boss items are lotted and registered for harvest at once, before any is shown
		// falling.
		bossDropItem = new List<int> ();
		for (int deadItemCountIndex = 1; deadItemCountIndex <= deadItemCount; deadItemCountIndex ++) {
			bossDropItem_temp = GirlSetting.DropItemLot ();
			bossDropItem.Add (bossDropItem_temp);
			BattleManager.AddWaitHarvestItem (bossDropItem_temp, 1);
			UserData.UpFoodLogCount (BattleManager.playingStageNumber + (realEnemyData.isBoss ? "_Boss" : "_Enemy"), 1);
		}

		battleManager.BossDead ();
		
		// The animated sprite is swapped for a static dead texture, cut from a 512 by 512 area at
		// the texture's origin.
		textureSprite.sprite = Sprite.Create (Asset.Load (realEnemyData.SSFileName + "_dead", typeof(Texture2D)) as Texture2D, new Rect (0, 0, 512, 512), new Vector2 (0, 0));
		textureSprite.color = new Color (1, 1, 1, 1);
		
		textureSpriteObject.SetActive (true);
		ssObject.SetActive (false);
		
		// The white-out starts opaque at z 10, and step 2 moves it to z -20.
		bossDeadWhiteOut.transform.localPosition = new Vector3 (0, 0, 10);
		bossDeadWhiteOut.gameObject.SetActive (true);
		bossDeadWhiteOut.color = new Color (1, 1, 1, 1);
		BossDeadAnimationStep1 ();
	}
	void BossDeadAnimationStep1 () {	// 一瞬白くなる演出１
		//背景のBGMを停める。
		Sound.StopBGM();
		Sound.BossDeadFlash ();
		// The white-out alpha follows the animator value, given as 1 to 0, and the finish callback
		// chains the next step, as every step here does.
		animator.Add ("BossDeadAnimationStep1_WhiteOut", 0.5f, 0, 1, 0, Animator.Animation.Linear
			, null, null
			, delegate(float r) {
				bossDeadWhiteOut.color = new Color (1, 1, 1, r);
			}
			, delegate() {
				BossDeadAnimationStep2 ();
			});
	}
	void BossDeadAnimationStep2 () {	// エネミー画像がしもべに
		Sound.BossDeadFlash ();
		animator.Add ("BossDeadAnimationStep2_WhiteOut", 0.5f, 0.2f, 1,0 , Animator.Animation.Linear
			, null
			, delegate() {
				// On start the white-out is moved to z -20 and made opaque again while the dead
				// image is tinted red, so the fade that follows reveals it.
				bossDeadWhiteOut.transform.localPosition = new Vector3 (0, 0, -20);
				bossDeadWhiteOut.color = new Color (1, 1, 1, 1);
				textureSprite.color = new Color (1, 0, 0, 1);
			}
			, delegate(float r) {
				bossDeadWhiteOut.color = new Color (1, 1, 1, r);
			}
			, delegate() {
				BossDeadAnimationStep3 ();
			});
	}
	float BossDeadAnimationStep3_time = 2f; // アニメーション時間を変えた際にドロップアイテムのタイミングを合わせるための値
	void BossDeadAnimationStep3 () {	//（演出３）しもべが赤くなって消える（中にアイテムドロップ）
		// On start the boss death sound plays and the girls' stage clear action runs. Each update
		// shakes the image sideways by up to 5 units and sets its red tint's alpha.
		animator.Add ("BossDeadAnimationStep3_enemyAlpha", BossDeadAnimationStep3_time,0.5f, 1,0.6f, Animator.Animation.Linear
			, null
			, delegate {
				Sound.BossDead();
				girlManager.StageClearAction ();
			}
			, delegate(float r) {
				TF.localPosition = new Vector3 (UnityEngine.Random.Range (-5f, 5f), 0, 0);
				textureSprite.color = new Color (1, 0, 0, r);
				//エネミーのアルファ。最後に完全に消えちゃいます。
			}
			, delegate() {
				TF.localPosition = new Vector3 (0, 0, 0);
				BossDeadAnimationStep4 ();
			});
			
		// The first batch covers indices 0 to Count - Count / 2, bounded by Count: 5 items give
		// 0..3, 4 give 0..2 and 1 gives just 0. Step 4 drops the rest, so each item falls once.
		bossDropItemCount_temp = bossDropItem.Count - (bossDropItem.Count / 2);
		for (int bossDropItemCount = 0; bossDropItemCount <= bossDropItemCount_temp && bossDropItemCount < bossDropItem.Count; bossDropItemCount ++) {
			// The loop variable is one variable across all iterations, so it is copied to give
			// each closure its own index.
			int i_copy = bossDropItemCount;
			// Each drop gets a distinct name by index and a random timing value between 0.5 and
			// the step 3 timing.
			animator.Add ("BossDeadAnimationStep3_item" + bossDropItemCount, UnityEngine.Random.Range (0.5f, BossDeadAnimationStep3_time), 0,0,0, Animator.Animation.Empty
				, null, null, null
				, delegate() {
					FallItemController.SetNewStart (bossDropItem [i_copy], new Vector3 (UnityEngine.Random.Range (100, 490), UnityEngine.Random.Range (270, -150), 0), false);
				});
		}
	}
	void BossDeadAnimationStep4 () {	//（演出４）
		Sound.StopAllSE();
		Sound.BossDeadFlash ();

		// The clear bonus popup opens here only if ClearBonusController.SetReady was called
		// earlier.
		if (ClearBonusController.viewClearBonusFlag)
			ClearBonusController.StaticStart ();
		animator.Add ("BossDeadAnimationStep4_enemyAlpha", 0.2f, 0.1f, 1, 0, Animator.Animation.Linear
			, null
			, delegate {
				// Second batch: with 5 items this is index 4 alone, and with 1 item the start 2
				// exceeds the end 0, so nothing drops.
				bossDropItemCount_temp = bossDropItem.Count - (bossDropItem.Count / 2) + 1;
				bossDropItemCount_temp2 = bossDropItem.Count - 1;
				for (int bossDropItemCount = bossDropItemCount_temp; bossDropItemCount <= bossDropItemCount_temp2; bossDropItemCount ++) {
					FallItemController.SetNewStart (bossDropItem [bossDropItemCount], new Vector3 (UnityEngine.Random.Range (100, 490), UnityEngine.Random.Range (270, -150), 0), false);
				}
			}
			, delegate(float r) {
				textureSprite.color = new Color (1, 0, 0, r);
				bossDeadWhiteOut.color = new Color (1, 1, 1, r);
			}
			, delegate() {
				// Hides the white-out and lets the battle manager move on after the boss.
				bossDeadWhiteOut.gameObject.SetActive (false);
				battleManager.NextEnemyReadyByBossDead ();
			});
	}
	
	/// <summary>
	/// Running totals of offline damage and kills, which nothing in this class resets.
	/// </summary>
	public static int totalAbsenceDamage;
	public static int totalAbsenceDeadEnemy;
	public void SetAbsenceFirstDamage (long setDamage) {
		// hp never goes below 1 here, so this first offline hit cannot kill. It also drops no
		// items and leaves UserData untouched.
		hp -= setDamage;
		if (hp < 1)	// さいしょのダメージではHP全壊させずに
			hp = 1;
		
		hpMeterTF.localScale = new Vector3 ((float)hp/(float)maxHp, 1, 1);
		if (Debug.isEnableDebug)
			Layout_Battle.debugEnemyHp.SetNumber (hp);
	}
	
	/// <summary>
	/// 放置ダメージを与える。HPが0になるとそのままエネミーが倒される処理を行う。
	/// ダメージによるドロップアイテムの呼び出しも行う。
	/// </summary>
	/// <param name="setDamage">Set damage.</param>
	public void SetAbsenceDamage (int setDamage, GirlSetting.DropItemSettingBase[] dropItemTable) {
		// When the manager disallows further offline damage, the call does nothing.
		if (!BattleManager.isEnableMoreAbsenceDamage)
			return;
		
		hp -= setDamage;
		
		totalAbsenceDamage += setDamage;
		
		UserData.AddCurrentEnemyDamage (setDamage);
		
		totalFallItem_temp = (maxHp - hp) / (maxHp / totalDamageItemFallCount);
		for (long fallItemCount = nowDamageItemFallCount + 1; fallItemCount <= totalFallItem_temp; fallItemCount++) {
			//ランダムなアイテムを1つずつ落とていきます。
			fallItemId = GirlSetting.DropItemLot ();
			BattleManager.AddWaitHarvestItem (fallItemId , 1);
			// Offline drops start at the origin and pass true to SetNewStart, and normal enemies
			// log them under the _Enemy_Absence key.
			FallItemController.SetNewStart (fallItemId, new Vector3 (0, 0, 0), true);
			UserData.UpFoodLogCount (BattleManager.playingStageNumber + (realEnemyData.isBoss ? "_Boss" : "_Enemy_Absence"), 1);
		}
		nowDamageItemFallCount = totalFallItem_temp;
		UserData.SetCurrentEnemyFallItemCount (nowDamageItemFallCount);

		// HP at or below 0 counts as a kill here.
		if (hp <= 0) {
			hp = 0;
			// On a kill, hp is pinned to 0 and the sprite is hidden before the manager handles the
			// death.
			ssObject.SetActive (false);
			
			totalAbsenceDeadEnemy ++;
			
			BattleManager.AbsenceEnemyDead (dropItemTable);
			//オフライン報酬イベントでも、ボス以外のエネミーはここで倒します
			nowDamageItemFallCount = 0;
			UserData.SetCurrentEnemyFallItemCount (nowDamageItemFallCount);
			
			//エネミーが死ぬアイテムも1つずつ落とします
			if (!realEnemyData.isBoss) {	// realEnemyData.isBoss が false で通常エネミー
				for (int deadItemCountIndex = 0; deadItemCountIndex <= deadItemCount; deadItemCountIndex ++) {
					fallItemId = GirlSetting.DropItemLot ();
					BattleManager.AddWaitHarvestItem (fallItemId, 1);
					FallItemController.SetNewStart (fallItemId, new Vector3 (0, 0, 0), true);
					UserData.UpFoodLogCount (BattleManager.playingStageNumber + (realEnemyData.isBoss ? "_Boss" : "_Enemy_Absence"), 1);
				}
			}
		}
		
		// The meter is set after the kill branch, so it shows the clamped 0.
		hpMeterTF.localScale = new Vector3 ((float)hp/(float)maxHp, 1, 1);
		if (Debug.isEnableDebug)
			Layout_Battle.debugEnemyHp.SetNumber (hp);
	}
}
