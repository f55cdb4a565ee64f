using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The Unity player's part: loads the scenes of the scene table, runs frames of 1/30 s on the
	/// engine stand-in's clock, and delivers taps as NGUI does (OnPress(true), OnPress(false),
	/// OnClick on the object). It starts the game-server stand-in and points the game at it.
	/// </summary>
	public class Host : IDisposable
	{
		public const float FrameStep = 1f / 30f;

		public readonly GameServer.Server server;
		private readonly string dataDirectory;
		private readonly bool debug;
		private readonly int seed;
		private readonly string serverUrl;
		private bool ended;

		/// <summary>serverUrl: a game server that is already running (it outlives the app); else one is started.</summary>
		public Host(string dataDirectory, bool debug = false, int seed = 0, string serverUrl = null)
		{
			this.dataDirectory = System.IO.Path.GetFullPath(dataDirectory);
			this.debug = debug;
			this.seed = seed;
			this.serverUrl = serverUrl;
			if (serverUrl == null) server = new GameServer.Server();
		}

		/// <summary>Starts the server stand-in, then the game at BootScene.</summary>
		public void Start()
		{
			if (server != null)
			{
				long startUnix = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				server.Clock = () => startUnix + (long)Time.realtimeSinceStartup;
				// The store that paid a purchase is this player's billing stand-in.
				server.IsPaidPurchase = IAP.IsOwned;
				server.Start();
			}
			Environment.SetEnvironmentVariable("LGS_SERVER_URL", server != null ? server.Url : serverUrl);
			System.IO.Directory.CreateDirectory(dataDirectory);
			Application.persistentDataPath = dataDirectory;
			UnityEngine.Random.InitState(seed);
			com.dornetro.unityLibraries.L2.Debug.isEnableDebug = debug;
			Engine.frameStep = FrameStep;
			Engine.sceneLoader = Scenes.Build;
			Engine.LoadScene("BootScene");
		}

		/// <summary>Whether the run is over: quit, or the game called Application.Quit.</summary>
		public bool Ended
		{
			get { return ended; }
		}

		/// <summary>
		/// One frame; a reply from the server is waited for, so the network takes no game time.
		/// A frame in which the game calls Application.Quit is its last: the run ends as on quit.
		/// </summary>
		public void Frame()
		{
			if (ended) return;
			com.dornetro.unityLibraries.L2.LGS.WaitForReplies();
			Engine.RunFrame();
			if (Application.isQuitting) Quit();
		}

		public void Wait(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameStep));
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>The object at a path from a scene root ("LayoutRoot/Layout_Farm/..."), or null. Nothing is created.</summary>
		public GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			foreach (GameObject root in Engine.Roots)
			{
				if (root.name != parts[0]) continue;
				Transform current = root.transform;
				for (int i = 1; i < parts.Length && current != null; i++)
				{
					Transform next = null;
					foreach (Transform child in current)
					{
						if (child.name == parts[i]) { next = child; break; }
					}
					current = next;
				}
				if (current != null) return current.gameObject;
			}
			return null;
		}

		/// <summary>A tap: press, a frame, release and click, a frame. Nothing on a missing or inactive object.</summary>
		public bool Tap(string path)
		{
			return Hold(path, FrameStep);
		}

		public bool Hold(string path, float seconds)
		{
			GameObject target = Find(path);
			if (target == null || !target.activeInHierarchy) return false;
			target.SendMessage("OnPress", true);
			Wait(seconds);
			if (target == null || ended) return true;
			target.SendMessage("OnPress", false);
			target.SendMessage("OnClick");
			Frame();
			return true;
		}

		/// <summary>A swipe as the code reads it: press on the object, the pointer crosses the screen from left to right over the seconds (one step a frame), release.</summary>
		public bool Swipe(string path, float seconds)
		{
			GameObject target = Find(path);
			if (target == null || !target.activeInHierarchy) return false;
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameStep));
			Input.mousePosition = new Vector3(0, dornetroUnityPlugin3.getScreenHeight() / 2f, 0);
			target.SendMessage("OnPress", true);
			for (int i = 1; i <= frames; i++)
			{
				Input.mousePosition = new Vector3(dornetroUnityPlugin3.getScreenWidth() * (float)i / frames, dornetroUnityPlugin3.getScreenHeight() / 2f, 0);
				Frame();
			}
			if (target == null || ended) return true;
			target.SendMessage("OnPress", false);
			Frame();
			return true;
		}

		/// <summary>Text typed into the input field at a path (NGUI's UIInput), as the device's keyboard does.</summary>
		public bool Type(string path, string text)
		{
			GameObject target = Find(path);
			if (target == null || !target.activeInHierarchy) return false;
			target.GetComponent<UIInput>().value = text;
			return true;
		}

		public void Pause()
		{
			Engine.Pause(true);
		}

		public void Resume()
		{
			Engine.Pause(false);
			Frame();
		}

		public void Quit()
		{
			if (ended) return;
			ended = true;
			Engine.Quit();
			Dispose();
		}

		public void Dispose()
		{
			server?.Stop();
		}

		/// <summary>The scene, its active layouts and popups, and each active label's text and sprite's name under them.</summary>
		public string Show()
		{
			StringBuilder text = new StringBuilder();
			text.AppendLine("scene " + Application.loadedLevelName);
			GameObject layoutRoot = Find("LayoutRoot");
			if (layoutRoot == null) return text.ToString();
			foreach (Transform layout in layoutRoot.transform)
			{
				if (!layout.gameObject.activeInHierarchy) continue;
				text.AppendLine("layout " + layout.name);
				foreach (UILabel label in layout.GetComponentsInChildren<UILabel>())
				{
					if (!string.IsNullOrEmpty(label.text)) text.AppendLine("  " + PathOf(label.transform, layoutRoot.transform) + " \"" + label.text.Replace("\n", "\\n") + "\"");
				}
				foreach (UISprite sprite in layout.GetComponentsInChildren<UISprite>())
				{
					if (!string.IsNullOrEmpty(sprite.spriteName)) text.AppendLine("  " + PathOf(sprite.transform, layoutRoot.transform) + " [" + sprite.spriteName + "]");
				}
			}
			return text.ToString();
		}

		private static string PathOf(Transform t, Transform top)
		{
			string path = t.name;
			for (Transform p = t.parent; p != null && p != top; p = p.parent) path = p.name + "/" + path;
			return path;
		}
	}
}
