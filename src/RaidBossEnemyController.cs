/*
 * Drives one raid battle enemy. Reset or Appearance load its hit points and animations from
 * RaidBoss settings. Damage subtracts hits, keeps the shared meter's x scale at hp / maxHp and
 * stores the damage in UserData. When hp reaches zero the enemy either refills for another meter,
 * dies as the last boss or dies as a normal enemy, and each of these goes through PrizeFall to
 * spawn pooled flags, medals, gold and items. Timed effects run on a private Animator ticked from
 * Update. Reset must run before Appearance because only Reset caches the child sprite references.
 */
using UnityEngine;

using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;
using Debug = com.dornetro.unityLibraries.L2.Debug;

public class RaidBossEnemyController : MonoBehaviour
{
	public static RaidBossBattleManager battleManager { get { return Layout_RaidBossBattle.battleManager; } }
	public bool IsAlive { get { return hp > 0; } }

	/// <summary>
	/// One flag object is spawned per this many points and one medal object per this many medals;
	/// with 1, every point or medal gets its own falling object.
	/// </summary>
	const int flagPointAtOneImage = 1;
	const int medalCountAtOneImage = 1;

	Transform TF;
	Animator animator = new Animator ();
	float appearanceAnimationTime = 2;

	/// <summary>
	/// hp falls from maxHp to 0. IsAlive and the early returns in Damage and DamageAction read it,
	/// so a dead enemy ignores hits until Reset or the end of Appearance refills it.
	/// </summary>
	long hp;
	long maxHp;
	public static Transform hpMeterTF;

	GameObject ssObject;
	SsSprite ssSprite;
	SsAnimation SS_Appeared;
	SsAnimation SS_Damage;
	SsAnimation SS_Wait;
	SpriteRenderer textureSprite;
	GameObject textureSpriteObject;
	string SSFileName;

	int stageNumber;
	int subStageNumber;

	long totalFallItem_temp;
	int fallItemId;
	int Value_int;

	public void Reset (int setStageNumber, int setSubStageNumber)
	{
		stageNumber = setStageNumber;
		subStageNumber = setSubStageNumber;

		// Child lookups run only on the first call, caching the SSImage and Sprite children for
		// later Reset, Appearance and death calls.
		if (ssSprite == null) {
			ssObject = transform.Find ("SSImage").gameObject;
			ssSprite = transform.Find ("SSImage").GetComponent<SsSprite>();
			textureSprite = transform.Find ("Sprite").GetComponent<SpriteRenderer>();
			textureSpriteObject = textureSprite.gameObject;
		}

		// Stage 0 is the raid boss itself, and any other stage number indexes subStageSetting.
		if (stageNumber == 0) {
			if (RaidBossBattleManager.isBonusBoss) {
				maxHp = RaidBoss.currentBonusBossHpAt1Meter;
				hp = maxHp;
				SSFileName = RaidBoss.currentBonusBossImage;
			} else {
				maxHp = RaidBoss.currentRaidBossHpAt1Meter;
				// Team damage wraps per meter: with maxHp 1000 and selfTeamBossDamage 2350, 2350 %
				// 1000 = 350, so hp starts at 650.
				hp = maxHp - (RaidBoss.selfTeamBossDamage % maxHp);
				SSFileName = RaidBoss.currentRaidBossImage;
			}
		} else {
			maxHp = RaidBoss.subStageSetting [stageNumber] [subStageNumber].enemyHp;
			// Damage already stored in UserData for this enemy is subtracted, so a resumed fight
			// keeps its hp.
			hp = maxHp - UserData.RaidBoss_GetCurrentEnemyDamage ();
			SSFileName = RaidBoss.subStageSetting [stageNumber] [subStageNumber].enemyImage;
		}

		// All three animations are found by suffix on SSFileName; if an asset is missing, the
		// as-cast gives null and GetComponent throws.
		SS_Appeared = (Asset.Load (SSFileName + "_appeared_ssa", typeof(GameObject)) as GameObject).GetComponent<SsSprite> ().Animation;
		SS_Damage = (Asset.Load (SSFileName + "_damages_ssa", typeof(GameObject)) as GameObject).GetComponent<SsSprite> ().Animation;
		SS_Wait = (Asset.Load (SSFileName + "_wait_ssa", typeof(GameObject)) as GameObject).GetComponent<SsSprite> ().Animation;

		ssSprite.Animation = SS_Wait;

		hpMeterTF.localScale = new Vector3 ((float)hp / (float)maxHp, 1, 1);
		if (Debug.isEnableDebug) {
			Layout_RaidBossBattle.debugEnemyHp.SetNumber ((int)hp);
		}

		textureSpriteObject.SetActive (false);
		ssObject.SetActive (true);

		TF = transform;

		TF.localPosition = new Vector3 (0, 0, 0);
	}

	public void Update ()
	{
		animator.Update (Time.time);
	}

	public void Damage (int setDamage, Vector3 position, GirlSetting.DropItemSettingBase[] dropItemTable)
	{
		if (hp <= 0) {
			return;
		}

		// Damage is capped at the remaining hp, so the manager and UserData never receive
		// overkill: hp 40 hit for 100 records 40.
		if (setDamage > hp) {
			setDamage = (int)hp;
		}

		RaidBossBattleManager.AddDamage (setDamage);

		hp -= (long)setDamage;
		UserData.RaidBoss_AddCurrentEnemyDamage (setDamage);
		if (hp < 0) {
			hp = 0;
		}
		hpMeterTF.localScale = new Vector3 ((float)hp / (float)maxHp, 1, 1);
		if (Debug.isEnableDebug) {
			Layout_RaidBossBattle.debugEnemyHp.SetNumber ((int)hp);
		}


		if (hp <= 0) {
			if (RaidBossBattleManager.isLastBoss) {
				// A true result means another meter remains, so hp is refilled and one per-meter
				// reward drops; otherwise the boss dies and the death point bonus is added.
				if (battleManager.HpMeterCountDown ()) {
					hp = maxHp;
					if (!RaidBossBattleManager.isBonusBoss) {
						// The int overload of Random.Range excludes its upper bound, so the index
						// stays inside the list, which must not be empty; fallItemCount 0 still
						// drops one item.
						PrizeFall (dropItemTable, 0, RaidBoss.currentRaidBossGetPointAt1Meter, RaidBoss.currentRaidBossGetPrizeAt1Meter[UnityEngine.Random.Range(0, RaidBoss.currentRaidBossGetPrizeAt1Meter.Count)]);
					} else {
						PrizeFall (dropItemTable, 0, RaidBoss.currentBonusBossGetPointAt1Meter, RaidBoss.currentBonusBossGetPrizeAt1Meter[UnityEngine.Random.Range(0, RaidBoss.currentBonusBossGetPrizeAt1Meter.Count)]);
					}
				} else {
					if (!RaidBossBattleManager.isBonusBoss) {
						PrizeFall (dropItemTable, 0, RaidBoss.currentRaidBossGetPointAt1Meter + RaidBoss.currentRaidBossGetPointAtDead, RaidBoss.currentRaidBossGetPrizeAt1Meter[UnityEngine.Random.Range(0, RaidBoss.currentRaidBossGetPrizeAt1Meter.Count)]);
					} else {
						PrizeFall (dropItemTable, 0, RaidBoss.currentBonusBossGetPointAt1Meter + RaidBoss.currentRaidBossGetPointAtDead, RaidBoss.currentBonusBossGetPrizeAt1Meter[UnityEngine.Random.Range(0, RaidBoss.currentBonusBossGetPrizeAt1Meter.Count)]);
					}
					// The fade gets an empty finish action because LastBossDead is called right
					// away rather than after the fade.
					DeadAnimationSet (
						delegate() {
							// nothing
						}
					);
					battleManager.LastBossDead ();
				}
			} else {
				battleManager.EnemyDead ();
				DeadAnimation (dropItemTable);
			}
		}
	}

	public void DamageAction ()
	{
		if (hp <= 0) {
			return;
		}

		// Cancelling the pending tween before re-adding it restarts the 0.3 s timer, so rapid hits
		// hold the damage pose until 0.3 s after the last hit.
		ssSprite.Animation = SS_Damage;
		ssSprite.AnimFrame = 0;
		ssSprite.PlayCount = 1;
		animator.Cancel ("DamageAction");
		animator.Add ("DamageAction", 0.3f, 0, 0, 0, Animator.Animation.Empty, null, null, null,
		delegate()
		{
			ssSprite.Animation = SS_Wait;
			ssSprite.PlayCount = 0;
		}
		);
	}

	void DeadAnimation (GirlSetting.DropItemSettingBase[] dropItemTable)
	{
		// Drop counts and prizes come from the current sub-stage, and NextEnemyReady runs only
		// once the death fade finishes.
		PrizeFall (dropItemTable, RaidBoss.subStageSetting [stageNumber] [subStageNumber].getItemCount, RaidBoss.subStageSetting [stageNumber] [subStageNumber].getPointCount, RaidBoss.subStageSetting [stageNumber] [subStageNumber].getPrize.ToArray());

		DeadAnimationSet (
			delegate() {
				battleManager.NextEnemyReady ();
			}
		);
	}

	void DeadAnimationSet (System.Action finishAction)
	{
		// Cancelling DamageAction keeps its finish callback from switching the hidden sprite back
		// to the wait animation.
		animator.Cancel ("DamageAction");
		textureSprite.sprite = Sprite.Create (Asset.Load (SSFileName + "_dead", typeof(Texture2D)) as Texture2D, new Rect (0, 0, 512, 512), Vector2.zero);
		textureSprite.color = new Color (1, 0, 0, 1);
		textureSpriteObject.SetActive (true);
		ssObject.SetActive (false);
		// Both tweens run from 0 to 1 over 0.5 s. The first drives the red tint's alpha and then
		// hides the texture, and the second only calls finishAction when it completes.
		animator.Add ("DeadAnimation", 0.5f, 0f, 1f, 0, Animator.Animation.Linear,
		null,
		null,
		delegate(float r) {
			textureSprite.color = new Color (1, 0, 0, r);
		},
		delegate() {
			textureSpriteObject.SetActive (false);
		}
		);
		animator.Add ("DeadAnimation", 0.5f, 0f, 1f, 0, Animator.Animation.Linear,
		null,
		null,
		delegate(float r) {
		},
		delegate() {
			finishAction ();
		}
		);
	}

	public void Appearance (int setStageNumber, int setSubStageNumber, System.Action finishAction)
	{
		stageNumber = setStageNumber;
		subStageNumber = setSubStageNumber;


		// Only sub-stage settings are read here, unlike in Reset.
		SSFileName = RaidBoss.subStageSetting [stageNumber] [subStageNumber].enemyImage;
		maxHp = RaidBoss.subStageSetting [stageNumber] [subStageNumber].enemyHp;

		SS_Appeared = (Asset.Load (SSFileName + "_appeared_ssa", typeof(GameObject)) as GameObject).GetComponent<SsSprite> ().Animation;
		SS_Damage = (Asset.Load (SSFileName + "_damages_ssa", typeof(GameObject)) as GameObject).GetComponent<SsSprite> ().Animation;
		SS_Wait = (Asset.Load (SSFileName + "_wait_ssa", typeof(GameObject)) as GameObject).GetComponent<SsSprite> ().Animation;

		ssSprite.Animation = SS_Wait;

		// hp keeps its old value, 0 after a death, until the finish callback refills it, so hits
		// during the 2 s entrance are ignored.
		animator.Add ("Appearance", appearanceAnimationTime, 0, 0, 0, Animator.Animation.Empty,
		null,
		delegate()
		{
			ssObject.SetActive (true);
			ssSprite.Animation = SS_Appeared;
			ssSprite.AnimFrame = 0;
			ssSprite.PlayCount = 1;
		},
		null,
		delegate() {
			hp = maxHp;
			hpMeterTF.localScale = new Vector3 (1, 1, 1);
			if (Debug.isEnableDebug) {
				Layout_RaidBossBattle.debugEnemyHp.SetNumber ((int)hp);
			}

			ssSprite.Animation = SS_Wait;
			ssSprite.AnimFrame = 0;
			ssSprite.PlayCount = 0;

			finishAction ();
		}
		);
	}

	void PrizeFall (GirlSetting.DropItemSettingBase[] dropItemTable, int fallItemCount, int fallPointCount, Prize.PrizeSettingBase fallPrize)
	{
		PrizeFall (dropItemTable, fallItemCount, fallPointCount, new Prize.PrizeSettingBase[] { fallPrize });
	}

	void PrizeFall (GirlSetting.DropItemSettingBase[] dropItemTable, int fallItemCount, int fallPointCount, Prize.PrizeSettingBase[] fallPrize)
	{
		// The loop is inclusive, so fallItemCount + 1 items drop: 0 gives one item and 2 gives
		// three.
		for (int i = 0; i <= fallItemCount; i++) {
			fallItemId = GirlSetting.DropItemLot ();
			RaidBossFallItemController.SetNewStart (fallItemId, new Vector3 (UnityEngine.Random.Range (100, 490), UnityEngine.Random.Range (270, -150), 0), false);
		}

		// With fallPointCount 5, five flags worth 1 each fall, while AddPoint credits all 5 at
		// once whether or not the flags are collected.
		for (int i = 1; i <= fallPointCount / flagPointAtOneImage; i++) {
			RaidBossFallFlagController.SetNewStart (1, new Vector3 (UnityEngine.Random.Range (100, 490), UnityEngine.Random.Range (270, -150)));
		}
		RaidBossBattleManager.AddPoint (fallPointCount);

		foreach (Prize.PrizeSettingBase prize in fallPrize) {
			// Medals and gold are credited to UserData immediately, and the falling objects are
			// only visual; prize.value must parse as an int or int.Parse throws.
			if (prize.type == "medal") {
				UserData.UpMedalCount (int.Parse (prize.value));
				int medalCount = int.Parse (prize.value);
				for (int i = 1; i <= medalCount / medalCountAtOneImage; i++) {
					RaidBossFallMedalController.SetNewStart (1, new Vector3 (UnityEngine.Random.Range (100, 490), UnityEngine.Random.Range (270, -150)));
				}
			}
			else if (prize.type == "gold") {
				UserData.UpGoldCount (int.Parse (prize.value));
				// Gold falls as one object that carries the whole amount.
				RaidBossFallGoldController.SetNewStart (int.Parse (prize.value), new Vector3 (UnityEngine.Random.Range (100, 490), UnityEngine.Random.Range (270, -150)));
			} else if (prize.type == "item") {
				// Item prizes also loop inclusively and drop value + 1 items, while any type other
				// than medal, gold or item is ignored.
				Value_int = int.Parse (prize.value);
				for (int i = 0; i <= Value_int; i++) {
					fallItemId = GirlSetting.DropItemLot ();
					RaidBossFallItemController.SetNewStart (fallItemId, new Vector3 (UnityEngine.Random.Range (100, 490), UnityEngine.Random.Range (270, -150), 0), false);
				}
			}
		}
	}
}
