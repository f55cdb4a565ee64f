using System;
using System.Reflection;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Recruiting, EX characters, level-up and limit-break, party and leader.
	/// Tab 2 opens at farm level 3 or once the bottom menu is open; these runs are development
	/// builds and open it in the debug room (tab 7 -> ButtonDebug -> BottomMenuOpen), which also
	/// grants gold (GoldGet, 1,000,000).
	/// </summary>
	public class CharacterTests
	{
		const string PowerUp = "LayoutRoot/Layout_PowerUp/Scroll/";
		const string AddCharacter = "LayoutRoot/Layout_AddCharacter/Scroll/ListParent/";

		/// <summary>A development build logged in to the farm; the server's clock runs shift seconds ahead.</summary>
		static GameRun LogIn(long shift = 0)
		{
			GameRun run = new GameRun(debug: true);
			Func<long> clock = run.host.server.Clock;
			run.host.server.Clock = (Func<long>)(() => clock() + shift);
			run.LogIn();
			return run;
		}

		static void Tap(GameRun run, string path, float wait = 1f)
		{
			Assert.True(run.host.Tap(path), path);
			run.host.Wait(wait);
		}

		/// <summary>Taps the debug room's buttons, then tab 2.</summary>
		static void DebugRoomThenPowerUp(GameRun run, params string[] buttons)
		{
			run.DebugRoom(2, buttons);
			Assert.True(run.Active("LayoutRoot/Layout_PowerUp"));
		}

		static long Gold(GameRun run)
		{
			return (long)run.Call("UserData", "GetGoldCount");
		}

		static dynamic Girl(GameRun run, string id, int limitOver, int level, bool leader = false)
		{
			return run.Call("GirlSetting", "GetRealGirlData", id, limitOver, level, leader);
		}

		static dynamic[] Lineup(GameRun run, int day)
		{
			Array array = (Array)run.Call("GirlSetting", "GetAddCharacterList", day);
			dynamic[] result = new dynamic[array.Length];
			for (int i = 0; i < array.Length; i++) result[i] = array.GetValue(i);
			return result;
		}

		/// <summary>The party total attack that Layout_PowerUp shows (Front/TotalAttack).</summary>
		static long ShownTotalAttack(GameRun run)
		{
			object number = run.host.Find("LayoutRoot/Layout_PowerUp/Front/TotalAttack").GetComponent(run.Type("ImageNumber2"));
			return long.Parse((string)number.GetType().GetField("setNumberString", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(number));
		}

		/// <summary>The party's attack by the game's rules: slot 1 counts as leader, as the screen counts it.</summary>
		static long PartyAttack(GameRun run)
		{
			long total = 0;
			for (int slot = 1; slot <= 19; slot++)
			{
				int index = (int)run.Call("UserData", "GetBattleMemberGirlListIndex", slot);
				if (index == 0) continue;
				total += Girl(run, (string)run.Call("UserData", "GetGirlListId", index), (int)run.Call("UserData", "GetGirlLimitOverLevel", index), (int)run.Call("UserData", "GetGirlLevel", index), slot == 1).attackPerSecond;
			}
			return total;
		}

		/// <summary>The gold for levelling a character from level "from" to level "to".</summary>
		static long LevelCosts(GameRun run, string id, int limitOver, int from, int to)
		{
			long sum = 0;
			for (int level = from; level < to; level++) sum += (int)Girl(run, id, limitOver, level).levelUpCost;
			return sum;
		}

		/// <summary>Seconds to add to now so that the clock reads noon of the given day in Japan.</summary>
		static long ShiftToJapanNoon(long now, DayOfWeek day)
		{
			long japan = now + 9 * 3600;
			long noon = japan - japan % 86400 + 12 * 3600;
			int ahead = ((int)day - (int)DateTimeOffset.FromUnixTimeSeconds(noon).DayOfWeek + 7) % 7;
			return noon + ahead * 86400L - japan;
		}

		[Fact]
		public void RecruitShowsTheServerDaysLineupAndBuysAGoldCharacterOnlyWithEnoughGold()
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			using (GameRun run = LogIn(ShiftToJapanNoon(now, DayOfWeek.Wednesday)))
			{
				Assert.False(run.Active("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_2"));
				DebugRoomThenPowerUp(run, "BottomMenuOpen");
				Tap(run, PowerUp + "Header/PowerUp_ButtonAddChara");
				Tap(run, "LayoutRoot/Layout_CharacterShopTop/ButtonNormal");

				// The server's date is a Wednesday in Japan: that day's lineup is shown in order.
				dynamic[] wednesday = Lineup(run, 3);
				for (int i = 0; i < 5; i++)
				{
					Assert.Equal((string)wednesday[i].name, run.Label(AddCharacter + "List_" + (i + 1) + "/Camera18/Name"));
				}
				Assert.Equal("1", (string)wednesday[2].girlId);
				int price = wednesday[2].price;
				Assert.True(run.Active(AddCharacter + "List_3/CharaShop_ButtonGold"));

				// Too little gold: refused, nothing added or spent.
				long gold = Gold(run);
				Assert.True(gold < price);
				Tap(run, AddCharacter + "List_3/CharaShop_ButtonGold");
				Tap(run, "LayoutRoot/Popup_CharaBuyConfirm/Alpha/Contents/CharaShop_Popup_Button");
				Assert.True(run.Active("LayoutRoot/GlobalLayout/GoldTarinai"));
				Assert.False((bool)run.Call("UserData", "IsPossessedGirl", "1"));
				Assert.Equal(gold, Gold(run));
				Tap(run, "LayoutRoot/GlobalLayout/GoldTarinai/Alpha/Small/PopUp_Peke");

				DebugRoomThenPowerUp(run, "GoldGet");
				gold = Gold(run);
				Tap(run, PowerUp + "Header/PowerUp_ButtonAddChara");
				Tap(run, "LayoutRoot/Layout_CharacterShopTop/ButtonNormal");
				Tap(run, AddCharacter + "List_3/CharaShop_ButtonGold");
				Tap(run, "LayoutRoot/Popup_CharaBuyConfirm/Alpha/Contents/CharaShop_Popup_Button");
				Assert.True(run.Active("LayoutRoot/Popup_CharaBuyDone"));
				Assert.True((bool)run.Call("UserData", "IsPossessedGirl", "1"));
				Assert.Equal(gold - price, Gold(run));
				// An owned gold character leaves the lineup.
				Assert.Equal((string)wednesday[3].name, run.Label(AddCharacter + "List_3/Camera18/Name"));
			}
		}

		[Fact]
		public void ExLevelUpAsksForPaidCurrencyAndRisesOnceABalanceIsBought()
		{
			const string Ex = "LayoutRoot/Layout_AddExCharacter/Scroll/ListParent/List_1/";
			const string Popup = "LayoutRoot/Popup_BattleShop_Ex/Alpha/Contents/";
			using (GameRun run = LogIn())
			{
				DebugRoomThenPowerUp(run, "BottomMenuOpen");
				Tap(run, PowerUp + "Header/PowerUp_ButtonAddChara");
				Tap(run, "LayoutRoot/Layout_CharacterShopTop/ButtonEx");
				Assert.Equal(0, run.Call("UserData", "GetExCharacterLevel", "ExKyouka"));
				Assert.Equal(0, run.Get("GentlmanStone", "currentStoneCount"));

				// No paid currency: refused, and the refusal leads to the paid-currency shop.
				Tap(run, Ex + "CharaShop_ButtonDia");
				Assert.Equal("300", run.Label(Popup + "Price"));
				Tap(run, Popup + "BattleShop_PopupButton", 2f);
				Assert.True(run.Active("LayoutRoot/GlobalLayout/DiaTarinai"));
				Assert.Equal(0, run.Call("UserData", "GetExCharacterLevel", "ExKyouka"));
				Tap(run, "LayoutRoot/GlobalLayout/DiaTarinai/Alpha/Contents/Button_DiaBuy", 5f);
				Assert.True(run.Active("LayoutRoot/Layout_BuyDia"));
				Tap(run, "LayoutRoot/Popup_Kiyaku/Alpha/Contents/Kiyaku_ButtonDoui");
				run.Call("IAP", "TestOnlyPayNextPurchase");
				Tap(run, "LayoutRoot/Layout_BuyDia/Scroll/Button/Dia_1100", 3f);

				Tap(run, "LayoutRoot/GlobalLayout/BottomButtons/BottomButton_2", 5f);
				Tap(run, PowerUp + "Header/PowerUp_ButtonAddChara");
				Tap(run, "LayoutRoot/Layout_CharacterShopTop/ButtonEx");
				Tap(run, Ex + "CharaShop_ButtonDia");
				Tap(run, Popup + "BattleShop_PopupButton", 2f);
				Assert.Equal(1, run.Call("UserData", "GetExCharacterLevel", "ExKyouka"));
				Assert.Equal("500", run.Label(Ex + "CharaShop_ButtonDia/Label"));
				// The spend is the server's: its balance, asked again, is 1100 - 300.
				run.Call("GentlmanStone", "GetCurrentStoneCount");
				run.host.Wait(2f);
				Assert.Equal(800, run.Get("GentlmanStone", "currentStoneCount"));
			}
		}

		[Fact]
		public void LevelUpByTapHoldAndBulkAndLimitOverSpendGoldAndTheShownAttackFollows()
		{
			const string Kyouka = PowerUp + "ListParent/List_1/";
			const string Sakura = PowerUp + "ListParent/List_2/";
			using (GameRun run = LogIn())
			{
				// With the starting gold a level-up is refused.
				DebugRoomThenPowerUp(run, "BottomMenuOpen");
				Assert.True(Gold(run) < 125);
				Tap(run, Kyouka + "Button_LevelUp");
				Assert.Equal(1, run.Call("UserData", "GetGirlLevel", 1));
				DebugRoomThenPowerUp(run, "GoldGet");
				// The starting party: PrKyouka (leader) and PrSakura at level 1.
				dynamic start = Girl(run, "PrKyouka", 0, 1);
				Assert.Equal("プリンセスキョウカ", (string)start.name);
				Assert.Equal(1000, (int)start.attackPerSecond);
				Assert.Equal(125, (int)start.levelUpCost);
				Assert.Equal(100, (int)start.maxLevel);
				Assert.Equal(2000L, PartyAttack(run));
				Assert.Equal(2000L, ShownTotalAttack(run));

				long gold = Gold(run);
				Tap(run, Kyouka + "Button_LevelUp");
				Assert.Equal(2, run.Call("UserData", "GetGirlLevel", 1));
				Assert.Equal(gold - 125, Gold(run));
				Assert.Equal(PartyAttack(run), ShownTotalAttack(run));
				Assert.True(ShownTotalAttack(run) > 2000L);

				// Holding repeats the level-up, each level at its own price, up to the level cap.
				gold = Gold(run);
				Assert.True(run.host.Hold(Kyouka + "Button_LevelUp", 3f));
				int level = (int)run.Call("UserData", "GetGirlLevel", 1);
				Assert.True(level > 10);
				Assert.Equal(gold - LevelCosts(run, "PrKyouka", 0, 2, level), Gold(run));
				Assert.Equal(PartyAttack(run), ShownTotalAttack(run));
				Assert.True(run.host.Hold(Kyouka + "Button_LevelUp", 8f));
				run.host.Wait(1f);
				Assert.Equal(100, run.Call("UserData", "GetGirlLevel", 1));

				// At the cap: limit-over through its confirmation, back to level 1 of the next stage.
				gold = Gold(run);
				int limitOverCost = Girl(run, "PrKyouka", 0, 100).limitOverCost;
				Tap(run, Kyouka + "UI25/Button_LimitOver");
				Assert.True(run.Active("LayoutRoot/Popup_LimitOverConfirm"));
				Tap(run, "LayoutRoot/Popup_LimitOverConfirm/Alpha/Contents/Button_Yes");
				Assert.Equal(1, run.Call("UserData", "GetGirlLimitOverLevel", 1));
				Assert.Equal(1, run.Call("UserData", "GetGirlLevel", 1));
				Assert.Equal(gold - limitOverCost, Gold(run));
				Assert.Equal(PartyAttack(run), ShownTotalAttack(run));

				// Bulk: levels and limit-overs until the gold cannot pay the next step.
				Tap(run, Sakura + "UI25/ButtonIkkatsu");
				Tap(run, "LayoutRoot/Popup_Ikkatsu/Alpha/Contents/Popup_Ikkatsu_Button", 20f);
				dynamic sakura = Girl(run, "PrSakura", (int)run.Call("UserData", "GetGirlLimitOverLevel", 2), (int)run.Call("UserData", "GetGirlLevel", 2));
				Assert.True((int)sakura.limitOverLevel >= 1);
				Assert.True(Gold(run) < (sakura.enableLevelUp ? (int)sakura.levelUpCost : (int)sakura.limitOverCost));
				Tap(run, "LayoutRoot/Popup_Ikkatsu/Alpha/Contents/Doing/Dummy");
				Assert.False(run.Active("LayoutRoot/Popup_Ikkatsu"));
				Assert.Equal(PartyAttack(run), ShownTotalAttack(run));
			}
		}

		[Fact]
		public void MemberEditRemovesAndAddsMembersAndLeaderEditMakesAnotherMemberLeader()
		{
			const string Members = "LayoutRoot/Layout_MemberEdit/";
			const string Leaders = "LayoutRoot/Layout_LeaderEdit/Scroll/ListParent/";
			using (GameRun run = LogIn())
			{
				DebugRoomThenPowerUp(run, "BottomMenuOpen");
				Tap(run, PowerUp + "Header/PowerUp_ButtonMemberEdit");
				Assert.Equal("2/19", run.Label(Members + "Front/NowCount/Label"));

				// PrSakura (list index 2, slot 2) leaves the party and comes back.
				Tap(run, Members + "Scroll/ListParent/List_2/ClickTarget");
				Assert.Equal(0, run.Call("UserData", "GetBattleMemberGirlListIndex", 2));
				Assert.Equal("1/19", run.Label(Members + "Front/NowCount/Label"));
				Tap(run, Members + "Scroll/ListParent/List_2/ClickTarget");
				Assert.Equal(2, run.Call("UserData", "GetBattleMemberGirlListIndex", 2));
				Assert.Equal("2/19", run.Label(Members + "Front/NowCount/Label"));
				// The leader cannot be taken out.
				Tap(run, Members + "Scroll/ListParent/List_1/ClickTarget");
				Assert.Equal(1, run.Call("UserData", "GetBattleMemberGirlListIndex", 1));

				Tap(run, Members + "Scroll/Header/MemberEdit_ButtonLeaderEdit");
				Assert.Equal("PrKyouka", run.Sprite(Leaders + "List_1/GirlIcon"));
				Assert.True(run.Active(Leaders + "List_1/IsLeader"));
				Assert.False(run.Active(Leaders + "List_2/IsLeader"));
				Tap(run, Leaders + "List_2/ClickTarget");
				Assert.Equal("PrSakura", run.Call("UserData", "GetLeaderGirlId"));
				Assert.Equal(1, run.Call("UserData", "GetBattleMemberGirlListIndex", 2));
				// The list is drawn again in party order, the new leader first and marked.
				Assert.Equal("PrSakura", run.Sprite(Leaders + "List_1/GirlIcon"));
				Assert.True(run.Active(Leaders + "List_1/IsLeader"));
				Assert.False(run.Active(Leaders + "List_2/IsLeader"));
			}
		}
	}
}
