using Xunit;

namespace Game.Tests
{
	public class PropertyTests
	{
		const string List = "LayoutRoot/Layout_PropertyList/Scroll/ListParent/";
		const string Buy = "LayoutRoot/Popup_PropertyListConfirm/Alpha/Contents/PopupButton";

		// Tab 7 -> menu -> debug room, a button there, back to the station 猫の里 through tab 5.
		static void DebugRoomThenStation(GameRun run, string button)
		{
			run.DebugRoom(5, button);
			Assert.True(run.host.Tap("LayoutRoot/Layout_PropertyShop/Map/ClickTarget_Hokkaido"));
			run.host.Wait(2f);
			Assert.True(run.host.Tap("LayoutRoot/Layout_PropertyArea/Scroll/ListParent/List_1/PropertyArea_ListBaseTop"));
			run.host.Wait(2f);
			Assert.Equal("猫の里", run.Label("LayoutRoot/Layout_PropertyList/Scroll/Header/StationName"));
		}

		static int Level(GameRun run, string id)
		{
			return (int)run.Call("UserData", "Farm_GetPropertyLevel", id);
		}

		[Fact]
		public void BuyingEveryPropertyOfAStationRaisesTrainIncomeAndGivesTheBuyOutBonus()
		{
			using (GameRun run = new GameRun(debug: true))
			{
				run.LogIn();
				// A fresh save has no medals: the tab opens from the debug room, the purchase is refused.
				DebugRoomThenStation(run, "BottomMenuOpen");
				Assert.Equal(0L, run.Call("UserData", "GetMedalCount"));
				Assert.Equal(100L, run.Call("Property", "TrainGetGold"));
				Assert.True(run.host.Tap(List + "List_2/ClickTarget"));
				run.host.Wait(2f);
				Assert.True(run.host.Tap(Buy));
				run.host.Wait(2f);
				Assert.True(run.Active("LayoutRoot/GlobalLayout/MedalTarinai"));
				Assert.Equal(0, Level(run, "Nekono_Sento"));
				Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/MedalTarinai/Alpha/Small/PopUp_Peke"));
				Assert.Equal(0f, run.Call("UserData", "GetBonusValue", "attackUp"));

				// Medals from the debug room; buy the two properties the station lacks.
				DebugRoomThenStation(run, "MedalGet");
				Assert.True(run.host.Tap(List + "List_2/ClickTarget"));
				run.host.Wait(2f);
				Assert.True(run.host.Tap(Buy));
				run.host.Wait(2f);
				Assert.Equal(100000L - 10, run.Call("UserData", "GetMedalCount"));
				Assert.Equal(1, Level(run, "Nekono_Sento"));
				Assert.False(run.Active("LayoutRoot/Layout_PropertyList/KaishimeBonus"));
				Assert.True(run.host.Tap(List + "List_3/ClickTarget"));
				run.host.Wait(2f);
				Assert.True(run.host.Tap(Buy));
				run.host.Wait(5f);
				Assert.Equal(100000L - 30, run.Call("UserData", "GetMedalCount"));
				Assert.Equal(1, Level(run, "IshikiTakai_Manekineko"));
				Assert.True(run.Active("LayoutRoot/Layout_PropertyList/KaishimeBonus/KaishimeBonus_ButtonOK"));
				Assert.True(run.host.Tap("LayoutRoot/Layout_PropertyList/KaishimeBonus/KaishimeBonus_ButtonOK"));
				// The bonuses count at once: attackUp 1 (銭湯) + 5 (buy-out), leaderAttackUp 2.
				Assert.Equal(6f, run.Call("UserData", "GetBonusValue", "attackUp"));
				Assert.Equal(2f, run.Call("UserData", "GetBonusValue", "leaderAttackUp"));

				// The train income: (28800 + 57600 + 86400) a day per 300 s.
				Assert.Equal(600L, run.Call("Property", "TrainGetGold"));

				// The train detail, from the area list, shows the train's takings a day.
				Assert.True(run.host.Tap("LayoutRoot/Layout_PropertyList/Scroll/Header/PropertyShop_ButtonBack"));
				run.host.Wait(2f);
				Assert.True(run.host.Tap("LayoutRoot/Layout_PropertyArea/Scroll/Header/PropertyArea_ButtonHas"));
				run.host.Wait(5f);
				Assert.True(run.Active("LayoutRoot/Layout_TrainDetail"));
				Assert.Equal("600", run.Label("LayoutRoot/Layout_TrainDetail/GoldAtOneDay"));
			}
		}
	}
}
