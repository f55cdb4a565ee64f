// Stand-in for the ad plugins (Adfurikun movie rewards, AdSetting's icon ads): they show nothing
// and log that they were asked.
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	public enum ADF_MovieStatus
	{
		NONE,
		PREPARE_FINISH,
		PREPARE_ERROR,
		PLAY_START,
		PLAY_FINISH,
		PLAY_ERROR,
	}
}

public static class AdSetting
{
	public static void Initialize()
	{
		Debug.Log("AdSetting.Initialize");
	}

	public static void ShowIMobileIconAd()
	{
		Debug.Log("AdSetting.ShowIMobileIconAd");
	}

	public static void HideIMobileIconAd()
	{
		Debug.Log("AdSetting.HideIMobileIconAd");
	}
}
