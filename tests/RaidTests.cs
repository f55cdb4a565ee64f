using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The raid event, its battles, the ranking and the period's results.
	/// Tab 4 opens once the bottom menu is open (GlobalLayoutController.IsBottomOpen): in play the
	/// first tap on a train at the station grants it (TrainController.ClickTrain); these runs are
	/// development builds and grant it in the debug room (tab 7 -> ButtonDebug -> BottomMenuOpen).
	/// </summary>
	public class RaidTests
	{
		const string Top = "LayoutRoot/Layout_RaidBossTop/";
		const string NameInput = "LayoutRoot/Popup_NameInput/Alpha/Contents/";
		const string Battle = "LayoutRoot/Layout_RaidBossBattle/UI/";
		const int Week = 7 * 86400;

		static void Tap(GameRun run, string path, float wait = 2f)
		{
			Assert.True(run.host.Tap(path), path);
			run.host.Wait(wait);
		}



		/// <summary>Logged in, tab 4 granted and tapped: the raid top of a first visit.</summary>
		static GameRun OpenRaid()
		{
			GameRun run = new GameRun(debug: true);
			run.LogIn();
			Assert.False(run.Active("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_4"));
			run.DebugRoom(4, "BottomMenuOpen");
			Assert.Equal("RaidBossScene", run.Scene);
			return run;
		}

		/// <summary>A first visit named with the field left blank: the code picks a default name.</summary>
		static GameRun OpenNamedRaid()
		{
			GameRun run = OpenRaid();
			Tap(run, NameInput + "Input/ButtonOK");
			Tap(run, NameInput + "Confirm/ButtonOK", 3f);
			return run;
		}

		/// <summary>Waits until the round is over: time up, every stage cleared or the boss beaten.</summary>
		static void PlayRound(GameRun run)
		{
			for (int i = 0; i < 120 && !run.Active(Battle + "TimeUp") && !run.Active(Battle + "AllStageClear") && !run.Active(Battle + "Gekiha"); i++)
			{
				run.host.Tap("LayoutRoot/Layout_RaidBossBattle/TapAttackArea");
				run.host.Wait(0.5f);
			}
		}

		static int Stamina(GameRun run)
		{
			return (int)run.Call("RaidBoss", "GetCurrentStamina");
		}

		[Fact]
		public void FirstVisitAsksForANameStoresItAndShowsTheServersRaid()
		{
			using (GameRun run = OpenRaid())
			{
				Assert.True(run.Active("LayoutRoot/Popup_NameInput"));
				// The field takes a name at once. Eleven characters are refused; the popup stays on
				// the input step.
				Assert.True(run.host.Type(NameInput + "Input/Input", "ねこねこねこねこねこね"));
				Tap(run, NameInput + "Input/ButtonOK");
				Assert.True(run.Active(NameInput + "Input/PopupName_Image2"));
				Assert.False(run.Active(NameInput + "Confirm"));

				// A blank name is the mistake the code checks: a default name is offered; going
				// back clears it again.
				Assert.True(run.host.Type(NameInput + "Input/Input", ""));
				Tap(run, NameInput + "Input/ButtonOK");
				Assert.True(run.Active(NameInput + "Confirm/PopupName_Image4"));
				Assert.NotEqual(string.Empty, run.Label(NameInput + "Confirm/Label"));
				Tap(run, NameInput + "Confirm/ButtonBack");
				Assert.Equal(string.Empty, (string)run.host.Find(NameInput + "Input/Input").GetComponent(run.Type("UIInput")).value);

				Assert.True(run.host.Type(NameInput + "Input/Input", " たまねこ "));
				Tap(run, NameInput + "Input/ButtonOK");
				Assert.Equal("たまねこ", run.Label(NameInput + "Confirm/Label"));
				// As after a boss beaten in an earlier period: the server's live boss is not beaten.
				run.Type("RaidBoss").GetField("lastBossIsDead").SetValue(null, true);
				Tap(run, NameInput + "Confirm/ButtonOK", 3f);
				Assert.False(run.Active("LayoutRoot/Popup_NameInput"));
				Assert.False((bool)run.Get("RaidBoss", "lastBossIsDead"));

				// The boss's period, the team and the points come from the server: a period ends at
				// 23:59 (Japan) of its seventh day; the first player joins team 0.
				DateTime end = ((DateTime)run.Call("com.dornetro.unityLibraries.L2+LGS+Time", "GetDateTime")).AddDays(6);
				Assert.Equal("出現期間：" + end.Month + "月" + end.Day + "日", run.Label(Top + "Header/Date").Substring(0, ("出現期間：" + end.Month + "月" + end.Day + "日").Length));
				Assert.Equal("たまねこ", run.Label(Top + "Data/UserName"));
				Assert.Equal("TeamName_0", run.Sprite(Top + "Header/TeamBase/TeamName"));
				Assert.Equal("0", run.Label(Top + "Data/SelfPoint"));

				// The stage list: three stages from the server, a full stamina of three, the boss.
				Tap(run, Top + "Bottom/Button_RaidBoss", 3f);
				Assert.Equal("ステージ1", run.Label("LayoutRoot/Layout_RaidBoss/StageList/ListParent/List_1/Name"));
				Assert.True(run.Active("LayoutRoot/Layout_RaidBoss/StageList/ListParent/List_1/Button_Go"));
				Assert.False(run.Active("LayoutRoot/Layout_RaidBoss/StageList/ListParent/List_2/Button_Go"));
				Assert.True(run.Active("LayoutRoot/Layout_RaidBoss/Header/Stamina/3/Stamina_3"));
				Assert.Equal("RaidBoss_1", run.Get("RaidBoss", "currentRaidBossImage"));

				// The name is the server's: a second start of the same player reads it back.
				run.host.Pause();
				using (GameRun again = new GameRun(run.dataDirectory, debug: true, serverUrl: (string)run.host.server.Url))
				{
					again.LogIn();
					Assert.Equal("たまねこ", again.Call("UserData", "GetUserName"));
				}
			}
		}

		[Fact]
		public void DebugMusouGiriPlaysTheStagesThenTheBossARoundAStaminaPoint()
		{
			using (GameRun run = OpenNamedRaid())
			{
				Tap(run, Top + "Debug/MusouGiri", 30f);
				int boss = (int)run.Get("RaidBoss", "currentRaidBossId");
				Assert.True((bool)run.Call("UserData", "RaidBoss_IsClearSubStage", boss, 3, 3));
				// Only a round on the boss carries its damage over.
				Assert.True((int)run.Call("UserData", "RaidBoss_GetCurrentEnemyDamage") > 0);
			}
		}

		[Fact]
		public void RaidRoundsSpendStaminaDropMedalsAndGoldAndSendTheResult()
		{
			using (GameRun run = OpenNamedRaid())
			{
				long medals = (long)run.Call("UserData", "GetMedalCount");
				long gold = (long)run.Call("UserData", "GetGoldCount");
				Tap(run, Top + "Bottom/Button_RaidBoss", 3f);
				Tap(run, "LayoutRoot/Layout_RaidBoss/StageList/ListParent/List_1/Button_Go");
				Tap(run, "LayoutRoot/Popup_StageKakunin/Alpha/Contents/StageList_PopupKakunin_ButtonOk", 1f);
				Assert.Equal("RaidBossBattleScene", run.Scene);
				Assert.Equal(2, Stamina(run));

				// Taps and the party beat the sub-stage enemies in the ten seconds; each one's
				// medals and gold are the user's.
				PlayRound(run);
				Assert.True(run.Active(Battle + "TimeUp"));
				Assert.True((bool)run.Call("UserData", "RaidBoss_IsClearSubStage", 1, 1, 1));
				Assert.True((long)run.Call("UserData", "GetMedalCount") > medals);
				Assert.True((long)run.Call("UserData", "GetGoldCount") > gold);

				// More rounds, with stamina coming back with time (1800 s each), finish the stages.
				while (!run.Active(Battle + "AllStageClear"))
				{
					if (Stamina(run) == 0) run.host.Wait(1800f);
					Tap(run, Battle + "TimeUp/ButtonMoreBattle", 1f);
					PlayRound(run);
				}
				Tap(run, Battle + "AllStageClear/ClickTaget", 3f);

				// Back on the stage list, from the server's data: the points the cleared sub-stages
				// were worth, this player's arrival, the stamina spent.
				Assert.Equal("RaidBossScene", run.Scene);
				dynamic setting = run.Get("RaidBoss", "subStageSetting");
				int points = 0;
				for (int stage = 1; stage <= 3; stage++)
				{
					for (int sub = 1; sub <= 3; sub++) points += (int)setting[stage][sub].getPointCount;
				}
				Assert.Equal(string.Format("{0:#,0}", points), run.Label("LayoutRoot/Layout_RaidBoss/Header/Point"));
				Assert.Equal("1人が到着", run.Label("LayoutRoot/Layout_RaidBoss/Header/TouchakuFukidashi/Label"));
				int stamina = Stamina(run);

				// The last boss takes the taps' and the party's damage, which the team's total on
				// the server holds; the rounds go on until the stamina is spent, and then the repair
				// popup opens, which with no paid currency repairs nothing.
				Tap(run, "LayoutRoot/Layout_RaidBoss/UI24/StageList_Button_BossBattle");
				if (stamina == 0) run.host.Wait(1800f);
				Tap(run, "LayoutRoot/Popup_StageKakunin2/Alpha/Contents/StageList_PopupKakunin_ButtonOk", 1f);
				Assert.True((bool)run.Get("RaidBossBattleManager", "isLastBoss"));
				Assert.Equal(Math.Max(stamina, 1) - 1, Stamina(run));
				PlayRound(run);
				while (Stamina(run) > 0)
				{
					Tap(run, Battle + "TimeUp/ButtonMoreBattle", 1f);
					PlayRound(run);
				}
				Tap(run, Battle + "TimeUp/ButtonMoreBattle");
				Assert.True(run.Active("LayoutRoot/Popup_StaminaRepair"));
				Tap(run, "LayoutRoot/Popup_StaminaRepair/Alpha/Contents/ButtonRepair");
				Assert.False(run.Active("LayoutRoot/Popup_StaminaRepair"));
				Tap(run, Battle + "TimeUp/ButtonBack", 3f);
				Assert.Equal(0, Stamina(run));
				Assert.True((long)run.Get("RaidBoss", "selfTeamBossDamage") > 0);
			}
		}

		/// <summary>One round on stage 1 from the raid top, and back to the top.</summary>
		static void FightOnce(GameRun run)
		{
			Tap(run, Top + "Bottom/Button_RaidBoss", 3f);
			Tap(run, "LayoutRoot/Layout_RaidBoss/StageList/ListParent/List_1/Button_Go");
			Tap(run, "LayoutRoot/Popup_StageKakunin/Alpha/Contents/StageList_PopupKakunin_ButtonOk", 1f);
			PlayRound(run);
			Tap(run, run.Active(Battle + "AllStageClear") ? Battle + "AllStageClear/ClickTaget" : Battle + "TimeUp/ButtonBack", 3f);
			Tap(run, "LayoutRoot/Layout_RaidBoss/Header/Button_Back", 3f);
		}

		[Fact]
		public void RankingAndPrizesListTheServersAndAPeriodsEndLeadsToThePresentBox()
		{
			using (GameRun run = OpenNamedRaid())
			{
				FightOnce(run);
				// A second player on another device fights too, in the other team.
				string other;
				using (GameRun second = new GameRun(debug: true, serverUrl: (string)run.host.server.Url))
				{
					second.LogIn();
					second.DebugRoom(4, "BottomMenuOpen");
					Tap(second, NameInput + "Input/ButtonOK");
					Tap(second, NameInput + "Confirm/ButtonOK", 3f);
					FightOnce(second);
					other = (string)second.Call("UserData", "GetUserName");
					Assert.Equal("TeamName_1", second.Sprite(Top + "Header/TeamBase/TeamName"));
				}

				// The ranking: both players, most points first, each with their team.
				Tap(run, Top + "Bottom/Button_Ranking", 3f);
				string name = (string)run.Call("UserData", "GetUserName");
				const string List = "LayoutRoot/Layout_RaidBossRanking/Scroll/Rank/ListParent/";
				Assert.Equal(new[] { name, other }.OrderBy(n => n).ToArray(), new[] { run.Label(List + "List_1/Name"), run.Label(List + "List_2/Name") }.OrderBy(n => n).ToArray());
				Assert.True(int.Parse(run.Label(List + "List_1/Point").Replace(",", "")) >= int.Parse(run.Label(List + "List_2/Point").Replace(",", "")));
				Assert.NotEqual(run.Sprite(List + "List_1/ListBase"), run.Sprite(List + "List_2/ListBase"));
				Assert.Equal("Ranking_ListBase0", run.Sprite("LayoutRoot/Layout_RaidBossRanking/Scroll/SelfRank/ListBase"));

				// The prizes: the characters of the first and the 1000th place.
				Tap(run, "LayoutRoot/Layout_RaidBossRanking/Scroll/Ranking_ButtonPrize", 3f);
				Assert.Equal("PrizeDetail_GirlImage_TrainidolKyouka", run.Sprite("LayoutRoot/Layout_RaidBossRankingPrize/Scroll/RankingPrizeTop/LeftGirlImage"));
				Assert.Equal("PrizeDetail_GirlImage_TrainidolSakura", run.Sprite("LayoutRoot/Layout_RaidBossRankingPrize/Scroll/RankingPrizeTop/RightGirlImage"));

				// A week on, the period is over: the stage list sees the boss change and its popup
				// restarts the game, whose login hears of the result; the farm shows it.
				Func<long> clock = run.host.server.Clock;
				run.host.server.Clock = (Func<long>)(() => clock() + Week);
				Tap(run, "LayoutRoot/Layout_RaidBossRankingPrize/Scroll/Header/Ranking_Header_ButtonBack");
				Tap(run, Top + "Header/Button_Back", 5f);
				run.host.Pause();
				run.host.Resume();
				run.host.Wait(5f);
				Assert.True(run.host.Tap("LayoutRoot/Layout_Title/Sky"));
				run.host.Wait(20f);
				for (int i = 0; i < 10 && run.Active("LayoutRoot/Story(Clone)/ClickTarget"); i++) Tap(run, "LayoutRoot/Story(Clone)/ClickTarget", 1f);
				run.host.Wait(10f);
				const string Result = "LayoutRoot/Popup_RaidBossResultPrefab(Clone)/";
				bool won = (bool)run.Get("RaidBoss", "isTeamWin");
				Assert.True(run.Active(Result + (won ? "Win" : "Lose")));
				int rank = (int)run.Get("RaidBoss", "getRankingPrizeRank");
				Assert.True(rank == 1 || rank == 2);
				Tap(run, Result + "ClickTarget");
				Assert.True(run.Active(Result + "Ranking"));
				Assert.Contains("[fff600]" + rank + "[ffffff]", run.Label(Result + "Ranking/Rank"));
				Tap(run, Result + "Ranking/Button_PresentBox", 5f);
				Assert.True(run.Active("LayoutRoot/Layout_PresentBox"));
				Assert.Equal(won ? 4 : 2, run.Get("Prize", "presentCount"));
				Assert.Equal("レイドボス ランキング報酬", run.Label("LayoutRoot/Layout_PresentBox/Scroll/ListParent/List_" + (won ? 3 : 1) + "/Text"));
			}
		}
	}
}
