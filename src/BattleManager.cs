/*
 * Runs the battle scene's stage and enemy progression. Reset restores the saved stage and enemy
 * position and wires up the effect objects. The static Absence and AbsenceEnemyDead methods replay
 * time spent away from the scene and leave flags that BattleStart reads to choose between a boss
 * warning, a boss-death animation or normal play. NextEnemyReady, BossDead and NextStage advance
 * the enemy and stage counters and save each change through UserData. Every timed effect goes
 * through the shared animator, which Update drives, and most sequences chain by starting their
 * next step from a completion callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.dornetro.unityLibraries;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;
using Debug = com.dornetro.unityLibraries.L2.Debug;

public class BattleManager : L2_MonoBehaviour {
	public static int playingStageNumber;									//	プレイ中の章!
	/// <summary>
	/// Enemy slot within the stage: 1 to stageData.enemyCount are the regular enemies, and 0 is the
	/// boss.
	/// </summary>
	private static int playingEnemyNumber;									//	プレイ中の敵のナンバー!
	private static StageSetting.RealStageData stageData;			//	ステージデータ!

	public static UITexture backgroundImage;

	/// <summary>
	/// Written only inside this class and exposed read-only through enableBattleProgress; a
	/// sequence sets it true from its final callback once the next enemy is in place.
	/// </summary>
	private static bool _enableBattleProgress = false;				//	バトルのプログレスを進めるか！
	public static bool enableBattleProgress {get{return _enableBattleProgress;}}
	/// <summary>
	/// Item id mapped to its pending count; every Add or Remove writes the whole dictionary back
	/// through UserData.SetWaitHarvestItem.
	/// </summary>
	private static Dictionary<int, int> waitHarvestItem	=	new Dictionary<int, int>();			//	収穫待ちアイテム一覧。（追加/収穫）
	private static Dictionary<string, int> waitHarvestSeed	=	new Dictionary<string, int>();			//	収穫待ちSEED一覧。（追加/収穫）

	public static Transform effectRoot;								//	エフェクトのルート!
	private static Transform sideBlackOutTF; 						//	面クリア演出用！
	private static SpriteRenderer bossWarningBackgroundSR;			//	ボス前演出のなんか変な背景！
	private static Transform bossWarningTextTF;						//	ボス前の画像テキスト
	private static SpriteRenderer bossWarningTextSR;				//	ボス前の画像テキスト
	private static Transform bossTopBarTF;							//	ボス前の超上の黄色棒！
	private static Transform bossBottomBarTF;						//	ボス前の超上の黄色棒！
	private static SpriteRenderer bossWarningTopRedSR;				//	超上のガチレッド
	private static SpriteRenderer bossWarningBottomRedSR;			//	超超上のガチレッド
	/// <summary>
	/// Holds the SpriteRenderers of every child of both bars, filled by Reset, so fades can set all
	/// of their alphas in one loop.
	/// </summary>
	private static List<SpriteRenderer> bossBarWarningSprites;		//	超超超上のガチレッド

	//	ボーナスアイコンと面クリアロゴの切り替え用！
	public static Dictionary<string, GameObject> clearBonusIcon = new Dictionary<string, GameObject> ();		//	クリアご褒美アイコン用の辞書
	public static GameObject clearBonusIconParentGO;													//	クリアご褒美アイコン用の親オブジェクト
	public static GameObject nextStoryParentGO;															//	ストーリー解放済みに切り替える親オブジェクト！
	public static ImageNumber2 nowStageNumber;															//	画像の数字！だめだったら使えない。

	//	4面おきに突破ボーナスとして使用する画像群！
	public static ImageNumber restEnemyToBossCount;														//	ボスまで残り三匹表示用!
	public static GameObject restEnemyToBossObject;														//	ボスまで残り三匹表示の親オブジェクト！
	public static GameObject allStageClearObject;														//	全面クリア管理用。

	//	「バトルシーンが開かれなかったので敵が止まってたぜ…ボーナス」用！
	public static bool battleStopByError = false;	//	error
	private static int lastBattleSceneStayTime = 0;
	private static int battleSceneStayTimeGap = 0;
	private static bool isAbsenceStartEnemyBoss = false;
	private static bool enableAbsenceBossComming = false;
	private static bool enableAbsenceBossDead = false;
	public static bool isEnableMoreAbsenceDamage = false;
	/// <summary>
	/// Kept by AbsenceEnemyDead for BattleStart, which passes it to BossDeadAnimationByAbsence.
	/// </summary>
	private static GirlSetting.DropItemSettingBase[] absenceBossKillGirlDropItemTable = null;

	/// <summary>
	/// Static forwards to Layout_Battle, so these controllers must be assigned there before Reset
	/// or any absence method runs.
	/// </summary>
	private static GirlManager girlManager{get{return Layout_Battle.girlManager;}}
	private static EnemyController enemyController {get { return Layout_Battle.enemyController; } }
	private Animator animator = new Animator ();

	/// <summary>
	/// Startメソッド（疑似）
	/// </summary>
	public void Reset () {
		// Clears the error flag first, so a failure from an earlier Reset does not keep
		// BattleStart and Absence blocked.
		battleStopByError = false;
		animator.AllClear ();
		_enableBattleProgress = false;											//	ポケーッ


		//	前回プレイ箇所に復元するよ…
		playingStageNumber = UserData.GetPlayingStageNumber();
		playingEnemyNumber = UserData.GetPlayingEnemyNumber();

		//	どこのステージか
		{
			// Loaded before SetClearBonusIcon and the countdown, which both read stageData.
			stageData = StageSetting.GetRealStageData(playingStageNumber);

			{
				SetClearBonusIcon();
			}
		}

		{	//	4勝に1回くる特別枠演出用！
			// Initialize runs before SetNumber below, so the digit sprites are in place when the
			// number is drawn.
			restEnemyToBossCount.Initialize( Asset.LoadAllSprite("CommonSprite") );
			SetStageNumberImage();							//	キャラロゴ。背景変わるタイミングとは別
			if (playingEnemyNumber == 0) {
				restEnemyToBossObject.SetActive(false);
			} else {	//	カウントダウン的な奴の制御！
				// Number of fights left including the boss: with enemyCount 3, enemy 1 shows 3 and
				// enemy 3 shows 1.
				restEnemyToBossCount.SetNumber(stageData.enemyCount - playingEnemyNumber + 1);
				restEnemyToBossObject.SetActive(true);
			}
		}

		//	コントローラーの再初期化
		girlManager.Reset();
		enemyController.Reset(playingStageNumber, playingEnemyNumber);

		//	背景のロード。
		Texture2D tex = Asset.Load(stageData.backgroundImageName, typeof(Texture2D)) as Texture2D;
		// On a failed texture load, Reset returns here, so none of the effect objects below are
		// looked up; battleStopByError then makes BattleStart and Absence return at once.
		if (tex == null)
		{
			GlobalLayoutController.OpenDownLoadError();
			battleStopByError = true;
			return;
		}
		backgroundImage.mainTexture = tex;

		//	面のクリア演出用！
		sideBlackOutTF = effectRoot.Find ("StageClear/SideBlackOut");
		// Hidden until NextStage slides it across the screen.
		sideBlackOutTF.gameObject.SetActive (false);

		//	ボス直前演出。
		bossWarningBackgroundSR		=	effectRoot.Find ("BossWarning/Background").GetComponent<SpriteRenderer> ();
		bossWarningTextTF			=	effectRoot.Find ("BossWarning/WarningText");
		bossWarningTextSR			=	bossWarningTextTF.GetComponent<SpriteRenderer> ();
		bossTopBarTF				=	effectRoot.Find ("BossWarning/TopBar");
		bossBottomBarTF				=	effectRoot.Find ("BossWarning/BottomBar");
		bossWarningTopRedSR			=	effectRoot.Find ("BossWarning/TopRed").GetComponent<SpriteRenderer>();
		bossWarningBottomRedSR		=	effectRoot.Find ("BossWarning/BottomRed").GetComponent<SpriteRenderer>();
		
		// Every boss-warning object starts hidden; BossWarning shows them and BossWarningEnd hides
		// them again.
		bossWarningBackgroundSR.gameObject.SetActive (false);
		bossWarningTextTF.gameObject.SetActive (false);
		bossTopBarTF.gameObject.SetActive (false);
		bossBottomBarTF.gameObject.SetActive (false);
		bossWarningTopRedSR.gameObject.SetActive (false);
		bossWarningBottomRedSR.gameObject.SetActive (false);
		// Rebuilt on each Reset so the list matches the bar children present now.
		bossBarWarningSprites = new List<SpriteRenderer> ();
		for (int i = 0; i < bossTopBarTF.childCount; i++)
			bossBarWarningSprites.Add( bossTopBarTF.GetChild (i).GetComponent<SpriteRenderer> () );
		for (int i = 0; i < bossBottomBarTF.childCount; i++)
			bossBarWarningSprites.Add( bossBottomBarTF.GetChild (i).GetComponent<SpriteRenderer> () );


	}

	/// <summary>
	/// Resetの後に実行される。放置報酬の結果に応じてボス演出やボス撃破演出を開始する。
	/// </summary>
	public void BattleStart () {
		// Set by a failed background load in Reset.
		if (battleStopByError)
			return;
		PlayBGM ();

		// Absence left the boss due, so the warning sequence plays; ssObjectFalse runs before it
		// on the enemy controller.
		if (enableAbsenceBossComming)
		{
			_enableBattleProgress = false;
			enemyController.ssObjectFalse ();
			BossWarning ();
		}
		else if (enableAbsenceBossDead)
		{
			_enableBattleProgress = false;
			enemyController.BossDeadAnimationByAbsence (absenceBossKillGirlDropItemTable );
		}
		else
			_enableBattleProgress = true;
	}
	private void Update () {
		// Every animator entry advances here on Time.time, so no effect sequence moves while this
		// component is not updating.
		animator.Update (Time.time);
		if(!enableBattleProgress)
			return;
	}

	private static void PlayBGM () {
		// Enemy number 0 is the boss slot, so the boss track plays at volume 0.4.
		if (playingEnemyNumber == 0)
			Sound.PlayBGM (stageData.bossBGM, 0.4f);
		else
			Sound.PlayBGM (stageData.normalBGM, 0.4f);
	}

	/// <summary>
	/// 放置報酬で敵を倒した数!
	/// </summary>
	public static void Absence () {
		if (battleStopByError)
			return;
		// Both flags are cleared at the start of each run, so a state left over from an earlier
		// run cannot reach BattleStart.
		enableAbsenceBossComming = false;			//	リセットする!
		enableAbsenceBossDead = false;
		isEnableMoreAbsenceDamage = true;			//	放置報酬始動中（追加で倒してるとアイテム出すよ…）
		EnemyController.totalAbsenceDamage = 0;		//	初期化!
		EnemyController.totalAbsenceDeadEnemy = 0;	//	こっちも！
		// Captured before the first-visit branch below sets playingEnemyNumber to 0.
		isAbsenceStartEnemyBoss = (playingEnemyNumber == 0);	//	ボスからのスタートかどうか！
		
		//	バトルシーンを初めて開いた時は放置報酬発生しないから、発生させない用！
		if (!UserData.IsFirstVisitedBattleScene ()) 
		{
			// On the first visit, no absence time is counted: the boss is moved to the front, the
			// visit and the stay time are stored, and BattleStart is set to run the boss warning.
			// The enemy number is changed only in memory here, not saved.
			playingEnemyNumber = 0;									//	一旦ボスをトップに持ってくるよ!
			UserData.SetFirstVisitedBattleScene ();
			UserData.UpdateBattleSceneStayTime ();						//	放置報酬対象に
			enableAbsenceBossComming = true;							//	正常な経過なので。
			return;
		}
		lastBattleSceneStayTime = UserData.GetBattleSceneStayTime ();
		// A zero stay time means nothing was recorded, so only the current time is stored and no
		// reward is replayed.
		if (lastBattleSceneStayTime == 0)
		{	//	滞在時間が記録されていない場合は記録だけして終わる
			UserData.UpdateBattleSceneStayTime ();
			return;
		}
		// Seconds away, if both values are Unix seconds: leaving at 1000 and returning at 1600
		// gives a gap of 600.
		battleSceneStayTimeGap = LGS.Time.GetUnixTime () - lastBattleSceneStayTime;
		enemyController.SetAbsenceFirstDamage (UserData.GetCurrentEnemyDamage ());		//	最初に見えるイメージ用。
		
		{
			// Reloaded from UserData, so later Add and Remove calls start from the saved counts.
			waitHarvestItem = UserData.GetWaitHarvestItem ();
			foreach (KeyValuePair<int, int> value in waitHarvestItem) {	//	収穫待ちアイテムを出現させる。最初だけなのでポジションずらさないよ。
				// Spawns one falling item for each unit pending, all at the origin: a count of 3
				// spawns three items.
				for (int i = 1; i <= value.Value; i++) {
					FallItemController.SetNewStart (value.Key, new Vector3 (0, 0, 0), true);
				}
			}
		}
		girlManager.Absence (battleSceneStayTimeGap);
		// Stored after girlManager.Absence, so the next run measures its gap from this moment.
		UserData.UpdateBattleSceneStayTime ();
		
		Debug.Log ("BattleManager.Absence()" +
			"\n対象時間：" + battleSceneStayTimeGap + 
			"\n総ダメージ：" + EnemyController.totalAbsenceDamage +
			"\n倒した敵の数：" + EnemyController.totalAbsenceDeadEnemy +
			"\nisAbsenceStartEnemyBoss：" + isAbsenceStartEnemyBoss);
	}
	/// <summary>
	/// Takes one of two paths. If the absence began at the boss, it stops further absence damage
	/// and leaves the boss-death path for BattleStart. Otherwise it moves on to the next enemy,
	/// saves it, and resets the controller to that enemy.
	/// </summary>
	public static void AbsenceEnemyDead ( GirlSetting.DropItemSettingBase[] dropItemTable ) {
		if (isAbsenceStartEnemyBoss) 
		{	//	ボスからスタートした場合は喋らす。
			isEnableMoreAbsenceDamage = false;
			enableAbsenceBossDead = true;
			absenceBossKillGirlDropItemTable = dropItemTable;
			return;
		}

		playingEnemyNumber++;
		// With enemyCount 3, enemy 3 becomes 4, which is past the end, so the slot wraps to 0 (the
		// boss), damage stops building, and BattleStart will run the warning.
		if (playingEnemyNumber > stageData.enemyCount) 
		{	//	ボスを超えてしまったら少女停止!(ダメージをためる)
			isEnableMoreAbsenceDamage = false;
			enableAbsenceBossComming = true;
			playingEnemyNumber = 0;
			restEnemyToBossObject.SetActive (false);
		}
		else
			restEnemyToBossCount.SetNumber (stageData.enemyCount - playingEnemyNumber + 1);
		UserData.SetPlayingEnemyNumber (playingEnemyNumber);
		enemyController.Reset (playingStageNumber, playingEnemyNumber);
	}

	/// <summary>
	/// 収穫待機ボックスにアイテム追加。
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	public static void AddWaitHarvestItem (int itemId, int addCount = 1) {
		if (!waitHarvestItem.ContainsKey (itemId)) {
			waitHarvestItem [itemId] = 0;
		}
		waitHarvestItem [itemId] += addCount;
		UserData.SetWaitHarvestItem (waitHarvestItem);
	}
	public static void RemoveWaitHarvestItem (int itemId, int removeCount = 1) {
		if (!waitHarvestItem.ContainsKey (itemId)) {
			waitHarvestItem [itemId] = 0;
		}
		waitHarvestItem [itemId] -= removeCount;
		// UserData is credited with the full removeCount before the pending count is clamped at
		// zero, so removing 5 from 2 credits 5 and stores 0.
		UserData.UpFoodItemCount (itemId, removeCount);
		if (waitHarvestItem [itemId] < 0) {
			waitHarvestItem [itemId] = 0;
		}
		UserData.SetWaitHarvestItem (waitHarvestItem);
	}
	/// <summary>
	/// Same pattern as AddWaitHarvestItem, keyed by seed id and saved through SetWaitHarvestSeed.
	/// </summary>
	public static void AddWaitHarvestSeed (string seedId, int addCount) {
		if (!waitHarvestSeed.ContainsKey (seedId)) {
			waitHarvestSeed [seedId] = 0;
		}
		waitHarvestSeed [seedId] += addCount;
		UserData.SetWaitHarvestSeed (waitHarvestSeed);
	}

	/// <summary>
	/// 収穫待機ボックスからたねを収穫！
	/// </summary>
	/// <param name="seedId">Seed identifier.</param>
	public static void RemoveWaitHarvestSeed (string seedId, int removeCount = 1 ) {
		if (!waitHarvestSeed.ContainsKey (seedId)) {
			waitHarvestSeed [seedId] = 0;
		}
		waitHarvestSeed[seedId] -= removeCount;
		// As in RemoveWaitHarvestItem, the full removeCount is credited before the clamp to zero.
		UserData.UpSeedCount (seedId, removeCount);
		if (waitHarvestSeed [seedId] < 0) {
			waitHarvestSeed [seedId] = 0;
		}
		UserData.SetWaitHarvestSeed (waitHarvestSeed);
	}

	public void EnemyDead () {
		// Only halts progress; the next enemy comes from NextEnemyReady or
		// NextEnemyReadyByBossDead.
		_enableBattleProgress = false;						//	これはすでに止まっているかもしれないけど一応…

	}
	public void NextEnemyReady () {
		//	現在戦っているのがボスだった場合はStageが進む!
		if (playingEnemyNumber == 0) {
			NextStage ();
			return;
		}

		//	用意されている敵が全部倒されてない場合はボスにたどり着かない！
		playingEnemyNumber++;										//	次の敵番号
		// With enemyCount 3, beating enemy 3 gives 4, which wraps to 0, the boss slot, and starts
		// the warning.
		if(playingEnemyNumber > stageData.enemyCount)				//	もしボスだったらボス番号=0にする!
			playingEnemyNumber = 0;
		UserData.SetPlayingEnemyNumber (playingEnemyNumber);

		//	全部倒してボス、だったらボスアピ来ますよ！
		if( playingEnemyNumber == 0 ) {
			restEnemyToBossObject.SetActive (false);
			BossWarning ();
			return;
		}

		//	次の敵を出す、バトルスタートさせる等…
		restEnemyToBossCount.SetNumber (stageData.enemyCount - playingEnemyNumber + 1);		//	ボスまでの残り数を表示
		restEnemyToBossObject.SetActive (true);

		//	次の敵を出現させる
		enemyController.Appearance (playingStageNumber, playingEnemyNumber, () => {
			PlayBGM();
			_enableBattleProgress = true;
		});
	}
	public void BossDead () {
		//	ボーナス獲得!
		if (!UserData.IsClearStage (playingStageNumber)) 
			ClearBonusGet ();

		UserData.SetClearStage (playingStageNumber);					//	とりあえずクリア情報を入れる
		if (!StageSetting.IsAfterAllStageClearLooping (playingStageNumber))
			Analysis.SentPartyTotalAttack (playingStageNumber, GirlManager.GetAllPartyMemberTotalAttack ());

		//	章を次の章に移動
		playingStageNumber++;
		//	存在しない章になってしまった場合は一番最後に持ってくる。
		if (!StageSetting.IsExistStage (playingStageNumber)) {
			playingStageNumber = StageSetting.GetTotalStageCount ();
		}
		UserData.SetPlaingStageNumberAfterAllStageClear (0);

		// Saved as enemy 1, so the new stage always starts at its first regular enemy.
		playingEnemyNumber = 1;											//	最初の敵に戻す
		UserData.SetPlayingStageNumber (playingStageNumber);			//	いつものセーブ
		UserData.SetPlayingEnemyNumber (playingEnemyNumber);
	}
	public void NextEnemyReadyByBossDead () {
		NextStage ();
	}

	/// <summary>
	/// 面クリア演出を差し込みながら表示するステージを変更する
	/// </summary>
	private void NextStage () {
		// Bonus icons update at once, while the background and stage number wait until the black
		// panel covers the screen.
		stageData = StageSetting.GetRealStageData (playingStageNumber);
		SetClearBonusIcon ();
		{	//	アニメーションを削除
			animator.AllClear();
		}
		{	//	面クリア演出の用意
			// The panel starts off-screen at x 1500. The first entry slides it to 0 and swaps the
			// background and stage number when it ends. The second slides it to -1500 and hides it
			// when done.
			sideBlackOutTF.localPosition = new Vector3 (1500f, 0f, 0f);
			sideBlackOutTF.gameObject.SetActive (true);															//	表示
			{	//	黒矩形が入る→背景入れ替え→黒矩形が左へ抜ける
				animator.Add ("NextStage", 0.2f, 1f, 1500f, 0f, Animator.Animation.Linear, null, null, (float r) => {
					sideBlackOutTF.localPosition = new Vector3 (r, 0f, 0f);
				}, () => {
					backgroundImage.mainTexture = (Asset.Load (stageData.backgroundImageName, typeof(Texture2D)) as Texture2D);
					SetStageNumberImage ();
				});
				// One callback of this entry shows the countdown and spawns the next enemy.
				// Progress resumes only once Appearance calls back.
				animator.Add ("NextStage", 0.2f, 0f, 0f, -1500f, Animator.Animation.Linear, null, () => {
					restEnemyToBossCount.SetNumber (stageData.enemyCount - playingEnemyNumber + 1);
					restEnemyToBossObject.SetActive (true);
					//	次の敵を出す、バトルスタートさせる等…
					enemyController.Appearance (playingStageNumber, playingEnemyNumber, () => {
						PlayBGM();
						_enableBattleProgress = true;
					});
				}, (float r) => {
					sideBlackOutTF.localPosition = new Vector3 (r, 0f, 0f);
				}, () => {
					sideBlackOutTF.gameObject.SetActive (false);
				});
			}
		}
	}
	public static void NextStageText () {
		// No stage-number effect plays in the looping mode that follows clearing every stage.
		if (StageSetting.IsAfterAllStageClearLooping (playingStageNumber))
			return;
		StageNumberEffectController.EffectStart (playingStageNumber);
	}

	/// <summary>
	/// 全面クリアロゴに切り替えたり、面クリアロゴを変更したりする。
	/// </summary>
	private void SetStageNumberImage () {
		//	全面クリアかどうかでオブジェクトの表示を切り替える。
		if (StageSetting.IsAfterAllStageClearLooping (playingStageNumber)) {
			clearBonusIconParentGO.SetActive (false);												//	clearBonusIcon親を消す
			nextStoryParentGO.SetActive (false);
			nowStageNumber.transform.parent.gameObject.SetActive (false);							//	面クリアマーク親を消す
			allStageClearObject.SetActive (true);													//	全面クリアマーク親オブジェクトを表示
		} else {
			clearBonusIconParentGO.SetActive (true);												//	clearBonusIcon親を表示
			nextStoryParentGO.SetActive (false);
			nowStageNumber.SetNumber (playingStageNumber);											//	面クリアマーク親を調整して表示
			nowStageNumber.transform.parent.gameObject.SetActive (true);
			allStageClearObject.SetActive (false);													//	全面クリアマーク親オブジェクトを消す
		}
	}

	/// <summary>
	/// ボス出現前の警告演出を開始します。
	/// そのあとボスを出現させます。
	/// </summary>
	public void BossWarning () {
		//	削除＆再掲を一応
		animator.AllClear ();
		Sound.StopBGM ();
		Sound.BossWarning (0.7f);

		//	テキスト表示
		bossWarningTextSR.color = new Color (1f, 1f, 1f, 0f);
		bossWarningTextTF.eulerAngles = new Vector3 (0f, 0f, 0f);
		bossWarningTextTF.gameObject.SetActive (true);

		//	ビッグバー表示
		foreach (var row in bossBarWarningSprites)
			row.color = new Color (1f, 1f, 1f, 0f);
		// The bars start at x 520 for the top and -520 for the bottom, and Obi below mirrors them
		// toward the opposite side.
		bossTopBarTF.localPosition = new Vector3 (520f, 337f, 0f);
		bossBottomBarTF.localPosition = new Vector3 (-520f, -337f, 0f);
		bossTopBarTF.gameObject.SetActive (true);
		bossBottomBarTF.gameObject.SetActive (true);

		//	上下の赤表示
		bossWarningTopRedSR.color = new Color (1f, 1f, 1f, 0f);
		bossWarningBottomRedSR.color = new Color (1f, 1f, 1f, 0f);
		bossWarningTopRedSR.gameObject.SetActive (true);
		bossWarningBottomRedSR.gameObject.SetActive (true);
		// Starts the red pulse, which repeats until animator.AllClear runs.
		BossWarningObiRed ();

		//	背景表示
		bossWarningBackgroundSR.color = new Color (1f, 1f, 1f, 0f);
		bossWarningBackgroundSR.gameObject.SetActive (true);

		//	ステップ2
		Action stepEnd = () => {
			BossWarningStep2 ();
		};
		// Fades the background and bar sprites in over 0.5, then stepEnd starts BossWarningStep2.
		animator.Add ("FirstAlpha", 0.5f, 0f, 0f, 1f, Animator.Animation.Linear, 
			null, null, (float r) => {
				bossWarningBackgroundSR.color = new Color (1f, 1f, 1f, r);
				foreach (var row in bossBarWarningSprites)
					row.color = new Color (1f, 1f, 1f, r);
			}, stepEnd);
		// Ten-unit slide from 520 to -520, with the bottom bar at the negated x. BossWarningEnd
		// may clear it before it finishes.
		animator.Add ("Obi", 10f, 0, 520f, -520f, Animator.Animation.Linear, 
			null, null, (float r) => {
				bossTopBarTF.localPosition = new Vector3 (r, 337f, 0f);										//	ここを弄ると移動量をいじれる
				bossBottomBarTF.localPosition = new Vector3 (r * -1f, -337f, 0f);
			}, () => {
				
			});
	}
	private void BossWarningObiRed () {
		// Two ObiRed entries ramp the red alpha from 0 to 1 and from 1 to 0. The second one's
		// completion calls this method again, so the pulse keeps looping until the animator is
		// cleared.
		animator.Add ("ObiRed", 0.5f, 0f, 0f, 1f, Animator.Animation.Linear,
			null, null, (float r) => {
				bossWarningTopRedSR.color = new Color (1f, 1f, 1f, r);
				bossWarningBottomRedSR.color = new Color (1f, 1f, 1f, r);
			}, ()=>{
				
			});
		animator.Add ("ObiRed", 0.5f, 0f, 1f, 0f, Animator.Animation.Linear,
			null, null, (float r) => {
				bossWarningTopRedSR.color = new Color (1f, 1f, 1f, r);
				bossWarningBottomRedSR.color = new Color (1f, 1f, 1f, r);
			}, ()=>{
				BossWarningObiRed();
			});
		
	}
	private void BossWarningStep2 () {
		// The text fades in while its scale drops from 300 to 100 with QuinticIn, then rises to
		// 115 with QuinticJump, and that entry's completion moves on to step 3.
		animator.Add ("textImageAlpha", 0.7f, 0f, 0f, 1f, Animator.Animation.QuinticIn,
			null, null, (float r) => {
				bossWarningTextSR.color = new Color (1f, 1f, 1f, r);
			}, () => {
				
			});
		Action<float> WarningTextMotion = (float r) => {
			bossWarningTextTF.localScale = new Vector3 (r, r, r);
		};
		animator.Add ("textImageSize", 0.7f, 0f, 300f, 100f, Animator.Animation.QuinticIn,
			null, 
			() => {
				bossWarningTextTF.localScale = new Vector3 (300f, 300f, 300f);
			}, WarningTextMotion, 
			() => {
				
			});
		animator.Add ("textImageSize", 0.3f, 0f, 100, 115f, Animator.Animation.QuinticJump,
			null, () => {
			},
			WarningTextMotion, ()=>{
				BossWarningStep3 ();
			});
	}

	private void BossWarningStep3 () {
		// An Empty entry used only as a 0.2 delay before step 4.
		animator.Add ("wait", 0.2f, 0, 0, 0, Animator.Animation.Empty,
			null, null, null, () => {
				BossWarningStep4 ();
			});
	}
	private void BossWarningStep4 () {
		// The boss is spawned while the text animates out. When Appearance calls back, progress
		// starts at once, unless the stage has a "BattleBossStage" story entry. In that case the
		// Story prefab is created under this object's parent and progress starts only from the
		// SetStoryReady callback.
		enemyController.Appearance (playingStageNumber, playingEnemyNumber, () => {
			PlayBGM();
			if (!StageSetting.IsAfterAllStageClearLooping (playingStageNumber)) {
				if (StoryController.storyData.ContainsKey ("BattleBossStage" + playingStageNumber)) {
					StoryController.SetStoryReady ("BattleBossStage" + playingStageNumber, () => {
						_enableBattleProgress = true;
					});
					GameObject obj = Instantiate( Resources.Load ("Common/Story/Story", typeof(GameObject) ) as GameObject ) as GameObject;
					obj.transform.parent = this.transform.parent;
					obj.GetComponent<StoryController> ().StoryStart ();
				} else
					_enableBattleProgress = true;
			}
			else
				_enableBattleProgress = true;
		});
		// Over 1 unit the text spins 720 degrees, grows from 100 to 2000, and fades from 1 to 0.
		// The End entry fades the background and bars, then calls BossWarningEnd.
		animator.Add ("textImageRotatin", 1f, 0f, 0f, 720f, Animator.Animation.Linear,
			null, null, (float r) => {
				bossWarningTextTF.eulerAngles = new Vector3 (0f, 0f, r);
			}, null);
		animator.Add ("textImageSize", 1f, 0f, 100f, 2000f, Animator.Animation.Linear,
			null, null, (float r) => {
				bossWarningTextTF.localScale = new Vector3 (r, r, r);
			}, null);
		animator.Add ("textImageAlpha", 1f, 0f, 1f, 0f, Animator.Animation.QuinticOut,
			null, null, (float r) => {
				bossWarningTextSR.color = new Color (1f, 1f, 1f, r);
			}, ()=>{
				
			});
		animator.Add ("End", 0.5f, 0f, 1f, 0f, Animator.Animation.Linear,
			null, null, (float r) => {
				bossWarningBackgroundSR.color = new Color (1f, 1f, 1f, r);
				foreach (var row in bossBarWarningSprites)
					row.color = new Color (1f, 1f, 1f, r);
			}, () => {
				BossWarningEnd ();
			});
	}
	private void BossWarningEnd () {
		// Clearing here also stops the ObiRed loop and any Obi slide still running.
		animator.AllClear ();
		bossWarningBackgroundSR.gameObject.SetActive (false);
		bossWarningTextTF.gameObject.SetActive (false);
		bossTopBarTF.gameObject.SetActive (false);
		bossBottomBarTF.gameObject.SetActive (false);
		bossWarningTopRedSR.gameObject.SetActive (false);
		bossWarningBottomRedSR.gameObject.SetActive (false);
	}

	//	クリアご褒美獲得→ポップアップ開けた時ポップアップに出る。
	private void ClearBonusGet () {
		// Both null and empty mean the stage gives no bonus.
		if (stageData.clearBonusType == string.Empty || stageData.clearBonusType == null)
			return;
		switch (stageData.clearBonusType) {
		case "gold":
			try {
				// If the value fails to parse, the exception is swallowed and no gold is added,
				// but SetReady below still runs.
				UserData.UpGoldCount (long.Parse (stageData.clearBonusValue));
			} catch (Exception) {}	//	危険値(ほとんどないけど…)
			break;
		case "girl":
			UserData.NewGirlGet (stageData.clearBonusValue);
			break;
		case "itemEnable":
			try {
				// The food level only ever rises: a saved level of 3 with a value of 2 leaves it
				// at 3.
				if (UserData.GetGetableFoodLevel () < int.Parse (stageData.clearBonusValue))
					UserData.SetGetableFoodLevel (int.Parse (stageData.clearBonusValue));
			} catch (Exception) {}	//	危険値
			break;
		default:
			break;
		}
		// Reached for every non-empty type, including unknown ones and failed parses.
		ClearBonusController.SetReady (stageData.clearBonusType, stageData.clearBonusValue);
	}

	/// <summary>
	/// 面クリアボーナスを示すアイコンを切り替える。
	/// </summary>
	private void SetClearBonusIcon () {
		//	切り替え
		if (UserData.IsClearStage (playingStageNumber) == true) {
			clearBonusIcon ["girl"].SetActive (false);
			clearBonusIcon ["gold"].SetActive (false);
			clearBonusIcon ["itemEnable"].SetActive (false);
		} else {
			clearBonusIcon ["girl"].SetActive (stageData.clearBonusType == "girl");
			clearBonusIcon ["gold"].SetActive (stageData.clearBonusType == "gold");
			clearBonusIcon ["itemEnable"].SetActive (stageData.clearBonusType == "itemEnable");
			//	アイテムの画像を変える
			if (stageData.clearBonusType == "itemEnable") {
				// Looks up the "Food_" plus value sprite from FallItemController's cache. The
				// indexer throws if that key is absent.
				clearBonusIcon ["itemEnable"].GetComponent<SpriteRenderer> ().sprite = FallItemController.spriteCache[ "Food_" + stageData.clearBonusValue ];
			}
		}
	}

	/// <summary>
	/// 即ボスへ行くボタン。
	/// </summary>
	public void GoToBoss () {
		// When NextEnemyReady next runs, 99999999 + 1 is above stageData.enemyCount whenever
		// enemyCount is below that. The slot then wraps to 0 and the boss warning starts.
		playingEnemyNumber = 99999999;					
		enemyController.Damage (999999999999999999L, new Vector3 (0, 0, 0), null);
	}

	/// <summary>
	/// 敵を問答無用で倒します。
	/// </summary>
	public void ForceDead () {
		// Deals a very large damage value at the origin, with no extra argument, so the current
		// enemy should fall whatever its health.
		enemyController.Damage (999999999999999999L, new Vector3 (0, 0, 0), null);
	}

}
