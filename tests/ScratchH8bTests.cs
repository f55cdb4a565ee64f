using System;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class ScratchH8bTests
	{
		private readonly ITestOutputHelper output;
		public ScratchH8bTests(ITestOutputHelper output) { this.output = output; }

		[Fact]
		public void Explore()
		{
			using (GameRun run = new GameRun(debug: true))
			{
				run.LogIn();
				ShopShelfTests.DebugRoom(run, "AllFood", "BottomMenuOpen");
				Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_3"));
				for (int i = 0; i < 20 && !(bool)run.Call("UserData", "IsClearStage", 1); i++)
				{
					run.host.Wait(30f);
				}
				output.WriteLine("clear " + run.Call("UserData", "IsClearStage", 1));
				run.host.Wait(10f);
				output.WriteLine(run.host.Show());
				run.host.Tap("LayoutRoot/Layout_Battle/UI/ClearBonus/Alpha");
				run.host.Wait(2f);
				Assert.True(run.host.Tap("LayoutRoot/Layout_Battle/UI/Button_Back"));
				run.host.Wait(5f);
				output.WriteLine(run.host.Show());
				for (int i = 0; i < 10 && run.host.Find("LayoutRoot/Story(Clone)/ClickTarget") != null; i++)
				{
					run.host.Tap("LayoutRoot/Story(Clone)/ClickTarget");
					run.host.Wait(1f);
				}
				output.WriteLine("step " + run.Call("UserData", "GetTutorialStep", "MainShopTutorial"));
				run.host.Tap("LayoutRoot/Popup_Tutorial/Alpha/Contents/Popup_ButtonClose");
				run.host.Wait(2f);
				ShopShelfTests.OpenShelves(run);
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelect/Item/Item_1/ItemSelect_ListDish"));
				run.host.Wait(1f);
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelectList/Scroll/ListParent/List_1/ClickTarget"));
				run.host.Wait(1f);
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelectList/Scroll/ListParent/List_2/ClickTarget"));
				run.host.Wait(1f);
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelectList/Fukidashi/ItemSelectList_ButtonDone"));
				run.host.Wait(1f);
				Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelect/ItemSelect_ButtonDone"));
				run.host.Wait(3f);
				output.WriteLine("step " + run.Call("UserData", "GetTutorialStep", "MainShopTutorial") + " sellstart " + run.Call("UserData", "IsTutorialViewed", "ItemSellStart"));
				for (int round = 1; round <= 3; round++)
				{
					for (int i = 0; i < 10 && run.host.Find("LayoutRoot/Story(Clone)/ClickTarget") != null; i++)
					{
						run.host.Tap("LayoutRoot/Story(Clone)/ClickTarget");
						run.host.Wait(1f);
					}
					run.host.Tap("LayoutRoot/Popup_Tutorial/Alpha/Contents/Popup_ButtonClose");
					run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_7");
					run.host.Wait(600f);
					run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_1");
					run.host.Wait(5f);
					output.WriteLine("round " + round + " shelf " + run.Call("MainShopController", "GetShelfItemCount") + " soldout1 " + run.Call("UserData", "IsTutorialViewed", "MainShopSoldOut_1") + " soldout2 " + run.Call("UserData", "IsTutorialViewed", "MainShopSoldOut_2") + " soldoutStep " + run.Call("UserData", "GetTutorialStep", "SoldOut"));
					output.WriteLine(run.host.Show());
					ShopShelfTests.OpenShelves(run);
					run.host.Wait(2f);
					output.WriteLine(run.host.Show());
					run.host.Tap("LayoutRoot/Popup_Tutorial3/Alpha/Contents/Popup_ButtonClose");
					run.host.Wait(1f);
					Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelect/ItemSelect_ButtonOmakase"));
					run.host.Wait(1f);
					Assert.True(run.host.Tap("LayoutRoot/Layout_ItemSelect/ItemSelect_ButtonDone"));
					run.host.Wait(3f);
				}
				output.WriteLine(run.host.Show());
			}
		}
	}
}
