using Xunit;

namespace Game.Tests
{
	public class SaveTests
	{
		[Fact]
		public void GoldIsClampedAndSurvivesAFlushAndAFreshLoad()
		{
			string data;
			using (GameRun run = new GameRun(start: false))
			{
				data = run.dataDirectory;
				run.host.Start();
				run.Call("UserData", "UpGoldCount", 200000000L);
				Assert.Equal(99999999L, run.Call("UserData", "GetGoldCount"));
				run.Call("UserData", "UpGoldCount", -100000000L);
				Assert.Equal(0L, run.Call("UserData", "GetGoldCount"));
				run.Call("UserData", "UpGoldCount", 1234L);
				run.Call("PreviewLabs.PlayerPrefs", "Flush");
			}
			using (GameRun run = new GameRun(data))
			{
				Assert.Equal(1234L, run.Call("UserData", "GetGoldCount"));
			}
		}
	}
}
