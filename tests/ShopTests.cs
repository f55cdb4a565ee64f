/*
 * Plays the farm shop, the paid-currency packs and the paid upgrades on a fresh GameRun per test,
 * checking UserData, field values and the server's balance after each purchase. Tap asserts that a
 * path was found and then waits; Buy pairs a row tap with its popup button; OpenBuyDia leads from
 * login to Layout_BuyDia. Label and Row parse the text dump from host.Show(), so they see only
 * what is displayed when they are called. Purchases run in a fixed order, and each price is
 * checked as the drop in gold or currentStoneCount from the previous value.
 */
using System;
using System.Collections;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The farm shop, buying paid currency and the paid-currency upgrades, each from the
	/// player's start. A fresh save has the shop locked behind the first tutorial; the tests reach
	/// the unlock state with the UserData calls the game itself makes for it: the debug room's
	/// TutorialOff and BottomMenuOpen, the main tutorial's "FrontUI/FarmShop/TutrialFinger View"
	/// flag (which shows the farm's shop button) and the farm level that FarmSetting.IsFarmLevelUp
	/// sets on a level-up.
	/// </summary>
	public class ShopTests
	{
		private const string Shop = "LayoutRoot/Layout_FarmShop/Scroll/";

		[Fact]
		public void FarmShopBuysFacilitiesWithGoldTheFarmShowsThemAndShortMoneyGetsThePopups()
		{
			using (GameRun run = new GameRun())
			{
				run.LogIn();
				run.Call("UserData", "SetTutorialOff", true);
				run.Call("UserData", "SetTutorialViewed", "FrontUI/FarmShop/TutrialFinger View", true);
				run.Call("UserData", "Farm_SetFarmLevel", 7);
				Tap(run, "LayoutRoot/GlobalLayout/BottomButtons/BottomButton_1", 5f);
				Tap(run, "LayoutRoot/Layout_Farm/FrontUI/FarmShop/Button_FarmShop", 5f);
				Assert.Equal("ShopScene", run.Scene);
				Assert.True(run.Active("LayoutRoot/Layout_FarmShop"));
				// Gold for exactly the four purchases: 1,000 + 1,000 + 20,000 + 10,000.
				run.Call("UserData", "UpGoldCount", 32000L - (long)run.Call("UserData", "GetGoldCount"));

				// Gold was set to 32,000 above by adding the difference from the current count
				// (500 held gives +31,500); each Buy then lowers it: 32,000 → 31,000 → 30,000 →
				// 10,000 → 0.
				Buy(run, Shop + "ListParent/" + Row(run, "Wheat") + "/Gold", "Popup_FarmShop_BuyConfirm/Alpha/Contents/Gold/Button");
				Assert.Equal(1, run.Call("UserData", "Farm_GetPlantLevel", "Wheat", 3));
				Assert.Equal(31000L, run.Call("UserData", "GetGoldCount"));
				// Rows are found by sprite with Row rather than by a fixed List_N, so the order of
				// the list does not matter.
				Buy(run, Shop + "ListParent/" + Row(run, "Pudding") + "/Gold", "Popup_FarmShop_BuyConfirm/Alpha/Contents/Gold/Button");
				Assert.Equal(1, run.Call("UserData", "Farm_GetShopLevel", "Pudding"));
				Assert.Equal(30000L, run.Call("UserData", "GetGoldCount"));
				Buy(run, Shop + "FirstTrain/FarmShop_List_ButtonGoldBase", "Popup_FarmShop_FirstStation/Alpha/Contents/Gold/Button");
				Assert.Equal(1, run.Call("UserData", "Farm_GetStationLevel"));
				Assert.Equal(1, run.Call("UserData", "Farm_GetTrainLevel"));
				Assert.Equal(10000L, run.Call("UserData", "GetGoldCount"));
				Buy(run, Shop + "BigMashroom/FarmShop_List_ButtonGoldBase", "Popup_FarmShop_BigMashroom/Alpha/Contents/Gold/Button");
				Assert.True((bool)run.Call("UserData", "Farm_IsBigMashroomEnable", 1));
				Assert.Equal(0L, run.Call("UserData", "GetGoldCount"));

				// No gold left: the 5,000 shop is refused with the game's popup.
				Buy(run, Shop + "ListParent/" + Row(run, "Onigiri") + "/Gold", "Popup_FarmShop_BuyConfirm/Alpha/Contents/Gold/Button");
				Assert.True(run.Active("LayoutRoot/GlobalLayout/GoldTarinai"));
				Assert.Equal(0, run.Call("UserData", "Farm_GetShopLevel", "Onigiri"));
				Tap(run, "LayoutRoot/GlobalLayout/GoldTarinai/Alpha/Small/PopUp_Peke", 0.5f);
				// No paid currency: a walking cat sold for it is refused too.
				Buy(run, Shop + "ListParent/" + Row(run, "FarmShop_ListIcon_CelebCat") + "/Dia", "Popup_FarmShop_BuyConfirmCat/Alpha/Contents/Dia/Button");
				Assert.True(run.Active("LayoutRoot/GlobalLayout/DiaTarinai"));
				Assert.False((bool)run.Call("UserData", "Farm_IsWalkCatEnable", "PayCaptain"));

				Tap(run, Shop + "Header/ButtonBack", 5f);
				Assert.Equal("FarmScene", run.Scene);
				// Back on the farm, each purchase is checked in the scene objects: the plant entry
				// "Wheat_3" is visible, shopContoller holds a "Pudding" key, the station is at
				// level 1 and the BigMashroom object is active.
				dynamic plants = run.Get("FarmManager", "plantController");
				Assert.True((bool)plants["Wheat_3"].viewEnable);
				Assert.True(((IDictionary)run.Get("FarmManager", "shopContoller")).Contains("Pudding"));
				Assert.Equal(1, run.Get("StationController", "stationLevel"));
				Assert.True(run.Active("LayoutRoot/Layout_Farm/Scroll/Sizer/BigMashroom"));
			}
		}

		[Fact]
		public void AnUnpaidPackCreditsNothingAndEveryPaidUpgradeIsRefused()
		{
			using (GameRun run = new GameRun())
			{
				OpenBuyDia(run);
				// Without TestOnlyPayNextPurchase this pack is not credited: no stones, the label
				// reads 0ダイヤ, there is no Connecting overlay and the server balance is zero.
				Tap(run, "LayoutRoot/Layout_BuyDia/Scroll/Button/Dia_120", 1f);
				Assert.Equal(0, run.Get("GentlmanStone", "currentStoneCount"));
				Assert.Equal("0ダイヤ", Label(run, "LayoutRoot/Layout_BuyDia/Scroll/DiaCount"));
				Assert.False(run.Active("LayoutRoot/GlobalLayout/Connecting"));
				Assert.Equal(0, ServerBalance(run));

				Tap(run, "LayoutRoot/GlobalLayout/BottomButtons/BottomButton_6", 3f);
				Tap(run, "LayoutRoot/Layout_ShopTop/BattleShop", 1f);
				// With no currency, the LongTap special item is refused with DiaTarinai and its
				// level stays 0.
				Buy(run, "LayoutRoot/Layout_BattleShop/Scroll/SpecialItem/LongTap/Button", "Popup_BattleShop_SP/Alpha/Contents/BattleShop_PopupButton");
				Assert.True(run.Active("LayoutRoot/GlobalLayout/DiaTarinai"));
				Assert.Equal(0, run.Call("UserData", "GetLongTapLevel"));
				Tap(run, "LayoutRoot/GlobalLayout/DiaTarinai/Alpha/Small/PopUp_Peke", 0.5f);

				// Both raid boss shop buttons are refused in turn, with the first DiaTarinai
				// closed before the second buy, so staminaBoosterLevel stays 0.
				Tap(run, "LayoutRoot/Layout_BattleShop/Scroll/Header/Button_RaidBossShop_g", 1f);
				Buy(run, "LayoutRoot/Layout_RaidBossShop/Left/RaidBossShop_LeftButton", "Popup_RaidBossShop/Alpha/Contents/Popup_ButtonBuy");
				Assert.True(run.Active("LayoutRoot/GlobalLayout/DiaTarinai"));
				Tap(run, "LayoutRoot/GlobalLayout/DiaTarinai/Alpha/Small/PopUp_Peke", 0.5f);
				Buy(run, "LayoutRoot/Layout_RaidBossShop/Right/RaidBossShop_RightButton", "Popup_RaidBossShop/Alpha/Contents/Popup_ButtonBuy");
				Assert.True(run.Active("LayoutRoot/GlobalLayout/DiaTarinai"));
				Assert.Equal(0, run.Get("RaidBoss", "staminaBoosterLevel"));
				Assert.Equal(0, ServerBalance(run));
			}
		}

		[Fact]
		public void APaidPackIsCreditedByTheServerAndPaysForUpgradesAndAWalkingCat()
		{
			using (GameRun run = new GameRun())
			{
				OpenBuyDia(run);
				// Marks the next purchase as paid, so the Dia_5600 tap below is credited: 5,600
				// stones locally and on the server, plus the TrainidolSakura girl and
				// Popup_CampaignGet.
				run.Call("IAP", "TestOnlyPayNextPurchase");
				Tap(run, "LayoutRoot/Layout_BuyDia/Scroll/Button/Dia_5600", 1f);
				Assert.Equal(5600, run.Get("GentlmanStone", "currentStoneCount"));
				Assert.Equal("5,600ダイヤ", Label(run, "LayoutRoot/Layout_BuyDia/Scroll/DiaCount"));
				Assert.True((bool)run.Call("UserData", "IsPossessedGirl", "TrainidolSakura"));
				Assert.True(run.Active("LayoutRoot/Popup_CampaignGet"));
				Assert.Equal(5600, ServerBalance(run));

				Tap(run, "LayoutRoot/GlobalLayout/BottomButtons/BottomButton_6", 3f);
				Tap(run, "LayoutRoot/Layout_ShopTop/BattleShop", 1f);
				Buy(run, "LayoutRoot/Layout_BattleShop/Scroll/SpecialItem/LongTap/Button", "Popup_BattleShop_SP/Alpha/Contents/BattleShop_PopupButton");
				Assert.Equal(1, run.Call("UserData", "GetLongTapLevel"));
				// Prices traced from 5,600: LongTap 400 → 5,200, stamina refill 100 → 5,100,
				// booster 800 → 4,300, walking cat 300 → 4,000.
				Assert.Equal(5200, run.Get("GentlmanStone", "currentStoneCount"));

				// One raid stamina spent as a raid stage does, then refilled for 100.
				run.Call("RaidBoss", "UseStamina", (Action)(() => { }));
				run.host.Wait(0.5f);
				int max = (int)run.Get("RaidBoss", "maxStaminaCount");
				Assert.Equal(max - 1, run.Call("RaidBoss", "GetCurrentStamina"));
				Tap(run, "LayoutRoot/Layout_BattleShop/Scroll/Header/Button_RaidBossShop_g", 1f);
				Buy(run, "LayoutRoot/Layout_RaidBossShop/Left/RaidBossShop_LeftButton", "Popup_RaidBossShop/Alpha/Contents/Popup_ButtonBuy");
				Assert.Equal(max, run.Call("RaidBoss", "GetCurrentStamina"));
				Assert.Equal(5100, run.Get("GentlmanStone", "currentStoneCount"));
				Buy(run, "LayoutRoot/Layout_RaidBossShop/Right/RaidBossShop_RightButton", "Popup_RaidBossShop/Alpha/Contents/Popup_ButtonBuy");
				Assert.Equal(1, run.Get("RaidBoss", "staminaBoosterLevel"));
				// Booster level 1 raises maxStaminaCount by one over the value read before the
				// refill.
				Assert.Equal(max + 1, run.Get("RaidBoss", "maxStaminaCount"));
				Assert.Equal(4300, run.Get("GentlmanStone", "currentStoneCount"));

				// The farm shop's walking cats are all sold for paid currency.
				Tap(run, "LayoutRoot/Layout_RaidBossShop/Header/Button_FarmShop_g", 1f);
				Buy(run, Shop + "ListParent/" + Row(run, "FarmShop_ListIcon_CelebCat") + "/Dia", "Popup_FarmShop_BuyConfirmCat/Alpha/Contents/Dia/Button");
				Assert.True((bool)run.Call("UserData", "Farm_IsWalkCatEnable", "PayCaptain"));
				Assert.Equal(4000, run.Get("GentlmanStone", "currentStoneCount"));
				Assert.Equal(4000, ServerBalance(run));
				Tap(run, Shop + "Header/ButtonBack", 5f);
				bool walking = false;
				// GetInstances is cast to Array and scanned; |= keeps walking true once any active
				// instance has the id PayCaptain.
				foreach (dynamic cat in (Array)run.Call("WalkCatController", "GetInstances"))
				{
					walking |= cat.GO.activeSelf && cat.realWalkCatData.id == "PayCaptain";
				}
				Assert.True(walking);
			}
		}

		/// <summary>From the start to Layout_BuyDia through tab 6 and the shop top, agreeing to the terms.</summary>
		private static void OpenBuyDia(GameRun run)
		{
			run.LogIn();
			run.Call("UserData", "SetTutorialOff", true);
			run.Call("UserData", "SetBottomMenuOpen", true);
			Tap(run, "LayoutRoot/GlobalLayout/BottomButtons/BottomButton_1", 5f);
			Tap(run, "LayoutRoot/GlobalLayout/BottomButtons/BottomButton_6", 3f);
			Assert.True(run.Active("LayoutRoot/Layout_ShopTop"));
			Tap(run, "LayoutRoot/Layout_ShopTop/ShopTop_DiaPlus", 1f);
			Assert.True(run.Active("LayoutRoot/Layout_BuyDia"));
			// A fresh save shows Popup_Kiyaku over Layout_BuyDia; it must be agreed to and gone
			// before any pack is tapped.
			Assert.True(run.Active("LayoutRoot/Popup_Kiyaku"));
			Tap(run, "LayoutRoot/Popup_Kiyaku/Alpha/Contents/Kiyaku_ButtonDoui", 1f);
			Assert.False(run.Active("LayoutRoot/Popup_Kiyaku"));
		}

		private static void Tap(GameRun run, string path, float wait)
		{
			// The path is the assert message, so a failure names the missing object; the wait runs
			// only after the tap succeeds.
			Assert.True(run.host.Tap(path), path);
			run.host.Wait(wait);
		}

		/// <summary>Taps a row, then the buy button of the popup it opens.</summary>
		private static void Buy(GameRun run, string row, string popupButton)
		{
			// Popup buttons are given relative to LayoutRoot, which is prefixed here; the row path
			// is used as given.
			Tap(run, row, 1f);
			Tap(run, "LayoutRoot/" + popupButton, 1f);
		}

		/// <summary>The balance the server holds, as the game asks for it after a login.</summary>
		private static int ServerBalance(GameRun run)
		{
			// Asks again, then reads the field after 0.1 seconds and returns whatever
			// currentStoneCount holds by then.
			run.Call("GentlmanStone", "GetCurrentStoneCount");
			run.host.Wait(0.1f);
			return (int)run.Get("GentlmanStone", "currentStoneCount");
		}

		private static string Label(GameRun run, string path)
		{
			foreach (string line in ((string)run.host.Show()).Split('\n'))
			{
				// A line matches as two spaces, the path without LayoutRoot/, a space and an
				// opening quote; for the DiaCount path the key is '  Layout_BuyDia/Scroll/DiaCount
				// "', and the quoted text after it is returned with the trailing quote and \r
				// trimmed.
				string key = "  " + path.Substring("LayoutRoot/".Length) + " \"";
				if (line.StartsWith(key)) return line.Substring(key.Length).TrimEnd('\r', '"');
			}
			// Null when no displayed line matches, which fails the Assert.Equal that compares it.
			return null;
		}

		/// <summary>The first farm-shop row (List_N) whose icon or picture is the named sprite.</summary>
		private static string Row(GameRun run, string sprite)
		{
			foreach (string line in ((string)run.host.Show()).Split('\n'))
			{
				int at = line.IndexOf("Layout_FarmShop/Scroll/ListParent/");
				// The text from the match is split on '/': index 0 is Layout_FarmShop, 1 Scroll, 2
				// ListParent and 3 the List_N row returned.
				if (at >= 0 && line.TrimEnd('\r').EndsWith("[" + sprite + "]")) return line.Substring(at).Split('/')[3];
			}
			// When no displayed row has that sprite, this throws and fails the test at the lookup.
			throw new ArgumentException("no row " + sprite);
		}
	}
}
