/*
 * Chains server time sync and login behind the shared connecting and error views. ServerLogin
 * first syncs time if that has not been checked yet, then calls itself again. Each step stores
 * itself in GlobalLayoutController.serverErrorRetryAction, so the error view's retry repeats the
 * failed step with the same callback.
 */
using System;
using UnityEngine;
using PreviewLabs;
using static com.dornetro.unityLibraries.L2;

public class GlobalAction
{
	/// <summary>
	///  time をサーバーと同期させる
	/// </summary>
	static void ServerTimeSync (Action successAction)
	{
		if (LGS.Time.IsChecked)
		{
			successAction();
			return;
		}

		GlobalLayoutController.serverErrorRetryAction = () => { ServerTimeSync(successAction); };

		GlobalLayoutController.ViewConnecting ();
		LGS.Time.CheckServerTimeAsync ( 
			()=>{ GlobalLayoutController.HideConnecting (); successAction();},
			()=>{ GlobalLayoutController.ViewServerError (); }
		);
	}

	//サーバーログイン（タイム同期付き）
	public static void ServerLogin (Action successAction)
	{
		GlobalLayoutController.serverErrorRetryAction = () => { ServerLogin( successAction ); };

		if (!LGS.Time.IsChecked)
		{
			ServerTimeSync( () =>{ ServerLogin( successAction ); });
			return;
		}

		GlobalLayoutController.ViewConnecting ();
		UserData.ServerLogin(
			() => {GlobalLayoutController.HideConnecting (); successAction();},
			() => {GlobalLayoutController.ViewServerError ();},
			false
		);
	}
}
