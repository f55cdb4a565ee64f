/*
 * Drives one summoned extra character in battle. Initialize loads its data, the SsSprite
 * animations and the smoke children. SetStart shows it and starts the wait loop and a smoke burst,
 * and Update then runs frame animation and counts down to automatic attacks. An attack is a chain
 * of named wait tasks: SetAttackStart winds up, SetAttack fixes damage and target, AttackChain
 * lands one hit per step until attackCount is reached, and SetAttackEnd returns to wait. SetEnd
 * hides the character and destroys its object when the last smoke puff ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class SummonExController : com.dornetro.unityLibraries.L2_MonoBehaviour {
	private GirlSetting.RealGirlData realGirlData;
	private GameObject GO;
	public Transform TF;
	private SpriteRenderer girlImageSprite;

	private SsSprite SSSprite;
	Dictionary<string, SsAnimation> SSCache;
	GameObject SSSpriteGO;
	GameObject girlImageSpriteGO;

	private GameObject shadowGO;
	/// <summary>
	/// Seconds left until the next automatic attack.
	/// </summary>
	private float attackWait;
	private bool enableFrameAnimation = false;
	/// <summary>
	/// True while the SsSprite plays instead of frame sprites. FrameAnimation runs only while this
	/// is false.
	/// </summary>
	private bool SSMode = false;
	private float animatingFrameWait;
	private int animatingFrameCount = 0;
	private string animationAction = "wait";
	private bool animationLoopEnable = true;
	/// <summary>
	/// Last frame index of each animation; frames run from 0 to this value inclusive. Initialize
	/// overwrites the attack02_f6 entry from the character data.
	/// </summary>
	private Dictionary<string, int> animationFrameCount = new Dictionary<string, int>() {
		{ "wait", 32 },
		{ "attack01", 8 },
		{ "attack02_f6", 5 },
		{ "attack03", 8 }
	};

	/// <summary>
	/// Seconds per frame, about 30 frames a second.
	/// </summary>
	static float animatingFrameCycle = 0.033f;
	/// <summary>
	/// Hits since the last item drop, counted across both automatic and tap attacks.
	/// </summary>
	int attackCountForItemDrop = 0;
	static int fallItemId;
	SpriteRenderer[] smokeSR;
	GameObject[] smokeGO;
	Transform[] smokeTF;

	static EnemyController enemyController {
		get {
			return Layout_Battle.enemyController;
		}
	}

	public void Initialize (string exGirlId) {
		realGirlData = GirlSetting.GetRealExGirlData(exGirlId, 1);
		GO = this.gameObject;
		TF = this.transform;
		girlImageSprite = TF.Find("GirlImage").GetComponent<SpriteRenderer>();
		girlImageSpriteGO = girlImageSprite.gameObject;

		SSSprite = TF.Find("SSImage").GetComponent<SsSprite>();
		SSSpriteGO = SSSprite.gameObject;
		SSCache = new Dictionary<string, SsAnimation>();
		// Only wait, attack01 and attack03 are cached. attack02_f6 always uses frame sprites, as
		// SetNewAnimation shows.
		SSCache["wait"] = (com.dornetro.unityLibraries.L2.Asset.Load(realGirlData.imageFileName + "_wait_ssa", typeof(GameObject)) as GameObject).GetComponent<SsSprite>().Animation;
		SSCache["attack01"] = (com.dornetro.unityLibraries.L2.Asset.Load(realGirlData.imageFileName + "_attack01_ssa", typeof(GameObject)) as GameObject).GetComponent<SsSprite>().Animation;
		SSCache["attack03"] = (com.dornetro.unityLibraries.L2.Asset.Load(realGirlData.imageFileName + "_attack03_ssa", typeof(GameObject)) as GameObject).GetComponent<SsSprite>().Animation;

		shadowGO = TF.Find("Shadow").gameObject;

		animationFrameCount["attack02_f6"] = realGirlData.attackAnimationFrameCount;

		smokeSR = new SpriteRenderer[4];
		smokeGO = new GameObject[4];
		smokeTF = new Transform[4];
		for (int i = 0; i < 4; i++) {
			// Expects children Smoke/Smoke_1 through Smoke/Smoke_4.
			smokeTF[i] = TF.Find("Smoke/Smoke_" + (i + 1));
			smokeGO[i] = smokeTF[i].gameObject;
			smokeSR[i] = smokeTF[i].GetComponent<SpriteRenderer>();
		}
	}

	bool isEnable = false;
	public void SetStart () {
		GO.SetActive(true);
		isEnable = true;

		// The random first wait in 0 up to the cycle length keeps summoned characters from
		// attacking in step.
		attackWait = UnityEngine.Random.Range(0f, realGirlData.attackCycleSecond);
		enableFrameAnimation = true;
		SSSpriteGO.transform.localPosition = realGirlData.positionAdjust;
		girlImageSpriteGO.transform.localPosition = realGirlData.positionAdjust;

		enabeleBattleAction = true;

		SetNewAnimation("wait");
		SmokeAnimation();
	}

	public bool enabeleBattleAction = false;
	void Update () {
		if (!isEnable) return;

		if (!SSMode) {
			FrameAnimation();
		}

		if (!enabeleBattleAction) return;
		if (!BattleManager.enableBattleProgress) return;

		AttackWait();
	}

	void AttackWait () {
		if (realGirlData == null) return;
		attackWait -= UnityEngine.Time.deltaTime;
		if (attackWait > 0) return;

		// The countdown restarts even while an attack is still running, so a busy cycle is skipped
		// rather than queued.
		attackWait = realGirlData.attackCycleSecond;

		if (attacking) return;

		SetAttackStart();
	}

	protected bool attacking = false;
	void SetAttackStart () {
		animationLoopEnable = false;
		// Cancelling pending Attack tasks leaves only this 0.25 s wind-up to lead into SetAttack.
		TaskCancel("Attack");

		SetNewAnimation("attack01");
		System.Action onCompleteFunction = () => { SetAttack(); };
		AddWaitTask("Attack", 0.25f, null, onCompleteFunction);
	}

	protected Vector3 mousePosition;
	protected int damage;
	protected int attackCount;
	int attackChainCount = 0;
	void SetAttack (bool tapAttack = false) {
		// The flag is set here rather than in SetAttackStart. It stays set until 0.2 s after
		// SetAttackEnd.
		attacking = true;
		animationLoopEnable = !realGirlData.antiAttackAnimationLoop;

		if (tapAttack) {
			// A tap hit uses the party total without extra characters times the tap magnification.
			// For example, 500 × 10 gives 5000.
			damage = GirlManager.GetPartyTotalAttackWithoutExCharacter() * GirlController.tapAttackMagnification;
		} else {
			// Automatic damage is attack per second times cycle length, truncated; for example,
			// 120 × 1.5 gives 180.
			damage = (int)(realGirlData.attackPerSecond * realGirlData.attackCycleSecond);
		}
		if (!tapAttack) {
			attackCount = realGirlData.attackCount;
			// The automatic target is picked in x 250–450, y -100–150, then shifted by up to ±50
			// on each axis below.
			mousePosition = new UnityEngine.Vector3(UnityEngine.Random.Range(250f, 450f), UnityEngine.Random.Range(-100f, 150f), 0f);
		} else {
			attackCount = 1;
			mousePosition = com.dornetro.unityLibraries.L2.Input.GetMousePosition();
		}
		mousePosition = new UnityEngine.Vector3(mousePosition.x + UnityEngine.Random.Range(-50f, 50f), mousePosition.y + UnityEngine.Random.Range(-50f, 50f), 0f);
		attackChainCount = 0;
		AttackChain(tapAttack);
	}

	void AttackChain (bool tapAttack = false) {
		if (!isEnable) return;
		if (!enemyController.IsAlive) {
			SetAttackEnd();
			return;
		}
		enableFrameAnimation = false;
		// Each hit deals damage / attackCount with integer division. 180 / 4 gives 45; with 181,
		// the leftover 1 is never dealt.
		DamageTextController.SetNewStart(damage / attackCount, mousePosition, 1);
		enemyController.Damage(damage / attackCount, mousePosition, realGirlData.dropItemTable);
		enemyController.DamageAction();
		AttackEffectController.SetNewStart(realGirlData.attackEffectName, mousePosition);

		attackCountForItemDrop++;
		// An item drops on every dropItemCycleCount-th hit, and the counter then starts over.
		if (attackCountForItemDrop >= realGirlData.dropItemCycleCount) {
			fallItemId = GirlSetting.DropItemLot();
			BattleManager.AddWaitHarvestItem(fallItemId);
			FallItemController.SetNewStart(fallItemId, mousePosition);
			attackCountForItemDrop = 0;
		}

		girlImageSprite.sprite = GirlController.spriteCache[realGirlData.imageFileName + "_attack02_f6" + string.Format("{0:D4}", 0)];
		SetNewAnimation("attack02_f6");
		// Queues frames 1 to N-1 under the AttackChain name, one every 0.033 s. i_copy gives each
		// closure its own frame number.
		for (int i = 1; i < realGirlData.attackAnimationFrameCount; i++) {
			int i_copy = i;
			System.Action onCompleteFunction = () => { girlImageSprite.sprite = GirlController.spriteCache[realGirlData.imageFileName + "_attack02_f6" + string.Format("{0:D4}", i_copy)]; };
			AddWaitTask("AttackChain", animatingFrameCycle, null, onCompleteFunction);
		}

		{
			// The last step counts the hit and either ends the attack or starts the next hit. With
			// attackCount 3, AttackChain runs three times and then calls SetAttackEnd.
			System.Action onCompleteFunction = () => { attackChainCount++; if (attackChainCount >= attackCount) { SetAttackEnd(); }else{ AttackChain(); } };
			AddWaitTask("AttackChain", animatingFrameCycle, null, onCompleteFunction);
		}
	}

	void SetAttackEnd () {
		enableFrameAnimation = true;
		animationLoopEnable = true;
		SetNewAnimation("attack03");
		// Clears leftover AttackChain tasks as well, including when the enemy died mid-chain.
		TaskAllClear();
		System.Action onCompleteFunction = () => { SetNewAnimation("wait"); attacking = false; };
		AddWaitTask("Attack", 0.2f, null, onCompleteFunction);
	}

	public void TapAttack () {
		if (!isEnable) return;

		SetAttack(true);
	}

	void FrameAnimation () {
		if (enableFrameAnimation == false) return;
		if (girlImageSprite == null) return;
		animatingFrameWait -= UnityEngine.Time.deltaTime;
		if (animatingFrameWait > 0) return;
		animatingFrameWait = animatingFrameCycle;
		animatingFrameCount++;
		// With wait's value of 32 the counter goes 1..32; at 33 it wraps to 0 when looping, or is
		// stepped back to hold the last frame when not.
		if (animationFrameCount[animationAction] < animatingFrameCount) {
			if (animationLoopEnable) {
				animatingFrameCount = 0;
			} else {
				animatingFrameCount--;
			}
		}

		if (animationAction == "wait") {
			// The wait loop draws only even frames from 0 to 30, so it changes sprite every other
			// tick. Skipped ticks keep the previous sprite.
			if (animatingFrameCount == 32 || animatingFrameCount % 2 != 0) {
				return;
			}
			girlImageSprite.sprite = GirlController.spriteCache[realGirlData.imageFileName + "_" + animationAction + string.Format("{0:D4}", animatingFrameCount)];
		} else {
			girlImageSprite.sprite = GirlController.spriteCache[realGirlData.imageFileName + "_" + animationAction + string.Format("{0:D4}", animatingFrameCount)];
		}
	}

	void SetNewAnimation (string setAction) {
		animationAction = setAction;
		animatingFrameWait = animatingFrameCycle;
		animatingFrameCount = 0;

		if (animationLoopEnable) {
			// PlayCount follows animationLoopEnable: 0 while looping, 1 otherwise.
			SSSprite.PlayCount = 0;
		} else {
			SSSprite.PlayCount = 1;
		}

		if (setAction == "attack02_f6" || SSSprite == null) {
			girlImageSprite.sprite = GirlController.spriteCache[realGirlData.imageFileName + "_" + animationAction + string.Format("{0:D4}", animatingFrameCount)];
			SSMode = false;
			girlImageSpriteGO.SetActive(true);
			if (SSSprite != null) {
				SSSpriteGO.SetActive(false);
			}
		} else if (setAction == "wait") {
			// The chance is rolled each time wait starts; with useSSPercentage 0.3, about 30% of
			// wait periods use the SsSprite.
			if (UnityEngine.Random.Range(0f, 1f) <= GirlManager.useSSPercentage) {
				SSSprite.Animation = SSCache[animationAction];
				SSMode = true;
				girlImageSpriteGO.SetActive(false);
				SSSpriteGO.SetActive(true);
			} else {
				girlImageSprite.sprite = GirlController.spriteCache[realGirlData.imageFileName + "_" + animationAction + string.Format("{0:D4}", animatingFrameCount)];
				SSMode = false;
				girlImageSpriteGO.SetActive(true);
				SSSpriteGO.SetActive(false);
			}
		} else {
			// attack01 and attack03 always use the SsSprite.
			SSSprite.Animation = SSCache[animationAction];
			SSMode = true;
			girlImageSpriteGO.SetActive(false);
			SSSpriteGO.SetActive(true);
		}
	}

	/// <summary>
	/// Four 1.2 s puffs fade from opaque to clear while drifting from (0, -10). They end near (120,
	/// 110), (-120, 110), (60, 230) and (-60, 230). Cancelling first stops a restart from
	/// overlapping earlier puffs.
	/// </summary>
	void SmokeAnimation () {
		TaskCancel("smoke0");
		TaskCancel("smoke1");
		TaskCancel("smoke2");
		TaskCancel("smoke3");

		{
			System.Action onDestroyFunction = () => { smokeGO[0].SetActive(false); };
			AddAnimationTask("smoke0", 1.2f, 0f, 0, 0f, 1f, com.dornetro.unityLibraries.L2.Animator.Animation.QuadraticOut, null, () => {
				smokeTF[0].localPosition = new Vector3(0f, -10f, -2f);
				smokeSR[0].color = new Color(1f, 1f, 1f, 1f);
				smokeGO[0].SetActive(true);
			}, (float r) => {
				smokeSR[0].color = new Color(1f, 1f, 1f, 1f - r);
				smokeTF[0].localPosition = new Vector3(0f + r * 120f, -10f + r * 120f, -2f);
			}, onDestroyFunction);
		}
		{
			System.Action onDestroyFunction = () => { smokeGO[1].SetActive(false); };
			AddAnimationTask("smoke1", 1.2f, 0f, 0, 0f, 1f, com.dornetro.unityLibraries.L2.Animator.Animation.QuadraticOut, null, () => {
				smokeTF[1].localPosition = new Vector3(0f, -10f, -2f);
				smokeSR[1].color = new Color(1f, 1f, 1f, 1f);
				smokeGO[1].SetActive(true);
			}, (float r) => {
				smokeSR[1].color = new Color(1f, 1f, 1f, 1f - r);
				smokeTF[1].localPosition = new Vector3(0f - r * 120f, -10f + r * 120f, -2f);
			}, onDestroyFunction);
		}
		{
			System.Action onDestroyFunction = () => { smokeGO[2].SetActive(false); };
			AddAnimationTask("smoke2", 1.2f, 0f, 0, 0f, 1f, com.dornetro.unityLibraries.L2.Animator.Animation.QuadraticOut, null, () => {
				smokeTF[2].localPosition = new Vector3(0f, -10f, -2f);
				smokeSR[2].color = new Color(1f, 1f, 1f, 1f);
				smokeGO[2].SetActive(true);
			}, (float r) => {
				smokeSR[2].color = new Color(1f, 1f, 1f, 1f - r);
				smokeTF[2].localPosition = new Vector3(0f + r * 60f, -10f + r * 240f, -2f);
			}, onDestroyFunction);
		}
		{
			System.Action onDestroyFunction = () => { smokeGO[3].SetActive(false); };
			AddAnimationTask("smoke3", 1.2f, 0f, 0, 0f, 1f, com.dornetro.unityLibraries.L2.Animator.Animation.QuadraticOut, null, () => {
				smokeTF[3].localPosition = new Vector3(0f, -10f, -2f);
				smokeSR[3].color = new Color(1f, 1f, 1f, 1f);
				smokeGO[3].SetActive(true);
			}, (float r) => {
				smokeSR[3].color = new Color(1f, 1f, 1f, 1f - r);
				smokeTF[3].localPosition = new Vector3(0f - r * 60f, -10f + r * 240f, -2f);
			}, onDestroyFunction);
		}
	}

	public void SetEnd () {
		isEnable = false;
		enabeleBattleAction = false;
		girlImageSpriteGO.SetActive(false);
		SSSpriteGO.SetActive(false);
		shadowGO.SetActive(false);
		// Attack and animation tasks stop before the smoke is queued, and the isEnable check in
		// Update ends all further behaviour.
		TaskAllClear();

		TaskCancel("smoke0");
		TaskCancel("smoke1");
		TaskCancel("smoke2");
		TaskCancel("smoke3");

		{
			System.Action onDestroyFunction = () => { smokeGO[0].SetActive(false); };
			AddAnimationTask("smoke0", 1.2f, 0f, 0, 0f, 1f, com.dornetro.unityLibraries.L2.Animator.Animation.QuadraticOut, null, () => {
				smokeTF[0].localPosition = new Vector3(0f, -10f, -2f);
				smokeSR[0].color = new Color(1f, 1f, 1f, 1f);
				smokeGO[0].SetActive(true);
			}, (float r) => {
				smokeSR[0].color = new Color(1f, 1f, 1f, 1f - r);
				smokeTF[0].localPosition = new Vector3(0f + r * 120f, -10f + r * 120f, -2f);
			}, onDestroyFunction);
		}
		{
			System.Action onDestroyFunction = () => { smokeGO[1].SetActive(false); };
			AddAnimationTask("smoke1", 1.2f, 0f, 0, 0f, 1f, com.dornetro.unityLibraries.L2.Animator.Animation.QuadraticOut, null, () => {
				smokeTF[1].localPosition = new Vector3(0f, -10f, -2f);
				smokeSR[1].color = new Color(1f, 1f, 1f, 1f);
				smokeGO[1].SetActive(true);
			}, (float r) => {
				smokeSR[1].color = new Color(1f, 1f, 1f, 1f - r);
				smokeTF[1].localPosition = new Vector3(0f - r * 120f, -10f + r * 120f, -2f);
			}, onDestroyFunction);
		}
		{
			System.Action onDestroyFunction = () => { smokeGO[2].SetActive(false); };
			AddAnimationTask("smoke2", 1.2f, 0f, 0, 0f, 1f, com.dornetro.unityLibraries.L2.Animator.Animation.QuadraticOut, null, () => {
				smokeTF[2].localPosition = new Vector3(0f, -10f, -2f);
				smokeSR[2].color = new Color(1f, 1f, 1f, 1f);
				smokeGO[2].SetActive(true);
			}, (float r) => {
				smokeSR[2].color = new Color(1f, 1f, 1f, 1f - r);
				smokeTF[2].localPosition = new Vector3(0f + r * 60f, -10f + r * 240f, -2f);
			}, onDestroyFunction);
		}
		{
			// Only the fourth puff's end handler destroys the GameObject, once its fade completes.
			System.Action onDestroyFunction = () => { smokeGO[3].SetActive(false); GameObject.Destroy(GO); };
			AddAnimationTask("smoke3", 1.2f, 0f, 0, 0f, 1f, com.dornetro.unityLibraries.L2.Animator.Animation.QuadraticOut, null, () => {
				smokeTF[3].localPosition = new Vector3(0f, -10f, -2f);
				smokeSR[3].color = new Color(1f, 1f, 1f, 1f);
				smokeGO[3].SetActive(true);
			}, (float r) => {
				smokeSR[3].color = new Color(1f, 1f, 1f, 1f - r);
				smokeTF[3].localPosition = new Vector3(0f - r * 60f, -10f + r * 240f, -2f);
			}, onDestroyFunction);
		}
	}
}
