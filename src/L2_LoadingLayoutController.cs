/*
 * Runs a scene change behind a loading screen. ChangeScene fades to black, starts an async load
 * under a Pro license, and shows this object. Update waits forceWait seconds, loads synchronously
 * without Pro, and marks the change done a couple of frames later. Progress then follows the next
 * scene's step initialization.
 */
using UnityEngine;
using com.dornetro.unityLibraries;


public class L2_LoadingLayoutController : MonoBehaviour
{
	private GameObject GO;

	private AsyncOperation async;

	public float ChangeSceneProgress{
		get{
			if(Application.HasProLicense())
			{
				return async != null ? async.progress : 0;
			}else{
				// Without Pro the load is synchronous, so progress jumps from 0 to 1.
				return _sceneChanged ? 1 : 0;
			}
		}
	}

	protected bool sceneChanged{
		get{
			if(Application.HasProLicense())
			{
				return async != null ? async.isDone : false;
			}else{
				return _sceneChanged;
			}
		}
	}

	bool enableWait;//waitを有効にするかどうか
	float sceneChangeWait;//waitの残り時間
	float forceWait = 0.5f;//シーンを切り替える準備をする前にかかる時間
	protected string targetSceneName;//次に切り替えるシーン

	private bool _sceneChanged;
	private bool trySceneChanged;
	private int sceneChangedWaitStep;
	/// <summary>
	/// Frames counted down after the load call before _sceneChanged turns true.
	/// </summary>
	private int sceneChangedWaitStepBase = 2;

	public virtual void OnActive(){}
	public virtual void Loop(){}

	protected float GetStepInitializePercentage()
	{
		if(!sceneChanged)return 0;
		return L2_LayoutController.GetStepInitializePercentage();
	}



	public void ChangeScene(string setTargetSceneName)
	{
		if(GO == null)GO = this.gameObject;

		async = null;
		targetSceneName = setTargetSceneName;
		sceneChangeWait = forceWait;
		trySceneChanged = false;
		_sceneChanged = false;
		enableWait = true;

		L2.Control.BlackIn();

		if(Application.HasProLicense())
		{
			async = Application.LoadLevelAsync(targetSceneName);
		}

		OnActive();
		GO.SetActive(true);
	}



	void Update()
	{
		Loop();

		//シーンの切り替えが終わったら
		if(trySceneChanged && !_sceneChanged)
		{
			sceneChangedWaitStep --;
			if(sceneChangedWaitStep <= 0)
			{
				_sceneChanged = true;
			}
		}

		if(!enableWait)return;

		sceneChangeWait -= Time.deltaTime;
		if(sceneChangeWait > 0)return;

		enableWait = false;

		if(Application.HasProLicense())
		{
		}else{
			Application.LoadLevel(targetSceneName);
		}

		trySceneChanged = true;
		sceneChangedWaitStep = sceneChangedWaitStepBase;
	}


	/// <summary>
	/// Hides this screen while the black overlay covers it, then fades back in.
	/// </summary>
	public void DisableWithBlackOut()
	{
		L2.Control.blackOutController.SetBlackOut(()=>{
			this.gameObject.SetActive(false);
			L2.Control.BlackIn();});
	}
}
