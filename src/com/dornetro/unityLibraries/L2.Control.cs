using System;

using UnityEngine;

namespace com.dornetro.unityLibraries {

	public static partial class L2 {

		#region Public Class
		/// <summary>
		/// Screen control: layouts, scene changes through the loading overlay, the black fade and
		/// the application's pause and resume.
		/// </summary>
		public static class Control {

			#region Public Class
			/// <summary>
			/// The full-screen black fade. alpha 1 is black; the screen starts black at launch.
			/// </summary>
			public class BlackOutController {
				/// <summary>
				/// Seconds a fade takes either way.
				/// </summary>
				public float fadeTime = 0.3f;
				public float alpha = 1f;

				private int direction;
				private Action onBlackOut;

				/// <summary>
				/// Fades to black, then runs the action. A BlackIn before the screen is black drops
				/// the action.
				/// </summary>
				public void SetBlackOut(Action setOnBlackOut) {
					onBlackOut = setOnBlackOut;
					direction = 1;
				}

				public void BlackIn() {
					onBlackOut = null;
					direction = -1;
				}

				public void Update(float deltaTime) {
					if (direction == 0) { return; }
					alpha = Mathf.Clamp01(alpha + direction * deltaTime / fadeTime);
					if (direction > 0 && alpha >= 1f) {
						direction = 0;
						Action action = onBlackOut;
						onBlackOut = null;
						if (action != null) { action(); }
					} else if (direction < 0 && alpha <= 0f) {
						direction = 0;
					}
				}
			}
			#endregion

			#region Public Parameter
			/// <summary>
			/// The layout that the next scene shows first; empty for its first layout.
			/// L2_Initializer reads it once the scene has initialized.
			/// </summary>
			public static string targetLayoutName = string.Empty;
			public static BlackOutController blackOutController = new BlackOutController();
			#endregion

			#region Local Parameter
			/// <summary>
			/// The scene that LoadingScene goes on to.
			/// </summary>
			internal static string loadingSceneTargetName = string.Empty;
			private static Action onApplicationResumeEvent = () => { };
			private static bool isPaused;
			#endregion

			#region public Method
			public static void ChangeLayout(string layoutName) {
				L2_LayoutController.ChangeLayout(layoutName);
			}

			/// <summary>
			/// Changes the scene through the loading overlay. With useLoadingScene the way goes
			/// through LoadingScene, whose layout calls ChangeSceneFromLoadingScene.
			/// </summary>
			/// <param name="sceneName">切り替え先のシーン名</param>
			/// <param name="layoutName">切り替え先のシーンで最初に表示するレイアウト名(空:シーンの最初のレイアウト)</param>
			/// <param name="useLoadingScene">LoadingSceneを経由するかどうか</param>
			public static void ChangeScene(string sceneName, string layoutName = "", bool useLoadingScene = false) {
				targetLayoutName = layoutName == null ? string.Empty : layoutName;
				if (useLoadingScene) {
					loadingSceneTargetName = sceneName;
					LoadScene("LoadingScene");
				} else {
					LoadScene(sceneName);
				}
			}

			public static void ChangeSceneFromLoadingScene() {
				LoadScene(loadingSceneTargetName);
				loadingSceneTargetName = string.Empty;
			}

			public static void BlackIn() {
				blackOutController.BlackIn();
			}

			/// <summary>
			/// Sets every direct child of the object active or inactive.
			/// </summary>
			public static void SetChildrenActive(GameObject target, bool isActive) {
				Transform targetTF = target.transform;
				for (int i = 0; i < targetTF.childCount; i++) {
					targetTF.GetChild(i).gameObject.SetActive(isActive);
				}
			}

			public static void SetOnApplicationResumeEvent(Action setEvent) {
				onApplicationResumeEvent = setEvent == null ? () => { } : setEvent;
			}

			public static Action GetOnApplicationResumeEvent() {
				return onApplicationResumeEvent;
			}

			public static void OnApplicationPause() {
				isPaused = true;
			}

			/// <summary>
			/// Runs the resume event when the application comes back from a pause.
			/// </summary>
			public static void OnApplicationResume() {
				if (!isPaused) { return; }
				isPaused = false;
				onApplicationResumeEvent();
			}
			#endregion

			#region private Method
			private static void LoadScene(string sceneName) {
				// The layout registry is rebuilt by the next scene's layouts as they start.
				L2_LayoutController.ResetForSceneChange();
				loadingLayoutController.ChangeScene(sceneName);
			}
			#endregion
		}
		#endregion
	}
}
