/*
 * Runs per-scene startup as a state machine that advances one step per frame. Start performs the
 * global setup the first time and refreshes statics. Update then clears memory, initializes
 * layouts, runs queued layout steps one per frame, shows the target or first layout, and shows
 * first-scene extras. Finally the object destroys itself.
 */
using UnityEngine;
using com.dornetro.unityLibraries;

public class L2_Initializer : MonoBehaviour
{
	
	public static string gameFirstSceneName = string.Empty;

	private static bool isGlobalInitialized;
	/// <summary>
	/// Stays false until step 5, so layouts hidden during setup don't run OnLeaveLayout from their
	/// OnDisable.
	/// </summary>
	public static bool onChangeActiveActionReady;

	public virtual void GlobalInitialize(){}

	void Start()
	{
		onChangeActiveActionReady = false;

		if(!isGlobalInitialized)
		{
			GlobalInitialize();
			L2.Debug.LogWindowInitialize();
			isGlobalInitialized = true;
		}
		L2.RefreshAllL2Statics();

		UpdateStepCount = 1;
	}

	private int UpdateStepCount;

	void Update()
	{
		if(UpdateStepCount > 99)
		{
			Destroy(this.gameObject);
		}

		// Each case increments the counter, so consecutive steps run on consecutive frames. Step 6
		// jumps to 100, and the check above destroys this object on the next frame.
		switch(UpdateStepCount)
		{
			case 1:
				System.GC.Collect();
				PreviewLabs.PlayerPrefs.Flush();
				Resources.UnloadUnusedAssets();

				UpdateStepCount ++;
				break;
			case 2:
				dornetroUnityPlugin3.setStageSizeFitBaseSize(L2_LayoutRoot.lyaoutRootObject);
				L2_LayoutController.AllLayoutInitialize();

				UpdateStepCount ++;
				break;
			case 3:
				if(L2_LayoutController.isStepInitializeDone)
				{
					UpdateStepCount ++;
				}else{
					L2_LayoutController.StepInitialize();
				}
				break;
			case 4:
				if(Application.loadedLevelName != "BootScene" && Application.loadedLevelName != "LoadingScene" && L2.Control.targetLayoutName != string.Empty)
				{
					L2_LayoutController.ChangeLayout(L2.Control.targetLayoutName);
				}else{
					L2_LayoutController.ViewFirstLayout();
				}

				UpdateStepCount ++;
				break;
			case 5:
				if(!isFirstMostFrontContents_displayed && Application.loadedLevelName == gameFirstSceneName)
				{
					L2.AppStartTimeRectangleAd.Display(false);
					L2.FiveStarReview.Display(false);
					isFirstMostFrontContents_displayed = true;
				}

				onChangeActiveActionReady = true;

				if(Application.loadedLevelName == "BootScene")
				{
					L2.Control.BlackIn();
				}else{
					L2.loadingLayoutController.DisableWithBlackOut();
				}
				UpdateStepCount ++;
				break;
			case 6:
				UpdateStepCount = 100;
				break;
		}
	}

	/// <summary>
	/// Static, so it survives scene loads: the start ad and review prompt show once until
	/// ReInitialize clears it.
	/// </summary>
	static bool isFirstMostFrontContents_displayed;

	public static void ReInitialize()
	{
		isFirstMostFrontContents_displayed = false;
	}

}
