/*
 * Drives the farm's main shop shelves through a debug-mode GameRun and reads the results back
 * through UserData and MainShopController calls. OpenShelves is the shared way into
 * Layout_ItemSelect, and both tests use it again after each trip away. The first test stocks shelf
 * 1, is refused shelf 3 while short of gold, then maxes and releases shelf 1 and buys shelf 3. The
 * second clears stage 1, finishes the shop lesson and sells out twice, expecting one more
 * MainShopSoldOut_ flag each time.
 */
using Xunit;

namespace Game.Tests
{
	public class ShopShelfTests
	{
		private const string MainShop = "LayoutRoot/Layout_Farm/Scroll/Sizer/MainShop/ImagePrefab/MainShop1Image(Clone)/ClickTarget";

		/// <summary>
		/// Taps the main shop until its shelves open: a tap with takings first collects them, a tap
		/// while the bonus cat is out shows the bonus (closed after its one-second guard).
		/// </summary>
		internal static void OpenShelves(GameRun run)
		{
			// Stops as soon as Layout_ItemSelect is active; after four rounds without it, the
			// assert below fails the test.
			for (int i = 0; i < 4 && !run.Active("LayoutRoot/Layout_ItemSelect"); i++)
			{
				Assert.True(run.host.Tap(MainShop));
				run.host.Wait(2f);
				// Not asserted, since the overlay is present only in rounds where a bonus was
				// shown; the two-second wait above lets its guard pass first.
				run.host.Tap("LayoutRoot/ItemBonusFullScreen_prefab(Clone)/Alpha");
			}
			Assert.True(run.Active("LayoutRoot/Layout_ItemSelect"));
		}

		[Fact]
		public void StockAShelfFillItReleaseItAndBuyShelfThree()
		{
			using (GameRun run = new GameRun(debug: true))
			{
				run.LogIn();
				run.DebugRoom(1, "AllFood", "BottomMenuOpen");
				OpenShelves(run);

				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelect/Item/Item_1/ItemSelect_ListDish"));
				run.host.Wait(1f);
				Assert.True(run.Active("LayoutRoot/Layout_ItemSelectList"));
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelectList/Scroll/ListParent/List_1/ClickTarget"));
				run.host.Wait(0.5f);
				// Picking list entry 1 places a food on shelf 1: a nonzero item id, stocked with
				// every unit of it the player owns.
				int item = (int)run.Call("UserData", "Farm_GetMainShopShelfItem", 1);
				Assert.NotEqual(0, item);
				Assert.Equal(run.Call("UserData", "GetFoodItemCount", item), run.Call("UserData", "Farm_GetMainShopShelfStockCount", 1));
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelectList/Fukidashi/ItemSelectList_ButtonDone"));
				run.host.Wait(1f);
				Assert.True(run.Active("LayoutRoot/Layout_ItemSelect"));

				// Shelf 3 costs 20,000 gold: short of it, the "not enough gold" popup and nothing bought.
				long gold = (long)run.Call("UserData", "GetGoldCount");
				// Precondition for the refusal path: gold at this point must be below the 20,000
				// price, or the popup would not appear.
				Assert.True(gold < 20000);
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelect/Hako/Hako_3"));
				run.host.Wait(1f);
				Assert.True(run.host.Tap("LayoutRoot/Popup_NewShelf/Alpha/Contents/Popup_NewShelf_Button"));
				run.host.Wait(1f);
				Assert.True(run.Active("LayoutRoot/GlobalLayout/GoldTarinai"));
				Assert.False((bool)run.Call("UserData", "Farm_IsUsefulShelf", 3));
				Assert.Equal(gold, run.Call("UserData", "GetGoldCount"));
				Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/GoldTarinai/Alpha/Small/PopUp_Peke"));
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelect/Header/ButtonBack"));
				run.host.Wait(1f);

				// More food and gold, then back at the shelves.
				run.DebugRoom(1, "AllFood", "GoldGet");
				OpenShelves(run);
				// With more of the same food, Max raises shelf 1's stock to the new owned count,
				// above 100, and keeps the item.
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelect/ItemSelect_ButtonMax"));
				Assert.Equal(item, run.Call("UserData", "Farm_GetMainShopShelfItem", 1));
				Assert.True((int)run.Call("UserData", "GetFoodItemCount", item) > 100);
				Assert.Equal(run.Call("UserData", "GetFoodItemCount", item), run.Call("UserData", "Farm_GetMainShopShelfStockCount", 1));
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelect/Item/Item_1/ItemSelect_ListButtonRelease"));
				Assert.Equal(0, run.Call("UserData", "Farm_GetMainShopShelfItem", 1));

				// Re-read because GoldGet raised it; the purchase below must cost exactly 20,000
				// and hide shelf 3's Hako_3 button.
				gold = (long)run.Call("UserData", "GetGoldCount");
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelect/Hako/Hako_3"));
				run.host.Wait(1f);
				Assert.True(run.host.Tap("LayoutRoot/Popup_NewShelf/Alpha/Contents/Popup_NewShelf_Button"));
				run.host.Wait(1f);
				Assert.Equal(gold - 20000, run.Call("UserData", "GetGoldCount"));
				Assert.True((bool)run.Call("UserData", "Farm_IsUsefulShelf", 3));
				Assert.False(run.Active("LayoutRoot/Layout_ItemSelect/Hako/Hako_3"));
			}
		}

		/// <summary>Every sell-out after the first restocking lesson moves the sold-out steps on by one.</summary>
		[Fact]
		public void EachSellOutMovesTheSoldOutStepsOn()
		{
			using (GameRun run = new GameRun(debug: true))
			{
				run.LogIn();
				run.DebugRoom(1, "AllFood", "BottomMenuOpen");
				// Selling opens with stage 1 cleared: the party beats its boss.
				Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_3"));
				// Checks the clear flag between 30-second waits, up to 20 of them (600 seconds of
				// game time), while the party fights.
				for (int i = 0; i < 20 && !(bool)run.Call("UserData", "IsClearStage", 1); i++) run.host.Wait(30f);
				run.host.Wait(5f);
				run.host.Tap("LayoutRoot/Layout_Battle/UI/ClearBonus/Alpha");
				Assert.True(run.host.Tap("LayoutRoot/Layout_Battle/UI/Button_Back"));
				run.host.Wait(5f);

				// The shop lesson: two foods on the shelves, back to the farm.
				for (int i = 0; i < 10 && run.host.Find("LayoutRoot/Story(Clone)/ClickTarget") != null; i++)
				{
					// Taps through the story, at most ten times, while its click target is still
					// found.
					run.host.Tap("LayoutRoot/Story(Clone)/ClickTarget");
					run.host.Wait(1f);
				}
				// Result ignored: the test goes on whether or not the tutorial popup was shown.
				run.host.Tap("LayoutRoot/Popup_Tutorial/Alpha/Contents/Popup_ButtonClose");
				OpenShelves(run);
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelect/Item/Item_1/ItemSelect_ListDish"));
				run.host.Wait(1f);
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelectList/Scroll/ListParent/List_1/ClickTarget"));
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelectList/Scroll/ListParent/List_2/ClickTarget"));
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelectList/Fukidashi/ItemSelectList_ButtonDone"));
				run.host.Wait(1f);
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelect/ItemSelect_ButtonDone"));
				run.host.Wait(3f);
				// ItemSellStart being viewed shows that the lesson finished before the sell-out
				// rounds begin.
				Assert.True((bool)run.Call("UserData", "IsTutorialViewed", "ItemSellStart"));

				// Round n expects MainShopSoldOut_n set and MainShopSoldOut_(n+1) not yet: after
				// round 1 only _1 is set, and after round 2 _2 is set as well.
				for (int soldOut = 1; soldOut <= 2; soldOut++)
				{
					// Ten minutes away sell both shelves out (20 a minute).
					Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_7"));
					run.host.Wait(600f);
					// Sales are checked only after returning to BottomButton_1 and waiting five
					// more seconds, not while the other tab is open.
					Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_1"));
					run.host.Wait(5f);
					Assert.Equal(0, run.Call("MainShopController", "GetShelfItemCount"));
					Assert.True((bool)run.Call("UserData", "IsTutorialViewed", "MainShopSoldOut_" + soldOut));
					Assert.False((bool)run.Call("UserData", "IsTutorialViewed", "MainShopSoldOut_" + (soldOut + 1)));

					// Restock with the auto-arrange button.
					OpenShelves(run);
					run.host.Tap("LayoutRoot/Popup_Tutorial3/Alpha/Contents/Popup_ButtonClose");
					Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelect/ItemSelect_ButtonOmakase"));
					// Omakase refills from stock in one tap; a nonzero shelf count is enough
					// before Done returns to selling.
					Assert.NotEqual(0, run.Call("MainShopController", "GetShelfItemCount"));
					Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelect/ItemSelect_ButtonDone"));
					run.host.Wait(3f);
				}
			}
		}
	}
}
