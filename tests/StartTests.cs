/*
 * Boots the game with fresh data, logs in to the farm and checks the new user's stage and girls,
 * then starts two more runs against the same server: one with new data gets a different user, and
 * one reusing the first run's data directory gets the same user.
 */
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstBootLogsInToTheFarmAndASecondStartIsTheSameUser()
		{
			using (GameRun first = new GameRun())
			{
				first.LogIn();
				Assert.Equal("FarmScene", first.Scene);
				Assert.True(first.Active("LayoutRoot/Layout_Farm"));
				string userId = (string)first.Get("UserData", "serverUserId");
				Assert.NotEqual("0", userId);
				Assert.Equal(1, first.Call("UserData", "GetPlayingStageNumber"));
				Assert.Equal("PrKyouka", first.Call("UserData", "GetGirlListId", 1));
				Assert.Equal(2, first.Call("UserData", "GetBattleMemberGirlListIndex", 2));
				first.host.Pause();
				// Without the first run's data directory, this run logs in as a different server
				// user.
				using (GameRun other = new GameRun(serverUrl: (string)first.host.server.Url))
				{
					other.LogIn();
					Assert.NotEqual(userId, other.Get("UserData", "serverUserId"));
				}
				// Passing the first run's data directory is what makes this login come back as the
				// same user.
				using (GameRun again = new GameRun(first.dataDirectory, serverUrl: (string)first.host.server.Url))
				{
					again.LogIn();
					Assert.Equal("FarmScene", again.Scene);
					Assert.Equal(userId, again.Get("UserData", "serverUserId"));
				}
			}
		}
	}
}
