/*
 * Drives the menu tab of a running game through GameRun: each test starts its own game on a fresh
 * data directory, logs in, taps through screens and checks labels, the game's static state and the
 * saved data. The first test covers renaming, the sound and effect settings, help drawn from the
 * HelpSetting tables and the URLs handed to the device, then starts a second run on the same data
 * directory and server to see what was kept. The other two need a debug build: one uses the debug
 * room's grants, stage jump and reset, the other the farm's one-turn button on stage 6.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Tab 7: rename, sound and effect settings, help, story, terms, support and their links, and
	/// the debug room of a development build.
	/// </summary>
	public class MenuTests
	{
		/// <summary>
		/// Each prefix ends with a slash, so appending a child's name gives a full path from the
		/// scene root.
		/// </summary>
		const string Menu = "LayoutRoot/Layout_Menu/";
		const string ReName = "LayoutRoot/Layout_ReName/";
		const string Setting = "LayoutRoot/Layout_Setting/";
		const string Room = "LayoutRoot/Layout_DebugRoom/";

		[Fact]
		public void MenuRenamesOnTheServerSavesTheSettingsShowsTheHelpAndOpensTheLinks()
		{
			using (GameRun run = new GameRun())
			{
				run.LogIn();
				Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_7"));
				run.host.Wait(5f);
				Assert.True(run.Active("LayoutRoot/Layout_Menu"));
				// Not a debug build: no way into the debug room.
				Assert.False(run.Active(Menu + "ButtonDebug"));

				// An empty name is refused before any request; a new one, quote and all, goes to the
				// server, and the menu shows the name the server sends back.
				Assert.True(run.host.Tap(Menu + "MenuTop_Rename"));
				run.host.Wait(2f);
				// A new save shows this placeholder name until it is renamed.
				Assert.Equal("未設定", run.Label(ReName + "NowName"));
				Assert.True(run.host.Tap(ReName + "Button_Change"));
				run.host.Wait(2f);
				// The refusal shows only as the missing done popup, since an empty input shows no
				// message the test can check.
				Assert.False(run.Active("LayoutRoot/Popup_RenameDone"));
				// The input has a space at each end; the labels checked below expect the name
				// without them and with the quote kept.
				Assert.True(run.host.Type(ReName + "Input", " ね\"こ "));
				Assert.True(run.host.Tap(ReName + "Button_Change"));
				run.host.Wait(2f);
				Assert.True(run.Active("LayoutRoot/Popup_RenameDone"));
				Assert.True(run.host.Tap("LayoutRoot/Popup_RenameDone/Alpha/Contents/ButtonOK"));
				run.host.Wait(1f);
				Assert.Equal("ね\"こ", run.Label(ReName + "NowName"));
				Assert.True(run.host.Tap(ReName + "Button_Back"));
				run.host.Wait(2f);
				Assert.Equal("ね\"こ", run.Label(Menu + "Name"));

				// Sound off silences the music; sound and effects off: each group then offers only
				// the other choice.
				Assert.True(run.host.Tap(Menu + "MenuTop_Setting"));
				run.host.Wait(2f);
				// Music is playing before the toggles, so the later null shows that the off button
				// stopped it rather than that it never started.
				Assert.NotNull(run.Call("Sound", "GetPlayingBGM"));
				Assert.True(run.host.Tap(Setting + "Sound/Setting_ButtonOff_g"));
				Assert.True(run.host.Tap(Setting + "Effect/Setting_ButtonOff_g"));
				Assert.True((bool)run.Get("Sound", "mute"));
				Assert.Null(run.Call("Sound", "GetPlayingBGM"));
				Assert.False((bool)run.Call("UserData", "Setting_IsEffectEnable"));
				// After both off taps each group shows only its On button; the Off button of the
				// sound group is hidden.
				Assert.True(run.Active(Setting + "Sound/Setting_ButtonOn_g"));
				Assert.False(run.Active(Setting + "Sound/Setting_ButtonOff_g"));
				Assert.True(run.Active(Setting + "Effect/Setting_ButtonOn_g"));
				Assert.True(run.host.Tap(Setting + "Button_Back"));
				run.host.Wait(2f);

				// Help: category 3, its first topic, that topic's text.
				dynamic big = run.Get("HelpSetting", "bigCategory");
				dynamic sub = run.Get("HelpSetting", "subCategory");
				dynamic detail = run.Get("HelpSetting", "helpDetail");
				Assert.True(run.host.Tap(Menu + "MenuTop_Help"));
				run.host.Wait(2f);
				Assert.Equal((string)big[3], run.Label("LayoutRoot/Layout_Help/Scroll/ListParent/List_3/Label"));
				Assert.True(run.host.Tap("LayoutRoot/Layout_Help/Scroll/ListParent/List_3/ListBase"));
				run.host.Wait(2f);
				string topic = sub[3][1];
				Assert.Equal(topic, run.Label("LayoutRoot/Layout_HelpCategory/Scroll/ListParent/List_1/Label"));
				Assert.True(run.host.Tap("LayoutRoot/Layout_HelpCategory/Scroll/ListParent/List_1/ListBase"));
				run.host.Wait(2f);
				Assert.Equal(topic, run.Label("LayoutRoot/Layout_HelpDetail/Title"));
				Assert.Equal((string)detail[topic].body, run.Label("LayoutRoot/Layout_HelpDetail/Scroll/Label"));
				Assert.True(run.host.Tap("LayoutRoot/Layout_HelpDetail/Header/Button_Back"));
				run.host.Wait(1f);
				Assert.True(run.host.Tap("LayoutRoot/Layout_HelpCategory/Scroll/Header/Button_Back"));
				run.host.Wait(1f);
				Assert.True(run.host.Tap("LayoutRoot/Layout_Help/Scroll/Header/Button_Back"));
				run.host.Wait(1f);

				// Story and terms open; support's two links and the official site go to the device.
				Assert.True(run.host.Tap(Menu + "MenuTop_Story"));
				run.host.Wait(1f);
				Assert.True(run.Active("LayoutRoot/Layout_Story"));
				Assert.True(run.host.Tap("LayoutRoot/Layout_Story/Scroll/Header/Button_Back"));
				run.host.Wait(1f);
				Assert.True(run.host.Tap(Menu + "MenuTop_Kiyaku"));
				run.host.Wait(1f);
				Assert.True(run.Active("LayoutRoot/Layout_KiyakuDetail"));
				Assert.True(run.host.Tap("LayoutRoot/Layout_KiyakuDetail/Button_Back"));
				run.host.Wait(1f);
				Assert.True(run.host.Tap(Menu + "MenuTop_Support"));
				run.host.Wait(1f);
				Assert.True(run.host.Tap("LayoutRoot/Layout_Support/Support_ButtonPay"));
				Assert.True(run.host.Tap("LayoutRoot/Layout_Support/Support_ButtonError"));
				Assert.True(run.host.Tap("LayoutRoot/Layout_Support/Button_Back"));
				run.host.Wait(1f);
				Assert.True(run.host.Tap(Menu + "MenuTop_OfficialSite"));
				// Both support links must carry this UUID as a query parameter.
				string uuid = (string)run.Get("com.dornetro.unityLibraries.L2+Globals", "UUID");
				// openedURLs holds each URL passed to the device in the order of the taps: pay
				// support, error report, official site.
				List<string> urls = (List<string>)run.Get("UnityEngine.Application", "openedURLs");
				Assert.Equal(3, urls.Count);
				Assert.StartsWith("http://points.example/info/", urls[0]);
				Assert.StartsWith("http://points.example/error_report/", urls[1]);
				Assert.Contains("uuid=" + uuid, urls[0]);
				Assert.Contains("uuid=" + uuid, urls[1]);
				Assert.Equal("http://official-site.example/", urls[2]);

				// The settings are kept across a restart.
				run.host.Pause();
				using (GameRun again = new GameRun(run.dataDirectory, serverUrl: (string)run.host.server.Url))
				{
					again.LogIn();
					Assert.True((bool)again.Get("Sound", "mute"));
					Assert.Null(again.Call("Sound", "GetPlayingBGM"));
					Assert.False((bool)again.Call("UserData", "Setting_IsEffectEnable"));
					// The name is read from UserData here, not from a label, to show it was saved.
					Assert.Equal("ね\"こ", again.Call("UserData", "GetUserName"));
				}
			}
		}

		[Fact]
		public void DebugRoomGrantsCurrencyUnlocksAndResetsTheSave()
		{
			// debug: true reaches the host's constructor and makes ButtonDebug appear, which the
			// first test shows is absent otherwise.
			using (GameRun run = new GameRun(debug: true))
			{
				run.LogIn();
				Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_7"));
				run.host.Wait(5f);
				Assert.True(run.host.Tap(Menu + "ButtonDebug"));
				run.host.Wait(2f);
				Assert.True(run.Active("LayoutRoot/Layout_DebugRoom"));

				// Baselines are read first, so the checks below compare increments, not absolute
				// values.
				long gold = (long)run.Call("UserData", "GetGoldCount");
				long medals = (long)run.Call("UserData", "GetMedalCount");
				int food = (int)run.Call("UserData", "GetFoodItemCount", 1);
				// All buttons are tapped in this order, one second apart, before any result is
				// checked.
				foreach (string button in new[] { "GoldGet", "MedalGet", "AllShop_Plant", "AllFood", "BottomMenuOpen", "FullMember" })
				{
					Assert.True(run.host.Tap(Room + button));
					run.host.Wait(1f);
				}
				Assert.Equal(gold + 1000000, run.Call("UserData", "GetGoldCount"));
				Assert.Equal(medals + 100000, run.Call("UserData", "GetMedalCount"));
				Assert.Equal(1, run.Call("UserData", "Farm_GetShopLevel", "Pudding"));
				Assert.Equal(1, run.Call("UserData", "Farm_GetPlantLevel", "Wheat", 3));
				Assert.True((bool)run.Call("UserData", "Farm_IsBigMashroomEnable", 3));
				Assert.Equal(food + 100, run.Call("UserData", "GetFoodItemCount", 1));
				Assert.True(run.Active("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_3"));
				// FullMember also fills girl list index 19 and makes her battle member 19.
				Assert.Equal("AngelKyouka", run.Call("UserData", "GetGirlListId", 19));
				Assert.Equal(19, run.Call("UserData", "GetBattleMemberGirlListIndex", 19));

				// FirstStage goes back to stage 1's boss, where a new save starts; the party fights it.
				Assert.True(run.host.Tap(Room + "FirstStage"));
				run.host.Wait(10f);
				// Scene reads the loaded level's name, so this shows the battle scene was loaded.
				Assert.Equal("BattleScene", run.Scene);
				Assert.Equal(1, run.Call("UserData", "GetPlayingStageNumber"));
				// Damage above zero shows the party attacked the boss.
				Assert.True((long)run.Call("UserData", "GetCurrentEnemyDamage") > 0);
				Assert.True(run.host.Tap("LayoutRoot/Layout_Battle/UI/Button_Back"));
				run.host.Wait(5f);
				Assert.True(run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_7"));
				run.host.Wait(5f);
				Assert.True(run.host.Tap(Menu + "ButtonDebug"));
				run.host.Wait(2f);

				// Reset wipes the save and quits: the run ends; the next start is a first boot again.
				Assert.True(run.host.Tap(Room + "Reset"));
				Assert.True((bool)run.host.Ended);
				// The server is started again before the next run, which is given its URL.
				run.host.server.Start();
				using (GameRun again = new GameRun(run.dataDirectory, serverUrl: (string)run.host.server.Url))
				{
					again.host.Wait(3f);
					// The opening picture story is back after three seconds, which marks a first
					// boot; LogIn then taps through it.
					Assert.True(again.Active("LayoutRoot/Layout_Kamishibai(Clone)/ClickTarget"));
					again.LogIn();
					// Zero gold shows the million granted above went with the reset.
					Assert.Equal(0L, again.Call("UserData", "GetGoldCount"));
				}
			}
		}

		[Fact]
		public void DebugOneTurnThatBeatsTheLastStagesBossStaysOnTheLastStage()
		{
			using (GameRun run = new GameRun(debug: true))
			{
				run.LogIn();
				// The test sets stage 6, the last stage, and enemy index 0 directly instead of
				// playing up to them.
				run.Call("UserData", "SetPlayingStageNumber", 6);
				run.Call("UserData", "SetPlayingEnemyNumber", 0);
				Assert.True(run.host.Tap("LayoutRoot/Layout_Farm/FrontUI/Debug/1Turn"));
				run.host.Wait(5f);
				Assert.True((bool)run.Call("UserData", "IsClearStage", 6));
				Assert.Equal(6, run.Call("UserData", "GetPlayingStageNumber"));
				// The enemy index moves on from 0 while the stage stays 6 and counts as cleared.
				Assert.NotEqual(0, run.Call("UserData", "GetPlayingEnemyNumber"));
			}
		}
	}
}
