using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The main tutorial and its stories on a first boot, a farm level-up's story and
	/// tutorial; each step is saved, so a restart resumes the tutorial.
	/// </summary>
	public class TutorialTests
	{
		const string Story = "LayoutRoot/Story(Clone)/ClickTarget";
		const string TutorialClose = "LayoutRoot/Popup_Tutorial/Alpha/Contents/Popup_ButtonClose";
		const string Bills = "LayoutRoot/Layout_Farm/Scroll/Sizer/WildBills/WildBill_";
		const string FarmShop = "LayoutRoot/Layout_Farm/FrontUI/FarmShop/Button_FarmShop";

		[Fact]
		public void FirstBootRunsTheMainTutorialStepByStepAndARestartResumesIt()
		{
			using (GameRun run = new GameRun())
			{
				// The opening picture story was tapped through and saved; the opening story shows.
				run.LogIn();
				Assert.Equal(1, run.Call("UserData", "GetTutorialStep", "OpeningKamishibai"));
				Assert.True(run.Active(Story));
				Assert.Equal(1, Step(run));

				Assert.True(run.host.Tap(Story));
				run.host.Wait(1f);
				Assert.False((bool)run.Get("StoryController", "isEnable"));
				Assert.True(run.Active("LayoutRoot/Popup_Tutorial"));
				Assert.Equal(2, Step(run));
				Assert.True(run.host.Tap(TutorialClose));
				run.host.Wait(1f);
				Assert.Equal(3, Step(run));
				run.host.Wait(3f);
				Assert.Equal(4, Step(run));

				// The next step waits for 2100 gold: two bills (1414) are not enough, three are.
				Assert.True(run.host.Tap(Bills + "1/ClickTarget"));
				Assert.True(run.host.Tap(Bills + "2/ClickTarget"));
				run.host.Wait(1f);
				Assert.Equal(4, Step(run));
				Assert.True(run.host.Tap(Bills + "3/ClickTarget"));
				run.host.Wait(1f);
				Assert.Equal(5, Step(run));
				Assert.True(run.host.Tap(TutorialClose));
				run.host.Wait(9f);
				Assert.Equal(7, Step(run));
				Assert.True(run.host.Tap(Story));
				run.host.Wait(1f);
				Assert.Equal(8, Step(run));
				Assert.True(run.Active(FarmShop));

				// After a restart the farm shop step goes on: its finger shows in the shop.
				run.host.Pause();
				using (GameRun again = new GameRun(run.dataDirectory, serverUrl: (string)run.host.server.Url))
				{
					again.LogIn();
					Assert.Equal(8, Step(again));
					Assert.True(again.host.Tap(FarmShop));
					again.host.Wait(10f);
					Assert.Equal("ShopScene", again.Scene);
					Assert.Equal(9, Step(again));
					Assert.True(again.Active("LayoutRoot/Layout_FarmShop/Scroll/TutorialFinger_1/Finger"));
				}
			}
		}

		[Fact]
		public void FarmLevelThreeStartsItsStoryThenTheAddCharacterTutorialWhichARestartResumes()
		{
			using (GameRun run = new GameRun(debug: true))
			{
				run.LogIn();
				Assert.True(run.host.Tap(Story));
				run.host.Wait(1f);
				Assert.True(run.host.Tap(TutorialClose));
				run.host.Wait(1f);

				// Level 2 with the 40 exp it needs; the debug build's level-up button checks it.
				run.Call("UserData", "Farm_SetFarmLevel", 2);
				run.Call("UserData", "Farm_SetFarmLevelExp", 40);
				Assert.True(run.host.Tap("LayoutRoot/Layout_Farm/FrontUI/Debug/LevelUp"));
				run.host.Wait(5f);
				Assert.Equal(3, run.Call("UserData", "Farm_GetFarmLevel"));
				Assert.True(run.host.Tap("LayoutRoot/Popup_FarmLevelUp(Clone)/Alpha/Contents/Popup_FarmLevelUp_ButtonOK"));
				run.host.Wait(2f);

				// The level's story; when it is read its callback starts the tutorial.
				Assert.True(run.Active(Story));
				Assert.False(AddCharacterRunning(run));
				Assert.True(run.host.Tap(Story));
				run.host.Wait(1f);
				Assert.True(AddCharacterRunning(run));
				Assert.Equal(1, run.Call("UserData", "GetTutorialStep", "AddCharacter"));
				Assert.True(run.Active("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_2/BottomButton_3_Finger"));

				// A restart resumes it: the power-up screen shows its explanation.
				run.host.Pause();
				using (GameRun again = new GameRun(run.dataDirectory, debug: true, serverUrl: (string)run.host.server.Url))
				{
					again.LogIn();
					Assert.True(AddCharacterRunning(again));
					Assert.True(again.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_2"));
					again.host.Wait(8f);
					Assert.True(again.Active("LayoutRoot/Popup_Tutorial"));
					Assert.Equal(2, again.Call("UserData", "GetTutorialStep", "AddCharacter"));
				}
			}
		}

		static int Step(GameRun run)
		{
			return (int)run.Call("UserData", "GetTutorialStep", "MainTutorial");
		}

		static bool AddCharacterRunning(GameRun run)
		{
			return ((dynamic)run.Get("TutorialManager", "isEnable"))["AddCharacter"];
		}
	}
}
