using Xunit;

namespace Game.Tests
{
	public class RecoveryTests
	{
		const string ServerError = "LayoutRoot/GlobalLayout/ServerError";

		[Fact]
		public void AServerErrorIsRetriedOnceTheServerIsBackAndBackRestartsAtBoot()
		{
			using (GameRun run = new GameRun())
			{
				run.host.Wait(3f);
				Assert.True(run.Active("LayoutRoot/Layout_Title"));
				Assert.False(run.Active(ServerError));

				// The title's server status fails: the error shows; Back restarts at BootScene.
				run.host.server.Stop();
				run.LogIn();
				Assert.Equal("TitleScene", run.Scene);
				Assert.True(run.Active(ServerError));
				Assert.True(run.host.Tap(ServerError + "/ButtonBack"));
				Assert.True(Reaches(run, "BootScene"));
				run.host.server.Start();
				run.LogIn();
				Assert.Equal("FarmScene", run.Scene);

				// A rename sent while the server is down is sent again by Retry.
				Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_7"));
				run.host.Wait(2f);
				Assert.True(run.host.Tap("LayoutRoot/Layout_Menu/MenuTop_Rename"));
				Assert.True(run.host.Type("LayoutRoot/Layout_ReName/Input", "Neko"));
				run.host.server.Stop();
				Assert.True(run.host.Tap("LayoutRoot/Layout_ReName/Button_Change"));
				run.host.Wait(1f);
				Assert.True(run.Active(ServerError));
				Assert.False(run.Active("LayoutRoot/Popup_RenameDone"));
				run.host.server.Start();
				Assert.True(run.host.Tap(ServerError + "/ButtonRetry"));
				run.host.Wait(1f);
				Assert.False(run.Active(ServerError));
				Assert.True(run.Active("LayoutRoot/Popup_RenameDone"));
				// The server has the name: a new login brings it back.
				run.Call("UserData", "ServerLogin", (System.Action)(() => { }), (System.Action)(() => { }), true);
				run.host.Wait(1f);
				Assert.Equal("Neko", run.Call("UserData", "GetUserName"));
			}
		}

		[Fact]
		public void AResumeRestartsExceptOnBuyDiaAndAQuitKeepsTheProgress()
		{
			using (GameRun run = new GameRun(debug: true))
			{
				run.LogIn();
				// Gold from the debug room, the bottom menu opened, then a level bought with gold.
				run.DebugRoom(2, "GoldGet", "BottomMenuOpen");
				Assert.True(run.host.Tap("LayoutRoot/Layout_PowerUp/Scroll/ListParent/List_1/Button_LevelUp"));
				long gold = (long)run.Call("UserData", "GetGoldCount");
				int level = (int)run.Call("UserData", "GetGirlLevel", 1);
				Assert.True(level > 1);
				Assert.True(gold < 1000000);

				run.host.Pause();
				run.host.Resume();
				Assert.Equal("BootScene", run.Scene);
				run.LogIn();
				Assert.Equal("FarmScene", run.Scene);

				// While Layout_BuyDia is shown a resume keeps the screen; after it, it restarts again.
				Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_6"));
				run.host.Wait(2f);
				Assert.True(run.host.Tap("LayoutRoot/Layout_ShopTop/ShopTop_DiaPlus"));
				run.host.Pause();
				run.host.Resume();
				run.host.Wait(1f);
				Assert.Equal("ShopScene", run.Scene);
				Assert.True(run.Active("LayoutRoot/Layout_BuyDia"));
				Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_1"));
				run.host.Wait(2f);
				run.host.Pause();
				run.host.Resume();
				Assert.Equal("BootScene", run.Scene);
				run.host.Wait(3f);

				// Quit stops the server of this start; the next start uses it again.
				run.host.Quit();
				run.host.server.Start();
				using (GameRun again = new GameRun(run.dataDirectory, serverUrl: (string)run.host.server.Url))
				{
					again.LogIn();
					Assert.Equal("FarmScene", again.Scene);
					Assert.Equal(gold, again.Call("UserData", "GetGoldCount"));
					Assert.Equal(level, again.Call("UserData", "GetGirlLevel", 1));
				}
			}
		}

		static bool Reaches(GameRun run, string scene)
		{
			for (int i = 0; i < 90 && run.Scene != scene; i++) run.host.Frame();
			return run.Scene == scene;
		}

		[Fact]
		public void TheServerInMaintenanceShowsTheMaintenancePopup()
		{
			using (GameRun run = new GameRun())
			{
				run.host.server.Maintenance = true;
				run.LogIn();
				Assert.Equal("TitleScene", run.Scene);
				Assert.True(run.Active("LayoutRoot/Popup_Maintenance"));
				Assert.False(run.Active(ServerError));
			}
		}
	}
}
