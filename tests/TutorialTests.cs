using System;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class TutorialTests
	{
		private readonly ITestOutputHelper output;
		public TutorialTests(ITestOutputHelper output) { this.output = output; }

		void State(GameRun run, string where)
		{
			output.WriteLine(where + ": step " + run.Call("UserData", "GetTutorialStep", "MainTutorial") + " gold " + run.Call("UserData", "GetGoldCount") + " story " + run.Get("StoryController", "isEnable") + " popup " + run.Active("LayoutRoot/Popup_Tutorial") + " scene " + run.Scene);
		}

		[Fact]
		public void Explore2()
		{
			using (GameRun run = new GameRun(debug: true))
			{
				run.LogIn();
				run.host.Tap("LayoutRoot/Story(Clone)/ClickTarget"); run.host.Wait(1f);
				run.host.Tap("LayoutRoot/Popup_Tutorial/Alpha/Contents/Popup_ButtonClose"); run.host.Wait(1f);
				run.Call("UserData", "Farm_SetFarmLevel", 2);
				run.Call("UserData", "Farm_SetFarmLevelExp", 1000);
				output.WriteLine("lvup " + run.host.Tap("LayoutRoot/Layout_Farm/FrontUI/Debug/LevelUp")); run.host.Wait(5f);
				output.WriteLine(run.host.Show());
				output.WriteLine("lv " + run.Call("UserData", "Farm_GetFarmLevel"));
				output.WriteLine("ok " + run.host.Tap("LayoutRoot/Popup_FarmLevelUp(Clone)/Alpha/Contents/Popup_FarmLevelUp_ButtonOK")); run.host.Wait(2f);
				output.WriteLine(run.host.Show());
				output.WriteLine("add " + ((dynamic)run.Get("TutorialManager", "isEnable"))["AddCharacter"] + " step " + run.Call("UserData", "GetTutorialStep", "AddCharacter"));
				output.WriteLine("story " + run.host.Tap("LayoutRoot/Story(Clone)/ClickTarget")); run.host.Wait(2f);
				output.WriteLine(run.host.Show());
				output.WriteLine("add " + ((dynamic)run.Get("TutorialManager", "isEnable"))["AddCharacter"] + " step " + run.Call("UserData", "GetTutorialStep", "AddCharacter"));
				output.WriteLine("tab2 " + run.Active("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_2") + run.Active("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_2/BottomButton_3_Finger"));
				run.host.Pause();
				using (GameRun again = new GameRun(run.dataDirectory, debug: true, serverUrl: (string)run.host.server.Url))
				{
					again.LogIn();
					output.WriteLine(again.host.Show());
					output.WriteLine("add " + ((dynamic)again.Get("TutorialManager", "isEnable"))["AddCharacter"] + " step " + again.Call("UserData", "GetTutorialStep", "AddCharacter"));
					output.WriteLine("tab2 " + again.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_2")); again.host.Wait(8f);
					output.WriteLine(again.host.Show());
					output.WriteLine("add " + ((dynamic)again.Get("TutorialManager", "isEnable"))["AddCharacter"] + " step " + again.Call("UserData", "GetTutorialStep", "AddCharacter"));
				}
			}
		}

		[Fact]
		public void Explore()
		{
			using (GameRun run = new GameRun())
			{
				run.LogIn();
				State(run, "login");
				run.host.Tap("LayoutRoot/Story(Clone)/ClickTarget"); run.host.Wait(1f);
				State(run, "story");
				run.host.Tap("LayoutRoot/Popup_Tutorial/Alpha/Contents/Popup_ButtonClose"); run.host.Wait(1f);
				State(run, "closed");
				run.host.Wait(4f);
				State(run, "4s");
				output.WriteLine("bill " + run.host.Tap("LayoutRoot/Layout_Farm/Scroll/Sizer/WildBills/WildBill_1/ClickTarget")); run.host.Wait(2f);
				run.host.Tap("LayoutRoot/Layout_Farm/Scroll/Sizer/WildBills/WildBill_2/ClickTarget"); run.host.Tap("LayoutRoot/Layout_Farm/Scroll/Sizer/WildBills/WildBill_3/ClickTarget"); run.host.Wait(2f);
				State(run, "bills");
				output.WriteLine(run.host.Show());
				run.host.Tap("LayoutRoot/Popup_Tutorial/Alpha/Contents/Popup_ButtonClose"); run.host.Wait(1f);
				State(run, "closed2");
				run.host.Wait(9f);
				State(run, "9s");
				run.host.Tap("LayoutRoot/Story(Clone)/ClickTarget"); run.host.Wait(1f);
				State(run, "story2");
				output.WriteLine(run.host.Show());
				output.WriteLine("shop " + run.host.Tap("LayoutRoot/Layout_Farm/FrontUI/FarmShop/Button_FarmShop")); run.host.Wait(10f);
				State(run, "shop");
				output.WriteLine(run.host.Show());
				output.WriteLine("finger " + run.Active("LayoutRoot/Layout_FarmShop/Scroll/TutorialFinger_1/Finger"));
				run.host.Pause();
				using (GameRun again = new GameRun(run.dataDirectory, serverUrl: (string)run.host.server.Url))
				{
					again.LogIn();
					State(again, "again");
					output.WriteLine("shop " + again.host.Tap("LayoutRoot/Layout_Farm/FrontUI/FarmShop/Button_FarmShop")); again.host.Wait(10f);
					State(again, "shop");
					output.WriteLine("finger " + again.Active("LayoutRoot/Layout_FarmShop/Scroll/TutorialFinger_1/Finger"));
				}
			}
		}
	}
}
