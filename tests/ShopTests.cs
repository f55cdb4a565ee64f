using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class ShopTests
	{
		private readonly ITestOutputHelper output;
		public ShopTests(ITestOutputHelper output) { this.output = output; }

		static string Row(GameRun run, string image)
		{
			foreach (string line in ((string)run.host.Show()).Split('\n'))
			{
				int at = line.IndexOf("Layout_FarmShop/Scroll/ListParent/");
				if (at >= 0 && line.Contains("[" + image + "]")) return line.Substring(at).Split('/')[3];
			}
			return null;
		}

		[Fact]
		public void Scratch()
		{
			using (GameRun run = new GameRun())
			{
				run.LogIn();
				run.Call("UserData", "SetTutorialOff", true);
				run.Call("UserData", "SetBottomMenuOpen", true);
				run.Call("UserData", "UpGoldCount", 1000000L);
				run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_1");
				run.host.Wait(5f);
				output.WriteLine("tab6 " + run.host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_6"));
				run.host.Wait(3f);
				output.WriteLine("fs " + run.host.Tap("LayoutRoot/Layout_ShopTop/FarmShop"));
				run.host.Wait(1f);
				output.WriteLine("row " + run.host.Tap("LayoutRoot/Layout_FarmShop/Scroll/ListParent/List_1/Gold"));
				run.host.Wait(1f);
				output.WriteLine("buy " + run.host.Tap("LayoutRoot/Popup_FarmShop_BuyConfirm/Alpha/Contents/Gold/Button"));
				for (int i = 0; i < 10; i++) {
				run.host.Wait(0.1f);
				output.WriteLine(run.Active("LayoutRoot/Popup_FarmShop_BuyConfirm") + " " + run.host.Find("LayoutRoot/Popup_FarmShop_BuyConfirm/Alpha").transform.localScale);
				}
			}
		}
	}
}
