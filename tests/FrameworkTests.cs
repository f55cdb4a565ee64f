/*
 * Drives the L2 layout framework through a hand-built scene and checks the order of its layout
 * calls. Build, set as the engine's scene loader, creates the main and initializer objects and a
 * LayoutRoot holding one inactive child per layout class. Both layouts append to the shared calls
 * list, which the test reads after sixty frames and again after a simulated click on FirstLayout's
 * button. The last part runs L2.Animator on its own with two animations under one key.
 */
using System.Collections.Generic;
using com.dornetro.unityLibraries;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The game's L2 framework run by the frame loop: a scene of two layouts started by the
	/// framework's own initializer. Runs in the default load context (no other test class does).
	/// </summary>
	public class FrameworkTests
	{
		/// <summary>
		/// Static, so both nested layouts and the test share one record; the asserts read it from
		/// the start and from the end.
		/// </summary>
		static readonly List<string> calls = new List<string>();

		class FirstLayout : L2_LayoutController
		{
			public override void Initialize()
			{
				isFirstLayout = true;
				calls.Add("first.Initialize");
				L2.ClickEvent.SetOnClickEvent(FindTransform().Find("Button"), () => L2.Control.ChangeLayout("SecondLayout"));
			}

			public override void OnActiveLayout()
			{
				calls.Add("first.OnActiveLayout");
				AddWaitTask("wait", 1f, null, () => calls.Add("first.waited@" + Time.time.ToString("0.0")));
			}

			public override void Loop()
			{
				// Only the first Loop is recorded, so the first four entries stay fixed even
				// though Loop runs every frame.
				if (!calls.Contains("first.Loop")) calls.Add("first.Loop");
			}

			public override void OnLeaveLayout()
			{
				calls.Add("first.OnLeaveLayout");
			}
		}

		class SecondLayout : L2_LayoutController
		{
			public override void Initialize()
			{
				calls.Add("second.Initialize");
			}

			public override void OnActiveLayout()
			{
				calls.Add("second.OnActiveLayout");
			}
		}

		static void Build(string scene)
		{
			new GameObject("L2") { blank = true }.AddComponent<L2_Main>();
			new GameObject("Initializer").AddComponent<L2_Initializer>();
			GameObject root = new GameObject("LayoutRoot");
			root.AddComponent<L2_LayoutRoot>();
			foreach (System.Type type in new[] { typeof(FirstLayout), typeof(SecondLayout) })
			{
				GameObject layout = new GameObject(type.Name) { blank = true };
				layout.transform.SetParent(root.transform);
				layout.SetActive(false);
				layout.AddComponent(type);
			}
		}

		[Fact]
		public void LayoutsStartInOrderWaitOnTheClockAndChangeOnATap()
		{
			Engine.Reset();
			Engine.sceneLoader = Build;
			Engine.LoadScene("BootScene");
			for (int i = 0; i < 60; i++) Engine.RunFrame();

			Assert.Equal(new[] { "first.Initialize", "second.Initialize", "first.OnActiveLayout", "first.Loop" }, calls.GetRange(0, 4));
			Assert.Contains("first.waited@1.1", calls);
			Assert.True(GameObject.Find("FirstLayout").activeSelf);

			// SendMessage("OnClick") plays the tap; the expected tail is the first layout's
			// OnLeaveLayout, then the second's OnActiveLayout.
			GameObject.Find("LayoutRoot").transform.Find("FirstLayout/Button").gameObject.SendMessage("OnClick");
			Assert.False(GameObject.Find("LayoutRoot").transform.Find("FirstLayout").gameObject.activeSelf);
			Assert.Equal(new[] { "first.OnLeaveLayout", "second.OnActiveLayout" }, calls.GetRange(calls.Count - 2, 2));

			float value = 0;
			List<string> steps = new List<string>();
			L2.Animator animator = new L2.Animator();
			// Both animations share the key "move", and the asserts expect them to run in turn, 0
			// to 10 and then 10 to 20. Stepping t up to 2.5 covers both 1 s spans, so value ends
			// at 20 and the key is no longer animating.
			animator.Add("move", 1f, 0f, 0f, 10f, L2.Animator.Animation.Linear, null, () => steps.Add("start"), r => value = r, () => steps.Add("end1"));
			animator.Add("move", 1f, 0f, 10f, 20f, L2.Animator.Animation.QuadraticOut, null, null, r => value = r, () => steps.Add("end2"));
			for (float t = 0; t <= 2.5f; t += 0.1f) animator.Update(t);
			Assert.Equal(20f, value);
			Assert.Equal(new[] { "start", "end1", "end2" }, steps);
			Assert.False(animator.IsAnimaiting("move"));
		}
	}
}
