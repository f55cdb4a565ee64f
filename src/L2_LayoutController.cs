/*
 * Base class for screen layouts. Each instance registers itself by GameObject and by name in
 * static tables on Start. Static methods then initialize every registered layout, run queued step
 * initializers, and switch the visible layout. Enabling goes through SetEnable, which calls
 * OnActiveLayout and unlocks Loop. Instances also cache child lookups by name and run long-press
 * sequences timed from a per-step wait table.
 */
using UnityEngine;
using System.Collections.Generic;
using com.dornetro.unityLibraries;

public class L2_LayoutController : L2_MonoBehaviour
{
	private bool _initialized;
	public bool initialized{ get{ return _initialized; }}

	/// <summary>
	/// Set only by SetEnable; until then Update skips Loop and long-tap handling even after
	/// initialization.
	/// </summary>
	private bool isDoneOnActiveLayout;

	/// <summary>
	/// ResetForSceneChange clears this, so the first layout to Start in the next scene replaces
	/// both registries rather than adding to the previous scene's entries.
	/// </summary>
	private static bool staticInitialized = false;
	private static Dictionary<GameObject,L2_LayoutController> staticLayouts = new Dictionary<GameObject, L2_LayoutController>();
	private static Dictionary<string,L2_LayoutController> staticLayoutNames = new Dictionary<string, L2_LayoutController>();
	/// <summary>
	/// Consumed front first by StepInitialize, one action per call. Its length at the end of
	/// AllLayoutInitialize becomes the total used for progress.
	/// </summary>
	public static List<System.Action> stepInitialize = new List<System.Action>();
	private static bool isAllLayoutInitializeDone = false;
	public static bool isStepInitializeDone = false;
	private static int _stepInitializeCount = 0;
	
	private GameObject GO;
	private Transform TF;

	protected bool isFirstLayout;
	protected bool alwaysActive;


	private static void StaticInitialize()
	{
		if(staticInitialized)return;

		staticLayouts = new Dictionary<GameObject, L2_LayoutController>();
		staticLayoutNames = new Dictionary<string, L2_LayoutController>();

		staticInitialized = true;
	}


	/// <summary>
	/// Indexer assignment overwrites, so two layouts sharing a GameObject name leave only the later
	/// one reachable through GetLayout, while both stay in staticLayouts.
	/// </summary>
	private static void AddLayout(GameObject setLayout,L2_LayoutController setController)
	{
		staticLayouts[setLayout] = setController;
		staticLayoutNames[setLayout.name] = setController;
	}


	/// <summary>
	/// Marks each layout initialized even if its Initialize threw (the error is logged and the
	/// editor paused), then deactivates it. Only layouts whose Start already ran are in the table.
	/// </summary>
	public static void AllLayoutInitialize()
	{
		isStepInitializeDone = false;

		foreach(KeyValuePair<GameObject,L2_LayoutController> item in staticLayouts)
		{
			try{
				item.Value.Initialize();
			}catch(System.Exception e){
				L2.Debug.LogError("エラーが発生しました。以下のエラー内容を確認してください。\n" + e);
				Debug.Break();
			}
			item.Value._initialized = true;

			item.Key.SetActive(false);
		}

		// Taken after every Initialize ran, so actions queued inside Initialize count toward the
		// total.
		_stepInitializeCount = stepInitialize.Count;
		if(_stepInitializeCount == 0)isStepInitializeDone = true;
		isAllLayoutInitializeDone = true;
	}


	public static int stepInitializeCount{ get{ return _stepInitializeCount; }}


	/// <summary>
	/// Needs a non-empty queue; the initializer calls it only while isStepInitializeDone is false.
	/// </summary>
	public static void StepInitialize()
	{
		stepInitialize[0].Invoke();
		stepInitialize.Remove(stepInitialize[0]);

		if(stepInitialize.Count == 0)isStepInitializeDone = true;
	}


	/// <summary>
	/// Example: a total of 4 with 1 action left gives (4 - 1) / 4 = 0.75. Returns 0 before
	/// AllLayoutInitialize and 1 when nothing was queued.
	/// </summary>
	public static float GetStepInitializePercentage()
	{
		if(!isAllLayoutInitializeDone)return 0;
		if(_stepInitializeCount == 0)return 1;
		return (float)(_stepInitializeCount - stepInitialize.Count) / (float)_stepInitializeCount;
	}


	public static int GetStepInitializeFinishCount()
	{
		return _stepInitializeCount - stepInitialize.Count;
	}


	private static bool firstLayoutCheck = false;
	/// <summary>
	/// Enables every always-active layout plus the first isFirstLayout layout met while iterating;
	/// extra flagged layouts, or none, produce a warning.
	/// </summary>
	public static void ViewFirstLayout()
	{
		firstLayoutCheck = false;

		foreach(KeyValuePair<GameObject,L2_LayoutController> item in staticLayouts)
		{
			if(item.Key == null)continue;

			if(item.Value.alwaysActive)continue;
			item.Key.SetActive(false);
		}

		foreach(KeyValuePair<GameObject,L2_LayoutController> item in staticLayouts)
		{
			if(item.Value.alwaysActive)
			{
				item.Value.SetEnable();
			}else{
				if(item.Value.isFirstLayout)
				{
					if(firstLayoutCheck)
					{
						L2.Debug.LogWarning("FirstLayoutに設定されているレイアウトが複数存在します");
					}else{
						item.Value.SetEnable();
						firstLayoutCheck = true;
					}
				}
			}
		}

		if(!firstLayoutCheck)L2.Debug.LogWarning("FirstLayoutに設定されているレイアウトが存在しません");
	}


	private static bool changeLayoutCheck = false;

	public static void ChangeLayout(string targetLayoutName)
	{
		changeLayoutCheck = false;

		foreach(KeyValuePair<GameObject,L2_LayoutController> item in staticLayouts)
		{
			if(item.Key == null)continue;

			if(item.Value.alwaysActive)continue;
			item.Key.SetActive(false);
		}

		// A null or empty name falls back to the first layout after hiding.
		if(targetLayoutName == string.Empty || targetLayoutName == null)
		{
			ViewFirstLayout();
			return;
		}

		foreach(KeyValuePair<GameObject,L2_LayoutController> item in staticLayouts)
		{
			if(item.Key == null)continue;

			// Always-active layouts are re-enabled only when inactive, so their OnActiveLayout
			// isn't rerun on every switch.
			if(item.Value.alwaysActive && !item.Key.activeSelf)
			{
				item.Value.SetEnable();
				continue;
			}

			if(item.Key.name == targetLayoutName)
			{
				if(changeLayoutCheck)
				{
					L2.Debug.LogWarning("レイアウト名: " + targetLayoutName + " が複数存在します");
				}else{
					item.Value.SetEnable();
					changeLayoutCheck = true;
				}
			}
		}

		if(!changeLayoutCheck)L2.Debug.LogWarning("レイアウト名: " + targetLayoutName + " が存在しません");
	}


	/// <summary>
	/// The next layout Start rebuilds the registries, and progress reads 0 until
	/// AllLayoutInitialize runs again.
	/// </summary>
	public static void ResetForSceneChange()
	{
		staticInitialized = false;
		isAllLayoutInitializeDone = false;
		stepInitialize = new List<System.Action>();
	}



	/// <summary>
	/// Looks up the GameObject name recorded at Start; unknown names log a line and return null.
	/// </summary>
	public static L2_LayoutController GetLayout(string targetLayoutName)
	{
		if(!staticLayoutNames.ContainsKey(targetLayoutName))
		{
			L2.Debug.Log("L2_LayoutController レイアウト「" + targetLayoutName + "」は存在しません！");
			return null;
		}
		return staticLayoutNames[targetLayoutName];
	}



	public void Start()
	{
		_initialized = false;

		GO = this.gameObject;
		TF = this.transform;

		StaticInitialize();
		
		AddLayout(this.gameObject,this);
	}


	public GameObject FindGameObject()
	{
		return GO;
	}

	public Transform FindTransform()
	{
		return TF;
	}


	public virtual void Initialize()
	{
	}

	public void Update()
	{
		if(!_initialized)return;
		if(!isDoneOnActiveLayout)return;

		Loop();

		LongTapLoop();
	}


	public virtual void Loop(){}
	public virtual void OnActiveLayout(){}
	public virtual void OnLeaveLayout(){}


	/// <summary>
	/// Fires on any deactivation, including SetDisable and layout switches, but only after the
	/// initializer's final setup step.
	/// </summary>
	public void OnDisable()
	{
		if(!L2_Initializer.onChangeActiveActionReady)return;

		OnLeaveLayout();
	}

	/// <summary>
	/// Keys go to TF.Find, so a name may be a child path relative to this layout.
	/// </summary>
	private Dictionary<string,GameObject> GO_cache = new Dictionary<string, GameObject>();
	private Dictionary<string,Transform> Transform_cache = new Dictionary<string, Transform>();
	private Dictionary<string,UISprite> UISprite_chace = new Dictionary<string, UISprite>();
	private Dictionary<string,UILabel> UILabel_chace = new Dictionary<string, UILabel>();
	private Dictionary<string,UIButton> UIButton_chace = new Dictionary<string, UIButton>();

	public void SetEnable()
	{
		GO.SetActive(true);
		OnActiveLayout();
		isDoneOnActiveLayout = true;
	}

	public void SetDisable()
	{
		GO.SetActive(false);
	}

	/// <summary>
	/// The name must resolve to a child, because Cache stores nothing when TF.Find fails and the
	/// read below needs the entry.
	/// </summary>
	public GameObject Find(string name)
	{
		if(!GO_cache.ContainsKey(name))Cache(name);
		return GO_cache[name];
	}

	public void Show(string name)
	{
		if(!GO_cache.ContainsKey(name))Cache(name);
		GO_cache[name].SetActive(true);
	}

	public void Hide(string name)
	{
		if(!GO_cache.ContainsKey(name))Cache(name);
		GO_cache[name].SetActive(false);
	}

	private void Cache(string name)
	{
		TF_Check = TF.Find(name);
		if(TF_Check == null)return;

		GO_cache[name] = TF_Check.gameObject;
	}

	private Transform TF_Check;
	private Transform __TF;

	/// <summary>
	/// Only hits are cached, so an absent name is searched again on every call.
	/// </summary>
	public Transform FindTransform(string name)
	{
		if(Transform_cache.ContainsKey(name))return Transform_cache[name];

		TF_Check = TF.Find(name);
		if(TF_Check == null)return null;

		Transform_cache[name] = TF_Check.transform;
		return Transform_cache[name];
	}

	private UISprite US;
	private UILabel UL;
	private UIButton UB;

	/// <summary>
	/// A child lacking the component logs a warning and returns null. FindUILabel and FindUIButton
	/// follow the same pattern.
	/// </summary>
	public UISprite FindUISprite(string name)
	{
		if(UISprite_chace.ContainsKey(name))return UISprite_chace[name];
		
		TF_Check = TF.Find(name);
		if(TF_Check == null)return null;
		
		US = TF_Check.GetComponent<UISprite>();
		if(US == null)
		{
			Debug.LogWarning("FindUISprite " + name + "にUISpriteが見つかりません");
			return null;
		}
		
		UISprite_chace[name] = US;
		return UISprite_chace[name];
	}

	public UILabel FindUILabel(string name)
	{
		if(UILabel_chace.ContainsKey(name))return UILabel_chace[name];
		
		TF_Check = TF.Find(name);
		if(TF_Check == null)return null;
		
		UL = TF_Check.GetComponent<UILabel>();
		if(UL == null)
		{
			Debug.LogWarning("FindUILabel " + name + "にUILabelが見つかりません");
			return null;
		}
		
		UILabel_chace[name] = UL;
		return UILabel_chace[name];
	}

	public UIButton FindUIButton(string name)
	{
		if(UIButton_chace.ContainsKey(name))return UIButton_chace[name];
		
		TF_Check = TF.Find(name);
		if(TF_Check == null)return null;
		
		UB = TF_Check.GetComponent<UIButton>();
		if(UB == null)
		{
			Debug.LogWarning("FindUIButton " + name + "にUIButtonが見つかりません");
			return null;
		}
		
		UIButton_chace[name] = UB;
		return UIButton_chace[name];
	}


	/// <summary>
	/// Off the target platform the object is moved to y 3000 and deactivated; on it, nothing
	/// changes.
	/// </summary>
	protected void MonoPlatFormObject(L2.PlatformMode targetPlatform,GameObject obj)
	{
		if(L2.platformMode != targetPlatform)
		{
			obj.transform.localPosition = new Vector3(0,3000,0);
			obj.SetActive(false);
		}
	}

	
	/// <summary>
	/// Ids grow by one per press. longTapping permits one press at a time across the whole layout.
	/// </summary>
	private bool longTapping;
	private int longTapIdIncrement;
	private Dictionary<int,bool> longTapEnambe = new Dictionary<int, bool>();
	private Dictionary<int,int> longTapStep = new Dictionary<int, int>();
	private Dictionary<int,float> longTapWait = new Dictionary<int, float>();
	private Dictionary<int,float> longTapBeforWait = new Dictionary<int, float>();
	private Dictionary<int,Dictionary<int,float>> longTapWaitTimeSetting = new Dictionary<int, Dictionary<int, float>>();
	private Dictionary<int,System.Action<int,int,float,float>> longTapRunningAction = new Dictionary<int, System.Action<int,int,float,float>>();
	//longTapId:int longTapStep:int passageTime:float matchPassingTime:float
	private Dictionary<int,System.Action> longTapFinishAction = new Dictionary<int, System.Action>();

	private Dictionary<int,float> longTapStartTime = new Dictionary<int, float>();		//指定したidのロングタップを始めた時刻
	private Dictionary<int,float> longTapBeforStepTime = new Dictionary<int, float>();	//指定したidのロングタップの前のステップを実行した時刻

	/// <summary>
	/// Step 1 waits waitTimeSecond[1], or 0.5 s if that entry is absent, and each later step reuses
	/// the previous wait when its entry is missing. Example: {1:0.5, 3:0.1} fires runningAction at
	/// about 0.5 s, 1.0 s, 1.1 s, then every 0.1 s. Release ends the current id and calls
	/// onReleaseAction.
	/// </summary>
	protected void SetLongTapEvent(GameObject targetObject,System.Action onPressAction = null,Dictionary<int,float> waitTimeSecond = null,System.Action<int,int,float,float> runningAction = null,System.Action onReleaseAction = null)
	{
		L2.ClickEvent.SetOnPressEvent(targetObject,()=>
		                           {
			if(longTapping)return;
			longTapping = true;

			longTapIdIncrement ++;
			longTapEnambe[longTapIdIncrement] = true;
			longTapStep[longTapIdIncrement] = 1;
			longTapWaitTimeSetting[longTapIdIncrement] = waitTimeSecond;
			longTapBeforWait[longTapIdIncrement] = 0.5f;
			longTapRunningAction[longTapIdIncrement] = runningAction;

			longTapStartTime[longTapIdIncrement] = Time.time;
			longTapFinishAction[longTapIdIncrement] = onReleaseAction;
			longTapBeforStepTime[longTapIdIncrement] = Time.time;

			SetNextLongTapWait(longTapIdIncrement);

			if(onPressAction != null)	onPressAction();
			});

		L2.ClickEvent.SetOnReleaseEvent(targetObject,()=>
		                             {
			longTapping = false;

			// Skips a release with no active press or one already ended by LongTapForceFinish.
			if(!longTapEnambe.ContainsKey(longTapIdIncrement))return;
			if(!longTapEnambe[longTapIdIncrement])return;

			longTapEnambe[longTapIdIncrement] = false;

			if(longTapFinishAction[longTapIdIncrement] != null)longTapFinishAction[longTapIdIncrement]();
			});
	}


	private void SetNextLongTapWait(int longTapId)
	{
		if(longTapWaitTimeSetting[longTapId] != null && longTapWaitTimeSetting[longTapId].ContainsKey(longTapStep[longTapId]))
		{
			longTapWait[longTapId] = longTapWaitTimeSetting[longTapId][longTapStep[longTapId]];
			longTapBeforWait[longTapIdIncrement] = longTapWaitTimeSetting[longTapId][longTapStep[longTapId]];
		}else{
			longTapWait[longTapId] = longTapBeforWait[longTapIdIncrement];
		}
	}


	private List<int> longTapEnambe_temp;
	private void LongTapLoop()
	{
		// Iterates over a copy of the keys because ended ids are removed from longTapEnambe inside
		// the loop.
		longTapEnambe_temp = new List<int>(longTapEnambe.Keys);
		
		foreach(int longTapId in longTapEnambe_temp)
		{
			if(!longTapEnambe[longTapId])
			{
				longTapEnambe.Remove(longTapId);
				longTapStep.Remove(longTapId);
				longTapWait.Remove(longTapId);
				longTapBeforWait.Remove(longTapId);
				longTapWaitTimeSetting.Remove(longTapId);
				continue;
			}

			longTapWait[longTapId] -= Time.deltaTime;
			if(longTapWait[longTapId] > 0)continue;

			// Arguments: id, current step, seconds since press, seconds since the previous step
			// (or since the press for step 1).
			if(longTapRunningAction[longTapId] != null)longTapRunningAction[longTapId](longTapId,longTapStep[longTapId],Time.time - longTapStartTime[longTapId],Time.time - longTapBeforStepTime[longTapId]);
			longTapBeforStepTime[longTapId] = Time.time;
			longTapStep[longTapId] += 1;
			SetNextLongTapWait(longTapId);
		}
	}

	protected void LongTapForceFinish(int longTapId)
	{
		// The next LongTapLoop purges the disabled id.
		longTapEnambe[longTapId] = false;
		if(longTapFinishAction[longTapIdIncrement] != null)longTapFinishAction[longTapIdIncrement]();
	}
}
