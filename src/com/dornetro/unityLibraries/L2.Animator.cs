using System;
using System.Collections.Generic;

namespace com.dornetro.unityLibraries {

	public static partial class L2 {

		#region Public Class
		/// <summary>
		/// Animation tasks queued per tag, as L2_MonoBehaviour's tasks are, for classes that are not
		/// L2_MonoBehaviours. The owner drives it by calling Update(Time.time) every frame.
		/// </summary>
		public class Animator {

			#region Public Class
			/// <summary>
			/// The easing functions under the name the animator's callers use.
			/// </summary>
			public static class Animation {
				public static float Empty(float t, float b, float c, float d) { return Easing.Empty(t, b, c, d); }
				public static float Linear(float t, float b, float c, float d) { return Easing.Linear(t, b, c, d); }
				public static float QuadraticIn(float t, float b, float c, float d) { return Easing.QuadraticIn(t, b, c, d); }
				public static float QuadraticOut(float t, float b, float c, float d) { return Easing.QuadraticOut(t, b, c, d); }
				public static float QuarticIn(float t, float b, float c, float d) { return Easing.QuarticIn(t, b, c, d); }
				public static float QuarticOut(float t, float b, float c, float d) { return Easing.QuarticOut(t, b, c, d); }
				public static float QuinticIn(float t, float b, float c, float d) { return Easing.QuinticIn(t, b, c, d); }
				public static float QuinticOut(float t, float b, float c, float d) { return Easing.QuinticOut(t, b, c, d); }
				public static float QuinticJump(float t, float b, float c, float d) { return Easing.QuinticJump(t, b, c, d); }
			}
			#endregion

			#region Enum
			private enum TaskState {
				NotStarted,
				Waiting,
				Running,
			}
			#endregion

			#region Private Class
			private class Task {
				public TaskState state;
				public float readyTime;
				public float startTime;
				public float duration;
				public float waitTime;
				public float startValue;
				public float changeValue;
				public Func<float, float, float, float, float> animationFunc;
				public Action onReady;
				public Action onStart;
				public Action<float> onUpdate;
				public Action onFinish;
			}
			#endregion

			#region Local Parameter
			/// <summary>
			/// Tag to ordered queue. Index 0 is the task in progress for that tag.
			/// </summary>
			private Dictionary<string, List<Task>> taskList = new Dictionary<string, List<Task>>();
			#endregion

			#region public Method
			/// <summary>
			/// Adds an animation task. It starts when the tasks added before it under the same tag
			/// have finished.
			/// </summary>
			/// <param name="tag">タスクのタグを指定</param>
			/// <param name="duration">アニメーションが行われている時間（秒）</param>
			/// <param name="waitTime">アニメーション開始前に待つ時間（秒）</param>
			/// <param name="startValue">バリューの開始値</param>
			/// <param name="endValue">バリューの終了値</param>
			/// <param name="animationFunc">バリューの値をどのように推移させるかを数式で指定します(null:推移なし)</param>
			/// <param name="onReady">アニメーション開始前（waitTimeで指定された待ち時間より前）に実行する処理を指定</param>
			/// <param name="onStart">アニメーション開始直後に実行する処理を指定</param>
			/// <param name="onUpdate">アニメーション実行中に実行する処理を指定</param>
			/// <param name="onFinish">アニメーション終了直前に実行する処理を指定</param>
			public void Add(string tag, float duration, float waitTime = 0f, float startValue = 0f, float endValue = 0f,
							Func<float, float, float, float, float> animationFunc = null, Action onReady = null, Action onStart = null,
							Action<float> onUpdate = null, Action onFinish = null) {
				if (!taskList.ContainsKey(tag)) {
					taskList[tag] = new List<Task>();
				}
				taskList[tag].Add(new Task{
					duration = duration,
					waitTime = waitTime,
					startValue = startValue,
					changeValue = endValue - startValue,
					animationFunc = animationFunc == null ? Easing.Empty : animationFunc,
					onReady = onReady == null ? () => { } : onReady,
					onStart = onStart == null ? () => { } : onStart,
					onUpdate = onUpdate == null ? r => { } : onUpdate,
					onFinish = onFinish == null ? () => { } : onFinish,
				});
			}

			/// <summary>
			/// Advances every tag's task to the given time. A task that finishes hands on to the next
			/// one of its tag in the same call.
			/// </summary>
			public void Update(float time) {
				foreach (string tag in new List<string>(taskList.Keys)) {
					UpdateTag(tag, time);
				}
			}

			/// <summary>
			/// Drops every task of the tag without running its callbacks.
			/// </summary>
			public void Cancel(string tag) {
				taskList.Remove(tag);
			}

			public void AllClear() {
				taskList = new Dictionary<string, List<Task>>();
			}

			public bool IsAnimaiting(string tag) {
				return taskList.ContainsKey(tag) && taskList[tag].Count > 0;
			}
			#endregion

			#region private Method
			private void UpdateTag(string tag, float time) {
				Task task;
				// Callbacks may cancel, clear or add tasks, so the head is looked up again after each.
				while ((task = GetHead(tag)) != null) {
					if (task.state == TaskState.NotStarted) {
						task.state = TaskState.Waiting;
						task.readyTime = time;
						// onReady runs only for a task that waits, as in L2_MonoBehaviour.
						if (task.waitTime != 0) {
							task.onReady();
							continue;
						}
					}
					if (task.state == TaskState.Waiting) {
						if (time < task.readyTime + task.waitTime) { return; }
						task.state = TaskState.Running;
						task.startTime = time;
						task.onStart();
						continue;
					}
					if (time < task.startTime + task.duration) {
						task.onUpdate(task.animationFunc(time - task.startTime, task.startValue, task.changeValue, task.duration));
						return;
					}
					// A final update at exactly duration, so the callback sees the end value.
					task.onUpdate(task.animationFunc(task.duration, task.startValue, task.changeValue, task.duration));
					task.onFinish();
					if (taskList.ContainsKey(tag)) {
						taskList[tag].Remove(task);
					}
				}
			}

			private Task GetHead(string tag) {
				List<Task> tasks;
				if (!taskList.TryGetValue(tag, out tasks) || tasks.Count == 0) { return null; }
				return tasks[0];
			}
			#endregion
		}

		/// <summary>
		/// Easing functions: t elapsed seconds, b start value, c change, d duration.
		/// </summary>
		public static class Easing {
			/// <summary>
			/// No change: the start value throughout.
			/// </summary>
			public static float Empty(float t, float b, float c, float d) {
				return b;
			}

			public static float Linear(float t, float b, float c, float d) {
				if (d <= 0) { return b + c; }
				return c * t / d + b;
			}

			public static float QuadraticIn(float t, float b, float c, float d) {
				if (d <= 0) { return b + c; }
				t /= d;
				return c * t * t + b;
			}

			public static float QuadraticOut(float t, float b, float c, float d) {
				if (d <= 0) { return b + c; }
				t /= d;
				return -c * t * (t - 2) + b;
			}

			public static float QuarticIn(float t, float b, float c, float d) {
				if (d <= 0) { return b + c; }
				t /= d;
				return c * t * t * t * t + b;
			}

			public static float QuarticOut(float t, float b, float c, float d) {
				if (d <= 0) { return b + c; }
				t = t / d - 1;
				return -c * (t * t * t * t - 1) + b;
			}

			public static float QuinticIn(float t, float b, float c, float d) {
				if (d <= 0) { return b + c; }
				t /= d;
				return c * t * t * t * t * t + b;
			}

			public static float QuinticOut(float t, float b, float c, float d) {
				if (d <= 0) { return b + c; }
				t = t / d - 1;
				return c * (t * t * t * t * t + 1) + b;
			}

			/// <summary>
			/// A jump: up from b to b + c in the first half (QuinticOut) and back down to b in the
			/// second (QuinticIn).
			/// </summary>
			public static float QuinticJump(float t, float b, float c, float d) {
				if (d <= 0) { return b; }
				float half = d / 2;
				if (t < half) {
					return QuinticOut(t, b, c, half);
				}
				return QuinticIn(t - half, b + c, -c, half);
			}
		}
		#endregion
	}
}
