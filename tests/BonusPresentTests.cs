using System;
using Xunit;

namespace Game.Tests
{
	public class BonusPresentTests
	{
		private const string Farm = "LayoutRoot/Layout_Farm";
		private const string PresentBox = "LayoutRoot/Layout_PresentBox";

		/// <summary>Leaves the farm for a while (the menu) and comes back; the server is asked again on the way in.</summary>
		private static void Away(GameRun run, float seconds)
		{
			Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_7"));
			run.host.Wait(seconds);
			Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_1"));
			run.host.Wait(5f);
		}

		/// <summary>Moves the server's clock on by whole days, as if the player came back later.</summary>
		private static void DaysLater(GameRun run, int days)
		{
			Func<long> clock = run.host.server.Clock;
			run.host.server.Clock = (Func<long>)(() => clock() + days * 86400L);
		}

		[Fact]
		public void SalesReachingATargetSendTheBonusToThePresentBoxAndTheListsShowTotals()
		{
			using (GameRun run = new GameRun(debug: true))
			{
				run.LogIn();
				run.DebugRoom(1, "AllFood", "BottomMenuOpen");
				ShopShelfTests.OpenShelves(run);
				// The dearest food first: item 14, its first bonus 52,000 gold at 100 sold.
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelect/Item/Item_1/ItemSelect_ListDish"));
				run.host.Wait(1f);
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelectList/Scroll/ListParent/List_1/ClickTarget"));
				Assert.Equal(14, run.Call("UserData", "Farm_GetMainShopShelfItem", 1));
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelectList/Fukidashi/ItemSelectList_ButtonDone"));
				run.host.Wait(1f);
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelect/ItemSelect_ButtonDone"));
				run.host.Wait(1f);

				// Ten minutes away sell the shelf out (20 a minute); the bonus goes to the server and the cat comes.
				Away(run, 600f);
				Assert.Equal(100, run.Call("UserData", "GetFoodTotalSellCount", 14));
				Assert.True((bool)run.Call("ItemBonus", "IsBonusGot", 14, 1));
				Assert.True((bool)run.Get("ItemBonusCat", "isCatEnable"));
				Assert.True(run.host.Tap(Farm + "/Scroll/Sizer/ItemBonusCatPrefabParent/ItemBonusCatPrefab(Clone)/ClickTarget"));
				run.host.Wait(1f);
				Assert.True(run.Active("LayoutRoot/ItemBonusFullScreen_prefab(Clone)"));
				Assert.Equal("52,000G", run.Label("LayoutRoot/ItemBonusFullScreen_prefab(Clone)/Item1/Label2"));
				Assert.True(run.host.Tap("LayoutRoot/ItemBonusFullScreen_prefab(Clone)/Button"));
				run.host.Wait(2f);

				// The server's present arrives in the box; taking it pays the gold.
				Assert.True(run.Active(PresentBox));
				Assert.Equal("52,000ゴールド", run.Label(PresentBox + "/Scroll/ListParent/List_1/Title"));
				long gold = (long)run.Call("UserData", "GetGoldCount");
				Assert.True(run.host.Tap(PresentBox + "/Scroll/ListParent/List_1/Button_Get"));
				run.host.Wait(2f);
				Assert.Equal(gold + 52000, run.Call("UserData", "GetGoldCount"));
				Assert.True(run.Active(PresentBox + "/Scroll/NoPresent"));
				Assert.True(run.host.Tap("LayoutRoot/Popup_GetPresent/Alpha/Contents/ButtonOK"));
				Assert.True(run.host.Tap(PresentBox + "/Scroll/Button_Back"));
				run.host.Wait(2f);

				// The bonus list's totals are the bonus values (the first boot's property gives +1% farm sales).
				Assert.True(run.host.Tap(Farm + "/Scroll/Sizer/BonusCatObject"));
				run.host.Wait(1f);
				Assert.True(run.Active("LayoutRoot/Layout_GotBonusList"));
				Assert.Equal("" + run.Call("UserData", "GetBonusValue", "farmSaleUp"), run.Label("LayoutRoot/Layout_GotBonusList/Total/Farm"));
				Assert.Equal("牧場収入UP +1%", run.Label("LayoutRoot/Layout_GotBonusList/Scroll/ListParent/List_1/Detail"));
				Assert.True(run.host.Tap("LayoutRoot/Layout_GotBonusList/Button_Back"));
				run.host.Wait(2f);

				// The train detail lists the owned properties and the day's train income.
				Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_5"));
				run.host.Wait(5f);
				Assert.True(run.host.Tap("LayoutRoot/Layout_PropertyShop/Header/PropertyShop_ButtonHas"));
				run.host.Wait(5f);
				Assert.True(run.Active("LayoutRoot/Layout_TrainDetail"));
				Assert.Equal(string.Format("{0:#,0}", run.Call("Property", "TrainGetGold")), run.Label("LayoutRoot/Layout_TrainDetail/GoldAtOneDay"));

				// A new start learns the bonus from the server: item 14's next bonus is its second.
				run.host.Pause();
				using (GameRun again = new GameRun(run.dataDirectory, serverUrl: (string)run.host.server.Url))
				{
					again.LogIn();
					Assert.True((bool)again.Call("ItemBonus", "IsBonusGot", 14, 1));
					Assert.Equal(2, ((dynamic)again.Call("ItemSetting", "GetRealItemData", 14)).nextBonusNumber);
				}
			}
		}

		[Fact]
		public void TheLoginBonusShowsWhenTheServerSaysAndThePresentBoxGrantsIt()
		{
			using (GameRun first = new GameRun())
			{
				first.LogIn();
				// Farm level 7 turns the login bonus on at the server (day 1 goes straight to the box).
				first.Call("Prize", "EnableLoginBonusToServer", (Action)(() => { }));
				first.host.Wait(1f);
				first.host.Pause();
				string url = (string)first.host.server.Url;

				// The next day's start: the server gives day 2 and the farm shows its popup.
				DaysLater(first, 1);
				using (GameRun run = new GameRun(first.dataDirectory, serverUrl: url))
				{
					run.LogIn();
					Assert.Equal(2, run.Get("UserData", "getLoginBonusNumber"));
					Assert.True(run.Active("LayoutRoot/Popup_LoginBonus(Clone)/1/Stamp/2"));
					Assert.True(run.host.Tap("LayoutRoot/Popup_LoginBonus(Clone)/1/Button_OK"));
					Assert.True(run.Active("LayoutRoot/Popup_LoginBonus(Clone)/2/Bonus_2"));
					Assert.False(run.Active("LayoutRoot/Popup_LoginBonus(Clone)/2/Bonus_1"));
					Assert.True(run.host.Tap("LayoutRoot/Popup_LoginBonus(Clone)/2/Button_OK"));
					run.host.Wait(2f);
					Assert.False((bool)run.Get("LoginBonusPopupController", "isViewing"));

					// Both days wait in the box: taking them all pays the gold and brings the character.
					Assert.True(run.host.Tap(Farm + "/FrontUI/PresentBox/Animation/PresentBox"));
					run.host.Wait(2f);
					Assert.True(run.Active(PresentBox + "/Scroll/ListParent/List_2"));
					long gold = (long)run.Call("UserData", "GetGoldCount");
					Assert.True(run.host.Tap(PresentBox + "/Scroll/Button_Ikkatsu"));
					run.host.Wait(2f);
					Assert.Equal(gold + 10000, run.Call("UserData", "GetGoldCount"));
					Assert.True((bool)run.Call("UserData", "IsPossessedGirl", "CandySakura"));
					Assert.Equal("2個のプレゼントを受け取りました！", run.Label("LayoutRoot/Popup_GetPresent/Alpha/Contents/Label"));
					Assert.True(run.Active(PresentBox + "/Scroll/NoPresent"));
					run.host.Pause();
				}

				// Day 3 is medals, taken one by one.
				DaysLater(first, 1);
				using (GameRun run = new GameRun(first.dataDirectory, serverUrl: url))
				{
					run.LogIn();
					Assert.Equal(3, run.Get("UserData", "getLoginBonusNumber"));
					Assert.True(run.host.Tap(Farm + "/FrontUI/PresentBox/Animation/PresentBox"));
					run.host.Wait(2f);
					long medals = (long)run.Call("UserData", "GetMedalCount");
					Assert.True(run.host.Tap(PresentBox + "/Scroll/ListParent/List_1/Button_Get"));
					run.host.Wait(2f);
					Assert.Equal(medals + 10, run.Call("UserData", "GetMedalCount"));
					Assert.Equal("1個のプレゼントを受け取りました！", run.Label("LayoutRoot/Popup_GetPresent/Alpha/Contents/Label"));
				}
			}
		}
	}
}
