using System;
using System.Collections.Generic;

using UnityEngine;

namespace com.dornetro.unityLibraries {

	public static partial class L2 {

		#region Public Class
		/// <summary>
		/// Sets what a tap on an object does. NGUI sends the tapped object OnPress(true),
		/// OnPress(false) and OnClick; a L2_ClickEventReceiver on the object answers them.
		/// </summary>
		public static class ClickEvent {

			#region public Method
			/// <summary>
			/// Sets the action for a trigger of the object.
			/// </summary>
			/// <param name="target">対象のオブジェクト</param>
			/// <param name="action">実行する処理</param>
			/// <param name="trigger">処理を実行するタイミング</param>
			/// <param name="isAdd">true:設定済みの処理に追加する false:設定済みの処理と置き換える</param>
			public static void SetOnClickEvent(GameObject target, Action action, UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick, bool isAdd = false) {
				L2_ClickEventReceiver receiver = target.GetComponent<L2_ClickEventReceiver>();
				if (receiver == null) {
					receiver = target.AddComponent<L2_ClickEventReceiver>();
				}
				receiver.SetAction(trigger, action, isAdd);
			}

			public static void SetOnClickEvent(Transform target, Action action, UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick, bool isAdd = false) {
				SetOnClickEvent(target.gameObject, action, trigger, isAdd);
			}

			public static void SetOnPressEvent(GameObject target, Action action) {
				SetOnClickEvent(target, action, UIButtonMessage.Trigger.OnPress);
			}

			public static void SetOnPressEvent(Transform target, Action action) {
				SetOnClickEvent(target.gameObject, action, UIButtonMessage.Trigger.OnPress);
			}

			public static void SetOnReleaseEvent(GameObject target, Action action) {
				SetOnClickEvent(target, action, UIButtonMessage.Trigger.OnRelease);
			}

			public static void SetOnReleaseEvent(Transform target, Action action) {
				SetOnClickEvent(target.gameObject, action, UIButtonMessage.Trigger.OnRelease);
			}
			#endregion
		}
		#endregion
	}

	#region Public Class
	/// <summary>
	/// Holds the actions that L2.ClickEvent sets on its object and runs them on NGUI's messages.
	/// </summary>
	public class L2_ClickEventReceiver : MonoBehaviour {

		#region Local Parameter
		private Dictionary<UIButtonMessage.Trigger, Action> actions = new Dictionary<UIButtonMessage.Trigger, Action>();
		#endregion

		#region public Method
		public void SetAction(UIButtonMessage.Trigger trigger, Action action, bool isAdd) {
			if (isAdd && actions.ContainsKey(trigger)) {
				actions[trigger] += action;
			} else {
				actions[trigger] = action;
			}
		}
		#endregion

		#region private Method
		private void OnClick() {
			Run(UIButtonMessage.Trigger.OnClick);
		}

		private void OnPress(bool isPressed) {
			Run(isPressed ? UIButtonMessage.Trigger.OnPress : UIButtonMessage.Trigger.OnRelease);
		}

		private void Run(UIButtonMessage.Trigger trigger) {
			Action action;
			if (actions.TryGetValue(trigger, out action) && action != null) {
				action();
			}
		}
		#endregion
	}
	#endregion
}
