/*
 * Runs timed tasks in per-tag queues driven by coroutines: only the task at the head of a tag's
 * list runs, and each finished task removes itself and starts the next. A wait task calls onStart,
 * waits waitTime seconds, then calls onFinished. An animation task may call onReady and wait, then
 * calls onStart and feeds onUpdate values from animationFunc until duration has passed, then calls
 * onFinished. coroutineList holds each tag's current coroutine so that TaskCancel and TaskAllClear
 * can stop it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace com.dornetro.unityLibraries {

	#region Public Class
	/// <summary>
	/// UnityLibrary2 MonoBehaviour
	/// </summary>
	public class L2_MonoBehaviour : MonoBehaviour {

		#region Enum
		/// <summary>
		/// Wait is the default value, so AddWaitTask gets a wait task without setting type.
		/// </summary>
		private enum TaskType {
			Wait,
			Animation,
		}
		#endregion

		#region Private Class
		private class TaskBase {
			public TaskType type;
			public string tag;
			public float startTimeSec;
			public float waitTime;
			public float duration;
			public float cycle;
			public float startValue;
			public float changeValue;
			public Func<float, float, float, float, float> animationFunc;
			public Action onReady = () => { };
			public Action onStart = () => { };
			public Action<float> onUpdate = time => { };
			public Action onFinished = () => { };
		}
		#endregion

		#region Local Parameter
		private Dictionary<string, List<TaskBase>> taskList = new Dictionary<string, List<TaskBase>>();
		private Dictionary<string, Coroutine> coroutineList = new Dictionary<string, Coroutine>();
		private TaskBase addTask;
		/// <summary>
		/// Shared by all running animations, but it is set and read within one loop step, so no
		/// value carries over between tasks.
		/// </summary>
		private float TaskRunningAction_restTime;
		#endregion

		#region public Method
		/// <summary>
		/// Adds an animation task.
		/// </summary>
		/// <param name="tag">タスクのタグを指定</param>
		/// <param name="duration">アニメーションが行われている時間（秒）</param>
		/// <param name="waitTime">アニメーション開始前に待つ時間（秒）</param>
		/// <param name="cycle">runningActionを行う周期(0:毎フレーム)（秒）</param>
		/// <param name="startValue">バリューの開始値</param>
		/// <param name="endValue">バリューの終了値</param>
		/// <param name="animationFunc">バリューの値をどのように推移させるかを数式で指定します(null:推移なし)</param>
		/// <param name="readyAction">アニメーション開始前（waitTimeで指定された待ち時間より前）に実行する処理を指定</param>
		/// <param name="firstAction">アニメーション開始直後に実行する処理を指定</param>
		/// <param name="runningAction">アニメーション実行中に実行する処理を指定</param>
		/// <param name="finishAction">アニメーション終了直前に実行する処理を指定</param>
		public void AddAnimationTask(string tag, float duration, float waitTime = 0f, float cycle = 0f, float startValue = 0f, float endValue = 0f,
									 Func<float, float, float, float, float> animationFunc = null, Action readyAction = null, Action firstAction = null,
									 Action<float> runningAction = null, Action finishAction = null) {
			if (readyAction == null) { readyAction = () => { }; }
			if (animationFunc == null) { animationFunc = L2.Easing.Empty; }
			if (firstAction == null) { firstAction = () => { }; }
			if (runningAction == null) { runningAction = r => { }; }
			if (finishAction == null) { finishAction = () => { }; }
			addTask = new TaskBase{
				type = TaskType.Animation,
				tag = tag,
				waitTime = waitTime,
				duration = duration,
				cycle = cycle,
				startValue = startValue,
				changeValue = endValue - startValue,
				animationFunc = animationFunc,
				onReady = readyAction,
				onStart = firstAction,
				onUpdate = runningAction,
				onFinished = finishAction,
			};
			if (!taskList.ContainsKey(tag)) {
				taskList[tag] = new List<TaskBase>();
			}
			taskList[tag].Add(addTask);
			// A count of one means the tag was idle, so the task starts now. Otherwise it waits
			// until the tasks ahead of it finish and call TaskStart again.
			if (taskList[tag].Count == 1) {
				TaskStart(tag);
			}
		}

		/// <summary>
		/// Adds a wait task.
		/// </summary>
		/// <param name="tag">タスクのタグを指定</param>
		/// <param name="waitTime">waitを行う時間（秒）</param>
		/// <param name="firstAction">待ち開始直後に実行する処理を指定</param>
		/// <param name="finishAction">待ち終了直前に実行する処理を指定</param>
		public void AddWaitTask(string tag, float waitTime, Action firstAction = null, Action finishAction = null) {
			if (firstAction == null) { firstAction = () => { }; }
			if (finishAction == null) { finishAction = () => { }; }
			addTask = new TaskBase{
				tag = tag,
				waitTime = waitTime,
				onStart = firstAction,
				onFinished = finishAction,
			};
			if (!taskList.ContainsKey(tag)) {
				taskList[tag] = new List<TaskBase>();
			}
			taskList[tag].Add(addTask);
			if (taskList[tag].Count == 1) {
				TaskStart(tag);
			}
		}
		#endregion

		#region private Method
		private void TaskStart(string tag) {
			if (!taskList.ContainsKey(tag)) { return; }
			if (taskList[tag].Count == 0) { return; }
			if (taskList[tag][0].type == TaskType.Animation) {
				// With waitTime 0 the ready coroutine is skipped, so onReady never runs for that
				// task.
				if (taskList[tag][0].waitTime != 0) {
					coroutineList[tag] = StartCoroutine(TaskReadyAction(taskList[tag][0]));
				} else {
					TaskFirstAction(taskList[tag][0]);
				}
			} else if (taskList[tag][0].type == TaskType.Wait) {
					taskList[tag][0].onStart();
					coroutineList[tag] = StartCoroutine(TaskWaitAction(taskList[tag][0]));
			}
		}

		/// <summary>
		/// Sets an action canceling a task.
		/// </summary>
		/// <param name="tag">cancelするタスクのタグを指定</param>
		public void TaskCancel(string tag) {
			// Stopping the coroutine ends the current task before its finish step, so its
			// onFinished is not called. Replacing the list drops every queued task for the tag.
			if (!coroutineList.ContainsKey(tag)) { return; }
			StopCoroutine(coroutineList[tag]);
			taskList[tag] = new List<TaskBase>();
		}

		public void TaskAllClear() {
			foreach (KeyValuePair<string, Coroutine> item in coroutineList) {
				StopCoroutine(item.Value);
			}
			taskList = new Dictionary<string, List<TaskBase>>();
			coroutineList = new Dictionary<string, Coroutine>();
		}

		private IEnumerator TaskReadyAction(TaskBase task) {
			task.onReady();
			yield return new WaitForSeconds(task.waitTime);
			TaskFirstAction(task);
		}

		private void TaskFirstAction(TaskBase task) {
			task.onStart();
			task.startTimeSec = Time.time;
			Coroutine running = StartCoroutine(TaskRunningAction(task));
			// The coroutine is recorded only while the task is still queued, so a tag cleared
			// during onStart gets no entry pointing at this loop.
			if (taskList.ContainsKey(task.tag) && taskList[task.tag].Contains(task)) { coroutineList[task.tag] = running; }
		}

		private IEnumerator TaskRunningAction(TaskBase task) {
			while (Time.time < task.startTimeSec + task.duration) {
				task.onUpdate(task.animationFunc(Time.time - task.startTimeSec, task.startValue, task.changeValue, task.duration));
				// Example: with duration 1 and cycle 0.3, at 0.9 seconds elapsed the rest is 0.1,
				// which is below the cycle, so the wait is 0.1 and does not pass the end.
				if (task.cycle != 0) {
					TaskRunningAction_restTime = task.startTimeSec + task.duration - Time.time;
					if (TaskRunningAction_restTime < task.cycle) {
						yield return new WaitForSeconds(TaskRunningAction_restTime);
					} else {
						yield return new WaitForSeconds(task.cycle);
					}
				}
				// This frame yield also follows every cycle wait. With cycle 0 it alone paces the
				// loop, giving one update per frame.
				yield return null;
			}
			TaskFinishAction(task);
		}

		private void TaskFinishAction(TaskBase task) {
			// Passing duration as elapsed gives onUpdate the function's end value, whatever time
			// the last loop step ran at.
			task.onUpdate(task.animationFunc(task.duration, task.startValue, task.changeValue, task.duration));
			task.onFinished();
			if (taskList.ContainsKey(task.tag)) {
				taskList[task.tag].Remove(task);
			}
			// Chains the tag's queue. With an empty list, TaskStart simply returns.
			TaskStart(task.tag);
		}

		private IEnumerator TaskWaitAction(TaskBase task) {
			yield return new WaitForSeconds(task.waitTime);
			task.onFinished();
			if (taskList.ContainsKey(task.tag)) {
				taskList[task.tag].Remove(task);
			}
			TaskStart(task.tag);
		}
		#endregion
	}
	#endregion
}
