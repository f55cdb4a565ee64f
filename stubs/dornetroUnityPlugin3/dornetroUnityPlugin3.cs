// Stand-in for the native device plugin dornetroUnityPlugin3: the game's base stage size, this
// device's screen (the base size, so the stage scale is 1), the app version of this build, the
// cheat-device check (this device is not one) and the reward-ad calls, which are logged.
using UnityEngine;

public class dornetroUnityPlugin3
{
	public static float BASE_WIDTH = 1120;
	public static float BASE_HEIGHT = 720;
	/// <summary>How much the base-size stage is scaled to fit the screen.</summary>
	public static float screenScale = 1;

	static int screenWidth = 1120;
	static int screenHeight = 720;

	/// <summary>Reads this device's screen, the base size, and works out the stage scale.</summary>
	public static void Initialize()
	{
		screenWidth = (int)BASE_WIDTH;
		screenHeight = (int)BASE_HEIGHT;
		screenScale = Mathf.Min(screenWidth / BASE_WIDTH, screenHeight / BASE_HEIGHT);
	}

	public static int getScreenWidth()
	{
		return screenWidth;
	}

	public static int getScreenHeight()
	{
		return screenHeight;
	}

	/// <summary>Scales the stage root so that the base-size stage fits the screen.</summary>
	public static void setStageSizeFitBaseSize(GameObject stage)
	{
		stage.transform.localScale = new Vector3(screenScale, screenScale, 1);
	}

	/// <summary>The version of this build, compared with the server's minimum version.</summary>
	public static string GetAppVersion()
	{
		return "1.0";
	}

	public static bool IsCheatDevice()
	{
		return false;
	}

	public static void GreeAdsRewardInitialize(string siteId, string siteKey, bool isDebug)
	{
		Debug.Log("dornetroUnityPlugin3.GreeAdsRewardInitialize");
	}

	public static void GreeAdsRewardSendAction(string campaignId, string action, string urlScheme, string userId)
	{
		Debug.Log("dornetroUnityPlugin3.GreeAdsRewardSendAction " + action);
	}
}
