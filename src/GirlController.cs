/*
 * Runs one battle party character: its sprite-frame or SsSprite animation, timed and tap attacks
 * on the shared enemy, item drops, and catch-up damage for time spent away. MakeSpriteCache must
 * fill the static sprite cache before any instance animates, because every frame lookup indexes it
 * by a key such as imageFileName + "_attack01" + "0003". MakeNewGirl clones the template under the
 * parent, and Reset then loads the character's data and activates it. Update plays frames and
 * counts down to an attack, which runs as wait tasks from SetAttackStart through AttackChain to
 * SetAttackEnd.
 */
using UnityEngine;
using System.Collections.Generic;
using com.dornetro.unityLibraries;

public class GirlController : L2_MonoBehaviour {

	/// <summary>
	/// Shared by every instance and rebuilt from scratch by MakeSpriteCache; a key whose sprite was
	/// not found in the texture maps to null.
	/// </summary>
	public static Dictionary<string, Sprite> spriteCache = new Dictionary<string, Sprite> ();
	public static GameObject baseObject;
	public static Transform parentTransform;
	private static GameObject newObject;

	/// <summary>
	/// Multiplier for tap damage, shared by all characters; while it stays at the default 0, a tap
	/// attack deals 0 damage.
	/// </summary>
	public static int tapAttackMagnification = 0;

	/// <summary>
	/// Highest frame index per animation, used only when building the cache; attack02_f6 is
	/// overridden per character.
	/// </summary>
	private static Dictionary<string, int> animationFrameCountStatic = new Dictionary<string, int> () {
		{"wait", 32},
		{"attack01", 8},
		{"attack02_f6", 5},
		{"attack03", 8},
	};

	private static string girlId_temp;

	private static GirlSetting.RealGirlData realGirlData_temp;

	private static EnemyController enemyController {
		get {
			return Layout_Battle.enemyController;
		}
	}

	public static GirlController MakeNewGirl() {
		// Setting transform.parent keeps the world transform, so the local scale is copied back
		// from the template afterwards.
		newObject = Instantiate(baseObject) as GameObject;
		newObject.transform.parent = parentTransform;
		newObject.transform.localScale = baseObject.transform.localScale;
		return newObject.GetComponent<GirlController> ();
	}

	/// <summary>
	/// Walks battle member slots 1 to 19 and then every ex character, loading each texture's
	/// sprites and storing one entry per animation frame. Frames run from 0 to the count inclusive,
	/// so "wait" with 32 gives 33 keys. For attack02_f6 the count is the character's
	/// attackAnimationFrameCount, or 5 when that is 0.
	/// </summary>
	public static void MakeSpriteCache() {
		spriteCache = new Dictionary<string, Sprite> ();
		int endNumber;
		Sprite[] allSprite;
		for (var i = 1; i <= 19; i++) {
			girlId_temp = UserData.GetBattleMemberId (i);
			// Empty slots are skipped.
			if (girlId_temp != string.Empty && girlId_temp != null) {
				realGirlData_temp = GirlSetting.GetRealGirlData (girlId_temp, 0, 1);
				allSprite = L2.Asset.LoadAllSprite ( realGirlData_temp.imageTextureName );
				foreach (KeyValuePair<string, int> KV2 in animationFrameCountStatic) {
					if (KV2.Key != "attack02_f6") {
						endNumber = KV2.Value;
					} else {
						endNumber = (realGirlData_temp.attackAnimationFrameCount == 0) ? 5 : realGirlData_temp.attackAnimationFrameCount;
					}
					for(var j = 0; j <= endNumber; j++) {
						// The key has a four-digit zero-padded frame number: frame 3 of attack01
						// for imageFileName X becomes "X_attack010003".
						spriteCache[realGirlData_temp.imageFileName + "_" + KV2.Key + string.Format("{0:D4}", j)] =
							System.Array.Find(allSprite, sprite => sprite.name.Equals(realGirlData_temp.imageFileName + "_" + KV2.Key + string.Format("{0:D4}", j)));
					}
				}
			}
		}

		string[] exGirlIdList = GirlSetting.GetExCharacterIdList ();
		foreach (string girlId in exGirlIdList) {

			realGirlData_temp = GirlSetting.GetRealExGirlData (girlId, 0);
			allSprite = L2.Asset.LoadAllSprite ( realGirlData_temp.imageTextureName );
			foreach (KeyValuePair<string, int> KV2 in animationFrameCountStatic) {
				if (KV2.Key != "attack02_f6") {
					endNumber = KV2.Value;
				} else {
					endNumber = (realGirlData_temp.attackAnimationFrameCount == 0) ? 5 : realGirlData_temp.attackAnimationFrameCount;
				}
				for(var j = 0; j <= endNumber; j++) {
					spriteCache[realGirlData_temp.imageFileName + "_" + KV2.Key + string.Format("{0:D4}", j)] =
						System.Array.Find(allSprite, sprite => sprite.name.Equals(realGirlData_temp.imageFileName + "_" + KV2.Key + string.Format("{0:D4}", j)));
				}
			}
		}
	}

	public GirlSetting.RealGirlData GetRealGirlData() {
		return this.realGirlData;
	}

	public int attackPerSecond {
		get {
			return this.realGirlData.attackPerSecond;
		}
	}

	public bool isExCharacter {
		get {
			return this.realGirlData.isExCharacter;
		}
	}

	/// <summary>
	/// Slot 1 passes true as the last argument of GetRealGirlData. If any of the three SsSprite
	/// animations fails to load, the download error is shown, the battle is stopped and the method
	/// returns before the object is activated.
	/// </summary>
	public void Reset( int setSelfNumber, string girlId, bool isExCharacter = false ) {
		this.selfNumber = setSelfNumber;
		if (isExCharacter) {
			// Ex characters take their level from their own id instead of a battle slot index.
			this.realGirlData = GirlSetting.GetRealExGirlData (girlId, UserData.GetExCharacterLevel (girlId));
		} else {
			this.girlListIndex = UserData.GetBattleMemberGirlListIndex (this.selfNumber);
			this.realGirlData = GirlSetting.GetRealGirlData (girlId, UserData.GetGirlLimitOverLevel (this.girlListIndex), UserData.GetGirlLevel (this.girlListIndex), this.selfNumber == 1);
		}
		this.GO = this.gameObject;
		this.TF = this.transform;
		this.girlImageSprite = this.TF.Find ("GirlImage").GetComponent<SpriteRenderer> ();
		this.girlImageSpriteGO = this.girlImageSprite.gameObject;

		// The SSImage child is optional; without it SSSprite stays null and SetNewAnimation always
		// uses frame sprites.
		if (this.TF.Find ("SSImage") != null) {

			this.SSSprite = this.TF.Find ("SSImage").GetComponent<SsSprite> ();
			this.SSSpriteGO = this.SSSprite.gameObject;

			this.SSCache = new Dictionary<string, SsAnimation> ();
			try {
				SSCache ["wait"] = (L2.Asset.Load (this.realGirlData.imageFileName + "_wait_ssa", typeof(GameObject)) as GameObject).GetComponent<SsSprite> ().Animation;
				SSCache ["attack01"] = (L2.Asset.Load (this.realGirlData.imageFileName + "_attack01_ssa", typeof(GameObject)) as GameObject).GetComponent<SsSprite> ().Animation;
				SSCache ["attack03"] = (L2.Asset.Load (this.realGirlData.imageFileName + "_attack03_ssa", typeof(GameObject)) as GameObject).GetComponent<SsSprite> ().Animation;
			} catch (System.Exception) {
				GlobalLayoutController.OpenDownLoadError ();
				BattleManager.battleStopByError = true;
				return;
			}
		}

		// A random start within one cycle staggers the first attacks of different characters.
		this.attackWait = Random.Range (0f, this.realGirlData.attackCycleSecond);

		this.enableFrameAnimation = true;

		this.SetNewAnimation ("wait");

		this.attackCountForItemDrop = 0;

		// Replaces the default frame count with this character's own, so FrameAnimation matches
		// the frames cached for it.
		this.animationFrameCount ["attack02_f6"] = this.realGirlData.attackAnimationFrameCount;

		if (Application.loadedLevelName == "BattleScene" || Application.loadedLevelName == "RaidBossBattleScene") {
			this.isBattleScene = true;
		} else {
			this.isBattleScene = false;
		}

		this.GO.SetActive (true);

	}

	void Update() {

		// In SsSprite mode that component animates itself, so frame stepping is skipped.
		if (this.SSMode == false) {
			this.FrameAnimation ();
		}

		if (this.enabeleBattleAction == false) {
			return;
		}
		if (BattleManager.enableBattleProgress == false) {
			return;
		}
		this.AttackWait ();

	}

	private void AttackWait() {

		if (this.realGirlData == null) {
			return;
		}

		// When the timer runs out it is reset to a full cycle even if an attack is still playing,
		// so that cycle's attack is skipped rather than queued.
		this.attackWait -= Time.deltaTime;

		if (this.attackWait > 0f) {
			return;
		}
	
		this.attackWait = this.realGirlData.attackCycleSecond;

		if (this.attacking == true) {
			return;
		}
	
		this.SetAttackStart ();

	}

	/// <summary>
	/// Plays attack01, then after 0.25 s starts the hits; cancelling any pending "Attack" task
	/// first keeps two starts from stacking.
	/// </summary>
	private void SetAttackStart() {

		this.animationLoopEnable = false;

		this.TaskCancel ("Attack");
		this.SetNewAnimation ("attack01");

		System.Action action2 = delegate() {
			this.SetAttack (false);
		};
		this.AddWaitTask ("Attack",
			0.25f,
			null,
			action2
		);

	}

	/// <summary>
	/// TaskAllClear drops every pending task, so a tap attack cuts off an attack start or chain
	/// already running. Auto damage is attackPerSecond times the cycle: 100 per second with a 1.5 s
	/// cycle gives 150.
	/// </summary>
	private void SetAttack(bool tapAttack = false) {

		this.attacking = true;

		this.TaskAllClear ();

		this.animationLoopEnable = !this.realGirlData.antiAttackAnimationLoop;

		if (tapAttack) {
			if (isExCharacter) {
				viewDamage = realGirlData.attackPerSecond;
				viewDamageMagnification = tapAttackMagnification;
				damage = viewDamage * tapAttackMagnification;
			} else {
				// Non-ex characters tap for the whole party's attack excluding ex characters,
				// times the tap magnification.
				viewDamage = GirlManager.GetPartyTotalAttackWithoutExCharacter ();
				viewDamageMagnification = tapAttackMagnification;
				damage = viewDamage * tapAttackMagnification;
			}
		} else {
			damage = (int)(this.realGirlData.attackPerSecond * this.realGirlData.attackCycleSecond);
			viewDamage = damage;
			viewDamageMagnification = 1;
		}

		if (!tapAttack) {
			this.attackCount = this.realGirlData.attackCount;
			// Auto attacks hit a random point in a fixed area, taps hit the pointer, and both then
			// get up to 50 units of jitter per axis.
			this.mousePosition = new Vector3 (Random.Range (250f, 450f), Random.Range (-100f, 150f), 0);
		} else {
			this.attackCount = 1;
			this.mousePosition = L2.Input.GetMousePosition ();
		}
		this.mousePosition = new Vector3 (this.mousePosition.x + Random.Range (-50f, 50f), this.mousePosition.y + Random.Range (-50f, 50f), 0);

		this.attackChainCount = 0;
		this.AttackChain (tapAttack);

	}

	/// <summary>
	/// Deals one hit of the chain and schedules the next. Damage is split by integer division, so
	/// 150 over 4 hits gives 37 per hit. Frame 0 of attack02_f6 is shown now, frames 1 up to
	/// attackAnimationFrameCount - 1 are scheduled under "AttackChain", and a last task either
	/// starts the next hit or ends the attack after attackCount hits.
	/// </summary>
	private void AttackChain(bool tapAttack = false) {

		// A dead enemy ends the chain at once, without dealing this hit.
		if (enemyController.IsAlive == false) {
			this.SetAttackEnd ();
			return;
		}

		// Frames are driven by the scheduled tasks here, so automatic stepping is paused until
		// SetAttackEnd turns it back on.
		this.enableFrameAnimation = false;

		DamageTextController.SetNewStart (viewDamage / this.attackCount, this.mousePosition, this.viewDamageMagnification);

		enemyController.Damage (this.damage / this.attackCount, this.mousePosition, this.realGirlData.dropItemTable);
		enemyController.DamageAction ();
		AttackEffectController.SetNewStart (realGirlData.attackEffectName, this.mousePosition);

		// Every dropItemCycleCount hits, one item is drawn, queued for harvest, shown falling at
		// the hit point and logged.
		this.attackCountForItemDrop++;
		if (this.attackCountForItemDrop >= this.realGirlData.dropItemCycleCount) {
			fallItemId = GirlSetting.DropItemLot();
			BattleManager.AddWaitHarvestItem(fallItemId, 1);
			FallItemController.SetNewStart (fallItemId, this.mousePosition);
			this.attackCountForItemDrop = 0;
			UserData.UpFoodLogCount (BattleManager.playingStageNumber + "_Girl", 1);
		}

		this.girlImageSprite.sprite = spriteCache[realGirlData.imageFileName + "_attack02_f6" + string.Format("{0:D4}", 0)];
		this.SetNewAnimation ("attack02_f6");

		System.Action action2 = null;
		for (var i = 1; i < this.realGirlData.attackAnimationFrameCount; i++) {
			// Copying the loop variable makes each delegate capture its own frame number.
			int i_copy = i;
			action2 = delegate() {
				this.girlImageSprite.sprite = spriteCache[realGirlData.imageFileName + "_attack02_f6" + string.Format("{0:D4}", i_copy)];
			};
			this.AddWaitTask ("AttackChain",
				animatingFrameCycle,
				null,
				action2
			);
		}

		action2 = delegate() {
			this.attackChainCount +=1;
			if (this.attackChainCount >= this.attackCount) {
				this.SetAttackEnd ();
			} else {
				this.AttackChain ();
			}
		};
		this.AddWaitTask ("AttackChain",
			animatingFrameCycle,
			null,
			action2
		);

	}

	/// <summary>
	/// Plays attack03, then after 0.2 s returns to wait and clears attacking, which lets AttackWait
	/// start the next attack.
	/// </summary>
	private void SetAttackEnd() {

		this.enableFrameAnimation = true;
		this.animationLoopEnable = true;

		this.SetNewAnimation ("attack03");

		this.TaskAllClear ();
		System.Action action2 = delegate() {
			this.SetNewAnimation ("wait");
			this.attacking = false;
		};
		this.AddWaitTask ("Attack",
			0.2f,
			null,
			action2
		);

	}

	/// <summary>
	/// Clears pending tasks, then after waitTime alternates attack02_f6 frame 0 and wait frame 0,
	/// each held 0.5 s, poseCount times, and returns to wait. It hides the SsSprite object, so it
	/// relies on the SSImage child existing.
	/// </summary>
	public void GutsPose(float waitTime = 0f, int poseCount = 1) {

		this.enableFrameAnimation = false;

		this.TaskAllClear ();
		System.Action action2 = delegate() {
			this.girlImageSprite.sprite = spriteCache[realGirlData.imageFileName + "_attack02_f60000"];
			this.girlImageSpriteGO.SetActive (true);
			this.SSSpriteGO.SetActive (false);
		};
		this.AddWaitTask ("GutsPose",
			waitTime,
			null,
			action2
		);
		action2 = delegate() {
			this.girlImageSprite.sprite = spriteCache[realGirlData.imageFileName + "_wait0000"];
		};
		this.AddWaitTask ("GutsPose",
			0.5f,
			null,
			action2
		);

		for (int i = 2; i <= poseCount; i++) {
			action2 = delegate() {
				this.girlImageSprite.sprite = spriteCache[realGirlData.imageFileName + "_attack02_f60000"];
			};
			this.AddWaitTask ("GutsPose",
				0.5f,
				null,
				action2
			);
			action2 = delegate() {
				this.girlImageSprite.sprite = spriteCache[realGirlData.imageFileName + "_wait0000"];
			};
			this.AddWaitTask ("GutsPose",
				0.5f,
				null,
				action2
			);
		}

		action2 = delegate() {
			this.SetNewAnimation ("wait");
			this.enableFrameAnimation = true;
			this.attacking = false;
		};
		this.AddWaitTask ("GutsPose",
			0.1f,
			null,
			action2
		);

	}

	public void TapAttack() {

		SetAttack (true);

	}

	//==============================
	//共有部分
	//==============================

	protected static float animatingFrameCycle = 0.033f;

	/// <summary>
	/// Battle member slot number given to Reset.
	/// </summary>
	private int selfNumber;
	private int girlListIndex;

	private GameObject GO;
	public Transform TF;
	protected SpriteRenderer girlImageSprite;
	private Sprite[] sprites;

	protected GirlSetting.RealGirlData realGirlData;

	private string animationAction = "wait";
	private int animatingFrameCount;
	private float animatingFrameWait;
	protected bool animationLoopEnable = true;

	private SsSprite SSSprite;
	private Dictionary<string, SsAnimation> SSCache;
	private GameObject SSSpriteGO;
	private GameObject girlImageSpriteGO;

	/// <summary>
	/// Hits since the last item drop; Absence also stores its item count here, which the next live
	/// hit compares against dropItemCycleCount.
	/// </summary>
	protected int attackCountForItemDrop = 0;

	/// <summary>
	/// Per-instance copy of the highest frame indexes; Reset overwrites the attack02_f6 entry.
	/// </summary>
	private Dictionary<string, int> animationFrameCount = new Dictionary<string, int> () {

		{"wait", 32},
		{"attack01", 8},
		{"attack02_f6", 5},
		{"attack03", 8},

	};

	/// <summary>
	/// Must be set true from outside before this character attacks on its own.
	/// </summary>
	public bool enabeleBattleAction = false;
	protected bool enableFrameAnimation = false;

	protected float attackWait;

	protected static int fallItemId;

	protected bool attacking = false;
	protected Vector3 mousePosition;
	private bool SSMode = false;
	private bool isBattleScene = false;
	protected int damage;
	protected int viewDamage;
	protected int viewDamageMagnification;
	protected int attackCount;
	protected int attackChainCount;

	/// <summary>
	/// Steps one frame every animatingFrameCycle seconds. Past the last index the counter wraps to
	/// 0 when looping, or steps back so the last frame holds. For attack01, frame 8 is followed by
	/// 0, or 8 again.
	/// </summary>
	protected void FrameAnimation() {

		if (this.enableFrameAnimation == false) {
			return;
		}
		if (this.girlImageSprite == null) {
			return;
		}

		this.animatingFrameWait -= Time.deltaTime;

		if (this.animatingFrameWait > 0f) {
			return;
		}

		this.animatingFrameWait = animatingFrameCycle;
		this.animatingFrameCount++;

		if (this.animationFrameCount [this.animationAction] < this.animatingFrameCount) {
			if (this.animationLoopEnable) {
				this.animatingFrameCount = 0;
			} else {
				this.animatingFrameCount--;
			}
		}

		// Wait shows only even frames below 32, so 0, 2 … 30, halving its rate.
		if (this.animationAction == "wait") {
			if (this.animatingFrameCount == 32 || this.animatingFrameCount % 2 != 0) {
				return;
			}
			this.girlImageSprite.sprite = spriteCache[realGirlData.imageFileName + "_" + this.animationAction + string.Format("{0:D4}", this.animatingFrameCount)];
		} else {
			this.girlImageSprite.sprite = spriteCache[realGirlData.imageFileName + "_" + this.animationAction + string.Format("{0:D4}", this.animatingFrameCount)];
		}

	}

	/// <summary>
	/// Restarts the frame counter and picks the renderer: attack02_f6, or any action when there is
	/// no SsSprite, uses cached frames; wait uses SsSprite always outside battle and, in battle,
	/// when a random roll is at most useSSPercentage; other actions use SsSprite.
	/// </summary>
	protected void SetNewAnimation(string setAction) {

		this.animationAction = setAction;
		this.animatingFrameWait = animatingFrameCycle;
		this.animatingFrameCount = 0;
		// PlayCount 0 loops and 1 plays once. This is set only in battle scenes, and only when
		// SSSprite exists.
		if (this.isBattleScene && this.SSSprite != null) {
			if (this.animationLoopEnable) {
				this.SSSprite.PlayCount = 0;
			} else {
				this.SSSprite.PlayCount = 1;
			}
		}

		if (setAction == "attack02_f6" || this.SSSprite == null) {
			this.girlImageSprite.sprite = spriteCache[realGirlData.imageFileName + "_" + this.animationAction + string.Format("{0:D4}", this.animatingFrameCount)];
			this.SSMode = false;
			this.girlImageSpriteGO.SetActive (true);
			if (this.SSSprite != null) {
				this.SSSpriteGO.SetActive (false);
			}
		} else if (setAction == "wait") {
			if (!this.isBattleScene) {
				this.SSSprite.Animation = this.SSCache[this.animationAction];

				this.SSMode = true;
				this.girlImageSpriteGO.SetActive (false);
				this.SSSpriteGO.SetActive (true);
			} else {
				if (Random.Range (0f, 1f) <= GirlManager.useSSPercentage) {

					this.SSSprite.Animation = this.SSCache[this.animationAction];

					this.SSMode = true;
					this.girlImageSpriteGO.SetActive (false);
					this.SSSpriteGO.SetActive (true);
				} else {
					this.girlImageSprite.sprite = spriteCache[realGirlData.imageFileName + "_" + this.animationAction + string.Format("{0:D4}", this.animatingFrameCount)];
					this.SSMode = false;
					this.girlImageSpriteGO.SetActive (true);
					this.SSSpriteGO.SetActive (false);
				}
			}
		} else {
			this.SSSprite.Animation = this.SSCache[this.animationAction];

			this.SSMode = true;
			this.girlImageSpriteGO.SetActive (false);
			this.SSSpriteGO.SetActive (true);
		}

	}

	int absenceAttackCount;
	int absenceTargetTime;
	/// <summary>
	/// Applies catch-up for time away. The time is capped at absenceTimeSecond and divided by
	/// attackCycleSecondBase; 600 s capped to 300 with a base of 2 gives 150 hits of
	/// attackPerSecond × 2. Items come from the uncapped time: 600 s at 0.5 per minute gives 5,
	/// limited to absenceItemMax.
	/// </summary>
	public void Absence(int battleSceneStayTimeGap) {

		this.absenceTargetTime = battleSceneStayTimeGap;
		if (this.absenceTargetTime > this.realGirlData.absenceTimeSecond) {
			this.absenceTargetTime = this.realGirlData.absenceTimeSecond;
		}

		this.absenceAttackCount = (int)(this.absenceTargetTime / this.realGirlData.attackCycleSecondBase);

		for (int i = 1; i <= this.absenceAttackCount; i++) {
			enemyController.SetAbsenceDamage ((int)(this.realGirlData.attackPerSecond * this.realGirlData.attackCycleSecondBase), this.realGirlData.dropItemTable);
		}

		this.attackCountForItemDrop = (int)(battleSceneStayTimeGap / 60f * this.realGirlData.absenceItemAt1Minutes);
		if (this.attackCountForItemDrop > this.realGirlData.absenceItemMax) {
			this.attackCountForItemDrop = (int)this.realGirlData.absenceItemMax;
		}
		for (int i = 1; i <= this.attackCountForItemDrop; i++) {
			fallItemId = GirlSetting.DropItemLot ();
			BattleManager.AddWaitHarvestItem (fallItemId, 1);
			FallItemController.SetNewStart (fallItemId, new Vector3 (0, 0, 0), true);
			UserData.UpFoodLogCount (BattleManager.playingStageNumber + "_Girl_Absence", 1);
		}

	}

	public void PositionAdjust() {
		this.SSSpriteGO.transform.localPosition = this.realGirlData.positionAdjust;
		this.girlImageSpriteGO.transform.localPosition = this.realGirlData.positionAdjust;
	}

	/// <summary>
	/// The factor compounds across calls: a 2 s cycle adjusted by 0.5 twice becomes 0.5 s. The wait
	/// is re-randomized within the new cycle.
	/// </summary>
	public void AttackCycleAdjust(float setAdjust) {
		this.realGirlData.attackCycleSecond *= setAdjust;
		this.attackWait = Random.Range (0f, this.realGirlData.attackCycleSecond);
	}

}
