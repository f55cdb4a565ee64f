/*
 * Runs blocking server requests on background threads, one at a time, and hands their results back
 * to Unity's main thread. SetThread only queues an unstarted thread, and Update starts the head of
 * that queue. The thread pushes a success or error callback into a locked list and raises
 * isThreadFinished. On later frames Update runs the queued log lines and callbacks on the main
 * thread, then drops the finished head thread so the next one can start.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using UnityEngine;

using com.dornetro.unityLibraries;

// サーバー接続部はスレッドに投げる
// スレッド実行結果はコールバック呼び出し

// スレッドからコンポーネント操作をしては行けないのでsetStringで表示用文字列を渡して表示する


/// <summary>
/// UnityLibrary2 MonoBehaviour
/// </summary>
public class L2_WWW : MonoBehaviour {
	public class SuccessActionSetting {
		public Action<string> successAction;
		public string result;
	}
	public class ErrorActionSetting {
		public Action errorAction;
	}

	#region Local Parameter
	private bool isThreadFinished = false;
	private List<string> setDebugLog = new List<string>();
	private List<string> setDebugLog_copy;
	private List<SuccessActionSetting> successActions = new List<SuccessActionSetting>();
	private List<SuccessActionSetting> successActions_copy;
	private List<ErrorActionSetting> errorActions = new List<ErrorActionSetting>();
	private List<ErrorActionSetting> errorActions_copy;
	private List<Thread> threads = new List<Thread>();
	#endregion

	#region public Method
	/// <summary>
	/// Use this for initialization.
	/// </summary>
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		// Taking a snapshot under the lock lets worker threads keep adding entries meanwhile.
		// Removing by reference leaves anything added during the loop for the next frame.
		lock (setDebugLog) {
			setDebugLog_copy = new List<string>(setDebugLog);
		}
		for (int i = 0; i < setDebugLog_copy.Count; i++) {
			L2.Debug.Log(setDebugLog_copy[i]);
			lock (setDebugLog) {
				setDebugLog.Remove(setDebugLog_copy[i]);
			}
		}
		
		lock (successActions) {
			successActions_copy = new List<SuccessActionSetting>(successActions);
		}
		for (int i = 0; i < successActions_copy.Count; i++) {
			// Callbacks run outside the lock on the main thread. If one throws, Update exits and
			// the later entries stay queued.
			successActions_copy[i].successAction(successActions_copy[i].result);
			lock (successActions) {
				successActions.Remove(successActions_copy[i]);
			}
		}
		
		lock (errorActions) {
			errorActions_copy = new List<ErrorActionSetting>(errorActions);
		}
		for (int i = 0; i < errorActions_copy.Count; i++) {
			errorActions_copy[i].errorAction();
			lock (errorActions) {
				errorActions.Remove(errorActions_copy[i]);
			}
		}
		
		// スレッドの削除処理
		if (threads.Count > 0) {
			// Example: with threads A and B queued, one frame starts A. After A's body sets the
			// flag, a later frame removes A, and the frame after that starts B.
			if (isThreadFinished) {
				threads.Remove(threads[0]);
				isThreadFinished = false;
			} else {
				if (!threads[0].IsAlive) {
					threads[0].Start();
				}
			}
		}
	}
	
	/// <summary>
	/// Sets an action hitting serversideggf.
	/// </summary>
	/// <param name="url">url.</param>
	/// <param name="totalRetryCount">total retry count.</param>
	/// <param name="timeoutSecond">timeout second.</param>
	/// <param name="successAction">成功時の処理</param>
	/// <param name="errorAction">失敗時の処理</param>
	public void SetThread(string url, int totalRetryCount, float timeoutSecond, Action<string> successAction, Action errorAction) {
		// The thread is only created here, and Update starts it once it reaches the front of the
		// list. Any exception from the request goes to the error callback.
		threads.Add(new Thread(new ThreadStart(()=>{
			try {
				string result = L2.WWW.GetServerResponce(url, timeoutSecond, true, totalRetryCount, 0);
				SetSuccessAction(successAction, result);
			} catch (Exception) {
				SetErrorAction(errorAction);
			}
			isThreadFinished = true;
		})));
	}

	/// <summary>
	/// Sets debug log.
	/// </summary>
	/// <param name="setString">Set string.</param>
	public void SetDebugLog(string setString) {
		lock (setDebugLog) {
			setDebugLog.Add(setString);
		}
	}
	#endregion

	#region private Method
	/// <summary>
	/// Sets the success action.
	/// </summary>
	/// <param name="setAction">設定したいaction</param>
	/// <param name="setResult">サーバーから帰ってきた文字列</param>
	public void SetSuccessAction(Action<string> setAction, string setResult) {
		lock (successActions) {
			successActions.Add(new SuccessActionSetting { successAction = setAction, result = setResult });
		}
	}

	/// <summary>
	/// Sets the error action.
	/// </summary>
	/// <param name="setAction">設定したいaction</param>
	public void SetErrorAction(Action setAction) {
		lock (errorActions) {
			errorActions.Add(new ErrorActionSetting{ errorAction = setAction });
		}
	}

	public void AllClearAsyncTasks() {
		// Only threads[0] can have been started, so aborting it and replacing the list discards
		// every pending request. Resetting the flag keeps a stale value from removing the next
		// queued thread before it starts.
		if (threads.Count == 0) { return; }
		if (threads[0].IsAlive) {
			threads[0].Abort();
		}
		threads = new List<Thread>();
		isThreadFinished = false;
	}
	#endregion
}
