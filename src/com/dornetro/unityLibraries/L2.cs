using System;

using UnityEngine;

namespace com.dornetro.unityLibraries {

	#region Public Class
	/// <summary>
	/// UnityLibrary2. The library is one static class: its parts are the nested classes in the
	/// L2.*.cs files beside this one.
	/// </summary>
	public static partial class L2 {

		#region Enum
		public enum PlatformMode {
			Android,
			iOS,
		}
		#endregion

		#region Public Parameter
		public static PlatformMode platformMode = PlatformMode.Android;
		/// <summary>
		/// The font the game's labels share; Initializer sets it.
		/// </summary>
		public static UIFont L2_Font;
		/// <summary>
		/// The loading overlay. It lives under the "L2" root object, which DontDestroyOnLoad keeps
		/// through scene loads, so the overlay that starts a scene change is still there to count
		/// the frames after the load and to be hidden by the next scene's initializer.
		/// </summary>
		public static L2_LoadingLayoutController loadingLayoutController;
		#endregion

		#region public Method
		/// <summary>
		/// Runs once per launch, from Initializer.GlobalInitialize.
		/// </summary>
		public static void Initialize() {
			Globals.CountAppStart();
		}

		/// <summary>
		/// Restarts the game at BootScene, as a fresh launch shows it: the launch-time contents may
		/// show again, no layout is requested, a scene change in progress is dropped, and every
		/// sound stops.
		/// </summary>
		public static void ReInitialize() {
			L2_Initializer.ReInitialize();
			Control.targetLayoutName = string.Empty;
			Control.loadingSceneTargetName = string.Empty;
			// An overlay that was counting down to a scene load would load that scene after the
			// restart; an inactive one does not run, and ChangeScene resets it when it shows again.
			if (loadingLayoutController != null) {
				loadingLayoutController.gameObject.SetActive(false);
			}
			Sound.StopBGM();
			Sound.StopAllSE();
			L2_LayoutController.ResetForSceneChange();
			Application.LoadLevel("BootScene");
		}

		/// <summary>
		/// Called by L2_Main every frame.
		/// </summary>
		public static void Loop() {
			LGS.ProcessCallbacks();
			Asset.ProcessDownloads();
			Control.blackOutController.Update(Time.deltaTime);
			Globals.AddPlayTime(Time.deltaTime);
		}

		/// <summary>
		/// Called by each scene's initializer at its start, after the scene has loaded.
		/// </summary>
		public static void RefreshAllL2Statics() {
			if (loadingLayoutController == null) {
				GameObject root = GameObject.Find("L2");
				if (root != null) {
					loadingLayoutController = root.transform.Find("LS_LoadingLayout").GetComponent<L2_LoadingLayoutController>();
				}
			}
		}
		#endregion

		#region Extension Method
		public static void SetOnClickEvent(this GameObject target, Action action, UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick, bool isAdd = false) {
			ClickEvent.SetOnClickEvent(target, action, trigger, isAdd);
		}

		public static void SetOnClickEvent(this Transform target, Action action, UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick, bool isAdd = false) {
			ClickEvent.SetOnClickEvent(target, action, trigger, isAdd);
		}
		#endregion
	}
	#endregion
}
