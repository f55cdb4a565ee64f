using System;
using System.Collections;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Farm income from taps on farm objects, and cashing out the main shop with the farm's level up.
	/// The starting save owns the property Nkukyu_Massage (farmSaleUp +1%), so every farm gold base
	/// but the train's is 1.01 at farm level 1.
	/// </summary>
	public class FarmIncomeTests
	{
		const string Farm = "LayoutRoot/Layout_Farm/";

		[Fact]
		public void TappingFarmObjectsPaysWhatTheirRulesComputeAndRestartsTheirTimers()
		{
			using (GameRun run = new GameRun())
			{
				run.LogIn();
				FollowOpening(run);

				// A wild bill of status 2 (all twelve on the first boot): 700 x 1.01.
				long gold = Gold(run);
				Assert.True(run.host.Tap(Farm + "Scroll/Sizer/WildBills/WildBill_1/ClickTarget"));
				run.host.Wait(1f);
				Assert.Equal(gold + 707, Gold(run));
				Assert.Equal(0, run.Call("UserData", "Farm_GetWildBillStatus", 1));

				// A grown wheat (10 s to grow): ceil(60 x 1.01); unripe right after, ripe again 10 s on.
				gold = Gold(run);
				Assert.True(run.host.Tap(Farm + "Scroll/Sizer/Plant/Wheat/Wheat_1"));
				Assert.Equal(gold + 61, Gold(run));
				Assert.Equal(Now(run), run.Call("UserData", "Farm_GetPlantGrowStartTime", "Wheat", 1));
				run.host.Tap(Farm + "Scroll/Sizer/Plant/Wheat/Wheat_1");
				Assert.Equal(gold + 61, Gold(run));
				run.host.Wait(11f);
				run.host.Tap(Farm + "Scroll/Sizer/Plant/Wheat/Wheat_1");
				Assert.Equal(gold + 122, Gold(run));

				// The park tree, never harvested, is ripe: 1000 x 1.01; then 4 hours to ripen again.
				gold = Gold(run);
				Assert.True(run.host.Tap(Farm + "Scroll/Sizer/Ground/Park/ParkTree"));
				Assert.Equal(gold + 1010, Gold(run));
				Assert.Equal(Now(run), run.Call("UserData", "Farm_GetParkTreeGrowStartTime"));
				run.host.Tap(Farm + "Scroll/Sizer/Ground/Park/ParkTree");
				Assert.Equal(gold + 1010, Gold(run));

				// A walking cat: its kind's magnification x 1.01.
				string catPath = Farm + "Scroll/Sizer/WalkCat/WalkCatParent/WalkCatBase(Clone)";
				for (int i = 0; i < 10 && !run.Active(catPath); i++) run.host.Wait(1f);
				dynamic cat = null;
				foreach (dynamic c in (IEnumerable)run.Get("WalkCatController", "instances"))
				{
					if (ReferenceEquals(c.GO, run.host.Find(catPath))) cat = c;
				}
				gold = Gold(run);
				Assert.True(run.host.Tap(catPath));
				Assert.Equal(gold + (long)((float)cat.realWalkCatData.getGoldMagnification * 1.01f), Gold(run));

				// Facilities bought as the farm shop buys them: the pudding shop, the big
				// mushroom bed, the station (its train is due 60 s after the purchase plus the 300 s
				// cycle). Back on the farm through tab 1.
				int bought = Now(run);
				run.Call("UserData", "Farm_SetShopLevel", "Pudding", 1);
				run.Call("UserData", "Farm_SetBigMashroomEnable", 1, true);
				run.Call("UserData", "Farm_SetStationLevel", 1);
				run.Call("UserData", "Farm_SetTrainRestartTime", bought + 60);
				run.Call("UserData", "Farm_SetTrainLevel", 1);
				Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_1"));
				run.host.Wait(15f);
				Assert.True(run.Active("LayoutRoot/Layout_Farm"));

				// The shop opens from its present box; the first takings are its cap, 1470 x 1.01;
				// later ones ceil(seconds since the last tap x 1 x 1.01).
				string shop = Farm + "Scroll/Sizer/Shop/Pudding(Clone)";
				gold = Gold(run);
				Assert.True(run.host.Tap(shop));
				run.host.Wait(2f);
				Assert.Equal(gold, Gold(run));
				Assert.True(run.host.Tap(shop));
				Assert.Equal(gold + 1484, Gold(run));
				int restart = (int)run.Call("UserData", "Farm_GetShopRestartTime", "Pudding");
				run.host.Wait(100f);
				gold = Gold(run);
				run.host.Tap(shop);
				int seconds = (int)run.Call("UserData", "Farm_GetShopRestartTime", "Pudding") - restart;
				Assert.InRange(seconds, 100, 101);
				Assert.Equal(gold + (long)Math.Ceiling(seconds * 1.01), Gold(run));

				// The bed grew its 30 mushrooms while nobody looked; one tap harvests them all,
				// each its kind's magnification x 1.01.
				long mushrooms = 0;
				dynamic kinds = run.Get("BigMashroomSetting", "bigMashroomSettings");
				for (int i = 0; i < 30; i++)
				{
					int kind = (int)run.Call("UserData", "Farm_GetGrownBigMashroom", 1, i);
					Assert.NotEqual(0, kind);
					mushrooms += (long)((float)kinds[kind].getGoldMagnification * 1.01f);
				}
				gold = Gold(run);
				Assert.True(run.host.Tap(Farm + "Scroll/Sizer/BigMashroom/ClickTarget"));
				run.host.Wait(4f);
				Assert.Equal(gold + mushrooms, Gold(run));
				Assert.Equal(0, run.Call("UserData", "Farm_GetGrownBigMashroom", 1, 0));

				// The train comes once 300 s have passed since its restart time; a tap pays
				// 28800 gold a day x 300 / 86400 = 100 and restarts its cycle.
				string train = Farm + "Scroll/Sizer/Train/TrainImage/Train1Image(Clone)/ClickTarget";
				while (Now(run) < bought + 355) run.host.Wait(5f);
				Assert.False(run.Active(train));
				for (int i = 0; i < 30 && ((dynamic)run.Get("Layout_Farm", "trainController")).moveStatus.ToString() != "Stay"; i++) run.host.Wait(5f);
				gold = Gold(run);
				Assert.True(run.host.Tap(train));
				Assert.Equal(gold + 100, Gold(run));
				Assert.Equal(Now(run), run.Call("UserData", "Farm_GetTrainRestartTime"));

				// A bill falls every 1800 s, onto the one free slot: the first bill's, tapped above.
				int lastFall = (int)run.Call("UserData", "Farm_GetLastBillFallUnixTime");
				Assert.Equal(0, run.Call("UserData", "Farm_GetWildBillStatus", 1));
				while (Now(run) < lastFall + 1810) run.host.Wait(60f);
				Assert.NotEqual(0, run.Call("UserData", "Farm_GetWildBillStatus", 1));
				Assert.True((int)run.Call("UserData", "Farm_GetLastBillFallUnixTime") >= lastFall + 1800);
			}
		}

		[Fact]
		public void CashingOutTheMainShopPaysTheAbsenceSalesAndLevelsTheFarmUpWithItsBonus()
		{
			using (GameRun run = new GameRun())
			{
				run.LogIn();
				FollowOpening(run);

				// Farm level 3 (60 exp to level 4, whose bonus is 20000 gold); 65 ramen on shelf 1,
				// as Layout_ItemSelectList and ItemSelect_ButtonMax put them.
				run.Call("UserData", "Farm_SetFarmLevel", 3);
				run.Call("UserData", "UpFoodItemCount", 2, 64);
				run.Call("UserData", "Farm_SetMainShopShelfItemInEmpty", 2);
				run.Call("UserData", "Farm_SetMainShopShelfStockCount", 1, 65);

				// Four minutes away sell up to 4 x 20: all 65, each (long)(45 x 1.01) = 45 gold and
				// one tambourine.
				Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_7"));
				run.host.Wait(240f);
				Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_1"));
				run.host.Wait(15f);
				Assert.Equal(2925L, run.Call("UserData", "Farm_GetMainShopGoldStock"));
				Assert.Equal(65, run.Call("UserData", "Farm_GetMainShopTambourineStock"));
				Assert.Equal(0, run.Call("UserData", "Farm_GetMainShopShelfStockCount", 1));
				Assert.Equal(65, run.Call("UserData", "GetFoodTotalSellCount", 2));

				// The shop takes no tap before stage 1 is cleared (a stage battle clears it).
				string shop = Farm + "Scroll/Sizer/MainShop/ImagePrefab/MainShop1Image(Clone)/ClickTarget";
				long gold = Gold(run);
				Assert.True(run.host.Tap(shop));
				Assert.Equal(gold, Gold(run));
				Assert.Equal(2925L, run.Call("UserData", "Farm_GetMainShopGoldStock"));

				run.Call("UserData", "SetClearStage", 1);
				Assert.True(run.host.Tap(shop));
				Assert.Equal(gold + 2925 + 20000, Gold(run));
				Assert.Equal(20000L, run.Call("UserData", "GetGoldLogCount", "farmLevelUpBonus"));
				Assert.Equal(4, run.Call("UserData", "Farm_GetFarmLevel"));
				Assert.Equal(5, run.Call("UserData", "Farm_GetFarmLevelExp"));
				Assert.Equal(0L, run.Call("UserData", "Farm_GetMainShopGoldStock"));
				Assert.Equal(0, run.Call("UserData", "Farm_GetMainShopTambourineStock"));
				Assert.True(run.Active("LayoutRoot/Popup_FarmLevelUp(Clone)"));

				// OK shows the level's bonus window; tapping it away leads on to the level's story.
				run.host.Wait(3f);
				Assert.True(run.host.Tap("LayoutRoot/Popup_FarmLevelUp(Clone)/Alpha/Contents/Popup_FarmLevelUp_ButtonOK"));
				run.host.Wait(2f);
				Assert.Null(run.host.Find("LayoutRoot/Popup_FarmLevelUp(Clone)"));
				Assert.True(run.Active("LayoutRoot/FarmLevelUpBonus(Clone)/Gold"));
				Assert.True(run.host.Tap("LayoutRoot/FarmLevelUpBonus(Clone)/Alpha"));
				run.host.Wait(1f);
				Assert.Null(run.host.Find("LayoutRoot/FarmLevelUpBonus(Clone)"));
				Assert.True(run.Active("LayoutRoot/Story(Clone)"));
			}
		}

		[Fact]
		public void EveryWaiterOfABiggerShopSellsFromTheShelvesUntilTheyAreSoldOut()
		{
			using (GameRun run = new GameRun())
			{
				run.LogIn();
				FollowOpening(run);

				// A level 2 shop, two waiters; ramen on shelf 1.
				run.Call("UserData", "Farm_SetMainShopLevel", 2);
				run.Call("UserData", "UpFoodItemCount", 2, 64);
				run.Call("UserData", "Farm_SetMainShopShelfItemInEmpty", 2);
				Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_7"));
				run.host.Wait(1f);
				Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_1"));
				run.host.Wait(5f);

				// The second waiter's buyer takes the last ramen on the shelf.
				run.Call("UserData", "Farm_SetMainShopShelfStockCount", 1, 1);
				long takings = (long)run.Call("UserData", "Farm_GetMainShopGoldStock");
				run.Call("MainShopController", "BuyItem", 1, 1);
				Assert.Equal(takings + 45, run.Call("UserData", "Farm_GetMainShopGoldStock"));
				Assert.Equal(0, run.Call("UserData", "Farm_GetMainShopShelfItem", 1));

				// Sold out, it is gone from the first waiter's table too.
				run.Call("MainShopController", "BuyItem", 1, 0);
				Assert.Equal(takings + 45, run.Call("UserData", "Farm_GetMainShopGoldStock"));
				string food = Farm + "Scroll/Sizer/MainShop/ImagePrefab/MainShop2Image(Clone)/SmallJumpObecjt/Food/Food_";
				Assert.False(run.Active(food + 1));
				Assert.False(run.Active(food + 7));
			}
		}

		/// <summary>The first farm visit: the opening story is tapped through and the tutorial popup closed.</summary>
		static void FollowOpening(GameRun run)
		{
			for (int i = 0; i < 5 && run.Active("LayoutRoot/Story(Clone)/ClickTarget"); i++)
			{
				run.host.Tap("LayoutRoot/Story(Clone)/ClickTarget");
				run.host.Wait(1f);
			}
			Assert.True(run.host.Tap("LayoutRoot/Popup_Tutorial/Alpha/Contents/Popup_ButtonClose"));
			run.host.Wait(1f);
		}

		static long Gold(GameRun run)
		{
			return (long)run.Call("UserData", "GetGoldCount");
		}

		static int Now(GameRun run)
		{
			return (int)run.Call("com.dornetro.unityLibraries.L2+LGS+Time", "GetUnixTime");
		}
	}
}
