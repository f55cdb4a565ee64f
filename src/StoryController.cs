using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;

/// <summary>
/// ストーリー表示（Common/Story/Story のプレハブに付く）
/// SetStoryReady picks the story and marks it ready and playing; the farm layout, or the caller
/// itself, then instantiates the prefab and calls StoryStart. Each tap on ClickTarget shows the
/// next page; after the last page the finish action runs and the object is destroyed.
/// </summary>
public class StoryController : MonoBehaviour
{
	/// <summary>
	/// ストーリー名 -> ページ（1タップで1ページ進む）
	/// Boss stories are named "BattleBossStage" + stage number, farm level stories "FarmLV_" + level.
	/// </summary>
	public static Dictionary<string, string[]> storyData = new Dictionary<string, string[]>
	{
		{ "OP", new string[] { "ようこそ！ここから村での毎日が始まります♪" } },
		{ "2000G", new string[] { "2000ゴールドたまりました！" } },
		{ "BattleOpen", new string[] { "バトルができるようになりました！" } },
		{ "BattleGreenDragonClear", new string[] { "ボスをたおしました！" } },
		{ "Stage1Clear", new string[] { "ステージ1クリア！" } },
		{ "OpenMainShop", new string[] { "お店がオープンしました！" } },
		{ "FarmLV4_test", new string[] { "牧場レベル4になりました！" } },
		{ "KaraBuyFinish", new string[] { "お買いものが終わりました！" } },
		{ "FarmLV5_test", new string[] { "牧場レベル5になりました！" } },
		{ "StationBuy", new string[] { "駅を手に入れました！" } },
		{ "TrainWait", new string[] { "列車の到着を待ちましょう♪" } },
		{ "EastAndWestBattle", new string[] { "レイドバトルが始まります！" } },
		{ "UserName", new string[] { "お名前を教えてください♪" } },
		{ "RuleDescriptionClose", new string[] { "ルールの説明はここまでです！" } },
		{ "RaidBossFirstBattle", new string[] { "はじめてのレイドバトルです！" } },
		{ "RaidBossFirstBattleClear", new string[] { "はじめてのレイドバトル、おつかれさまでした！" } },
		{ "PropertyVisit", new string[] { "物件を見に行きましょう！" } },
		{ "PropertyBuy", new string[] { "物件を手に入れました！" } },
		{ "LoginBonusGet", new string[] { "ログインボーナスを受け取りました！" } },
		{ "SalesBonus", new string[] { "売上ボーナスが届きました！" } },
		{ "RankingCheck", new string[] { "ランキングを見てみましょう！" } },
		{ "RankingReward", new string[] { "ランキング報酬が届きました！" } },
		{ "FarmLV_2", new string[] { "牧場レベル2になりました！" } },
		{ "FarmLV_3", new string[] { "牧場レベル3になりました！" } },
		{ "FarmLV_4", new string[] { "牧場レベル4になりました！" } },
		{ "FarmLV_5", new string[] { "牧場レベル5になりました！" } },
		{ "FarmLV_6", new string[] { "牧場レベル6になりました！" } },
		{ "FarmLV_7", new string[] { "牧場レベル7になりました！" } },
		{ "FarmLV_8", new string[] { "牧場レベル8になりました！" } },
		{ "BattleBossStage2", new string[] { "ボスがあらわれました！" } },
		{ "test", new string[] { "テストストーリーです。" } }
	};

	//ストーリー再生中（開始待ちも含む）
	public static bool isEnable = false;

	//ストーリー開始待ち
	public static bool isReady = false;

	static string readyStoryName;
	static System.Action readyFinishAction;

	/// <summary>
	/// ストーリーの準備
	/// isEnable is set here already, so a step waiting on !isEnable waits until the story has been
	/// started and read to its end.
	/// </summary>
	public static void SetStoryReady(string storyName, System.Action onFinished)
	{
		readyStoryName = storyName;
		readyFinishAction = onFinished;
		isReady = true;
		isEnable = true;
	}

	/// <summary>
	/// 指定ステージ以降でストーリーが読まれる最初のステージ（無い場合は0）
	/// </summary>
	public static int GetNextStoryStage(int stage)
	{
		int nextStage = 0;
		foreach (string storyName in storyData.Keys)
		{
			if (!storyName.StartsWith("BattleBossStage")) continue;
			int storyStage = int.Parse(storyName.Substring("BattleBossStage".Length));
			if (storyStage >= stage && (nextStage == 0 || storyStage < nextStage)) nextStage = storyStage;
		}
		return nextStage;
	}

	string[] pages;
	int page;
	System.Action finishAction;

	//ストーリー開始
	public void StoryStart()
	{
		pages = storyData[readyStoryName];
		finishAction = readyFinishAction;
		isReady = false;
		isEnable = true;

		page = 0;
		transform.Find("Text").GetComponent<UILabel>().text = pages[page];

		//クリックイベントの追加
		ClickEvent.SetOnClickEvent(transform.Find("ClickTarget"), () => { Click(); });
	}

	void Click()
	{
		// Taps after the last page, before the object is gone, are ignored.
		if (page >= pages.Length) return;

		page++;
		if (page < pages.Length)
		{
			transform.Find("Text").GetComponent<UILabel>().text = pages[page];
			return;
		}

		// Cleared before the finish action, which may ready the next story.
		isEnable = false;
		if (finishAction != null)
		{
			finishAction();
		}
		Destroy(gameObject);
	}
}
