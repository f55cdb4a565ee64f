// Stand-in for the L2 library's host parts that show the launch-time rectangle ad and the store
// review prompt: they show nothing and log that they were asked.
namespace com.dornetro.unityLibraries
{
	public static partial class L2
	{
		public static class AppStartTimeRectangleAd
		{
			public static void Display(bool force)
			{
				UnityEngine.Debug.Log("L2.AppStartTimeRectangleAd.Display(" + force + ")");
			}
		}

		public static class FiveStarReview
		{
			public static void Display(bool force)
			{
				UnityEngine.Debug.Log("L2.FiveStarReview.Display(" + force + ")");
			}
		}
	}
}
