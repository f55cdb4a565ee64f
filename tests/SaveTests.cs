/*
 * Checks that UserData.UpGoldCount clamps gold: adding 200,000,000 leaves 99,999,999, then
 * subtracting 100,000,000 gives −1, clamped to 0.
 */
using Xunit;

namespace Game.Tests
{
	public class SaveTests
	{
		[Fact]
		public void GoldIsClampedToItsRange()
		{
			using (GameRun run = new GameRun())
			{
				run.Call("UserData", "UpGoldCount", 200000000L);
				Assert.Equal(99999999L, run.Call("UserData", "GetGoldCount"));
				run.Call("UserData", "UpGoldCount", -100000000L);
				Assert.Equal(0L, run.Call("UserData", "GetGoldCount"));
			}
		}
	}
}
