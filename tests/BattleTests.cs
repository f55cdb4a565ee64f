using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Game.Tests
{
	public class BattleTests
	{
		const string Battle = "LayoutRoot/Layout_Battle/";

		/// <summary>
		/// Tab 3 opens once the bottom menu is granted. A first boot never starts the main tutorial
		/// that grants "BattleOpen", so the development build's debug room grants it (tab 7).
		/// </summary>
		static void OpenBattle(GameRun run)
		{
			Assert.False(run.Active("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_3"));
			run.DebugRoom(3, "BottomMenuOpen");
			Assert.Equal("BattleScene", run.Scene);
		}

		static long Damage(GameRun run) { return (long)run.Call("UserData", "GetCurrentEnemyDamage"); }
		static int Stage(GameRun run) { return (int)run.Call("UserData", "GetPlayingStageNumber"); }
		static int Enemy(GameRun run) { return (int)run.Call("UserData", "GetPlayingEnemyNumber"); }
		static int Food(GameRun run) { return (int)run.Get("UserData", "foodCount"); }
		static long Gold(GameRun run) { return (long)run.Call("UserData", "GetGoldCount"); }
		static int Waiting(GameRun run) { return ((Dictionary<int, int>)run.Call("UserData", "GetWaitHarvestItem")).Values.Sum(); }

		/// <summary>The development build's tap counter (Debug/TapCount) of the battle layout.</summary>
		static int TapCount(GameRun run)
		{
			object layout = run.host.Find("LayoutRoot/Layout_Battle").GetComponent(run.Type("Layout_Battle"));
			return (int)layout.GetType().GetField("debugTapAttackCount", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(layout);
		}

		[Fact]
		public void PartyTapsHoldsAndSwipesThroughStagesAndTimeAway()
		{
			using (GameRun run = new GameRun(debug: true))
			{
				run.LogIn();
				OpenBattle(run);
				// A first visit starts at stage 1's boss; the party attacks on its cycle.
				run.host.Wait(6f);
				Assert.Equal(1, Stage(run));
				Assert.Equal(0, Enemy(run));
				long before = Damage(run);
				run.host.Wait(3f);
				Assert.True(Damage(run) > before);

				// A tap deals the party's attack times the tap magnification (1 at level 0).
				int tapDamage = (int)run.Get("GirlManager", "partyTotalAttackWithoutExCharacter_catch");
				before = Damage(run);
				int taps = TapCount(run);
				Assert.True(run.host.Tap(Battle + "TapAttackArea"));
				Assert.Equal(taps + 1, TapCount(run));
				Assert.True(Damage(run) - before >= tapDamage);

				// A hold repeats it for the long-tap seconds (3 at level 0), however long it is held.
				run.host.Wait(2f);
				taps = TapCount(run);
				run.host.Hold(Battle + "TapAttackArea", 4f);
				int fourSeconds = TapCount(run) - taps;
				run.host.Wait(2f);
				taps = TapCount(run);
				before = Damage(run);
				run.host.Hold(Battle + "TapAttackArea", 8f);
				Assert.Equal(fourSeconds, TapCount(run) - taps);
				Assert.True(fourSeconds > 20);
				Assert.True(Damage(run) - before >= (long)fourSeconds * tapDamage);

				// Dropped food waits on the ground until a swipe picks it up.
				run.host.Wait(2f);
				int food = Food(run);
				int waiting = Waiting(run);
				Assert.True(waiting > 0);
				Assert.True(run.host.Swipe(Battle + "ItemSwipeArea", 1f));
				run.host.Wait(1f);
				Assert.True(Food(run) > food);
				Assert.Equal(Food(run) - food, waiting - Waiting(run));

				// The boss's death clears stage 1 and grants its gold once.
				long gold = Gold(run);
				for (int i = 0; i < 20 && Stage(run) == 1; i++) run.host.Wait(30f);
				run.host.Wait(5f);
				Assert.Equal(2, Stage(run));
				Assert.True((bool)run.Call("UserData", "IsClearStage", 1));
				Assert.Equal(gold + 10000, Gold(run));
				Assert.True(run.Active(Battle + "UI/ClearBonus"));
				Assert.True(run.host.Tap(Battle + "UI/ClearBonus/Alpha"));
				Assert.False(run.Active(Battle + "UI/ClearBonus"));
				run.host.Wait(60f);
				Assert.Equal(gold + 10000, Gold(run));
				Assert.True(Enemy(run) >= 1);

				// Ten minutes away: the party's time-away damage kills enemies and drops food.
				Assert.True(run.host.Tap(Battle + "UI/Button_Back"));
				run.host.Wait(5f);
				Assert.Equal("FarmScene", run.Scene);
				int enemy = Enemy(run);
				waiting = Waiting(run);
				run.host.Wait(600f);
				Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_3"));
				run.host.Wait(3f);
				Assert.True((int)run.Get("EnemyController", "totalAbsenceDeadEnemy") > 0);
				Assert.True(Enemy(run) > enemy);
				Assert.True(Waiting(run) > waiting);

				// The enemies lead to the boss; its story is read, and its death clears stage 2
				// and brings the stage's character.
				for (int i = 0; i < 40 && Stage(run) == 2; i++)
				{
					run.host.Wait(30f);
					run.host.Tap(Battle + "Story(Clone)/ClickTarget");
				}
				run.host.Wait(5f);
				Assert.Equal(3, Stage(run));
				Assert.Equal("3", run.Call("UserData", "GetGirlListId", 3));
				run.host.Tap(Battle + "UI/ClearBonus/Alpha");
				run.host.Wait(10f);

				// The stage and enemy are saved and restored on the next start.
				int stage = Stage(run);
				enemy = Enemy(run);
				run.host.Pause();
				using (GameRun again = new GameRun(run.dataDirectory, debug: true, serverUrl: (string)run.host.server.Url))
				{
					again.LogIn();
					Assert.Equal(stage, Stage(again));
					Assert.Equal(enemy, Enemy(again));
					Assert.True(again.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_3"));
					again.host.Wait(3f);
					Assert.Equal(stage, (int)again.Get("BattleManager", "playingStageNumber"));
				}
			}
		}

		[Fact]
		public void TimeAwayDamageThatLeavesTheEnemyNoHpKillsIt()
		{
			using (GameRun run = new GameRun(debug: true))
			{
				run.LogIn();
				OpenBattle(run);
				run.host.Wait(6f);
				object enemy = run.Get("Layout_Battle", "enemyController");
				long hp = (long)enemy.GetType().GetField("hp", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(enemy);
				run.Type("BattleManager").GetField("isEnableMoreAbsenceDamage").SetValue(null, true);
				int dead = (int)run.Get("EnemyController", "totalAbsenceDeadEnemy");
				enemy.GetType().GetMethod("SetAbsenceDamage").Invoke(enemy, new object[] { (int)hp, null });
				Assert.Equal(dead + 1, (int)run.Get("EnemyController", "totalAbsenceDeadEnemy"));
			}
		}

		[Fact]
		public void ReplayingTheLastStageLeavesItsEnemiesInTheStageTable()
		{
			using (GameRun run = new GameRun())
			{
				run.LogIn();
				// After every stage is cleared, the last stage is replayed in stage 2's looks.
				run.Call("UserData", "SetPlaingStageNumberAfterAllStageClear", 2);
				Assert.Equal("Flower_Boss_1", ((dynamic)run.Call("StageSetting", "GetAfterAllStageClearStageData")).bossSetting.SSFileName);
				dynamic last = ((System.Collections.IDictionary)run.Get("StageSetting", "stageSettings"))[run.Call("StageSetting", "GetTotalStageCount")];
				Assert.Equal("Nature_Boss_1", last.bossSetting.SSFileName);
				Assert.Equal("Nature_Enemy_1", last.enemySettings[1].SSFileName);
			}
		}
	}
}
