// L2.LGS.Time: the game's clock. It is set from the server's clock by CheckServerTimeAsync and runs
// on from there with the engine's UnityEngine.Time.realtimeSinceStartup. Until the first sync it
// runs from this device's clock. Dates are in Japan time (UTC+9), the day the game's own code
// counts with (the +32400 seconds in Layout_AddCharacter and the raid screens).
using System;

namespace com.dornetro.unityLibraries
{
	public static partial class L2
	{
		public static partial class LGS
		{
			public static class Time
			{
				const int japanOffsetSecond = 32400;

				static long baseUnixTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				static float baseRealtime = UnityEngine.Time.realtimeSinceStartup;

				/// <summary>True once the clock has been set from the server.</summary>
				public static bool IsChecked { get; private set; }

				/// <summary>Asks the server for its clock (unix seconds) and sets this clock from it.</summary>
				public static void CheckServerTimeAsync(Action successAction, Action failedAction)
				{
					APIRequestSimpleText("base_api/server_time.php", "{}", string.Empty, string.Empty, string.Empty, string.Empty, 2, 5f,
						text =>
						{
							long serverTime;
							if (!long.TryParse(text.Trim(), out serverTime))
							{
								failedAction();
								return;
							}
							baseUnixTime = serverTime;
							baseRealtime = UnityEngine.Time.realtimeSinceStartup;
							IsChecked = true;
							successAction();
						},
						failedAction);
				}

				public static int GetUnixTime()
				{
					return (int)(baseUnixTime + (long)Math.Floor(UnityEngine.Time.realtimeSinceStartup - baseRealtime));
				}

				/// <summary>The date and time now in Japan.</summary>
				public static DateTime GetDateTime()
				{
					return DateTime.SpecifyKind(DateTimeOffset.FromUnixTimeSeconds((long)GetUnixTime() + japanOffsetSecond).UtcDateTime, DateTimeKind.Unspecified);
				}

				/// <summary>Today in Japan as a number yyyymmdd, e.g. 20240131.</summary>
				public static int Ymd
				{
					get
					{
						DateTime now = GetDateTime();
						return now.Year * 10000 + now.Month * 100 + now.Day;
					}
				}
			}
		}
	}
}
