/*
 * Drives a party member's automatic and tap attacks against the raid boss. Update keeps the frame
 * animation running and, while battle actions and battle progress are on, counts down the attack
 * cycle; SetAttackStart plays a wind-up, after which SetAttack works out the damage and the number
 * of hits. AttackChain deals one hit per call, drops an item every dropItemCycleCount hits and
 * schedules itself until all hits land, and SetAttackEnd returns the girl to her wait animation.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class RaidBossGirlController : GirlController {
	public static GameObject baseObject;
	public static Transform parentTransform;

	private static GameObject newObject;

	//-- Method ------------------------------
	//----------------------------
	private static RaidBossEnemyController enemyController { get { return Layout_RaidBossBattle.enemyController; } }

	//----------------------------
	public static RaidBossGirlController MakeNewGirl () {
		// Each call instantiates a new girl from the template under parentTransform and returns
		// her controller.
		newObject = Instantiate (baseObject) as GameObject;
		newObject.transform.parent = parentTransform;
		newObject.transform.localScale = baseObject.transform.localScale;

		return newObject.GetComponent<RaidBossGirlController>();
	}

	//----------------------------
	void Update () {
		FrameAnimation();

		if (!enabeleBattleAction) { return; }
		if (!RaidBossBattleManager.enableBattleProgress) { return; }
		AttackWait();
	}

	//----------------------------
	private void AttackWait () {
		if (realGirlData == null) { return; }

		attackWait -= Time.deltaTime;
		if (attackWait > 0) { return; }
		// The timer is reset even while an attack is still running, so that cycle is skipped
		// rather than queued.
		attackWait = realGirlData.attackCycleSecond;

		if (attacking) { return; }
		SetAttackStart();
	}

	//----------------------------
	private void SetAttackStart () {
		animationLoopEnable = false;
		TaskCancel("Attack");
		SetNewAnimation("attack01");
		Action callback = () => {
			SetAttack();
		};
		AddWaitTask("Attack", 0.25f, null, callback);
	}

	//----------------------------
	private void SetAttack (bool tapAttack = false) {
		attacking = true;
		animationLoopEnable = true;
		// Clears pending tasks, so a tap attack cancels a pending wind-up or a running chain and
		// starts over.
		TaskAllClear();

		if (tapAttack) {
			if (isExCharacter) {
				viewDamage = realGirlData.attackPerSecond;
				viewDamageMagnification = tapAttackMagnification;
				damage = viewDamage * tapAttackMagnification;
			} else {
				viewDamage = GirlManager.GetPartyTotalAttackWithoutExCharacter();
				viewDamageMagnification = tapAttackMagnification;
				damage = viewDamage * tapAttackMagnification;
			}
		} else {
			// An automatic attack deals one cycle's worth of damage: 120 attack per second with a
			// 1.5 second cycle gives 180, cast to int.
			damage = (int)(realGirlData.attackPerSecond * realGirlData.attackCycleSecond);
			viewDamage = damage;
			viewDamageMagnification = 1;
		}

		if (!tapAttack) {
			attackCount = realGirlData.attackCount;
			mousePosition = new Vector3(Random.Range(250f, 450f), Random.Range(-100f, 150f), 0);
		} else {
			attackCount = 1;
			mousePosition = com.dornetro.unityLibraries.L2.Input.GetMousePosition();
		}
		// The chosen point is jittered by up to 50 units in x and y.
		mousePosition = new Vector3(mousePosition.x + Random.Range(-50f, 50f), mousePosition.y + Random.Range(-50f, 50f), 0);
		attackChainCount = 0;

		AttackChain(tapAttack);
	}

	//----------------------------
	private void AttackChain (bool tapAttack = false) {
		//------------------------
		if (RaidBossBattleManager.timeUpFlag) {
			SetAttackEnd();
			return;
		}

		//------------------------
		if (!enemyController.IsAlive) {
			SetAttackEnd();
			return;
		}

		enableFrameAnimation = false;
		// Each hit deals an equal share of the damage, for example 180 over 3 hits gives 60 per
		// hit.
		DamageTextController.SetNewStart(viewDamage / attackCount, mousePosition, viewDamageMagnification);
		enemyController.Damage(damage / attackCount, mousePosition, realGirlData.dropItemTable);
		enemyController.DamageAction();

		// Create attack effect.
		AttackEffectController.SetNewStart(realGirlData.attackEffectName, mousePosition);

		// Item Drop.
		attackCountForItemDrop ++;
		if (attackCountForItemDrop >= realGirlData.dropItemCycleCount) {
			fallItemId = GirlSetting.DropItemLot();
			RaidBossFallItemController.SetNewStart(fallItemId, mousePosition);
			attackCountForItemDrop = 0;
		}

		// Frame names end in a four-digit number, so frame 3 is imageFileName + "_attack02_f6" +
		// "0003".
		girlImageSprite.sprite = spriteCache[realGirlData.imageFileName + "_attack02_f6" + string.Format ("{0:D4}", 0)];
		SetNewAnimation("attack02_f6");
		for (int num = 1; num < realGirlData.attackAnimationFrameCount; num ++) {
			int num_copy = num;
			Action chainCallback = () => {
				girlImageSprite.sprite = spriteCache[realGirlData.imageFileName + "_attack02_f6" + string.Format ("{0:D4}", num_copy)];
			};
			AddWaitTask("AttackChain", animatingFrameCycle, null, chainCallback);
		}
		// Runs after the frame tasks are queued, and either ends the attack after attackCount hits
		// or starts the next hit.
		Action cycleCallback = () => {
			attackChainCount ++;
			if (attackChainCount >= attackCount) {
				SetAttackEnd();
			} else {
				AttackChain();
			};
		};
		AddWaitTask("AttackChain", animatingFrameCycle, null, cycleCallback);
	}

	//----------------------------
	private void SetAttackEnd () {
		enableFrameAnimation = true;
		animationLoopEnable = true;
		SetNewAnimation("attack03");
		TaskAllClear();
		Action callback = () => {
			SetNewAnimation("wait");
			attacking = false;
		};
		AddWaitTask("Attack", 0.2f, null, callback);
	}

	//----------------------------
	public void TapAttack () {
		SetAttack(true);
	}
}
