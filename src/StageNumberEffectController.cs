/*
 * Plays a stage-number intro over the screen. A dimming overlay fades in, and four title images
 * and the stage's digits slide in from x=900 with staggered timings. A clear-bonus image then
 * crosses the screen, and the exit slides and fade-out are queued at the same time. Awake caches
 * every child Transform and sprite into static fields and hides them, so the static EffectStart
 * depends on one instance having run Awake first. All motion goes through one shared L2.Animator,
 * which advances only when this component's Update feeds it Time.time.
 */
using UnityEngine;
using System.Collections.Generic;
using com.dornetro.unityLibraries;

public class StageNumberEffectController : L2_MonoBehaviour {
	// アニメーター
	static L2.Animator animator = new L2.Animator();
	/// <summary>
	/// Root transform of the instance. These caches are static and shared, so a second instance's
	/// Awake would overwrite them.
	/// </summary>
	static Transform TF;
	/// <summary>
	/// Sprite of the dimming overlay; the animator callbacks raise its alpha to 0.3 and lower it
	/// back to 0.
	/// </summary>
	static UISprite alpha;
	/// <summary>
	/// Keyed 1 to 4 in display order; the loops in EffectStart and Step2 index exactly these keys.
	/// </summary>
	static Dictionary<int, Transform> textImageTF;
	/// <summary>
	/// Digit dictionaries are keyed by place value (1, 10, 100, 1000, 10000), the same keys as
	/// numberPositionX and animationTargetNumber, so a key passes straight between them.
	/// </summary>
	static Dictionary<int, Transform> numberImageTF;
	static Dictionary<int, GameObject> numberImageGO;
	static Dictionary<int, UISprite> numberImageUS;
	/// <summary>
	/// The comma dictionaries hold a single entry, key 1, which both comma animations read through
	/// commaPositionX[1].
	/// </summary>
	static Dictionary<int, Transform> commaImageTF;
	static Dictionary<int, GameObject> commaImageGO;
	static Dictionary<int, UISprite> commaImageUS;
	static Transform bonusTF;

	// 数字の表示位置
	static Dictionary<int, float> numberPositionX = new Dictionary<int, float>() {
		{ 1, 0 },
		{ 10, -65 },
		{ 100, -130 },
		{ 1000, -200 },
		{ 10000, -265 },
	};

	// 桁区切りの表示位置
	static Dictionary<int, float> commaPositionX = new Dictionary<int, float>() {
		{ 1, -160 },
	};

	// テキストを流す間隔
	static float animationCycle = 0.05f;

	// テキストを流すアニメーションの再生時間
	static float animationDuration = 0.5f;

	// 表示対象の桁
	static List<int> animationTargetNumber;

	// 初回起動
	void Awake(){
		// キャッシュ
		TF = transform;
		alpha = TF.Find("Alpha").GetComponent<UISprite>();
		alpha.gameObject.SetActive(false);

		// 「ステージ」の文字
		textImageTF = new Dictionary<int, Transform>(){
			{ 1, TF.Find("StageText/ImageText_1") },
			{ 2, TF.Find("StageText/ImageText_2") },
			{ 3, TF.Find("StageText/ImageText_3") },
			{ 4, TF.Find("StageText/ImageText_4") },
		};

		// 非表示
		foreach(KeyValuePair<int, Transform> pair in textImageTF) pair.Value.gameObject.SetActive(false);

		// 数字
		numberImageTF = new Dictionary<int, Transform>() {
			{ 1, TF.Find("Number/Number_1") },
			{ 10, TF.Find("Number/Number_10") },
			{ 100, TF.Find("Number/Number_100") },
			{ 1000, TF.Find("Number/Number_1000") },
			{ 10000, TF.Find("Number/Number_10000") },
		};
		numberImageGO = new Dictionary<int, GameObject>();
		numberImageUS = new Dictionary<int, UISprite>();

		// キャッシュして非表示
		foreach(KeyValuePair<int, Transform> pair in numberImageTF){
			// Caching the GameObject and UISprite per place value lets EffectStart toggle and
			// re-skin digits without repeated Find calls.
			numberImageGO[pair.Key] = pair.Value.gameObject;
			numberImageUS[pair.Key] = pair.Value.GetComponent<UISprite>();
			numberImageGO[pair.Key].SetActive(false);
		}

		// 桁区切り
		commaImageTF = new Dictionary<int, Transform>() {
			{ 1, TF.Find("Number/Number_Comma") },
		};
		commaImageGO = new Dictionary<int, GameObject>();
		commaImageUS = new Dictionary<int, UISprite>();

		// キャッシュして非表示
		foreach(KeyValuePair<int, Transform> pair in commaImageTF){
			commaImageGO[pair.Key] = pair.Value.gameObject;
			commaImageUS[pair.Key] = pair.Value.GetComponent<UISprite>();
			commaImageGO[pair.Key].SetActive(false);
		}

		// ボーナス
		bonusTF = TF.Find("Bonus");
		// Bonus stays hidden until EffectStart has chosen which of its images to show.
		bonusTF.gameObject.SetActive(false);

		// 表示
		TF.Find ("StageText").gameObject.SetActive (true);
		// The parent groups are switched on while their children stay hidden, so nothing appears
		// until EffectStart activates individual pieces.
		TF.Find("Number").gameObject.SetActive (true);
	}

	// フレーム処理
	void Update(){
		// Time.time is the clock for every queued animation, so the effect stops advancing while
		// this component's Update is not running and follows Time.timeScale.
		animator.Update (Time.time);
	}

	// 演出開始
	public static void EffectStart(int stageNumber){
		// 取得
		StageSetting.RealStageData stageData = StageSetting.GetRealStageData (stageNumber);

		// 背景全黒
		alpha.alpha = 0;
		// The overlay is reset to transparent before activation so it does not appear at its last
		// value; the fade below raises it only to 0.3.
		alpha.gameObject.SetActive (true);

		// 全体フェードイン
		animator.Add("alpha", 0.5f, 0, 0, 0.3f, com.dornetro.unityLibraries.L2.Animator.Animation.Linear, null, null, (float r) => {
			alpha.alpha = r;
		}, () => {});

		// 文字表示
		for(int i = 1; i <= 4; i++){
			// 表示
			textImageTF[i].gameObject.SetActive (true);

			// 座標を決める
			textImageTF[i].localPosition = new Vector3 (900, 0, 0);

			// i_copy
			int i_copy = i;

			//アニメーション開始
			animator.Add("textImageTF_" + i_copy, animationDuration, i_copy * animationCycle, 900, 0, com.dornetro.unityLibraries.L2.Animator.Animation.QuinticOut, null, null, (float r) => {
				// 座標を決める
				textImageTF[i_copy].localPosition = new Vector3 (r, 0, 0);
			}, null);
		}

		// 1桁目
		numberImageUS [1].spriteName = "StageNumber_" + (stageNumber % 10);

		// 10桁目
		if (stageNumber >= 10) {
			// Each digit is found by modulo and then division. For 1234, 1234 % 100 = 34 and 34 /
			// 10 = 3, which gives sprite StageNumber_3. Higher places are re-skinned only when the
			// number reaches them.
			numberImageUS [10].spriteName = "StageNumber_" + (stageNumber % 100 / 10);
		}

		// 100桁目
		if (stageNumber >= 100) {
			numberImageUS [100].spriteName = "StageNumber_" + (stageNumber % 1000 / 100);
		}

		// 1000桁目
		if (stageNumber >= 1000) {
			numberImageUS [1000].spriteName = "StageNumber_" + (stageNumber % 10000 / 1000);
		}

		// 10000桁目
		if (stageNumber >= 10000) {
			numberImageUS [10000].spriteName = "StageNumber_" + (stageNumber % 100000 / 10000);
		}

		// 数字を移動
		numberImageTF [1].localPosition = new Vector3 (900, 0, 0);
		// Every digit and the comma are parked at x=900. The slide callbacks then set x to
		// numberPositionX + r, so each piece ends at its table offset when r reaches 0.
		numberImageTF [10].localPosition = new Vector3 (900, 0, 0);
		numberImageTF [100].localPosition = new Vector3 (900, 0, 0);
		numberImageTF [1000].localPosition = new Vector3 (900, 0, 0);
		numberImageTF [10000].localPosition = new Vector3 (900, 0, 0);
		commaImageTF [1].localPosition = new Vector3 (900, 0, 0);

		// テキスト座標
		float textY = 48f;

		//数字表示
		animationTargetNumber = new List<int> ();
		// One branch per digit count sets how far the StageText and Number groups shift, from
		// -34/141 for one digit to -169/273 for five. It also lists the places to animate and
		// switches on exactly those digits. A number of 100000 or more matches no branch, which
		// leaves the list empty and the digits' active states unchanged.
		if (stageNumber < 10) { 
			// X軸を決める
			TF.Find("StageText").localPosition = new Vector3 (-34, textY, 0);
			// Number sits 4 units below the text line, at textY - 4 = 44.
			TF.Find("Number").localPosition = new Vector3 (141, textY - 4, 0);

			//表示対象
			animationTargetNumber.Add (1);

			//表示
			numberImageGO [1].SetActive (true);
			numberImageGO [10].SetActive (false);
			numberImageGO [100].SetActive (false);
			numberImageGO [1000].SetActive (false);
			numberImageGO [10000].SetActive (false);

			// 桁区切り
			commaImageGO [1].SetActive (false);
		} else if (stageNumber < 100) { 
			// X軸を決める
			TF.Find("StageText").localPosition = new Vector3 (-64, textY, 0);
			TF.Find("Number").localPosition = new Vector3 (172, textY - 4, 0);

			//表示対象
			animationTargetNumber.Add (10);
			// Places are listed highest first, so the leftmost digit gets the first slot in the
			// animation loop.
			animationTargetNumber.Add (1);

			//表示
			numberImageGO [1].SetActive (true);
			numberImageGO [10].SetActive (true);
			numberImageGO [100].SetActive (false);
			numberImageGO [1000].SetActive (false);
			numberImageGO [10000].SetActive (false);

			// 桁区切り
			commaImageGO [1].SetActive (false);
		} else if (stageNumber < 1000) { 
			// X軸を決める
			TF.Find("StageText").localPosition = new Vector3 (-100, textY, 0);
			TF.Find("Number").localPosition = new Vector3 (207, textY - 4, 0);

			//表示対象
			animationTargetNumber.Add (100);
			animationTargetNumber.Add (10);
			animationTargetNumber.Add (1);

			//表示
			numberImageGO [1].SetActive (true);
			numberImageGO [10].SetActive (true);
			numberImageGO [100].SetActive (true);
			numberImageGO [1000].SetActive (false);
			numberImageGO [10000].SetActive (false);

			// 桁区切り
			commaImageGO [1].SetActive (false);
		} else if (stageNumber < 10000) { 
			// X軸を決める
			TF.Find("StageText").localPosition = new Vector3 (-140, textY, 0);
			// From four digits up the comma is shown at x=-160, between the thousands digit (-200)
			// and the hundreds digit (-130).
			TF.Find("Number").localPosition = new Vector3 (239, textY - 4, 0);

			//表示対象
			animationTargetNumber.Add (1000);
			animationTargetNumber.Add (100);
			animationTargetNumber.Add (10);
			animationTargetNumber.Add (1);

			//表示
			numberImageGO [1].SetActive (true);
			numberImageGO [10].SetActive (true);
			numberImageGO [100].SetActive (true);
			numberImageGO [1000].SetActive (true);
			numberImageGO [10000].SetActive (false);

			// 桁区切り
			commaImageGO [1].SetActive (true);
		} else if (stageNumber < 100000) { 
			// X軸を決める
			TF.Find("StageText").localPosition = new Vector3 (-169, textY, 0);
			TF.Find("Number").localPosition = new Vector3 (273, textY - 4, 0);

			//表示対象
			animationTargetNumber.Add (10000);
			animationTargetNumber.Add (1000);
			animationTargetNumber.Add (100);
			animationTargetNumber.Add (10);
			animationTargetNumber.Add (1);

			//表示
			numberImageGO [1].SetActive (true);
			numberImageGO [10].SetActive (true);
			numberImageGO [100].SetActive (true);
			numberImageGO [1000].SetActive (true);
			numberImageGO [10000].SetActive (true);

			// 桁区切り
			commaImageGO [1].SetActive (true);
		}

		//ナンバーアニメーション
		int searchCount = 0;
		// searchCount numbers the animations in order and counts the comma as a slot of its own.
		// For 4 digits the thousands digit is slot 1, the comma 2, then hundreds 3, tens 4 and
		// ones 5. For 5 digits the comma takes slot 3, after the thousands digit. The value after
		// the duration is animationCycle * 4 + slot * animationCycle, for example 0.2 + 3 * 0.05 =
		// 0.35 for slot 3, so the digits follow the four title images.
		foreach (int numberCount in animationTargetNumber) {
			//上の桁から順番にアニメーション実行
			searchCount++;

			//表示対象
			int Value_copy = numberCount;

			//表示オブジェクト取得
			int index_copy = searchCount;

			//アニメーション開始
			animator.Add("numberImageTF" + index_copy, animationDuration, animationCycle * 4f + (index_copy * animationCycle), 900, 0, 
			            com.dornetro.unityLibraries.L2.Animator.Animation.QuinticOut, null, null, (float r) => {
				// 座標を決める
				numberImageTF[Value_copy].localPosition = new Vector3 (numberPositionX[Value_copy] + r, 0, 0);
			}, null);


			// カンマ
			if (animationTargetNumber.Count == 5 && searchCount == 2
				|| animationTargetNumber.Count == 4 && searchCount == 1) {
				// カンマを遅らせて表示
				searchCount++;

				//表示オブジェクト取得
				int index_copy2 = searchCount;

				//アニメーション開始
				animator.Add("commaImageTF" + index_copy2, animationDuration, animationCycle * 4f + (index_copy2 * animationCycle), 900, 0, 
				            com.dornetro.unityLibraries.L2.Animator.Animation.QuinticOut, null, null, (float r) => {
					// 座標を決める
					commaImageTF[1].localPosition = new Vector3 (commaPositionX[1] + r, 0, 0);
				}, null);
			}
		}

		// 退場演出
		Step2 (stageNumber);

		// インデックスをずらす
		searchCount += 3;

		// ボーナスの表示位置
		bonusTF.localPosition = new Vector3 (900, 0, 0);

		// ゴールドマネー
		if(stageData.clearBonusType == "gold"){
			// Only the child matching clearBonusType is activated. Any other type leaves all three
			// images as they were, while Bonus is still shown.
			TF.Find("Bonus/ImageGold").gameObject.SetActive (true);
			TF.Find ("Bonus/FoodImage").gameObject.SetActive (false);
			TF.Find ("Bonus/GirlImage").gameObject.SetActive (false);
		}
		
		// アイテムクリア
		else if(stageData.clearBonusType == "itemEnable"){
			// The food sprite is looked up in FallItemController.spriteCache under "Food_" plus
			// clearBonusValue.
			TF.Find ("Bonus/FoodImage").GetComponent<SpriteRenderer> ().sprite = FallItemController.spriteCache ["Food_" + stageData.clearBonusValue];
			TF.Find ("Bonus/ImageGold").gameObject.SetActive (false);
			TF.Find ("Bonus/FoodImage").gameObject.SetActive (true);
			TF.Find ("Bonus/GirlImage").gameObject.SetActive (false);
		}

		// ガールクリア
		else if(stageData.clearBonusType == "girl"){
			// ガールデータ取得
			GirlSetting.RealGirlData girlData = GirlSetting.GetRealGirlData (stageData.clearBonusValue, 0, 0, false);

			// テクスチャをセットする
			UISprite tex = TF.Find ("Bonus/GirlImage").GetComponent<UISprite> ();
			// The girl's atlas comes from a prefab loaded by a name built from imageFileName, and
			// the sprite imageFileName + "_wait0000" is applied. MakePixelPerfect then resizes the
			// widget to that sprite's native size.
			tex.atlas = (L2.Asset.Load("UIGirlTexture_" + girlData.imageFileName + "_Prefab", typeof(GameObject)) as GameObject).GetComponent<UIAtlas>();
			tex.spriteName = girlData.imageFileName + "_wait0000";
			tex.MakePixelPerfect ();

			TF.Find("Bonus/ImageGold").gameObject.SetActive (false);
			TF.Find ("Bonus/FoodImage").gameObject.SetActive (false);
			TF.Find ("Bonus/GirlImage").gameObject.SetActive (true);
		}


		//全部表示した後にボーナスを表示
		TF.Find ("Bonus").gameObject.SetActive (true);
		// searchCount ends at the last slot (6 for five digits) and is moved on by 3. The result
		// only forms the key shared by both bonus animations. These run at twice the normal
		// duration: in from x=2000 to 0, then out from 0 to -2000.
		int searchCount2 = searchCount;
		animator.Add("bonusTF" + searchCount2, animationDuration * 2, animationCycle * 4f, 2000, 0, com.dornetro.unityLibraries.L2.Animator.Animation.QuinticOut, null, null, (float r) => {
			// 座標を決める
			bonusTF.localPosition = new Vector3 (r, 0, 0);
		}, () => {});

		//ボーナスを流す
		animator.Add("bonusTF" + searchCount2, animationDuration * 2, 0.5f, 0, -2000, com.dornetro.unityLibraries.L2.Animator.Animation.QuinticIn, null, null, (float r) => {
			// 座標を決める
			bonusTF.localPosition = new Vector3 (r, 0, 0);
		}, null);
	}

	// 退場演出
	static void Step2(int stageNumber){
		// 全体フェードアウト
		animator.Add("alpha", 0.8f, 1.5f, 0.3f, 0, com.dornetro.unityLibraries.L2.Animator.Animation.Linear, null, null, (float r) => {
			// Step2 is queued right after the entrance, under the same keys as the entrance
			// animations. Its timing values add 1.5 for this fade from 0.3 to 0 and 0.2 to each
			// slide's staggering.
			alpha.alpha = r;
		}, () => {});

		// 文字を流す
		for(int i = 1; i <= 4; i++){
			// i_copy
			int i_copy = i;

			//アニメーション開始
			animator.Add("textImageTF_" + i_copy, animationDuration, 0.2f + i_copy * animationCycle, 0, -900, com.dornetro.unityLibraries.L2.Animator.Animation.QuinticIn, null, null, (float r) => {
				// 座標を決める
				textImageTF[i_copy].localPosition = new Vector3 (r, 0, 0);
			}, null);
		}

		//ナンバーアニメーション
		int searchCount = 0;
		// This loop repeats EffectStart's slot numbering, including the comma slot. It slides each
		// piece from 0 to -900 with QuinticIn, so each leaves to the left from its numberPositionX
		// or commaPositionX offset. It reads animationTargetNumber as EffectStart left it, so it
		// must run after that list is built.
		foreach (int numberCount in animationTargetNumber) {
			//上の桁から順番にアニメーション実行
			searchCount++;

			//表示対象
			int Value_copy = numberCount;

			//アニメーション開始
			animator.Add("numberImageTF" + searchCount, animationDuration, 0.2f + animationCycle * 4f + (searchCount * animationCycle), 0, -900, 
			            com.dornetro.unityLibraries.L2.Animator.Animation.QuinticIn, null, null, (float r) => {
				// 座標を決める
				numberImageTF[Value_copy].localPosition = new Vector3 (numberPositionX[Value_copy] + r, 0, 0);
			}, null);

			// カンマ
			if (animationTargetNumber.Count == 5 && searchCount == 2
				|| animationTargetNumber.Count == 4 && searchCount == 1) {
				// カンマを遅らせて流す
				searchCount++;

				//表示オブジェクト取得
				int index_copy2 = searchCount;

				//アニメーション開始
				animator.Add("commaImageTF" + index_copy2, animationDuration, 0.2f + animationCycle * 4f + (index_copy2 * animationCycle), 0, -900, 
				            com.dornetro.unityLibraries.L2.Animator.Animation.QuinticIn, null, null, (float r) => {
					// 座標を決める
					commaImageTF[1].localPosition = new Vector3 (commaPositionX[1] + r, 0, 0);
				}, null);
			}
		}
	}
}
