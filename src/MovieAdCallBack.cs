/*
 * Shows or hides a child Button according to video reward ad status callbacks. Awake finds the
 * button, and MovieRewardCallback turns the status in the list's first element into an enum. The
 * button is enabled only when preparation finishes; preparation start, preparation errors, and
 * play start and finish all disable it.
 */
using System.Collections;
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using Debug = com.dornetro.unityLibraries.L2.Debug;


public class MovieAdCallBack : MonoBehaviour
{
	GameObject buttonGO;

	private void Awake()
	{
		// Transform.Find returns null for a missing child, which would make .gameObject throw.
		buttonGO = this.transform.Find("Button").gameObject;
	}

	private void MovieRewardCallback(System.Collections.ArrayList vars)
	{
		// The first element must be a boxed int; any other type throws on this cast.
		int statusInt = (int)vars[0];
		AdfurikunMovieRewardUtility.ADF_MovieStatus state = (AdfurikunMovieRewardUtility.ADF_MovieStatus)statusInt;
		switch (state)
		{
			//--------ここから動画準備処理

			case AdfurikunMovieRewardUtility.ADF_MovieStatus.NONE:
				Debug.Log("動画広告　準備開始");
				buttonGO.SetActive(false);
				break;

			case AdfurikunMovieRewardUtility.ADF_MovieStatus.PREPARE_FINISH:
				// 動画準備成功
				Debug.Log("動画広告　準備完了");
				buttonGO.SetActive(true);
				break;

			case AdfurikunMovieRewardUtility.ADF_MovieStatus.PREPARE_ERROR:
				// 動画準備失敗
				Debug.Log("動画広告　準備失敗");
				buttonGO.SetActive(false);
				break;

			//--------ここから再生したらやる処理

			case AdfurikunMovieRewardUtility.ADF_MovieStatus.PLAY_START:
				Debug.Log("動画広告　再生開始");
				buttonGO.SetActive(false);
				break;

			case AdfurikunMovieRewardUtility.ADF_MovieStatus.PLAY_FINISH:
				// 動画再生成功
				Debug.Log("動画広告　再生完了");
				buttonGO.SetActive(false);
				break;

			case AdfurikunMovieRewardUtility.ADF_MovieStatus.PLAY_ERROR:
				// 動画再生失敗
				Debug.Log("動画広告　再生失敗");
				// A playback error leaves the button as it was.
				break;

			default:
				Debug.Log("動画広告　default");
				break;
		}
	}

	private void Update()
	{
	}


}
